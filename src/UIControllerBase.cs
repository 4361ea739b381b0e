/*
 * Base for UI controllers. A per-instance counter, advanced in Update, drives a queue of actions
 * keyed by the frame on which they are due. The class also has helpers that switch drag-scrolling
 * off or on for every UIDragScrollView below the object, inactive ones included. Subclasses that
 * override Update must call the base version, or queued actions never run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIControllerBase : MonoBehaviour
{
    /// <summary>
    /// Maps a due frame to its actions. The counter counts this component's own Update calls, so it
    /// does not advance while the component is disabled.
    /// </summary>
    private Dictionary<ulong, List<Action>> execNextUpdateList = new Dictionary<ulong, List<Action>>();
    private ulong currFrameCount;

    protected virtual void Update()
    {
        currFrameCount++;
        if (this.execNextUpdateList.Count != 0)
        {
            // Iterates a copy because an action may call ExcuteNextUpdate and add a key, which
            // would break enumeration of the live dictionary.
            foreach (KeyValuePair<ulong, List<Action>> keyValue in new List<KeyValuePair<ulong, List<Action>>>(this.execNextUpdateList))
            {
                if (keyValue.Key == currFrameCount && keyValue.Value.Count != 0)
                {
                    keyValue.Value.ForEach((action) => { action.Invoke(); });
                }
            }
            this.execNextUpdateList.Remove(currFrameCount);
        }

        
    }

    public virtual void ClearContext()
    {
    }

    /// <summary>
    /// 当前帧 + execFrameCount 后执行
    /// </summary>
    protected void ExcuteNextUpdate(Action action, ulong execFrameCount = 1)
    {
        List<Action> actionList;
        // Keys on currFrameCount + execFrameCount: with the counter at 5, the default 1 runs the
        // action on Update 6, and 3 stores it under 8.
        if (this.execNextUpdateList.TryGetValue(currFrameCount + execFrameCount, out actionList))
        {
            actionList.Add(action);
        }
        else
        {
            actionList = new List<Action>();
            this.execNextUpdateList.Add(currFrameCount + execFrameCount, actionList);
            actionList.Add(action);
        }
    }

    public virtual void DisableAllScrollView()
    {
        UIDragScrollView[] scrollViewArray = gameObject.GetComponentsInChildren<UIDragScrollView>(true);
        foreach (UIDragScrollView scrollView in scrollViewArray)
        {
            scrollView.allOperationDisabled = true;
        }
    }

    public virtual void EnableAllScrollView()
    {
        UIDragScrollView[] scrollViewArray = gameObject.GetComponentsInChildren<UIDragScrollView>(true);
        foreach (UIDragScrollView scrollView in scrollViewArray)
        {
            scrollView.allOperationDisabled = false;
        }
    }
}
