/*
 * Calls ViewSplash's StartLogin one second after this object starts.
 */
using UnityEngine;

public class StartAnimEnd : MonoBehaviour {

	void Start () {
		Invoke("StartLogin",1);

	}
	
	void StartLogin()
	{
		ViewSplash.Instance.StartLogin();
	}
}
