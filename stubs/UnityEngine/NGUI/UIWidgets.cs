// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIFont): they hold what the code sets; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;

    protected Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    /// <summary>
    /// Changes nothing in this stub; in NGUI it snaps the widget's size and position to whole
    /// pixels.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
    private UIAtlas mAtlas;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UILabel : UIWidget
{
    private string mText = "";
    private UIFont mFont;
    private Font mTrueTypeFont;

    public int fontSize = 16;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public UIFont font
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; }
    }

    /// <summary>
    /// Always fontSize here, unlike NGUI, which gives a bitmap font's own default size.
    /// </summary>
    public int defaultFontSize { get { return fontSize; } }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
}

public class UIFont : MonoBehaviour
{
}
