// Stand-in of the Unity engine (UnityEngine): Resources.Load reads views (.view, see View.cs), text assets (.txt,
// .bytes, …), animation clips (.anim: keys and events, else a placeholder, see Animation.cs) and placeholders of art and
// sound (.png, .wav, … : any content) from Assets/Resources, that is
// src/Assets/Resources copied beside the assemblies by the build.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".tga", ".psd" };
        static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3" };
        static readonly string[] AnimationExtensions = { ".anim" };

        internal static string Root
        {
            get { return Path.Combine(Application.dataPath, "Resources"); }
        }

        // The asset at that path (without extension) under Resources, the same object until it is unloaded; null if none.
        public static Object Load(string path)
        {
            Object asset;
            if (s_Loaded.TryGetValue(path, out asset) && asset)
                return asset;
            string file = Find(path);
            if (file == null)
                return null;
            asset = Read(file);
            asset.name = Path.GetFileNameWithoutExtension(path);
            s_Loaded[path] = asset;
            return asset;
        }

        static string Find(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir))
                return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == name)
                    return file;
            return null;
        }

        static Object Read(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".view")
                return View.Load(file);
            if (Array.IndexOf(TextExtensions, ext) >= 0)
                return new TextAsset(File.ReadAllBytes(file));
            // art and sound: placeholders (nothing is drawn or played)
            if (Array.IndexOf(ImageExtensions, ext) >= 0)
                return new Texture2D(4, 4, TextureFormat.RGB24, false);
            if (Array.IndexOf(SoundExtensions, ext) >= 0)
                return new AudioClip();
            if (Array.IndexOf(AnimationExtensions, ext) >= 0)
                return AnimationClip.Read(File.ReadAllText(file));
            throw new NotSupportedException("Resources.Load: no reader for " + file);
        }

        // Every asset in that folder of Resources and below.
        public static Object[] LoadAll(string path)
        {
            List<Object> all = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    all.Add(Load(relative.Substring(0, relative.Length - Path.GetExtension(relative).Length)));
                }
            return all.ToArray();
        }

        // The next Load reads the file again.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Loaded))
                if (ReferenceEquals(pair.Value, assetToUnload))
                    s_Loaded.Remove(pair.Key);
        }

        // Nothing to free here; completes at the end of the frame.
        public static AsyncOperation UnloadUnusedAssets()
        {
            return PlayerLoop.EndOfFrameOperation();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return new System.Text.UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); }
        }
    }
}
