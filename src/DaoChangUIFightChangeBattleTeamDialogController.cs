/*
 * Shows the team-change dialog: a condition text, up to seven team card sprites and three buttons.
 * Each button click is forwarded to a matching public event, which only fires when something is
 * subscribed. The caller fills the text and cards through SetRequestCondInfo and
 * SetBattleTeamInfo, then opens the dialog with Show, which replays a scale tween from its start.
 * The cards are reached through a lazily built array so loops can index them.
 */
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class DaoChangUIFightChangeBattleTeamDialogController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 报名/修改战队对话框提示文本
    /// </summary>
    [AutoBind]
    public UILabel ApplyDialogRequestCondLabel;

    /// <summary>
    /// 报名/修改战队对话框取消按钮
    /// </summary>
    [AutoBind]
    public UIButton ApplyDialogCancelButton;

    /// <summary>
    /// 报名/修改战队对话框确定按钮
    /// </summary>
    [AutoBind]
    public UIButton ApplyDialogConfirmButton;

    /// <summary>
    /// 报名/修改战队对话框修改战队按钮
    /// </summary>
    [AutoBind]
    public UIButton ApplyDialogChangeBattleTeamButton;

    /// <summary>
    /// 报名/修改战队对话框角色卡1
    /// </summary>
    [AutoBind]
    public UISprite BattleCard01;

    /// <summary>
    /// 报名/修改战队对话框角色卡2
    /// </summary>
    [AutoBind]
    public UISprite BattleCard02;

    /// <summary>
    /// 报名/修改战队对话框角色卡3
    /// </summary>
    [AutoBind]
    public UISprite BattleCard03;

    /// <summary>
    /// 报名/修改战队对话框角色卡4
    /// </summary>
    [AutoBind]
    public UISprite BattleCard04;

    /// <summary>
    /// 报名/修改战队对话框角色卡5
    /// </summary>
    [AutoBind]
    public UISprite BattleCard05;

    /// <summary>
    /// 报名/修改战队对话框角色卡6
    /// </summary>
    [AutoBind]
    public UISprite BattleCard06;

    /// <summary>
    /// 报名/修改战队对话框角色卡7
    /// </summary>
    [AutoBind]
    public UISprite BattleCard07;   

    /// <summary>
    /// Filled on first access to BattleCardList and reused afterwards.
    /// </summary>
    private UISprite[] _battleCardList;

    #endregion //UI定义

    #region 事件定义

    /// <summary>
    /// 报名按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnConfirmButtonClick;

    /// <summary>
    /// 取消按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnCancelButtonClick;

    /// <summary>
    /// 修改战队按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnChangeBattleTeamButtonClick; 

    #endregion //事件定义

    private void Awake()
    {
        UIEventListener.Get(ApplyDialogCancelButton.gameObject).onClick += OnCancelButtonClick;
        UIEventListener.Get(ApplyDialogChangeBattleTeamButton.gameObject).onClick += OnChangeBattleTeamButtonClick;
        UIEventListener.Get(ApplyDialogConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    /// <summary>
    /// Requires a TweenScale on the same GameObject; without one GetComponent returns null and the
    /// next line throws. The scale is set to the tween's start before activation, so no frame is
    /// drawn at the final size. ResetToBeginning followed by enabling then plays the tween from the
    /// start on every open.
    /// </summary>
    public void Show()
    {
        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        this.gameObject.transform.localScale = tweenScale.from;
        this.gameObject.SetActive(true);

        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
    }

    /// <summary>
    /// The tween is disabled first so it stops animating once the object is inactive. The next Show
    /// resets it regardless.
    /// </summary>
    public void Hide()
    {
        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        tweenScale.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void SetRequestCondInfo(string info)
    {
        ApplyDialogRequestCondLabel.text = info;
    }

    /// <summary>
    /// Index 0 maps to BattleCard01, up to index 6 for BattleCard07; SetBattleTeamInfo relies on
    /// this order.
    /// </summary>
    public UISprite[] BattleCardList
    {
        get
        {
            if (null == _battleCardList)
            {
                _battleCardList = new UISprite[]{BattleCard01, BattleCard02, BattleCard03, BattleCard04, BattleCard05, BattleCard06, BattleCard07};
            }

            return _battleCardList;
        }
    }

    /// <summary>
    /// Example: a list of three entries whose second entry is null turns cards 1 to 3 on, blanks
    /// card 2's sprite and atlas, and hides cards 4 to 7. Entries past the seventh are ignored, an
    /// empty list hides all cards, and a null list throws at Count.
    /// </summary>
    public void SetBattleTeamInfo(List<SpriteInfo> cardSpriteList)
    {
        for(int i = 0; i < BattleCardList.Length; i++)
        {
            if(i < cardSpriteList.Count)
            {
                BattleCardList[i].gameObject.SetActive(true);
                if (null != cardSpriteList[i])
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

    /// <summary>
    /// Each of the three click handlers checks for null first, so a click with no subscriber,
    /// including after ClearContext, is ignored.
    /// </summary>
    private void OnConfirmButtonClick(GameObject go)
    {
        if(null != this.eventOnConfirmButtonClick)
        {
            this.eventOnConfirmButtonClick();
        }
    }

    private void OnCancelButtonClick(GameObject go)
    {
        if(null != this.eventOnCancelButtonClick)
        {
            this.eventOnCancelButtonClick();
        }
    }

    private void OnChangeBattleTeamButtonClick(GameObject go)
    {
        if(null != this.eventOnChangeBattleTeamButtonClick)
        {
            this.eventOnChangeBattleTeamButtonClick();
        }
    }
}
