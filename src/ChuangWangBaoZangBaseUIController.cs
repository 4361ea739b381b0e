/*
 * Drives a four-slot level selection panel with two tabs. The caller fills the level slots and the
 * reward slots from parallel lists, asks for a default level, and subscribes to the tab, main,
 * return and play events. Button clicks arrive through listeners registered in Awake and are
 * passed on to the public events only when something has subscribed. Switching tabs only changes
 * which of the paired selected and unselected buttons, and which background, are visible; the
 * caller decides when to call each setter. ClearContext drops all subscribers here and in the
 * child controllers, while ClearDynamicState resets only the visible selection, rewards and
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.Config;

 internal class ChuangWangBaoZangBaseUIController : UIControllerBase
{

	/// <summary>
	/// Each tab has a selected and an unselected button. Only the unselected ones get click
	/// listeners in Awake, so a tab event can only come from the tab not currently shown as
	/// selected.
	/// </summary>
	[AutoBind("PVEEventTab")]
	public UIButton pveEventTabButton;

	[AutoBind("UnselectedPVEEventTab")]
	public UIButton unselectedPveEventTabButton;

	[AutoBind("PVEMoneyTab")]
	public UIButton pveMoneyTabButton;

	[AutoBind("UnselectedPVEMoneyTab")]
	public UIButton unselectedPveMoneyTabButton;

	[AutoBind("MainUIButton")]
	public UIButton mainUIButton;

	[AutoBind("ReturnButton")]
	public UIButton returnButton;

	[AutoBind("PlayButton")]
	public UIButton playButton;

	/// <summary>
	/// The four level slots are always gathered into an array in this order, so slot 0 is the first
	/// one filled by SetPveLevels and the first one checked by GetDefaultSelectedLevel.
	/// </summary>
	[AutoBind("LevelSelect0")]
	public ChuangWangBaoZangLevelItemController levelSelect_0;

	[AutoBind("LevelSelect1")]
	public ChuangWangBaoZangLevelItemController levelSelect_1;

	[AutoBind("LevelSelect2")]
	public ChuangWangBaoZangLevelItemController levelSelect_2;

	[AutoBind("LevelSelect3")]
	public ChuangWangBaoZangLevelItemController levelSelect_3;

	/// <summary>
	/// Reward slots, filled in order by SetDropItems; any slot beyond the end of the list is
	/// hidden.
	/// </summary>
	[AutoBind("BonusItem0")]
	public PveInstanceLevelsBonusItemController BonusItem_0;

	[AutoBind("BonusItem1")]
	public PveInstanceLevelsBonusItemController BonusItem_1;

	[AutoBind("BonusItem2")]
	public PveInstanceLevelsBonusItemController BonusItem_2;

	[AutoBind("BonusItem3")]
	public PveInstanceLevelsBonusItemController BonusItem_3;

	[AutoBind("ChallengeCountValueLabel")]
	public UILabel challengeCountValueLabel;

	[AutoBind("LevelDescLabel")]
	public UILabel levelDescLabel;

    /// <summary>
    /// The tab setters toggle these two against each other: the money tab shows BackGround01 and
    /// the event tab shows BackGround02.
    /// </summary>
    [AutoBind("BackGround01")]
    public UISprite moneyBackground;

    [AutoBind("BackGround02")]
    public UISprite expBackground;

    /// <summary>
    /// Only ever activated in this class, through SetSweepEnable; nothing here hides it again.
    /// </summary>
    [AutoBind("Sweep")]
    public JuXianZhuangLevelActionUIController Sweep;

	/// <summary>
	/// Each event is raised by the matching private click handler below, and ClearContext drops all
	/// of them.
	/// </summary>
	[HideInInspector]
	public event System.Action eventOnPveEventTabClick = null;
	[HideInInspector]
	public event System.Action eventOnPveMoneyTabClick = null; 
	[HideInInspector]
	public event System.Action eventOnMainUIButtonClick = null;
	[HideInInspector]
	public event System.Action eventOnReturnButtonClick = null;
	[HideInInspector]
	public event System.Action eventOnPlayButtonClick = null;
	
	private void Awake()
	{
		// Handlers are added here once and never removed, so callers change behaviour by changing
		// event subscribers, not listeners.
		UIEventListener.Get(unselectedPveEventTabButton.gameObject).onClick += OnPveEventTabClick;
		UIEventListener.Get(unselectedPveMoneyTabButton.gameObject).onClick += OnPveMoneyTabClick;
		UIEventListener.Get(mainUIButton.gameObject).onClick += OnMainUIButtonClick;
		UIEventListener.Get(returnButton.gameObject).onClick += OnReturnButtonClick;
		UIEventListener.Get(playButton.gameObject).onClick += OnPlayButtonClick;
	}

	public override void ClearContext()
	{
		// Drops every outside subscriber first, then passes the same cleanup on to the bonus
		// items, the level items (their click handler) and the Sweep panel.
		eventOnPlayButtonClick = null;
		eventOnMainUIButtonClick = null;
		eventOnPveEventTabClick = null;
		eventOnPveMoneyTabClick = null;
		eventOnReturnButtonClick = null;
		var bonusItemList = new PveInstanceLevelsBonusItemController[]{BonusItem_0, BonusItem_1, BonusItem_2, BonusItem_3};
		var levelItemList = new ChuangWangBaoZangLevelItemController[]{levelSelect_0, levelSelect_1, levelSelect_2, levelSelect_3};
		foreach (var bonusItem in bonusItemList)
		{
			bonusItem.ClearContext();
		}
		foreach (var levelItem in levelItemList)
		{
			levelItem.ClearContext();
		}

        Sweep.ClearContext();
	}
	
	/// <summary>
	/// Resets only what the player sees: no slot selected, every reward slot hidden and an empty
	/// description. Level data, lock state and subscribers are left alone, so
	/// GetDefaultSelectedLevel still works afterwards.
	/// </summary>
	public void ClearDynamicState()
	{
		var levelItemList = new ChuangWangBaoZangLevelItemController[]{levelSelect_0, levelSelect_1, levelSelect_2, levelSelect_3};
		var bonusItemList = new PveInstanceLevelsBonusItemController[]{BonusItem_0, BonusItem_1, BonusItem_2, BonusItem_3};
		foreach (var levelItem in levelItemList)
		{
			levelItem.SetSelectedState(false);
		}
		foreach (var bonusItem in bonusItemList)
		{
			bonusItem.SetValid(false);
		}
		SetLevelDescription(string.Empty);
	}

	/// <summary>
	/// Shows the event tab as selected and the money tab as clickable, and switches to the exp
	/// background; SetPveMoneyTabSelected is the exact mirror of this.
	/// </summary>
	public void SetPveEventTabSelected()
	{
		this.pveEventTabButton.gameObject.SetActive(true);
		this.pveMoneyTabButton.gameObject.SetActive(false);
		this.unselectedPveEventTabButton.gameObject.SetActive(false);
		this.unselectedPveMoneyTabButton.gameObject.SetActive(true);
		this.expBackground.gameObject.SetActive(true);
		this.moneyBackground.gameObject.SetActive(false);
	}
	public void SetRemainChallengeCount(int count)
	{
		this.challengeCountValueLabel.text = count.ToString();
	}
    public void SetSweepEnable()
    {
        Sweep.gameObject.SetActive(true);
    }
	public void SetPveMoneyTabSelected()
	{
		this.pveEventTabButton.gameObject.SetActive(false);
		this.pveMoneyTabButton.gameObject.SetActive(true);
		this.unselectedPveEventTabButton.gameObject.SetActive(true);
		this.unselectedPveMoneyTabButton.gameObject.SetActive(false);
		this.expBackground.gameObject.SetActive(false);
		this.moneyBackground.gameObject.SetActive(true);
	}

	public void SetLevelDescription(string desc)
	{
		this.levelDescLabel.text = desc;
	}

	/// <summary>
	/// Hides all four slots first so leftovers from an earlier call disappear, then fills the first
	/// min(4, levelList.Count). isLockedList and needBjLevelList are read at the same index, so
	/// each needs at least that many entries. For example, six levels fill all four slots and the
	/// last two are ignored, while two levels fill slots 0 and 1 and leave slots 2 and 3 hidden and
	/// invalid.
	/// </summary>
	public void SetPveLevels(List<ConfPveLevelInfo> levelList, List<bool> isLockedList, List<int> needBjLevelList)
	{
		var levelItemControllers = new ChuangWangBaoZangLevelItemController[]{levelSelect_0, levelSelect_1, levelSelect_2, levelSelect_3};
		var count = Math.Min(levelItemControllers.Length, levelList.Count);
		foreach (var levelItem in levelItemControllers)
		{
			levelItem.SetValid(false);
		}
		for (var i = 0; i < count; ++i)
		{
			levelItemControllers[i].SetValid(true);
			levelItemControllers[i].SetLevelName(levelList[i].Name);
			levelItemControllers[i].SetLockState(isLockedList[i]);
			levelItemControllers[i].SetPveLevelInfo(levelList[i]);
			levelItemControllers[i].SetNeedLevel(needBjLevelList[i]);
		}
	}

	/// <summary>
	/// Same pattern as SetPveLevels: every slot is hidden, then the first min(4,
	/// itemNameList.Count) are shown, taking sprite and fragment flag from the parallel lists at
	/// the same index.
	/// </summary>
	public void SetDropItems(List<string> itemNameList, List<Quaterex.ProjectM.Core.SpriteInfo> itemSpriteList, List<bool> itemIsFragmentList)
	{
		var itemControllerList = new PveInstanceLevelsBonusItemController[]
		{
			BonusItem_0, BonusItem_1, BonusItem_2, BonusItem_3
		};
		var count = Math.Min(itemControllerList.Length, itemNameList.Count);
		foreach (var item in itemControllerList)
		{
			item.SetValid(false);
		}
		for (var i = 0; i < count; ++i)
		{
			itemControllerList[i].SetValid(true);
			itemControllerList[i].SetItem(itemNameList[i], itemSpriteList[i], itemIsFragmentList[i]);
		}
	}

	/// <summary>
	/// Each level item replaces its previous handler with this action, so calling this again does
	/// not stack handlers; the action receives the clicked item.
	/// </summary>
	public void RegPveLevelItemClickEvent(Action<ChuangWangBaoZangLevelItemController> action)
	{
		var levelItemList = new ChuangWangBaoZangLevelItemController[]{levelSelect_0, levelSelect_1, levelSelect_2, levelSelect_3};
		foreach (var levelItem in levelItemList)
		{
			levelItem.SetChuangWangBaoZangItemClickEvent(action);
		}
	}

	/// <summary>
	/// Returns the first slot, in order 0 to 3, that is both valid and unlocked, which relies on
	/// SetPveLevels having set those flags. Returns null when every slot is hidden or locked, so
	/// callers must check for null.
	/// </summary>
	public ChuangWangBaoZangLevelItemController GetDefaultSelectedLevel()
	{
		var levelItemList = new ChuangWangBaoZangLevelItemController[]{levelSelect_0, levelSelect_1, levelSelect_2, levelSelect_3};
		foreach (var levelItem in levelItemList)
		{
			if (!levelItem.IsLocked && levelItem.IsValid)
			{
				return levelItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Each click handler ignores the clicked object and only raises its event when it has
	/// subscribers.
	/// </summary>
	private void OnPveEventTabClick(GameObject go)
	{
		if(eventOnPveEventTabClick != null)
		{
			eventOnPveEventTabClick();
		}
	}
	
	private void OnPveMoneyTabClick(GameObject go)
	{
		if (eventOnPveMoneyTabClick != null)
		{
			eventOnPveMoneyTabClick();
		}
	}
	
	private void OnMainUIButtonClick(GameObject go)
	{
		if (eventOnMainUIButtonClick != null)
		{
			eventOnMainUIButtonClick();
		}
	}
	
	private void OnReturnButtonClick(GameObject go)
	{
		if (eventOnReturnButtonClick != null)
		{
			eventOnReturnButtonClick();
		}
	}
	
	private void OnPlayButtonClick(GameObject go)
	{
		if(eventOnPlayButtonClick != null)
		{
			eventOnPlayButtonClick();
		}
	}
}
