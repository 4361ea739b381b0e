/*
 * Express-task window that shows sub-panels (start, select, detail, award) chosen by a mode string
 * and raises events for its return, main and explain buttons. Each mode change hides all four
 * sub-panels and the info panel, then shows the ones that mode needs; two modes show a pair of
 * panels. The info panel is shown or hidden separately through ShowExpressageInofUI.
 */
using System;
using UnityEngine;

public class SFExpressageUIController : UIControllerBase {
    /// <summary>
    /// Last mode applied by SwitchMode; because it is public, setting it from outside makes the
    /// next SwitchMode to that same mode do nothing.
    /// </summary>
    public string CurrMode;    


    [AutoBind]
    public SFTaskStartRootUIController TaskStartRoot;
    [AutoBind]
    public SFTaskSelectRootUIController TaskSelectRoot;
    [AutoBind]
    public SFTaskDetailRootUIController TaskDetailRoot;
    [AutoBind]
    public SFTaskAwardRootUIController TaskAwardRoot;
    [AutoBind]
    public GameObject SFExpressageInfoRoot;
    [AutoBind]
    public UIButton ReturnButton;
    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UIButton ExplainButton;

    #region 事件
    [HideInInspector]
    public event Action EventOnReturnButtonClick;

    [HideInInspector]
    public event Action EventOnMainUIButtonClick;

    [HideInInspector]
    public event Action EventOnExplainButtonClick;
    #endregion

    #region 常规方法
    private void Awake() {
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ExplainButton.gameObject).onClick += OnExplainButtonClick;
    }

    public override void ClearContext() {
        EventOnReturnButtonClick = null;
        EventOnMainUIButtonClick = null;
        EventOnExplainButtonClick = null;
    }

    /// <summary>
    /// A call with the current mode returns early and leaves every panel, including the info panel,
    /// as it is.
    /// </summary>
    public void SwitchMode(string mode) {
        if (CurrMode == mode)
            return;
        CurrMode = mode;
        TaskStartRoot.gameObject.SetActive(false);
        TaskDetailRoot.gameObject.SetActive(false);
        TaskSelectRoot.gameObject.SetActive(false);
        TaskAwardRoot.gameObject.SetActive(false);
        //默认不显示任务信息UI
        SFExpressageInfoRoot.gameObject.SetActive(false);
        switch (mode) {
            case "ExpressageStart": //刚进入界面时
                TaskStartRoot.gameObject.SetActive(true);
                break;
            case "TaskSelect": //选择任务
                TaskSelectRoot.gameObject.SetActive(true);
                break;
            case "TaskDetail": //任务信息界面
                // Detail mode keeps the select panel visible beneath the detail panel.
                TaskSelectRoot.gameObject.SetActive(true);
                TaskDetailRoot.gameObject.SetActive(true);
                break;
            case "TaskAward": //任务完成后的奖励  
                // Award mode shows the award panel on top of the start panel.
                TaskStartRoot.gameObject.SetActive(true);
                TaskAwardRoot.gameObject.SetActive(true);
                break;
            default:
                // An unknown mode logs an error and falls back to the start panel, while CurrMode
                // still holds the unknown string.
                Debug.LogError("SFExpressageUIController::SwitchMode    mode Error!");
                TaskStartRoot.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 显示任务信息界面
    /// </summary>
    public void ShowExpressageInofUI(bool isShow)
    {
        SFExpressageInfoRoot.gameObject.SetActive(isShow);
    }

    #endregion

    #region 事件回调

    private void OnReturnButtonClick(GameObject go) {
        if(EventOnReturnButtonClick!=null)
            EventOnReturnButtonClick();
    }

    private void OnMainUIButtonClick(GameObject go) {
        if(EventOnMainUIButtonClick!=null)
            EventOnMainUIButtonClick();
    }

    private void OnExplainButtonClick(GameObject go)
    {
        if (EventOnExplainButtonClick != null)
            EventOnExplainButtonClick();
    }
    #endregion


}
