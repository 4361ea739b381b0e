#define USEU3D

using UnityEngine;
using System;
using Quaterex.ProjectM.SDK;

/// <summary>
/// XY iOS 国盼SDK 封装 
/// </summary>
public class IOSGuoPanSDKProvider : MonoBehaviour, ISDKProvider
{

    public IOSGuoPanSDKProvider()
    {

    }

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSGuoPanSDKProvider ISDKProvider.StartInit()");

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
        Debug.WriteLine("IOSGuoPanSDKProvider ISDKProvider.StartSDKLogin()");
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
        //因为国盼只需要区服信息，所以角色信息不传
        Debug.Log("IOSGuoPanSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        Debug.WriteLine("IOSGuoPanSDKProvider ISDKProvider.SwitchAccount()");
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

    void ISDKProvider.LogOut()
    {
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("IOSGuoPanSDKProvider :: StartSDKRecharge    DLL call XYRecharge");
        string serverId = Quaterex.ProjectM.Core.GameClient.instance.playerContext.ServerDNName;
        string rmb = needPayRMB.ToString();
        string ext = string.Format("orderId:{0};recharegeId:{1}", gameOrderId, rechargeId);
        int prodId = 0;
    }

    string ISDKProvider.GetDeviceId()
    {
        string device = string.Empty;

        return device;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.Log("XYiOS Don't Have GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("XYiOS Don't need Hide  And it is Auto Show");
    }

    void ISDKProvider.AntiAddictionQuery()
    {
        //SDK无实名防沉迷功能
    }

    void ISDKProvider.RealNameRegister()
    {
        //SDK无实名防沉迷功能
    }

    void ISDKProvider.ExitGame()
    {
        //SDK无 退出游戏功能
    }

    void ISDKProvider.ShowUserCenter()
    {
        //SDK无 龙珠大厅功能
    }

    void ISDKProvider.SpecialiCloudProcess()
    {
        //SDK无 充值补发机制！
    }

    string ISDKProvider.GetChannelName()
    {
        return "XYIOS";
    }

    void Awake()
    {
    }

    private void OnSDKInitEndNCB(string msg)
    {
        Debug.WriteLine("XYiOS init end " + msg);
        string[] result = msg.Split('&');
        int code = -1;
        foreach (var item in result)
        {
            if (item.Contains("result="))
            {
                code = int.Parse(item.Replace("result=", string.Empty));
                break;
            }
        }
        SDKManager.instance.OnInitEnd(code, string.Empty);
    }

    private void OnSDKLoginEndNCB(string msg)
    {
        Debug.WriteLine("XYiOS login end " + msg);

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
            if (item.Contains("openuid="))
            {
                uid = item.Replace("openuid=", string.Empty);
            }
            if (item.Contains("token="))
            {
                token = item.Replace("token=", string.Empty);
            }
        }
        if (code != 0)
        {
            SDKManager.instance.OnSDKLoginEnd(code, uid, string.Empty);
            return;
        }
        string data = "?uid=" + uid + "&token=" + token;
        SDKManager.instance.OnSDKLoginEnd(code, uid, data);
    }

    private void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("ChinaGameAndroidSDKProvider :: OnSDKRechargeEndNCB:" + msg);
        string[] result = msg.Split('&');
        int code = 5;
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

    private void OnSDKLoginOutNCB()
    {
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    //收到游戏过低内设备过低的警告信号
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
