/*
 * Drives one row of a login server list: the caller sets the name and passes a server entry to
 * SwitchMode, which keeps the entry and shows a single status mark for its state. A click on the
 * row's button is raised as an event carrying this row, so a listener can read mServerListItem
 * from it.
 */
using UnityEngine;

public class LoginServerListItemUIController : UIControllerBase
{
	[AutoBind]
	public UILabel ServerNameLabel ;

	[AutoBind]
	public UIButton RecentServer;

	[AutoBind]
	public UILabel EmptyMark;

	[AutoBind]
	public UILabel FullMark;

	[AutoBind]
	public UILabel NotOpenMark;
	
	[AutoBind]
	public UISprite NewSpriteMark;

	public Quaterex.ProjectM.Core.ServerListItem mServerListItem { get;private set; }

	[HideInInspector]
	public event System.Action<LoginServerListItemUIController> EventOnSeverListItemButtonClick;

	public void Awake()
	{
		// Subscribed once here; ClearContext clears only the outward event, so the click stays
		// wired.
		UIEventListener.Get(RecentServer.gameObject).onClick += OnReconnectButtonClick;
	}

	public override void ClearContext()
	{
		EventOnSeverListItemButtonClick = null;
	}

	public void SetServerName(string str)
	{
		ServerNameLabel.text = str;
	}

	public void SwitchMode(Quaterex.ProjectM.Core.ServerListItem serverListItem)
	{
		Quaterex.ProjectM.Core.ServerListItem.ServerListItemState mode = serverListItem.State;
		mServerListItem = serverListItem;

		// All marks are hidden first, so switching states never leaves two visible; any state but
		// the three opened ones shows the not-open mark.
		FullMark.gameObject.SetActive (false);
		NewSpriteMark.gameObject.SetActive (false);
		EmptyMark.gameObject.SetActive (false);
		NotOpenMark.gameObject.SetActive (false);
				
		switch (mode) 
		{
		case Quaterex.ProjectM.Core.ServerListItem.ServerListItemState.OpenedFull:
			FullMark.gameObject.SetActive (true);
			break;
		case Quaterex.ProjectM.Core.ServerListItem.ServerListItemState.OpenedNew:
			NewSpriteMark.gameObject.SetActive (true);
			break;
		case Quaterex.ProjectM.Core.ServerListItem.ServerListItemState.OpenedNormal:
			EmptyMark.gameObject.SetActive (true);
			break;
		default:
			NotOpenMark.gameObject.SetActive (true);
			break;
		}
	}
	
	private void OnReconnectButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnSeverListItemButtonClick != null)
		{
			EventOnSeverListItemButtonClick(this);
		}
	}
}
