#define USEU3D

using UnityEngine;
using System;
using Quaterex.ProjectM.SDK;

/// <summary>
/// IOS I4SDK 封装 
/// </summary>
public class IOSI4Provider : MonoBehaviour, ISDKProvider
{
    public IOSI4Provider()
    {

    }

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("iOSI4SDKProvider ISDKProvider.StartInit()");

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
        Debug.WriteLine("iOSI4SDKProvider ISDKProvider.StartSDKLogin()");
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
        Debug.Log("iOSI4SDKProvider::CreateGameRole   Do without");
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
        //I4 IOS 不需要注销
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("iOSI4SDKProvider ISDKProvider.StartSDKLogin()");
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

    string ISDKProvider.GetChannelName()
    {
        //rerurn channel name string!

        return "I4IOS";
    }

    string ISDKProvider.GetDeviceId()
    {
        return null;
    }

    void ISDKProvider.EnterGameForum()
    {
        //I4SDK 没有这个功能
    }

    void ISDKProvider.ShowSDKToolbar(bool show)
    {
        //I4SDK 没有这个功能
    }

    void ISDKProvider.AntiAddictionQuery()
    {
        //I4SDK 没有这个功能
    }

    void ISDKProvider.RealNameRegister()
    {
        //I4SDK 没有这个功能
    }

    void ISDKProvider.ExitGame()
    {
        //I4 IOS 没有这个功能
    }

    void ISDKProvider.ShowUserCenter()
    {
        //I4IOS 没有这个功能
    }

    void ISDKProvider.SpecialiCloudProcess()
    {
        //I4 IOS 没有这个功能
    }

    void Awake()
    {

    }

    public void OnSDKInitEnd(string msg)
    {
        //回调返回结果 result 可取值：1 和 0（0 成功，1 失败）
        //如果 result=0，则 errMsg 为 null
        //如果 result=1，则 errMsg 为异常信息，如下载配置文件失败，I4SDK 初始化失败等

        Debug.WriteLine("I4SDK init end " + msg);
        string[] result = msg.Split('&');
        int code = -1;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
            }
        }
        SDKManager.instance.OnInitEnd(code, string.Empty);
    }

    public void OnSDKLoginEnd(string msg)
    {
        //“uid”为调用接口传入参数  “paramToken”为调用接口传入参数 【回调返回结果 result 可取值：1 和 0（0 成功，1 失败）
        //如果 result=0，则 errMsg 为 null
        //如果 result=1，则 errMsg 为异常信息，如有正在登入、发送请求超时等

        Debug.WriteLine("I4SDK login end " + msg);

        string[] result = msg.Split('&');
        int code = -1;
        string uid = string.Empty;
        string token = string.Empty;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
            }
            if (item.Contains("uid="))
            {
                uid = item.Replace("uid=", string.Empty);
            }
            if (item.Contains("paramToken="))
            {
                token = item.Replace("paramToken=", string.Empty);
            }
        }

        string data = "?token=" + token;
        SDKManager.instance.OnSDKLoginEnd(code, uid, data);
    }

    public void OnSDKPaymentEnd(string msg)
    {
        //“result”为调用接口传入参数  “paramMsg”为调用接口传入参数  【回调返回结果 result 可取值：1 和 0（0 成功，1 失败） 如果 result=0，则 errMsg 为 null 如果 result=1，则 errMsg 为异常信息，如有正在登入、发送请求超时等】

        Debug.WriteLine("TDSDK Payment end " + msg);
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
