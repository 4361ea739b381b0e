/*
 * Shows a reconnect prompt with a message and two buttons, retry and return to login, whose clicks
 * are raised as events for the caller. EnableButton chooses which of the two buttons are visible.
 */
using System;
using UnityEngine;

public class ReloginUIController : UIControllerBase {
    [AutoBind]
    public UILabel MessageLabel;
    [AutoBind]
    public UIButton RetryButton;
    [AutoBind]
    public UIButton Return2LoginButton;

    [HideInInspector]
    public event Action EventOnReturn2LoginButtonClick;

    [HideInInspector]
    public event Action EventOnRetryButtonClick;

    private void Awake() {
        UIEventListener.Get(RetryButton.gameObject).onClick += OnRetryButtonClick;
        UIEventListener.Get(Return2LoginButton.gameObject).onClick += OnReturn2LoginButtonClick;
    }

    /// <summary>
    /// Drops all subscribers; the NGUI listeners added in Awake stay attached.
    /// </summary>
    public override void ClearContext() {
        EventOnRetryButtonClick = null;
        EventOnReturn2LoginButtonClick = null;
    }


    public void SetMessage(string msg)
    {
        MessageLabel.text = msg;
    }

    /// <summary>
    /// A hidden button cannot be clicked, so turning one off also stops its event from firing.
    /// </summary>
    public void EnableButton(bool enableRetry,bool enableReturn)
    {
        RetryButton.gameObject.SetActive(enableRetry);
        Return2LoginButton.gameObject.SetActive(enableReturn);
    }

    private void OnReturn2LoginButtonClick(GameObject go) {
        if (EventOnReturn2LoginButtonClick != null) {
            EventOnReturn2LoginButtonClick();
        }
    }
    private void OnRetryButtonClick(GameObject go) {
        if (EventOnRetryButtonClick != null) {
            EventOnRetryButtonClick();
        }
    }
}
