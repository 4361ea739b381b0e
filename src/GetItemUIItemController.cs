/*
 * Fills one reward slot (icon, name, count and a fragment marker) from one of several item
 * sources, then reports clicks on the icon. Each Set method records the item type and id in
 * _itemType and _itemId. It then looks up an icon key in the caller's sprite dictionary and passes
 * the result to SetIcon, which clears the icon when nothing was found. Awake wires the icon's NGUI
 * click to OnIconSpriteClick, which forwards the last recorded type and id to
 * eventOnIconSpriteClick. SetIconSpriteClickAction installs a single handler, and ClearContext
 * removes it and blanks the icon so a slot can be shown again with other data.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using System;
using Quaterex.ProjectM.LogicData;
public class GetItemUIItemController : UIControllerBase
{
    [AutoBind]
    public UISprite IconSprite;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel NumberValueLabel;
    [AutoBind]
    public GameObject PuzzleSprite;

    [HideInInspector]
    public event System.Action<ItemType, int> eventOnIconSpriteClick;

    /// <summary>
    /// Item last shown by this slot; only read when the icon is clicked.
    /// </summary>
    private ItemType _itemType;
    private int _itemId;

    void Awake()
    {
        // Subscribed once per instance; handlers are swapped through eventOnIconSpriteClick, not
        // by touching the listener again.
        UIEventListener.Get(IconSprite.gameObject).onClick += OnIconSpriteClick;
    }

    //更新掉落物品的信息
    public void SetDropItem(ProDropItemInfo dropItemInfo, Dictionary<string,SpriteInfo> spriteDict,bool needShowDropNum = true)
    {
        _itemType = (ItemType)dropItemInfo.Type;
        _itemId = dropItemInfo.Id;
        //更新图标
        string iconSpritePath = null;
        string itemName = null;
        bool isPuzzle = false;
        // GetDetailFromDropItemInfo fills the icon path, display name and fragment flag; when it
        // returns false the slot falls back to showing the raw id.
        if (PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out iconSpritePath, out itemName, ref isPuzzle))
        {
            SpriteInfo newSprite = null;
            // An empty path, or a path missing from spriteDict, leaves newSprite null, and SetIcon
            // then clears the icon instead of keeping the previous one.
            if (!string.IsNullOrEmpty(iconSpritePath))
            {
                spriteDict.TryGetValue(iconSpritePath, out newSprite);
            }
            SetIcon(newSprite);
            if (NameLabel != null)
            {
                // Fragments get the "Fragment" string-table entry appended to the item name; whole
                // items show the name unchanged.
                NameLabel.text = isPuzzle ? itemName+LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Fragment",string.Empty).Value : itemName;
            }
            // With needShowDropNum false the count label is blanked rather than left showing an
            // earlier value.
            if(needShowDropNum)
            {
                NumberValueLabel.text = dropItemInfo.Num.ToString();
            }
            else
            {
                NumberValueLabel.text = string.Empty;
            }
            PuzzleSprite.SetActive(isPuzzle);
        }
        else
        {
            // Fallback when no details are available: the name label shows the numeric id, e.g. id
            // 1203 shows "1203".
            if (NameLabel != null)
            {
                NameLabel.text = dropItemInfo.Id.ToString();
            }
            if (needShowDropNum)
            {
                NumberValueLabel.text = dropItemInfo.Num.ToString();
            }
            else
            {
                NumberValueLabel.text = string.Empty;
            }
            // isPuzzle holds whatever the failed lookup left in it, which is false unless that
            // call set it.
            PuzzleSprite.SetActive(isPuzzle);
        }
    }

    //道场奖品
    public void SetDaoChangRewardItem(ClientDaoChangActivity.DaoChangRewardItemInfo dropIteminfo, Dictionary<string, SpriteInfo> spriteDict, bool needShowDropNum = true)
    {
        // The reward info already carries icon path, name and fragment flag, so no PlayerContext
        // lookup is made here.
        _itemType = dropIteminfo.ItemType;
        _itemId = dropIteminfo.ItemId;
        //更新图标
        string iconSpritePath = dropIteminfo.IconPath;
        string itemName = dropIteminfo.ItemName;
        bool isPuzzle = dropIteminfo.IsFragment;
        SpriteInfo newSprite = null;
        if (!string.IsNullOrEmpty(iconSpritePath))
        {
            spriteDict.TryGetValue(iconSpritePath, out newSprite);
        }
        SetIcon(newSprite);
        if (NameLabel != null)
        {
            NameLabel.text = isPuzzle ? itemName + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Fragment", string.Empty).Value : itemName;
        }
        // Unlike SetDropItem, this path checks the count label and fragment marker for null before
        // writing to them.
        if (NumberValueLabel != null)
        {
            if (needShowDropNum)
            {
                NumberValueLabel.text = dropIteminfo.ItemNum.ToString();
            }
            else
            {
                NumberValueLabel.text = string.Empty;
            }
        }
        if(PuzzleSprite != null)
        {
            PuzzleSprite.SetActive(isPuzzle);
        }
    }

    //武将卡牌
    public void SetCard(ClientCardInfo card, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        // The card, equip, kongfu and item setters show their own object; each fragment variant
        // differs only in its type, data source and the fragment marker being turned on.
        _itemType = ItemType.ItemType_Card;
        _itemId = card.CardId;
        SpriteInfo spriteInfo = null;
        // A key missing from spriteDict leaves spriteInfo null, which clears the icon.
        spriteDict.TryGetValue(card.confCardPictureInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = card.CardName;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(false);
    }

    //卡牌碎片
    public void SetCardFragment(ClientCardFragmentInfo cardFragment, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_CardFragment;
        _itemId = cardFragment.CardId;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(cardFragment.confCardPictureInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = cardFragment.CardName;
        }
        NumberValueLabel.text = count.ToString();
        // Fragment setters always show the fragment marker; the whole-object setters always hide
        // it.
        PuzzleSprite.SetActive(true);
    }

    //装备
    public void SetEquip(ClientEquipInfo equip, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_Equip;
        _itemId = equip.EquipId;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(equip.ConfEquipInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = equip.ConfEquipInfo.Name;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(false);
    }

    //装备碎片
    public void SetEquipFragment(ClientEquipFragmentInfo equipFragment, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_EquipFragment;
        _itemId = equipFragment.EquipId;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(equipFragment.ConfEquipInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = equipFragment.ConfEquipInfo.Name;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(true);
    }

    //武功
    public void SetKongfu(ClientKongfuInfo kongfu, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_Kongfu;
        _itemId = kongfu.KongfuId;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(kongfu.ConfKongfuInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = kongfu.ConfKongfuInfo.Name;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(false);
    }

    //武功碎片
    public void SetKongfuFragment(ClientKongfuFragmentInfo kongfuFragment, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_KongfuFragment;
        _itemId = kongfuFragment.KongfuId;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(kongfuFragment.ConfKongfuInfo.IconRes, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = kongfuFragment.ConfKongfuInfo.Name;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(true);
    }

    //道具
    public void SetItem(ClientItemInfo item, int count, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = ItemType.ItemType_Item;
        // The item id comes from the config entry rather than from a field of the client item.
        _itemId = item.confItem.ID;
        SpriteInfo spriteInfo = null;
        spriteDict.TryGetValue(item.confItem.Icon, out spriteInfo);
        SetIcon(spriteInfo);
        if (NameLabel != null)
        {
            NameLabel.text = item.confItem.Name;
        }
        NumberValueLabel.text = count.ToString();
        PuzzleSprite.SetActive(false);
    }  

    //首冲
    public void SetFirstRechargeGiftItem(ConfFirstRechargeGiftBox giftBox, Dictionary<string, SpriteInfo> spriteDict)
    {
        _itemType = giftBox.ItemType;
        _itemId = giftBox.ItemId;

        string iconSpritePath = null;
        string itemName = null;
        bool isPuzzle = false;
        // Icon, name, count and marker are written only when the detail lookup succeeds; otherwise
        // only the stored type and id change.
        if (PlayerContext.GetDetailFromItemIdAndType(giftBox.ItemType, giftBox.ItemId, out iconSpritePath, out itemName, ref isPuzzle))
        {
            SpriteInfo newSprite = null;
            // The icon is set only when the path is found in spriteDict; a missing key leaves the
            // previous icon in place.
            if (spriteDict.TryGetValue(iconSpritePath,out newSprite))
            {
                SetIcon(newSprite);
            }

            if (NameLabel != null)
            {
                NameLabel.text = itemName;
            }
            NumberValueLabel.text = giftBox.ItemNum.ToString();
            PuzzleSprite.SetActive(isPuzzle);
        }
    }

    /// <summary>
    /// Null means no icon: atlas and sprite name are both cleared so no earlier image remains.
    /// </summary>
    private void SetIcon(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        }
        else
        {
            IconSprite.atlas = null;
            IconSprite.spriteName = string.Empty;
        }
    }

    /// <summary>
    /// Drops every click handler and blanks the icon; the stored type and id are left as they were.
    /// </summary>
    public void ClearContext()
    {
        eventOnIconSpriteClick = null;
        SetIcon(null);
    }

    /// <summary>
    /// 设置ICon的响应
    /// </summary>
    /// <param name="action"></param>
    public void SetIconSpriteClickAction(System.Action<ItemType, int> action)
    {
        // Nulling first makes this a replace, so only the given handler runs per click.
        eventOnIconSpriteClick = null;
        eventOnIconSpriteClick += action;
    }
    private void OnIconSpriteClick(GameObject go)
    {
        // With no handler set, clicks are ignored.
        if (eventOnIconSpriteClick != null)
        {
            eventOnIconSpriteClick.Invoke(_itemType, _itemId);
        }
    }
}
