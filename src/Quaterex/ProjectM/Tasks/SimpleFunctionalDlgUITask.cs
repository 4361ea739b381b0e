/*
 * Runs a small pop-up dialog whose layout is picked by FunctionalDlgType, so several simple
 * dialogs share one prefab and one task. Callers call SetupForStart before starting;
 * OnLoadResComplete hands the stored type, a button handler and the optional label text map to the
 * controller. Any button press pauses the dialog, then passes the button name to the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 简单的功能模块弹出窗设计，通过类型切换来完成展示方式切换。
    /// </summary>
    public class SimpleFunctionalDlgUITask : UITaskBase
    {
        bool blockButton { get { return boc; } }
        /// <summary>
        /// Selects the layout SetupDlgByType builds; the controller interprets each value.
        /// </summary>
        public enum FunctionalDlgType
        {
            SweepCountSelectionDlg,
            RechargeSuccessDlg,
            KongfuRobCountSelectionDlg,
        }

        public SimpleFunctionalDlgUITask()
            : base(typeof(SimpleFunctionalDlgUITask).Name)
        { }

        /// <summary>
        /// Stores the settings OnLoadResComplete reads, so it must run before the task loads; the
        /// label map may be null.
        /// </summary>
        public void SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType type, System.Action<string> onButtonClick, Dictionary<string, string> labelName2TextDic=null)
        {
            _dlgType = type;
            _onButtonClick = onButtonClick;
            _labelName2TextDic = labelName2TextDic;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("SimpleFunctionalDlgUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("SimpleFunctionalDlgUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("SimpleFunctionalDlgUITask::OnLoadResComplete");

            //push layer
            SceneManager sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);

            // The controller is looked up once, but the setup below runs on every load, so a
            // reused task picks up new settings.
            if (_baseController == null)
            {
                SimpleFunctionalDlgUIController[] controllers = _uiLayer.GetComponentsInChildren<SimpleFunctionalDlgUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("SimpleFunctionalDlgUIController can not find");
                }
                _baseController = controllers[0];
            }
            _baseController.SetupDlgByType(_dlgType, OnButtonClick, _labelName2TextDic);

            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        #region button event handle
        void OnButtonClick(string buttonName)
        {
            // Presses are ignored when the task is not running or blockButton is set.
            if (state != TaskState.Running)
            {
                //should not go here or mean a bug here.
                return;
            }

            if (blockButton)
            {
                return;
            }

            // Pause comes first, so the dialog is already paused when the callback runs; with a
            // null callback a press only pauses it.
            Pause();

            if (_onButtonClick != null)
            {
                _onButtonClick(buttonName);
            }
        }
        #endregion

        protected SimpleFunctionalDlgUIController _baseController
        {
            get { return _uiCtrl as SimpleFunctionalDlgUIController; }
            set { _uiCtrl = value; }
        }

        SimpleFunctionalDlgUITask.FunctionalDlgType _dlgType;
        Dictionary<string, string> _labelName2TextDic;//used by RechargeSuccessDlg

        Action<string> _onButtonClick;//按钮响应函数
    }
}
