/// <summary>
/// Runs the in-race purchase of emergency gas paid with gold or trophies. RequestBuyEmergentGas
/// flags the purchase, pauses the game, shows a loading menu and sends mileage, score, pay type and
/// sequence. GameResponseBuyEmergentGas then takes one of three paths: it applies the new balance
/// and gas and resumes, offers a token refresh through RefreshToken, or shows an error popup. On a
/// network failure, OK on that popup retries with the remembered pay type. Both status flags live
/// in BoolCrypto wrappers, and every write to them is logged.
/// </summary>
public class ssEmergentGasData
{
    /// <summary>
    /// Pay type of the outstanding request. The network-failure branch reads it to choose the retry
    /// action; EPT_PAY_MIN means no purchase is pending.
    /// </summary>
    static Protocol.ENMPAYTYPE RequestBuyType = Protocol.ENMPAYTYPE.EPT_PAY_MIN;
    //防止反编译BoolCrypto	
	private static BoolCrypto _inBuyEmergentGasStatus = new BoolCrypto(false);
	private static BoolCrypto _inEmergentGasProgress = new BoolCrypto(false);
	
	//表示正在买气	
	public static bool InBuyEmergentGasStatus
	{
    	get 
		{ 
        	return _inBuyEmergentGasStatus.Value; 
    	}
	    
		set 
		{ 
        	_inBuyEmergentGasStatus.Value = value;
			ssLogger.Log("Set BuyGasStatus = " + value);
	    }
	}

	public static bool InEmergentGasProgress
	{
    	get 
		{ 
        	return _inEmergentGasProgress.Value;
    	}
	    
		set 
		{ 
        	_inEmergentGasProgress.Value = value;
			ssLogger.Log("Set InEmergentGasProgress = " + value);
	    }
	}
	
    public static void RefreshToken()
    {
        ssGame.Instance.RefreshToken();
        // After the refresh, the retry option always goes through the trophy purchase handler,
        // whatever the earlier pay type was.
        MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
            new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.OnBuyEmergentGasByTrophy),
            new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.CancelEmergentGas),
            Localization.instance.Get("ClickRebuyEmergentGas"));
    }

    //预请求紧急加气的支付凭证
    public static void RequestBuyEmergentGas(byte buyType)
    {
        InBuyEmergentGasStatus = true; 
        Protocol.CSMsg stCSMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS);
        Protocol.CSReqBuyEmergencyGasPara stBuyGasPara = stCSMsg.stMsgPara.stReqBuyEmergencyGasPara;
        // Mileage is sent in thousandths and truncated, so 12.3456 becomes 12345.
        stBuyGasPara.dwCurMilage = (uint)(ssPlayerVehicle.Instance.GetRunMileage() * 1000.0f);
        stBuyGasPara.dwCurScore = (uint)ssScoreMgr.Instance.Score;

        RequestBuyType = (Protocol.ENMPAYTYPE)buyType;
        stBuyGasPara.bPayType = buyType;
        // The cast to ushort keeps only the low 16 bits of the seed.
        stBuyGasPara.wSequence = (ushort)ssPlayerInfo.GameBuyGasRandSeed;

        Network.Instance.SendCSMsg(ref stCSMsg, new CSMsgDelegate(GameResponseBuyEmergentGas));
        // The game stays paused until one of the response branches unpauses it.
        ssGame.Instance.SetPause(true);
        
       
        MenuLoading.Create(
            Localization.instance.Get("Buying"));
    }

    //购买紧急加气响应
    public static void GameResponseBuyEmergentGas(CSMsgResult result, Protocol.CSMsg msg)
    {      
        // Both menus are released before any branch runs, whatever the result.
        MenuLoading.ReleaseObject();
        MenuBuyTrophyInGame.ReleaseObject(0f);
                
        if (CSMsgResult.MsgResultSuccess == result)
        {
            Protocol.CSResBuyEmergencyGasPara stResBuyPara = msg.stMsgPara.stResBuyEmergencyGasPara;
            if (ssUtil.IsSuccessfulResponse(stResBuyPara.stResultInfo))
            {
                // The seed is reset only on success; failed attempts keep it for the next request.
                ssPlayerInfo.GameBuyGasRandSeed = 0;
             
                ssGame.Instance.SetPause(false);

                InBuyEmergentGasStatus = false;
                MenuInGame.Instance.buyInGameTrophyPrice = stResBuyPara.dwNextBuyTrophyPrice;
                // bPayType 1 carries the new trophy count and 2 the new gold count; any other
                // value updates neither.
                if(1 == stResBuyPara.bPayType)
                {
                    //更新奖杯数量
                    ssPlayerInfo.Trophy = (int)(stResBuyPara.dwCurMoney);                    
                }
                else if(2 == stResBuyPara.bPayType)
                {
                    //更新金币数量
                    ssPlayerInfo.Gold = (int)(stResBuyPara.dwCurMoney);
                }

                ssMailData.AddItem(14u, 1);
                
                // Gas arrives in thousandths, so 2500 becomes 2.5.
                float leastGas = stResBuyPara.dwCurGas / 1000.0f;
                
                MenuInGame.Instance.RealUseEmergentGas(leastGas);
                ssPlayerVehicle.Instance.Gas = leastGas;
                RequestBuyType = Protocol.ENMPAYTYPE.EPT_PAY_MIN;
            }
            else 
			if(stResBuyPara.stResultInfo.wID == 5030) //刷新Token失败
            {			
                // In this branch the game stays paused and InBuyEmergentGasStatus stays true while
                // the popup waits.
                ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.GAME_REFRESHTOKEN;

                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                    new MenuPopUp.DelegateOKCancelCallBack(RefreshToken),
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.CancelEmergentGas),
                    Localization.instance.Get("WGPayLoginExpiry"));
			}
			else
            {
                ssGame.Instance.SetPause(false);
                
                MenuPopUp.Create(MenuPopUp.eStyle.Done, 
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.CancelEmergentGas),
                    null,
                    ssUtil.GetTipsString(stResBuyPara.stResultInfo));
            }
        }
        else  
        {
            // Results other than the three listed leave the text empty, so the popup shows only
            // the confirm prompt.
            string strResult = string.Empty;
            switch (result)
            {
                case CSMsgResult.MsgTimeOut:
                    strResult = Localization.instance.Get("MsgTimeOut");
                    break;
                case CSMsgResult.NetworkError:
                    strResult = Localization.instance.Get("NetworkError");
                    break;
                case CSMsgResult.InternalError:
                    strResult = Localization.instance.Get("InternalError");
                    break;
                default: break;
            }
            // The game stays paused while a retry popup is shown; only an unrecognised pay type
            // resumes it here.
            if (RequestBuyType == Protocol.ENMPAYTYPE.EPT_PAY_GOLD)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.OnBuyEmergentGasbyGold),
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.CancelEmergentGas),
                    strResult + Localization.instance.Get("SureOrNot"));
            }
            else if (RequestBuyType == Protocol.ENMPAYTYPE.EPT_PAY_TROPHY)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.OnBuyEmergentGasByTrophy),
                    new MenuPopUp.DelegateOKCancelCallBack(MenuInGame.Instance.CancelEmergentGas),
                    strResult + Localization.instance.Get("SureOrNot"));
            }
            else 
            {   
                ssGame.Instance.SetPause(false);
            }
        }
    }
}
