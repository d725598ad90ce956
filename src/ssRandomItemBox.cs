/*
 * Picks which buffer a vehicle receives when it drives through a random item box. Affect first
 * honours a fixed buffer type, then outside No2Mode forces a big boost while no random box or no
 * big boost has been picked, and otherwise rolls a weighted draw over randomBufferItems. Each
 * item's weight drops to zero once this box has handed it out MaxCount times, and while any buffer
 * in the exclusion list is active, every listed buffer is left out of the draw. The chosen type is
 * reported to game statistics and counted against its item.
 */
using UnityEngine;
using System;
using GameLogEnum;

public class ssRandomItemBox : ssPickupItem 
{
	/// <summary>
	/// Set from code rather than the Inspector; any value other than EBT_NONE bypasses the draw.
	/// </summary>
	[HideInInspector]
    public EBufferType FixedItemBufferType = EBufferType.EBT_NONE;

    public RandomBufferItem[] randomBufferItems; 
	
	/// <summary>
	/// While any of these is active, none of them can be drawn.
	/// </summary>
	private EBufferType[] ExludeList = new EBufferType[] { EBufferType.EBT_SUPER_NITRO, EBufferType.EBT_BIGBOOST, EBufferType.EBT_ACCUM_BOOST, EBufferType.EBT_ENERGY_BOMB, EBufferType.EBT_GHOST };

    /// <summary>
    /// One weighted entry whose weight counts only while CurCount is below MaxCount, so a MaxCount
    /// of 0 disables it.
    /// </summary>
    [Serializable]
    public class RandomBufferItem
    {
        public EBufferType type;
        public int SettingProbality;
        public int MaxCount;
        /// <summary>
        /// Read and written only through CurCount.
        /// </summary>
        IntCrypto _CurCount = new IntCrypto(0);

        public int Probality
        {
            get 
            {
                if (CurCount < MaxCount)
                {
                    return SettingProbality;
                }

                return 0;
            }
        }

        public int CurCount
        {
            get
            {
                return _CurCount.Value;
            }
            set 
            {
                _CurCount.Value = value;
            }
        }
    }

    /// <summary>
    /// Static, so shared by every box; any box's OnDestroy sets it back to zero.
    /// </summary>
    public static int totalGhostCount = 0;

    /// <summary>
    /// Returns a random roll, not a total: an int from 0 up to but not including TotalProbality
    /// minus the excluded weight; the out flag tells Affect to skip listed items.
    /// </summary>
    public int GetTotalProbality(out bool exludeBufferActive)
    {
        ssBufferMgr BufferMgr = ssGameWorld.Instance.BufferMgr;

        int exlude = 0;
        exludeBufferActive = IsExludeBufferActive(BufferMgr, out exlude);

        return UnityEngine.Random.Range(0, TotalProbality - exlude);
    }

