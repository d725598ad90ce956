/*
 * Fills an achievement detail popup from the ItemAchievement on the Achievement object: the
 * localised description and title, plus background and icon sprites chosen by level. OnClose hides
 * the popup.
 */
using UnityEngine;

public class MenuAchievementInfo : MenuComponent<MenuAchievementInfo>
{
    [HideInInspector]
    public GameObject Achievement = null;

    public UILabel m_Desc;
    public UILabel m_Title;

    public UISymmetricSprite m_IconBG;
    public UISymmetricSprite m_Icon;

    /// <summary>
    /// Indexed by achievement level 0 to 3, the same range the threshold array in RebuildWidget
    /// uses.
    /// </summary>
    readonly string[] DescPrefix = {
                                    "AchievementDesc_None_",
                                    "AchievementDesc_Bronze_",
                                    "AchievementDesc_Silver_",
                                    "AchievementDesc_Gold_",
                                   };
    public override void RebuildWidget()
    {
        ItemAchievement item = Achievement.GetComponent<ItemAchievement>();
        var achv = ssPlayerProfile.Instance.GetAchievement(item.ID);
        // The description shows the next threshold: level 0 shows the bronze value, 1 silver, 2
        // gold, and 3 the item's own value. Example: ID 7 at level 1 uses key
        // "AchievementDesc_Bronze_7", formatted with the silver threshold.
        uint[] thresh = { achv.dwBronceThreshold, achv.dwSilverThreshold, achv.dwGoldThreshold, item.Value };

        m_Desc.text = string.Format(Localization.instance.Get(DescPrefix[(int)item.Level] + item.ID), ssUtil.FmtNum((int)thresh[(int)item.Level]));
        m_Title.text = Localization.instance.Get("AchievementTitle_" + item.ID);

        // Level 0 borrows the level-1 background, and below it the level-1 icon.
        if (item.Level > 0)
        {
            m_IconBG.spriteName = "AchievementBG" + item.Level;
        }
        else
        {
            m_IconBG.spriteName = "AchievementBG1";
        }
        m_IconBG.MakeSizePerfect();
        m_Icon.spriteName = "Achievement" + item.ID;
        if (item.Level > 0)
        {
            m_Icon.spriteName = "Achievement" + item.ID + "_" + item.Level;
        }
        else
        {
            m_Icon.spriteName = "Achievement" + item.ID + "_1";
        }

        // Icons wider than 70 in the atlas are drawn non-symmetric; narrower ones are drawn
        // symmetric.
        if (m_Icon.sprite.outer.width > 70)
        {
            m_Icon.m_Symmetric = false;
        }
        else
        {
            m_Icon.m_Symmetric = true;
        }
        m_Icon.MakeSizePerfect();
    }

    void OnClose()
    {
        Visable(false);
    }
}
