/*
 * Reconnects the player after a lost connection and shows progress on a relogin screen. OnStart
 * requests a UI layer, and when it has loaded, the layer is shown, its ReloginUIController is
 * hooked up and a session login starts. Network handlers on the player context are registered for
 * each attempt and removed on every failure path, which also enables both buttons so the user can
 * retry or return to login. A successful token ack sends a time-info request, and the later
 * player-init notification sets isLoginOK and stops the task. When the context is not ready for a
 * session login, it disconnects first, and the login starts from the disconnect callback.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    class ReloginTask : Core.Task
    {
        /// <summary>
        /// Set when StartRelogin had to disconnect before logging in, so OnDisconnected can tell
        /// that expected disconnect apart from a real connection loss; it is cleared on first use.
        /// </summary>
        bool _waitForStartGameSessionLogin = false;
        /// <summary>
        /// Assigned only after the layer has loaded, from the first ReloginUIController found under
        /// it.
        /// </summary>
        ReloginUIController _uiCtrl;
        public ReloginTask()
            : base(typeof(ReloginTask).Name)
        {
        }
        protected override bool OnStart()
        {
            var sceneMgr = SceneManager.instance;
            // The layer loads asynchronously, so setup continues in OnLayerLoadFinished rather
            // than here.
            _uiLayer = sceneMgr.FindOrCreateLayer("ReloginUI", ScreenLayerType.UI, new String[] { ResourcePathHelper.GetResPath("ReloginUI") });
            _uiLayer.events += new ScreenLayerDelegate(OnLayerLoadFinished);
            return true;
        }
        protected override void OnStop()
        {
            SceneManager.instance.DestroyLayer(_uiLayer);
            UnregisterNetEvent();
            _uiCtrl.EventOnRetryButtonClick -= OnRetryButtonClick;
            _uiCtrl.EventOnReturn2LoginButtonClick -= OnReturn2LoginButtonClick;
        }

        void OnLayerLoadFinished(String layerName, String eventName, String param)
        {
            // Unsubscribing a new delegate works because delegates compare by target and method,
            // so load completion is handled only once.
            _uiLayer.events -= new ScreenLayerDelegate(OnLayerLoadFinished);
            OnLoadResComplete();
        }

        void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);

            // Passing true also finds inactive children, so a controller on a hidden object still
            // counts.
            var ctrls = _uiLayer.GetComponentsInChildren<ReloginUIController>(true);
            if (ctrls.Length == 0)
            {
                throw new Exception("ReloginUIController can not find");
            }
            _uiCtrl = ctrls[0];
            _uiCtrl.EventOnRetryButtonClick += OnRetryButtonClick;
            _uiCtrl.EventOnReturn2LoginButtonClick += OnReturn2LoginButtonClick;
            // Both buttons stay disabled while an attempt is running and are enabled only when an
            // attempt fails.
            _uiCtrl.EnableButton(false, false);
            StartRelogin();
        }

        void RegisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected += OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail += OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail += OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail += OnSendDataFail;
            GameClient.instance.playerContext.EventOnLoginBySessionTokenAck += OnLoginBySessionTokenAck;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf += OnPlayerInitEndNtf;
        }

        void UnregisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected -= OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail -= OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail -= OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail -= OnSendDataFail;
            GameClient.instance.playerContext.EventOnLoginBySessionTokenAck -= OnLoginBySessionTokenAck;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf -= OnPlayerInitEndNtf;
        }

        void StartRelogin()
        {
            Debug.Log("StartRelogin");
            // Handlers are registered before any network call so that a disconnect or ack raised
            // by these calls is caught; every failure path unregisters them, so each Retry
            // registers them only once.
            RegisterNetEvent();
            _uiCtrl.EnableButton(false, false);
            _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_StartRelogin", "ReloginUI_StartRelogin").Value);
            // Disconnect is called instead of logging in here; the resulting disconnect event,
            // with the flag set, calls StartGameSessionLogin.
            if (!GameClient.instance.playerContext.CheckForSessionLogin())
            {
                GameClient.instance.playerContext.Disconnect();//先断开
                Debug.Log("Disconnect first");
                _waitForStartGameSessionLogin = true;
                return;
            }
            int ret = GameClient.instance.playerContext.StartGameSessionLogin();
            if (ret != (int)ErrorCode.ERR_SUCCEED)
            {
                // The numeric code is appended to the localized text, e.g. code 5 shows the
                // message followed by "5".
                _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_StartReloginFail", "ReloginUI_StartReloginFail").Value + ret);
                _uiCtrl.EnableButton(true, true);
                UnregisterNetEvent();
            }
        }

        void OnReturn2LoginButtonClick()
        {
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");//按钮声音
            // Stop runs first, so the layer is destroyed and handlers are released before the
            // login flow takes over.
            Stop();
            LoginTask.ReturnToLogin();
        }

        void OnRetryButtonClick()
        {
            CommonUtility.PMCommonUtility.PlaySoundWithID("CommonButton");//按钮声音
            StartRelogin();
        }

        void OnConnectFail()
        {
            _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_ConnectFail", "ReloginUI_ConnectFail").Value);
            _uiCtrl.EnableButton(true, true);
            UnregisterNetEvent();
        }

        void OnDisconnected()
        {
            if (_waitForStartGameSessionLogin)
            {
                _waitForStartGameSessionLogin = false;
                int ret = GameClient.instance.playerContext.StartGameSessionLogin();
                if (ret != (int)ErrorCode.ERR_SUCCEED)
                {
                    _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_StartReloginFail", "ReloginUI_StartReloginFail").Value + ret);
                    _uiCtrl.EnableButton(true, true);
                    UnregisterNetEvent();
                }
                // Handlers stay registered after a successful start so the ack and init
                // notifications can arrive; on failure they are released and a later Retry
                // registers them again.
                return;
            }
            // Reached only for a disconnect that was not requested by StartRelogin.
            _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_Disconnected", "ReloginUI_Disconnected").Value);
            _uiCtrl.EnableButton(true, true);
            UnregisterNetEvent();
        }

        protected void OnSendDataFail()
        {
            _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnSendDataFail", "OnSendDataFail").Value);
            _uiCtrl.EnableButton(true, true);
            UnregisterNetEvent();
        }

        protected void OnRecvDataFail()
        {
            _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnRecvDataFail", "OnRecvDataFail").Value);
            _uiCtrl.EnableButton(true, true);
            UnregisterNetEvent();
        }

        private void OnLoginBySessionTokenAck(int result)
        {
            Debug.Log("OnLoginBySessionTokenAck ret=" + result);
            // On success the handlers stay registered, so the relogin finishes only when
            // OnPlayerInitEndNtf arrives.
            if (result == (int)ErrorCode.ERR_SUCCEED)
            {
                _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_ReloginSuccess", "ReloginUI_ReloginSuccess").Value);
                _uiCtrl.EnableButton(false, false);
                PlayerTimeRelatedInfoReq req = new PlayerTimeRelatedInfoReq();
                if (!GameClient.instance.serverConnection.SendMessage(req))
                {
                    _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SendMessageFail", "SendMessageFail").Value);
                    Debug.LogError("SendMessage PlayerTimeRelatedInfoReq fail");
                    return;
                }
            }
            else if (result == (int)ErrorCode.ERR_OTHERLOGIN)
            {
                // A login from elsewhere gets its own message. In both failure branches the
                // handlers are removed before the connection is closed, so this disconnect does
                // not reach OnDisconnected.
                _uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_LoginConfilc", "ReloginUI_LoginConfilc").Value);
                _uiCtrl.EnableButton(true, true);
                UnregisterNetEvent();
                GameClient.instance.serverConnection.Disconnect();
			}
			else
			{
				_uiCtrl.SetMessage(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ReloginUI_ReloginFail", "ReloginUI_ReloginFail").Value + result);
				_uiCtrl.EnableButton(true, true);
				UnregisterNetEvent();
				GameClient.instance.serverConnection.Disconnect();
			}
        }

        /// <summary>
        /// Stays false until OnPlayerInitEndNtf; no other path in this task sets it.
        /// </summary>
        public bool isLoginOK
        {
            get;
            private set;
        }

        void OnPlayerInitEndNtf()
        {
            Debug.Log("ReloginTask OnPlayerInitEndNtf");
            isLoginOK = true;
            // OnStop destroys the layer and removes the handlers; the analytics calls after it do
            // not depend on either.
            Stop();
            
            DataEyeManger.instance.OnLoginSuccess();    //DataEye事件调用
            DataEyeManger.instance.SetAccount();
            
        }

        /// <summary>
        /// Created in OnStart and destroyed in OnStop.
        /// </summary>
        public QuaterexScreenLayer _uiLayer { get; set; }
    }
}
