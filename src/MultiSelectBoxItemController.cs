/*
 * Drives one entry of the multi-select row: it fills the icon, name, count and special marker from
 * an item type and id, and raises events for icon clicks and select clicks. The parent assigns its
 * list index through setIndex and its icon handler through SetIconSpriteClickAction. The select
 * click reports that index, and the icon click reports the stored type and id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class MultiSelectBoxItemController : MonoBehaviour
{

	[AutoBind]
	public UISprite IconSprite;
	[AutoBind]
	public UILabel NameLabel;
	[AutoBind]
	public UILabel NumberValueLabel;
	[AutoBind]
	public GameObject PuzzleSprite;
	[AutoBind]
	public UIButton SelectItemButton;
	[AutoBind]
	public GameObject Blackground;

	private ItemType _itemType;
	private int _itemId;
	private int _itemIndex;

	[HideInInspector]
	public event Action<ItemType, int> eventOnIconSpriteClick;

	[HideInInspector]
	public event Action<int> eventOnSelectItemButtonClick;


	//inilialize
	void Awake()
	{
		UIEventListener.Get(IconSprite.gameObject).onClick += OnIconSpriteClick;
		UIEventListener.Get(SelectItemButton.gameObject).onClick += OnSelectItemButtonClick;
	}

	public void SetItem(MultiSelectBoxContent item, Dictionary<string, SpriteInfo> spriteDict)
	{
		string atlasAndSpriteName;
		string itemName;
		bool isSpecialItem = false;
		// Name, sprite key and special flag come from the player context; an unknown type or id
		// throws, leaving the stored type and id unchanged.
		if (PlayerContext.GetDetailFromItemIdAndType(item.Type, item.Id, out atlasAndSpriteName, out itemName, ref isSpecialItem))
		{
			_itemType = item.Type;
			_itemId = item.Id;

			SpriteInfo sprite = null;
			// A sprite key missing from the dictionary leaves sprite null, which SetIcon turns
			// into an empty icon.
			spriteDict.TryGetValue(atlasAndSpriteName, out sprite);
			SetIcon(sprite);

			if (NameLabel != null)
			{
				NameLabel.text = itemName;
			}

			NumberValueLabel.text = item.Num.ToString();

			PuzzleSprite.SetActive(isSpecialItem);
		}
		else
		{
			throw new Exception("MultiSelectBoxItemController is not find type");
		}
	}

	internal void setPreMode()
	{
		// Hiding the select button removes the only source of select clicks, so in preview the
		// entry reports icon clicks alone.
		SelectItemButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// 设定UISprite的Atlas及SpriteName，如果传入的是空的，则设置成空Atlas,空SpriteName
	/// </summary>
	/// <param name="sprite"></param>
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

	public void ClearContext()
	{
		eventOnIconSpriteClick = null;

		eventOnSelectItemButtonClick = null;

		SetIcon(null);
	}

	public void setIndex(int index)
	{
		_itemIndex = index;
	}

	public void SetIconSpriteClickAction( Action<ItemType, int> action)
	{
		// Replaces any earlier handlers with the given one instead of adding to them.
		eventOnIconSpriteClick = null;
		eventOnIconSpriteClick += action;
	}

	public void SetBlackgroundVisible(bool visible)
	{
		Blackground.gameObject.SetActive(visible);
	}

	private void OnIconSpriteClick(GameObject go)
	{
		if (eventOnIconSpriteClick != null)
		{
			eventOnIconSpriteClick(_itemType, _itemId);
		}
	}

	private void OnSelectItemButtonClick(GameObject go)
	{
		if (eventOnSelectItemButtonClick != null)
		{
			eventOnSelectItemButtonClick(_itemIndex);
		}
	}
}
