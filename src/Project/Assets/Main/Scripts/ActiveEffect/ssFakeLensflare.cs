/*
 * Draws a fake lens flare that faces the camera and grows with the camera's horizontal alignment
 * to the object's root forward axis. When the two point apart, it squeezes to zero width and
 * fades.
 */
using UnityEngine;

public class ssFakeLensflare : MonoBehaviour {
	
	Transform thisTrans;
	Transform camTrans;
	Material thisMaterial;
	public AnimationCurve strengthcurve;
	public GameObject frontLight;
	
	private GameObject LLight;
	private GameObject RLight;
	
	private float dotResult = 1.0f;
	private Color originalColor;
	
	private float alphaStrength = 1.0f;
	
	private Vector3 originalScale;
	private Transform root;
	
	void Start () {
		thisTrans = transform;
		camTrans = Camera.main.transform;
		thisMaterial = renderer.material;
		originalColor = thisMaterial.GetColor("_AlphaColor");
		originalColor.a = 1.0f;
		originalScale = transform.localScale;
		root = transform.root;		
	}
	
	void Update () {
		
		if (ssGame.Paused)
        {
            return;
        }
		
		Vector3 camForwardXZ = camTrans.forward;
		camForwardXZ.y = 0.0f;
		// The camera forward has y zeroed but is not renormalized, so pitch lowers the dot.
		// Negative values clamp to 0 and flatten the flare.
		dotResult = Mathf.Max(Vector3.Dot(camForwardXZ, root.forward), 0.0f);
		
		// The curve output is multiplied by 6, so a curve value of 0.5 gives a color multiplier of
		// 3.
		alphaStrength = strengthcurve.Evaluate(dotResult) * 6.0f;
		
		thisTrans.LookAt(camTrans);
		// Only the x scale follows the dot; for example, 0.5 halves the original width.
		thisTrans.localScale = Vector3.Scale(new Vector3(dotResult, 1, 1), originalScale);
		
		thisMaterial.SetColor("_AlphaColor", originalColor * new Color(alphaStrength, alphaStrength, alphaStrength, alphaStrength));
	}

	
}
