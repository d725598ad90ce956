/*
 * Spawns floating score and text labels for game events. Awake clones rootTemplate as their parent
 * and fetches one runtime pool per passedLabel entry, indexed by ScoreType value. OnAddScore and
 * OnAddFont take a label from the matching pool, reset its animation, set its text, and anchor it
 * at the event's screen position converted to 0..1 coordinates. LateUpdate resets the counter,
 * allowing one label per frame, and Clear releases the pools and the root.
 */
using UnityEngine;

public class ScoreAdded : MonoBehaviour
{
	
	public GameObject[] passedLabel;
	
	protected ssObjectPool[] passedLabelPools;
	
	public Camera thisCam;
	
	public GameObject rootTemplate;

	private GameObject scoreRoot;
		
	/// <summary>
	/// 加分板控制类
	/// </summary>
	private UIAnchor thisUIAnchor;
	
	/// <summary>
	/// 限制每帧加分板显示次数,避免卡顿
	/// </summary>
	private int limLabelCount = 0;
	
	/// <summary>
	/// PK双倍vs顿号 位置
	/// </summary>
	private Transform	fontDesTrans;
	
	private bool isNO2;

	public bool IsNO2
	{
		set { isNO2 = value; }
		get { return isNO2; }
	}
	
	private bool isMainCam;
	
	public bool IsMainCam
	{
		set { isMainCam = value; }
		get { return isMainCam; }
	}
	
	public Transform FontDesTrans
	{
		get{
			if(fontDesTrans == null)
			{
				fontDesTrans = MenuInGame.Instance.word02.transform;
			}
			return fontDesTrans;
		}
	}
	
	void Awake()
	{
		scoreRoot = (GameObject)Instantiate(rootTemplate, transform.position, Quaternion.identity);
		
		// Any nonzero MainCameraID counts as the main camera.
		if (ssGame.MainCameraID != 0)  /* 左半 */
			isMainCam = true;
		else					/* 右半 */
			isMainCam = false;
	
		scoreRoot.layer = 8; /* see ssGame.UILayerMask */

		passedLabelPools = new ssObjectPool[passedLabel.Length];
		
		for(int i = 0; i< passedLabelPools.Length; i++)
		{
			if(passedLabel[i] != null)
			{
				// A null passedLabel slot leaves a null pool, which both add methods treat as
				// nothing to show.
				passedLabelPools[i] = passedLabel[i].GetComponent<ssObjectPool>().RuntimePool;
			}
		}
	}
	
	public void Clear()
	{
		if(passedLabelPools != null)
		{
			for(int i = 0; i< passedLabelPools.Length; i++)
			{
				if(passedLabelPools[i] != null)
				{
					passedLabelPools[i].ForceClear();
				}
				passedLabelPools[i] = null;
			}
			// Clear must follow the last add call, since both add methods index this array without
			// a null check.
			passedLabelPools = null;
		}
		
		NGUITools.Destroy(scoreRoot);
	}
	
	//当ＮＰＣ的方法都处理完之后执行
	void LateUpdate()
	{
		// Resetting here, after the frame's updates, lets one label through per frame.
		limLabelCount = 0;
	}
	
