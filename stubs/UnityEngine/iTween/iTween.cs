// Stand-in for the iTween plug-in: a tween waits its delay and time on the real clock, sets the end value and sends its oncomplete message.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds one iTween component that moves nothing until its wait is over. It then sets the
/// end value in one step. The iTween plug-in instead moves the value a little on every frame over
/// the tween's time.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutCubic,
    }

    private Hashtable mArgs;
    private Action mApply;
    private float mEndTime;
    private bool mPaused;
    private float mPausedAt;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.localPosition;
        bool isLocal = args.Contains("islocal") && (bool)args["islocal"];
        Vector3[] path = args["path"] as Vector3[];
        if (path != null && path.Length > 0)
        {
            end = path[path.Length - 1];
        }
        else if (args.Contains("position"))
        {
            end = (Vector3)args["position"];
        }
        Launch(target, args, () =>
        {
            if (isLocal) target.transform.localPosition = end;
            else target.transform.position = end;
        });
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 end = (Vector3)args["rotation"];
        Launch(target, args, () => target.transform.localEulerAngles = end);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
        Launch(target, args, () => target.transform.Rotate(amount));
    }

    // The object grows back from scale to the scale it has now, so its end value is unchanged.
    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Vector3 end = target.transform.localScale;
        Launch(target, Hash("time", time), () => target.transform.localScale = end);
    }

    // Alpha and colour are only drawn; the tween just waits and calls back.
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, args, null);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Color end = (Color)args["color"];
        Launch(target, args, () =>
        {
            // Only a Light's colour is set here, while iTween's ColorTo also tints the object's
            // renderer materials.
            Light light = target.GetComponent<Light>();
            if (light != null) light.color = end;
        });
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.mPaused) continue;
            tween.mPaused = true;
            tween.mPausedAt = Time.realtimeSinceStartup;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.mPaused) continue;
            tween.mPaused = false;
            tween.mEndTime += Time.realtimeSinceStartup - tween.mPausedAt;
        }
    }

    private static float Number(Hashtable args, string key, float defaultValue)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    private static void Launch(GameObject target, Hashtable args, Action apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mApply = apply;
        tween.mEndTime = Time.realtimeSinceStartup + Number(args, "delay", 0f) + Number(args, "time", 1f);
    }

    void Update()
    {
        if (mPaused || Time.realtimeSinceStartup < mEndTime) return;
        enabled = false;
        if (mApply != null) mApply();
        // One added without a tween (as a placeholder grows it) has nothing to call.
        string method = mArgs != null ? mArgs["oncomplete"] as string : null;
        if (!string.IsNullOrEmpty(method))
        {
            GameObject receiver = mArgs["oncompletetarget"] as GameObject ?? gameObject;
            if (mArgs.Contains("oncompleteparams")) receiver.SendMessage(method, mArgs["oncompleteparams"]);
            else receiver.SendMessage(method);
        }
        Destroy(this);
    }
}
