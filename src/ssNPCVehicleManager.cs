using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000059 RID: 89
public class ssNPCVehicleManager : MonoBehaviour
{
	// Token: 0x170000F0 RID: 240
	// (get) Token: 0x060004C7 RID: 1223 RVA: 0x00034220 File Offset: 0x00032420
	public static ssNPCVehicleManager Instance
	{
		get
		{
			// This is null outside a running game world, so callers must check.
			if (ssGameWorld.Instance != null)
			{
				return ssGameWorld.Instance.NPCVehicleMgr;
			}
			return null;
		}
	}

	// Token: 0x060004CC RID: 1228 RVA: 0x000342A0 File Offset: 0x000324A0
	public void AddLiveNPCList(SortNPC npc)
	{
		this.LiveNPCList.Add(npc);
	}

	// Token: 0x060004CD RID: 1229 RVA: 0x000342B8 File Offset: 0x000324B8
	public void RemoveLiveNPCList(SortNPC npc)
	{
		this.LiveNPCList.Remove(npc);
	}

	// Token: 0x060004CE RID: 1230 RVA: 0x000342D0 File Offset: 0x000324D0
	public void RemoveAllLiveNPC()
	{
		this.LiveNPCList.Clear();
	}

	// Token: 0x060004CF RID: 1231 RVA: 0x000342E0 File Offset: 0x000324E0
	public void PrintNPCList()
	{
	}

	// Token: 0x060004D0 RID: 1232 RVA: 0x000342E4 File Offset: 0x000324E4
	private SortNPC GetHead()
	{
		// Sorting reorders LiveNPCList in place, and the head is the last element after the sort.
		// An empty list throws, so callers check Count first.
		this.LiveNPCList.Sort(new SortNPCCompare());
		return this.LiveNPCList[this.LiveNPCList.Count - 1];
	}

	// Token: 0x060004D1 RID: 1233 RVA: 0x00034318 File Offset: 0x00032518
	public void ClearBoostInfo()
	{
		// After this, the next UpdateBoostNPC treats its tile as the first one and looks
		// BoostStartRange ahead of the vehicle.
		this.bFirstTile = true;
		this.CornerRootTile = null;
		this.CurrentProcessTile = null;
		this.LocalZInThisTile = 0f;
	}

