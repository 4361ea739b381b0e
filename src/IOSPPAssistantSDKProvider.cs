#define USEU3D

using UnityEngine;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

/// <summary>
/// IOS PP的SDK 封装 
/// </summary>
public class IOSPPAssistantSDKProvider : MonoBehaviour, ISDKProvider
{

    public IOSPPAssistantSDKProvider()
    {

    }

    //该接口用来设置只有iPad上的界面旋转方向 0表示横屏 1竖竖屏
    public enum PPSDKInterfaceOrientationMaskType
    {
        PPSDKInterfaceOrientationMaskTypeLandscape = 0,
        PPSDKInterfaceOrientationMaskTypePortrait = 1
    };

    //这个就是充值支付SDK返回的结果状态码
    public enum PPPayResultCode
    {
        PPPayResultCodeSucceed = 0,                //充值成功
        PPPayResultCodePayAndExchange = 1,                //充值成功并赠送代金券（仅consumexg支付方式）
        PPPayResultCodeForbidden = 1001,                //用户被屏蔽
        PPPayResultCodeUserNotExist = 1002,                //用户不存在
        PPPayResultCodeParamLost = 1003,                //部分参数缺失
        PPPayResultCodeNotSufficientFunds = 1004,                //账户余额不足
        PPPayResultCodeGameDataNotExist = 1005,                //游戏不存在
        PPPayResultCodeDeveloperNotExist = 1006,                //开发者不存在（开发者在支付开放平台创建）
        PPPayResultCodeZoneNotExist = 1007,                //区域不存在
        PPPayResultCodeSystemError = 1008,                //系统错误
        PPPayResultCodeFail = 1009,                //充值不成功
        PPPayResultCodeCommunicationFail = 1010,                //通信失败
        PPPayResultCodeUntreatedBillNo = 1011,               //未处理的订单号
        PPPayResultCodeCancel = 1012,                //充值取消(代表是用户主动触发的事件)
        PPPayResultCodeAccountIsLocked = 1013,                //账户被锁，无法进行充值
        PPPayResultCodeUserOffLine = 999,                  //用户当前不在线，请重试（充值时，网络通讯时，服务器会返回该信息）
    };

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartInit()");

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
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartSDKLogin()");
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
        Debug.Log("IOSPPAssistantSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        //PP IOS不需要这个
    }

    void ISDKProvider.LogOut()
    {
        //PP IOS 没有这个功能
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider ISDKProvider.StartSDKLogin()");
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

        return "PPIOS";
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
        //PP IOS 没有这个功能
    }

    void ISDKProvider.ShowUserCenter()
    {
        //PP IOS 没有这个功能
    }

    void ISDKProvider.SpecialiCloudProcess()
    {
        //PP IOS 没有这个功能
    }

    void Awake()
    {

    }

    //分割线
    private void U3D_ppDylibLoadSucceedCallBack()
    {
        //副线程的回调函数，要加载主线程
        System.Console.WriteLine("U3D_ppDylibLoadSucceedCallBack");
        SDKManager.instance.OnInitEnd(0, string.Empty);
    }

    //注意：此回调函数是在一个子线程中运行的，利用NGUI Text更新文字的话会有BUG
    private void U3D_ppLoginSuccessCallBack(string paramNoti)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider login end " + paramNoti);

        string data = "?sid=" + paramNoti;
        SDKManager.instance.OnSDKLoginEnd(0, string.Empty, data);
    }

    //登出回调
    private void U3D_ppLogOffCallBack()
    {
        //副线程的回调函数，要加载主线程
        System.Console.WriteLine("U3D_ppLogOffCallBack");
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    //充值回调
    private void U3D_ppPayResultCallBack(string paramNoti)
    {
        if (int.Parse(paramNoti) == (int)PPPayResultCode.PPPayResultCodeSucceed)
        {
            //成功
            System.Console.WriteLine("U3D_ppPayResultCallBack-" + paramNoti + "pay success");
            SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
        }
        else
        {
            //失败
            System.Console.WriteLine("U3D_ppPayResultCallBack-" + paramNoti + "pay failer");
            SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
        }
    }


    //个人中心状态改变之后执行的行为
    private void U3D_ppCenterDidShowCallBack()
    {
        System.Console.WriteLine("U3D_ppCenterDidShowCallBack");
    }
    //关闭个人中心的回调接口
    private void U3D_ppCenterDidCloseCallBack()
    {
        System.Console.WriteLine("U3D_ppCenterDidCloseCallBack");
        SDKManager.instance.OnPlayerLeavePlatform();
    }

    //玩家注销SDK返回操作
    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.WriteLine("IOSPPAssistantSDKProvider OnPlayerLogoutPlatform");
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
