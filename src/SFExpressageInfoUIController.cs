/*
 * Info panel with a single close button whose click is raised as
 * EventOnExpressageInfoCloseUIButtonClick; HideInfoUI deactivates the panel directly.
 */
using System;
using UnityEngine;

public class SFExpressageInfoUIController : UIControllerBase
{
    public SFExpressageInfoUIController()
    {

    }
    #region 自动绑定
    [AutoBind]
    public UIButton CloseButton;
    #endregion

    #region EVENT
    [HideInInspector]
    public event Action EventOnExpressageInfoCloseUIButtonClick;

    #endregion


    public void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseUIButtonClick;
    }


    public override void ClearContext()
    {
        EventOnExpressageInfoCloseUIButtonClick = null;
    }

    /// <summary>
    /// Deactivates the GameObject this component sits on, so the whole panel disappears.
    /// </summary>
    public void HideInfoUI() {
        gameObject.SetActive(false);
    }


    #region 事件回调
    private void OnCloseUIButtonClick(GameObject go)
    {
        if (EventOnExpressageInfoCloseUIButtonClick != null)
            EventOnExpressageInfoCloseUIButtonClick();
    }
    #endregion
}
