// Replacement of NGUI (outside UI library): the texts of the current language, read from its text asset
// (Resources/<language>, lines `key = value`) or from the newer copy that the game downloaded and saved.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Localization : MonoBehaviour
{
    const string LanguageKey = "Language";

    static Localization mInstance;

    public string startingLanguage = "Chinese";

    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    string mLanguage;

    // The scene's Localization, or a new one kept across scenes.
    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                UnityEngine.Object[] found = FindObjectsOfType(typeof(Localization));
                if (found.Length > 0)
                    mInstance = (Localization)found[0];
                else
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<Localization>();
                }
            }
            return mInstance;
        }
    }

    // The language in use (remembered in the player's preferences); setting it loads its texts and
    // tells every UILocalize.
    public string currentLanguage
    {
        get
        {
            if (mLanguage == null)
                Load(PlayerPrefs.HasKey(LanguageKey) ? PlayerPrefs.GetString(LanguageKey) : startingLanguage);
            return mLanguage;
        }
        set
        {
            if (mLanguage == value)
                return;
            Load(value);
            PlayerPrefs.SetString(LanguageKey, value);
            foreach (UILocalize loc in FindObjectsOfType(typeof(UILocalize)))
                loc.Localize();
        }
    }

    void Awake()
    {
        if (mInstance == null)
            mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
            mInstance = null;
    }

    // The text of the key in the current language; the key itself when it has none.
    public string Get(string key)
    {
        string value;
        if (currentLanguage != null && key != null && mDictionary.TryGetValue(key, out value))
            return value;
        return key;
    }

    public bool IsKeyValid(string key)
    {
        return currentLanguage != null && key != null && mDictionary.ContainsKey(key);
    }

    // How many keys start with the prefix.
    public int GetPrefixCount(string prefix)
    {
        int count = 0;
        if (currentLanguage != null)
            foreach (string key in mDictionary.Keys)
                if (key.StartsWith(prefix, StringComparison.Ordinal))
                    count++;
        return count;
    }

    // The version of the language's texts saved by SaveAndLoadLanguage; 0 while the shipped ones are used.
    public static int GetLanguageVersion(string language)
    {
        return PlayerPrefs.GetInt(VersionKey(language), 0);
    }

    // Keeps downloaded texts of a language (used instead of the shipped ones from now on) and loads them
    // if it is the current language.
    public static void SaveAndLoadLanguage(byte[] data, string language, int version)
    {
        PlayerPrefs.SetString(TextKey(language), Decode(data));
        PlayerPrefs.SetInt(VersionKey(language), version);
        if (instance.mLanguage == language)
            instance.Load(language);
    }

    static string TextKey(string language)
    {
        return "LanguageText_" + language;
    }

    static string VersionKey(string language)
    {
        return "LanguageVersion_" + language;
    }

    static string Decode(byte[] data)
    {
        return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
    }

    void Load(string language)
    {
        string text;
        if (PlayerPrefs.HasKey(TextKey(language)))
            text = PlayerPrefs.GetString(TextKey(language));
        else
        {
            TextAsset asset = Resources.Load(language) as TextAsset;
            if (asset == null)
            {
                Debug.LogError("Localization: no texts for the language " + language);
                return;
            }
            text = asset.text;
        }
        mDictionary = Parse(text);
        mLanguage = language;
    }

    // Lines `key = value`; blank lines and lines starting with // are skipped; \n in a value is a new line.
    static Dictionary<string, string> Parse(string text)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line.StartsWith("//") || eq < 0)
                continue;
            dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}

// Sets the text of the object's label (or the sprite name of its sprite) to the key's text in the current
// language, when it starts, when the key changes and when the language changes.
public class UILocalize : MonoBehaviour
{
    [SerializeField] string mKey;
    bool mStarted;

    public string key
    {
        get { return mKey; }
        set
        {
            mKey = value;
            if (mStarted)
                Localize();
        }
    }

    void Start()
    {
        mStarted = true;
        Localize();
    }

    internal void Localize()
    {
        if (string.IsNullOrEmpty(mKey))
            return;
        string value = Localization.instance.Get(mKey);
        UILabel label = GetComponent<UILabel>();
        UISprite sprite = GetComponent<UISprite>();
        if (label != null)
            label.text = value;
        else if (sprite != null)
            sprite.spriteName = value;
    }
}
