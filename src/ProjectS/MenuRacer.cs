/*
 * Lists the racers in a grid where players select, buy, upgrade or view them. Init builds one item
 * per racer present in both the profile's racer data and thing data, names each item after its
 * racer ID, adds a trailing default item and routes every button message in the grid to this
 * object. The button handlers read the racer ID back from the parent object's name, so items must
 * keep those names. RebuildWidget refreshes each item from ownership, selection, sale tags,
 * discounts and prices, and _SetLvAndBar fills the level bar and level labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuRacer : MenuComponent<MenuRacer>
{
    public GameObject m_Grid;
    private GameObject MoreRacer;
    /// <summary>
    /// Keyed by racer ID; holds only racer items, not the trailing default item.
    /// </summary>
    private Dictionary<int, GameObject> m_RacerItemList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Set by OnBuyRacer before the confirm popup and read by BuyRacer once it is confirmed.
    /// </summary>
    private uint m_BuyRacerID;
    private static ViewGarage.UIState fromState;

    protected override void Awake()
    {
        base.Awake();
        this.Init();
    }

    /// <summary>
    /// Destroys any earlier items first, so calling it again rebuilds the grid.
    /// </summary>
    public void Init()
    {
        foreach (KeyValuePair<int, GameObject> pair in this.m_RacerItemList)
        {
            NGUITools.Destroy(pair.Value);
        }
        this.m_RacerItemList.Clear();
        if (this.MoreRacer != null)
        {
            NGUITools.Destroy(this.MoreRacer);
        }
        UnityEngine.Object original = Resources.Load("UI/ItemRacer");
        foreach (SSRes.RacerParam param in ssGame.Instance.m_PlayerProfile.m_RacerData.Values)
        {
            // Racers missing from thing data get no item, so no other handler sees them.
            if (!ssGame.Instance.m_PlayerProfile.m_ThingData.ContainsKey((uint) param.iRacerID))
            {
                continue;
            }
            GameObject obj3 = UnityEngine.Object.Instantiate(original) as GameObject;
            obj3.transform.parent = this.m_Grid.transform;
            obj3.transform.localScale = Vector3.one;
            obj3.transform.localPosition = Vector3.zero;
            // The name is the racer ID; OnBuyRacer, OnSelect, OnUpgrade and RebuildWidget parse it
            // back with uint.Parse.
            obj3.name = param.iRacerID.ToString();
            UILabel component = obj3.transform.FindChild("RoleName").gameObject.GetComponent<UILabel>();
            component.text = Localization.instance.Get("Racer_Name_" + param.iRacerID);
            component = obj3.transform.FindChild("DetailLabel").gameObject.GetComponent<UILabel>();
            component.text = StringUtility.UTF8BytesToString(ref param.szDesc);
            obj3.transform.FindChild("Icon").gameObject.GetComponent<UISprite>().spriteName = param.iRacerID.ToString();
            this.m_RacerItemList[param.iRacerID] = obj3;
        }
        this.MoreRacer = UnityEngine.Object.Instantiate(Resources.Load("UI/ItemRacerDefault")) as GameObject;
        this.MoreRacer.transform.parent = this.m_Grid.transform;
        this.MoreRacer.transform.localScale = Vector3.one;
        this.MoreRacer.transform.localPosition = Vector3.zero;
        this.MoreRacer.name = "100000";
        // Reposition lays out the new children, the default item included.
        this.m_Grid.GetComponent<UIGrid>().Reposition();
        UIButtonMessage[] componentsInChildren = this.m_Grid.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage message in componentsInChildren)
        {
            // Retargets every grid button to this object so the On* handlers below receive the
            // clicks.
            message.target = base.gameObject;
        }
    }

    private void OnBuyRacer(GameObject sender)
    {
        // The button sits directly under the item, so the parent's name is the racer ID.
        this.m_BuyRacerID = uint.Parse(sender.transform.parent.name);
        // The popup is given this object and the name BuyRacer, which is how BuyRacer runs with
        // the ID stored above.
        MenuPopUp.Create(MenuPopUp.eStyle.YesNo, base.gameObject, "BuyRacer", string.Empty, Localization.instance.Get("BuyRacer"), new object[0]);
    }

    /// <summary>
    /// Pays in trophies when the commodity's gold price is 0, else in gold; VIP-exclusive racers
    /// are bought only at VIP level above 0, others get a prompt that can open the VIP panel.
    /// </summary>
    private void BuyRacer()
    {
        Protocol.ENMPAYTYPE ePT_PAY_GOLD = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
        int iGoldPrice = ssGame.Instance.m_PlayerProfile.m_CommodityData[this.m_BuyRacerID].iGoldPrice;
        if (iGoldPrice == 0)
        {
            ePT_PAY_GOLD = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;
        }
        else
        {
            ePT_PAY_GOLD = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
        }
        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[this.m_BuyRacerID], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
        {
            if (ssVipData.m_VipLevel > 0)
            {
                ssItemData.RequestBuyCommodity(this.m_BuyRacerID, ePT_PAY_GOLD, null);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.YesNo, new MenuPopUp.DelegateOKCancelCallBack(this.OpenVipPanel), null, Localization.instance.Get("BuyRacerVipOnly"), new object[0]);
            }
        }
        else
        {
            ssItemData.RequestBuyCommodity(this.m_BuyRacerID, ePT_PAY_GOLD, null);
        }
    }

    private void OpenVipPanel()
    {
        MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
    }

    /// <summary>
    /// Acts only on an owned racer that is not already current, so clicking the selected racer or a
    /// locked one changes nothing.
    /// </summary>
    private void OnSelect(GameObject sender)
    {
        uint racerid = uint.Parse(sender.transform.parent.name);
        if ((ssPlayerInfo.Instance.QueryRacerInfo(racerid) != null) && (racerid != ssPlayerInfo.CurRacerID))
        {
            // Old selection is cleared before CurRacerID changes, since SetSelectState is keyed by
            // the ID passed in.
            this.SetSelectState(ssPlayerInfo.CurRacerID, false);
            this.SetSelectState(racerid, true);
            ssPlayerInfo.CurRacerID = racerid;
        }
    }

    /// <summary>
    /// The ID must have an item from Init; the dictionary lookup throws for any other ID.
    /// </summary>
    private void SetSelectState(uint id, bool selected)
    {
        GameObject racerObj = this.m_RacerItemList[(int) id];
        UISlicedSprite component = racerObj.transform.FindChild("BG").gameObject.GetComponent<UISlicedSprite>();
        UISlicedSprite sprite2 = racerObj.transform.FindChild("BGTop").gameObject.GetComponent<UISlicedSprite>();
        if (selected)
        {
            component.spriteName = "RacerBottomBG2";
            sprite2.spriteName = "TaskTopBG2";
            racerObj.transform.FindChild("SelectedMask").gameObject.active = true;
            // Selected items shift the max-level badge 38 units left; deselected ones put it back
            // at zero.
            racerObj.transform.FindChild("MaxLv").localPosition = new Vector3(-38f, 0f, 0f);
        }
        else
        {
            component.spriteName = "RacerBottomBG1";
            sprite2.spriteName = "TaskTopBG1";
            racerObj.transform.FindChild("SelectedMask").gameObject.active = false;
            racerObj.transform.FindChild("MaxLv").localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    private void OnUpgrade(GameObject sender)
    {
        uint racerid = uint.Parse(sender.transform.parent.name);
        // The power-up screen is told where it came from before the state switch.
        MenuPowerUp.SetFromState(ViewGarage.m_CurrentUIState);
        MenuPowerUp.Instance.SetRacerID(racerid);
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.POWERUP);
    }

    private void OnBackHome()
    {
        // Returns to the stored origin, then resets it to home for the next visit.
        ViewGarage.Instance.SetUIState(fromState);
        fromState = ViewGarage.UIState.HOME;
    }

    private void OnBuyVIP()
    {
        MenuBuyVIP.m_From = ViewGarage.UIState.RACER;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
    }

    public override void RebuildWidget()
    {
        // Each pass first hides buy, upgrade, discount, VIP and effect parts and clears selection,
        // then re-enables what the racer's state calls for.
        foreach (GameObject obj2 in this.m_RacerItemList.Values)
        {
            int iTrophyPrice;
            uint id = uint.Parse(obj2.name);
            UISlicedSprite component = obj2.transform.FindChild("BG").gameObject.GetComponent<UISlicedSprite>();
            UISlicedSprite sprite2 = obj2.transform.FindChild("BGTop").gameObject.GetComponent<UISlicedSprite>();
            GameObject gameObject = obj2.transform.FindChild("ButtonBuyRacer").gameObject;
            gameObject.SetActiveRecursively(false);
            GameObject obj3 = obj2.transform.FindChild("ButtonUpgrade").gameObject;
            obj3.SetActiveRecursively(false);
            GameObject obj4 = obj2.transform.FindChild("Discount").gameObject;
            obj4.SetActiveRecursively(false);
            UILabel label = obj2.transform.FindChild("ButtonBuyRacer/BuyLabel").gameObject.GetComponent<UILabel>();
            GameObject item = obj2.transform.FindChild("VIP").gameObject;
            item.SetActiveRecursively(false);
            GameObject obj6 = obj2.transform.FindChild("VIP2").gameObject;
            obj6.SetActiveRecursively(false);
            GameObject obj7 = obj2.transform.FindChild("ButtonBuyRacer/Gold").gameObject;
            GameObject obj8 = obj2.transform.FindChild("ButtonBuyRacer/Trophy").gameObject;
            GameObject obj9 = obj2.transform.FindChild("Effect").gameObject;
            obj9.SetActiveRecursively(false);
            obj2.transform.FindChild("SelectedMask").gameObject.active = false;
            obj2.transform.FindChild("MaxLv").localPosition = Vector3.zero;
            int racerMaxLevel = ssGame.Instance.m_PlayerProfile.GetRacerMaxLevel(id);
            UILabel label2 = obj2.transform.FindChild("MaxLv/MaxLevel").gameObject.GetComponent<UILabel>();
            // Displays one less than the profile max level; a max level of 11 shows 10.
            label2.text = string.Format(Localization.instance.Get("MenuRacer_MaxLv"), racerMaxLevel - 1);
            // Owned racers get the upgrade button, selection styling if current and the level bar
            // from runtime info, defaulting to level 1 without it; the rest of the loop handles
            // unowned racers.
            if (ssPlayerInfo.m_RacerList.ContainsKey(id))
            {
                obj3.SetActiveRecursively(true);
                if (ssPlayerInfo.CurRacerID == id)
                {
                    component.spriteName = "RacerBottomBG2";
                    sprite2.spriteName = "TaskTopBG2";
                    obj2.transform.FindChild("SelectedMask").gameObject.active = true;
                    obj2.transform.FindChild("MaxLv").localPosition = new Vector3(-38f, 0f, 0f);
                }
                else
                {
                    component.spriteName = "RacerBottomBG1";
                    sprite2.spriteName = "TaskTopBG1";
                }
                Protocol.RacerInfo racerRTInfo = ssPlayerInfo.Instance.GetRacerRTInfo(id);
                int iCurLevel = 1;
                if (racerRTInfo != null)
                {
                    iCurLevel = racerRTInfo.bLevel;
                }
                this._SetLvAndBar(obj2, iCurLevel, racerMaxLevel);
                continue;
            }
            // The VIP discount badge shows only for VIP players, while the VIP-exclusive badge
            // shows for everyone.
            if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
            {
                if (ssVipData.m_VipLevel > 0)
                {
                    item.SetActiveRecursively(true);
                }
            }
            else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
            {
                obj6.SetActiveRecursively(true);
            }
            gameObject.SetActiveRecursively(true);
            if (ssItemData.m_DiscountItemList.ContainsKey(id))
            {
                obj4.SetActiveRecursively(true);
                obj4.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(id);
            }
            // iTrophyPrice holds the price in whichever currency applies: the trophy price when
            // the gold price is 0, else the gold price.
            int iGoldPrice = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iGoldPrice;
            if (iGoldPrice == 0)
            {
                iTrophyPrice = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iTrophyPrice;
            }
            else
            {
                iTrophyPrice = iGoldPrice;
            }
            if (ssItemData.m_DiscountItemList.ContainsKey(id))
            {
                // Cutoff rate is a percentage; price 500 at rate 80 gives 400.
                iTrophyPrice = (int) ((iTrophyPrice * ssItemData.m_DiscountItemList[id].bCutoffRate) / 100f);
            }
            // num3 is the price scaled by the VIP discount over 1000 and is shown on the VIP
            // badge; 400 with a VIP discount of 900 gives 360.
            float num3 = (iTrophyPrice * ssVipData.m_VipDiscount) / 1000f;
            // The currency icon not used for the price is hidden.
            if (iGoldPrice == 0)
            {
                obj7.active = false;
            }
            else
            {
                obj8.active = false;
            }
            label.text = ssUtil.FmtNum(iTrophyPrice);
            item.transform.Find("Label").GetComponent<UILabel>().text = num3.ToString("F0");
            int iMaxLevel = 0;
            // Level 0 marks the racer as unowned, so _SetLvAndBar hides its upgrade button.
            this._SetLvAndBar(obj2, iMaxLevel, racerMaxLevel);
        }
        this.m_Grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Fills the bar with the level over the max, treating level 0 as 1; a level of 3 with max 10
    /// gives a fill of 0.3 and shows "2".
    /// </summary>
    private void _SetLvAndBar(GameObject objRacer, int iCurLevel, int iMaxLevel)
    {
        GameObject obj2 = objRacer;
        int num = iCurLevel;
        if (num == 0)
        {
            num = 1;
        }
        obj2.transform.FindChild("RacerLvBar").GetComponent<UIFilledSprite>().fillAmount = ((float) num) / ((float) iMaxLevel);
        UILabel component = obj2.transform.FindChild("LevelStr").GetComponent<UILabel>();
        UILabel label2 = obj2.transform.FindChild("Level").GetComponent<UILabel>();
        UILabel label3 = obj2.transform.FindChild("LevelMax").GetComponent<UILabel>();
        GameObject gameObject = obj2.transform.FindChild("ButtonUpgrade").gameObject;
        GameObject obj4 = gameObject.transform.Find("SelectLabel").gameObject;
        GameObject obj5 = gameObject.transform.Find("ViewLabel").gameObject;
        int num2 = iCurLevel;
        if (num2 == 0)
        {
            num2 = 1;
        }
        // At or above the max level the max label and view label replace the level labels and
        // select label.
        if (num2 >= iMaxLevel)
        {
            label3.gameObject.SetActiveRecursively(true);
            label2.gameObject.SetActiveRecursively(false);
            component.gameObject.SetActiveRecursively(false);
            obj5.SetActiveRecursively(true);
            obj4.SetActiveRecursively(false);
        }
        else
        {
            label3.gameObject.SetActiveRecursively(false);
            label2.gameObject.SetActiveRecursively(true);
            component.gameObject.SetActiveRecursively(true);
            // Shows one less than the stored level, matching the max-level label in RebuildWidget.
            label2.text = (num2 - 1).ToString();
            obj5.SetActiveRecursively(false);
            obj4.SetActiveRecursively(true);
        }
        // Uses the raw level, so only unowned racers lose the button, even though the bar shows
        // them at level 1.
        if (iCurLevel == 0)
        {
            gameObject.SetActiveRecursively(false);
        }
    }
}
