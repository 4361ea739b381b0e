// Stand-in for NGUI's NGUITools and RealTime: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        SetActive(go, state, true);
    }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go != null) go.SetActive(state);
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // The object leaves its parent at once, so the parent's child count drops before the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    // These change only the drawing order; nothing is drawn.
    public static void BringForward(GameObject go)
    {
    }

    public static void BringForwardInRoot(GameObject go, GameObject root)
    {
    }
}

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }

    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
