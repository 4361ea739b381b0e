// Stand-in for the FingerGestures plug-in: its detectors raise their events from the taps and drags the host delivers.
//
// Host entry (there is no touch screen):
//   FingerGestures.Tap(GameObject selection, Vector3 point)
//     a finger goes down and up on `selection` (the object under the finger, or null);
//   FingerGestures.Drag(GameObject from, Vector3 fromPoint, GameObject to, Vector3 toPoint)
//     a finger goes down on `from`, moves (Started, Updated, Ended) to `to` and goes up there;
//     an NGUI drag-and-drop item on `from` is dropped on `to`.
// `point` is the world point the scene ray hits under the finger: ScreenRaycaster.Raycast
// answers with it while the gesture is delivered. The events' Position is that point's x and y.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FingerMotionPhase
{
    None,
    Started,
    Updated,
    Ended,
}

public class FingerDownEvent
{
    public Vector2 Position;
    public GameObject Selection;
}

public class FingerUpEvent
{
    public Vector2 Position;
    public GameObject Selection;
}

public class FingerMotionEvent
{
    public FingerMotionPhase Phase;
    public Vector2 Position;
    public GameObject Selection;
}

public abstract class GestureRecognizer : MonoBehaviour
{
    internal static List<GestureRecognizer> Enabled = new List<GestureRecognizer>();

    void OnEnable()
    {
        Enabled.Add(this);
    }

    void OnDisable()
    {
        Enabled.Remove(this);
    }
}

public class FingerDownDetector : GestureRecognizer
{
    public event Action<FingerDownEvent> OnFingerDown;

    internal void Raise(FingerDownEvent e)
    {
        if (OnFingerDown != null) OnFingerDown(e);
    }
}

public class FingerUpDetector : GestureRecognizer
{
    public event Action<FingerUpEvent> OnFingerUp;

    internal void Raise(FingerUpEvent e)
    {
        if (OnFingerUp != null) OnFingerUp(e);
    }
}

public class FingerMotionDetector : GestureRecognizer
{
    public event Action<FingerMotionEvent> OnFingerMove;
    public event Action<FingerMotionEvent> OnFingerStationary;

    internal void Raise(FingerMotionEvent e)
    {
        if (OnFingerMove != null) OnFingerMove(e);
    }
}

public class ScreenRaycaster : MonoBehaviour
{
    // Hits the point the host gave for the finger; nothing when no gesture is being delivered.
    public bool Raycast(Vector2 screenPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        if (!FingerGestures.Delivering) return false;
        hit.point = FingerGestures.Point;
        return true;
    }
}

public static class FingerGestures
{
    internal static bool Delivering;
    internal static Vector3 Point;

    public static void Tap(GameObject selection, Vector3 point)
    {
        Down(selection, point);
        Up(selection, point);
    }

    public static void Drag(GameObject from, Vector3 fromPoint, GameObject to, Vector3 toPoint)
    {
        Down(from, fromPoint);
        Move(FingerMotionPhase.Started, from, fromPoint);
        Move(FingerMotionPhase.Updated, to, toPoint);
        Move(FingerMotionPhase.Ended, to, toPoint);
        // NGUI sees the same finger: a drag-and-drop item (UIDragDropItem) is released over `to`.
        from.SendMessage("OnDragDropRelease", to, SendMessageOptions.DontRequireReceiver);
        Up(to, toPoint);
    }

    private static void Down(GameObject selection, Vector3 point)
    {
        FingerDownEvent e = new FingerDownEvent { Position = new Vector2(point.x, point.y), Selection = selection };
        Deliver(point, r => { FingerDownDetector d = r as FingerDownDetector; if (d != null) d.Raise(e); });
    }

    private static void Move(FingerMotionPhase phase, GameObject selection, Vector3 point)
    {
        FingerMotionEvent e = new FingerMotionEvent { Phase = phase, Position = new Vector2(point.x, point.y), Selection = selection };
        Deliver(point, r => { FingerMotionDetector d = r as FingerMotionDetector; if (d != null) d.Raise(e); });
    }

    private static void Up(GameObject selection, Vector3 point)
    {
        FingerUpEvent e = new FingerUpEvent { Position = new Vector2(point.x, point.y), Selection = selection };
        Deliver(point, r => { FingerUpDetector d = r as FingerUpDetector; if (d != null) d.Raise(e); });
    }

    private static void Deliver(Vector3 point, Action<GestureRecognizer> raise)
    {
        Delivering = true;
        Point = point;
        try
        {
            foreach (GestureRecognizer r in GestureRecognizer.Enabled.ToArray())
            {
                raise(r);
            }
        }
        finally
        {
            Delivering = false;
        }
    }
}
