/*
 * Shows the guild prayer ranking panel, which has two tabs: one lists guild members and one lists
 * server-wide ranks. SetupForInit destroys the rows left from any earlier call, clones a template
 * row for each entry, and fills in the player's and the guild's own numbers. It then shows the
 * panel on the guild tab and queues a grid and scroll view layout pass. SwitchMode swaps which
 * scroll view, tab buttons, summary labels and time label are visible, and shows NoPrayLabel when
 * the current tab has no rows. The tab buttons do not switch tabs themselves: they raise events
 * carrying true for guild and false for server, and subscribers do the switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildPrayUIRankController : UIControllerBase
{
    [AutoBindAttribute("Root/BodyRoot/TipsRoot/CloseButton")] public UIButton CloseButton;
    [AutoBindAttribute("GuildOnButton")] public UIButton GuildOnButton;
    [AutoBindAttribute("GuildOffButton")] public UIButton GuildOffButton;
    [AutoBindAttribute("ServerOnButton")] public UIButton ServerOnButton;
    [AutoBindAttribute("ServerOffButton")] public UIButton ServerOffButton;

	[AutoBindAttribute("Root/BodyRoot/MyCountLabel")] public UILabel MyCountLabel;
	[AutoBindAttribute("Root/BodyRoot/MyCountLabel/MyCountNumberLabel")] public UILabel MyCountNumberLabel;
	[AutoBindAttribute("Root/BodyRoot/MyRankingLabel")] public UILabel MyRankingLabel;
	[AutoBindAttribute("Root/BodyRoot/MyRankingLabel/MyRankingNumberLabel")] public UILabel MyRankingNumberLabel;

	[AutoBindAttribute("Root/BodyRoot/MyGuildRankingLabel")] public UILabel MyGuildRankingLabel;
	[AutoBindAttribute("Root/BodyRoot/MyGuildRankingLabel/MyGuildRankingNumberLabel")] public UILabel MyGuildRankingNumberLabel;
	[AutoBindAttribute("Root/BodyRoot/MyGuildCountLabel")] public UILabel MyGuildCountLabel;
	[AutoBindAttribute("Root/BodyRoot/MyGuildCountLabel/MyGuildCountNumberLabel")] public UILabel MyGuildCountNumberLabel;

	[AutoBindAttribute("Root/ServerRankingDetailInfoScrollView")] public UIScrollView ServerRankingDetailInfoScrollView;
	[AutoBindAttribute("Root/ServerRankingDetailInfoScrollView/ServerRankingDetailInfoItemGrid")] public UIGrid ServerRankingDetailInfoItemGrid;
	[AutoBindAttribute("Root/GuildMemberDetailInfoScrollView")] public UIScrollView GuildMemberDetailInfoScrollView;
	[AutoBindAttribute("Root/GuildMemberDetailInfoScrollView/GuildMemberDetailInfoItemGrid")] public UIGrid GuildMemberDetailInfoItemGrid;

	[AutoBindAttribute("ServerRanking1DetailInfoItemSource")] public UnityEngine.GameObject ServerRanking1DetailInfoItemSource;
	[AutoBindAttribute("ServerRanking2DetailInfoItemSource")] public UnityEngine.GameObject ServerRanking2DetailInfoItemSource;
	[AutoBindAttribute("GuildMember1DetailInfoItemSource")] public UnityEngine.GameObject GuildMember1DetailInfoItemSource;
	[AutoBindAttribute("GuildMember2DetailInfoItemSource")] public UnityEngine.GameObject GuildMember2DetailInfoItemSource;
	[AutoBindAttribute("GuildMember3DetailInfoItemSource")] public UnityEngine.GameObject GuildMember3DetailInfoItemSource;
    [AutoBindAttribute("NoPrayLabel")] public UnityEngine.GameObject NoPrayLabel;

	[AutoBindAttribute("TipsTimeLabelServer")] public UILabel TipsTimeLabelServer;
	[AutoBindAttribute("TipsTimeLabelGuild")] public UILabel TipsTimeLabelGuild;

	public event Action EventOnCloseButtonClick;
    public event Action<bool> EventOnGuildOnButtonClick;
    public event Action<bool> EventOnServerOnButtonClick;

    /// <summary>
    /// Cloned rows for each tab. They are kept so that the next SetupForInit or ClearContext can
    /// destroy them, and their counts drive the empty-tab check in SwitchMode.
    /// </summary>
    private List<UnityEngine.GameObject> _guildList = new List<UnityEngine.GameObject>();
    private List<UnityEngine.GameObject> _serverlist = new List<UnityEngine.GameObject>();

	private int GuildTotalPrayPoint;
	private int WorldRank;

	private void Awake()
	{
		// Only the close button and the two On buttons get click handlers; the Off buttons have
		// none here.
		UIEventListener.Get(CloseButton.gameObject).onClick                 += OnCloseButtonClick;
		UIEventListener.Get(GuildOnButton.gameObject).onClick               += OnGuildOnButtonClick;
		UIEventListener.Get(ServerOnButton.gameObject).onClick              += OnServerOnButtonClick;

	}

    /// <summary>
    /// guildList and serverlist are enumerated, so neither may be null; an empty list yields no
    /// rows and NoPrayLabel on that tab. The GuildTotalPrayPoint and WorldRank parameters, not the
    /// fields of the same names, are what reach the guild labels.
    /// </summary>
    public void SetupForInit(List <Quaterex.ProjectM.Protocol.ProGuildPrayRankInfo> guildList, List <Quaterex.ProjectM.Protocol.ProWorldPrayRankInfo> serverlist,int GuildTotalPrayPoint, int WorldRank, int mePoint, int meRank, string tipsTime = "")
	{
        // Rows from the previous call are destroyed first, so repeated calls do not stack rows on
        // top of old ones.
        if (_guildList.Count != 0)
        {
            foreach (var go in _guildList)
                GameObject.Destroy(go.gameObject);
            _guildList.RemoveRange(0, _guildList.Count);
        }
        if (_serverlist.Count != 0)
        {
            foreach (var go in _serverlist)
                GameObject.Destroy(go.gameObject);
            _serverlist.RemoveRange(0, _serverlist.Count);
        }
        // Guild rows are parented beside the guild template and take its scale, but this loop sets
        // no position for them.
        foreach (var item in guildList)
        {
            UnityEngine.GameObject tempGo = CreateItemOfGuild(item);
            _guildList.Add(tempGo);
            // Clones are activated explicitly because a clone copies its template's active state,
            // and the templates are deactivated further down.
            tempGo.SetActive(true);
            tempGo.transform.parent = GuildMember1DetailInfoItemSource.transform.parent;
            tempGo.transform.localScale = GuildMember1DetailInfoItemSource.transform.localScale;

            GuildPrayUIItemController item_ctrl = tempGo.GetComponent<GuildPrayUIItemController>();
            item_ctrl.RankingLabel.text = item.Rank.ToString();
            item_ctrl.NameLabel.text = item.Name;
            // Guild PrayPoint is a string here; a null value is shown as "0".
            string ss = item.PrayPoint;
            if (item.PrayPoint == null) ss = "0";
            item_ctrl.GuildPointNumberLabel.text = ss;
        }
        // i counts server rows so that each one can be stacked below the last.
        int i = 0;
        foreach (var item in serverlist)
        {
            UnityEngine.GameObject tempGo = CreateItemOfServer(item);
            _serverlist.Add(tempGo);
            tempGo.SetActive(true);

            UnityEngine.Vector3 pos = ServerRanking1DetailInfoItemSource.transform.localPosition;
            // Each server row sits 80 units below the previous one, starting at 93: rows 0, 1 and
            // 2 get y = 93, 13 and -67. x and z come from the first-place template.
            pos.y = 93 - 80 * i;
            tempGo.transform.parent = ServerRanking1DetailInfoItemSource.transform.parent;
            tempGo.transform.localScale = ServerRanking1DetailInfoItemSource.transform.localScale;
            tempGo.transform.localPosition = pos;

            GuildPrayUIItemController item_ctrl = tempGo.GetComponent<GuildPrayUIItemController>();
            item_ctrl.RankingLabel.text = item.Rank.ToString();
            item_ctrl.NameLabel.text = item.Name;
            item_ctrl.GuildPointNumberLabel.text = item.PrayPoint.ToString();
            ++i;
        }
        MyCountNumberLabel.text = mePoint.ToString();
        MyRankingNumberLabel.text = meRank.ToString();
        MyGuildCountNumberLabel.text = GuildTotalPrayPoint.ToString();
        MyGuildRankingNumberLabel.text = WorldRank.ToString();

        TipsTimeLabelServer.text = tipsTime;
        TipsTimeLabelGuild.text = tipsTime;

        // Only these two templates are hidden here; the other three template objects keep whatever
        // state they had.
        ServerRanking1DetailInfoItemSource.gameObject.SetActive(false);
        GuildMember1DetailInfoItemSource.gameObject.SetActive(false);

        // Resumes the first PlayTweenEffectDelay found under this panel, inactive children
        // included, so at least one must exist.
        PlayTweenEffectDelay[] P = base.gameObject.GetComponentsInChildren<PlayTweenEffectDelay>(true);
        P[0].Resume();
        base.gameObject.SetActive(true);

        // The panel always opens on the guild tab.
        SwitchMode(true);

        // Unity applies Object.Destroy only at the end of the frame, so a layout pass run now
        // would still see the rows destroyed above; the pass is handed to ExcuteNextUpdate
        // instead.
        ExcuteNextUpdate(UpdateScrollView);
    }

    /// <summary>
    /// Re-lays both grids and snaps both scroll views back to their start, whichever tab is
    /// showing.
    /// </summary>
    private void UpdateScrollView()
    {
        ServerRankingDetailInfoItemGrid.Reposition();
        GuildMemberDetailInfoItemGrid.Reposition();
        ServerRankingDetailInfoScrollView.ResetPosition();
        GuildMemberDetailInfoScrollView.ResetPosition();
    }

    private UnityEngine.GameObject CreateItemOfGuild(Quaterex.ProjectM.Protocol.ProGuildPrayRankInfo item)
    {
        // The template is chosen by TitleId: 1, 2 and 3 each pick their own row template, and any
        // other value uses the third.
        switch (item.TitleId)
        {
            case 1:
                return GameObject.Instantiate(GuildMember1DetailInfoItemSource) as UnityEngine.GameObject;
            case 2:
                return GameObject.Instantiate(GuildMember2DetailInfoItemSource) as UnityEngine.GameObject;
            case 3:
                return GameObject.Instantiate(GuildMember3DetailInfoItemSource) as UnityEngine.GameObject;
            default:
                return GameObject.Instantiate(GuildMember3DetailInfoItemSource) as UnityEngine.GameObject;
        }
    }

    private UnityEngine.GameObject CreateItemOfServer(Quaterex.ProjectM.Protocol.ProWorldPrayRankInfo item)
    {

        // Rank 1 gets the first-place template; every other rank, including 0 or negatives, falls
        // through to the second.
        switch (item.Rank)
        {
            case 1:
                return GameObject.Instantiate(ServerRanking1DetailInfoItemSource) as UnityEngine.GameObject;
        }
        return GameObject.Instantiate(ServerRanking2DetailInfoItemSource) as UnityEngine.GameObject;
    }

    /// <summary>
    /// Both branches set the same objects to opposite states, so switching never leaves pieces of
    /// the other tab visible. The guild tab shows the player's own count and rank; the server tab
    /// shows the guild's rank and total.
    /// </summary>
    public void SwitchMode(bool isGuildMode = true)
    {
        if (isGuildMode)
        {
            ServerRankingDetailInfoScrollView.gameObject.SetActive(false);
            GuildMemberDetailInfoScrollView.gameObject.SetActive(true);
            GuildMemberDetailInfoScrollView.ResetPosition();
            GuildOnButton.gameObject.SetActive(false);
            GuildOffButton.gameObject.SetActive(true);
            ServerOffButton.gameObject.SetActive(false);
            ServerOnButton.gameObject.SetActive(true);

            MyCountLabel.gameObject.SetActive(true);
            MyRankingLabel.gameObject.SetActive(true);
            MyGuildRankingLabel.gameObject.SetActive(false);
            MyGuildCountLabel.gameObject.SetActive(false);

            TipsTimeLabelServer.gameObject.SetActive(false);
            TipsTimeLabelGuild.gameObject.SetActive(true);

            // NoPrayLabel reflects only the tab being shown.
            if (_guildList.Count == 0)
                NoPrayLabel.gameObject.SetActive(true);
            else
                NoPrayLabel.gameObject.SetActive(false);

        }
        else
        {

            ServerRankingDetailInfoScrollView.gameObject.SetActive(true);
            GuildMemberDetailInfoScrollView.gameObject.SetActive(false);
            ServerRankingDetailInfoScrollView.ResetPosition();
            ServerOnButton.gameObject.SetActive(false);
            ServerOffButton.gameObject.SetActive(true);
            GuildOnButton.gameObject.SetActive(true);
            GuildOffButton.gameObject.SetActive(false);

            MyCountLabel.gameObject.SetActive(false);
            MyRankingLabel.gameObject.SetActive(false);
            MyGuildRankingLabel.gameObject.SetActive(true);
            MyGuildCountLabel.gameObject.SetActive(true);

            TipsTimeLabelServer.gameObject.SetActive(true);
            TipsTimeLabelGuild.gameObject.SetActive(false);


            if (_serverlist.Count == 0)
                NoPrayLabel.gameObject.SetActive(true);
            else
                NoPrayLabel.gameObject.SetActive(false);

        }
        // Runs immediately here, unlike the deferred pass queued by SetupForInit.
        UpdateScrollView();
    }

    /// <summary>
    /// The lists are emptied after their rows are destroyed and stay non-null, so a later
    /// SetupForInit or SwitchMode still works.
    /// </summary>
    public override void ClearContext()
    {
        // Subscribers are dropped first so that no handler fires for a panel that is being
        // cleared.
        EventOnCloseButtonClick = null;
        EventOnGuildOnButtonClick  = null;
        EventOnServerOnButtonClick = null;
        if (_guildList.Count != 0)
        {
            foreach (var go in _guildList)
                GameObject.Destroy(go.gameObject);
            _guildList.Clear();
        }
        if (_serverlist.Count != 0)
        {
            foreach (var go in _serverlist)
                GameObject.Destroy(go.gameObject);
            _serverlist.Clear();
        }
    }

    /// <summary>
    /// The panel is hidden before subscribers run, so a handler that reopens it is not undone
    /// afterwards.
    /// </summary>
    public void OnCloseButtonClick(UnityEngine.GameObject _obj)
    {
        base.gameObject.SetActive(false);
        if (EventOnCloseButtonClick != null)
        {
            EventOnCloseButtonClick();
        }
    }

    /// <summary>
    /// Raises true, the value SwitchMode takes for the guild tab.
    /// </summary>
    public void OnGuildOnButtonClick(UnityEngine.GameObject _obj)
    {
        if (EventOnGuildOnButtonClick != null)
        {
            EventOnGuildOnButtonClick(true);
        }
    }

    /// <summary>
    /// Raises false, the value SwitchMode takes for the server tab.
    /// </summary>
    public void OnServerOnButtonClick(UnityEngine.GameObject _obj)
    {
        if (EventOnServerOnButtonClick != null)
        {
            EventOnServerOnButtonClick(false);
        }
    }
}
