// Stand-in of the Unity engine (UnityEngine): downloads. A file (file:// or a path) is read, an http(s) address on
// this machine (127.0.0.1, localhost) is fetched; other hosts answer with an error, as with no network.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts the read or fetch in the constructor and exposes that task's state; bytes, text and
    /// size are empty until it succeeds.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        readonly string m_Url;
        readonly Task<byte[]> m_Task;

        public ThreadPriority threadPriority = ThreadPriority.Normal;

        public WWW(string url)
        {
            m_Url = url;
            m_Task = Fetch(url);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached: each call downloads again, unlike
            // Unity.
            return new WWW(url);
        }

        static Task<byte[]> Fetch(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                return Task.Run(delegate { return File.ReadAllBytes(path); });
            }
            if (uri.IsLoopback)
                return s_Http.GetByteArrayAsync(uri);
            return Task.FromException<byte[]>(new WebException("Could not resolve host: " + uri.Host));
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_Task.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        // null while loading and after success.
        public string error
        {
            get
            {
                if (m_Task.IsCanceled)
                    return "WWW request was cancelled";
                if (m_Task.IsFaulted)
                    return m_Task.Exception.InnerException.Message;
                return null;
            }
        }

        public byte[] bytes
        {
            get { return m_Task.IsCompleted && !m_Task.IsFaulted && !m_Task.IsCanceled ? m_Task.Result : new byte[0]; }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                // The texture stays 4 by 4 whatever the bytes, where Unity resizes it to the
                // image.
                Texture2D t = new Texture2D(4, 4, TextureFormat.RGB24, false);
                t.LoadImage(bytes);
                t.name = m_Url;
                return t;
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = m_Url;
            return clip;
        }

        public AssetBundle assetBundle
        {
            get
            {
                AssetBundle bundle = new AssetBundle();
                bundle.name = m_Url;
                return bundle;
            }
        }

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects)
        {
            m_Destroyed = true;
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
