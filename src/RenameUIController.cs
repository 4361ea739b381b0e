/*
 * Rename dialog with two layouts: a normal one with confirm, close and a text input, and a
 * user-guide one with begin, random-name and its own input. SetMode picks the layout. Confirm and
 * begin both raise EventOnConfirmButtonClick with the text of whichever input the current mode
 * uses. The random-name button only raises an event, and SetRandomName writes a supplied name into
 * the user-guide input.
 */
using System;
using UnityEngine;

public class RenameUIController : UIControllerBase
{
    /// <summary>
    /// Last mode passed to SetMode; only "UserGuide" is treated specially.
    /// </summary>
    private string _mode;    
    [AutoBind]
    public GameObject NormalReNameRoot;
    [AutoBind]
    public GameObject UserGuideReNameRoot;

    //更名系统
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIInput RenameInput;

    //userguide
    [AutoBind]
    public UIButton BeginButton;
    [AutoBind]
    public UIButton RandomReNameButton;
    [AutoBind] 
    public UIInput UserGuideReName;

    #region 事件
    [HideInInspector]
    public event Action<string> EventOnConfirmButtonClick;
    [HideInInspector]
    public event Action EventOnCloseButtonClick;
    [HideInInspector]
    public event Action EventOnRandomReNameButtonClick;

    #endregion


    /// <summary>
    /// Both layouts start hidden, so nothing is visible until SetMode runs; BeginButton shares the
    /// confirm handler.
    /// </summary>
    private void Awake() {
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
        UIEventListener.Get(BeginButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(RandomReNameButton.gameObject).onClick += OnRandomReNameButtonClick;
        NormalReNameRoot.gameObject.SetActive(false);
        UserGuideReNameRoot.gameObject.SetActive(false);
    }

    public override void ClearContext() {
        EventOnConfirmButtonClick = null;
        EventOnCloseButtonClick = null;
        EventOnRandomReNameButtonClick = null;
    }

    public void SetMode(string mode) {
        _mode = mode;
        // Any string other than "UserGuide", including null, selects the normal layout.
        if(_mode == "UserGuide")
        {
            NormalReNameRoot.gameObject.SetActive(false);
            UserGuideReNameRoot.gameObject.SetActive(true);
        }
        else
        {
            NormalReNameRoot.gameObject.SetActive(true);
            UserGuideReNameRoot.gameObject.SetActive(false);
        }
    }

    public string GetMode() {
        return _mode;
    }
    
    /// <summary>
    /// 设置改名界面的名字
    /// </summary>
    public void SetRandomName(string newName)
    {
        // Only the user-guide input changes; RenameInput keeps its text.
        UserGuideReName.value = newName;
    }

    #region 事件回调
    private void OnConfirmButtonClick(GameObject go) {
        if (EventOnConfirmButtonClick != null)
        {
            // The input is chosen by _mode at click time, not by which button was pressed.
            if(_mode == "UserGuide")
            {
                EventOnConfirmButtonClick(UserGuideReName.value);
            }
            else
            {
                EventOnConfirmButtonClick(RenameInput.value);
            }
        }
    }
    private void OnCloseButtonClick(GameObject go) {
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    private void OnRandomReNameButtonClick(GameObject go)
    {
        if (EventOnRandomReNameButtonClick != null) {
            EventOnRandomReNameButtonClick();
        }
    }
    #endregion

}
