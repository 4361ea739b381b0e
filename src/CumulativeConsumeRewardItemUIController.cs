/*
 * Drives one reward row of a cumulative-spend activity: up to four fixed drop-item slots, the
 * target amount, a capped progress bar and a claim indicator chosen from a numeric state. A caller
 * fills the row with SetCumulativeConsumeRewardItem, which also stores the target in
 * cumulativeConsumeAchieveNum. Only then should it call SetCurrentConsumeNum, because the progress
 * ratio divides by that stored target. Clicks on a slot or on the claim button are re-raised as
 * this row's own events, the button one carrying the stored target, and ClearContext drops every
 * outside subscriber.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class CumulativeConsumeRewardItemUIController : UIControllerBase
{
    /// <summary>
    /// Built on first read from the four bound slot fields in that order, then cached, so slot i
    /// always shows reward i of the gift.
    /// </summary>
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
    [AutoBind]public UILabel labelCumulativeConsumeTitle;
    [AutoBind]public UILabel labelCumulativeConsumeNum;
    [AutoBind]public UIButton canGetButton;
    [AutoBind]public GameObject notCanGetButton;
    [AutoBind]public GameObject giftGetedTag;
    [AutoBind]public UIProgressBar progressBarConsume;
    [AutoBind]public UILabel labelProgress;

    [AutoBind]public CommonDropItemUIController commonDropItemUIPrefab1;
    [AutoBind]public CommonDropItemUIController commonDropItemUIPrefab2;
    [AutoBind]public CommonDropItemUIController commonDropItemUIPrefab3;
    [AutoBind]public CommonDropItemUIController commonDropItemUIPrefab4;

    /// <summary>
    /// Target amount of this row; it is the divisor for progress and the payload of the
    /// claim-button event.
    /// </summary>
    [HideInInspector] public int cumulativeConsumeAchieveNum;

    [HideInInspector]public event Action<CommonDropItemUIController> EventOnRewardItemSpriteClick;
    [HideInInspector]public event Action<int> EventOnRewardItemButtonClick;

    /// <summary>
    /// Only the outward events are cleared; the slot handlers added while filling and the button
    /// listener from Awake stay attached.
    /// </summary>
    public override void ClearContext()
    {
        EventOnRewardItemButtonClick = null;
        EventOnRewardItemSpriteClick = null;
    }

    void Awake()
    {
        // Attached once per component; SetGetButtonState only toggles the button's GameObject, so
        // this listener survives state changes.
        UIEventListener.Get(canGetButton.gameObject).onClick += OnRewardItemButtonClick;
    }

    List<CommonDropItemUIController> _giftItemList;

    /// <summary>
    /// Shows the first min(GiftContent.Count, 4) rewards and hides the other slots: 2 rewards fill
    /// slots 0 and 1 and hide 2 and 3, while 6 rewards show only the first 4. Each reward's
    /// vertical icon name must be a key of spriteDict, or the dictionary indexer throws.
    /// </summary>
    public void SetCumulativeConsumeRewardItem(ConsumeActiveInfoAck.GiftInfo giftInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        for(int i = 0;i < giftInfo.GiftContent.Count && i < GiftItemList.Count; i++)
        {
            CommonDropItemUIController itemCtrl = GiftItemList[i];
            ProDropItemInfo itemInfo = giftInfo.GiftContent[i];
            itemCtrl.gameObject.SetActive(true);
            string verticalIcon = null;
            string horiontalIcon = null;
            bool isSpecial = false;
            // Only the vertical icon and the special flag are used below; the horizontal icon is
            // discarded.
            PlayerContext.GetDetailFromDropItemInfo(itemInfo, out verticalIcon, out horiontalIcon, ref isSpecial);
            itemCtrl.SetItem(spriteDict[verticalIcon], isSpecial, (int)itemInfo.Num);
            itemCtrl.SetDropItem(itemInfo);
            // The handler is removed before being added, so a reused slot keeps a single handler
            // however often this row is set.
            itemCtrl.EventOnDropItemClick -=OnRewardItemSpriteClick;
            itemCtrl.EventOnDropItemClick +=OnRewardItemSpriteClick;
        }

        // Starts just past the last reward, so it does nothing when the gift has four or more
        // rewards.
        for(int i = giftInfo.GiftContent.Count; i < GiftItemList.Count;i ++)
        {
            GiftItemList[i].gameObject.SetActive(false);
        }

        SetCumulativeConsumeAchieveNum(giftInfo.AchieveNum);
    }

    public void SetCumulativeConsumeAchieveNum(int achieveNum)
    {
        cumulativeConsumeAchieveNum = achieveNum;
        labelCumulativeConsumeNum.text = cumulativeConsumeAchieveNum.ToString();
    }

    public void SetCurrentConsumeNum(int num)
    {
        // Spend over target, capped at 1: spend 150 against a target of 100 gives 1.5, drawn as a
        // full bar, while the label still reads 150/100.
        float progress = num * 1.0f / cumulativeConsumeAchieveNum;
        progress = progress > 1f ? 1f : progress;
        progressBarConsume.value = progress;
        labelProgress.text = string.Format("{0}/{1}", num, cumulativeConsumeAchieveNum);
    }
    /// <summary>
    /// 0,锁住  1,已领取  2,可以领取
    /// </summary>
    public void SetGetButtonState(int state)
    {
        // All three indicators are hidden first so that exactly one shows for states 0, 1 and 2;
        // any other value leaves all three hidden.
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

    public void OnRewardItemSpriteClick(CommonDropItemUIController commonDropItemUIController)
    {
        if (EventOnRewardItemSpriteClick != null)
        {
            EventOnRewardItemSpriteClick(commonDropItemUIController);
        }
    }

    private void OnRewardItemButtonClick(GameObject go)
    {
        if (EventOnRewardItemButtonClick != null)
        {
            // Reports the stored target rather than a slot, so a listener tells tiers apart by
            // their amount.
            EventOnRewardItemButtonClick(this.cumulativeConsumeAchieveNum);
        }
    }
}
