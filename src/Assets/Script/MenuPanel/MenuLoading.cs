/*
 * Reference-counted loading overlay with one shared instance. Each Create reuses or instantiates
 * it, raises the count and overwrites its id, label and timer. Each ReleaseObject lowers the count
 * and destroys the overlay at zero. Update turns a spinner in 30-degree steps and, once a limit
 * set by SetTimeOut runs out, force-deletes the overlay whatever the count.
 */
using System;
using UnityEngine;

public class MenuLoading : MonoBehaviour
{
    static MenuLoading currentLoading = null;
	/// <summary>
	/// Z offset under the UI camera. It is read only when a new overlay is instantiated, so
	/// changing it does not move an existing one.
	/// </summary>
	static float _Layer = -15.0f;
	UILabel label;
	float rot = 0f;
	UISprite sprite;
	UISlicedSprite bg;
	private float loadingBeginTime;
	private string id;
	private float maxLoadingTime;
	private float lastRecordedTime;

	void Awake ()
	{
		label = GetComponentInChildren<UILabel>();
		sprite = GetComponentInChildren<UISprite>();
		bg = GetComponentInChildren<UISlicedSprite>();
	}
	
	static int Reference
	{
		get;
		set;
	}
	
	public static bool HasInstance()
	{
		return currentLoading != null ;
	}
	
	public static int CountRef
	{
		get
		{
			return Reference;			
		}
	}
	
	public static float Layer {
		get
		{
			return _Layer;
		}
		set
		{
			_Layer = value;
		}
	}
	
    public static MenuLoading Create(string text = "",params object[] list)
	{
	    return Create (ssUtil.EmptyName, text, list);
	}

	/// <summary>
	/// The id belongs to the most recent caller only, so an earlier caller's ReleaseObject(id)
	/// stops matching once another Create has run.
	/// </summary>
	public static MenuLoading Create(string id, string text, params object[] list)
	{
		MenuLoading loading;
		if (currentLoading == null) 
		{
			GameObject prefab = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("UI/MenuLoading"));
			
			Camera camera = ssGame.UICamera;
			if (camera != null) 
			{
				prefab.transform.parent = camera.transform;
				prefab.transform.localPosition = new Vector3(0.0f, 0.0f, _Layer);
				prefab.transform.localScale = Vector3.one;
			}
			
			loading = prefab.GetComponent <MenuLoading> ();
			currentLoading = loading;
			currentLoading.lastRecordedTime = Time.realtimeSinceStartup;
			Reference = 0;
		} 
		else 
		{
			loading = currentLoading;
		}
		// Every Create clears the timeout, so SetTimeOut must follow Create for a limit to apply.
		loading.loadingBeginTime = Time.realtimeSinceStartup;
		loading.maxLoadingTime = 0.0f;
		loading.id = id;
		Reference++;
		loading.SetLabel(text, list);
		return loading;
	}
	
	public static void ReleaseObject ()
	{
		if(currentLoading != null)
		{
			Reference--;
			
			if(Reference == 0)
			{
				NGUITools.Destroy(currentLoading.gameObject);
				currentLoading = null;
			}
		}
	}
	
	/// <summary>
	/// A non-matching id is ignored and leaves the count unchanged.
	/// </summary>
	public static void ReleaseObject(string id)
	{
		if(currentLoading != null && currentLoading.id == id)
		{
			ReleaseObject();
		}
	}
	
	/// <summary>
	/// This restarts the clock as well as setting the limit, so a timeout of 5 counts 5 seconds
	/// from this call, not from Create.
	/// </summary>
	public static void SetTimeOut(string id, float timeOut) {
		if(currentLoading != null && currentLoading.id == id)
		{
		  currentLoading.loadingBeginTime = Time.realtimeSinceStartup;
		  currentLoading.maxLoadingTime = timeOut;
		}
	}

	public static void ForceDeleteObject()
	{
		if(currentLoading != null)
		{
			Reference = 0;
			NGUITools.Destroy(currentLoading.gameObject);
			currentLoading = null;
		}
	}
	public void SetLabel(string text, params object[] param)
	{
		Localization loc = Localization.instance;
		// Empty text hides both the label and its background and leaves only the spinner;
		// otherwise text is a localization key used as the format string for param.
		if(string.IsNullOrEmpty(text))
		{
			label.enabled = false;
			bg.enabled =false;
		}
		else
		{
			bg.enabled =true;
			label.enabled = true;
			label.text = string.Format(loc.Get(text),param);
		}
	}
	
	void Update()
	{
		float curTime = Time.realtimeSinceStartup;
		// A limit of zero turns this check off. On expiry ForceDeleteObject resets the count to
		// zero, so later releases find no overlay and do nothing.
		if(maxLoadingTime > 0 && curTime - loadingBeginTime >= maxLoadingTime){
			maxLoadingTime = 0.0f;
			if (id == "ProcessAuth" && ViewSplash.Instance != null) {
				ViewSplash.Instance.handleShowLogin();
			}
			ForceDeleteObject();
			return;
		}
		
		float dt = curTime - lastRecordedTime;
		lastRecordedTime = curTime;
		
		// The clamp caps a long frame at 36 degrees of turn. Example: two 0.05 s frames give -18
		// and then -36; the second crosses -30, so the sprite turns -30 and rot keeps -6.
		dt = Mathf.Clamp(dt, 0f, 0.1f);

		rot += -360f * dt;
		
		if(rot <= -30f && sprite != null)
		{
			sprite.cachedTransform.Rotate(new Vector3(0.0f, 0.0f, -30.0f));
			rot += 30.0f;
		}
	}
	
	public void Visible (bool flag)
	{
		NGUITools.SetActive(gameObject, flag);
	}
}
