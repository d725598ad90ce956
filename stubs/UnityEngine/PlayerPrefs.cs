// Stand-in of the Unity engine (UnityEngine): player preferences, kept in a file (Persistent/PlayerPrefs.txt beside the assemblies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps all preferences in one dictionary, read lazily from the file, with each value prefixed
    /// by its type, so a getter gives its default for a key of another type; escaping keeps tabs
    /// and line breaks from splitting a file line.
    /// </summary>
    public sealed class PlayerPrefs
    {
        // key -> "i:123", "f:1.5" or "s:text"
        static Dictionary<string, string> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values != null)
                    return s_Values;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                            s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static string GetString(string key)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : "";
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Unlike Unity, which writes to disk on Save or on quit, each set here rewrites the
            // whole file.
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in Values)
                sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        // Forgets every key, in memory and in the file (between tests).
        internal static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
