// Stand-in for NGUI's UICamera: the host sends OnClick/OnPress/OnDrag itself; nothing is hit by a ray.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static List<UICamera> mList = new List<UICamera>();

    void Awake()
    {
        mList.Add(this);
        // NGUI's UI cameras sit in a UIRoot's tree: on missing art one grows on the camera's object.
        if (gameObject._placeholder)
            GetComponentInParent<UIRoot>();
    }

    void OnDestroy()
    {
        mList.Remove(this);
    }

    public static void EnableAllUICamera(bool enable)
    {
        foreach (UICamera cam in mList)
        {
            cam.enabled = enable;
        }
    }

    // No colliders are rendered, so no widget lies under a screen point.
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        return false;
    }
}
