/*
 * Loads one clip per RockModeSoundEffect value from the RockFall sound folder into a dictionary on
 * the shared manager, plays a clip by type through PlaySfx, and on unload moves every stored clip
 * into the caller's list and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 落石模式的音效 (Sounds/RockFall/名字)
/// </summary>
public partial class ssAudioManager
{
    private Dictionary<RockModeSoundEffect, AudioClip> mRockFallEffects = new Dictionary<RockModeSoundEffect, AudioClip>();

    public void LoadRockFallEffect()
    {
        foreach (RockModeSoundEffect type in Enum.GetValues(typeof(RockModeSoundEffect)))
        {
            // A missing or non-clip resource is stored as null, so its key still exists.
            mRockFallEffects[type] = Resources.Load("Sounds/RockFall/" + type.ToString()) as AudioClip;
        }
    }

    public static void PlayRockFallEffect(RockModeSoundEffect type)
    {
        AudioClip clip;
        if (Instance.mRockFallEffects.TryGetValue(type, out clip))
        {
            PlaySfx(clip, false, 1f);
        }
    }

    partial void UnLoadRockFallEffects(List<AudioClip> clips)
    {
        clips.AddRange(mRockFallEffects.Values);
        mRockFallEffects.Clear();
    }
}
