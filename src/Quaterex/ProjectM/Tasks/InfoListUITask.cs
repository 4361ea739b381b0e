/*
 * Shows a list of text lines in its own prefab layer and closes by pausing itself. The caller
 * supplies the lines through SetupForStart. Once the layer's resources are loaded, the controller
 * is found, its close event is wired, and the lines are pushed to it. No sprites or cached data
 * are involved, so each view update simply hands the stored list to the controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class InfoListUITask : UITaskBase
    {
        #region 变量

        /// <summary>
        /// The task's own copy of the caller's lines. SetupForStart replaces its contents but never
        /// the list reference.
        /// </summary>
        private List<string> _infoList = new List<string>();
        #endregion

        #region 方法

        private InfoListUIController _baseController
        {
            get
            {
                return _uiCtrl as InfoListUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        #endregion

        public InfoListUITask() : base(typeof(InfoListUITask).Name)
        {
        }

        #region 界面UI控制逻辑
        /// <summary>
        /// Copies the items, so later edits to the caller's list do not change what is shown. A
        /// null list makes AddRange throw ArgumentNullException.
        /// </summary>
        public void SetupForStart(List<string> infoList)
        {
            _infoList.Clear();
            _infoList.AddRange(infoList);
        }

        
        #endregion

        #region 资源加载

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("InfoListUIPrefab", ScreenLayerType.UI, new string[1] { ResourcePathHelper.GetResPath("InfoListUIPrefab") });
            
            _uiLayer.events += OnLayerLoadFinished;
        }
        #endregion

        #region 动态资源加载
        protected override void UpdateDynamicDataCacheImpl()
        { 

        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }
        #endregion

        #region 资源加载结束可以初始化界面
        protected override void OnLoadResComplete()
        {
            Debug.Log("InfoListUITask::OnLoadResComplete");
            var sceneMnger = SceneManager.instance;
            sceneMnger.PushStack(_uiLayer);
            // Event wiring happens only when no controller is cached yet, so the close handler is
            // subscribed once.
            if (_baseController == null)
            {
                InfoListUIController[] gc = _uiLayer.GetComponentsInChildren<InfoListUIController>(true);
                if (gc.Length == 0)
                {
                    throw new Exception("InfoListUIController can not find");
                }

                _baseController = gc[0];
                _baseController.eventOnCloseButtonClick += OnCloseButtonClick;
            }

            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }
        #endregion


        #region 传入动态Data并更新界面


        #endregion
        /// <summary>
        /// After the LoadOk event for this layer, unsubscribes from the layer's events unless the
        /// task is already Stopped. Every event, whatever its layer, then rechecks whether all
        /// resources are done and, if so, runs OnLoadResComplete.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name)
            {
                if (eventName == ScreenLayerEvent.LoadOk)
                {
                    if (state != TaskState.Stopped)
                        _uiLayer.events -= OnLayerLoadFinished;
                }
            }
            if (CheckLoadResComplete())
                OnLoadResComplete();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _baseController.UpdateInfoItems(_infoList);
        }

        protected override bool IsNeedReloadDynamicRes()
        { return true; }

        protected override bool IsNeedUpdateDynamicDataCache()
        { return false; }
        #region 按钮事件


        /// <summary>
        /// Plays the common button sound and then pauses the task rather than stopping it.
        /// </summary>
        public void OnCloseButtonClick()
        {
            if (state != TaskState.Running || boc)
            {
                return;
            }

            Quaterex.ProjectM.CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");
            Pause();
        }
        #endregion
    }
}
