/*
 * Shows the end-of-tutorial menu on this object through the assigned UI camera, and also publishes
 * that camera as ssGame.UICamera.
 */
using UnityEngine;

public class ViewTutorialEnd : MonoBehaviour {

	public Camera m_UICamera;

	private GameObject cachedGo;

	void Awake()
	{
		cachedGo = gameObject;
	}
	
	// Use this for initialization
	void Start () {

		m_UICamera.clearFlags = CameraClearFlags.Nothing;
		
		ssGame.UICamera = m_UICamera;
		
		MenuComponent<MenuEndTutorial>
			.Create(null, cachedGo, m_UICamera, "UI/MenuTutorialEnd", true)
			.Visable(true);
	}	
}
