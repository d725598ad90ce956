// Replacement of NGUI (outside UI library): panels, anchors and grids; panels and anchors keep their values,
// the grid places its children and the draggable panel keeps its content inside the clipped area.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // The clipped area in the panel's space: centre x, y and size z, w.
    public Vector4 clipRange;
    public bool widgetsAreStatic;
    public bool disableUpdateWhenPause;
}

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    // The offset from the side, in parts of the screen.
    public Vector2 relativeOffset;
}

public class UIStretch : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    // Cells per row (Horizontal) or column (Vertical); 0: one line.
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;
    public bool hideInactive = true;

    // Places the children (the active ones unless hideInactive is off) in cells from the top left, in the order
    // of the hierarchy or, when sorted, by name: names that are numbers (the game's lists name their items by
    // weight: score, priority) the greatest first. Each child placed gets OnOrderChange with its place (0 first).
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            if (!hideInactive || child.gameObject.active)
                children.Add(child);
        if (sorted)
            children.Sort(CompareNames);
        int x = 0, y = 0, order = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            t.SendMessage("OnOrderChange", order++, SendMessageOptions.DontRequireReceiver);
            if (maxPerLine > 0 && ++x >= maxPerLine)
            {
                x = 0;
                ++y;
            }
            else if (maxPerLine <= 0)
                ++x;
        }
    }

    static int CompareNames(Transform a, Transform b)
    {
        double x, y;
        if (double.TryParse(a.name, NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
            double.TryParse(b.name, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return y.CompareTo(x);
        return string.CompareOrdinal(a.name, b.name);
    }
}

// A clipped panel whose content is dragged along the axes that scale allows; it keeps the content in view.
[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
    const float SpringStrength = 13f;

    public Vector3 scale = Vector3.one;

    bool mSpringing;
    Vector3 mSpringTarget;

    public void DisableSpring()
    {
        mSpringing = false;
    }

    // Moves the panel so that its widgets fill the clipped area as far as they can: at once, or springing
    // there over the next frames. False if they are already in place.
    public bool RestrictWithinBounds(bool instant)
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector2 min, max;
        if (!ContentBounds(out min, out max))
            return false;
        Vector4 clip = panel.clipRange;
        Vector2 offset = new Vector2(
            Constrain(min.x, max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f, false),
            Constrain(min.y, max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f, true));
        if (scale.x == 0f)
            offset.x = 0f;
        if (scale.y == 0f)
            offset.y = 0f;
        if (offset.x == 0f && offset.y == 0f)
            return false;
        Vector3 target = transform.localPosition + new Vector3(offset.x, offset.y, 0f);
        if (instant)
        {
            MoveTo(target);
            mSpringing = false;
        }
        else
        {
            mSpringTarget = target;
            mSpringing = true;
        }
        return true;
    }

    // How far content [min, max] must move to lie in the area [from, to]; content smaller than the area
    // goes to its start (the top for y).
    static float Constrain(float min, float max, float from, float to, bool topFirst)
    {
        if (max - min <= to - from)
            return topFirst ? to - max : from - min;
        if (min > from)
            return from - min;
        if (max < to)
            return to - max;
        return 0f;
    }

    void Update()
    {
        if (!mSpringing)
            return;
        Vector3 now = Vector3.Lerp(transform.localPosition, mSpringTarget, 1f - (float)Math.Exp(-SpringStrength * Time.deltaTime));
        if ((now - mSpringTarget).sqrMagnitude < 0.01f)
        {
            now = mSpringTarget;
            mSpringing = false;
        }
        MoveTo(now);
    }

    // Moves the panel while its clipped area stays where it is on the screen.
    void MoveTo(Vector3 position)
    {
        UIPanel panel = GetComponent<UIPanel>();
        Vector3 delta = position - transform.localPosition;
        transform.localPosition = position;
        panel.clipRange.x -= delta.x;
        panel.clipRange.y -= delta.y;
    }

    // The rectangle of the active widgets under the panel, in the panel's space.
    bool ContentBounds(out Vector2 min, out Vector2 max)
    {
        min = new Vector2(float.MaxValue, float.MaxValue);
        max = new Vector2(float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
                continue;
            float px = PivotX(w.pivot), py = PivotY(w.pivot);
            Vector2 size = w.relativeSize;
            for (int corner = 0; corner < 4; corner++)
            {
                Vector3 local = new Vector3(((corner & 1) - px) * size.x, ((corner >> 1) - py) * size.y, 0f);
                Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(local));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                any = true;
            }
        }
        return any;
    }

    static float PivotX(UIWidget.Pivot p)
    {
        if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Left || p == UIWidget.Pivot.BottomLeft)
            return 0f;
        if (p == UIWidget.Pivot.TopRight || p == UIWidget.Pivot.Right || p == UIWidget.Pivot.BottomRight)
            return 1f;
        return 0.5f;
    }

    // The part of the height below the widget's position: 1 for a top pivot, 0 for a bottom one.
    static float PivotY(UIWidget.Pivot p)
    {
        if (p == UIWidget.Pivot.TopLeft || p == UIWidget.Pivot.Top || p == UIWidget.Pivot.TopRight)
            return 1f;
        if (p == UIWidget.Pivot.BottomLeft || p == UIWidget.Pivot.Bottom || p == UIWidget.Pivot.BottomRight)
            return 0f;
        return 0.5f;
    }
}
