/*
 * Drives a race's server round trip. RequestStartGame sends the start request; ResponseStartGame
 * applies tires, items and start data and, after 1.3 s, WaitSubTireAnim loads the game scene.
 * RequestEndGame packs the run's statistics into an end-game request, and ResponseEndGame stores
 * the reply in m_SingleEndGameResult and opens the end menu. m_IsStartGame blocks repeated starts
 * and is cleared by the scene-load callback, by any start failure, or by a timer 20 s after
 * sending. RequestQuitGame sends an end request without data and returns to the garage without
 * waiting; guest games skip the server and build a local result.
 */
using System;
using Protocol;
using UnityEngine;

public class ssGameData
{
		/// <summary>
		/// Set when a start request goes out; while true, RequestStartGame returns at once.
		/// </summary>
		public static bool m_IsStartGame = false;
		public static int AutoTestCount = 0;
		
        /// <summary>
        /// End result for the end menu: the server reply in ResponseEndGame, or a locally built one
        /// in GuestEndGame; cleared on a successful start.
        /// </summary>
        public static CSResEndGamePara m_SingleEndGameResult = null;

        // 针对无盾无HS时设置下限为0
        private static int GameDataStaticMgrGetRealMinValue(int value)
        {
            // Maps exactly 10000000 to 0 and returns any other value unchanged, e.g. 523 stays
            // 523; RequestEndGame applies it only to the min-type statistics.
            if (value == 10000000)
            {
                return 0;
            }
            else
            {
                return value;
            }
        }

		public static void ResetStartGameFlag()
		{
			m_IsStartGame = false;
		}

		/// <summary>
		/// Loads the game scene directly with no start request; the start data is nulled so that no
		/// server start data is kept.
		/// </summary>
		public static void StartGuestGame()
		{
			ssGame.bGuest=true;
	        ssGame.bGuestEnd = false;
				
			ssPlayerInfo.Instance.StartGameDataParam = null;
	        
			WaitSubTireAnim();
		}
		
		public static void RequestStartGame()
		{
			// Also returns before the perf timer starts, so a second tap records nothing.
			if(m_IsStartGame)return;
			SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_START_GAME);
			if( ssPlayerInfo.Tire > 0 ) {
				m_IsStartGame = true;
				// Invoked by method name, so renaming ResetStartGameFlag breaks this fallback
				// reset silently.
				CoroutineManager.Invoke(typeof(ssGameData),"ResetStartGameFlag",20.0f);
				// Zeroes per-run consumption so RequestEndGame and RequestQuitGame count only what
				// this run uses.
				foreach( ssItemInfo item in ssItemData.m_ItemList.Values ) {
					item.ConsumeCount = 0;
				}
				ssPvpData.m_PvpInfo.m_SelfID = ssPlayerInfo.ID;
				ssPvpData.m_PvpInfo.m_SelfName = ssPlayerInfo.NickName;
				ssPvpData.m_PvpInfo.m_SelfURL = StringUtility.UTF8BytesToString(ref ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPlayerPotraitURL);
				ssPvpData.m_PvpInfo.m_SelfCarID = ssPlayerInfo.CurVehicleID;
				ssPvpData.m_PvpInfo.m_SelfRacerID = ssPlayerInfo.CurRacerID;
				
				CSMsg msg = ssProtocolUtility.BuildCSMsg( CSMSGIDS.CS_MSG_GAME_REQ_START_GAME );
        
                var para = msg.stMsgPara.stReqStartGamePara;
				para.bGameMode = (byte)ssPlayerInfo.m_RaceMode;
				para.dwClientTime = (uint)ssUtil.GetNowSecondsSinc1970();
				para.bVipLevel = ( byte )ssVipData.m_VipLevel;
				para.dwVehicleID = ssVehicleData.m_VehicleList[ssPlayerInfo.CurVehicleID].NativeID;
				para.dwRacerID = ssPlayerInfo.CurRacerID;
				para.wSequence =(ushort)ssPlayerInfo.StartGameRandSeed;
				if(ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE
					||ssPlayerInfo.m_RaceMode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
				{
					// The opponent UID is sent only in the two friend-challenge modes.
					para.dwChallengeFriendUID = ssPvpData.m_PvpInfo.m_OthorID;
				}
				
				Network.Instance.SendCSMsg( ref msg, ResponseStartGame );
				MenuLoading.Create();
			}else{
				 MenuPopUp.Create(
                    MenuPopUp.eStyle.OkCancel,
					ssPlayerInfo.ChargeHeart,
                    null,
                    Localization.instance.Get("NotEnoughTire"));
			}
		}
		
