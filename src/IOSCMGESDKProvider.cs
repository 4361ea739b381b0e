/*
 * Implements ISDKProvider for an iOS channel whose request methods only log and whose IPhonePlayer
 * branches are empty. Its public callbacks take '&'-separated key=value messages and pull out the
 * result code and user id by substring match. They forward these to SDKManager.instance. Return,
 * logout, leave and low-memory notices are passed on unchanged.
 */
using System;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

public class IOSCMGESDKProvider : MonoBehaviour, ISDKProvider
{
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartInit()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartSDKLogin()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSCMGEProvider::CreateGameRole   Do without");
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
        Debug.WriteLine("IOSCMGEProvider ISDKProvider.StartSDKLogin()");
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    string ISDKProvider.GetChannelName()
    {
        return "CMGEIOS";
    }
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

    #region Internal member
   

    void Awake()
    {
    }
    #endregion

    #region CallBack

    /// <summary>
    /// With no "result=" segment, SDKManager receives -1 as the code. A non-numeric value makes
    /// int.Parse throw.
    /// </summary>
    public void OnSDKInitEnd(string msg)
    {
        Debug.WriteLine("IOSCMGEProvider init end " + msg);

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
    /// Only the user id reaches the query. "result=0&amp;userId=5&amp;paramToken=p" yields
    /// OnSDKLoginEnd(0, "5", "?userId=5"). If userId is absent, both the id and the query value are
    /// empty.
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSCMGEProvider login end");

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

            if (s.Contains("paramToken="))
            {
                sessionId = s.Replace("paramToken=", string.Empty);
            }
        }
        string extInfo = "?userId=" + uin;
        SDKManager.instance.OnSDKLoginEnd(result, uin, extInfo);
    }

    /// <summary>
    /// The result starts at 1, and the loop stops at the first "result=" segment. The integer is
    /// cast directly to SDKRechargeRet, so a code outside the enum passes through as an unnamed
    /// value.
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

    /// <summary>
    /// Forwarded to SDKManager as an app-return event, whatever the message says.
    /// </summary>
    public void OnAppReturn(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnHomeButtonPause");

        SDKManager.instance.OnAppReturn();
    }

    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLogoutPlatform");

        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");

        SDKManager.instance.OnPlayerLeavePlatform();
    }

    #endregion
}
