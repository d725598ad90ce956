/*
 * Fills a popup list with WorldSvrManager's server addresses, preselects the current server and
 * passes the user's choice back to the manager. Awake registers a static instance so other code
 * can call UpdateSvrList again, and OnDestroy clears it.
 */
using UnityEngine;
using System;

//选择服务器pop菜单
public class ChooseServerPopMenu : MonoBehaviour {
	
	private UIPopupList mUIPopupList;
	
	bool mHidePopup = true;
	
	private WorldSvrManager svrMgr;
	
	private static ChooseServerPopMenu _instance;
	
	
	void Start () {
		UpdateSvrList();
	}
	
	
	public static ChooseServerPopMenu instance
	{
		get {return _instance;}
	}
	
	void Awake()
	{
		_instance = this;
	}
	
	void OnDestroy()
	{
		_instance = null;
	}
	
	public void UpdateSvrList()
	{	
		mUIPopupList = (UIPopupList)this.gameObject.GetComponent("UIPopupList");
		// Cleared first so repeated refreshes do not duplicate entries.
		mUIPopupList.items.Clear();
		svrMgr = WorldSvrManager.Instance;
		foreach(string itemName in svrMgr.IPList)
		{
			mUIPopupList.items.Add(itemName);
		}
		mUIPopupList.selection = svrMgr.CurWorldSvr;
		
		// mHidePopup never changes in this class, so each refresh deactivates the menu object and
		// its children.
		if (mHidePopup)
			this.gameObject.SetActiveRecursively(false);
	}
	
	private void OnSelectionChange(String val)
	{
		// Passes the selected item string unchanged to the server manager.
		svrMgr.SelectSvr(val);
	}
	
	private String formatConfigName(ServerConfig config)
	{
		String serverName = "{0}";
		return String.Format(serverName, config.ConfigName);
	}
}
