/*
 * Drives a lens flare on a child named CarGlow. The flare grows and brightens as the camera's
 * horizontal view lines up against this object's forward axis, so it shows when the camera faces
 * the object's front.
 */
using UnityEngine;

public class ssFakeLensflareNew : MonoBehaviour {
	
	Transform thisTrans;
	Transform camTrans;
	Transform lensflareTrans;
	Material lensflareMat;
	public AnimationCurve strengthcurve;
	
	private GameObject LLight;
	private GameObject RLight;
	
	private float dotResult = 1.0f;
	private Color originalColor;
	
	private float alphaStrength = 1.0f;
	
	private Vector3 originalScale;
	
	void Start () {
		thisTrans = transform;
		camTrans = Camera.main.transform;
		
		if (transform.childCount > 0)
		{
			// If several children are named CarGlow, the last one found wins.
			foreach(Transform child in transform)
			{
				if (child.gameObject.name == "CarGlow")
				{
					lensflareTrans = child;
					lensflareMat = child.renderer.material;
					originalColor = lensflareMat.GetColor("_AlphaColor");
					originalColor.a = 1.0f;
					originalScale = lensflareTrans.localScale;
				}
			}
		}
		else
		{
			ssLogger.Log("There is no lensflare");
		}
	}
	
	void Update () {
		
		if (ssGame.Paused)
        {
            return;
        }
		
		Vector3 camForwardXZ = camTrans.forward;
		camForwardXZ.y = 0.0f;
		// The forward axis is negated, so the flare peaks when the camera looks back toward the
		// object's front.
		dotResult = Mathf.Max(Vector3.Dot(camForwardXZ, -thisTrans.forward), 0.0f);
		
		// The curve output is capped at 1.5, so for example 2.0 becomes 1.5.
		alphaStrength = Mathf.Min(strengthcurve.Evaluate(dotResult), 1.5f);
		
		lensflareTrans.LookAt(camTrans);
		// Width tracks the dot result while height and depth keep their original size.
		lensflareTrans.localScale = Vector3.Scale(new Vector3(dotResult, 1, 1), originalScale);
		
		lensflareMat.SetColor("_AlphaColor", originalColor * new Color(alphaStrength, alphaStrength, alphaStrength, alphaStrength));
	}

	
}
