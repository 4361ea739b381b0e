/*
 * Turns a close-button click into the eventOnCloseButtonClick event, which does nothing when no
 * handler is attached.
 */
using Quaterex.ProjectM.Core;
using System;
using UnityEngine;

public class DaoChangUIExplainInfoController : UIControllerBase
{
    #region UI定义

    /// <summary>
    /// 玩法说明窗口 - 关闭按钮
    /// </summary>
    [AutoBind]
    public UIButton ExplainInfoCloseButton;

    #endregion //UI定义

    #region 事件定义

    /// <summary>
    /// 关闭按钮点击事件
    /// </summary>
	[HideInInspector]
    public event Action eventOnCloseButtonClick;

    #endregion //事件定义

    private void Awake()
    {
        // Registered once per Awake, so the button click reaches OnCloseButtonClick for the
        // object's lifetime.
        UIEventListener.Get(ExplainInfoCloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    public override void ClearContext()
    {
        // Only the subscribers are dropped; the button's link to OnCloseButtonClick stays in
        // place.
        this.eventOnCloseButtonClick = null;
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if(null != this.eventOnCloseButtonClick)
        {
            this.eventOnCloseButtonClick();
        }
    }
}
