/*
 * A confirmation dialog for guild member actions. It shows one of several messages: the ToCEO,
 * ToVP or ToStaff object, the exit label, or the dissolve label. ShowTip with a title shows the
 * matching message plus the member's name, and stores the member controller and the dismiss flag.
 * The parameterless ShowTip shows only the dissolve message and sets the flag. On confirm, the two
 * stored values are passed to subscribers, which carry out the action; cancel just raises its
 * event.
 */
using System;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class GuildTipUIController : UIControllerBase
{
    GuildMemberDetailInfoUIController mGuildMemberDetailInfoUIController;
    bool mIsDismiss = false;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UIButton CancelButton;

    [AutoBind]
    public GameObject ExitLabel;
    [AutoBind]
    public GameObject DissolveLabel;

    [AutoBind]
    public GameObject PromotionUIRoot;

    [AutoBind]
    public GameObject ToCEO;
    [AutoBind]
    public GameObject ToVP;
    [AutoBind]
    public GameObject ToStaff;

    [AutoBind]
    public UILabel NameLabel;
    [HideInInspector]
    public event Action<GuildMemberDetailInfoUIController,bool> EventOnConfirmButtonClick;
    [HideInInspector]
    public event Action EventOnCancelButtonClick;
    public void Awake()
    {
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(CancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    /// <summary>
    /// GuildTitle_Invalid selects the exit message, and unrecognised titles fall back to the staff
    /// message. ctrl must be non-null, because its member name is read.
    /// </summary>
    internal void ShowTip(GuildTitle guildTitle, GuildMemberDetailInfoUIController ctrl, bool isDismiss = false)
    {
        gameObject.SetActive(true);
        mIsDismiss = isDismiss;
        switch (guildTitle)
        {
            case GuildTitle.GuildTitle_CEO:
                ShowCEO();
                break;
            case GuildTitle.GuildTitle_VP:
                ShowVP();
                break;
            case GuildTitle.GuildTitle_Staff:
                ShowStaff();
                break;
            case GuildTitle.GuildTitle_Invalid:
                ShowBFire();
                break;
            default:
                ShowStaff();
                break;
        }

        // Set after the Show call, because the HideAll inside that call hides NameLabel, which
        // SetMemberName then shows again.
        mGuildMemberDetailInfoUIController = ctrl;
        SetMemberName(mGuildMemberDetailInfoUIController);
    }

    /// <summary>
    /// Leaves the stored member controller unchanged, so confirm passes whatever the last titled
    /// ShowTip stored, or null if none has run.
    /// </summary>
    internal void ShowTip()
    {
        gameObject.SetActive(true);
        HideAll();
        DissolveLabel.gameObject.SetActive(true);
        mIsDismiss = true;
    }

    private void SetMemberName(GuildMemberDetailInfoUIController mGuildMemberDetailInfoUIController)
    {
        NameLabel.gameObject.SetActive(true);
        NameLabel.text = mGuildMemberDetailInfoUIController.proGuildMemberInfo.Name;
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    private void ShowBFire()
    {
        HideAll();
        PromotionUIRoot.SetActive(true);
        ExitLabel.SetActive(true); 
    }

    private void ShowStaff()
    {
        HideAll();
        PromotionUIRoot.SetActive(true);
        ToStaff.SetActive(true); 
    }

    private void ShowVP()
    {
        HideAll();
        PromotionUIRoot.SetActive(true);
        ToVP.SetActive(true);
    }

    private void ShowCEO()
    {
        HideAll();
        PromotionUIRoot.SetActive(true);
        ToCEO.SetActive(true);
    }

    /// <summary>
    /// Resets every message object and the name label so each Show starts from a blank dialog; the
    /// dismiss flag is not touched.
    /// </summary>
    private void HideAll()
    {
        ExitLabel.SetActive(false);
        DissolveLabel.SetActive(false);

        PromotionUIRoot.SetActive(false);
        ToCEO.SetActive(false);
        ToVP.SetActive(false);
        ToStaff.SetActive(false);
        NameLabel.gameObject.SetActive(false);
    }

    public override void ClearContext()
    {
        EventOnConfirmButtonClick = null;
        EventOnCancelButtonClick = null;
        base.ClearContext();
    }

    /// <summary>
    /// Reports the stored member and flag without resetting them, so repeated clicks report the
    /// same pair.
    /// </summary>
    void OnConfirmButtonClick(GameObject go)
    {
        if (EventOnConfirmButtonClick != null)
        {
            EventOnConfirmButtonClick(mGuildMemberDetailInfoUIController, mIsDismiss);
        }
    }

    void OnCancelButtonClick(GameObject go)
    {
        if (EventOnCancelButtonClick != null)
        {
            EventOnCancelButtonClick();
        }
    }

}
