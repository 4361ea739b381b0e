/*
 * Shows the cumulative consume activity. It reads ConsumeActivityCtx from the global player
 * context, builds one reward row per gift box from a template object, and fills each row with its
 * gift info, claim state and the total consumed. Clicks on rows and on the recharge button are
 * passed on through this controller's events, so callers subscribe here rather than on the rows.
 * ClearContext detaches only the outside subscribers, and the created rows stay cached for the
 * next update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using System.Globalization;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;

public class GameActivityCumulativeConsumeUIController : UIControllerBase
{
    [AutoBind]
    public UIButton buttonGoToRecharge;

    [AutoBind]
    public UILabel labelGoToRecharge;

    [AutoBind]
    public UILabel labelTimeCountDownTitle;

    [AutoBind]
    public UILabel labelTimeCountDown;

    [AutoBind]
    public UILabel labelActivityStartTime;

    [AutoBind]
    public UILabel labelActivityEndTime;

    [AutoBind]
    public UILabel labelCurrentGoldNum;

    [AutoBind]
    public UILabel labelActivityTips;

    [AutoBind]
    public UIGrid cumulativeConsumeActiveInfoGrid;

    [AutoBind]
    public GameObject cumulativeConsumeInfoItemSource;

    /// <summary>
    /// Rows cloned from the template, kept in the same order as the gift box and state lists;
    /// filled on the first update and never emptied here.
    /// </summary>
    List<GameObject> _cumulativeConsumeRewardItemCache = new List<GameObject>();

    public event Action<int> EventOnButtonGetRewardClick;

    public event Action EventOnButtonGoToRechargeClick;

    public event Action<CommonDropItemUIController> EventOnCumulativeConsumeRewardItemClick;

    /// <summary>
    /// Sets the fixed texts from string table keys and routes the recharge button's click to
    /// OnGoToRechargeButtonClick.
    /// </summary>
    private void Awake()
    {
        labelGoToRecharge.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_GoToRecharge").Value;
        labelTimeCountDownTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_EventCountDown").Value;
        labelActivityTips.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_EventHint").Value;

        UIEventListener.Get(buttonGoToRecharge.gameObject).onClick += OnGoToRechargeButtonClick;
    }

    /// <summary>
    /// spriteDict is passed unchanged to every row for its icons. All activity data is read from
    /// GameClient.instance.playerContext, so that context must be filled before this is called.
    /// </summary>
    public void UpdateConsumeInfo(Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        PlayerContext playerContext = GameClient.instance.playerContext;
        // Rows are built only on the first call, sized to the gift box list at that moment. Later
        // calls reuse them, and rows past a shorter list are hidden.
        if (_cumulativeConsumeRewardItemCache.Count <= 0)
        {
            // The template is active only while cloning, so the copies come out active; it is
            // hidden again afterwards so it does not show as an extra grid entry.
            cumulativeConsumeInfoItemSource.SetActive(true);

            for (int i = 0; i < playerContext.ConsumeActivityCtx.ActivityGiftBoxInfoList.Count; i++)
            {
                GameObject itemInstance = NGUITools.AddChild(cumulativeConsumeActiveInfoGrid.gameObject, cumulativeConsumeInfoItemSource);
                _cumulativeConsumeRewardItemCache.Add(itemInstance);
            }

            cumulativeConsumeInfoItemSource.SetActive(false);
        }

        // The box info list and the box state list are indexed together; a row that either list
        // has no entry for is hidden.
        for (int i = 0; i < _cumulativeConsumeRewardItemCache.Count; i++)
        {
            GameObject itemInstance = _cumulativeConsumeRewardItemCache[i];
            bool hasTier = i < playerContext.ConsumeActivityCtx.ActivityGiftBoxInfoList.Count && i < playerContext.ConsumeActivityCtx.ActivityGiftBoxStateList.Count;
            itemInstance.SetActive(hasTier);
            if (!hasTier)
            {
                continue;
            }
            ConsumeActiveInfoAck.GiftInfo giftInfo = playerContext.ConsumeActivityCtx.ActivityGiftBoxInfoList[i];

            CumulativeConsumeRewardItemUIController controller = itemInstance.GetComponent<CumulativeConsumeRewardItemUIController>();
            // The row is cleared before it is filled and before handlers are added, so the clear
            // cannot undo this update's setup.
            controller.ClearContext();
            controller.SetCumulativeConsumeRewardItem(giftInfo, spriteDict);
            controller.SetGetButtonState(playerContext.ConsumeActivityCtx.ActivityGiftBoxStateList[i]);
            controller.SetCurrentConsumeNum(playerContext.ConsumeActivityCtx.TotalConsumeNum);
            // Row clicks go through the forwarding methods below rather than straight to this
            // controller's events, so subscribers added after this update are still reached.
            controller.EventOnRewardItemButtonClick += OnButtonGetRewardClick;
            controller.EventOnRewardItemSpriteClick += OnCumulativeConsumeRewardItemClick;
        }

        // The grid layout is deferred through ExcuteNextUpdate rather than done inline after the
        // rows are toggled.
        ExcuteNextUpdate(() =>
        {
            cumulativeConsumeActiveInfoGrid.Reposition();
        }, 2);

        // SetConsumeCountDownTime can later refresh this same countdown on its own, without
        // rebuilding the rows.
        SetConsumeCountDownTime(playerContext.GetCountDownTimeString(playerContext.ConsumeActivityCtx.ActivityEndTime));
        // Start and end use the zh-CN long date pattern with the 24-hour HH:mm time appended
        // directly, with no separator.
        string startTime = playerContext.ConsumeActivityCtx.ActivityStartTime.ToString("D", new CultureInfo("zh-CN"));
        startTime += playerContext.ConsumeActivityCtx.ActivityStartTime.ToString("HH:mm");
        labelActivityStartTime.text = startTime;

        string endTime = playerContext.ConsumeActivityCtx.ActivityEndTime.ToString("D", new CultureInfo("zh-CN"));
        endTime += playerContext.ConsumeActivityCtx.ActivityEndTime.ToString("HH:mm");
        labelActivityEndTime.text = endTime;
        // This label shows the player's gold, not the consumed total; the total goes to each row
        // through SetCurrentConsumeNum.
        labelCurrentGoldNum.text = playerContext.goldMoney.ToString();
    }

    public void SetConsumeCountDownTime(string ctTime)
    {
        labelTimeCountDown.text = ctTime;
    }

    public override void ClearContext()
    {
        EventOnButtonGoToRechargeClick = null;
        EventOnButtonGetRewardClick = null;
        EventOnCumulativeConsumeRewardItemClick = null;
    }

    public void OnGoToRechargeButtonClick(GameObject _obj)
    {
        if (EventOnButtonGoToRechargeClick != null)
        {
            EventOnButtonGoToRechargeClick();
        }
    }

    /// <summary>
    /// rechargeNum comes from the row and is passed on unchanged; with no subscriber the click is
    /// dropped.
    /// </summary>
    public void OnButtonGetRewardClick(int rechargeNum)
    {
        if (EventOnButtonGetRewardClick != null)
        {
            EventOnButtonGetRewardClick(rechargeNum);
        }
    }

    public void OnCumulativeConsumeRewardItemClick(CommonDropItemUIController itemCtrl)
    {
        if (EventOnCumulativeConsumeRewardItemClick != null)
        {
            EventOnCumulativeConsumeRewardItemClick(itemCtrl);
        }
    }
}
