/*
 * Screen view for decomposing items and for the reborn of a card. Awake turns each button's NGUI
 * click into one of the public events, and each event is checked for subscribers at click time.
 * The owner listens to these events and pushes data back through the setters. SwitchMode records
 * the mode and shows the matching root. Six decompose slots are gathered lazily into an indexed
 * list, and each list setter walks that list so one call rewrites every slot; the single reborn
 * slot is handled apart from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// The decompose and reborn screen: the tabs, the decompose slots filled with cards, equipment or
/// kongfu, the card chosen for reborn, the card soul count and the decompose effect.
/// </summary>
public class DecomposeUIController : UIControllerBase
{
	[AutoBind("MainUIButton")]
	public UIButton MainUIButton;

	[AutoBind("DecomposeTab")]
	public UIButton DecomposeTab;

	[AutoBind("RebornTab")]
	public UIButton RebornTab;

	[AutoBind("ShopTab")]
	public UIButton ShopTab;

	[AutoBind("DecomposeRoot")]
	public GameObject DecomposeRoot;

	[AutoBind("RebornRoot")]
	public GameObject RebornRoot;

	[AutoBind("AddCardButton")]
	public UIButton AddCardButton;

	[AutoBind("AddEquipButton")]
	public UIButton AddEquipButton;

	[AutoBind("AddKongfuButton")]
	public UIButton AddKongfuButton;

	[AutoBind("DecomposeConfirmButton")]
	public UIButton DecomposeConfirmButton;

	[AutoBind("RebornConfirmButton")]
	public UIButton RebornConfirmButton;

	[AutoBind("SoulNumberLabel")]
	public UILabel SoulNumberLabel;

	[AutoBind("ShopNewEventTag")]
	public GameObject ShopNewEventTag;

	[AutoBind("DecomposeItem1")]
	public DecomposeItemUIController DecomposeItem1;
	[AutoBind("DecomposeItem2")]
	public DecomposeItemUIController DecomposeItem2;
	[AutoBind("DecomposeItem3")]
	public DecomposeItemUIController DecomposeItem3;
	[AutoBind("DecomposeItem4")]
	public DecomposeItemUIController DecomposeItem4;
	[AutoBind("DecomposeItem5")]
	public DecomposeItemUIController DecomposeItem5;
	[AutoBind("DecomposeItem6")]
	public DecomposeItemUIController DecomposeItem6;

	[AutoBind("RebornItemSelect")]
	public DecomposeItemUIController RebornItemSelect;

	[AutoBind("DecomposeEffect")]
	public PlayTweenEffect DecomposeEffect;

	/// <summary>
	/// These events are raised only by the click handlers added in Awake; a click with no
	/// subscriber does nothing.
	/// </summary>
	[HideInInspector]
	public event Action EventOnMainUIButtonClick;
	[HideInInspector]
	public event Action EventOnDecomposeTabClick;
	[HideInInspector]
	public event Action EventOnRebornTabClick;
	[HideInInspector]
	public event Action EventOnShopTabClick;
	[HideInInspector]
	public event Action EventOnAddCardButtonClick;
	[HideInInspector]
	public event Action EventOnAddEquipButtonClick;
	[HideInInspector]
	public event Action EventOnAddKongfuButtonClick;
	[HideInInspector]
	public event Action EventOnDecomposeConfirmButtonClick;
	[HideInInspector]
	public event Action EventOnRebornlConfirmButtonClick;

	/// <summary>
	/// Holds the last string given to SwitchMode; it is null until the first call.
	/// </summary>
	private string _mode;
	private List<DecomposeItemUIController> _decomposeItemList;

	public string Mode
	{
		get { return _mode; }
	}

	/// <summary>
	/// The decompose slots in order 1 to 6, as many as the pickers let the player choose; each knows its index.
	/// </summary>
	public List<DecomposeItemUIController> DecomposeItemList
	{
		get
		{
			if (_decomposeItemList == null)
			{
				_decomposeItemList = new List<DecomposeItemUIController>();
				_decomposeItemList.Add(DecomposeItem1);
				_decomposeItemList.Add(DecomposeItem2);
				_decomposeItemList.Add(DecomposeItem3);
				_decomposeItemList.Add(DecomposeItem4);
				_decomposeItemList.Add(DecomposeItem5);
				_decomposeItemList.Add(DecomposeItem6);
				// Indexes are zero-based: DecomposeItem1 gets 0 and DecomposeItem6 gets 5. This
				// runs once, on the first read of the property.
				for (int i = 0; i < _decomposeItemList.Count; i++)
				{
					_decomposeItemList[i].SetIndex(i);
				}
			}
			return _decomposeItemList;
		}
	}

	void Awake()
	{
		// The null check runs inside each lambda when the click happens, so subscribers added or
		// removed after Awake are still seen.
		UIEventListener.Get(MainUIButton.gameObject).onClick += (go) => { if (EventOnMainUIButtonClick != null) EventOnMainUIButtonClick(); };
		UIEventListener.Get(DecomposeTab.gameObject).onClick += (go) => { if (EventOnDecomposeTabClick != null) EventOnDecomposeTabClick(); };
		UIEventListener.Get(RebornTab.gameObject).onClick += (go) => { if (EventOnRebornTabClick != null) EventOnRebornTabClick(); };
		UIEventListener.Get(ShopTab.gameObject).onClick += (go) => { if (EventOnShopTabClick != null) EventOnShopTabClick(); };
		UIEventListener.Get(AddCardButton.gameObject).onClick += (go) => { if (EventOnAddCardButtonClick != null) EventOnAddCardButtonClick(); };
		UIEventListener.Get(AddEquipButton.gameObject).onClick += (go) => { if (EventOnAddEquipButtonClick != null) EventOnAddEquipButtonClick(); };
		UIEventListener.Get(AddKongfuButton.gameObject).onClick += (go) => { if (EventOnAddKongfuButtonClick != null) EventOnAddKongfuButtonClick(); };
		UIEventListener.Get(DecomposeConfirmButton.gameObject).onClick += (go) => { if (EventOnDecomposeConfirmButtonClick != null) EventOnDecomposeConfirmButtonClick(); };
		UIEventListener.Get(RebornConfirmButton.gameObject).onClick += (go) => { if (EventOnRebornlConfirmButtonClick != null) EventOnRebornlConfirmButtonClick(); };
	}

	public void SetSoulNumber(int soul)
	{
		SoulNumberLabel.text = soul.ToString();
	}

	public void ShowNewEventTag(bool show)
	{
		ShopNewEventTag.SetActive(show);
	}

	/// <summary>
	/// "Decompose" shows the decompose slots, "Reborn" the reborn slot.
	/// </summary>
	public void SwitchMode(string mode)
	{
		_mode = mode;
		// Any other string, such as "Shop", hides both roots but is still stored and returned by
		// Mode.
		DecomposeRoot.SetActive(mode == "Decompose");
		RebornRoot.SetActive(mode == "Reborn");
	}

	/// <summary>
	/// Fills the slots in order; slots past the list are emptied. The card, equipment and kongfu
	/// setters each clear what a slot held before.
	/// </summary>
	public void SetDecomposeCardList(List<ClientCardInfo> cardList, Dictionary<string, SpriteInfo> spriteDict)
	{
		// With two cards, slots 1 and 2 show them and slots 3 to 6 are given null; cards past the
		// sixth are never shown.
		for (int i = 0; i < DecomposeItemList.Count; i++)
		{
			DecomposeItemList[i].SetCardItem(i < cardList.Count ? cardList[i] : null, spriteDict);
		}
	}

	public void SetDecomposeEquipList(List<ClientEquipInfo> equipList, Dictionary<string, SpriteInfo> spriteDict)
	{
		// Filled the same way. Because every slot is rewritten, the row never keeps cards from an
		// earlier card-list call.
		for (int i = 0; i < DecomposeItemList.Count; i++)
		{
			DecomposeItemList[i].SetEquipItem(i < equipList.Count ? equipList[i] : null, spriteDict);
		}
	}

	public void SetDecomposeKongfuList(List<ClientKongfuInfo> kongfuList, Dictionary<string, SpriteInfo> spriteDict)
	{
		for (int i = 0; i < DecomposeItemList.Count; i++)
		{
			DecomposeItemList[i].SetKongfuItem(i < kongfuList.Count ? kongfuList[i] : null, spriteDict);
		}
	}

	public void SetRebornCard(ClientCardInfo card, Dictionary<string, SpriteInfo> spriteDict)
	{
		// The reborn slot is not in DecomposeItemList, so it gets no index here and the list
		// setters never touch it.
		RebornItemSelect.SetCardItem(card, spriteDict);
	}

	public void playTweenEffect()
	{
		DecomposeEffect.Resume();
	}

	public void ResetTweenEffect()
	{
		// Reset runs first, then Hide. This pair is the counterpart of playTweenEffect, which only
		// calls Resume.
		DecomposeEffect.Reset();
		DecomposeEffect.Hide();
	}
}
