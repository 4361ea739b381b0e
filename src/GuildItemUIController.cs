/*
 * One row of the guild list. SetGuildItemInfo copies a guild summary into the labels and remembers
 * the guild id, and a click on the join button raises EventOnJoinButtonClick with that id.
 * ClearContext drops subscribers, so a pooled row can be wired again without stacking handlers.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Protocol;

public class GuildItemUIController : UIControllerBase {

	[HideInInspector]
	public event Action<string> EventOnJoinButtonClick;

	[AutoBind]
	public UIButton JoinButton;
	[AutoBind]
	public UILabel GuildName;

	[AutoBind]
	public UILabel GuildLevel;

	[AutoBind]
	public UILabel GuildTotalPower;

	[AutoBind]
	public UILabel GuildCEOName;

	[AutoBind]
	public UILabel GuildCEOLevel;

	[AutoBind]
	public UILabel MemberCount;

	/// <summary>
	/// Id of the guild last shown in this row; it is null until SetGuildItemInfo runs.
	/// </summary>
	string GuildId;

	public void Awake()
	{
		UIEventListener.Get(JoinButton.gameObject).onClick += OnJoinButtonClick;
	}

	public override void ClearContext ()
	{
		EventOnJoinButtonClick = null;
		base.ClearContext();
	}

	internal void SetGuildItemInfo(ProGuildBriefInfo proGuildBriefInfo)
	{
		GuildId = proGuildBriefInfo.GuildId;
		GuildName.text = proGuildBriefInfo.GuildName;
		GuildLevel.text = proGuildBriefInfo.GuildLevel.ToString();
		GuildTotalPower.text = proGuildBriefInfo.GuildFightPower.ToString();
		GuildCEOName.text = proGuildBriefInfo.CEOName;
		GuildCEOLevel.text = proGuildBriefInfo.CEOLevel.ToString();
		// Shows current over maximum members, for example 12 and 30 give "12/30".
		MemberCount.text = string.Format("{0}/{1}", proGuildBriefInfo.GuildMemberCount, proGuildBriefInfo.GuildMemberMax);
	}
	private void OnJoinButtonClick(GameObject go)
	{
		if(EventOnJoinButtonClick != null)
		{
			// Sends the id stored by the latest SetGuildItemInfo, so a reused row reports its
			// current guild and not an earlier one.
			EventOnJoinButtonClick(GuildId);
		}
	}
}
