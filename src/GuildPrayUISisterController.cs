/*
 * Fills a fixed row of five kongfu reward slots from a list of item ids. SetUpForStart wraps each
 * id in a DaoChangRewardItemInfo with no name, a count of zero and the icon path looked up through
 * PlayerContext. It then hands the list to SetActivityRewardItemInfo, which shows one slot per
 * entry and hides the rest.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class GuildPrayUISisterController : UIControllerBase
{
	[AutoBindAttribute("Kongfu01/Kongfu")] public GetItemUIItemController Kongfu01;

	[AutoBindAttribute("Kongfu02/Kongfu")] public GetItemUIItemController Kongfu02;

	[AutoBindAttribute("Kongfu03/Kongfu")] public GetItemUIItemController Kongfu03;

	[AutoBindAttribute("Kongfu04/Kongfu")] public GetItemUIItemController Kongfu04;

	[AutoBindAttribute("Kongfu05/Kongfu")] public GetItemUIItemController Kongfu05;

	private GetItemUIItemController[] _rewardItemList;


	/// <summary>
	/// list must not be null. An id whose icon lookup fails keeps the default IconPath of the new
	/// info object. Icon clicks are not wired, because null is passed as the click action.
	/// </summary>
	internal void SetUpForStart(List<int> list,Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
	{
		Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo tempItemDropInfo;
		List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemInfoList = new List<Quaterex.ProjectM.ClientLogicData.ClientDaoChangActivity.DaoChangRewardItemInfo>();
		foreach(int awardId in list)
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
	}

	/// <summary>
	/// Built from the five bound fields on first access and cached, so slots run in order from
	/// Kongfu01 to Kongfu05.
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
        // Entries past the fifth are ignored. With three entries, slots 0 to 2 are shown and slots
        // 3 and 4 are hidden.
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

    /// <summary>
    /// Holds nothing to release; the slots stay as last set.
    /// </summary>
    public override void ClearContext()
    {
    }
}
