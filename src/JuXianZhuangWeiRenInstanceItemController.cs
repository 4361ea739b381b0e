/*
 * One mission slot that shows an item icon and a challenge button. Its owner sets an item type, an
 * item ID and an instance ID on it. Clicking the icon reports the item type and ID; clicking the
 * button reports the instance ID. Each Set...Event call replaces the previous handler.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class JuXianZhuangWeiRenInstanceItemController : UIControllerBase 
{
    [AutoBind]
    public UISprite ItemSprite;

    [AutoBind]
    public UIButton ChallengeButton;

    [HideInInspector]
    public event Action<ItemType, int> eventOnItemSpriteClick;

    [HideInInspector]
    public event Action<int> eventOnChallengeButtonClick;

    private ItemType _itemType;

    private int _itemId;

    private int _instanceId;

    void Awake() 
    {
        UIEventListener.Get(ItemSprite.gameObject).onClick += OnItemSpriteClick;
        UIEventListener.Get(ChallengeButton.gameObject).onClick += OnChallengeButtonClick;
    }

    public override void ClearContext()
    {
        eventOnItemSpriteClick = null;
        eventOnChallengeButtonClick = null;
    }

    #region Content UpdateRegion

    /// <summary>
    /// These are the values reported on an icon click; they do not change the icon, which
    /// SetItemSprite sets separately.
    /// </summary>
    public void SetItemInfo(ItemType itemType, int itemId)
    {
        _itemType = itemType;
        _itemId = itemId;
    }

    public void SetInstanceId(int instanceId)
    {
        _instanceId = instanceId;
    }

    public void SetItemSprite(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            ItemSprite.atlas = sprite.atlas;
            ItemSprite.spriteName = sprite.spriteName;
        }
        else
        {
            // A null sprite clears the atlas, so the slot does not keep an older icon.
            ItemSprite.atlas = null;
        }
    }

    #endregion
    
    #region Event Fire Out

    public void SetItemSpriteClickEvent(Action<ItemType, int> action)
    {
        eventOnItemSpriteClick = null;
        eventOnItemSpriteClick += action;
    }

    public void SetChallengeButtonClickEvent(Action<int> action)
    {
        eventOnChallengeButtonClick = null;
        // Reset then add, so repeated setup leaves one handler.
        eventOnChallengeButtonClick += action;
    }

    void OnChallengeButtonClick(GameObject go)
    {
        if (eventOnChallengeButtonClick != null)
        {
            // Reports 0 if SetInstanceId was never called, since that is the default of an int
            // field.
            eventOnChallengeButtonClick(_instanceId);
        }
    }

    void OnItemSpriteClick(GameObject go) 
    {
        if (eventOnItemSpriteClick != null)
        {
            eventOnItemSpriteClick(_itemType, _itemId);
        }
    }

    #endregion
}
