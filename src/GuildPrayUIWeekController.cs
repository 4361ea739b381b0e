/*
 * Shows the week's best prayer result: up to five kongfu rewards, the prayer points, the
 * contribution offered to all, and a name. Two SetUpForStart overloads take the same-shaped record
 * from two different acknowledgement messages and run identical steps. A null record hides the
 * whole panel. Otherwise each kongfu id becomes a reward info, SetActivityRewardItemInfo fills the
 * slots, the three labels are set and the panel is shown. Filling happens before activation, so it
 * works on an inactive object.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class GuildPrayUIWeekController : UIControllerBase
{
	[AutoBindAttribute] public GetItemUIItemController Kongfu01;

	[AutoBindAttribute] public GetItemUIItemController Kongfu02;

	[AutoBindAttribute] public GetItemUIItemController Kongfu03;

	[AutoBindAttribute] public GetItemUIItemController Kongfu04;

	[AutoBindAttribute] public GetItemUIItemController Kongfu05;

	[AutoBindAttribute] public UILabel CountPray;
    [AutoBindAttribute] public UILabel CountGetReward;
    [AutoBindAttribute] public UILabel NameLabel;

	private GetItemUIItemController[] _rewardItemList;

	/// <summary>
	/// Handles the GuildPrayInfoAck form of the record. KongfuList is enumerated, so it must not be
	/// null when the record is present. A record with an empty list shows the panel with all slots
	/// hidden.
	/// </summary>
	internal void SetUpForStart(GuildPrayInfoAck.BestPrayResultOfWeek bestPrayResultOfWeek, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        if (bestPrayResultOfWeek != null)
        {
            Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo tempItemDropInfo;
            List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemInfoList = new List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo>();
            foreach (int awardId in bestPrayResultOfWeek.KongfuList)
            {
                tempItemDropInfo = new Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo();
                // Only the id, type and icon path carry data: the name stays null and the count
                // zero. A failed icon lookup leaves IconPath unset.
                tempItemDropInfo.ItemId = awardId;
                tempItemDropInfo.ItemName = null;
                tempItemDropInfo.ItemNum = 0;
                tempItemDropInfo.ItemType = Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu;
                string iconPath = null;
                string iconSpriteName = null;
                bool isCircle = false;
                if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromItemIdAndType(Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu, awardId, out iconPath, out iconSpriteName, ref isCircle))
                {
                    tempItemDropInfo.IconPath = iconPath;
                }
                tempItemDropInfo.IsFragment = false;
                dropItemInfoList.Add(tempItemDropInfo);
            }
            // A null click action means these reward icons are not clickable.
            SetActivityRewardItemInfo(dropItemInfoList, spriteDict, null);


            setCountPray(bestPrayResultOfWeek.PrayPoint.ToString());
            setCountGetReward(bestPrayResultOfWeek.ContributeOfferToAll.ToString());
            // Name is dereferenced, so a present record must carry a non-null name.
            setBestName(bestPrayResultOfWeek.Name.ToString());


            ShowAllSprite();
        }
        else
        {
            HideAllSprite();
        }
    }

	/// <summary>
	/// Runs the same steps for the GuildPrayAck form of the record. A change to one overload needs
	/// the same change in the other for both messages to display alike.
	/// </summary>
	internal void SetUpForStart(GuildPrayAck.BestPrayResultOfWeek bestPrayResultOfWeek, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
    {
        if (bestPrayResultOfWeek != null)
        {
            Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo tempItemDropInfo;
            List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemInfoList = new List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo>();
            foreach (int awardId in bestPrayResultOfWeek.KongfuList)
            {
                tempItemDropInfo = new Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo();
                tempItemDropInfo.ItemId = awardId;
                tempItemDropInfo.ItemName = null;
                tempItemDropInfo.ItemNum = 0;
                tempItemDropInfo.ItemType = Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu;
                string iconPath = null;
                string iconSpriteName = null;
                bool isCircle = false;
                if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromItemIdAndType(Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu, awardId, out iconPath, out iconSpriteName, ref isCircle))
                {
                    tempItemDropInfo.IconPath = iconPath;
                }
                tempItemDropInfo.IsFragment = false;
                dropItemInfoList.Add(tempItemDropInfo);
            }
            SetActivityRewardItemInfo(dropItemInfoList, spriteDict, null);


            setCountPray(bestPrayResultOfWeek.PrayPoint.ToString());
            setCountGetReward(bestPrayResultOfWeek.ContributeOfferToAll.ToString());
            setBestName(bestPrayResultOfWeek.Name.ToString());


            ShowAllSprite();
        }
        else
        {
            HideAllSprite();
        }
    }

	/// <summary>
	/// Built from the five bound slots on first use and cached; ClearContext only acts once this
	/// has happened.
	/// </summary>
	public GetItemUIItemController[] RewardItemList
    {
        get
        {
            if (_rewardItemList == null)
            {
                _rewardItemList = new GetItemUIItemController[]
                {
                    Kongfu01,
                    Kongfu02,
                    Kongfu03,
                    Kongfu04,
                    Kongfu05,

                };
            }
            return _rewardItemList;
        }
    }

    public void SetActivityRewardItemInfo(List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, Action<Quaterex.ProjectM.Config.ItemType, int> onClick)
    {
        // Slot i shows entry i while i is below the entry count. With two entries, slots 2 to 4
        // are hidden; entries past the fifth are dropped.
        for (int i = 0; i < RewardItemList.Length; ++i)
        {
            if (i < dropItemList.Count)
            {
                RewardItemList[i].gameObject.SetActive(true);
                RewardItemList[i].SetDaoChangRewardItem(dropItemList[i], spriteDic, false);
                RewardItemList[i].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[i].gameObject.SetActive(false);
            }
        }
    }


    public void setCountPray(string value)
    {
        CountPray.text = value;
    }

    public void setCountGetReward(string value)
    {
        CountGetReward.text = value;
    }


    public void setBestName(string name)
    {
        NameLabel.text = name;
    }


    /// <summary>
    /// Hides the whole panel object, not just the sprites, so the labels disappear with it.
    /// </summary>
    public void HideAllSprite()
    {
        gameObject.SetActive(false);
    }

    public void ShowAllSprite()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// This reads the backing field directly. If RewardItemList was never accessed, it is null and
    /// nothing is cleared.
    /// </summary>
    public override void ClearContext()
    {

        // Only the slots are hidden; the three labels keep their text.
        GetItemUIItemController[] rewardItemList = _rewardItemList;
        if (rewardItemList == null)
        {
            return;
        }
        foreach (var item in rewardItemList)
        {
            item.gameObject.SetActive(false);
        }

    }
}
