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
        EventDelegate.Execute(onClick);
    }
}

public class UIToggle : UIWidgetContainer
{
    private static List<UIToggle> mList = new List<UIToggle>();

    // Toggles of one group other than 0 are exclusive: turning one on turns the others off.
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive;
    private bool mValueSet;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            mValueSet = true;
            if (mIsActive == value) return;
            mIsActive = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in mList.ToArray())
                {
                    if (other != this && other.group == group && other.value) other.value = false;
                }
            }
            EventDelegate.Execute(onChange);
        }
    }

    void Awake()
    {
        mList.Add(this);
    }

    // The toggle starts in its startsActive state unless a value was set before.
    void Start()
    {
        if (!mValueSet) value = startsActive;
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
            EventDelegate.Execute(onChange);
        }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget;

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    // Only the drawing would follow the value.
    public void ForceUpdate()
    {
    }
}

public class UIScrollBar : UIProgressBar
{
}
