/*
 * Drives the in-fight panel. Group level text and up to three group icons come from a group config
 * entry. A count area switches between a "current/max" display and a recovery countdown. The
 * begin-fight and buy buttons are toggled by the remaining count, and a buff bar is shown or
 * hidden. UpdateTeamRankingPlayers fills a fixed set of ranking rows, inserts promotion and
 * demotion divider lines by the config counts, and stacks every visible item downward from a start
 * position. Button clicks are forwarded to public events that ClearContext empties.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DaoChangUIFightController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 战斗当前阶段
    /// </summary>
    [AutoBind]
    public UILabel FightRootCurrGroupInfoLabel;

    /// <summary>
    /// 战斗距离结束时间
    /// </summary>
    [AutoBind]
    public UILabel FightRootDurationTimeLabel;

    /// <summary>
    /// 战斗阶段阶级图标1
    /// </summary>
    [AutoBind]
    public UISprite GroupInfoIcon01;

    /// <summary>
    /// 战斗阶段阶级图标2
    /// </summary>
    [AutoBind]
    public UISprite GroupInfoIcon02;

    /// <summary>
    /// 战斗阶段阶级图标3
    /// </summary>
    [AutoBind]
    public UISprite GroupInfoIcon03;

    /// <summary>
    /// Filled on first access to GroupInfoIconList and reused afterwards.
    /// </summary>
    private UISprite[] _groupInfoIconList;

    /// <summary>
    /// 战斗距离结束时间
    /// </summary>
    [AutoBind]
    public UILabel FightRootFightEndTimeLabel;

    /// <summary>
    /// 当前次数信息
    /// </summary>
    [AutoBind]
    public GameObject FightCountInfo;

    /// <summary>
    /// 战斗次数信息
    /// </summary>
    [AutoBind]
    public UILabel FightCountInfoLabel;

    /// <summary>
    /// 次数恢复提示栏
    /// </summary>
    [AutoBind]
    public GameObject FightCountRecoverTipsPart;

    /// <summary>
    /// 下一次增加剩余次数时间信息
    /// </summary>
    [AutoBind]
    public UILabel NextFightCountRecoverInfoLabel;

    /// <summary>
    /// BUFF信息栏
    /// </summary>
    [AutoBind]
    public GameObject SuperBuffPart;

    /// <summary>
    /// BUFF持续时间信息
    /// </summary>
    [AutoBind]
    public UILabel SuperBuffTimeInfoLabel;

    /// <summary>
    /// 开始战斗按钮
    /// </summary>
    [AutoBind]
    public UIButton BeginFightButton;

    /// <summary>
    /// 购买战斗次数按钮
    /// </summary>
    [AutoBind]
    public UIButton BuyFightCountButton;

    /// <summary>
    /// 查看战斗记录按钮
    /// </summary>
    [AutoBind]
    public UIButton CheckFightRecordButton;

    /// <summary>
    /// 查看本组奖励按钮
    /// </summary>
    [AutoBind]
    public UIButton CheckGroupRewardInfoButton;

    // *** 玩家战况器 ***

    /// <summary>
    ///  玩家战况器初始位置
    /// </summary>
    [AutoBind]
    public GameObject RankingPlayerBeginPos;

    /// <summary>
    /// 晋升边界线
    /// </summary>
    [AutoBind]
    public GameObject BePromotedBorder;

    /// <summary>
    /// 降级边界线
    /// </summary>
    [AutoBind]
    public GameObject DemotionBorder;

    /// <summary>
    /// 玩家战况器 - 玩家列表
    /// </summary>
    [AutoBind]
    public GameObject[] RankingPlayerList;

    /// <summary>
    /// Vertical step between stacked ranking items, both player rows and divider lines. It is set
    /// in the inspector, not bound by AutoBind.
    /// </summary>
    public int PlayerUIItemHeight;

    /// <summary>
    /// Used for every ranking row whose name does not equal the specialName passed to
    /// UpdateTeamRankingPlayers.
    /// </summary>
    public Color NormalPlayerNameColor;

    public Color SpecialPlayerNameColor;

    #endregion //UI定义

    #region 事件定义

    /// <summary>
    /// 开始战斗按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnBeginFightButtonClick;

    /// <summary>
    /// 购买战斗次数按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnBuyFightCountButtonClick;

    /// <summary>
    /// 查看战斗记录按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnCheckFightRecordButtonClick;

    /// <summary>
    /// 查看本组奖励按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnCheckGroupRewardInfoButtonClick;

    #endregion //事件定义

    /// <summary>
    /// Binds each button once; later clicks reach the handlers even after ClearContext, but they
    /// fire nothing until new subscribers attach.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(BeginFightButton.gameObject).onClick += OnBeginFightButtonClick;
        UIEventListener.Get(BuyFightCountButton.gameObject).onClick += OnBuyFightCountButtonClick;
        UIEventListener.Get(CheckFightRecordButton.gameObject).onClick += OnCheckFightRecordButtonClick;
        UIEventListener.Get(CheckGroupRewardInfoButton.gameObject).onClick += OnCheckGroupRewardInfoButtonClick;
    }

    /// <summary>
    /// Clears only the four event subscriber lists; labels, icons and ranking rows keep their last
    /// values.
    /// </summary>
    public override void ClearContext()
    {
        this.eventOnBeginFightButtonClick = null;
        this.eventOnBuyFightCountButtonClick = null;
        this.eventOnCheckFightRecordButtonClick = null;
        this.eventOnCheckGroupRewardInfoButtonClick = null;
    }

    public UISprite[] GroupInfoIconList
    {
        get
        {
            if (null == _groupInfoIconList)
            {
                _groupInfoIconList = new UISprite[] { GroupInfoIcon01, GroupInfoIcon02, GroupInfoIcon03 };
            }

            return _groupInfoIconList;
        }
    }

    /// <summary>
    /// Example: with IconNum 2, icons 1 and 2 are shown with groupIcon's sprite and icon 3 is
    /// hidden. A null groupIcon still shows that many icons but blanks them. IconNum above 3 shows
    /// all three, and zero or less hides all.
    /// </summary>
    public void SetGroupLevelInfo(ConfDaoChangActivityGroupInfo groupInfo, SpriteInfo groupIcon)
    {
        FightRootCurrGroupInfoLabel.text = groupInfo.GroupDesc;

        for (int i = 0; i < GroupInfoIconList.Length; i++)
        {
            if (i < groupInfo.IconNum)
            {
                GroupInfoIconList[i].gameObject.SetActive(true);
                if (null != groupIcon)
                {
                    GroupInfoIconList[i].spriteName = groupIcon.spriteName;
                    GroupInfoIconList[i].atlas = groupIcon.atlas;
                }
                else
                {
                    GroupInfoIconList[i].spriteName = string.Empty;
                    GroupInfoIconList[i].atlas = null;
                }
            }
            else
            {
                GroupInfoIconList[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetFightDurationTimeInfo(string info)
    {
        FightRootDurationTimeLabel.text = info;
    }

    public void SetFightEndTimeInfo(string info)
    {
        FightRootFightEndTimeLabel.text = info;
    }

    /// <summary>
    /// This and SetFightCountRecoverInfo are mutually exclusive views: each turns its own area on
    /// and the other off. Whichever was called last decides what is visible. The activeSelf checks
    /// only skip calls that would not change anything.
    /// </summary>
    public void SetFightCountInfo(int currCount, int maxCount)
    {
        if (false == FightCountInfo.activeSelf)
        {
            FightCountInfo.SetActive(true);
        }

        if (true == FightCountRecoverTipsPart.activeSelf)
        {
            FightCountRecoverTipsPart.SetActive(false);
        }

        // Example: currCount 2 and maxCount 5 display "2/5". Values are not clamped, so a count
        // above the maximum is shown as given.
        FightCountInfoLabel.text = string.Format("{0}/{1}", currCount.ToString(), maxCount.ToString());
    }

    public void SetFightCountRecoverInfo(string timeInfo)
    {
        if (true == FightCountInfo.activeSelf)
        {
            FightCountInfo.SetActive(false);
        }

        if (false == FightCountRecoverTipsPart.activeSelf)
        {
            FightCountRecoverTipsPart.SetActive(true);
        }

        NextFightCountRecoverInfoLabel.text = timeInfo;
    }

    /// <summary>
    /// Only exactly zero swaps in the buy button. Any other value, negative included, shows the
    /// begin-fight button instead.
    /// </summary>
    public void SetButtonStateByFightCount(int currCount)
    {
        if (0 == currCount)
        {
            BeginFightButton.gameObject.SetActive(false);
            BuyFightCountButton.gameObject.SetActive(true);
        }
        else
        {
            BeginFightButton.gameObject.SetActive(true);
            BuyFightCountButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When needShow is false the label keeps its previous text, so the old text is visible again
    /// if the bar is shown later.
    /// </summary>
    public void SetSuperBuffInfo(bool needShow, string info)
    {
        if (true == needShow)
        {
            if (false == SuperBuffPart.activeSelf)
            {
                SuperBuffPart.SetActive(true);
            }

            SuperBuffTimeInfoLabel.text = info;
        }
        else
        {
            if (true == SuperBuffPart.activeSelf)
            {
                SuperBuffPart.SetActive(false);
            }
        }
    }

    private void OnBeginFightButtonClick(GameObject go)
    {
        if(null != this.eventOnBeginFightButtonClick)
        {
            this.eventOnBeginFightButtonClick();
        }
    }

    private void OnBuyFightCountButtonClick(GameObject go)
    {
        if(null != this.eventOnBuyFightCountButtonClick)
        {
            this.eventOnBuyFightCountButtonClick();
        }
    }

    private void OnCheckFightRecordButtonClick(GameObject go)
    {
        if(null != this.eventOnCheckFightRecordButtonClick)
        {
            this.eventOnCheckFightRecordButtonClick();
        }
    }

    private void OnCheckGroupRewardInfoButtonClick(GameObject go)
    {
        if(null != this.eventOnCheckGroupRewardInfoButtonClick)
        {
            this.eventOnCheckGroupRewardInfoButtonClick();
        }
    }

    /// <summary>
    /// Rows are filled in playerList order, so the list must already be in ranking order. Each row
    /// needs children named NameLabel and IntegralLabel with UILabel components, or the lookup
    /// throws. Rows beyond the player count are hidden, and players beyond the row count are
    /// dropped. Every row whose Name equals specialName gets the special colour, so duplicate names
    /// are all highlighted.
    /// </summary>
    public void UpdateTeamRankingPlayers(ConfDaoChangActivityGroupInfo groupInfo, List<ProDaoChangPlayerRankInfo> playerList, string specialName)
    {
        for (int i = 0; i < RankingPlayerList.Length; i++)
        {
            if (i < playerList.Count)
            {
                RankingPlayerList[i].SetActive(true);
                UILabel nameLabel = RankingPlayerList[i].transform.FindChild("NameLabel").gameObject.GetComponent<UILabel>();
                UILabel integralLabel = RankingPlayerList[i].transform.FindChild("IntegralLabel").gameObject.GetComponent<UILabel>();
                nameLabel.color = (playerList[i].Name == specialName) ? SpecialPlayerNameColor : NormalPlayerNameColor;
                nameLabel.text = playerList[i].Name;
                integralLabel.text = playerList[i].Score.ToString();
            }
            else
            {
                RankingPlayerList[i].SetActive(false);
            }
        }

        // 排序
        List<GameObject> sortList = new List<GameObject>(RankingPlayerList);
        // Divider positions are counted against all rows, hidden ones included. Example with 10
        // rows, 5 players, RiseRankPlayerNum 3 and ReduceRankPlayerNum 2: the promotion line goes
        // to index 3, after the third row. The demotion line goes to 11 - 2 = 9, before the last
        // two rows, which are hidden here, so it is drawn right after the fifth player. A count
        // larger than the list makes Insert throw.
        if (groupInfo.RiseRankPlayerNum > 0)
        {
            BePromotedBorder.SetActive(true);
            sortList.Insert(groupInfo.RiseRankPlayerNum, BePromotedBorder);
        }
        else
        {
            BePromotedBorder.SetActive(false);
        }
        if (groupInfo.ReduceRankPlayerNum > 0)
        {
            DemotionBorder.SetActive(true);
            sortList.Insert(sortList.Count - groupInfo.ReduceRankPlayerNum, DemotionBorder);
        }
        else
        {
            DemotionBorder.SetActive(false);
        }

        // Divider visibility is set before this loop, so active lines take a slot like a row.
        // Inactive items are skipped and leave no gap: the first visible item sits at
        // RankingPlayerBeginPos and each next one PlayerUIItemHeight lower.
        int yOffset = 0;
        for (int i = 0; i < sortList.Count; i++)
        {
            GameObject obj = sortList[i];
            if (obj.activeSelf)
            {
                obj.transform.localPosition = RankingPlayerBeginPos.transform.localPosition - new Vector3(0, yOffset, 0);
                yOffset += PlayerUIItemHeight;
            }
        }
    }
}
