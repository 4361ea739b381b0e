/*
 * Implements ISDKProvider for an Android channel. StartInit reports success to SDKManager at once,
 * and the other requests only log. The "from SDK" handlers parse ampersand-separated key=value
 * results: a successful login sends the SDK's auth code as a "?code=" query with an empty user id.
 * An account switch returns to the login screen and then starts SDK login again.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

public class KupaiAndroidProvider : MonoBehaviour, ISDKProvider
{
    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("KupaiAndroidProvider :: SwitchAccount    Java Call Login");
    }

    void ISDKProvider.LogOut() { }
    
	/// <summary>
	/// Reports init success (code 0) synchronously, before any SDK response, so SDKManager can move
	/// straight on to login.
	/// </summary>
	void ISDKProvider.StartInit()
    {
        Debug.Log("KupaiAndroidProvider :: StartInit    Java Call Init");
        SDKManager.instance.OnInitEnd(0, string.Empty);
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("KupaiAndroidProvider :: StartSDKLogin    Java Call Login");

    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("KupaiAndroidProvider::CreateGameRole   Do without");
    }

    /// <summary>
    /// Expects GameClient.instance.AuthToken to hold at least four '|'-separated fields. With
    /// fewer, tokenParams[3] throws IndexOutOfRangeException.
    /// </summary>
    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log(string.Format("KupaiAndroidProvider :: StartSDKRecharge    Java Call StartSDKRecharge"));
        string[] tokenParams = GameClient.instance.AuthToken.Split('|');
        string sid = tokenParams[3];
        string buyer = GameClient.instance.UserUID;
        double amount = needPayRMB;
   }

    /// <summary>
    /// Device id comes from Unity's SystemInfo, not from the SDK.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("KupaiAndroidProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("KupaiAndroidProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery() { }
    void ISDKProvider.RealNameRegister() { }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("KupaiAndroidProvider::ExitGame ");
    }

    void ISDKProvider.ShowUserCenter() { }

    string ISDKProvider.GetChannelName()
    {
        return "Anzhi";
    }

    void ISDKProvider.SpecialiCloudProcess() { }

    void Awake()
    {
    }

    #region to SDK


    private void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("KupaiAndroidProvider::ShowSDKToolbarImpl");
    }

    

    #endregion

    #region from SDK

    /// <summary>
    /// Result 0 is success, 1 is failure, and any other value, including the default -1 when
    /// "result=" is missing, is logged as a cancel. For example, "result=0&amp;authcode=xy"
    /// forwards code 0, an empty uid and "?code=xy". Both failure paths send -1 with empty strings.
    /// </summary>
    void OnSDKLoginEnd(string msg)
    {
        Debug.Log("KupaiAndroidProvider::OnSDKLoginEndNCB");
        string[] results=msg.Split('&');
        int result=-1;
        string code=string.Empty;
        foreach(string s in results)
        {
            if(s.Contains("result="))
            {
               result=int.Parse(s.Replace("result=",string.Empty));
            }
            if(s.Contains("authcode="))
            {
                code=s.Replace("authcode=",string.Empty);
            }
        }
        if(result==0)
        {
            SDKManager.instance.OnSDKLoginEnd(0, string.Empty, string.Format("?code={0}", code));
            Debug.Log(string.Format("Login To Game Server :  code:{0}", string.Empty,code));
        }
        else if(result==1)
        {
            SDKManager.instance.OnSDKLoginEnd(-1, string.Empty, string.Empty);
            Debug.LogError("KupaiAndroidProvider::OnSDKLoginEndNCB    LoginFail " + msg);
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd(-1, string.Empty, string.Empty);
            Debug.Log("KupaiAndroidProvider::OnSDKLoginEndNCB  User Cancel");
        }
    }

    /// <summary>
    /// Falls back to 1 when no segment has "result=", stops at the first match, and casts the
    /// integer to SDKRechargeRet as is.
    /// </summary>
    void OnSDKRechargeEnd(string msg)
    {
        Debug.Log("KupaiAndroidProvider::OnSDKRechargeEnd " + msg);
        string[] results = msg.Split('&');
        int result = 1;
        foreach (string s in results)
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
    /// ReturnToLogin runs before StartSDKLogin, so the new SDK login starts from the login screen.
    /// </summary>
    void OnSDKSwitchAccount(string msg)
    {
        Debug.Log("KupaiAndroidProvider::OnSDKChangeAccount ");
        SDKManager.instance.ReturnToLogin();
        SDKManager.instance.StartSDKLogin();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
    #endregion
}
