/*
 * Holds client-wide settings as a Unity ScriptableObject asset. They cover editor asset-loading
 * switches, a server address override, download, login, server list and billing URLs, version
 * strings, SDK toggles, localized status texts, button sound names and login tips. Public fields
 * are serialized into the asset, while the static path below is not.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using System.Security.Cryptography;
using UnityEngine;

public class ClientPref : ScriptableObject
{
    public bool LoadAssetFromBundleInEditorPlayModeFromBuildPath;
    public bool LoadAssetFromBundleInEditorPlayModeFromDownloadPath;
    public bool LoadAssetFromResourcesInEditorPlayMode;
    public bool RestoreDependenceInLoadAssetFromResource;
    public bool WorkWithPreRestoreRes;
    public bool DisableUnityEngineLog;
    public bool ForceValidateConfigMD5;
    public bool SkipUpdatePatchFiles;
    public bool UsePrefIPPort;
    public string ServerIP;
    public int ServerPort;
    public bool AnySDKTestApp;
    public bool UseNewcomerGuide;
    /// <summary>
    /// Initializers such as this default only apply to a newly created instance; once the asset is
    /// saved, the serialized value replaces it on load.
    /// </summary>
    public string ForumURL = "www.baidu.com";
    public string DownloadRootURL;
    public string LoginAgentUrl;

    public string ServerListUrl;
    public string iOSAppstoreBillingUrl;
    public string ClientVersion;
    public string ClientVersionSeq;
    public string ClientAndroidBundleVersionCode;
    public int TestPveLevelId;
    public int TestPveMonsterLevel;
    public bool WorkWithPlatformSDK;
    public bool WorkWithDataEye;
    public bool UseDataEyeTestAppId;
    public string CocosPushIOS = "BlackJack";
    public string CocosPushID = "BlackJack";
    public string StrCheckingForUpdate;
    public string StrCheckingForUpdateFail;
    public string StrDownloadingDataFiles;
    public string StrDownloadingDataFilesFail;
    public string StrDownloadingServerList;
    public string StrDownloadingServerListFail;
    public string StrLogining;
    public string StrConfigMD5CheckFail;
    public string StrInitlizeForGameStart;
    public string StrInitlizeForGameStartFail;
    public string StrSDKLoginAgentFail;
    public string ProductName;
    public string NotLogin;
    /// <summary>
    /// HideInInspector hides these from the Inspector, but as public fields they are still
    /// serialized into the asset.
    /// </summary>
    [HideInInspector] public string DataEyeAppID = string.Empty;
    [HideInInspector] public string DataEyeAppIDTest = string.Empty;

    public string StrMainSceneBackground;

    public string StrCommonButtonSound;
    public string StrFunctionButtonSound;
    public string StrCancelButtonSound;

    public bool UseConfigDataLoaderOptimize;

    public string[] StrLoginTips;


    /// <summary>
    /// Static, so Unity does not serialize it; the path lies under a Resources folder, so the asset
    /// can also be loaded at runtime by the name ClientPref.
    /// </summary>
    public  static string defaultClientPrefPath = "Assets/Resources/ClientPref.asset";
}
