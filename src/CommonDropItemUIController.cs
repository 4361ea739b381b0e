/*
 * Shows one dropped item as an icon with an optional name, count and fragment marker, and raises a
 * click event carrying itself when the icon is clicked. Every SetItem overload passes on to the
 * four-argument version, which decides label visibility from the name and the count.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

public class CommonDropItemUIController : UIControllerBase
{
	//sprite
	[AutoBind]
	public UISprite ItemSprite;
	[AutoBind]
	public UILabel NameLabel;
	[AutoBind]
	public UILabel CountLabel;
	//碎片
	[AutoBind]
	public UISprite FragmentSprite;

	/// <summary>
	/// Stored for the caller through SetDropItem; nothing in this class reads it.
	/// </summary>
	public ProDropItemInfo DropItemInfo;

	[HideInInspector]
	public bool IsValid { get; private set; }
	//物品点击事件
	public event System.Action<CommonDropItemUIController> EventOnDropItemClick = null;
	private void Awake()
	{
		UIEventListener.Get(ItemSprite.gameObject).onClick += OnDropItemClick;
	}

	public void SetDropItem(ProDropItemInfo dropItem)
	{
		DropItemInfo = dropItem;
	}

	public void SetItem(Quaterex.ProjectM.Core.SpriteInfo icon, bool isFragment, int count)
	{
		SetItem(null, icon, isFragment, count);
	}

	public void SetItem(Quaterex.ProjectM.Core.SpriteInfo icon, bool isFragment)
	{
		SetItem(null, icon, isFragment, 0);
	}
	/// <summary>
	/// With three arguments, this overload is chosen over the four-argument one and its default
	/// count, so the count passed on is 0 and the count label ends up hidden.
	/// </summary>
	public void SetItem(string itemName, Quaterex.ProjectM.Core.SpriteInfo icon, bool isFragment)
	{
		SetItem(itemName, icon, isFragment, 0);
	}
	/// <summary>
	/// A null icon clears the atlas but leaves the old sprite name. The name label is shown, then
	/// hidden again when the name is null or empty. The count label is hidden for a count of zero
	/// or less: count 3 shows "3", count 0 shows nothing.
	/// </summary>
	public void SetItem(string itemName, Quaterex.ProjectM.Core.SpriteInfo icon, bool isFragment, int count = 1)
	{
		if (icon != null)
		{
			ItemSprite.atlas = icon.atlas;
			ItemSprite.spriteName = icon.spriteName;
		}
		else
		{
			ItemSprite.atlas = null;
		}
		if (NameLabel != null)
		{
			NameLabel.gameObject.SetActive(true);
			NameLabel.text = itemName == null ? string.Empty:itemName;
		}
		if (CountLabel != null)
		{
			CountLabel.gameObject.SetActive(true);
			CountLabel.text = count.ToString();
		}
		if (string.IsNullOrEmpty(itemName) && NameLabel != null)
		{
			NameLabel.gameObject.SetActive(false);
		}
		if (count <= 0)
		{
			CountLabel.gameObject.SetActive(false);
		}
		FragmentSprite.gameObject.SetActive(isFragment);

	}

	public override void ClearContext()
	{
		EventOnDropItemClick = null;
	}

	public void SetValid(bool isValid)
	{
		gameObject.SetActive(isValid);
		IsValid = isValid;
	}
	private void OnDropItemClick(GameObject go)
	{
		if (EventOnDropItemClick != null)
		{
			EventOnDropItemClick(this);
		}
	}
}
