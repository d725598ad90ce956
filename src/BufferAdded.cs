/*
 * Spawns on-screen indicator icons for buffer pickups from per-type object pools, and runs a timed
 * ghost state. Awake clones rootTemplate into a parent object for the icons and caches the runtime
 * pool of each bufferSign entry in array order. OnAddBuffer maps a buffer type to a fixed pool
 * index, allocates an icon, parents it, resets its animation and fills in score or friend details.
 * Picking up ghost starts a countdown that Update ends by clearing all ghost flags. Clear, also
 * run from OnDestroy, empties the pools and destroys the parent.
 */
using UnityEngine;



public class BufferAdded : MonoBehaviour 
{
	
	/// <summary>
	/// Each entry must carry an ssObjectPool component, and its position in this array is the pool
	/// index OnAddBuffer uses, for example index 1 for ghost.
	/// </summary>
	public GameObject[] bufferSign;
	protected ssObjectPool[] bufferSignPools;
	public GameObject rootTemplate;
	
	//保存所有的buffer图标 
	public GameObject bufferParent;
	
	// 无敌相关
	private bool ghostOn = false;
	/// <summary>
	/// Seconds of ghost left. It is set to 11 when ghost starts and only counts down while ghostOn
	/// is set.
	/// </summary>
	private float ghostTime = 11f;
	private bool isGhost = false;
	public bool IsGhost
	{
		get { return isGhost; }
		set { isGhost = value; }
	}
	
	private bool ghRemindAct = false;
	public bool GhRemindAct
	{
		get { return ghRemindAct; }
		set { ghRemindAct = value; }
	}
	
	// 超级加油相关
	private bool bigBoostAct = false;
	public bool BigBoostAct
	{
		get { return bigBoostAct; }
		set { bigBoostAct = value; }
	}
	
	
	private bool isMainCam = false;
	public bool IsMainCam
	{
		get { return isMainCam; }
		set { isMainCam = value; }
	}
	
	private ssScoreMgr _scoreMgr=null;
	/// <summary>
	/// Caches ssScoreMgr.Instance on first read and reuses it while it is non-null.
	/// </summary>
	private ssScoreMgr scoreMgr
	{
		get{
			if(_scoreMgr==null)
			{
				_scoreMgr = ssScoreMgr.Instance;
			}
			return _scoreMgr;
		}
	}
	
