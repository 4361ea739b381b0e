/*
 * Drives one row of a recharge-reward list. It fills up to four reward icon slots from a gift box
 * message, records the box's target amount, and shows that target, the player's progress toward it
 * and one of three claim states. SetAccumulatedRechargeRewardItem or
 * SetShortTermRechargeRewardItem store the target through SetAccumulatedRechargeNum, and
 * SetRechargeProgress and the claim-button handler then read it, so one of them must run before
 * either. Clicks on a slot icon and on the claim button are forwarded outward through the two
 * public events, which ClearContext empties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;


public class AccumulatedRechargeRewardItemUIController : UIControllerBase
{
    /// <summary>
    /// Built by GiftItemList on first access from the four slot fields, in slot order 1 to 4. It is
    /// never rebuilt, so reassigning those fields afterwards does not change it.
    /// </summary>
    private List<CommonDropItemUIController> _giftItemList;

    [HideInInspector] public List<CommonDropItemUIController> GiftItemList
    {
        get
        {
            if (_giftItemList == null)
            {
                _giftItemList = new List<CommonDropItemUIController>();
                _giftItemList.Add(commonDropItemUIPrefab1);
                _giftItemList.Add(commonDropItemUIPrefab2);
                _giftItemList.Add(commonDropItemUIPrefab3);
                _giftItemList.Add(commonDropItemUIPrefab4);
            }
            return _giftItemList;
        }
    }

    /// <summary>
    /// Target amount for this row. It is the divisor in SetRechargeProgress and the only value the
    /// claim event carries.
    /// </summary>
    [HideInInspector]
    public int accumulatedRechargeAchieveNum;

    #region 外部赋值
    [AutoBind]
    public UILabel labelAccumulatedTitle;
    [AutoBind]
    public UILabel labelAccumulatedNum;
    [AutoBind]
    public UIButton canGetButton;
    [AutoBind]
    public GameObject notCanGetButton;
    [AutoBind]
    public GameObject giftGetedTag;
    [AutoBind]
    public UIProgressBar rechargeProgress;
    [AutoBind]
    public UILabel labelProgress;
    [AutoBind]
    public CommonDropItemUIController commonDropItemUIPrefab1;
    [AutoBind]
    public CommonDropItemUIController commonDropItemUIPrefab2;
    [AutoBind]
    public CommonDropItemUIController commonDropItemUIPrefab3;
    [AutoBind]
    public CommonDropItemUIController commonDropItemUIPrefab4;
    #endregion

    [HideInInspector]
    public event Action<CommonDropItemUIController> EventOnRewardItemSpriteClick;
    [HideInInspector]
    public event Action<int> EventOnRewardItemButtonClick;
    #region Event
    /// <summary>
    /// Drops every subscriber of both events so a reused row does not notify earlier listeners. The
    /// slot-click subscriptions on the items themselves stay in place.
    /// </summary>
    public override void ClearContext()
    {
        EventOnRewardItemButtonClick = null;
        EventOnRewardItemSpriteClick = null;
    }

    /// <summary>
    /// 监听事件
    /// </summary>
    void Awake()
    {
        // The title comes from the string table on load, and the claim button is wired here once
        // for the object's whole lifetime.
        labelAccumulatedTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo(
                "GameActivityUI_AccumulatedRecharge").Value;
        UIEventListener.Get(canGetButton.gameObject).onClick += OnRewardItemButtonClick;
    }

    #endregion

    #region init
    /// <summary>
    /// 设置累积赠送物品
    /// </summary>
    /// <param name="giftInfo"></param>
    /// <param name="spriteDict"></param>
    public void SetAccumulatedRechargeRewardItem(RechargeActiveInfoAck.GiftBoxInfo giftInfo,
        Dictionary<string, SpriteInfo> spriteDict)
    {
        // Pairs slots with box entries up to the smaller count. With 6 entries only the first 4
        // appear. With 2 entries slots 0 and 1 are filled, and the loop below hides slots 2 and 3.
        for (int i = 0; i < giftInfo.BoxContent.Count && i < GiftItemList.Count; i++)
        {
            CommonDropItemUIController giftItem = GiftItemList[i];
            ProDropItemInfo contentItem = giftInfo.BoxContent[i];
            giftItem.gameObject.SetActive(true);

            string spriteId;
            string itemDefineId;
            bool isFragment = false;
            PlayerContext.GetDetailFromDropItemInfo(contentItem, out spriteId, out itemDefineId, ref isFragment);
            // The spriteId from GetDetailFromDropItemInfo must be a key of spriteDict, otherwise
            // the indexer throws and the remaining slots keep their old content. The item count is
            // cast to int for display.
            giftItem.SetItem(spriteDict[spriteId], isFragment, (int)contentItem.Num);

            giftItem.SetDropItem(contentItem);
            // Removing before adding keeps one subscription per slot even when the row is refilled
            // many times.
            giftItem.EventOnDropItemClick -= OnRewardItemSpriteClick;
            giftItem.EventOnDropItemClick += OnRewardItemSpriteClick;
        }

        // Starts at the entry count, so when the box has 4 or more entries nothing is hidden.
        for (int i = giftInfo.BoxContent.Count; i < GiftItemList.Count; i++)
        {
            GiftItemList[i].gameObject.SetActive(false);
        }

        SetAccumulatedRechargeNum(giftInfo.AchieveNum);
    }

    //短期累积
    public void SetShortTermRechargeRewardItem(ShortTermRechargeActiveInfoAck.GiftBoxInfo giftInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Same steps as SetAccumulatedRechargeRewardItem, applied to the short-term recharge box
        // type.
        for (int i = 0; i < giftInfo.BoxContent.Count && i < GiftItemList.Count; i++)
        {
            CommonDropItemUIController giftItem = GiftItemList[i];
            ProDropItemInfo contentItem = giftInfo.BoxContent[i];
            giftItem.gameObject.SetActive(true);

            string spriteId;
            string itemDefineId;
            bool isFragment = false;
            PlayerContext.GetDetailFromDropItemInfo(contentItem, out spriteId, out itemDefineId, ref isFragment);
            giftItem.SetItem(spriteDict[spriteId], isFragment, (int)contentItem.Num);

            giftItem.SetDropItem(contentItem);
            giftItem.EventOnDropItemClick -= OnRewardItemSpriteClick;
            giftItem.EventOnDropItemClick += OnRewardItemSpriteClick;
        }

        for (int i = giftInfo.BoxContent.Count; i < GiftItemList.Count; i++)
        {
            GiftItemList[i].gameObject.SetActive(false);
        }

        SetAccumulatedRechargeNum(giftInfo.AchieveNum);
    }

    /// <summary>
    /// 设置累积充值所需要的数量
    /// </summary>
    /// <param name="achieveNum"></param>
    public void SetAccumulatedRechargeNum(int achieveNum)
    {
        accumulatedRechargeAchieveNum = achieveNum;
        labelAccumulatedNum.text = accumulatedRechargeAchieveNum.ToString();
    }

    /// <summary>
    /// 设置领取按钮状态
    /// </summary>
    /// <param name="state"> 0  表示不能领取；1 已领取；2 能领取；</param>
    public void SetGetButtonState(int state)
    {
        // All three indicators are hidden first, so states 0, 1 and 2 each leave exactly one
        // visible. Any other value leaves all three hidden.
        canGetButton.gameObject.SetActive(false);
        notCanGetButton.gameObject.SetActive(false);
        giftGetedTag.gameObject.SetActive(false);

        if (state == 2)
        {
            canGetButton.gameObject.SetActive(true);
        }
        else if (state == 1)
        {
            giftGetedTag.gameObject.SetActive(true);
        }
        else if (state == 0)
        {
            notCanGetButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="rechargeNum">已充值数目</param>
    public void SetRechargeProgress(int rechargeNum)
    {
        // Multiplying by 1.0f forces float division, so 150 of a 300 target gives 0.5. The divisor
        // is the target from SetAccumulatedRechargeNum. With a target of 0 the result is infinity
        // or NaN rather than a fraction.
        float progress = rechargeNum * 1.0f / accumulatedRechargeAchieveNum;
        // Caps the bar at full when recharge exceeds the target. For example, 450 of 300 gives 1
        // while the label still reads "450/300".
        progress = progress > 1 ? 1 : progress;
        rechargeProgress.value = progress;
        labelProgress.text = string.Format("{0}/{1}", rechargeNum, accumulatedRechargeAchieveNum);
    }

    #endregion

    #region click event
    public void OnRewardItemSpriteClick(CommonDropItemUIController commonDropItemUIController)
    {
        if (EventOnRewardItemSpriteClick != null)
        {
            EventOnRewardItemSpriteClick(commonDropItemUIController);
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="go"></param>
    private void OnRewardItemButtonClick(UnityEngine.GameObject go)
    {
        if (EventOnRewardItemButtonClick != null)
        {
            // Passes the row's target amount, not a slot index.
            EventOnRewardItemButtonClick(accumulatedRechargeAchieveNum);
        }
    }
    #endregion
}