    public bool InExludeList(EBufferType type)
    {
        for (int i = 0; i < ExludeList.Length; ++i)
        {
            if (ExludeList[i] == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stops at the first active listed buffer; exlude is then the live weight of all listed items,
    /// otherwise 0.
    /// </summary>
    public bool IsExludeBufferActive(ssBufferMgr BufferMgr, out int exlude)
    {
        bool activeBufferExisted = false;
        exlude = 0;
        for (int i = 0, count = ExludeList.Length; i < count; i++ )
        {
            if (BufferMgr.IsBufferActive(ExludeList[i]))
            {
                activeBufferExisted = true;
                break;
            }
        }

        if (activeBufferExisted)
        {
            exlude = ExludeProbality;
        }
        return activeBufferExisted;
    }

    public int TotalProbality
    {
        get 
        {
            int totalProbality = 0;
            for (int i = 0; i < randomBufferItems.Length; i++ )
            {
                totalProbality += randomBufferItems[i].Probality;
            }

            return totalProbality;
        }
    }

    /// <summary>
    /// Same sum as TotalProbality restricted to listed types, so subtracting it leaves the weight
    /// of the items still drawable.
    /// </summary>
    public int ExludeProbality
    {
        get 
        {
            int totalProbality = 0;
            for (int i = 0, count = randomBufferItems.Length; i < count; i++ )
            {
                if (InExludeList(randomBufferItems[i].type))
                {
                    totalProbality += randomBufferItems[i].Probality;
                }
            }

            return totalProbality; 
        }
    }
    
    /// <summary>
    /// Re-enabling the box turns updating back on.
    /// </summary>
    void OnEnable()
    {
        ShouldUpdate = true;
    }

	public bool ShouldBoxUpdate
	{
		get{ return ShouldUpdate; }
		set{ ShouldUpdate = value; }
	}

    protected override void Update()
    {
        base.Update();
    }

    void OnDestroy()
    {
        totalGhostCount = 0;
    }

    /// <summary>
    /// Clearing the fixed type lets a reused box draw randomly again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        FixedItemBufferType = EBufferType.EBT_NONE;
    }

    /// <summary>
    /// Increments only the first entry whose type matches.
    /// </summary>
    private void AddBufferCount(EBufferType type)
    {
        for (int i = 0; i < randomBufferItems.Length; i++ )
        {
            if (randomBufferItems[i].type == type)
            {
                randomBufferItems[i].CurCount++;
                break;
            }
        }
    }

    protected override void Affect (ssVehicle TheVehicle)
	{
        if (randomBufferItems == null)
            return;

		ssBufferMgr BufferMgr = ssGameWorld.Instance.BufferMgr;
        ssPickupItemManager PickupItemManager = ssGameWorld.Instance.PickupItemMgr;

        PickupItemManager.ChangeRandomBoxProbality(-1);

        int actBufferType = -1;
        if (FixedItemBufferType != EBufferType.EBT_NONE)
        {
            BufferMgr.ActiveBuffer(FixedItemBufferType, TheVehicle, TheVehicle.selfTransform.position, true);
            actBufferType = (int)FixedItemBufferType;
        }
        else
        {
            // This forced big boost does not check the item's weight or MaxCount.
            if (!player.No2Mode && (PickupItemManager.TotalPickedRandomBox == 0 || PickupItemManager.TotalPickedBigBoostItemCount == 0))
            {
                PickupItemManager.TotalPickedBigBoostItemCount++;
                actBufferType = (int)EBufferType.EBT_BIGBOOST;
                BufferMgr.ActiveBuffer(EBufferType.EBT_BIGBOOST, TheVehicle, TheVehicle.selfTransform.position, true);
            }
			else
			{
                bool exludeBufferActive = false;
                int randomIndex = GetTotalProbality(out exludeBufferActive);

                // Subtracts each live weight from the roll and takes the first item where it
                // reaches zero or below. With weights A 30 and B 70 and no exclusion, rolls 0 to
                // 30 pick A and 31 to 99 pick B. If no eligible weight remains, nothing activates
                // and actBufferType stays -1.
                for (int i = 0, count = randomBufferItems.Length; i < count; ++i)
                {
                    if (exludeBufferActive && InExludeList(randomBufferItems[i].type))
                    {
                        continue;
                    }

                    if (randomBufferItems[i].Probality == 0)
                    {
                        continue;
                    }

                    randomIndex -= randomBufferItems[i].Probality;
                    if (randomIndex <= 0)
                    {
                        if(randomBufferItems[i].type==EBufferType.EBT_BIGBOOST)
                        {
                            PickupItemManager.TotalPickedBigBoostItemCount++;
                        }
                        actBufferType = (int)randomBufferItems[i].type;
                        BufferMgr.ActiveBuffer(randomBufferItems[i].type, TheVehicle, TheVehicle.selfTransform.position, true);
                        break;
                    }
                }
            }
        }

        // Counted even when nothing was activated.
        PickupItemManager.TotalPickedRandomBox++;
        if (actBufferType != -1)
        {
            GameDataStaticMgr.AddPickRandomBox((EBufferType)actBufferType);
            ssScoreMgr.Instance.ReportParam.AddPickUpItem(actBufferType);

            // Only the first entry of the chosen type is counted, and its weight becomes zero once
            // CurCount reaches MaxCount.
            for (int i = 0; i < randomBufferItems.Length; i++)
            {
                if (actBufferType == (int)randomBufferItems[i].type)
                {
                    randomBufferItems[i].CurCount++;
                    break;
                }
            }
        }
	}
}
