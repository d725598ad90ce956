/*
 * Inspector-set gradient color pairs that ChaScoreAnim indexes by combo count.
 */
using UnityEngine;

[System.Serializable]
public class GradientColor
{
	public Color upColor = Color.white;
	public Color downColor = Color.white;
}

public class ChaColorCfg : MonoBehaviour {
	
	public GradientColor[] chaColors;
}
