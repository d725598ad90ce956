/*
 * Owns one looping music source and up to twelve effect sources on a persistent root object.
 * Instance creates this lazily and recreates it if the root has been destroyed. Mute and volumes
 * are static fields, while the BGM and SFX switches live in PlayerPrefs; ApplyVolume pushes them
 * onto the sources. Effect clips are cached by enum name under Sounds/Effect, and voices are
 * loaded per racer and language. UnLoadVoicesAndEffects stops the effects and unloads both caches.
 * Update must be called regularly for new music to fade in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 背景音乐
public enum BGStatus
{
    BGS_LOADING,
    BGS_GARAGE,
    BGS_GAME_INFINITE,
    BGS_GAME_AWARD_LEVEL,
    BGS_GAME_END,
    BGS_GAME_Tutor,
}

// 音效 (Sounds/Effect/名字)
public enum SoundEffectType
{
    NONE,
    ESET_EAT_GOLD,
    ESET_EAT_BIGGOLD,
    ESET_EAT_BIGGOLD1,
    ESET_EAT_BIGGOLD2,
    ESET_EAT_RUBY,
    ESET_EAT_TRAFFIC_BARRIER,
    ESET_MISSILE,
    ESET_MORPH,
    ESET_ADDOIL_EFFECT,
    ESET_ENTER_AWARD_LEVEL,
    ESET_LEAVE_AWARD_LEVEL,
}

// 赛车手的语音 (Sounds/UI/语言/名字赛车手ID)
public enum VoiceType
{
    NONE,
    EVT_ADDOIL,
    EVT_POSESS,
    EVT_GAMEEND,
    EVT_END_TUTORIAL,
    VOICE_CHA1,
    VOICE_CHA2,
    VOICE_CHA3,
    VOICE_CHA4,
    VOICE_CHA5,
    VOICE_CHA6,
    VOICE_CHA7,
    VOICE_CHA8,
    VOICE_CHA9,
}

/// <summary>
/// 声音: 一个背景音乐源和一组音效源, 开关存在 PlayerPrefs; ssGame.Update 每帧调 Update (背景音乐淡入)
/// </summary>
public partial class ssAudioManager
{
    /// <summary>
    /// Caps the number of effect sources; once all are busy, GetSfxSource reuses one from the front
    /// of the list.
    /// </summary>
    private const int MaxSfxSources = 12;
    private const float BGMFadeInTime = 1.0f;

    private static ssAudioManager sInstance = null;

    public static ssAudioManager Instance
    {
        get
        {
            // !mRoot catches a root destroyed by Unity while the C# object still exists. The
            // replacement starts with empty caches and an empty pause list, but the static volumes
            // carry over.
            if (sInstance == null || !sInstance.mRoot)
            {
                sInstance = new ssAudioManager();
            }
            return sInstance;
        }
    }

    private static bool sMute = false;
    private static float sBgmVolume = 1f;
    private static float sSfxVolume = 1f;

    private GameObject mRoot;
    private AudioSource mBGMSource;
    private List<AudioSource> mSfxSources = new List<AudioSource>();
    private List<AudioSource> mPausedSources = new List<AudioSource>();
    private float mBGMFade = 1f;
    private float mLastUpdateTime;

    private Dictionary<SoundEffectType, AudioClip> mEffects = new Dictionary<SoundEffectType, AudioClip>();
    private Dictionary<VoiceType, AudioClip> mVoices = new Dictionary<VoiceType, AudioClip>();

    private ssAudioManager()
    {
        mRoot = new GameObject("ssAudioManager");
        UnityEngine.Object.DontDestroyOnLoad(mRoot);
        mBGMSource = mRoot.AddComponent<AudioSource>();
        mBGMSource.loop = true;
        // Seeds the fade clock so the first Update measures its delta from construction.
        mLastUpdateTime = Time.realtimeSinceStartup;
    }

    #region 开关和音量

    public bool EnableBGM
    {
        // Both switches default to on when no preference is stored.
        get { return PlayerPrefs.GetInt("EnableBGM", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("EnableBGM", value ? 1 : 0);
            ApplyVolume();
        }
    }

    public bool EnableSfx
    {
        get { return PlayerPrefs.GetInt("EnableSfx", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("EnableSfx", value ? 1 : 0);
            ApplyVolume();
        }
    }

    public static bool Mute
    {
        get { return sMute; }
        set
        {
            sMute = value;
            Instance.ApplyVolume();
        }
    }

    public static float BgmVolume
    {
        get { return sBgmVolume; }
        set
        {
            sBgmVolume = value;
            Instance.ApplyVolume();
        }
    }

    public static float SfxVolume
    {
        get { return sSfxVolume; }
        set
        {
            sSfxVolume = value;
            Instance.ApplyVolume();
        }
    }

    private void ApplyVolume()
    {
        mBGMSource.mute = sMute || !EnableBGM;
        // Music volume is scaled by the current fade factor. Effect volumes are not touched here;
        // each is set when it plays in PlayAudioClipWithSource.
        mBGMSource.volume = sBgmVolume * mBGMFade;
        foreach (AudioSource source in mSfxSources)
        {
            source.mute = sMute || !EnableSfx;
        }
    }

    // 暂停: 正在播放的声音停下, 恢复时接着播放
    public static void Pause(bool bPause)
    {
        ssAudioManager mgr = Instance;
        if (bPause)
        {
            // Music is handled together with the effects. Only sources playing at this moment are
            // recorded, so resuming does not start sources that were idle.
            List<AudioSource> all = new List<AudioSource>(mgr.mSfxSources);
            all.Add(mgr.mBGMSource);
            foreach (AudioSource source in all)
            {
                if (source && source.isPlaying)
                {
                    source.Stop();
                    mgr.mPausedSources.Add(source);
                }
            }
        }
        else
        {
            foreach (AudioSource source in mgr.mPausedSources)
            {
                if (source)
                {
                    source.Play();
                }
            }
            mgr.mPausedSources.Clear();
        }
    }

    #endregion

    #region 背景音乐

    public static void PlayBGM(BGStatus status, bool loop)
    {
        ssAudioManager mgr = Instance;
        mgr.mBGMSource.Stop();
        mgr.mBGMSource.clip = Resources.Load("Sounds/BGM/" + status.ToString()) as AudioClip;
        mgr.mBGMSource.loop = loop;
        // Each new track starts silent. Update raises the fade by delta/BGMFadeInTime, reaching
        // full volume after one second of real time.
        mgr.mBGMFade = 0f;
        mgr.ApplyVolume();
        mgr.mBGMSource.Play();
    }

    public static void StopBGM()
    {
        Instance.mBGMSource.Stop();
    }

    // 背景音乐淡入
    public void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = now - mLastUpdateTime;
        mLastUpdateTime = now;
        if (mBGMFade < 1f)
        {
            // Example: a fade of 0.25 and a 0.5 s frame give min(1, 0.75) = 0.75, so the volume
            // becomes 0.75 times sBgmVolume.
            mBGMFade = Mathf.Min(1f, mBGMFade + delta / BGMFadeInTime);
            mBGMSource.volume = sBgmVolume * mBGMFade;
        }
    }

    #endregion

    #region 音效

    // 一个空闲的音效源 (都在播放时停掉最早的)
    private AudioSource GetSfxSource()
    {
        foreach (AudioSource source in mSfxSources)
        {
            // Sources stopped by Pause are idle but still held for resuming, so they are skipped.
            if (!source.isPlaying && !mPausedSources.Contains(source))
            {
                return source;
            }
        }
        if (mSfxSources.Count < MaxSfxSources)
        {
            AudioSource source = mRoot.AddComponent<AudioSource>();
            mSfxSources.Add(source);
            return source;
        }
        // When all sources are busy, the source at the front is stopped, moved to the end and
        // reused, so reuse cycles through the list in order.
        AudioSource oldest = mSfxSources[0];
        mSfxSources.RemoveAt(0);
        mSfxSources.Add(oldest);
        oldest.Stop();
        return oldest;
    }

    public static AudioSource PlaySfx(AudioClip clip, bool loop, float volume = 1f)
    {
        ssAudioManager mgr = Instance;
        AudioSource source = mgr.GetSfxSource();
        mgr.PlayAudioClipWithSource(source, clip, loop, volume);
        return source;
    }

    public static void PlaySfxOnce(string path)
    {
        PlaySfx(Resources.Load(path) as AudioClip, false, 1f);
    }

    public static void StopAllSoundSfx()
    {
        ssAudioManager mgr = Instance;
        foreach (AudioSource source in mgr.mSfxSources)
        {
            source.Stop();
        }
        // Removes effect sources from the pause list so a later unpause does not restart them; a
        // paused music source stays in the list.
        mgr.mPausedSources.RemoveAll(delegate(AudioSource s) { return s != mgr.mBGMSource; });
    }

    public void PlayAudioClipWithSource(AudioSource source, AudioClip clip, bool loop, float volume)
    {
        if (source == null)
        {
            return;
        }
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        source.volume = volume * sSfxVolume;
        // Mute is reapplied on every play, so newly created sources follow the current switches.
        source.mute = sMute || !EnableSfx;
        source.Play();
    }

    public AudioSource playEffect(SoundEffectType type, Vector3 pos, bool loop = false)
    {
        AudioClip clip;
        if (!mEffects.TryGetValue(type, out clip))
        {
            clip = Resources.Load("Sounds/Effect/" + type.ToString()) as AudioClip;
            mEffects[type] = clip;
        }
        return PlaySfx(clip, loop, 1f);
    }

    public void playVoice(VoiceType type, Vector3 pos)
    {
        AudioClip clip;
        // Voices play only if LoadCharacterAudio has loaded them.
        if (mVoices.TryGetValue(type, out clip))
        {
            PlaySfx(clip, false, 1f);
        }
    }

    // 比赛开始前加载音效
    public void LoadSoundEffect()
    {
        foreach (SoundEffectType type in Enum.GetValues(typeof(SoundEffectType)))
        {
            if (type != SoundEffectType.NONE)
            {
                mEffects[type] = Resources.Load("Sounds/Effect/" + type.ToString()) as AudioClip;
            }
        }
    }

    // 当前赛车手当前语言的语音
    public void LoadCharacterAudio(uint racerID)
    {
        // Any language other than Chinese uses the English folder. For example, EVT_ADDOIL for
        // racer 3 in Chinese loads Sounds/UI/Chinese/EVT_ADDOIL3.
        string language = Localization.instance.currentLanguage == "Chinese" ? "Chinese/" : "English/";
        mVoices.Clear();
        foreach (VoiceType type in Enum.GetValues(typeof(VoiceType)))
        {
            if (type != VoiceType.NONE)
            {
                mVoices[type] = Resources.Load("Sounds/UI/" + language + type.ToString() + racerID) as AudioClip;
            }
        }
    }

    // 离开比赛: 放掉语音和音效
    public void UnLoadVoicesAndEffects()
    {
        StopAllSoundSfx();
        List<AudioClip> clips = new List<AudioClip>(mEffects.Values);
        clips.AddRange(mVoices.Values);
        // The list is gathered before clearing so the rock-fall part can add its clips. If that
        // partial method has no implementation, C# drops the call.
        UnLoadRockFallEffects(clips);
        foreach (AudioClip clip in clips)
        {
            if (clip != null)
            {
                // Null entries from missing files are skipped.
                Resources.UnloadAsset(clip);
            }
        }
        mEffects.Clear();
        mVoices.Clear();
    }

    // 落石模式的音效 (ssAudioManagerRockFall.cs)
    partial void UnLoadRockFallEffects(List<AudioClip> clips);

    // 下载的音效 (赛车的声音)
    public static void LoadClip(string url, ResManagerEventDelegate callback, ThreadPriority priority)
    {
        ResourceManager.Instance.RequestWWW(url, callback, null, priority);
    }

    #endregion
}
