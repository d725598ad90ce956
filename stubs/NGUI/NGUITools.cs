// Replacement of NGUI (outside UI library): NGUITools' helpers and NGUIDebug's log; sounds play on the
// engine stand-in's plain AudioSource.
using UnityEngine;

public static class NGUITools
{
    static float mSoundVolume = 1f;
    static AudioSource mSource;

    // The volume of the UI's sounds (0: silent).
    public static float soundVolume
    {
        get { return mSoundVolume; }
        set { mSoundVolume = Mathf.Clamp01(value); }
    }

    public static void PlaySound(AudioClip clip)
    {
        PlaySound(clip, 1f, 1f);
    }

    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null || volume * mSoundVolume <= 0.01f)
            return;
        if (mSource == null)
        {
            GameObject go = new GameObject("_NGUITools sound");
            Object.DontDestroyOnLoad(go);
            mSource = go.AddComponent<AudioSource>();
        }
        mSource.clip = clip;
        mSource.pitch = pitch;
        mSource.Play();
    }

    // Destroys a component, or a game object after taking it out of its parent at once.
    public static void Destroy(Object obj)
    {
        if (obj == null)
            return;
        GameObject go = obj as GameObject;
        if (go != null)
            go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }
}
