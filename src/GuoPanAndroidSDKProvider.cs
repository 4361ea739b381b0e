/*
 * Connects the game's ISDKProvider contract to an Android channel SDK and reports to
 * SDKManager.instance. Most requests from the game only write a log line, and StartInit reports
 * success at once. Results come back through the private handlers whose names end in NCB. Each
 * takes one colon-separated message whose first field is a status code and turns it into
 * SDKManager calls. Login, recharge, account switch, session loss and ad-page return all lead into
 * SDKManager's login-result, recharge-result, return-to-login or app-return calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

public class GuoPanAndroidSDKProvider : MonoBehaviour, ISDKProvider
{
    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("GuoPanAndroidSDKProvider :: SwitchAccount    Java Call changeAccount");
    }

    void ISDKProvider.LogOut()
    {
       
    }

    void ISDKProvider.StartInit()
    {
        Debug.Log("GuoPanAndroidSDKProvider :: StartInit    Java Call Init");
        // Reports code 0 with an empty message right away, without waiting for OnInitEndNCB.
        SDKManager.instance.OnInitEnd(0, string.Empty);
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("GuoPanAndroidSDKProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.ShowUserCenter()
    {
        
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {      
        Debug.Log("GuoPanAndroidSDKProvider::CreateGameRole");

        string curMoney = GameClient.instance.playerContext.goldMoney.ToString();
        string partyName = "NoParty";
        string vipLevel = GameClient.instance.playerContext.VIPLevel.ToString();
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("GuoPanAndroidSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");

        string selfMoney = GameClient.instance.playerContext.ServerDNName;
        string serId = GameClient.instance.playerContext.ServerDNName;
        string serName = GameClient.instance.playerContext.bjName;
        string rolName = GameClient.instance.playerContext.bjName;
        int rolLv = GameClient.instance.playerContext.bjLevel;
        string orderId = gameOrderId.ToString();
        float payMoney = (float)needPayRMB;
        string productId = rechargeId.ToString();
    }

    string ISDKProvider.GetDeviceId()
    {
        // Uses Unity's per-device identifier rather than an id from the channel SDK.
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("GuoPanAndroidSDKProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("GuoPanAndroidSDKProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery()
    {

    }

    void ISDKProvider.RealNameRegister()
    {

    }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("GuoPanAndroidSDKProvider::ExitGame ");
    }

    string ISDKProvider.GetChannelName()
    {
        return "37Wan";
    }

    void ISDKProvider.SpecialiCloudProcess()
    {

    }

    void Awake()
    {

    }

    void CallAPI(string apiName, params string[] args)
    {
        
    }

    void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("GuoPanAndroidSDKProvider::ShowSDKToolbarImpl");
    }

    void ShowAdPage(bool isShow)
    {
        Debug.Log("GuoPanAndroidSDKProvider::ShowAdPage " + isShow);
    }

    /// <summary>
    /// Any first field other than "0" counts as success. "1:ok" gives OnInitEnd(0, ""), while
    /// "0:reason" gives OnInitEnd(-1, "0:reason") and passes on the whole message.
    /// </summary>
    void OnInitEndNCB(string msg)
    {
        Debug.Log("GuoPanAndroidSDKProvider::OnInitEndNCB");
        string[] splStr = msg.Split(':');
        if (splStr[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("GuoPanAndroidSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }

    /// <summary>
    /// Status "1" needs at least three fields (status, user id, token), or indexing throws.
    /// "1:123:abc" yields OnSDKLoginEnd(0, "123", "?uid=123&amp;session=abc"). Statuses "0" and
    /// "-1" both report failure with null user and query. Any other status sends nothing to
    /// SDKManager.
    /// </summary>
    void OnSDKLoginEndNCB(string msg)
    {
        Debug.Log("GuoPanAndroidSDKProvider::OnSDKLoginEndNCB");
        string uId = null;
        string token = null;       

        string[] splStr = msg.Split(':');
        if (splStr[0] == "0")
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.LogError("GuoPanAndroidSDKProvider::OnSDKLoginEndNCB    LoginFail " + msg);
        }
        else if (splStr[0] == "1")
        {
            uId = splStr[1];
            token = splStr[2];
            SDKManager.instance.OnSDKLoginEnd(0, uId, string.Format("?uid={0}&session={1}", uId, token));
            Debug.Log(string.Format("Login To Game Server :  uId:{0}", uId));
        }
        else if (splStr[0] == "-1")
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.Log("GuoPanAndroidSDKProvider::OnSDKLoginEndNCB  User Cancel");
        }
    }

    /// <summary>
    /// Maps status codes to SDKRechargeRet: "1" is Ok, "-1" is CancelByPlayer, "-2" is Submitted,
    /// "0" is NotLogin or OthersError, and anything else is OthersError.
    /// </summary>
    void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("GuoPanAndroidSDKProvider::OnSDKRechargeEndNCB " + msg);
        string[] splStr = msg.Split(':');
        switch (splStr[0])
        {
            case "1":
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                    Debug.Log(string.Format("OnSDKRechargeEndNCB SUCCESS "));
                    break;
                }
            case "-1":
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                    Debug.Log(string.Format("OnSDKRechargeEndNCB CancelByPlayer "));
                    break;
                }
            case "-2":
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                    Debug.Log(string.Format("OnSDKRechargeEndNCB Submitted "));
                    break;
                }
            case "0":
                {
                    Debug.LogError("GuoPanAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                    // A "0" status needs a second field, or indexing throws. If that field
                    // contains the preferences' NotLogin text, the failure is reported as NotLogin
                    // rather than as a general error.
                    if (splStr[1].Contains(GameClient.instance.preferences.NotLogin))
                    {
                        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.NotLogin);
                    }
                    else
                    {
                        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                    }
                    break;
                }
            default:
                {
                    Debug.LogError("GuoPanAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                    Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                    break;
                }
        }
    }

    /// <summary>
    /// Reports an account switch as a failed login with no user, then returns to login, whatever
    /// the message says.
    /// </summary>
    void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("GuoPanAndroidSDKProvider::OnSDKChangeAccountNCB ");
        string[] splStr = msg.Split(':');

        SDKManager.instance.OnSDKLoginEnd(-1, null, null);
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// A lost session only returns to login. Unlike a switch, it sends no login result first.
    /// </summary>
    void OnSDKSessionInvalidNCB(string msg)
    {
        Debug.Log("GuoPanAndroidSDKProvider::OnSDKSessionInvalidNCB");
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// Reports the closing of the ad page through SDKManager.OnAppReturn.
    /// </summary>
    void OnSDKAdPageBackNCB(string msg)
    {
        Debug.WriteLine("GuoPanAndroidSDKProvider::OnSDKAdPageBack");
        SDKManager.instance.OnAppReturn();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
