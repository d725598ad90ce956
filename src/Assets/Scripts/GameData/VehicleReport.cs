/*
 * Holds one run's driving statistics and pickup tallies, each counter wrapped in IntCrypto or
 * FloatCrypto and exposed through a plain int or float property. VehicleReportParam keeps combo
 * counts per combo length, per-ScoreType score sums, buffer activation counts and per-item pickup
 * counts next to the scalar totals. Init must run before AddCha or AddScore, because the combo
 * array and the Scores array start out holding nulls. AddScore feeds the overall Score, the
 * per-type slot and, for some types, a category subtotal, so the subtotals stay in step only when
 * scores go through it.
 */
using System.Collections.Generic;
using Protocol;

/// <summary>
/// One pickup tally: an item id and how many times it was picked up. The field defaults of -1 and 0
/// are overwritten at once by the constructor.
/// </summary>
public class ItemPickUpInfo
{
	private IntCrypto mID = new IntCrypto(-1);
	private IntCrypto mNum = new IntCrypto(0);

	public ItemPickUpInfo(int id, int num)
	{
		ID = id;
		Num = num;
	}

	public int ID
	{
		get { return mID.Value; }
		set { mID.Value = value; }
	}

	public int Num
	{
		get { return mNum.Value; }
		set { mNum.Value = value; }
	}
}

/// <summary>
/// Per-run statistics record; ssScoreMgr owns one and fills it as scoring events arrive.
/// </summary>
public class VehicleReportParam
{
	public uint VehicleID;

	// Tha连击次数
	private IntCrypto[] _ChaCounts = new IntCrypto[15];
	private IntCrypto _MaxComboChaCount = new IntCrypto(0);
	// 总计Tha连击次数
	private IntCrypto _TotalChaCount = new IntCrypto(0);
	// 总计Tha连击得分
	private IntCrypto _TotalChaScore = new IntCrypto(0);
	// 安全超车, TJ
	private IntCrypto _TotalPassCount = new IntCrypto(0);
	private IntCrypto _MaxComboPassCount = new IntCrypto(0);
	//行驶里程
	private FloatCrypto _TotalMileage = new FloatCrypto(0);
	private IntCrypto _TotalCoinCount = new IntCrypto(0);

	// 总计漂移次数
	private IntCrypto _TotalDriftCount = new IntCrypto(0);
	// 总计漂移距离
	private FloatCrypto _TotalDriftLenth = new FloatCrypto(0);
	// 最长漂移距离
	private FloatCrypto _MaxDriftLength = new FloatCrypto(0);

	/// <summary>
	/// Running total of every amount passed to AddScore, after the caller's multipliers have been
	/// applied.
	/// </summary>
	private IntCrypto _Score = new IntCrypto(0);
	// Crash5 CollisionCount
	private IntCrypto _CollisionCount = new IntCrypto(0);
	// Crash6 jump 
	private IntCrypto _JumpCount = new IntCrypto(0);
	// Crash7  摧毁No2
	private IntCrypto _No2DestroyRecord = new IntCrypto(0);
	// Crash8 射击
	private IntCrypto _ShootCarNum = new IntCrypto();

	/// <summary>
	/// BOSS
	/// </summary>
	// 直升机统计
	private IntCrypto _DestroyedHelicopterNum = new IntCrypto();
	private IntCrypto _DestroyedHelicopterScore = new IntCrypto();
	// 通过检查站数量和得分
	private IntCrypto _PassedCheckPointNum = new IntCrypto();
	private IntCrypto _PassedCheckPointScore = new IntCrypto();
	// 摧毁车辆数
	private IntCrypto _DestroyedCarNum = new IntCrypto();
	// 劫车数
	private IntCrypto _HijackedCarNum = new IntCrypto();
	// 劫车时长
	private FloatCrypto _HijackedTimeLength = new FloatCrypto(0);
	// 收集金砖
	private IntCrypto _CollectedGoldBrickNum = new IntCrypto();
	// 收集钻石
	private IntCrypto _CollectedDiamondNum = new IntCrypto();

