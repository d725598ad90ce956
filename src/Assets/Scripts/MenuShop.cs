/*
 * Builds the item shop grid. Init creates one ItemShop2 entry for each commodity whose Thing type
 * is 3, names it by item ID, and fills in its count, icon, description and price; Start then adds
 * the random item. RebuildWidget later parses those names to refresh counts, discount badges and
 * VIP offers. Every grid button is retargeted at this object so its messages reach OnBuy and the
 * other handlers here.
 */
using System.Collections.Generic;
using UnityEngine;

using SSRes;

public class MenuShop : MenuComponent<MenuShop>
{
	public GameObject m_Grid1;
	public GameObject m_Grid2;
	public GameObject m_DetailPanal;
	public UILabel m_DetailLabel;
	public UILabel m_BuyButtonLabel;

	public UILabel m_DetailName;
	public UISprite m_DetailIcon;
	public UISprite m_DetailIconBG;

	public UISprite m_BuyButtonTypeIcon;
	public UILabel m_TireNum;

    Vector3 ItemIconEndPos;

	/// <summary>
	/// Static and cleared by OnExit.
	/// </summary>
	public static string m_SelectedCommodity = "";

    GameObject m_SelectedItem = null;

    /// <summary>
    /// Maps item ID to the Num label of its entry; Init overwrites entries by ID and never clears
    /// the map.
    /// </summary>
    Dictionary<uint, UILabel> m_ItemNumLabelList = new Dictionary<uint, UILabel>();
	private GameObject fristItem = null;
	
	/// <summary>
	/// Entries created by Init, destroyed and rebuilt on each Init call.
	/// </summary>
	List<GameObject> m_List = new List<GameObject>();

	public static float GetShopIconScale()
	{
		// About 0.615, applied after MakePixelPerfect so shop icons show at roughly 61.5% of their
		// native sprite size.
		return 0.9f / 1.4625f;
	}

	protected override void Awake()
	{
		base.Awake();
		Init();
	}



	public void Init()
	{

        // 将商品添加到界面
        foreach (var obj in m_List)
		{
			// Clearing the old entries first keeps a repeated Init from duplicating grid items.
			NGUITools.Destroy(obj);
		}

		m_List.Clear();
		fristItem = null;

		int childCount = 0;

		foreach (var item in ssGame.Instance.m_PlayerProfile.m_CommodityData.Values)
		{
            Thing thingData = null;
            if (ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue((uint)item.iID, out thingData) == false) continue;
			if (thingData.chType != 3) continue;	// 不是道具类

			var go = Instantiate(Resources.Load("UI/ItemShop2")) as GameObject;
			if (fristItem == null) fristItem = go;
			// Named by ID so RebuildWidget and OnBuy can parse the ID back from the name.
			go.name = item.iID.ToString();
			go.transform.parent = m_Grid1.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			UILabel numLabel = go.transform.FindChild("Num").gameObject.GetComponent<UILabel>();
			m_ItemNumLabelList[(uint)item.iID] = numLabel;
			// Items the player does not own keep the prefab's count text.
			if (ssItemData.m_ItemList.ContainsKey((uint)item.iID))
			{
				numLabel.text = (ssItemData.m_ItemList[(uint)item.iID].Count).ToString();
			}
			Transform tf = go.transform.FindChild("Icon");
			tf.gameObject.GetComponent<UISprite>().spriteName = "Big" + item.iID.ToString();
			tf.gameObject.GetComponent<UISprite>().MakePixelPerfect();
			tf.localScale *= GetShopIconScale();
			go.transform.FindChild("Detail").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_CommodityData[(uint)item.iID].szDesc);

			int price = 0;
			// A gold price of 0 means the item is priced in trophies.
			if (ssGame.Instance.m_PlayerProfile.m_CommodityData[(uint)item.iID].iGoldPrice == 0)
			{
				price = ssGame.Instance.m_PlayerProfile.m_CommodityData[(uint)item.iID].iTrophyPrice;
				go.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "Trophy";
			}
			else
			{
				price = ssGame.Instance.m_PlayerProfile.m_CommodityData[(uint)item.iID].iGoldPrice;
				go.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "Gold";
			}

			if (ssItemData.m_DiscountItemList.ContainsKey((uint)item.iID))
			{
				// bCutoffRate is a percentage of the price; for example, 200 at rate 80 gives 160,
				// and the cast truncates any fraction.
				price = (int)(price * ssItemData.m_DiscountItemList[(uint)item.iID].bCutoffRate / 100.0f);
			}

			go.transform.FindChild("Cost").GetComponent<UILabel>().text = ssUtil.FmtNum(price);
			
			childCount ++;
			m_List.Add(go);
		}
		
