#define USEU3D

using UnityEngine;
using System;
using Quaterex.ProjectM.SDK;


/// <summary>
/// IOS KYSDK 封装 
/// </summary>
public class IOSKYSDKProvider : MonoBehaviour, ISDKProvider
{
    public IOSKYSDKProvider()
    {

    }

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSKYSDKProvider ISDKProvider.StartInit()");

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
        Debug.WriteLine("IOSKYSDKProvider ISDKProvider.StartSDKLogin()");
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
        Debug.Log("IOSKYSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        //KY IOS不需要这个
    }

    void ISDKProvider.LogOut()
    {
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSKYSDKProvider ISDKProvider.StartSDKLogin()");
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

    string ISDKProvider.GetChannelName()
    {
        //rerurn channel name string!

        return "KYIOS";
    }

    void Awake()
    {

    }

    public void OnSDKLoginEnd(string msg)
    {
        //回调返回结果 result 可取值：1 和 0（0 成功，1 失败）
        //如果 result=0，则 errMsg 为 null
        //如果 result=1，则 errMsg 为异常信息，如有正在登入、发送请求超时等
        Debug.WriteLine("IOSKYSDKProvider login end " + msg);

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
            if (item.Contains("tokenKey="))
            {
                token = item.Replace("tokenKey=", string.Empty);
            }
        }

        string data = "?token=" + token;

        SDKManager.instance.OnSDKLoginEnd(code, uid, data);
    }

    public void OnSDKPaymentEnd(string msg)
    {
        //回调返回结果 result 可取值：1 和 0（0 成功，1 失败）
        //如果 result=0，则 errMsg 为 null
        //如果 result=1，则 errMsg 为异常信息，如有正在登入、发送请求超时等

        Debug.WriteLine("IOSKYSDKProvider Payment end " + msg);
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

    //玩家注销SDK返回操作
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSKYSDKProvider OnPlayerLogoutPlatform");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    //收到游戏过低内设备过低的警告信号
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
