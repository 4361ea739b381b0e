/*
 * Action bar for one level with fight, sweep and close buttons. SetLevelInfo stores the level that
 * the fight and sweep events report, so it must be called before those buttons are used; close
 * reports nothing. Hide and Show only toggle the whole object.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// 剧先庄关卡中的Button操作界面
/// </summary>
public class JuXianZhuangLevelActionUIController : UIControllerBase 
{
    [AutoBind]
    public UIButton ButtonFight;

    [AutoBind]
    public UIButton ButtonSweep;

    [AutoBind]
    public UIButton ButtonClose;

    [HideInInspector]
    public event Action<ProJuxianzhuangLevelInfo> eventOnButtonFightClick;

    [HideInInspector]
    public event Action<ProJuxianzhuangLevelInfo> eventOnButtonSweepClick;

    [HideInInspector]
    public event Action eventOnButtonCloseClick;

    private ProJuxianzhuangLevelInfo _levelInfo;

    void Awake()
    {
        UIEventListener.Get(ButtonClose.gameObject).onClick += OnButtonCloseClick;
        UIEventListener.Get(ButtonFight.gameObject).onClick += OnButtonFightClick;
        UIEventListener.Get(ButtonSweep.gameObject).onClick += OnButtonSweepClick;
    }

    /// <summary>
    /// Removes all subscribers of the three events. The button bindings from Awake remain, so later
    /// clicks raise nothing.
    /// </summary>
    public override void ClearContext()
    {
        eventOnButtonCloseClick = null;
        eventOnButtonFightClick = null;
        eventOnButtonSweepClick = null;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetLevelInfo(ProJuxianzhuangLevelInfo levelInfo)
    {
        _levelInfo = levelInfo;
    }

    #region Event Fire Out

    void OnButtonFightClick(GameObject go)
    {
        if (eventOnButtonFightClick != null)
        {
            // Sends the level stored by the most recent SetLevelInfo.
            eventOnButtonFightClick(_levelInfo);
        }
    }

    void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
        {
            eventOnButtonCloseClick();
        }
    }

    void OnButtonSweepClick(GameObject go)
    {
        if (eventOnButtonSweepClick != null)
        {
            eventOnButtonSweepClick(_levelInfo);
        }
    }   

    #endregion   
}