	// Token: 0x060004D2 RID: 1234 RVA: 0x000343D0 File Offset: 0x000325D0
	private void GenerateBoostNPC(ref float npclength, ref float LocalZInThisTile, ref Vector3 lastWorldNPCPos, GameObject Tile, GameObject Root, float TileZ, int batchNPCCount = 3)
	{
		// Each NPC is placed (i+1) ranges past the previous one, with ±range/6 jitter, so the gaps
		// grow. With range 10 from 0, NPCs land at about 10, 30 and 60.
		GameObject gameObject = Tile;
		Vector3 zeroVect = ssUtil.ZeroVect;
		int num = 0;
		zeroVect.z = LocalZInThisTile;
		ssTrackTilePool component = Tile.GetComponent<ssTrackTilePool>();
		TrackType trackType = component.type;
		if (component.bNearCorner)
		{
			trackType = TrackType.track_corner;
		}
		for (int i = 0; i < batchNPCCount; i++)
		{
			num = ssTrackManager.GetRandChannel();
			// Lanes are 5 units wide, so x = channel × 5.
			zeroVect.x = (float)num * 5f;
			zeroVect.y = ssTrackManager.Instance.NPCSpawnHeight;
			zeroVect.z = LocalZInThisTile + (float)(i + 1) * (float)this.boostCfg.BoostDisanceRandomRange + UnityEngine.Random.Range((float)(-(float)this.boostCfg.BoostDisanceRandomRange) / 6f, (float)this.boostCfg.BoostDisanceRandomRange / 6f);
			LocalZInThisTile = zeroVect.z;
			// This stops just short of the 300-unit tile. LocalZInThisTile is already past the
			// end, so the next call looks up the following tile.
			if (zeroVect.z - TileZ >= 299f)
			{
				break;
			}
			gameObject = ssGameWorld.CreateCompass(base.GetInstanceID(), Root, Tile);
			ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, trackType, false, false);
			GameObject gameObject2 = ssGameWorld.Clone(nputemplatePool, gameObject.transform);
			if (!gameObject2)
			{
				// The compass is returned to the pool unless it is the tile itself.
				if (gameObject != Tile)
				{
					GameObjectPool.Instance.Del(ref gameObject);
				}
				return;
			}
			gameObject2.GetComponent<ssNPCVehicle>().InitBeforeStart(Tile, Root, zeroVect, num);
			// npclength grows by one range per NPC, not by the actual gap.
			npclength += (float)this.boostCfg.BoostDisanceRandomRange;
			lastWorldNPCPos = gameObject2.transform.position;
		}
	}

	// Token: 0x060004D3 RID: 1235 RVA: 0x00034618 File Offset: 0x00032818
	public void UpdateBoostNPC(float VehicleZ, ref float npcLength, ref Vector3 lastNPCWorldPos)
	{
		GameObject gameObject = null;
		// The first call looks BoostStartRange (140 by default) ahead of the vehicle, and later
		// calls continue from LocalZInThisTile.
		if (this.bFirstTile)
		{
			gameObject = ssTrackManager.Instance.GetTileByZ(VehicleZ + (float)this.boostCfg.BoostStartRange);
		}
		else
		{
			gameObject = ssTrackManager.Instance.GetTileByZ(this.LocalZInThisTile);
		}
		if (gameObject == null)
		{
			return;
		}
		float z = gameObject.transform.localPosition.z;
		GameObject gameObject2 = null;
		if (gameObject.name.Contains("Corner"))
		{
			// Corner tiles must have a child named Root, otherwise .gameObject throws.
			gameObject2 = gameObject.transform.Find("Root").gameObject;
			if (gameObject != this.CornerRootTile)
			{
				this.CornerRootTile = gameObject;
				if (!this.bFirstTile)
				{
					// Entering a new corner mid-boost adds 30 to npcLength, drops 5 drifting NPCs,
					// and restarts z BoostStartRange ahead of the vehicle.
					npcLength += 30f;
					this.GenerateCornerNPC(gameObject, gameObject2, true, 5);
					this.LocalZInThisTile = VehicleZ + (float)this.boostCfg.BoostStartRange;
				}
				else
				{
					// If the boost begins on a corner, spawning starts at the corner's local
					// origin.
					this.LocalZInThisTile = 0f;
					this.bFirstTile = false;
				}
				this.CurrentProcessTile = gameObject;
			}
			this.GenerateBoostNPC(ref npcLength, ref this.LocalZInThisTile, ref lastNPCWorldPos, this.CurrentProcessTile, gameObject2, z, 3);
		}
		else
		{
			if (this.CurrentProcessTile != gameObject)
			{
				if (this.bFirstTile)
				{
					this.LocalZInThisTile = VehicleZ + (float)this.boostCfg.BoostStartRange;
					this.bFirstTile = false;
				}
				else
				{
					// Later straight tiles start at the tile's own z.
					this.LocalZInThisTile = z;
				}
				this.CurrentProcessTile = gameObject;
			}
			this.GenerateBoostNPC(ref npcLength, ref this.LocalZInThisTile, ref lastNPCWorldPos, this.CurrentProcessTile, gameObject2, z, 3);
		}
	}

	// Token: 0x060004D4 RID: 1236 RVA: 0x0003478C File Offset: 0x0003298C
	public void UpdateBoostNPC(ref float lastNPCZ, ref float lastTileZ, ssVehicle player, ref Vector3 lastNPCPos)
	{
		Vector3 zero = Vector3.zero;
		zero.y = 0.1f;
		// Each call places one NPC one range further on, at a fixed height of 0.1.
		zero.z = lastNPCZ + (float)this.boostCfg.BoostDisanceRandomRange;
		int randChannel = ssTrackManager.GetRandChannel();
		zero.x = (float)randChannel * 5f;
		lastNPCZ = zero.z;
		GameObject tileByZ = ssTrackManager.Instance.GetTileByZ(lastNPCZ);
		if (tileByZ)
		{
			GameObject tileByZ2 = ssTrackManager.Instance.GetTileByZ(player.Position.z);
			ssTrackTilePool component = tileByZ.GetComponent<ssTrackTilePool>();
			TrackType trackType = component.type;
			if (component.bNearCorner)
			{
				trackType = TrackType.track_corner;
			}
			GameObject gameObject = null;
			GameObject gameObject2 = null;
			if (component.bCorner)
			{
				gameObject2 = tileByZ.transform.Find("Root").gameObject;
			}
			GameObject gameObject3 = ssGameWorld.CreateCompass(base.GetInstanceID(), gameObject2, tileByZ);
			// A lastTileZ of -1 means no spawning along a corner. This covers straight tiles, and
			// the corner the player is on when not drifting.
			if (!component.bCorner || (component.bCorner && tileByZ == tileByZ2 && !player.DriftStatus))
			{
				lastTileZ = -1f;
			}
			else if (lastTileZ == 0f)
			{
				lastTileZ = (zero.z = (float)this.boostCfg.BoostDisanceRandomRange);
				this.GenerateCornerNPC(tileByZ, gameObject2, true, 5);
			}
			else
			{
				lastTileZ += (float)this.boostCfg.BoostDisanceRandomRange;
				zero.z = lastTileZ;
			}
			ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, trackType, true, false);
			if (nputemplatePool == null)
			{
				if (gameObject3 != tileByZ && gameObject3 != null)
				{
					GameObjectPool.Instance.Del(ref gameObject3);
				}
				return;
			}
			gameObject = ssGameWorld.Clone(nputemplatePool, gameObject3.transform);
			if (!gameObject)
			{
				if (gameObject3 != tileByZ)
				{
					GameObjectPool.Instance.Del(ref gameObject3);
				}
				return;
			}
			gameObject.GetComponent<ssNPCVehicle>().InitBeforeStart(tileByZ, gameObject2, zero, randChannel);
			lastNPCPos = gameObject.transform.position;
		}
		else
		{
			// When there is no tile at lastNPCZ, jump to the tile 300 ahead of the player, plus
			// range and start range (tile z + 150 by default).
			tileByZ = ssTrackManager.Instance.GetTileByZ(player.Position.z + 300f);
			if (tileByZ)
			{
				lastNPCZ = tileByZ.transform.localPosition.z + (float)this.boostCfg.BoostDisanceRandomRange + (float)this.boostCfg.BoostStartRange;
			}
		}
	}

	// Token: 0x170000F1 RID: 241
	// (set) Token: 0x060004D5 RID: 1237 RVA: 0x00034A94 File Offset: 0x00032C94
	public int Level
	{
		set
		{
			// Each real level change raises the birth cap of capped vehicle settings by
			// LevelUpCount.
			if (this.mLevel != value && this.vehiclesCfg != null)
			{
				this.vehiclesCfg.LevelUp();
			}
			this.mLevel = value;
		}
	}

	// Token: 0x060004D6 RID: 1238 RVA: 0x00034ADC File Offset: 0x00032CDC
	private void Awake()
	{
		// totalNPCCount is static and reset here. Pool lookups rely on vehiclesCfg being
		// initialised first.
		this.vehiclesCfg.Init();
		ssNPCVehicleManager.totalNPCCount = 0;
	}

	// Token: 0x060004D7 RID: 1239 RVA: 0x00034AF0 File Offset: 0x00032CF0
	private void OnDestroy()
	{
		this.LiveNPCList.Clear();
		// After destruction the list is null, so the Add and Remove methods throw.
		this.LiveNPCList = null;
		this.vehiclesCfg.Clear();
	}

	// Token: 0x060004D8 RID: 1240 RVA: 0x00034B14 File Offset: 0x00032D14
	private void Start()
	{
	}

	// Token: 0x060004D9 RID: 1241 RVA: 0x00034B18 File Offset: 0x00032D18
	private void Update()
	{
		this.PlaceProvocativeVehicle();
	}

	// Token: 0x060004DA RID: 1242 RVA: 0x00034B20 File Offset: 0x00032D20
	private void GenerateCornerNPC(GameObject Tile, GameObject CornerRoot, bool bBoostNPC = false, int NPCCount = 4)
	{
		if (!CornerRoot)
		{
			return;
		}
		ssTrackManager.Sample[] array = null;
		if (ssTrackManager.GetCornerSamplePointsRandom(CornerRoot, out array, NPCCount))
		{
			// This stops at the first failed clone, while a null pool skips only that sample.
			for (int i = 0; i < NPCCount; i++)
			{
				int num = array[i].Channel;
				Vector3 position = array[i].Position;
				Vector3 euler = array[i].Euler;
				ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, TrackType.track_corner, false, false);
				if (nputemplatePool != null)
				{
					GameObject gameObject = ssGameWorld.Clone(nputemplatePool, Tile.transform);
					if (!gameObject)
					{
						break;
					}
					gameObject.GetComponent<ssNPCVehicle>().InitDriftBeforeStart(Tile, position, euler, array[i].len, num);
				}
			}
		}
	}

	// Token: 0x060004DB RID: 1243 RVA: 0x00034BC4 File Offset: 0x00032DC4
	public void PostInitTile(GameObject Tile, bool EnableNPC, float npcSpawnHeight, float timeSinceLastNPCGenerate)
	{
		// Tiles are counted even when NPCs are off. The first two tiles (count 0 and 1) never get
		// NPCs.
		if (this.totalBlockCount >= 2 && EnableNPC && !ssPlayerVehicle.InAwardLevelStatus)
		{
			GameObject gameObject = null;
			if (Tile.name.Contains("Corner"))
			{
				gameObject = Tile.transform.Find("Root").gameObject;
				// Corner tiles get two drifting NPCs before the regular ones.
				this.GenerateCornerNPC(Tile, gameObject, false, 2);
			}
			this.GenerateEverageNpc(Tile, gameObject, npcSpawnHeight, timeSinceLastNPCGenerate);
		}
		this.totalBlockCount++;
	}

	// Token: 0x060004DC RID: 1244 RVA: 0x00034C44 File Offset: 0x00032E44
	public GameObject GenerateSpecNpc(GameObject Tile, float fDistToMe, int iChannel, ssObjectPool npcPool = null)
	{
		// Spawns fDistToMe ahead of the player in lane iChannel. It returns null when there is no
		// pool or the clone fails.
		Vector3 position = ssPlayerVehicle.Instance.Position;
		position.x = (float)iChannel * 5f;
		position.z += fDistToMe;
		TrackType type = Tile.GetComponent<ssTrackTilePool>().type;
		GameObject result = null;
		if (npcPool == null)
		{
			ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, type, false, false);
			if (nputemplatePool)
			{
				result = ssGameWorld.Clone(nputemplatePool, Tile.transform);
			}
		}
		else
		{
			result = ssGameWorld.Clone(npcPool, Tile.transform);
		}
		if (result != null)
		{
			result.GetComponent<ssNPCVehicle>().InitBeforeStart(Tile, false, position, iChannel);
		}
		return result;
	}

	// Token: 0x060004DD RID: 1245 RVA: 0x00034D04 File Offset: 0x00032F04
	private void GenerateEverageNpc(GameObject Tile, GameObject Root, float npcSpawnHeight, float timeSinceLastNPCGenerate)
	{
		if (ssPlayerVehicle.Instance.FlyStatus)
		{
			return;
		}
		ssTrackTilePool component = Tile.GetComponent<ssTrackTilePool>();
		float z = Tile.transform.localPosition.z;
		Vector3 zero = ssUtil.ZeroVect;
		int num = 0;
		int num2 = 0;
		// The per-level count is clamped to the last entry for higher levels, so the array must be
		// non-empty.
		num = this.vehiclesCfg.MaxNPCCountWithLevel[(this.mLevel < this.vehiclesCfg.MaxNPCCountWithLevel.Length) ? this.mLevel : (this.vehiclesCfg.MaxNPCCountWithLevel.Length - 1)];
		if (ssPlayerVehicle.InRockFallMode)
		{
			num = (int)((float)num * ssRockFallMode.Instance.rockSetting.npcCoef);
		}
		// A big barrier takes precedence over the boss coefficient.
		if (ssPickupItemManager.Instance.trafficBarrierBigCfg.pool.AllocatedCount > 0)
		{
			num = (int)((float)num * this.vehiclesCfg.BigBarrierGenerageCoef);
		}
		else if (ssBossManager.Instance.CurrentBoss != null)
		{
			IBossBehivour currentBoss = ssBossManager.Instance.CurrentBoss;
			if (currentBoss.ControlNPCVehicleCount())
			{
				num = (int)((float)num * currentBoss.GetVehicleCountCoef());
			}
			// This is set whenever a boss exists, even if it does not scale the count, so the next
			// tile restarts 100 units back.
			this.mReduceVehicleCountByBoss = true;
		}
		if (num <= 0)
		{
			// After this clear, the next tile cannot continue from the old head.
			this.LiveNPCList.Clear();
			return;
		}
		num2 = this.vehiclesCfg.DistanceRandomRange(this.mLevel);
		int num3 = num;
		// NPCs are spaced evenly across the tile, e.g. 300 / 6 NPCs = 50 units, then jittered by
		// an int in [-range, range).
		float num4 = this.TileLength / (float)num3;
		GameObject gameObject = Tile;
		if (this.totalBlockCount != 2 && this.LiveNPCList.Count != 0 && !this.mReduceVehicleCountByBoss)
		{
			// Continuing from the leading NPC carries the spacing across tile boundaries.
			SortNPC head = this.GetHead();
			zero.z = head.npc.Position.z;
			if (component.bCorner)
			{
				// On corners z is local. A head with DriftBehavor ≤ 1 restarts at -spacing, so the
				// first NPC lands near 0. Otherwise the head's z is made relative to the tile.
				if (head.npc.DriftBehavor <= 1)
				{
					zero.z = -num4;
				}
				else
				{
					zero.z -= z;
				}
			}
		}
		else if (this.totalBlockCount != 2 && !this.mReduceVehicleCountByBoss)
		{
			zero.z = z;
			if (component.bCorner)
			{
				zero.z = -num4;
			}
		}
		else
		{
			// The first populated tile (count 2) and the tile after a boss reduction start 100
			// units before the tile.
			zero.z = z - 100f;
			this.mReduceVehicleCountByBoss = false;
		}
		TrackType type = component.type;
		if (component.bNearCorner)
		{
			type = TrackType.track_corner;
		}
		int[] channels = this.vehiclesCfg.npcStrategy.GetChannels();
		int num5 = 0;
		int i = 0;
		while (true)
		{
			// A fresh channel set is fetched every 8 NPCs. Each array from GetChannels must hold
			// at least 8 entries, since indices 0 to 7 are read.
			if (i > 0 && i % 8 == 0)
			{
				channels = this.vehiclesCfg.npcStrategy.GetChannels();
				num5 += 8;
			}
			zero.x = (float)(channels[i - num5] * 5);
			zero.y = npcSpawnHeight;
			zero.z += num4 + (float)UnityEngine.Random.Range(-num2, num2);
			// This stops 10 units short of the tile end. Corner tiles compare local z directly.
			if (zero.z - z >= 290f || (component.bCorner && zero.z >= 290f))
			{
				break;
			}
			gameObject = ssGameWorld.CreateCompass(base.GetInstanceID(), Root, Tile);
			GameObject gameObject2 = null;
			if (this.enableOpponentNPC && this.mNextOpponentInfo.id != 0u)
			{
				// If the profile lacks the car, a fixed fallback car ID is used.
				if (ssPlayerProfile.Instance.GetThing(this.mNextOpponentInfo.carID) == null)
				{
					this.mNextOpponentInfo.carID = 10022u;
				}
				SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.GetVehicleParam(this.mNextOpponentInfo.carID);
				string name = "PlayerNPC/" + StringUtility.UTF8BytesToString(ref vehicleParam.szResName);
				GameObject gameObject3 = UnityEngine.Resources.Load(name) as GameObject;
				// A missing resource cancels the pending opponent and ends spawning for this whole
				// tile.
				if (gameObject3 == null)
				{
					if (gameObject != Tile)
					{
						GameObjectPool.Instance.Del(ref gameObject);
					}
					this.mNextOpponentInfo.id = 0u;
					return;
				}
				gameObject2 = ssGameWorld.Clone(gameObject3, gameObject.transform);
				if (gameObject2)
				{
					ssNPCVehicle component2 = gameObject2.GetComponent<ssNPCVehicle>();
					component2.BPlayerNPC = true;
					component2.SetPlayerNPC(this.mNextOpponentInfo);
					this.mOpponentPlayerNPCList.Add(component2);
				}
				// The pending opponent is consumed after one attempt, even if the clone failed.
				this.mNextOpponentInfo.id = 0u;
			}
			else
			{
				ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, type, false, false);
				if (nputemplatePool != null)
				{
					gameObject2 = ssGameWorld.Clone(nputemplatePool, gameObject.transform);
				}
			}
			// Any clone failure ends this tile's spawning.
			if (!gameObject2)
			{
				if (gameObject != Tile)
				{
					GameObjectPool.Instance.Del(ref gameObject);
				}
				return;
			}
			gameObject2.GetComponent<ssNPCVehicle>().InitBeforeStart(Tile, Root, zero, channels[i - num5]);
			i++;
		}
	}

	// Token: 0x060004DE RID: 1246 RVA: 0x000351A8 File Offset: 0x000333A8
	public void SetLastProvocativeVehicleDissapearTime(float fCurTime)
	{
		this.vehiclesCfg.provocativeVehicle.lastDissapearTime = fCurTime;
	}

	// Token: 0x060004DF RID: 1247 RVA: 0x000351BC File Offset: 0x000333BC
	private void PlaceProvocativeVehicle()
	{
		// This runs every frame, but spawns only outside boss fights and award levels, and only
		// when CanGenerateProvocativeVehicle passes.
		if (ssBossManager.Instance.CurrentBoss != null || !this.vehiclesCfg.CanGenerateProvocativeVehicle(this.totalBlockCount) || ssPlayerVehicle.InAwardLevelStatus)
		{
			return;
		}
		ssPlayerVehicle instance = ssPlayerVehicle.Instance;
		Transform transform = instance.transform;
		Vector3 localPosition = transform.localPosition;
		GameObject tileByZ = ssTrackManager.Instance.GetTileByZ(localPosition.z);
		if (tileByZ && !tileByZ.GetComponent<ssTrackTilePool>().bCorner)
		{
			GameObject gameObject = ssGameWorld.Clone(this.vehiclesCfg.provocativeVehicle.pool, tileByZ.transform);
			// The vehicle appears 30 units behind the player, in the player's lane (x / 5,
			// truncated). It moves at 1.4× the player's top speed, e.g. 100 → 140, so it
			// overtakes.
			localPosition.z -= 30f;
			int channel_idx = (int)(localPosition.x / 5f);
			ProvocativeVehicle component = gameObject.GetComponent<ProvocativeVehicle>();
			component.InitBeforeStart(tileByZ, false, localPosition, channel_idx);
			component.Velocity.z = instance.GetNo2MaxSpeed() * 1.4f;
			ssScoreMgr.Instance.ReportParam.GenerateNPCCarNum++;
		}
	}

	// Token: 0x060004E0 RID: 1248 RVA: 0x000352D0 File Offset: 0x000334D0
	public void SetPlayerOpponentInfo(MenuGameRecord.OpponentInfo info)
	{
		this.mNextOpponentInfo = info;
	}

	// Token: 0x060004E1 RID: 1249 RVA: 0x000352DC File Offset: 0x000334DC
	public void RemoveOpponentPlayerNPC(ssNPCVehicle npc)
	{
		this.mOpponentPlayerNPCList.Remove(npc);
	}

	// Token: 0x060004E2 RID: 1250 RVA: 0x000352F0 File Offset: 0x000334F0
	public void DestroyAttachedPlayerNPC(GameObject Tile)
	{
		int i = 0;
		while (i < this.mOpponentPlayerNPCList.Count)
		{
			if (this.mOpponentPlayerNPCList[i] != null)
			{
				ssNPCVehicle ssNPCVehicle = this.mOpponentPlayerNPCList[i];
				Transform parent = ssNPCVehicle.transform.parent;
				if (parent != null && parent.gameObject == Tile)
				{
					// Removal keeps i unchanged so the next entry is not skipped. Null entries are
					// left in place.
					this.mOpponentPlayerNPCList.RemoveAt(i);
					ssNPCVehicle.Recycle(-1f);
					continue;
				}
			}
			i++;
		}
	}

	// Token: 0x060004E3 RID: 1251 RVA: 0x0003539C File Offset: 0x0003359C
	public void AddMoreNPCInfrontOfPlayer(ref float lastNPCZ, float distance)
	{
		// This has no effect before six tiles exist.
		if (this.totalBlockCount < 6)
		{
			return;
		}
		ssPlayerVehicle instance = ssPlayerVehicle.Instance;
		if (instance.DriftStatus)
		{
			// While drifting, only the cursor advances and nothing is spawned.
			lastNPCZ += distance;
			return;
		}
		Transform transform = instance.transform;
		Vector3 localPosition = transform.localPosition;
		localPosition.y = ssTrackManager.Instance.NPCSpawnHeight;
		localPosition.z = lastNPCZ + distance;
		int randChannel = ssTrackManager.GetRandChannel();
		localPosition.x = (float)randChannel * 5f;
		lastNPCZ = localPosition.z;
		GameObject tileByZ = ssTrackManager.Instance.GetTileByZ(localPosition.z);
		if (tileByZ)
		{
			ssTrackTilePool component = tileByZ.GetComponent<ssTrackTilePool>();
			// On corners z still advances, but nothing is spawned.
			if (!component.bCorner)
			{
				ssObjectPool nputemplatePool = this.vehiclesCfg.GetNPCTemplatePool(this.mLevel, component.type, false, false);
				if (nputemplatePool != null)
				{
					GameObject gameObject = ssGameWorld.Clone(nputemplatePool, tileByZ.transform);
					gameObject.GetComponent<ssNPCVehicle>().InitBeforeStart(tileByZ, false, localPosition, randChannel);
				}
			}
		}
	}

	// Token: 0x0400048E RID: 1166
	public const int MaxChannelCount = 8;

	// Token: 0x0400048F RID: 1167
	public float TileLength = 300f;

	// Token: 0x04000490 RID: 1168
	private const string opponentVehiclePath = "PlayerNPC/";

	// Token: 0x04000491 RID: 1169
	private MenuGameRecord.OpponentInfo mNextOpponentInfo;

	// Token: 0x04000492 RID: 1170
	public bool enableOpponentNPC = true;

	// Token: 0x04000493 RID: 1171
	private List<ssNPCVehicle> mOpponentPlayerNPCList = new List<ssNPCVehicle>();

	// Token: 0x04000494 RID: 1172
	public ssNPCVehicleManager.VehiclesCfg vehiclesCfg;

	// Token: 0x04000495 RID: 1173
	private List<SortNPC> LiveNPCList = new List<SortNPC>();

	// Token: 0x04000496 RID: 1174
	public ssNPCVehicleManager.BoostCfg boostCfg;

	// Token: 0x04000497 RID: 1175
	protected int mLevel;

	// Token: 0x04000498 RID: 1176
	protected int totalBlockCount;

	// Token: 0x04000499 RID: 1177
	private bool bFirstTile;

	// Token: 0x0400049A RID: 1178
	private GameObject CornerRootTile;

	// Token: 0x0400049B RID: 1179
	private GameObject CurrentProcessTile;

	// Token: 0x0400049C RID: 1180
	private float LocalZInThisTile;

	// Token: 0x0400049D RID: 1181
	public static int totalNPCCount = 0;

	// Token: 0x0400049E RID: 1182
	private bool mReduceVehicleCountByBoss;

	// Token: 0x0200005A RID: 90
	[Serializable]
	public class StrictProbalityPrefabCfg : MultiPrefabsCfg
	{
		// Token: 0x170000F2 RID: 242
		// (get) Token: 0x060004E4 RID: 1252 RVA: 0x00035464 File Offset: 0x00033664
		protected int Count
		{
			get
			{
				// Live objects are summed over all pools, and null pools count as zero.
				if (this.pools != null)
				{
					int num = 0;
					foreach (ssObjectPool ssObjectPool in this.pools)
					{
						if (ssObjectPool != null)
						{
							num += ssObjectPool.AllocatedCount;
						}
					}
					return num;
				}
				return 0;
			}
		}

		// Token: 0x170000F3 RID: 243
		// (get) Token: 0x060004E5 RID: 1253 RVA: 0x000354D0 File Offset: 0x000336D0
		public new ssObjectPool pool
		{
			get
			{
				// Reading this property counts as a spawn, adding to the birth count and, for
				// rider settings, the rider count. This happens even if the clone later fails, so
				// read it only when spawning.
				if (this.pools != null)
				{
					if (this.canRider)
					{
						this.CurRiderCarCount++;
					}
					this.curBornNum++;
					return this.pools[UnityEngine.Random.Range(0, this.pools.Length)];
				}
				return null;
			}
		}

		// Token: 0x060004E6 RID: 1254 RVA: 0x00035530 File Offset: 0x00033730
		public void LevelUp()
		{
			// Only capped settings (maxNum > 0) grow. For example, maxNum 3 and LevelUpCount 2
			// give a cap of 7 after two level changes.
			if (this.maxNum > 0)
			{
				this.AdditionNum += this.LevelUpCount;
			}
		}

		// Token: 0x170000F4 RID: 244
		// (get) Token: 0x060004E7 RID: 1255 RVA: 0x00035550 File Offset: 0x00033750
		// (set) Token: 0x060004E8 RID: 1256 RVA: 0x00035560 File Offset: 0x00033760
		private int AdditionNum
		{
			get
			{
				// The value is stored in IntCrypto, so read and write it only through these
				// properties.
				return this._additionNum.Value;
			}
			set
			{
				this._additionNum.Value = value;
			}
		}

		// Token: 0x170000F5 RID: 245
		// (get) Token: 0x060004E9 RID: 1257 RVA: 0x00035570 File Offset: 0x00033770
		// (set) Token: 0x060004EA RID: 1258 RVA: 0x00035580 File Offset: 0x00033780
		private int curBornNum
		{
			get
			{
				return this._curBornNum.Value;
			}
			set
			{
				this._curBornNum.Value = value;
			}
		}

		// Token: 0x060004EB RID: 1259 RVA: 0x00035590 File Offset: 0x00033790
		public override void Init()
		{
			base.Init();
			if (this.Probality != null)
			{
				int num = this.Probality.Length;
				// Probality must be non-empty and sorted by ascending Level. A single entry sets
				// maxAppearLevel to -1.
				this.minAppearLevel = this.Probality[0].Level;
				if (num == 1)
				{
					this.maxAppearLevel = -1;
				}
				else
				{
					this.maxAppearLevel = this.Probality[num - 1].Level;
				}
			}
		}

		// Token: 0x060004EC RID: 1260 RVA: 0x0003560C File Offset: 0x0003380C
		public int GetProbality(int CurLevel, TrackType type, bool bBoost)
		{
			if (this.Probality == null)
			{
				return 0;
			}
			// The weight is zero when the rider cap of 5 is reached, when a rider is requested
			// during boost, or when births reach maxNum + AdditionNum.
			if ((this.canRider && this.CurRiderCarCount >= 5) || (this.canRider && bBoost) || (this.maxNum > 0 && this.curBornNum >= this.maxNum + this.AdditionNum))
			{
				return 0;
			}
			// A capped single-entry setting also stops once its first pool is empty.
			if (this.maxNum > 0 && this.Probality.Length == 1 && this.pools[0].GetCurrentObjectCountInPool() <= 0)
			{
				return 0;
			}
			// The bracket is recomputed only on a level change, and only until the last bracket
			// has been reached.
			if (CurLevel != this.lastLevel && !this.bReachLast)
			{
				if (bBoost)
				{
					// A boost request returns 10 without recording the level, so the next plain
					// call still recomputes.
					return 10;
				}
				this.curLevelTotalProbality = 0;
				if (CurLevel >= this.minAppearLevel)
				{
					int num = this.Probality.Length;
					if (num == 1)
					{
						this.curLevelMaxNPCCount = this.Probality[0].MaxCount;
						this.curLevelTotalProbality = this.Probality[0].Probality;
						this.bReachLast = true;
					}
					else
					{
						// The scan runs forward from lastIndex, so levels must not decrease. Entry
						// i applies while the next entry's Level is higher or -1. With Levels 1, 5
						// and 10, level 7 uses the entry for 5.
						for (int i = this.lastIndex; i < num; i++)
						{
							if (i < num - 1)
							{
								if (this.Probality[i].Level <= CurLevel)
								{
									if (this.Probality[i + 1].Level > CurLevel || this.Probality[i + 1].Level == -1)
									{
										this.curLevelMaxNPCCount = this.Probality[i].MaxCount;
										this.curLevelTotalProbality = this.Probality[i].Probality;
										this.lastIndex = i;
										break;
									}
								}
							}
							else
							{
								// A last entry with Level -1 makes the previous entry open-ended.
								if (this.maxAppearLevel == -1)
								{
									this.curLevelMaxNPCCount = this.Probality[i - 1].MaxCount;
									this.curLevelTotalProbality = this.Probality[i - 1].Probality;
								}
								else
								{
									this.curLevelMaxNPCCount = this.Probality[i].MaxCount;
									this.curLevelTotalProbality = this.Probality[i].Probality;
								}
								this.bReachLast = true;
								this.lastIndex = i;
								break;
							}
						}
					}
				}
				this.lastLevel = CurLevel;
				if (this.Count < this.curLevelMaxNPCCount)
				{
					return this.curLevelTotalProbality;
				}
				return 0;
			}
			else
			{
				// Rider settings contribute only while the player possesses no NPC and no boost is
				// running.
				if (!this.canRider || (!ssPlayerVehicle.Instance.PossessData.bPossessNPC && !bBoost))
				{
					if (this.Count < this.curLevelMaxNPCCount)
					{
						// The weight is scaled by the track coefficient, so pools[0] must be an
						// ssNPCVehiclePool.
						return (int)((float)this.curLevelTotalProbality * (this.pools[0] as ssNPCVehiclePool).GetTrackProbalityCoef(type));
					}
					// Over the live cap, a boost request still gets a weight of 10.
					if (bBoost)
					{
						return 10;
					}
				}
				return 0;
			}
		}

		// Token: 0x04000499 RID: 1177
		private const int MaxRiderCarCount = 5;

		// Token: 0x0400049A RID: 1178
		public bool canRider;

		// Token: 0x0400049B RID: 1179
		public int maxNum = -1;

		// Token: 0x0400049C RID: 1180
		private IntCrypto _additionNum = new IntCrypto(0);

		// Token: 0x0400049D RID: 1181
		public int LevelUpCount = 2;

		// Token: 0x0400049E RID: 1182
		private IntCrypto _curBornNum = new IntCrypto(0);

		// Token: 0x0400049F RID: 1183
		public LevelProbality[] Probality;

		// Token: 0x040004A0 RID: 1184
		public int CurRiderCarCount;

		// Token: 0x040004A1 RID: 1185
		protected int minAppearLevel = 999999;

		// Token: 0x040004A2 RID: 1186
		protected int maxAppearLevel;

		// Token: 0x040004A3 RID: 1187
		protected int lastLevel = -1;

		// Token: 0x040004A4 RID: 1188
		protected int lastIndex;

		// Token: 0x040004A5 RID: 1189
		protected int curLevelTotalProbality;

		// Token: 0x040004A6 RID: 1190
		protected int curLevelMaxNPCCount;

		// Token: 0x040004A7 RID: 1191
		protected bool bReachLast;
	}

	// Token: 0x0200005B RID: 91
	[Serializable]
	public class Form
	{
		// Token: 0x060004F2 RID: 1266 RVA: 0x000358B0 File Offset: 0x00033AB0
		private void Reset()
		{
			this.curRepeatTimes = 0;
		}

		// Token: 0x060004F3 RID: 1267 RVA: 0x000358BC File Offset: 0x00033ABC
		public bool GetChannel(ref int[] channels)
		{
			bool result = true;
			if (this.useRandom)
			{
				if (this.form == null || this.form.Length == 0)
				{
					// A random form with no set size gets 8 lanes.
					this.form = new int[8];
				}
				int num = this.form.Length;
				for (int i = 0; i < num; i++)
				{
					this.form[i] = ssTrackManager.GetRandChannel();
				}
				channels = this.form;
			}
			channels = this.form;
			this.curRepeatTimes++;
			// Returns true on the repeatTimes-th call and then resets, so repeatTimes 3 gives
			// false, false, true. With 0 it never returns true, and the strategy stays on this
			// form.
			if (this.repeatTimes == 0 || this.curRepeatTimes < this.repeatTimes)
			{
				result = false;
			}
			if (result)
			{
				this.Reset();
			}
			return result;
		}

		// Token: 0x040004AA RID: 1194
		private int curRepeatTimes;

		// Token: 0x040004AB RID: 1195
		public bool useRandom;

		// Token: 0x040004AC RID: 1196
		public int repeatTimes = 1;

		// Token: 0x040004AD RID: 1197
		public int[] form;
	}

	// Token: 0x0200005C RID: 92
	[Serializable]
	public class NPCFormStrategy
	{
		// Token: 0x060004F5 RID: 1269 RVA: 0x000359CC File Offset: 0x00033BCC
		public int[] GetChannels()
		{
			int[] result = null;
			if (!this.enableStrategy)
			{
				if (this.randomform == null)
				{
					// The same array is reused and overwritten on every call, so copy it to keep
					// it.
					this.randomform = new int[8];
				}
				for (int i = 0; i < 8; i++)
				{
					this.randomform[i] = ssTrackManager.GetRandChannel();
				}
				result = this.randomform;
			}
			else
			{
				// Forms cycle, moving on only when the current form reports done. forms must be
				// non-empty when the strategy is enabled.
				if (this.curSelectedForm >= this.forms.Length)
				{
					this.curSelectedForm = 0;
				}
				if (this.forms[this.curSelectedForm].GetChannel(ref result))
				{
					this.curSelectedForm++;
				}
			}
			return result;
		}

		// Token: 0x040004AF RID: 1199
		public bool enableStrategy;

		// Token: 0x040004B0 RID: 1200
		public ssNPCVehicleManager.Form[] forms;

		// Token: 0x040004B1 RID: 1201
		private int[] randomform;

		// Token: 0x040004B2 RID: 1202
		private int curSelectedForm;
	}

	// Token: 0x0200005D RID: 93
	[Serializable]
	public class ProvocativeVehicleCfg : PrefabCfg
	{
		/// <summary>
		/// This is not serialized and starts at 0, so nothing appears during the first
		/// MinAppearInternal seconds.
		/// </summary>
		[NonSerialized]
		[HideInInspector]
		public float lastDissapearTime;

		// Token: 0x060004F7 RID: 1271 RVA: 0x00035A4C File Offset: 0x00033C4C
		public override void Init()
		{
			base.Init();
		}

		// Token: 0x040004B4 RID: 1204
		public float MinAppearInternal = 20f;

		// Token: 0x040004B5 RID: 1205
		public int firstAppearTileIndex = 10;

		// Token: 0x040004B6 RID: 1206
		public int Probality = 80;
	}

	// Token: 0x0200005E RID: 94
	[Serializable]
	public class VehiclesCfg
	{
		// Token: 0x060004F9 RID: 1273 RVA: 0x00035A60 File Offset: 0x00033C60
		public bool CanGenerateProvocativeVehicle(int tileIndex)
		{
			// Requires MinAppearInternal seconds (20) since the last one disappeared, a tile index
			// of at least firstAppearTileIndex (10), and no rock fall mode.
			if (Time.time - this.provocativeVehicle.lastDissapearTime < this.provocativeVehicle.MinAppearInternal || this.provocativeVehicle.firstAppearTileIndex > tileIndex || ssPlayerVehicle.InRockFallMode)
			{
				return false;
			}
			ssPlayerVehicle instance = ssPlayerVehicle.Instance;
			// Not allowed while drifting, and at most one can be alive.
			if (instance.DriftStatus || (this.provocativeVehicle.pool != null && this.provocativeVehicle.pool.AllocatedCount >= 1))
			{
				return false;
			}
			// Range(0, 100) yields 0 to 99, so Probality 80 passes 80% of the time.
			if (UnityEngine.Random.Range(0, 100) >= this.provocativeVehicle.Probality)
			{
				return false;
			}
			return true;
		}

		// Token: 0x060004FA RID: 1274 RVA: 0x00035B0C File Offset: 0x00033D0C
		public int DistanceRandomRange(int CurLevel)
		{
			int num = this.DistanceRandomRanges.Length;
			// Levels past the table use its last entry, so the array must be non-empty.
			if (CurLevel >= num)
			{
				return this.DistanceRandomRanges[num - 1];
			}
			return this.DistanceRandomRanges[CurLevel];
		}

		// Token: 0x060004FB RID: 1275 RVA: 0x00035B40 File Offset: 0x00033D40
		public void Init()
		{
			foreach (ssNPCVehicleManager.StrictProbalityPrefabCfg strictProbalityPrefabCfg in this.vehicleSetting)
			{
				strictProbalityPrefabCfg.Init();
			}
			this.SupplementNPCVehicle.Init();
			this.ArmoredCar.Init();
			this.provocativeVehicle.Init();
		}

		// Token: 0x060004FC RID: 1276 RVA: 0x00035B98 File Offset: 0x00033D98
		public void LevelUp()
		{
			foreach (ssNPCVehicleManager.StrictProbalityPrefabCfg strictProbalityPrefabCfg in this.vehicleSetting)
			{
				strictProbalityPrefabCfg.LevelUp();
			}
		}

		// Token: 0x060004FD RID: 1277 RVA: 0x00035BC8 File Offset: 0x00033DC8
		public void Clear()
		{
			foreach (ssNPCVehicleManager.StrictProbalityPrefabCfg strictProbalityPrefabCfg in this.vehicleSetting)
			{
				strictProbalityPrefabCfg.Clear();
			}
			this.SupplementNPCVehicle.Clear();
			this.ArmoredCar.Clear();
		}

		// Token: 0x060004FE RID: 1278 RVA: 0x00035C34 File Offset: 0x00033E34
		private void CaculateTotalProbalities(int curLevel, TrackType type, bool bBoost)
		{
			this.TotalNPCProbalities = 0;
			foreach (ssNPCVehicleManager.StrictProbalityPrefabCfg strictProbalityPrefabCfg in this.vehicleSetting)
			{
				this.TotalNPCProbalities += strictProbalityPrefabCfg.GetProbality(curLevel, type, bBoost);
			}
		}

		// Token: 0x060004FF RID: 1279 RVA: 0x00035C88 File Offset: 0x00033E88
		public ssObjectPool GetNPCTemplatePool(int curLevel, TrackType type, bool bBoost = false, bool bNeedArmorCar = false)
		{
			if (!bBoost)
			{
				// Normal requests are capped at 20 live NPCs, raised to 45 within 2 seconds of a
				// boost request. Boost requests bypass the cap and restart that window.
				bool flag = Time.time - this.lastBoostTime <= 2f;
				if (flag)
				{
					if (ssNPCVehicleManager.totalNPCCount > 45)
					{
						return null;
					}
				}
				else if (ssNPCVehicleManager.totalNPCCount > 20)
				{
					return null;
				}
			}
			if (bBoost)
			{
				this.lastBoostTime = Time.time;
			}
			// Range(0, 100) > 50 picks the armored car on 49 of 100 rolls.
			if (bNeedArmorCar && UnityEngine.Random.Range(0, 100) > 50)
			{
				return this.ArmoredCar.pool;
			}
			this.CaculateTotalProbalities(curLevel, type, bBoost);
			// This is a weighted pick over [0, total). With weights 30 and 50, rolls 1 to 30 take
			// the first setting and 31 to 79 the second. A roll of 0, or a zero total, gives the
			// supplement pool.
			int num = UnityEngine.Random.Range(0, this.TotalNPCProbalities);
			if (num == 0)
			{
				return this.SupplementNPCVehicle.pool;
			}
			int num2 = this.vehicleSetting.Length;
			for (int i = 0; i < num2; i++)
			{
				// GetProbality is called again here and may differ from the summed value. After a
				// level change the first call records the level, so this call returns the
				// track-scaled weight.
				int probality = this.vehicleSetting[i].GetProbality(curLevel, type, bBoost);
				if (probality != 0)
				{
					num -= probality;
					if (num <= 0)
					{
						ssObjectPool pool = this.vehicleSetting[i].pool;
						// An exhausted pool falls back to the supplement vehicle.
						if (pool.GetCurrentObjectCountInPool() > 0)
						{
							return pool;
						}
						return this.SupplementNPCVehicle.pool;
					}
				}
			}
			return this.SupplementNPCVehicle.pool;
		}

		// Token: 0x040004B7 RID: 1207
		private const int maxNpcCount = 20;

		// Token: 0x040004B8 RID: 1208
		private const int maxNearBoostNPCCount = 45;

		// Token: 0x040004B9 RID: 1209
		public ssNPCVehicleManager.NPCFormStrategy npcStrategy;

		// Token: 0x040004BA RID: 1210
		public ssNPCVehicleManager.StrictProbalityPrefabCfg[] vehicleSetting;

		// Token: 0x040004BB RID: 1211
		public PrefabCfg SupplementNPCVehicle;

		// Token: 0x040004BC RID: 1212
		public PrefabCfg ArmoredCar;

		// Token: 0x040004BD RID: 1213
		public int ArmoredCarProbality;

		// Token: 0x040004BE RID: 1214
		public ssNPCVehicleManager.ProvocativeVehicleCfg provocativeVehicle;

		// Token: 0x040004BF RID: 1215
		public int[] MaxNPCCountWithLevel;

		// Token: 0x040004C0 RID: 1216
		public int[] DistanceRandomRanges;

		// Token: 0x040004C1 RID: 1217
		[HideInInspector]
		public int TotalNPCProbalities;

		// Token: 0x040004C2 RID: 1218
		private float lastBoostTime;

		// Token: 0x040004C3 RID: 1219
		public float BigBarrierGenerageCoef;
	}

	// Token: 0x0200005F RID: 95
	[Serializable]
	public class BoostCfg
	{
		// Token: 0x040004C4 RID: 1220
		public int MaxBoostDistance = 165;

		// Token: 0x040004C5 RID: 1221
		public int MaxCameraADistance = 160;

		// Token: 0x040004C6 RID: 1222
		public int BoostDisanceRandomRange = 10;

		// Token: 0x040004C7 RID: 1223
		public int BoostStartRange = 140;
	}
}
