/*
 * Fills one daily-award slot: the icon, a count or name label, and the mask and background look
 * for its claim status. SetAwardStatus takes the sprite name, count and two type codes from
 * ssUtil.GetAwardTypeAndCount. It then sizes the icon after MakePixelPerfect according to those
 * types.
 */
using Protocol;
using SSRes;
using UnityEngine;

public class DailyAwardItem : MonoBehaviour
{
	public UILabel m_ItemCount;

	public UILabel m_ItemName;

	public UISprite m_Icon;

	public UISprite m_Mask1;

	public UISprite m_Mask2;

	public UISprite m_BG;

	public GameObject m_RedVipIcon;

	public void SetAwardStatus(DailyAwardStatus status, AwardInfo award)
	{
		int count = 0;
		ENMAWARDCONTENTTYPE type;
		THINGTYPE type2;
		string awardTypeAndCount = ssUtil.GetAwardTypeAndCount(award, out count, out type, out type2);
		// Vehicles and racers show their name from the player profile instead of a count, with a
		// slightly shrunken icon moved 10 units right.
		if (type == ENMAWARDCONTENTTYPE.EACT_ITEM && (type2 == THINGTYPE.TT_VEHICLE || type2 == THINGTYPE.TT_RACER))
		{
			m_ItemCount.gameObject.SetActiveRecursively(false);
			m_ItemName.gameObject.SetActiveRecursively(true);
			uint dwItemID = award.stContent.stItemValue.dwItemID;
			m_ItemName.text = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetThing(dwItemID).szName);
			m_Icon.spriteName = awardTypeAndCount;
			m_Icon.MakePixelPerfect();
			// Because the scale is applied right after MakePixelPerfect, the factor works on the
			// sprite's native size.
			m_Icon.transform.localScale *= 0.84745765f;
			m_Icon.transform.localPosition += new Vector3(10f, 0f, 0f);
		}
		else
		{
			m_ItemCount.gameObject.SetActiveRecursively(true);
			m_ItemName.gameObject.SetActiveRecursively(false);
			m_ItemCount.text = "x" + count;
			m_Icon.spriteName = awardTypeAndCount;
			m_Icon.MakePixelPerfect();
			if (type == ENMAWARDCONTENTTYPE.EACT_ITEM && type2 == THINGTYPE.TT_ITEM)
			{
				m_Icon.transform.localScale *= 0.54f;
			}
			else
			{
				// Caps the larger side at 90. A 120x80 native icon gives num 120 and a factor of
				// 0.75, so it ends at 90x60; smaller icons keep their native size.
				float num = Mathf.Max(m_Icon.transform.localScale.x, m_Icon.transform.localScale.y);
				if (num > 90f)
				{
					m_Icon.transform.localScale *= 90f / num;
				}
			}
		}
		// The red VIP icon is hidden by default and shown only for today's claimable award to red
		// VIP players.
		m_RedVipIcon.SetActiveRecursively(false);
		switch (status)
		{
		case DailyAwardStatus.EDAS_TODAY_ACCEPT:
			m_BG.spriteName = "ShopBoard";
			m_Mask1.gameObject.active = false;
			m_Mask2.gameObject.active = false;
			if (ssVipData.IsRedVip())
			{
				m_RedVipIcon.SetActiveRecursively(true);
			}
			break;
		// Accepted awards leave both masks as they are, unlike every other status.
		case DailyAwardStatus.EDAS_ACCEPTED:
			break;
		default:
			m_Mask1.gameObject.active = false;
			m_Mask2.gameObject.active = false;
			break;
		}
	}
}
