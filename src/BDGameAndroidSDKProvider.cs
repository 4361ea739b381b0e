/*
 * Adapts the game's ISDKProvider interface to one Android channel. Most interface methods here
 * only log, so the real work is in the callback methods. Each callback receives a colon-separated
 * status string from native code, splits it on ':' and reads the first field as a status code. It
 * then turns that code into a call on SDKManager.instance: init end, login end with a user id and
 * query string, recharge result, or return to login. Recharge reads the server and role names from
 * GameClient.instance.playerContext, so it needs a filled player context.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;

public class BDGameAndroidSDKProvider : MonoBehaviour, ISDKProvider
{
    //百度支付服务器
    private const string PayUrl = "http://203.0.113.10/Billing/baiduSdk/";
    
	static Dictionary<string, int> errorMapBD = null;
    #region ISDKProvider
	/// <summary>
	/// Only logs; nothing is sent to the native side from here.
	/// </summary>
	void ISDKProvider.SwitchAccount()
    {
        Debug.Log("BDGameAndroidSDKProvider :: SwitchAccount    Java Call Login");
    }
	
	void ISDKProvider.LogOut()
	{
	}
	
	void ISDKProvider.StartInit()
	{
        Debug.Log("BDGameAndroidSDKProvider :: StartInit    Java Call Init");
	}
	
	void ISDKProvider.StartSDKLogin()
	{
        Debug.Log("BDGameAndroidSDKProvider :: StartSDKLogin    Java Call Login");
	}

    void ISDKProvider.ShowUserCenter()
    {

    }

    void ISDKProvider.CreateGameRole(string roledId ,string roleName,string roleLevel,int serverId,string serverName)
    {

        Debug.Log("BDGameAndroidSDKProvider::CreateGameRole   Do without");
	}
	/// <summary>
	/// Gathers payment fields from the player context: the server display name is used as both zone
	/// id and zone name, and the role name as both role id and role name.
	/// </summary>
	void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
        Debug.Log("BDGameAndroidSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
        string zoneId = GameClient.instance.playerContext.ServerDNName;
        string zoneName = GameClient.instance.playerContext.ServerDNName; //没有充值区的说法...
        string roleId = GameClient.instance.playerContext.bjName;
        string roleName = GameClient.instance.playerContext.bjName;
        string order = gameOrderId.ToString();
        // The price is in hundredths of the RMB amount, so a needPayRMB of 6 gives "600".
        string price = (needPayRMB * 100).ToString();

        string goodId = rechargeId.ToString();
    }
	
	string ISDKProvider.GetDeviceId()
	{
        // Returns Unity's per-device identifier, not an id issued by the channel SDK.
        return SystemInfo.deviceUniqueIdentifier;
	}
	
	void ISDKProvider.EnterGameForum()
	{
        Debug.LogError("BDGameAndroidSDKProvider Don't Need GameForum");
	}
	
	void ISDKProvider.ShowSDKToolbar(bool isShow)
	{

        Debug.Log("BDGameAndroidSDKProvider::ShowSDKToolbar " + isShow);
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

        Debug.Log("BDGameAndroidSDKProvider::ExitGame ");
    }

    string ISDKProvider.GetChannelName()
    {
        // Fixed channel tag that does not depend on any runtime state.
        return "AnySdk_110000";
    }
    #endregion

    void Awake()
	{
        
	}
	
    private void ShowSDKToolbarImpl(bool isShow)
	{
		Debug.Log("BDGameAndroidSDKProvider::ShowSDKToolbarImpl");
	}

    private void ShowAdPage(bool isShow)
    {
        Debug.Log("BDGameAndroidSDKProvider::ShowAdPage "+isShow);
    }
	
	#region From NativeCallBack
	/// <summary>
	/// Any first field other than "0" counts as success and reports code 0 with an empty message.
	/// "0" reports -1 and passes the whole raw message on, so "0:timeout" yields OnInitEnd(-1,
	/// "0:timeout").
	/// </summary>
	void OnInitEndNCB(string msg)
	{
        Debug.Log("BDGameAndroidSDKProvider::OnInitEndNCB");
        string[] spliteStrs = msg.Split(':');

        if (spliteStrs[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("BDGameAndroidSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }
	void OnSDKLoginEndNCB(string msg)
	{

        Debug.Log("BDGameAndroidSDKProvider::OnSDKLoginEndNCB");
        // Both start as null so the cancel branch can pass them through unchanged.
        string uId = null;
        string token = null;
        string[] spliteStrs = msg.Split(':');
        // Code "0" only logs the failure and does not notify SDKManager. Codes other than "0", "1"
        // and "-1" are also not reported.
        if (spliteStrs[0] == "0")
        {
            Debug.LogError("BDGameAndroidSDKProvider::OnSDKLoginEndNCB    LoginFail " +msg);
        }
        else if (spliteStrs[0] == "1")
        {
            // A success message carries at least four fields, and the second one is skipped:
            // "1:x:42:abc" gives uId "42" and the query "?token=abc".
            uId = spliteStrs[2];
            token = spliteStrs[3];
            SDKManager.instance.OnSDKLoginEnd(0, uId, string.Format("?token={0}", token));
            Debug.Log(string.Format("Login To Game Server :  uId:{0}", uId));
        }
        else if (spliteStrs[0] == "-1")
        {
            // uId and token are still null here, so string.Format renders the query as "?token=".
            SDKManager.instance.OnSDKLoginEnd(-1, uId, string.Format("?token={0}", token));
            Debug.Log("BDGameAndroidSDKProvider::OnSDKLoginEndNCB  User Cancel");
        }

       
	}

	void OnSDKRechargeEndNCB(string msg)
	{
        Debug.Log("BDGameAndroidSDKProvider::OnSDKRechargeEndNCB " + msg);
		
        string[] spliteStrs = msg.Split(':');
        // The first field maps to the recharge result: "1" is Ok, "-1" is cancelled by the player,
        // "-2" is submitted, "0" is a failure refined below, and anything else is OthersError.
        switch (spliteStrs[0])
        {
            case "1":
                //支付成功
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                Debug.Log(string.Format("OnSDKRechargeEndNCB SUCCESS "));
                break;
            case "-1":
                //支付取消
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                Debug.Log(string.Format("OnSDKRechargeEndNCB CancelByPlayer "));
                break;
            case "-2":
                //支付提交
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                Debug.Log(string.Format("OnSDKRechargeEndNCB Submitted "));
                break;
            case "0":
                Debug.LogError("BDGameAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                // A "0" message is expected to carry a second field. If that text contains the
                // NotLogin marker from GameClient preferences, the result is NotLogin; otherwise
                // it is OthersError.
                if (spliteStrs[1].Contains(GameClient.instance.preferences.NotLogin))
                {
                	SDKManager.instance.OnSDKRechargeEnd (SDKManager.SDKRechargeRet.NotLogin);
                }else
                {
                	SDKManager.instance.OnSDKRechargeEnd (SDKManager.SDKRechargeRet.OthersError);
                }
                break;
            default:
                Debug.LogError("BDGameAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                break;
        }  
   
	}
    /// <summary>
    /// 注销账号
    /// </summary>
    /// <param name="msg"></param>
    void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("BDGameAndroidSDKProvider::OnSDKChangeAccountNCB ");
 
        string[] spliteStrs = msg.Split(':');
        // The message content is not consulted; every call sends the game back to the login flow.
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// 账号无效
    /// </summary>
    /// <param name="msg"></param>
    void OnSDKSessionInvalidNCB(string msg)
    {
        Debug.Log("BDGameAndroidSDKProvider::OnSDKSessionInvalidNCB");
        // An invalid session is handled the same way as an account switch, by returning to login.
        SDKManager.instance.ReturnToLogin();
    }

    /// <summary>
    /// 广告页面返回
    /// </summary>
    /// <param name="msg"></param>
    void OnSDKAdPageBackNCB(string msg)
    {

        Debug.WriteLine("BDGameAndroidSDKProvider::OnSDKAdPageBack");
        SDKManager.instance.OnAppReturn();
    }

    //For内存清理
    public void OnMemoryLow()
    {
        // Public entry point that only forwards the low-memory notice to SDKManager.
        SDKManager.instance.OnMemoryLow();
    }

    #endregion
}
