/*
 * Drives one reward row of the daily recharge activity: four fixed drop-item slots, the required
 * recharge amount and a claim indicator picked from a numeric state. SetDailyRechargeRewardItem
 * fills the slots from a gift and stores its amount in DailyRechargeAchieveNum. That stored amount
 * is what the claim-button event later reports. Slot clicks are forwarded through this row's own
 * event, and ClearContext empties both outward events without touching the slot or button wiring.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class DailyRechargeRewardItemUIController : UIControllerBase
{
    /// <summary>
    /// Lazily gathers the four bound slot fields, in order, into a cached list on first access.
    /// </summary>
    [HideInInspector] public List<CommonDropItemUIController> GiftItemList
    {
        get
        {
            if (_giftItemList == null)
            {
                _giftItemList = new List<CommonDropItemUIController>();
                _giftItemList.Add(CommonDropItemUIPrefab1);
                _giftItemList.Add(CommonDropItemUIPrefab2);
                _giftItemList.Add(CommonDropItemUIPrefab3);
                _giftItemList.Add(CommonDropItemUIPrefab4);
            }
            return _giftItemList;
        }
    }

    [AutoBind]public UILabel LabelDailyRecharge;
    [AutoBind]public UILabel LabelDailyRechargeNum;
    [AutoBind]public UIButton CanGetButton;
    [AutoBind]public GameObject NotCanGetButton;
    [AutoBind]public GameObject GiftGetedTag;

    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab1;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab2;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab3;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab4;

    [HideInInspector]public event Action<CommonDropItemUIController> EventOnGiftItemSpriteClick;
    [HideInInspector]public event Action<int> EventOnGiftItemButtonClick;

    /// <summary>
    /// Amount shown in LabelDailyRechargeNum and sent with every claim-button click.
    /// </summary>
    [HideInInspector] public int DailyRechargeAchieveNum;

    public override void ClearContext()
    {
        EventOnGiftItemButtonClick = null;
        EventOnGiftItemSpriteClick = null;
    }

    void Awake()
    {
        // Registered once here; hiding or showing CanGetButton later does not remove it.
        UIEventListener.Get(CanGetButton.gameObject).onClick += OnGiftItemButtonClick;
    }

    List<CommonDropItemUIController> _giftItemList;

    /// <summary>
    /// Fills as many slots as there are both rewards and slots, and hides the rest. With 3 rewards,
    /// slots 0 to 2 are filled and slot 3 is hidden. An icon name missing from spriteDict makes the
    /// indexer throw before the slot is set up.
    /// </summary>
    public void SetDailyRechargeRewardItem(DailyRechargeActiveInfoAck.GiftInfo giftInfo, Dictionary<string,SpriteInfo> spriteDict)
    {
        for(int i = 0;i < giftInfo.GiftContent.Count && i < GiftItemList.Count; i++)
        {
            CommonDropItemUIController itemCtrl = GiftItemList[i];
            ProDropItemInfo itemInfo = giftInfo.GiftContent[i];
            itemCtrl.gameObject.SetActive(true);
            string verticalIcon = null;
            string horiontalIcon = null;
            bool isSpecial = false;
            // Resolves icon names and the special flag from the drop entry; only the vertical icon
            // is looked up.
            PlayerContext.GetDetailFromDropItemInfo(itemInfo, out verticalIcon, out horiontalIcon, ref isSpecial);
            itemCtrl.SetItem(spriteDict[verticalIcon], isSpecial, (int)itemInfo.Num);
            itemCtrl.SetDropItem(itemInfo);
            // Reused slots keep a single handler when this is called more than once.
            itemCtrl.EventOnDropItemClick -=OnGiftItemSpriteClick;
            itemCtrl.EventOnDropItemClick +=OnGiftItemSpriteClick;
        }

        // Has no effect when the gift lists four or more rewards.
        for(int i = giftInfo.GiftContent.Count; i < GiftItemList.Count;i ++)
        {
            GiftItemList[i].gameObject.SetActive(false);
        }

        SetDailyRechargeNum(giftInfo.AchieveNum);
    }

    public void SetDailyRechargeNum(int dailyRechargeAchieveNum)
    {
        DailyRechargeAchieveNum = dailyRechargeAchieveNum;
        LabelDailyRechargeNum.text = DailyRechargeAchieveNum.ToString();
    }
    /// <summary>
    /// 0,锁住  1,已领取  2,可以领取
    /// </summary>
    public void SetGetButtonState(int state)
    {
        CanGetButton.gameObject.SetActive(false);
        NotCanGetButton.gameObject.SetActive(false);
        GiftGetedTag.gameObject.SetActive(false);
        if (state == 2)
        {
            CanGetButton.gameObject.SetActive(true);
        }
        else if (state == 1)
        {
            GiftGetedTag.gameObject.SetActive(true);
        }
        else if (state == 0)
        {
            NotCanGetButton.gameObject.SetActive(true);
        }
    }

    public void OnGiftItemSpriteClick(CommonDropItemUIController commonDropItemUIController)
    {
        if (EventOnGiftItemSpriteClick != null)
        {
            EventOnGiftItemSpriteClick(commonDropItemUIController);
        }
    }

    private void OnGiftItemButtonClick(GameObject go)
    {
        if (EventOnGiftItemButtonClick != null)
        {
            // The payload is the stored recharge amount, so a listener identifies the tier by
            // amount.
            EventOnGiftItemButtonClick(this.DailyRechargeAchieveNum);
        }
    }
}
