/*
 * Shows network traffic totals for last week and this week, plus a 14-bar chart of per-entry
 * traffic read from Network.Instance. Each rebuild destroys the previous bars kept in m_List and
 * instantiates new ones from the UI/ItemFlow resource.
 */
using UnityEngine;
using System.Collections.Generic;


public class MenuFlow : MenuComponent<MenuFlow>
{
    public int m_DataSheetSpacing = 30;

    public UILabel m_Week1;
    public UILabel m_Week2;
    public GameObject m_SheetRoot;
    public UILabel m_MaxFlow;


    private List<GameObject> m_List = new List<GameObject>();

    private string FormatFlow(int byteCount)
    {
        // Values strictly above 1 MB are shown in MB with one decimal, others in KB; e.g. 2097152
        // gives "2.0MB", while exactly 1048576 gives "1024.0KB".
        if (byteCount > 1024 * 1024)
        {
            return (byteCount / (1024.000f * 1024.000f)).ToString("F1")+"MB";
        }
        else
        {
            return (byteCount / (1024f)).ToString("F1") + "KB";
        }
    }

    public override void RebuildWidget()
    {
        // Refreshes the statistics before the totals and per-index values are read.
        Network.Instance.TrafficStatistic();
        m_Week1.text = FormatFlow(Network.Instance.TotalLastWeek);
        m_Week2.text = FormatFlow(Network.Instance.TotalThisWeek);


        foreach (GameObject item in m_List)
        {
            Destroy(item);
        }

        m_List.Clear();

        // Fixed chart ceiling; the label matches it, since 408944 / 1048576 ≈ 0.39.
        int maxTraffic = 408944;
        m_MaxFlow.text = "0.39M";
        for (int i = 0; i < 14; i++)
        {
            GameObject newObj = Instantiate(Resources.Load("UI/ItemFlow")) as GameObject;
            newObj.name = i.ToString();
            newObj.transform.parent = m_SheetRoot.transform;
            newObj.transform.localScale = Vector3.one;
            newObj.transform.localPosition = new Vector3(i * m_DataSheetSpacing, 0, 0);

            newObj.GetComponentInChildren<UILabel>().text = Network.Instance.GetTrafficDate(i).ToString();
            GameObject bar = newObj.transform.Find("bar").gameObject;
            // Bar height is traffic divided by the ceiling and clamped to 0..1, e.g. 204472 bytes
            // gives 0.5 and larger values are capped at full height. It multiplies the prefab's
            // own y scale.
            float scale = (float)Network.Instance.GetTraffic(i) / maxTraffic;
            scale = Mathf.Clamp01(scale);

            bar.transform.localScale = new Vector3(bar.transform.localScale.x, bar.transform.localScale.y * scale, bar.transform.localScale.z);

            // Bars 7 to 13 use a different sprite from the first seven.
            if (i >= 7)
            {
                bar.GetComponent<UISlicedSprite>().spriteName = "FlowBar1";
            }

            m_List.Add(newObj);
        }
    }

    private void Close()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }

}
