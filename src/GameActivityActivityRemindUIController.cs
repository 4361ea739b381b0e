/*
 * Rebuilds a scrollable list of activity reminders on each update. Items left from the last update
 * are destroyed first. A fresh item is then cloned from the template for each reminder and
 * parented beside it. Each item's go-button click, carrying the item's position, is forwarded
 * through EventOnGoButtonClick. The grid and scroll view are laid out one deferred update later,
 * and ClearContext empties this controller's delegate and each live item's event.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class GameActivityActivityRemindUIController: UIControllerBase
{
    [AutoBind]
    public UIScrollView MessageScrollRoot;
    [AutoBind]
    public GameActivityActivityRemindUIItemController MessageInfoItemSource;
    [AutoBind]
    public UIGrid Grid;

    private List<GameActivityActivityRemindUIItemController> messageList =
        new List<GameActivityActivityRemindUIItemController>();
    
    [HideInInspector]
    public Action<int> EventOnGoButtonClick;

    public void UpdateRemindActivityInfo(List<ActivityRemindInfoAck.RemindItem> info)
    {
        // Old items are destroyed and the list emptied before new ones are made, so repeated
        // updates do not stack rows.
        if (messageList.Count != 0)
        {
            foreach (GameActivityActivityRemindUIItemController item in messageList)
            {
                UnityEngine.Object.Destroy(item.gameObject);
            }
            messageList.RemoveRange(0,messageList.Count);
        }

        // A null list leaves the view empty but still schedules the layout pass.
        if (info != null)
        {
            foreach (ActivityRemindInfoAck.RemindItem item in info)
            {
                GameActivityActivityRemindUIItemController messageItem =
                    UnityEngine.Object.Instantiate(MessageInfoItemSource) as
                        GameActivityActivityRemindUIItemController;
                messageList.Add(messageItem);
                messageItem.gameObject.SetActive(true);
                // Assigning parent keeps the world transform, so the template's local scale is
                // copied back afterwards.
                messageItem.transform.parent = MessageInfoItemSource.transform.parent;
                messageItem.transform.localScale = MessageInfoItemSource.transform.localScale;
                messageItem.EventOnGoButtonClick += this.OnGoButtonClick;
                // IndexOf returns the first equal element's position, so equal reminders would
                // report the same index.
                messageItem.UpdateRemindActivityInfo(item, info.IndexOf(item));
            }

            // With exactly one reminder, DisableAllScrollView is called.
            if (info.Count == 1)
            {
                DisableAllScrollView();
            }
        }

        ExcuteNextUpdate(rePos,1);
    }

    /// <summary>
    /// Grid layout runs before the scroll reset so the view is reset against the new content
    /// bounds.
    /// </summary>
    public void rePos()
    {
        Grid.Reposition();
        MessageScrollRoot.ResetPosition();
    }

    public override void ClearContext()
    {
        EventOnGoButtonClick = null;
        // Items are unsubscribed here but not destroyed; destruction happens on the next update.
        foreach (GameActivityActivityRemindUIItemController messageItem in messageList)
        {
            messageItem.ClearContext();
        }
    }

    public void OnGoButtonClick(int _obj)
    {
        if (EventOnGoButtonClick != null)
        {
            EventOnGoButtonClick(_obj);
        }
    }
}
