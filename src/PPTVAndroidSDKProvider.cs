/*
 * Implements ISDKProvider for an Android channel that logs its outgoing requests and reports
 * results to SDKManager through the "from SDK" handlers. Init and recharge messages are
 * colon-separated with the status in the first field, and login arrives as a JSON object read with
 * LitJson. Further handlers cover account switch, session loss, return from an ad page and low
 * memory. A "0" recharge status is split into NotLogin or OthersError by checking the second field
 * against a text from GameClient preferences.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using LitJson;

public class PPTVAndroidSDKProvider : MonoBehaviour, ISDKProvider
{
    static Dictionary<string, int> PPTVServers = new Dictionary<string, int>()   {          
            {"AS1", 1060260113},        
            {"AS2", 1060260114},         
            {"AS3", 1060260115},         
            {"AS4", 1060260116},         
            {"AS5", 1060260117}     
        };

    //-------------------------ISDKProvider
    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("PPTVAndroidSDKProvider :: SwitchAccount    Java Call changeAccount");
    }

    void ISDKProvider.LogOut() { }

    void ISDKProvider.StartInit()
    {
        Debug.Log("PPTVAndroidSDKProvider :: StartInit    Java Call Init");
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("PPTVAndroidSDKProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.ShowUserCenter()
    {

    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("PPTVAndroidSDKProvider::CreateGameRole");
    }

    /// <summary>
    /// Reads GameClient.instance.playerContext, which must already be set when a recharge starts,
    /// or the property access throws NullReferenceException.
    /// </summary>
    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log(string.Format("PPTVAndroidSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge"));
        string serverDNName = GameClient.instance.playerContext.ServerDNName;
        string serverArea = GameClient.instance.playerContext.ServerDNName;
        string playerId = GameClient.instance.playerContext.bjName;
        string playerName = GameClient.instance.playerContext.bjName;
        int roleLevel = GameClient.instance.playerContext.bjLevel;
        string orderId = gameOrderId.ToString();
        float payprice = needPayRMB;
        string internalInfo = string.Format("orderId:{0};recharegeId:{1}", gameOrderId, rechargeId);
    }

    /// <summary>
    /// Device id comes from Unity's SystemInfo.deviceUniqueIdentifier.
    /// </summary>
    string ISDKProvider.GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("PPTVAndroidSDKProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("PPTVAndroidSDKProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery() { }
    void ISDKProvider.RealNameRegister() { }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("PPTVAndroidSDKProvider::ExitGame ");
	}

    /// <summary>
    /// Channel string returned to SDKManager for this provider.
    /// </summary>
    string ISDKProvider.GetChannelName()
    {
        return "PPTV";
    }

    void ISDKProvider.SpecialiCloudProcess() { }

    void Awake()
    {
    }

    #region to SDK


    private void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("PPTVAndroidSDKProvider::ShowSDKToolbarImpl");
    }

    private void ShowAdPage(bool isShow)
    {
        Debug.Log("PPTVAndroidSDKProvider::ShowAdPage " + isShow);
    }


    #endregion

    #region from SDK


    /// <summary>
    /// Uses the same mapping as the other colon-based init handler. A first field other than "0",
    /// including an empty message, is reported as success (0). Only an exact "0" reports -1
    /// together with the raw msg.
    /// </summary>
    void OnInitEndNCB(string msg)
    {
        Debug.Log("PPTVAndroidSDKProvider::OnInitEndNCB");
        string[] results = msg.Split(':');
        if (results[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("PPTVAndroidSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }
    /// <summary>
    /// Expects a JSON object with SessionId, BindUsrName and UserId keys, and always reports code 0
    /// because there is no failure branch. For example,
    /// {"SessionId":"s1","BindUsrName":"u","UserId":"9"} forwards uid "9" and auth
    /// "?sessionId=s1&amp;username=u".
    /// </summary>
    void OnSDKLoginEndNCB(string msg)
    {
        Debug.Log("PPTVAndroidSDKProvider::OnSDKLoginEndNCB");

        JsonData jsonStr = LitJson.JsonMapper.ToObject(msg);
        string sessionId = jsonStr["SessionId"].ToString();
        string username = jsonStr["BindUsrName"].ToString();
        string userId = jsonStr["UserId"].ToString();

        SDKManager.instance.OnSDKLoginEnd(0, userId, string.Format("?sessionId={0}&username={1}", sessionId, username));
        Debug.Log(string.Format("Login To Game Server :  uId:{0}    token:{1}", userId, username));
    }

    /// <summary>
    /// The first colon-separated field chooses the result. "1" maps to Ok, "-1" to CancelByPlayer,
    /// "-2" to Submitted, and "0" to a failure that is refined by the second field. Any other value
    /// maps to OthersError.
    /// </summary>
    void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("PPTVAndroidSDKProvider::OnSDKRechargeEndNCB " + msg);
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
            case "0":
                Debug.LogError("PPTVAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                // A "0" status needs text after the colon, or results[1] throws
                // IndexOutOfRangeException. The check is a substring test, so "0:xx NotLogin-text
                // yy" still maps to NotLogin.
                if (results[1].Contains(GameClient.instance.preferences.NotLogin))
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.NotLogin);
                }
                else
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                }
                break;
            default:
                Debug.LogError("PPTVAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                break;
        }
    }

    /// <summary>
    /// Reports a failed login only. Unlike the other channel's switch handler, it does not call
    /// ReturnToLogin here.
    /// </summary>
    void OnSDKSwitchAccountNCB(string msg)
    {
        SDKManager.instance.OnSDKLoginEnd(-1, null, null);
        Debug.Log("PPTVAndroidSDKProvider::OnSDKChangeAccountNCB ");
    }

    /// <summary>
    /// A lost session goes straight back to login without sending a login-end result first.
    /// </summary>
    void OnSDKSessionInvalidNCB(string msg)
    {
        Debug.Log("PPTVAndroidSDKProvider::OnSDKSessionInvalidNCB");
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// Returning from the ad page is reported to SDKManager as an app return.
    /// </summary>
    void OnSDKAdPageBackNCB(string msg)
    {
        Debug.WriteLine("PPTVAndroidSDKProvider::OnSDKAdPageBack");
        SDKManager.instance.OnAppReturn();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

    #endregion
}