	//加分板方法
	public void OnAddScore(Protocol.ScoreType scoreType, int addScore, Vector3 scrPos)
	{
		
		//每次加分单位数量计算
		if(limLabelCount < 1 && (int)scoreType < passedLabel.Length)
		{
			// The type must be below passedLabel.Length, and EST_BOSSBONUS is suppressed even when
			// it has a pool.
			ssObjectPool pool = passedLabelPools[(int)scoreType];
			
			//过了这么久还没有分数去屏蔽显示，真感动～～～
			if(scoreType == Protocol.ScoreType.EST_BOSSBONUS)
				pool = null;
			
			if(pool == null)
				return;
			
			GameObject newGo = pool.Alloc();
			
			if(!newGo)
				return;
				
			newGo.transform.position = ssUtil.ZeroVect + new Vector3(0.0f, 1000.0f, 0.0f);
			newGo.transform.rotation = scoreRoot.transform.rotation;

			// Restarts the label's scale curve and lifetime timer.
			newGo.GetComponent<LabelScoreAnim>().Reset();
			
			UILabel tmpLabel = newGo.GetComponent<UILabel>();
			
			//画面上的坐标
			Vector2 relativePos = new Vector2(0.0f, 0.0f);
			
			// y becomes twice the distance from a random band, 0.45–0.52 on the main camera and
			// 0.30–0.38 otherwise; for example, a 0.8 fraction with 0.5 drawn gives 0.6.
			if(IsNO2)
			{
				if(IsMainCam)
				{
					//在转变为UI坐标之后
					relativePos = new Vector2(scrPos.x / Screen.width, 
	        				Mathf.Abs(scrPos.y / Screen.height -
	        				Random.Range(0.45f, 0.52f)) * 2.0f);
				}else
				{
					relativePos = new Vector2(scrPos.x / Screen.width, 
	        				Mathf.Abs(scrPos.y / Screen.height -
	        				Random.Range(0.30f, 0.38f)) * 2.0f);
				}
			}
			else if (IsMainCam)
			{
				// Both non-NO2 cases subtract 0.15 from the y fraction.
				relativePos = new Vector2(scrPos.x / Screen.width, 
        				scrPos.y  / Screen.height - 0.15f);
			}else
			{
				relativePos = new Vector2(scrPos.x / Screen.width, 
        				scrPos.y  / Screen.height - 0.15f);
			}
			
			newGo.transform.parent = scoreRoot.transform;
			thisUIAnchor = newGo.GetComponent<UIAnchor>();
			thisUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
			
			if(scoreType == Protocol.ScoreType.EST_ROCK_DODGE) //岩石为 "躲!"
			{
				//一个具体的锚的位置？(回传一个用来播放的)
				thisUIAnchor.relativeOffset = relativePos + new Vector2(0.0f, 0.15f);
			}
			else
				thisUIAnchor.relativeOffset = relativePos;
			
			// Only coin pickups get a leading plus sign.
			if (scoreType == Protocol.ScoreType.EST_GETCOIN)
				tmpLabel.text = "+" + ssUtil.FmtNum(addScore);
			else
				tmpLabel.text = ssUtil.FmtNum(addScore);
		}
		
		// Early returns skip this line, so a type with no pool or no free object does not use up
		// the frame's slot.
		limLabelCount++;
	}
	
	public void OnAddFont(Protocol.ScoreType scoreType, string str, Vector3 scrPos)
	{
		
		// No range check here, so scoreType must be a valid index into passedLabelPools.
		if(limLabelCount < 1)
		{
			ssObjectPool pool = passedLabelPools[(int)scoreType];
			
			if(pool == null)
				return;
			
			GameObject newGo = pool.Alloc();
			
			if(!newGo)
				return;
				
			newGo.transform.position = ssUtil.ZeroVect + new Vector3(0.0f, 1000.0f, 0.0f);
			newGo.transform.rotation = scoreRoot.transform.rotation;
			
			FontLabelAnim labAnim = newGo.GetComponent<FontLabelAnim>();
			
			labAnim.Reset();
			
			UILabel tmpLabel = newGo.GetComponent<UILabel>();
			
			tmpLabel.text = str;
			
			//目的地的位置
			
			// 世界坐标
			//只有目的地后面的参数有调用
			Vector3 scrTargetPos = ssGame.UICamera.WorldToScreenPoint(FontDesTrans.position);
			// The target is FontDesTrans projected through the UI camera; MenuInGame's word02 is
			// looked up on first use.
			Vector2 desPos = new Vector2(scrTargetPos.x / Screen.width, scrTargetPos.y / Screen.height);
			Vector2 startPos = new Vector2(scrPos.x / Screen.width, scrPos.y / Screen.height);
			
		
			newGo.transform.parent = scoreRoot.transform;
			thisUIAnchor = newGo.GetComponent<UIAnchor>();
			thisUIAnchor.uiCamera = ssGameWorld.Instance.uiCamera;
			
			
			thisUIAnchor.relativeOffset = startPos;
			
			// FontLabelAnim moves the label from StartOffset to EndOffset, and the anchor starts
			// at StartOffset.
			labAnim.StartOffset = startPos;
			labAnim.EndOffset = desPos;
			
		}
		
		limLabelCount++;
	}
	
}
