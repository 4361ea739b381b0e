/*
 * A confirm box for skipping a battle. After either Set call it shows the cost in gold or in
 * items, one at a time, and it forwards its two button clicks as events.
 */
using System;
using UnityEngine;


public class KongfuRobAvoidBattleMsgBoxUIController : UIControllerBase
{
    [HideInInspector]
    public event System.Action eventOnCancelButtonClick;
    [HideInInspector]
    public event System.Action eventOnConfirmButtonClick;

    [AutoBind("AvoidTipsInfoByGold")]
    public GameObject avoidTipsInfoByGold;
    [AutoBind("AvoidTipsInfoByItem")]
    public GameObject avoidTipsInfoByItem;

    [AutoBind("GoldNumLabel")]
    public UILabel goldNumLabel;
    [AutoBind("ItemNumLabel")]
    public UILabel ItemNumLabel;
    [AutoBind("CancelButton")]
    public UIButton cancelButton;
    [AutoBind("ConfirmButton")]
    public UIButton confirmButton;

    private void Awake()
    {
        UIEventListener.Get(cancelButton.gameObject).onClick += OnCancelButtonClick;
        UIEventListener.Get(confirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    public void SetMsgBoxInfoByItem(int itemNum)
    {
        // The two tip blocks are toggled together so only the item cost shows; SetMsgBoxInfoByGold
        // does the reverse.
        avoidTipsInfoByGold.SetActive(false);
        avoidTipsInfoByItem.SetActive(true);
        ItemNumLabel.text = itemNum.ToString();
    }

    public void SetMsgBoxInfoByGold(int goldNum)
    {
        avoidTipsInfoByGold.SetActive(true);
        avoidTipsInfoByItem.SetActive(false);
        goldNumLabel.text = goldNum.ToString();
    }

    /// <summary>
    /// Subscribers get no arguments; with no subscriber the click does nothing.
    /// </summary>
    private void OnConfirmButtonClick(GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        if (eventOnCancelButtonClick != null)
        {
            eventOnCancelButtonClick();
        }
    }



}
