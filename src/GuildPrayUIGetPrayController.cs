/*
 * Fills the reward popup shown after a guild prayer from a GuildPrayAck. SetUpForStart turns every
 * kongfu id in the ack into a reward entry with its icon. It writes the bonus percentage, prayer
 * points, contribution and a guild experience value read from config, then builds a bonus line
 * from ids that appear more than once. SetActivityRewardItemInfo spreads the entries over five
 * fixed slots, and the OK button is relayed as EventOnOKButtonClick, which ClearContext drops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;

public class GuildPrayUIGetPrayController : UIControllerBase
{
    [UnityEngine.HideInInspector]
    public event System.Action EventOnOKButtonClick;

    #region UI Variables
    [AutoBind("Root/BodyRoot/KongFu01")]
    public GetItemUIItemController Kongfu01;

    [AutoBind("Root/BodyRoot/KongFu02")]
    public GetItemUIItemController Kongfu02;

    [AutoBind("Root/BodyRoot/KongFu03")]
    public GetItemUIItemController Kongfu03;

    [AutoBind("Root/BodyRoot/KongFu04")]
    public GetItemUIItemController Kongfu04;

    [AutoBind("Root/BodyRoot/KongFu05")]
    public GetItemUIItemController Kongfu05;

    [AutoBind("Root/BodyRoot/OKButton")]
    public UIButton OKButton;

    [AutoBind("Root/BodyRoot/AddToPrayPointLabel/Label")]
    public UILabel AddToPrayPointLabel;

    [AutoBind("Root/BodyRoot/ADDLevel1")]
    public UILabel ADDLevel1;

    [AutoBind("Root/BodyRoot/ADDLevel1/ADDNAMELABEL1")]
    public UILabel ADDNAMELABEL1;

    [AutoBind("Root/BodyRoot/ADDLevel2")]
    public UILabel ADDLevel2;

    [AutoBind("Root/BodyRoot/ADDLevel2/ADDNAMELABEL2")]
    public UILabel ADDNAMELABEL2;

    [AutoBind("Root/BodyRoot/ADDLevel3")]
    public UILabel ADDLevel3;

    [AutoBind("Root/BodyRoot/ADDLevel3/ADDNAMELABEL3")]
    public UILabel ADDNAMELABEL3;

    [AutoBind("Root/BodyRoot/ADDLevel0")]
    public UILabel ADDLevel0;

    [AutoBind("Root/BodyRoot/PrayPointLabel/Label")]
    public UILabel PrayPointLabel;
    [AutoBind("Root/BodyRoot/GuildContributionLabel/Label")]
    public UILabel GuildContributionLabel;
    [AutoBind("Root/BodyRoot/GuildEXPLabel/Label")]
    public UILabel GuildEXPLabel;
    #endregion

    void Awake()
    {
       UIEventListener.Get(OKButton.gameObject).onClick += OnOKButtonClick; 
    }

    internal void SetUpForStart(GuildPrayAck result, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Each id becomes one entry even when repeated, so a list of 5, 7, 5 fills three slots;
        // setADDLevel counts the repeats separately.
        List<ClientDaoChangActivity.DaoChangRewardItemInfo> itemList = new List<ClientDaoChangActivity.DaoChangRewardItemInfo>();
        
        foreach (int item in result.KongfuList)
        {
            ClientDaoChangActivity.DaoChangRewardItemInfo kongfuItem = new ClientDaoChangActivity.DaoChangRewardItemInfo();

            kongfuItem.ItemId = item;
            kongfuItem.ItemName = null;
            kongfuItem.ItemNum = 0;
            kongfuItem.ItemType = ItemType.ItemType_Kongfu;

            string icon, name;
            icon = name = null;
            bool IfIconColorful = false;

            // IconPath is filled only when the lookup succeeds; the name it returns is discarded,
            // leaving ItemName null.
            if (PlayerContext.GetDetailFromItemIdAndType(ItemType.ItemType_Kongfu, item, out icon, out name, ref IfIconColorful))
                kongfuItem.IconPath = icon;

            kongfuItem.IsFragment = false;
            itemList.Add(kongfuItem);
        }
        // The multiplier is divided by 100 before display, so 1500 shows as 15%.
        setAddToPrayPoint((result.PrayPointMulti / 100).ToString() + "%");
        setPrayPoint(result.PrayPoint.ToString());
        setGuildContribution(result.Contribute.ToString());
        // The guild experience shown is a configurable constant, not a value from the ack.
        setGuildEXP(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuildPrayExp).Value.ToString());
        setADDLevel(result);

        // No click action is passed, so the reward icons get a null click callback.
        SetActivityRewardItemInfo(itemList, spriteDict, null);
    }

    /// <summary>
    /// Built lazily on the first read of RewardItemList, so the array captures the five slot fields
    /// as they are at that moment, in KongFu01 to KongFu05 order.
    /// </summary>
    GetItemUIItemController[] _rewardItemList = null;

    public GetItemUIItemController[] RewardItemList
    {
        get
        {
            if (_rewardItemList == null)
            {
                _rewardItemList = new GetItemUIItemController[5] { Kongfu01, Kongfu02, Kongfu03, Kongfu04, Kongfu05 };
            }
            return _rewardItemList;
        }
    }

    public void SetActivityRewardItemInfo(List<ClientDaoChangActivity.DaoChangRewardItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onClick)
    {
        // Slots are filled in order, and any slot past the list's end is hidden. Three entries
        // show slots one to three and hide four and five; entries beyond the fifth are not shown
        // at all.
        for (int i = 0; i < RewardItemList.Length; i++)
        {
            if (i < dropItemList.Count)
            {
                RewardItemList[i].gameObject.SetActive(true);
                RewardItemList[i].SetDaoChangRewardItem(dropItemList[i], spriteDic);
                RewardItemList[i].SetIconSpriteClickAction(onClick);
            }
            else
            {
                RewardItemList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts how often each kongfu id repeats and passes up to two repeated ids, with their counts
    /// and names, to the labels.
    /// </summary>
    public void setADDLevel(GuildPrayAck result)
    {
        string detailStr1, detailStr2;
        detailStr1 = detailStr2 = null;
        string levelStr1 = null;
        string levelStr2 = null;

        int levelList = 0;

        List<int> kongfuIdList = new List<int>();

        for (int i=0;i<result.KongfuList.Count;i++)
        {
            int count = 1;
            // Ids already counted are skipped, so later copies of the same id are not counted
            // again. Tracing 5, 7, 5, 5: at i 0 the inner loop finds two more 5s, so count reaches
            // 3; 7 has no match; the later 5s are skipped.
            if (kongfuIdList.Contains(result.KongfuList[i]))
            {
                continue;
            }
            for (int j = i + 1; j < result.KongfuList.Count; j++)
            {
                if (result.KongfuList[i] == result.KongfuList[j])
                {
                    kongfuIdList.Add(result.KongfuList[i]);
                    count++;
                }
            }
            if (count > 1)
            {
                // The first repeated id fills the first name and count. Every later one writes the
                // second pair, so with three repeated ids the last one found is the one shown
                // there.
                if (levelList == 0)
                {
                    string icon;
                    bool IfIconColorful = false;

                    PlayerContext.GetDetailFromItemIdAndType(ItemType.ItemType_Kongfu, result.KongfuList[i], out icon, out detailStr1, ref IfIconColorful);
                    levelStr1 = count.ToString();
                }
                else
                {
                    string icon;
                    bool IfIconColorful = false;

                    PlayerContext.GetDetailFromItemIdAndType(ItemType.ItemType_Kongfu, result.KongfuList[i], out icon, out detailStr2, ref IfIconColorful);
                    levelStr2 = count.ToString();
                }
                levelList++;
            }
        }

        setADDLevelLabel(levelStr1, detailStr1, levelStr2, detailStr2);

    }

    public void setADDLevelLabel(string number = null, string value = null,string number2 = null,string value2 = null)
    {
        // No repeat shows ADDLevel0, and one repeat uses ADDLevel1 with its name label. Two
        // repeats switch to ADDLevel2 and ADDLevel3 instead, so the single and double layouts
        // never share labels.
        if (number == null)
        {
            ADDLevel0.gameObject.SetActive(true);
            ADDLevel1.gameObject.SetActive(false);
            ADDLevel2.gameObject.SetActive(false);
            ADDLevel3.gameObject.SetActive(false);
        }
        else if (number2 == null)
        {
            ADDLevel0.gameObject.SetActive(false);
            ADDLevel1.gameObject.SetActive(true);
            ADDLevel2.gameObject.SetActive(false);
            ADDLevel3.gameObject.SetActive(false);
            ADDLevel1.text = number;
            ADDNAMELABEL1.text = value;
        }
        else
        {
            ADDLevel0.gameObject.SetActive(false);
            ADDLevel1.gameObject.SetActive(false);
            ADDLevel2.gameObject.SetActive(true);
            ADDLevel3.gameObject.SetActive(true);
            ADDLevel2.text = number;
            ADDNAMELABEL2.text = value;
            ADDLevel3.text = number2;
            ADDNAMELABEL3.text = value2;
        }
    }

    public void setAddToPrayPoint(string value)
    {
        AddToPrayPointLabel.text = value;
    }

    public void setPrayPoint(string value)
    {
        PrayPointLabel.text = value;
    }
    //联盟贡献度
    public void setGuildContribution(string value)
    {
        GuildContributionLabel.text = value;
    }
    //联盟经验值
    public void setGuildEXP(string value)
    {
        GuildEXPLabel.text = value;
    }

    public override void ClearContext()
    {
        EventOnOKButtonClick = null;
    }

    /// <summary>
    /// Nothing happens on click until a subscriber is attached; the clicked object is unused.
    /// </summary>
    public void OnOKButtonClick(GameObject _obj)
    {
        if (EventOnOKButtonClick != null)
        {
            EventOnOKButtonClick();
        }
    }
}
