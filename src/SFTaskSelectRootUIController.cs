/*
 * Drives the task selection panel: a label with the remaining free refreshes, three reusable task
 * rows and a refresh button. UpdateTaskListInfo reads task ids from the player's express context,
 * resolves each one through config, and fills the matching row by position. Row detail clicks and
 * refresh clicks are passed on to outside subscribers, and ClearContext removes those subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using LavaPlayerContext = Quaterex.ProjectM.Core.PlayerContext;

public class SFTaskSelectRootUIController : UIControllerBase
{

    [AutoBind]
    public SFTaskListItemUIController TaskListItem1;

    [AutoBind]
    public SFTaskListItemUIController TaskListItem2;

    [AutoBind]
    public SFTaskListItemUIController TaskListItem3;

    private List<SFTaskListItemUIController> _taskItemList;
    /// <summary>
    /// Built on first access from the three bound rows. Row i shows the i-th task id of the
    /// context.
    /// </summary>
    public List<SFTaskListItemUIController> TaskItemList
    {
        get
        {
            if (_taskItemList == null)
            {
                _taskItemList = new List<SFTaskListItemUIController>();
                _taskItemList.Add(TaskListItem1);
                _taskItemList.Add(TaskListItem2);
                _taskItemList.Add(TaskListItem3);
            }
            return _taskItemList;
        }
    }

    [AutoBind]
    public UILabel FreeRefreshCountLabel;

    [AutoBind]
    public UIButton RefreshButton;

    [HideInInspector]
    public event Action<SFTaskListItemUIController> EventOnTaskItemDetailButtonClick;

    [HideInInspector]
    public event Action<SFTaskSelectRootUIController> EventOnSelectTaskOnRefreshButtonClickClick;

    void Awake()
    {
        UIEventListener.Get(RefreshButton.gameObject).onClick += OnRefreshButtonClick;
        // Rows start hidden, and each row subscribes once here. Because the rows are never
        // reordered, each index stays tied to the same row.
        foreach (var taskItem in TaskItemList)
        {
            taskItem.gameObject.SetActive(false);
            taskItem.EventOnDetailButtonClick += OnDetailButtonClick;
        }
    }

    public override void ClearContext()
    {
        EventOnSelectTaskOnRefreshButtonClickClick = null;
        EventOnTaskItemDetailButtonClick = null;
    }

    public void UpdateTaskListInfo(LavaPlayerContext.SFExpressContext sFContext, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Shows the context's free refresh count as a plain number.
        FreeRefreshCountLabel.text = sFContext.FreeReffreshNumLeft.ToString();
        // All rows are hidden first and shown again per task found in config;
        // more than three tasks overruns TaskItemList.
        foreach (var taskItem in TaskItemList)
        {
            taskItem.gameObject.SetActive(false);
        }
        for (int index = 0; index < sFContext.TaskList.Count; index++)
        {
            // Positions are kept. If the second id has no config entry, row two stays hidden and
            // the third id still fills row three.
            var taskInfo = LogicDataHelper.ConfigDataLoader.GetSFExpressTaskInfo(sFContext.TaskList[index]);
            // A task id with no config entry leaves that row hidden.
            if (taskInfo != null)
            {
                TaskItemList[index].gameObject.SetActive(true);
                TaskItemList[index].UpdateTaskInfo(taskInfo, spriteDict);
            }

        }
    }

    private void OnDetailButtonClick(SFTaskListItemUIController ctr)
    {
        if (EventOnTaskItemDetailButtonClick != null)
        {
            // Passes on the clicked row itself, so the subscriber can read its confTaskInfo.
            EventOnTaskItemDetailButtonClick(ctr);
        }
    }

    private void OnRefreshButtonClick(GameObject go)
    {
        if (EventOnSelectTaskOnRefreshButtonClickClick != null)
        {
            // Sends this panel as the sender. The refresh itself is left to the subscriber.
            EventOnSelectTaskOnRefreshButtonClickClick(this);
        }
    }

}
