/*
 * Holds one selectable level slot: its name label, lock icon and selection marker, plus the level
 * config, lock state, required level and validity that the parent panel writes through setters and
 * reads back when choosing a default. A click on the slot's own object raises one event that
 * carries this item.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Config;

public class ChuangWangBaoZangLevelItemController : UIControllerBase
{
	[AutoBind("Label")]
	public UILabel nameLabel;

	[AutoBind("Selected")]
	public GameObject selected;

	[AutoBind("Lock")]
	public UISprite lockSprite;

	[AutoBind("LevelBG")]
	public UISprite levelBG;

	[HideInInspector]
	public event System.Action<ChuangWangBaoZangLevelItemController> eventOnChuangWangBaoZangItemClick = null;

	/// <summary>
	/// Set by the parent through SetPveLevelInfo and not read in this class; callers get it back
	/// from the item passed to the click handler.
	/// </summary>
	[HideInInspector]
	public ConfPveLevelInfo LevelInfo { get; private set; }

	[HideInInspector]
	public bool IsLocked { get; private set; }

	[HideInInspector]
	public int NeedBjLevel { get; private set; }

	[HideInInspector]
	public bool IsValid { get; private set; }

	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick += OnChuangWangBaoZangItemClick;
	}

	/// <summary>
	/// Clears the event first, so only the given action stays subscribed no matter how often this
	/// is called.
	/// </summary>
	public void SetChuangWangBaoZangItemClickEvent(Action<ChuangWangBaoZangLevelItemController> action)
	{
		eventOnChuangWangBaoZangItemClick = null;
		eventOnChuangWangBaoZangItemClick += action;
	}

	/// <summary>
	/// IsValid mirrors whether the whole slot object is active; the parent uses it to skip empty
	/// slots.
	/// </summary>
	public void SetValid(bool isValid)
	{
		gameObject.SetActive(isValid);
		IsValid = isValid;
	}

	public override void ClearContext()
	{
		eventOnChuangWangBaoZangItemClick = null;
	}

	public void SetPveLevelInfo(ConfPveLevelInfo info)
	{
		LevelInfo = info;
	}

	public void SetNeedLevel(int needLevel)
	{
		NeedBjLevel = needLevel;
	}

	/// <summary>
	/// The lock icon's visibility and IsLocked are always set together, so the flag matches what is
	/// shown.
	/// </summary>
	public void SetLockState(bool isLocked)
	{
		lockSprite.gameObject.SetActive(isLocked);
		IsLocked = isLocked;
	}

	public void SetLevelName(string name)
	{
		nameLabel.text = name;
	}

	public void SetSelectedState(bool isSelected)
	{
		selected.SetActive(isSelected);
	}

    private void OnChuangWangBaoZangItemClick(GameObject go)
	{
		if (eventOnChuangWangBaoZangItemClick != null)
		{
			eventOnChuangWangBaoZangItemClick(this);
		}
	}
}
