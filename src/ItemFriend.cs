/*
 * Drives one row of an NGUI friend leaderboard. Init resets the row, stores the friend's protocol
 * record and calls Reflesh, which fills in the name, score, vehicle, background and the challenge
 * and gift buttons, and renames the GameObject so that its name encodes the score. Each LateUpdate
 * tests the row against its grandparent's clip panel. When the row scrolls away its children are
 * switched off, and when it returns they get back the states captured on the first LateUpdate.
 * Rank text comes from RankIndex, set by OnOrderChange, plus the page start index. Reset clears
 * the snapshot, portrait and cached panel so a reused row starts over.
 */
using UnityEngine;
using Protocol;


public class ItemFriend : MonoBehaviour 
{
	/// <summary>
	/// Offset taken from last-week scores in Reflesh, so rows with only a last-week score get a
	/// negative name while this-week scores give a positive one.
	/// </summary>
	const int MaxScore = 50000000;
	
	PlayerVisibleBaseInfoForFriendList m_VisibleInfo = null;
	public int RankIndex;
	
	public UILabel nextSendTime;
	public UISprite		nextSendBK;
	
	
	const float ShowSendTime = 2f;
	
	bool	bShowSendTime = false;
	/// <summary>
	/// Start time shared by the countdown display and the PVP tips; both are hidden once more than
	/// ShowSendTime seconds have passed since it.
	/// </summary>
	float 	lastShowSendTime;
	
	public GameObject m_PVPTips;
	/// <summary>
	/// The pass and PVP buttons are shown one at a time, chosen by MenuFriend.m_IsShowPVP.
	/// </summary>
	public GameObject	m_ButtonPass;
	public GameObject	m_ButtonPVP;
	
	public UITexture uiPortrait;
    [HideInInspector]
	public uint UID;

    /// <summary>
    /// Records whether a portrait request was made since the last Reset, so RequestDownloadPortrait
    /// asks only once.
    /// </summary>
    public enum PortraitStatus
	{
		PortraitNone = 0 ,
		PortraitDone 	,
	}
	
	UIPanel _ClipPanel = null;
	/// <summary>
	/// Texture the portrait had at Awake, put back by Reset.
	/// </summary>
	Texture defaultPortrait = null;
	
	/// <summary>
	/// selfTrans is set here because UpdateRank, InRange, LateUpdate and Reflesh all depend on it.
	/// </summary>
	void Awake()
	{
		if (uiPortrait != null)
		{
			this.defaultPortrait = uiPortrait.mainTexture;	
		}
		
		ShowHideSendTime(false);
		m_PVPTips.SetActiveRecursively(false);
		
		this.selfTrans = this.transform;
	}
	
