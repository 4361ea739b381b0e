/*
 * Displays one recharge option: a price, gold amounts, quota and recommend markers, and a price
 * button whose click raises EventOnPriceButtonClick with this item. For a month card,
 * InitMonthCardItem fills the amounts and markers once. UpdateMonthCardItem later refreshes only
 * the text that depends on the player's remaining month VIP days.
 */
using UnityEngine;
using System;

using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

public class RechargeInfoUIController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel RMBValueLabel;

    [AutoBindAttribute]
    public GameObject QuotaLabel;

    [AutoBindAttribute]
    public UILabel GoldValueLabel;

    [AutoBindAttribute]
    public UILabel GivingGoldValueLabel;

    [AutoBindAttribute]
    public GameObject Recommend;

    [AutoBindAttribute]
    public UIButton PriceButton;

    public ConfMallRecharge ConfRechargeInfo;

    [HideInInspector]
    public event Action<RechargeInfoUIController> EventOnPriceButtonClick;

    void Awake()
    {
        UIEventListener.Get(PriceButton.gameObject).onClick += OnPriceButtonClick;
    }

    public void SetRMBValueLabel(int RMB)
    {
        RMBValueLabel.text = RMB.ToString();
    }

    /// <summary>
    /// QuotaLabel is checked for null before use, and Recommend is toggled with the same flag.
    /// </summary>
    public void SetQuotaLabelActive(bool isActive)
    {
        if (QuotaLabel != null)
        {
            QuotaLabel.SetActive(isActive);
        } 
        Recommend.SetActive(isActive);
    }

    public void SetGoldValueLabel(int gold)
    {
        GoldValueLabel.text = gold.ToString();
    }

    public void SetGivingGoldValueLabel(int givingGold)
    {
        GivingGoldValueLabel.text = givingGold.ToString();
    }

    /// <summary>
    /// The gold amount goes to GoldValueLabel and the cost to RMBValueLabel, while
    /// GivingGoldValueLabel is reused for the month VIP status text.
    /// </summary>
    public void InitMonthCardItem(int _goldMondy, int _rmbCost)
    {
        GoldValueLabel.text = _goldMondy.ToString();
        RMBValueLabel.text = _rmbCost.ToString();

        PlayerContext pCtx = GameClient.instance.playerContext;
        // With zero remaining days, the plain info text is shown. Any other count is passed as the
        // argument of the countdown format string, so 12 days fills its placeholder with 12.
        if (0 == pCtx.MonthVIPExpireDayNum)
        {
            GivingGoldValueLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                "RechargeUI_MonthVIPInfo",
                string.Empty
                ).Value;
        }
        else
        {
            GivingGoldValueLabel.text = string.Format(
                LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                "RechargeUI_MonthVIPCountDown",
                string.Empty
                ).Value,
                pCtx.MonthVIPExpireDayNum
                );
        }

        SetQuotaLabelActive(true);
    }

    /// <summary>
    /// Repeats only the status-text part of InitMonthCardItem, for refreshing after the day count
    /// changes.
    /// </summary>
    public void UpdateMonthCardItem()
    {
        PlayerContext pCtx = GameClient.instance.playerContext;
        if (0 == pCtx.MonthVIPExpireDayNum)
        {
            GivingGoldValueLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                "RechargeUI_MonthVIPInfo",
                string.Empty
                ).Value;
        }
        else
        {
            GivingGoldValueLabel.text = string.Format(
                LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                "RechargeUI_MonthVIPCountDown",
                string.Empty
                ).Value,
                pCtx.MonthVIPExpireDayNum
                );
        }
    }

    /// <summary>
    /// Passes this item, so one handler can serve many price buttons and read ConfRechargeInfo from
    /// the sender.
    /// </summary>
    public void OnPriceButtonClick(GameObject go)
    {
        if (EventOnPriceButtonClick != null)
        {
            EventOnPriceButtonClick(this);
        }
    }

    public override void ClearContext()
    {
        EventOnPriceButtonClick = null;
    }

    public bool IsMonthVIPCard { get; set; }
}
