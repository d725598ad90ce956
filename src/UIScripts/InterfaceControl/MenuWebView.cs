/*
 * Shows URLs one at a time in a web view over a scaled background, and queues any that arrive
 * while one is open. ShowURL enqueues a URL, and _CheckQueue opens the next one only while
 * msThisShow is false. CloseWebView clears the flag, hides the panel and pulls the next queued
 * URL.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuWebView : MenuComponent<MenuWebView>
{
    public UISlicedSprite m_WebViewBG;
    private bool msThisShow;
    private Queue<ShowPara> m_ShowParaQueue = new Queue<ShowPara>();

    public class ShowPara
    {
        public string murl;
        public ShowPara(string url)
        {
            murl = url;
        }
    }

    public override void RebuildWidget()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = this.GetType().ToString();
        // Integer math sizes the background to three quarters of the screen plus 30; for example,
        // 1280x720 gives 990x570.
        m_WebViewBG.transform.localScale = new Vector3(Screen.width * 3 / 4 + 30, Screen.height * 3 / 4 + 30, 1);
    }


    void _PushQueue(string url)
    {
        m_ShowParaQueue.Enqueue(new ShowPara(url));
        _CheckQueue();
    }

    void _CheckQueue()
    {
        // Opens at most one URL per call, and only when none is showing, so URLs are shown in
        // arrival order.
        if (!msThisShow && m_ShowParaQueue.Count > 0)
        {
            ShowPara p = m_ShowParaQueue.Dequeue();
            _Show(p.murl);
        }
    }

    void _Show(string url)
    {
        msThisShow = true;
        Utility.LaunchWebView(url, Screen.width / 2, Screen.height / 2);
        Visable(true);
    }

    public void ShowURL(string url)
    {
        _PushQueue(url);
    }

    public void CloseWebView()
    {
        msThisShow = false;
        Visable(false);
        _CheckQueue();
    }
}
