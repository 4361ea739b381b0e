/*
 * Fills the preparation screen: intro, requirement and start-time labels from caller-supplied
 * text, plus up to four reward items. Each shown reward item is filled from a reward entry and the
 * sprite lookup, and gets the caller's click action.
 */
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using Quaterex.ProjectM.Config;
using static Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity;

public class DaoChangUIPrepareController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 活动介绍信息
    /// </summary>
    [AutoBind]
    public UILabel IntroduceLabel;

    /// <summary>
    /// 报名条件
    /// </summary>
    [AutoBind]
    public UILabel RequestLabel;

    /// <summary>
    /// 活动开始时间
    /// </summary>
    [AutoBind]
    public UILabel TimeLabel;

    /// <summary>
    /// 准备阶段奖励物品1
    /// </summary>
    [AutoBind]
    public GetItemUIItemController PrepareRewardItem01;

    /// <summary>
    /// 准备阶段奖励物品2
    /// </summary>
    [AutoBind]
    public GetItemUIItemController PrepareRewardItem02;

    /// <summary>
    /// 准备阶段奖励物品3
    /// </summary>
    [AutoBind]
    public GetItemUIItemController PrepareRewardItem03;

    /// <summary>
    /// 准备阶段奖励物品4
    /// </summary>
    [AutoBind]
    public GetItemUIItemController PrepareRewardItem04;

    /// <summary>
    /// Filled on first access to RewardItemList, with reward item 1 at index 0 through item 4 at
    /// index 3.
    /// </summary>
    private GetItemUIItemController[] _rewardItemList;

    #endregion //UI定义

    private void Awake()
    {
    }

    /// <summary>
    /// Goes through the RewardItemList property, so the array is built here if nothing has used it
    /// yet. Each item clears its own context whether it is currently shown or not.
    /// </summary>
    public override void ClearContext()
    {
        foreach (GetItemUIItemController item in RewardItemList)
        {
            item.ClearContext();
        }
    }

    public void SetIntroduceInfo(string info)
    {
        IntroduceLabel.text = info;
    }

    public void SetRequestInfo(string info)
    {
        RequestLabel.text = info;
    }

    public void SetActivityStartTimeInfo(string info)
    {
        TimeLabel.text = info;
    }

    public GetItemUIItemController[] RewardItemList
    {
        get
        {
            if (null == _rewardItemList)
            {
                _rewardItemList = new GetItemUIItemController[]{PrepareRewardItem01, PrepareRewardItem02, PrepareRewardItem03, PrepareRewardItem04};
            }

            return _rewardItemList;
        }
    }

    /// <summary>
    /// Example: two rewards show items 1 and 2 and hide items 3 and 4. Rewards past the fourth are
    /// dropped, and a null list throws at Count. The third argument to SetDaoChangRewardItem is
    /// passed as false for every item.
    /// </summary>
    public void SetActivityRewardItemInfo(List<DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic,
       Action<ItemType, int> onClick)
    {
        for (int i = 0; i < RewardItemList.Length; i++)
        {
            if (i < dropItemList.Count)
            {
                RewardItemList[i].gameObject.SetActive(true);
                RewardItemList[i].SetDaoChangRewardItem(dropItemList[i], spriteDic, false);
                RewardItemList[i].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[i].gameObject.SetActive(false);
            }
        }
    }
}
