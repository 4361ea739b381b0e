/*
 * Forwards game requests to the ISDKProvider passed to StartInit and turns the provider's
 * callbacks into C# events. _provider is the shared state that the forwarding methods check, and
 * it stays null until StartInit runs. Login runs in two steps: StartSDKLogin is answered through
 * OnSDKLoginEnd, whose listener passes the login string to StartLoginAgentLogin, which does an
 * HTTP request on a coroutine and raises EventOnLoginAgentLoginEnd. Recharge also runs in two
 * steps: StartQueryGameServerRechargeOrderId gets an order id from the game server, and that id is
 * passed to StartSDKRecharge, whose result comes back through OnSDKRechargeEnd.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.SDK
{
    /// <summary>
    /// The game's side of the platform SDK. Calls go to the provider found in the scene, and the
    /// provider's callbacks come back through the On* methods, which raise the events the tasks
    /// listen to. Without a provider (WorkWithPlatformSDK off) the calls do nothing.
    /// </summary>
    public class SDKManager
    {
        /// <summary>
        /// Ok is 0 and the rest follow implicitly as 1 to 6; reordering them changes the numbers.
        /// </summary>
        public enum SDKRechargeRet
        {
            Ok = 0,
            CancelByPlayer,
            NetworkError,
            ServerReturnError,
            Submitted,
            NotLogin,
            OthersError,
        }

        private static SDKManager _instance;
        /// <summary>
        /// Created on first access and never replaced; the protected constructor leaves no public
        /// way to make another instance.
        /// </summary>
        public static SDKManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SDKManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Events are null when no handler is attached, which is why every raise below checks for
        /// null first.
        /// </summary>
        public event Action<int, string> EventOnInitEnd;
        // ret, uid, the provider's login string for the login agent
        public event Action<int, string, string> EventOnSDKLoginEnd;
        // ret, uid, the game's auth token
        public event Action<int, string, string> EventOnLoginAgentLoginEnd;
        public event Action EventOnLeavePlatform;
        public event Action<SDKRechargeRet> EventOnSDKRechargeEnd;
        // ret, the game server's order id
        public event Action<int, string> EventOnQueryGameServerRechargeOrderIdEnd;

        /// <summary>
        /// Assigned only in StartInit; while it is null, the forwarding methods return without
        /// acting and GetDeviceId falls back to Unity.
        /// </summary>
        private ISDKProvider _provider;

        /// <summary>
        /// Rewritten on every OnInitEnd call; it is true only when the last result code was 0.
        /// </summary>
        public bool Inited { get; private set; }

        protected SDKManager()
        {
        }

        /// <summary>
        /// The provider is the ISDKProvider component the build put in the scene; the native SDK
        /// answers it by its object's name.
        /// </summary>
        public ISDKProvider FindSDKProvider()
        {
            // Unity's FindObjectsOfType returns only active loaded objects in no defined order, so
            // with two providers in the scene either one may be returned; null means none was
            // found.
            foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                ISDKProvider provider = behaviour as ISDKProvider;
                if (provider != null)
                {
                    return provider;
                }
            }
            return null;
        }

        /// <summary>
        /// The provider must not be null, because its channel name is read before anything else.
        /// </summary>
        public void StartInit(ISDKProvider provider)
        {
            _provider = provider;
            // The channel ID is stored before the provider starts initialising, so it is set
            // before any callback arrives.
            GameClient.instance.ChannelID = provider.GetChannelName();
            Debug.Log("SDKManager::StartInit channel=" + GameClient.instance.ChannelID);
            provider.StartInit();
        }

        public void OnInitEnd(int ret, string msg)
        {
            Debug.Log(string.Format("SDKManager::OnInitEnd ret={0} {1}", ret, msg));
            // Set before the event is raised, so handlers already see the new value.
            Inited = ret == 0;
            if (EventOnInitEnd != null)
            {
                EventOnInitEnd(ret, msg);
            }
        }

        public string GetDeviceId()
        {
            // Without a provider, Unity's SystemInfo.deviceUniqueIdentifier is used instead.
            return _provider != null ? _provider.GetDeviceId() : SystemInfo.deviceUniqueIdentifier;
        }

        public void SpecialiCloudProcess()
        {
            if (_provider != null)
            {
                _provider.SpecialiCloudProcess();
            }
        }

        public void StartSDKLogin()
        {
            if (_provider != null)
            {
                _provider.StartSDKLogin();
            }
        }

        public void OnSDKLoginEnd(int ret, string uid, string loginAgentLoginString)
        {
            Debug.Log(string.Format("SDKManager::OnSDKLoginEnd ret={0} uid={1}", ret, uid));
            if (EventOnSDKLoginEnd != null)
            {
                EventOnSDKLoginEnd(ret, uid, loginAgentLoginString);
            }
        }

        /// <summary>
        /// The login agent checks the platform's login string and answers the game's auth token.
        /// </summary>
        public void StartLoginAgentLogin(string uid, string loginAgentLoginString)
        {
            // The login string is appended directly to LoginAgentUrl, with no separator and no
            // escaping.
            string url = GameClient.instance.preferences.LoginAgentUrl + loginAgentLoginString;
            GameClient.instance.coroutineManager.StartCoroutine(LoginAgentLogin(url, uid));
        }

        private IEnumerator LoginAgentLogin(string url, string uid)
        {
            Debug.Log("SDKManager::LoginAgentLogin " + url);
            WWW www = new WWW(url);
            // Yielding the WWW suspends the coroutine until the request finishes or fails.
            yield return www;

            // A body of "  abc\n" gives the token "abc" and ret 0. A transport error gives a null
            // token, and a blank body gives "", and both of these make ret -1.
            string authToken = string.IsNullOrEmpty(www.error) ? www.text.Trim() : null;
            int ret = string.IsNullOrEmpty(authToken) ? -1 : 0;
            if (ret != 0)
            {
                Debug.LogError("SDKManager::LoginAgentLogin fail " + www.error);
            }
            if (EventOnLoginAgentLoginEnd != null)
            {
                // Raised on both success and failure, with the uid passed through unchanged.
                EventOnLoginAgentLoginEnd(ret, uid, authToken);
            }
        }

        public void CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
        {
            if (_provider != null)
            {
                _provider.CreateGameRole(roledId, roleName, roleLevel, serverId, serverName);
            }
        }

        public void SwitchAccount()
        {
            if (_provider != null)
            {
                _provider.SwitchAccount();
            }
        }

        /// <summary>
        /// Asks the game server for a new recharge order id; the SDK payment is made against it.
        /// </summary>
        public void StartQueryGameServerRechargeOrderId()
        {
            PlayerContext context = GameClient.instance.playerContext;
            // The handler is subscribed before the request is sent, so an ack raised during
            // OnMallRechargeOrderSerialReq is not missed.
            context.EventOnMallRechargeOrderSerialAck += OnMallRechargeOrderSerialAck;
            context.OnMallRechargeOrderSerialReq();
        }

        private void OnMallRechargeOrderSerialAck(MallRechargeOrderSerialAck msg)
        {
            // The handler removes itself on the first ack, so a later ack does not reach it unless
            // the query is started again.
            GameClient.instance.playerContext.EventOnMallRechargeOrderSerialAck -= OnMallRechargeOrderSerialAck;
            if (EventOnQueryGameServerRechargeOrderIdEnd != null)
            {
                // An empty or null OrderSerial is reported as -1 together with that value;
                // otherwise 0 and the order id are reported.
                EventOnQueryGameServerRechargeOrderIdEnd(string.IsNullOrEmpty(msg.OrderSerial) ? -1 : 0, msg.OrderSerial);
            }
        }

        public void StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
        {
            if (_provider == null)
            {
                // With no provider, listeners still get a result, synchronously, through the same
                // path a provider callback would use.
                OnSDKRechargeEnd(SDKRechargeRet.NotLogin);
                return;
            }
            _provider.StartSDKRecharge(rechargeId, gameCurrency, needPayRMB, gameOrderId);
        }

        public void OnSDKRechargeEnd(SDKRechargeRet ret)
        {
            Debug.Log("SDKManager::OnSDKRechargeEnd " + ret);
            if (EventOnSDKRechargeEnd != null)
            {
                EventOnSDKRechargeEnd(ret);
            }
        }

        public void EnterGameForum()
        {
            if (_provider != null)
            {
                _provider.EnterGameForum();
            }
        }

        public void ShowSDKToolbar(bool show)
        {
            if (_provider != null)
            {
                _provider.ShowSDKToolbar(show);
            }
        }

        public void AntiAddictionQuery()
        {
            if (_provider != null)
            {
                _provider.AntiAddictionQuery();
            }
        }

        public void RealNameRegister()
        {
            if (_provider != null)
            {
                _provider.RealNameRegister();
            }
        }

        public void ShowUserCenter()
        {
            if (_provider != null)
            {
                _provider.ShowUserCenter();
            }
        }

        /// <summary>
        /// Opens the new package's page named in the downloaded RedownloadURLInfo.txt; false when
        /// there is none.
        /// </summary>
        public bool GotoRedownloadPackage()
        {
            string path = Utils.GetFilePersistentPath("DataRoot/RedownloadURLInfo.txt");
            if (!File.Exists(path))
            {
                Debug.LogError("SDKManager::GotoRedownloadPackage no " + path);
                return false;
            }
            // Only the trimmed file contents are used as the URL; a blank file returns false
            // without logging anything.
            string url = File.ReadAllText(path).Trim();
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            Application.OpenURL(url);
            return true;
        }

        /// <summary>
        /// The platform ended the player's session: a logged-in game goes back to its login screen.
        /// </summary>
        public void ReturnToLogin()
        {
            Debug.Log("SDKManager::ReturnToLogin");
            // If the game has not logged in yet, the call only logs.
            if (GameClient.instance.HasLogined())
            {
                LoginTask.ReturnToLogin();
            }
        }

        public void OnPlayerLogoutPlatform()
        {
            Debug.Log("SDKManager::OnPlayerLogoutPlatform");
            // A platform logout is handled the same way as a direct ReturnToLogin.
            ReturnToLogin();
        }

        public void OnPlayerLeavePlatform()
        {
            Debug.Log("SDKManager::OnPlayerLeavePlatform");
            if (EventOnLeavePlatform != null)
            {
                EventOnLeavePlatform();
            }
        }

        /// <summary>
        /// Pause and return are only logged; no state changes.
        /// </summary>
        public void OnAppPause()
        {
            Debug.Log("SDKManager::OnAppPause");
        }

        public void OnAppReturn()
        {
            Debug.Log("SDKManager::OnAppReturn");
        }

        public void OnMemoryLow()
        {
            Debug.Log("SDKManager::OnMemoryLow");
            // Unity's UnloadUnusedAssets starts releasing assets that are no longer referenced,
            // and GC.Collect then forces a managed collection.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
