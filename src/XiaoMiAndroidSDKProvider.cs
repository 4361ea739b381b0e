/*
 * Implements ISDKProvider for an Android channel, with interface members that mostly log;
 * StartInit reports a successful init to SDKManager.instance straight away. The private handlers
 * ending in NCB each take one string whose fields are separated by colons. The first field is a
 * status code and the rest is its payload. These handlers translate init, login, recharge, account
 * switch, session and ad page results into SDKManager calls, while OnMemoryLow forwards the
 * low-memory notice.
 */
using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;

public class XiaoMiAndroidSDKProvider : MonoBehaviour ,ISDKProvider
{ 
	private static Dictionary<string,int> PaymentChannelDict;

	void ISDKProvider.SwitchAccount()
	{
		Debug.Log("XiaoMiAndroidSDKProvider :: SwitchAccount    Java Call changeAccount");
		return;// 2.3.5,2.3.6,2.3.7当前版本都不支持换号功能
	}
	
	void ISDKProvider.LogOut()
	{
	}


	void ISDKProvider.StartInit()
	{
		Debug.Log ("XiaoMiAndroidSDKProvider :: StartInit    Java Call Init");
		
		// Init is reported as succeeded with code 0 and an empty message, without waiting for
		// OnInitEndNCB.
		SDKManager.instance.OnInitEnd(0,string.Empty);
	}
	
	void ISDKProvider.StartSDKLogin()
	{
		Debug.Log ("XiaoMiAndroidSDKProvider :: StartSDKLogin    Java Call Login");
	}

