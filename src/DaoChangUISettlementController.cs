/*
 * Fills an end-of-period ranking panel with three tiers of player names and scores, plus a label
 * for the next activity time. Each tier is a fixed array of row objects assigned in the Inspector.
 * UpdateRankListInfo writes rank entries into rows by index and hides unused rows, then hands a
 * reset of the three scroll bars to ExcuteNextUpdate.
 */
using Quaterex.ProjectM.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DaoChangUISettlementController : UIControllerBase
{
    [AutoBind]
    public UILabel NextActivityTimeInfoLabel;

    [AutoBind]
    public UIScrollBar DiamondPartScrollBar;
    [AutoBind]
    public UIScrollBar GoldPartScrollBar;
    [AutoBind]
    public UIScrollBar SilverPartScrollBar;

    /// <summary>
    /// Each row object must carry the name UILabel itself and a child named Integral holding the
    /// score UILabel; UpdateRankListInfo looks up both.
    /// </summary>
    public GameObject[] DiamondRankPlayers;
    public GameObject[] GoldRankPlayers;
    public GameObject[] SilverRankPlayers;

    private void Awake()
    {

    }

    public void SetNextActivityStartTimeInfo(string info)
    {
        NextActivityTimeInfoLabel.text = info;
    }

    public void UpdateRankListInfo(List<ProDaoChangPlayerRankInfo> silverRankList, List<ProDaoChangPlayerRankInfo> goldRankList,List<ProDaoChangPlayerRankInfo> DiamondRankList)
    {
        for (int i = 0; i < SilverRankPlayers.Length; i++)
        {
            // Rows past the list's count are hidden, and list entries past the array length are
            // not shown.
            if (i < silverRankList.Count)
            {
                SilverRankPlayers[i].SetActive(true);
                var name = SilverRankPlayers[i].GetComponent<UILabel>();
                // FindChild looks only at direct children, so Integral must sit directly under the
                // row.
                var integral = SilverRankPlayers[i].transform.FindChild("Integral").gameObject.GetComponent<UILabel>();
                name.text = silverRankList[i].Name;
                integral.text = silverRankList[i].Score.ToString();
            }
            else
            {
                SilverRankPlayers[i].SetActive(false);
            }
        }

        for (int i = 0; i < GoldRankPlayers.Length; i++)
        {
            if (i < goldRankList.Count)
            {
                GoldRankPlayers[i].SetActive(true);
                var name = GoldRankPlayers[i].GetComponent<UILabel>();
                var integral = GoldRankPlayers[i].transform.FindChild("Integral").gameObject.GetComponent<UILabel>();
                name.text = goldRankList[i].Name;
                integral.text = goldRankList[i].Score.ToString();
            }
            else
            {
                GoldRankPlayers[i].SetActive(false);
            }
        }

        for (int i = 0; i < DiamondRankPlayers.Length; i++)
        {
            if (i < DiamondRankList.Count)
            {
                DiamondRankPlayers[i].SetActive(true);
                var name = DiamondRankPlayers[i].GetComponent<UILabel>();
                var integral = DiamondRankPlayers[i].transform.FindChild("Integral").gameObject.GetComponent<UILabel>();
                name.text = DiamondRankList[i].Name;
                integral.text = DiamondRankList[i].Score.ToString(); 
            }
            else
            {
                DiamondRankPlayers[i].SetActive(false);
            }
        }

        // The scroll bar reset is passed to ExcuteNextUpdate with 1ul instead of running inline; a
        // value of 0 puts each bar at its start.
        ExcuteNextUpdate(delegate
        {
            this.DiamondPartScrollBar.value = 0;
            this.GoldPartScrollBar.value = 0;
            this.SilverPartScrollBar.value = 0;
        }, 1ul);
    }
}
