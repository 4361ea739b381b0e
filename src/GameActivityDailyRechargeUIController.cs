/*
 * Shows the daily recharge activity from DailyRechargeActivityCtx in the global player context. It
 * builds one reward row per box, once, from a template, and sets each row with its gift info and
 * claim state. It also fills in the activity dates, the day's recharge amount and a countdown to
 * the end time. The recharge button's click is passed on through this controller's event, and row
 * clicks are tied to its reward events. ClearContext resets those events but keeps the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using System.Globalization;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

public class GameActivityDailyRechargeUIController : UIControllerBase
{
    [AutoBind]
    public UILabel labelActivityCountDownTimer;

    [AutoBind]
    public UILabel labelActivityStartTime;

    [AutoBind]
    public UILabel labelActivityEndTime;

    [AutoBind]
    public UILabel labelCurrentRechargeNum;

    [AutoBind]
    public UIButton buttonGoToRecharge;

    [AutoBind]
    public UIScrollView DailyRechargeActivityInfoScrollView;

    [AutoBind]
    public UIGrid DailyRechargeActivityInfoGrid;

    [AutoBind]
    public GameObject DailyRechargeActivityInfoItemSource;

    /// <summary>
    /// Cached rows, matched by index to the reward box info and state lists; created once and never
    /// removed here.
    /// </summary>
    List<GameObject> DailyRechargeRewardItemCache = new List<GameObject>();

    public event Action<int> EventOnDailyRechargeRewardButtonClick;

    public event Action<CommonDropItemUIController> EventOnDailyRechargeRewardItemSpriteClick;

    public event Action EventOnGoToRechargeButtonClick;

    /// <summary>
    /// Only the recharge button is wired here; this screen sets no label text from the string
    /// table.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(buttonGoToRecharge.gameObject).onClick += OnGoToRechargeButtonClick;
    }

    public void SetCountDownTimer(string ctTime)
    {
        labelActivityCountDownTimer.text = ctTime;
    }

    /// <summary>
    /// All data comes from GameClient.instance.playerContext, which must be filled before this is
    /// called; spriteDict is handed to each row unchanged for its icons.
    /// </summary>
    public void UpdateDailyRechargeInfo(Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        PlayerContext playerContext = GameClient.instance.playerContext;
        // The rows are created once, sized to the reward box list on the first call. They are
        // matched to the box info and state lists by index, and rows past a shorter list are
        // hidden.
        if (DailyRechargeRewardItemCache.Count <= 0)
        {
            // The template is active only during cloning, so the copies start active; it is hidden
            // afterwards so it does not show as an extra entry.
            DailyRechargeActivityInfoItemSource.SetActive(true);

            for (int i = 0; i < playerContext.DailyRechargeActivityCtx.ActivityRewardBoxInfoList.Count; i++)
            {
                GameObject itemInstance = NGUITools.AddChild(DailyRechargeActivityInfoGrid.gameObject, DailyRechargeActivityInfoItemSource);
                DailyRechargeRewardItemCache.Add(itemInstance);

            }

            DailyRechargeActivityInfoItemSource.SetActive(false);
        }

        for (int i = 0; i < DailyRechargeRewardItemCache.Count; i++)
        {
            GameObject itemInstance = DailyRechargeRewardItemCache[i];
            bool hasTier = i < playerContext.DailyRechargeActivityCtx.ActivityRewardBoxInfoList.Count && i < playerContext.DailyRechargeActivityCtx.ActivityRewardBoxStateList.Count;
            itemInstance.SetActive(hasTier);
            if (!hasTier)
            {
                continue;
            }
            DailyRechargeActiveInfoAck.GiftInfo giftInfo = playerContext.DailyRechargeActivityCtx.ActivityRewardBoxInfoList[i];

            DailyRechargeRewardItemUIController controller = itemInstance.GetComponent<DailyRechargeRewardItemUIController>();
            // The row is cleared before it is filled and before handlers are attached, so the
            // clear cannot undo this update's setup.
            controller.ClearContext();
            controller.SetDailyRechargeRewardItem(giftInfo, spriteDict);
            controller.SetGetButtonState(playerContext.DailyRechargeActivityCtx.ActivityRewardBoxStateList[i]);
            controller.EventOnGiftItemButtonClick += EventOnDailyRechargeRewardButtonClick;
            controller.EventOnGiftItemSpriteClick += EventOnDailyRechargeRewardItemSpriteClick;
        }

        // The grid layout is deferred through ExcuteNextUpdate instead of running right after the
        // rows are toggled.
        ExcuteNextUpdate(() =>
        {
            DailyRechargeActivityInfoGrid.Reposition();
        }, 2);

        // The zh-CN long date pattern is followed directly by the 24-hour HH:mm time, with no
        // separator between them.
        string startTime = playerContext.DailyRechargeActivityCtx.ActivityStartTime.ToString("D", new CultureInfo("zh-CN"));
        startTime += playerContext.DailyRechargeActivityCtx.ActivityStartTime.ToString("HH:mm");
        labelActivityStartTime.text = startTime;

        string endTime = playerContext.DailyRechargeActivityCtx.ActivityEndTime.ToString("D", new CultureInfo("zh-CN"));
        endTime += playerContext.DailyRechargeActivityCtx.ActivityEndTime.ToString("HH:mm");
        labelActivityEndTime.text = endTime;

        // Shows the day's recharge amount from the activity context, not the player's gold.
        labelCurrentRechargeNum.text = playerContext.DailyRechargeActivityCtx.DailyRechargeNum.ToString();

        // Written through SetCountDownTimer, the same public setter that can refresh the countdown
        // alone between full updates.
        SetCountDownTimer(GameClient.instance.playerContext.GetCountDownTimeString(GameClient.instance.playerContext.DailyRechargeActivityCtx.ActivityEndTime));
    }

    public void OnDailyRechargeRewardButtonClick(int rechargeNum)
    {
        if (EventOnDailyRechargeRewardButtonClick != null)
        {
            EventOnDailyRechargeRewardButtonClick(rechargeNum);
        }
    }

    public void OnDailyRechargeRewardItemSpriteClick(CommonDropItemUIController ctl)
    {
        if (EventOnDailyRechargeRewardItemSpriteClick != null)
        {
            EventOnDailyRechargeRewardItemSpriteClick(ctl);
        }
    }

    public void OnGoToRechargeButtonClick(GameObject obj)
    {
        if (EventOnGoToRechargeButtonClick != null)
        {
            EventOnGoToRechargeButtonClick();
        }
    }

    /// <summary>
    /// Resets only the outward events; the cached rows stay.
    /// </summary>
    public override void ClearContext()
    {
        EventOnDailyRechargeRewardButtonClick = null;
        EventOnDailyRechargeRewardItemSpriteClick = null;
        EventOnGoToRechargeButtonClick = null;
    }
}
