/*
 * Blends this camera from a start camera's pose and field of view to an end camera's over
 * mSmoothTime seconds, and acts as the world's current camera meanwhile. When done it hands
 * CurCamera to the end camera, enables it, and deactivates or destroys itself.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour {
		
	Vector3 localStartPosition;
	Quaternion localStartRosition;
	float startFov;
	Camera EndCamera;
	float mStartTime;		
	
	float mSmoothTime = 2f;
	bool mDestoryWhenFinished;
		
	public void SetSmoothCamera(Camera start, Camera end, bool destory, float smoothTime = 2f)
	{		
		mSmoothTime = smoothTime;
		camera.enabled = true;
		gameObject.SetActiveRecursively(true);
		if (start != camera)
			start.enabled = false;
		
		// Sharing the end camera's parent puts the blend in the same local space as EndCamera's
		// local position and rotation.
		transform.parent = end.transform.parent;
		transform.position = start.transform.position;
		transform.rotation = start.transform.rotation;
		
		ssGameWorld.Instance.CurCamera = camera;
		localStartPosition = transform.localPosition;
		localStartRosition = transform.localRotation;
		startFov = start.fov;
		EndCamera = end;
		
		mStartTime = 0f;
		mDestoryWhenFinished = destory;
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// The factor runs from 0 to 1 with elapsed time: 1 s into a 2 s blend gives 0.5.
		float factor = mStartTime / mSmoothTime;
		if (factor <= 1)
		{
			gameObject.camera.fov = Mathf.Lerp(startFov, EndCamera.fov, factor);
			gameObject.transform.localPosition = Vector3.Lerp(localStartPosition, EndCamera.transform.localPosition, factor);
			gameObject.transform.localRotation = Quaternion.Lerp(localStartRosition, EndCamera.transform.localRotation, factor);
		}
		else
		{
			ssGameWorld.Instance.CurCamera = EndCamera;
			EndCamera.enabled = true;
			gameObject.SetActiveRecursively(false);
			if (mDestoryWhenFinished)
				Destroy(gameObject);
		}
		mStartTime += Time.deltaTime;
	}
}
