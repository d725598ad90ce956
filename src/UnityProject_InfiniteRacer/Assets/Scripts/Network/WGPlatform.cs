/*
 * Bridges the game to a native Android plugin for QQ, WX and FB login, sharing, feedback, payment
 * and location, using JNI static calls on Java classes. Requests such as AuthRequest store a
 * delegate and call the plugin. The replies come back as delimited strings to the *Response
 * methods, which parse them into AuthRet, ShareRet or WakeupRet and invoke the stored delegate.
 * Token data arrives separately through AuthTokenResponse into mTokens, which AuthResponse then
 * hands to AuthRet by reference, so tokens should arrive before the auth reply. The static
 * LastSelectedPlat, set by AuthRequest or restored in Awake, decides which token, app id and
 * session keys the AuthRet getters return.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class WGPlatform : MonoBehaviour
{
	/// <summary>
	/// Result codes carried in AuthRet.flag and ShareRet.flag; AuthResponse writes the QQ, WX and
	/// FB login-failure values and eFlag_NoLogin as raw integers, so those numbers must stay in
	/// step with this enum.
	/// </summary>
	public enum eFlag
	{
		
		eFlag_Succ = 0, // 成功
		//qq
		eFlag_QQ_NoAcessToken = 1000, //拉取不到QQ票据
		eFlag_QQ_UserCancel = 1001, // 用户取消
		eFlag_QQ_LoginFail = 1002, // 登录失败
		eFlag_QQ_NetworkErr = 1003, // 网络不进行
		eFlag_QQ_NotInstall = 1004, // 未安装手Q
		eFlag_QQ_NotSupportApi = 1005, // 手Q版本不支持
		eFlag_QQ_AccessTokenExpired = 1006,// qq access token过期
		eFlag_QQ_PayTokenExpired = 1007, // qq pay token 过期
		eFlag_NotInWhiteList = 1008, // qq openId Excute white list
		//wx
		eFlag_WX_NotInstall = 2000, // 未安装微信
		eFlag_WX_NotSupportApi = 2001, // 微信版本不支持
		eFlag_WX_UserCancel = 2002, // 用户取消
		eFlag_WX_UserDeny = 2003, // 用户拒绝
		eFlag_WX_LoginFail = 2004, // 登陆失败
		eFlag_WX_RefreshTokenSucc = 2005, // refreshToken成功
		eFlag_WX_RefreshTokenFail = 2006, // refreshToken失败
		eFlag_WX_AccessTokenExpired = 2007, // wx access token 过期
		eFlag_WX_RefreshTokenExpired = 2008, // wx refresh token过期
		// facebook
		eFlag_FB_UserCancelled = 8001, //用户取消授权
		eFlag_FB_LoginFailure = 8002, //登录失败		
		eFlag_FB_PermissionDeclined = 8003, //拒绝授权		
		eFlag_FB_AccessTokenExpired = 8004, //登陆过期
		eFlag_FB_ShareFailure = 8005, //分享失败
		eFlag_FB_NotInviteFriend = 8006, //邀请好友失败，没有找到好友信息
		
		//本地错误码
		eFlag_Error = -1, // 错误
		eFlag_NoLogin = 12345, //报错,没有登陆授权
	}
	
	/// <summary>
	/// Each value is also the index of its slot in the token array, so slot 0 stays unused and
	/// eToken_Count sizes the array to cover indices 1 to 7.
	/// </summary>
	public enum TokenType
	{
		eToken_QQ_Access = 1, // qq access token
		eToken_QQ_Pay  = 2, // qq pay token 
		eToken_WX_Access = 3, // 微信 access token
		eToken_WX_Code = 4, // 微信 code
		eToken_WX_Refresh = 5,  //微信 refresh token
		eToken_FB_Access = 6, // facebook
		eToken_FB_Pay = 7,	// facebook
		
		eToken_Count = 8, //用于数组
	}

	/// <summary>
	/// 鉴权回应结构
	/// </summary>
	public class AuthRet
	{
		public int flag; // 返回码，成功返回”0“，失败返回“-1”, 详细内容请参考WGPlatform.h中的枚举定义
		public string desc; // 返回描述
		public int platform; // 表示该账户来源自微信还是手Q
		public string open_id; // 用户open_id，在platform为1时存储的是wx_openid，为2时存储的手Q_openid
		public AuthToken[] tokens; // token类型及其内容
		public string user_id;
		public string pf; // 米大师平台
		public string pf_key;
		
		/// <summary>
		/// Builds a multi-line debug dump, printing each non-null token slot as its TokenType name
		/// and value; pf_key and user_id are not included.
		/// </summary>
		public override string ToString()
		{
			string a = "flag:" + flag + "\ndesc=" + desc + "\nplatform=" + platform + "\nopen_id=" + open_id ;
			if (tokens != null)
			{
				for (int i = 0; i < tokens.Length;i++)
				{
					if(tokens[i]!=null)
						a += "\n\t " + ((TokenType)(tokens[i].type)).ToString() + ":" + tokens[i].value;
				}
			}
			a += "\npf="+pf;
			return a;
		}
		
		/// <summary>
		/// Picks the access token slot from the static LastSelectedPlat rather than from this
		/// object's platform field; QK or unknown platforms fall through and yield an empty string.
		/// </summary>
		public string GetAccessToken()
		{
			string rtn = string.Empty;
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn = GetTokenSafely(TokenType.eToken_QQ_Access);
				break;
			case ePlat.WXPLATID:
				rtn = GetTokenSafely(TokenType.eToken_WX_Access);
				break;
			case ePlat.FBPLATID:
				rtn = GetTokenSafely(TokenType.eToken_FB_Access);
				break;
			}
			return rtn;
		}

		public string GetWXCode()
		{
			return GetTokenSafely(TokenType.eToken_WX_Code);
		}
		
		public string GetWXRefresh()
		{
			return GetTokenSafely(TokenType.eToken_WX_Refresh);
		}
		
		/// <summary>
		/// QQ uses its own pay token slot, WX and FB return their access token, and QK returns the
		/// fixed text "openKey"; any other platform gives an empty string.
		/// </summary>
		public string GetPayToken()
		{
			string rtn = string.Empty;
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn = GetTokenSafely(TokenType.eToken_QQ_Pay);
				break;
			case ePlat.WXPLATID:
				rtn = GetTokenSafely(TokenType.eToken_WX_Access);
				break;
			case ePlat.FBPLATID:
				rtn = GetTokenSafely(TokenType.eToken_FB_Access);
				break;
			case ePlat.QKPLATID:
				rtn = "openKey";
				break;
			}
			return rtn;
		}
		
		/// <summary>
		/// Returns empty rather than throwing when the array or the slot is null; the index is the
		/// enum value itself, so it relies on tokens having at least eToken_Count entries, as
		/// mTokens does.
		/// </summary>
		private string GetTokenSafely(TokenType type)
		{
			int n = (int)type;
			if (tokens != null && tokens[n]!=null)
			{
				return tokens[n].value;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the stored expiration in seconds since the Unix epoch, or 0 when no token of
		/// that type has been received.
		/// </summary>
		public ulong GetTokenTimeStamp(TokenType type)
		{
			int n = (int)type;
			if (tokens != null && tokens[n]!=null)
			{
				return tokens[n].expiration;
			}
			return 0;
		}

		/// <summary>
		/// Unlike the getters this does not check tokens for null, so it needs an array assigned
		/// first, as AuthResponse does on a well-formed reply. Because that array is shared with
		/// mTokens, the write is visible to every holder of it.
		/// </summary>
		public void SetToken(WGPlatform.TokenType type, byte[] token_value, ulong token_timestamp)
		{
			int n = (int)type;
			if (tokens[n] == null)
				tokens[n] = new AuthToken();
			
			
			AuthToken t = tokens[n];
			t.expiration = token_timestamp;
			t.value = StringUtility.UTF8BytesToString(ref token_value); 
			t.type = (int)type;
		}
		
		/// <summary>
		/// Returns the key name the session id is sent under for the current platform; FB and QK
		/// share "hy_gameid", and an unknown platform gives an empty string.
		/// </summary>
		public string GetSessionId()
		{
			string rtn = string.Empty;
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn = "openid";
				break;
			case ePlat.WXPLATID:
				rtn = "wechatid";
				break;
			case ePlat.FBPLATID:
				rtn = "hy_gameid";
				break;
			case ePlat.QKPLATID:
				rtn = "hy_gameid";
				break;
			}
			return rtn;
		}
		
		/// <summary>
		/// Same per-platform switch as GetSessionId, returning the session type label that goes
		/// with the session id.
		/// </summary>
		public string GetSessionType()
		{
			string rtn = string.Empty;
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn = "kp_actoken";
				break;
			case ePlat.WXPLATID:
				rtn = "wc_actoken";
				break;
			case ePlat.FBPLATID:
				rtn = "fb_actoken";
				break;
			case ePlat.QKPLATID:
				rtn = "st_dummy";
				break;
			}
			return rtn;
		}
		
		/// <summary>
		/// Maps LastSelectedPlat to one of the four app id constants; an unknown platform yields an
		/// empty string.
		/// </summary>
		public string GetAppId()
		{
			string rtn = string.Empty;
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn = kQQAppId;
				break;
			case ePlat.WXPLATID:
				rtn = kWXAppId;
				break;
			case ePlat.FBPLATID:
				rtn = kFBAppId;
				break;
			case ePlat.QKPLATID:
				rtn = kQKAppId;
				break;
			}
			return rtn;
		}
		
		/// <summary>
		/// Joins the payment pf string as pf-appid*1*openid*level*channel*0. For example, with pf
		/// "p", QK selected, open_id "o", level 5 and channel 7 the result is "p-guest*1*o*5*7*0".
		/// The channel comes from a JNI call through the static Instance, so the component must
		/// have woken.
		/// </summary>
		public string GetPayPf()
		{
			string appid = GetAppId();
			string offerid = "1";
			string level = ssPlayerInfo.Level.ToString();
			string channId = Instance.GetChannelID().ToString();
			StringBuilder sb = new StringBuilder(128);
			sb.Append(pf);
			sb.Append('-');
			sb.Append(appid);
			sb.Append('*');
			sb.Append(offerid);
			sb.Append('*');
			sb.Append(open_id);
			sb.Append('*');
			sb.Append(level);
			sb.Append('*');
			sb.Append(channId);
			sb.Append('*');
			sb.Append('0');
			return sb.ToString();
		}
	}

	/// <summary>
	/// 分享回应结构
	/// </summary>
	public class ShareRet
	{
		public int flag; // 返回码，成功返回”0“，失败返回“-1”, 详细内容请参考WGPlatform.h中的枚举定义
		public int platform; // 表示该账户来源自微信还是手Q
		public string desc; // 返回描述
		public int type; // 分享类型，见下面常量的定义
	}

	/// <summary>
	/// 微信唤醒回应结构
	/// </summary>
	public class WakeupRet
	{
		public int errCode; // 返回码，成功返回”0“，失败返回“-1”, 详细内容请参考WGPlatform.h中的枚举定义
		public int platform; // 表示该账户来源自微信还是手Q
		public string code; // 微信code
		public string media_tag_name; // 微信小游戏标签
		public string openId; // 微信openId
	}

	/// <summary>
	/// qq发送消息到哪里去
	/// </summary>
	public enum QQScene {
	    /** 聊天界面 */
	    QQSceneSession = 2,
	    /** 朋友圈 */
	    QQSceneTimeline = 1
	};
	
	/// <summary>
	/// 微信发送消息到哪里去
	/// </summary>
	public enum WXScene {
	    /** 聊天界面 */
	    WXSceneSession = 0,
	    /** 朋友圈 */
	    WXSceneTimeline = 1
	};
	
	/// <summary>
	/// Values are passed as integers to the plugin and compared with AuthRet.platform; they are not
	/// contiguous, so FB is 8 while QK is 3.
	/// </summary>
	public enum ePlat
	{
		UNKNOWNPLATID = 0, 		/** 未知平台 */
	    WXPLATID = 1,			/** 微信平台 */	
	    QQPLATID = 2, 			/** 手机QQ平台 */	
	    FBPLATID = 8,           /** FACEBOOK平台 */
	    QKPLATID = 3,			/** 快爆平台 */
	}
	
	public enum eShareType
	{
		eShareType_None = 0, //无
		eShareType_FB_InviteFriend = 801,	//邀请好友
		eShareType_FB_SendItemToFriend = 802, //直接发送物品
		eShareType_FB_SharePhoto = 803,		  //分享照片
	}
	
	public const int RET_CODE_NO_GPS_DATA = 0; 			/** 未获取到GPS地理位置信息相关数据 */
	public const int RET_CODE_HAS_GPS_DATA = 1;			/** 获取到相关GPS数据 */

	/** 打开GPS失败 */
    public const int ERROR_NOT_OPEN_GPS	 = 0;					
	/** 获取GPS超时 */
    public const int ERROR_GPS_TIMEOUT	 = 1;					

	public const string kQQAppId = "YOUR_QQ_APP_ID";
	public const string kWXAppId = "YOUR_WX_APP_ID";
	public const string kFBAppId = "YOUR_FB_APP_ID";
	public const string kQKAppId = "guest";
	

	private static WGPlatform m_Instance = null;

	/// <summary>
	/// Token store filled by AuthTokenResponse and handed by reference to every AuthRet built from
	/// a well-formed auth reply, so later updates show in earlier AuthRet objects too.
	/// </summary>
	private AuthToken[] mTokens = new AuthToken[(int)TokenType.eToken_Count];

	public class AuthToken
	{
		public int type;
		public string value;
		public ulong expiration; // token expiration, unix time(utc), in seconds elapsed since 1970-01-01 00:00:00
	}
	/// <summary>
	/// 登录鉴权回调
	/// </summary>
	public delegate void WGPlatformAuthDelegate(AuthRet ret);
	
	/// <summary>
	/// One-shot auth delegate: AuthResponse invokes it once and then clears it, and AuthRequest
	/// replaces any pending one.
	/// </summary>
	WGPlatformAuthDelegate mCallback;
	
	/// <summary>
	/// 退出登录回调
	/// </summary>
	public delegate void WGPlatformLogoutDelegate();
	WGPlatformLogoutDelegate mLogoutCallback;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static WGPlatform Instance 
	{ 
		get {
			return m_Instance;
		} 
	} 

	/// <summary>
	/// 初始化
	/// </summary>
	private void Awake()
	{
		// Registers this component as the static Instance, which AuthRet.GetPayPf and other
		// callers depend on.
		m_Instance = this;
		
		// Restores the last platform from the plugin's login record so the AuthRet getters work
		// before any new AuthRequest; the returned int is cast to ePlat without checking.
		LastSelectedPlat = GetLoginRecord();
	}
	
	/// <summary>
	/// Static so the nested AuthRet getters can read it without a WGPlatform reference.
	/// </summary>
	public static ePlat LastSelectedPlat { get; set; }
	
	/// <summary>
	/// Expects "type,value,expiration", for example "3,xyz,100", which stores a WX access token in
	/// slot 3 with expiration 100. A message whose fields are not exactly three, including a value
	/// containing a comma, is ignored.
	/// </summary>
	public void AuthTokenResponse(string msg)
	{
		ssLogger.Log("AuthTokenResponse");
		string[] data_pair = msg.Split(new char[] {','});
		if (data_pair.Length == 3)
		{
			AuthToken token = new AuthToken();
			token.type = int.Parse(data_pair[0]);
			token.value = data_pair[1];
			// A bad expiration leaves the field 0, but a non-numeric type makes int.Parse throw
			// and drops the whole token.
			UInt64.TryParse(data_pair[2], out token.expiration);
			// Slots are indexed directly by the parsed type, and a new token for the same type
			// replaces the old one.
			mTokens[token.type] = token;
		}
	}

	/// <summary>
	/// Parses the pipe-separated auth reply "flag|desc|platform|open_id|user_id|pf|pf_key". For
	/// example "0|ok|1|o|u|p|k" succeeds as WX, registers the user with TssSdk under the WX entry
	/// and app id, and stores the result in LoginInfo.
	/// </summary>
	public void AuthResponse(string msg)
	{
		ssLogger.Log("AuthResponse, msg: " + msg);
		string[] data = msg.Split(new char[] {'|'}); // data_item
		AuthRet rtn = new AuthRet();
		// An empty reply means no authorization, reported as eFlag_NoLogin.
		if (string.IsNullOrEmpty(msg)) { // 没有授权
			rtn.flag = 12345;
		}
		else if (data.Length != 7)
		{
			// A malformed reply becomes the login-failure code of the platform chosen in
			// AuthRequest: 1002 for QQ, 2004 for WX, 8002 for FB.
			switch (LastSelectedPlat)
			{
			case ePlat.QQPLATID:
				rtn.flag = 1002;
				break;
			case ePlat.WXPLATID:
				rtn.flag = 2004;
				break;
			case ePlat.FBPLATID:
				rtn.flag = 8002;
				break;
			}
		}
		else
		{
			rtn.flag = int.Parse(data[0]);
			rtn.desc = data[1];
			rtn.platform = int.Parse(data[2]);
			rtn.open_id = data[3];
			// Shares mTokens itself, so the tokens must already have arrived through
			// AuthTokenResponse.
			rtn.tokens = mTokens;
			rtn.user_id = data[4];
			rtn.pf = data[5];
			rtn.pf_key = data[6];
			// A WX token refresh (2005) counts as a successful login as well as flag 0; any
			// platform other than 1 is registered as QQ.
			if (rtn.flag == 0 || rtn.flag == 2005)
			{
				bool isWX = rtn.platform == 1;
				TssSdk.TssSdkSetUserInfo(isWX ? TssSdk.EENTRYID.WX_1 : TssSdk.EENTRYID.QQ_1, isWX ? kWXAppId : kQQAppId, rtn.open_id);
				LoginInfo.Instance.SetAuthResult(rtn);
			}
		}
		
		// Fires for every reply, success or failure, then clears the delegate so a second reply
		// reaches nobody.
		if (mCallback != null) {
            mCallback(rtn);
			mCallback = null;
		}
	}
	
	/// <summary>
	/// Drops a pending auth delegate so a later reply is not delivered to it.
	/// </summary>
	public void ClearCallback() 
	{
        mCallback = null;
	}

	public void RequestGetPayResult(string message)
	{
		ssPlayerInfo.RequestGetTrophy(true);
	}
	
	/// <summary>
	/// Asks the plugin which platform was used last; the int must match an ePlat value.
	/// </summary>
	public ePlat GetLoginRecord()
	{
	        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
	        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "GetWGLoginRecord", "()I");
	        jvalue[] param = new jvalue[0];

	        return (ePlat)AndroidJNI.CallStaticIntMethod(wgplatformClass, method, param);
	}

	/// <summary>
	/// Set to -1 on Logout to mean not logged in.
	/// </summary>
	public static int PlatformAuthState = -1;//-1没登陆过
	
	/// <summary>
	/// 退出登录
	/// </summary>
	/// <param name="callback">回调函数</param>
	public void Logout(WGPlatformLogoutDelegate callback = null)
	{
		// A native logout is only issued when no logout callback is pending; with a null callback
		// this guard stays open, so repeated calls each reach the plugin.
		if (mLogoutCallback == null) {
			mLogoutCallback = callback;
	        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
	        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "Logout", "()V");
	        jvalue[] param = new jvalue[0];

	        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
		}
		// Reset on every call, whether or not a native logout was issued.
		PlatformAuthState = -1;
	}

    /// <summary>
    /// Delivers the logout callback once and clears it, which reopens the guard in Logout.
    /// </summary>
    private void OnLogoutFinished(){
        if (mLogoutCallback != null) {
            mLogoutCallback();
            mLogoutCallback = null;
        }
    }

    /// <summary>
    /// Passes the ePlat integer to the plugin and returns its answer as a bool.
    /// </summary>
    public bool WGIsPlatformInstalled(ePlat platform)
    {

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGIsPlatformInstalledPlugin", "(I)Z");
        jvalue[] param = new jvalue[1];
        param[0].i = (int)platform;
		
		return AndroidJNI.CallStaticBooleanMethod(wgplatformClass, method, param);
    }
	

    public bool WGIsPlatformSupportAPI(ePlat platform)
    {
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGIsPlatformSupportAPIPlugin", "(I)Z");
        jvalue[] param = new jvalue[1];
        param[0].i = (int)platform;
		
		return AndroidJNI.CallStaticBooleanMethod(wgplatformClass, method, param);
    }
	
    public void ResetQuickLoginID()
    {
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "ResetQuickLoginInfo", "()V");
        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, new jvalue[0]);
    }

	/// <summary>
	/// 授权登录请求
	/// </summary>
	/// <param name="platform">平台</param>
	/// <param name="callback">回调函数</param>
	public void AuthRequest(ePlat platform, WGPlatformAuthDelegate callback)
	{
		// Both are set before the native call so that AuthResponse and the AuthRet getters see the
		// newly chosen platform.
		mCallback = callback;
		LastSelectedPlat = platform;

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGLogin", "(I)V");
        jvalue[] param = new jvalue[1];
        param[0].i = (int)platform;

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}

	/// <summary>
	/// position result
	/// </summary>
	public delegate void LocationResult(int resultCode);
	/// <summary>
	/// Static location delegates, replaced by each GetLocationFromPlatform call and read by the
	/// success and failure handlers.
	/// </summary>
	static LocationResult m_LocationSuccess = null;
	static LocationResult m_LocationFail = null;

	/// <summary>
	/// start location
	/// </summary>
    public static void GetLocationFromPlatform(LocationResult success, LocationResult fail)
    {
		// Stored before locating starts because the result arrives later through
		// LocationServiceOnSuccess or LocationServiceOnFail.
		m_LocationSuccess = success;
		m_LocationFail = fail;
		
		// Obtains the Java LocationService singleton through getInstance and calls startLocating
		// on it.
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/LocationService");
		IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "getInstance", "()Lcom/tencent/game/infiniteracer/LocationService;");
        IntPtr instance = AndroidJNI.CallStaticObjectMethod(wgplatformClass, method, new jvalue[0]);
        IntPtr methodStart = AndroidJNI.GetMethodID(wgplatformClass, "startLocating", "()V");
        AndroidJNI.CallVoidMethod(instance, methodStart, new jvalue[0]);
    }
	
	/// <summary>
	///  get longitude
	/// </summary>
	/// <returns>
	/// The longitude.
	/// </returns>
	public static double GetLongitude()
	{	
		// Reads the current longitude from the Java LocationService singleton; GetLatitude follows
		// the same steps.
		ssLogger.Log("GetLongitude");
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/LocationService");
		IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "getInstance", "()Lcom/tencent/game/infiniteracer/LocationService;");
        IntPtr instance = AndroidJNI.CallStaticObjectMethod(wgplatformClass, method, new jvalue[0]);
        IntPtr methodGetLongitude = AndroidJNI.GetMethodID(wgplatformClass, "getLongitude", "()D");
        return AndroidJNI.CallDoubleMethod(instance, methodGetLongitude, new jvalue[0]);
    }
	/// <summary>
	///  get latitude
	/// </summary>
	/// <returns>
	/// The latitude.
	/// </returns>
	public static double GetLatitude()
	{
		ssLogger.Log("GetLatitude");
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/LocationService");
		IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "getInstance", "()Lcom/tencent/game/infiniteracer/LocationService;");
        IntPtr instance = AndroidJNI.CallStaticObjectMethod(wgplatformClass, method, new jvalue[0]);
        IntPtr methodGetLatitude = AndroidJNI.GetMethodID(wgplatformClass, "getLatitude", "()D");
        return AndroidJNI.CallDoubleMethod(instance, methodGetLatitude, new jvalue[0]);
    }
	
	/// <summary>
	/// Copies up to 20 cell records from the Java cell list into info. For example, a list of 35
	/// gives iCellRefer 20, and a list of 3 gives 3.
	/// </summary>
	public static void GetCellInfo(ref Protocol.SSPositionInfo info)
	{
		ssLogger.Log("GetCellInfo");
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/LocationService");
		IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(wgplatformClass, "getInstance", "()Lcom/tencent/game/infiniteracer/LocationService;");
		IntPtr methodGetCellInfoList = AndroidJNI.GetMethodID(wgplatformClass, "getCellInfoList", "()Ljava/util/ArrayList;");
		
		IntPtr cellIDInfoClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/CellIDInfo");
		IntPtr cellIDInfoCellId = AndroidJNI.GetFieldID(cellIDInfoClass, "cellId", "I");
		IntPtr cellIDInfoMcc = AndroidJNI.GetFieldID(cellIDInfoClass, "mobileCountryCode", "I");
		IntPtr cellIDInfoMnc = AndroidJNI.GetFieldID(cellIDInfoClass, "mobileNetworkCode", "I");
		IntPtr cellIDInfoLac = AndroidJNI.GetFieldID(cellIDInfoClass, "locationAreaCode", "I");
		IntPtr cellIDInfoRssi = AndroidJNI.GetFieldID(cellIDInfoClass, "rssi", "I");
		
		IntPtr arrayListClass = AndroidJNI.FindClass("java/util/ArrayList");
		// arrayListMethodHasNext holds the method id of ArrayList.get(int), which the loop uses
		// for indexed access.
		IntPtr arrayListMethodHasNext = AndroidJNI.GetMethodID(arrayListClass, "get", "(I)Ljava/lang/Object;");
		IntPtr arrayListMethodSize = AndroidJNI.GetMethodID(arrayListClass, "size", "()I");
		
		IntPtr instance 		= AndroidJNI.CallStaticObjectMethod(wgplatformClass, methodGetInstance, new jvalue[0]);
		IntPtr arraylist 		= AndroidJNI.CallObjectMethod(instance, methodGetCellInfoList, new jvalue[0]);
		int cellInfoSize 		= AndroidJNI.CallIntMethod(arraylist, arrayListMethodSize, new jvalue[0]);
		
		ssLogger.Log("cellInfoSize  " + cellInfoSize);
		
		// The cap of 20 bounds writes into astLBSCells, which must have room for that many
		// entries.
		int count = cellInfoSize < 20 ? cellInfoSize : 20;
		
		info.iCellRefer = count;
		
		for (int i = 0; i < count; ++i)
		{
			jvalue[] param = new jvalue[1];
			param[0].i = i;
			
			// Each element is read as a CellIDInfo object and its five int fields are copied into
			// the matching slot.
			IntPtr cellIdInfo = AndroidJNI.CallObjectMethod(arraylist, arrayListMethodHasNext, param);

			info.astLBSCells[i].iCellId	 = AndroidJNI.GetIntField(cellIdInfo, cellIDInfoCellId);
			info.astLBSCells[i].iMcc		 = AndroidJNI.GetIntField(cellIdInfo, cellIDInfoMcc);
			info.astLBSCells[i].iMnc		 = AndroidJNI.GetIntField(cellIdInfo, cellIDInfoMnc);
			info.astLBSCells[i].iLac		 = AndroidJNI.GetIntField(cellIdInfo, cellIDInfoLac);
			info.astLBSCells[i].iRssi	 = AndroidJNI.GetIntField(cellIdInfo, cellIDInfoRssi);
			ssLogger.Log("astLBSCells["+i+"].iCellId = " + info.astLBSCells[i].iCellId);
		}
	}
	
	/// <summary>
	/// Same pattern as GetCellInfo, but for the Wi-Fi list: up to 20 entries, each a MAC string and
	/// a signal strength.
	/// </summary>
	public static void GetWifiInfo(ref Protocol.SSPositionInfo info)
	{
		ssLogger.Log("GetWifiInfo");
		IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/LocationService");
		IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(wgplatformClass, "getInstance", "()Lcom/tencent/game/infiniteracer/LocationService;");
		IntPtr methodGetCellInfoList = AndroidJNI.GetMethodID(wgplatformClass, "getWifiInfoList", "()Ljava/util/ArrayList;");
			
		IntPtr wifiInfoClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/WifiInfo");
		IntPtr wifiInfoMac = AndroidJNI.GetFieldID(wifiInfoClass, "mac", "Ljava/lang/String;");
		IntPtr wifiInfoRssi = AndroidJNI.GetFieldID(wifiInfoClass, "rssi", "I");


		IntPtr arrayListClass = AndroidJNI.FindClass("java/util/ArrayList");
		IntPtr arrayListMethodHasNext = AndroidJNI.GetMethodID(arrayListClass, "get", "(I)Ljava/lang/Object;");
		IntPtr arrayListMethodSize = AndroidJNI.GetMethodID(arrayListClass, "size", "()I");
	
		IntPtr ptrInstance = AndroidJNI.CallStaticObjectMethod(wgplatformClass, methodGetInstance, new jvalue[0]);
		IntPtr ptrArraylist = AndroidJNI.CallObjectMethod(ptrInstance, methodGetCellInfoList, new jvalue[0]);
		
					
		int wifiInfoSize = AndroidJNI.CallIntMethod(ptrArraylist, arrayListMethodSize, new jvalue[0]);
		// Capped at 20 entries like the cell list, and the log shows the capped count, not the raw
		// list size.
		int count = wifiInfoSize < 20 ? wifiInfoSize : 20;
		
		ssLogger.Log("wifiInfoSize " + count);

		info.iWifiRefer = count;

		for (int i = 0; i < count; ++i)
		{
			jvalue[] param = new jvalue[1];
			param[0].i = i;
			
			IntPtr ptrWifiInfo = AndroidJNI.CallObjectMethod(ptrArraylist, arrayListMethodHasNext, param);
			
			string szMac = AndroidJNI.GetStringField(ptrWifiInfo, wifiInfoMac);
			// The MAC is stored as UTF-8 bytes rather than as a string.
			info.astLBSWifi[i].szMac = System.Text.Encoding.UTF8.GetBytes(szMac);
			ssLogger.Log("info.astLBSWifi["+i+"].szMac = " + info.astLBSWifi[i].szMac);
			info.astLBSWifi[i].iRssi	 = AndroidJNI.GetIntField(ptrWifiInfo, wifiInfoRssi);
			ssLogger.Log("info.astLBSWifi["+i+"].iRssi = " + info.astLBSWifi[i].iRssi);
		}
	}
	
	// 定位服务成功的回调
	private	void LocationServiceOnSuccess(string resultCode)
	{
		// Parses the result code and invokes the stored success delegate; a non-numeric code makes
		// int.Parse throw.
		ssLogger.Log ("LocationServiceOnSuccess");
		m_LocationSuccess(int.Parse(resultCode));
	}
	// 定位服务失败的回调
	private void LocationServiceOnFail(string resultCode)
	{
		
		// Mirrors the success path with the stored failure delegate.
		ssLogger.Log("LocationServiceOnFail " + resultCode);
		m_LocationFail(int.Parse(resultCode));
	}




	public delegate void WGPlatformShareDelegate(ShareRet ret);
	public delegate void WGPlatformWakeupDelegate(WakeupRet ret);
	/// <summary>
	/// Sends title, description, link and image URL as Java strings with the scene as an int; the
	/// reply arrives through ShareResponse.
	/// </summary>
	public void WGSendToQQ(QQScene scene, string title, string desc, string url, string imgUrl, WGPlatformShareDelegate callback)
	{
		// Every share method overwrites this single delegate, so only the most recent request's
		// callback receives replies.
		mShareCallBack = callback;

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGSendToQQPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[5];
        param[0].i = (int)scene;
        param[1].l = AndroidJNI.NewStringUTF(title);
        param[2].l = AndroidJNI.NewStringUTF(desc);
        param[3].l = AndroidJNI.NewStringUTF(url);
        param[4].l = AndroidJNI.NewStringUTF(imgUrl);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
	
	public void WGSendToQQWithPhoto(QQScene scene, string path, WGPlatformShareDelegate callback) 
	{
		mShareCallBack = callback;

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGSendToQQWithPhotoPlugin", "(ILjava/lang/String;)V");
        jvalue[] param = new jvalue[2];
        param[0].i = (int)scene;
        param[1].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}

	public void WGSendToWeixin(WXScene scene, string title, string desc, string url, string mediaTagName, string thumbFileName, WGPlatformShareDelegate callback)
	{
		mShareCallBack = callback;

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGSendToWeixinPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[6];
        param[0].i = (int)scene;
        param[1].l = AndroidJNI.NewStringUTF(title);
        param[2].l = AndroidJNI.NewStringUTF(desc);
        param[3].l = AndroidJNI.NewStringUTF(url);
        param[4].l = AndroidJNI.NewStringUTF(mediaTagName);
        param[5].l = AndroidJNI.NewStringUTF(thumbFileName);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}

	public void WGSendToWeixinWithPhoto(WXScene scene, string mediaTagName, string path, WGPlatformShareDelegate callback) 
	{
		mShareCallBack = callback;

        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGSendToWeixinWithPhotoPlugin", "(ILjava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[6];
        param[0].i = (int)scene;
        param[1].l = AndroidJNI.NewStringUTF(mediaTagName);
        param[2].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
	
	/// <summary>
	/// Sends an FB friend invite with a title and message; the result also comes back through
	/// ShareResponse.
	/// </summary>
	public void WGFBInviteFriends(string title, string message, WGPlatformShareDelegate callback)
	{
		mShareCallBack = callback;
		
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGFBInviteFriendsPlugin", "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[2];
        param[0].l = AndroidJNI.NewStringUTF(title);
        param[1].l = AndroidJNI.NewStringUTF(message);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
	public void WGFBSendItemToFriend(string itemId, string userId, string title, string message,WGPlatformShareDelegate callback)
	{
		mShareCallBack = callback;
		
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGFBSendItemToFriend", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[4];
        param[0].l = AndroidJNI.NewStringUTF(itemId);
        param[1].l = AndroidJNI.NewStringUTF(userId);
        param[2].l = AndroidJNI.NewStringUTF(title);
        param[3].l = AndroidJNI.NewStringUTF(message);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
	
	public void WGFBSharePhoto(string path,WGPlatformShareDelegate callback)
	{
		mShareCallBack = callback;
		
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGFBSharePhoto", "(Ljava/lang/String;)V");
        jvalue[] param = new jvalue[1];
        param[0].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
	
	/// <summary>
	/// QQ 问题反馈接口
	/// </summary>
	/// <param name="txt">反馈内容</param>
	public void WGFeedback(string txt, bool exception = false)
	{
		// In exception mode only the tag is logged, without txt, while txt is still sent to the
		// plugin under the "SSGame_Exception" tag.
		ssLogger.Log((exception ? "SSGame_Exception" : "SSGame: " + txt));
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGFeedback", "(Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] param = new jvalue[2];
        param[0].l = AndroidJNI.NewStringUTF(exception ? "SSGame_Exception" : "SSGame");
        param[1].l = AndroidJNI.NewStringUTF(txt);

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}

	/// <summary>
	/// Unlike the auth delegate, this is not cleared after a reply, so later share replies reach
	/// the same callback.
	/// </summary>
	WGPlatformShareDelegate mShareCallBack;
	void ShareResponse(string msg)
	{
		ssLogger.Log("ShareResponse, msg: " + msg);
		ShareRet rtn = new ShareRet();
		// Reply format is "flag,platform,type"; an empty reply maps to eFlag_Error.
		string[] data = msg.Split(new char[] {','});
		if (string.IsNullOrEmpty(msg))
		{
			rtn.flag = (int)eFlag.eFlag_Error;
		}
		else if (data.Length >= 3)
		{
			// Fields past the third are ignored, and a reply with fewer than three fields is
			// passed on with the ShareRet fields left at their defaults.
			rtn.flag = int.Parse(data[0]);
			rtn.platform = int.Parse(data[1]);
			rtn.type = int.Parse(data[2]);
		}

		// The callback is invoked for each reply and stays in place afterwards.
		if (mShareCallBack != null) {
			mShareCallBack(rtn);
		}
	}

	WGPlatformWakeupDelegate mWakeupCallback;
	/// <summary>
	/// Sets the persistent wakeup delegate; each call replaces the previous one.
	/// </summary>
	public void SetWakeupDelegate(WGPlatformWakeupDelegate callback)
	{
		mWakeupCallback = callback;
	}

	void WakeupResponse(string msg)
	{
		ssLogger.Log("WakeupResponse, msg: " + msg);
		string[] data = msg.Split(new char[] {','});
		// Needs exactly five comma-separated fields: errCode, platform, code, media tag name and
		// openId; anything else is dropped.
		if (data.Length == 5)
		{
			WakeupRet rtn = new WakeupRet();
			int tmp;
			// TryParse failures on the first two fields also drop the message without calling the
			// delegate.
			if (!int.TryParse(data[0], out tmp))
				return;
			rtn.errCode =tmp;
			if (! int.TryParse(data[1], out tmp))
				return;
			rtn.platform = tmp;
			
			rtn.code = data[2];
			rtn.media_tag_name = data[3];
			rtn.openId = data[4];
			if (mWakeupCallback != null) {
				mWakeupCallback(rtn);
			}
		}
	}
	
	/// <summary>
	/// Reads the current channel id from the plugin; GetRegisterChannelID reads the channel
	/// recorded at registration the same way.
	/// </summary>
	public int GetChannelID()
	{
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGGetChannelID", "()I");
        jvalue[] param = new jvalue[0];

        return AndroidJNI.CallStaticIntMethod(wgplatformClass, method, param);
	}

	public int GetRegisterChannelID()
	{
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "WGGetRegisterChannelID", "()I");
        jvalue[] param = new jvalue[0];

        return AndroidJNI.CallStaticIntMethod(wgplatformClass, method, param);
	}
	
	public void LaunchAndroidPay()
	{
        IntPtr wgplatformClass = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        IntPtr method = AndroidJNI.GetStaticMethodID(wgplatformClass, "LaunchPay", "(Ljava/lang/String;)V");
        jvalue[] param = new jvalue[1];
        // Needs LoginInfo to hold an AuthRet already, and its GetPayPf string is the only argument
        // sent to start payment.
        param[0].l = AndroidJNI.NewStringUTF(LoginInfo.Instance.GetAuthRet().GetPayPf());

        AndroidJNI.CallStaticVoidMethod(wgplatformClass, method, param);
	}
}
