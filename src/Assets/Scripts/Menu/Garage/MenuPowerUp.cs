/*
 * Fills the garage panel for one racer's power-up level: portrait, name, description, current
 * skill values with progress bars, and the gains and gold cost of the next level. SetRacerID picks
 * the racer. RebuildWidget then reads that racer's runtime RacerInfo and its RacerParam
 * configuration and hands both to _FillData, which writes every label through child lookups by
 * name. When no runtime info exists, a default level-1 RacerInfo with zero skill values is shown.
 * OnUpgrade sends the upgrade request, and OnBackHome returns to the garage state stored by
 * SetFromState.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using Protocol;
using SSRes;
using GameSimple;

public class MenuPowerUp : MenuComponent<MenuPowerUp>
{
    private UInt32 m_iRacerID;
    public GameObject m_objPortal;
    public GameObject m_objSkill;
    public GameObject m_objNextSkill;
    public GameObject m_objNextLevelTip;
    public GameObject m_objMaxLevelTip;

    /// <summary>
    /// Static, so it is shared by all instances. OnBackHome resets it to HOME after use, so the
    /// next opening returns home unless SetFromState is called again.
    /// </summary>
    static ViewGarage.UIState fromState = ViewGarage.UIState.HOME;

    public static void SetFromState(ViewGarage.UIState state)
    {
        fromState = state;
    }

    public void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(fromState);
        fromState = ViewGarage.UIState.HOME;
    }

    public void OnUpgrade(GameObject sender)
    {
        // Only sends the request for the racer chosen by SetRacerID; this method does not refresh
        // the panel itself.
        ssPlayerInfo.Instance.ReqUpgradeRacerSkill(m_iRacerID);
    }

    public void SetRacerID(UInt32 iRacerID)
    {
        m_iRacerID = iRacerID;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Writes one row of the next-level list. Rows are the children NextSkill0, NextSkill1 and so
    /// on of m_objNextSkill, each holding SkillName and SkillVal labels.
    /// </summary>
    void _SetNextStrAndValEx(int iWidgetIndex, string strSkillName, string strSkillVal)
    {
        Transform trans = m_objNextSkill.transform.FindChild("NextSkill" + iWidgetIndex.ToString());

        trans.FindChild("SkillName").GetComponent<UILabel>().text = strSkillName;
        trans.FindChild("SkillVal").GetComponent<UILabel>().text = strSkillVal;
    }

    /// <summary>
    /// Shows the value after the upgrade, current iPara1 plus iNextAddVal, in the same units as
    /// _SetCurSkillVals. Time skills divide by 1000, so 2000 plus 500 shows 2.5. Score and
    /// experience ratios divide by 10, so 120 plus 5 shows 12.5. Other percentage skills show the
    /// raw sum.
    /// </summary>
    void _SetNextStrAndVal(int iCurUsedWidget, RacerInfo thisRacerInfo, int iSkillType, int iNextAddVal, string strLocKeyDesc, bool isSec = false)
    {
        RacerSkillInfo curRacerSkill = thisRacerInfo.astRacerSkillInfo[iSkillType];
        if (isSec == true)
        {
            const string strLocKey = "RacerLevel_SecDes";
            _SetNextStrAndValEx(iCurUsedWidget, Localization.instance.Get(strLocKeyDesc),
                string.Format(Localization.instance.Get(strLocKey), (curRacerSkill.iPara1 + iNextAddVal)/1000.0));
        }
        else
        {
            const string strLocKey = "RacerLevel_PercentDes";
            int iValue = curRacerSkill.iPara1 + iNextAddVal;
            
            // 点射 和 散射
            if (iSkillType == (int)ENMRACERSKILLTYPE.ERST_SCORE_BONUS_RATIO ||
                iSkillType == (int)ENMRACERSKILLTYPE.ERST_EXP_BONUS_RATIO)
            {
                _SetNextStrAndValEx(iCurUsedWidget, Localization.instance.Get(strLocKeyDesc), 
                    string.Format(Localization.instance.Get(strLocKey), iValue / 10.0));
            }
            else
            {
                _SetNextStrAndValEx(iCurUsedWidget, Localization.instance.Get(strLocKeyDesc), 
                    string.Format(Localization.instance.Get(strLocKey), iValue));
            }
            
        }
        
    }

    /// <summary>
    /// Writes one current-value label and its progress bar. The bar fill is iPara1 divided by the
    /// racer's maximum for that skill, so 1500 of 3000 fills half. Time skills show iPara1 / 1000
    /// in seconds; the others show the raw iPara1 in the percentage text.
    /// </summary>
    void _SetCurSkillVals(RacerInfo thisRacerInfo, ENMRACERSKILLTYPE skillType, 
        string objValName, string objProgName, bool isSec=false)
    {
        int maxVal = ssGame.Instance.m_PlayerProfile.CalcRacerLevelMaxVal(thisRacerInfo.dwID, (int)skillType);

        RacerSkillInfo curRacerSkill = thisRacerInfo.astRacerSkillInfo[(int)skillType];

        if (isSec == true)
        {
            const string strLocKey = "RacerLevel_SecDes";
            m_objSkill.transform.FindChild(objValName).GetComponent<UILabel>().text = string.Format(Localization.instance.Get(strLocKey), curRacerSkill.iPara1 / 1000.0);
        }
        else
        {
            const string strLocKey = "RacerLevel_PercentDes";
            m_objSkill.transform.FindChild(objValName).GetComponent<UILabel>().text = string.Format(Localization.instance.Get(strLocKey), curRacerSkill.iPara1);
        }

        m_objSkill.transform.FindChild(objProgName).FindChild("Bar").GetComponent<UIFilledSprite>().fillAmount = (float)curRacerSkill.iPara1 / (float)maxVal;
    }

    void _FillData(RacerInfo thisRacerInfo, SSRes.RacerParam racerCfg)
    {
        // The shown level is one below bLevel, so a racer with bLevel 1 shows 0.
        m_objPortal.transform.FindChild("LvVal").GetComponent<UILabel>().text = (thisRacerInfo.bLevel - 1).ToString();
        string localName = Localization.instance.Get("Racer_Name_" + racerCfg.iRacerID);
        m_objPortal.transform.FindChild("NameStr").GetComponent<UILabel>().text = localName;

        // The portrait sprite is named by the racer's numeric ID.
        m_objPortal.transform.FindChild("PortalPic").GetComponent<UISprite>().spriteName = thisRacerInfo.dwID.ToString();
        string strDesc = StringUtility.UTF8BytesToString(ref racerCfg.szDesc);
        m_objPortal.transform.FindChild("ShowStr").GetComponent<UILabel>().text = strDesc;

        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_SUPER_JET_EXTRA_TIME, "DapenVal", "DapenProgres", true);
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_MAGNET_EXTRA_TIME, "CitieVal", "CitieProgres", true);
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_ENERGY_BOMB_BONUS_SCORE_RATIO, "ChongjiboVal", "ChongjiboProgres");
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_SHOOT_BONUS_SCORE_RATIO, "ShejiVal", "ShejiProgres");
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_INVISIBLE_EXTRA_TIME, "YinshenVal", "YinshenProgres", true);
        
        {
            // Score and experience ratios have no progress bar and are shown divided by 10, so 125
            // reads as 12.5.
            const string strLocKey = "RacerLevel_PercentDes";
            RacerSkillInfo curRacerSkillInfo = thisRacerInfo.astRacerSkillInfo[(int)ENMRACERSKILLTYPE.ERST_SCORE_BONUS_RATIO];
            m_objSkill.transform.FindChild("ScoreVal").GetComponent<UILabel>().text = string.Format(Localization.instance.Get(strLocKey), (curRacerSkillInfo.iPara1/10.0));
        }

        {
            const string strLocKey = "RacerLevel_PercentDes";
            RacerSkillInfo curRacerSkillInfo = thisRacerInfo.astRacerSkillInfo[(int)ENMRACERSKILLTYPE.ERST_EXP_BONUS_RATIO];
            m_objSkill.transform.FindChild("ExpVal").GetComponent<UILabel>().text = string.Format(Localization.instance.Get(strLocKey), (curRacerSkillInfo.iPara1/10.0));
        }

        // Looks up the level after the current one; null means no such level exists, and this
        // method treats that as max level. The byte cast wraps, so bLevel 255 asks for level 0.
        RacerLevel curRacerLevelInfo = ssGame.Instance.m_PlayerProfile.GetRacerLevelInfo(thisRacerInfo.dwID, 
            (byte)(thisRacerInfo.bLevel + 1));

        if (curRacerLevelInfo == null)
        {
            // All three rows are blanked first so rows from an earlier racer do not remain, and
            // the counter restarts at row 0. At max level, only the score and experience rows are
            // filled with the MAX text, and row 2 stays blank.
            int iCurUsedWidget = 0;
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            iCurUsedWidget = 0;

            _SetNextStrAndValEx(iCurUsedWidget++, Localization.instance.Get("RacerLevel_ScoreBonus"),
                Localization.instance.Get("RacerLevel_MAX"));

            _SetNextStrAndValEx(iCurUsedWidget++, Localization.instance.Get("RacerLevel_ExpBonus"),
                Localization.instance.Get("RacerLevel_MAX"));
        }
        else
        {
            int iCurUsedWidget = 0;
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            _SetNextStrAndValEx(iCurUsedWidget++, string.Empty, string.Empty);
            iCurUsedWidget = 0;
            

            // Each bonus with a positive increase takes the next free row, in the order below;
            // bonuses with no increase take no row. For example, if only experience and magnet
            // time rise, experience goes to row 0 and magnet time to row 1.
            if (curRacerLevelInfo.iAddScoreBonusRatio > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_SCORE_BONUS_RATIO,
                    curRacerLevelInfo.iAddScoreBonusRatio, "RacerLevel_ScoreBonus");
            }

            if (curRacerLevelInfo.iAddExpBonusRatio > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_EXP_BONUS_RATIO,
                    curRacerLevelInfo.iAddExpBonusRatio, "RacerLevel_ExpBonus");
            }

            if (curRacerLevelInfo.iAddEnergyBombBonusScoreRatio > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_ENERGY_BOMB_BONUS_SCORE_RATIO,
                    curRacerLevelInfo.iAddEnergyBombBonusScoreRatio, "RacerLevel_BombBonusScore");
            }

            if (curRacerLevelInfo.iAddInvisibleExtraTime > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_INVISIBLE_EXTRA_TIME,
                    curRacerLevelInfo.iAddInvisibleExtraTime, "RacerLevel_InvisibleTime", true);
            }

            if (curRacerLevelInfo.iAddMagnetExtraTime > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_MAGNET_EXTRA_TIME,
                    curRacerLevelInfo.iAddMagnetExtraTime, "RacerLevel_MagnetTime", true);
            }

            if (curRacerLevelInfo.iAddShootBonusScoreRatio > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_SHOOT_BONUS_SCORE_RATIO,
                    curRacerLevelInfo.iAddShootBonusScoreRatio, "RacerLevel_ShootBonus");
            }

            if (curRacerLevelInfo.iAddSuperJetExtraTime > 0)
            {
                _SetNextStrAndVal(iCurUsedWidget++, thisRacerInfo, (int)ENMRACERSKILLTYPE.ERST_SUPER_JET_EXTRA_TIME,
                    curRacerLevelInfo.iAddSuperJetExtraTime, "RacerLevel_SuperJet", true);
            }
        }

        // When a next level exists, the next-level tip and the upgrade button with its gold cost
        // are shown. At max level, the max-level tip replaces both.
        if (curRacerLevelInfo != null)
        {
            m_objNextLevelTip.SetActiveRecursively(true);
            m_objMaxLevelTip.SetActiveRecursively(false);


            UInt32 iUpgradeGold = curRacerLevelInfo.dwUpgradeGold;
            
            m_objNextSkill.transform.FindChild("ButtonUpgrade").gameObject.SetActiveRecursively(true);
            // The unsigned cost is cast to int before formatting.
            m_objNextSkill.transform.FindChild("ButtonUpgrade").FindChild("LabelVal").GetComponent<UILabel>().text = ssUtil.FmtNum((int)iUpgradeGold);
        }
        else
        {
            m_objNextLevelTip.SetActiveRecursively(false);
            m_objMaxLevelTip.SetActiveRecursively(true);
            m_objNextSkill.transform.FindChild("ButtonUpgrade").gameObject.SetActiveRecursively(false);
        }
    }

    public override void RebuildWidget()
    {
        RacerInfo thisRacerInfo = ssPlayerInfo.Instance.GetRacerRTInfo(m_iRacerID);
        SSRes.RacerParam racerCfg = ssGame.Instance.m_PlayerProfile.GetRacerParam(m_iRacerID);

        if (thisRacerInfo == null)
        {
            RacerInfo newFakeRacerInfo = new RacerInfo();
            newFakeRacerInfo.dwID = m_iRacerID;
            newFakeRacerInfo.bLevel = 1;
            // Each skill slot gets its own index as bID, level 1 and value 0. Every bar is
            // therefore empty, every value reads 0, and the next-level lookup asks for level 2.
            for (int i = 0; i < newFakeRacerInfo.astRacerSkillInfo.Length; ++i)
            {
                newFakeRacerInfo.astRacerSkillInfo[i].bID = (byte)i;
                newFakeRacerInfo.astRacerSkillInfo[i].bLevel = 1;
                newFakeRacerInfo.astRacerSkillInfo[i].iPara1 = 0;
            }
            _FillData(newFakeRacerInfo, racerCfg);
        }
        else
        {
            _FillData(thisRacerInfo, racerCfg);
        }
    }
}
