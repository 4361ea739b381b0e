/*
 * Keeps one tip box alive for the whole session and shows short text messages in it.
 * InitTipBoxTaskInstance creates and starts the single instance; OnStart requests the layer, and
 * the load handler finds its controller. The static Show and Hide calls go through that instance,
 * so InitTipBoxTaskInstance must run first, and Show does nothing until the layer has loaded.
 * Showing pushes the layer when it is off the stack and starts the box animation, whose end event
 * removes the layer again.
 */
using System;
using Quaterex.ProjectM.Core;
using UnityEngine;
using System.Timers;
namespace Quaterex.ProjectM.Tasks
{
    public class TipsBoxTask : Task
    {
        public string tipsInfo{ get; private set; }
        static TipsBoxTask _instance;
        SceneManager _sceneManager;
        private QuaterexScreenLayer _uiLayer;
        private TipsBoxUIController _controller;
        protected TipsBoxTask()
            : base(typeof(TipsBoxTask).Name, 2)
        {
            _sceneManager = SceneManager.instance;
            tipsInfo = String.Empty;
        }
        public enum TipsType { OnlyYes, YELLOW, ErrorTipsBox }
        public enum TipType { ShowUntilFingerDown }
        public enum TipsLevel { Blocked }
        public enum Option { All }
        public enum TipsBoxType { RichText }
        public enum BoxType { OK }

        public static void Show(string info, float time = 2)
        {
            // Calling this before InitTipBoxTaskInstance has run dereferences a null _instance.
            _instance.tipsInfo = info;
            _instance.ShowUI(time);
        }

        /// <summary>
        /// The box has one look, so a tip of any kind shows for the default time.
        /// </summary>
        public static void Show(string info, Enum tipsKind)
        {
            Show(info);
        }
        public static void Hide()
        {
            _instance.HideUI();
        }

        public static void InitTipBoxTaskInstance()
        {
            _instance = new TipsBoxTask();
            _instance.Start();
        }

        protected override bool OnStart()
        {
            var sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("TipsBoxUI", ScreenLayerType.UI, new string[] { "Assets/ArtistAssets/Prefabs/UI/TipsBox.prefab" });
            _uiLayer.isAlwaysOnTopOfStack = true;
            _uiLayer.events += OnLayerLoadFinished;
            return true;
        }

        private void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                // A load that finishes after the task stopped is ignored; otherwise the handler
                // unsubscribes and keeps the first TipsBoxUIController in the layer.
                if (this.state == TaskState.Stopped)
                    return;
                Debug.Log("OnLoadResComplete by TipsBoxTask");
                _uiLayer.events -= OnLayerLoadFinished;
                var array = _uiLayer.GetComponentsInChildren<TipsBoxUIController>(true);
                if (array.Length == 0)
                    throw new System.Exception("TipsBoxUIController can not find");
                _controller = array[0];

            }
        }

        private void ShowUI(float time = 0)
        {

            // Until the layer finishes loading there is no controller, so a tip shown then is
            // dropped without notice.
            if (_controller == null)
                return;
            if(string.IsNullOrEmpty(this.tipsInfo))
               HideUI();

            // A negative depth is treated as not on the stack, both here and in HideUI.
            if (_uiLayer.depth < 0)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }

            // The show time becomes the fade handler's delay; Show passes 2 by default.
            _controller.boxAlphaChangeHandler.delay = time;
            _controller.eventOnTipsBoxProcessEnd += HideUI;
            _controller.SetTipsInfo(tipsInfo);
            _controller.StartTipsBoxAction();
        }

        private void HideUI()
        {
            if ( _uiLayer.depth >= 0 )
            {
                _sceneManager.RemoveFromStack(_uiLayer);
            }
        }

        protected override void OnStop()
        {
            _sceneManager.DestroyLayer(_uiLayer);
        }
    }

    public static class TipsBoxParam
    {
        public enum ShowTimeLevel { Short }
    }

    public enum PMTipsReportType { NetTask }
}
