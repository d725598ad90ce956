/*
 * A simpler variant of the one-at-a-time tip queue, where each tip has only text and a duration
 * and is always shown under the UI camera at a fixed local position. ShowTip lazily creates the
 * instance from "UI/MenuTip2", then either shows the tip at once, replacing the current one, or
 * queues it. Update counts down the current tip, fades it out in its last 0.21 s, and then shows
 * the next queued tip or deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuTip2 : MonoBehaviour {

    public UILabel content;
    private static MenuTip2 instance;

    /// <summary>
    /// Set in CreateTip before any ImmediatelyShowTip call can use it.
    /// </summary>
    private Transform cachedTrans;

    private Tip curDisplayedTip;

    public class Tip
    {
        public string content;
        public float duration;

        private Tip()
        {
        }

        public Tip(string _content, float _duration)
        {
            content = _content;
            duration = _duration;
        }
    }

    private Queue<Tip> tipQueue = new Queue<Tip>();

    public static bool IsShow
    {
        get
        {
            return instance != null && instance.curDisplayedTip != null ? true : false;
        }
    }

    private void ImmediatelyShowTip(Tip tip)
    {
        curDisplayedTip = tip;
        content.text = curDisplayedTip.content;

        // The tip is reparented on every show, and its local position and scale are both set to
        // ssUtil.OneVect.
        cachedTrans.parent = ssGame.UICamera.transform;
        cachedTrans.localScale = ssUtil.OneVect;
        cachedTrans.localPosition = ssUtil.OneVect;

        // Each show fades in from 0 to 1 over 0.2 s.
        MultiTweenAlpha alphaTween = MultiTweenAlpha.Begin(gameObject, 0.2f, 1f, -1f);//alpha [0,1]
        alphaTween.from = 0;
    }

    void Update()
    {
        if (curDisplayedTip != null)
        {
            curDisplayedTip.duration -= Time.deltaTime;

            // Example: a 2 s tip starts fading once less than 0.21 s remains, is cleared below 0,
            // and the next tip is dequeued on the following frame.
            if (curDisplayedTip.duration < 0)
            {
                curDisplayedTip = null;
            }
            else if (curDisplayedTip.duration < 0.21f)
            {
                MultiTweenAlpha.Begin(gameObject, 0.2f, 0f, -1f);
            }
        }
        else
        {
			if(tipQueue.Count > 0)
			{
            	ImmediatelyShowTip(tipQueue.Dequeue());
			}
			else
			{
            	content.text = string.Empty;
            	// Deactivation stops Update; AddTipMsg and ShowTip reactivate the object so the
            	// queue drains again.
            	gameObject.SetActiveRecursively(false);
			}
        }
    }

    private void AddTipMsg(string content, float duration)
    {
        tipQueue.Enqueue(new Tip(content, duration));
        if (!gameObject.active)
        {
            gameObject.SetActiveRecursively(true);
        }
    }

    private static void CreateTip()
    {
        if (instance == null)
        {
            GameObject obj = Instantiate(Resources.Load("UI/MenuTip2")) as GameObject;
            instance = obj.GetComponent<MenuTip2>();
            instance.cachedTrans = obj.transform;

            MultiTweenAlpha alphaTween = MultiTweenAlpha.Begin(obj, 0.2f, 1f, -1f);//alpha [0,1]
            alphaTween.from = 0;
            alphaTween.style = UITweener.Style.Once;
            alphaTween.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// The duration defaults to 2 s; an immediate tip replaces the current one and leaves the queue
    /// as it is.
    /// </summary>
    public static MenuTip2 ShowTip(string content, float duration = 2f, bool bShowImmediatelly = false)
    {
        CreateTip();

        if(bShowImmediatelly)
        {
            if (!instance.gameObject.active)
            {
                instance.gameObject.SetActiveRecursively(true);
            }

            instance.ImmediatelyShowTip(new Tip(content, duration));
        }
        else
        {
            instance.AddTipMsg(content, duration);
        }

        return instance;
    }

    /// <summary>
    /// Empties the queue and the current tip and hides the object, keeping the instance for later
    /// tips.
    /// </summary>
    private void InternalClear()
    {
        tipQueue.Clear();
        curDisplayedTip = null;
        
        content.text = string.Empty;
        gameObject.SetActiveRecursively(false);
    }

    public static void Clear()
    {
        if(instance != null)
        {
            instance.InternalClear();
        }
    }

    /// <summary>
    /// Destroys the instance; a later ShowTip loads a new one.
    /// </summary>
    public static void ReleaseObject()
    {
        if(instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }
}
