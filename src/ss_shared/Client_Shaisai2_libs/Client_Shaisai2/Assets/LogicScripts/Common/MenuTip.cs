/*
 * Shows short text tips one at a time from a single lazily created instance, with a FIFO queue for
 * waiting tips. ShowTip creates the instance, then either shows the tip at once, replacing the
 * current one, or queues it and activates the object. Update counts down the current tip, starts a
 * 0.2 s fade-out once less than 0.21 s is left, and when nothing is showing it dequeues the next
 * tip or deactivates itself. A tip without a parent is placed at a side of the UI camera's screen,
 * with the background pivot set to match and the label placed inside it; a tip with a parent sits
 * at a local offset under that transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuTip : MonoBehaviour {

    public UILabel content;
    public UISlicedSprite bg;
    /// <summary>
    /// Created by CreateTip and nulled only by ReleaseObject; Clear keeps it for reuse.
    /// </summary>
    private static MenuTip instance;

    private Transform cachedTrans;

    /// <summary>
    /// null means nothing is showing; Update then pulls from the queue, and IsShow reads this
    /// field.
    /// </summary>
    private Tip curDisplayedTip;

    /// <summary>
    /// One tip's settings; Update counts tipDuration down in place on the stored object.
    /// </summary>
    public class Tip
    {
        public string content;
        public float tipDuration;
        public Vector3 locaPos;
        public Transform parent;
        public Color color;
        public UILabel.Effect effectStyle;
        public Color effectColor;
        public UIAnchor.Side alignSide = UIAnchor.Side.Center;

        private Tip()
        {
        }

        public Tip(string _content, float _duration, Vector3 _pos, Transform _parent, Color _color, UILabel.Effect _effectStyle, Color _effectColor, UIAnchor.Side side = UIAnchor.Side.Center)
        {
            content = _content;
            tipDuration = _duration;
            locaPos = _pos;
            parent = _parent;
            alignSide = side;
            color = _color;
            effectStyle = _effectStyle;
            effectColor = _effectColor;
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

    /// <summary>
    /// Places the label relative to the background from the background's pivot. Example: pivot
    /// Right, bg at local (0,0), relativeSize (200,50), scale 1 gives a rect 0..200 by 0..50 with
    /// center (100,25); cx = -1 and cy = 0 give (-100,0,-22), then y + 9 gives (-100,9,-22) in the
    /// parent's space.
    /// </summary>
    private void CaculateLabelPos()
    {
        UIWidget.Pivot bgPivot = bg.pivot;

        // center pivot as special 
        if(bgPivot == UIWidget.Pivot.Center)
        {
            content.pivot = UIWidget.Pivot.Center;
            content.cachedTransform.localPosition = new Vector3(0, 9, -22);
            return;
        }

        Rect worldRect;
        worldRect = new Rect();

        Transform t = bg.cachedTransform;

        Vector3 localScale = t.localScale;
        Vector3 localPos = t.localPosition;
        Vector3 relaSize = bg.relativeSize;

        worldRect.x = localPos.x;
        worldRect.y = localPos.y;

        worldRect.width  =  relaSize.x * localScale.x;
        worldRect.height =  relaSize.y * localScale.y;

        float cx = 1.0F;
        float cy = 1.0F;

        // The x factor is -1 for right pivots, 0 for Top and Bottom and 1 for left pivots; the y
        // factor is -1 for top pivots, 0 for Left and Right and 1 for bottom pivots.
        if (bgPivot == UIWidget.Pivot.Right || bgPivot == UIWidget.Pivot.TopRight || bgPivot == UIWidget.Pivot.BottomRight)
        {
            cx = -1.0F;
        }
        else if(bgPivot == UIWidget.Pivot.Top || bgPivot == UIWidget.Pivot.Bottom)
        {
            cx = 0.0F;
        }

        if(bgPivot == UIWidget.Pivot.Top || bgPivot == UIWidget.Pivot.TopLeft || bgPivot == UIWidget.Pivot.TopRight)
        {
            cy = -1.0F;
        }
        else if(bgPivot == UIWidget.Pivot.Left || bgPivot == UIWidget.Pivot.Right)
        {
            cy = 0.0F;
        }

        float xCntr = (worldRect.xMin + worldRect.xMax) * 0.5f;
        float yCntr = (worldRect.yMin + worldRect.yMax) * 0.5f;

        Vector3 relaPixPos = new Vector3(cx * xCntr, cy * yCntr, -22);

        relaPixPos.x = Mathf.RoundToInt(relaPixPos.x);
        // 九宫猜测因素
        relaPixPos.y = Mathf.RoundToInt(relaPixPos.y) + 9;

        // The point is worked out in the label parent's local space and converted to world space,
        // because position is a world-space setter.
        Transform parentTrans = content.cachedTransform.parent;
	    if (parentTrans != null) 
        {
		    relaPixPos = parentTrans.TransformPoint(relaPixPos);
	    }

	    if (content.cachedTransform.position != relaPixPos) 
        {
		    content.cachedTransform.position = relaPixPos;
	    }
    }

    private void ImmediatelyShowTip(Tip tip)
    {
        curDisplayedTip = tip;
        content.text = curDisplayedTip.content;
        content.color = curDisplayedTip.color;
        content.effectStyle = curDisplayedTip.effectStyle;
        content.effectColor = curDisplayedTip.effectColor;

        // With no parent, the tip hangs under the UI camera and its position is first built in
        // screen pixels, starting from the centre of the camera's pixelRect.
        if (curDisplayedTip.parent == null)
        {
            cachedTrans.parent = ssGame.UICamera.transform;
            UIAnchor.Side side = curDisplayedTip.alignSide;

            Rect camPixelRect = ssGame.UICamera.pixelRect;
            float xMid = (camPixelRect.xMin + camPixelRect.xMax) * 0.5f;
            float yMid = (camPixelRect.yMin + camPixelRect.yMax) * 0.5f;

            Vector3 pos = new Vector3(xMid, yMid, 0f);

            // Moves the point to the matching edge; for example, TopLeft gives x = xMin and y =
            // yMax.
            if (side != UIAnchor.Side.Center)
            {
                // x
                if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
                {
                    pos.x = camPixelRect.xMax;
                }
                else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Center || side == UIAnchor.Side.Bottom)
                {
                    pos.x = xMid;
                }
                else
                {
                    pos.x = camPixelRect.xMin;
                }

                // y
                if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft)
                {
                    pos.y = camPixelRect.yMax;
                }
                else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Center || side == UIAnchor.Side.Right)
                {
                    pos.y = yMid;
                }
                else
                {
                    pos.y = camPixelRect.yMin;
                }
            }

            // The background pivot mirrors the side, so the background's matching corner or edge
            // sits on the anchor point.
            UIWidget.Pivot bgPivot = UIWidget.Pivot.Center;

            switch (side)
            {
                case UIAnchor.Side.Right:
                    bgPivot = UIWidget.Pivot.Right;
                    break;
                case UIAnchor.Side.TopRight:
                    bgPivot = UIWidget.Pivot.TopRight;
                    break;
                case UIAnchor.Side.BottomRight:
                    bgPivot = UIWidget.Pivot.BottomRight;
                    break;
                case UIAnchor.Side.Left:
                    bgPivot = UIWidget.Pivot.Left;
                    break;
                case UIAnchor.Side.TopLeft:
                    bgPivot = UIWidget.Pivot.TopLeft;
                    break;
                case UIAnchor.Side.BottomLeft:
                    bgPivot = UIWidget.Pivot.BottomLeft;
                    break;
                case UIAnchor.Side.Bottom:
                    bgPivot = UIWidget.Pivot.Bottom;
                    break;
                case UIAnchor.Side.Top:
                    bgPivot = UIWidget.Pivot.Top;
                    break;
                case UIAnchor.Side.Center:
                    bgPivot = UIWidget.Pivot.Center;
                    break;
            }

            bg.pivot = bgPivot;

            // Must follow the pivot assignment, because CaculateLabelPos reads bg.pivot.
            CaculateLabelPos();

            // The tip's offset is added in pixels before the point is converted to world space.
            pos += curDisplayedTip.locaPos;

            pos = ssGame.UICamera.ScreenToWorldPoint(pos);

            if (cachedTrans.position != pos)
            {
                cachedTrans.position = pos;
            }
        }
        else
        {
            // With a parent, locaPos is used directly as the local position and no side or pivot
            // is applied.
            cachedTrans.parent = curDisplayedTip.parent;
            cachedTrans.localPosition = curDisplayedTip.locaPos;
        }
        // Scale is reset after every reparenting.
        cachedTrans.localScale = ssUtil.OneVect;

        // Each show fades in from 0 to 1 over 0.2 s.
        MultiTweenAlpha alphaTween = MultiTweenAlpha.Begin(gameObject, 0.2f, 1f, -1f);
        alphaTween.from = 0;
    }

    void Update()
    {
        if (curDisplayedTip != null)
        {
            // Example: a 3 s tip fades out once less than 0.21 s remains and is cleared when the
            // count drops below 0; the next frame then dequeues the following tip.
            curDisplayedTip.tipDuration -= Time.deltaTime;

            if (curDisplayedTip.tipDuration < 0)
            {
                curDisplayedTip = null;
            }
            else if (curDisplayedTip.tipDuration < 0.21f)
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
            	// An inactive object gets no Update calls, so AddTipMsg and ShowTip must
            	// reactivate it for queued tips to appear.
            	gameObject.SetActiveRecursively(false);
			}
        }
    }

    private void AddTipMsg(string tipContent, Vector3 localPos, Transform parent, float duration, UIAnchor.Side side, Color color, UILabel.Effect effectStyle, Color effectColor)
    {
        tipQueue.Enqueue(new Tip(tipContent, duration, localPos, parent, color, effectStyle, effectColor, side));
        // Reactivates the object so Update runs again and drains the queue.
        if (!gameObject.active)
        {
            gameObject.SetActiveRecursively(true);
        }
    }

    private static void CreateTip()
    {
        if (instance == null)
        {
            // The prefab is loaded only when no instance exists; ImmediatelyShowTip sets the
            // parent later.
            GameObject obj = Instantiate(Resources.Load("UI/MenuTip")) as GameObject;
            instance = obj.GetComponent<MenuTip>();
            instance.cachedTrans = obj.transform;

            MultiTweenAlpha alphaTween = MultiTweenAlpha.Begin(obj, 0.2f, 1f, -1f);//alpha [0,1]
            alphaTween.from = 0;
            alphaTween.style = UITweener.Style.Once;
            alphaTween.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// 在指定的位置显示Tip
    /// </summary>
    public static MenuTip ShowTip(string tipContent, UIAnchor.Side screenside, Color color, bool bShowImmediatelly = false, float duration = 3f)
    {
        // The short overload uses no label effect and a black effect colour.
        return ShowTip(tipContent, screenside, color, UILabel.Effect.None, Color.black, bShowImmediatelly, duration);
    }

    public static MenuTip ShowTip(string tipContent, UIAnchor.Side screenside, Color color, UILabel.Effect effectStyle, Color effectColor, bool bShowImmediatelly = false, float duration = 3f)
    {
        CreateTip();

        if(bShowImmediatelly)
        {
            if (!instance.gameObject.active)
            {
                instance.gameObject.SetActiveRecursively(true);
            }

            // An immediate tip replaces the current one at once, with zero offset and no parent;
            // queued tips stay waiting.
            instance.ImmediatelyShowTip(new Tip(tipContent, duration, ssUtil.ZeroVect, null, color, effectStyle, effectColor, screenside));
        }
        else
        {
            instance.AddTipMsg(tipContent, ssUtil.ZeroVect, null, duration, screenside, color, effectStyle, effectColor);
        }

        return instance;
    }

    /// <summary>
    /// 在指定的节点，指定的相对位置显示Tip
    /// </summary>
    public static MenuTip ShowTip(string tipContent, Vector3 localPosition, Color color, UILabel.Effect effectStyle, Color effectColor, Transform parent = null, bool bShowImmediatelly = false, float duration = 3f)
    {
        CreateTip();

        if(bShowImmediatelly)
        {
            if (!instance.gameObject.active)
            {
                instance.gameObject.SetActiveRecursively(true);
            }

            // This path uses the Center side, so with a null parent localPosition becomes a pixel
            // offset from the screen centre.
            instance.ImmediatelyShowTip(new Tip(tipContent, duration, localPosition, parent, color, effectStyle, effectColor));
        }
        else
        {
            instance.AddTipMsg(tipContent, localPosition, parent, duration, UIAnchor.Side.Center, color, effectStyle, effectColor);
        }

        return instance;
    }

    /// <summary>
    /// Drops the queue and the current tip and hides the object, but keeps the instance.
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
    /// Destroys the instance; the next ShowTip creates a new one from the prefab.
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
