/*
 * Drives the shop's random-item slot as a scene singleton: Awake registers this instance and
 * OnDestroy clears it. CreateRandomItem instantiates the slot prefab and caches its child objects.
 * RefreshItem and the buy flow work on those cached objects, so CreateRandomItem must run first.
 * OnBuyRandom asks the player data for a random item. OnBuyOK plays the buy effect, reads the item
 * the player now holds, and shows its description after m_fShowDetailTime seconds.
 */
using UnityEngine;

public class ItemShopRandomProc : SimpMonoSingleton<ItemShopRandomProc> {

    private string  m_strShowDetail;        // 展示信息
    private GameObject m_objBuyEff; // 随机道具申请看的属性
    private GameObject m_objRandItem;   // 外部生成的类

    // 对应的组件
    private UILabel m_lbDetail;
    private GameObject m_objBackImg;
    private GameObject m_objDefaultDesc;

    // 随机后延时展示信息
    public float m_fShowDetailTime = 0.5f;

    private void Awake()
    {
        SetStPointer(this);
    }

    private void OnDestroy()
    {
        SetStPointer(null);
    }

    private void OnBuyRandom()
    {
        bool bCanRequest = true;
        if (bCanRequest)
        {
            ssPlayerInfo.Instance.RequestGetRandomItem();
        }
    }

    private string _GetRandItemDesc(uint randItemID, int iPara)
    {
        Localization local = Localization.instance;
        string strDetail = local.Get("RandItem_DefautDesc");
        // IDs 25 to 33 each format their own localized text with the parameter; any other ID keeps
        // the default description.
        switch (randItemID)
        {
            case 25:
                {
                    strDetail = string.Format(local.Get("RandItemV2_GOLD_BONUS"), iPara);
                } break;
            case 26:
                {
                    strDetail = string.Format(local.Get("RandItemV2_CHECK_POINT_SCORE_BONUS"), iPara);
                } break;
            case 27:
                {
                    strDetail = string.Format(local.Get("RandItemV2_MASS_ENLARGER"), iPara);
                } break;
            case 28:
                {
                    strDetail = string.Format(local.Get("RandItemV2_EXP_BONUS"), iPara);
                } break;

            case 29:
                {
                    // Integer division by 1000, so a parameter of 2500 displays as 2.
                    strDetail = string.Format(local.Get("RandItemV2_SUPER_NITRO"), iPara/1000);
                } break;
            case 30:
                {
                    strDetail = string.Format(local.Get("RandItemV2_EFFICIENT_GAS"), iPara);
                } break;
            case 31:
                {
                    strDetail = string.Format(local.Get("RandItemV2_RADAR"), iPara);
                } break;

            case 32:
                {
                    strDetail = string.Format(local.Get("RandItemV2_EMERGENT_GAS"), iPara);
                } break;

            case 33:
                {
                    // Same integer division by 1000 as the super nitro case.
                    strDetail = string.Format(local.Get("RandItemV2_MAGNITUDE"), iPara/1000);
                } break;
            default:
                break;
        }
        return strDetail;
    }

    public void OnBuyOK()
    {
        PlayBuyRandItemEff();

        uint randItemID = 0;
        int  iPara = 0;
        ssPlayerInfo.Instance.GetPlayerRandItem(ref randItemID, ref iPara);
        m_strShowDetail = _GetRandItemDesc(randItemID, iPara);

        // The description is kept in m_strShowDetail so the delayed ShowDetail can show it after
        // the effect has started.
        Invoke("ShowDetail", m_fShowDetailTime);
    }

    private void ShowDetail()
    {
        _ShowBackImg(true);
        _ShowDefaultDesc(false);

        _SetDetailStr(m_strShowDetail);
    }

    private void PlayBuyRandItemEff()
    {
        // Turning the effect off before on makes it restart even if it is already active.
        m_objBuyEff.SetActiveRecursively(false);
        m_objBuyEff.SetActiveRecursively(true);
    }

    #region 内部接口

    public GameObject CreateRandomItem()
    {
        GameObject objTemp = Instantiate(Resources.Load("UI/ItemShopRandom")) as GameObject;
        m_objRandItem = objTemp;
        // The slot object is named -1000.
        objTemp.name = (
            -1000
            ).ToString();

        m_lbDetail = objTemp.transform.FindChild("Detail").GetComponent<UILabel>();
        m_objBuyEff = objTemp.transform.FindChild("UIshangpin-s").gameObject;
        m_objBackImg = objTemp.transform.FindChild("SlicedSprite (RacerUpgradeProgress barBG)").gameObject;
        m_objDefaultDesc = objTemp.transform.FindChild("Detail_Default").gameObject;

        return objTemp;
    }

    public void RefreshItem()
    {
        uint randItemID = 0;
        int  iPara = 0;
        ssPlayerInfo.Instance.GetPlayerRandItem(ref randItemID, ref iPara);

        GameObject obj = m_objRandItem;
        // If CreateRandomItem has not created the slot, nothing is done beyond reading the item
        // data.
        if (obj == null)
        {
            return;
        }

        GameObject objDiscount = obj.transform.FindChild("Discount").gameObject;
        objDiscount.SetActiveRecursively(false);

        obj.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "Gold";
        // 默认价格
        int price = 300;
        // Price starts at 300, and a discount entry scales it by bCutoffRate percent, truncated; a
        // rate of 85 gives 255.
        if (ssItemData.m_DiscountItemList.ContainsKey(ssItemData.RANDOM_ITEM_ID))
        {
            objDiscount.SetActiveRecursively(true);
            objDiscount.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(ssItemData.RANDOM_ITEM_ID);
            price = (int)(price * ssItemData.m_DiscountItemList[ssItemData.RANDOM_ITEM_ID].bCutoffRate / 100f);
        }
        obj.transform.FindChild("Cost").GetComponent<UILabel>().text = ssUtil.FmtNum(price);

        // An ID of 0 means no random item is held: the background is hidden, the default
        // description is shown and the detail text is cleared.
        if (randItemID <= 0)
        {
            _ShowBackImg(false);
            _ShowDefaultDesc(true);
            _SetDetailStr(string.Empty);
        }
        else
        {
            m_strShowDetail = _GetRandItemDesc(randItemID, iPara);
            // Shown immediately here, without the delay used after a purchase.
            ShowDetail();
        }

        // The buy effect is switched off after every refresh.
        m_objBuyEff.SetActiveRecursively(false);
    }

    private void _ShowBackImg(bool bShow)
    {
        m_objBackImg.SetActiveRecursively(bShow);
    }

    private void _ShowDefaultDesc(bool bShow)
    {
        m_objDefaultDesc.SetActiveRecursively(bShow);
    }

    private void _SetDetailStr(string strDetail)
    {
        m_lbDetail.text = strDetail ;
    }
    #endregion

}
