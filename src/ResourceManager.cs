/*
 * Downloads URLs one at a time through Unity's WWW and caches the results by URL with reference
 * counts. RequestWWW appends a WWWRequestHandle to a first-in-first-out queue. Update, which must
 * be called regularly, starts the head request, polls it, and on success parks the finished WWW in
 * fetchedWWWMap before invoking the handle's callback. A later Retain call turns that WWW into one
 * typed object, disposes the WWW and moves the entry into fetchedResourceMap, where Retain and
 * Release count references. Handles are thin wrappers that route each call back to the singleton
 * by their URL.
 */
using System;
using System.Xml.Serialization;

using System.Collections.Generic;

using UnityEngine;

#region WWWRequestHandle
/// <summary>
/// Caller-side token for one queued download that holds no data itself, so handles with the same
/// url reach the same cached resource.
/// </summary>
public class WWWRequestHandle
{
    public string url;

    /// <summary>
    /// Invoked by Update with this handle once the download finishes or the url is already cached;
    /// Abort clears it while the request is still queued.
    /// </summary>
    public ResManagerEventDelegate completeCallback;
    /// <summary>
    /// Invoked on a download error other than cancellation; when it is null, Update calls Release
    /// instead.
    /// </summary>
    public ResManagerEventDelegate errorCallback;

    /// <summary>
    /// Set by Update just before the complete callback runs.
    /// </summary>
    public bool IsDone;

    public string error;

    /// <summary>
    /// Copied to the WWW's threadPriority when the request starts.
    /// </summary>
    public ThreadPriority priority = ThreadPriority.Normal;

    public int version;

    public void Abort()
    {
        ResourceManager.Instance.Abort(this);
    }

    /// <summary>
    /// The first Retain on a url fixes the resource type, and each call adds one reference that a
    /// later Release removes.
    /// </summary>
    public byte[] RetainAsBytes()
    {
        return ResourceManager.Instance.RetainAsBytes(url);
    }

    public AssetBundle RetainAsAssetBundle()
    {
        return ResourceManager.Instance.RetainAsAssetBundle(url);
    }

    public string RetainAsText()
    {
        return ResourceManager.Instance.RetainAsText(url);
    }

    public Texture2D RetainAsTexture()
    {
        return ResourceManager.Instance.RetainAsTexture(url);
    }

    public AudioClip RetainAsAudioClip(bool threeD, bool streaming)
    {
        return ResourceManager.Instance.RetainAsAudioClip(url, threeD, streaming);
    }

    /// <summary>
    /// Reports 0 while queued, the live WWW progress while downloading, and 1 once the handle has
    /// left the queue.
    /// </summary>
    public float Progress
    {
        get
        {
            return ResourceManager.Instance.QueryProgress(this);
        }
    }

    /// <summary>
    /// Removes one reference from the cached resource for url; a url that was never retained is
    /// ignored.
    /// </summary>
    public void Release()
    {
        ResourceManager.Instance.Release(url);
    }
}
#endregion

public class ResourceManager
{
    /// <summary>
    /// Chooses which WWW accessor SetObj reads and which field GetObj and Release use.
    /// </summary>
    public enum EType
    {
        bytes,
        assetbundle,
        audioclip,
        text,
        texture
    }

    /// <summary>
    /// Created on first access and kept in sInstance afterwards.
    /// </summary>
    public static ResourceManager Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new ResourceManager();