		// The grid is repositioned after all entries are added, and every button is pointed at
		// this menu.
		m_Grid1.GetComponent<UIGrid>().Reposition();
		UIButtonMessage[] buttons = m_Grid1.GetComponentsInChildren<UIButtonMessage>();
		foreach (var button in buttons)
		{
			button.target = gameObject;
		}
	}

    protected override void Start()
    {
        AddRandomItem();
        ItemShopRandomProc.Instance.RefreshItem();
    }

    /// <summary>
    /// 添加随机道具
    /// </summary>
    private void AddRandomItem()
    {
        // The random item goes into the same grid, gets the same button retargeting, and the grid
        // is repositioned again.
        GameObject go = ItemShopRandomProc.Instance.CreateRandomItem();
        go.transform.parent = m_Grid1.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        UIButtonMessage[] buttons = go.GetComponentsInChildren<UIButtonMessage>();
        foreach (var button in buttons)
        {
            button.target = gameObject;
        }
        m_Grid1.GetComponent<UIGrid>().Reposition();
    }

	public void OnBuyRandItemOK()
    {
        ItemShopRandomProc.Instance.OnBuyOK();
	}

	public void Check1stOverBuyRandom()
	{
		// The PlayerPrefs flag makes this tip appear only once per device.
		int flag = PlayerPrefs.GetInt("iHasNotify1stOverBuy", 0);

		if (flag == 0)
		{
			string szPromptTip = string.Format(Localization.instance.Get("MenuShop_1stOverBuyRandomTip"));
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, "", "", szPromptTip);
			PlayerPrefs.SetInt("iHasNotify1stOverBuy", 1);
		}
	}

    // 每次进入商店后刷新，防止守大门时同一游戏帐号被S后重新进入，随机道具信息不正确
    protected override void AfterVisible()
    {
        ItemShopRandomProc.Instance.RefreshItem();
    }

    // 刷新透明度，item类型为3的为道具（去除随机礼包）
    private void RefreshNumAlpha()
    {
        // Every entry is reset to "0" and dimmed first, then owned items get their count back;
        // those with a count of zero stay dimmed.
        foreach (var item in m_ItemNumLabelList.Values)
        {
            item.text = "0";
            item.alpha = 0.4f;
        }
		
        foreach (var item in ssItemData.m_ItemList.Values)
        {
            m_ItemNumLabelList[item.ID].text = item.Count.ToString();
			
            if (item.Count == 0)
            {
                m_ItemNumLabelList[item.ID].alpha = 0.4f;
            }
            else
            {
                m_ItemNumLabelList[item.ID].alpha = 1;
            }
        }
    }

	public override void RebuildWidget()
	{


		foreach (GameObject obj in m_List)
		{
			uint id = uint.Parse(obj.name);
            if (ssItemData.m_ItemList.ContainsKey(id))
			{
				obj.transform.FindChild("Num").GetComponent<UILabel>().text = ssItemData.m_ItemList[id].Count.ToString();
			}


			GameObject btnBuy = obj.transform.FindChild("ButtonBuy").gameObject;
			GameObject mVIP = obj.transform.FindChild("VIP").gameObject;
			GameObject mVIPOffer = obj.transform.FindChild("VIPOffer").gameObject;
			GameObject mVIPLabel = obj.transform.FindChild("VIPOffer/Label").gameObject;
			
			GameObject mDiscountGO = obj.transform.FindChild("Discount").gameObject;
			mDiscountGO.SetActiveRecursively(false);

			// The discount badge is hidden and then shown again only for items that have a
			// discount entry.
			if (ssItemData.m_DiscountItemList.ContainsKey(id))
			{
				mDiscountGO.SetActiveRecursively(true);
				mDiscountGO.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(id);
			}

			// 买过之后求不再显示
			if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(id))
			{
				// A VIP player's free items lose the buy button and the offer but keep the VIP
				// badge.
				btnBuy.SetActiveRecursively(false);
				mVIPOffer.SetActiveRecursively(false);
			}
			else
			{
				mVIP.SetActiveRecursively(false);
				
				// VIP用户有一些道具是9折的
				if (ssVipData.m_VipLevel > 0 && ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
				{
					mVIPOffer.SetActiveRecursively(true);
					// m_VipDiscount is used in thousandths; for example, a gold price of 100 with
					// 900 shows 90.
					mVIPLabel.GetComponent<UILabel>().text = (ssPlayerProfile.Instance.m_CommodityData[id].iGoldPrice
					                                          * ssVipData.m_VipDiscount / 1000.0f).ToString();
				}
				else
				{
					mVIPOffer.SetActiveRecursively(false);
				}
			}
		}
	}

	void OnBuyOk()
	{
		ssLogger.LogError("Test");
	}

	void OnExit()
	{
		m_SelectedCommodity = "";
		ReleaseObject();

	}

	public void SelectItem(GameObject obj)
	{
		// Removes the highlight from the previous item, then highlights the new one and starts its
		// icon tween.
		if (m_SelectedItem != null)
		{
			m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(false);
			m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG1";
			Transform tf = m_SelectedItem.transform.FindChild("Icon");
			tf.GetComponent<TweenPosition>().enabled = false;
		}
		m_SelectedItem = obj;

		m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(true);
		m_SelectedItem.transform.FindChild("Effect").gameObject.SendMessage("Play");

		m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG2";
		Transform tf1 = obj.transform.FindChild("Icon");
		tf1.GetComponent<TweenPosition>().enabled = true;
        
		MenuShop.Refresh();
	}

	void OnBuy(GameObject sender)
	{
		if (sender != null)
		{
			// The sender is the buy button, and its parent is the entry whose name is the item ID.
			// Storing that entry lets ShowAddOneAnim animate it after the purchase.
			m_SelectedItem = sender.transform.parent.gameObject;
			ssItemData.RequestBuyCommodity(uint.Parse(sender.transform.parent.name), Protocol.ENMPAYTYPE.EPT_PAY_GOLD);
		}
	}

	public void ShowAddOneAnim()
	{
		if (m_SelectedItem != null)
		{
			GameObject go = m_SelectedItem.transform.FindChild("AddOne").gameObject;			
			// Resets the +1 sprite to its start point at full alpha, then fades it out while it
			// rises 25 units over 0.8 seconds.
			go.transform.localPosition = new Vector3(-210, 40, 0);
			go.GetComponent<UISprite>().alpha = 1;
			TweenAlpha.Begin(go, 0.8f, 0);
			TweenPosition.Begin(go, 0.8f, new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 25, go.transform.localPosition.z));
		}
	}

    void OnBackHome()
    {
		ViewGarage.Instance.SetUIState (ViewGarage.UIState.GARAGE);
    }
}
