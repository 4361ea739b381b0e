using System;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// One slot of the items or cards an evolution or overfly needs: icon, owned against needed count,
/// and a click that reports which item it shows.
/// </summary>
public class CardInfoUINeedItemSubController : UIControllerBase
{
	[AutoBind("ItemSprite")]
	public UISprite itemSprite;

	[AutoBind("ItemNumLabel")]
	public UILabel itemNumLabel;

	private ItemType _itemType;
	private int _itemId;
	private Action<CardInfoUINeedItemSubController> _eventOnNeedItemClick;

	public ItemType ItemType
	{
		get { return _itemType; }
	}

	public int ItemId
	{
		get { return _itemId; }
	}

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OnNeedItemClick;
	}

	public override void ClearContext()
	{
		_eventOnNeedItemClick = null;
	}

	public void SetBaseItemInfo(ItemType itemType, int itemId)
	{
		_itemType = itemType;
		_itemId = itemId;
	}

	/// <summary>
	/// Red when fewer are owned than needed.
	/// </summary>
	public void SetItemInfoNum(uint hasNum, uint needNum)
	{
		itemNumLabel.text = hasNum + "/" + needNum;
		itemNumLabel.color = hasNum >= needNum ? Color.white : Color.red;
	}

	public void SetItemSprite(SpriteInfo sprite)
	{
		if (sprite != null)
		{
			itemSprite.atlas = sprite.atlas;
			itemSprite.spriteName = sprite.spriteName;
		}
		else
		{
			itemSprite.atlas = null;
		}
	}

	public void SetNeedItemClickEvent(Action<CardInfoUINeedItemSubController> action)
	{
		_eventOnNeedItemClick = action;
	}

	private void OnNeedItemClick(GameObject go)
	{
		if (_eventOnNeedItemClick != null)
		{
			_eventOnNeedItemClick(this);
		}
	}
}
