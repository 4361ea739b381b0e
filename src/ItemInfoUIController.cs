/*
 * Fills a popup with an item's name, count, description and icon, taken from either a player's
 * item instance or a config entry. It raises separate events for its close and find buttons. Awake
 * binds the two buttons once. Either Init method can then be called any number of times to refill
 * the same popup.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class ItemInfoUIController : UIControllerBase 
{
    [AutoBind]
    public UIButton CloseButton;

    [AutoBind]
    public UIButton FindButton;

    [AutoBind]
    public UILabel ItemNameLabel;

    [AutoBind]
    public UILabel ItemCountLabel;

    [AutoBind]
    public UILabel ItemDescLabel;

    [AutoBind]
    public UISprite ItemSprite;

    [HideInInspector]
    public event Action EventOnCloseButtonClick;

    [HideInInspector]
    public event Action EventOnFindButtonClick;

    void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;

        UIEventListener.Get(FindButton.gameObject).onClick += OnFindButtonClick;
    }

    public void InitWithItemInfo(ClientItemInfo itemInfo, SpriteInfo sprite)
    {
        // Name and description come from the item's config; the count is the instance's own count.
        ItemNameLabel.text = itemInfo.confItem.Name;
        ItemCountLabel.text = itemInfo.Count.ToString();
        ItemDescLabel.text = itemInfo.confItem.DetailDesc;
        if (sprite != null)
        {
            ItemSprite.atlas = sprite.atlas;
            ItemSprite.spriteName = sprite.spriteName;
        }
        else
        {
            // With no sprite the atlas is cleared, so a previously shown icon is not left behind.
            ItemSprite.atlas = null;
        }

        // The find button is always hidden in this path.
        FindButton.gameObject.SetActive(false);
    }

    public void InitWithItemConfig(Quaterex.ProjectM.Config.ConfItem itemInfo, SpriteInfo sprite, int num = 0, bool dropDescForce = true)
    {
        ItemNameLabel.text = itemInfo.Name;
        // A num of 0 means no count was passed, so the count of this item ID that the player holds
        // is shown; with num 5 the label shows 5 regardless of holdings.
        if (num == 0)
        {
            ItemCountLabel.text = GameClient.instance.playerContext.GetItemCountById(itemInfo.ID).ToString();
        }
        else
        {
            ItemCountLabel.text = num.ToString();
        }
        
        ItemDescLabel.text = itemInfo.DetailDesc;
        if (sprite != null)
        {
            ItemSprite.atlas = sprite.atlas;
            ItemSprite.spriteName = sprite.spriteName;
        }
        else
        {
            ItemSprite.atlas = null;
        }

        // 如果 dropDescForce = false 强制隐藏掉寻找按钮 dropDescForce = true 按照卡片的配置表来
        if (dropDescForce)
        {
            // Shown only when the config's DropDesc is true.
            FindButton.gameObject.SetActive(itemInfo.DropDesc);
        }
        else
        {
            FindButton.gameObject.SetActive(false);
        }
    }

    #region Event Fire Out

    private void OnCloseButtonClick(GameObject go)
    {
        // Raises only when someone has subscribed; with no subscribers the click does nothing.
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    private void OnFindButtonClick(GameObject go)
    {
        if (EventOnFindButtonClick != null)
        {
            EventOnFindButtonClick();
        }
    }

    #endregion
}