	void ISDKProvider.ShowUserCenter()
	{
		//NO NEED
	}
	void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::CreateGameRole");	
		string  balance = GameClient.instance.playerContext .goldMoney .ToString ();
		string party = "NoParty";//角色所属帮派, 如果游戏中没有帮派概念，请传入"NoParty"
		string vip = GameClient.instance.playerContext.VIPLevel.ToString ();
	}

	void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
		Debug.Log ("XiaoMiAndroidSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
		string productName = GameClient.instance.playerContext.ServerDNName;
		string productCode = GameClient.instance.playerContext.ServerDNName;
		string roleName = GameClient.instance.playerContext.bjName;
		string roleId = GameClient.instance.playerContext.bjName;
		int roleLev = GameClient.instance.playerContext.bjLevel;
		// ToString on a string returns it as is, but a null gameOrderId throws
		// NullReferenceException here.
		string orderId = gameOrderId.ToString();
		float amount = needPayRMB;
		string  exinfo = rechargeId.ToString();
		Debug.Log(string.Format("pay: orderID:{0}  serverID {1}  totalAmount:{2}  exinfo:{3}   roleId:{4}  roleName:{5}   rolelevel:{6}",orderId,productName,amount,exinfo,roleId, roleName, roleLev));
	}
	string ISDKProvider.GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	void ISDKProvider.EnterGameForum()
	{
		Debug.LogError ("XiaoMiAndroidSDKProvider Don't Need GameForum");
	}
	
	void ISDKProvider.ShowSDKToolbar(bool isShow)
	{
		Debug.Log ("XiaoMiAndroidSDKProvider::ShowSDKToolbar " + isShow);
	}
	
	void ISDKProvider.AntiAddictionQuery()
	{
		//NO NEED
	}
	void ISDKProvider.RealNameRegister()
	{
		//NO NEED
	}

	void ISDKProvider.ExitGame()
	{
		Debug.Log("XiaoMiAndroidSDKProvider::ExitGame ");
	}
	string ISDKProvider.GetChannelName()
	{
	return "37Wan";
	}

	void ISDKProvider.SpecialiCloudProcess()
	{
		//Nothing
	}

	private void Awake()
	{
	

	}

	private void CallAPI(string apiName, params string[] args)
	{
	}

	private void ShowSDKToolbarImpl(bool isShow)
	{
		Debug.Log ("XiaoMiAndroidSDKProvider::ShowSDKToolbarImpl");
	}
	private void ShowAdPage(bool isShow)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::ShowAdPage " + isShow);
	}
	private void OnInitEndNCB(string msg)
	{
		
		Debug.Log ("XiaoMiAndroidSDKProvider::OnInitEndNCB");
		// Any first field other than 0 counts as success: 1:ok reports OnInitEnd(0, empty), while
		// 0:err reports -1 with the whole message.
		string[] spStr = msg.Split (':');

		if(spStr[0] != "0")
		{
			SDKManager.instance.OnInitEnd(0,string.Empty);
		}
		else
		{
			Debug.Log("XiaoMiAndroidSDKProvider::OnInitEndNCB  SDK Login Fail");
			SDKManager.instance.OnInitEnd(-1,msg);
		}
	}

	private void OnSDKLoginEndNCB(string msg)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::OnSDKLoginEndNCB");
		string uId = null;
		string token = null;
		// Codes 0 and -1 both report a failed login with null ids, and any other code reports
		// nothing. For 1:u42:t9 the uid is u42 and the query is ?uid=u42&session=t9. Fields after
		// the third are dropped, and a success message with fewer than three fields throws
		// IndexOutOfRangeException.
		string[] spStr = msg.Split(':');
		if(spStr[0] == "0")
		{
			SDKManager.instance.OnSDKLoginEnd(-1, null, null);
			Debug.LogError("XiaoMiAndroidSDKProvider::OnSDKLoginEndNCB    LoginFail " + msg);
		}
		else if(spStr[0] == "1")
		{
			uId = spStr[1];
			token = spStr[2];
			SDKManager.instance.OnSDKLoginEnd(0, uId, string.Format("?uid={0}&session={1}", uId, token));
			Debug.Log(string.Format("Login To Game Server :  uId:{0}", uId));
		}
		else if(spStr[0] == "-1")
		{
			SDKManager.instance.OnSDKLoginEnd(-1, null, null);
			Debug.Log("XiaoMiAndroidSDKProvider::OnSDKLoginEndNCB  User Cancel");
		}
	}

	private void OnSDKRechargeEndNCB(string msg)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::OnSDKRechargeEndNCB " + msg);
		string[] spStr = msg.Split(':');
		// Maps 1 to Ok, -1 to CancelByPlayer, -2 to Submitted, 0 to NotLogin or OthersError, and
		// any other code to OthersError.
		switch(spStr[0])
		{
		case "1":
			SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
			Debug.Log("OnSDKRechargeEndNCB SUCCESS ");
			break;
		case "-1":
			SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
			Debug.Log("OnSDKRechargeEndNCB CancelByPlayer ");
			break;
		case "-2":
			SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
			Debug.Log("OnSDKRechargeEndNCB Submitted ");
			break;
		case "0":
			Debug.LogError("XiaoMiAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
			// The second field is matched against the preferences' NotLogin text; a bare 0 with no
			// second field throws IndexOutOfRangeException.
			if(spStr[1].Contains(GameClient.instance.preferences.NotLogin))
			{
				SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.NotLogin);
			}
			else
			{
				SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
			}
			break;
		default:
			Debug.LogError("XiaoMiAndroidSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
			SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
			Debug.Log("OnSDKRechargeEndNCB OthersError ");
			break;
		}
	}

	private void OnSDKSwitchAccountNCB(string msg)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::OnSDKChangeAccountNCB ");
		string[] spStr = msg.Split(':');
		// A failed login is reported before the player is sent back to login.
		SDKManager.instance.OnSDKLoginEnd(-1, null, null);
		SDKManager.instance.ReturnToLogin();
	}

	private void OnSDKSessionInvalidNCB(string msg)
	{
		Debug.Log("XiaoMiAndroidSDKProvider::OnSDKSessionInvalidNCB");
		// An invalid session only sends the player back to login, with no login result reported.
		SDKManager.instance.ReturnToLogin();
	}

	private void OnSDKAdPageBackNCB(string msg)
	{
		Debug.WriteLine("XiaoMiAndroidSDKProvider::OnSDKAdPageBack");
		// Returning from the ad page is forwarded as an app return.
		SDKManager.instance.OnAppReturn();
	}

	public void OnMemoryLow()
	{
		SDKManager.instance.OnMemoryLow();
	}
}
