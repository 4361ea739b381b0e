/*
 * Fills one row of an item list from a ClientItemInfo and reports clicks on its icon or use
 * button. InitWithItemInfo sets the parts that do not change: title, icon and ItemId. It then
 * calls UpdateWithItemInfo, which can be called again later to refresh the mark, backboard, name,
 * description, count and use-button state. Both events pass the row itself so listeners can read
 * its ItemId.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

public class ItemListItemUIController : EquipKongfuItemListItemUIControllerBase
{	
	[AutoBind]
	public GameObject IconMark;

	[AutoBind]
	public GameObject SelectedLabel;

	[AutoBind]
	public GameObject ItemInfo;

	[AutoBind]
	public UILabel ItemDescLabel;

	[AutoBind]
	public UILabel ItemCountValueLabel;

	[AutoBind]
	public UIButton ItemUseButton;

	/// <summary>
	/// Copied from confItem.ID in InitWithItemInfo so that event listeners can tell which item was
	/// clicked.
	/// </summary>
	[HideInInspector]
	public int ItemId;

	[HideInInspector]
	public event System.Action<ItemListItemUIController> EventOnIconSpriteClick;

	[HideInInspector]
	public event System.Action<ItemListItemUIController> EventOnItemUseButtonClick;
	
	void Awake()
	{
		UIEventListener.Get(this.ItemUseButton.gameObject).onClick += this.OnItemUseButtonClick;
		UIEventListener.Get(IconSprite.gameObject).onClick += this.OnIconSpriteClick;
	}
	
	public override void ClearContext()
	{
		base.ClearContext();
		
		this.EventOnIconSpriteClick = null;
		this.EventOnItemUseButtonClick = null;
	}
	
	public void InitWithItemInfo(ClientItemInfo itemInfo, Dictionary<string, SpriteInfo> spriteDict)
	{
		SetTitle("Item");
		// The dictionary indexer throws KeyNotFoundException when the icon name has no entry in
		// spriteDict.
		SetIconSprite(spriteDict[itemInfo.confItem.Icon]);
		this.ItemId = itemInfo.confItem.ID;
		
		UpdateWithItemInfo(itemInfo);
	}
	
	public void UpdateWithItemInfo(ClientItemInfo itemInfo)
	{
		// Every refresh clears the mark first, so a caller must set it again after each update.
		SetMark(string.Empty);

		SetBackBoard(itemInfo.confItem.Star);
		SetName(itemInfo.confItem.Name);
		SetItemDesc(itemInfo.confItem.BriefDesc);
		SetItemCount((int)itemInfo.Count);
		SetItemUseButtonEnable(itemInfo.IsUseable());
	}
	
	/// <summary>
	/// An empty string hides the mark and returns early. "Selected" shows the mark with its
	/// selected label. Any other string hides the whole mark again, so for example "Locked" shows
	/// nothing.
	/// </summary>
	public void SetMark(string mark)
	{
		Debug.Log("SetMark " + mark);
		if (mark == string.Empty)
		{
			this.IconMark.gameObject.SetActive(false);
			return;
		}
		
		this.IconMark.gameObject.SetActive(true);
		
		this.SelectedLabel.gameObject.SetActive(false);
		
		switch(mark)
		{
		case "Selected":
			this.SelectedLabel.gameObject.SetActive(true);
			break;
		default:
			this.IconMark.gameObject.SetActive(false);
			break;
		}
	}
	
	void SetItemUseButtonEnable(bool enable)
	{
		this.ItemUseButton.isEnabled = enable;
	}
	
	void SetItemCount(int value)
	{
		this.ItemCountValueLabel.text = value.ToString();
	}
	
	void SetItemDesc(string desc)
	{
		this.ItemDescLabel.text = desc;
	}
	
	void OnIconSpriteClick(GameObject go)
	{
		Debug.Log("OnIconSpriteClick");
		if (this.EventOnIconSpriteClick != null)
		{
			this.EventOnIconSpriteClick(this);
		}
	}
	
	void OnItemUseButtonClick(GameObject go)
	{
		if (this.EventOnItemUseButtonClick != null)
		{
			this.EventOnItemUseButtonClick(this);
		}
	}
}
