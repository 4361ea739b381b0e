/*
 * Popup that shows the rewards of one box: the wins it needs, up to four reward icons with counts
 * and a fragment marker, and a button row chosen by the box state. Callers set the index and state
 * with SetBaseInfo before SetNeedWinCount, since SetNeedWinCount picks buttons from the stored
 * state. Close and confirm clicks raise events without arguments, while a get click passes the
 * popup so the handler can read BoxIndex.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;


class KongfuOpponentSelectBoxRewardUIController : UIControllerBase 
{
	/// <summary>
	/// Plain data for one reward: the icon path, used as the key into the sprite dictionary, the
	/// count, and whether the reward is a fragment.
	/// </summary>
	public class BoxRewardItem
	{
		public BoxRewardItem(string iconPath, int itemNum, bool isFragment)
		{
			ItemIconPath = iconPath;
			ItemNum = itemNum;
			IsFragment = isFragment;
		}

		public string ItemIconPath
		{get; set;}
		public int ItemNum
		{get; set;}
		public bool IsFragment
		{
			get; set;
		}
	}

	[HideInInspector]
	public int BoxIndex{get; private set;}
	[HideInInspector]
	public byte BoxState{get; private set;}
	[AutoBind("needWinCountLabel")]
	public UILabel needWinCountLabel;

	[AutoBind("IconSprite1")]
	public UISprite iconSprite1;
	[AutoBind("IconSprite2")]
	public UISprite iconSprite2;
	[AutoBind("IconSprite3")]
	public UISprite iconSprite3;
	[AutoBind("IconSprite4")]
	public UISprite iconSprite4;
	UISprite[] _iconSpriteList;

	[AutoBind("CloseButton")]
	public UIButton closeButton;
	[AutoBind("ConfirmButton")]
	public UIButton confirmButton;
	[AutoBind("GetButton")]
	public UIButton getButton;
	[AutoBind("AlredyGotButton")]
	public UIButton alreadyGotButton;

	[HideInInspector]
	public event Action eventOnCloseButtonClick;
	[HideInInspector]
	public event Action eventOnConfirmButtonClick;
	[HideInInspector]
	public event Action<KongfuOpponentSelectBoxRewardUIController> eventOnGetButtonClick;

	/// <summary>
	/// Built on first use so that the four bound icons can be looped over by index.
	/// </summary>
	public UISprite[] IconSpriteList
	{
		get
		{
			if(_iconSpriteList == null)
				_iconSpriteList = new UISprite[]{
				iconSprite1, iconSprite2, iconSprite3, iconSprite4
				};
			return _iconSpriteList;
		}
	}

	

	void Awake()
	{
		UIEventListener.Get(closeButton.gameObject).onClick += OnCloseButtonClick;
		UIEventListener.Get(confirmButton.gameObject).onClick += OnConfirmButtonClick;
		UIEventListener.Get(getButton.gameObject).onClick += OnGetButtonClick;
	}

	public void SetBaseInfo(int boxIndex, byte boxState)
	{
		BoxIndex = boxIndex;
		BoxState = boxState;
	}

	public void SetNeedWinCount(int needNum, int hasNum)
	{
		needWinCountLabel.text = needNum.ToString();
		// State 0 shows confirm, 1 shows get and 2 shows already got; any other value leaves the
		// buttons as they were.
		switch(BoxState)
		{
		case 0:
			alreadyGotButton.gameObject.SetActive(false);
			confirmButton.gameObject.SetActive(true);
			getButton.gameObject.SetActive(false);
			break;
		case 1:
			alreadyGotButton.gameObject.SetActive(false);
			confirmButton.gameObject.SetActive(false);
			getButton.gameObject.SetActive(true);
			break;
		case 2:
			alreadyGotButton.gameObject.SetActive(true);
			confirmButton.gameObject.SetActive(false);
			getButton.gameObject.SetActive(false);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Fills icons by index: items past the fourth are ignored, and icons past itemList.Count are
	/// hidden. An icon path missing from spriteDic clears the atlas. Each icon needs children named
	/// NumberValueLabel and FragmentSprite.
	/// </summary>
	public void UpdateRewardItems(List<BoxRewardItem> itemList, Dictionary<string, SpriteInfo> spriteDic)
	{
		for(int i =0; i < IconSpriteList.Length; i++)
		{
			var item = IconSpriteList[i];
			if(i < itemList.Count)
			{
				SpriteInfo sInfo = null;
				spriteDic.TryGetValue(itemList[i].ItemIconPath, out sInfo);
				item.gameObject.SetActive(true);
				if(sInfo != null)
				{
					item.atlas = sInfo.atlas;
					item.spriteName = sInfo.spriteName;
				}
				else
				{
					item.atlas = null;
				}
				item.gameObject.transform.FindChild("NumberValueLabel").gameObject.GetComponent<UILabel>().text = itemList[i].ItemNum.ToString();
				item.gameObject.transform.FindChild("FragmentSprite").gameObject.SetActive(itemList[i].IsFragment);
			}
			else
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	private void OnCloseButtonClick(GameObject go)
	{
		if(eventOnCloseButtonClick != null)
			eventOnCloseButtonClick();
	}

	private void OnConfirmButtonClick(GameObject go)
	{
		if(eventOnConfirmButtonClick != null)
			eventOnConfirmButtonClick();
	}

	private void OnGetButtonClick(GameObject go)
	{
		if(eventOnGetButtonClick != null)
			eventOnGetButtonClick(this);
	}
}
