/*
 * Holds the shared adventure header: five buttons whose clicks are forwarded as public events,
 * honour and rebirth counters, and an info panel that can be shown or hidden. Awake wires the
 * click listeners once, and ClearContext drops only the outside subscribers, leaving that wiring
 * in place.
 */
using System;
using UnityEngine;

public class AdventureUIBaseController : UIControllerBase
{
	[AutoBind]
	public UIButton MainUIButton;

	[AutoBind]
	public UIButton ReturnButton;

	[AutoBind]
	public UIButton InfoButton;

	[AutoBind]
	public UIButton InquireHonourButton;

	[AutoBind]
	public UILabel HonourNumberLabel;

	[AutoBind]
	public UILabel RebirthNumberLabel;

	[AutoBind]
	public GameObject AdventureInfoRoot;

	[AutoBind]
	public UIButton AdventureInfoUICloseButton;

	
	[HideInInspector]
	public event Action eventOnMainUIButtonClick;

	
	[HideInInspector]
	public event Action eventOnReturnButtonClick;

	
	[HideInInspector]
	public event Action eventOnInfoButtonClick;

	
	[HideInInspector]
	public event Action eventOnInquireHonourButtonClick;

	
	[HideInInspector]
	public event Action eventOnAdventureInfoUICloseButtonClick;

	
	/// <summary>
	/// Each button gets one listener for the component's lifetime; the handlers below decide
	/// whether anything is raised.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get(this.MainUIButton.gameObject).onClick += this.OnMainUIButtonClick;
		UIEventListener.Get(this.ReturnButton.gameObject).onClick += this.OnReturnButtonClick;
		UIEventListener.Get(this.InfoButton.gameObject).onClick += this.OnInfoButtonClick;
		UIEventListener.Get(this.InquireHonourButton.gameObject).onClick += this.OnInquireHonourButtonClick;
		UIEventListener.Get(this.AdventureInfoUICloseButton.gameObject).onClick += this.OnAdventureInfoUICloseButtonClick;
	}

	
	/// <summary>
	/// Resets every public event to null so a previous owner's handlers cannot fire. The listeners
	/// added in Awake are left untouched.
	/// </summary>
	public override void ClearContext()
	{
		this.eventOnInfoButtonClick = null;
		this.eventOnInquireHonourButtonClick = null;
		this.eventOnMainUIButtonClick = null;
		this.eventOnReturnButtonClick = null;
		this.eventOnAdventureInfoUICloseButtonClick = null;
	}

	
	/// <summary>
	/// The counters are written as plain integer text with no sign or grouping; a negative number
	/// keeps its minus.
	/// </summary>
	public void SetHonourNum(int num)
	{
		this.HonourNumberLabel.text = num.ToString();
	}

	
	public void SetRebirthNum(int num)
	{
		this.RebirthNumberLabel.text = num.ToString();
	}

	
	/// <summary>
	/// The info panel is toggled only through these two methods. The close button's handler just
	/// raises eventOnAdventureInfoUICloseButtonClick and does not hide the panel itself.
	/// </summary>
	public void ShowAdventureInfo()
	{
		this.AdventureInfoRoot.SetActive(true);
	}

	
	public void HideAdventureInfo()
	{
		this.AdventureInfoRoot.SetActive(false);
	}

	
	/// <summary>
	/// Each handler ignores the clicked GameObject and raises its event only when there is a
	/// subscriber.
	/// </summary>
	private void OnMainUIButtonClick(GameObject go)
	{
		if (this.eventOnMainUIButtonClick != null)
		{
			this.eventOnMainUIButtonClick();
		}
	}

	
	private void OnReturnButtonClick(GameObject go)
	{
		if (this.eventOnReturnButtonClick != null)
		{
			this.eventOnReturnButtonClick();
		}
	}

	
	private void OnInfoButtonClick(GameObject go)
	{
		if (this.eventOnInfoButtonClick != null)
		{
			this.eventOnInfoButtonClick();
		}
	}

	
	private void OnInquireHonourButtonClick(GameObject go)
	{
		if (this.eventOnInquireHonourButtonClick != null)
		{
			this.eventOnInquireHonourButtonClick();
		}
	}

	
	private void OnAdventureInfoUICloseButtonClick(GameObject go)
	{
		if (this.eventOnAdventureInfoUICloseButtonClick != null)
		{
			this.eventOnAdventureInfoUICloseButtonClick();
		}
	}
}
