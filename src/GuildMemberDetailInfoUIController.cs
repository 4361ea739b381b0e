/*
 * Shows one guild member's details (portrait, name, level, fight power, seven-day contributed exp,
 * last online time) and hosts a management sub-panel. The five management events from
 * GuildMemberManageUIRoot are raised again with this controller as the argument. Subscribers
 * therefore read the member from the public proGuildMemberInfo field, which
 * SetGuildMemberDetailInfo sets. The close button is relayed without an argument.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using System.Collections.Generic;

public class GuildMemberDetailInfoUIController : UIControllerBase {

	[HideInInspector]
	public event Action EventOnCloseButtonClick;

    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController> EventOnBFireButtonClick;

    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController> EventOnCheckButtonClick;

    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController> EventOnDemiseButtonClick;

    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController> EventOnDemotionButtonClick;

    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController> EventOnPromotionButtonClick;

    /// <summary>
    /// The member currently shown; it is null until SetGuildMemberDetailInfo runs, and the five
    /// management event handlers depend on it.
    /// </summary>
    public ProGuildMemberInfo proGuildMemberInfo;

    [AutoBind]
    public UIButton CloseButton;

    [AutoBind]
    public UISprite MemberSprite;

    [AutoBind]
    public UILabel MemberNameLabel;

    [AutoBind]
    public UILabel MemberLevelLabel;

    [AutoBind]
    public UILabel MemberFightPowerLabel;

    [AutoBind]
    public UILabel MemberSevenDayProvideExpLabel;

    [AutoBind]
    public UILabel MemberLastOnlineTimeLabel;

    [AutoBind]
    public GuildMemberManageUIController GuildMemberManageUIRoot;

	public void Awake()
	{
		UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;

        // Wired once in Awake and never removed here, so GuildMemberManageUIRoot must be bound
        // before Awake runs.
        GuildMemberManageUIRoot.EventOnBFireButtonClick     += OnBFireButtonClick;
        GuildMemberManageUIRoot.EventOnCheckButtonClick     += OnCheckButtonClick;
        GuildMemberManageUIRoot.EventOnDemiseButtonClick    += OnDemiseButtonClick;
        GuildMemberManageUIRoot.EventOnDemotionButtonClick  += OnDemotionButtonClick;
        GuildMemberManageUIRoot.EventOnPromotionButtonClick += OnPromotionButtonClick;
		
	}

    #region InitInfo
    /// <summary>
    /// The field is stored first, so a management click during or after the refresh refers to this
    /// member.
    /// </summary>
    internal void SetGuildMemberDetailInfo(ProGuildMemberInfo _proGuildMemberInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        proGuildMemberInfo = _proGuildMemberInfo;

        int battleTeamCardId = proGuildMemberInfo.BattleTeamCardId;
        string detailIconPic = null;
        string atlas = null;
        // Resolves the member's battle team card to an icon name; only that name is used, as the
        // key into spriteDict.
        Quaterex.ProjectM.Core.PlayerContext.GetDetailIconPicFromCardID(battleTeamCardId, out detailIconPic, out atlas);

        if (detailIconPic != null)
        {
            // spriteDict must contain the icon name, or the indexer throws KeyNotFoundException
            // before any label is updated.
            MemberSprite.atlas      = spriteDict[detailIconPic].atlas;
            MemberSprite.spriteName = spriteDict[detailIconPic].spriteName;
        } 
        else
        {
            // On failure the sprite keeps its previous image, but the labels below are still
            // filled.
            Debug.LogError("GuildMemberDetailInfoUIController::SetGuildMemberDetailInfo SetGuildMemberDetailInfo fail BattleTeamCardId = " + proGuildMemberInfo.BattleTeamCardId);
        }

        MemberNameLabel.text            = proGuildMemberInfo.Name;
        MemberLevelLabel.text           = proGuildMemberInfo.Level.ToString();
        MemberFightPowerLabel.text      = proGuildMemberInfo.FightPower.ToString();
        MemberSevenDayProvideExpLabel.text  = proGuildMemberInfo.SevenDayProvideExp.ToString();
        // The last online time is turned into text by the shared GuildDetailInfoUITak helper.
        MemberLastOnlineTimeLabel.text      = Quaterex.ProjectM.Tasks.GuildDetailInfoUITak.GetTimeString(proGuildMemberInfo.LastOnlineTime);

        // The sub-panel gets the same member record after the labels are filled.
        GuildMemberManageUIRoot.SwitchModeWithPosition(proGuildMemberInfo);
    }
    #endregion

	private void OnCloseButtonClick(GameObject go)
	{
		if(EventOnCloseButtonClick != null)
		{
			EventOnCloseButtonClick();
		}
	}

    private void OnBFireButtonClick()
    {
        if (EventOnBFireButtonClick != null)
        {
            // Passes this controller, not the member, so handlers read proGuildMemberInfo from it.
            EventOnBFireButtonClick(this);
        }
    }

    private void OnCheckButtonClick()
    {
        if (EventOnCheckButtonClick != null)
        {
            EventOnCheckButtonClick(this);
        }
    }

    private void OnDemiseButtonClick()
    {
        if (EventOnDemiseButtonClick != null)
        {
            EventOnDemiseButtonClick(this);
        }
    }

    private void OnDemotionButtonClick()
    {
        if (EventOnDemotionButtonClick != null)
        {
            EventOnDemotionButtonClick(this);
        }
    }

    private void OnPromotionButtonClick()
    {
        if (EventOnPromotionButtonClick != null)
        {
            EventOnPromotionButtonClick(this);
        }
    }
}
