#define USEU3D

using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

/// <summary>
/// IOS TB的SDK 封装 
/// </summary>
public class IOSTBSDKProvider : MonoBehaviour, ISDKProvider
{

    public IOSTBSDKProvider()
    {

    }

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSTBSDKProvider ISDKProvider.StartInit()");

#if USEU3D

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {

        }
#else

#endif
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.WriteLine("IOSTBSDKProvider ISDKProvider.StartSDKLogin()");
#if USEU3D

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {

        }
#else

#endif

    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("IOSTBSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {

        }
    }

    void ISDKProvider.LogOut()
    {
        //TB IOS 没有这个功能
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {

        }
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

    string ISDKProvider.GetChannelName()
    {
        //rerurn channel name string!

        return "TBIOS";
    }
    string ISDKProvider.GetDeviceId()
    {
        return null;
    }

    void ISDKProvider.EnterGameForum()
    {

    }

    void ISDKProvider.ShowSDKToolbar(bool show)
    {

    }

    //TB IOS 没有这个功能
    void ISDKProvider.ShowUserCenter()
    {

    }

    //iOS 目前服务器未提供云处理的逻辑接口
    void ISDKProvider.SpecialiCloudProcess()
    {
    }

    void Awake()
    {
    }


    public void OnSDKInitEnd(string msg)
    {
        Debug.WriteLine("TBSDK init end " + msg);
        string[] result = msg.Split('&');
        int code = -1;
        string msgTmp = string.Empty;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
            }
        }
        SDKManager.instance.OnInitEnd(code, string.Empty);
    }

    private string _uid;

    public void OnSDKLoginEnd(string msg)
    {
        Debug.WriteLine("TBSDK login end " + msg);

        string[] result = msg.Split('&');
        int code = -1;
        string token = string.Empty;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
            }
            if (item.Contains("userId="))
            {
                _uid = item.Replace("userId=", string.Empty);
            }
            if (item.Contains("sessionId="))
            {
                token = item.Replace("sessionId=", string.Empty);
            }
        }

        string data = "?uid=" + _uid + "&token=" + token;
        SDKManager.instance.OnSDKLoginEnd(code, _uid, data);
    }

    public void OnSDKPaymentEnd(string msg)
    {
        Debug.WriteLine("TBSDK Payment end " + msg);
        string[] result = msg.Split('&');
        int code = 1;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
                break;
            }
        }
        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)code);
    }

    //Home键返回操作
    public void OnAppReturn(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnHomeButtonPause");
        SDKManager.instance.OnAppReturn();
    }

    //玩家注销SDK返回操作
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    //玩家离开SDK返回操作
    public void OnPlayerLeavePlatform(string msg)
    {
        Debug.WriteLine("ISDKProvider.OnPlayerLeavePlatform");
        SDKManager.instance.OnPlayerLeavePlatform();
    }

    //收到游戏过低内设备过低的警告信号
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
