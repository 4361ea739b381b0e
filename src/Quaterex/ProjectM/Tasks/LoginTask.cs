/*
 * Runs the game's login screen: after the "LoginUI" layer loads, it can check for and download
 * data-file updates, downloads the server list, picks a server and then logs in, either with a
 * platform SDK token or with a saved account name and password. OnTick polls LavaDownloadManager
 * while _checkAndUpdating is set and moves the UI between modes as the download state changes.
 * Button clicks and SDK callbacks lead into the StartGameLogin coroutine, which connects to the
 * chosen server. Net events then carry the flow through the auth ack and a PlayerInfoReq to
 * OnPlayerInitEndNtf, which stops this task and starts the next scene task. Failures switch the
 * view to "ReconnectMsg" and unblock input so the user can retry. The account name, the password
 * and the last two server IDs are kept in PlayerPrefs.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    internal class LoginTask : UITaskBase
    {
        /// <summary>
        /// Most button handlers below check this first and return without acting while it is true.
        /// </summary>
        bool blockingInput { get { return boc; } }
        /// <summary>
        /// Stores into the base _uiCtrl and reads it back with an "as" cast, so the getter yields
        /// null if _uiCtrl holds another controller type.
        /// </summary>
        private LoginUIController _loginUICtrl
        {
            get { return _uiCtrl as LoginUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// The server the next login will connect to. It stays null until ShowWaitForLoginUI or a
        /// server-list click sets it, and OnEnterGameButtonClick refuses to continue while it is
        /// null.
        /// </summary>
        ServerListItem _loginServer = null;
        string _userId;
        string _passwd;

        /// <summary>
        /// Gates OnTick: the download manager is ticked and its states handled only while this is
        /// true. Every error branch and ShowWaitForLoginUI clear it.
        /// </summary>
        bool _checkAndUpdating = false;
        /// <summary>
        /// The download state seen at the end of the previous OnTick, which lets OnTick tell when
        /// the state has just changed.
        /// </summary>
        LavaDownloadManager.StateId _oldDownloadState;
        /// <summary>
        /// Set by OnConfigDataMD5Ntf and read by OnPlayerInitEndNtf. It starts false, so with
        /// ForceValidateConfigMD5 on, login cannot finish unless a successful MD5 notification has
        /// arrived.
        /// </summary>
        bool _configMd5CheckResult = false;

        /// <summary>
        /// Runs the StartGameLogin coroutines. It is advanced only from OnTick, so a coroutine
        /// moves on only while this task is ticked.
        /// </summary>
        private TinyCorutineHelper _corutineHelper = new TinyCorutineHelper();

        public LoginTask()
            : base("LoginTask")
        {
        }

        #region UITask
        /// <summary>
        /// PlayerPrefs keys. The two last-login keys form a two-entry history of server IDs,
        /// updated in OnLoginByAuthTokenAck and read when the server list is shown.
        /// </summary>
        private static string strPrefKeyForSelectServerId = "SelectServerId";
        private static string strPrefKeyForLastLoginServerId = "LastLoginServerId";
        private static string strPrefKeyForLastLoginServerIdSecond = "LastLoginServerIdSecond";

        private static string strPrefKeyForAccountName = "AccountName";
        private static string strPrefKeyForPassword = "Password";

        public static void ReturnToLogin()
        {
            // Starts a fresh login task first and then clears the client's game state.
            // OnPlayerInitEndNtf calls this when the player quits before entering the game.
            UITaskManager.Instance.StartUITask<LoginTask>(typeof(LoginTask).Name, null);
            GameClient.instance.ClearForReturnToLogin();
        }

        protected override bool OnStart()
        {
            Debug.Log("LoginTask::OnStart");

            // Each SDK subscription made here is removed in OnStop, so a new LoginTask started by
            // ReturnToLogin does not leave a second set of handlers behind.
            SDKManager.instance.EventOnSDKLoginEnd += OnSDKLoginEnd;
            SDKManager.instance.EventOnLoginAgentLoginEnd += OnLoginAgentLoginEnd;
            SDKManager.instance.EventOnLeavePlatform += OnSDKLeavePlatform;

            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("LoginTask::OnStop");

            // Net events are registered only once StartGameLogin gets past its initialisation, but
            // they are always removed here so a stopped task gets no more connection callbacks.
            UnregisterNetEvent();

            _uiCtrl.ClearContext();

            SceneManager mm = SceneManager.instance;
            mm.RemoveFromStack(_uiLayer);
            SceneManager.instance.DestroyLayer(_uiLayer);

            SDKManager.instance.EventOnSDKLoginEnd -= OnSDKLoginEnd;
            SDKManager.instance.EventOnLoginAgentLoginEnd -= OnLoginAgentLoginEnd;
            SDKManager.instance.EventOnLeavePlatform -= OnSDKLeavePlatform;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            // Finds or creates the "LoginUI" layer, and the passed callback is attached to its
            // events so the base task hears when loading ends.
            _uiLayer = SceneManager.instance.FindOrCreateLayer("LoginUI", ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("LoginUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            SceneManager.instance.PushStack(_uiLayer);

            // Passing true also finds controllers on inactive objects. If none exist, the method
            // returns before any button is hooked up and the screen cannot respond.
            LoginUIController[] ctrls = _uiLayer.GetComponentsInChildren<LoginUIController>(true);
            if (ctrls.Length == 0)
            {
                Debug.LogError("Can't find LoginUIController");
                return;
            }

            _loginUICtrl = ctrls[0];
            _loginUICtrl.EventOnReconnectButtonClick += OnReconnectButtonClick;
            _loginUICtrl.EventOnEnterGameButtonClick += OnEnterGameButtonClick;
            _loginUICtrl.EventOnRegisterButtonClick += OnRegisterButtonClick;
            
            _loginUICtrl.EventOnSelectServerButtonClick += OnSelectServerButtonClick;
            _loginUICtrl.EventOnServerItemButtonClick += OnServerItemButtonClick;
            _loginUICtrl.EventOnAccountNameButtonClick += OnAccountNameButtonClick;

            _loginUICtrl.EventOnSeverListCloseButtonClick += OnSeverListCloseButtonClick;

            _loginUICtrl.EventOnLoginInputCloseButtonClick += OnLoginInputCloseButtonClick;
            _loginUICtrl.EventOnLoginInputLoginButtonClick += OnLoginInputLoginButtonClick;
            _loginUICtrl.EventOnLoginInputRegisterButtonClick += OnLoginInputRegisterButtonClick;

            _loginUICtrl.EventOnRegisterCloseButtonClick += OnRegisterCloseButtonClick;
            _loginUICtrl.EventOnRegisterAndLoginButtonClick += OnRegisterAndLoginButtonClick;

            _loginUICtrl.EventOnUpdateMsgCancelButtonClick += OnUpdateMsgCancelButtonClick;
            _loginUICtrl.EventOnUpdateMsgConfirmButtonClick += OnUpdateMsgConfirmButtonClick;

            _loginUICtrl.EventOnRedownloadCorfirmButtonClick += OnRedownloadCorfirmButtonClick;

            _loginUICtrl.EventOnServerAnnoucementConfirmButtonClick += OnServerAnnoucementConfirmButtonClick;

            _loginUICtrl.ShowBaidu91EventButton(false);

            UpdateDynamicDataToView(string.Empty);

            UnblockUIInput();

            _loginUICtrl.SetVersion(LavaDownloadManager.Instance.GetDownloadClientVersionSeq());
            AudioManager.Instance.PlayBackGroundMusic(GameClient.instance.preferences.StrMainSceneBackground);

            // On the first run tip 0 is shown and the flag is stored. Later runs pick a random
            // tip, because the integer Random.Range excludes its maximum: with 5 tips the index is
            // 1 to 4, so tip 0 appears only on the first run.
            int firstLogin = PlayerPrefs.GetInt("FirstLoginGame", 0);
            if (firstLogin == 0)
            {
                _loginUICtrl.SetLoginTips(GameClient.instance.preferences.StrLoginTips[0]);
                PlayerPrefs.SetInt("FirstLoginGame", 1);
            }
            else
            {
                int allTipsNum = GameClient.instance.preferences.StrLoginTips.Length;
                int num = UnityEngine.Random.Range(1, allTipsNum);
                _loginUICtrl.SetLoginTips(GameClient.instance.preferences.StrLoginTips[num]);
            }

            // There are three ways to start. With updates skipped and a fixed IP and port, the
            // server choice screen is shown at once. With updates skipped alone, only the server
            // list is downloaded. Otherwise the full update check runs, and the server list is
            // fetched after it.
            if (GameClient.instance.preferences.SkipUpdatePatchFiles)
            {
                if (GameClient.instance.preferences.UsePrefIPPort)
                {
                    ShowWaitForLoginUIWithSetting();
                }
                else
                {
                    _checkAndUpdating = true;
                    _loginUICtrl.SwitchMode("LoginMsg");
                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                    LavaDownloadManager.Instance.StartDownloadServerList();
                }
            }
            else
            {
                StartCheckAndUpdate();
            }

        }

        /// <summary>
        /// Both overrides return false, which tells the base task that this screen needs no dynamic
        /// resource reload and no dynamic data cache update.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }
        #endregion

        #region ITask
        /// <summary>
        /// The download manager must be initialised with the root URL before StartDownload. Setting
        /// _checkAndUpdating makes OnTick start following its states on the next tick.
        /// </summary>
        private void StartCheckAndUpdate()
        {
            _checkAndUpdating = true;
            LavaDownloadManager.Instance.Initlize(GameClient.instance.preferences.DownloadRootURL);
            LavaDownloadManager.Instance.StartDownload();
            DataEyeManger.instance.OnEvent("StartCheckAndUpdate");
            _loginUICtrl.SwitchMode("LoginMsg");
            _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrCheckingForUpdate);
        }

        /// <summary>
        /// Returns true on every path, including errors. The error branches stop polling by
        /// clearing _checkAndUpdating and leave the task running.
        /// </summary>
        protected override bool OnTick()
        {
            _corutineHelper.Tick();
            if (_checkAndUpdating)
            {
                LavaDownloadManager.Instance.Tick();

                // The switch branches on the state from the previous tick, while the checks inside
                // read the state after this tick's Tick, so each branch reacts to a change. For
                // example, old DownloadMD5ListFile and new WaitForStartDownLoadDataFiles shows the
                // update confirmation once. On the next tick the old state is
                // WaitForStartDownLoadDataFiles and nothing is redone until the user confirms.
                LavaDownloadManager.StateId oldState = _oldDownloadState;
                _oldDownloadState = LavaDownloadManager.Instance.State;

                switch (oldState)
                {
                    case LavaDownloadManager.StateId.None:
                    case LavaDownloadManager.StateId.Inited:
                    case LavaDownloadManager.StateId.DownloadMD5ForMD5File:
                    case LavaDownloadManager.StateId.DownloadMD5ListFile:
                        {
                            // Any non-zero error code during the MD5 check ends polling and shows
                            // the update-check failure. The reconnect button then restarts the
                            // whole flow.
                            if (LavaDownloadManager.Instance.ErrCode != 0)
                            {
                                Debug.LogError("LavaDownloadManager.Instance.ErrCode = " + LavaDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrCheckingForUpdateFail);
                                _checkAndUpdating = false;
                                return true;
                            }
                            if (LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.WaitForStartDownLoadDataFiles)
                            {
                                _loginUICtrl.SwitchMode("UpdateConfirmMsg");
                                _loginUICtrl.SetUpdateSize(LavaDownloadManager.Instance.ByteWaitForDownload);
                                DataEyeManger.instance.OnEvent("WaitForStartDownLoadDataFiles");
                            }
                            else if (LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.DataUpdateComplete)
                            {
                                // Data is up to date, but the downloaded client version string
                                // differs from this build's ClientVersion. The user is sent to the
                                // redownload prompt instead of the server list.
                                if (String.Compare(
                                    LavaDownloadManager.Instance.GetDownloadClientVersion(),
                                    GameClient.instance.preferences.ClientVersion
                                    ) != 0
                                    )
                                {
                                    _loginUICtrl.SwitchMode("RedownloadMsg");
                                }
                                else
                                {
                                    // With a fixed IP and port there is no server list to fetch,
                                    // so the preset server is shown and this tick ends.
                                    if (GameClient.instance.preferences.UsePrefIPPort)
                                    {
                                        ShowWaitForLoginUIWithSetting();
                                        return true;
                                    }
                                    DataEyeManger.instance.OnEvent("StartDownloadServerListAfterUpdate");
                                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);

                                    // _oldDownloadState was captured before this call, so the next
                                    // tick's old state is DataUpdateComplete, which does nothing.
                                    // The tick after that handles DownloadServerList.
                                    LavaDownloadManager.Instance.StartDownloadServerList();
                                }
                            }

                            break;
                        }
                    case LavaDownloadManager.StateId.WaitForStartDownLoadDataFiles:    //等待用户确认更新
                    case LavaDownloadManager.StateId.DownLoadDataFiles:
                        {
                            if (LavaDownloadManager.Instance.ErrCode != 0)
                            {
                                Debug.LogError("LavaDownloadManager.Instance.ErrCode = " + LavaDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingDataFilesFail);
                                _checkAndUpdating = false;
                                return true;
                            }
                            else if (LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.DataUpdateComplete)
                            {
                                if (String.Compare(
                                    LavaDownloadManager.Instance.GetDownloadClientVersion(),
                                    GameClient.instance.preferences.ClientVersion
                                    ) != 0
                                    )
                                {
                                    _loginUICtrl.SwitchMode("RedownloadMsg");
                                }
                                else
                                {
                                    if (GameClient.instance.preferences.UsePrefIPPort)
                                    {
                                        ShowWaitForLoginUIWithSetting();
                                        return true;
                                    }
                                    DataEyeManger.instance.OnEvent("StartDownloadServerListAfterUpdate");
                                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);

                                    LavaDownloadManager.Instance.StartDownloadServerList();
                                }
                            }
                            else if (LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.DownLoadDataFiles)
                            {
                                _loginUICtrl.SwitchMode("Updateing");
                                _loginUICtrl.SetUpdateMsg(GameClient.instance.preferences.StrDownloadingDataFiles);

                                // Counts finished bytes plus bytes in flight against the total.
                                // For example, 300 done, 100 in flight and 1000 total gives 0.4.
                                // Multiplying by 1.0f makes the division floating point.
                                float process = (LavaDownloadManager.Instance.ByteDownloaded + LavaDownloadManager.Instance.ByteDownloading)
                                    * 1.0f / LavaDownloadManager.Instance.ByteWaitForDownload;

                                _loginUICtrl.SetUpdateProcess(process);
                                _loginUICtrl.SetUpdateSpeed(LavaDownloadManager.Instance.GetDataFilesDownLoadSpeed());

                            }

                            break;
                        }
                    // DataUpdateComplete and DownloadServerListOk have already been acted on in
                    // the tick that entered them, so a tick that starts from them has nothing to
                    // do.
                    case LavaDownloadManager.StateId.DataUpdateComplete:
                        {
                            break;
                        }
                    case LavaDownloadManager.StateId.DownloadServerList:
                        {
                            if (LavaDownloadManager.Instance.ErrCode != 0)
                            {
                                Debug.LogError("LavaDownloadManager.Instance.ErrCode = " + LavaDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingServerListFail);
                                _checkAndUpdating = false;
                                return true;
                            }
                            else if (LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.DownloadServerListOk)
                            {
                                // Without a default, PlayerPrefs.GetInt returns 0 when the key is
                                // unset. If no server matches the stored ID, the recommended
                                // server is used instead.
                                int lastSelServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId);
                                ServerListItem serverItem = LavaDownloadManager.Instance.GetServerListItem(lastSelServerId);

                                if (null == serverItem)
                                {
                                    serverItem = LavaDownloadManager.Instance.GetRecommendServerListItem();
                                }

                                // Neither the last server nor a recommended server exists, so this
                                // is treated as a failed server-list download.
                                if (null == serverItem)
                                {
                                    Debug.LogError("GetFirstServerListItem = null");
                                    _loginUICtrl.SwitchMode("ReconnectMsg");
                                    _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingServerListFail);
                                    _checkAndUpdating = false;
                                    return true;
                                }

                                ShowWaitForLoginUI(serverItem);


                            }

                            break;
                        }
                    case LavaDownloadManager.StateId.DownloadServerListOk:
                        {
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Stops the download polling, makes the server current and saves its ID under the
        /// selection key. It also reloads the saved credentials so the account name can be shown.
        /// </summary>
        private void ShowWaitForLoginUI(ServerListItem server)
        {
            _checkAndUpdating = false;

            _loginServer = server;
            PlayerPrefs.SetInt(strPrefKeyForSelectServerId, _loginServer.ServerId);
            PlayerPrefs.Save();

            _userId = PlayerPrefs.GetString(strPrefKeyForAccountName);
            _passwd = PlayerPrefs.GetString(strPrefKeyForPassword);

            _loginUICtrl.SwitchMode("WaitForLogin");
            _loginUICtrl.SetLoginServerName(_loginServer.ServerName);

            // With no saved account name, the register button is offered. Otherwise the name is
            // shown on the login view.
            if (string.IsNullOrEmpty(_userId))
            {
                _loginUICtrl.SetRegisterButtonActive();
            }
            else
            {
                _loginUICtrl.SetLoginAccountName(_userId);
            }
            // Platform SDK logins manage accounts themselves, so the local account-name button is
            // hidden.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                _loginUICtrl.HideAccountNameButton();
            }
        }

        /// <summary>
        /// Builds an in-memory server entry from the preferences' IP and port. Its state is
        /// OpenedNew so that OnEnterGameButtonClickImpl lets it through, and its ID is fixed at 1.
        /// </summary>
        private void ShowWaitForLoginUIWithSetting()
        {
            ServerListItem serverItem = new ServerListItem();
            serverItem.ServerId = 1;
            serverItem.IP = GameClient.instance.preferences.ServerIP;
            serverItem.Port = GameClient.instance.preferences.ServerPort;
            serverItem.ServerName = "TestServer";
            serverItem.State = ServerListItem.ServerListItemState.OpenedNew;

            ShowWaitForLoginUI(serverItem);
        }

        #region net event

        /// <summary>
        /// Called from StartGameLogin once InitlizeForGameStart succeeds. From then on, connection
        /// failures and login replies reach the handlers at the end of this class.
        /// </summary>
        private void RegisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected += OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail += OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail += OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail += OnSendDataFail;

            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck += OnLoginByAuthTokenAck;
            GameClient.instance.playerContext.EventOnConfigDataMD5Ntf += OnConfigDataMD5Ntf;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf += OnPlayerInitEndNtf;
        }

        private void UnregisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected -= OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail -= OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail -= OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail -= OnSendDataFail;

            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck -= OnLoginByAuthTokenAck;
            GameClient.instance.playerContext.EventOnConfigDataMD5Ntf -= OnConfigDataMD5Ntf;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf -= OnPlayerInitEndNtf;
        }
        #endregion

        #region ui event

        private void OnReconnectButtonClick()
        {
            Debug.Log("LoginTask::OnReconnectButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Repeats the start choice made in OnLoadResComplete, so a retry goes back to
            // whichever step the preferences select, with an extra analytics event on the
            // server-list path.
            if (GameClient.instance.preferences.SkipUpdatePatchFiles)
            {
                if (GameClient.instance.preferences.UsePrefIPPort)
                {
                    ShowWaitForLoginUIWithSetting();
                }
                else
                {
                    DataEyeManger.instance.OnEvent("StartDownloadServerList");
                    _checkAndUpdating = true;
                    _loginUICtrl.SwitchMode("LoginMsg");
                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                    LavaDownloadManager.Instance.StartDownloadServerList();
                }
            }
            else
            {
                StartCheckAndUpdate();
            }
        }

        private void OnEnterGameButtonClick()
        {
            Debug.Log("LoginTask::OnEnterGameButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // No server has been chosen yet, for example while the server list is still
            // downloading, so the click is ignored after its sound.
            if (null == _loginServer)
            {
                return;
            }

            string commonAnnouncement = LavaDownloadManager.Instance.GetCommonServerListAnnouncement();
            // With no common and no per-server announcement, login goes straight on unless the
            // server is NotOpen, which shows a tip instead. With either announcement set, it is
            // shown first, and its confirm button calls OnEnterGameButtonClickImpl.
            if (string.IsNullOrEmpty(commonAnnouncement) && string.IsNullOrEmpty(_loginServer.Announcement))
            {
                if (_loginServer.State == ServerListItem.ServerListItemState.NotOpen)
                {
                    TipsBoxTask.Show("Server not have announcement and NotOpen", 2);
                }
                else
                {
                    OnEnterGameButtonClickImpl();
                }
            }
            else
            {
                _loginUICtrl.SwitchMode("ServerAnnouncement");
                _loginUICtrl.SetServerAnnouncement(_loginServer, commonAnnouncement);
            }

        }

        private void OnEnterGameButtonClickImpl()
        {
            if (null == _loginServer)
            {
                return;
            }

            // Only the three Opened states go on to log in. NotOpen, OpenForTest and any other
            // value send the view back to the server choice.
            switch (_loginServer.State)
            {
                case ServerListItem.ServerListItemState.OpenedNew:
                case ServerListItem.ServerListItemState.OpenedNormal:
                case ServerListItem.ServerListItemState.OpenedFull:
                    {
                        break;
                    }
                case ServerListItem.ServerListItemState.NotOpen:
                case ServerListItem.ServerListItemState.OpenForTest:
                default:
                    {
                        _loginUICtrl.SwitchMode("WaitForLogin");
                        return;
                    }
            }

            // On the SDK path, input stays blocked while the SDK login runs. OnSDKLoginEnd then
            // chains to OnLoginAgentLoginEnd, which calls StartGameLogin with the agent's token.
            // Both unblock input when they fail.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                if (SDKManager.instance.Inited)
                {
                    Debug.Log(String.Format("LoginTask:StartSDKLogin {0}", DateTime.Now));
                    BlockUIInput();
                    SDKManager.instance.StartSDKLogin();
                }
                else
                {
                    Debug.LogError("LoginTask::OnEnterGameButtonClick !SDKManager.instance.Inited");
                }
            }
            else
            {
                // Without SDK, a missing account name opens the input form. Otherwise the saved
                // name and password are used, and a null token makes StartGameLogin build a fake
                // one.
                if (string.IsNullOrEmpty(_userId))
                {
                    _loginUICtrl.SwitchMode("LoginInput");
                }
                else
                {
                    _corutineHelper.StartCorutine(StartGameLogin(null, delegate(bool lret) { return; }));
                }
            }
        }

        private void OnRegisterButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // On the SDK path, registering is the same as the SDK login. Unlike the enter-game
            // path, input is not blocked here.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                if (SDKManager.instance.Inited)
                {
                    SDKManager.instance.StartSDKLogin();
                }
                else
                {
                    Debug.LogError("LoginTask::OnRegisterButtonClick !SDKManager.instance.Inited");
                }
            }
            else
            {
                _loginUICtrl.SwitchMode("Register");
            }
        }

        private void OnSelectServerButtonClick()
        {
            Debug.Log("LoginTask::OnSelectServerButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            // A fixed IP and port means there is no downloaded list to choose from, so the server
            // list is not opened.
            if (GameClient.instance.preferences.UsePrefIPPort)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Unlike the read in OnTick, these default to -1 when unset. The two results fill the
            // recent-server slots above the full downloaded list.
            int lastSelServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId, -1);
            int lastSelServerSecondId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerIdSecond, -1);

            ServerListItem lastSelServerItem = LavaDownloadManager.Instance.GetServerListItem(lastSelServerId);
            ServerListItem lastSelServerSecond = LavaDownloadManager.Instance.GetServerListItem(lastSelServerSecondId);

            var serverList = LavaDownloadManager.Instance.DownloadedServerListInfo.ServerItemList;
            _loginUICtrl.SwitchMode("ServerList");
            _loginUICtrl.UpdateServerList(lastSelServerItem, lastSelServerSecond, serverList);

        }

        private void OnServerItemButtonClick(LoginServerListItemUIController loginServerUIController)
        {
            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            Debug.Log("LoginTask :: OnServerButtonClick");
            ServerListItem server = loginServerUIController.mServerListItem;

            if(string.IsNullOrEmpty(server.Announcement))
            {
                Debug.Log("LoginTask :: OnServerButtonClick : ConmmenAnnoncement: "+server.Announcement); 
            }
            else
            {
                Debug.Log("LoginTask :: OnServerButtonClick : ServerAnnoncement: " + server.Announcement); 

            }
            // Changes only the current server for this session. The last-login history in
            // PlayerPrefs is updated later, after a successful auth in OnLoginByAuthTokenAck.
            _loginServer = server;
            _loginUICtrl.SetLoginServerName(_loginServer.ServerName);
            _loginUICtrl.SwitchMode("WaitForLogin");

        }

        private void OnAccountNameButtonClick()
        {
            Debug.Log("LoginTask::OnAccountNameLabelClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                if (SDKManager.instance.Inited)
                {
                    // Input stays blocked until one of the SDK callbacks at the end of this class
                    // unblocks it.
                    BlockUIInput();
                    SDKManager.instance.SwitchAccount();
                }
                else
                {
                    Debug.LogError("LoginTask::OnAccountNameButtonClick !SDKManager.instance.Inited");
                }

            }
            else
            {
                // Prefills the form with the credentials loaded from PlayerPrefs or typed in
                // earlier.
                _loginUICtrl.SwitchMode("LoginInput");
                _loginUICtrl.SetAccountInput(_userId);
                _loginUICtrl.SetPasswardInput(_passwd);
            }
        }

        private void OnSeverListCloseButtonClick()
        {
            Debug.Log("LoginTask::OnSeverListCloseButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            _loginUICtrl.SwitchMode("WaitForLogin");
        }


        private void OnLoginInputCloseButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputCloseButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnLoginInputLoginButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputLoginButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // Takes the typed values as the new credentials. StartGameLogin writes them to
            // PlayerPrefs before it connects.
            _userId = _loginUICtrl.GetAccountInput();
            _passwd = _loginUICtrl.GetPasswardInput();

            _corutineHelper.StartCorutine(StartGameLogin(null, delegate(bool lret) { return; }));
        }

        private void OnLoginInputRegisterButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputRegisterButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            _loginUICtrl.SwitchMode("Register");
        }


        private void OnRegisterCloseButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterCloseButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnRegisterAndLoginButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterAndLoginButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

        }

        private void OnUpdateMsgCancelButtonClick()
        {
            Debug.Log("LoginTask::OnUpdateMsgCancelButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            // Declining the update quits the application, so the game cannot go on with
            // out-of-date data.
            Debug.LogError("UnityEngine.Application.Quit");
            Application.Quit();
        }

        private void OnUpdateMsgConfirmButtonClick()
        {
            Debug.Log("LoginTask::OnUpdateMsgConfirmButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Resets the progress view to 0. OnTick then keeps it updated while the manager is in
            // DownLoadDataFiles.
            _loginUICtrl.SwitchMode("Updateing");
            _loginUICtrl.SetUpdateMsg(GameClient.instance.preferences.StrDownloadingDataFiles);
            _loginUICtrl.SetUpdateProcess(0.0f);
            _loginUICtrl.SetUpdateSpeed(LavaDownloadManager.Instance.GetDataFilesDownLoadSpeed());
            DataEyeManger.instance.OnEvent("StartDownloadDataFiles");
            LavaDownloadManager.Instance.StartDownloadDataFiles();
        }

        private void OnRedownloadCorfirmButtonClick()
        {
            Debug.Log("LoginTask::OnRedownloadCorfirmButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Quits only when the SDK reports that it started the package redownload. Otherwise
            // the prompt stays open.
            if (SDKManager.instance.GotoRedownloadPackage())
            {
                Application.Quit();
            }

        }

        private void OnServerAnnoucementConfirmButtonClick()
        {
            Debug.Log("LoginTask::OnServerAnnoucementConfirmButtonClick");
            if (blockingInput)
            {
                return;
            }

            if (state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            OnEnterGameButtonClickImpl();
        }

        private void OnBaidu91EventButtonClick()
        {
            Application.OpenURL("http://m.18183.com/ppjh/?=18183");
        }
        #endregion

        /// <summary>
        /// 进入游戏
        /// </summary>
        protected IEnumerator StartGameLogin(string authToken, Action<bool> onEnd)
        {
            Debug.Log(string.Format("LoginTask.StartGameLogin t={0}", DateTime.Now));
            BlockUIInput();

            // The credentials are saved before any server has accepted them, so a failed login
            // still leaves them stored for the next launch.
            PlayerPrefs.SetString(strPrefKeyForAccountName, _userId);
            PlayerPrefs.SetString(strPrefKeyForPassword, _passwd);
            PlayerPrefs.Save();

            _loginUICtrl.SwitchMode("LoginMsg");
            _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrInitlizeForGameStart);

            // 等待loading完出现界面
            for (int i = 0; i < 30; ++i)
            {
                // Each null yield waits for the next helper tick, which comes from OnTick.
                yield return null;
            }

            bool ret = false;
            // Steps the inner iterator by hand and yields once per step, so initialisation is
            // spread across ticks. The callback sets ret, which stays false if it is never called.
            IEnumerator iter = GameClient.instance.InitlizeForGameStart((bool lret) => { ret = lret; });
            while (iter.MoveNext())
            {
                yield return null;
            }

            if (!ret)
            {
                Debug.LogError("InitlizeForGameStart fail");
                _loginUICtrl.SwitchMode("ReconnectMsg");
                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrInitlizeForGameStartFail);
                UnblockUIInput();

                onEnd(false);
                yield break;
            }

            RegisterNetEvent();

            Debug.Log(string.Format("LoginTask.StartGameLogin InitlizeForGameStart end t={0}", DateTime.Now));
            _loginUICtrl.SetLoginMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("LoginUI_Connecting", string.Empty).Value);
            
            DataEyeManger.instance.OnLoginSuccess();

            // Without an SDK token, for example on the account and password path, a token is built
            // from the user ID and password.
            if (string.IsNullOrEmpty(authToken) )
            { 
                authToken = GameClient.instance.playerContext.CreateFakeAuthToken(_userId, _passwd);
            }
            // Only starts the connection. The result comes back through OnLoginByAuthTokenAck or
            // one of the failure handlers registered above.
            GameClient.instance.playerContext.StartGameAuthLogin(_loginServer.IP, _loginServer.Port, authToken);
        }

        private void OnLoginByAuthTokenAck(int result)
        {
            Debug.Log(string.Format("LoginTask.OnLoginByAuthTokenAck t={0}", DateTime.Now));
            // On success, input stays blocked and the flow waits for OnPlayerInitEndNtf after the
            // PlayerInfoReq has been sent.
            if (result == (int)eLoginByAuthTokenAckResult.Success)
            {
                _loginUICtrl.SwitchMode("LoginMsg");
                _loginUICtrl.SetLoginMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AuthLoginOk", string.Empty).Value);

                PlayerInfoReq req = new PlayerInfoReq();
                if (!GameClient.instance.serverConnection.SendMessage(req))
                {
                    _loginUICtrl.SwitchMode("ReconnectMsg");
                    _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SendMessageFail", string.Empty).Value);
                    UnblockUIInput();
                    Debug.LogError("SendMessage PlayerInfoReq fail");
                    return;
                }

                // Keeps a two-entry history. If the last server was 5 and this login is on 7, the
                // last becomes 7 and the second becomes 5. Logging in on 5 again changes nothing.
                // With no history, only the last becomes 7.
                int lastServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId, -1);
                if (lastServerId != -1)
                {
                    if (lastServerId != this._loginServer.ServerId)
                    {
                        PlayerPrefs.SetInt(strPrefKeyForLastLoginServerId, this._loginServer.ServerId);
                        PlayerPrefs.SetInt(strPrefKeyForLastLoginServerIdSecond, lastServerId);
                    }
                    else
                    {
                        Debug.Log("Select Server is Last Server");
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(strPrefKeyForLastLoginServerId, this._loginServer.ServerId);
                }
                PlayerPrefs.Save();
            }
            else
            {
                UnblockUIInput();
                _loginUICtrl.SwitchMode("ReconnectMsg");
                // WrongServerId and WrongZoneID show the same message. Unknown codes show the
                // generic text followed by the code, for example code 9 shows the text, a colon
                // and 9.
                switch (result)
                {
                    case (int)eLoginByAuthTokenAckResult.UnknownError:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_Unknown", string.Empty).Value);
                        break;
                    case (int)eLoginByAuthTokenAckResult.WrongServerId:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_WrongServer", string.Empty).Value);
                        break;
                    case (int)eLoginByAuthTokenAckResult.WrongZoneID:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_WrongServer", string.Empty).Value);
                        break;
                    case (int)eLoginByAuthTokenAckResult.ClientVersionError:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckClientVersionError", string.Empty).Value);
                        break;
                    case (int)eLoginByAuthTokenAckResult.TestAccountError:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckTestAccountError", string.Empty).Value);
                        break;
                    case (int)eLoginByAuthTokenAckResult.BanAccount:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckBanAccount", string.Empty).Value);
                        break;
                    default:
                        _loginUICtrl.SetReconnectMsg(string.Format("{0}:{1}", LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult", string.Empty).Value, result));
                        break;
                }
            }
        }

        private void OnConfigDataMD5Ntf(bool isSuccess)
        {
            // The result is kept for OnPlayerInitEndNtf. When validation is forced and the check
            // failed, the reconnect view shown here stays up, because init-end then returns early.
            _configMd5CheckResult = isSuccess;
            if (GameClient.instance.preferences.ForceValidateConfigMD5 && !_configMd5CheckResult)
            {
                Debug.LogError("OnConfigDataMD5Ntf fail");
                UnblockUIInput();
                _loginUICtrl.SwitchMode("ReconnectMsg");
                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrConfigMD5CheckFail);
            }
            else
            {
                Debug.Log("OnConfigDataMD5Ntf success");
            }
        }

        private void OnPlayerInitEndNtf()
        {
            Debug.Log("LoginTask OnPlayerInitEndNtf");
            if (GameClient.instance.preferences.ForceValidateConfigMD5 && !_configMd5CheckResult)
            {
                return;
            }

            // The task is stopped before the next one starts, so its layer is destroyed and its
            // events removed. _loginServer and _userId stay readable afterwards because they are
            // plain fields.
            Stop();
            GameClient.instance.LoginServer = _loginServer;

            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                // Reports the role to the platform SDK using the player's UID, bjName, bjLevel as
                // a string, and the server's ID and name.
                SDKManager.instance.CreateGameRole(GameClient.instance.UserUID, GameClient.instance.playerContext.bjName, GameClient.instance.playerContext.bjLevel.ToString(),
                    _loginServer.ServerId,
                    _loginServer.ServerName);
            }

            DataEyeManger.instance.SetAccount();

            // 新手引导特殊处理
            if (GameClient.instance.playerContext.UserGuideCurrStep == 0 && GameClient.instance.playerContext.bjLevel == 1)
            {
                AudioManager.Instance.StopBackGroundMusic();
                // 进入 游戏 之前， 点击 退出游戏
                if (MainSceneUITask.ReturnToLoginNow)
                {
                    Debug.Log("UserGuideUiTaskBase::OnStart    ReturnToLoginNow");
                    MainSceneUITask.ReturnToLoginNow = false;
                    ReturnToLogin();   // 退出登录
                }
                else
                {
                    // The per-account flag key is the user ID followed by ":IsOPPlayed", for
                    // example "abc:IsOPPlayed". The opening task runs once per account on this
                    // device, and later logins start the main scene.
                    string opKey = String.Format("{0}:{1}", _userId, "IsOPPlayed");

                    if (PlayerPrefs.GetInt(opKey) == 0)
                    {
                        PlayerPrefs.SetInt(opKey, 1);
                        PlayerPrefs.Save();

                        OpeningUITask task = UITaskManager.Instance.StartUITask<OpeningUITask>(typeof(OpeningUITask).Name,
                                                                                                null);
                    }
                    else
                    {
                        MainSceneUITask task = UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name,
                                                                                                   mainTask => { mainTask.SetupForStart(true); });
                    }
                  
                }
            }
            else
            {
                MainSceneUITask task = UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name,
                                                                                               mainTask => { mainTask.SetupForStart(true); });
            }
        }

        /// <summary>
        /// All four network failure handlers show a reconnect message from the string table and
        /// unblock input, so the reconnect button can restart the flow.
        /// </summary>
        private void OnConnectFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnConnectFail", string.Empty).Value);
            UnblockUIInput();
        }


        private void OnDisconnected()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnDisconnected", string.Empty).Value);
            UnblockUIInput();
        }

        protected void OnSendDataFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnSendDataFail", string.Empty).Value);
            UnblockUIInput();
        }

        protected void OnRecvDataFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnRecvDataFail", string.Empty).Value);
            UnblockUIInput();
        }

        private void OnLoginAgentLoginEnd(int ret, string uid, string authToken)
        {
            Debug.Log(String.Format("LoginTask:OnLoginAgentLoginEnd ret={0} uid={1} t={2}", ret, uid, DateTime.Now));

            // Input is unblocked first, and StartGameLogin blocks it again when login goes on.
            UnblockUIInput();
            if (ret == 0)
            {
                // The agent's UID replaces the local user ID, so the saved account name and the
                // opening flag key use it. The token is passed on, so no fake token is built.
                _userId = uid;
                GameClient.instance.UserUID = uid;
                GameClient.instance.AuthToken = authToken;

                _corutineHelper.StartCorutine(StartGameLogin(authToken, delegate(bool lret) {
                    if (lret)
                    {
                        SDKManager.instance.ShowSDKToolbar(true);
                    }
                }));
            }
            else
            {
                Debug.LogError("OnLoginAgentLoginEnd fail ret=" + ret);
                TipsBoxTask.Show(GameClient.instance.preferences.StrSDKLoginAgentFail, 2);
            }
        }

        private void OnSDKLoginEnd(int ret, string uid, string loginAgentLoginString)
        {
            Debug.Log(String.Format("LoginTask:OnSDKLoginEnd ret={0} uid={1} loginAgentLoginString={2} t={3}", ret, uid, loginAgentLoginString, DateTime.Now));
            // A return code of 0 means success and moves on to the login-agent step. Any other
            // code only unblocks input and logs.
            if (ret == 0)
            {
                SDKManager.instance.StartLoginAgentLogin(uid, loginAgentLoginString);
            }
            else
            {
                UnblockUIInput();
                Debug.LogError("OnSDKLoginEnd fail ret=" + ret);
            }
        }

        private void OnSDKLeavePlatform()
        {
            // Leaving the platform UI ends the SDK interaction, so input blocked by the SDK paths
            // is released here.
            UnblockUIInput();
        }

    }
}
