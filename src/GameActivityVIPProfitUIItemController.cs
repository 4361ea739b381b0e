/*
 * Shows one gift cell in the VIP list: a day/index label, the gift contents through a shared item
 * display, and get/finished buttons and stage backgrounds that its parent turns on and off. The
 * get-button click is wired in Awake and calls the single Action most recently passed to
 * RegGetButtonClickEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;

public class GameActivityVIPProfitUIItemController : UIControllerBase
{
    [AutoBind]
    public UILabel ProfitItemIndexInfoLabel;

    [AutoBind]
    public UIButton GetButton;

    [AutoBind]
    public UIButton FinishedButton;

    [AutoBind]
    public GetItemUIItemController ProfitItemPart;

    [AutoBind]
    public GameObject FirstStageBG;

    [AutoBind]
    public GameObject SecondStageBG;

	[HideInInspector]
	public event System.Action eventOnGetButtonClick;

    /// <summary>
    /// Set each time SetProfitItemInfo runs.
    /// </summary>
    private PlayerContext.VIPProfitGiftInfo m_giftInfo;

    void Awake()
    {
        UIEventListener.Get(GetButton.gameObject).onClick += OnGetButtonClick;
    }

    #region public

    /// <summary>
    /// Clears only the get-button callback. The shown gift and the button states stay as they are.
    /// </summary>
    public override void ClearContext()
    {
        eventOnGetButtonClick = null;
    }

    public void SetGetButtonState(bool isValid)
    {
        GetButton.gameObject.SetActive(isValid);
    }

    public void SetFinishedButtonState(bool isValid)
    {
        FinishedButton.gameObject.SetActive(isValid);
    }

    public void SetFirstStageBGState(bool isValid)
    {
        FirstStageBG.SetActive(isValid);
    }

    public void SetSecondStateBGState(bool isValid)
    {
        SecondStageBG.SetActive(isValid);
    }

    public void SetProfitItemIndexInfo(string info)
    {
        ProfitItemIndexInfoLabel.text = info;
    }

    public void SetProfitItemInfo(PlayerContext.VIPProfitGiftInfo giftInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        m_giftInfo = giftInfo;
        ProfitItemPart.SetDropItem(giftInfo.GiftContent, spriteDict, true);
    }

    /// <summary>
    /// Assigning replaces any earlier handler instead of adding to it, so a pooled cell never fires
    /// a stale callback. Passing null makes the button do nothing.
    /// </summary>
    public void RegGetButtonClickEvent(Action onAction)
    {
        eventOnGetButtonClick = onAction;
    }

    #endregion

    #region private

    /// <summary>
    /// Fires the single registered handler, if there is one.
    /// </summary>
    private void OnGetButtonClick(GameObject go)
    {
        if (eventOnGetButtonClick != null)
        {
            eventOnGetButtonClick();
        }
    }

    #endregion
}
