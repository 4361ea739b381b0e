/*
 * Shows the not-enough-money dialog in one of two panels: a first-recharge panel, or a VIP
 * progress panel with levels and an amount. It also fills up to four gift items from a list and a
 * sprite lookup, and forwards the recharge and cancel buttons as events. The caller picks the
 * panel with SetFirstRecharge or SetNextRecharge, and each call hides the other panel's root.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.Core;

public class LackMoneyMsgBoxUIController : UIControllerBase
{

    /// <summary>
    /// 点击充值按钮.
    /// </summary>
    [HideInInspector]
    public event Action eventOnRechargeButtonClick;

    /// <summary>
    /// 点击取消按钮.
    /// </summary>
    [HideInInspector]
    public event Action eventOnCancelButtonClick;


    [AutoBind("CurrentVipValue")]
    public UILabel currentVipValueLabel;	
    [AutoBind("NextVipValue")]
    public UILabel nextVipValueLabel;
    [AutoBind("GiftVipValue")]
    public UILabel giftVipValue;
    [AutoBind("MoneyNumValueLabel")]
    public UILabel moneyNumValueLabel;        
    
    [AutoBind("RechargeButton")]
    public UIButton rechargeButton;
    [AutoBind("CancelButton")]
    public UIButton cancelButton;
    
    [AutoBind("FirstRechargeRoot")]
    public GameObject firstRechargeRoot;
    [AutoBind("NextRechargeRoot")]
    public GameObject nextRechargeRoot;
    [AutoBind("CurrentVipLevelInfo")]
    public GameObject currentVipLevelInfo;
    [AutoBind("GiftVipInfo")]
    public GameObject giftVipInfo;
    [AutoBind("NextVipLevelInfo")]
    public GameObject nextVipLevelInfo;

    [AutoBind("Item1")]
    public LackMoneyMsgBoxItemController item1;
    [AutoBind("Item2")]
    public LackMoneyMsgBoxItemController item2;
    [AutoBind("Item3")]
    public LackMoneyMsgBoxItemController item3;
    [AutoBind("Item4")]
    public LackMoneyMsgBoxItemController item4;

    /// <summary>
    /// Button listeners are added once. ClearContext clears only the outgoing events, so these
    /// hooks stay attached.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(this.rechargeButton.gameObject).onClick += this.OnRechargeButtonClick;
        UIEventListener.Get(this.cancelButton.gameObject).onClick += this.OnCancelButtonClick;
    }
    
    /// <summary>
    /// 清空context和eventManager，注意一定要清掉eventManager，释放tasksystem和emergethread.
    /// </summary>
    public override void ClearContext()
    {
        // After this, button clicks reach no handler until events are subscribed again.
        this.eventOnCancelButtonClick = null;
        this.eventOnRechargeButtonClick = null;
    }

    public void SetFirstRecharge()
    {
        this.firstRechargeRoot.SetActive(true);
        this.nextRechargeRoot.SetActive(false);
    }

    /// <summary>
    /// Example: current 3 and next 4 show the current, next and gift rows, while current 10 and
    /// next 10 hide the next row. All labels are written in both cases, and the gift label also
    /// shows nextLevel.
    /// </summary>
    public void SetNextRecharge(int currLevel, int nextLevel, int moneyNum)
    {
        this.firstRechargeRoot.SetActive(false);
        this.nextRechargeRoot.SetActive(true);
        if (currLevel < nextLevel)
        {
            this.currentVipLevelInfo.gameObject.SetActive(true);
            this.nextVipLevelInfo.gameObject.SetActive(true);
            this.giftVipInfo.gameObject.SetActive(true);
        }
        else
        {
            this.currentVipLevelInfo.gameObject.SetActive(true);
            this.nextVipLevelInfo.gameObject.SetActive(false);
            this.giftVipInfo.gameObject.SetActive(true);
        }
        this.currentVipValueLabel.text = currLevel.ToString();
        this.nextVipValueLabel.text = nextLevel.ToString();
        this.giftVipValue.text = nextLevel.ToString();
        this.moneyNumValueLabel.text = moneyNum.ToString();
    }

    /// <summary>
    /// Slots are hidden first so unused ones stay hidden. Two gifts fill Item1 and Item2, while six
    /// gifts show only the first four and drop the rest.
    /// </summary>
    public void SetGiftItems(List<LackMoneyMsgBoxUITask.GiftItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDic)
    {
        LackMoneyMsgBoxItemController[] itemCtrlArr = new LackMoneyMsgBoxItemController[] { this.item1,
                                                                                       this.item2, 
                                                                                       this.item3,
                                                                                       this.item4
        };
        foreach (LackMoneyMsgBoxItemController itemCtrl in itemCtrlArr)
        {
            itemCtrl.gameObject.SetActive(false);
        }
        int count = Math.Min(itemList.Count, itemCtrlArr.Length);
        for (int i = 0; i < count; ++i)
        {
            itemCtrlArr[i].gameObject.SetActive(true);

            itemCtrlArr[i].SetIsFragment(itemList[i].isFragment);
            itemCtrlArr[i].SetItemName(itemList[i].itemName);
            itemCtrlArr[i].SetNumberValue(itemList[i].itemNum);

            SpriteInfo info;
            // An empty path, or one missing from spriteDic, gives a null icon, which blanks the
            // slot's sprite so no earlier icon lingers.
            if (!string.IsNullOrEmpty(itemList[i].iconPath) && spriteDic.TryGetValue(itemList[i].iconPath, out info))
            {
                itemCtrlArr[i].SetIcon(info);
            }
            else
            {
                itemCtrlArr[i].SetIcon(null);
            }
        }
    }


	private void OnRechargeButtonClick(GameObject go)
	{
        if (this.eventOnRechargeButtonClick != null)
        {
            this.eventOnRechargeButtonClick();
        }
	}
	
	private void OnCancelButtonClick(GameObject go)
	{
        if (this.eventOnCancelButtonClick != null)
        {
            this.eventOnCancelButtonClick();
        }
	}
}
