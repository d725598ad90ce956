// Stand-in of the game's Java platform plugin (com/tencent/game/infiniteracer/SSGamePluginManager, reached through
// AndroidJNI): sign-in, sharing, channels and Google Wallet billing. It answers as the plugin does, through
// UnitySendMessage to the object that waits. Sign-in checks nothing: every login is the local test account.
// Billing answers unpaid: no purchase is ever paid here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SSGamePlugin
{
    public sealed class SSGamePluginManager : IJavaClass
    {
        // The object that holds the game's WGPlatform (ssGame's object): sign-in, logout, share and location answers.
        public const string PlatformObject = "ssGame";
        // The object that holds the game's GoogleWallet (RechargeManager's): billing answers.
        public const string WalletObject = "IAPManager";

        // The local test account that every sign-in gives.
        public const string OpenId = "local-test-account";
        const string UserId = "local-test-user";
        const string Pf = "local";
        const string PfKey = "local";

        // Platforms as WGPlatform.ePlat numbers them.
        const int WX = 1, QQ = 2, FB = 8;

        // Google Play's BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE: no payment can be made here.
        const string BillingUnavailable = "3";
        // Seconds that a query to the store takes (a round trip on the network).
        const float StoreDelay = 1f;

        // The feedbacks sent since the start, as "tag: text".
        public static readonly List<string> Feedbacks = new List<string>();

        // The platform of the last sign-in (WGPlatform.ePlat), 0 when none or after a logout.
        int m_LoginRecord;

        // Registers the plugin's Java classes with the engine stand-in's AndroidJNI (the host calls it at its start)
        // and drops the answers still on their way.
        public static void Register()
        {
            UnityMessages.Clear();
            Feedbacks.Clear();
            AndroidJNI.RegisterClass("com/tencent/game/infiniteracer/SSGamePluginManager", new SSGamePluginManager());
            AndroidJNI.RegisterClass("com/tencent/game/infiniteracer/LocationService", new LocationService());
            AndroidJNI.RegisterClass("java/util/ArrayList", new JavaArrayList());
        }

        public object Call(object instance, string method, string signature, object[] args)
        {
            switch (method)
            {
                // sign-in
                case "WGLogin":
                    Login((int)args[0]);
                    return null;
                case "GetWGLoginRecord":
                    return m_LoginRecord;
                case "Logout":
                    m_LoginRecord = 0;
                    UnityMessages.Send(PlatformObject, "OnLogoutFinished", "");
                    return null;
                case "ResetQuickLoginInfo":     // the quick (guest) login keeps nothing here to reset
                    return null;
                case "WGIsPlatformInstalledPlugin":
                case "WGIsPlatformSupportAPIPlugin":
                    return true;                // QQ, WeChat and Facebook count as installed and up to date
                case "WGGetChannelID":
                case "WGGetRegisterChannelID":
                    return 0;                   // no distribution channel
                case "WGFeedback":              // the feedback (tag, text): printed and kept
                    Feedbacks.Add(args[0] + ": " + args[1]);
                    Console.WriteLine("Feedback: " + args[0] + ": " + args[1]);
                    return null;
                case "ShowAlertDialog":         // the system's alert box: printed (title, message, button)
                    Console.WriteLine("Alert: " + args[0] + ": " + args[1] + " [" + args[2] + "]");
                    return null;

                // sharing: the share goes out as asked
                case "WGSendToQQPlugin":
                case "WGSendToQQWithPhotoPlugin":
                    return Shared(QQ, 0);
                case "WGSendToWeixinPlugin":
                case "WGSendToWeixinWithPhotoPlugin":
                    return Shared(WX, 0);
                case "WGFBInviteFriendsPlugin":
                    return Shared(FB, 801);
                case "WGFBSendItemToFriend":
                    return Shared(FB, 802);
                case "WGFBSharePhoto":
                    return Shared(FB, 803);

                // billing
                case "GetIsSupportGoogleWallet":
                    return true;
                case "getSkuDetails":
                    // Every product asked about is in the store, with no price of its own: the answer gives the ids
                    // alone, so the game keeps what its IapProductData says. Asking the store takes a moment.
                    UnityMessages.Send(WalletObject, "GWResponseValidProductData", (string)args[0], StoreDelay);
                    return null;
                case "launchGooglePlay":
                    UnityMessages.Send(WalletObject, "onIAPPayFailue", BillingUnavailable);
                    return null;
                case "LaunchPay":               // the Q-coin pay page: nothing is paid, nothing to report
                    return null;
            }
            throw new MissingMethodException("SSGamePluginManager", method);
        }

        public object GetField(object instance, string field, string signature)
        {
            throw new MissingFieldException("SSGamePluginManager", field);
        }

        // The platform's tokens (type,value,expiry as WGPlatform.AuthTokenResponse reads them), then the account
        // (flag|desc|platform|open_id|user_id|pf|pf_key as WGPlatform.AuthResponse reads it).
        void Login(int platform)
        {
            long expiry = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 * 24 * 3600;
            foreach (int type in TokenTypes(platform))
                UnityMessages.Send(PlatformObject, "AuthTokenResponse", type + ",local-token-" + type + "," + expiry);
            m_LoginRecord = platform;
            UnityMessages.Send(PlatformObject, "AuthResponse",
                string.Join("|", new object[] { 0, "local test account", platform, OpenId, UserId, Pf, PfKey }));
        }

        // WGPlatform.TokenType: QQ access and pay, WeChat access and refresh, Facebook access; the quick login has none.
        static int[] TokenTypes(int platform)
        {
            switch (platform)
            {
                case QQ:
                    return new int[] { 1, 2 };
                case WX:
                    return new int[] { 3, 5 };
                case FB:
                    return new int[] { 6 };
            }
            return new int[0];
        }

        // The share's answer (flag,platform,type as WGPlatform.ShareResponse reads it): success.
        static object Shared(int platform, int shareType)
        {
            UnityMessages.Send(PlatformObject, "ShareResponse", "0," + platform + "," + shareType);
            return null;
        }
    }
}
