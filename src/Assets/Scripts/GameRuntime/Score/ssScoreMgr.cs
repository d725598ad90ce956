/*
 * Turns gameplay events into points, coins and statistics for one run, and sends the results to
 * the VehicleReportParam it owns, to GameDataStaticMgr and to the on-screen score labels. AddScore
 * is the main entry. It computes a base score for each ScoreType through a private Get…Score
 * helper, scales it by ScoreFactor plus a per-event ratio, records it, and then optionally pops a
 * label at the event's screen position. Most helpers multiply by a level factor of 1 +
 * L·min(0.05·L, 2.5) and by a tier ratio taken from the last decimal digit of the player vehicle's
 * ID. Nothing is recorded while EnableScoreAndCoin is false. Changing Level also pushes the level
 * to the pickup and NPC managers.
 */
using UnityEngine;
using Protocol;

public class ssScoreMgr : MonoBehaviour
{
	/// <summary>
	/// Gate checked at the top of both AddCoins and AddScore; it starts false, so no score or coin
	/// is counted until a caller sets EnableScoreAndCoin.
	/// </summary>
	private bool mEnableScoreAndCoin = false;
	/// <summary>
	/// Starts true and is cleared in Awake only when the stored "HelpFinished" preference exists
	/// and equals 0. While it is false, scoring events can trigger help pauses.
	/// </summary>
	private bool helpFinished = true;
	/// <summary>
	/// Counts passes during the tutorial. It wraps to 0 once it exceeds TutorialEndChaCount, and
	/// TutorialProcessCha also resets it.
	/// </summary>
	private int continuePassCount = 0;

	public int TutorialEndChaCount = 5;

	public void PrintReportParam()
	{
	}

	private IntCrypto _Level = new IntCrypto(0);

	protected int mLevel
	{
		get { return _Level.Value; }
		set { _Level.Value = value; }
	}

	private IntCrypto _playerLvl = new IntCrypto(0);
	public int playerLvl
	{
		get { return _playerLvl.Value; }
		set { _playerLvl.Value = value; }
	}

	public VehicleReportParam ReportParam = new VehicleReportParam();

	public bool HelpFinished
	{
		set { helpFinished = value; }
	}

	public bool EnableScoreAndCoin
	{
		set { mEnableScoreAndCoin = value; }
	}

	private FloatCrypto _ScoreFactor = new FloatCrypto(1f);
	public float ScoreFactor
	{
		get { return _ScoreFactor.Value; }
		set { _ScoreFactor.Value = value; }
	}

	private FloatCrypto _EnergyScoreFactor = new FloatCrypto(1f);
	public float EnergyScoreFactor
	{
		get { return _EnergyScoreFactor.Value; }
		set { _EnergyScoreFactor.Value = value; }
	}

	private FloatCrypto _ShootScoreFactor = new FloatCrypto(1f);
	public float ShootScoreFactor
	{
		get { return _ShootScoreFactor.Value; }
		set { _ShootScoreFactor.Value = value; }
	}

	/// <summary>
	/// Resolved through the game world each time it is read, so it is null whenever
	/// ssGameWorld.Instance is null.
	/// </summary>
	public static ssScoreMgr Instance
	{
		get
		{
			if (ssGameWorld.Instance == null)
			{
				return null;
			}

			return ssGameWorld.Instance.ScoreMgr;
		}
	}

	public int Combo
	{
		get;
		set;
	}
	
	/// <summary>
	/// ReportParam.Init runs here, before any Update or scoring call can touch the combo or score
	/// arrays.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.HasKey("HelpFinished") && PlayerPrefs.GetInt("HelpFinished") == 0)
		{
			helpFinished = false;
		}

