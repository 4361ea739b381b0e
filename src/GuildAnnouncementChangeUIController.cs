/*
 * Popup for editing the guild announcement: close and confirm are forwarded as events, confirm
 * carrying the current input text, and ClearContext drops both subscribers before the base
 * clearing runs.
 */
using UnityEngine;
using System;

public class GuildAnnouncementChangeUIController : UIControllerBase 
{
    [AutoBind]
    public UIButton CloseButton;
    
    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UIInput AnnouncementChangeInput;

    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;

    [HideInInspector]
    public event System.Action<string> EventOnConfirmButton;

    public void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButton;
    }

    public override void ClearContext()
    {
        EventOnCloseButtonClick = null;
        EventOnConfirmButton = null;

        base.ClearContext();
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick.Invoke();
        }
    }
    private void OnConfirmButton(GameObject go)
    {
        if (EventOnConfirmButton != null)
        {
            // Passes the input's value as typed; no trimming or checks happen here.
            EventOnConfirmButton.Invoke(AnnouncementChangeInput.value);
        }
    }

}
