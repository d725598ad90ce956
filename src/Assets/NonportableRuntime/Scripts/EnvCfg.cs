/*
 * Holds fog settings, a sky texture and a fade-in speed for one environment, and contains no
 * logic.
 */
using UnityEngine;

public class EnvCfg : MonoBehaviour 
{
	public float FadeInSpeed;
	
	public Color FogColor;
	public float FogDensity;
	public float FogStartDistance;
	public float FogEndDistance;
	
	public Texture2D skyTex;
}
