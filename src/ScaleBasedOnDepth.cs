/*
 * Scales the object uniformly in proportion to its distance from the current camera, so it keeps a
 * steady on-screen size.
 */
using UnityEngine;

public class ScaleBasedOnDepth : MonoBehaviour {
    private Transform CachedTM;
    public float MiddleDepth = 15.0f;
    public bool EnableScaleDown = true;
	void Awake () {
        CachedTM = gameObject.transform;    
	}
	
	void LateUpdate ()
    {
        float depth = ssGameWorld.Instance.CurCamera.WorldToScreenPoint(CachedTM.position).z;
        // A depth of zero or less means the object is behind the camera, so the last scale is
        // kept.
        if (depth > 0)
        {
            // For example, with MiddleDepth 15, a depth of 30 gives a scale of 2, and a depth of 6
            // gives 0.4.
            float ratio = depth / MiddleDepth;
            if (!EnableScaleDown)
            {
                // With scaling down disabled, the ratio is floored at 0.9, so a ratio of 0.4
                // becomes 0.9.
                ratio = Mathf.Max(0.9f, ratio);
            }
            CachedTM.localScale = new Vector3(ratio, ratio, ratio);
        }
	}
}
