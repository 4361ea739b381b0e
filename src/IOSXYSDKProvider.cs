/*
 * Implements ISDKProvider for an iOS channel whose requests mostly log, while results come back
 * through the string callbacks lower down. Each callback splits an ampersand-separated key=value
 * message, pulls out the result code and any user fields, and forwards them to the SDKManager
 * singleton. SDKManager is the only state shared with the rest of the game. A successful login
 * becomes a query string for the game server, and recharge codes are cast straight to
 * SDKManager.SDKRechargeRet.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

public class IOSXYSDKProvider : MonoBehaviour, ISDKProvider
{
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("XYIOSProvider ISDKProvider.StartInit()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("XYIOSProvider ISDKProvider.StartSDKLogin()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// Ignores every argument and only logs, so no role data reaches the SDK on this channel.
    /// </summary>
    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("XYiOSProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        Debug.WriteLine("XYIOSProvider ISDKProvider.SwitchAccount()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
    void ISDKProvider.LogOut() { }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log(string.Format("XYiOSProvider :: StartSDKRecharge    DLL call XYRecharge"));
        string serverInfo = GameClient.instance.playerContext.ServerDNName;
        string payMoney = needPayRMB.ToString();
        string extra = string.Format("orderId:{0};recharegeId:{1}", gameOrderId, rechargeId);

        int payCoin = 0;
    }

    /// <summary>
    /// Gives callers an empty string, never null, so they cannot tell devices apart through this
    /// provider.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        string deviceId = string.Empty;
        return deviceId;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.Log("XYiOS Don't Have GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("XYiOS Don't need Hide  And it is Auto Show");
    }

    void ISDKProvider.AntiAddictionQuery() { }
    void ISDKProvider.RealNameRegister() { }

    void ISDKProvider.ExitGame() { }

    void ISDKProvider.ShowUserCenter() { }

    void ISDKProvider.SpecialiCloudProcess() { }

    string ISDKProvider.GetChannelName()
    {
        return "XYIOS";
    }

    void Awake()
    {
    }

    /// <summary>
    /// Stops at the first segment containing "result=", so "result=0&amp;result=3" reports 0. If no
    /// segment matches, -1 is forwarded. A value that is not an integer makes Int32.Parse throw
    /// before SDKManager is told anything.
    /// </summary>
    void OnSDKInitEndNCB(string msg)
    {
        Debug.WriteLine("XYiOS init end " + msg);

        string[] results = msg.Split('&');
        int result = -1;
        foreach (string s in results)
        {
            if (s.Contains("result="))
            {
                result = Int32.Parse(s.Replace("result=", string.Empty));
                break;
            }
        }
        SDKManager.instance.OnInitEnd(result, string.Empty);
    }


    /// <summary>
    /// Checks every segment without breaking, so a repeated key keeps its last value. Tracing
    /// "result=0&amp;openuid=42&amp;token=ab" gives uId "42" and token "ab", which become the auth
    /// "?uid=42&amp;token=ab".
    /// </summary>
    void OnSDKLoginEndNCB(string msg)
    {
        Debug.WriteLine("XYiOS login end");
        string[] results = msg.Split('&');
        int result = -1;
        string uId = string.Empty;
        string token = string.Empty;
        foreach (string s in results)
        {
            if (s.Contains("result="))
            {
                result = Int32.Parse(s.Replace("result=", string.Empty));
            }
            if (s.Contains("openuid="))
            {
                uId = s.Replace("openuid=", string.Empty);
            }
            if (s.Contains("token="))
            {
                token = s.Replace("token=", string.Empty);
            }
        }
        // Any result other than 0 is passed to SDKManager with an empty auth string.
        if (result != 0)
        {
            SDKManager.instance.OnSDKLoginEnd(result, uId, string.Empty);
            return;
        }
        string auth = "?uid=" + uId + "&token=" + token;
        SDKManager.instance.OnSDKLoginEnd(result, uId, auth);
    }

    /// <summary>
    /// A message without "result=" falls back to 5. That value, or any parsed integer, is cast to
    /// SDKRechargeRet unchanged, even a number the enum does not name.
    /// </summary>
    void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("ChinaGameAndroidSDKProvider :: OnSDKRechargeEndNCB:" + msg);

        string[] results = msg.Split('&');
        int result = 5;
        foreach (string s in results)
        {
            if (s.Contains("result="))
            {
                result = Int32.Parse(s.Replace("result=", string.Empty));
                break;
            }
        }
        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
    }

    /// <summary>
    /// Takes no message and forwards the platform logout straight to SDKManager.
    /// </summary>
    void OnSDKLoginOutNCB()
    {
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
