/*
 * Drives the sign-up confirmation dialog. It shows the request conditions and up to seven battle
 * card sprites, and it opens with a scale tween. Clicks on its confirm, cancel and change-team
 * buttons are re-raised as public events. The buttons are hooked once in Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class DaoChangUIApplyDialogController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel ApplyDialogRequestCondLabel;
    [AutoBindAttribute]
    public UIButton ApplyDialogCancelButton;
    [AutoBindAttribute]
    public UIButton ApplyDialogConfirmButton;
    [AutoBindAttribute]
    public UIButton ApplyDialogChangeBattleTeamButton;

    [AutoBindAttribute]
    public UISprite BattleCard01;
    [AutoBindAttribute]
    public UISprite BattleCard02;
    [AutoBindAttribute]
    public UISprite BattleCard03;
    [AutoBindAttribute]
    public UISprite BattleCard04;
    [AutoBindAttribute]
    public UISprite BattleCard05;
    [AutoBindAttribute]
    public UISprite BattleCard06;
    [AutoBindAttribute]
    public UISprite BattleCard07;
    /// <summary>
    /// Filled lazily by BattleCardList.
    /// </summary>
    private UISprite[] _battleCardList;

    [HideInInspector]
    public event Action eventOnConfirmButtonClick;
    [HideInInspector]
    public event Action eventOnCancelButtonClick;
    [HideInInspector]
    public event Action eventOnChangeBattleTeamButtonClick;

    void Awake()
    {
        UIEventListener.Get(ApplyDialogCancelButton.gameObject).onClick += OnCancelButtonClick;
        UIEventListener.Get(ApplyDialogChangeBattleTeamButton.gameObject).onClick += OnChangeBattleTeamButtonClick;
        UIEventListener.Get(ApplyDialogConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    /// <summary>
    /// Needs a TweenScale on the same object. The scale is set to the tween's from value before the
    /// object is activated, so the first visible frame is not drawn at the old scale.
    /// ResetToBeginning then lets the tween replay from its start on every Show.
    /// </summary>
    public void Show()
    {
        TweenScale scale = gameObject.GetComponent<TweenScale>();
        this.gameObject.transform.localScale = scale.from;
        this.gameObject.SetActive(true);
        scale.ResetToBeginning();
        scale.enabled = true;
    }

    /// <summary>
    /// The tween is turned off before the object is deactivated, so it does not resume halfway
    /// through when the dialog is next activated.
    /// </summary>
    public void Hide()
    {
        TweenScale scale = gameObject.GetComponent<TweenScale>();
        scale.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void SetRequestCondInfo(string info)
    {
        ApplyDialogRequestCondLabel.text = info;
    }

    /// <summary>
    /// Shows one card per list entry, up to seven, and hides the remaining cards. A null entry
    /// keeps its card visible but gives it an empty sprite name and no atlas. Entries past the
    /// seventh are not shown.
    /// </summary>
    public void SetBattleTeamInfo(List<SpriteInfo> cardSpriteList)
    {
        for (int i = 0; i < BattleCardList.Length; i++)
        {
            if (i < cardSpriteList.Count)
            {
                BattleCardList[i].gameObject.SetActive(true);
                if (cardSpriteList[i]!= null)
                {
                    BattleCardList[i].spriteName = cardSpriteList[i].spriteName;
                    BattleCardList[i].atlas = cardSpriteList[i].atlas;
                }
                else
                {
                    BattleCardList[i].spriteName = string.Empty;
                    BattleCardList[i].atlas = null;
                }
            }
            else
            {
                BattleCardList[i].gameObject.SetActive(false);
            }
        }
    }

    #region Click
    void OnConfirmButtonClick(GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }

    void OnCancelButtonClick(GameObject go)
    {
        if (eventOnCancelButtonClick != null)
        {
            eventOnCancelButtonClick();
        }
    }

    void OnChangeBattleTeamButtonClick(GameObject go)
    {
        if (eventOnChangeBattleTeamButtonClick != null)
        {
            eventOnChangeBattleTeamButtonClick();
        }
    }

    /// <summary>
    /// Builds the seven-card array from the bound sprites on first read, then returns that same
    /// array on every later read.
    /// </summary>
    public UISprite[] BattleCardList
    {
        get
        {
            if (_battleCardList == null)
            {
                _battleCardList = new UISprite[] {
                    BattleCard01,BattleCard02, BattleCard03, BattleCard04, BattleCard05, BattleCard06, BattleCard07
                };
            }
            return _battleCardList;
        }
    }
    #endregion
}
