/*
 * Bridges ISDKProvider to a Java activity on Android. It gets Unity's current activity through the
 * UnityPlayer class and calls named Java methods on it, posting UI-facing calls through
 * runOnUiThread. Results come back as colon-separated strings to the callback methods, where a
 * first field of "0" means success. javaObj must be set, by Awake or StartInit, before any method
 * that uses it runs.
 */
using System;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;


public class ChinaGameAndroidSDKProvider : MonoBehaviour, ISDKProvider
{
    #region Native
    private AndroidJavaClass javaClass;
    private AndroidJavaObject javaObj;
    #endregion
    #region ISDKProvider
    void ISDKProvider.SwitchAccount()
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: SwitchAccount    Java Call Login");
        // Calls the Java method directly on the calling thread, unlike login, which is posted to
        // the UI thread.
        javaObj.Call("Login");
	}
	
	void ISDKProvider.LogOut()
	{
	}
	
	void ISDKProvider.StartInit()
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: StartInit    Java Call Init");
        // Fetches the activity again, although Awake has already cached it, then asks it to run
        // its init.
        javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        javaObj = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        javaObj.Call("init");
	}
	
	void ISDKProvider.StartSDKLogin()
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: StartSDKLogin    Java Call Login");
        // Posted through runOnUiThread so the Java login runs on Android's UI thread.
        javaObj.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            javaObj.Call("login");
        }));
	}

    void ISDKProvider.CreateGameRole(string roledId ,string roleName,string roleLevel,int serverId,string serverName)
    {
        Debug.Log("ChinaGameAndroidSDK::CreateGameRole   Do without");
    }

	void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
        string serverId = GameClient.instance.playerContext.ServerDNName;
        string serverName = GameClient.instance.playerContext.ServerDNName; //没有充值区的说法...
        string roleId = GameClient.instance.playerContext.bjName;
        string roleName = GameClient.instance.playerContext.bjName;
        // Passed as the plain RMB amount, with no scaling to smaller units.
        int money = needPayRMB;
        string title = "Pay";
        // The game order id and recharge id travel to the SDK and back as one string: order "A1"
        // and recharge 3 give "orderId:A1;recharegeId:3".
        string callBackInfo = string.Format("orderId:{0};recharegeId:{1}", gameOrderId, rechargeId);
        int type = 1;

        javaObj.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
        	javaObj.Call("StartSDKRecharge", serverId, serverName,roleId,roleName, money,title,callBackInfo,type);
        }));
    }
	
	string ISDKProvider.GetDeviceId()
	{
        return SystemInfo.deviceUniqueIdentifier;
	}
	
	void ISDKProvider.EnterGameForum()
	{
        Debug.LogError("ChinaGame Don't Need GameForum");
	}
	
	void ISDKProvider.ShowSDKToolbar(bool isShow)
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: ShowSDKToolbar " + isShow);
        ShowSDKToolbarImpl(isShow);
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
        
    }
    void ISDKProvider.ShowUserCenter()
    {

    }

    string ISDKProvider.GetChannelName()
    {
        return "CMGE";
    }
    #endregion
    void Awake()
	{
        // Caches the activity at startup so calls made before StartInit have a target.
        javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        javaObj = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
    private void ShowSDKToolbarImpl(bool isShow)
	{
        if (isShow)
        {
            javaObj.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                javaObj.Call("showDragonController");
            }));
        }
        else
        {
            javaObj.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                javaObj.Call("hideDragonController");
            }));
        }
	}
	
	void OnApplicationQuit()
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: OnApplicationQuit    Java Call SDKQuit");
        // Asks the Java side to run its quit logic as the application exits.
        javaObj.Call("Quit");
	}
	
	void OnApplicationPause(bool isPause)
	{
		Debug.Log("ChinaGameAndroidSDKProvider :: OnApplicationPause: " + isPause);
        // Hides the SDK toolbar while the app is paused and shows it again on resume.
        ShowSDKToolbarImpl(!isPause);
    }
	
	#region From NativeCallBack
	void OnInitEndNCB(string msg)
	{
        Debug.Log("ChinaGameAndroidSDKProvider :: OnInitEndNCB");
        // Reports success for every message; the content is not checked.
        SDKManager.instance.OnInitEnd(0, string.Empty);
	}
	void OnSDKLoginEndNCB(string msg)
	{
        Debug.Log("Meg for SDK: " + msg);
        string uId = null;
        string[] spliteStrs = msg.Split(':');
        if(spliteStrs[0] == "0")
        {
            // "0:42" logs in user "42" with the query "?userid=42". Any other first field reports
            // -1 with a null id and a null query.
            uId = spliteStrs[1];
            SDKManager.instance.OnSDKLoginEnd(0,uId, string.Format("?userid={0}", uId));
            Debug.Log("Login To Game Server :" + uId);
        }
        else
        {
            SDKManager.instance.OnSDKLoginEnd(-1, null, null);
            Debug.Log("SDK Login Fail");
        }
    }
	void OnSDKRechargeEndNCB(string msg)
	{
		Debug.Log("ChinaGameAndroidSDKProvider :: OnSDKRechargeEndNCB:" + msg);
		string[] resultMsg = msg.Split(':');
		if(resultMsg[0] == "0")
        {
            SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
        }
        else
        {
            int errorCode =5;
            // Any code other than "0" is parsed as an integer and cast straight to SDKRechargeRet,
            // so the Java codes must match the enum's values. A non-numeric field makes int.Parse
            // throw FormatException.
            errorCode = int.Parse(resultMsg[0]);
            SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)errorCode);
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
