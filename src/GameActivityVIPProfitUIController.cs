/*
 * Drives a VIP gift panel that shows the player's money, a buy button with its price, a
 * required-VIP-level label, a scrollable row of gift items and a pop-up message. Awake routes
 * clicks from the three buttons to public events, and the owner subscribes to those events.
 * UpdateProfitItemList fills a pool of clones of the VIPProfitItem template by index. It creates
 * new clones only when the gift list is longer than the pool, and it hides clones it does not
 * need. ClearContext removes every event subscriber and every pooled item's get-button callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Core;

public class GameActivityVIPProfitUIController : UIControllerBase
{
    [AutoBind]
    public UILabel MoneyNumberLabel;

    [AutoBind]
    public UIButton VIPProfitFunctionBuyButton;

    [AutoBind]
    public UIButton RechargeButton;

    [AutoBind]
    public UILabel TitleExplainLabel;

    [AutoBind]
    public UILabel NeedVIPLevelLabel;

    [AutoBind]
    public GameObject BuyPricePart;

    [AutoBind]
    public UILabel PriceNumberLabel;

    [AutoBind]
    public UIScrollView VIPProfitScrollView;

    [AutoBind]
    public GameActivityVIPProfitUIItemController VIPProfitItem;

    [AutoBind]
    public GameObject GItemMsgRoot;

    [AutoBind]
    public UIButton ConfirmButton;

    [HideInInspector]
    public event System.Action eventOnVIPProfitFunctionBuyButtonClick;

    [HideInInspector]
    public event System.Action eventOnGItemMsgConfirmButtonClick;

    [HideInInspector]
    public event System.Action eventOnRechargeButtonClick;

    /// <summary>
    /// Horizontal spacing in local units between neighbouring gift items. The clone for index i is
    /// placed at the template position plus i times this value, so with 200, item 3 sits 600 units
    /// to the right.
    /// </summary>
    public int ProfitItemCenterPointDistance = 0;

	/// <summary>
	/// Pool of cloned gift items kept across refreshes. Entries are reused by index and only
	/// hidden, never destroyed.
	/// </summary>
	private List<GameActivityVIPProfitUIItemController> m_profitItemList = new List<GameActivityVIPProfitUIItemController>();

	void Awake()
    {
        UIEventListener.Get(VIPProfitFunctionBuyButton.gameObject).onClick += OnVIPProfitFunctionBuyButtonClick;
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnGItemMsgConfirmButtonClick;
        UIEventListener.Get(RechargeButton.gameObject).onClick += OnRechargeButtonClick;
    }

    #region public

    /// <summary>
    /// Dropping all subscribers keeps a reused panel from calling back into a previous owner.
    /// </summary>
    public override void ClearContext()
    {
        eventOnVIPProfitFunctionBuyButtonClick = null;
        eventOnGItemMsgConfirmButtonClick = null;
        eventOnRechargeButtonClick = null;
        foreach (var profitItem in m_profitItemList)
        {
            profitItem.ClearContext();
        }
    }

    /// <summary>
    /// The buy button and its price display are always shown or hidden together.
    /// </summary>
    public void SetBuyButtonValid(bool isValid)
    {
        VIPProfitFunctionBuyButton.gameObject.SetActive(isValid);
        BuyPricePart.SetActive(isValid);
    }

    public void SetNeedVIPLevelLabelValid(bool isValid)
    {
        NeedVIPLevelLabel.gameObject.SetActive(isValid);
    }

    public void SetCurrMoney(int money)
    {
        MoneyNumberLabel.text = money.ToString();
    }

    public void SetTitleExplainInfo(string info)
    {
        TitleExplainLabel.text = info;
    }

    public void SetNeedVIPLevelInfo(string info)
    {
        NeedVIPLevelLabel.text = info;
    }

    public void SetBuyPriceNumber(int price)
    {
        PriceNumberLabel.text = price.ToString();
    }

    /// <summary>
    /// The pop-up is set to the tween's start scale right away, so when the deferred step activates
    /// it and replays the tween, it grows from that scale instead of appearing at full size.
    /// </summary>
    public void ShowGItemMsg()
    {
        TweenScale tween = GItemMsgRoot.GetComponent<TweenScale>();
        GItemMsgRoot.transform.localScale = tween.from;
        ExcuteNextUpdate(delegate
        {
            GItemMsgRoot.gameObject.SetActive(true);
            tween.ResetToBeginning();
            tween.enabled = true;
        }, 1);
        
    }

    /// <summary>
    /// Hides the pop-up at once with no closing animation. The tween is rewound and disabled so the
    /// next ShowGItemMsg starts from the beginning.
    /// </summary>
    public void HideGItemMsg()
    {
        TweenScale tween = GItemMsgRoot.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.enabled = false;
        GItemMsgRoot.gameObject.SetActive(false);
    }

    public void UpdateProfitItemList(List<PlayerContext.VIPProfitGiftInfo> giftList, Dictionary<string, SpriteInfo> spriteDict, Action onGiftGetButtonClick)
	{
        // The template must be active while cloning so that new clones come out active. It is
        // hidden again after the loop.
        VIPProfitItem.gameObject.SetActive(true);

		for (int i = 0; i < giftList.Count; i++)
		{
            GameActivityVIPProfitUIItemController tmpItemController = null;

			if (i < m_profitItemList.Count)
			{
                tmpItemController = m_profitItemList[i];
                tmpItemController.gameObject.SetActive(true);
			}
			else
			{
                GameObject tmpItem = (GameObject)GameObject.Instantiate(VIPProfitItem.gameObject);
                tmpItem.transform.parent = VIPProfitItem.transform.parent;
                tmpItem.transform.localScale = VIPProfitItem.transform.localScale;
                // The offset is applied only when a clone is created. A reused item keeps the
                // position it was given when it was created at the same index.
                tmpItem.transform.localPosition = (VIPProfitItem.transform.localPosition + new Vector3(i * ProfitItemCenterPointDistance, 0, 0));
                tmpItemController = tmpItem.GetComponent<GameActivityVIPProfitUIItemController>();
				m_profitItemList.Add(tmpItemController);
			}

            tmpItemController.SetProfitItemIndexInfo(giftList[i].GetGiftIndexDayInfo());
            tmpItemController.SetProfitItemInfo(giftList[i], spriteDict);
            // Only receivable gifts get the callback. Passing null to the others replaces any
            // callback a pooled item kept from an earlier fill.
            tmpItemController.RegGetButtonClickEvent(giftList[i].IsReceivable ? onGiftGetButtonClick : null);
            tmpItemController.SetGetButtonState(giftList[i].IsReceivable);
            // The get and finished buttons are mutually exclusive, and so are the two stage
            // backgrounds below.
            tmpItemController.SetFinishedButtonState(!giftList[i].IsReceivable);
            tmpItemController.SetFirstStageBGState(giftList[i].IsFirstStageGift);
            tmpItemController.SetSecondStateBGState(!giftList[i].IsFirstStageGift);
		}

		// Pooled items beyond the new gift count are hidden. For example, with 5 pooled items and
		// 3 gifts, indexes 3 and 4 are hidden.
		for (int i = giftList.Count; i < m_profitItemList.Count; i++)
		{
			m_profitItemList[i].gameObject.SetActive(false);
		}

        VIPProfitItem.gameObject.SetActive(false);

        // The scroll reset is deferred so it runs after the activation changes made above.
        ExcuteNextUpdate(delegate
        {
            VIPProfitScrollView.ResetPosition();
        }, 1);
	}

	#endregion

    #region private

    /// <summary>
    /// The null check makes a click with no subscriber do nothing.
    /// </summary>
    private void OnVIPProfitFunctionBuyButtonClick(GameObject go)
    {
        if(eventOnVIPProfitFunctionBuyButtonClick != null) eventOnVIPProfitFunctionBuyButtonClick();
    }

    private void OnGItemMsgConfirmButtonClick(GameObject go)
    {
        if (eventOnGItemMsgConfirmButtonClick != null) eventOnGItemMsgConfirmButtonClick();
    }

    private void OnRechargeButtonClick(GameObject go)
    {
        if (eventOnRechargeButtonClick != null) eventOnRechargeButtonClick();
    }

    #endregion
}
