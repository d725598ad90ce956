/*
 * Tracks pickup effects for the player vehicle in two forms. One form is types backed by a
 * BufferItem instance, cloned once from the BufferItems prefabs into a slot indexed by the enum
 * value. The other is special types, handled by a delegate plus a true/false state in a
 * dictionary. ActiveBuffer and DeActiveBuffer dispatch on the type: a special type goes to its
 * handler, whose return value becomes the stored state, while any other type plays or stops its
 * instance's effects. Durations received from the server are kept in seconds, passed to
 * PlayEffects, and written back in milliseconds. Init is guarded so it runs once, whether reached
 * from Awake, Start or ActiveBuffer, and it schedules a delayed warm-up of the effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ssBufferMgr : CommonMethodInterface {
    public const float SCORE_EHANCER_FACTOR = 1.1f;
    public const float EFFICIENT_GAS_FACTOR = 0.9f;
    public const float MASS_BUFFER_FACTOR = 0.9f;

    public GameObject[] BufferItems;

    /// <summary>
    /// Null until the first server update; afterwards holds one duration in seconds per enum value,
    /// or -1 where the server sends none.
    /// </summary>
    FloatCrypto[] bufferLife = null;

    bool bInit = false;
    /// <summary>
    /// Init writes each prefab's slot without a bounds check, so every configured type must be
    /// below 36; a later prefab of the same type replaces the earlier instance.
    /// </summary>
    BufferItem[] realBufferItems = new BufferItem[36];   //对于一个GameObject实例，拾取后的buffer效果是唯一的
    /// <summary>
    /// While this is false, activating an instance-backed type may trigger its help prompt through
    /// BufferToHelp.
    /// </summary>
    bool helpFinished = true;
    /// <summary>
    /// -1 marks the original durations as not yet captured; the random-item handlers store them on
    /// first call so that deactivation can restore them.
    /// </summary>
    private float m_fInit_BigBoostDur = -1f;
    private float m_fInit_MagnitudeDur = -1f;
    Dictionary<EBufferType, SpecialBufferHandler> SpecialBufferList = new Dictionary<EBufferType, SpecialBufferHandler>();
    /// <summary>
    /// True while a special type counts as active; ActiveBuffer skips a special type whose state is
    /// true.
    /// </summary>
    Dictionary<EBufferType, bool> SpecialBufferState = new Dictionary<EBufferType, bool>(); //维护的特殊buffer状态，目前就emergentGas，还有可以hard code
    public bool HelpFinished
    {
        set
        {
            helpFinished = value;
        }
    }

    BufferAdded uiBufferAdded
    {
        get
        {
            return  ssGameWorld.Instance.uiBufferAdded;
        }
    }
    /// <summary>
    /// Returns null rather than throwing when no game world exists.
    /// </summary>
    public static ssBufferMgr Instance
    {
        get
        {
            if (ssGameWorld.Instance == null)
            {
                return null;
            }
            return ssGameWorld.Instance.BufferMgr;
        }
    }

    public bool IsBufferActive(EBufferType type)
    {
        // An instance-backed type reports its instance's state; otherwise the special-state
        // dictionary is checked, and any other type is reported inactive.
        if ((int)type < realBufferItems.Length && realBufferItems[(int)type] != null)
        {
            return realBufferItems[(int)type].Active;
        }

        if (SpecialBufferState.ContainsKey(type))
        {
            return SpecialBufferState[type];
        }
        return false;
    }
    void Awake()
    {
		//info:初始化各种特殊道具
        Init();

        // Every type registered here is handled only by its delegate: GetBufferItem returns null
        // for it, and ActiveBuffer never touches its instance slot. Each one starts inactive.
        SpecialBufferList[EBufferType.EBT_EMERGENT_GAS] = BufferHandler_EmergentGas;
        SpecialBufferState[EBufferType.EBT_EMERGENT_GAS] = false;
        SpecialBufferList[EBufferType.EBT_MAGNITUDE_GIFT] = BufferHandler_Magnitude_Gift;
        SpecialBufferState[EBufferType.EBT_MAGNITUDE_GIFT] = false;
        SpecialBufferList[EBufferType.EBT_SCORE_ENHANCER] = BufferHandler_Score_Enhancer;
        SpecialBufferState[EBufferType.EBT_SCORE_ENHANCER] = false;
        SpecialBufferList[EBufferType.EBT_EFFICIENT_GAS] = BufferHandler_Efficient_Gas;
        SpecialBufferState[EBufferType.EBT_EFFICIENT_GAS] = false;
        SpecialBufferList[EBufferType.EBT_EMERGENT_GAS_GIFT] = BufferHandler_EmergentGas_Gift;
        SpecialBufferState[EBufferType.EBT_EMERGENT_GAS_GIFT] = false;
        SpecialBufferList[EBufferType.EBT_SHIELD] = BufferHandler_Shield;
        SpecialBufferState[EBufferType.EBT_SHIELD] = false;
        SpecialBufferList[EBufferType.EBT_MASS_ENLARGER] = BufferHandler_MassEnlarger;
        SpecialBufferState[EBufferType.EBT_MASS_ENLARGER] = false;
        SpecialBufferList[EBufferType.EBT_RADAR] = BufferHandler_Radar;
        SpecialBufferState[EBufferType.EBT_RADAR] = false;

        SpecialBufferList[EBufferType.EBT_RAND_ITEM_SUPER_NITRO] = BufferHandler_Rand_SuperNitro;
        SpecialBufferState[EBufferType.EBT_RAND_ITEM_SUPER_NITRO] = false;
        SpecialBufferList[EBufferType.EBT_RAND_ITEM_MAGNITUDE] = BufferHandler_Rand_Magnitude;
        SpecialBufferState[EBufferType.EBT_RAND_ITEM_MAGNITUDE] = false;
        SpecialBufferList[EBufferType.EBT_RAND_ITEM_EMERGENT_GAS] = BufferHandler_Rand_EmergentGas;
        SpecialBufferState[EBufferType.EBT_RAND_ITEM_EMERGENT_GAS] = false;
    }
    void Init()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        BufferItem item = null;
        GameObject instanceItem = null;
        foreach (GameObject bufferItem in BufferItems)
        {
            if (bufferItem != null)
            {
                // Each prefab is cloned under this manager's transform, and the clone's BufferItem
                // type picks its slot.
                instanceItem = Instantiate(bufferItem) as GameObject;
                item = instanceItem.GetComponent<BufferItem>();
                instanceItem.transform.parent = transform;
                realBufferItems[(int)item.Type] = item;
            }
            else
            {
                ssLogger.LogError(bufferItem);
            }
            
        }
        // The warm-up runs 0.1 s later, after every instance has been created.
        StartCoroutine(PrePlayCoroutine(0.1f));
    }
	//info:配置客户端数据到vehiclephyparam中
    public void SaveUpdateBufferLife(ref Protocol.VehiclePhyParam param)
    {
        // Nothing is written until SeverUpdateBufferLife has filled the array.
        if (bufferLife == null)
        {
            return;
        }
        // Seconds are converted back to milliseconds, e.g. 2.5 becomes 2500.
        param.dwBigBoostTime = (uint)(bufferLife[(int)EBufferType.EBT_BIGBOOST].Value * 1000);
        param.dwMagnetTime = (uint)(bufferLife[(int)EBufferType.EBT_MAGNITUDE].Value * 1000);

        param.dwGhostTime = (uint)(bufferLife[(int)EBufferType.EBT_GHOST].Value * 1000);
        param.dwSuperNitroTime = (uint)(bufferLife[(int)EBufferType.EBT_RAND_ITEM_SUPER_NITRO].Value * 1000);
        param.dwMiniJetTime = (uint)(bufferLife[(int)EBufferType.EBT_DRIFT].Value * 1000);

        param.dwSpecialMiniBoostTime = (uint)(bufferLife[(int)EBufferType.EBT_SPECIAL_MINIBOOST].Value * 1000);
        param.dwLandMiniBoostTime = (uint)(bufferLife[(int)EBufferType.EBT_LAND_MINIBOOST].Value * 1000);
        param.dwCheckBoostTime = (uint)(bufferLife[(int)EBufferType.EBT_ANTICOLLISION].Value * 1000);

        param.dwShootTime = (uint)(bufferLife[(int)EBufferType.EBT_FIRE].Value * 1000);
        param.dwFlyTime = (uint)(bufferLife[(int)EBufferType.EBT_FLY].Value * 1000);
    }
	//info:收到server data后刷新buffs
    public void SeverUpdateBufferLife(Protocol.VehiclePhyParam param)
    {
        // Only the first server update fills the array; later calls leave the stored durations
        // unchanged.
        if (bufferLife == null)
        {
            bufferLife = new FloatCrypto[(int)EBufferType.EBT_NUM];
            for (int i = 0; i < (int)EBufferType.EBT_NUM; i++)
            {
                // Slots for types the server does not send keep -1.
                bufferLife[i] = new FloatCrypto(-1);
            }

            // Milliseconds are converted to seconds, e.g. 3000 becomes 3.0.
            bufferLife[(int)EBufferType.EBT_BIGBOOST].Value = param.dwBigBoostTime / 1000f;
            bufferLife[(int)EBufferType.EBT_MAGNITUDE].Value = param.dwMagnetTime / 1000f;
            bufferLife[(int)EBufferType.EBT_GHOST].Value = param.dwGhostTime / 1000f;
            bufferLife[(int)EBufferType.EBT_RAND_ITEM_SUPER_NITRO].Value = param.dwSuperNitroTime / 1000f;
            bufferLife[(int)EBufferType.EBT_DRIFT].Value = param.dwMiniJetTime / 1000f;

            bufferLife[(int)EBufferType.EBT_SPECIAL_MINIBOOST].Value = param.dwSpecialMiniBoostTime / 1000f;
            bufferLife[(int)EBufferType.EBT_LAND_MINIBOOST].Value = param.dwLandMiniBoostTime / 1000f;
            bufferLife[(int)EBufferType.EBT_ANTICOLLISION].Value = param.dwCheckBoostTime / 1000f;

            bufferLife[(int)EBufferType.EBT_FIRE].Value = param.dwShootTime / 1000f;
            bufferLife[(int)EBufferType.EBT_FLY].Value = param.dwFlyTime / 1000f;
        }
    }
	//info:预加载特效
    protected IEnumerator PrePlayCoroutine(float delayTime)
    {
        // 延迟操作
        yield return new WaitForSeconds(delayTime);

        PrePlayAllBuffers();
    }

	// Use this for initialization
	void Start () {
        Init();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    //PrePlayAllBuffers用来预加载所有的buffer能力
    public void PrePlayAllBuffers()
    {
        // Each effect is played and stopped once with effects and sound turned off, then both are
        // turned back on, so later real activations start already loaded. EBT_EMERGENT_GAS is
        // skipped.
        foreach (BufferItem item in realBufferItems)
        {
            if (item)
            {
                if (item.Type != EBufferType.EBT_EMERGENT_GAS)
                {
                    item.EnableEffect = false;
                    item.EnableSound = false;
                    item.PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect, null);
                    item.StopEffects();
                    item.EnableEffect = true;
                    item.EnableSound = true;
                }
            }
        }
        // Score and coin counting are enabled only after this warm-up has run.
        ssScoreMgr.Instance.EnableScoreAndCoin = true;
    }
	//info:根据事件类型找到相应的buffer
    public BufferItem GetBufferItem(EBufferType type)
    {
        // Special types have no instance, so the caller gets null; for other types the slot is
        // returned, and it is null if no prefab was configured.
        if (SpecialBufferList.ContainsKey(type))
        {
            return null;
        }
        return realBufferItems[(int)type];
    }
	//info:结束后所有buffer调用停止effect
    public void StopAll()
    {
        foreach (BufferItem item in realBufferItems)
        {
            if (item)
            {
                // Catches both items still marked active and items whose object is still shown.
                if (item.Active || item.gameObject.active)
                {
                    item.StopEffects();
                }
            }
        }

        // Special types are ended through DeActiveBuffer, so each handler undoes its own effect.
        foreach (EBufferType stype in SpecialBufferList.Keys)
        {
            //info:coin buff
            if (stype == EBufferType.EBT_MASS_ENLARGER)
            {
				//info:连续三个coin buff会呼叫三次disactive，并执行Action的false，返回不触发下个buffer，导致！SpecialBufferState[type]）跳出循环
                while (SpecialBufferState[stype])
                {
                    DeActiveBuffer(stype);
                }
            }
			//info:非coin buff 只需要变更disactive即可
            else
            {
                if (SpecialBufferState[stype])
                {
                    DeActiveBuffer(stype);
                }
            }
            
        }
    }
	//info:事件类型分派以及UI显示
    public BufferItem ActiveBuffer(EBufferType type, ssVehicle vehicle, Vector3 eventPos, bool bShowUI = true, bool bRacerSkill = false)
    {
        // Calling Init here covers activations that arrive before Awake or Start.
        Init();
        if (SpecialBufferList.ContainsKey(type))
        {
            // A special type that is already active is ignored, so a second shield or normal mass
            // pickup does nothing until the first is deactivated.
            if (!SpecialBufferState[type])
            {
                SpecialBufferHandler handler = SpecialBufferList[type];
                if (bRacerSkill && type == EBufferType.EBT_MASS_ENLARGER)
                {
                    // For a racer-skill mass pickup the stored state is left unchanged, so
                    // repeated skill calls each add one to the mass count. DeActiveBuffer still
                    // removes them, because it runs the mass handler whatever the state.
                    handler(true);
                    //info:coin buff结束时辅助disactive使用，作为action消耗掉
                }
                else
                {
                    // The handler's result decides whether the pickup can repeat. Emergent gas
                    // returns false, so every pickup adds gas again; a shield returns true and
                    // blocks further pickups until it is removed.
                    SpecialBufferState[type] = handler(true);
                }
            }
            return null;
        }

        if (realBufferItems[(int)type] != null)
        {
            if (bShowUI && uiBufferAdded != null)
            {
				//info:add到职业技能的UI上
                uiBufferAdded.OnAddBuffer(type, null, 0, 0);
            }
            // When server durations exist, the matching lifetime is handed to the item; otherwise
            // null is passed.
            if (bufferLife != null)
            {
                realBufferItems[(int)type].PlayEffects(vehicle, eventPos, bufferLife[(int)type]);
            }
            else
            {
                realBufferItems[(int)type].PlayEffects(vehicle, eventPos, null);
            }
            
            // Help prompts are attempted only while help is not marked finished.
            if (!helpFinished)
            {
                BufferToHelp(type);
            }
            // Returns the instance; special types and unconfigured types give null.
            return realBufferItems[(int)type];
        }
        return null;
    }
	//info:使用Player的loc，作为eventPos
    public BufferItem ActiveBuffer(EBufferType type, bool bShowUI = true, bool bRacerSkill = false)
    {
        // Reads ssPlayerVehicle.Instance, so a player vehicle must exist when this overload is
        // used.
        return ActiveBuffer(type, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position, bShowUI, bRacerSkill);
    }
	//info:分派disactive的buffer
    public void DeActiveBuffer(EBufferType type)
    {
        if (SpecialBufferList.ContainsKey(type))
        {
			//info:听过调用委托，表面 magnitude之类buff的真正委托
            if (SpecialBufferState[type] || type == EBufferType.EBT_MASS_ENLARGER)
            {
                SpecialBufferHandler handler = SpecialBufferList[type];
                // The stored state becomes the handler's result. For the mass type the handler
                // runs even when the state is false, so counts added by racer skills can still be
                // removed.
                SpecialBufferState[type] = handler(false);
            }
            return;
        }
        // Types without an instance are ignored.
        if (realBufferItems[(int)type] != null)
        {
            realBufferItems[(int)type].StopEffects();
        }
    }

	//info:累计加速度（不同的buff叠加，小隔间也是一种buff）
    public float GetTotalAcceleration(float fCurrentSpeed)
    {
        float totalAcc = 0;
        // Adds up the acceleration of every active instance at the given speed, so two active
        // boosts stack their contributions.
        foreach (BufferItem item in realBufferItems)
        {
            if (item != null && item.Active)
            {
                totalAcc += item.GetAcceleration(fCurrentSpeed);
            }
        }
        return totalAcc;
    }
    bool BufferHandler_EmergentGas(bool bActive)
    {
        if (bActive)
        {
			//info:+40%汽油
            ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.selfTransform.position);
            ssPlayerVehicle.Instance.AddGas(0.4f);
        }
        // Always returns false, so the state never turns true and every activation adds gas again.
        return false;
    }
    bool BufferHandler_Magnitude_Gift(bool bActive)
    {
        BufferItem item = GetBufferItem(EBufferType.EBT_MAGNITUDE);
        if (bActive)
        {
            // Stretches the magnet duration a millionfold, e.g. 10 s becomes 10,000,000 s;
            // deactivation divides by the same factor to restore it before stopping the effect.
            item.BufferDuration *= 1000000; 
            realBufferItems[(int)EBufferType.EBT_MAGNITUDE].PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect, null);
        }
        else
        {
            item.BufferDuration /= 1000000;
            DeActiveBuffer(EBufferType.EBT_MAGNITUDE); 
        }
        return (bActive && true) ? true : false;
    }
    bool BufferHandler_Score_Enhancer(bool bActive)
    {
        // Score enhancer and efficient gas only toggle their state flags, which IsBufferActive
        // reports.
        return (bActive && true)?true:false;
    }
    bool BufferHandler_Efficient_Gas(bool bActive)
    {
        return (bActive && true) ? true : false;
    }

    bool BufferHandler_EmergentGas_Gift(bool bActive)
    {
        if (bActive)
        {
            ssPlayerVehicle player = ssPlayerVehicle.Instance;
            // Gift gas is counted only when PossessData.Self is false.
            if (!player.PossessData.Self)
            {
                ssPlayerVehicle.Instance.GiftGas++;
            }
        }
        // Returns true on both activation and deactivation, so once activated the state stays true
        // and later activations are skipped.
        return true;
    }
    bool BufferHandler_Shield(bool bActive)
    {
        // The player's shield flag follows the state.
        ssPlayerVehicle.Instance.bHasShield = bActive;
        return bActive;
    }
    bool BufferHandler_MassEnlarger(bool bActive)
    {
        ssPlayerVehicle playerVehicle = ssPlayerVehicle.Instance;
        if (bActive)
        {
            // Counts stack: each activation adds one, and each deactivation removes one but never
            // goes below zero. For example, a count of 2 followed by one removal leaves 1, and the
            // state stays true.
            playerVehicle.MassBufferCount += 1;
        }
        else
        {
            if (playerVehicle.MassBufferCount > 0)
            {
                playerVehicle.MassBufferCount -= 1;
            }
        }

        return (playerVehicle.MassBufferCount > 0) ? true : false;
    }
    bool BufferHandler_Radar(bool bActive)
    {
        // Radar only toggles its state flag.
        return bActive;
    }

    bool BufferHandler_Rand_SuperNitro(bool bActive)
    {
        BufferItem item = GetBufferItem(EBufferType.EBT_BIGBOOST);
        // The first call captures the configured boost duration before it is overwritten.
        if (m_fInit_BigBoostDur < 0f)
        {
            m_fInit_BigBoostDur = item.BufferDuration;
        }

        if (bActive)
        {
            int para1 = PlayerInfo.StartGameDataParam.iRandItemPara1;
            // iRandItemPara1 is read as milliseconds, e.g. 5000 gives a 5 s boost.
            item.BufferDuration = para1 / 1000f;
            item.PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect, null);
        }
        else
        {
            // The captured duration is restored before stopping, so later normal boosts keep their
            // usual length.
            item.BufferDuration = m_fInit_BigBoostDur;
            DeActiveBuffer(EBufferType.EBT_BIGBOOST);
        }
        return (bActive && true) ? true : false;
    }

    bool BufferHandler_Rand_Magnitude(bool bActive)
    {
        // Same pattern as the super nitro handler, applied to the magnet item and its own saved
        // duration.
        BufferItem item = GetBufferItem(EBufferType.EBT_MAGNITUDE);
        if (m_fInit_MagnitudeDur < 0f)
        {
            m_fInit_MagnitudeDur = item.BufferDuration;
        }
        if (bActive)
        {
            int para1 = PlayerInfo.StartGameDataParam.iRandItemPara1;
            item.BufferDuration = para1 / 1000f;
            item.PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect, null);
        }
        else
        {
            item.BufferDuration = m_fInit_MagnitudeDur;
            DeActiveBuffer(EBufferType.EBT_MAGNITUDE);
        }
        return (bActive && true) ? true : false;
    }

    bool BufferHandler_Rand_EmergentGas(bool bActive)
    {
        if (bActive)
        {
            int para1 = PlayerInfo.StartGameDataParam.iRandItemPara1;
            //充值燃油
            ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.selfTransform.position);
            // iRandItemPara1 is read as a percentage, e.g. 25 becomes 0.25 for AddGas; the event
            // reports that fraction times the tank capacity.
            float cahrgeAdd = para1 * 1f / 100.0f;
            ssPlayerVehicle.Instance.AddGas(cahrgeAdd);
            GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_RAND_ITEM, cahrgeAdd * player.MaxFuelTankCapacity);
        }
        // Returns false, so each activation refuels again.
        return false;
    }
    bool BufferHandler_Fly(bool bActive)
    {
        return false;
    }
    void BufferToHelp(EBufferType type)
    {
        // The enum name doubles as the PlayerPrefs key, e.g. EBT_BIGBOOST. A prompt shows only
        // when that key exists and holds 0, and only if a help root exists.
        string strType = type.ToString();
        if (PlayerPrefs.HasKey(strType))
        {
            if (PlayerPrefs.GetInt(type.ToString()) == 0)
            {
                if (ssHelpManager.HelpRootCom != null)
                {
                    ssHelpManager.HelpRootCom.HelpPause(strType, null);
                }
            }
        }
    }
}
