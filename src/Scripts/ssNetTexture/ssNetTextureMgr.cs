/*
 * Loads portrait textures from URLs for players and, separately, for star hosts. Each set keeps a
 * URL-to-texture memory cache, an id-to-URL map and a list of widgets waiting on a download. A
 * request tries memory first, then a file on disk, and otherwise asks ResourceManager to fetch the
 * URL. The success callback decodes the bytes, saves them to disk, caches the texture and assigns
 * it to every widget queued under the id mapped to that URL. The error callback drops those
 * widgets, and ReleaseAllTextures empties every map.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading;

public class ssNetTextureMgr
{
    //保存玩家ID和头像地址
    protected Dictionary<uint, string> mPlayerURLs = new Dictionary<uint, string>();
    //保存下载来的玩家头像纹理
    protected Dictionary<string, Texture2D> mNetTextures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// This comparer never reports two keys as equal. Setting list[id] twice for the same id
    /// therefore adds a second widget instead of replacing the first, and key lookups never match.
    /// That is why the callbacks walk Keys by index.
    /// </summary>
    private class comparer<K> : IComparer<K> { 
        public int Compare(K x, K y) { return 1; }
    };
    private SortedList<uint, UITexture> m_RefTextures = new SortedList<uint, UITexture>((IComparer<uint>)new comparer<uint>());

    //保存星秀师ID和头像地址
    protected Dictionary<uint, string> mStarURLs = new Dictionary<uint, string>();
    //保存下载来的星秀师头像纹理
    protected Dictionary<string, Texture2D> mStarTextures = new Dictionary<string, Texture2D>();
    private SortedList<uint, UITexture> m_StarRefTextures = new SortedList<uint, UITexture>((IComparer<uint>)new comparer<uint>());

    public static ssNetTextureMgr Instance { get { return ssGame.NetTextureMgr; } }

    /// <summary>
    /// Scans for the first id whose stored URL compares equal to url and returns 0 when none
    /// matches, so 0 also means "no id".
    /// </summary>
    public uint GetIDByURL(string url)
    {
        foreach(KeyValuePair<uint, string> va in mPlayerURLs)
        {
            if (va.Value.CompareTo(url) == 0)
                return va.Key;
        }
        return 0;
    }

	public void GetPortraitByUrl(string url, uint id, ref UITexture tex, bool inGame = false)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		int iIdx = url.LastIndexOf('/', url.Length - 1);
		string key = url.Substring(iIdx + 1, url.Length - iIdx - 1);

		string suffix_45 = string.Empty;
		// Picks the smaller size suffix when the device is off a local-area network or when system
		// plus graphics memory totals 256 or less, and the larger one otherwise. FB adds no
		// suffix.
		if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork || SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize <= 256)
		{
            switch (WGPlatform.LastSelectedPlat)
            {
                case WGPlatform.ePlat.QQPLATID:
                    suffix_45 = "/40";
                    break;
                case WGPlatform.ePlat.WXPLATID:
                    suffix_45 = "/46";
                    break;
                case WGPlatform.ePlat.FBPLATID:
                    break;
            }
		}
		else
		{
            switch (WGPlatform.LastSelectedPlat)
            {
                case WGPlatform.ePlat.QQPLATID:
                    suffix_45 = "/100";
                    break;
                case WGPlatform.ePlat.WXPLATID:
                    suffix_45 = "/96";
                    break;
                case WGPlatform.ePlat.FBPLATID:
                    break;
            }
		}

		// The memory cache, the id map and the download all use this suffixed URL.
		url += suffix_45;

		if (mNetTextures.ContainsKey(url))
		{
			tex.mainTexture = mNetTextures[url];
			tex.enabled = false;
			tex.enabled = true;
		}
		else
		{
			byte[] data = null;

			// Off LAN, a disk copy written under 5 days ago is used. On LAN, the copy is used only
			// if the Hours part of its age is below 1. inGame accepts any existing file, and if
			// nothing is read, data stays null and the portrait is downloaded.
			if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				if (Utility.GetFileWriteAge("Pic", key).Days < 5 || inGame)
				{
					data = Utility.ReadFile("Pic", key);
				}
			}
			else
			{
				if (Utility.GetFileWriteAge("Pic", key).Hours < 1 || inGame)
				{
					data = Utility.ReadFile("Pic", key);
				}
			}


			if (data != null)
			{
				Texture2D tex2d = RetainTexture(ref data);
				tex.mainTexture = tex2d;
				tex.enabled = false;
				tex.enabled = true;

				// id 0 is skipped here, but the download branch below records it.
				if (id > 0)
					mPlayerURLs[id] = url;
				mNetTextures[url] = tex2d;
			}
			else
			{
				// The callback finds this widget again through GetIDByURL on the downloaded URL.
				mPlayerURLs[id] = url;
				m_RefTextures[id] = tex;
				ResourceManager.Instance.RequestWWW( url,
					DownloadByID,
					DownloadByIDError, 
					UnityEngine.ThreadPriority.Normal, 
					-1);
			}
		}
	}

    public void GetPortraitByID(uint id, ref UITexture tex, bool inGame = false)
    {
        // An id without a URL in ssFriendData only logs, and tex is left unchanged.
        if (!ssFriendData.m_PotraitURL.ContainsKey(id))
        {
            ssLogger.Log("获取头像依赖列表中头像URL！");
            return;
        }
        string url = ssFriendData.m_PotraitURL[id];
		GetPortraitByUrl (url, id, ref tex, inGame);
    }

    /// <summary>
    /// Tries GIF first. On null, the "BM" header selects the BMP parser; otherwise LoadImage fills
    /// a 4x4 placeholder texture. Returns null if every decoder fails, and the header check reads
    /// two bytes.
    /// </summary>
    private Texture2D RetainTexture(ref byte[] data)
    {
        Texture2D tex2d = GIFDecoder.Decode(data);
        if(tex2d == null) //不是gif，解析bmp
        {
            //bmp
            if (data[0] == 0x42 && data[1] == 0x4D)
            {
                tex2d = BmpParser.ParseBmpDataToTexture2D(data);
            }
            else 
            { 
                Texture2D t2d = new Texture2D(4, 4, TextureFormat.RGB24, false);
                if (t2d.LoadImage(data))
                {
                    tex2d = t2d;
                }
            }
        }

		return tex2d;
    }


    private void DownloadByID(WWWRequestHandle handler)
    {
        // A URL that is already cached skips decoding and saving, but the handle is still
        // released.
        if (!mNetTextures.ContainsKey(handler.url))
        {
            var data = handler.RetainAsBytes();
            Texture2D tex2d = RetainTexture(ref data);

            string url = handler.url;
            string key;
            int idx = url.LastIndexOf('/', url.Length - 1);
            // Strips the size suffix to rebuild the file key that GetPortraitByUrl reads. For
            // "…/123/100" the suffix is "/100", the search restarts before it, and the key becomes
            // "123". On FB there is no suffix, so the last segment is the key.
            string suffix = url.Substring(idx, url.Length - idx);
            if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
            {
                idx = url.LastIndexOf('/', url.Length - (suffix.Length + 1));
                key = url.Substring(idx + 1, url.Length - idx - (suffix.Length + 1));
            }
            else
            {
                key = url.Substring(idx + 1);
            }

            Utility.SaveFile("/Pic", key, data);

            mNetTextures[handler.url] = tex2d;



            // Widgets are updated in one pass and removed in a second. Removing during enumeration
            // would break the enumerator, and the comparer rules out removal by key.
            uint id = GetIDByURL(handler.url);
			using (IEnumerator<KeyValuePair<uint, UITexture>> ie = m_RefTextures.GetEnumerator())
            {
                while (ie.MoveNext()) 
                {
                    if (ie.Current.Key == id && ie.Current.Value != null)
                    {
                        ie.Current.Value.mainTexture = tex2d;
						ie.Current.Value.enabled = false;
						ie.Current.Value.enabled = true;
                    }
                }
            }

            // i only advances when nothing was removed, because RemoveAt shifts later entries
            // down.
            int i = 0;
            while (i < m_RefTextures.Count)
            {				
                if (m_RefTextures.Keys[i] == id)
                {
                    m_RefTextures.RemoveAt(i);
                }
                else
                    i++;
            }
        }
		handler.Release();
    }
    /// <summary>
    /// Queued widgets get no texture; each one is toggled and then removed from the queue.
    /// </summary>
    private void DownloadByIDError(WWWRequestHandle handler)
    {
        uint id = GetIDByURL(handler.url);
        int i = 0;
        while (i < m_RefTextures.Count)
        {
            if (m_RefTextures.Keys[i] == id)
            {
                UITexture tex = m_RefTextures.Values[i];
                if (tex != null)
                {
					tex.enabled = false;
					tex.enabled = true;
                }
                m_RefTextures.RemoveAt(i);
            }
            else
                i++;
        }
		handler.Release();
    }

    /// <summary>
    /// A download that finishes after this still caches and saves its texture, but it finds no
    /// waiting widgets.
    /// </summary>
    public void ReleaseAllTextures()
    {
        mPlayerURLs.Clear();
        mNetTextures.Clear();
        m_RefTextures.Clear();

        mStarURLs.Clear();
        mStarTextures.Clear();
        m_StarRefTextures.Clear();
    }
    //获取星秀大师头像
    public void GetStarPortrait(ushort id ,ssStarRaceData.PicType type, ref UITexture tex)
    {
        // Star portraits are keyed by the GetURLKey value rather than the raw id, and their URL
        // gets no size suffix.
        uint keyid = ssStarRaceData.GetURLKey(id,type);
        if (!ssStarRaceData.m_StarPortraitURL.ContainsKey(keyid))
        {
            ssLogger.Log("Need to Get Star PorURL！");
            return;
        }
        string url = ssStarRaceData.m_StarPortraitURL[keyid];
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        int iIdx = url.LastIndexOf('/', url.Length - 1);
        string key = url.Substring(iIdx + 1);

        if (mStarTextures.ContainsKey(url))
        {
            tex.mainTexture = mStarTextures[url];
            tex.enabled = false;
            tex.enabled = true;
        }
        else
        {
            byte[] data = null;
            // Any existing file is used, with no age check.
            data = Utility.ReadFile("StarRacePic", key);

            if (data != null)
            {
                Texture2D tex2d = RetainTexture(ref data);
                tex.mainTexture = tex2d;
                tex.enabled = false;
                tex.enabled = true;

                // This check reads the raw ushort id, while the map is keyed by keyid.
                if (id > 0)
                    mStarURLs[keyid] = url;
                mStarTextures[url] = tex2d;
            }
            else
            {
                mStarURLs[keyid] = url;
                m_StarRefTextures[keyid] = tex;
                ResourceManager.Instance.RequestWWW(url,
                    DownloadStarByKey,
                    DownloadStarByKeyError,
                    UnityEngine.ThreadPriority.Normal,
                    -1);
            }
        }

    }

    /// <summary>
    /// Same first-match scan as GetIDByURL, over the star map.
    /// </summary>
    uint GetStarKeyByURL(string url)
  {
        foreach(KeyValuePair<uint, string> va in mStarURLs)
        {
            if (va.Value.CompareTo(url) == 0)
                return va.Key;
        }
        return 0;
  }


  private void DownloadStarByKey(WWWRequestHandle handler)
  {
        if (!mStarTextures.ContainsKey(handler.url))
        {
            var data = handler.RetainAsBytes();
            Texture2D tex2d = RetainTexture(ref data);

            string url = handler.url;
            string key;
            int idx = url.LastIndexOf('/', url.Length - 1);
            // The plain last path segment, matching the key GetStarPortrait reads.
            key = url.Substring(idx + 1);
            Utility.SaveFile("/StarRacePic", key, data);

            mStarTextures[handler.url] = tex2d;
          
            uint id = GetStarKeyByURL(handler.url);
			using (IEnumerator<KeyValuePair<uint, UITexture>> ie = m_StarRefTextures.GetEnumerator())
            {
                while (ie.MoveNext())
                {
                    if (ie.Current.Key == id && ie.Current.Value != null)
                    {
                        ie.Current.Value.mainTexture = tex2d;
                        ie.Current.Value.enabled = false;
                        ie.Current.Value.enabled = true;
                    }
                }
            }

            int i = 0;
            while (i < m_StarRefTextures.Count)
            {
                if (m_StarRefTextures.Keys[i] == id)
                {
                    m_StarRefTextures.RemoveAt(i);
                }
                else
                    i++;
            }
        }
        handler.Release();
    }
    /// <summary>
    /// Mirrors DownloadByIDError for the star widget queue.
    /// </summary>
    private void DownloadStarByKeyError(WWWRequestHandle handler)
    {
        uint id = GetStarKeyByURL(handler.url);
        int i = 0;
        while (i < m_StarRefTextures.Count)
        {
            if (m_StarRefTextures.Keys[i] == id)
            {
                UITexture tex = m_StarRefTextures.Values[i];
                if (tex != null)
                {
                    tex.enabled = false;
                    tex.enabled = true;
                }
                m_StarRefTextures.RemoveAt(i);
            }
            else
                i++;
        }
        handler.Release();
    }
}
