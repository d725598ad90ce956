/*
 * Inspector settings for vehicles: burnout and start-shake effect paths with their timings, audio
 * names and animation clips.
 */
using UnityEngine;

/// <summary>
/// Vehicle基础配置
/// </summary>
public class BaseVehicleCfg : MonoBehaviour
{

	public string BurnoutEffectPath = "Effect/Burnout";
	public float BurnoutLastTime = 2.5f;
	public string StartShakingEffectPath = "Effect/Start";
	public float startDelayTime = 1.0f;
	public float startLifeTime = 1.0f;
	public string[] AndioNames;
	public AnimationClip[] Animations;
}
