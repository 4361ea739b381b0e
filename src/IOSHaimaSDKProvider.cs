#define USEU3D

using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.Core;

/// <summary>
/// Hx IOSSDK 封装 
/// </summary>
public class IOSHaimaSDKProvider : MonoBehaviour, ISDKProvider
{

    public IOSHaimaSDKProvider()
    {

    }

    private static bool testUpdate = false;

    //只有海吗的检测更新面板的枚举
    public enum ZHPayOrientation
    {
        ZHPayOrientationPortrait = 1,
        ZHPayOrientationLandscapeLeft = 2,
        ZHPayOrientationLandscapeRight = 3,
        ZHPayOrientationPortraitUpsideDown = 4,
        ZHPayOrientationLandscape = 5,
        ZHPayOrientationAll = 6,
        ZHPayOrientationAllButUpsideDown = 7,
    };

    //appid为海吗的唯一标识
    private static string appId = "YOUR_APP_ID";
    //2这个值是要弹出详细更新面板 必须是2
    private static int updateAlertType = 2;
    //设为true就是点击切换账号直接调出登录界面 false就是登出来
    private static bool logOut = true;

    void ISDKProvider.StartInit()
    {
        Debug.WriteLine("IOSHaimaSDKProvider ISDKProvider.StartInit()");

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
        Debug.WriteLine("IOSHaimaSDKProvider ISDKProvider.StartSDKLogin()");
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
        Debug.Log("IOSHaimaSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        //海吗不要这个
    }

    void ISDKProvider.LogOut()
    {

    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.WriteLine("IOSHaimaSDKProvider ISDKProvider.StartSDKLogin()");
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

        return "HMIOS";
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

    /// <summary>
    /// 解析PC/IOS返回的数据：信息结果用#&#and#&#隔开，键值对用#=#equal#=#隔开
    /// </summary>
    Dictionary<string, string> SplitStringToDic(string result)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (result != string.Empty)
        {
            string[] info = result.Split(new string[] { "#&#and#&#" }, StringSplitOptions.None);
            foreach (string item in info)
            {
                string[] keyAndValue = item.Split(new string[] { "#=#equal#=#" }, StringSplitOptions.None);
                if (keyAndValue.Length == 2)
                {
                    dic.Add(keyAndValue[0], keyAndValue[1]);
                }
            }
        }
        return dic;
    }

    void Awake()
    {
    }

    // SDK请求回调接口
    public void ZHPayLoginSuccess(string result)
    {
        Debug.WriteLine("IOSHaimaSDKProvider login end " + result);

        Dictionary<string, string> dict = SplitStringToDic(result);
        //用户userId
        string userid = dict["userId"];
        string session = dict["validateToken"];
        string data = "?token=" + session+"&uid="+userid;
        SDKManager.instance.OnSDKLoginEnd(0, userid, data);
    }

    private void ZHPayLoginCancel()
    {
        SDKManager.instance.OnPlayerLeavePlatform();
    }

    private void ZHPayDidLogout()
    {
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    void ZHPayViewIn()
    {
    }

    private void ZHPayViewOut()
    {
        SDKManager.instance.OnPlayerLeavePlatform();
    }

    void ZHPayCheckUpdateFinish(string result)
    {
        Dictionary<string, string> dict = SplitStringToDic(result);
        bool isSuccess = dict["isSuccess"] == "1";
        bool needUpdate = dict["needUpdate"] == "1";
        bool isForce = dict["isForce"] == "1";
    }

    void ZHPayResultSuccessWithOrder(string result)
    {
        Dictionary<string, string> dict = SplitStringToDic(result);
        string orderid = dict["orderId"];
        string productName = dict["productName"];
        string gameName = dict["gameName"];
        string productPrice = dict["productPrice"];
        string userParam = dict["userParam"];

        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
    }

    void ZHPayResultFailedWithOrder(string result)
    {
        Dictionary<string, string> dict = SplitStringToDic(result);
        string errorCode = dict["errorCode"];
        string orderid = dict["orderId"];
        string productName = dict["productName"];
        string gameName = dict["gameName"];
        string productPrice = dict["productPrice"];
        string userParam = dict["userParam"];
        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
    }

    void ZHPayResultCancelWithOrder(string result)
    {
        Dictionary<string, string> dict = SplitStringToDic(result);
        string orderid = dict["orderId"];
        string productName = dict["productName"];
        string gameName = dict["gameName"];
        string productPrice = dict["productPrice"];
        string userParam = dict["userParam"];
        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
    }

    void ZHCheckOrderFinishedWithOrder(string result)
    {
        Dictionary<string, string> dict = SplitStringToDic(result);
        string state = dict["status"];
        string orderid = dict["orderId"];
        string totalFee = dict["money"];
    }

    private void ZHCheckOrderDidFailed(string orderId)
    {

    }

    //收到游戏过低内设备过低的警告信号
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
