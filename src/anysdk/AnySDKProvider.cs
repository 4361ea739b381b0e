/*
 * Implements ISDKProvider as a mostly inert shell. StartInit only checks that the private key is
 * set, every other interface method is empty or just logs, and the plugin queries report nothing
 * available. Static fields hold a release credential set, a test credential set and a login
 * verification server. Of these, only privateKey is read, by the check in initPluginSystem.
 */
using System;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;

namespace anysdk
{
    public class AnySDKProvider : MonoBehaviour, ISDKProvider
    {
        /// <summary>
        /// Release credentials; a parallel test set follows.
        /// </summary>
        private static string appKey = "YOUR_ANYSDK_APP_KEY"; //AnysDK为游戏分配的AppKey
        private static string appSecret = "YOUR_ANYSDK_APP_SECRET"; //AnysDK为游戏分配的AppSecret
        private static string privateKey = "YOUR_ANYSDK_PRIVATE_KEY"; //AnysDK为游戏分配的privateKey

        private static string appKeyTest = "YOUR_ANYSDK_TEST_APP_KEY"; //AnysDK为游戏分配的AppKey
        private static string appSecretTest = "YOUR_ANYSDK_TEST_APP_SECRET"; //AnysDK为游戏分配的AppSecret
        private static string privateKeyTest = "YOUR_ANYSDK_TEST_PRIVATE_KEY"; //AnysDK为游戏分配的privateKey

        //验证服务器地址
        private static string authLoginServer = "http://203.0.113.10/loginAgent/AnySdk/";

        #region ISDKProvider
        string ISDKProvider.GetDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        void ISDKProvider.StartInit()
        {
            // Initialization is only the key check, so StartInit throws if privateKey is blank.
            initPluginSystem();
        }

        void ISDKProvider.StartSDKLogin()
        {
            Debug.Log("AnySDKUser.login()");
        }
        void ISDKProvider.CreateGameRole(string roledId,string roleName,string roleLevel,int serverId,string serverName)
        {
            Debug.Log("AnySDK::CreateGameRole   Do without");
        }

        void ISDKProvider.SwitchAccount()
        {
        }

        void ISDKProvider.LogOut()
        {
        }

        void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
		{
		}

        void ISDKProvider.EnterGameForum()
        {
        }

        void ISDKProvider.ShowSDKToolbar(bool show)
        {
        }

        void ISDKProvider.AntiAddictionQuery()
        {
        }

        void ISDKProvider.RealNameRegister()
        {

        }
        void ISDKProvider.SpecialiCloudProcess()
        {

        }
        void ISDKProvider.ExitGame()
        {
        }

        void ISDKProvider.ShowUserCenter()
        {
        }
        string ISDKProvider.GetChannelName()
        {
            // Returns an empty channel name, where the other providers return a fixed tag.
            return string.Empty;
        }
        #endregion

        void Awake()
        {

        }

        void onDestory()
        {
        }

        public void initPluginSystem()
        {
            // Trim makes a key made only of whitespace count as unset, the same as null or empty.
            if (privateKey == null || privateKey.Trim().Equals(string.Empty))
            {
                throw new Exception("AnySDK privateKey not inited...");
            }
        }

        private void UserExternalCall(string msg)
        {
        }

        private void IAPExternalCall(string msg)
        {
        }

    

        /// <summary>
        /// These parameters share the static fields' names and hide them inside the body; nothing
        /// is stored.
        /// </summary>
        public void init(string appKey, string appSecret, string privateKey, string authLoginServer)
        {
        }

        public void loadALLPlugin()
        {
        }

        public string getCustomParam()
        {
            return string.Empty;
        }

        public string getChannelId()
        {
            return string.Empty;
        }

        public string getFrameworkVersion()
        {
            // Logs that the platform lacks support and returns an empty string.
            Debug.Log("This platform does not support!");
            return string.Empty;
        }

        public void release()
        {
        }

        /// <summary>
        /// Each plugin query here returns false, so callers find no user, payment, ads, analytics,
        /// push, share or social plugin.
        /// </summary>
        public bool isUserPluginExist()
        {
            return false;
        }

        public bool isIAPPluginExist()
        {
            return false;
        }

        public bool isAdsPluginExist()
        {
            return false;
        }

        public bool isAnalyticsPluginExist()
        {
            return false;
        }

        public bool isPushPluginExist()
        {
            return false;
        }

        public bool isSharePluginExist()
        {
            return false;
        }

        public bool isSocialPluginExist()
        {
            return false;
        }

        public void OnMemoryLow()
        {
            // Only forwards the low-memory notice to SDKManager.
            SDKManager.instance.OnMemoryLow();
        }

        public void setIsAnaylticsEnabled(bool enabled)
        {
        }

        public bool isAnaylticsEnabled()
        {
            // Always reports analytics as disabled; the setter above stores nothing.
            return false;
        }
    }
}
