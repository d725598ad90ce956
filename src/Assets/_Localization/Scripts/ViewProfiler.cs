/*
 * Keeps a static instance and, in each Update, measures the real time since the previous Update
 * and adds it to mTotalFPS. Every mFPSCalInterval frames, when player info exists, the total goes
 * back to zero. Each Update also sets ssNPCVehicle.UpdateCount to zero. SetText only stores the
 * string it is given.
 */
using UnityEngine;

using Protocol;

public class ViewProfiler : MonoBehaviour 
{
	public static ViewProfiler m_View;
	
	public UILabel FPS;
	public UILabel Token;
	
    public int mFPSCalInterval = 10;
	private float mTotalFPS = 0;
    private string setText = string.Empty;
	
	private float LastExecuteScriptTime;
    private ssPlayerInfo _playerInfo = null;
    private ssGFXQuality _gfxQuality = null;
	
	public static ViewProfiler Instance
	{
		get { return m_View; }
	}
	
	void Awake()
	{
		m_View = this;
		LastExecuteScriptTime = Time.realtimeSinceStartup;
	}
	
	public void SetText(string s)
	{
		setText = s;
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
    private ssPlayerInfo playerInfo
    {
        get
        {
            if (_playerInfo == null)
            {
                _playerInfo = ssPlayerInfo.Instance;
            }
            return _playerInfo;
        }
    }
    
    private ssGFXQuality gfxQuality
    {
        get
        {
            if (_gfxQuality == null)
            {
                _gfxQuality = ssGFXQuality.Instance;
            }
            return _gfxQuality;
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		float now = Time.realtimeSinceStartup;
		float deltatime = now - LastExecuteScriptTime;
		LastExecuteScriptTime = now;

		// A zero or negative gap returns early, before both the total and ssNPCVehicle.UpdateCount
		// are touched.
		if(deltatime <= 0)
		{
			return;
		}
		
		mTotalFPS += deltatime;
		
		if (Time.frameCount % mFPSCalInterval == 0 && playerInfo != null)
		{
            WorldSvrManager instance = WorldSvrManager.Instance;
            mTotalFPS = 0;
        }

        ssNPCVehicle.UpdateCount = 0;        
	}
}
