/*
 * Builds a scrollable list of friend challenge rows from ssPvpData.m_FriendChallengeList and sends
 * clicks on those rows back to challenge actions. RebuildWidget destroys the previous rows, clones
 * the ItemPVP2 prefab once per challenge, fills the left and right halves according to the entry's
 * bInfoType, and names each clone after its list index. OnResult later parses that name to find
 * the same entry again, so the list must keep its order between a rebuild and a click. Friend
 * names and genders come from ssFriendData.m_FriendList, keyed by the challenge's friend UID.
 */
using System;
using Protocol;
using System.Collections.Generic;
using UnityEngine;

public class MenuPVP : MenuComponent<MenuPVP>
{
    /// <summary>
    /// Parent grid for the cloned rows. Reposition is called on it after rows are added or removed
    /// so the layout is recomputed.
    /// </summary>
    public UIGrid m_Grid;
    /// <summary>
    /// Rows created by the last RebuildWidget. They are kept so the next rebuild can destroy them
    /// before cloning new ones.
    /// </summary>
    List<GameObject> m_ItemList = new List<GameObject>();
    /// <summary>
    /// Row that DelayRemoveItem detaches and destroys. It must be assigned before that method runs.
    /// </summary>
    GameObject removeItem;

    public MenuPVP()
    {
    }

