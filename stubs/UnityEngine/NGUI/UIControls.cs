// Stand-in for NGUI's controls (UIButton, UIToggle, UIInput, UIProgressBar, UIScrollBar): values and event lists the code sets and reads.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private bool mIsEnabled = true;
    private string mNormalSprite;

    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    // The button's own sprite shows the normal sprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : UIWidgetContainer
{
    private static List<UIToggle> mList = new List<UIToggle>();

    public static UIToggle current;

    // Toggles of one group other than 0 are exclusive: turning one on turns the others off.
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            mIsActive = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in mList.ToArray())
                {
                    if (other != this && other.group == group && other.value) other.value = false;
                }
            }
            UIToggle last = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = last;
        }
    }

    void Awake()
    {
        mList.Add(this);
    }

    // The toggle starts in its startsActive state.
    void Start()
    {
        value = startsActive;
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }

    void OnClick()
    {
        if (!enabled) return;
        // An option of a group stays on when clicked again.
        if (group != 0 && value) return;
        value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    public void Submit()
    {
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (mValue == val) return;
            mValue = val;
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }

    // Only the drawing would follow the value.
    public void ForceUpdate()
    {
    }
}

public class UIScrollBar : UIProgressBar
{
}
