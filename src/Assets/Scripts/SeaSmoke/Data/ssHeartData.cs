/*
 * Counts down a refill timer while the player has fewer than MaxHeartCount tires, and asks the
 * server for one more tire when it runs out. The server's reply sets the new tire count and the
 * next countdown. A failed reply retries after 10 s. Start and end game pause and resume the timer
 * through EnableRefillTireTiming.
 */
using Protocol;
using UnityEngine;

public class ssHeartData
{
	public const int MaxHeartCount = 5;
	public static float RefillTime = 600;
	/// <summary>
	/// Seconds until the next refill request; set from the server in ResponseRefillTire.
	/// </summary>
	public static float NextRefillTireTime = 600;
	/// <summary>
	/// Real-time stamp of the last countdown step; at 0 or below, one frame's deltaTime is used
	/// instead.
	/// </summary>
	public static float lastRealTireTime;

	public static bool EnableRefillTireTiming = true;
			
	public static void StartRefillTireTiming()
	{
		EnableRefillTireTiming = true;
	}
	
	public static void StopRefillTireTiming()
	{
		EnableRefillTireTiming = false;
	}

#region Refill
		private static void ResponseRefillTire( CSMsgResult result, CSMsg msg )
		{
			if( result == CSMsgResult.Succeed ) {
				var para = msg.stMsgPara.stResRefillTirePara;
				ssPlayerInfo.Tire = ( int )para.dwNewTireNum;
				NextRefillTireTime = ( float )para.dwRemainRefillTime;
				RefillTime = (float)para.dwRefillTime;
				MenuTopNav.Refresh();
				MenuQuickStart.Refresh();
			} else {
				// 10s之后尝试回先前的体力
				CoroutineManager.Invoke(typeof(ssHeartData),"RequestRefillTire",10.0f);
				
	            // Change it to false: when in QuickStart, check 
	            // update time: when Tire lest than 5, send Refill request
				Network.Instance.DefaultErrorHandler(false);
			}
		}

        public static void RequestRefillTire()
        {
            CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_REFILL_TIRE);

            var para = msg.stMsgPara.stReqRefillTirePara;
            // A player with 3 tires asks for 4.
            para.dwCurTireNum = (uint)ssPlayerInfo.Tire + 1; // Request 1 tire a time

            Network.Instance.SendCSMsg(ref msg, ResponseRefillTire);
        }

		public static void UpdateHeartCount()
		{
			if( ssPlayerInfo.m_SelfPlayerBaseInfo != null &&
				ssPlayerInfo.Tire < MaxHeartCount &&
				NextRefillTireTime > 0.0f &&
				EnableRefillTireTiming ) {
				float decreaseTime = 0;
				if( lastRealTireTime <= 0.0f ) {
					decreaseTime = Time.deltaTime;
				} else {
					// Measured in real time, e.g. a stamp of 100 and now 103.5 take 3.5 s off, so
					// 10 s left becomes 6.5.
					decreaseTime = Time.realtimeSinceStartup - lastRealTireTime;
				}

				lastRealTireTime = Time.realtimeSinceStartup;
				NextRefillTireTime -= decreaseTime;
				if( NextRefillTireTime <= 0.0f ) {
                    ssHeartData.RequestRefillTire();
				}
				
			}
		}
#endregion
}