		ReportParam.Init();
	}
	
	// Use this for initialization
	void Start()
	{
		// Setting the property instead of the field makes ssPickupItemManager and
		// ssNPCVehicleManager start at level 0 too, so both of their instances must exist by
		// Start.
		Level = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		// GameTime grows by every frame's delta time, including frames where scoring is disabled.
		ReportParam.GameTime += Time.deltaTime;
	}

	public int Level
	{
		get { return mLevel; }
		set
		{
			// The stored level drives the level multiplier in every Get…Score helper, read through
			// mLevel or Level.
			mLevel = value;

			// 随着难度级别的增加，加入新的车辆类型（vehicle）或物品(pickupitem) 
			ssPickupItemManager.Instance.Level = value; // 增加新的不同级别的物品
			ssNPCVehicleManager.Instance.Level = value;
		}
	}

	public int Score
	{
		get { return ReportParam.Score; }
	}

	public int Coins
	{
		get { return ReportParam.TotalCoinCount; }
	}

	public int AddCoins(int coin, Vector3 eventPos)
	{
        // When scoring is disabled nothing is recorded and 0 is returned.
        if (!mEnableScoreAndCoin)
        {
            return 0;
        }
        GameDataStaticMgr.PickGold(coin);
        // The energy gain is a flat 0.4 per call, whatever the coin amount.
        ssPlayerVehicle.Instance.AddEnergy(0.4f);
        ReportParam.TotalCoinCount += coin;
		// Only pickups worth 5 or more coins show a floating label. The screen point comes from
		// the child named "Camera" under the main camera.
		if (coin >= 5)
		{
			Vector3 worldToScreenPos = ssGameWorld.Instance.MainCamera.transform.Find("Camera").GetComponent<Camera>().WorldToScreenPoint(eventPos);
			ScoreType type = ScoreType.EST_GETCOIN;

			var scoreAddComp = ssGameWorld.Instance.GameUI.GetComponent<ScoreAdded>();
			scoreAddComp.OnAddScore(type, coin, worldToScreenPos);
		}

		// A help pause fires only when the help is unfinished and the "EST_GETCOIN" preference
		// exists and equals 0.
		if (!helpFinished && PlayerPrefs.HasKey("EST_GETCOIN") && PlayerPrefs.GetInt("EST_GETCOIN") == 0 && ssHelpManager.HelpRootCom != null)
		{
			ssHelpManager.HelpRootCom.HelpPause("EST_GETCOIN", null);
		}

		return coin;
	}

	//当引导时不计算使用道具，碰撞小车，buff得分
	private bool TutorialProcessCha()
	{
		// Resets the tutorial pass streak when the tutorial is active. The return value is false
		// on every path.
		if(ssGame.bTutorial)
		{
			continuePassCount = 0;
		}
		return false; //引导
	}

    /// <summary>
    /// Returns the final recorded score, or 0 when scoring is off, the game is over, or no label is
    /// shown (label disabled, no current camera, zero score, or a mileage type). In the last case
    /// the score has still been recorded.
    /// </summary>
    public int AddScore(ScoreType scoreType, float speed, Vector3 eventPos, int absDeltachannel = 0, int combotimes = 1, bool bPlayerNPC = false, bool bShowScoreLabel = true)
    {
		if (!mEnableScoreAndCoin || ssGameWorld.Instance.IsGameOver)
		{
			return 0;
		}
		int score = 0;
        BufferAdded bufferAdded = ssGameWorld.Instance.uiBufferAdded;
		// This value is added to ScoreFactor rather than multiplied by it. It is only set for gas
		// station, energy bomb and bullet shoot events.
		float ScoreBufferRatio = 0.0f;

		// Mileage types clear this flag, so they are recorded but never labelled, and the method
		// returns 0 for them.
		bool bAddToPlayerShow = true;
		switch (scoreType)	// 好感/TJ得分---赛车
		{
			case ScoreType.EST_PASS:
				if (!bPlayerNPC)
				{
					// bPlayerNPC selects the flat per-level reward for passing a player-driven NPC
					// instead of the normal pass formula.
					score = GetPassScore(speed, absDeltachannel, combotimes);
				}
				else
				{
					score = GetPassPlayerNPC(speed, absDeltachannel, combotimes);
				}

				if(ssGame.bTutorial)
				{
					continuePassCount ++;
					if(continuePassCount>TutorialEndChaCount)
					{
						continuePassCount = 0;
					}
				}
				break;
			case ScoreType.EST_HARDDESTROY: // Hard摧毁得分
				score = GetHardDestroyScore(speed);
				ReportParam.DestroyedCarNum+=1;
				break;
			case ScoreType.EST_NO2DESTROY:
				score = GetNo2DestroyScore(speed, absDeltachannel);
				ReportParam.DestroyedCarNum+=1;
				break;
			case ScoreType.EST_CHA:			//Tha得分：
				ssPlayerVehicle.Instance.AddEnergy(1f);
				score = GetChaChaChaScore(speed, combotimes);
				var playerVehTrans = ssPlayerVehicle.Instance.selfTransform;
				if (bufferAdded != null)
				{
					// The dot product's sign tells which side of the player's right axis the event
					// lies on. Zero or positive maps to EBT_CHA, and negative maps to
					// EBT_CHA_RIGHT.
					if (Vector3.Dot(playerVehTrans.right, eventPos - playerVehTrans.position) >= 0)
					{
						bufferAdded.OnAddBuffer(EBufferType.EBT_CHA, null, Mathf.RoundToInt(score * ScoreFactor), 0);
					}
					else
					{
						bufferAdded.OnAddBuffer(EBufferType.EBT_CHA_RIGHT, null, Mathf.RoundToInt(score * ScoreFactor), 0);
					}
				}
				break;
			case ScoreType.EST_GASSTATION:	// 加油站得分
				ssPlayerVehicle.Instance.AddEnergy(5f);
				score = GetGasStationScore(speed);
				if (ssPlayerInfo.Instance.StartGameDataParam != null)
				{
					// The checkpoint ratio is read in thousandths; a stored value of 200 adds 0.2,
					// so with ScoreFactor 1 the multiplier becomes 1.2.
					float ratio = ssPlayerInfo.Instance.StartGameDataParam.wCheckPointExtraScoreRatio;
					ScoreBufferRatio = ratio / 1000;
				}
				if (bufferAdded != null)
				{
					bufferAdded.OnAddBuffer(EBufferType.EBT_GASSTATION, null, 0, 0);	
				}
				ReportParam.PassedCheckPointNum++; //检查站数量
				break;
			case ScoreType.EST_RUBY:		// 钻石得分
				score = GetRubyScore(speed);
				ReportParam.CollectedDiamondNum++;
				break;
			case ScoreType.EST_SUCCESSPASS_PROVOCATIVEVEHICLE:	// 成功超越挑衅车辆得分
				score = GetSuccessPassProvocativeVehicleScore(speed);
				break;
			case ScoreType.EST_PERFECTDODGE:	// 完美躲避直升机得分
				score = GetPerfectDodgeScore(speed);
				ReportParam.PerfectDodgeNum++;
				break;
			case ScoreType.EST_BOSSBONUS:	// 摧毁Boss直升机得分
				score = GetBossBonusScore(speed);
				MenuComponent<MenuInGame>.Instance.SetWinScore(score);
				break;
			case ScoreType.EST_ENERGYBOMB:
				score = GetBombScore(speed);
				ScoreBufferRatio = EnergyScoreFactor;
				break;
			case ScoreType.EST_BULLETSHOOT:
				score = GetBulletShootScore(speed);
				ScoreBufferRatio = ShootScoreFactor;
				break;
			case ScoreType.EST_MILEAGE:
			case ScoreType.EST_MILEAGE_DRIFT:
			case ScoreType.EST_MILEAGE_AWARD:
				bAddToPlayerShow = false;
				score = CaculateMileageScore(scoreType, speed);
				break;
			// These types only increment the destroyed-car count. Their score stays 0, so no label
			// appears and 0 is returned.
			case ScoreType.EST_SIDEDESTROY:
			case ScoreType.EST_TOPDESTROY:
				ReportParam.DestroyedCarNum += 1;
				break;
			case ScoreType.EST_ROCK_DODGE:	// 避障
				score = GetRockDodgeScore();
				break;
			case ScoreType.EST_ROCK_PREFECT_DODGE:	// 完美避障
				// combotimes is passed here as a collision count. 0 or less shows ESC_PERFECT,
				// exactly 1 shows ESC_SUCCESS, and more shows ESC_DANGER.
				score = GetPerfectRockDodgeScore(combotimes);
				// show reaction speed tips
				if (combotimes <= 0)
				{
					MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_PERFECT, score, 1.2f);
				}
				else if (combotimes <= 1)
				{
					MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_SUCCESS, score, 1.2f);
				}
				else
				{
					MenuComponent<MenuInGame>.Instance.ActiveRockEscType(RockEscType.ESC_DANGER, score, 1.2f);
				}
				break;
			default:break;
		}

        // For example, a base of 1000 with ScoreFactor 1.5 and a buffer ratio of 0.2 gives
        // RoundToInt(1000 × 1.7) = 1700.
        score = Mathf.RoundToInt(score * (ScoreFactor + ScoreBufferRatio));

		// Recording happens before any display check, so every event that passes the initial gate
		// is counted, including those that end up with no label.
		ReportParam.AddScore(scoreType, score);
		GameDataStaticMgr.AddScore(scoreType, score);

		if (!helpFinished && PlayerPrefs.HasKey(scoreType.ToString()) && PlayerPrefs.GetInt(scoreType.ToString()) == 0 && ssHelpManager.HelpRootCom != null)
		{
			ssHelpManager.HelpRootCom.HelpPause(scoreType.ToString(), null);
		}

        ssGameWorld gameWorld = ssGameWorld.Instance;
		if (gameWorld == null)
		{
			return score;
		}

        Camera curCamera = gameWorld.CurCamera;
		if (!bShowScoreLabel || curCamera == null || score == 0 || !bAddToPlayerShow)
		{
			return 0;
		}

        Vector3 worldToScreenPos1 = curCamera.WorldToScreenPoint(eventPos);
	
        if (gameWorld.GameUI == null)
        {
            return score;
        }
        ScoreAdded scoreAddComp = gameWorld.GameUI.GetComponent<ScoreAdded>();

		if(scoreAddComp)
		{
			scoreAddComp.OnAddScore(scoreType, score, worldToScreenPos1);
		}
		return score;
    }

    private int GetBombScore(float speed)
    {
        int score = 0;
        int baseScore = 400;
        score = Mathf.RoundToInt(baseScore + speed * 0.2f);
        // Level multiplier: level 4 gives 1 + 4 × 0.2 = 1.8. The per-level rate is capped at 2.5
        // from level 50 on, so level 60 gives 1 + 60 × 2.5 = 151.
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

        return score;
    }

    private int GetBulletShootScore(float speed)
    {
        int score = 0;
        int baseScore = 400;
        score = Mathf.RoundToInt(baseScore + speed * 0.2f);
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

        return score;
    }
	/// <summary>
	/// Counts the destroyed helicopter in both stores and returns a fixed 50000, ignoring speed and
	/// level.
	/// </summary>
	private int GetBossBonusScore(float speed)
	{
		++ReportParam.DestroyedHelicopterNum;
		GameDataStaticMgr.IncDestroyHelicopterTimes();
		return 50000;
	}
	private int GetPerfectDodgeScore(float speed)
	{
		GameDataStaticMgr.IncPerfectDogeNum();
		return 1000;
	}

		// 成功超越挑衅车辆得分
	private int GetSuccessPassProvocativeVehicleScore(float speed)
	{
        int basescore = 1000;
        int score = 0;
        GameDataStaticMgr.IncDefeatProvCarNum();
        var vehicle = ssPlayerVehicle.Instance;
        // Tier from the last decimal digit of the vehicle ID: 0 is the base tier, 1 and 2 are
        // their own tiers, and 3–9 share the top tier. This helper uses 1.05, 1.2 and 1.5 as the
        // ratios.
        uint index = vehicle.VehicleID % 10;
		float VehicleRatio = 1;
        if (index != 0)
        {
            if (index == 1)
            {
                VehicleRatio = 1.05f;
            }
            else if (index == 2)
            {
                VehicleRatio = 1.2f;
            }
            else
            {
                VehicleRatio = 1.5f;
            }
        }
        score += basescore;

        score = Mathf.RoundToInt(score * VehicleRatio * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));
        ReportParam.WinProvocativeCarNum++;
        return score;
	}

	private int GetRubyScore(float speed)
	{
		int baseScore = 50;
        int score = 0;
        GameDataStaticMgr.AddRuby();
        score += baseScore;
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));
        return score;
	}

	private int GetPassPlayerNPC(float speed, int absDeltaChannel, int combo)
	{
		if (GameDataStaticMgr.Instance != null)
		{
			++GameDataStaticMgr.Instance.wDefeatFriendNum;	
		}
		int score = 0;
		// Flat 500 per level step: level 2 gives 1500, whatever the speed, lane distance or combo.
		score = 500 * (Level + 1);
		return score;
	}

	private int GetPassScore(float speed, int absDeltachannel, int combo)
	{
		++ReportParam.TotalPassCount;

		// Keeps the longest pass combo seen so far in the report.
		if (combo > ReportParam.MaxComboPassCount)
		{
			ReportParam.MaxComboPassCount = combo;
		}

        var vehicle = ssPlayerVehicle.Instance;
        uint index = vehicle.VehicleID % 10;

		float VehicleRatio = 1;
		if (index != 0)
		{
            if (index == 1)
            {
                VehicleRatio = 1.05f;
            }
            else if (index == 2)
            {
                VehicleRatio = 1.11f;
            }
            else
            {
                VehicleRatio = 1.22f;
            }
        }

		// A lane difference above 1 counts as a far pass worth base 10; otherwise it is a near
		// pass worth base 30.
		if (absDeltachannel > 1)
		{
			GameDataStaticMgr.IncPassedCarNumFar();
		}
		else
		{
			GameDataStaticMgr.IncPassedCarNumNear();
		}

		int score = 0;

		if (absDeltachannel > 1)
		{
			score = 10;
		}
		else
		{
			score = 30;
		}

		score = Mathf.RoundToInt(score * VehicleRatio);
		// Example with tier digit 1, a near pass, playerLvl 10, speed 30 and level 0: 30 × 1.05
		// rounds to 32, then 10 + 0.05 × 120 adds 16, then speed × 0.2 adds 6, for 54.
		score += Mathf.RoundToInt(playerLvl * 1f + (VehicleRatio - 1f) * 10f * 12);
		score += Mathf.RoundToInt(speed * 0.2f);

		score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));
		return score;
	}

	/// <summary>
	/// Six speeds in m/s, for 50, 150, … 550 km/h: one value for each 100 km/h band.
	/// </summary>
	private readonly float[] speedCoef = new float[] { 50f * 1000 / 3600, 150f * 1000 / 3600, 250f * 1000 / 3600,
		350f * 1000 / 3600, 450f * 1000 / 3600, 550f * 1000 / 3600 };
	private float GetChaSpeedScore(float speed)
	{
		float kph = speed * 3.6f;

		// speed arrives in m/s. At 30 m/s, 108 km/h falls in band 1, giving 41.67 × 0.2 ≈ 8.33.
		// Speeds of 500 km/h and above all use the last band.
		return speedCoef[Mathf.Min((int)kph / 100, speedCoef.Length - 1)] * 0.2f;
	}

	// Tha得分
	private int GetChaChaChaScore(float speed, int combotimes = 1)
	{
        // The combo is counted in the report and in GameDataStaticMgr before the score is
        // computed. TotalChaCount grows by one per hit, whatever the combo length.
        ReportParam.AddCha(combotimes);
        GameDataStaticMgr.AddCha(combotimes);

		++ReportParam.TotalChaCount;

		if (combotimes > ReportParam.MaxComboChaCount)
		{
			ReportParam.MaxComboChaCount = combotimes;
		}

        int score = 0;
        var vehicle = ssPlayerVehicle.Instance;
        uint index = vehicle.VehicleID % 10;

		// VehicleRatio here is the combo cap, not a multiplier: 3, 5, 7 or 10 by tier.
		// VehicleFactor is the points per combo step.
		int VehicleRatio = 3;
		float VehicleFactor = 40f;

		if (index != 0)
		{
            if (index == 1)
            {
			    VehicleRatio = 5;
                VehicleFactor = 50f;
            }
            else if (index == 2)
            {
                VehicleRatio = 7;
                VehicleFactor = 70f;
            }
            else
            {
                VehicleRatio = 10;
                VehicleFactor = 90f;
            }
		}

		// Tier 0, combo 2, 30 m/s: 2 × 40 + 8.33 + 1 × 40 = 128.33, which rounds to 128. Combos
		// above the cap add nothing more, so combo 5 on tier 0 gives 3 × 40 + 2 × 40 plus the
		// speed term.
		score = Mathf.RoundToInt(Mathf.Clamp(combotimes, 0, VehicleRatio) * VehicleFactor + GetChaSpeedScore(speed)
			+ Mathf.Clamp(combotimes - 1, 0, VehicleRatio - 1) * VehicleFactor);

		score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

		return score;
	}

	// 摧毁
	private int GetDestroyScore(float speed)
	{
		int score = 0;
		int baseScore = 300;
		score = Mathf.RoundToInt(baseScore + speed * 0.2f);
		score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

		return score;
	}

	private int GetHardDestroyScore(float speed)
	{
		int score = 0;
		int baseScore = 50;
        score = Mathf.RoundToInt(baseScore + speed * 0.2f);
        score = Mathf.RoundToInt(score * 1f * (1f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

		return score;
	}

	//Crash7  
	private int GetNo2DestroyScore(float speed, int absDeltachannel)
	{
		ReportParam.No2DestroyRecord++;
        var vehicle = ssPlayerVehicle.Instance;
        uint index = vehicle.VehicleID % 10;

		float VehicleRatio = 1;
		if (index != 0)
		{
            if (index == 1)
            {
                VehicleRatio = 1.05f;
            }
            else if (index == 2)
            {
			    VehicleRatio = 1.11f;
            }
            else
            {
                VehicleRatio = 1.22f;
            }
		}
        int score = 0;
		int baseScore = 150;
		score = Mathf.RoundToInt(baseScore * VehicleRatio);
		// This multiplier starts at 0.5 instead of 1. At level 0 a tier-0 destroy scores 150 × 0.5
		// = 75.
		score = Mathf.RoundToInt(score * 1f * (0.5f + mLevel * Mathf.Min(0.05f * mLevel, 2.5f)));

		return score;
	}

	private int GetGasStationScore(float speed)
	{
        var vehicle = ssPlayerVehicle.Instance;

        uint index = vehicle.VehicleID % 10;
		
        float VehicleRatio = 1;
		if (index != 0)
		{
			if (index == 1)
			{
				VehicleRatio = 1.05f;
			}
			else if (index == 2)
			{
				VehicleRatio = 1.11f;
			}
			else
			{
				VehicleRatio = 1.22f;
			}
		}
		int score = 0;
		// Level 2 with tier digit 2 gives 3000 × 3 × 1.11 = 9990, before the checkpoint ratio
		// added in AddScore.
		score = Mathf.RoundToInt(3000 * (Level + 1) * VehicleRatio);
		return score;
	}
	private int CaculateMileageScore(ScoreType type, float mileage)
	{
        var vehicle = ssPlayerVehicle.Instance;
        uint index = vehicle.VehicleID % 10;

		float VehicleRatio = 1; //car bonus
		if (index != 0)
		{
            if (index == 1)
			{
				VehicleRatio = 1.05f;
			}
			else if (index == 2)
            {
                VehicleRatio = 1.10f;
			}
			else
			{
                VehicleRatio = 1.15f;
			}
		}
		int score = 0;
		
		switch (type)
		{
			case ScoreType.EST_MILEAGE:                  //里程计数
				// Each mileage type scores only the growth since its own last value, and that last
				// value is updated only when the score is positive. The tier ratio applies to
				// plain mileage only. Example with tier digit 2: last 100 and mileage 103.7 give
				// 3, then 3 × 1.10 = 3.3, truncated to 3, and lastMileage becomes 103.7, so the
				// 0.7 is not carried into the next call.
				score = (int)(mileage - lastMileage);
				if (score > 0)
				{
					score = (int)(score * VehicleRatio);    //魔改车，extra reward
					lastMileage = mileage;
				}
				else
				{
					score = 0;
				}
				break;

			case ScoreType.EST_MILEAGE_AWARD:
				// The whole metres are taken before the ×5 (×3 for drift), so a gain under one
				// metre scores 0 and leaves the last value unchanged.
				score = (int)(mileage - lastAwardMileage) * 5;
				if (score > 0)
				{
					lastAwardMileage = mileage;
				}
				else
				{
					score = 0;
				}
				break;

			case ScoreType.EST_MILEAGE_DRIFT:           //漂移里程计数
				score = (int)(mileage - lastDriftMileage) * 3;
				if (score > 0)
				{
					lastDriftMileage = mileage;
				}
				else
				{
					score = 0;
				}
				break;
		}
		return score;
	}
	/// <summary>
	/// These start at 0, so the first mileage event of a run scores the full distance reported.
	/// </summary>
	private float lastMileage = 0;
	private float lastDriftMileage = 0;
	private float lastAwardMileage = 0;
	public static int GetRockDodgeScore()
	{
        return 1500;
	}
	public static int GetPerfectRockDodgeScore(int collisiontimes)
	{
	   // A collision count of 0 or less gives 50000, exactly 1 gives 10000, and anything more
	   // gives 6000.
	   if(collisiontimes <= 0)
        {
            return 50000;
        }
       else if(collisiontimes == 1)
        {
            return 10000;
        }
        return 6000;
	}
}
