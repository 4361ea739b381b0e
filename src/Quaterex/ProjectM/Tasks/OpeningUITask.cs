/*
 * UI task that shows the opening layer and hands off to a demo battle when the opening ends.
 * StartLoadLayerRes loads OpeningUI. On LoadOk the task stops listening and defers to the base,
 * and OnLoadResComplete pushes the layer, binds the OpeningUIController once and subscribes to its
 * end event. UpdateDynamicDataToViewImpl calls Init so the tween effects are attached. On the end
 * event the task logs an event through DataEyeManger, stops itself and starts DemoPvpBattleTask.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Quaterex.ProjectM.Core; 
using Quaterex.ProjectM.Config;

using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class OpeningUITask : UITaskBase
    {
        public OpeningUITask() : base(MethodInfo.GetCurrentMethod().DeclaringType.Name)
        {
        }

        protected override bool OnStart()
        {
            Debug.Log("AnnouncementUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("AnnouncementUITask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("AnnouncementUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("AnnouncementUITask::OnPause");
            base.OnPause();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            Debug.Log("AnnouncementUITask::StartLoadLayerRes");
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("OpeningUI", ScreenLayerType.UI, new string[]
            {
                ResourcePathHelper.GetResPath("OpeningUI")
            });
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// The opening needs no dynamic sprites.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {

        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("AnnouncementUITask :: OnLayerLoadFinished");
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                // If the task stopped before the layer loaded, it returns before the base handler
                // runs.
                if (state == TaskState.Stopped)
                {
                    return;
                }

                _uiLayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("MallUITask :: OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);
            // The controller is bound once, so reloading does not add the end handler twice.
            if (_openingUIController == null)
            {
                OpeningUIController[] uiCtrl = _uiLayer.GetComponentsInChildren<OpeningUIController>(true);
                if (uiCtrl.Length == 0)
                {
                    throw new System.Exception("ShopUIController can not find");
                }

                _openingUIController = uiCtrl[0];
                _openingUIController.EventOnEndButtonClick += OnEndButtonClick;
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Attaches a PlayTweenEffect component to each entry's object on the first call.
            _openingUIController.Init();
        }

        protected OpeningUIController _openingUIController
        {
            get
            {
                return _uiCtrl as OpeningUIController;
            }
            set
            {
                _uiCtrl = value;
            }
        }

        public void OnEndButtonClick()
        {
            DataEyeManger.instance.OnEvent("UserGuide", "AnimationTitles");
            // This task stops before the battle task starts.
            Stop();

            UITaskManager.Instance.StartUITask<DemoPvpBattleTask>(typeof(DemoPvpBattleTask).Name, (uiTask) =>
            {
                uiTask.SetupForStart();
            });
        }
    }
}
