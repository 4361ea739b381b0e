/*
 * Shows the loading screen as a pausable task that owns one UI layer. Starting finds or creates
 * the layer and waits for its load event, and the first successful load pauses the task. After
 * that, resuming pushes the layer onto the scene stack and resets its controller, while pausing or
 * stopping removes it.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class LoadingUITask : Core.Task
    {
        QuaterexScreenLayer _uiLayer;
        /// <summary>
        /// False until the first successful layer load; that load pauses the task instead of
        /// displaying the layer.
        /// </summary>
        private bool inited;
        LoadingUIController _uiCtrl;
        public LoadingUITask()
            : base("LoadingUITask", 2)
        {}

        protected override bool OnStart()
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("LoadingUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("LoadingUI") });
            _uiLayer.events += OnLayerLoadFinished;
            return true;
        }

        protected override void OnStop()
        {
            SceneManager.instance.RemoveFromStack(_uiLayer);
        }

        protected override bool OnResume()
        {
            SceneManager.instance.PushStack(_uiLayer);
            _uiCtrl.Reset();
            return true;
        }

        protected override void OnPause()
        {
            SceneManager.instance.RemoveFromStack(_uiLayer);
        }

        private void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // On a failed load the handler stays subscribed, so a later LoadOk event on the same
            // layer can still finish setup.
            if (eventName != ScreenLayerEvent.LoadOk)
            {
                Debug.LogError("OnLayerLoadFinished fail");
                return;
            }

            _uiLayer.events -= OnLayerLoadFinished;

            LoadingUIController[] uiControllers = _uiLayer.GetComponentsInChildren<LoadingUIController>(true);
            if (uiControllers.Length == 0)
            {
                throw new System.Exception("LoadingUIController can not find");
            }
            _uiCtrl = uiControllers[0];

            if (!inited)
            {
                Pause();
                inited = true;
            }
            else
            {
                // This branch is reached only when the task has been started again after its first
                // load. In that case the layer is pushed only while running, so a paused loading
                // screen stays off the stack.
                if (state == TaskState.Running)
                {
                    SceneManager.instance.PushStack(_uiLayer);
                }
            }
        }
    }
}
