/*
 * Help panel for kongfu robbing whose only behaviour is its close button: a press raises
 * eventOnKongRobHelpInfoButtonCloseClick, and ClearContext drops every subscriber to it.
 */
using Quaterex.ProjectM.Core;
using System;
using UnityEngine;

public class KongfuRobHelpInfoUIController : UIControllerBase
{
    [AutoBind]
    public UIButton ButtonClose;

    [HideInInspector]
    public event Action eventOnKongRobHelpInfoButtonCloseClick;

    private void Awake()
    {
        UIEventListener.Get(ButtonClose.gameObject).onClick += OnKongfuRobHelpInfoButtonCloseClick;
    }

    public override void ClearContext()
    {
        eventOnKongRobHelpInfoButtonCloseClick = null;
    }

    private void OnKongfuRobHelpInfoButtonCloseClick(GameObject go)
    {
        if (eventOnKongRobHelpInfoButtonCloseClick != null)
        {
            eventOnKongRobHelpInfoButtonCloseClick();
        }
    }
}
