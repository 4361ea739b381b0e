/*
 * Builds a horizontal row of item entries from a content list, tracks which entry is picked and
 * forwards close, confirm and icon clicks to listeners through its events. InitWithList destroys
 * the previous entries, clones ItemSource once per content entry, subscribes to each entry's
 * select event and then switches the board between preview mode and select mode. Item clicks call
 * back into SetSelectItem, which stores SelectIndex and moves the highlight, and the confirm click
 * reports that index. ClearContext drops the listeners here and on every entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class MultiSelectBoxController : UIControllerBase
{

	//界面所有组件
	[AutoBind]
	public UIButton CloseButton;
	[AutoBind]
	public UIButton ConfirmButton;
	[AutoBind]
	public UIScrollView ScrollView;
	[AutoBind]
	public GameObject ScrollBar;
	[AutoBind]
	public GameObject ItemSource;
	[AutoBind]
	public GameObject SelectBoard;
	[AutoBind]
	public GameObject PreviewBoard;
	[AutoBind]
	public GameObject ExplainLabel;
	[AutoBind]
	public GameObject SelcetLabel;
	[AutoBind]
	public GameObject PreviewLabel;
	/// <summary>
	/// Horizontal spacing in local units between consecutive entries; entry i sits at the
	/// ItemSource x plus i times this value.
	/// </summary>
	public int distanceBetweenScrollViewItems;

	[HideInInspector]
	public int SelectIndex;
	[HideInInspector]
	public List<MultiSelectBoxItemController> ItemList = new List<MultiSelectBoxItemController>();

	[HideInInspector]
	public event Action<int> EventOnConfirmButtonClick;

	[HideInInspector]
	public event Action EventOnCloseButtonClick;

	[HideInInspector]
	public event Action<ItemType, int> EventOnSpriteClick;


	//initialize 
	void Awake()
	{
		UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
		UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
	}

	//set items
	public void InitWithList(List<MultiSelectBoxContent> itemList, Dictionary<string, SpriteInfo> spriteDict, bool isPreMode = false)
	{
		// Entries from an earlier call are destroyed first so repeated calls do not stack rows.
		foreach (MultiSelectBoxItemController item in ItemList)
		{
			GameObject.Destroy(item.gameObject);
		}
		ItemList.Clear();

		foreach (MultiSelectBoxContent itemContent in itemList)
		{
			// The index is the first position of this content object in the list; with a source x
			// of 0 and a spacing of 150, the third entry lands at x 300.
			int index = itemList.IndexOf(itemContent);
			GameObject obj = GameObject.Instantiate(ItemSource) as GameObject;
			obj.transform.parent = ItemSource.transform.parent;
			obj.SetActive(true);
			float posX = 0;
			posX = this.ItemSource.transform.localPosition.x + distanceBetweenScrollViewItems * index;
			obj.transform.localPosition = new Vector3(posX, ItemSource.transform.localPosition.y, ItemSource.transform.localPosition.z);
			obj.transform.localScale = Vector3.one;
			MultiSelectBoxItemController itemCtrl = obj.GetComponent<MultiSelectBoxItemController>();
			itemCtrl.SetItem(itemContent, spriteDict);
			itemCtrl.setIndex(index);
			itemCtrl.SetIconSpriteClickAction(OnSpiteClick);

			if (isPreMode)
			{
				itemCtrl.setPreMode();
			}
			itemCtrl.eventOnSelectItemButtonClick += this.SetSelectItem;
			ItemList.Add(itemCtrl);
		}
		//SelectIndex
		SetSelectItem(0);
		// The template stays in the hierarchy as the clone source but is hidden so it is not shown
		// as an entry itself.
		ItemSource.gameObject.SetActive(false);
		
		//ScrollView恢复原位
		ScrollView.horizontalScrollBar.value = 0;
		ScrollView.UpdatePosition();
		ScrollView.UpdateScrollbars();
        //即使这样，还是没有聚焦在正确位置，下一帧再刷新一下
        ExcuteNextUpdate(()=>
        {
            ScrollView.UpdatePosition();
            ScrollView.UpdateScrollbars();
        });
		if (isPreMode)
		{
			SelectBoard.SetActive(false);
			PreviewBoard.SetActive(true);
			ExplainLabel.SetActive(true);
			ConfirmButton.gameObject.SetActive(false);
			SelcetLabel.SetActive(false);
			PreviewLabel.SetActive(true);
			ScrollBar.gameObject.transform.localPosition = new Vector3(10, -93, 0);

		}
		else
		{
			SelectBoard.SetActive(true);
			PreviewBoard.SetActive(false);
			ExplainLabel.SetActive(false);
			ConfirmButton.gameObject.SetActive(true);
			// This runs after SetSelectItem(0) enabled the button, so in select mode confirm stays
			// disabled until the user clicks an entry.
			ConfirmButton.isEnabled = false;
			SelcetLabel.SetActive(true);
			PreviewLabel.SetActive(false);
			ScrollBar.gameObject.transform.localPosition = new Vector3(10, -129, 0);
		}

		//多个Item时界面没有刷新，此处刷新
		SetSelectItemALLCanel();
		ScrollView.panel.Refresh();
	}

	public void SetScrollViewValue(int value = 0)
	{
		ScrollView.horizontalScrollBar.value = 0;
	}
	/// <summary>
	/// 选择某物品
	/// </summary>
	public void SetSelectItem(int index)
	{
		SelectIndex = index;
		foreach (MultiSelectBoxItemController item in ItemList)
		{
			// Only the entry whose list position equals index is highlighted; an out-of-range
			// index clears every highlight but still enables confirm.
			if (index == ItemList.IndexOf(item))
			{
				item.SetBlackgroundVisible(true);
			}
			else
			{
				item.SetBlackgroundVisible(false);
			}
		}
		ConfirmButton.isEnabled = true;
	}
	/// <summary>
	/// 取消全部选择
	/// </summary>
	public void SetSelectItemALLCanel()
	{
		foreach (MultiSelectBoxItemController item in ItemList)
		{
			item.SetBlackgroundVisible(false);
		}
	}

	public override void ClearContext()
	{
		EventOnConfirmButtonClick = null;

		EventOnCloseButtonClick = null;

		EventOnSpriteClick = null;
		foreach (MultiSelectBoxItemController item in ItemList)
		{
			item.ClearContext();
		}
	}



	private void OnConfirmButtonClick(GameObject go)
	{
		if (EventOnConfirmButtonClick != null)
		{
			EventOnConfirmButtonClick(SelectIndex);
		}
	}

	private void OnCloseButtonClick(GameObject go)
	{
		if (EventOnCloseButtonClick != null)
		{
			EventOnCloseButtonClick();
		}
	}

	private void OnSpiteClick(ItemType type, int itemId)
	{
		if (EventOnSpriteClick != null)
		{
			EventOnSpriteClick(type, itemId);
		}
	}
}
