/*
 * Hosts the guild list panel and the guild creation panel and chooses between them with a mode
 * string. Every switch first hides and cleans the creation panel. Only the "Create" mode shows
 * that panel again, and it passes the money and VIP level on to it. List mode then lets the
 * embedded list controller rebuild its rows. The main button click is relayed as an event without
 * an argument.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;

public class GuildListAndCreateUIController : UIControllerBase {

	[HideInInspector]
	public event Action EventOnMainUIButtonClick;

	[AutoBind]
	public UIButton MainUIButton;

	[AutoBind]
	public GuildInfoUIController GuildListUIRoot;

	[AutoBind]
	public GuildCreatUIController GuildCreatUIRoot;

	public void Awake()
	{
		UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
	}

	public override void ClearContext ()
	{
		EventOnMainUIButtonClick = null;
		base.ClearContext();
	}

    internal void UpdateGuildList(List<ProGuildBriefInfo> proGuildBriefInfo)
    {
        SwitchMode("GuildList");
        GuildListUIRoot.UpdateGuildList(proGuildBriefInfo);
    }

    /// <summary>
    /// Both arguments are ignored; the only effect is the mode switch, which hides the creation
    /// panel.
    /// </summary>
    internal void UpdateGuildDetailInfo(ProGuildDetailInfo proGuildDetailInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        SwitchMode("GuildDetailInfo");
    }

    /// <summary>
    /// money and vipLevel are read only in the "Create" case; other modes pass the zero defaults.
    /// </summary>
    private void SwitchMode(string mode, int money = 0, int vipLevel = 0)
    {
        // Runs before the switch, so the creation panel is hidden in every mode unless the
        // "Create" case turns it back on.
        CleanMode();

        switch (mode)
        {

            // Nothing to show here: the caller fills the list right after this switch.
            case "GuildList":
                break;

            case "Create":
                GuildCreatUIRoot.gameObject.SetActive(true);
                GuildCreatUIRoot.SetCreateGuildInfo(money, vipLevel);
                break;

            case "GuildDetailInfo":
                break;

            // An unknown mode string still hides the creation panel through CleanMode.
            default:
                break;
        }
    }

    internal void ShowGuildCreate(int money, int vipLevel)
    {
        SwitchMode("Create", money, vipLevel);
    }

    /// <summary>
    /// This only deactivates the panel, while CleanMode also calls HideAndClean on it.
    /// </summary>
    internal void HideGuildCreate()
    {
        GuildCreatUIRoot.gameObject.SetActive(false);
    }

    void CleanMode()
    {
        GuildCreatUIRoot.HideAndClean();
    }

	private void OnMainUIButtonClick(GameObject go)
	{
		if(EventOnMainUIButtonClick != null)
		{
			EventOnMainUIButtonClick();
		}
	}
}
