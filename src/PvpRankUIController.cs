/*
 * Drives an arena ranking screen. Awake routes three button clicks to public events, which the
 * owner subscribes to and ClearContext empties. UpdatePvpRankItems fills rows cloned from two
 * templates and keeps those rows in _rankItemList so later calls can reuse them.
 * RegEventOnRankItemCheckButtonClick reaches only rows that already exist, so it has to run after
 * UpdatePvpRankItems.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

public class PvpRankUIController : UIControllerBase
{
    [AutoBindAttribute("CompetitionTab")]
    public UIButton competitionTabButton;

    [AutoBindAttribute("ExchangeTab")]
    public UIButton exchangeTabButton;

    [AutoBindAttribute("HomeSceneButton")]
    public UIButton homeSceneButton;

    [AutoBindAttribute("RankValueLabel")]
    public UILabel rankValueLabel;

    [AutoBindAttribute("TopRankBattleTeamShowCase")]
    public PvpRankItemUIController topRankItem;

    /// <summary>
    /// Template for every row after the first; the first row is cloned from topRankItem instead.
    /// </summary>
    [AutoBindAttribute("AllRankBattleTeamShowCase")]
    public PvpRankItemUIController normlRankItem;

    [AutoBindAttribute("AlignBar")]
    public GameObject alignBar;

    /// <summary>
    /// When the player list is shorter than this count, alignBar is shown.
    /// </summary>
    public int minItemCount;

    /// <summary>
    /// Vertical gap added to the template height when stacking cloned rows.
    /// </summary>
    public int distanceBetweenItems;

    [HideInInspector]
    public event Action eventOnCompetitionTabClick = null;
    [HideInInspector]
    public event Action eventOnExchangeTabClick = null;
    [HideInInspector]
    public event Action eventOnHomeSceneButtonClick = null;

    /// <summary>
    /// Rows created so far, indexed like the player list; rows beyond the current list are hidden
    /// rather than destroyed.
    /// </summary>
    private List<PvpRankItemUIController> _rankItemList = new List<PvpRankItemUIController>();

    void Awake()
    {
        UIEventListener.Get(competitionTabButton.gameObject).onClick += OnCompetitionTabClick;
        UIEventListener.Get(exchangeTabButton.gameObject).onClick += OnExchangeTabClick;
        UIEventListener.Get(homeSceneButton.gameObject).onClick += OnHomeSceneButtonClick;
    }

    /// <summary>
    /// Drops every subscriber of the three tab events; the button listeners added in Awake stay
    /// attached.
    /// </summary>
    public override void ClearContext(){
        eventOnCompetitionTabClick = null;
        eventOnHomeSceneButtonClick = null;
        eventOnExchangeTabClick = null;
    }

    public void SetRankValue(int value)
    {
        rankValueLabel.text = value.ToString();
    }

    public void UpdatePvpRankItems(List<ProArenaPlayerRankInfo> playerList, Dictionary<int, Dictionary<int, SpriteInfo>> spriteDic)
    {
        alignBar.SetActive(playerList.Count < minItemCount);
        // Templates are activated before cloning so that Instantiate yields active copies; they
        // are hidden again at the end.
        topRankItem.gameObject.SetActive(true);
        normlRankItem.gameObject.SetActive(true);

        for (int i = 0; i < playerList.Count; ++i)
        {
            PvpRankItemUIController playerItem = null;
            // A new row is cloned only when no row exists yet at index i.
            if (_rankItemList.Count < i + 1)
            {
                var baseItem = i == 0 ? topRankItem : normlRankItem;
                GameObject playerItemGo = (UnityEngine.Object.Instantiate(baseItem.gameObject) as GameObject);
                playerItemGo.transform.parent = baseItem.gameObject.transform.parent;
                playerItemGo.transform.localScale = Vector3.one;
                // Row 0 sits at the top template's y, and row i of 1 or more sits (i-1) steps
                // below the normal template. With template y 0, height 80 and distance 10, row 1
                // is at 0, row 2 at -90 and row 3 at -180.
                float posY = i == 0 ? baseItem.gameObject.transform.localPosition.y : baseItem.gameObject.transform.localPosition.y - (distanceBetweenItems + baseItem.GetHeight()) * (i - 1);
                playerItemGo.transform.localPosition = new Vector3(baseItem.transform.localPosition.x, posY, baseItem.transform.localPosition.z);
                playerItem = playerItemGo.GetComponent<PvpRankItemUIController>();
                _rankItemList.Add(playerItem);
            } else
            {
                _rankItemList[i].gameObject.SetActive(true);
                playerItem = _rankItemList[i];
            }

            playerItem.SetPlayerItemInfo(playerList[i]);
            // spriteDic is keyed by rank, and a rank with no entry makes the indexer throw
            // KeyNotFoundException.
            playerItem.SetBattleTeam(spriteDic[playerList[i].Rank]);
            playerItem.SetPlayerLevel(playerList[i].PlayerLevel);
            playerItem.SetPlayerName(playerList[i].PlayerName);
            playerItem.SetPlayerRank(playerList[i].Rank);
        }

        // Rows left over from a longer earlier list are hidden so a later call can reuse them.
        for (int i = playerList.Count; i < _rankItemList.Count; i++)
        {
            _rankItemList[i].gameObject.SetActive(false);
        }

        topRankItem.gameObject.SetActive(false);
        normlRankItem.gameObject.SetActive(false);
    }

    public void RegEventOnRankItemCheckButtonClick(Action<PvpRankItemUIController> action)
    {
        foreach (PvpRankItemUIController item in _rankItemList)
        {
            item.ClearCheckButtonClickEvent();
            item.eventOnCheckButtonClick += action;
        }
    }

    /// <summary>
    /// Raises the event only when it has a subscriber; the clicked GameObject is not used.
    /// </summary>
    private void OnCompetitionTabClick(GameObject go)
    {
        if (eventOnCompetitionTabClick != null)
        {
            eventOnCompetitionTabClick();
        }
    }

    private void OnExchangeTabClick(GameObject go)
    {
        if (eventOnExchangeTabClick != null)
        {
            eventOnExchangeTabClick();
        }
    }

    private void OnHomeSceneButtonClick(GameObject go)
    {
        if (eventOnHomeSceneButtonClick != null)
        {
            eventOnHomeSceneButtonClick();
        }
    }
}
