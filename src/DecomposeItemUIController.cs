/*
 * One item slot that shows the icon of a card, an equipment or a kongfu entry and reports its own
 * clicks. Each Set method stores its item and nulls the other two, so at most one info field is
 * non-null at a time. A click passes the controller itself to EventOnItemSpriteClick, so a
 * listener can read Index and the stored info.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DecomposeItemUIController : UIControllerBase
{
    [HideInInspector]
    public event Action<DecomposeItemUIController> EventOnItemSpriteClick;

    [AutoBind]
    public UISprite ItemSprite;
    [HideInInspector]
    public ClientCardInfo cardInfo;
    [HideInInspector]
    public ClientEquipInfo equipInfo;
    [HideInInspector]
    public ClientKongfuInfo kongfuInfo;
    [HideInInspector]
    public int Index;

    void Awake()
    {
        UIEventListener.Get(ItemSprite.gameObject).onClick += OnItemSpriteClick;
    }

    public void SetIndex(int index)
    {
        this.Index = index;
    }

    public void SetCardItem(ClientCardInfo card, Dictionary<string, SpriteInfo> spriteDict)
    {
        this.cardInfo = card;
        this.equipInfo = null;
        this.kongfuInfo = null;

        if (cardInfo != null)
        {
            // The icon is looked up by IconRes through the dictionary indexer, so a missing key
            // throws KeyNotFoundException rather than showing a blank icon.
            SpriteInfo spriteInfo = spriteDict[cardInfo.confCardPictureInfo.IconRes];
            ItemSprite.atlas = spriteInfo.atlas;
            ItemSprite.spriteName = spriteInfo.spriteName;
        }
        else
        {
            // A null item blanks the icon so that a reused slot does not show its previous item.
            ItemSprite.atlas = null;
            ItemSprite.spriteName = string.Empty;
        }
    }

    public void SetEquipItem(ClientEquipInfo equip, Dictionary<string, SpriteInfo> spriteDict)
    {
        this.cardInfo = null;
        this.equipInfo = equip;
        this.kongfuInfo = null;

        if (equipInfo != null)
        {
            SpriteInfo spriteInfo = spriteDict[equipInfo.ConfEquipInfo.IconRes];
            ItemSprite.atlas = spriteInfo.atlas;
            ItemSprite.spriteName = spriteInfo.spriteName;
        }
        else
        {
            ItemSprite.atlas = null;
            ItemSprite.spriteName = string.Empty;
        }
    }

    public void SetKongfuItem(ClientKongfuInfo kongfu, Dictionary<string, SpriteInfo> spriteDict)
    {
        this.cardInfo = null;
        this.equipInfo = null;
        this.kongfuInfo = kongfu;

        if (kongfuInfo != null)
        {
            SpriteInfo spriteInfo = spriteDict[kongfuInfo.ConfKongfuInfo.IconRes];
            ItemSprite.atlas = spriteInfo.atlas;
            ItemSprite.spriteName = spriteInfo.spriteName;
        }
        else
        {
            ItemSprite.atlas = null;
            ItemSprite.spriteName = string.Empty;
        }
    }

    public override void ClearContext()
    {
        this.cardInfo = null;
        this.equipInfo = null;
        this.kongfuInfo = null;
        this.ItemSprite.atlas = null;
        // ClearContext sets spriteName to null, while the setters use string.Empty for an empty
        // slot.
        this.ItemSprite.spriteName = null;
        // Listeners are removed here, so a cleared slot must be subscribed again before its clicks
        // are reported.
        this.EventOnItemSpriteClick = null;
    }

    private void OnItemSpriteClick(GameObject go)
    {
        if (EventOnItemSpriteClick != null)
        {
            EventOnItemSpriteClick(this);
        }
    }
}
