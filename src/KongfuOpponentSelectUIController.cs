/*
 * Drives the opponent-selection screen. It forwards four header button clicks as plain events and
 * fills an energy bar and a win-count star bar. It shows up to four robot and four player opponent
 * slots, and places up to three reward boxes along the star bar according to the win count each
 * one needs. Opponent and box slots are gathered into arrays built on first use, and the opponent
 * arrays stamp each slot with its position. Owners subscribe to the events and register item
 * callbacks through the Reg methods; ClearContext drops the header subscriptions and clears the
 * robot slots and the boxes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KongfuOpponentSelectUIController : UIControllerBase
{
    [HideInInspector]
    public event System.Action eventOnReturnButtonClick;
    [HideInInspector]
    public event System.Action eventOnMainUIButtonClick;
    [HideInInspector]
    public event System.Action eventOnInfoButtonClick;
    [HideInInspector]
    public event System.Action eventOnRefreshButtonClick;

    [AutoBind("ReturnButton")]
    public UIButton returnButton;
    [AutoBind("MainUIButton")]
    public UIButton mainUIButton;
    [AutoBind("InfoButton")]
    public UIButton infoButton;
    [AutoBind("RefreshButton")]
    public UIButton refreshButton;

    [AutoBind("EnergyProgressBar")]
    public UIProgressBar energyProgressBar;
    [AutoBind("EnergyValueLabel")]
    public UILabel energyValueLabel;
    [AutoBind("TodayWinNumberValueLabel")]
    public UILabel todayWinNumberValueLabel;
    [AutoBind("StarProgressBar")]
    public UIProgressBar starProgressBar;
    [AutoBind("StarProgressBarFront")]
    public UISprite starProgressBarFront;

    [AutoBind("Opponent1")]
    public KongfuOpponentSelectEnemyItemController opponentNpc_1;
    [AutoBind("Opponent2")]
    public KongfuOpponentSelectEnemyItemController opponentNpc_2;
    [AutoBind("Opponent3")]
    public KongfuOpponentSelectEnemyItemController opponentNpc_3;
    [AutoBind("Opponent4")]
    public KongfuOpponentSelectEnemyItemController opponentNpc_4;
    [AutoBind("Opponent5")]
    public KongfuOpponentSelectEnemyItemController opponentPlayer_1;
    [AutoBind("Opponent6")]
    public KongfuOpponentSelectEnemyItemController opponentPlayer_2;
    [AutoBind("Opponent7")]
    public KongfuOpponentSelectEnemyItemController opponentPlayer_3;
    [AutoBind("Opponent8")]
    public KongfuOpponentSelectEnemyItemController opponentPlayer_4;
    [AutoBind("ItemBox1")]
    public KongfuOpponentSelectBoxItemController itemBox1;
    [AutoBind("ItemBox2")]
    public KongfuOpponentSelectBoxItemController itemBox2;
    [AutoBind("ItemBox3")]
    public KongfuOpponentSelectBoxItemController itemBox3;

    /// <summary>
    /// Filled on the first read of boxItemList, so the three box slots are handled in the order 1,
    /// 2, 3 by index.
    /// </summary>
    private KongfuOpponentSelectBoxItemController[] _boxItemList;
    [HideInInspector]
    private KongfuOpponentSelectBoxItemController[] boxItemList
    {
        get
        {
            if (_boxItemList == null)
            {
                _boxItemList = new[]
                {
                    itemBox1, 
                    itemBox2,
                    itemBox3,
                };
            }
            return _boxItemList;
        }
    }

    private KongfuOpponentSelectEnemyItemController[] _opponentNpcList;
    /// <summary>
    /// Built once. Each robot slot gets an OpponentIndex equal to its position, 0 to 3, which is
    /// the same number UpdateOpponentEnemys uses to pick a slot.
    /// </summary>
    private KongfuOpponentSelectEnemyItemController[] opponentNpcList
    {
        get
        {
            if (_opponentNpcList == null)
            {
                _opponentNpcList = new []
                {
                    opponentNpc_1,
                    opponentNpc_2,
                    opponentNpc_3,
                    opponentNpc_4,
                };

                for (int i = 0; i < _opponentNpcList.Length; i++)
                {
                    _opponentNpcList[i].OpponentIndex = (uint)i;
                }
            }
            return _opponentNpcList;
        }
    }

    private KongfuOpponentSelectEnemyItemController[] _opponentPlayerList;
    /// <summary>
    /// Built like the robot list, but for the four player slots, which also get OpponentIndex 0 to
    /// 3. An index alone therefore does not say which list a slot belongs to.
    /// </summary>
    private KongfuOpponentSelectEnemyItemController[] opponentPlayerList
    {
        get
        {
            if (_opponentPlayerList == null)
            {
                _opponentPlayerList = new[]
                {
                    opponentPlayer_1,
                    opponentPlayer_2,
                    opponentPlayer_3,
                    opponentPlayer_4,
                };

                for (int i = 0; i < _opponentPlayerList.Length; i++)
                {
                    _opponentPlayerList[i].OpponentIndex = (uint)i;
                }
            }
            return _opponentPlayerList;
        }
    }

    private void Awake()
    {
        // NGUI click handlers are added here, once per component lifetime; each handler raises its
        // event only when something has subscribed.
        UIEventListener.Get(returnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(mainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(infoButton.gameObject).onClick += OnInfoButtonClick;
        UIEventListener.Get(refreshButton.gameObject).onClick += OnRefreshButtonClick;
    }

    /// <summary>
    /// Drops all header subscribers, then lets each robot opponent slot and each reward box clear
    /// its own context.
    /// </summary>
    public override void ClearContext()
    {
        eventOnInfoButtonClick = null;
        eventOnMainUIButtonClick = null;
        eventOnRefreshButtonClick = null;
        eventOnReturnButtonClick = null;

        foreach (var opponent in opponentNpcList)
        {
            opponent.ClearContext();
        }

        foreach (var item in boxItemList)
        {
            item.ClearContext();
        }
    }

    public void SetEnergyValue(int curr, int max)
    {
        energyValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
        // Float division gives the bar a fraction: 30 of 120 gives 0.25. A max of zero gives
        // infinity, or NaN when curr is also zero.
        energyProgressBar.value = (float)curr / max;
    }

    public void SetTodayWinCount(int winCount, int maxCount)
    {
        // The label shows only the win count, while the bar shows the ratio; for example, 3 of 10
        // wins gives 0.3.
        todayWinNumberValueLabel.text = winCount.ToString();
        starProgressBar.value = (float)winCount / maxCount;
    }

    public void UpdateOpponentEnemys(List<Quaterex.ProjectM.Protocol.ProKongfuRobPlayerInfo> enemyList, Dictionary<uint, List<Quaterex.ProjectM.Core.SpriteInfo>> enemyCards)
    {
        //先关闭所有敌人显示
        foreach (var npc in opponentNpcList)
        {
            // Every slot is hidden first, so any slot not named in enemyList stays hidden after a
            // refresh.
            npc.gameObject.SetActive(false);
        }
        foreach (var player in opponentPlayerList)
        {
            player.gameObject.SetActive(false);
        }
        foreach (var item in enemyList)
        {
            // Index picks a slot inside either the robot list or the player list, and a value of 4
            // or more throws. enemyCards must hold a key for every Index, or the lookup throws.
            var opponent = item.IsRobotNpc ? opponentNpcList[item.Index] : opponentPlayerList[item.Index];
            opponent.gameObject.SetActive(true);
            opponent.SetPlayerCards(enemyCards[item.Index]);
            opponent.SetPlayerLevel(item.PlayerLevel);
            opponent.SetPlayerName(item.PlayerName);
        }
    }

    public void SetWinRewardBoxInfo(List<KeyValuePair<int, int>> boxIdAndNeedWinCount, List<byte> boxStates, int maxWinCount)
    {
        // Only as many boxes are set as both lists allow. boxStates is read at the same positions,
        // so it must have at least that many entries. Boxes past this count keep whatever they
        // showed before.
        var length = Math.Min(boxItemList.Length, boxIdAndNeedWinCount.Count);
        for (int i = 0; i < length; i++)
        {
            boxItemList[i].SetBoxItemId(boxIdAndNeedWinCount[i].Key);
            boxItemList[i].SetBoxState(boxStates[i]);
            boxItemList[i].SetBoxIndex(i);
            boxItemList[i].SetWinCountInfo(boxIdAndNeedWinCount[i].Value);
            // A need of zero maps to the left end of the bar front and maxWinCount to its right
            // end, and x is then truncated to int. With width 400, need 5 and max 10, x = -200 +
            // 400 * 0.5 = 0. The box keeps its current local y.
            boxItemList[i].SetBoxPosition(new Vector3((int)(-(starProgressBarFront.width / 2f) + starProgressBarFront.width * ((float)boxIdAndNeedWinCount[i].Value / maxWinCount)), boxItemList[i].transform.localPosition.y, 0));
        }
    }

    /// <summary>
    /// The same callback goes to all eight slots; the slot passed back tells the handler which
    /// opponent was chosen.
    /// </summary>
    public void RegOpponentRobButtonClickEvent(Action<KongfuOpponentSelectEnemyItemController> action)
    {
        foreach (var item in opponentNpcList)
        {
            item.SetRobButtonClickEvent(action);
        }
        foreach (var item in opponentPlayerList)
        {
            item.SetRobButtonClickEvent(action);
        }
    }

    public void RegBoxItemClickEvent(Action<KongfuOpponentSelectBoxItemController> action)
    {
        foreach (var item in boxItemList)
        {
            item.SetBoxItemClickEvent(action);
        }
    }

    /// <summary>
    /// The GameObject that NGUI passes in is ignored, so subscribers get no arguments.
    /// </summary>
    private void OnReturnButtonClick(GameObject go)
    {
        if (eventOnReturnButtonClick != null)
        {
            eventOnReturnButtonClick();
        }
    }

    private void OnMainUIButtonClick(GameObject go)
    {
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }

    private void OnInfoButtonClick(GameObject go)
    {
        if (eventOnInfoButtonClick != null)
        {
            eventOnInfoButtonClick();
        }
    }

    private void OnRefreshButtonClick(GameObject go)
    {
        if (eventOnRefreshButtonClick != null)
        {
            eventOnRefreshButtonClick();
        }
    }

}
