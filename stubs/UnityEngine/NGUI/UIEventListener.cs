// Stand-in for NGUI's UIEventListener: runs its delegates when the object gets OnClick/OnPress/OnDrag by SendMessage.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    // A disabled button takes no touches, as its collider is off.
    private bool IsTouchable()
    {
        UIButton button = GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }

    void OnClick()
    {
        if (onClick != null && IsTouchable()) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null && IsTouchable()) onPress(gameObject, isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null && IsTouchable()) onDrag(gameObject, delta);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