	void Awake()
	{
		//创建一个相对于摄像机的 父节点
		bufferParent = Instantiate(rootTemplate,transform.position,Quaternion.identity) as GameObject;
		bufferParent.layer=8;
		
		//初始化object.pool 在这个livel中使用 在levelend的时候 销毁 
		bufferSignPools = new ssObjectPool[bufferSign.Length];
		for(int i=0;i<bufferSignPools.Length;++i)
		{
			bufferSignPools[i] = bufferSign[i].GetComponent<ssObjectPool>().RuntimePool;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void Clear()
	{
		if(bufferSignPools!=null)
		{
			for(int i=0;i<bufferSignPools.Length;++i)
			{
				bufferSignPools[i].ForceClear();
				bufferSignPools[i] = null;
			}
			// Nulling the array makes a second call, such as the one from OnDestroy, skip the pool
			// loop.
			bufferSignPools = null;
		}
		
		NGUITools.Destroy(bufferParent);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ghostOn)
		{
			ghostTime -= Time.deltaTime;
			if (ghostTime <= 0f)
			{
				// When the countdown passes zero, for example 0.02 s left and a 0.03 s frame, the
				// menu reminder is hidden and all three ghost flags drop together.
				MenuInGame.Instance.remindHidePlay();
				ghostOn = false;
				isGhost = false;
				ghRemindAct = false;
			}
		}
	}
	
	void OnDestroy()
	{
		Clear();
	}
	
	public GameObject OnAddBuffer(EBufferType bufferType,Transform trans=null,int score=0,uint friendID=0)
	{
		ssObjectPool pool = null;
		switch(bufferType)
		{
		case EBufferType.EBT_BIGBOOST:
			pool = bufferSignPools[0];
			break;
		case EBufferType.EBT_GHOST:			// 无敌道具
			// A second ghost pickup during ghost does not restart the 11 s timer. It only spawns
			// another icon.
			if (!IsGhost)
			{
				IsGhost = true;
				if (MenuInGame.Instance != null)
				{
					MenuInGame.Instance.RemindPassInOut(true);
				}
				ghostTime = 11f;
				ghostOn = true;
			}
			pool = bufferSignPools[1];
			break;
		case EBufferType.EBT_MAGNITUDE:
			pool = bufferSignPools[2];
			break;
		case EBufferType.EBT_ANTICOLLISION:
			pool = bufferSignPools[3];
			break;
		case EBufferType.EBT_GASSTATION:
			// In tutorial mode, gas-station and emergency-gas pickups show no icon and the method
			// returns null.
			if (ssGame.bTutorial)
				pool = null;
			else
				pool = bufferSignPools[4];
			break;
		case EBufferType.EBT_CHA:
			pool = bufferSignPools[6];
			break;
		case EBufferType.EBT_CHA_RIGHT:
			pool = bufferSignPools[5];
			break;
		case EBufferType.EBT_EMERGENT_GAS:
			if (ssGame.bTutorial)
				pool = null;
			else
				pool = bufferSignPools[7];
			break;
		case EBufferType.EBT_TaxiLaugh:
			pool = bufferSignPools[8];
			break;
		case EBufferType.EBT_ACCUM_BOOST:
			pool = bufferSignPools[9];
			break;
		case EBufferType.EBT_ENERGY_BOMB:
			pool = bufferSignPools[10];
			break;
		case EBufferType.EBT_TaxiFriendLaugh:
			pool = bufferSignPools[11];
			break;
		case EBufferType.EBT_RacerAddOil:
			pool = bufferSignPools[12];
			break;
		}
		
		// Buffer types missing from the switch also leave pool null, so callers must accept a null
		// result.
		if(pool == null) return null;
		
		
		GameObject go = pool.Alloc();
		
		// 设置UIAnchor
		UIAnchor ancher = go.GetComponent<UIAnchor>();
		if (ancher != null)
		{
			ancher.uiCamera = ssGameWorld.Instance.uiCamera;
		}
		
		go.transform.position = ssUtil.ZeroVect;
		go.transform.rotation = bufferParent.transform.rotation;
		go.transform.parent = bufferParent.transform;
		
		// Restarts the icon's life timer and stored offset, so a recycled icon animates from the
		// beginning.
		go.GetComponent<BufferSpriteAnim>().Reset();
		
		// 设置分数
		if (bufferType == EBufferType.EBT_CHA_RIGHT || bufferType == EBufferType.EBT_CHA)
		{
			go.transform.FindChild ("ChaScore").GetComponent<UILabel>().text = "+" + score.ToString();
		}
		else if (bufferType == EBufferType.EBT_TaxiFriendLaugh)
		{
			TaxiSpriteAnim anim = go.GetComponent<TaxiSpriteAnim>();
			anim.SetDefaultPortrait();
			// friendID is used both to fetch the portrait and to index m_FriendList for the
			// displayed name.
			ssNetTextureMgr.Instance.GetPortraitByID(friendID, ref anim.Portrait,true);
			UILabel name = go.transform.FindChild ("PlayerName").GetComponent<UILabel>();
			name.text = StringUtility.UTF8BytesToString(ref ssFriendData.m_FriendList[friendID].szName);
		}
		
		// Only icons whose prefab has a TaxiSpriteAnim component can be given a transform to
		// follow.
		if (trans != null)
			go.GetComponent<TaxiSpriteAnim>().TaxiTras = trans;
		
		
		return go;
	}
}
