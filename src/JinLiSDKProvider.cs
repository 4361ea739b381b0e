/*
 * Implements ISDKProvider for an Android channel whose outgoing requests only log, with results
 * arriving through the handlers in the "from SDK" region. Each handler splits its message on a
 * fixed separator: a colon for init, recharge and account switch, and a vertical bar for login. It
 * then maps the first field to a SDKManager call. An account switch is reported as a failed login
 * followed by ReturnToLogin, in that order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

public class JinLiSDKProvider : MonoBehaviour, ISDKProvider
{
    static Dictionary<string, int> JinLiServers = new Dictionary<string, int>()   {          
            {"AS1", 1060260113},        
            {"AS2", 1060260114},         
            {"AS3", 1060260115},         
            {"AS4", 1060260116},         
            {"AS5", 1060260117}     
        }; 

    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("JinLiSDKProvider :: SwitchAccount    Java Call Login");
    }

    void ISDKProvider.LogOut() { }
    
	void ISDKProvider.StartInit()
    {
        Debug.Log("JinLiSDKProvider :: StartInit    Java Call Init");
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("JinLiSDKProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("JinLiSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log(string.Format("JinLiSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge"));
   }

    /// <summary>
    /// Uses Unity's SystemInfo.deviceUniqueIdentifier rather than an id from the SDK.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("JinLiSDKProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("JinLiSDKProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery() { }
    void ISDKProvider.RealNameRegister() { }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("JinLiSDKProvider::ExitGame ");
    }

    void ISDKProvider.ShowUserCenter() { }

    string ISDKProvider.GetChannelName()
    {
        // Channel string that SDKManager receives for this provider.
        return "AnySdk_000286";
    }

    void ISDKProvider.SpecialiCloudProcess() { }

    void Awake()
    {
    }

    #region to SDK


    private void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("JinLiSDKProvider::ShowSDKToolbarImpl");
    }

    

    #endregion

    #region from SDK


    /// <summary>
    /// Only the first colon-separated field is checked. Any value other than "0", for example
    /// "1:ok", is reported as success (0) with an empty message. An exact "0" reports -1 and passes
    /// the whole raw msg. An empty msg splits to one empty field, which is not "0", so it counts as
    /// success.
    /// </summary>
    void OnInitEndNCB(string msg)
    {
        Debug.Log("JinLiSDKProvider::OnInitEndNCB");
        string[] results = msg.Split(':');
        if (results[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("JinLiSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }

    /// <summary>
    /// Field 0 selects the case. "0" is a failure, "1" is a success, and anything else is treated
    /// as a user cancel. The success case needs at least three fields: "1|p9|tk" sends uid "p9" and
    /// auth "?token=tk&amp;isGuest=False&amp;playId=p9", because a bool formats as "False". A "1"
    /// with fewer than three fields throws IndexOutOfRangeException.
    /// </summary>
    void OnSDKLoginEndNCB(string msg)
    {
        Debug.Log("JinLiSDKProvider::OnSDKLoginEndNCB");
        string playerId = null;
        string amigoToken = null;
        string[] results = msg.Split('|');
        if (results[0] == "0")
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.LogError("JinLiSDKProvider::OnSDKLoginEndNCB    LoginFail " + msg);
        }
        else if (results[0] == "1")
        {
            playerId = results[1];
            amigoToken = results[2];
            SDKManager.instance.OnSDKLoginEnd(0, playerId, string.Format("?token={0}&isGuest={1}&playId={2}", amigoToken, false, playerId));
            Debug.Log(string.Format("Login To Game Server :  playerId:{0}", playerId));
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.Log("JinLiSDKProvider::OnSDKLoginEndNCB  User Cancel");
        }
    }

    /// <summary>
    /// Only field 0 matters. "1" maps to Ok, "-1" to CancelByPlayer and "-2" to Submitted, and
    /// every other value, including "0" or an empty message, maps to OthersError.
    /// </summary>
    void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("JinLiSDKProvider::OnSDKRechargeEndNCB " + msg);
        string[] results = msg.Split(':');
        switch (results[0])
        {
            case "1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                Debug.Log(string.Format("OnSDKRechargeEndNCB SUCCESS "));
                break;
            case "-1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                Debug.Log(string.Format("OnSDKRechargeEndNCB CancelByPlayer "));
                break;
            case "-2":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                Debug.Log(string.Format("OnSDKRechargeEndNCB Submitted "));
                break;
            default:
                Debug.LogError("JinLiSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                break;
        }
    }

    /// <summary>
    /// Reports a failed login before ReturnToLogin, so SDKManager clears the login result before
    /// going back. The message content does not change the outcome.
    /// </summary>
    void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("JinLiSDKProvider::OnSDKChangeAccountNCB ");
        string[] results = msg.Split(':');
        SDKManager.instance.OnSDKLoginEnd(-1, null, null);
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// Passes the low-memory event on to SDKManager unchanged.
    /// </summary>
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
    #endregion
}
