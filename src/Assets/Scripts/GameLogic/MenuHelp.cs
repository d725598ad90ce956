/*
 * Builds the help list once in Awake, one item per localized MenuHelpTitle entry, and Close
 * returns to the settings view.
 */
using UnityEngine;

public class MenuHelp : MenuComponent<MenuHelp>
{
    public GameObject m_Grid;

    public override void RebuildWidget()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        for (int iLineId = 0; iLineId < 100; ++iLineId)
        {
            string strTitle = Localization.instance.Get("MenuHelpTitle" + (iLineId + 1));
            // A title equal to its own key counts as missing and ends the list; at most 100 items
            // are built.
            if (strTitle == ("MenuHelpTitle" + (iLineId + 1))) break;

            GameObject clone = Instantiate(Resources.Load("UI/ItemHelp")) as GameObject;
            clone.transform.parent = m_Grid.transform;
            clone.transform.localScale  = Vector3.one;
            clone.transform.localPosition = Vector3.zero;
            // Names count down from 100, so each item's position is recorded in its name.
            clone.name = (100 - iLineId).ToString();//录顺序

            clone.transform.Find("Title").GetComponent<UILabel>().text = Localization.instance.Get("MenuHelpTitle" + (iLineId + 1));
            clone.transform.Find("Tips").GetComponent<UILabel>().text = Localization.instance.Get("MenuHelpTips" + (iLineId + 1));
        }
    }

    private void Close()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }
}