	void UpdateRank()
	{
		// The shown rank is one-based, and on later pages one is taken back. E.g. RankIndex 0 with
		// start 0 gives 1; RankIndex 2 with start 10 gives 12.
		int _showRank = RankIndex + startRankIndex + 1;
		
		if (startRankIndex>0)
		{
			_showRank--;
		}		
		
		// The first three places use a crown sprite chosen by the zero-based rank, e.g.
		// FriendCrown0 for first.
		if (_showRank <= 3)
		{
			selfTrans.Find("RankMask").GetComponent<UISprite>().spriteName = "FriendCrown"+(RankIndex + startRankIndex).ToString();
			selfTrans.Find("Rank").GetComponent<UILabel>().text = _showRank.ToString();
		}
		else
		{
			selfTrans.Find("Rank").gameObject.SetActiveRecursively(true);
			selfTrans.Find("Rank").GetComponent<UILabel>().text = _showRank.ToString();
			selfTrans.Find("RankMask").gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnOrderChange(int newOrder)
	{
		RankIndex = newOrder;
		
		// Only the player's own row records its rank: one-based page position, without the start
		// index.
		if (this.UID == ssPlayerInfo.ID)
		{
			ssPlayerInfo.Instance.m_LastRank = RankIndex + 1;
		}
		
		UpdateRank();
	}
	
	/// <summary>
	/// Formats seconds as h:mm:ss, dropping the hours when zero and the minutes too when both are
	/// zero. E.g. 3725 gives 1:02:05, 3605 gives 1:00:05, 65 gives 01:05 and 5 gives 05.
	/// </summary>
	string ConvertSeconds2String(int seconds)
	{
		string str = string.Empty;
		
		int hour = 0;
		int min = 0;
		int sec = 0;
		
		hour = seconds/3600;
		if (hour>0)
		{
			str += hour.ToString() + ":";
		}
		
		min = (seconds - hour*3600)/60;
		if (min>0)
		{
			if (min>9)
			{
				str += min.ToString() + ":";
			}
			else
			{
				str += "0"+min.ToString() + ":";
			}
		}
		else
		{
			if (hour>0)
			{
				str += "00" + ":";
			}
		}
		
		sec = seconds%60;
		if (sec>9)
		{
			str += sec.ToString();
		}
		else
		{
			str += "0"+sec.ToString();
		}
		
		return str;
	}
	
	/// <summary>
	/// Showing stamps Time.time for the two-second limit; when both widgets exist, the label and
	/// the send background are never enabled together.
	/// </summary>
	public void ShowHideSendTime(bool bShow)
	{
		this.bShowSendTime = bShow;
		if(bShow)
		{
			this.lastShowSendTime = Time.time;	
		}
		
		if (nextSendBK != null)
		{
			nextSendBK.enabled = !bShow;
		}
		
		if (nextSendTime != null)
		{
			nextSendTime.enabled = bShow;
		}
	}
	
	public void ShowPVPTips()
	{
		this.lastShowSendTime = Time.realtimeSinceStartup;
		m_PVPTips.SetActiveRecursively(true);
	}
	
	public void UpdatePVPTips()
	{
		if (Time.time - this.lastShowSendTime > ShowSendTime)
		{
			m_PVPTips.SetActiveRecursively(false);
		}			
	}
	
	/// <summary>
	/// Takes seconds until the next gift. Does nothing unless the countdown is showing, and hides
	/// it after ShowSendTime seconds or once the time is zero or less.
	/// </summary>
	public void UpdateNextSendTime(int time)
	{
		if (!bShowSendTime || nextSendTime == null)
		{
			return;
		}		
		
		if (Time.time - this.lastShowSendTime > ShowSendTime)
		{
			ShowHideSendTime(false);
			return;
		}			
		
		if (time > 0)
		{
			nextSendTime.text = ConvertSeconds2String(time);
		}
		else
		{
			ShowHideSendTime(false);
		}		
	}

	/// <summary>
	/// The grandparent's panel is looked up only while none is cached, so Reset forces a fresh
	/// lookup.
	/// </summary>
	UIPanel ClipPanel
	{
		get
		{
			if (this._ClipPanel == null && selfTrans.parent != null && selfTrans.parent.parent != null)
			{
				_ClipPanel = selfTrans.parent.parent.GetComponent<UIPanel>();
			}
			
			return _ClipPanel;
		}
	}
	
	/// <summary>
	/// fy is the distance from the panel's clip y down to the row, and the row counts as in range
	/// between -Margin and clip height plus Margin. With clip y 0, height 400 and margin 100, a row
	/// at y -200 gives 200 and is in range; at -650 it is out. No panel counts as in range.
	/// </summary>
	public bool InRange(float Margin = 100)
	{
		if (ClipPanel == null)
		{
			return true;
		}
		
		float fy = this.ClipPanel.clipRange.y - this.selfTrans.localPosition.y;
		
		if (fy > -Margin && fy < ClipPanel.clipRange.w + Margin)
		{
			return true;
		}

        return false;
    }

    public void RequestDownloadPortrait()
    {
        // The status flips before the request, so each Reset allows one download.
        if (uiPortrait != null && this.portraitStatus == PortraitStatus.PortraitNone)
        {
            this.portraitStatus = PortraitStatus.PortraitDone;
            ssNetTextureMgr.Instance.GetPortraitByID(this.playerID, ref uiPortrait, false);
        }
    }

    [HideInInspector]
	public uint playerID;
	
	Transform selfTrans;
	int startRankIndex = 0;
	
	PortraitStatus portraitStatus = PortraitStatus.PortraitNone;
	
	bool bChildrenActive = false;
	/// <summary>
	/// Active state of each child by index, captured on the first LateUpdate after Reset and
	/// restored when the row is shown.
	/// </summary>
	bool[] ChildrenActiveStatus = null;
	
	/// <summary>
	/// Hiding uses a wider margin (300) than showing (100), so a row near the edge does not switch
	/// on and off every frame.
	/// </summary>
	void CheckVisibility()
	{
		if (this.bChildrenActive)
		{
			if (!InRange(300))
			{
				ActiveChildren(false);	
			}
		}
		else
		{
			if (InRange(100))
			{
				ActiveChildren(true);	
			}
		}
	}
	
	bool bFirstUpdate = true;
	void LateUpdate()
	{
		// Runs once per Reset, and the snapshot is taken before this frame's CheckVisibility can
		// hide any child.
		if(bFirstUpdate)
		{
			bFirstUpdate = false;
			//save active status
			int childCount=this.selfTrans.GetChildCount();
			if (this.ChildrenActiveStatus == null)
			{
				ChildrenActiveStatus = new bool[childCount];
				for (int i = 0; i < childCount; i++)
				{
		            ChildrenActiveStatus[i] = selfTrans.GetChild(i).gameObject.active;
		        }
			}
		}
		
		CheckVisibility();
	}
	
	/// <summary>
	/// Hiding turns every child off. Showing restores each child's snapshot state, or leaves the
	/// children as they are if there is no snapshot. The collider follows the flag, so a hidden row
	/// cannot be hit.
	/// </summary>
	void ActiveChildren(bool bFlag)
	{
		this.bChildrenActive = bFlag;
		int childCount=this.selfTrans.GetChildCount();
		
		for (int i = 0; i < childCount; i++)
		{
			if(!bFlag)
			{
				selfTrans.GetChild(i).gameObject.active = bFlag;
			}
			else if(this.ChildrenActiveStatus!=null)
			{
				selfTrans.GetChild(i).gameObject.active = this.ChildrenActiveStatus[i];						
			}
		}
		
		this.collider.enabled = bFlag;
		
		// Restoring the snapshot brings back first-frame states, so each show reapplies the rank,
		// the portrait request and the button choice, and hides the tips.
		if (bFlag && this.gameObject.active)
		{
			UpdateRank();
            RequestDownloadPortrait();
			
			if (MenuFriend.m_IsShowPVP)
			{
				m_ButtonPass.SetActiveRecursively(false);
				m_ButtonPVP.SetActiveRecursively(true);
			}
			else
			{
				m_ButtonPass.SetActiveRecursively(true);
				m_ButtonPVP.SetActiveRecursively(false);
			}
			
			this.m_PVPTips.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// If the row is hidden, its children are first restored from the old snapshot, so that the
	/// next LateUpdate does not capture them all inactive.
	/// </summary>
	public void Reset()
	{
		this._ClipPanel = null;
        if (uiPortrait != null)
        {
            this.uiPortrait.mainTexture = this.defaultPortrait;
        }
		this.portraitStatus = PortraitStatus.PortraitNone;
		if (this.ChildrenActiveStatus != null && !this.bChildrenActive)
		{
			int childCount = Mathf.Min(this.ChildrenActiveStatus.Length, this.selfTrans.GetChildCount());
			for (int i = 0; i < childCount; i++)
			{
				selfTrans.GetChild(i).gameObject.active = this.ChildrenActiveStatus[i];
			}
		}
		this.ChildrenActiveStatus = null;
		this.bChildrenActive = false;
		this.bFirstUpdate = true;
		this.startRankIndex = 0; 
	}
	
	/// <summary>
	/// Order matters: Reset zeroes startRankIndex, so the page start must be set after it and
	/// before Reflesh. A second visibility check runs 0.1 s later.
	/// </summary>
	public void Init( PlayerVisibleBaseInfoForFriendList info, int pageStartIndex )
	{
		this.Reset();
		
		m_VisibleInfo = info;		
		
		UIPanel panel = this.GetComponent<UIPanel>();
		if (panel != null)
		{
			NGUITools.Destroy(panel);
		}	
		
		this.startRankIndex = pageStartIndex;
		this.Reflesh();
		
		this.Invoke("CheckVisibility", 0.1f);
	}
	
	public void Reflesh()
	{			
		playerID = this.m_VisibleInfo.dwUID;
		
		bool bIsMe = (playerID == ssPlayerInfo.ID);
		
		// sorting name
		if (m_VisibleInfo.dwMaxSingleGameScoreThisWeek > 0)
		{
			// Score times ten, plus 1 on the player's own row, separates self from a friend with
			// the same score: 1234 gives 12340, or 12341 for self. With no score this week, last
			// week's score minus MaxScore is used instead: 1000 gives -499990000.
			if (bIsMe)
			{
				this.name = ((int)m_VisibleInfo.dwMaxSingleGameScoreThisWeek*10+1).ToString();
			}
			else
			{
				this.name = ((int)m_VisibleInfo.dwMaxSingleGameScoreThisWeek*10).ToString();
			}
		}
		else
		{
			if (bIsMe)
			{
				this.name = (((int)m_VisibleInfo.dwMaxSingleGameScoreLastWeek-MaxScore)*10+1).ToString();
			}
			else
			{
				this.name = (((int)m_VisibleInfo.dwMaxSingleGameScoreLastWeek-MaxScore)*10).ToString();
			}			
		}		
		
		//the name
		this.UID = m_VisibleInfo.dwUID;
		this.selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_VisibleInfo.szName);
		
		// There are three score states: this week's score in grey, otherwise last week's score
		// with its caption, otherwise the no-score label.
		if (m_VisibleInfo.dwMaxSingleGameScoreThisWeek > 0)
		{			
			this.selfTrans.FindChild("Score").gameObject.SetActiveRecursively(true);
			this.selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_VisibleInfo.dwMaxSingleGameScoreThisWeek);
			this.selfTrans.FindChild("Score").GetComponent<UILabel>().color = new Color(0.30980393f, 0.30980393f, 0.30980393f);
			this.selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
			
			this.selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
			this.selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);
		}
		else if (m_VisibleInfo.dwMaxSingleGameScoreLastWeek > 0)
		{			
			this.selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
			this.selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(true);
			this.selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(true);
			this.selfTrans.FindChild("lastScore").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_VisibleInfo.dwMaxSingleGameScoreLastWeek);
			this.selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
		}
		else
		{			
			this.selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
			this.selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(true);
			
			this.selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
			this.selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);
		}
		
