/*
 * Drives one clickable item cell in a shop screen. Callers set the type and id with SetItemInfo,
 * the icon and name, and the lock state with SetLock. A click reports those three stored values to
 * the single registered click handler, while press and drag are passed on unchanged. Each Reg
 * method replaces any earlier handler, and ClearContext clears only the click handler.
 */
using System;

using UnityEngine;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// 新商店界面的商品UIController
/// </summary>
public class BookItemUIController : UIControllerBase
{
    [AutoBind]
    //icon
    public UISprite IconSprite;
    [AutoBind]
    //icon的名字
    public UILabel IconNameLabel;
    [AutoBind]
    //锁
    public GameObject LockBG;
    [AutoBind]
    //点击按钮
    public UIButton Button;

    /// <summary>
    /// 类型
    /// </summary>
    [HideInInspector]
    public ItemType ItemType;
    /// <summary>
    /// id
    /// </summary>
    [HideInInspector]
    public int ItemId;
    /// <summary>
    /// 是否上锁
    /// </summary>
    [HideInInspector]
    public bool IsLocked;
    /// <summary>
    /// 点击item事件
    /// </summary>
    [HideInInspector]
    public event Action<ItemType, int, bool> eventOnItemSpriteClick;

    /// <summary>
    /// 按下事件
    /// </summary>
    [HideInInspector]
    private Action<GameObject, bool> onSpriteButtonPress;
    /// <summary>
    /// 拖动事件
    /// </summary>
    [HideInInspector]
    private Action<GameObject, Vector2> onSpriteButtonDrag;

    private void Awake()
    {
        // All three listeners sit on the Button's object and are added once, in Awake.
        UIEventListener.Get(Button.gameObject).onClick += OnSpriteButtonClick;
        UIEventListener.Get(Button.gameObject).onPress += OnSpriteButtonPress;
        UIEventListener.Get(Button.gameObject).onDrag += OnSpriteButtonDrag;
    }

    public override void ClearContext()
    {
        // The press and drag handlers are kept, so they stay active after this call.
        eventOnItemSpriteClick = null;
    }

    /// <summary>
    /// 设置icon的类型和id
    /// </summary>
    public void SetItemInfo(ItemType type, int itemId)
    {
        ItemType = type;
        ItemId = itemId;
    }

    /// <summary>
    /// 设置Icon的图片
    /// </summary>
    public void SetIconSprite(SpriteInfo sprite)
    {
        // A null sprite clears the atlas so no icon shows; spriteName keeps its old value.
        if (sprite != null)
        {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        }
        else
        {
            IconSprite.atlas = null;
        }
    }

    /// <summary>
    /// 设置Icon名字
    /// </summary>
    public void SetIconName(string name)
    {
        IconNameLabel.text = name;
    }

    /// <summary>
    /// 显示上锁icon
    /// </summary>
    public void SetLock(bool isLocked)
    {
        // The name label is made visible whether the item is locked or not.
        IconNameLabel.gameObject.SetActive(true);
        LockBG.SetActive(isLocked);
        // The lock state is stored so clicks can report it; locked items still raise clicks, and
        // the handler decides what to do.
        IsLocked = isLocked;
    }

    /// <summary>
    /// 监听点击事件
    /// </summary>
    public void RegSpriteClickEvent(Action<ItemType, int, bool> onClick)
    {
        // Setting the event to null first makes this a replacement: after two registrations only
        // the second handler runs, and a null argument removes it.
        eventOnItemSpriteClick = null;
        eventOnItemSpriteClick += onClick;
    }

    /// <summary>
    /// 监听拖动事件
    /// </summary>
    public void RegSpriteDragEvent(Action<GameObject, Vector2> onDrag)
    {
        // Like the click registration, this replaces the earlier drag handler instead of adding to
        // it.
        onSpriteButtonDrag = null;
        onSpriteButtonDrag += onDrag;
    }

    /// <summary>
    /// 监听按下事件
    /// </summary>
    public void RegSpritePressEvent(Action<GameObject, bool> onPress)
    {
        onSpriteButtonPress = null;
        onSpriteButtonPress += onPress;
    }

    private void OnSpriteButtonClick(GameObject go)
    {
        if (eventOnItemSpriteClick != null)
        {
            // The values are read at click time, so they reflect the latest SetItemInfo and
            // SetLock calls, or the field defaults if those were never called.
            eventOnItemSpriteClick(ItemType, ItemId, IsLocked);
        }
    }

    private void OnSpriteButtonPress(GameObject go, bool isDown)
    {
        if (onSpriteButtonPress != null)
        {
            onSpriteButtonPress(go, isDown);
        }
    }

    private void OnSpriteButtonDrag(GameObject go, Vector2 vec)
    {
        if (onSpriteButtonDrag != null)
        {
            onSpriteButtonDrag(go, vec);
        }
    }
}
