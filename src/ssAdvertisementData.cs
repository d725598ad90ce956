/*
 * Caches the server's advertisement list and one texture per ad URL. RequestGetAdvertisementInfo
 * sends the locally held ad version. When the response reports a changed package, everything is
 * cleared and rebuilt, and each ad's picture is read from the AdPic folder or else downloaded and
 * then saved there. adInfoList returns only ads whose time window covers the current server time,
 * and GetAdTexture looks up a picture by its URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ssAdvertisementData
{
	private static uint m_AdVersion;	
	private static List<Protocol.AdInfo> m_AdInfoList = new List<Protocol.AdInfo>();
    private static Dictionary<string, Texture2D> m_AdTextures = new Dictionary<string, Texture2D>();

    public static List<Protocol.AdInfo> adInfoList
    {
        get
        {
            // Builds a fresh filtered list on each read, so adding to or removing from it leaves
            // the stored list unchanged.
            List<Protocol.AdInfo> result = new List<Protocol.AdInfo>();
            foreach (Protocol.AdInfo a in m_AdInfoList)
            {
                if (IsValidAd(a))
                    result.Add(a);
            }

            return result;
        }
    }

	public static Texture2D GetAdTexture(string url) 
    { 
        if (m_AdTextures.ContainsKey(url))
        {
            return m_AdTextures[url];
        }
        else
        {
            // Also returns null while a download is still pending, or when the URL is cached but
            // decoding failed.
            return null;
        }
    }

	private static uint adVersion
    {
        get { return m_AdVersion; }
		set	{ m_AdVersion = value; }
    }

	public static void RequestGetAdvertisementInfo() 				
	{
		Protocol.CSMsg stCSMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_ADS);

        Protocol.CSReqGetAdsPara stGetPara = stCSMsg.stMsgPara.stReqGetAdsPara;
		stGetPara.dwClientAdVersion = adVersion;
		Network.Instance.SendCSMsg(ref stCSMsg, new CSMsgDelegate(ResponseGetAdvertisementInfo));		
	}

	public static void ResponseGetAdvertisementInfo(CSMsgResult result, Protocol.CSMsg msg) 
	{
    	if (CSMsgResult.MsgResultSuccess == result)
        {
            Protocol.CSResGetAdsPara stGetAdPara = msg.stMsgPara.stResGetAdsPara;

            if (ssUtil.IsSuccessfulResponse(stGetAdPara.stResultInfo))
            {
                // bIsUpdated zero means the client's version is current, so the cached ads are
                // kept.
                if (0 != stGetAdPara.bIsUpdated)
                {
                    // Reset zeroes the version before the new one is stored, and it drops every
                    // cached texture, including those for URLs that are still listed.
                    Reset();
                    adVersion = stGetAdPara.stAdPkg.dwVersion;

                    uint wAdInfoNum = stGetAdPara.stAdPkg.wAdNum;
                    for (uint i = 0u; i < wAdInfoNum; ++i)
                    {
                        Protocol.AdInfo stAdInfo = stGetAdPara.stAdPkg.astAdInfo[i];
                        m_AdInfoList.Add(stAdInfo);
						
						string url = StringUtility.UTF8BytesToString(ref stAdInfo.szURL);						
						GetAdPicByURL(url);
                    }
                }					           
            }
            else
            {
                MenuPopUp.Create(
                    MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(stGetAdPara.stResultInfo));
            }
        }
        else
        {
			Network.Instance.DefaultErrorHandler(true);
        }
	}	
	
	private static void GetAdPicByURL(string url)
	{
		// Takes the text after the last slash as the file name; for example, a URL ending in
		// /pics/ad1.png gives ad1.png. With no slash, the whole URL is used.
		int lastIndexOfSlash = url.LastIndexOf('/', url.Length - 1);
		string adUrlName = url.Substring(lastIndexOfSlash + 1);

		// Each URL is loaded at most once while it stays in the cache. A download still in flight
		// is not cached yet, so it can be requested again.
		if (!m_AdTextures.ContainsKey(url))
        {
			byte[] adPicData = null;
			adPicData = Utility.ReadFile("AdPic", adUrlName);
			if (adPicData != null)
			{
				Texture2D adPicTexture = RetainTexture(ref adPicData);
				
				m_AdTextures[url] = adPicTexture;
			}
			else  
			{
				ResourceManager.Instance.RequestWWW(
		        url,                				
		        new ResManagerEventDelegate(DownloadAdPicComplete),
		        new ResManagerEventDelegate(DownloadAdPicError),
		        UnityEngine.ThreadPriority.Normal, -1);				
			}
        }

	}

    private static void DownloadAdPicComplete(WWWRequestHandle handler)
    {
		string url = handler.url;
        byte[] data = handler.RetainAsBytes();
        Texture2D adPicTexture = RetainTexture(ref data);

        // Cached under the full URL but saved on disk under the file name only, which matches what
        // GetAdPicByURL reads back.
        m_AdTextures[url] = adPicTexture;
		
		int lastIndexOfSlash = url.LastIndexOf('/', url.Length - 1);
		string urlName = url.Substring(lastIndexOfSlash + 1);
		Utility.SaveFile("AdPic", urlName, data);
    }	
	
    private static void DownloadAdPicError(WWWRequestHandle handler)
    {

    }
				
	private static Texture2D RetainTexture(ref byte[] data)
	{		
        // Tries the GIF decoder first, then the BMP parser when the first two bytes match its
        // header, then Unity's LoadImage. Returns null if every decoder fails.
        Texture2D adTexture = GIFDecoder.Decode(data);
        if (adTexture == null)
        {
            if (data[0] == 0x42 && data[1] == 0x4D)
            {
                adTexture = BmpParser.ParseBmpDataToTexture2D(data);
            }
            else
            {
                // A successful LoadImage replaces the 4x4 placeholder size with the image's own
                // size.
                Texture2D pngTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
                bool blSucc = pngTexture.LoadImage(data);
                if (blSucc)
                    adTexture = pngTexture;
            }
        }

		return adTexture;
	}

    private static bool IsValidAd(Protocol.AdInfo adInfo)
    {
        bool result = false;

        // Converts client time to server time by subtracting the stored offset.
        uint currentServerTime = (uint)(ssUtil.GetCurrentClientTime() - ssUtil.deltaTime);
		// The window is half-open: with begin 100 and end 200, time 100 is valid and time 200 is
		// not.
		if( currentServerTime >= adInfo.dwBTime && currentServerTime < adInfo.dwETime )
		{
		    result = true;
    	}

        return result;
    }
	
    public static void Reset()
    {
        m_AdInfoList.Clear();
        m_AdTextures.Clear();
        m_AdVersion = 0;
    }
}
