// Stand-in for NGUI's layout pieces (UIPanel, UIRoot, UIGrid, UIScrollView, UICenterOnChild, UIDragScrollView, UITextList, UIDragDropItem): positions as plain values, nothing clipped or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public Vector2 clipOffset;
    public float width = 100f;
    public float height = 100f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    // The corners of the panel's area around its position: bottom left, top left, top right, bottom right.
    public Vector3[] worldCorners
    {
        get
        {
            Vector3 c = transform.position;
            float x = width * 0.5f;
            float y = height * 0.5f;
            return new Vector3[]
            {
                new Vector3(c.x - x, c.y - y, c.z),
                new Vector3(c.x - x, c.y + y, c.z),
                new Vector3(c.x + x, c.y + y, c.z),
                new Vector3(c.x + x, c.y - y, c.z),
            };
        }
    }

    public void Refresh()
    {
    }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        PixelPerfect,
        FixedSize,
        FixedSizeOnMobiles,
    }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool repositionNow = false;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Lays the active children out in cells, in their order under the grid.
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ?
                new Vector3(cellWidth * x, -cellHeight * y, z) :
                new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;

    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p == null) p = gameObject.AddComponent<UIPanel>();
            return p;
        }
    }

    // Moves the content and keeps the panel's view where it was, as dragging does.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    public void ResetPosition()
    {
    }

    public bool RestrictWithinBounds(bool instant)
    {
        return false;
    }

    public void Scroll(float delta)
    {
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
    }

    public void UpdatePosition()
    {
    }

    public void UpdateScrollbars()
    {
    }
}

public class UICenterOnChild : MonoBehaviour
{
    // Nothing scrolls here, so no child is ever centred.
    public GameObject centeredObject { get { return null; } }

    public System.Action onFinished;
}

public class UIDragScrollView : MonoBehaviour
{
    public bool allOperationDisabled;
}

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;

    private List<string> mLines = new List<string>();

    public void Add(string text)
    {
        mLines.Add(text);
        if (textLabel != null) textLabel.text = string.Join("\n", mLines);
    }

    public void Clear()
    {
        mLines.Clear();
        if (textLabel != null) textLabel.text = "";
    }
}

public class UIDragDropItem : MonoBehaviour
{
    // Dropped on a target, the item moves under it; dropped on nothing (null), it stays where it is.
    protected virtual void OnDragDropRelease(GameObject go)
    {
        if (go != null) transform.parent = go.transform;
    }
}