            return sInstance;
        }
    }

    /// <summary>
    /// The header read from the start of rawBytes gives a record count, then that many T objects
    /// are each loaded from the same buffer in turn, in file order; a count of zero yields an empty
    /// array.
    /// </summary>
    public static T[] GetTDRData<T>(byte[] rawBytes) where T : SSRes.tsf4g_csharp_interface, new()
    {
        tsf4g_tdr_csharp.TdrReadBuf buffer = new tsf4g_tdr_csharp.TdrReadBuf(ref rawBytes, rawBytes.Length);
        buffer.disableEndian();
        tsf4g_tdr_csharp.TResHeadAll resFile = new tsf4g_tdr_csharp.TResHeadAll();
        resFile.load(ref buffer);
        int resNum = resFile.mHead.iCount;
        T[] result = new T[resNum];

        for (int i = 0; i < resNum; i++)
        {
            result[i] = new T();
            result[i].load(ref buffer);
        }
        return result;
    }

    /// <summary>
    /// For fileName "Item" the result is streamingAssetsPath + "/Item.bytes".
    /// </summary>
    public static string GetTDRDataPath(string fileName)
    {
        return string.Format("{0}/{1}.{2}", Application.streamingAssetsPath, fileName, "bytes");
    }

    #region Public Function
    /// <summary>
    /// Aborts each queued or running request whose completeCallback equals the given delegate. The
    /// index only advances when nothing was removed, because Abort takes the matched handle out of
    /// the list and the next item slides into slot i.
    /// </summary>
    public void CancelRequest(ResManagerEventDelegate completeCallback)
    {
        int i = 0;
        for (; i < fetchingQueue.Count; )
        {
            if (fetchingQueue[i].completeCallback == completeCallback)
            {
                fetchingQueue[i].Abort();
            }
            else
            {
                i++;
            }
        }
    }

    /// <summary>
    /// Only enqueues; nothing is fetched until Update reaches this handle, and requests are served
    /// in queue order. A null url is logged and yields null.
    /// </summary>
    public WWWRequestHandle RequestWWW(string url, ResManagerEventDelegate completeCallback, ResManagerEventDelegate errorCallback, ThreadPriority priority = ThreadPriority.Normal, int version = -1)
    {
        if (url == null)
        {
            ssLogger.LogError("ResourceManager::RequestWWW() url is null");
            return null;
        }
        WWWRequestHandle handle = new WWWRequestHandle();
        handle.version = version;
        handle.url = url;
        handle.priority = priority;
        handle.completeCallback = completeCallback;
        handle.errorCallback = errorCallback;
        fetchingQueue.Add(handle);

        return handle;
    }

    /// <summary>
    /// The running request sits at fetchingQueue[0], since Update only starts the head and only
    /// pops index 0, so RemoveAt(0) removes this handle after its WWW is disposed. A queued handle
    /// loses its callbacks and is removed by reference.
    /// </summary>
    public void Abort(WWWRequestHandle handle)
    {
        if (handle == null)
            return;

        if (workingRequest == handle) //正在等待阶段
        {
            workingWWW.Dispose();
            workingWWW = null;
            workingRequest = null;
            fetchingQueue.RemoveAt(0);
        }
        else //队列就绪阶段
        {
            handle.completeCallback = null;
            handle.errorCallback = null;
            fetchingQueue.Remove(handle);
        }
    }

    public float QueryProgress(WWWRequestHandle handle)
    {
        if (handle == null)
        {
            return 0.0f;
        }
        if (workingRequest == handle)
        {
            return workingWWW.progress;
        }
        else //放在请求队列中或者完成了
        {
            // Any handle not in the queue is reported as finished, including one that ended with
            // an error.
            if (fetchingQueue.Contains(handle))
            {
                return 0.0f;
            }
            else
            {
                return 1.0f;
            }
        }
    }
    #endregion

    #region Private Function
    /// <summary>
    /// Looks in the typed cache first, so once converted, later calls only add a reference and
    /// ignore type, threeD and streaming. Otherwise the raw WWW is converted per type, stored under
    /// url with one reference, then disposed and dropped, so conversion happens at most once per
    /// download. An unfetched url is logged and gives null.
    /// </summary>
    FetchedResourceRef RetainInternal(string url, EType type, bool threeD = false, bool streaming = false)
    {
        FetchedResourceRef fetchedRes = FindFetchedRes(url);
        WWW fetchedWWW = FindFetchedWWW(url);

        if (fetchedRes == null && fetchedWWW == null)
        {
            ssLogger.Log("attempt to retain an unfetched resource, url: " + url);
            return null;
        }
        else if (fetchedRes != null)
        {
            fetchedRes.AddRef();
            return fetchedRes;
        }
        else if (fetchedWWW != null)
        {
            FetchedResourceRef newRes = new FetchedResourceRef();
            newRes.type = type;
            newRes.SetObj(fetchedWWW, threeD, streaming);

            newRes.AddRef();

            fetchedResourceMap[url] = newRes;
            fetchedWWW.Dispose();
            fetchedWWWMap.Remove(url);

            return newRes;
        }

        // Reached by no input, as the three branches above cover every null combination.
        throw new System.Exception("entering impossible code path");
    }

    public byte[] RetainAsBytes(string url)
    {
        return RetainInternal(url, EType.bytes).bytes;
    }

    public AssetBundle RetainAsAssetBundle(string url)
    {
        return RetainInternal(url, EType.assetbundle).assetBundle;
    }

    public AudioClip RetainAsAudioClip(string url, bool threeD, bool streaming)
    {
        return RetainInternal(url, EType.audioclip, threeD, streaming).audioClip;
    }

    public string RetainAsText(string url)
    {
        return RetainInternal(url, EType.text).text;
    }

    public Texture2D RetainAsTexture(string url)
    {
        return RetainInternal(url, EType.texture).texture;
    }

    /// <summary>
    /// When the count reaches zero the typed object is freed and the url forgotten, so a later
    /// Retain on it returns null until the url is requested again.
    /// </summary>
    public void Release(string url)
    {
        FetchedResourceRef fetchedRes = FindFetchedRes(url);
        if (fetchedRes == null)
            return;

        int refCount = fetchedRes.Release();
        if (refCount <= 0)
            fetchedResourceMap.Remove(url);
    }

    public void ReleaseResOf(EType resType)
    {
        // Keys are gathered first because Release can remove entries, which would break
        // enumeration of fetchedResourceMap; each matching url loses one reference, not all of
        // them.
        List<string> markRemoveItems = new List<string>();
        foreach(string url in fetchedResourceMap.Keys)
        {
            if(fetchedResourceMap[url].type == resType)
            {
                markRemoveItems.Add(url);
            }
        }

        foreach(string markUrl in markRemoveItems)
        {
            Release(markUrl);
        }
    }
    #endregion

    #region Private Function
    FetchedResourceRef FindFetchedRes(string url)
    {
        // Needed because Dictionary.ContainsKey throws on a null key.
        if (url == null)
            return null;

        return fetchedResourceMap.ContainsKey(url) ? fetchedResourceMap[url] : null;
    }

    WWW FindFetchedWWW(string url)
    {
        if (url == null)
            return null;

        return fetchedWWWMap.ContainsKey(url) ? fetchedWWWMap[url] : null;
    }
    #endregion

    #region Private Data
    /// <summary>
    /// Holds the single typed object made from one finished download plus its reference count; only
    /// the field chosen by type is filled.
    /// </summary>
    class FetchedResourceRef
    {
        public EType type;

        public byte[] bytes;

        public AssetBundle assetBundle;

        public AudioClip audioClip;

        public string text;

        public Texture2D texture;

        int refCount = 0;

        /// <summary>
        /// Unknown type values fall back to bytes, as in SetObj and Release.
        /// </summary>
        public object GetObj()
        {
            switch (type)
            {
                case EType.assetbundle: return assetBundle;
                case EType.audioclip: return audioClip;
                case EType.text: return text;
                case EType.texture: return texture;
                case EType.bytes:
                default: return bytes;
            }
        }

        public void SetObj(WWW www, bool threeD, bool streaming)
        {
            switch (type)
            {
                case EType.assetbundle: assetBundle = www.assetBundle; break;
                // The only place threeD and streaming are used.
                case EType.audioclip: audioClip = www.GetAudioClip(threeD, streaming); break;
                case EType.text: text = www.text; break;
                case EType.texture: texture = www.texture; break;
                case EType.bytes:
                default: bytes = www.bytes; break;
            }
        }

        public int AddRef()
        {
            return ++refCount;
        }

        /// <summary>
        /// At zero an asset bundle is unloaded with Unload(true), which also destroys objects
        /// loaded from it; other types just drop their reference.
        /// </summary>
        public int Release()
        {
            if (--refCount <= 0)
            {
                switch (type)
                {
                    case EType.assetbundle:
                        if(assetBundle != null)
                            assetBundle.Unload(true);
                        assetBundle = null;
                        break;
                    case EType.audioclip:
                        audioClip = null;
                        break;
                    case EType.text:
                        text = null;
                        break;
                    case EType.texture:
                        texture = null;
                        break;
                    case EType.bytes:
                    default:
                        bytes = null;
                        break;
                }
            }
            return refCount;
        }

        public int DebugGetRefCount()
        {
            return refCount;
        }
    }

    /// <summary>
    /// Url to retained typed resource.
    /// </summary>
    Dictionary<string, FetchedResourceRef> fetchedResourceMap = new Dictionary<string, FetchedResourceRef>();

    /// <summary>
    /// Url to finished WWW not yet retained; the entry leaves on its first Retain.
    /// </summary>
    Dictionary<string, WWW> fetchedWWWMap = new Dictionary<string, WWW>();

    /// <summary>
    /// Pending handles in order; index 0 is the running request while workingRequest is set.
    /// </summary>
    List<WWWRequestHandle> fetchingQueue = new List<WWWRequestHandle>();

    /// <summary>
    /// Non-null while a download is in flight, together with workingWWW.
    /// </summary>
    WWWRequestHandle workingRequest;

    WWW workingWWW;

    static ResourceManager sInstance;
    #endregion

    #region Update

    public void Update()
    {
        if (workingRequest == null) //没有进行中的请求
        {
            if (fetchingQueue.Count > 0)
            {
                WWWRequestHandle request = fetchingQueue[0];
                // Skips the download when a raw or retained copy exists, without adding a
                // reference.
                if (HasResource(request.url))
                {
                    fetchingQueue.RemoveAt(0);
                    request.IsDone = true;
                    if (request.completeCallback != null)
                        request.completeCallback(request);
                    return;
                }

                workingRequest = request;

                // A negative version gives a fresh WWW; otherwise Unity's cache is keyed by url
                // and version.
                if (workingRequest.version < 0)
                {
                    workingWWW = new WWW(workingRequest.url);
                }
                else
                {
                    workingWWW = WWW.LoadFromCacheOrDownload(workingRequest.url, workingRequest.version);
                }
                workingWWW.threadPriority = workingRequest.priority;
            }
        }
        else //有正在进行中的请求
        {
            if (workingWWW.error != null) //小概率发生异常情况
            {
                // Cancellation is detected by the WWW error text; the handle is dropped without
                // calling errorCallback.
                if (workingWWW.error.Contains("WWW request was cancelled"))
                {
                    ssLogger.Log("ResourceCanceled: " + workingWWW.url);
                    workingRequest.Release();
                    workingWWW = null;
                    workingRequest = null;
                    fetchingQueue.RemoveAt(0);
                }
                else
                {
                    ssLogger.Log("WWW download has error: " + workingWWW.error + " url: " + workingWWW.url);

                    // Working state is cleared and the queue popped before the callback, so a
                    // callback that requests or aborts sees no stale running request.
                    WWWRequestHandle localRequest = workingRequest;
                    localRequest.error = workingWWW.error;
                    workingWWW = null;
                    workingRequest = null;

                    fetchingQueue.RemoveAt(0);
                    if (localRequest.errorCallback != null)
                        localRequest.errorCallback(localRequest);
                    else
                        localRequest.Release();
                }
            }
            else if (workingWWW.isDone) //正在加载中的请求已在数据到达
            {
                workingRequest.IsDone = true;

                // Only urls starting with "http", which covers https, are counted.
                if (workingRequest.url.StartsWith("http"))
                {
                    Network.Instance.AddNetworkStatistic(workingRequest.url.Length, workingWWW.size);
                }

                // Replaces any earlier unretained WWW for the same url.
                fetchedWWWMap[workingRequest.url] = workingWWW;

                workingWWW = null;
                WWWRequestHandle localRequest = workingRequest;
                workingRequest = null;

                fetchingQueue.RemoveAt(0);
                if (localRequest.completeCallback != null)
                    localRequest.completeCallback(localRequest);
            }
        }
    }

    /// <summary>
    /// True for either cache stage, so a url that was fetched but never retained already counts.
    /// </summary>
    public bool HasResource(string url)
    {
        FetchedResourceRef fetchedRes = FindFetchedRes(url);
        WWW fetchedWWW = FindFetchedWWW(url);

        if (fetchedRes == null && fetchedWWW == null)
        {
            return false;
        }

        return true;
    }

    #endregion
}
