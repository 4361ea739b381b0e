/*
 * Drives the login screen: it shows at most one of ten panels at a time, fills labels with
 * account, server, update and announcement text, builds the server picker from a prefab, and turns
 * each button click into a C# event for an outside login flow. Awake wires each button to a
 * private handler, and each handler only checks for subscribers and raises its matching event, so
 * no login logic lives here. The owner calls SwitchMode to move between panels, the setters to
 * fill the visible panel, and ClearContext to drop all subscribers. Server entries built by
 * UpdateServerList are kept in a cache so the next call tears them down first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;

public class LoginUIController : UIControllerBase
{
    #region autobind

    [AutoBind]
    public UILabel VersionValueLabel;

    [AutoBind]
    public GameObject WaitForLoginRoot;
    [AutoBind]
    public UILabel  AccountNameLabel;
    [AutoBind]
    public GameObject ButtonBG;
    [AutoBind]
    public UIButton AccountNameButton;
    [AutoBind]
    public UILabel ServerNameLabel;
    [AutoBind]
    public UIButton EnterGameButton;
    [AutoBind]
    public UIButton RegisterButton;
    [AutoBind]
    public UIButton ServerButton;
    
    [AutoBind]
    public GameObject LoginInputRoot;
    [AutoBind]
    public UIInput AccountInput;
    [AutoBind]
    public UIInput PasswardInput;
    [AutoBind]
    public UIButton LoginInputCloseButton;
    [AutoBind]
    public UIButton LoginInputLoginButton;
    [AutoBind]
    public UIButton LoginInputRegisterButton;

    [AutoBind]
    public GameObject LoginMsgRoot;

    [AutoBind]
    public UILabel LoginMsgLabel;

    [AutoBind]
    public TweenScale LoginMsgBodyRoot;

    [AutoBind]
    public UILabel LoginMsgLabelTips;

    [AutoBind]
    public GameObject ReconnectMsgRoot;

    [AutoBind]
    public TweenScale ReconnectMsgBodyRoot;

    [AutoBind]
    public UILabel ReconnectMsgLabel;

    [AutoBind]
    public UIButton ReconnectButton;

    [AutoBind]
    public GameObject RegisterRoot;

    [AutoBind]
    public UIButton RegisterCloseButton;

    [AutoBind]
    public UIButton RegisterAndLoginButton;

    [AutoBind]
    public GameObject ServerListRoot;

    [AutoBind]
    public GameObject AllServerRoot;

    [AutoBind]
    public GameObject RecentServerRoot;

    /// <summary>
    /// Template instantiated once per server entry; unlike the other bindings it is located by this
    /// asset path among project assets rather than under the screen's hierarchy.
    /// </summary>
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/ServerListItemUIPrefab.prefab", AutoBindAttribute.InitState.NotInit, BindRange.InProject)]
    public GameObject ServerListItemUIPrefab;

    [AutoBind]
    public UIButton SeverListCloseButton;

    [AutoBind]
    public GameObject UpdateConfirmMsgRoot;

    [AutoBind]
    public UILabel UpdateSizeLabel;

    [AutoBind]
    public UIButton UpdateMsgCancelButton;

    [AutoBind]
    public UIButton UpdateMsgConfirmButton;

    [AutoBind]
    public GameObject UpdateingRoot;

    [AutoBind]
    public UIProgressBar UpdateProcessBar;

    [AutoBind]
    public UILabel UpdateProcessBarLabel;

    [AutoBind]
    public UILabel UpdateSpeedLabel;

    [AutoBind]
    public UILabel UpdateingMsgLabel;

    [AutoBind]
    public GameObject ServerAnnouncementRoot;

    [AutoBind]
    public UILabel ServerAnnouncementLabel;

    [AutoBind]
    public UIButton ServerAnnouncementConfirmButton;

    [AutoBind]
    public GameObject RedownloadMsgRoot;

    [AutoBind]
    public GameObject RedownloadCorfirmButton;

    [AutoBind]
    public UIButton Baidu91EventButton;

    #endregion

    /// <summary>
    /// Bytes per megabyte (1024 × 1024) and per kilobyte, used by SetUpdateSize to pick and scale
    /// the unit.
    /// </summary>
    private const long byteCountOfM = 1048576;
    private const long byteCountOfK = 1024;

	/// <summary>
	/// Every server entry controller created by the last UpdateServerList, recent and full list
	/// alike; ClecarServerListItemButton empties it before new entries are built, so entries never
	/// pile up across refreshes.
	/// </summary>
	private List<LoginServerListItemUIController> _loginServerListItemUIControllerCache = new List<LoginServerListItemUIController>();
    /// <summary>
    /// Name of the panel currently shown; only SwitchMode writes it, and it starts null, so the
    /// first call with any non-null name goes through.
    /// </summary>
    [HideInInspector]
    public string Mode
    {
        get;
        private set;
    }

    /// <summary>
    /// Each event below is raised by the matching private handler when its button is clicked, and
    /// all of them are cleared together by ClearContext.
    /// </summary>
    [HideInInspector]
    public event Action EventOnReconnectButtonClick;

    [HideInInspector]
    public event Action EventOnEnterGameButtonClick ;

    [HideInInspector]
    public event Action EventOnRegisterButtonClick ;

    [HideInInspector]
    public event Action EventOnSelectServerButtonClick;

    [HideInInspector]
    public event Action<LoginServerListItemUIController> EventOnServerItemButtonClick;

    [HideInInspector]
    public event Action EventOnAccountNameButtonClick;
    
    [HideInInspector]
    public event Action EventOnSeverListCloseButtonClick;

    [HideInInspector]
    public event Action EventOnLoginInputCloseButtonClick;
    [HideInInspector]
    public event Action EventOnLoginInputLoginButtonClick;
    [HideInInspector]
    public event Action EventOnLoginInputRegisterButtonClick;

    [HideInInspector]
    public event Action EventOnRegisterCloseButtonClick;
    [HideInInspector]
    public event Action EventOnRegisterAndLoginButtonClick;

    [HideInInspector]
    public event Action EventOnUpdateMsgCancelButtonClick;

    [HideInInspector]
    public event Action EventOnUpdateMsgConfirmButtonClick;

    [HideInInspector]
    public event Action EventOnRedownloadCorfirmButtonClick;

    [HideInInspector]
    public event Action EventOnServerAnnoucementConfirmButtonClick;

    [HideInInspector]
    public event Action EventOnBaidu91EventButtonClick;

    /// <summary>
    /// Subscribes once to every button's NGUI click listener; each referenced button must already
    /// be bound when Awake runs, since a missing one would throw here and skip the subscriptions
    /// after it.
    /// </summary>
    public void Awake()
    {
        UIEventListener.Get(ReconnectButton.gameObject).onClick += OnReconnectButtonClick;
        UIEventListener.Get(EnterGameButton.gameObject).onClick += OnEnterGameButtonClick;
        UIEventListener.Get(RegisterButton.gameObject).onClick += OnRegisterButtonClick;
        UIEventListener.Get(ServerButton.gameObject).onClick += OnServerButtonClick;
        UIEventListener.Get(AccountNameButton.gameObject).onClick += OnAccountNameButtonClick;

        UIEventListener.Get(SeverListCloseButton.gameObject).onClick += OnSeverListCloseButtonClick;

        UIEventListener.Get(LoginInputCloseButton.gameObject).onClick += OnLoginInputCloseButtonClick;
        UIEventListener.Get(LoginInputLoginButton.gameObject).onClick += OnLoginInputLoginButtonClick;
        UIEventListener.Get(LoginInputRegisterButton.gameObject).onClick += OnLoginInputRegisterButtonClick;

        UIEventListener.Get(RegisterCloseButton.gameObject).onClick += OnRegisterCloseButtonClick;
        UIEventListener.Get(RegisterAndLoginButton.gameObject).onClick += OnRegisterAndLoginButtonClick;

        UIEventListener.Get(UpdateMsgCancelButton.gameObject).onClick += OnUpdateMsgCancelButtonClick;
        UIEventListener.Get(UpdateMsgConfirmButton.gameObject).onClick += OnUpdateMsgConfirmButtonClick;
        UIEventListener.Get(RedownloadCorfirmButton.gameObject).onClick += OnRedownloadCorfirmButton;
        UIEventListener.Get(ServerAnnouncementConfirmButton.gameObject).onClick += OnServerAnnoucementConfirmButtonClick;

        UIEventListener.Get(Baidu91EventButton.gameObject).onClick += OnBaidu91EventButtonClick;
    }

    /// <summary>
    /// Returns at once when the requested mode is already current, so repeated calls don't restart
    /// the message tweens. Otherwise it hides all ten panels first and then activates the single
    /// one named, which keeps the panels mutually exclusive whatever was shown before.
    /// </summary>
    public void SwitchMode(string mode)
    {
        if (Mode == mode)
        {
            return;
        }
        Mode = mode;

        this.WaitForLoginRoot.SetActive(false);
        this.LoginInputRoot.SetActive(false);
        this.LoginMsgRoot.SetActive(false);
        this.ReconnectMsgRoot.SetActive(false);
        this.RegisterRoot.SetActive(false);
        this.ServerListRoot.SetActive(false);
        this.UpdateConfirmMsgRoot.SetActive(false);
        this.UpdateingRoot.SetActive(false);
        this.RedownloadMsgRoot.SetActive(false);
        this.ServerAnnouncementRoot.SetActive(false);

        switch (Mode)
        { 
            case "WaitForLogin":
                this.WaitForLoginRoot.SetActive(true);
                break;
            case "LoginInput":
                this.LoginInputRoot.SetActive(true);
                break;
	        case "LoginMsg":
                this.LoginMsgRoot.SetActive(true);
	            // Rewinding and re-enabling the scale tween replays the pop-in animation each time
	            // the message panel opens.
	            LoginMsgBodyRoot.ResetToBeginning();
	            LoginMsgBodyRoot.enabled = true;
		        break;
            case "ReconnectMsg":
                this.ReconnectMsgRoot.SetActive(true);
                ReconnectMsgBodyRoot.ResetToBeginning();
                ReconnectMsgBodyRoot.enabled = true;
		        break;
            case "UpdateConfirmMsg":
                this.UpdateConfirmMsgRoot.SetActive(true);
                break;
            case "Updateing":
                this.UpdateingRoot.SetActive(true);
                break;
            case "RedownloadMsg":
                this.RedownloadMsgRoot.SetActive(true);
                break;
            case "ServerList":
                this.ServerListRoot.SetActive(true);
                break;
            case "Register":
                this.RegisterRoot.SetActive(true);
                break;
            case "ServerAnnouncement":
                ServerAnnouncementRoot.SetActive(true);
		        break;
	        // An unrecognized name is logged but already stored in Mode, so every panel stays
	        // hidden and a repeat call with the same name returns early without logging again.
	        default:
		        Debug.LogError("unkonw mode " + mode);
		        break;
        }
    }

    // 更新选服列表
    public void UpdateServerList(
        ServerListItem serverListItem, 
        ServerListItem serverListItemSecond,
        List<ServerListItem> ServerListInfo)
    {
        // Destroys the entries from the previous call before building new ones. The first two
        // arguments may be null and are then skipped; each non-null one goes under
        // RecentServerRoot, while every item of ServerListInfo goes under AllServerRoot, so one
        // server can appear in both grids. ServerListInfo itself must not be null, since the
        // foreach over it would throw.
        ClecarServerListItemButton();

        // Passed as the isLastLoginServer argument, which is what routes the two single entries
        // into the recent-server grid.
        bool showNewServer = true;
        if (serverListItem != null)
        {
            LoginServerListItemUIController tmpCtrl = CreateServerButton(serverListItem, showNewServer);
            _loginServerListItemUIControllerCache.Add(tmpCtrl);
        }
        //显示客户端上次选择过的服务器
        if(serverListItemSecond != null)
        {
            LoginServerListItemUIController tmpCtrl = CreateServerButton(serverListItemSecond, showNewServer);
            _loginServerListItemUIControllerCache.Add(tmpCtrl);
        }
        //显示所有服务器
        foreach (var model in ServerListInfo)
        {
            LoginServerListItemUIController tmpCtrl = CreateServerButton(model);
            _loginServerListItemUIControllerCache.Add(tmpCtrl);
        }

        // Setting repositionNow asks both grids to arrange their new children on their next
        // update; without it the fresh entries would keep the position they were spawned at.
        RecentServerRoot.GetComponent<UIGrid>().repositionNow = true;
        AllServerRoot.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Each entry gets ClearContext before its GameObject is destroyed. Unity's Destroy takes
    /// effect at the end of the frame, so the objects may linger briefly while the cache is already
    /// empty.
    /// </summary>
    private void ClecarServerListItemButton()
    {
        for (int i = 0; i < _loginServerListItemUIControllerCache.Count; i++)
        {
            LoginServerListItemUIController ctrl = _loginServerListItemUIControllerCache[i];
            ctrl.ClearContext();
            UnityEngine.GameObject.Destroy(ctrl.gameObject);
        }
        _loginServerListItemUIControllerCache.Clear();
    }

    /// <summary>
    /// Instantiates the prefab under the recent or full grid via NGUITools.AddChild, sets its name
    /// and display state from the item, and routes its click to OnServerItemButtonClick. When the
    /// prefab has no LoginServerListItemUIController it returns null and nothing is configured.
    /// </summary>
    private LoginServerListItemUIController CreateServerButton(ServerListItem item, bool isLastLoginServer=false)
    {
        GameObject serverButtonObject = null;
        if (isLastLoginServer)
        {
            serverButtonObject = NGUITools.AddChild(RecentServerRoot, ServerListItemUIPrefab);
        }
        else
        {
            serverButtonObject = NGUITools.AddChild(AllServerRoot, ServerListItemUIPrefab);
        }

        LoginServerListItemUIController ctrl = serverButtonObject.GetComponent<LoginServerListItemUIController>();
        if(ctrl != null)
        {
            ctrl.SetServerName(item.ServerName);
            ctrl.SwitchMode(item);

            ctrl.EventOnSeverListItemButtonClick += this.OnServerItemButtonClick;
        }

        return ctrl;
    }

    public void SetServerAnnouncement(ServerListItem server,string commonServerAnnouncement)
    {
        // A non-empty server-specific announcement wins; otherwise the shared text is shown, e.g.
        // an empty server.Announcement with common text "Welcome" shows "Welcome". server must be
        // non-null.
        if (string.IsNullOrEmpty(server.Announcement))
        {
            ServerAnnouncementLabel.text = commonServerAnnouncement;
        }
        else
        {
            ServerAnnouncementLabel.text = server.Announcement;
        }        
    }

    // 设置版本
    public void SetVersion(string version)
    {
        VersionValueLabel.text = version;
    }

    // 设置登录的账号的名称
    public void SetLoginAccountName(string accountName)
    {
        // Showing the account button while hiding the register button, and SetRegisterButtonActive
        // doing the reverse, keeps only one of the two visible.
        AccountNameButton.gameObject.SetActive(true);
        AccountNameLabel.text = accountName;
        RegisterButton.gameObject.SetActive(false);
    }

    // 显示注册按钮
    public void SetRegisterButtonActive()
    {
        AccountNameButton.gameObject.SetActive(false);
        RegisterButton.gameObject.SetActive(true);
    }

    // 设置大区的名称
    public void SetLoginServerName(string serverName)
    {
        ServerNameLabel.text = serverName;
    }

    /// <summary>
    /// Returns the input field text as typed, with no trimming or checks.
    /// </summary>
    public string GetAccountInput()
    {
        return AccountInput.value;
    }

    public string GetPasswardInput()
    {
        return PasswardInput.value;
    }

    public void SetAccountInput(string _userId)
    {
        AccountInput.value = _userId;
    }
    public void SetPasswardInput(string _passwd)
    {
        PasswardInput.value = _passwd;
    }

    // 设置LoginMsg的文本
    public void SetLoginMsg(string msg)
    {
        LoginMsgLabel.text = msg;
    }

    // 设置LoginMsg后面提示的文本
    public void SetLoginTips(string tips)
    {
        LoginMsgLabelTips.text = tips;
    }

    // 设置ReconnectMsg文本
    public void SetReconnectMsg(string msg)
    {
        ReconnectMsgLabel.text = msg;
    }

    // 设置升级的大小
    public void SetUpdateSize(long bytes)
    {
        // Sizes under 11 bytes are raised to 11 before formatting. Above byteCountOfM the value is
        // shown in MB, otherwise in KB, both with two decimals: 5242880 gives "5.00 MB", 1048576
        // itself is not above the limit and gives "1024.00 KB", and 0 becomes 11 and gives "0.01
        // KB".
        bytes = bytes < 11 ? 11 : bytes;
        string sizeString = bytes > (byteCountOfM) ? String.Format("{0:f2} MB", bytes * 1f / byteCountOfM) : String.Format("{0:f2} KB", bytes * 1f / (byteCountOfK));
        UpdateSizeLabel.text = sizeString;
    }

    // 设置升级的进度
    public void SetUpdateProcess(float percent)
    {
        // percent is a fraction, not a hundred-based number: the "p1" format multiplies by 100, so
        // 0.456 sets the bar to 0.456 and labels it 45.6 with the culture's percent sign.
        UpdateProcessBar.value = percent;
        UpdateProcessBarLabel.text = string.Format("{0:p1}", percent);
    }

    /// <summary>
    /// 设置升级速度
    /// </summary>
    /// <param name="kbSpeed"></param>
    public void SetUpdateSpeed(float kbSpeed)
    {
        // kbSpeed is shown as passed with two decimals, e.g. 128.5 gives "128.50 k/s"; no unit
        // conversion happens here.
        UpdateSpeedLabel.text = string.Format("{0:f2} k/s", kbSpeed);
    }

    // 设置升级提示
    public void SetUpdateMsg(string msg)
    {
        this.UpdateingMsgLabel.text = msg;
    }

    /// <summary>
    /// Hides both buttons and their background together, unlike SetRegisterButtonActive and
    /// SetLoginAccountName, which switch between the buttons but never touch ButtonBG.
    /// </summary>
    public void HideAccountNameButton()
    {
        NGUITools.SetActive(AccountNameButton.gameObject, false);
        NGUITools.SetActive(RegisterButton.gameObject, false);
        NGUITools.SetActive(ButtonBG, false);
    }

    /// <summary>
    /// Each click handler ignores the clicked GameObject and raises its event only when someone is
    /// subscribed, so a click with no subscriber does nothing.
    /// </summary>
    private void OnReconnectButtonClick(GameObject go)
    {
        if (this.EventOnReconnectButtonClick != null)
        {
            this.EventOnReconnectButtonClick();
        }
    }

    /// <summary>
    /// Public because CreateServerButton attaches it to each server entry's own click event rather
    /// than to an NGUI listener; it passes that entry on unchanged.
    /// </summary>
    public void OnServerItemButtonClick(LoginServerListItemUIController ctrl)
    {
        if (this.EventOnServerItemButtonClick != null)
        {
            this.EventOnServerItemButtonClick(ctrl);
        }
    }

    private void OnEnterGameButtonClick(GameObject go)
    {
        if (this.EventOnEnterGameButtonClick != null)
        {
            this.EventOnEnterGameButtonClick();
        }
    }

    private void OnRegisterButtonClick(GameObject go)
    {
        if (this.EventOnRegisterButtonClick != null)
        {
            this.EventOnRegisterButtonClick();
        }
    }

    private void OnServerButtonClick(GameObject go)
    {
        
        if (this.EventOnSelectServerButtonClick != null)
        {
            this.EventOnSelectServerButtonClick();
        }
    }

    private void OnAccountNameButtonClick(GameObject go)
    {
        if (this.EventOnAccountNameButtonClick != null)
        {
            this.EventOnAccountNameButtonClick();
        }
    }

    private void OnSeverListCloseButtonClick(GameObject go)
    {
        if (this.EventOnSeverListCloseButtonClick != null)
        {
            this.EventOnSeverListCloseButtonClick();
        }
    }

    private void OnLoginInputCloseButtonClick(GameObject go)
    {
        if (this.EventOnLoginInputCloseButtonClick != null)
        {
            this.EventOnLoginInputCloseButtonClick();
        }
    }

    private void OnLoginInputLoginButtonClick(GameObject go)
    {
        if (this.EventOnLoginInputLoginButtonClick != null)
        {
            this.EventOnLoginInputLoginButtonClick();
        }
    }
    private void OnLoginInputRegisterButtonClick(GameObject go)
    {
        if (this.EventOnLoginInputRegisterButtonClick != null)
        {
            this.EventOnLoginInputRegisterButtonClick();
        }
    }

    private void OnRegisterCloseButtonClick(GameObject go)
    {
        if (this.EventOnRegisterCloseButtonClick != null)
        {
            this.EventOnRegisterCloseButtonClick();
        }
    }

    private void OnRegisterAndLoginButtonClick(GameObject go)
    {
        if (this.EventOnRegisterAndLoginButtonClick != null)
        {
            this.EventOnRegisterAndLoginButtonClick();
        }
    }

    private void OnUpdateMsgCancelButtonClick(GameObject go)
    {
        if (this.EventOnUpdateMsgCancelButtonClick != null)
        {
            this.EventOnUpdateMsgCancelButtonClick();
        }
    }

    private void OnUpdateMsgConfirmButtonClick(GameObject go)
    {
        if (this.EventOnUpdateMsgConfirmButtonClick != null)
        {
            this.EventOnUpdateMsgConfirmButtonClick();
        }
    }

    private void OnRedownloadCorfirmButton(GameObject go)
    {
        if (this.EventOnRedownloadCorfirmButtonClick != null)
        {
            this.EventOnRedownloadCorfirmButtonClick();
        }
    }

    private void OnServerAnnoucementConfirmButtonClick(GameObject go)
    {
        if (this.EventOnServerAnnoucementConfirmButtonClick != null)
        {
            this.EventOnServerAnnoucementConfirmButtonClick();
        }
    }

    private void OnBaidu91EventButtonClick(GameObject go)
    {
        if(this.EventOnBaidu91EventButtonClick != null)
        {
            this.EventOnBaidu91EventButtonClick();
        }
    }

    /// <summary>
    /// Drops every subscriber of this controller's events. The NGUI listeners added in Awake stay
    /// attached, so clicks still reach the handlers and are ignored until new subscribers arrive;
    /// the server entry cache is left as it is.
    /// </summary>
    public override void ClearContext()
    {
        EventOnReconnectButtonClick = null;
		EventOnEnterGameButtonClick = null;
		EventOnRegisterButtonClick = null;
		EventOnSelectServerButtonClick = null;
		EventOnServerItemButtonClick = null;
		EventOnAccountNameButtonClick = null;
		EventOnSeverListCloseButtonClick = null;

		EventOnLoginInputCloseButtonClick = null;
		EventOnLoginInputLoginButtonClick = null;
		EventOnLoginInputRegisterButtonClick = null;

		EventOnRegisterCloseButtonClick = null;
		EventOnRegisterAndLoginButtonClick = null;
		EventOnUpdateMsgCancelButtonClick = null;
		EventOnUpdateMsgConfirmButtonClick = null;
		EventOnRedownloadCorfirmButtonClick = null;
		EventOnServerAnnoucementConfirmButtonClick = null;
		EventOnBaidu91EventButtonClick = null;
    }

    /// <summary>
    /// Shows or hides the extra event button on its own; SwitchMode never changes it.
    /// </summary>
    public void ShowBaidu91EventButton(bool _show)
    {
        NGUITools.SetActive(Baidu91EventButton.gameObject, _show);
    }
}
