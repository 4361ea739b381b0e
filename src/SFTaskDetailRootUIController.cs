/*
 * Shows one express task's full detail (name, story, condition text, duration, head sprite and up
 * to four reward items) and passes its button and reward clicks outward. UpdateTaskDetail stores
 * the task and fills every widget from it and from a sprite dictionary keyed by resource name.
 * Awake wires the reward slots and the two buttons to private handlers that raise the public
 * events. ClearContext drops only the public subscribers, so the Awake wiring stays and an owner
 * must subscribe again after clearing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;

public class SFTaskDetailRootUIController : UIControllerBase
{
    /// <summary>
    /// Set by UpdateTaskDetail. Accept subscribers receive this controller and read the chosen task
    /// from here.
    /// </summary>
    public ConfSFExpressTaskInfo TaskInfo;

    [AutoBind]
    public UILabel TaskNameLabel;

    [AutoBind]
    public UILabel StoryDescLabel;

    [AutoBind]
    public UISprite TaskRelativeCardHead;

    [AutoBind]
    public UILabel TaskExplainLabel;

    [AutoBind]
    public UILabel TimeValueLabel;

    [AutoBind]
    public CommonDropItemUIController BonusItem1;

    [AutoBind]
    public CommonDropItemUIController BonusItem2;

    [AutoBind]
    public CommonDropItemUIController BonusItem3;

    [AutoBind]
    public CommonDropItemUIController BonusItem4;

    private List<CommonDropItemUIController> _bonusItemList;
    /// <summary>
    /// Built once, on first read, from the four bound slots in order, so the slots must be bound
    /// before Awake touches it. Reward index i always maps to BonusItem(i+1).
    /// </summary>
    public List<CommonDropItemUIController> BonusItemList
    {
        get
        {
            if (_bonusItemList == null)
            {
                _bonusItemList = new List<CommonDropItemUIController>();
                _bonusItemList.Add(BonusItem1);
                _bonusItemList.Add(BonusItem2);
                _bonusItemList.Add(BonusItem3);
                _bonusItemList.Add(BonusItem4);
            }
            return _bonusItemList;
        }
    }

    [AutoBind]
    public UIButton CancelButton;

    [AutoBind]
    public UIButton AcceptButton;

    /// <summary>
    /// Raised with the clicked reward slot, and only when someone is subscribed.
    /// </summary>
    public event Action<CommonDropItemUIController> EventOnDropItemClick;
    public event Action EventOnTaskDetailCancelButtonClick;
    /// <summary>
    /// Passes this controller rather than the task, so the subscriber reads TaskInfo from the
    /// sender.
    /// </summary>
    public event Action<SFTaskDetailRootUIController> EventOnTaskDetailAcceptButtonClick;

    public void Awake()
    {
        foreach (var itemUIController in BonusItemList)
        {
            itemUIController.EventOnDropItemClick += OnDropItemClick;
        }
        // ClearContext does not remove these button listeners.
        UIEventListener.Get(AcceptButton.gameObject).onClick += OnAcceptButtonClick;
        UIEventListener.Get(CancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    public override void ClearContext()
    {
        EventOnDropItemClick = null;
        EventOnTaskDetailCancelButtonClick = null;
        EventOnTaskDetailAcceptButtonClick = null;
    }

    public void UpdateTaskDetail(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Stored first, so TaskInfo always names the task being shown.
        TaskInfo = taskInfo;
        SetBonusItemList(taskInfo, spriteDict);
        SetTaskTimeInfo(taskInfo);
        SetTaskHead(taskInfo, spriteDict);
        TaskNameLabel.text = taskInfo.Name;
        StoryDescLabel.text = taskInfo.Desc;
        TaskExplainLabel.text = taskInfo.ConditionDesc;
    }

    private void SetBonusItemList(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Every slot is hidden first, so slots left over from a task with more rewards do not stay
        // visible.
        foreach (var bonusItemUI in BonusItemList)
        {
            bonusItemUI.gameObject.SetActive(false);
        }
        // RewardItemList may hold at most four entries, because each index goes straight into the
        // four-slot list.
        for (int index = 0; index < taskInfo.RewardItemList.Count; index++)
        {     
            var rewardItem = taskInfo.RewardItemList[index];
            BonusItemList[index].gameObject.SetActive(true);

            // Only the type and id come from config, and the count is fixed at zero.
            var dropItemInfo = new ProDropItemInfo() { Type=(int)rewardItem.itemType, Id=rewardItem.itemId, Num=0};
            BonusItemList[index].SetDropItem(dropItemInfo);

            string spriteRes = null;
            string itemName = null;
            string qualityString = null;
            bool isSuiPian = false;
            // Resolves the item's sprite resource name and its isSuiPian flag from the drop info's
            // type and id.
            PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out spriteRes, out itemName, out qualityString, ref isSuiPian);

            SpriteInfo spriteInfo;
            // A resource that is not in spriteDict leaves spriteInfo null, and that null is passed
            // to SetItem.
            spriteDict.TryGetValue(spriteRes, out spriteInfo);
            BonusItemList[index].SetItem(spriteInfo, isSuiPian);
        }
    }

    private void SetTaskTimeInfo(ConfSFExpressTaskInfo taskInfo)
    {
        var time = taskInfo.Time;
        // Times above 60 are shown in hours using integer division. For example, 150 gives "2"
        // with the hour string, while 60 stays "60" with the minute string.
        if (time > 60)
        {
            TimeValueLabel.text = string.Format("{0}   {1}", time / 60, LogicDataHelper.ConfigDataLoader.GetStringTableInfo("HourStr", "Hour").Value);
        }
        else
        {
            TimeValueLabel.text = string.Format("{0}   {1}", time, LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MinuteStr", "Minute").Value);
        }
    }

    private void SetTaskHead(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // HeadIconPath must be a key in spriteDict, or the indexer throws KeyNotFoundException.
        TaskRelativeCardHead.atlas = spriteDict[taskInfo.HeadIconPath].atlas;
        TaskRelativeCardHead.spriteName = spriteDict[taskInfo.HeadIconPath].spriteName;
    }


    private void OnDropItemClick(CommonDropItemUIController ctr)
    {
        if (EventOnDropItemClick != null)
        {
            EventOnDropItemClick(ctr);
        }
    }

    private void OnAcceptButtonClick(GameObject go)
    {
        if (EventOnTaskDetailAcceptButtonClick != null)
        {
            EventOnTaskDetailAcceptButtonClick(this);
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        if (EventOnTaskDetailCancelButtonClick != null)
        {
            EventOnTaskDetailCancelButtonClick();
        }
    }

}
