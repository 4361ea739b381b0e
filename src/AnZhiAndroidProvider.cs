/*
 * Connects the game's SDK layer to an Android channel. The ISDKProvider members mostly write a log
 * line or return a fixed value. The private ...NCB methods each take one colon-separated status
 * string, read its first field as a result code and report the outcome to SDKManager.instance.
 * Init, login, recharge and account-switch results all travel back through SDKManager this way,
 * and the account-switch path also sends the player back to login. The device id comes from
 * Unity's SystemInfo and the channel name is a fixed string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

/// <summary>
/// The interface is implemented explicitly, so these members can only be reached through an
/// ISDKProvider reference, not through an AnZhiAndroidProvider-typed variable.
/// </summary>
public class AnZhiAndroidProvider : MonoBehaviour , ISDKProvider
{       
    static Dictionary<string, int> androidGameLogInfo;

    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("AnZhiAndroidProvider :: SwitchAccount    Java Call Login");
    }

    void ISDKProvider.LogOut()
    {
        //Empty
    }

    void ISDKProvider.StartInit()
    {
        Debug.Log("AnZhiAndroidProvider :: StartInit    Java Call Init");
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("AnZhiAndroidProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("AnZhiAndroidProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("AnZhiAndroidProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
        
        string serverName = GameClient.instance.playerContext.ServerDNName;
        string servername = GameClient.instance.playerContext.ServerDNName;
        string roleName = GameClient.instance.playerContext.bjName;
        string rolename = GameClient.instance.playerContext.bjName;
        float money = needPayRMB;
        string outorderno = string.Format("{0}_{1}", gameOrderId, rechargeId);
    }

    string ISDKProvider.GetDeviceId()
    {
        // Unity's per-device identifier is returned directly, with no channel-specific value mixed
        // in.
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        // Logged at error level, so a call here shows up among error logs even though nothing else
        // happens.
        Debug.LogError("AnZhiAndroidProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("AnZhiAndroidProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery()
    {

    }

    void ISDKProvider.RealNameRegister()
    {

    }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("AnZhiAndroidProvider::ExitGame ");
    }
    
    void ISDKProvider.ShowUserCenter()
    {
    }

    string ISDKProvider.GetChannelName()
    {
        return "Anzhi";
    }

    void ISDKProvider.SpecialiCloudProcess()
    {

    }

    void Awake()
    {

    }

    void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("AnZhiAndroidProvider::ShowSDKToolbarImpl");
    }

    /// <summary>
    /// Only the first colon-separated field is examined: any value other than "0" reports success
    /// (code 0, empty message), while "0" reports -1 with the full message. Example: "1:ok" gives
    /// OnInitEnd(0, ""), and "0:timeout" gives OnInitEnd(-1, "0:timeout"). An empty msg splits into
    /// one empty field, so it counts as success.
    /// </summary>
    void OnInitEndNCB(string msg)
    {
        Debug.Log("AnZhiAndroidProvider::OnInitEndNCB");
        string[] result = msg.Split(':');
        if (result[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("AnZhiAndroidProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }

    /// <summary>
    /// The first field selects the outcome: "0" is a failure, "1" is a success carrying two more
    /// fields, and anything else is logged as a user cancel. Both non-success branches report -1
    /// with null id and null info.
    /// </summary>
    void OnSDKLoginEndNCB(string msg)
    {
        Debug.Log("AnZhiAndroidProvider::OnSDKLoginEndNCB " + msg);
        string uID = null;
        string info = null;
        string[] result = msg.Split(':');

        if (result[0] == "0")
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.LogError("AnZhiAndroidProvider::OnSDKLoginEndNCB    LoginFail " + msg);
        }
        else if (result[0] == "1")
        {
            // Success needs at least three fields, or reading result[2] throws
            // IndexOutOfRangeException. Example: "1:12345:abc" yields uID "12345" and passes
            // "?sId=abc" as the third argument.
            uID = result[1];
            info = result[2];
            SDKManager.instance.OnSDKLoginEnd(0, uID, string.Format("?sId={0}", info));

            Debug.Log(string.Format("Login To Game Server :  uId:{0}    sId:{1}", uID, info));
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.Log("AnZhiAndroidProvider::OnSDKLoginEndNCB  User Cancel");
        }
    }

    /// <summary>
    /// Maps the first field to a recharge result: "1" is Ok, "-1" is CancelByPlayer and "-2" is
    /// Submitted. Any other value, such as "0" or "-3", becomes OthersError. Fields after the first
    /// are logged but never read.
    /// </summary>
    void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("AnZhiAndroidProvider::OnSDKRechargeEndNCB " + msg);

        string[] result = msg.Split(':');
        switch (result[0])
        {
            case "1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                Debug.Log($"OnSDKRechargeEndNCB SUCCESS ");
                break;
            case "-1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                Debug.Log($"OnSDKRechargeEndNCB CancelByPlayer ");
                break;
            case "-2":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                Debug.Log($"OnSDKRechargeEndNCB Submitted ");
                break;
            default:
                Debug.LogError("AnZhiAndroidProvider::OnSDKRechargeEndNCB    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log($"OnSDKRechargeEndNCB OthersError ");
                break;
        }
    }

    /// <summary>
    /// Any account switch is treated as the end of the current login, whatever the message says. It
    /// first reports a -1 login result and then asks SDKManager to return to the login screen.
    /// </summary>
    void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("AnZhiAndroidProvider::OnSDKChangeAccountNCB ");
        string[] result = msg.Split(':');
        SDKManager.instance.OnSDKLoginEnd(-1, null, null);
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// Public, unlike the callbacks above; it only forwards the notice to SDKManager.
    /// </summary>
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

}
