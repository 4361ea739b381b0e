/*
 * Builds and refreshes the accumulated-recharge activity page from the player context's recharge
 * data: a grid of reward rows cloned from a template, the countdown, start and end times and the
 * total recharged. UpdateRechargeInfo creates the rows only on its first call, then on every call
 * rebinds each row to its tier. That rebind fills rewards, state and progress and subscribes this
 * page to the row's claim and item clicks. Those row clicks, plus the go-to-recharge button, leave
 * through this controller's own events, which ClearContext empties.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using System.Globalization;

public class GameActivityAccumulatedRechargeUIController : UIControllerBase
{
    [AutoBind]public UIButton buttonGoToRecharge;
    [AutoBind]public UILabel labelGoToRecharge;
    [AutoBind]public UILabel labelTimeCountDownTitle;
    [AutoBind]public UILabel labelTimeCountDown;
    [AutoBind]public UILabel labelActivityStartTime;
    [AutoBind]public UILabel labelActivityEndTime;
    [AutoBind]public UILabel labelAccumulatedNum;
    [AutoBind]public UIGrid accumulatedRechargeInfoItemGrid;
    [AutoBind]public GameObject accumulatedRechargeInfoItemSource;

    public event Action EventOnButtonGoToRechargeClick;
    public event Action<int> EventOnButtonGetRewardClick;
    public event Action<CommonDropItemUIController> EventOnAccumulatedRechargeRewardItemClick;

    /// <summary>
    /// Row GameObjects created on the first UpdateRechargeInfo; their count is fixed from then on.
    /// </summary>
    private List<GameObject> _accumulatedRechargeRewardItemCache = new List<GameObject>();

    void Awake()
    {
        // Button caption and countdown title are set once from the string table; an empty default
        // is passed for a missing key.
        labelGoToRecharge.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_GoToRecharge", string.Empty).Value;
        labelTimeCountDownTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_EventCountDown", string.Empty).Value;
        UIEventListener.Get(buttonGoToRecharge.gameObject).onClick += OnGoToRechargeButtonClick;
    }

    public void UpdateRechargeInfo(Dictionary<string,SpriteInfo> spriteDict)
    {
        var playerCtx = GameClient.instance.playerContext;
        // Rows are created only while the cache is empty. The template is switched on so clones
        // start active, then switched off so the template itself never shows in the grid.
        if(_accumulatedRechargeRewardItemCache.Count <= 0)
        {
            accumulatedRechargeInfoItemSource.SetActive(true);
            for(int i = 0;i < playerCtx.RechargeActivityCtx.ActiveGiftBoxInfoList.Count;i++)
            {
                GameObject rewardItemObj = NGUITools.AddChild(accumulatedRechargeInfoItemGrid.gameObject, accumulatedRechargeInfoItemSource);
                _accumulatedRechargeRewardItemCache.Add(rewardItemObj);
            }
            accumulatedRechargeInfoItemSource.SetActive(false);
        }

        //根据玩家自己的积攒活动数据修改界面
        for(int i = 0;i < _accumulatedRechargeRewardItemCache.Count; i++)
        {
            GameObject rewardItemObj = _accumulatedRechargeRewardItemCache[i];
            // A row is shown only when both the tier list and the state list have an entry at its
            // index; otherwise it is hidden and skipped.
            bool hasTier = i < playerCtx.RechargeActivityCtx.ActiveGiftBoxInfoList.Count && i < playerCtx.RechargeActivityCtx.ActiveGiftBoxStateList.Count;
            rewardItemObj.SetActive(hasTier);
            if(!hasTier)
            {
                continue;
            }
            RechargeActiveInfoAck.GiftBoxInfo giftInfo = playerCtx.RechargeActivityCtx.ActiveGiftBoxInfoList[i];
            AccumulatedRechargeRewardItemUIController itemCtrl = rewardItemObj.GetComponent<AccumulatedRechargeRewardItemUIController>();
            // Clears the row's earlier subscribers before subscribing again below. Without it,
            // each refresh would add another handler and one click would be forwarded several
            // times.
            itemCtrl.ClearContext();
            itemCtrl.SetAccumulatedRechargeRewardItem(giftInfo, spriteDict);
            itemCtrl.SetGetButtonState(playerCtx.RechargeActivityCtx.ActiveGiftBoxStateList[i]);
            itemCtrl.SetRechargeProgress(playerCtx.RechargeActivityCtx.TotalRechargeNum);
            itemCtrl.EventOnRewardItemButtonClick += OnButtonGetRewardClick;
            itemCtrl.EventOnRewardItemSpriteClick += OnAccumulatedRechargeRewardItemClick;
        }

        // Reposition is deferred through ExcuteNextUpdate rather than run at once, after the rows
        // have been toggled and filled.
        ExcuteNextUpdate(()=>
        {
            accumulatedRechargeInfoItemGrid.Reposition();
        }, 2);

        SetRechargeCountDownTime(playerCtx.GetCountDownTimeString(playerCtx.RechargeActivityCtx.ActivityEndTime));
        // Long date pattern of the zh-CN culture, followed directly by 24-hour hours and minutes
        // formatted with the current culture, with no separator between them.
        string activityStartTimeStr =
            playerCtx.RechargeActivityCtx.ActivityStartTime.ToString("D", new CultureInfo("zh-CN"));
        activityStartTimeStr += playerCtx.RechargeActivityCtx.ActivityStartTime.ToString("HH:mm");
        labelActivityStartTime.text = activityStartTimeStr;
        
        string activityEndTimeStr =
            playerCtx.RechargeActivityCtx.ActivityEndTime.ToString("D", new CultureInfo("zh-CN"));
        activityEndTimeStr += playerCtx.RechargeActivityCtx.ActivityEndTime.ToString("HH:mm");
        labelActivityEndTime.text = activityEndTimeStr;
        
        labelAccumulatedNum.text = playerCtx.RechargeActivityCtx.TotalRechargeNum.ToString();
    }

    /// <summary>
    /// Also callable on its own so the owner can tick the countdown without rebuilding the rows.
    /// </summary>
    public void SetRechargeCountDownTime(string ctTime)
    {
        labelTimeCountDown.text = ctTime;
    }

    public override void ClearContext()
    {
        EventOnButtonGoToRechargeClick = null;
        EventOnButtonGetRewardClick = null;
        EventOnAccumulatedRechargeRewardItemClick = null;
    }

    public void OnGoToRechargeButtonClick(GameObject _obj)
    {
        if (EventOnButtonGoToRechargeClick != null)
        {
            EventOnButtonGoToRechargeClick();
        }
    }

    /// <summary>
    /// Forwards the integer a row raises from its claim button, unchanged.
    /// </summary>
    public void OnButtonGetRewardClick(int rechargeNum)
    {
        if (EventOnButtonGetRewardClick != null)
        {
            EventOnButtonGetRewardClick(rechargeNum);
        }
    }

    public void OnAccumulatedRechargeRewardItemClick(CommonDropItemUIController itemCtrl)
    {
        if (EventOnAccumulatedRechargeRewardItemClick != null)
        {
            EventOnAccumulatedRechargeRewardItemClick(itemCtrl);
        }
    }
}
