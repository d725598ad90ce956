/*
 * Garage is a scene singleton that runs the garage showroom. Awake spawns the camera rigs from
 * Resources and builds a root holding the showroom copy, with a hidden upgrade effect.
 * RebuildCarsID fills m_CarsID from the player profile. NextCar spawns the car at m_CurrentIndex
 * and slides the old and new cars sideways, while IsMove blocks overlapping slides. The upgrade
 * effect is a chain of timed calls, ShowUpgradeEffcet then UpgradeEffcet, UpgradeEffcetMid and
 * UpgradeEffcetDone. MoveCamera tweens m_CameraPos1 toward poses taken from the other rigs, and
 * some moves start endless drift loops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Garage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance returns null before Awake and after the
	/// object is destroyed.
	/// </summary>
	static private Garage m_Instance;
	/// <summary>
	/// Only m_CameraPos1 is ever moved or retargeted; m_CameraPos2 and m_CameraPos3 only supply
	/// target positions and rotations.
	/// </summary>
	static public GameObject m_CameraPos1;
	static public GameObject m_CameraPos2;
	static public GameObject m_CameraPos3;
	static public GameObject m_CameraPos_Share;
	public GameObject m_ShowRoom;
	static public GameObject m_SketchCamera;
	/// <summary>
	/// Sideways distance, along the camera's flattened right axis, from which a new car slides in
	/// and to which the old car slides out.
	/// </summary>
	public float m_MoveDistance;
	
	Vector3 m_OriginRoomPos = new Vector3(0, 0, 0);

	GameObject m_CurrentCar;
	/// <summary>
	/// Holds the outgoing car during a slide or upgrade until SetMoveFlag, UpgradeEffcetMid or
	/// NextCar(0) destroys it.
	/// </summary>
	GameObject m_OldCar;

	/// <summary>
	/// Index into m_CarsID; it stays -1 until RebuildCarsID finds ssPlayerInfo.CurVehicleID in the
	/// list.
	/// </summary>
	public int m_CurrentIndex = -1;
	
	// 汽车 是否拥有
	public UInt32 m_CurrentSelectedCarID = 0;
	/// <summary>
	/// Set by NextCar when QueryVehicleInfo(id, false) returns non-null for the shown car.
	/// </summary>
	public bool m_HaveThisCar = false;	
	// 改装汽车的ID
	public List<UInt32> m_CarsID = new List<UInt32>();
	
	public bool m_HaveClassB = false;
	/// <summary>
	/// Highest chRate among unlocked cars, recomputed from zero by each RebuildCarsID.
	/// </summary>
	public int m_MaxCarClass = 0;
	
	/// <summary>
	/// Pose of the main camera captured in Awake before any tween, restored by the SHOP move and
	/// used as the centre of Camera1Noise.
	/// </summary>
	Vector3 m_OrigCameraPosition;
	Quaternion m_OrigCameraRotation;
	float m_OrigFOV;
	GameObject m_ShowRoomRoot;
	GameObject m_Room;
	
	/// <summary>
	/// Last index whose car was found unlocked, set by NextCar and UpgradeEffcet; the SHOP camera
	/// move falls back to it.
	/// </summary>
	protected int ValidCarIndex = -1;
		
	GameObject m_UpgradeEffect;
	/// <summary>
	/// True while a slide or upgrade sequence is running, so the effect and non-zero NextCar calls
	/// are ignored.
	/// </summary>
	bool IsMove = false;
	/// <summary>
	/// Original materials of the new car's Mesh and of its first child, saved in UpgradeEffcetMid
	/// and put back by UpgradeEffcetDone.
	/// </summary>
	Material[] m_CurrentCarMats;
	Material[] m_CurrentCarChildMats;
	
	static public Garage Instance
	{
		get
		{
			return m_Instance;
		}
	}
	
	public void Awake()
	{
		m_Instance = this;
		m_CameraPos1 = Instantiate(Resources.Load("UI/GarageCamera1")) as GameObject;
		m_CameraPos2 = Instantiate(Resources.Load("UI/GarageCamera2")) as GameObject;
		m_CameraPos3 = Instantiate(Resources.Load("UI/GarageCamera3")) as GameObject;
		m_CameraPos_Share = Instantiate(Resources.Load("UI/GarageCamera_Share")) as GameObject;
		m_SketchCamera = Instantiate(Resources.Load("UI/GarageCameraSketch")) as GameObject;
		m_SketchCamera.active = false;
		// Captured right after instantiation, before MoveCamera has tweened this rig.
		m_OrigCameraPosition = m_CameraPos1.transform.position;
		m_OrigCameraRotation = m_CameraPos1.transform.rotation;
		m_OrigFOV = m_CameraPos1.camera.fieldOfView;
		
		m_ShowRoomRoot = new GameObject("ShowRoomRoot");
		
		CarAngle rootRot = m_ShowRoomRoot.AddComponent<CarAngle>();
		
		m_Room = Instantiate(m_ShowRoom) as GameObject;
		// The root's CarAngle is handed the room's CarRot; EnableTouchRot later messages both
		// objects.
		rootRot.m_CarRot = m_Room.AddComponent<CarRot>();
		m_Room.transform.parent = m_ShowRoomRoot.transform;
		m_Room.transform.localPosition = m_OriginRoomPos;
		m_Room.transform.localRotation = Quaternion.identity;
		
		// The showroom prefab must contain a child named "UpGrade", or this line throws.
		m_UpgradeEffect = m_Room.transform.Find("UpGrade").gameObject;
		m_UpgradeEffect.SetActiveRecursively(false);
	}
	
	void OnDestroy()
	{
		m_CameraPos1 = null;
		m_CameraPos2 = null;
		m_CameraPos3 = null;
		m_CameraPos_Share = null;
		m_Instance = null;
	}
	
	GameObject GetShowCarPrefab(int Index)
	{
		return ssPlayerProfile.Instance.GetVehiclePrefab(m_CarsID[Index], false) as GameObject;
	}
	
	public int ShowCarCount
	{
		get
		{
			return m_CarsID.Count;
		}
	}
	
	/// <summary>
	/// A car is listed only if it is bought (in m_ThingData) and either unlocked, or on sale,
	/// meaning it is in commodity data, QueryVehicleInfo(id, true) is null and it is not tagged
	/// off-shelf. If CurVehicleID is not in the new list, m_CurrentIndex and m_CurrentSelectedCarID
	/// keep their old values.
	/// </summary>
	void RebuildCarsID()
	{
		m_CarsID.Clear();
		m_HaveClassB = false;
		m_MaxCarClass = 0;
		bool bCanUse = false;
		bool bUnLock = false;
		bool bBUy = false;
		foreach (UInt32 id in ssPlayerProfile.Instance.m_VehicleData.Keys)
		{
			// The ContainsKey test comes first, so the dictionary lookup in the third condition
			// runs only for keys that exist.
			bCanUse = ssPlayerProfile.Instance.m_CommodityData.ContainsKey(id) &&
			          ssVehicleData.QueryVehicleInfo(id, true) == null &&
				      !ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_OFF_SHELF);
			bUnLock = ssVehicleData.QueryVehicleInfo(id, false) != null;
			bBUy = ssPlayerProfile.Instance.m_ThingData.ContainsKey(id);
			
			if ((bCanUse || bUnLock) && bBUy)
			{
				m_CarsID.Add(id);
			}
			
			if (bUnLock)
			{
				sbyte ch = ssPlayerProfile.Instance.m_VehicleData[id].chRate;
				if (ch > m_MaxCarClass)
				{
					m_MaxCarClass = ch;
				}
			}
		}
		
		for (int i = 0; i < m_CarsID.Count; i++)
		{
			if (m_CarsID[i] == ssPlayerInfo.CurVehicleID)
			{
				m_CurrentIndex = i;
				// 设置当前选择车
				m_CurrentSelectedCarID = m_CarsID[m_CurrentIndex];
				break;
			}
		}
	}
	
	public void Refresh()
	{
		RebuildCarsID();
		// A dir of 0 respawns the car in place with no slide and no IsMove check.
		NextCar(0);
	}
	
	public void ShowUpgradeEffcet()
	{
		if (IsMove) return;
		
		// Cleared only when UpgradeEffcetDone runs, or SetMoveFlag after a slide, so a second tap
		// during the effect does nothing.
		IsMove = true;
		
		RebuildCarsID();
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		Invoke("UpgradeEffcet", 0.3f);
	}
	
	/// <summary>
	/// Runs 0.3 s after ShowUpgradeEffcet. The old car fades from the start, UpgradeEffcetMid runs
	/// 1 s later and UpgradeEffcetDone 1 s after that. Sharing opens at 1.8 s when allowed.
	/// ValidCarIndex is refreshed because RebuildCarsID has just run.
	/// </summary>
	public void UpgradeEffcet()
	{
		ValidCarIndex = m_CurrentIndex;
		m_OldCar = m_CurrentCar;
		// Car prefabs must have a child named "Mesh"; any earlier TweenUpgradeCar on it is removed
		// before a new one starts.
		TweenUpgradeCar tweenComponent = m_OldCar.transform.Find("Mesh").gameObject.GetComponent<TweenUpgradeCar>();
		if (tweenComponent != null) NGUITools.Destroy(tweenComponent);
		TweenUpgradeCar.Begin(m_OldCar.transform.Find("Mesh").gameObject, 1.0f, 0, 0.5f);
		
		CoroutineManager.Invoke(this, "UpgradeEffcetMid", 1.0f);
		
		m_UpgradeEffect.SetActiveRecursively(true);
		m_UpgradeEffect.SendMessage("Play");
		
		if (ssPlayerInfo.Instance.CanOpenShareLogic())
		{
			Invoke("GoToShareCar", 1.8f);
		}
	}
	
	void GoToShareCar()
	{
		MenuViewCar.Instance.OnShareCar();
	}
	
	static public void ShowHideVehicle(bool bVisible)
	{
		// Unity's bool conversion on m_CurrentCar is false once that car is destroyed, so this
		// does nothing between a Destroy and a respawn.
		if(Instance != null && Instance.m_CurrentCar)
		{
			Instance.m_CurrentCar.SetActiveRecursively(bVisible);
		}
	}
	
	/// <summary>
	/// The new car's first Mesh child, if any, gets the materials from its ShowCarMat component,
	/// which it must have. The main Mesh first wears the old car's materials. Its own materials are
	/// saved so UpgradeEffcetDone can restore them.
	/// </summary>
	void UpgradeEffcetMid()
	{
		GameObject newCar = Instantiate(GetShowCarPrefab(m_CurrentIndex)) as GameObject;
		newCar.transform.parent = m_Room.transform;
		newCar.transform.localPosition = Vector3.zero;
		newCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = newCar;
		
		if (m_CurrentCar.transform.Find("Mesh").childCount > 0)
		{
			MeshRenderer childSelect = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<MeshRenderer>();
			m_CurrentCarChildMats = childSelect.materials;
			ShowCarMat childmat = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<ShowCarMat>();
			childSelect.materials = childmat.mats;
			TweenUpgradeCar childtweenComponent = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<TweenUpgradeCar>();
			if (childtweenComponent != null) NGUITools.Destroy(childtweenComponent);
			TweenUpgradeCar.Begin(m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject, 1, 0.5f, 1);
		}
		
		MeshRenderer oldSelect = m_OldCar.transform.Find("Mesh").gameObject.GetComponent<MeshRenderer>();
		MeshRenderer newSelect = m_CurrentCar.transform.Find("Mesh").gameObject.GetComponent<MeshRenderer>();
		m_CurrentCarMats = newSelect.materials;
		newSelect.materials = oldSelect.materials;
		TweenUpgradeCar tweenComponent = m_CurrentCar.transform.Find("Mesh").gameObject.GetComponent<TweenUpgradeCar>();
		if (tweenComponent != null) NGUITools.Destroy(tweenComponent);
		TweenUpgradeCar.Begin(m_CurrentCar.transform.Find("Mesh").gameObject, 1, 0.5f, 1);
		CoroutineManager.Invoke(this, "UpgradeEffcetDone", 1.0f);
		// The old car is destroyed only after its materials have been read onto the new car.
		if (m_OldCar != null)
		{
			GameObject.Destroy(m_OldCar);
			m_OldCar = null;
		}
	}
	
	void UpgradeEffcetDone()
	{
		IsMove = false;
		MeshRenderer param = m_CurrentCar.transform.Find("Mesh").gameObject.GetComponent<MeshRenderer>();
		param.materials = m_CurrentCarMats;
		
		if (m_CurrentCar.transform.Find("Mesh").childCount > 0)
		{
			MeshRenderer childparam = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<MeshRenderer>();
			childparam.materials = m_CurrentCarChildMats;
		}
	}
	
	public void HideCar()
	{
		// A mask of 1 lets the main camera draw only layer 0.
		m_CameraPos1.camera.cullingMask = 1;
	}
	
	public void ShowCar()
	{
	}
	
	/// <summary>
	/// The shown car is the owned car's prefab, or the DefaultCar resource when the id is not in
	/// m_ThingData. m_CurrentIndex is left alone, so HideSketchCar can respawn the listed car.
	/// </summary>
	public void ShowSketchCar(UInt32 id)
	{
		m_CameraPos1.camera.cullingMask = 1;
		m_SketchCamera.active = true;
		Destroy(m_CurrentCar);
		
		GameObject newCar = null;
		if(ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
		{
			newCar = Instantiate(ssPlayerProfile.Instance.GetVehiclePrefab(id, false)) as GameObject;
		}
		else
		{
			newCar = Instantiate(Resources.Load("Player/Show/DefaultCar")) as GameObject;
		}
		
		newCar.transform.parent = m_Room.transform;
		newCar.transform.localPosition = Vector3.zero;
		newCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = newCar;
	}
			
	public void HideSketchCar()
	{
		// Mask value 513 lets the camera draw layers 0 and 9 again.
		m_CameraPos1.camera.cullingMask = (1 << 0) + (1 << 9);
		m_SketchCamera.active = false;
		NextCar(0);
	}
	
	/// <summary>
	/// With dir 0, the current and old cars are destroyed at once. Any other dir starts a slide
	/// that is locked until SetMoveFlag runs 0.55 s later, just after the 0.5 s position tweens
	/// end.
	/// </summary>
	public void NextCar(int dir)
	{
		if (dir == 0)
		{
			Destroy(m_CurrentCar);
			m_CurrentCar = null;
			if (m_OldCar != null)
			{
				GameObject.Destroy(m_OldCar);
				m_OldCar = null;
			}
			MenuTopNav.Refresh();
		}
		else
		{
			if (IsMove) return;
			IsMove = true;
		
			CoroutineManager.Invoke(this, "SetMoveFlag", 0.55f);
		}
				
		// With an empty list, a dir of 0 leaves no car shown.
		if (ShowCarCount == 0) return;
		m_OldCar = m_CurrentCar;
		m_CurrentIndex += dir;
		// This wraps both ways: with 3 cars, index 0 plus dir -1 gives (-1 % 3 + 3) % 3 = 2, and
		// index -1 plus 0 also gives 2.
		m_CurrentIndex = (m_CurrentIndex % ShowCarCount + ShowCarCount) % ShowCarCount;
		
		m_CurrentSelectedCarID = m_CarsID[m_CurrentIndex];
		
		m_HaveThisCar = false;
		
		// 拥有
		if(ssVehicleData.QueryVehicleInfo(m_CurrentSelectedCarID, false) != null)
		{
			ValidCarIndex = m_CurrentIndex;
			m_HaveThisCar = true;
		}
		
		Vector3 right = m_CameraPos1.transform.right;
		// The vertical part is zeroed so cars slide along the floor. With dir 1, the new car
		// starts at -right*distance and the old car leaves toward +right*distance.
		right.y = 0;
		
		GameObject newCar = Instantiate(GetShowCarPrefab(m_CurrentIndex)) as GameObject;
		newCar.transform.parent = m_Room.transform;
		newCar.transform.localPosition = -dir * right.normalized * m_MoveDistance;
		newCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = newCar;
		// The selection is stored back so the next RebuildCarsID finds the same car.
		ssPlayerInfo.CurVehicleID = m_CarsID[m_CurrentIndex];
		
		if (m_OldCar != null)
		{
			TweenPosition tp = TweenPosition.Begin(m_OldCar, 0.5f, dir * right.normalized * m_MoveDistance);
			tp.method = UITweener.Method.EaseIn;
		}
		
		TweenPosition tpp = TweenPosition.Begin(m_CurrentCar, 0.5f, Vector3.zero);
		tpp.method = UITweener.Method.EaseOut;
		
		MenuComponent<MenuGarage>.Refresh();
		
		MenuComponent<MenuQuickStart>.Refresh();
	}
	void SetMoveFlag()
	{
		IsMove = false;
		if (m_OldCar != null)
		{
			GameObject.Destroy(m_OldCar);
			m_OldCar = null;
		}
		MenuTopNav.Refresh();
		if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
		{
			MenuComponent<MenuGarage>.Instance.RefreshCountPoint();
		}
	}
	
	/// <summary>
	/// 视图切换问题
	/// </summary>
	public enum CameraType
	{
		SHOP,
		GARAGE,
		VIEW,
		ShareCar,
	}
	
	/// <summary>
	/// Previous camera target, which SpecTwoCamTypeMove compares with the new one.
	/// </summary>
	CameraType m_lastType = CameraType.SHOP;
	/// <summary>
	/// Only a move from ShareCar to VIEW gets its own 0.35 s tween. It returns true so MoveCamera
	/// skips the default move.
	/// </summary>
	bool SpecTwoCamTypeMove(CameraType newType, CameraType lastType)
	{
		bool bReturn = false;
		TweenPosition tp = null;
		TweenRotation tr = null;
		TweenFOV tf = null;
		
		if (newType == CameraType.VIEW && lastType == CameraType.ShareCar)
		{
			tp = TweenPosition.Begin(m_CameraPos1, 0.35f, m_CameraPos2.transform.position);
			tr = TweenRotation.Begin(m_CameraPos1, 0.35f, m_CameraPos3.transform.rotation);
			tf = TweenFOV.Begin(m_CameraPos1, 0.35f, 38);
			bReturn = true;
		}
		
		if (tp != null && tr != null && tf != null)
		{
			tp.method = UITweener.Method.EaseIn;
			tr.method = UITweener.Method.EaseIn;
			tf.method = UITweener.Method.EaseIn;
		}
		
		return bReturn;
	}
	
	/// <summary>
	/// SHOP returns to the pose saved in Awake and starts Camera1Noise. GARAGE and ShareCar go to
	/// rig 2, start Camera2Noise and recentre the room. VIEW takes rig 2's position with rig 3's
	/// rotation and starts no noise.
	/// </summary>
	void DefaultCamTypeMove(CameraType type)
	{
		TweenPosition tp = null;
		TweenRotation tr = null;
		TweenFOV tf = null;
		
		switch (type)
		{
		case CameraType.SHOP:
			tp = TweenPosition.Begin(m_CameraPos1, 0.2f, m_OrigCameraPosition);
			tr = TweenRotation.Begin(m_CameraPos1, 0.2f, m_OrigCameraRotation);
			tf = TweenFOV.Begin(m_CameraPos1, 0.2f, m_OrigFOV);
			tp.onFinished = Camera1Noise;
			
			// Outside CAR_VIEW and GARAGE, a shown car that is not unlocked is swapped back to the
			// last unlocked index.
			if (Instance.ShowCarCount > 0 && 
			    ssVehicleData.QueryVehicleInfo(m_CarsID[m_CurrentIndex], false) == null && 
				ViewGarage.m_CurrentUIState != ViewGarage.UIState.CAR_VIEW &&
				ViewGarage.m_CurrentUIState != ViewGarage.UIState.GARAGE)
			{
				m_CurrentIndex = ValidCarIndex;
				m_CurrentSelectedCarID = m_CarsID[m_CurrentIndex];
				NextCar(0);
			}
			break;
		case CameraType.GARAGE:
		case CameraType.ShareCar:
			tp = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.position);
			tr = TweenRotation.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.rotation);
			tf = TweenFOV.Begin(m_CameraPos1, 0.2f, 38f);
			tp.onFinished = Camera2Noise;
			TweenPosition.Begin(m_Room, 0.2f, ssUtil.ZeroVect);
			break;
		case CameraType.VIEW:
			tp = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.position);
			tr = TweenRotation.Begin(m_CameraPos1, 0.15f, m_CameraPos3.transform.rotation);
			tf = TweenFOV.Begin(m_CameraPos1, 0.5f, 38);
			break;
		}
		
		if (tp != null && tr != null && tf != null)
		{
			tp.method = UITweener.Method.EaseIn;
			tr.method = UITweener.Method.EaseIn;
			tf.method = UITweener.Method.EaseIn;
		}
	}
	
	/// <summary>
	/// Every 8 s tween picks a new offset of up to ±0.5 along the camera's forward axis around the
	/// saved pose and sets itself as the next finish callback, so the drift repeats.
	/// </summary>
	void Camera1Noise(UITweener tween)
	{
		Transform cam = m_CameraPos1.transform;
		Vector3 up = cam.forward * UnityEngine.Random.Range(-0.5f, 0.5f);
		TweenPosition tp = TweenPosition.Begin(m_CameraPos1, 8f, up + m_OrigCameraPosition);
		
		tp.onFinished = Camera1Noise;
	}
	
	/// <summary>
	/// Same loop as Camera1Noise, but with up to ±0.25 along the camera's right axis around rig 2's
	/// position.
	/// </summary>
	void Camera2Noise(UITweener tween)
	{
		Transform cam = m_CameraPos1.transform;
		
		Vector3 up = cam.right * UnityEngine.Random.Range(-0.25f, 0.25f);
		TweenPosition tp = TweenPosition.Begin(m_CameraPos1, 8f, up + m_CameraPos2.transform.position);
		
		tp.onFinished = Camera2Noise;
	}
	
	public void MoveCamera(CameraType type)
	{
		if (SpecTwoCamTypeMove(type, m_lastType))
		{
		}
		else
		{
			DefaultCamTypeMove(type);
		}
		
		m_lastType = type;
	}
	
	public void InView()
	{
		m_ShowRoomRoot.SendMessage("InView");
	}
	
	public void OutView()
	{
		m_ShowRoomRoot.SendMessage("OutView");
	}
	
	public void EnableTouchRot(bool bEnable)
	{
		if (bEnable)
		{
			m_ShowRoomRoot.SendMessage("EnableCarRot");
			// Child 0 is m_Room, the only child Awake gives the root, which carries the CarRot
			// component.
			m_ShowRoomRoot.transform.GetChild(0).SendMessage("EnableCarRot");
		}
		else
		{
			m_ShowRoomRoot.SendMessage("DisableCarRot");
			m_ShowRoomRoot.transform.GetChild(0).SendMessage("DisableCarRot");
		}
	}
}
