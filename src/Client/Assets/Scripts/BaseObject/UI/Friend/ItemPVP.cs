using UnityEngine;
using Protocol;

/// <summary>
/// Start, Update and Init have empty bodies, so this component changes nothing.
/// </summary>
public class ItemPVP : MonoBehaviour {

    // Use this for initialization
    private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

    private void Init(Protocol.STFriendChallengeInfo info)
    {
        
    }
}
