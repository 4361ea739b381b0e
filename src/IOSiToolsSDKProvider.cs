/*
 * Implements ISDKProvider for an iOS channel whose outgoing requests only log or do nothing. Its
 * public callback methods parse the SDK's ampersand-separated key=value results and report them to
 * SDKManager. Unlike the XY provider, login forwards an auth string whatever the result code is,
 * and GetDeviceId returns null instead of an empty string.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

public class IOSiToolsSDKProvider : MonoBehaviour, ISDKProvider
{
    //********************* ISDKProvider
    void ISDKProvider.StartInit()
    {
		Debug.WriteLine("IOSiToolsSDKProvider ISDKProvider.StartInit()");
		if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
		Debug.WriteLine("IOSiToolsSDKProvider ISDKProvider.StartSDKLogin()");
		if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSiToolsSDKProvider::CreateGameRole   Do without");
    }

	void ISDKProvider.SwitchAccount()
	{
	}

	void ISDKProvider.LogOut() { }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSiToolsSDKProvider ISDKProvider.StartSDKLogin()");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    /// <summary>
    /// Channel tag that identifies this provider. It differs from the "XYIOS" tag of the other iOS
    /// provider.
    /// </summary>
    string ISDKProvider.GetChannelName()
    {
        return "IToolsIOS";
    }

    /// <summary>
    /// Returns null, so any caller that uses the id must check for null.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        return null;
    }

    void ISDKProvider.EnterGameForum()
    {
    }

    void ISDKProvider.ShowSDKToolbar(bool show)
    {
    }

    void ISDKProvider.AntiAddictionQuery() { }
    void ISDKProvider.RealNameRegister() { }

    void ISDKProvider.ExitGame() { }

    void ISDKProvider.ShowUserCenter() { }
    void ISDKProvider.SpecialiCloudProcess() { }

    void Awake()
    {
    }

    /// <summary>
    /// Scans every segment, so later duplicates overwrite earlier ones, and result stays -1 if
    /// absent. The auth is built even on failure. For example, "result=1&amp;userId=7" forwards
    /// result 1, userId "7" and auth "?sessionId=" with an empty session id.
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSiToolsSDKProvider login end");
        string[] results = msg.Split('&');
        int result = -1;
        string userId = string.Empty;
        string sessionId = string.Empty;
        foreach (string s in results)
        {
            if (s.Contains("result="))
            {
                result = Int32.Parse(s.Replace("result=", string.Empty));
            }
            if (s.Contains("userId="))
            {
                userId = s.Replace("userId=", string.Empty);
            }
            if (s.Contains("sessionId="))
            {
                sessionId = s.Replace("sessionId=", string.Empty);
            }
        }
        string auth = "?sessionId=" + sessionId;
        SDKManager.instance.OnSDKLoginEnd(result, userId, auth);
    }

    /// <summary>
    /// Defaults to 1 when no segment has "result=" and stops at the first one that does. The
    /// integer is cast directly to SDKRechargeRet.
    /// </summary>
    public void OnSDKPaymentEnd(string msg)
    {
        Debug.WriteLine("IOSiToolsSDKProvider Payment end " + msg);
        string[] results = msg.Split('&');
        int result = 1;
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
    /// The msg argument is only accepted, never read. The handler logs and notifies SDKManager of
    /// the logout.
    /// </summary>
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSiToolsSDKProvider OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    /// <summary>
    /// Like the logout handler, it ignores msg and only forwards the event to SDKManager.
    /// </summary>
    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");
        SDKManager.instance.OnPlayerLeavePlatform();
    }


    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

}
