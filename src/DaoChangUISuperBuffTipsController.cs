/*
 * Shows and hides a confirm tip with a scale tween and forwards the confirm button click to
 * eventOnConfirmButtonClick.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using System;
using UnityEngine;

public class DaoChangUISuperBuffTipsController : UIControllerBase
{
    [HideInInspector]
    public event Action eventOnConfirmButtonClick;

    [AutoBind]
    public UIButton SuperBuffTipsConfirmButton;

    private void Awake()
    {
        UIEventListener.Get(SuperBuffTipsConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    public override void ClearContext()
    {
        eventOnConfirmButtonClick = null;
    }

    public void Show()
    {
        TweenScale ts = this.gameObject.GetComponent<TweenScale>();
        // Setting the tween's start scale before activation keeps the panel from appearing at its
        // old scale first.
        this.gameObject.transform.localScale = ts.from;
        this.gameObject.SetActive(true);
        // Resetting restarts the tween, so every Show replays it from the beginning.
        ts.ResetToBeginning();
        ts.enabled = true;
    }

    public void Hide()
    {
        TweenScale ts = this.gameObject.GetComponent<TweenScale>();
        // The tween is disabled before deactivation so it stops wherever it was.
        ts.enabled = false;
        this.gameObject.SetActive(false);
    }

    private void OnConfirmButtonClick(GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }
}
