/*
 * Connects the game's SDK layer to an Android channel in the same way as the other provider. The
 * explicit ISDKProvider members log or return fixed values. The private ...PPS methods read a
 * colon-separated status string and forward init, login, recharge and account-switch outcomes to
 * SDKManager.instance. Recharge differs from the other provider: it reads a token out of
 * GameClient's AuthToken and the user's UID, then logs them with a fixed server name and the
 * amount. On login success, the third argument passed to SDKManager is built from the uid field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;

/// <summary>
/// Every ISDKProvider member is an explicit implementation, so callers must hold the object as
/// ISDKProvider to use them.
/// </summary>
public class AndroidPPSProvider : MonoBehaviour , ISDKProvider
{
    static Dictionary<string, int> androidGameLogInfo;
    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("AndroidPPSProvider :: SwitchAccount    Java Call Login");
    }

    void ISDKProvider.LogOut()
    {
        //Empty
    }

    void ISDKProvider.StartInit()
    {
        Debug.Log("AndroidPPSProvider :: StartInit    Java Call Init");
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("AndroidPPSProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("AndroidPPSProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("AndroidPPSProvider :: StartSDKRecharge    Java Call StartSDKRecharge");

        string serverName = GameClient.instance.playerContext.ServerDNName;
        string servername = GameClient.instance.playerContext.ServerDNName;
        string roleName = GameClient.instance.playerContext.bjName;
        string rolename = GameClient.instance.playerContext.bjName;
        // AuthToken must contain at least four '|'-separated segments, and the fourth one (index
        // 3) is taken as the token. Example: "a|b|c|d" gives "d"; fewer segments throw
        // IndexOutOfRangeException.
        string[] splitedToken = GameClient.instance.AuthToken.Split( '|' );
        string token = splitedToken[3];

        // The server name read from the player context above is replaced by this fixed value
        // before it is logged.
        serverName = "ppsmobile_s1";
        string uid = GameClient.instance.UserUID;
        Debug.Log($"StartSDKRecharge{uid}:{serverName}:{token}:{needPayRMB}");
    }

    string ISDKProvider.GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("AndroidPPSProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("AndroidPPSProvider::ShowSDKToolbar " + isShow);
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
        Debug.Log("AndroidPPSProvider::ExitGame ");
    }
    
    void ISDKProvider.ShowUserCenter()
    {
    }

    string ISDKProvider.GetChannelName()
    {
        return "PPS";
    }

    void Awake()
    {

    }

    void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("AndroidPPSProvider::ShowSDKToolbarImpl");
    }

    /// <summary>
    /// Only the first field counts: anything other than "0" (an empty message included) reports
    /// OnInitEnd(0, ""), and "0" reports -1 with the whole message. Example: "0:err" gives
    /// OnInitEnd(-1, "0:err").
    /// </summary>
    void OnInitEndPPS(string msg)
    {
        Debug.Log("AndroidPPSProvider::OnInitEndPPS");
        string[] result = msg.Split(':');
        if (result[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("AndroidPPSProvider::OnInitEndPPS  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }

    /// <summary>
    /// "0" means failure, "1" means success and any other first field is logged as a cancel; both
    /// non-success paths report -1 with null values. The locals start as empty strings, but the
    /// failure paths never pass them on.
    /// </summary>
    void OnSDKLoginEndPPS(string msg)
    {
        Debug.Log("AndroidPPSProvider::OnSDKLoginEndPPS " + msg);
        string uID = string.Empty;
        string session = string.Empty;
        string userID = string.Empty;
        string[] result = msg.Split(':');
        if( result[ 0 ] == "0" )
        {
            SDKManager.instance.OnSDKLoginEnd( -1, null, null );
            Debug.LogError( "AndroidPPSProvider::OnSDKLoginEndNCB    LoginFail " + msg );
        }
        else if( result[ 0 ] == "1" )
        {
            // Success needs three fields or result[2] throws. The query string is built from the
            // second field, and the third field only reaches the log. Example: "1:u42:t9" gives
            // OnSDKLoginEnd(0, "u42", "?userId=u42").
            uID = result[ 1 ];
            userID = result[ 2 ];
            SDKManager.instance.OnSDKLoginEnd( 0, uID, string.Format( "?userId={0}", uID ) );

            Debug.Log( string.Format( "Login To Game Server :  uId:{0}    token:{1}", uID, userID ) );
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd( -1, null, null );
            Debug.Log( "AndroidPPSProvider::OnSDKLoginEndNCB  User Cancel" );
        }
    }

    /// <summary>
    /// The message content is ignored. A -1 login result is reported first, and only then is
    /// SDKManager asked to go back to login.
    /// </summary>
    void OnSDKSwitchAccountPPS(string msg)
    {
        Debug.Log("AndroidPPSProvider::OnSDKSwitchAccountPPS ");
        string[] result = msg.Split(':');
        SDKManager.instance.OnSDKLoginEnd(-1, null, null);
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// Same mapping as the other provider: "1" is Ok, "-1" is CancelByPlayer and "-2" is Submitted.
    /// Any other first field, for example "2", falls to OthersError and is also logged at error
    /// level.
    /// </summary>
    void OnSDKRechargeEndPPS(string msg)
    {
        Debug.Log("AndroidPPSProvider::OnSDKRechargeEndPPS " + msg);

        string[] result = msg.Split(':');
        switch (result[0])
        {
            case "1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                Debug.Log($"OnSDKRechargeEndPPS SUCCESS ");
                break;
            case "-1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                Debug.Log($"OnSDKRechargeEndPPS CancelByPlayer ");
                break;
            case "-2":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                Debug.Log($"OnSDKRechargeEndPPS Submitted ");
                break;
            default:
                Debug.LogError("AndroidPPSProvider::OnSDKRechargeEndPPS    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log($"OnSDKRechargeEndPPS OthersError ");
                break;
        }
    }

    /// <summary>
    /// Public entry point that only forwards to SDKManager.
    /// </summary>
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