		private static void ResponseStartGame( CSMsgResult result, CSMsg msg )
		{
			if( result == CSMsgResult.Succeed ) {

				var para = msg.stMsgPara.stResStartGamePara;
				// A drop in tires stamps the real-time clock that ssHeartData.UpdateHeartCount
				// measures its refill countdown from.
				if( para.dwCurTireNum < ssPlayerInfo.Tire ) {
					ssHeartData.lastRealTireTime = Time.realtimeSinceStartup;
				}
				ssPlayerInfo.Tire = ( int )para.dwCurTireNum;
				ssPlayerInfo.m_SelfPlayerBaseInfo.dwTire = para.dwCurTireNum;

				// Tire and item counts are applied before the result check, so they update even
				// when the start is refused. Each item's count is current plus used, e.g. 2 left
				// and 1 used gives 3.
				for( int i = 0; i < para.bChangedGameItemNum; i++ ) {
					var gameItemChange = para.astGameItemChangeInfo[i];
					if( ssItemData.m_ItemList.ContainsKey( gameItemChange.dwItemID ) ) {
						ssItemData.m_ItemList[gameItemChange.dwItemID].Count = ( int )( gameItemChange.dwCurNum + gameItemChange.dwUsedNum );
					}
				}
				
				if( ssUtil.IsSuccessfulResponse( para.stResultInfo ) ) {
					SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_START_GAME,0);
					// Tires do not refill during a run; RequestEndGame and RequestQuitGame start
					// the timer again.
					ssHeartData.StopRefillTireTiming();
					ssPlayerInfo.Instance.m_LastPassPlayerID=0;
					ssPlayerInfo.StartGameRandSeed=0;
					ssPlayerInfo.CurRacerID = para.stStartGameData.stRacerInfo.dwID;
					ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = para.stStartGameData.stRacerInfo.dwID;
					ssPlayerInfo.Instance.RemoteVehiclePhyParam = para.stStartGameData.stVehicleParam;
					ssPlayerInfo.Instance.StartGameDataParam = para.stStartGameData;

                    // start game message back, sync the vehicle id from server
                    ssPlayerInfo.CurVehicleID = ssPlayerInfo.Instance.RemoteVehiclePhyParam.dwVehicleID;
                    ssPlayerInfo.m_SelfPlayerBaseInfo.stCurCar.dwVehicleID = ssPlayerInfo.Instance.RemoteVehiclePhyParam.dwVehicleID;
                    
					// The ratio is sent in thousandths: 1500 becomes 1.5.
					ssPlayerInfo.Instance.BuyInGameRatio = (float)para.stStartGameData.wBuyInGameRatio * 0.001f;
					ssPlayerInfo.Instance.FirstBuyGasTrophyPrice = para.stStartGameData.dwEmergencyGasTrophyPrice;
					ssPlayerInfo.Instance.FirstBuyGasGoldPrice = para.stStartGameData.dwEmergencyGasGoldPrice;
					ssNetTextureMgr.Instance.ReleaseAllTextures();
					MenuTopNav.Refresh();
					MenuQuickStart.Refresh();
					MenuQuickStart.Instance.FlyHeartToStartButton();
					// The game scene loads 1.3 s later, by method name, and its completion
					// callback clears m_IsStartGame.
					CoroutineManager.Invoke(typeof(ssGameData),"WaitSubTireAnim",
						1.3f);
					m_SingleEndGameResult = null;
					ssPlayerInfo.Instance.m_bRandItemActed = false;
				} else {
					SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_START_GAME,-1);
					if( para.stResultInfo.wID == ( ushort )ENMCLIENTERRORCODE.ERR_CLIENT_FRIEND_REFUSE_CHALLENGE ) {
						// A refusal marks that friend as not challengeable and re-sorts the list,
						// so the same challenge is not offered again.
						ssPlayerInfo.SetPrivacyFlag( ref ssFriendData.m_FriendList[ssPvpData.m_PvpInfo.m_OthorID].szPrivacyFlag,
							PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED,
							true );
						ssFriendData.RebuildSortedFriendList();
						MenuFriend.Refresh();
					}else if(para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_VIP_OUT_TIME)
					{
						ssVipData.m_VipLevel = 0;
						ssVipData.m_VipEndTime = 0;
					}
					MenuPopUp.Create(
						MenuPopUp.eStyle.Done,
						null,
						String.Empty,
						String.Empty,
						ssUtil.GetTipsString( para.stResultInfo ) );
					// Every failure clears the flag right away instead of waiting for the 20 s
					// timer.
					ResetStartGameFlag();
					MenuLoading.ReleaseObject();
				}
			} else {
				SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_START_GAME,-1);
				MenuLoading.ReleaseObject();
				Network.Instance.DefaultErrorHandler();
				ResetStartGameFlag();
			}
		}
		
		/// <summary>
		/// Runs when the game scene has loaded; this is the normal place where m_IsStartGame is
		/// cleared.
		/// </summary>
		private static void OnGameSceneLoadingComplete()
		{	
			if (ssGameWorld.Instance != null )
			{			
				ssGameWorld.Instance.TimelineCountDown();
			}
			
			m_IsStartGame = false;
		}
		
		private static System.Collections.IEnumerator OnGameSceneCustomLoading()
		{			
			return ssGameWorld.PreLoading();
		}
		
		public static void WaitSubTireAnim()
		{
			ssSceneLoader.LoadGameScene(OnGameSceneLoadingComplete,OnGameSceneCustomLoading);
		}
		
	   
		
	    public static void GuestEndGame()
	    {
	        // Replaces the self player info with a fresh object and sets the racer ID the end menu
	        // reads.
	        ssPlayerInfo.m_SelfPlayerBaseInfo = new PlayerBaseInfo();
	        ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = 20001;
	        
	        m_SingleEndGameResult = new CSResEndGamePara();
	        m_SingleEndGameResult.dwFinalGold = (uint)ssScoreMgr.Instance.ReportParam.TotalCoinCount;
	        m_SingleEndGameResult.dwFinalScore = (uint)ssScoreMgr.Instance.ReportParam.Score;

	        ssGameWorld.Instance.LoadEndMenu( ssPlayerInfo.m_RaceMode );
	    }
		
		/// <summary>
		/// Precondition: ssPlayerInfo.Instance.StartGameDataParam must be set by a successful
		/// start, since it is copied and dereferenced below.
		/// </summary>
		public static void RequestEndGame(CLIENTENDGAMEREASON reason = CLIENTENDGAMEREASON.ECEGR_ARRIVE_AT_EMPTY_OIL_STATION)
		{
			SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_COMMIT_SCORE);

            ssGame.bTutorial = false;
            ssGame.bTutorialShowTip = false;

			CSMsg msg = null;
			// When NoCrack is false, nothing is sent and no loading menu appears; only the
			// tutorial flags and perf timer above have taken effect.
			if (!ssPlayerInfo.Instance.NoCrack)
			{
				return;
			}
			msg = ssProtocolUtility.BuildCSMsg( CSMSGIDS.CS_MSG_GAME_REQ_END_GAME );
        
	        var para = msg.stMsgPara.stReqEndGamePara;
			ssBufferMgr.Instance.StopAll();
            para.bEndGameReason = (byte)reason;
            para.bHasEndGameData = 1;

			VehicleReportParam scoreMgr = ssScoreMgr.Instance.ReportParam;
			para.bEndGameReason = (byte)reason;
            var stGameData = para.stEndGameData;

            var singleton = GameDataStaticMgr.Instance;

            //道具额外效果统计
            int itemEffectInfoNum = 0;
            // The count is cast to byte, so more than 255 entries would wrap.
            stGameData.bItemEffectInfoNum = ( byte )( singleton.astItemEffectInfo.Count );
            foreach( var info in singleton.astItemEffectInfo ) {
            	stGameData.astItemEffectInfo[itemEffectInfoNum++] = info.Value;
            }

            stGameData.wAccHijackTruckTime = ( ushort )( singleton.wAccHijackTruckTime );
            stGameData.wMaxHijackTruckTime = ( ushort )( singleton.wMaxHijackTruckTime );

            stGameData.wDefeatFriendNum = ( ushort )( singleton.wDefeatFriendNum );


            stGameData.dwScore = ( uint )scoreMgr.Score;
            stGameData.dwTotalCoinCount = ( uint )scoreMgr.TotalCoinCount;

            stGameData.bPassedCheckPointNum = ( byte )singleton.m_CheckPointStatData.Count;
            for( int i = 0; i < stGameData.bPassedCheckPointNum; ++i ) {
                stGameData.astCheckPointStatData[i] = singleton.m_CheckPointStatData[i];
                // Each checkpoint entry is sent with these fixed array lengths.
                stGameData.astCheckPointStatData[i].bChaCountsLen = 15;
                stGameData.astCheckPointStatData[i].bScoreTypeLen = 21;
                stGameData.astCheckPointStatData[i].bPickGoldNumLen = 4;
            }

            PlayerVisibleBaseInfoForFriendList owner = null;
            // A null owner is sent as UID 0.
            ssFriendData.GetScoreRank( ( uint )scoreMgr.Score, out owner );
            if( owner == null ) {
                stGameData.dwLastPassedFriendUID = ( uint )0;
            } else {
                stGameData.dwLastPassedFriendUID = owner.dwUID;
            }

            stGameData.bAddGasEventNum = ( byte )singleton.astGameAddGasEvent.Count;
            for( int index = 0; index < stGameData.bAddGasEventNum; ++index ) {
                stGameData.astGameAddGasEvent[index] = singleton.astGameAddGasEvent[index];
            }
			// Writes the vehicle's current parameters into the start data before that data is
			// copied into the request on the next line.
			ssPlayerVehicle.Instance.SaveVehicleParam( ref
				ssPlayerInfo.Instance.StartGameDataParam.stVehicleParam );
            stGameData.stStartGameData = ssPlayerInfo.Instance.StartGameDataParam;
            
			stGameData.wMaxComboChaCount = (ushort)scoreMgr.MaxComboChaCount;
			stGameData.wCollisionCount = (ushort)scoreMgr.CollisionCount;
			stGameData.wJumpCarCount = (ushort)scoreMgr.JumpCount;
            stGameData.bDriftCount = singleton.bDriftCount;
			stGameData.wDriftMilage = (ushort)scoreMgr.TotalDriftLength;
			stGameData.dwDestroyedCarNum = (uint)scoreMgr.DestroyedCarNum;

            //增加倒记时距离和时间
            stGameData.dwEndCountDownRealTime = GameDataStaticMgr.RealCountDownEndTime;
            stGameData.dwEndCountDownTime = GameDataStaticMgr.CountDownEndTime;

            stGameData.iSecSR_MaxRange = GameDataStaticMgr.iSecSR_MaxRange;

            //Rock模式
            stGameData.dwRockModeMaxTimeOnce = ( uint )( GameDataStaticMgr.MaxSingleRockTime * 1000 );
            stGameData.dwRockModeMinDistance = ( uint )GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.RockModeMinDistance );
            stGameData.wRockModeMaxDodgeCountOnce =
                ( ushort )GameDataStaticMgr.RockModeMaxDodgeCountOnce;
            stGameData.wRockModeMaxHitCountOnce = ( ushort )GameDataStaticMgr.RockModeMaxHitCountOnce;
			
            //飞机模式
            stGameData.dwFlyModeMaxTimeOnce = ( uint )GameDataStaticMgr.Instance.m_FlyModeMaxTimeOnce.Value;
            stGameData.dwFlyModeMaxMilageOnce = ( uint )GameDataStaticMgr.Instance.m_FlyModeMaxMilageOnce.Value;
            stGameData.dwFlyModeMinMilageOnce = ( uint )GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.Instance.m_FlyModeMinMilageOnce.Value );
            stGameData.dwFlyModeMaxGoldOnce = ( uint )GameDataStaticMgr.Instance.m_FlyModeMaxGoldOnce.Value;
            stGameData.dwFlyModeMaxScoreOnce = ( uint )GameDataStaticMgr.Instance.m_FlyModeMaxScoreOnce.Value;
			
			para.dwClientTime=(uint)ssUtil.GetNowSecondsSinc1970();
            int itemIndex = 0;
			// Pickups fill astGameItemUseInfo from index 0 in table order.
			foreach(var itemID in scoreMgr.ItemPickUpInfoTable.Keys) {
				para.astGameItemUseInfo[itemIndex].dwItemID=(uint)itemID;
				para.astGameItemUseInfo[itemIndex++].wUsedNum = 
					(ushort)scoreMgr.ItemPickUpInfoTable[itemID].Num;
			}
			// Consumed inventory items are stored at bUsedGameItemNum, which is raised once per
			// stored item.
			foreach( ssItemInfo item in ssItemData.m_ItemList.Values ) {
				if( item.ConsumeCount > 0 )
				{
					GameItemUseInfo itemInfo = para.astGameItemUseInfo[para.bUsedGameItemNum++];
					itemInfo.dwItemID = item.ID;
					itemInfo.wUsedNum = (ushort)item.ConsumeCount;
				}
			}

			stGameData.iRaceLeftCount = GameDataStaticMgr.iRaceLeftCount;
			stGameData.iRaceRightCount = GameDataStaticMgr.iRaceRightCount;
			stGameData.iRaceJumpCount = GameDataStaticMgr.totalJumpCount;
			stGameData.iJumpUpTotalTime = (int)GameDataStaticMgr.fJumpUpTotalTime;
            stGameData.iSpeedDebuffMax = GameDataStaticMgr.iSpeedDebuffMax;
			stGameData.iSpeedDebuffMin = GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.iSpeedDebuffMin );
			stGameData.iRaceSpeedUpMax = GameDataStaticMgr.iRaceSpeedUpMax;
			stGameData.iRaceFCMin = GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.iRaceFCMin );
			stGameData.iSecSR_MinRange = GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.iSecSR_MinRange );
			stGameData.dwMinAwardStageInterval = 
				(uint) GameDataStaticMgrGetRealMinValue( GameDataStaticMgr.iSecSR_MinTime );
			stGameData.iSecSR_Score = GameDataStaticMgr.iSecSR_Score;
			stGameData.iSecSR_Count1 = GameDataStaticMgr.iSecSR_Count1;
			stGameData.iSecSR_Count2 = GameDataStaticMgr.iSecSR_Count2;
			stGameData.iSecBOSS_MinRange = GameDataStaticMgrGetRealMinValue( 
				GameDataStaticMgr.iSecBOSS_MinRange );
			stGameData.iSecBOSS_MaxRange = GameDataStaticMgr.iSecBOSS_MaxRange;
			stGameData.iSecBOSS_Count1 = GameDataStaticMgr.iSecBOSS_Count1;
			stGameData.iSecBOSS_Count2 = GameDataStaticMgr.iSecBOSS_Count2;
			stGameData.dwTotalHelicopterTime = (uint)GameDataStaticMgr.fTotalHelicopterTime;
			stGameData.dwTotalAwardStageTime = (uint)GameDataStaticMgr.fTotalAwardStageTime;
			stGameData.dwTotalNoConsumeTime = (uint)GameDataStaticMgr.fTotalNormalZeroGasConsumeTime;
			stGameData.dwTotalNoConsumeTimeEx = (uint)GameDataStaticMgr.fTotalSpecialZeroGasConsumeTime;
			para.bSceneID = GameDataStaticMgr.bSceneID;
            Network.Instance.SendCSMsg( ref msg, ResponseEndGame );
            // The refill timer restarts as soon as the request is sent, not when the reply
            // arrives.
            ssHeartData.StartRefillTireTiming();
			ssPlayerInfo s=ssPlayerInfo.Instance;
			if(s.StartGameDataParam.dwRandItemID>0)
			{
				s.ClearPlayerRandItem();
			}
			MenuLoading.Create();
		}
		
		private static void ResponseEndGame( CSMsgResult result, CSMsg msg )
		{
			MenuLoading.ReleaseObject();
			
			if( result == CSMsgResult.Succeed ) {
			
				var para = msg.stMsgPara.stResEndGamePara;
				// Stored before the result check, so a refused reply is also kept here.
				m_SingleEndGameResult = para;
				if( ssUtil.IsSuccessfulResponse( para.stResultInfo ) ) {
					SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_COMMIT_SCORE,0);
					ssAudioManager.Instance.UnLoadVoicesAndEffects();
					if(ssPlayerInfo.m_RaceMode==GameMode.GM_FRIEND_CHALLENGE)
					{
						// In challenge modes the win flag is 1 for a win; any other byte counts as
						// a loss.
						ssPvpData.m_PvpInfo.m_Win = para.stFriendChallengeResult.bWin==1?true:false;
						ssPvpData.m_PvpInfo.m_SelfScore = para.dwFinalScore;
						ssPvpData.m_PvpInfo.m_SelfAwardGold = para.stFriendChallengeResult.dwMyAwardGold;
					}else if(ssPlayerInfo.m_RaceMode==GameMode.GM_TAKEN_FRIEND_CHALLENGE)
					{
						ssLogger.Log(ssScoreMgr.Instance.ReportParam.Score);
						ssPvpData.m_PvpInfo.m_Win = para.stFriendChallengeResult.bWin==1?true:false;
						ssPvpData.m_PvpInfo.m_SelfScore = para.dwFinalScore;
						ssPvpData.m_PvpInfo.m_SelfAwardGold = para.stFriendChallengeResult.dwMyAwardGold;
						// The opponent's score comes from the locally held challenge record, not
						// from this reply.
						var challengeInfo = ssPvpData.GetChallengeInfo(
							ssPvpData.m_PvpInfo.m_OthorID,FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED);
						ssPvpData.m_PvpInfo.m_OthorScore = challengeInfo.stData.stFriendData.dwScore;
						ssPvpData.m_PvpInfo.m_OthorAwardGold = para.stFriendChallengeResult.dwFriendAwardGold;
					}
						ssPlayerInfo.Gold = ( int )para.dwCurGold;
						ssPlayerInfo.Exp = ( long )para.ullCurExp;
						
			        //Task数据结果
			        ssTaskData.m_EndGameTaskList.Clear();
			        // The list is cleared every time but filled only when the task-updated flag is
			        // set.
			        if( ssUtil.HasCertainInfo( para.dwFlag, ENMENDGAMEFLAG.EEGF_TASK_UPDATED ) ) {
				        for( int i = 0; i < para.bUpdatedTaskNum; i++ ) {
					        var taskInfo = para.astUpdatedTaskInfo[i];
					        ssTaskData.m_EndGameTaskList.Add( taskInfo );
				        }
			        }
					
					ssGameWorld.Instance.LoadEndMenu( ssPlayerInfo.m_RaceMode );
				} else {
					SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_COMMIT_SCORE,-1);
					// Closing the popup calls RequestQuitGame, which sends a data-less end request
					// and returns to the garage.
					MenuPopUp.Create(
						MenuPopUp.eStyle.Done,
						RequestQuitGame,
						null,
						ssUtil.GetTipsString( para.stResultInfo ) );
				}
			} else {
				SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_COMMIT_SCORE,-1);
				if( ViewInGame.Instance != null ) {
					// On a transport failure the in-game view offers a retry; the false argument
					// is passed to the default error handler.
					ViewInGame.Instance.EventRetryEndGame();
				}
				Network.Instance.DefaultErrorHandler(false);
			}
		}
		
		 /// <summary>
		 /// Quits without waiting for the server: the garage loads and items are restored right
		 /// after the send.
		 /// </summary>
		 public static void RequestQuitGame()
		{
            ssGame.bTutorial = false;
            ssGame.bTutorialShowTip = false;

			CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);

            var para = msg.stMsgPara.stReqEndGamePara;
            para.bEndGameReason = (byte)CLIENTENDGAMEREASON.ECEGR_QUIT_GAME_ACTIVE;
            para.bHasEndGameData = 0;

            Network.Instance.SendCSMsg(ref msg, ResponseQuitGame);

            ssAudioManager.Instance.UnLoadVoicesAndEffects();
			ssGame.Instance.PauseImmediatelly(false);
            ssSceneLoader.LoadGarageScene();

            ssHeartData.StartRefillTireTiming();
            
            //--Quit的时候，服务器会返回道具数量
            foreach( ssItemInfo item in ssItemData.m_ItemList.Values ) {
                if( item.ConsumeCount > 0 ) {
                    // Consumed items go back to the local count, e.g. Count 2 with ConsumeCount 1
                    // becomes 3.
                    item.Count += item.ConsumeCount;
                    item.ConsumeCount = 0;
                }
            }
            ssPlayerInfo si=ssPlayerInfo.Instance;
            if(si.StartGameDataParam.dwRandItemID>0)
            {
            	si.ClearPlayerRandItem();
            }
		}

		private static void ResponseQuitGame( CSMsgResult result, CSMsg msg )
		{
			if( result == CSMsgResult.Succeed ) {
				// Only a refused reply shows a popup, which then resets to the main menu.
				if( !ssUtil.IsSuccessfulResponse( msg.stMsgPara.stResEndGamePara.stResultInfo ) ) {
					 MenuPopUp.Create(
                    	MenuPopUp.eStyle.Done,
                    	ssGame.Instance.ResetToMainMenu,
                    	null,
                    	ssUtil.GetTipsString( msg.stMsgPara.stResEndGamePara.stResultInfo ) );
				}
			} else {
				// Client should not act anything as soon as the server doesn't respond to EndGame request,
				// So does the QuitGame request.
			}
		}
}
