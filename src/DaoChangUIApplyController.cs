/*
 * Drives the sign-up panel of the DaoChang activity. It fills text labels, swaps the sign-up and
 * signed-up buttons, and shows up to four reward slots. A click on the sign-up button is re-raised
 * as eventOnSignUpButtonClick. ClearContext removes that event's subscribers and clears every
 * reward slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class DaoChangUIApplyController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel DeadlineTimeLabel;
    [AutoBindAttribute]
    public UILabel DurationTimeLabel;
    [AutoBindAttribute]
    public UILabel RequestCondLabel;
    [AutoBindAttribute]
    public UIButton ToSignUpButton;
    [AutoBindAttribute]
    public UIButton HaveSignedUpButton;

    [AutoBindAttribute]
    public GetItemUIItemController ApplyRewardItem01;
    [AutoBindAttribute]
    public GetItemUIItemController ApplyRewardItem02;
    [AutoBindAttribute]
    public GetItemUIItemController ApplyRewardItem03;
    [AutoBindAttribute]
    public GetItemUIItemController ApplyRewardItem04;
    /// <summary>
    /// Filled lazily by RewardItemList.
    /// </summary>
    private GetItemUIItemController[] _rewardItemList;

    [HideInInspector]
    public event Action eventOnSignUpButtonClick;

    void Awake()
    {
        UIEventListener.Get(ToSignUpButton.gameObject).onClick += OnSignUpButtonClick;
    }

    public override void ClearContext()
    {
        eventOnSignUpButtonClick = null;

        // Goes through RewardItemList, so the array is built here too if nothing else has built it
        // yet.
        foreach (GetItemUIItemController rewardItem in RewardItemList){
            rewardItem.ClearContext();
        }
    }
    
   
    public void SetDeadlineTimeInfo(string info)
    {
        DeadlineTimeLabel.text = info;
    }

    public void SetDurationTimeInfo(string info)
    {
        DurationTimeLabel.text = info;
    }

    public void SetRequestCondInfo(string info)
    {
        RequestCondLabel.text = info;
    }
    
    /// <summary>
    /// Exactly one of the two buttons is active. When IsSignedUp is true, only HaveSignedUpButton
    /// shows.
    /// </summary>
    public void SetApplicationState(bool IsSignedUp)
    {
        ToSignUpButton.gameObject.SetActive(!IsSignedUp);
        HaveSignedUpButton.gameObject.SetActive(IsSignedUp);
    }

    /// <summary>
    /// Fills the slots in order and hides the slots that have no matching entry. Example: two
    /// entries show slots 0 and 1 and hide slots 2 and 3. Entries beyond the fourth have no slot
    /// and are not shown. The same onClick is attached to every visible slot.
    /// </summary>
    public void SetActivityRewardItemInfo(List<ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onClick)
    {
        for (int index = 0; index < RewardItemList.Length; index++)
        {
            if (index < dropItemList.Count)
            {
                RewardItemList[index].gameObject.SetActive(true);

                RewardItemList[index].SetDaoChangRewardItem(dropItemList[index], spriteDic, false);
                RewardItemList[index].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[index].gameObject.SetActive(false);
            }
        }
    }
    #region Click
    void OnSignUpButtonClick(GameObject go)
    {
        if (eventOnSignUpButtonClick != null)
        {
            eventOnSignUpButtonClick();
        }
    }

    /// <summary>
    /// Builds the four-slot array from the bound fields the first time it is read, then returns
    /// that same array on every later read.
    /// </summary>
    public GetItemUIItemController[] RewardItemList
    {
        get
        {
            if (_rewardItemList == null)
            {
                _rewardItemList = new GetItemUIItemController[] {
                    ApplyRewardItem01,ApplyRewardItem02, ApplyRewardItem03, ApplyRewardItem04
                };
            }
            return _rewardItemList;
        }
    }
    #endregion
}
