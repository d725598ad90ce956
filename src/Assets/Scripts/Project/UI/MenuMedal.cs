/*
 * Builds the medal screen from MenuPlayerInfo.m_PlayerInfo: each RebuildWidget call clears the
 * grid and creates one item from the UI/ItemAchievement0 prefab for each achievement whose display
 * priority is not negative. Each item gets its sprites, a value label and its ItemAchievement
 * data. Button messages from the items are routed back to this component, so a click reaches
 * OnSelectAchievement with the item object, which is then handed to MenuAchievementInfo. The
 * garage car is hidden while this menu is visible and shown again after it closes.
 */
using UnityEngine;
using Protocol;

public class MenuMedal : MenuComponent<MenuMedal>
{
    const string ACHIEVEMENT_TITLE_KEYPREFIX = "AchievementTitle_";

    public UIGrid m_Grid;
    public GameObject m_ShareFirend;
    public GameObject m_ShareTimeline;

    //----------------------------------------------//

    public override void RebuildWidget()
    {
        PlayerVisibleBaseInfo visibleInfo = MenuPlayerInfo.m_PlayerInfo;
        // With no player info the method returns at once, so the grid keeps whatever items it had
        // from the last rebuild.
        if (visibleInfo == null)
        {
            return;
        }
        // 屏蔽分享功能【提审】
        m_ShareFirend.SetActiveRecursively(false);
        m_ShareTimeline.SetActiveRecursively(false);

        foreach(Transform child in m_Grid.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching the old items now keeps
        // them out of Reposition and out of the button search below.
        m_Grid.transform.DetachChildren();

        for (ushort i = 0; i < visibleInfo.stAchievementArray.wNum; ++i)
        {
            AchievementInfo achieveInfo = visibleInfo.stAchievementArray.astInfo[i];

            var priority = ssPlayerProfile.Instance.GetAchievement(achieveInfo.wID).iDisplayPriority;
            // Achievements whose profile entry has a negative display priority get no item at all.
            if (priority < 0)
            {
                continue;
            }

            var itemObj = GameObject.Instantiate(Resources.Load("UI/ItemAchievement0")) as GameObject;
            // The item name is its display priority as text, so anything that orders the items by
            // name compares these strings.
            itemObj.name = priority.ToString();
            var itemTransform = itemObj.transform;
            itemTransform.parent = m_Grid.transform;
            itemTransform.localScale = Vector3.one;
            itemTransform.localPosition = Vector3.zero;

            UISymmetricSprite spriteIcon = itemTransform.FindChild("Scale/Icon").GetComponent<UISymmetricSprite>();
            UISymmetricSprite spriteBG = itemTransform.FindChild("Scale/BG").GetComponent<UISymmetricSprite>();
            UISprite spriteTitle = itemTransform.FindChild("Scale/Name").GetComponent<UISprite>();
            GameObject objMask = itemTransform.FindChild("Scale/Mask").gameObject;

            // Sprite names are built from ID and level; for example ID 7 at level 2 uses
            // AchievementBG2 and AchievementTitle7_2, and only items with a level above 0 have
            // their mask turned off.
            if (0 < achieveInfo.bLevel)
            {
                objMask.SetActiveRecursively(false);
                spriteBG.spriteName = "AchievementBG" + achieveInfo.bLevel;
                spriteTitle.spriteName = "AchievementTitle" + achieveInfo.wID + "_" + achieveInfo.bLevel;
            }
            else
            {
                // 进度类成就（索引为-1）特殊处理
                spriteBG.spriteName = "AchievementBG1";
                spriteTitle.spriteName = "AchievementTitle" + achieveInfo.wID + "_1";
            }
            spriteTitle.MakePixelPerfect();
            spriteBG.MakeSizePerfect();

            if (0 < achieveInfo.bLevel)
            {
                spriteIcon.spriteName = "Achievement" + achieveInfo.wID + "_" + achieveInfo.bLevel;
            }
            else
            {
                // 进度类成就（索引为-1）特殊处理
                spriteIcon.spriteName = "Achievement" + achieveInfo.wID + "_1";
            }
            // ICON：对称裁剪而不是对称拉伸
            if (spriteIcon.sprite.outer.width > 70.0f)
            {
                spriteIcon.m_Symmetric = false;
            }
            else
            {
                spriteIcon.m_Symmetric = true;
            }
            spriteIcon.MakeSizePerfect();

            // Large values are shortened: 1,500,000 shows as 1.5M with one decimal, while 2,345
            // shows as 2K because the integer division drops the remainder; 999 and below show in
            // full.
            if (1000000 <= achieveInfo.dwValue)
            {
                itemTransform.FindChild("Value").GetComponent<UILabel>().text = ((float)achieveInfo.dwValue / 1000000.0f).ToString("F1") + "M";
            }
            else if (1000 <= achieveInfo.dwValue)
            {
                itemTransform.FindChild("Value").GetComponent<UILabel>().text = (achieveInfo.dwValue / 1000).ToString() + "K";
            }
            else
            {
                itemTransform.FindChild("Value").GetComponent<UILabel>().text = achieveInfo.dwValue.ToString();
            }

            // ID, level and value are stored on the item's ItemAchievement, so the item object
            // that OnSelectAchievement passes on carries them.
            ItemAchievement itemAchievement = itemTransform.GetComponent<ItemAchievement>();
            itemAchievement.ID = achieveInfo.wID;
            itemAchievement.Level = achieveInfo.bLevel;
            itemAchievement.Value = achieveInfo.dwValue;
        }

        m_Grid.Reposition();

        //让UIButtonMessage把消息发给自己
        var children = m_Grid.GetComponentsInChildren<UIButtonMessage>();
        // Every UIButtonMessage under the grid, including those in the new items, targets this
        // menu, which is how OnSelectAchievement receives the clicked item as sender.
        foreach (var child in children)
        {
            child.target = gameObject;
        }
    }

    //----------------------------------------------//

    protected override void AfterVisible()
    {
        Garage.Instance.HideCar();
    }

    protected override void AfterInvisible()
    {
        Garage.Instance.ShowCar();
    }

    //----------------------------------------------//

    void OnClose()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
    }

    void OnSelectAchievement(GameObject sender)
    {
        MenuAchievementInfo infoMenu = MenuAchievementInfo.Instance;
        infoMenu.Achievement = sender;
        infoMenu.Visable(true);
    }

    void OnShareFirend()
    {
    }

    void OnShareTimeline()
    {
    }
}
