// Replacement of NGUI (outside UI library): the widgets hold what the code sets and reads; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    // Whether a label draws its colour as a gradient (from color01 at the top to color at the bottom).
    public enum E_Check { No, Yes }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // The widget's size in its own space (its local scale gives the pixels): one unit, as a sprite is drawn.
    public virtual Vector2 relativeSize
    {
        get { return new Vector2(1f, 1f); }
    }

    // Puts the widget on whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";
    public UIFont font;
    public bool supportEncoding = true;
    public NGUIText.SymbolStyle symbolStyle = NGUIText.SymbolStyle.None;
    public int lineWidth;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public E_Check BeGradient = E_Check.No;
    public Color color01 = Color.white;

    // a number counting from one value to another (BeginSmoothNumber)
    int mFrom, mTo;
    bool mGrouped, mCounting;
    float mDuration, mProgress;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    // Without a drawn font each character is one unit wide and each line one unit high.
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = mText.Split('\n');
            int widest = 0;
            foreach (string line in lines)
                widest = Math.Max(widest, line.Length);
            return new Vector2(Math.Max(widest, 1), lines.Length);
        }
    }

    // Shows a number going from one value to the other over the duration, starting that far on (0..1);
    // grouped: thousands separated by commas.
    public void BeginSmoothNumber(int from, int to, bool grouped, float duration, float progress)
    {
        mFrom = from;
        mTo = to;
        mGrouped = grouped;
        mDuration = duration;
        mProgress = Mathf.Clamp01(progress);
        mCounting = true;
        ShowNumber();
    }

    void Update()
    {
        if (!mCounting)
            return;
        mProgress = mDuration > 0f ? Mathf.Clamp01(mProgress + Time.deltaTime / mDuration) : 1f;
        ShowNumber();
    }

    void ShowNumber()
    {
        int value = mProgress >= 1f ? mTo : (int)(mFrom + (mTo - mFrom) * (double)mProgress);
        text = mGrouped ? value.ToString("#,0", CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
        mCounting = mProgress < 1f;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    // The atlas' sprite of that name (null without one).
    public UIAtlas.Sprite sprite
    {
        get { return atlas != null ? atlas.GetSprite(spriteName) : null; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        MakeSizePerfect();
    }

    // Scales the widget to its sprite's size in the atlas.
    public void MakeSizePerfect()
    {
        UIAtlas.Sprite s = sprite;
        if (s == null)
            return;
        transform.localScale = new Vector3(s.outer.width, s.outer.height, 1f);
    }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

// The sprites of one atlas texture, by name.
public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name;
        public Rect outer;
        public Rect inner;
    }

    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in spriteList)
            if (s.name == name)
                return s;
        return null;
    }
}

public class UIFont : MonoBehaviour
{
    public int horizontalSpacing;
    public VCFont vcFont = new VCFont();
}

// The glyphs and symbols (character sequences drawn as one picture) of a font.
[Serializable]
public class VCFont
{
    public List<VCGlyph> glyphs = new List<VCGlyph>();
    public List<BMSymbol> symbols = new List<BMSymbol>();

    public VCGlyph GetGlyph(char ch)
    {
        foreach (VCGlyph g in glyphs)
            if (g.character == ch)
                return g;
        return null;
    }

    // The longest symbol whose sequence starts at offset in the first textLength characters of text.
    public BMSymbol MatchSymbol(string text, int offset, int textLength)
    {
        BMSymbol best = null;
        foreach (BMSymbol s in symbols)
        {
            if (string.IsNullOrEmpty(s.sequence) || offset + s.sequence.Length > textLength)
                continue;
            if (string.CompareOrdinal(text, offset, s.sequence, 0, s.sequence.Length) == 0 &&
                (best == null || s.sequence.Length > best.sequence.Length))
                best = s;
        }
        return best;
    }
}

[Serializable]
public class VCGlyph
{
    public char character;
    public float AdvanceX;
}

[Serializable]
public class BMSymbol
{
    public string sequence;
    public int width;
}

public static class NGUIText
{
    public enum SymbolStyle { None, Uncolored, Colored }
}