	// 挑衅的NPC车辆胜利后数量
	private IntCrypto _WinProvocativeCarNum = new IntCrypto(0);
	// 被玩家车超车数量
	private IntCrypto _PassPlayerCarNum = new IntCrypto(0);
	//游戏时常
	private FloatCrypto _GameTime = new FloatCrypto(0);
	//完美躲避直升机
	private IntCrypto _PerfectDodgeNum = new IntCrypto(0);

	//动态物品生成计次      Crash GenerateTowTruckNum
	private IntCrypto _GenerateTowTruckNum = new IntCrypto(0);                //生成拖车次数
	private IntCrypto _GenerateNPCCarNum = new IntCrypto(0); //生成NPC车辆计次
	private IntCrypto _GenerateItemNum = new IntCrypto(0); //生成物品计次
	/// <summary>
	/// Keyed by buffer type; an entry is created on that type's first activation, so types never
	/// activated have no key.
	/// </summary>
	private Dictionary<EBufferType, IntCrypto> _ActivedBuffers = new Dictionary<EBufferType, IntCrypto>();

	private IntCrypto _enterAwardLevelCount = new IntCrypto(0);

	//生成大金块次数统计
	private IntCrypto _GenerateBigGoldTimes = new IntCrypto(0);

	//得分项次数统计
	public IntCrypto[] Scores = new IntCrypto[21];

	//里程奖励数统计
	private FloatCrypto _awardMileage = new FloatCrypto(0);

	//机关捡垃圾次数统计
	public Dictionary<int, ItemPickUpInfo> ItemPickUpInfoTable = new Dictionary<int, ItemPickUpInfo>();

	// Tha连击次数
	public int GetChaCount(int ChaCombo)
	{
		// Combo length N is stored in slot N-1. Zero or negative yields 0, and lengths of 15 or
		// more share the last slot; for example, combo 20 reads slot 14.
		if (ChaCombo <= 0)
		{
			return 0;
		}
		else if (ChaCombo >= 15)
		{
			ChaCombo = 15;
		}
		// A slot is still null until Init runs, and it reads as 0 rather than throwing.
		if (_ChaCounts[ChaCombo - 1] == null)
		{
			return 0;
		}
		return _ChaCounts[ChaCombo - 1].Value;
	}

	// 总计Tha连击次数
	public int GetTotalChaCount()
	{
		int total = 0;
		// Only combo lengths 1 through 6 are summed, so hits counted in slots 7–15 are not part of
		// this total. TotalChaCount, which is incremented once per hit, can therefore be larger.
		for (int i = 1; i <= 6; ++i)
		{
			total += GetChaCount(i);
		}
		return total;
	}

	/// <summary>
	/// Fills every null slot of both arrays with a zero counter and keeps slots that already exist,
	/// so calling it again does not reset anything.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < 15; ++i)
		{
			if (_ChaCounts[i] == null)
			{
				_ChaCounts[i] = new IntCrypto(0);
			}
		}

