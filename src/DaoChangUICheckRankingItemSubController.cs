/*
 * Drives one row of the DaoChang rank reward list, holding a rank number and a fixed set of reward
 * slots. DaoChangUICheckRankingController clones, fills and clears these rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

public class DaoChangUICheckRankingItemSubController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel TeamRankRewardRankNumLabel;

    /// <summary>
    /// This field has no AutoBind attribute, so it is filled outside this code. Its length is the
    /// most rewards one row can show.
    /// </summary>
    public GetItemUIItemController[] RewardItemList;

    void Awake()
    {
    }

    public override void ClearContext()
    {
        foreach (GetItemUIItemController rewardItem in RewardItemList)
        {
            rewardItem.ClearContext();
        }
    }


    public void SetRankNum(int num)
    {
        TeamRankRewardRankNumLabel.text = num.ToString();
    }

    /// <summary>
    /// Fills the slots in order and hides the slots that have no entry, and the same onClick goes
    /// to each visible slot. This call passes true to SetDaoChangRewardItem, where the sign-up
    /// panel passes false.
    /// </summary>
    public void SetRewardItemInfo(List<ClientDaoChangActivity.DaoChangRewardItemInfo> rewardItemList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onClick)
    {
        for (int index = 0; index < RewardItemList.Length; index++)
        {
            if (index < rewardItemList.Count)
            {
                RewardItemList[index].gameObject.SetActive(true);

                RewardItemList[index].SetDaoChangRewardItem(rewardItemList[index], spriteDic, true);
                RewardItemList[index].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[index].gameObject.SetActive(false);
            }
        }
    }
}
