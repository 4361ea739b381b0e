/*
 * Shows a dialog of obtained items, either as an icon list or as a text message, and closes it on
 * a confirm or background click. The caller picks the mode by calling one of the SetupForStart
 * overloads before the task starts. Loading then creates the layer, collects sprites in icon mode,
 * binds the controller once and fills the view. Filling the view and each click may launch a
 * configured user guide, and eventOnUserGuideEnd holds the step that pauses that guide when the
 * dialog ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using SceneManager = Quaterex.ProjectM.Core.SceneManager;

namespace Quaterex.ProjectM.Tasks
{
    internal class GetItemUITask : UITaskBase
    {
        private List<ProDropItemInfo> _itemList;
        private string _itemMsg;
        /// <summary>
        /// Holds "IconMode" or "MsgMode" from whichever SetupForStart ran last; while it is null,
        /// no sprites are collected and the view gets neither list nor message.
        /// </summary>
        private string _mode;
        /// <summary>
        /// Invoked on a confirm or background click and then cleared, so it runs at most once per
        /// setup.
        /// </summary>
        private Action _onConfirmButtonClickAction;

        /// <summary>
        /// Pending steps to run when the dialog ends, added each time a user guide is launched from
        /// here; OnUserGuideEnd runs and clears them, and OnStop and OnPause drop them unrun.
        /// </summary>
        private event Action eventOnUserGuideEnd;


        public GetItemUITask()
            : base(typeof(GetItemUITask).Name)
        {
        }

        /// <summary>
        /// The list feeds both sprite collection and the view, so it must be non-null before
        /// loading starts, or the foreach in CollectAllSpriteForLoadDynamicRes throws.
        /// </summary>
        public void SetupForStart(List<ProDropItemInfo> itemList, Action onConfirmButtonClickAction = null)
        {
            _itemList= itemList;
            _onConfirmButtonClickAction = onConfirmButtonClickAction;
            _mode = "IconMode";
        }

        public void SetupForStart(String msg, Action onConfirmButtonClickAction = null)
        {
            _itemMsg = msg;
            _onConfirmButtonClickAction = onConfirmButtonClickAction;
            _mode = "MsgMode";
        }

        protected override bool OnStart()
        {

            Debug.Log("GetItemUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {

            Debug.Log("GetItemUITask::OnStop");
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("GetItemUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("GetItemUITask::OnPause");
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("GetItemUITask::OnLoadResComplete");

            // The lookup and event binding run only while no controller is cached, so repeated
            // loads do not subscribe the click handlers again.
            if (_getItemUiCtrl == null)
            {
                var components = _uiLayer.GetComponentsInChildren<GetItemUIController>(true);
                if (components.Length == 0)
                {
                    throw new Exception("GetItemUIController can not find");
                }
                _getItemUiCtrl = components[0];
                _getItemUiCtrl.EventOnConfirmButtonClick += OnConfirmButtonClick;
                _getItemUiCtrl.EventOnBackgroundClick += OnBackGroundClick;
            }
            // A depth of -1 means the layer is not on the scene stack, so a reload does not stack
            // it twice.
            if (SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("GetItemUI", ScreenLayerType.UI,
                                                         new [] { ResourcePathHelper.GetResPath("GetItemUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("GetItemUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Only icon mode needs sprites. Items whose lookup fails or yields an empty path are
            // skipped, and duplicates collapse: two items that resolve to the same path P add a
            // single SpriteInfo under P.
            if (_mode == "IconMode")
            {
                foreach (var item in _itemList)
                {
                    var spritePath = default(string);
                    var spriteName = default(string);
                    bool result = false;
                    if (PlayerContext.GetDetailFromDropItemInfo(item, out spritePath, out spriteName, ref result))
                    {
                        if (string.IsNullOrEmpty(spritePath))
                        {
                            continue;
                        }

                        if (spriteDict.ContainsKey(spritePath) == false)
                        {
                                //在链表中找不到相应的Path就添加进去
                                SpriteInfo oneSpInfo = new SpriteInfo(spritePath);
                                spriteDict.Add(spritePath, oneSpInfo);
                            }
                        }
                }
        }


        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The switch picks what to show; the effect and the user-guide check below run in
            // every mode, including an unset one.
            switch (_mode)
            {
                case"IconMode":
                    _getItemUiCtrl.InitWithList(_itemList, _spriteDict);
                    break;
                case"MsgMode":
                    _getItemUiCtrl.InitWithItemMsg(_itemMsg);
                    break;
                default:
                    break;
            }
          
            _getItemUiCtrl.SetGetItemUIEffect();
            // A guide configured for this task's location and flagged to start on UI loading is
            // launched with callbacks that block and later unblock UI input.
            ConfUserGuideData conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GetItemUITask).Name));

            if (conf != null && conf.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(conf, null,
                        () =>
                        {
                            BlockUIInput();
                        },
                        () =>
                        {
                            UnblockUIInput();
                        });

                // Each launch adds another handler, and all of them run together in
                // OnUserGuideEnd.
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        private void OnConfirmButtonClick()
        {

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Ending the guide before Pause lets the pending handlers pause UserGuideUITask and
            // may launch a click-activated guide; the callback runs last, after the dialog is
            // paused.
            OnUserGuideEnd();
            Pause();
            if (_onConfirmButtonClickAction != null)
            {
                _onConfirmButtonClickAction();
                _onConfirmButtonClickAction = null;
            }
        }

        /// <summary>
        /// Follows the same sequence as a confirm click, so tapping outside the dialog also fires
        /// the confirm callback.
        /// </summary>
        private void OnBackGroundClick()
        {
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            Pause();
            if (_onConfirmButtonClickAction != null)
            {
                _onConfirmButtonClickAction();
                _onConfirmButtonClickAction = null;
            }
        }

        protected override void OnUserGuideEnd()
        {
            // The pending handlers run and are cleared first, so a handler added below for a
            // click-activated guide is kept for the next end instead of firing at once.
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData conf = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(GetItemUITask).Name));

            if (conf != null && conf.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(conf, null,
                        () =>
                        {
                            BlockUIInput();
                        },
                        () =>
                        {
                            UnblockUIInput();
                        });

                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Typed view of the base _uiCtrl; the as-cast yields null until a GetItemUIController is
        /// assigned, which is what the lookup in OnLoadResComplete tests for.
        /// </summary>
        protected GetItemUIController _getItemUiCtrl
        {
            get
            {
                return _uiCtrl as GetItemUIController;
            }

            set
            {
                _uiCtrl = value;
            }
        }
    }
}
