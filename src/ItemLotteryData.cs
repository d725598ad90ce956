/*
 * Shows one lottery card. ShowItemFront and ShowItemBack flip it by toggling the label, icons and
 * class badge and swapping the background sprite. FillAwardItem and FillAwardResultItem both fill
 * the front from an AwardInfo through _FillBaseData, which picks the caption, the icon sprite and
 * its scale. They differ only in whether the result effect is shown.
 */
using UnityEngine;	

using Protocol;
using SSRes;
 
public class ItemLotteryData : MonoBehaviour 
{	
	public	Vector3		m_storedPos;
	//Front	
	public UILabel		lb;
	public UISprite		uiSprite_normal;//级别图标
	public UISprite		uiSprite_car; //车辆图标
	public UISprite 	uiSprite_backImg; // 整个背景图	
	public GameObject	resultEff;
	public GameObject	m_objCarClass;
	
	
	#region Unity
	/// <summary>
	/// Removes any UIPanel on the card each time it is enabled.
	/// </summary>
	void OnEnable()
	{
	    UIPanel panel = this.GetComponent<UIPanel>();
	    if (panel != null)
	    {
	        NGUITools.Destroy(panel);		
	    }	
	}
	#endregion
	 
	public void Reset(GameObject prefab)
	{
		m_storedPos = Vector3.zero;
	}

	public void ShowItemFront()
	{
		lb.gameObject.SetActiveRecursively(true);
		uiSprite_normal.gameObject.SetActiveRecursively(true);
		uiSprite_car.gameObject.SetActiveRecursively(true);
		m_objCarClass.SetActiveRecursively(true);
		uiSprite_backImg.spriteName = "LotteryCardFront";
	}
	
	public void ShowItemBack()
	{
		lb.gameObject.SetActiveRecursively(false);
		uiSprite_normal.gameObject.SetActiveRecursively(false);
		uiSprite_car.gameObject.SetActiveRecursively(false);
		m_objCarClass.SetActiveRecursively(false);
		uiSprite_backImg.spriteName = "LotteryCardBack";
	}
	
	/// <summary>
	/// The default name is the localized name keyed by the content type; item awards use the
	/// thing's own name instead.
	/// </summary>
	string _GetAwardName(AwardInfo award)
	{
		string _awardName = Localization.instance.Get("Thing_Name_1000000" + award.bContentType);
		
		if(award.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
		{					
			uint _itempID = award.stContent.stItemValue.dwItemID;
			_awardName = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetThing( _itempID ).szName);
		}
		return _awardName;
	}
	
	void _FillBaseData(AwardInfo fillData)
	{
		AwardInfo _award = fillData;
		
		// An item award whose thing cannot be found returns here and leaves the card as it was.
		if (_award.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
		{
			uint _itempID = _award.stContent.stItemValue.dwItemID;
			Thing thing = ssPlayerProfile.Instance.GetThing( _itempID );
			if(thing == null)
			{
				return;
			}			
		}
		
		ENMAWARDCONTENTTYPE		awardReturnType;
		THINGTYPE				awardType ;
		int						itemValue;
		string _normalIcon = ssUtil.GetAwardTypeAndCount(_award, out itemValue, out awardReturnType, out awardType);
		string _awardName = _GetAwardName(_award);
		
		// The count comes from GetAwardTypeAndCount by default. For items, gold and diamond use
		// the item's own value, and normal items show no count.
		string _countStr = "x" + ssUtil.FmtNum(itemValue);
		if(_award.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
		{
			byte itemtype = _award.stContent.stItemValue.bItemType;
			int itemValue_again = _award.stContent.stItemValue.iItemValue;
			
			if(itemtype == (byte)ITEMCONTENTTYPE.ICT_GOLD)
			{
				_countStr = "x" + ssUtil.FmtNum(itemValue_again);
			}			
			else if(itemtype == (byte)ITEMCONTENTTYPE.ICT_DIAMOND)
			{
				_countStr = "x" + ssUtil.FmtNum(itemValue_again);				
			}
			else if(itemtype == (byte)ITEMCONTENTTYPE.ICT_NORMAL)
			{
				_countStr = string.Empty;
			}
		}

		// Vehicles show their name; everything else shows the count.
		if( awardType == THINGTYPE.TT_VEHICLE )
		{
			lb.text = _awardName;
		}
		else
		{
			lb.text = _countStr;
		}

		uiSprite_normal.gameObject.SetActiveRecursively(false);
		uiSprite_car.gameObject.SetActiveRecursively(false);
		
		UISprite _sprite = null;
		// Vehicles use the car sprite and a class badge named by their rate, e.g. FriendClass2,
		// and must exist in the vehicle data.
		if( awardType == THINGTYPE.TT_VEHICLE)
		{
			_sprite = uiSprite_car;
			
			uint _itempID = _award.stContent.stItemValue.dwItemID;
			sbyte _reteValue = ssGame.Instance.m_PlayerProfile.m_VehicleData[_itempID].chRate;
			
			this.m_objCarClass.SetActiveRecursively(true);
			this.m_objCarClass.GetComponent<UISprite>().spriteName = "FriendClass" + _reteValue;
		}		
		else
		{
			_sprite = uiSprite_normal;
			this.m_objCarClass.SetActiveRecursively(false);
		}
		
		_sprite.gameObject.SetActiveRecursively(true);
		_sprite.spriteName = _normalIcon;
		_sprite.MakePixelPerfect();

      

        // These adjustments multiply the scale left by MakePixelPerfect.
        if (awardReturnType==ENMAWARDCONTENTTYPE.EACT_ITEM)
		{
            if (awardType == THINGTYPE.TT_ITEM)
			{
                _sprite.transform.localScale *= MenuShop.GetShopIconScale();
            }
            else if (awardType == THINGTYPE.TT_RACER)
			{
                // Racer icons are shrunk by a fixed factor and moved 10 units right.
                _sprite.transform.localScale *= 0.80508476f;
                _sprite.transform.localPosition += new UnityEngine.Vector3(10, 0, 0);
            }
        }
		else if(awardReturnType==ENMAWARDCONTENTTYPE.EACT_GOLD
			||awardReturnType==0
			||awardReturnType==ENMAWARDCONTENTTYPE.EACT_TROPHY
			||awardReturnType==ENMAWARDCONTENTTYPE.EACT_EXP)
		{
			// Gold, trophy, experience and type-0 icons are capped at 100 on their larger axis,
			// keeping their proportions: 150 by 120 becomes 100 by 80.
			float s=Mathf.Max(_sprite.transform.localScale.x,_sprite.transform.localScale.y);
			if(s>100)
			{
				_sprite.transform.localScale*=100/s;
			}
		}
	}

	public void FillAwardResultItem(AwardInfo awardResultData)
	{
		_FillBaseData(awardResultData);
		resultEff.SetActiveRecursively(true);
	}

	public void FillAwardItem(AwardInfo awardData)
	{
		_FillBaseData(awardData);
		resultEff.SetActiveRecursively(false);		
	}

}
