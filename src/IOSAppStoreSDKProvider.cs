/*
 * Implements ISDKProvider for an App Store build. The request methods only log, and the work
 * happens in the public callbacks, which parse '&'-separated key=value messages. For a successful
 * payment, it builds a billing URL from the receipt, product, transaction, user id and server name
 * and fetches it synchronously with WebClient. Only then is the result passed to
 * SDKManager.instance. On login, the access token is passed on as a code query parameter.
 */
using System;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;
using System.Net;

public class IOSAppStoreSDKProvider : MonoBehaviour, ISDKProvider
{
    string[] productIds = new string[] { "com.dorsalio.hhjh.seven", "com.dorsalio.hhjh.six", "com.dorsalio.hhjh.five", "com.dorsalio.hhjh.four", "com.dorsalio.hhjh.three", "com.dorsalio.hhjh.two", "com.dorsalio.hhjh.one" };
    
    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartInit()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartSDKLogin()");

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSAppStoreSDKProvider::CreateGameRole   Do without");
    }

    #region ISDKProvider members

    void ISDKProvider.SwitchAccount()
    {

    }

    void ISDKProvider.LogOut()
    {

    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider ISDKProvider.StartSDKLogin()");
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    string ISDKProvider.GetDeviceId()
    {
        return null;
    }
    
    string ISDKProvider.GetChannelName()
    {
        return "appstoreIOS";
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
    /// Uses the same key=value parsing as the other iOS providers, with the last match winning.
    /// "result=0&amp;userId=7&amp;accessToken=t" yields OnSDKLoginEnd(0, "7", "?code=t"). The user
    /// id goes only in the second argument, not in the query.
    /// </summary>
    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider login end");

        string[] splStr = msg.Split('&');
        int result = -1;
        string uin = string.Empty;
        string token = string.Empty;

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

            if (s.Contains("accessToken="))
            {
                token = s.Replace("accessToken=", string.Empty);
            }
        }
        string extInfo = "?code=" + token;
        SDKManager.instance.OnSDKLoginEnd(result, uin, extInfo);
    }

    /// <summary>
    /// The result defaults to 1, and only 0 triggers the billing request. Any other value is cast
    /// to SDKRechargeRet and reported without contacting the server.
    /// </summary>
    public void OnSDKPaymentEnd(string msg)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider Payment end " + msg);
        string[] splStr = msg.Split('&');
        int result = 1;
        
        string reciept = string.Empty;
        string productId = string.Empty;
        string transctionId = string.Empty;

        foreach (var s in splStr)
        {
            if (s.Contains("result="))
            {
                result = int.Parse(s.Replace("result=", string.Empty));
            }

            if (s.Contains("receipt="))
            {
                reciept = s.Replace("receipt=", string.Empty);
            }

            if (s.Contains("productId="))
            {
                productId = s.Replace("productId=", string.Empty);
            }
            
            if (s.Contains("transactionId="))
            {
                transctionId = s.Replace("transactionId=", string.Empty);
            }
        }

        if (result == 0)
        {          
            // Every value is percent-encoded before it goes into the query, so characters such as
            // '+' or '=' in the receipt arrive intact.
            String url = GameClient.instance.preferences.iOSAppstoreBillingUrl + "?receipt-data=" + EscapeQueryValue(reciept)
                      + "&ProductId=" + EscapeQueryValue(productId)
                      + "&transactionId=" + EscapeQueryValue(transctionId)
                      + "&UserId=" + EscapeQueryValue(GameClient.instance.UserUID)
                      + "&ServerName=" + EscapeQueryValue(GameClient.instance.playerContext.ServerDNName);

            // DownloadString blocks the calling thread until the billing server answers. If it
            // throws, the exception leaves this method and OnSDKRechargeEnd is never called.
            WebClient MyWebClient = new WebClient();
            string ret = MyWebClient.DownloadString(url);
        }
        
        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)result);
    }

    /// <summary>
    /// Returns "" for null. Otherwise it percent-encodes the value's string form, so "a+b=" becomes
    /// "a%2Bb%3D".
    /// </summary>
    private static string EscapeQueryValue(object value)
    {
        return value == null ? string.Empty : Uri.EscapeDataString(value.ToString());
    }

    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSAppStoreSDKProvider OnPlayerLogoutPlatform");

        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
    #endregion
}
