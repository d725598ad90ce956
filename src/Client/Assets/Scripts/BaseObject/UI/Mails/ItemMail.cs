/*
 * Fills one mail-list row from a MailInfo: sender name and portrait, time since sending, text
 * content, and a preview of the first attached award with a count badge. Init copies the mail type
 * and version into public fields so other code can identify the mail later. It sets
 * m_GiftVersionError when an item award cannot be resolved. Awake caches the portrait's starting
 * texture so friend mails show it again before their portrait loads. Rows with no attachments hide
 * the gift and time areas entirely.
 */
using UnityEngine;
using Protocol;

public class ItemMail : MonoBehaviour {
    public GameObject m_GiftRoot;
    public GameObject m_TimeRoot;
    public UILabel mailSender;
    public UILabel sysMsgContent;
    public UILabel time;
    public UISprite Gift_ItemRacer;
    public UISprite GiftCar;

    public Transform Gifts;

    public UILabel GiftCount;
    public GameObject m_GiftCountPoint;
    public UILabel GiftExpireTime;
    public UITexture Portrait;

    private Texture defaultPortrait;
    public DataVersion mailVersion;
    public ENMMAILTYPE mailType;
	public GameObject speedupPortrait;


    public UISlicedSprite m_RedPointBG;

    public bool m_GiftVersionError = false;   // 奖励可能有过期情况

    void Awake()
    {
        defaultPortrait = Portrait.mainTexture;
    }
	
	public virtual void Init(MailInfo mail)
    {
        // Cleared first so a row refilled with a new mail does not keep the previous mail's flag.
        m_GiftVersionError = false;

        mailType = (ENMMAILTYPE)mail.stContent.bType;
        mailVersion = mail.stHead.stVersion;
        // A source UID of 0 or the system-message type is shown as coming from the team, with no
        // portrait. Any other sender must be in the friend list, since the name is read from it by
        // UID.
        if (mail.stHead.dwSrcUID == 0 ||
            mail.stContent.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG)
        {
            mailSender.text = Localization.instance.Get("SpeedUpTeam");
            Portrait.enabled = false;
        }
        else
        {
            Portrait.mainTexture = defaultPortrait;
            mailSender.text = StringUtility.UTF8BytesToString(ref ssFriendData.m_FriendList[mail.stHead.dwSrcUID].szName);
            ssNetTextureMgr.Instance.GetPortraitByID(mail.stHead.dwSrcUID, ref this.Portrait);
			speedupPortrait.SetActiveRecursively(false);
        }

        MailContent con = mail.stContent;
		
		int timeLength;
		time.text = ssUtil.GetTimeDescAgo(mail.stHead.stVersion.dwMajor, out timeLength);
		// The object name becomes the numeric elapsed-time value from GetTimeDescAgo.
		name = timeLength.ToString();

        // Without system-message text, the content label falls back to a generic localized string;
        // both branches do nothing if the row has no content label.
        if (sysMsgContent != null && con.stData.stSTSystemMsgInfo != null)
        {
            sysMsgContent.text = StringUtility.UTF8BytesToString(ref con.stData.stSTSystemMsgInfo.szContent);
        }
        else if (sysMsgContent != null)
        {
            sysMsgContent.text = Localization.instance.Get("ItemMailContent");
        }
		
		if (con.bAttachAwardNum > 0)
		{
            ENMAWARDCONTENTTYPE type;
            SSRes.THINGTYPE thingtype;
            int count;
            // Only the first attachment is previewed, even when bAttachAwardNum is larger.
            string itemId = ssUtil.GetAwardTypeAndCount(mail.stContent.astAttachAward[0], out count, out type, out thingtype);

            // Starts with the item/racer sprite shown and the car and currency icons hidden; the
            // branches below switch on the one that applies.
            Gift_ItemRacer.gameObject.SetActiveRecursively(true);
            GiftCar.gameObject.SetActiveRecursively(false);
            Gifts.gameObject.SetActiveRecursively(false);
            if (type == ENMAWARDCONTENTTYPE.EACT_ITEM)
            {
                // 奖励是道具
                if (itemId != null)
                {
                    // 道具
                    switch (thingtype)
                    {
                        // 虚拟物品
                        case SSRes.THINGTYPE.TT_VIRTUAL:
                        {
                                Gift_ItemRacer.gameObject.SetActiveRecursively(true);
                                Gift_ItemRacer.spriteName = itemId;
                                Gift_ItemRacer.MakePixelPerfect();
                                // The 0.6 factor multiplies the scale MakePixelPerfect just set,
                                // so the icon ends at 60% of that size.
                                Gift_ItemRacer.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f), Gift_ItemRacer.transform.localScale);
                            }
                            break;
                        // 普通物品
                        case SSRes.THINGTYPE.TT_ITEM:
                        {
                            Gift_ItemRacer.gameObject.SetActiveRecursively(true);
                            Gift_ItemRacer.spriteName = itemId;
                            Gift_ItemRacer.MakePixelPerfect();
                            Gift_ItemRacer.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f), Gift_ItemRacer.transform.localScale);
                        }
                        break;
                        // 车手
                        case SSRes.THINGTYPE.TT_RACER:
                        {
                            Gift_ItemRacer.gameObject.SetActiveRecursively(true);
                            Gift_ItemRacer.spriteName = itemId;
                            Gift_ItemRacer.MakePixelPerfect();
                            // Racer icons are scaled to 80% instead of 60%.
                            Gift_ItemRacer.transform.localScale = Vector3.Scale(new Vector3(0.8f, 0.8f, 1f), Gift_ItemRacer.transform.localScale);
                        }
                        break;
                        // 汽车
                        case SSRes.THINGTYPE.TT_VEHICLE:
                        {
                            Gift_ItemRacer.gameObject.SetActiveRecursively(false);
                            GiftCar.gameObject.SetActiveRecursively(true);
                            GiftCar.spriteName = itemId;
                            GiftCar.MakePixelPerfect();
                        }
                        break;
                    }
                }
                else
                {
                    // 奖励过期
                    m_GiftVersionError = true;
                }
            }
            else
            {
                // 金币银豆等
                Gift_ItemRacer.gameObject.SetActiveRecursively(false);
                // Currency-type awards show the child of Gifts whose name equals the returned id.
                Gifts.FindChild(itemId).gameObject.SetActiveRecursively(true);
            }

            // 和平鸽
            if (mail.stContent.bType == (byte)ENMMAILTYPE.EMT_SYSTEM_MSG
                && mail.stContent.astAttachAward[0].stContent.stItemValue != null
                && mail.stContent.astAttachAward[0].stContent.stItemValue.bItemType == (byte)ENMITEMTYPE.EIT_VIRTUAL)
            {
                GiftCount.text = count.ToString();
                m_RedPointBG.transform.localScale = new Vector3(80f, 40f, 0f);
            }
            // 奖励提示只显示数量大于0的情况
            else if (count > 0)
            {
                GiftCount.text = count.ToString();
                // Other badges grow with the digit count at 30 + 10 per digit, so a count of 150
                // gives a width of 60.
                m_RedPointBG.transform.localScale = new Vector3(30 + GiftCount.text.Length * 10, 40f, 0f);
            }
            else
            {
                // A count of 0 or less hides the badge.
                m_GiftCountPoint.SetActiveRecursively(false);
            }
		} else {
			m_GiftRoot.SetActiveRecursively(false);
			m_TimeRoot.SetActiveRecursively(false);
		}
	}
}
