/*
 * Shows the month VIP activity panel. Awake fills the fixed captions from the string table once
 * and wires the three buttons. UpdateMonthVIPInfo then reads the recharge config and the player
 * context to fill the slogan, up to four daily bonus slots, current gold and remaining days, and
 * picks which bonus button is visible. Clicks are not acted on here: they are re-raised as
 * parameterless events for an outside subscriber, and ClearContext drops those subscribers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

public class GameActivityMonthVIPUIController : UIControllerBase
{
    //MonthVIP slogan
    [AutoBind]
    public UILabel labelMonthVIPSlogan;

    //总价值标题
    [AutoBind]
    public UILabel labelMonthVIPTotalValueTitle;

    //去购买按钮
    [AutoBind]
    public UIButton buttonMonthVIPGoToBuy;

    [AutoBind]
    public UILabel labelMonthVIPGoToBuy;

    //领取按钮
    [AutoBind]
    public UIButton buttonMonthVIPGetBonus;

    [AutoBind]
    public UILabel labelMonthVIPGetBonus;

    //已领取按钮
    [AutoBind]
    public UIButton buttonMonthVIPAlreadyGotBonus;

    [AutoBind]
    public UILabel labelMonthVIPAlreadyGotBonus;

    //每日奖励标题
    [AutoBind]
    public UILabel labelMonthVIPDailyBonus;

    //剩余天数标题
    [AutoBind]
    public UILabel labelMonthVIPAvailableDaysTitle;

    //剩余天数
    [AutoBind]
    public UILabel labelMonthVIPAvailableDays;
    
    //当前勇者币标题
    [AutoBind]
    public UILabel labelMonthVIPCurrGoldTitle;
    
    //当前勇者币
    [AutoBind]
    public UILabel labelMonthVIPCurrGold;
    
    #region Bonus Item Controllers

    [AutoBind("Item1")]
    public GetItemUIItemController MonthVIPBonusItem01;

    [AutoBind("Item2")]
    public GetItemUIItemController MonthVIPBonusItem02;

    [AutoBind("Item3")]
    public GetItemUIItemController MonthVIPBonusItem03;

    [AutoBind("Item4")]
    public GetItemUIItemController MonthVIPBonusItem04;
    #endregion
    
    public event System.Action EventOnMonthVIPGetBonus;
    public event System.Action EventOnButtonGoToRechargeClick;

    #region Unity Funtions
    /// <summary>
    /// Captions are looked up by string-table key once per Awake. Listeners are added with +=, so
    /// every run of Awake attaches one more handler to each button.
    /// </summary>
    void Awake()
    {
        labelMonthVIPTotalValueTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MCTotalValue").Value;
        labelMonthVIPGoToBuy.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MCGoBuy").Value;
        labelMonthVIPDailyBonus.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_DailyBonus").Value;
        labelMonthVIPAvailableDaysTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_AvailableDays").Value;
        labelMonthVIPGetBonus.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailDetailUI_GetAward").Value;
        labelMonthVIPAlreadyGotBonus.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("MailDetailUI_GotAward").Value;
        labelMonthVIPCurrGoldTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_CurrentGoldMoney").Value;

        UIEventListener.Get(buttonMonthVIPGoToBuy.gameObject).onClick += OnGoToRechargeButtonClick;
        UIEventListener.Get(buttonMonthVIPGetBonus.gameObject).onClick += OnMonthVIPGetBonusButtonClick;
        // The already-claimed button goes to the same handler as the claim button, so tapping it
        // also raises EventOnMonthVIPGetBonus. The subscriber must cope with a bonus that was
        // already taken.
        UIEventListener.Get(buttonMonthVIPAlreadyGotBonus.gameObject).onClick += OnMonthVIPGetBonusButtonClick;
    }
    #endregion

    #region Public APIs
    public void UpdateMonthVIPInfo(Dictionary<string, SpriteInfo> spriteDict)
    {
        // Reads the recharge entry with id 7. Its cost and gold amounts are placed around the two
        // slogan fragments: a cost of 30 and gold of 300 give "30" + fragment 1 + "300" + fragment
        // 2.
        ConfMallRecharge rechargeInfo = GameClient.instance.configLoader.GetMallRechargeInfo(7);
        labelMonthVIPSlogan.text = rechargeInfo.RMBCostNum.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MCSlogan01").Value + rechargeInfo.RechargeGoldNum.ToString() + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MCSlogan02").Value;

        PlayerContext playerCtx     = GameClient.instance.playerContext;
        // The four slots are filled in order, one per bonus entry, so MonthVIPDailyBonus must hold
        // at most four entries. Slots with no matching entry are left as they were.
        List<GetItemUIItemController>   monthVIPBonusItemList    = new List<GetItemUIItemController>() { MonthVIPBonusItem01, MonthVIPBonusItem02, MonthVIPBonusItem03, MonthVIPBonusItem04 };
        int                             index                   = 0;

        foreach (ProDropItemInfo bonus in playerCtx.MonthVIPDailyBonus)
        {
            monthVIPBonusItemList[index++].SetDropItem(bonus, spriteDict, true);
        }

        this.labelMonthVIPCurrGold.text             = playerCtx.goldMoney.ToString();
        this.labelMonthVIPAvailableDays.text        = playerCtx.MonthVIPExpireDayNum.ToString();
        // Exactly one of the two bonus buttons is active, chosen by whether today's bonus has been
        // taken.
        NGUITools.SetActive(this.buttonMonthVIPGetBonus.gameObject, !playerCtx.IsTodayMonthVIPBonusTaken);
        NGUITools.SetActive(this.buttonMonthVIPAlreadyGotBonus.gameObject, playerCtx.IsTodayMonthVIPBonusTaken);
    }
    #endregion

    #region Internal Funtions
    public void OnMonthVIPGetBonusButtonClick(GameObject _obj)
    {
        // With no subscriber the click is simply ignored.
        if (EventOnMonthVIPGetBonus != null)
        {
            EventOnMonthVIPGetBonus();
        }
    }

    public void OnGoToRechargeButtonClick(GameObject _obj)
    {
        if (EventOnButtonGoToRechargeClick != null)
        {
            EventOnButtonGoToRechargeClick();
        }
    }
    #endregion


    /// <summary>
    /// Only the two outward events are cleared. The button listeners added in Awake stay attached.
    /// </summary>
    public override void ClearContext()
    {
        EventOnMonthVIPGetBonus = null;
        EventOnButtonGoToRechargeClick = null;
    }
}
