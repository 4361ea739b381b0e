/*
 * Shows the short-term recharge activity. UpdateShortTermRechargeInfo creates the tier rows from a
 * template on the first call, then on every call fills each row with its reward, claim state and
 * progress from ShortTermRechargeActivityCtx, along with the countdown, start and end times and
 * total recharged. Clicks from the rows and from the go-to-recharge button are re-raised as this
 * controller's own events. SetRechargeCountDownTime lets a caller refresh only the countdown text.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using Quaterex.ProjectM.LogicData;
using System.Globalization;

public class GameActivityShortTermRechargeUIController : UIControllerBase
{
    //去充值按钮
    [AutoBind]
    public UIButton buttonGoToRecharge;

    [AutoBind]
    public UILabel labelGoToRecharge;

    //倒计时标题
    [AutoBind]
    public UILabel labelTimeCountDownTitle;

    //倒计时
    [AutoBind]
    public UILabel labelTimeCountDown;

    //活动开始时间
    [AutoBind]
    public UILabel labelActivityStartTime;

    //活动结束时间
    [AutoBind]
    public UILabel labelActivityEndTime;

    //本次充值
    [AutoBind]
    public UILabel labelShortTermRechargeNum;

    [AutoBind]
    public UIGrid shortTermRechargeInfoItemGrid;
    [AutoBind]
    public GameObject shortTermRechargeInfoItemSource;

    /// <summary>
    /// Rows created from the template, kept across calls and shown or hidden per tier.
    /// </summary>
    private List<GameObject> _shortTermRechargeRewardItemCache = new List<GameObject>();

    public event System.Action EventOnButtonGoToRechargeClick;
    public event System.Action<int> EventOnButtonGetRewardClick;
    public event System.Action<CommonDropItemUIController> EventOnShortTermRechargeRewardItemClick;

    void Awake()
    {
        this.labelGoToRecharge.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_GoToRecharge").Value;
        this.labelTimeCountDownTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_EventCountDown").Value;

        UIEventListener.Get(this.buttonGoToRecharge.gameObject).onClick += OnGoToRechargeButtonClick;
    }

    public void UpdateShortTermRechargeInfo(Dictionary<string, SpriteInfo> spriteDict)
    {
        PlayerContext playerCtx = GameClient.instance.playerContext;

        // Rows are created only on the first call, one per entry of ActiveGiftBoxInfoList at that
        // time; later calls reuse them, and rows past a shorter list are hidden.
        if (_shortTermRechargeRewardItemCache.Count <= 0)
        {
            // The template is switched on only while it is being copied, so the copies start
            // active. It is then switched off so the template itself is not shown among the rows.
            shortTermRechargeInfoItemSource.SetActive(true);
            for (int i = 0; i < playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.Count; i++)
            {
                GameObject go = NGUITools.AddChild(shortTermRechargeInfoItemGrid.gameObject, shortTermRechargeInfoItemSource);
                _shortTermRechargeRewardItemCache.Add(go);
            }
            shortTermRechargeInfoItemSource.SetActive(false);
        }

        #region 初始化奖励展示
        for (int i = 0; i < _shortTermRechargeRewardItemCache.Count; i++)
        {
            GameObject item = _shortTermRechargeRewardItemCache[i];
            // A row is shown only when its index exists in both the info list and the state list.
            // For example, 5 cached rows with 3 infos and 4 states show rows 0 to 2 and hide rows
            // 3 and 4.
            bool hasTier = i < playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList.Count && i < playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxStateList.Count;
            item.SetActive(hasTier);
            if (!hasTier)
            {
                continue;
            }
            var reward = playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxInfoList[i];
            AccumulatedRechargeRewardItemUIController itemController = item.GetComponent<AccumulatedRechargeRewardItemUIController>();
            itemController.ClearContext();
            itemController.SetShortTermRechargeRewardItem(reward, spriteDict);
            itemController.SetGetButtonState(playerCtx.ShortTermRechargeActivityCtx.ActiveGiftBoxStateList[i]);
            itemController.SetRechargeProgress(playerCtx.ShortTermRechargeActivityCtx.TotalRechargeNum);
            // Row button and sprite clicks come back through this controller's handlers, which
            // re-raise them as EventOnButtonGetRewardClick and
            // EventOnShortTermRechargeRewardItemClick.
            itemController.EventOnRewardItemButtonClick += OnButtonGetRewardClick;
            itemController.EventOnRewardItemSpriteClick += OnShortTermRechargeRewardItemClick;
        }
        #endregion

        // Repositioning is deferred through ExcuteNextUpdate so the grid lays out the rows after
        // their visibility has changed above.
        ExcuteNextUpdate(() =>
            {
                this.shortTermRechargeInfoItemGrid.Reposition();
            }, 2);

        SetRechargeCountDownTime(playerCtx.GetCountDownTimeString(playerCtx.ShortTermRechargeActivityCtx.ActivityEndTime));

        // The long-date pattern "D" of the zh-CN culture is followed directly by a 24-hour HH:mm
        // time, with no separator between them. The time part uses the current culture.
        string startTime = playerCtx.ShortTermRechargeActivityCtx.ActivityStartTime.ToString("D", new CultureInfo("zh-CN"));
        startTime += playerCtx.ShortTermRechargeActivityCtx.ActivityStartTime.ToString("HH:mm");
        this.labelActivityStartTime.text = startTime;

        string endTime = playerCtx.ShortTermRechargeActivityCtx.ActivityEndTime.ToString("D", new CultureInfo("zh-CN"));
        endTime += playerCtx.ShortTermRechargeActivityCtx.ActivityEndTime.ToString("HH:mm");
        this.labelActivityEndTime.text = endTime;

        this.labelShortTermRechargeNum.text = playerCtx.ShortTermRechargeActivityCtx.TotalRechargeNum.ToString();
    }

    /// <summary>
    /// Writes the string unchanged. UpdateShortTermRechargeInfo passes the countdown built from
    /// ActivityEndTime.
    /// </summary>
    public void SetRechargeCountDownTime(string ctTime)
    {
        this.labelTimeCountDown.text = ctTime;
    }

    /// <summary>
    /// Only this controller's three events are cleared. Handlers attached to the rows stay on them.
    /// </summary>
    public override void ClearContext()
    {
        EventOnButtonGoToRechargeClick = null;
        EventOnButtonGetRewardClick = null;
        EventOnShortTermRechargeRewardItemClick = null;
    }

    #region Internal Functions
    public void OnGoToRechargeButtonClick(GameObject _obj)
    {
        if (EventOnButtonGoToRechargeClick != null)
        {
            EventOnButtonGoToRechargeClick();
        }
    }

    /// <summary>
    /// rechargeNum is passed through from the row as received.
    /// </summary>
    public void OnButtonGetRewardClick(int rechargeNum)
    {
        if (EventOnButtonGetRewardClick != null)
        {
            EventOnButtonGetRewardClick(rechargeNum);
        }
    }

    public void OnShortTermRechargeRewardItemClick(CommonDropItemUIController itemCtrl)
    {
        if (EventOnShortTermRechargeRewardItemClick != null)
        {
            EventOnShortTermRechargeRewardItemClick(itemCtrl);
        }
    }
    #endregion
}
