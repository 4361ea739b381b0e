/*
 * Drives one gift row tied to a fight-power threshold: up to five fixed drop-item slots filled
 * from a static box configuration, a label for the fight-power number and a claim indicator picked
 * from a numeric state. SetFightPowerGiftItem converts each configured box entry into a drop-item
 * record so the shared slot controller can show it. Unlike the spend and recharge rows, the
 * claim-button event reports the externally assigned Index rather than a stored amount.
 * ClearContext removes outside subscribers from both events.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class FightPowerGiftItemUIController : UIControllerBase
{
    /// <summary>
    /// Caches the five bound slot fields in order on first read; slot i shows box entry i.
    /// </summary>
    [HideInInspector] public List<CommonDropItemUIController> GiftItemList
    {
        get
        {
            if (_giftItemList == null)
            {
                _giftItemList = new List<CommonDropItemUIController>();
                _giftItemList.Add(CommonDropItemUIPrefab1);
                _giftItemList.Add(CommonDropItemUIPrefab2);
                _giftItemList.Add(CommonDropItemUIPrefab3);
                _giftItemList.Add(CommonDropItemUIPrefab4);
                _giftItemList.Add(CommonDropItemUIPrefab5);
            }
            return _giftItemList;
        }
    }


    [AutoBind]public UILabel FightPowerNum;
    [AutoBind]public UIButton CanGetButton;
    [AutoBind]public GameObject NotCanGetButton;
    [AutoBind]public GameObject GiftGetedTag;

    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab1;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab2;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab3;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab4;
    [AutoBind]public CommonDropItemUIController CommonDropItemUIPrefab5;

    /// <summary>
    /// Nothing here assigns it; whatever the owner stores is what a claim-button click reports.
    /// </summary>
    public int Index;

    [HideInInspector]public event Action<CommonDropItemUIController> EvntOnGiftItemSpriteClick;
    [HideInInspector]public event Action<int> EvntOnGiftItemButtonClick;

    public override void ClearContext()
    {
        EvntOnGiftItemButtonClick = null;
        EvntOnGiftItemSpriteClick = null;
    }

    void Awake()
    {
        // Attached once for the lifetime of the component.
        UIEventListener.Get(CanGetButton.gameObject).onClick += OnGiftItemButtonClick;
    }

    List<CommonDropItemUIController> _giftItemList;

    /// <summary>
    /// Shows the first min(Content.Count, 5) entries of the box: 3 entries fill slots 0 to 2 and
    /// leave 3 and 4 hidden by the first loop, while 7 entries show only 5. Each entry's vertical
    /// icon name must be a key of spriteDict.
    /// </summary>
    public void SetFightPowerGiftItem(ConfStaticBox staticBox, Dictionary<string,SpriteInfo> spriteDict)
    {
        // Every slot is hidden first, so unused slots do not show state from the prefab or an
        // earlier fill.
        for (int j = 0; j < GiftItemList.Count; j++)
        {
            GiftItemList[j].gameObject.SetActive(false);
        }
        for(int i = 0;i < staticBox.Content.Count && i < GiftItemList.Count; i++)
        {
            CommonDropItemUIController itemCtrl = GiftItemList[i];
            StaticBoxContent itemInfo = staticBox.Content[i];
            itemCtrl.gameObject.SetActive(true);
            string verticalIcon = null;
            string horiontalIcon = null;
            bool isSpecial = false;
            // Icon and special flag come from the entry's type and id here, since box entries are
            // not drop records.
            PlayerContext.GetDetailFromItemIdAndType(itemInfo.Type, itemInfo.Id, out verticalIcon, out horiontalIcon, ref isSpecial);
            itemCtrl.SetItem(spriteDict[verticalIcon], isSpecial,(int)itemInfo.Num);
            // Copies type, id and count into a drop record so SetDropItem and later click handlers
            // see the same shape as server-sent rewards.
            ProDropItemInfo dropItemInfo = new ProDropItemInfo{
                Type = (int)itemInfo.Type,
                Id = itemInfo.Id,
                Num = itemInfo.Num
            };
            itemCtrl.SetDropItem(dropItemInfo);
            // Removing before adding keeps one handler per slot when a row is refilled.
            itemCtrl.EventOnDropItemClick -= this.OnGiftItemSpriteClick;
            itemCtrl.EventOnDropItemClick += this.OnGiftItemSpriteClick;
        }
    }

    /// <summary>
    /// Only updates the label; it stores nothing that the click events use.
    /// </summary>
    public void SetFightPowerNum(int fightPower)
    {
        FightPowerNum.text = fightPower.ToString();
    }
    /// <summary>
    /// 0,锁住  1,已领取  2,可以领取
    /// </summary>
    public void SetGetButtonState(int state)
    {
        CanGetButton.gameObject.SetActive(false);
        NotCanGetButton.gameObject.SetActive(false);
        GiftGetedTag.gameObject.SetActive(false);
        if (state == 2)
        {
            CanGetButton.gameObject.SetActive(true);
        }
        else if (state == 1)
        {
            GiftGetedTag.gameObject.SetActive(true);
        }
        else if (state == 0)
        {
            NotCanGetButton.gameObject.SetActive(true);
        }
    }

    public void OnGiftItemSpriteClick(CommonDropItemUIController commonDropItemUIController)
    {
        if (this.EvntOnGiftItemSpriteClick != null)
        {
            this.EvntOnGiftItemSpriteClick(commonDropItemUIController);
        }
    }
    private void OnGiftItemButtonClick(GameObject go)
    {
        if (this.EvntOnGiftItemButtonClick != null)
        {
            // Sends Index, not the fight-power value, so the owner must keep Index in step with
            // its own list of rows.
            this.EvntOnGiftItemButtonClick(this.Index);
        }
    }
}
