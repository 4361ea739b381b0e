/*
 * Drives a rest-period panel: the next-fight time or an ended state, battle statistics, group
 * icons and up to four reward slots. Callers pass in values that are already formatted, and the
 * panel only converts integers to strings. Two buttons wired in Awake forward clicks to the
 * check-reward and battle-record events. ClearContext drops those listeners and clears each reward
 * slot.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DaoChangUIRestController : UIControllerBase
{
    [HideInInspector]
    public event Action eventOnCheckRewardButtonClick;
    [HideInInspector]
    public event Action eventOnBattleRecordButtonClick;

    /// <summary>
    /// NotOverLabel and OverLabel are toggled as a pair: SetNextFightTimeInfo shows the first and
    /// SetActivityEndInfo shows the second.
    /// </summary>
    [AutoBind]
    public GameObject NotOverLabel;
    [AutoBind]
    public GameObject OverLabel;
    [AutoBind]
    public UILabel RestRootNextFightStartTimeLabel;
    [AutoBind]
    public UILabel RestRootTimeDurationLabel;
    [AutoBind]
    public UILabel RestRootBattleCountLabel;
    [AutoBind]
    public UILabel RestRootBattleWinCountLabel;
    [AutoBind]
    public UILabel RestRootTeamRankLabel;
    [AutoBind]
    public UILabel RestRootTotalScoreLabel;
    [AutoBind]
    public UILabel GroupChangeInfoLabel;
    [AutoBind]
    public UILabel RestRootNoRewardLabel;

    [AutoBind]
    public UISprite RestRootGroupIcon01;
    [AutoBind]
    public UISprite RestRootGroupIcon02;
    [AutoBind]
    public UISprite RestRootGroupIcon03;
    /// <summary>
    /// Built on first access from the three bound icons, in order; icon i is shown only when i is
    /// below the group's IconNum.
    /// </summary>
    private UISprite[] _groupInfoIconList;
    public UISprite[] GroupInfoIconList
    {
        get
        {
            // The array captures the bound sprites as they are on first access, so later
            // reassignment of the three fields is not reflected.
            if (_groupInfoIconList == null)
            {
                _groupInfoIconList = new UISprite[]{
                    RestRootGroupIcon01,
                    RestRootGroupIcon02,
                    RestRootGroupIcon03,
                };
            }
            return _groupInfoIconList;
        }
    }

    [AutoBind]
    public GetItemUIItemController RestRootRewardItem01;
    [AutoBind]
    public GetItemUIItemController RestRootRewardItem02;
    [AutoBind]
    public GetItemUIItemController RestRootRewardItem03;
    [AutoBind]
    public GetItemUIItemController RestRootRewardItem04;
    /// <summary>
    /// Cached array of the four reward slots; its length caps how many rewards
    /// SetActivityRewardItemInfo can show.
    /// </summary>
    private GetItemUIItemController[] _rewardItemList;
    public GetItemUIItemController[] RewardItemList
    {
        get
        {
            if (_rewardItemList == null)
            {
                _rewardItemList = new GetItemUIItemController[]{
                    RestRootRewardItem01,
                    RestRootRewardItem02,
                    RestRootRewardItem03,
                    RestRootRewardItem04
                };
            }
            return _rewardItemList;
        }
    }

    [AutoBind]
    public UIButton RestRootCheckRewardButton;
    [AutoBind]
    public UIButton RestRootBattleRecordButton;

    private void Awake()
    {
        UIEventListener.Get(RestRootCheckRewardButton.gameObject).onClick += OnCheckRewardButtonClick;
        UIEventListener.Get(RestRootBattleRecordButton.gameObject).onClick += OnBattleRecordButtonClick;
    }

    public override void ClearContext()
    {
        this.eventOnBattleRecordButtonClick = null;
        this.eventOnCheckRewardButtonClick = null;

        // Goes through the RewardItemList property, so the cache is built here if no setter has
        // run yet.
        foreach (var item in RewardItemList)
        {
            item.ClearContext();
        }
    }

    /// <summary>
    /// 设置活动未结束时的时间信息栏
    /// </summary>
    public void SetNextFightTimeInfo(string activityStartTimeInfo, string durationInfo)
    {
        // Switching both roots lets this call undo an earlier SetActivityEndInfo.
        NotOverLabel.SetActive(true);
        OverLabel.SetActive(false);
        RestRootNextFightStartTimeLabel.text = activityStartTimeInfo;
        RestRootTimeDurationLabel.text = durationInfo;
    }

    /// <summary>
    /// 设置下一次战斗的时间信息
    /// </summary>
    public void SetNextFightStartTimeInfo(string info)
    {
        // Changes only the label text; unlike SetNextFightTimeInfo it leaves the two roots'
        // visibility as it is.
        RestRootNextFightStartTimeLabel.text = info;
    }

    /// <summary>
    /// 设置页面为周期已结束的状态
    /// </summary>
    public void SetActivityEndInfo()
    {
        // The next-fight labels keep their last text and are only hidden.
        NotOverLabel.SetActive(false);
        OverLabel.SetActive(true);
    }

    /// <summary>
    /// 设置战斗次数
    /// </summary>
    public void SetBattleCountInfo(int battleCount)
    {
        RestRootBattleCountLabel.text = battleCount.ToString();
    }

    /// <summary>
    /// 设置战斗胜利次数
    /// </summary>
    public void SetBattleWinCountInfo(int battleWinCount)
    {
        RestRootBattleWinCountLabel.text = battleWinCount.ToString();
    }

    /// <summary>
    /// 设置战队排名
    /// </summary>
    public void SetTeamRankNumInfo(int rank)
    {
        RestRootTeamRankLabel.text = rank.ToString();
    }

    /// <summary>
    /// 设置总积分
    /// </summary>
    public void SetTotalScoreInfo(int score)
    {
        RestRootTotalScoreLabel.text = score.ToString();
    }

    /// <summary>
    /// 设置奖励物品信息
    /// </summary>
    public void SetActivityRewardItemInfo(List<ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onClick)
    {
        // Slots pair with list entries by index: with two rewards, slots 0 and 1 are filled and
        // slots 2 and 3 hidden. Entries past the fourth are not shown.
        for (int i = 0; i < RewardItemList.Length; i++)
        {
            if (i < dropItemList.Count)
            {
                RewardItemList[i].gameObject.SetActive(true);
                RewardItemList[i].SetDaoChangRewardItem(dropItemList[i], spriteDic, true);
                // The click action is set again on each filled slot on every call.
                RewardItemList[i].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[i].gameObject.SetActive(false);
            }
        }

        // The no-reward label shows only for an empty list, which is exactly when every slot is
        // hidden.
        RestRootNoRewardLabel.gameObject.SetActive(dropItemList.Count == 0);
    }

    /// <summary>
    /// 设置组信息，目前仅设置组icon和等级信息
    /// </summary>
    public void SetGroupLevelInfo(ConfDaoChangActivityGroupInfo groupInfo, SpriteInfo groupIcon,string groupChangeInfo)
    {
        GroupChangeInfoLabel.text = groupChangeInfo;

        for (int i = 0; i < GroupInfoIconList.Length; i++)
        {
            // IconNum chooses how many icons show: IconNum 2 shows icons 0 and 1 and hides icon 2,
            // and 3 or more shows all three.
            if (i < groupInfo.IconNum)
            {
                GroupInfoIconList[i].gameObject.SetActive(true);
                // A null groupIcon blanks the visible icons instead of leaving the previous
                // group's sprite in place.
                if (groupIcon != null)
                {
                    GroupInfoIconList[i].spriteName = groupIcon.spriteName;
                    GroupInfoIconList[i].atlas = groupIcon.atlas;
                }
                else
                {
                    GroupInfoIconList[i].spriteName = string.Empty;
                    GroupInfoIconList[i].atlas = null;
                }
            }
            else
            {
                GroupInfoIconList[i].gameObject.SetActive(false);
            }
        }
    }

    private void OnCheckRewardButtonClick(GameObject go)
    {
        if (eventOnCheckRewardButtonClick != null)
        {
            eventOnCheckRewardButtonClick();
        }
    }

    private void OnBattleRecordButtonClick(GameObject go)
    {
        if (eventOnBattleRecordButtonClick != null)
        {
            eventOnBattleRecordButtonClick();
        }
    }
}
