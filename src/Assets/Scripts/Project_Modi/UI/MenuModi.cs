/*
 * Shows the refit screen for the garage's current car, with three refit lines in a fixed slot
 * order: acceleration, top speed and gas consumption. RebuildWidget either shows only the
 * success-rate panel or rebuilds the refit panel. For the refit panel it reads the car's current
 * refit levels from ssVehicleData and its display tables from ssPlayerProfile, and shows the cost,
 * the current stat and the next-level stat for each line. The three upgrade handlers only send an
 * enhance request for ssPlayerInfo.CurVehicleID, while PlayEffect turns on a per-line effect that
 * stays on until the next rebuild hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using SSRes;
using Protocol;

public class MenuModi : MenuComponent<MenuModi>
{
	// 改造次数
	public const int RefitIndexMax = 4;
	// 改造等级
	public const int RefitLevelMax = 4;

    public GameObject m_RefitPanel;
    public GameObject m_RefitRatePanel;
	public UILabel[] m_Gold;
	public UILabel[] m_Km;
	public UILabel[] m_Km2;
	public GameObject[] m_Km2Arrow;
	public GameObject[] m_Items;
	public GameObject[] m_Flag1;
	public GameObject[] m_Flag2;
	public GameObject[] m_Flag3;

    public GameObject[] m_EffectReift;
    public GameObject[] m_EffectReiftMax;

    public GameObject[] m_RefitRate;

    /// <summary>
    /// Chooses which of the two panels RebuildWidget shows; the success-rate branch changes nothing
    /// else on the screen.
    /// </summary>
    private bool m_IsShowRefitRate;

    public override void RebuildWidget()
    {
        if(m_IsShowRefitRate)
        {
            m_RefitPanel.SetActiveRecursively(false);
            m_RefitRatePanel.SetActiveRecursively(true);
        }
        else
        {
            m_RefitPanel.SetActiveRecursively(true);
            m_RefitRatePanel.SetActiveRecursively(false);

            // Effects and success-rate markers start hidden on each rebuild, so an effect turned
            // on by PlayEffect lasts only until the next rebuild.
            m_EffectReift[0].SetActiveRecursively(false);
            m_EffectReift[1].SetActiveRecursively(false);
            m_EffectReift[2].SetActiveRecursively(false);

            m_EffectReiftMax[0].SetActiveRecursively(false);
            m_EffectReiftMax[1].SetActiveRecursively(false);
            m_EffectReiftMax[2].SetActiveRecursively(false);

            m_RefitRate[0].SetActiveRecursively(false);
            m_RefitRate[1].SetActiveRecursively(false);
            m_RefitRate[2].SetActiveRecursively(false);

            List<uint> carsID = Garage.Instance.m_CarsID;
            VehicleParam vdata = ssPlayerProfile.Instance.m_VehicleData[carsID[Garage.Instance.m_CurrentIndex]];

            // 改造成功率
            if(vdata.bOpenRefitSuccessRate == 1)
            {
                // Success rates are shown only when the car's bOpenRefitSuccessRate is 1; these
                // labels first get the level-0 rate, and the loop below overwrites it for each
                // line that is not yet full.
                m_RefitRate[0].SetActiveRecursively(true);
                m_RefitRate[1].SetActiveRecursively(true);
                m_RefitRate[2].SetActiveRecursively(true);

                m_RefitRate[0].GetComponentInChildren<UILabel>().text=vdata.SuccessRate[0].ToString();
                m_RefitRate[1].GetComponentInChildren<UILabel>().text=vdata.SuccessRate[0].ToString();
                m_RefitRate[2].GetComponentInChildren<UILabel>().text=vdata.SuccessRate[0].ToString();
            }
            // 改造类型
            int[] vlvl = new int[3];
            // If the current car has no entry in ssVehicleData.m_VehicleList the rebuild stops
            // here, leaving the refit panel up with effects and rates hidden and every other
            // widget as it was.
            if(ssVehicleData.m_VehicleList.ContainsKey(carsID[Garage.Instance.m_CurrentIndex]))
            {
                ssVehicleInfo info = ssVehicleData.m_VehicleList[carsID[Garage.Instance.m_CurrentIndex]];

                vlvl[0] = info.EnhanceLvl[0].Value;
                vlvl[1] = info.EnhanceLvl[1].Value;
                vlvl[2] = info.EnhanceLvl[2].Value;
            }
            else
            {
                return ;
            }

            SSRes.VehicleParam data = ssPlayerProfile.Instance.m_VehicleData[carsID[Garage.Instance.m_CurrentIndex]];
            
            // Flag index 0 is never touched; flag i is lit when i is at most the line's level, so
            // level 2 lights flags 1 and 2 and clears the rest.
            for(int i=1; i<m_Flag1.Length; i++)
            {
                if(i <= vlvl[0])
                {
                    m_Flag1[i].active = true;
                }
                else
                {
                    m_Flag1[i].active = false;
                }
            }
            for(int i=1; i<m_Flag2.Length; i++)
            {
                if(i <= vlvl[1])
                {
                    m_Flag2[i].active = true;
                }
                else
                {
                    m_Flag2[i].active = false;
                }
            }
            for(int i=1; i<m_Flag3.Length; i++)
            {
                if(i <= vlvl[2])
                {
                    m_Flag3[i].active = true;
                }
                else
                {
                    m_Flag3[i].active = false;
                }
            }


            // vlvl has three entries, so m_Gold must hold no more than three labels, and m_Items,
            // m_Km2, m_Km2Arrow and m_RefitRate need at least as many entries as m_Gold.
            for(int i = 0; i < m_Gold.Length; ++i)
            {
                if(vlvl[i] < RefitLevelMax)
                {		
                    m_Items[i].transform.Find("RefitFull").gameObject.active = false;
                    m_Items[i].transform.Find("Button").gameObject.SetActiveRecursively(true);

                    // The cost shown is EnhanceGold at the current level, the price of going from
                    // that level to the next; at level 1 it reads EnhanceGold[1].
                    m_Gold[i].text = ssUtil.FmtNum(data.EnhanceGold[vlvl[i]]);
                    if(data.bOpenRefitSuccessRate == 1)
                        m_RefitRate[i].GetComponentInChildren<UILabel>().text = data.SuccessRate[vlvl[i]].ToString();
                    m_Km2[i].gameObject.active = true;
                    m_Km2Arrow[i].active = true;
                }
                else
                {
                    // A full line swaps the button for the RefitFull marker and hides its
                    // next-level value, arrow and success rate.
                    m_Items[i].transform.Find("RefitFull").gameObject.active = true;
                    m_Items[i].transform.Find("Button").gameObject.SetActiveRecursively(false);

                    m_Gold[i].text = Localization.instance.Get ("FullLevel");
                    m_RefitRate[i].SetActiveRecursively(false);
                    m_Km2[i].gameObject.active = false;
                    m_Km2Arrow[i].active = false;
                }
            }

            //参数对比。 面板上参数二是下一等级
            //碰到满级需要隐藏，下一等级部分
            if(vlvl[0] < RefitLevelMax)
            {
                // The current level's value goes to m_Km and the next level's to m_Km2; at
                // acceleration level 1 they read AccelCoefShow[1] and [2], and at level 4 both
                // read [4], so each table needs RefitLevelMax + 1 entries.
                m_Km[0].text = data.AccelCoefShow[vlvl[0]].ToString()+" Km/s";
                m_Km2[0].text = data.AccelCoefShow[vlvl[0]+1].ToString() + " Km/s";
            }
            else
            {
                m_Km[0].text = data.AccelCoefShow[vlvl[0]].ToString() + " Km/s";
                m_Km2[0].text = data.AccelCoefShow[vlvl[0]].ToString() + " Km/s";
            }

            if(vlvl[1] < RefitLevelMax)
            {
                m_Km[1].text = data.MaxSpeedShow[vlvl[1]].ToString()+" Km/h";
                m_Km2[1].text = data.MaxSpeedShow[vlvl[1]+1].ToString() + " Km/h";
            }
            else
            {
                m_Km[1].text = data.MaxSpeedShow[vlvl[1]].ToString() + " Km/h";
                m_Km2[1].text = data.MaxSpeedShow[vlvl[1]].ToString() + " Km/h";
            }

            if(vlvl[2] < RefitLevelMax)
            {
                m_Km[2].text = data.GasConsumSpeedShow[vlvl[2]].ToString()+" Km";
                m_Km2[2].text = data.GasConsumSpeedShow[vlvl[2]+1].ToString() + " Km";
            }
            else
            {
                m_Km[2].text = data.GasConsumSpeedShow[vlvl[2]].ToString()+" Km";
                m_Km2[2].text = data.GasConsumSpeedShow[vlvl[2]].ToString() + " Km";
            }
        }
    }

    //----------------------------------------------//
    // 播放特效
    //----------------------------------------------//
    public void PlayEffect(int type, int level)
    {
        // 播放特效 type:改造名,level:当前改造等级
        if(level == MenuModi.RefitLevelMax)
            m_EffectReiftMax[type].SetActiveRecursively(true);
        else
            m_EffectReift[type].SetActiveRecursively(true);
    }

	//----------------------------------------------//
	// 关闭按钮
	//----------------------------------------------//
	void OnClose()
	{
		MenuGarage.Instance.SwitchModi();
	}

    void OnUpgrade1(GameObject sender)
    {
        // Each upgrade button sends one request for its refit type and changes nothing on screen
        // here; OnUpgrade1 to 3 map to ERT_ACCEL, ERT_SPEED and ERT_GAS, matching slots 0 to 2.
        ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID,REFIT_TYPE.ERT_ACCEL );
    }

    void OnUpgrade2(GameObject sender)
    {
        ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID,REFIT_TYPE.ERT_SPEED );
    }

    void OnUpgrade3(GameObject sender)
    {
        ssVehicleData.RequestEnhanceVehicle(ssPlayerInfo.CurVehicleID,REFIT_TYPE.ERT_GAS );
    }

	void HighLightFadeOut(GameObject obj)
	{
		// Fades the object to fully transparent over 0.15 seconds without deactivating it.
		TweenAlpha.Begin(obj, 0.15f, 0.0f);
	}
}
