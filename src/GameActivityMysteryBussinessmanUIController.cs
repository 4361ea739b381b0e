/*
 * Drives the main mystery merchant panel. UpdateGetItemAndInfo shows current gold, chooses one of
 * three layouts (permanent, expired or still running) by comparing LeaveTime with server time, and
 * rebuilds the goods list from a pool of copies of the GetItemUI template. SetTimeOutLabel
 * refreshes only the countdown part, for use between full updates. Clicking an item icon opens its
 * drop details; the callback passed there reopens the activity UI on the merchant tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;

public class GameActivityMysteryBussinessmanUIController : UIControllerBase
{
    /// <summary>
    /// 进入购买按钮
    /// </summary>
    [AutoBind]
    public UIButton EnterButton;

    /// <summary>
    /// 永久购买按钮
    /// </summary>
    [AutoBind]
    public UIButton ForeverButton;

    [AutoBind]
    public GetItemUIItemController GetItemUI;

    [AutoBind]
    public UIScrollView MysteryBussinessmanInfoScrollView;

    [AutoBind]
    public UILabel MoneyNumberLabel;

    [AutoBind]
    public UILabel TimeOutLabel;

    [AutoBind]
    public UILabel ForeverMoneyLabel;

    [AutoBind]
    public UILabel TipsLabel01;

    [AutoBind]
    public UILabel TipsLabel02;

    /// <summary>
    /// Row pool. Rows currently displayed are in ItemUsedList, and hidden rows waiting for reuse
    /// are in ItemFreeList. AllocateListItem and the two free methods move each row between these
    /// lists rather than destroying it.
    /// </summary>
    List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
    List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();

    [HideInInspector]
    public event System.Action EventOnEnterButtonClick;
    [HideInInspector]
    public event System.Action EventOnForeverButtonClick;

    public void Awake()
    {
        UIEventListener.Get(EnterButton.gameObject).onClick += OnEnterButtonClick;
        UIEventListener.Get(ForeverButton.gameObject).onClick += OnForeverButtonClick;
    }

    public override void ClearContext()
    {
        EventOnEnterButtonClick = null;
        EventOnForeverButtonClick = null;
        base.ClearContext();
    }

    internal void UpdateGetItemAndInfo(Dictionary<string, SpriteInfo> _spriteDict)
    {
        PlayerContext context = GameClient.instance.playerContext;
        MoneyNumberLabel.text = context.goldMoney.ToString();
        // LeaveTime equal to DateTime.MaxValue marks a merchant with no end time. The
        // permanent-purchase button, its price and the countdown are hidden, and the second tip is
        // shown instead of the first.
        if (GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime == DateTime.MaxValue)
        {
            ForeverButton.gameObject.SetActive(false);
            ForeverMoneyLabel.gameObject.SetActive(false);
            TimeOutLabel.transform.parent.gameObject.SetActive(false);
            TipsLabel01.gameObject.SetActive(false);
            TipsLabel02.gameObject.SetActive(true);
        }
        else if (GameClient.instance.playerContext.MysteryBussinessmanCtx.LeaveTime < GameClient.instance.playerContext.CurrentServerTime)
        {
            // Expired: the countdown is hidden and the permanent purchase is offered at
            // ForeverBuyPrice.
            TimeOutLabel.transform.parent.gameObject.SetActive(false);
            ForeverButton.gameObject.SetActive(true);
            ForeverMoneyLabel.gameObject.SetActive(true);
            ForeverMoneyLabel.text = context.MysteryBussinessmanCtx.ForeverBuyPrice.ToString();
            TipsLabel01.gameObject.SetActive(true);
            TipsLabel02.gameObject.SetActive(false);
        }
        else
        {
            // Still running: the remaining time is LeaveTime minus server time. For example,
            // leaving at 18:00 with server time 15:30 passes a 2h30m span to
            // Utils.TimeSpanToString.
            ForeverButton.gameObject.SetActive(true);
            ForeverMoneyLabel.gameObject.SetActive(true);
            TimeOutLabel.gameObject.SetActive(true);
            ForeverMoneyLabel.text = context.MysteryBussinessmanCtx.ForeverBuyPrice.ToString();
            TimeOutLabel.text = Utils.TimeSpanToString(context.MysteryBussinessmanCtx.LeaveTime - context.CurrentServerTime);
            TipsLabel01.gameObject.SetActive(true);
            TipsLabel02.gameObject.SetActive(false);
        }

        List<ProDropItemInfo> itemList = context.MysteryBussinessmanCtx.ShowItemList;
        //清空已有物品
        this.FreeAllItem<GetItemUIItemController>();
        // Every pooled row has already been returned above, so each call shows exactly the current
        // ShowItemList. A row is created only when the free list has run out.
        foreach (var item in itemList)
        {
            GetItemUIItemController drop = this.AllocateListItem<GetItemUIItemController>(GetItemUI.gameObject, GetItemUI.transform.parent.gameObject);
            drop.SetDropItem(item, _spriteDict, true);
            drop.eventOnIconSpriteClick += getItemUIItemController_eventOnIconSpriteClick;
        }
        // The scroll reset is deferred through ExcuteNextUpdate rather than applied at once. It
        // moves the vertical scrollbar back to its start and refreshes the scrollbars.
        ExcuteNextUpdate(() =>
        {
            MysteryBussinessmanInfoScrollView.verticalScrollBar.value = 0;
            MysteryBussinessmanInfoScrollView.UpdateScrollbars(); 
        }, 1);
    }
    
    /// <summary>
    /// This covers only the countdown and permanent-purchase visibility. The tips, gold and item
    /// list are left as UpdateGetItemAndInfo set them.
    /// </summary>
    internal void SetTimeOutLabel()
    {
        PlayerContext context = GameClient.instance.playerContext;
        if (context.MysteryBussinessmanCtx.LeaveTime == DateTime.MaxValue)
        {
            ForeverButton.gameObject.SetActive(false);
            ForeverMoneyLabel.gameObject.SetActive(false);
            TimeOutLabel.transform.parent.gameObject.SetActive(false);
            return;
        }
        if (context.MysteryBussinessmanCtx.LeaveTime < context.CurrentServerTime)
        {
            TimeOutLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            TimeOutLabel.transform.parent.gameObject.SetActive(true);
            TimeOutLabel.text = Utils.TimeSpanToString(context.MysteryBussinessmanCtx.LeaveTime - context.CurrentServerTime);
        }
    }

    /// <summary>
    /// Builds a minimal drop item from just the type (cast to int) and the id. The first callback
    /// given to ShowProDropItem starts GameActivityUITask again and selects the mystery merchant
    /// tab.
    /// </summary>
    private void getItemUIItemController_eventOnIconSpriteClick(ItemType itemType, int itemID)
    {
        ProDropItemInfo dropItem = new ProDropItemInfo()
        {
            Type    = (int)itemType,
            Id      = itemID,
        };
        UITaskManager.ShowProDropItem(dropItem,
            () =>
            {
                UITaskManager.Instance.StartUITask<GameActivityUITask>(typeof(GameActivityUITask).Name,
                    (returnTask) =>
                    {
                        returnTask.SetupForStartByCustomTabType(GameActivityUIController.ActivityType.MysteryBussinessman); 
                    });
            }, null, null);
    }

    private void OnEnterButtonClick(GameObject go)
    {
        if (EventOnEnterButtonClick != null)
        {
            EventOnEnterButtonClick();
        }
    }

    private void OnForeverButtonClick(GameObject go)
    {
        if (EventOnForeverButtonClick != null)
        {
            EventOnForeverButtonClick();
        }
    }

    /// <summary>
    /// Reuses the first free row when there is one; otherwise it instantiates prefab as a child of
    /// parent. Either way the row is added to the used list and activated. Pooled rows are cast
    /// with as, so the pool must hold only rows of type T_UICtrl, and the prefab must carry that
    /// component.
    /// </summary>
    public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent) where T_UICtrl : UIControllerBase
    {
        T_UICtrl itemController;
        if (ItemFreeList.Count > 0)
        {
            itemController = ItemFreeList[0] as T_UICtrl;
            ItemUsedList.Add(ItemFreeList[0]);
            ItemFreeList.RemoveAt(0);
        }
        else
        {
            GameObject item = NGUITools.AddChild(parent, prefab);
            itemController = item.GetComponent<T_UICtrl>();
            ItemUsedList.Add(itemController);
        }
        itemController.gameObject.SetActive(true);
        return itemController;
    }

    /// <summary>
    /// Returns a single row to the pool and hides it. Unlike FreeAllItem, it does not call
    /// ClearContext on it.
    /// </summary>
    public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl) where T_UICtrl : UIControllerBase
    {
        ItemUsedList.Remove(uiCtrl);
        ItemFreeList.Add(uiCtrl);
        uiCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each used row has its context cleared, moves to the free list and is hidden. The used list
    /// is emptied only after the loop, since changing it during foreach would throw.
    /// </summary>
    public void FreeAllItem<T_UICtrl>() where T_UICtrl : UIControllerBase
    {
        foreach (var item in ItemUsedList)
        {
            item.ClearContext();
            ItemFreeList.Add(item);
            item.gameObject.SetActive(false);
        }
        ItemUsedList.Clear();
    }
}
