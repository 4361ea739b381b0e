/*
 * Shows the match-up dialog. One side shows the player and the other the opponent, each with a
 * name, a rank and up to seven team card sprites, plus a condition text and three buttons. The
 * caller fills both sides through SetSelfTeamInfo and SetEnemyTeamInfo and opens the dialog with
 * Show, which replays a scale tween from its start. Button clicks are forwarded to public events
 * that only fire when subscribed, and ClearContext drops every subscriber. The two card groups are
 * reached through lazily built arrays so one loop shape serves both sides.
 */
using Quaterex.ProjectM.Core;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class DaoChangUIFightDialogController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 排队对话框提示文本
    /// </summary>
    [AutoBind]
    public UILabel FightDialogRequestCondLabel;

    /// <summary>
    /// 报名/修改战队对话框修改战队按钮
    /// </summary>
    [AutoBind]
    public UIButton FightDialogChangeBattleTeamButton;

    /// <summary>
    /// 报名/修改战队对话框确定按钮
    /// </summary>
    [AutoBind]
    public UIButton FightDialogConfirmButton;

    /// <summary>
    /// 报名/修改战队对话框取消按钮
    /// </summary>
    [AutoBind]
    public UIButton FightDialogCancelButton;

    /// <summary>
    /// 战斗双方玩家名称A1
    /// </summary>
    [AutoBind]
    public UILabel FightDialogSelfNameLabel;

    /// <summary>
    /// 战斗双方玩家排名A2
    /// </summary>
    [AutoBind]
    public UILabel FightDialogSelfRankNumLabel;

    /// <summary>
    /// 战斗双方玩家名称B1
    /// </summary>
    [AutoBind]
    public UILabel FightDialogEnemyNameLabel;

    /// <summary>
    /// 战斗双方玩家排名B2
    /// </summary>
    [AutoBind]
    public UILabel FightDialogEnemyRankNumLabel;

    /// <summary>
    /// 战斗队伍角色卡1
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard01;

    /// <summary>
    /// 战斗队伍角色卡2
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard02;

    /// <summary>
    /// 战斗队伍角色卡3
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard03;

    /// <summary>
    /// 战斗队伍角色卡4
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard04;

    /// <summary>
    /// 战斗队伍角色卡5
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard05;

    /// <summary>
    /// 战斗队伍角色卡6
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard06;

    /// <summary>
    /// 战斗队伍角色卡7
    /// </summary>
    [AutoBind]
    public UISprite SelfBattleTeamCard07;

    /// <summary>
    /// Filled on first access to SelfBattleTeam and reused afterwards.
    /// </summary>
    private UISprite[] _selfBattleTeam;

    /// <summary>
    /// 战斗队伍角色卡1
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard01;

    /// <summary>
    /// 战斗队伍角色卡2
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard02;

    /// <summary>
    /// 战斗队伍角色卡3
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard03;

    /// <summary>
    /// 战斗队伍角色卡4
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard04;

    /// <summary>
    /// 战斗队伍角色卡5
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard05;

    /// <summary>
    /// 战斗队伍角色卡6
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard06;

    /// <summary>
    /// 战斗队伍角色卡7
    /// </summary>
    [AutoBind]
    public UISprite EnemyBattleTeamCard07;

    /// <summary>
    /// Filled on first access to EnemyBattleTeam, with the same index-to-card order as the self
    /// side.
    /// </summary>
    private UISprite[] _enemyBattleTeam;

    #endregion //UI定义

    #region 事件定义

    /// <summary>
    /// 修改战队按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnChangeBattleTeamButtonClick;

    /// <summary>
    /// 确定按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnConfirmButtonClick;

    /// <summary>
    /// 取消按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnCancelButtonClick;

    #endregion //事件定义

    /// <summary>
    /// Each button is bound once. Clicks keep reaching the private handlers after ClearContext, but
    /// they raise nothing until new subscribers attach.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(FightDialogChangeBattleTeamButton.gameObject).onClick += OnChangeBattleTeamButtonClick;
        UIEventListener.Get(FightDialogConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(FightDialogCancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    /// <summary>
    /// Only subscribers are cleared. Names, ranks and card sprites keep their last values until the
    /// next Set call.
    /// </summary>
    public override void ClearContext()
    {
        this.eventOnCancelButtonClick = null;
        this.eventOnConfirmButtonClick = null;
        this.eventOnChangeBattleTeamButtonClick = null;
    }

    /// <summary>
    /// Requires a TweenScale on this GameObject; without one, GetComponent returns null and the
    /// next line throws. Setting the start scale before activation keeps the dialog from flashing
    /// at full size. ResetToBeginning then enabling plays the tween from the start on every open.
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
    /// Stopping the tween before deactivating keeps it from running on a hidden object. The next
    /// Show resets it anyway.
    /// </summary>
    public void Hide()
    {
        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        tweenScale.enabled = false;
        this.gameObject.SetActive(false);
    }

    public void SetRequestCondInfo(string info)
    {
        FightDialogRequestCondLabel.text = info;
    }

    /// <summary>
    /// Index 0 is SelfBattleTeamCard01 through index 6 for SelfBattleTeamCard07. The loops in
    /// SetSelfTeamInfo index this array in that order.
    /// </summary>
    public UISprite[] SelfBattleTeam
    {
        get
        {
            if (null == _selfBattleTeam)
            {
                _selfBattleTeam = new UISprite[]{SelfBattleTeamCard01, SelfBattleTeamCard02, SelfBattleTeamCard03, SelfBattleTeamCard04, SelfBattleTeamCard05, SelfBattleTeamCard06, SelfBattleTeamCard07};
            }

            return _selfBattleTeam;
        }
    }

    /// <summary>
    /// Kept separate from SelfBattleTeam so each side can show a different number of cards.
    /// </summary>
    public UISprite[] EnemyBattleTeam
    {
        get
        {
            if (null == _enemyBattleTeam)
            {
                _enemyBattleTeam = new UISprite[] { EnemyBattleTeamCard01, EnemyBattleTeamCard02, EnemyBattleTeamCard03, EnemyBattleTeamCard04, EnemyBattleTeamCard05, EnemyBattleTeamCard06, EnemyBattleTeamCard07 };
            }

            return _enemyBattleTeam;
        }
    }

    /// <summary>
    /// Example: five entries show cards 1 to 5 and hide cards 6 and 7, and a null entry shows its
    /// card with an empty sprite and no atlas. Entries past the seventh are ignored, and a null
    /// list throws at Count.
    /// </summary>
    public void SetSelfTeamInfo(string name, int rank, List<SpriteInfo> cardList)
    {
        FightDialogSelfNameLabel.text = name;
        // The rank is printed as a plain integer, so 0 or a negative value appears as-is.
        FightDialogSelfRankNumLabel.text = rank.ToString();

        for (int i = 0; i < SelfBattleTeam.Length; i++)
        {
            if(i < cardList.Count)
            {
                SelfBattleTeam[i].gameObject.SetActive(true);
                if (null != cardList[i])
                {
                    SelfBattleTeam[i].spriteName = cardList[i].spriteName;
                    SelfBattleTeam[i].atlas = cardList[i].atlas;
                }
                else
                {
                    SelfBattleTeam[i].spriteName = string.Empty;
                    SelfBattleTeam[i].atlas = null;
                }
            }
            else
            {
                SelfBattleTeam[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same rules as SetSelfTeamInfo, applied to the opponent's name, rank labels and
    /// EnemyBattleTeam cards. Each side's card count is independent of the other's.
    /// </summary>
    public void SetEnemyTeamInfo(string name, int rank, List<SpriteInfo> cardList)
    {
        FightDialogEnemyNameLabel.text = name;
        FightDialogEnemyRankNumLabel.text = rank.ToString();

        for (int i = 0; i < EnemyBattleTeam.Length; i++)
        {
            if (i < cardList.Count)
            {
                EnemyBattleTeam[i].gameObject.SetActive(true);
                if (null != cardList[i])
                {
                    EnemyBattleTeam[i].spriteName = cardList[i].spriteName;
                    EnemyBattleTeam[i].atlas = cardList[i].atlas;
                }
                else
                {
                    EnemyBattleTeam[i].spriteName = string.Empty;
                    EnemyBattleTeam[i].atlas = null;
                }
            }
            else
            {
                EnemyBattleTeam[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// All three handlers ignore the clicked object and raise their event only when it has a
    /// subscriber.
    /// </summary>
    private void OnChangeBattleTeamButtonClick(GameObject go)
    {
        if(null != this.eventOnChangeBattleTeamButtonClick)
        {
            this.eventOnChangeBattleTeamButtonClick();
        }
    }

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
}