    /// <summary>
    /// Recreates one row per challenge entry, in three layouts. With bInfoType 0, the local player
    /// is on the left with their score and the friend is on the right without one, and the result
    /// button is hidden. With 1, the friend is on the left with the friend's score and the player
    /// is on the right, and the VS marker is hidden. Any other value shows both scores and both
    /// vehicles from the result data, hides VS, and labels a yellow button as win or loss.
    /// </summary>
    public override void RebuildWidget()
    {
        // Old rows are destroyed first so repeated rebuilds do not stack duplicate rows under the
        // grid.
        foreach (GameObject item in m_ItemList)
        {
            NGUITools.Destroy(item);
        }
        m_ItemList.Clear();

        // The prefab is loaded once and then cloned for each entry.
        GameObject pvpItem = Resources.Load("UI/ItemPVP2") as GameObject;
        GameObject cloneObj = null;
        for (int i = 0; i < ssPvpData.m_FriendChallengeList.Count; i++)
        {
            // The friend list is indexed directly, so every challenge UID must already be a key in
            // ssFriendData.m_FriendList, or the dictionary indexer throws KeyNotFoundException.
            uint uid = ssPvpData.m_FriendChallengeList[i].dwFriendUID;
            STFriendChallengeInfo info = ssPvpData.m_FriendChallengeList[i];
            PlayerVisibleBaseInfoForFriendList pbf = ssFriendData.m_FriendList[uid];
            cloneObj = UnityEngine.Object.Instantiate(pvpItem) as GameObject;
            // The row's name is its index in m_FriendChallengeList, and OnResult reads it back
            // through the button's parent. For example, the third entry's row is named "2".
            cloneObj.name = i.ToString();
            // Parenting to the grid before resetting local scale and position keeps the row at
            // unit scale under the grid, ready for Reposition to place it.
            cloneObj.transform.parent = m_Grid.transform;
            cloneObj.transform.localScale = Vector3.one;
            cloneObj.transform.localPosition = Vector3.zero;

            // These child lookups follow the prefab's hierarchy paths. If a child is renamed,
            // FindChild returns null and the chained call throws.
            GameObject Button_Result = cloneObj.transform.FindChild("ButtonPVP").gameObject as GameObject;
            GameObject VS = cloneObj.transform.FindChild("VS").gameObject as GameObject;
            
            UITexture LeftPortrait = cloneObj.transform.FindChild("Left/Portrait").gameObject.GetComponent<UITexture>() as UITexture;
            UITexture RightPortrait = cloneObj.transform.FindChild("Right/Portrait").gameObject.GetComponent<UITexture>() as UITexture;
            UILabel LeftName = cloneObj.transform.FindChild("Left/Name").gameObject.GetComponent<UILabel>() as UILabel;
            UILabel RightName = cloneObj.transform.FindChild("Right/Name").gameObject.GetComponent<UILabel>() as UILabel;
            UILabel LeftScore = cloneObj.transform.FindChild("Left/Score").gameObject.GetComponent<UILabel>() as UILabel;
            UILabel RightScore = cloneObj.transform.FindChild("Right/Score").gameObject.GetComponent<UILabel>() as UILabel;
            UILabel RightNonScore = cloneObj.transform.FindChild("Right/NonScore").gameObject.GetComponent<UILabel>() as UILabel;
            UISprite LeftCarIcon = cloneObj.transform.FindChild("Left/CarIcon").GetComponent<UISprite>() as UISprite;
            UISprite RightCarIcon = cloneObj.transform.FindChild("Right/CarIcon").GetComponent<UISprite>() as UISprite;
            UISprite LeftCarClass = cloneObj.transform.FindChild("Left/CarClass").GetComponent<UISprite>() as UISprite;
            UISprite RightCarClass = cloneObj.transform.FindChild("Right/CarClass").GetComponent<UISprite>() as UISprite;
            UISprite LeftSex = cloneObj.transform.FindChild("Left/Sex").GetComponent<UISprite>() as UISprite;
            UISprite RightSex = cloneObj.transform.FindChild("Right/Sex").GetComponent<UISprite>() as UISprite;
            Debug.Log(info.bInfoType);
            if (info.bInfoType == 0)
            {
                // Portraits are requested from the texture manager by UID, self by ssPlayerInfo.ID
                // and the friend by the challenge UID. The last argument is false in every call
                // here.
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref LeftPortrait, false);
                ssNetTextureMgr.Instance.GetPortraitByID(uid, ref RightPortrait, false);
                LeftScore.text = ssUtil.FmtNum((int)info.stData.stMyData.dwScore);
                RightScore.gameObject.SetActiveRecursively(false);
                // Instead of a score, the right side shows the localized PVPSelf text.
                RightNonScore.text = Localization.instance.Get("PVPSelf");
                LeftName.text = ssPlayerInfo.NickName;
                RightName.text = StringUtility.UTF8BytesToString(ref pbf.szName);

                // The same three-way gender mapping appears in each branch: MALE and FEMALE get
                // their icons, and any other value falls back to IconUnknown.
                Protocol.GENDER seifGender = ssPlayerInfo.Gender;
                if (seifGender == Protocol.GENDER.MALE)
                {
                    LeftSex.spriteName = "IconMale";
                }
                else if (seifGender == Protocol.GENDER.FEMALE)
                {
                    LeftSex.spriteName = "IconFemale";
                }
                else
                {
                    LeftSex.spriteName = "IconUnknown";
                }
                // The friend's gender arrives as a raw byte and is cast to the enum, so a byte
                // that matches neither MALE nor FEMALE shows IconUnknown.
                Protocol.GENDER toGender = (Protocol.GENDER)pbf.bGender;
                if (toGender == Protocol.GENDER.MALE)
                {
                    RightSex.spriteName = "IconMale";
                }
                else if (toGender == Protocol.GENDER.FEMALE)
                {
                    RightSex.spriteName = "IconFemale";
                }
                else
                {
                    RightSex.spriteName = "IconUnknown";
                }

                uint thingIDLeft = info.stData.stMyData.dwVehicleID;
                // The car icon is swapped only when the vehicle ID is in the local thing data.
                // Otherwise the prefab's default sprite stays.
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(thingIDLeft))
                {
                    LeftCarIcon.spriteName = thingIDLeft.ToString();
                    LeftCarIcon.MakePixelPerfect();
                }
                // The class sprite name is built from the vehicle's rate; for example, rate 3
                // gives "FriendClass3". m_VehicleData is indexed directly, so the vehicle ID must
                // be a key there.
                sbyte classLevel = ssGame.Instance.m_PlayerProfile.m_VehicleData[thingIDLeft].chRate;
                LeftCarClass.spriteName = "FriendClass" + classLevel.ToString();
                RightCarClass.gameObject.SetActiveRecursively(false);
                Button_Result.SetActiveRecursively(false);
            }
            else if (info.bInfoType == 1)
            {
                // The sides swap for type 1: the friend is on the left with the friend's score,
                // and the local player is on the right.
                ssNetTextureMgr.Instance.GetPortraitByID(uid, ref LeftPortrait, false);
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref RightPortrait, false);
                LeftScore.text = ssUtil.FmtNum((int)info.stData.stFriendData.dwScore);
                RightScore.gameObject.SetActiveRecursively(false);
                LeftName.text = StringUtility.UTF8BytesToString(ref pbf.szName);
                RightName.text = ssPlayerInfo.NickName;

