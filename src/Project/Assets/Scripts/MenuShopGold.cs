/*
 * Builds and runs a shop menu with three tabs: hearts and gold bought with trophies from local
 * commodity data, and diamonds whose rows come from product data fetched through RechargeManager.
 * Create instantiates the prefab under the UI camera, fills the heart and gold rows, hides every
 * tab and switches the garage UI to SHOP_GOLD. The Select handlers then pick a tab, and Refresh
 * shows it. Item buttons send their clicks back to this menu, where each item's numeric GameObject
 * name becomes a commodity id or a product index. A single static instance is kept, and destroying
 * it restores the garage state that was active before the shop opened.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class MenuShopGold : FadeInOutComponent
{
	public UILabel m_Label1;
	public UILabel m_Label2;
	public UILabel m_Label3;
	public UnityEngine.GameObject m_Items1;
	public UnityEngine.GameObject m_Items3;
	public UnityEngine.AudioClip m_SwitchAudio;
	public UnityEngine.GameObject m_ItemsAndroid;
	public UnityEngine.GameObject m_ItemsIOS;
	public UIGrid m_GridDiamond;
	public UIToggleSwitch m_Switch1;
	public UIToggleSwitch m_Switch2;
	public UIToggleSwitch m_Switch3;
	public UISlicedSprite m_InsideBG;
	/// <summary>
	/// The single live shop, set by Create and cleared by ReleaseObject; the static product-data
	/// callback and the popups reach the open menu through it.
	/// </summary>
	private static MenuShopGold m_Current;
	private List<UnityEngine.GameObject> m_ObjListHeart = new List<UnityEngine.GameObject>();
	private List<UnityEngine.GameObject> m_ObjListGold = new List<UnityEngine.GameObject>();
	private List<UnityEngine.GameObject> m_ObjListDiamond = new List<UnityEngine.GameObject>();
	/// <summary>
	/// Tab that Refresh shows; it starts on GOLD until a Select handler changes it.
	/// </summary>
	private MenuShopGold.DisplayType m_CurrentDisplay = MenuShopGold.DisplayType.GOLD;

	/// <summary>
	/// Commodity id picked by OnBuyGold or OnBuyHeart, kept until the confirm popup calls OnBuyOk.
	/// </summary>
	private uint mProductId;

	/// <summary>
	/// One-based diamond item index stored by ShowPurchaseDialog and read by BuyProduct, possibly
	/// after a confirmation popup.
	/// </summary>
	private int mProductIndex;

	private ProductInfo[] mProductInfoArray;

	/// <summary>
	/// Clicked diamond button, kept so RealBuyTrophy can still read its name when it runs later as
	/// the Facebook connect callback.
	/// </summary>
	private UnityEngine.GameObject mCachedSender;

	/// <summary>
	/// Garage state to return to on destroy; it is static so it outlives the instance that recorded
	/// it.
	/// </summary>
	private static ViewGarage.UIState m_OldState = ViewGarage.UIState.STATE_NULL;
	/// <summary>
	/// Origin of the six-slot rows, with slots 127 apart: slot 0 sits at x = -319 and slot 5 at
	/// -319 + 635 = 316.
	/// </summary>
	private static float X = -319f;
	private static float Y = -1f;
	private enum DisplayType
	{
		HEAET,
		GOLD,
		DIAMOND,
	}

	public static MenuShopGold Create()
	{
		// Destroys any shop that is already open, so only one instance exists at a time.
		ReleaseObject(0f);

		GameObject goPrefab = Instantiate(Resources.Load("UI/MenuShopGold")) as UnityEngine.GameObject;
		GameObject UICamera = ssGame.UICamera.gameObject;
		if (UICamera != null)
		{
			goPrefab.transform.parent = UICamera.transform;
			goPrefab.transform.localPosition = new Vector3(0, 0, -10);
			goPrefab.transform.localRotation = Quaternion.identity;
			goPrefab.transform.localScale = Vector3.one;
		}
		
		MenuShopGold c = goPrefab.GetComponent<MenuShopGold>();
		m_Current = c;
		c.m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
		c.m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		c.m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
		
		for (uint i = 0; i < 6; i++)
		{
			// Heart commodities are ids 20 to 25, and slot i shows id 20 + i.
			SSRes.Commodity com = ssPlayerProfile.Instance.m_CommodityData[(uint)(20 + i)];
			GameObject go = (Instantiate(Resources.Load("UI/ItemBuyHeart"))) as UnityEngine.GameObject;
			// The one-based name is the click payload: OnBuyHeart adds 19 to it, so slot 2, named
			// "3", maps back to id 22 = 20 + 2.
			go.name = (i + 1).ToString();
			go.transform.parent = c.m_Items1.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(X + 127 * i, Y, 0);
			go.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(com.astItems[0].iItemValue);
			go.transform.Find("LabelQB").GetComponent<UILabel>().text = ssUtil.FmtNum(com.iTrophyPrice);
			// Points the item's button at this shop so its message reaches this class's handlers.
			go.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
		}
		
		for (uint i = 0; i < 6; i++)
		{
			// Gold commodities are ids 1 to 6, so the one-based name that OnBuyGold parses equals
			// the id directly.
			SSRes.Commodity com = ssPlayerProfile.Instance.m_CommodityData[(uint)(1 + i)];
			GameObject go = (Instantiate(Resources.Load("UI/ItemBuyGold"))) as UnityEngine.GameObject;
			go.name = (i + 1).ToString();
			go.transform.parent = c.m_Items3.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(X + 127 * i, Y, 0);
			go.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(com.astItems[0].iItemValue);
			go.transform.Find("LabelQB").GetComponent<UILabel>().text = ssUtil.FmtNum(com.iTrophyPrice);
			go.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;

		}

		// All tab containers start hidden, and nothing shows until a Select handler runs Refresh.
		c.m_Items1.SetActiveRecursively(false);
		c.m_ItemsAndroid.SetActiveRecursively(false);
		c.m_ItemsIOS.SetActiveRecursively(false);
		c.m_Items3.SetActiveRecursively(false);
		// The previous state is recorded only when the shop is not already showing, so reopening
		// keeps the state from before the first open instead of SHOP_GOLD.
		if(ViewGarage.m_CurrentUIState != ViewGarage.UIState.SHOP_GOLD)
		{
			m_OldState = ViewGarage.m_CurrentUIState;
		}

		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP_GOLD); 
		return c;
	}


	/// <summary>
	/// Callback for RechargeManager.RequestProductData: it stores the product list and builds six
	/// diamond rows from data entries 0 to 5. If the shop was closed before the answer arrived, the
	/// data is not kept, and a new shop requests it again from Refresh.
	/// </summary>
	public static void OnResponseProductData( ProductInfo[] data)
	{
		if(m_Current != null)
		{
			m_Current.mProductInfoArray = data;
	
			for (int i = 0; i < 6; i++)
			{
				ProductInfo info = data[i];
				GameObject go = (Instantiate(Resources.Load("UI/ItemBuyDiamond"))) as UnityEngine.GameObject;
				// Names are one-based like the other tabs, so the index RealBuyTrophy reads, minus
				// one, points back to data[i].
				go.name = (i + 1).ToString();
				go.GetComponentInChildren<UIButtonMessage>().target = m_Current.gameObject;
				go.transform.parent = m_Current.m_GridDiamond.transform;
				go.transform.localScale = Vector3.one;
				// The position is left at zero because Reposition below lays out the grid.
				go.transform.localPosition = Vector3.zero;
				// Money is parsed as an integer for formatting, while Price is shown exactly as
				// given.
				go.transform.Find("Label").GetComponent<UILabel>().text = "x" + ssUtil.FmtNum(int.Parse(info.Money));
				go.transform.Find("LabelQB").GetComponent<UILabel>().text = info.Price;
			}
			m_Current.m_GridDiamond.Reposition();
		}
		
	}

	/// <summary>
	/// Only the current instance, or one already released, restores the garage state. ReleaseObject
	/// clears m_Current before Unity destroys the object, so a closed shop passes the check. An old
	/// shop replaced by Create finds the new one in m_Current and returns, which leaves SHOP_GOLD
	/// in place.
	/// </summary>
	void OnDestroy()
	{
		if (m_Current != null && m_Current != this)
		{
			return;
		}
		ReleaseObject(0f);

		if (ViewGarage.Instance != null)
		{
			ViewGarage.Instance.SetUIState(m_OldState);
		}
	}

	public static MenuShopGold Instance
	{
		get { return m_Current; }
	}

	/// <summary>
	/// Clears the static reference at once, even though Destroy with a delay removes the object
	/// later.
	/// </summary>
	public static void ReleaseObject(float delay = 0f)
	{
		if (m_Current != null)
		{
			GameObject.Destroy(m_Current.gameObject, delay);
			m_Current = null;
		}
	}

	public void RefreshGoldTrophyHeart()
	{
		m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
		m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
	}

	/// <summary>
	/// The button's name is parsed as the commodity id (1 to 6 for gold); a name that is not a
	/// number does nothing. The popup's Yes button calls OnBuyOk.
	/// </summary>
	void OnBuyGold(UnityEngine.GameObject sender)
	{
		if(UInt32.TryParse(sender.name, out mProductId))
		{
			SSRes.Commodity com = ssPlayerProfile.Instance.m_CommodityData[mProductId];
			MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuShopGold.m_Current.gameObject, "OnBuyOk", string.Empty,
				string.Format(Localization.instance.Get("Trophy2Gold"), ssUtil.FmtNum(com.iTrophyPrice), ssUtil.FmtNum(com.astItems[0].iItemValue)));
		}
	}

	/// <summary>
	/// Shared confirmation for gold and heart purchases; it pays with trophies for whichever id the
	/// last click stored.
	/// </summary>
	void OnBuyOk()
	{
		ssItemData.RequestBuyCommodity(mProductId, Protocol.ENMPAYTYPE.EPT_PAY_TROPHY, null);
	}

	void OnBuyHeart(UnityEngine.GameObject sender)
	{
		if(UInt32.TryParse(sender.name, out mProductId))
		{
			// Heart buttons are named 1 to 6 while their commodities are ids 20 to 25, hence the
			// offset of 19.
			mProductId += 19;
			SSRes.Commodity com = ssPlayerProfile.Instance.m_CommodityData[mProductId];
			MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuShopGold.m_Current.gameObject, "OnBuyOk", string.Empty,
				string.Format(Localization.instance.Get("Trophy2Heart"), ssUtil.FmtNum(com.iTrophyPrice), ssUtil.FmtNum(com.astItems[0].iItemValue)));
		}
	}

	void OnBuyTrophy(UnityEngine.GameObject sender)
	{
		SystemUtil.MTAButtonReport("buy_diamond_click");
		mCachedSender = sender;
		// Quick-login players must connect Facebook before a purchase, and RealBuyTrophy runs as
		// the callback; other players go on at once.
		if(ssGame.IsQuickLogin)
		{
			FBConnectMgr.Instance.OnFBConnect( FBConnectMgr.eType.Purchase, RealBuyTrophy);
		}
		else{
			RealBuyTrophy();
		}
	}
	
	private void RealBuyTrophy()
	{
		int productIndex = 0;
		// Reads the one-based index from the cached button name; a name that is not a number only
		// logs an error.
		if(int.TryParse(mCachedSender.name, out productIndex))
		{
			ShowPurchaseDialog( productIndex );
		}
		else
		{
			ssLogger.LogError("the name of GameObject should be number, current is " + mCachedSender.name );
		}
	}

	/// \brief 充值确认界面
	private void ShowPurchaseDialog( int productIndex )
	{
		// Stores the index for BuyProduct, which a popup may call later. When the store is
		// available and RechargeManager has a hint for this zero-based slot, a Yes/No popup
		// calling BuyProduct asks the player to confirm; with no hint, the purchase starts right
		// away. When the store is unavailable, only a Done popup with its notice appears.
		mProductIndex = productIndex;
		if (RechargeManager.Instance.IsAvaiable())
		{
            string hint = RechargeManager.Instance.GetRechargeHint(productIndex - 1 );
			if( string.IsNullOrEmpty(hint) )
			{
				BuyProduct();
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuShopGold.m_Current.gameObject, "BuyProduct", string.Empty, RechargeManager.Instance.GetRechargeHint(productIndex - 1 ));
			}
			
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, MenuShopGold.m_Current.gameObject, "", string.Empty, RechargeManager.Instance.GetStoreNotAvialableHint());
		}
	}
	
	/// \brief IAP确认界面点击 
	private void BuyProduct()
	{
		// mProductIndex is one-based, so item "1" buys mProductInfoArray[0], from the array that
		// OnResponseProductData stored.
		ssLogger.Log("IAP MODE : BuyProduct : " + mProductInfoArray[mProductIndex - 1].ProductId);
		RechargeManager.Instance.BuyProduct( mProductInfoArray[mProductIndex - 1].ProductId );
	
		// The shop closes after starting the purchase, unless RechargeManager reports that an
		// in-game purchase page is needed.
		if(!RechargeManager.Instance.NeedInGamePurchasePage())
		{
			OnExit();
		}
	}

	void OnExit()
	{
		ReleaseObject(0f);
	}

	/// <summary>
	/// The three tab handlers each set the tab, play the switch sound and redraw through Refresh.
	/// </summary>
	void Select1()
	{
		m_CurrentDisplay = DisplayType.HEAET;
		NGUITools.PlaySound(m_SwitchAudio, 1f, 1f);
		Refresh();
	}

	void Select2()
	{
		m_CurrentDisplay = DisplayType.GOLD;
		NGUITools.PlaySound(m_SwitchAudio, 1f, 1f);
		Refresh();
	}

	void Select3()
	{
		SystemUtil.MTAButtonReport("show_diamond_shop");

		m_CurrentDisplay = DisplayType.DIAMOND;
		NGUITools.PlaySound(m_SwitchAudio, 1f, 1f);
		Refresh();
	}

	/// <summary>
	/// Updates the three currency labels, then sets the toggles and container visibility for
	/// m_CurrentDisplay; m_ItemsAndroid stays hidden on every tab.
	/// </summary>
	public void Refresh()
	{
		m_Label1.text = ssUtil.FmtNum(ssPlayerInfo.Tire);
		m_Label2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_Label3.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
		switch (m_CurrentDisplay)
		{
			case DisplayType.HEAET:
				m_Switch1.SwitchOn = true;
				m_Switch2.SwitchOn = false;
				m_Switch3.SwitchOn = false;
				m_Items1.SetActiveRecursively(true);
				m_ItemsAndroid.SetActiveRecursively(false);
				m_ItemsIOS.SetActiveRecursively(false);
				m_Items3.SetActiveRecursively(false);
				m_InsideBG.spriteName = "InsidePanelBG";
				break;
			case DisplayType.GOLD:
				m_Switch1.SwitchOn = false;
				m_Switch2.SwitchOn = true;
				m_Switch3.SwitchOn = false;
				m_Items1.SetActiveRecursively( false);
				m_ItemsAndroid.SetActiveRecursively(false);
				m_ItemsIOS.SetActiveRecursively(false);
				m_Items3.SetActiveRecursively( true);
				m_InsideBG.spriteName = "InsidePanelBG";
				break;
			case DisplayType.DIAMOND:
				m_Switch1.SwitchOn = false;
				m_Switch2.SwitchOn = false;
				m_Switch3.SwitchOn = true;
				m_Items1.SetActiveRecursively(false);
				m_Items3.SetActiveRecursively(false);


				// Product data is requested only while none is stored, and the rows appear when
				// OnResponseProductData runs.
				if(mProductInfoArray == null)
				{
					RechargeManager.Instance.RequestProductData( OnResponseProductData);
				}

				m_ItemsAndroid.SetActiveRecursively(false);
				// The diamond container stays hidden while the menu is fading, and
				// OnFadeInEndState turns it on once the fade-in ends.
				if(!mFading)
				{
					m_ItemsIOS.SetActiveRecursively(true);
				}
				m_InsideBG.spriteName = "InsidePanelBG";
				break;
		}
	}

	protected override void OnFadeInEndState(UITweener tween)
	{
		base.OnFadeInEndState(tween);
		// Activates the diamond container, which Refresh holds back while the menu fades in.
		m_ItemsIOS.SetActiveRecursively(true);
	}
}
