/*
 * Ranking row that holds label and portrait references; its playerInfo property fetches
 * ssPlayerInfo.Instance on first read and reuses it, and Start and Update are empty.
 */
using UnityEngine;

public class ItemRank : MonoBehaviour {

    public UILabel rank;
    public UITexture portrait;
    public UILabel nickName;
    public UILabel score;

    private ssPlayerInfo _playerInfo;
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



    private void Start()
    {

    }

    private void Update()
    {
	
	}
}
