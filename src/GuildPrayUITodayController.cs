/*
 * Fills a row of six kongfu reward slots from a list of item ids. It builds one
 * DaoChangRewardItemInfo per id, with a zero count, the icon path from PlayerContext and the name
 * from the kongfu config. It then shows one slot per entry and hides the unused slots.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class GuildPrayUITodayController : UIControllerBase
{
	[AutoBind] public GetItemUIItemController Kongfu01;

	[AutoBind] public GetItemUIItemController Kongfu02;

	[AutoBind] public GetItemUIItemController Kongfu03;

	[AutoBind] public GetItemUIItemController Kongfu04;

	[AutoBind] public GetItemUIItemController Kongfu05;

	[AutoBind] public GetItemUIItemController Kongfu06;

	private GetItemUIItemController[] _rewardItemList;


	internal void SetUpForStart(List<int> list, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
	{
		Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo tempItemDropInfo;
		List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemInfoList = new List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo>();
		foreach (int awardId in list)
		{
			tempItemDropInfo = new Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo();
			// The config is looked up for each id and its Name is read, so every id needs a kongfu
			// config entry.
			ConfKongfu config = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(awardId);
			tempItemDropInfo.ItemId = awardId;
			tempItemDropInfo.ItemName = config.Name;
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
	}

	/// <summary>
	/// Built lazily and cached; the order Kongfu01 to Kongfu06 fixes which slot each entry lands
	/// in.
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
					Kongfu06,
				};
			}
			return _rewardItemList;
		}
	}

	public void SetActivityRewardItemInfo(List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, Action<Quaterex.ProjectM.Config.ItemType, int> onClick)
	{
		// With eight ids, only the first six are shown; with none, all six slots are hidden.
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

	public override void ClearContext()
	{
	}
}
