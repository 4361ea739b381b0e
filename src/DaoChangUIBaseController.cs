/*
 * Drives the shared DaoChang screen frame. Its return, info and main-UI buttons are hooked in
 * Awake and re-raised as three public events. ClearContext removes the subscribers from all three
 * events.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;

public class DaoChangUIBaseController : UIControllerBase
{
    [AutoBindAttribute]
    public UIButton ReturnButton;
    [AutoBindAttribute]
    public UIButton InfoButton;
    [AutoBindAttribute]
    public UIButton MainUIButton;

    [HideInInspector]
    public event Action eventOnReturnButtonClick;
    [HideInInspector]
    public event Action eventOnInfoButtonClick;
    [HideInInspector]
    public event Action eventOnMainUIButtonClick;

    void Awake()
    {
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(InfoButton.gameObject).onClick += OnInfoButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;


    }

    /// <summary>
    /// Drops every subscriber, so a new owner must subscribe again after this call.
    /// </summary>
    public override void ClearContext()
    {
        eventOnInfoButtonClick = null;
        eventOnReturnButtonClick = null;
        eventOnMainUIButtonClick = null;
    }
    #region Click
    void OnInfoButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnInfoButtonClick != null)
        {
            eventOnInfoButtonClick();
        }
    }

    void OnReturnButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnReturnButtonClick != null)
        {
            eventOnReturnButtonClick();
        }
    }

    void OnMainUIButtonClick(UnityEngine.GameObject go)
    {
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }

    #endregion
}
