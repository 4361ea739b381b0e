/*
 * Implements ISDKProvider for the UC channel as a MonoBehaviour. The interface members are
 * explicit implementations, so they are reachable only through an ISDKProvider reference, and most
 * of them only log. StartSDKRecharge gathers order fields into locals, and CreateGameRole
 * serializes role data to JSON for the log. The public callbacks forward logout, payment results
 * and low-memory notices to SDKManager.instance.
 */
using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.SDK;
using System;
using LitJson;

public class UCSDKProvider : MonoBehaviour,ISDKProvider
{
	private const string staticNotifyUrl = null;

	void ISDKProvider.SwitchAccount()
	{
		Debug.Log ("UCSDKProvider::SwitchAccount");
		// do nothing
	}
	void ISDKProvider.LogOut(){
	}
	void ISDKProvider.StartInit()
	{
		Debug.Log ("UCSDKProvider::StartInit");
	}
	
	void ISDKProvider.StartSDKLogin()
	{
		Debug.Log ("UCSDKProvider::StartSDKLogin");
	}


	void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
		Debug.Log ("UCSDKProvider::StartSDKRecharge");

		/**充值请求参数 
            * @param enablePaymentList 是否只能使用支付列表里的支付方式 
            * @param am 充值金额，单位人民币元，1为1人民币 
            * @param callbackInfo 透传参数 
            */
		bool enablePaymentList = false;
		float am = 0f;
		int gameEnabledPaymentArray = 0;
		string roleId = string.Empty; 
		string roleName = string.Empty; 
		string serverId = string.Empty; 
		string ext = string.Empty;
		string callbackInfo = null;
		
		// The price in whole yuan widens from int to float, so a needPayRMB of 30 gives 30f.
		am = needPayRMB;
		roleId = GameClient.instance.UserUID; 
		roleName = GameClient.instance.playerContext.bjName; 
		serverId = GameClient.instance.playerContext.bjLevel.ToString (); 
		// For order id A1 and recharge id 6, this yields orderId:A1;rechargeId:6.
		ext = string.Format("orderId:{0};rechargeId:{1}",gameOrderId,rechargeId);
		callbackInfo = null;
	}
	string ISDKProvider.GetDeviceId()
	{
		Debug.Log ("UCSDKProvider::GetDeviceId");
		return SystemInfo.deviceUniqueIdentifier;
	}
	
	void ISDKProvider.EnterGameForum(){
		Debug.LogError ("UCSDK Don't Need GameForum");
	}
	
	void ISDKProvider.ShowSDKToolbar(bool isShow)
	{
		Debug.Log ("UCSDKProvider::ShowSDKToolbar :  isShow:" + isShow + "  || next Run UCGameSdk.showFloatButton(0, 50, isShow)");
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
		Debug.Log ("UCSDKProvider::ExitGame");
	}
	
	void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
	{
		Debug.Log ("UCSDKProvider::CreateGameRole");
		// roleId, roleName, roleLevel and zoneName hold string values, while zoneId holds the int
		// server id, so ToJson writes it as a number.
		JsonData extraDate = new JsonData();
      	extraDate["roleId"] = roledId;
      	extraDate["roleName"] = roleName;
      	extraDate["roleLevel"] = roleLevel;
      	extraDate["zoneId"] = serverId;
      	extraDate["zoneName"] = serverName;

		String subData = extraDate.ToJson();
		// print is the MonoBehaviour shortcut for Debug.Log.
		print("submit extend data: " + subData);
	}
	void ISDKProvider.ShowUserCenter()
	{
		//Nothing
	}
	string ISDKProvider.GetChannelName(){
		return "UC";
	}

	void ISDKProvider.SpecialiCloudProcess()
	{
		//Nothing 
	}
	#region implement UCSDKInterface CallBcak Function 
	/// <summary>
	/// The init and login callbacks only log; they report nothing to SDKManager.
	/// </summary>
	public void OnSDKInitEnd(string msg)
	{
		Debug.Log ("UCSDKProvider::OnSDKInitEnd");
	}
	
	public void OnSDKLoginEnd(int code, string msg)
	{
		Debug.Log ("UCSDKProvider::OnSDKLoginEnd");	
	}
	//平台主动登出
	public void OnPlayerLogoutPlatform(string msg){
		Debug.Log ("UCSDKProvider::OnPlayerLogoutPlatform:" + msg);	
		
		SDKManager.instance.OnPlayerLogoutPlatform();
		
	}
	//平台支付
	public void OnSDKPaymentEnd(string msg, int ret){
		Debug.Log ("UCSDKProvider::OnSDKPaymentEnd:" + msg);	
		// The int code is cast straight to SDKRechargeRet without a range check, so a value
		// matching no member is passed on unchanged.
		SDKManager.instance.OnSDKRechargeEnd ((SDKManager.SDKRechargeRet)ret);
	}
	
	public void OnMemoryLow(){
		SDKManager.instance.OnMemoryLow();

	}
	#endregion 
}