		for (int i = 0; i < 21; ++i)
		{
			if (Scores[i] == null)
			{
				Scores[i] = new IntCrypto(0);
			}
		}
	}
	// Tha连击次数
	public void AddCha(int ChaCombo)
	{
		// Maps combo length to a slot the same way GetChaCount does; combo 15 or above lands in
		// slot 14. There is no null check, so Init has to have run first.
		int index = ChaCombo - 1;
		if (index >= 15)
		{
			index = 15 - 1;
		}
		++_ChaCounts[index].Value;
	}

	// 最大连击数
	public int MaxComboChaCount
	{
		get { return _MaxComboChaCount.Value; }
		set { _MaxComboChaCount.Value = value; }
	}

	// 总计Tha连击次数
	public int TotalChaCount
	{
		get { return _TotalChaCount.Value; }
		set { _TotalChaCount.Value = value; }
	}

	// 总计Tha连击得分
	public int TotalChaScore
	{
		get { return _TotalChaScore.Value; }
		set { _TotalChaScore.Value = value; }
	}

	// 总计安全超车
	public int TotalPassCount
	{
		get { return _TotalPassCount.Value; }
		set { _TotalPassCount.Value = value; }
	}
	// 最大的连续安全超车数
	public int MaxComboPassCount
	{
		get { return _MaxComboPassCount.Value; }
		set { _MaxComboPassCount.Value = value; }
	}
	// 行驶里程
	public float TotalMileage
	{
		get { return _TotalMileage.Value; }
		set { _TotalMileage.Value = value; }
	}

	public int TotalCoinCount
	{
		get { return _TotalCoinCount.Value; }
		set { _TotalCoinCount.Value = value; }
	}

	/// <summary>
	/// 总计漂移次数
	/// </summary>
	public int TotalDriftCount
	{
		get { return _TotalDriftCount.Value; }
		set { _TotalDriftCount.Value = value; }
	}

	/// <summary>
	/// 总计漂移距离(单位：米）
	/// </summary>
	public float TotalDriftLength
	{
		get { return _TotalDriftLenth.Value; }
		set { _TotalDriftLenth.Value = value; }
	}

	/// <summary>
	/// 最长漂移距离(单位：米）
	/// </summary>
	public float MaxDriftLength
	{
		get { return _MaxDriftLength.Value; }
		set { _MaxDriftLength.Value = value; }
	}

	/// <summary>
	/// 分数
	/// </summary>
	public int Score
	{
		get { return _Score.Value; }
		set { _Score.Value = value; }
	}

	/// <summary>
	/// 碰撞次数
	/// </summary>
	public int CollisionCount
	{
		get { return _CollisionCount.Value; }
		set { _CollisionCount.Value = value; }
	}

	/// <summary>
	/// 跳台次数
	/// </summary>
	public int JumpCount
	{
		get { return _JumpCount.Value; }
		set { _JumpCount.Value = value; }
	}

	/// <summary>
	/// 摧毁No.2数量
	/// </summary>
	public int No2DestroyRecord
	{
		get { return _No2DestroyRecord.Value; }
		set { _No2DestroyRecord.Value = value; }
	}

	/// <summary>
	/// 射击车数
	/// </summary>
	public int ShootCarNum
	{
		get { return _ShootCarNum.Value; }
		set { _ShootCarNum.Value = value; }
	}

	/// <summary>
	/// 直升机数量（首领BOSS一半）
	/// </summary>
	public int DestroyedHelicopterNum
	{
		get { return _DestroyedHelicopterNum.Value; }
		set { _DestroyedHelicopterNum.Value = value; }
	}

	/// <summary>
	/// 直升机得分（首领BOSS一半）
	/// </summary>
	public int DestroyedHelicopterScore
	{
		get { return _DestroyedHelicopterScore.Value; }
		set { _DestroyedHelicopterScore.Value = value; }
	}

	/// <summary>
	/// 成功通过检查站数量
	/// </summary>
	public int PassedCheckPointNum
	{
		get { return _PassedCheckPointNum.Value; }
		set { _PassedCheckPointNum.Value = value; }
	}

	/// <summary>
	/// 通过检查站获得最终得分
	/// </summary>
	public int PassedCheckPointScore
	{
		get { return _PassedCheckPointScore.Value; }
		set { _PassedCheckPointScore.Value = value; }
	}

	/// <summary>
	/// 摧毁车辆数
	/// </summary>
	public int DestroyedCarNum
	{
		get { return _DestroyedCarNum.Value; }
		set { _DestroyedCarNum.Value = value; }
	}

	/// <summary>
	/// 劫车数量
	/// </summary>
	public int HijackedCarNum
	{
		get { return _HijackedCarNum.Value; }
		set { _HijackedCarNum.Value = value; }
	}

	/// <summary>
	/// 劫车的时间长度（秒为单位）
	/// </summary>
	public float HijackedTimeLength
	{
		get { return _HijackedTimeLength.Value; }
		set { _HijackedTimeLength.Value = value; }
	}

	/// <summary>
	/// 收集金砖数量
	/// </summary>
	public int CollectedGoldBrickNum
	{
		get { return _CollectedGoldBrickNum.Value; }
		set { _CollectedGoldBrickNum.Value = value; }
	}

	/// <summary>
	/// 收集钻石数量
	/// </summary>
	public int CollectedDiamondNum
	{
		get { return _CollectedDiamondNum.Value; }
		set { _CollectedDiamondNum.Value = value; }
	}

	/// <summary>
	/// 挑衅的NPC车辆胜利后数量
	/// </summary>
	public int WinProvocativeCarNum
	{
		get { return _WinProvocativeCarNum.Value; }
		set { _WinProvocativeCarNum.Value = value; }
	}

	/// <summary>
	/// 被玩家车超车数量（分为超车、撞车、射击）
	/// </summary>
	public int PassPlayerCarNum
	{
		get { return _PassPlayerCarNum.Value; }
		set { _PassPlayerCarNum.Value = value; }
	}

	/// <summary>
	/// 游戏时长
	/// </summary>
	public float GameTime
	{
		get { return _GameTime.Value; }
		set { _GameTime.Value = value; }
	}

	/// <summary>
	/// 完美躲避直升机
	/// </summary>
	public int PerfectDodgeNum
	{
		get { return _PerfectDodgeNum.Value; }
		set { _PerfectDodgeNum.Value = value; }
	}

	/// <summary>
	/// 动态生成拖车计次 Crash GenerateTowTruckNum
	/// </summary>
	public int GenerateTowTruckNum
	{
		get { return _GenerateTowTruckNum.Value; }
		set { _GenerateTowTruckNum.Value = value; }
	}

	/// <summary>
	/// NPC生成计次
	/// </summary>
	public int GenerateNPCCarNum
	{
		get { return _GenerateNPCCarNum.Value; }
		set { _GenerateNPCCarNum.Value = value; }
	}

	public int GenerateItemNum
	{
		get { return _GenerateItemNum.Value; }
		set { _GenerateItemNum.Value = value; }
	}

	/// <summary>
	/// Creates a zero counter on the first activation of a type, then increments it. After two
	/// calls the count is 2.
	/// </summary>
	public void AddActivedBuffer(EBufferType type)
	{
		if (!_ActivedBuffers.ContainsKey(type))
		{
			_ActivedBuffers[type] = new IntCrypto(0);
		}
		++_ActivedBuffers[type].Value;
	}

	/// <summary>
	/// Unseen types report 0 instead of failing the dictionary lookup.
	/// </summary>
	public int GetActivedBufferCount(EBufferType type)
	{
		if (_ActivedBuffers.ContainsKey(type))
		{
			return _ActivedBuffers[type].Value;
		}
		return 0;
	}

	public int EnterAwardLevelCount
	{
		get { return _enterAwardLevelCount.Value; }
		set { _enterAwardLevelCount.Value = value; }
	}



	/// <summary>
	/// 大金块次数统计
	/// </summary>
	public int GenerateBigGoldTimes
	{
		get { return _GenerateBigGoldTimes.Value; }
		set { _GenerateBigGoldTimes.Value = value; }
	}

	/// <summary>
	/// 得分统计（部分得分类型是后来加的，Score字段尽量不用，因为系数等调整，实际值不等于各项加起来的）
	/// </summary>
	/// <param name="type"></param>
	/// <param name="Score"></param>
	public void AddScore(ScoreType type, int Score)
	{
		// The ScoreType value is used directly as an index into the 21-slot Scores array, so it
		// has to fall within 0–20, and Init must have run. The same amount is also added to the
		// overall Score.
		Scores[(int)type].Value += Score;
		this.Score += Score;
		// Category subtotals: checkpoint score comes from gas-station scores, helicopter score
		// comes from both boss-bonus and perfect-dodge scores, and Tha score comes from EST_CHA
		// scores. Other types only change Scores and Score.
		if (type == ScoreType.EST_GASSTATION)
		{
			PassedCheckPointScore += Score;
		}
		else if (type == ScoreType.EST_BOSSBONUS || type == ScoreType.EST_PERFECTDODGE)
		{
			DestroyedHelicopterScore += Score;
		}
		else if (type == ScoreType.EST_CHA)
		{
			TotalChaScore += Score;
		}
	}

	/// <summary>
	/// The first pickup of an id creates an entry with count 1. Each later pickup increments the
	/// entry that already exists.
	/// </summary>
	public void AddPickUpItem(int id)
	{
		if (ItemPickUpInfoTable.ContainsKey(id))
		{
			ItemPickUpInfoTable[id].Num++;
		}
		else
		{
		    ItemPickUpInfoTable[id] = new ItemPickUpInfo(id, 1);
		}
	}

	public float AwardMileage
	{
		get { return _awardMileage.Value; }
		set { _awardMileage.Value = value; }
	}
}
