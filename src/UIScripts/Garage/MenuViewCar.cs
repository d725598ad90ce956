/*
 * Fills in the garage's car detail panel for the car Garage.Instance currently points at, and
 * routes its share button and back action. RebuildWidget reads the current car ID from
 * Garage.Instance.m_CarsID at m_CurrentIndex. It picks the share button's look through
 * m_iShowBtnState and _SetShowBtnState, then shows the car's description and logo from the
 * profile's vehicle data. OnShareCar repeats the share and ownership checks before moving
 * ViewGarage to the share screen or showing a tip popup. SetBackTarget stores a one-shot return
 * state that OnBackHome uses once and then clears.
 */
using UnityEngine;

public class MenuViewCar : MenuComponent<MenuViewCar>
{
    public GameObject m_CarDesc;
    public UILabel m_labDesc;
    public UISprite m_Logo;

    public GameObject m_objShareStr;
    public GameObject m_objSharedStr;
    public GameObject m_objShareBtn;
    public UISprite m_PlatIcon;

    /// <summary>
    /// One-shot return target set by SetBackTarget; STATE_NULL means no target, so OnBackHome falls
    /// back to the GARAGE state.
    /// </summary>
    private ViewGarage.UIState backUIState = ViewGarage.UIState.STATE_NULL;

    /// <summary>
    /// 1 shows the share prompt and 2 shows the already-shared text; _SetShowBtnState reads it, so
    /// it must be set before that call.
    /// </summary>
    private int m_iShowBtnState = 1;
    /// <summary>
    /// 判断当前的车子是否已经有
    /// </summary>
    public bool HasThisCar(uint thisCarID)
    {
        // Ownership is decided only by whether the ID is a key of ssVehicleData.m_VehicleList.
        if (!ssVehicleData.m_VehicleList.ContainsKey(thisCarID))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 等同于MenuGarage中的DoGetCurCarID方法
    /// </summary>
    private uint GetCurCarID()
    {
        System.Collections.Generic.List<uint> vehicle_list = Garage.Instance.m_CarsID;
        // The current index must lie within the ID list, or the list indexer throws.
        uint curID = vehicle_list[Garage.Instance.m_CurrentIndex];
        return curID;
    }

    /// <summary>
    /// 重新设置数据信息
    /// </summary>
    public override void RebuildWidget()
    {
        uint curID = GetCurCarID();
        // Reactivated on every rebuild because the else branch below may have hidden it on an
        // earlier rebuild.
        m_objShareBtn.SetActiveRecursively(true);
        if (ssPlayerInfo.Instance.CanOpenShareLogic())
        {
            // State 2 needs both conditions, so an unowned car keeps state 1, and tapping it
            // reaches the no-car tip in OnShareCar.
            if (HasThisCar(curID) && !Share.IsCarCanShare(curID))
            {
                m_iShowBtnState = 2;
                _SetShowBtnState();
            }
            else
            {
                m_iShowBtnState = 1;
                _SetShowBtnState();
            }
        }
        else
        {
            m_objShareBtn.SetActiveRecursively(false);
        }

        System.Collections.Generic.List<uint> vehicle_list = Garage.Instance.m_CarsID;

        uint curCarID = vehicle_list[Garage.Instance.m_CurrentIndex];

        // Dictionary lookup, so the current car ID must exist in m_VehicleData.
        SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.m_VehicleData[curCarID];
        string strDesc = StringUtility.UTF8BytesToString(ref vehicleParam.szDesc); //从szDesc获取资源里的字符串赋值给desc
        if (string.IsNullOrEmpty(strDesc))
        {
            m_CarDesc.SetActiveRecursively(false);
        }
        else
        {
            m_CarDesc.SetActiveRecursively(true);
            m_labDesc.text = strDesc;
        }

        // A zero first byte means the logo buffer holds no name, so the sprite is hidden instead
        // of being given an empty name.
        if (vehicleParam.szLogo[0] != 0)
        {
            m_Logo.enabled = true;
            m_Logo.spriteName = StringUtility.UTF8BytesToString(ref vehicleParam.szLogo);
            m_Logo.MakeSizePerfect();
        }
        else
        {
            m_Logo.enabled = false;
        }
    }

    // 设置展现按钮相应的样式
    private void _SetShowBtnState()
    {
        // Only three platform values set an icon; any other value keeps whatever sprite name was
        // set before.
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {
            m_PlatIcon.spriteName = "ShareCarIcon_WeChat";
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
        {
            m_PlatIcon.spriteName = "ShareCarIcon_QQ";
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
        {
            m_PlatIcon.spriteName = "ShareCarIcon_Facebook";
        }
        m_PlatIcon.MakeSizePerfect();
        // On quick login the icon is hidden, and the next line moves the share text's x from 31 to
        // 2 while keeping its y and z.
        m_PlatIcon.gameObject.SetActiveRecursively(!ssGame.IsQuickLogin);
        m_objShareStr.transform.localPosition = new Vector3(ssGame.IsQuickLogin ? 2 : 31, m_objShareStr.transform.localPosition.y, m_objShareStr.transform.localPosition.z);
        if (m_iShowBtnState == 1)
        {
            m_objShareStr.SetActiveRecursively(true);
            m_objSharedStr.SetActiveRecursively(false);
        }
        else
        {
            m_objShareStr.SetActiveRecursively(false);
            m_objSharedStr.SetActiveRecursively(true);
        }
    }

    //回主界面
    protected void OnBackHome()
    {
        // A stored target is used once and reset, so a later back press without a new
        // SetBackTarget returns to GARAGE.
        if (backUIState != ViewGarage.UIState.STATE_NULL)
        {
            ViewGarage.Instance.SetUIState(backUIState);
            backUIState = ViewGarage.UIState.STATE_NULL;
        }
        else
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
    }

    public void OnShareCar()
    {
        uint curID = GetCurCarID();
        //如果车子没有被奖励过
        if (Share.IsCarCanShare(curID))
        {
            if (HasThisCar(curID))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHARE_CAR);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, string.Empty, string.Empty, Localization.instance.Get("ShareCar_NoCarTip"));
            }
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, string.Empty, string.Empty, Localization.instance.Get("ShareCar_Shared"));
        }
    }

    public void SetBackTarget(ViewGarage.UIState state)
    {
        backUIState = state;
    }
}
