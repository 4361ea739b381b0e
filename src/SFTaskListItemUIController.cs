/*
 * Renders one row of the task selection list: task name, duration, head sprite and up to four
 * reward slots, plus a detail button that reports the row. UpdateTaskInfo stores the config entry
 * and formats the time. It then hands the rewards and the head icon to two helpers that read
 * sprites from the caller's dictionary. A detail click is raised with this row, and the row's
 * confTaskInfo tells the subscriber which task to open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using LavaPlayerContext = Quaterex.ProjectM.Core.PlayerContext;

public class SFTaskListItemUIController : UIControllerBase
{

    /// <summary>
    /// Only UpdateTaskInfo writes this, so it is null until the row is first filled.
    /// </summary>
    public ConfSFExpressTaskInfo confTaskInfo { get; private set; }

    [AutoBind]
    public UILabel TaskNameLabel;

    [AutoBind]
    public UISprite TaskRelativeCardHead;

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
    /// Built lazily on first access from the four bound slots. List index i is BonusItem(i+1).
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
    public UIButton DetailButton;


    [HideInInspector]
    public event Action<SFTaskListItemUIController> EventOnDetailButtonClick;


    void Awake()
    {
        // ClearContext does not undo this, since it only drops outside subscribers.
        UIEventListener.Get(this.DetailButton.gameObject).onClick += OnDetailButtonClick;
    }

    public override void ClearContext()
    {
        EventOnDetailButtonClick = null;
    }

    public void UpdateTaskInfo(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        confTaskInfo = taskInfo;
        TaskNameLabel.text = confTaskInfo .Name;
        var time = confTaskInfo.Time;
        // Same hour/minute rule as the detail view, but with a single space. For example, 90
        // becomes "1" with the hour string, and 45 stays "45" with the minute string.
        if (time > 60)
        {
            TimeValueLabel.text = string.Format("{0} {1}", time / 60, LogicDataHelper.ConfigDataLoader.GetStringTableInfo("HourStr", "Hour").Value);
        }
        else
        {
            TimeValueLabel.text = string.Format("{0} {1}", time, LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MinuteStr", "Minute").Value);
        }
        SetBonusItemListInfo(taskInfo, spriteDict);
        SetTaskHeadIcon(taskInfo, spriteDict);
    }

    private void SetBonusItemListInfo(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // All four slots are hidden before the needed ones are shown, because rows are reused
        // across refreshes.
        foreach (var bonusItemUI in BonusItemList)
        {
            bonusItemUI.gameObject.SetActive(false);
        }
        // There may be no more than four rewards, since the index goes straight into
        // BonusItemList.
        for (int index = 0; index < taskInfo.RewardItemList.Count; index++)
        {
            BonusItemList[index].gameObject.SetActive(true);

            var dropItemInfo = new ProDropItemInfo() { Type = (int)taskInfo.RewardItemList[index].itemType, Id = taskInfo.RewardItemList[index].itemId, Num = 0 };
            BonusItemList[index].SetDropItem(dropItemInfo);

            string spriteRes = null;
            string itemName = null;
            string qualityString = null;
            bool isSuiPian = false;
            // Fills spriteRes and the isSuiPian flag from the drop item's type and id.
            LavaPlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out spriteRes, out itemName, out qualityString, ref isSuiPian);

            SpriteInfo spriteInfo;
            // If spriteRes is not in spriteDict, SetItem receives null.
            spriteDict.TryGetValue(spriteRes, out spriteInfo);
            BonusItemList[index].SetItem(spriteInfo, isSuiPian);
        }
    }

    private void SetTaskHeadIcon(ConfSFExpressTaskInfo taskInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // HeadIconPath must be present in spriteDict, or the indexer throws.
        TaskRelativeCardHead.atlas = spriteDict[taskInfo.HeadIconPath].atlas;
        TaskRelativeCardHead.spriteName = spriteDict[taskInfo.HeadIconPath].spriteName;
    }

    private void OnDetailButtonClick(GameObject go)
    {
        if (EventOnDetailButtonClick != null)
        {
            EventOnDetailButtonClick(this);
        }
    }
}
