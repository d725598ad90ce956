/*
 * Sets up the end-of-game screen. Start hands the UI camera to ssGame.UICamera with clearing
 * turned off. SetGameEndMode creates and shows the endless result menu for GM_ENDLESS and the PVP
 * result menu for any other mode.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using System.IO;
using System.Xml.Serialization;


public class ViewGameEnd : MonoBehaviour 
{
	public Camera m_UICamera;
	GameObject cachedGo;

	void Awake() 
	{
		cachedGo = gameObject;
	}

	void Start () 
	{
		m_UICamera.clearFlags = CameraClearFlags.Nothing;				// 为了3D的特效
		ssGame.UICamera = m_UICamera;
	}
	
	void Update () 
	{
	}

	public void SetGameEndMode(Protocol.GameMode raceMode) 
	{
		switch(raceMode)
		{
		case Protocol.GameMode.GM_ENDLESS:
            {
                MenuEndNormal menuEndNormal = MenuComponent<MenuEndNormal>.Create(null, cachedGo, m_UICamera, "UI/MenuEndNormal", true);
                menuEndNormal.Visable(true);
            }
            break;
		default:
			MenuEndPVP menuEndPVP = MenuComponent<MenuEndPVP>.Create(null, cachedGo, m_UICamera, "UI/MenuEndPVP", true);
			menuEndPVP.Visable(true);
			break;
		}
	}
}
