/*
 * Shows an arena reward overview: the player's own rank bracket and the next bracket, each with
 * three reward amounts, plus a list of top reward rows cloned from a template. UpdateTopRewardList
 * destroys the rows from its previous call and rebuilds them from the given pairs. The close
 * button raises eventOnButtonCloseClick until ClearContext removes its subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

public class PvpRewardCheckUIController : UIControllerBase
{
    /// <summary>
    /// Vertical spacing between cloned reward rows, in the template's local units.
    /// </summary>
    public int itemDistance;

    [AutoBindAttribute("ButtonClose")]
    public UIButton buttonClose;

    [AutoBindAttribute("SelfRankRangeLabel")]
    public UILabel selfRankRangeLabel;

    [AutoBindAttribute("SelfCoinsValueLabel")]
    public UILabel selfCoinsValueLabel;

    [AutoBindAttribute("SelfGoldValueLabel")]
    public UILabel selfGoldValueLabel;

    [AutoBindAttribute("SelfPrestigeValueLabel")]
    public UILabel selfPrestigeValueLabel;

    [AutoBindAttribute("NextRankRangeLabel")]
    public UILabel nextRankRangeLabel;

    [AutoBindAttribute("NextCoinsValueLabel")]
    public UILabel nextCoinsValueLabel;

    [AutoBindAttribute("NextGoldValueLabel")]
    public UILabel nextGoldValueLabel;

    [AutoBindAttribute("NextPrestigeValueLabel")]
    public UILabel nextPrestigeValueLabel;

    [AutoBindAttribute("TopRewardInfo")]
    public GameObject topRewardInfoObj;

    [AutoBindAttribute("NextRewardRoot")]
    public GameObject nextRewardRootObj;

    [AutoBindAttribute("Top10RewardInfoRoot")]
    public GameObject top10RewardInfoRootObj;

    [HideInInspector]
    public event Action eventOnButtonCloseClick = null;

    /// <summary>
    /// Rows cloned by the last UpdateTopRewardList call; the next call destroys them.
    /// </summary>
    private List<PvpRewardCheckUIItemController> _itemList = new List<PvpRewardCheckUIItemController>();

    void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
    }

    public void SetSelfRankRange(int min, int max)
    {
        // Renders the two bounds around a dash, followed by a fixed suffix; min 1 and max 10 give
        // "1 - 10" plus the suffix.
        selfRankRangeLabel.text = string.Format("{0} - {1} 名", min.ToString(), max.ToString());
    }

    public void SetSelfCoinsValue(int value)
    {
        selfCoinsValueLabel.text = value.ToString();
    }

    public void SetSelfGoldValue(int value)
    {
        selfGoldValueLabel.text = value.ToString();
    }

    public void SetSelfPrestigeValue(int value)
    {
        selfPrestigeValueLabel.text = value.ToString();
    }

    public void SetNextRankRange(int min, int max)
    {
        nextRankRangeLabel.text = string.Format("{0} - {1} 名", min.ToString(), max.ToString());
    }

    public void SetNextCoinsValue(int value)
    {
        nextCoinsValueLabel.text = value.ToString();
    }

    public void SetNextGoldValue(int value)
    {
        nextGoldValueLabel.text = value.ToString();
    }

    public void SetNextPrestigeValue(int value)
    {
        nextPrestigeValueLabel.text = value.ToString();
    }

    public void UpdateTopRewardList(List<KeyValuePair<int, ConfArenaReward>> rewards)
    {
        foreach (PvpRewardCheckUIItemController item in _itemList)
        {
            // Unity defers Destroy to the end of the frame, while the list is cleared right away.
            GameObject.Destroy(item.gameObject);
        }
        _itemList.Clear();

        // The template is activated so that its clones come out active, then it is hidden again
        // after the loop.
        topRewardInfoObj.SetActive(true);
        for (int i = 0; i < rewards.Count; ++i)
        {
            GameObject playerItemGo = (UnityEngine.Object.Instantiate(topRewardInfoObj) as GameObject); 
            playerItemGo.transform.parent = topRewardInfoObj.transform.parent;
            // Row i sits itemDistance*i below the template, and row 0 takes the template's own
            // spot. With itemDistance 60, the third row (i 2) is 120 lower.
            playerItemGo.transform.localPosition = new Vector3(topRewardInfoObj.transform.localPosition.x,
                topRewardInfoObj.transform.localPosition.y - itemDistance * i, 
                topRewardInfoObj.transform.localPosition.z);
            playerItemGo.transform.localScale = Vector3.one;
            var item = playerItemGo.GetComponent<PvpRewardCheckUIItemController>();
            // GameMoney goes to coins, GlodMoney to gold and Credit to prestige, and the pair's
            // key is the rank shown.
            item.SetCoinValue(rewards[i].Value.GameMoney);
            item.SetGoldValue(rewards[i].Value.GlodMoney);
            item.SetPrestigeValue(rewards[i].Value.Credit);
            item.SetRankNum(rewards[i].Key);
            _itemList.Add(item);
        }

        topRewardInfoObj.SetActive(false);
    }

    public override void ClearContext(){
        eventOnButtonCloseClick = null;
    }

    private void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
        {
            eventOnButtonCloseClick();
        }
    }
}