                Protocol.GENDER fromGender = (Protocol.GENDER)pbf.bGender;
                if (fromGender == Protocol.GENDER.MALE)
                {
                    LeftSex.spriteName = "IconMale";
                }
                else if (fromGender == Protocol.GENDER.FEMALE)
                {
                    LeftSex.spriteName = "IconFemale";
                }
                else
                {
                    LeftSex.spriteName = "IconUnknown";
                }
                Protocol.GENDER seifGender = ssPlayerInfo.Gender;
                if (seifGender == Protocol.GENDER.MALE)
                {
                    RightSex.spriteName = "IconMale";
                }
                else if (seifGender == Protocol.GENDER.FEMALE)
                {
                    RightSex.spriteName = "IconFemale";
                }
                else
                {
                    RightSex.spriteName = "IconUnknown";
                }

                uint thingIDLeft = info.stData.stFriendData.dwVehicleID;
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(thingIDLeft))
                {
                    LeftCarIcon.spriteName = thingIDLeft.ToString();
                    LeftCarIcon.MakePixelPerfect();
                }
                sbyte classLevel = ssGame.Instance.m_PlayerProfile.m_VehicleData[thingIDLeft].chRate;
                LeftCarClass.spriteName = "FriendClass" + classLevel.ToString();
                RightCarClass.gameObject.SetActiveRecursively(false);
                // Only the VS marker is hidden, so the result button stays visible. OnResult
                // treats a click on a type 1 row as taking up the friend's challenge.
                VS.SetActiveRecursively(false);
            }
            else
            {
                // In the result layout, both scores and both vehicles come from stResult, with the
                // local player on the left and the friend on the right.
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref LeftPortrait, false);
                ssNetTextureMgr.Instance.GetPortraitByID(uid, ref RightPortrait, false);
                LeftScore.text = ssUtil.FmtNum((int)info.stData.stResult.stResultInfo.stMyInfo.dwScore);
                RightScore.text = ssUtil.FmtNum((int)info.stData.stResult.stResultInfo.stFriendInfo.dwScore);
                RightNonScore.gameObject.SetActiveRecursively(false);
                LeftName.text = ssPlayerInfo.NickName;
                RightName.text = StringUtility.UTF8BytesToString(ref pbf.szName);
                Protocol.GENDER seifGender = ssPlayerInfo.Gender;

                if (seifGender == Protocol.GENDER.MALE)
                {
                    LeftSex.spriteName = "IconMale";
                }
                else if (seifGender == Protocol.GENDER.FEMALE)
                {
                    LeftSex.spriteName = "IconFemale";
                }
                else
                {
                    LeftSex.spriteName = "IconUnknown";
                }
                Protocol.GENDER toGender = (Protocol.GENDER)pbf.bGender;
                if (toGender == Protocol.GENDER.MALE)
                {
                    RightSex.spriteName = "IconMale";
                }
                else if (toGender == Protocol.GENDER.FEMALE)
                {
                    RightSex.spriteName = "IconFemale";
                }
                else
                {
                    RightSex.spriteName = "IconUnknown";
                }

                uint thingIDLeft = info.stData.stResult.stResultInfo.stMyInfo.dwVehicleID;
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(thingIDLeft))
                {
                    LeftCarIcon.spriteName = thingIDLeft.ToString();
                    LeftCarIcon.MakePixelPerfect();
                }
                sbyte classLevelLeft = ssGame.Instance.m_PlayerProfile.m_VehicleData[thingIDLeft].chRate;
                LeftCarClass.spriteName = "FriendClass" + classLevelLeft.ToString();

                // The right-hand vehicle goes through the same known-ID check and rate lookup as
                // the left one.
                uint thingIDRight = info.stData.stResult.stResultInfo.stFriendInfo.dwVehicleID;
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(thingIDRight))
                {
                    RightCarIcon.spriteName = thingIDRight.ToString();
                    RightCarIcon.MakePixelPerfect();
                }
                sbyte classLevelRight = ssGame.Instance.m_PlayerProfile.m_VehicleData[thingIDRight].chRate;
                RightCarClass.spriteName = "FriendClass" + classLevelRight.ToString();
                VS.SetActiveRecursively(false);

                // The result button is restyled yellow. Its label comes from bWin: 1 shows
                // PVPWinner, and any other value shows PVPLoser.
                UISprite buttonBG = cloneObj.transform.FindChild("ButtonPVP/Background").GetComponent<UISprite>() as UISprite;
                UILabel buttonLB = cloneObj.transform.FindChild("ButtonPVP/Label").GetComponent<UILabel>() as UILabel;
                buttonBG.spriteName = "ButtonCommonYellow";
                if (info.stData.stResult.stResultInfo.bWin == 1)
                {
                    buttonLB.text = Localization.instance.Get("PVPWinner");
                }
                else
                {
                    buttonLB.text = Localization.instance.Get("PVPLoser");
                }
            }

            // Points the button's UIButtonMessage at this menu's GameObject, so clicks are
            // delivered to methods on this component.
            Button_Result.GetComponent<UIButtonMessage>().target = gameObject;

            m_ItemList.Add(cloneObj);
           
        }
        // Reposition runs once after all rows are added, so the grid lays them out in a single
        // pass.
        m_Grid.Reposition();
    }

    /// <summary>
    /// Maps a clicked button back to its challenge by parsing the parent row's name as an index.
    /// Type 1 sets up a taken friend challenge against that friend and opens the garage. Type 2
    /// asks for that entry to be deleted. Any other type does nothing.
    /// </summary>
    void OnResult(GameObject sender)
    {
        // The sender must be a direct child of the row, because the index is stored in the row's
        // name, not the button's.
        int resultIndex = int.Parse(sender.transform.parent.name);
        STFriendChallengeInfo info = ssPvpData.m_FriendChallengeList[resultIndex];
        if (info.bInfoType == 1)
        {
            uint uid = info.dwFriendUID;
            ssPvpData.SetPvpInfo(GameMode.GM_TAKEN_FRIEND_CHALLENGE, ssFriendData.m_FriendList[uid]);
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
        else if (info.bInfoType == 2)
        {
            ssPvpData.RequestDeleteChallengeInfo(int.Parse(sender.transform.parent.name));
        }

    }

    /// <summary>
    /// Only logs the name of the clicked button's row.
    /// </summary>
    void OnPVP(GameObject sender)
    {
        ssLogger.Log(sender.transform.parent.name);
    }

    /// <summary>
    /// Unparents removeItem before destroying it, because Destroy is deferred and Reposition would
    /// otherwise still count the row. The draggable panel's scale is then set to (0, 1, 0), which
    /// keeps dragging on the vertical axis.
    /// </summary>
    void DelayRemoveItem()
    {
        removeItem.transform.parent = null;
        GameObject.Destroy(removeItem);
        m_Grid.Reposition();
        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Closing returns the garage view to its home state.
    /// </summary>
    void OnClose()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

}
