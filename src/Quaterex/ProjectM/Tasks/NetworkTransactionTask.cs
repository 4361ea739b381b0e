/*
 * Base for tasks that send one request and wait for its reply while a waiting layer is shown.
 * OnStart records the start time, subscribes to connection-failure events and loads the
 * NetWorkingUI layer. When the layer loads, the controller is bound and the subclass's
 * StartNetWorking sends the request. OnTick shows a waiting message after one second and calls
 * OnTimeOut when the timeout passes. A timeout, disconnect, connect failure or send/receive
 * failure pauses the task and starts or joins a ReloginTask. After relogin the task resends if
 * autoResend is set, and otherwise stops without success. A server data-inconsistency notice
 * instead shows a return-to-login prompt.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class NetworkTransactionTask : Task
    {
        public bool isRelogin = false;

        /// <summary>
        /// Seconds to wait for a reply; zero or less turns the timeout off.
        /// </summary>
        private float _timeout;
        /// <summary>
        /// Reset on resume, so the timeout counts from the latest resend.
        /// </summary>
        private float _startTime;

        /// <summary>
        /// Optional task whose UI input is blocked from start until stop.
        /// </summary>
        private UITaskBase _toBlockUIInputTask;

        protected QuaterexScreenLayer _uiLayer = null;
        private NetWorkingUIController _uiCtrl = null;

        public bool isSuccess { get; protected set; }

        private bool _autoResend = false;
        private bool isMsgShowed = false;
        private bool isTimeOuted = false;
        private bool isReturnToLoginByDirtyData = false;

        public NetworkTransactionTask(string name, int priority = 0, float timeout = 8, bool autoResend = false, UITaskBase blockTask = null) : base(name, priority)
        {
            _timeout = timeout;
            _toBlockUIInputTask = blockTask;
            _autoResend = autoResend;
        }

        protected override bool OnStart()
        {
            Debug.Log($"{this.GetType().Name}::OnStart");
            _startTime = Timer.realTime;
            // Subscribes before the request goes out, so an early failure is not missed.
            RegisterNetworkEvent();

            if(_toBlockUIInputTask != null)
            {
                _toBlockUIInputTask.BlockUIInput();
            }

            //加载讯息提示界面
            SceneManager sceneManager = SceneManager.instance;
            _uiLayer = sceneManager.FindOrCreateLayer("NetWorkingUI", ScreenLayerType.UI, new string[]
            {
                ResourcePathHelper.GetResPath("NetWorkingUI") 
            });
            _uiLayer.events += OnLayerLoadFinished;
            
            return true;
        }

        /// <summary>
        /// OnPause removed the layer, so it is pushed again here. Restarting the clock and clearing
        /// isTimeOuted lets another timeout fire after a resend.
        /// </summary>
        protected override bool OnResume()
        {            
            SceneManager.instance.PushStack(_uiLayer);
            _startTime = Timer.realTime;
            isTimeOuted = false;
            return true;
        }

        protected override void OnPause()
        {
            SceneManager.instance.RemoveFromStack(_uiLayer);
        }

        private void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                // The layer can finish loading after the task has stopped; in that case it is not
                // shown and no request is sent.
                if (state == TaskState.Stopped)
                {
                    return;
                }

                _uiLayer.events -= OnLayerLoadFinished;
                SceneManager.instance.PushStack(_uiLayer);
                
                NetWorkingUIController[] uiCtrl = _uiLayer.GetComponentsInChildren<NetWorkingUIController>(true);
                if (uiCtrl.Length == 0)
                {
                    throw new System.Exception("NetWorkingUIController can not find");
                }

                _uiCtrl = uiCtrl[0];
                _uiCtrl.EventOnReturnToLoginButtonClick += OnReturnToLoginButtonClick;
                // Hides the controller's content at first; OnTick reveals the waiting message
                // after one second.
                _uiCtrl.HideAll();
                StartNetWorking();
            }
        }

        protected override void OnStop()
        {
            // The controller is set only once the waiting layer has loaded; the task may stop
            // before that.
            if (_uiCtrl != null)
            {
                _uiCtrl.ClearContext();
                _uiCtrl = null;
            }

            UnregisterNetworkEvent();

            if (_toBlockUIInputTask != null)
            {
                _toBlockUIInputTask.UnblockUIInput();
            }

            // Runs whether or not the layer ever finished loading.
            SceneManager.instance.RemoveFromStack(_uiLayer);
        }

        protected virtual void StartNetWorking()
        {

        }

        protected void ReturnToLoginByDirtyData()
        {
            // This flag makes OnTick skip all timing. Unsubscribing keeps later failures from
            // starting a relogin while the prompt is up.
            isReturnToLoginByDirtyData = true;
            _uiCtrl.ShowReturnToLogin();
            UnregisterNetworkEvent();
        }

        protected virtual void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected += OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail += OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail += OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail += OnSendDataFail;
            GameClient.instance.playerContext.EventOnServerDataInconsistentNtf += OnServerDataInconsistentNtf;
        }

        protected virtual void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected -= OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail -= OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail -= OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail -= OnSendDataFail;
            GameClient.instance.playerContext.EventOnServerDataInconsistentNtf -= OnServerDataInconsistentNtf;
        }

        protected override bool OnTick()
        {
            if (isReturnToLoginByDirtyData)
            {
                return true;
            }
            // For example, with an 8 s timeout and a start at t=100, the message shows once time
            // passes 101 and OnTimeOut runs once it passes 108. isMsgShowed and isTimeOuted limit
            // each to one call per run.
            if (!isMsgShowed && Timer.realTime > (_startTime + 1) && _uiCtrl != null)
            {
                isMsgShowed = true;
                _uiCtrl.ShowNetWorkingMsg();
            }
            if (!isTimeOuted && (_timeout > 0 && Timer.realTime > (_startTime + _timeout)))
            {
                isTimeOuted = true;
                OnTimeOut();
                return true;
            }
            return true;
        }

        protected virtual void OnTimeOut()
        {
            LaunchRelogin();
        }

        protected void OnConnectFail()
        {
            LaunchRelogin();
        }

        protected void OnDisconnected()
        {
            LaunchRelogin();
        }

        protected void OnSendDataFail()
        {
            LaunchRelogin();
        }

        protected void OnRecvDataFail()
        {
            LaunchRelogin();
        }

        private void OnServerDataInconsistentNtf()
        {
            ReturnToLoginByDirtyData();
        }

        /// <summary>
        /// Detaches itself and subscribes again. If login failed, ClearOnStopEvent runs before Stop
        /// so that the callers' onStop handlers do not run. With autoResend, Resume restores the
        /// layer and timer and the request is sent again; otherwise the task stops without success,
        /// and onStop handlers can read isRelogin.
        /// </summary>
        protected virtual void OnReloginDone(Task task)
        {
            ReloginTask reloginTask = task as ReloginTask;
            reloginTask.onStop -= OnReloginDone;
            RegisterNetworkEvent();

            if (!reloginTask.isLoginOK)
            {
                isSuccess = false;
                ClearOnStopEvent();
                Stop();
                return;
            }

            if (_autoResend)
            {
                Resume();
                StartNetWorking();
            }
            else
            {
                isSuccess = false;
                Stop();
            }
        }

        /// <summary>
        /// Pause takes the waiting layer off the stack. An existing ReloginTask is joined rather
        /// than duplicated, so several waiting tasks share one relogin. Both branches unsubscribe,
        /// so further failures do not launch more relogins.
        /// </summary>
        protected void LaunchRelogin()
        {
            isRelogin = true;
            Pause();
            ReloginTask reloginTask = TaskManager.instance.FindTask(typeof(ReloginTask).Name) as ReloginTask;
            if (reloginTask == null)
            {
                UnregisterNetworkEvent();
                reloginTask = new ReloginTask();
                reloginTask.onStop += OnReloginDone;
                reloginTask.Start();
            }
            else
            {
                UnregisterNetworkEvent();
                reloginTask.onStop += OnReloginDone;
            }
        }

        /// <summary>
        /// Stops without running onStop handlers, then leaves for the login screen.
        /// </summary>
        private void OnReturnToLoginButtonClick()
        {
            isSuccess = false;
            ClearOnStopEvent();
            Stop();
            LoginTask.ReturnToLogin();
        }
    }
}
