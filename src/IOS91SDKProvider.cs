/*
 * Implements ISDKProvider for an iOS channel. Its request methods only log, and their IPhonePlayer
 * branches are empty. Results arrive through the public callbacks. Each callback takes an
 * '&'-separated list of key=value pairs, picks out values with Contains and Replace, and forwards
 * them to SDKManager.instance. The pause, return, logout, leave and low-memory callbacks pass
 * straight through.
 */
using System;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

public class IOS91SDKProvider : MonoBehaviour, ISDKProvider
{
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOS91SDKProvider ISDKProvider.StartInit()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOS91SDKProvider ISDKProvider.StartSDKLogin()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOS91SDKProvider::CreateGameRole   Do without");
    }

    #region ISDKProvider members

    void ISDKProvider.SwitchAccount()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.LogOut()
    {

    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOS91SDKProvider ISDKProvider.StartSDKLogin()");
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    string ISDKProvider.GetChannelName()
    {
        return "91IOS";
    }

    /// <summary>
    /// This channel provides no device id, so callers receive null.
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

    void ISDKProvider.AntiAddictionQuery()
    {
    }

    void ISDKProvider.RealNameRegister()
    {
    }

    void ISDKProvider.ExitGame()
    {
    }

    void ISDKProvider.ShowUserCenter()
    {
    }

    void ISDKProvider.SpecialiCloudProcess()
    {

    }

    #endregion

    void Awake()
    {
    }

    #region CallBack

    /// <summary>
    /// The result stays -1 when no segment holds "result=". For example, "result=0&amp;foo=1"
    /// reports 0. A non-numeric value makes int.Parse throw before SDKManager is told anything.
    /// </summary>
    public void OnSDKInitEnd(string msg)
    {
        Debug.WriteLine("91SDK init end " + msg);

        string[] splStr = msg.Split('&');
        int result = -1;
        foreach (var s in splStr)
        {
            if (s.Contains("result="))
            {
                result = int.Parse(s.Replace("result=", string.Empty));
            }
        }

        SDKManager.instance.OnInitEnd(result, string.Empty);
    }

    /// <summary>
    /// Later matching segments overwrite earlier ones. "result=0&amp;userId=42&amp;sessionId=s1"
    /// yields OnSDKLoginEnd(0, "42", "?Uin=42&amp;SessionId=s1"). A missing key leaves an empty
    /// string in the query.
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("91SDK login end");

        string[] splStr = msg.Split('&');
        int result = -1;
        string uin = string.Empty;
        string sessionId = string.Empty;

        foreach (var s in splStr)
        {
            if (s.Contains("result="))
            {
                result = int.Parse(s.Replace("result=", string.Empty));
            }

            if (s.Contains("userId="))
            {
                uin = s.Replace("userId=", string.Empty);
            }

            if (s.Contains("sessionId="))
            {
                sessionId = s.Replace("sessionId=", string.Empty);
            }
        }
        string extInfo = "?Uin=" + uin + "&SessionId=" + sessionId;
        SDKManager.instance.OnSDKLoginEnd(result, uin, extInfo);
    }

    /// <summary>
    /// Unlike login, the result defaults to 1 and the first "result=" segment wins. The number is
    /// cast straight to SDKRechargeRet, so the native side has to send that enum's numeric values.
    /// </summary>
    public void OnSDKPaymentEnd(string msg)
    {
        Debug.WriteLine("TDSDK Payment end " + msg);
        string[] splStr = msg.Split('&');
        int result = 1;

        foreach (var s in splStr)
        {
            if (s.Contains("result="))
            {
                result = int.Parse(s.Replace("result=", string.Empty));
                break;
            }
        }

        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
    }

    public void OnAppPause(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnAppPause");

        SDKManager.instance.OnAppPause();
    }

    public void OnAppReturn(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnAppReturn");

        SDKManager.instance.OnAppReturn();
    }

    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLogoutPlatform");

        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");

        SDKManager.instance.OnPlayerLeavePlatform();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

    #endregion
}
