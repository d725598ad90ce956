/*
 * Describes one scene transition: the target scene type, fade colours and timings, a background
 * name, a minimum transition time, whether tips show, and the completion and custom-loading
 * callbacks.
 */
using UnityEngine;

public struct SceneLoadingDesc
{
	public ESceneType sceneType;
	public Color FadeInitColor;
	public Color FadeOutColor;
	public float FadeOutTime;
	public float FadeInTime;
    public float DelayFadeIn;
    public string m_BG;
	public float MinTimeForTransition;
	public bool bShowTips;
	public OnSceneTransitionComplete CompleteCallback;
    public OnCustomLoading CustomLoadingCallback;

    /// <summary>
    /// Defaults are a transparent black start colour, an opaque black fade-out, 0.2-second fades
    /// with no delay, and tips off.
    /// </summary>
    public void	Reset()
	{
        sceneType = ESceneType.ST_Game;
        FadeInitColor = new Color(0f,0f,0f,0f);
		FadeOutColor = Color.black;
		FadeOutTime = 0.2f;
		FadeInTime = 0.2f;
		DelayFadeIn = 0.0f;
		MinTimeForTransition = 0.0f;
		bShowTips = false;
		CompleteCallback = null;
		m_BG = string.Empty;
	}
}
