/*
 * Picks which management controls a guild member panel shows, based on the viewer's own guild
 * title and the selected member's TitleId, and forwards button clicks as parameterless events.
 * SwitchModeWithPosition chooses a mode string and hands it to SwitchMode. SwitchMode first hides
 * every root and button through ModeClear, then turns on only the ones that mode needs. Several
 * buttons share one event: both fire buttons raise EventOnBFireButtonClick and all three check
 * buttons raise EventOnCheckButtonClick, so subscribers cannot tell which copy was pressed.
 */
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

public class GuildMemberManageUIController : UIControllerBase
{
    /// <summary>
    /// Current mode key. SwitchModeWithPosition overwrites it on every call, and SwitchMode falls
    /// back to the staff view for any key it does not recognise.
    /// </summary>
    private string _mode = "Staff";

    [UnityEngine.HideInInspector]
    public event System.Action EventOnBFireButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnDemiseButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnPromotionButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnDemotionButtonClick;

    [UnityEngine.HideInInspector]
    public event System.Action EventOnCheckButtonClick;
    #region UI Variables

    [AutoBind]
    public GameObject CEORoot;
    [AutoBind]
    public GameObject VPRoot;
    [AutoBind]
    public GameObject StaffRoot;
    [AutoBind]
    public UIButton BFireButton;
    [AutoBind]
    public UIButton BFireButton02;
    [AutoBind]
    public UIButton CheckButton01;
    [AutoBind]
    public UIButton CheckButton03;
    [AutoBind]
    public UIButton CheckButton02;
    [AutoBind]
    public UIButton DemotionButton;
    [AutoBind]
    public UIButton PromotionButton; 
    [AutoBind]
    public UIButton DemiseButton;

    #endregion

    /// <summary>
    /// Hooks each bound button to its click handler. The duplicate fire and check buttons are wired
    /// to the same handlers, so every visible copy behaves alike.
    /// </summary>
    public void Awake()
    {
        UIEventListener.Get(BFireButton.gameObject).onClick += OnBFireButtonClick;
        UIEventListener.Get(BFireButton02.gameObject).onClick += OnBFireButtonClick;

        UIEventListener.Get(CheckButton01.gameObject).onClick += OnCheckButtonClick;
        UIEventListener.Get(CheckButton02.gameObject).onClick += OnCheckButtonClick;
        UIEventListener.Get(CheckButton03.gameObject).onClick += OnCheckButtonClick;

        UIEventListener.Get(DemotionButton.gameObject).onClick += OnDemotionButtonClick;
        UIEventListener.Get(PromotionButton.gameObject).onClick += OnPromotionButtonClick;
        UIEventListener.Get(DemiseButton.gameObject).onClick += OnDemiseButtonClick;
    }


    /// <summary>
    /// Only a CEO viewer gets a CEO mode, split by the member's TitleId: 2 gives CEO_VP and
    /// anything else gives CEO_Staff. A VP viewer gets VP_Staff only when the member's TitleId is
    /// 3. Every other pairing, including a VP viewing TitleId 2, drops to the Staff mode, which
    /// shows just a check button.
    /// </summary>
    internal void SwitchModeWithPosition(ProGuildMemberInfo proGuildMemberInfo)
    {
        GuildTitle myTitle = GameClient.instance.playerContext.GuildCtx.guildTitle;
        if (myTitle == GuildTitle.GuildTitle_CEO)
        {
            if (proGuildMemberInfo.TitleId == 2)
            {
                _mode = "CEO_VP";
            }
            else
            {
                _mode = "CEO_Staff";
            }
        }
        else if (myTitle == GuildTitle.GuildTitle_VP && proGuildMemberInfo.TitleId == 3)
        {
            _mode = "VP_Staff";
        }
        else
        {
            _mode = "Staff";
        }
        SwitchMode(_mode);
    }

    private void SwitchMode(string mode)
    {
        // Clearing first keeps the panel consistent when it is reused for another member; without
        // it, buttons from the previous mode would stay active alongside the new ones.
        ModeClear();

        switch (mode)
        {
            // CEO_VP and CEO_Staff share the CEO root and the fire, check and demise buttons, and
            // differ only in showing demotion versus promotion.
            case "CEO_VP":
                ShowCEO();
                SetCEO_VPMode();
                break;
            case "CEO_Staff":
                ShowCEO();
                SetStaffMode();
                break;
            case "VP_Staff":
                ShowVP();
                break;
            case "Staff":
                ShowStaff();
                break;
            default:
                ShowStaff();
                break;
        }
    }

    private void ShowCEO()
    {
        CEORoot.SetActive(true);
    }

    /// <summary>
    /// The VP and staff views use their own copies of the check and fire buttons under separate
    /// roots, not the ones SetCEO_VPMode and SetStaffMode enable.
    /// </summary>
    private void ShowVP()
    {
        VPRoot.SetActive(true);

        CheckButton02.gameObject.SetActive(true);
        BFireButton02.gameObject.SetActive(true);
    }

    private void ShowStaff()
    {
        StaffRoot.SetActive(true);

        CheckButton03.gameObject.SetActive(true);
    }

    private void SetCEO_VPMode()
    {
        BFireButton.gameObject.SetActive(true);

        CheckButton01.gameObject.SetActive(true);

        DemotionButton.gameObject.SetActive(true);

        DemiseButton.gameObject.SetActive(true);
    }

    private void SetStaffMode()
    {
        BFireButton.gameObject.SetActive(true);

        CheckButton01.gameObject.SetActive(true);

        PromotionButton.gameObject.SetActive(true);

        DemiseButton.gameObject.SetActive(true);
    }

    private void ModeClear()
    {
        BFireButton.gameObject.SetActive(false);
        BFireButton02.gameObject.SetActive(false);

        CheckButton01.gameObject.SetActive(false);
        CheckButton02.gameObject.SetActive(false);
        CheckButton03.gameObject.SetActive(false);

        DemotionButton.gameObject.SetActive(false);
        PromotionButton.gameObject.SetActive(false);
        DemiseButton.gameObject.SetActive(false);

        CEORoot.SetActive(false);
        VPRoot.SetActive(false);
        StaffRoot.SetActive(false);
    }

    //OnButtonClick

    void OnBFireButtonClick(GameObject go)
    {
        // The null check makes a click with no subscriber a no-op; the clicked GameObject is
        // ignored.
        if (EventOnBFireButtonClick != null)
        {
            EventOnBFireButtonClick();
        }
    }

    void OnDemiseButtonClick(GameObject go)
    {
        if (EventOnDemiseButtonClick != null)
        {
            EventOnDemiseButtonClick();
        }
    }

    void OnPromotionButtonClick(GameObject go)
    {
        if (EventOnPromotionButtonClick != null)
        {
            EventOnPromotionButtonClick();
        }
    }

    void OnDemotionButtonClick(GameObject go)
    {
        if (EventOnDemotionButtonClick != null)
        {
            EventOnDemotionButtonClick();
        }
    }

    void OnCheckButtonClick(GameObject go)
    {
        if (EventOnCheckButtonClick != null)
        {
            EventOnCheckButtonClick();
        }
    }
}
