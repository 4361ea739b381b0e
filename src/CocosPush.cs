using System;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;
public class CocosPush
{

	/// <summary>
	/// true:推送初始化完成
	/// </summary>
	public static bool initComplete = false;

	/// <summary>
	/// 目标游戏物体面板名
	/// </summary>
	public static string _gameObject = string.Empty;

	/// <summary>
	/// 方法名
	/// </summary>
	public static string _func = string.Empty;

	/// <summary>
	/// 声明插件
	/// </summary>
	private static AndroidJavaObject _plugin;

	/// <summary>
	/// 推送初始化
	/// </summary>
	public static void RegisterNotificationService ()
	{
#if UNITY_ANDROID
	#if UNITY_EDITOR
		
	#else
		CocosPushInit ();
		InitCocosPush ("YOUR_COCOSPUSH_APP_ID", GameClient.instance.preferences.CocosPushID, false);
    #endif
#endif
	}
	
	//android回调
	// 初始化推送方法返回
	public void CallbackInitJPush(string data) {
		Debug.Log("CallbackInitJPush---on Android device--completed" + data);
		//设置初始化推送成功状态为true
		SetInitStat(true);
	}

	/// <summary>
	/// 清除所有的推送通知
	/// </summary>
	public static void CleanAllNotifications ()
	{
#if UNITY_ANDROID
		CleanAllNotificationsAndroid ();
#endif
	}

	/// <summary>
	/// 更改设置推送初始化成功状态
	/// </summary>
	/// <param name="stat">If set to <c>true</c> stat.</param>
	public static void SetInitStat (bool stat)
	{
		initComplete = stat;
	}

	/// <summary>
	/// 创建本地推送通知
	/// </summary>
	public static void CallbackShowLocalNotification (string contentText)
	{
		Debug.Log ("CallbackShowLocalNotification" + contentText);
	}

/// <summary>
/// 创建本地推送通知
/// </summary>
/// <param name="delayTime">单位为秒</param>
/// <param name="contentTitle">Content title.</param>
/// <param name="contentText">Content text.</param>
/// <param name="id">Identifier.</param>
	public static void ShowLocalNotification (int delayTime, string contentTitle, string contentText, int id)
	{
#if UNITY_ANDROID
		_plugin.Call ("ShowLocalNotification", _gameObject, "CallbackShowLocalNotification", delayTime, "", contentTitle, contentText, id);
#endif
	}

	/// <summary>
	/// 清除所有推送通知
	/// </summary>
	public static void CleanAllNotificationsAndroid ()
	{
		Debug.Log ("CleanAllNotificationsAndroid---");
		_plugin.Call ("clearAllNotifications");
	}

	#region 调用android插件初始化方法

	/// <summary>
	/// 获取android插件实例
	/// </summary>
	public static void CocosPushInit ()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.push.cocos.BridgePush")) {
			_plugin = jc.CallStatic<AndroidJavaObject> ("getInstance");
		}
	}

	// true是开发模式，false是生产模式
	public static void setDebug (bool debug)
	{
		_plugin.Call ("setDebug", debug);
	}

	/// <summary>
	/// 初始化推送
	/// </summary>
	public static void initJPush()
	{
	
	}
	#endregion
	#region 通过API调用起始方法
	/// <summary>
	/// 初始化CocosPush调用
	/// </summary>
	public static void InitCocosPush(string id, string channel, bool debug)
	{
		_plugin.Call ("initCocosPush", id, channel, debug);
	}
	
	/// <summary>
	/// 暂停推送服务
	/// 应用内调用
	/// </summary>
	public static void stopJPush ()
	{
		stopJPush(_gameObject, _func);
	}
	/// <summary>
	/// 暂停推送服务
	/// </summary>
	public static void stopJPush (string gameObject, string func)
	{
		Debug.Log("unity---stopJPush");
		_plugin.Call ("stopJPush", gameObject, func);
	}
	
	/// <summary>
	/// 恢复推送服务
	/// 应用内调用
	/// </summary>
	public static void resumeJPush ()
	{
		resumeJPush(_gameObject, _func);
	}
	/// <summary>
	/// 恢复推送服务
	/// </summary>
	public static void resumeJPush (string gameObject, string func)
	{
		Debug.Log("unity---resumeJPush");
		_plugin.Call ("resumeJPush", gameObject, func);
	}
	
	
	/// <summary>
	/// 设置TAG
	/// 应用内调用
	/// </summary>
	/// <param name="tags">Tags.</param>
	public static void setTags (string tags)
	{
		setTags(_gameObject, _func, tags);
	}

	/// <summary>
	/// 设置TAG
	/// </summary>
	/// <param name="tags">Tags.</param>
	public static void setTags (string gameObject, string func, string tags)
	{
		Debug.Log("unity---setTags");
		_plugin.Call ("setTags", gameObject, func, tags);
	}
	
	/// <summary>
	/// 设置别名
	/// 应用内调用
	/// </summary>
	/// <param name="alias">Alias.</param>
	public static void setAlias (string alias)
	{
		setAlias(_gameObject, _func, alias);
	}

	/// <summary>
	/// 设置别名
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="func">Func.</param>
	/// <param name="alias">Alias.</param>
	public static void setAlias (string gameObject, string func, string alias)
	{
		Debug.Log("unity---setAlias");
		_plugin.Call ("setAlias", gameObject, func, alias);
	}
	/// <summary>
	/// 推送时间
	/// 应用内调用
	/// </summary>
	/// <param name="days">Days.</param>
	/// <param name="start_time">Start_time.</param>
	/// <param name="end_time">End_time.</param>
	public static void setPushTime (string days, string start_time, string end_time)
	{
		setPushTime(_gameObject, _func, days, start_time, end_time);
	}

	/// <summary>
	/// 推送时间
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="func">Func.</param>
	/// <param name="days">Days.</param>
	/// <param name="start_time">Start_time.</param>
	/// <param name="end_time">End_time.</param>
	public static void setPushTime (string gameObject, string func, string days, string start_time, string end_time)
	{
		Debug.Log("unity---setPushTime");
		_plugin.Call ("setPushTime", gameObject, func, days, start_time, end_time);
	}
	
	/// <summary>
	/// 退出系统
	/// </summary>
	public static void isQuit ()
	{
		Debug.Log("unity---isQuit");
		_plugin.Call ("isQuit");
	}
	#endregion
}
