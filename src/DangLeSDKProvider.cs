/*
 * Connects ISDKProvider to a channel whose interface methods only log, so all effective work is in
 * the callbacks. Each callback takes a colon-separated string from native code and reports to
 * SDKManager.instance. A first field of "1" means success for login and recharge, and init treats
 * anything but "0" as success. Login reports failure to SDKManager for every code that is not "1".
 * An account switch first reports a failed login and then returns to the login flow.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;

public class DangLeSDKProvider : MonoBehaviour, ISDKProvider
{
    static Dictionary<string, int> errorMapDT = null;
    #region ISDKProvider
	
	void ISDKProvider.SwitchAccount()
	{
        Debug.Log("DangLeSDKProvider :: SwitchAccount    Java Call Login");
	}
	
	void ISDKProvider.LogOut()
	{
	}
	
	void ISDKProvider.StartInit()
	{
        Debug.Log("DangLeSDKProvider :: StartInit    Java Call Init");
	}
	
	void ISDKProvider.StartSDKLogin()
	{
	    Debug.Log("DangLeSDKProvider :: StartSDKLogin    Java Call Login");
	}
    void ISDKProvider.CreateGameRole(string roledId ,string roleName,string roleLevel,int serverId,string serverName)
    {
        Debug.Log("DangLeSDKProvider::CreateGameRole   Do without");
    }


	/// <summary>
	/// Prepares payment fields from the player context, using the server display name for zone id
	/// and zone name and the role name for role id and role name.
	/// </summary>
	void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
		Debug.Log("DangLeSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
        string zoneId = GameClient.instance.playerContext.ServerDNName;
        string zoneName = GameClient.instance.playerContext.ServerDNName; //没有充值区的说法...
        string roleId = GameClient.instance.playerContext.bjName;
        string roleName = GameClient.instance.playerContext.bjName;
        float Price = needPayRMB;
        // Joins the order id and recharge id with an underscore: order "A1" and recharge 3 give
        // "A1_3".
        string callBackInfo = string.Format("{0}_{1}", gameOrderId, rechargeId);
    }
	
	string ISDKProvider.GetDeviceId()
	{
        // Returns Unity's per-device identifier rather than a channel account id.
        return SystemInfo.deviceUniqueIdentifier;
	}
	
	void ISDKProvider.EnterGameForum()
	{
        Debug.LogError("DangLeSDKProvider Don't Need GameForum");
	}
	
	void ISDKProvider.ShowSDKToolbar(bool isShow)
	{
        Debug.Log("DangLeSDKProvider::ShowSDKToolbar " + isShow);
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
        Debug.Log("DangLeSDKProvider::ExitGame ");
	}
    void ISDKProvider.ShowUserCenter()
    {

    }

    string ISDKProvider.GetChannelName()
    {
        // Fixed channel name reported to the game.
        return "DangLe";
    }
    #endregion

    void Awake()
	{
        
	}

    private void ShowSDKToolbarImpl(bool isShow)
	{
        Debug.Log("DangLeSDKProvider::ShowSDKToolbarImpl");
	}
	
	#region From NativeCallBack
    private void OnInitEndNCB(string msg)
	{
        Debug.Log("DangLeSDKProvider::OnInitEndNCB"); 
        string[] spliteStrs = msg.Split(':');
        // Success is any first field other than "0". "0" reports -1 and hands the raw message on
        // as the error text.
        if (spliteStrs[0] != "0")
        {
            SDKManager.instance.OnInitEnd(0, string.Empty);
        }
        else
        {
            Debug.Log("DangLeSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd(-1, msg);
        }
    }
    private void OnSDKLoginEndNCB(string msg)
	{
        Debug.Log("DangLeSDKProvider::OnSDKLoginEndNCB");
        
        // These start as empty strings, and only the success branch fills them.
        string uId = string.Empty;
        string sId = string.Empty;
        string token = string.Empty;
        string[] spliteStrs = msg.Split(':');
        if (spliteStrs[0] == "0")
        {
            // Code "0" is logged as an error and the cancel path is not, but both report -1 with a
            // null id and a null query.
            SDKManager.instance.OnSDKLoginEnd(-1, null,null);
            Debug.LogError("DangLeSDKProvider::OnSDKLoginEndNCB    LoginFail "+msg);
        }
        else if(spliteStrs[0] == "1")
        {
            // "1:42:7:abc" gives uId "42", sId "7" and token "abc", and the query
            // "?token=abc&umid=42". sId is only logged.
            uId = spliteStrs[1];
            sId = spliteStrs[2];
            token = spliteStrs[3];

            SDKManager.instance.OnSDKLoginEnd(0,uId, string.Format("?token={0}&umid={1}", token,uId));
            Debug.Log(string.Format("Login To Game Server :  uId:{0}    sId:{1}", uId, sId));
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd(-1,null,null);
            Debug.Log("DangLeSDKProvider::OnSDKLoginEndNCB  User Cancel");
        }

      
    }
    private void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("DangLeSDKProvider::OnSDKChangeAccountNCB ");
        string[] spliteStrs = msg.Split(':');
        // Reports a failed login before returning to login, whatever the message contains.
        SDKManager.instance.OnSDKLoginEnd(-1,null,null);
        
        
        SDKManager.instance.ReturnToLogin();
    }
    private void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("DangLeSDKProvider::OnSDKRechargeEndNCB " + msg);
        
        string[] spliteStrs = msg.Split(':');
        // "1" is Ok, "-1" is cancelled and "-2" is submitted. Every other value, including "0",
        // becomes OthersError, with no separate NotLogin case.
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

            default:
                Debug.LogError("DangLeSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                SDKManager.instance.OnSDKRechargeEnd (SDKManager.SDKRechargeRet.OthersError);
            	Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                break;
        } 
	}

    //For内存清理
    public void OnMemoryLow()
    {
        // Only forwards the low-memory notice to SDKManager.
        SDKManager.instance.OnMemoryLow();
    }

    #endregion
}
