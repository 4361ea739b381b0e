/*
 * Dialog with a continue button and a stay-here button; Awake routes each click to its own event,
 * and ClearContext drops both events' subscribers so the handlers then do nothing.
 */
using System;
using UnityEngine;

public class PveInstanceNextUnlockUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ContinueButton;

    [AutoBind]
    public UIButton StayHereButton;

    [HideInInspector]
    public event Action eventOnContinueButtonClick;
    [HideInInspector]
    public event Action eventOnStayHereButtonClick;

    void Awake()
    {
        UIEventListener.Get(ContinueButton.gameObject).onClick += OnContinueButtonClick;
        UIEventListener.Get(StayHereButton.gameObject).onClick += OnStayHereButtonClick;
    }

    public override void ClearContext()
    {
        eventOnStayHereButtonClick = null;
        eventOnContinueButtonClick = null;
    }

    private void OnContinueButtonClick(GameObject go)
    {
        if (eventOnContinueButtonClick != null)
        {
            eventOnContinueButtonClick();
        }
    }

    private void OnStayHereButtonClick(GameObject go)
    {
        if (eventOnStayHereButtonClick != null)
        {
            eventOnStayHereButtonClick();
        }
    }
}