		// The car icon is set only for a known thing ID. The class sprite uses the vehicle's rate,
		// e.g. FriendClass3. An unknown vehicle keeps the old class sprite and is logged.
		if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek))
		{
			this.selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek.ToString();
			this.selfTrans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
		}
		if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek))
		{
			sbyte rate = ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek].chRate;
			this.selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + rate;
		}
		else
		{
			Debug.Log("Vehicle " + m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek + " do not exist!!");
		}
		
		
		
		UISlicedSprite bk = this.selfTrans.FindChild("BackGround").GetComponent<UISlicedSprite>();		
		if (bIsMe)
		{
			bk.spriteName = "InsidePanelBG1";
		}
		else
		{
			bk.spriteName = "InsidePanelBG2";
		}
		
		if (this.gameObject.active)
		{
			if (MenuFriend.m_IsShowPVP)
			{
				m_ButtonPass.SetActiveRecursively(false);
				m_ButtonPVP.SetActiveRecursively(true);
			}
			else
			{
				m_ButtonPass.SetActiveRecursively(true);
				m_ButtonPVP.SetActiveRecursively(false);
			}
		}
		
		ReflashHeartOrPVP(this.m_VisibleInfo);
		m_PVPTips.SetActiveRecursively(false);
		
		//Vip Flag		
		if( m_VisibleInfo.bVipLevel == 0 )
		{
			// A VIP level of 0 hides the badge; other levels leave it as it is.
			this.selfTrans.FindChild("VIP").gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Stores the record it is given, so it can be called on its own with newer data.
	/// </summary>
	public void ReflashHeartOrPVP(PlayerVisibleBaseInfoForFriendList item)
	{
		m_VisibleInfo = item;
		
		bool bIsMe = (item.dwUID == ssPlayerInfo.ID);
		
		UISprite Flag = this.selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>();
		if (bIsMe)
		{
			if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1)	
			{
				Flag.spriteName = "PKOff";
			}
			else
			{
				Flag.spriteName = "PKOn";
			}
		}
		else 
		{
			// A challenge, challenged or result entry for this friend takes precedence over their
			// privacy flag and shows PKWait.
			if (ssPvpData.GetChallengeInfo(this.UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null ||
				ssPvpData.GetChallengeInfo(this.UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null ||
				ssPvpData.GetChallengeInfo(this.UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) != null )
			{
				Flag.spriteName = "PKWait";
			}
			else if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1)
			{
				Flag.spriteName = "PKOff";
			}
			else
			{
				Flag.spriteName = "PKArrow";
			}
		}
		
		Flag.MakePixelPerfect();
		
		UISlicedSprite giftingBtn = this.selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>();
		// A player who refuses passes gets PassOff on their own row and PassBan on others, and
		// enableGift is cleared.
		if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1)
		{
			if (bIsMe)
			{
				giftingBtn.spriteName = "PassOff";
			}
			else
			{
				giftingBtn.spriteName = "PassBan";
			}	
			
			enableGift = false;
		}
		else
		{
			enableGift = true;
			if (bIsMe)
			{
				giftingBtn.spriteName = "PassOn";
			}
			else
			{
				// Changes the countdown text only if it is already showing. PassOK is shown while
				// Time.realtimeSinceStartup is below the stored next-gift value for this UID,
				// otherwise Pass.
				if (ssFriendData.m_TimeToNextGift.ContainsKey(item.dwUID))
				{
					int time = (int)ssFriendData.m_TimeToNextGift[item.dwUID];
                    UpdateNextSendTime(time);
                }
				
				if (ssFriendData.m_TimeToNextGift.ContainsKey(item.dwUID) && Time.realtimeSinceStartup < ssFriendData.m_TimeToNextGift[item.dwUID])
				{
					giftingBtn.spriteName = "PassOK";	
				}
				else
				{
					giftingBtn.spriteName = "Pass";
				}				
			}
		}
	}

    public bool enablePVP = true;
    public bool enableGift = true;
}
