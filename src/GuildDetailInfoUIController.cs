/*
 * Drives the guild detail screen: guild stats, a pooled member list, and sub-panels for member
 * details, explanation, promotion tips, the log and announcement editing. UpdateGuildDetailInfo
 * resets the panels with HideAll and returns every member row to the pool. It then fills the
 * header labels and experience bar, allocates one GuildMemberInfoUIController per member and shows
 * the title-dependent buttons. The Show methods each call HideAll first so at most one sub-panel
 * is visible, and every button is forwarded to a matching public event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class GuildDetailInfoUIController : UIControllerBase 
{
    [AutoBind]
    public UIButton MainUIButton;

    [AutoBind]
    public UIButton ExplainButton;

    [AutoBind]
    public UILabel ProvideExpLabell;

    [AutoBind]
    public UILabel GuildNameLabel;

    [AutoBind]
    public UILabel GuildLevelLabel;

    [AutoBind]
    public UILabel GuildIDLabel;

    [AutoBind]
    public UILabel GuildMemberCountLabel;

    [AutoBind]
    public UILabel GuildFightPowerLabel;

    [AutoBind]
    public UILabel ContributeNumberLabel;

    [AutoBind]
    public UIScrollView ScrollViewRoot;

    [AutoBind]
    public UIButton GuildTabItem;

    [AutoBind]
    public UIButton ShopTabItem;

    [AutoBind]
    public UIButton GuildDismissButton;

    [AutoBind]
    public UIButton GuildResignButton;

    [AutoBind]
    public GuildExplainUIController GuildExplainRoot;

    [AutoBind]
    public UIGrid GuildMemberItemListRoot;

    [AutoBind]
    public GuildMemberDetailInfoUIController GuildMemberDetailInfoRoot;

    [AutoBind]
    public GuildMemberInfoUIController MemberInfoUIPrefab;

    [AutoBind]
    public GuildTipUIController GuildMemberPromotionTipRoot;

    [AutoBind]
    public GuildLogUIController GuildLogRoot;

    [AutoBind]
    public UIButton GuildLogButton;

    [AutoBind]
    public GuildAnnouncementChangeUIController GuildAnnouncementChangerUIRoot;

    [AutoBind]
    public UILabel GuildAnnouncementLabel;

    [AutoBind]
    public UIButton GuildAnnouncementButton;

    /// <summary>
    /// Row pool: AllocateListItem moves entries from the free list to the used list, and the Free
    /// methods move them back and deactivate them; rows are kept for reuse rather than destroyed.
    /// </summary>
    private List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
    private List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();

    [HideInInspector]
    public event System.Action EventOnMainUIButtonClick;

    [HideInInspector]
    public event System.Action EventOnExplainButtonClick;

    [HideInInspector]
    public event System.Action EventOnGuildAnnouncementButtonClick;

    [HideInInspector]
    public event System.Action EventOnGuildLogButtonClick;

    [HideInInspector]
    public event System.Action EventOnGuildDismissButtonClick;

    [HideInInspector]
    public event System.Action EventOnGuildResignButtonClick;

    [HideInInspector]
    public event System.Action<GuildMemberInfoUIController> EventOnGuildMemberInfoUIButtonClick;

    [HideInInspector]
    public event System.Action EventOnGuildTabItemClick;

    [HideInInspector]
    public event System.Action EventOnShopTabItemClick;

    public void Awake()
    {
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ExplainButton.gameObject).onClick += OnExplainButtonClick;
        UIEventListener.Get(GuildAnnouncementButton.gameObject).onClick += OnGuildAnnouncementButtonClick;
        UIEventListener.Get(GuildLogButton.gameObject).onClick += OnGuildLogButtonClick;
        UIEventListener.Get(GuildDismissButton.gameObject).onClick += OnGuildDismissButtonClick;
        UIEventListener.Get(GuildResignButton.gameObject).onClick += OnGuildResignButtonClick;
        UIEventListener.Get(GuildTabItem.gameObject).onClick += OnGuildTabItemClick;
        UIEventListener.Get(ShopTabItem.gameObject).onClick += OnShopTabItemClick;
    }

    List<GuildMemberInfoUIController> GuildMemberInfoUIControllerCache = new List<GuildMemberInfoUIController>();

    internal void UpdateGuildDetailInfo(ProGuildDetailInfo proGuildDetailInfo, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Rows must be returned before allocating, since AllocateListItem only adds to the used
        // list and the previous member rows would otherwise stay shown.
        HideAll();
        FreeAllItem<GuildMemberInfoUIController>();

        //公会信息
        uint uMaxValue = LogicDataHelper.ConfigDataLoader.GetGuildLevelInfo(GameClient.instance.playerContext.GuildCtx.proGuildDetailInfo.Level).LevelUpExp;
        // The cap is looked up from the level held in the player's guild context, not from
        // proGuildDetailInfo.Level; the label reads exp/cap, e.g. "150/600".
        ProvideExpLabell.text = string.Format("{0}/{1}", proGuildDetailInfo.Exp, uMaxValue);
        // Float division gives the bar fraction, e.g. 150 / 600 = 0.25.
        ProvideExpLabell.transform.parent.GetComponent<UIProgressBar>().value = ((float)proGuildDetailInfo.Exp / (float)uMaxValue);
        GuildNameLabel.text = proGuildDetailInfo.Name;
        GuildLevelLabel.text = proGuildDetailInfo.Level.ToString();
        GuildIDLabel.text = proGuildDetailInfo.GuildId.ToString();
        GuildMemberCountLabel.text = string.Format("{0}/{1}", proGuildDetailInfo.MemberCount, proGuildDetailInfo.MemberMax);
        GuildFightPowerLabel.text = proGuildDetailInfo.TotalFightPower.ToString();
        GuildAnnouncementLabel.text = proGuildDetailInfo.Notice;
               
        for (int i = 0; i < proGuildDetailInfo.MemberList.Count; i++)
        {
            // Pooled rows come back active; each gets this member's data and a click subscription.
            GuildMemberInfoUIController giuic = AllocateListItem<GuildMemberInfoUIController>(MemberInfoUIPrefab.gameObject, GuildMemberItemListRoot.gameObject);
            giuic.SetGuildMemberInfo(proGuildDetailInfo.MemberList[i], spriteDict); 
            giuic.EventOnDetailInfoButtonClick += OnGuildMemberInfoUIButtonClick;
        }

        // CEO and VP see the announcement and dismiss buttons; every other title sees only the
        // resign button.
        bool isCEOOrVP = GameClient.instance.playerContext.GuildCtx.guildTitle == Quaterex.ProjectM.Config.GuildTitle.GuildTitle_CEO || GameClient.instance.playerContext.GuildCtx.guildTitle == Quaterex.ProjectM.Config.GuildTitle.GuildTitle_VP; 
        GuildAnnouncementButton.gameObject.SetActive(isCEOOrVP);
        GuildDismissButton.gameObject.SetActive(isCEOOrVP);
        GuildResignButton.gameObject.SetActive(!isCEOOrVP);

        ScrollViewRoot.gameObject.SetActive(true);
        GuildMemberItemListRoot.repositionNow = true;
        // Runs through ExcuteNextUpdate after the grid has been flagged to reposition, then sets
        // the vertical scroll bar to 0 and refreshes the scroll bars.
        ExcuteNextUpdate(delegate()
        {
            UIScrollView scrollView = GuildMemberItemListRoot.transform.GetComponent<UIScrollView>();
            scrollView.verticalScrollBar.value = 0;
            scrollView.UpdateScrollbars();
        }, 1);
    }

    /// <summary>
    /// Despite the name, it shows this panel and its scroll view and hides only the five
    /// sub-panels; callers then turn on the one they need.
    /// </summary>
    private void HideAll()
    {
        gameObject.SetActive(true);
        GuildMemberDetailInfoRoot.gameObject.SetActive(false);
        GuildMemberPromotionTipRoot.gameObject.SetActive(false);
        GuildExplainRoot.gameObject.SetActive(false);
        GuildAnnouncementChangerUIRoot.gameObject.SetActive(false);
        GuildLogRoot.gameObject.SetActive(false);
        ScrollViewRoot.gameObject.SetActive(true);
    }

    internal void SetGuildMemberContributeInfo(int contribute)
    {
        ContributeNumberLabel.text = contribute.ToString();
    }

    /// <summary>
    /// Clears the rows and hides the panel before unhooking the button events.
    /// </summary>
    public override void ClearContext()
    {
        HideAndClean();
        EventOnMainUIButtonClick = null;
        EventOnExplainButtonClick = null;
        EventOnGuildAnnouncementButtonClick = null;       
        EventOnGuildLogButtonClick = null;
        EventOnGuildDismissButtonClick = null;
        EventOnGuildResignButtonClick = null;
        EventOnGuildMemberInfoUIButtonClick = null;
        EventOnGuildTabItemClick = null;

        base.ClearContext();
    }
    /// <summary>
    /// Each returned row also gets ClearContext through FreeAllItem.
    /// </summary>
    internal void HideAndClean()
    {
        FreeAllItem<GuildMemberInfoUIController>();
        gameObject.SetActive(false);
    }

    internal void ShowMemberInfo(ProGuildMemberInfo proGuildMemberInfo, Dictionary<string, SpriteInfo> _spriteDict)
    {
        HideAll();
        GuildMemberDetailInfoRoot.gameObject.SetActive(true);
        GuildMemberDetailInfoRoot.SetGuildMemberDetailInfo(proGuildMemberInfo, _spriteDict);
    }

    /// <summary>
    /// Only resets to the base view; no member details are shown here.
    /// </summary>
    internal void HideAllModeAndShowMemberInfo()
    {
        HideAll();
    }

    internal void ShowAnnouncementChangeUI()
    {
        HideAll();
        GuildAnnouncementChangerUIRoot.gameObject.SetActive(true);
    }

    internal void ShowGuildLog(List<ProGuildEventInfo> proGuildEventInfoList)
    {
        HideAll();
        GuildLogRoot.gameObject.SetActive(true);
        GuildLogRoot.UpdateGuilLog(proGuildEventInfoList);
    }

    internal void HideGuildLog()
    {
        HideAll();
    }

    /// <summary>
    /// Takes the first free entry when there is one, otherwise instantiates prefab under parent;
    /// the returned row is always active. Free entries are cast with as, so the pool is expected to
    /// hold only T_UICtrl rows.
    /// </summary>
    public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent) where T_UICtrl : UIControllerBase
    {
        T_UICtrl rstUIctrl;
        if (ItemFreeList.Count > 0)
        {
            rstUIctrl = ItemFreeList[0] as T_UICtrl;
            ItemUsedList.Add(ItemFreeList[0]);
            ItemFreeList.RemoveAt(0);
        }
        else
        {
            GameObject goNew = NGUITools.AddChild(parent, prefab);
            rstUIctrl = goNew.GetComponent<T_UICtrl>();
            ItemUsedList.Add(rstUIctrl);
        }
        rstUIctrl.gameObject.SetActive(true);
        return rstUIctrl;
    }

    /// <summary>
    /// Unlike FreeAllItem, this does not call ClearContext on the row.
    /// </summary>
    public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl) where T_UICtrl : UIControllerBase
    {
        ItemUsedList.Remove(uiCtrl);
        ItemFreeList.Add(uiCtrl);
        uiCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frees every used row whatever T_UICtrl is, calling ClearContext on each, and empties the
    /// used list only after the loop so the foreach never changes the list it walks.
    /// </summary>
    public void FreeAllItem<T_UICtrl>() where T_UICtrl : UIControllerBase
    {
        foreach (var item in ItemUsedList)
        {
            item.ClearContext();
            ItemFreeList.Add(item);
            item.gameObject.SetActive(false);
        }
        ItemUsedList.Clear();
    }

    private void OnMainUIButtonClick(GameObject go)
    {
        if(EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick.Invoke();
        }
    }

    private void OnExplainButtonClick(GameObject go)
    {
        if (EventOnExplainButtonClick != null)
        {
            EventOnExplainButtonClick.Invoke();
        }
    }

    private void OnGuildAnnouncementButtonClick(GameObject go)
    {
        if (EventOnGuildAnnouncementButtonClick != null)
        {
            EventOnGuildAnnouncementButtonClick.Invoke();
        }
    }

    private void OnGuildLogButtonClick(GameObject go)
    {
        if (EventOnGuildLogButtonClick != null)
        {
            EventOnGuildLogButtonClick.Invoke();
        }
    }

    private void OnGuildDismissButtonClick(GameObject go)
    {
        if (EventOnGuildDismissButtonClick != null)
        {
            EventOnGuildDismissButtonClick.Invoke();
        }
    }

    private void OnGuildResignButtonClick(GameObject go)
    {
        if (EventOnGuildResignButtonClick != null)
        {
            EventOnGuildResignButtonClick.Invoke();
        }
    }

    /// <summary>
    /// Relays a row's detail-button click with the row itself, so the listener can read which
    /// member was chosen.
    /// </summary>
    private void OnGuildMemberInfoUIButtonClick(GuildMemberInfoUIController ctrl)
    {
        if(EventOnGuildMemberInfoUIButtonClick != null)
        {
            EventOnGuildMemberInfoUIButtonClick.Invoke(ctrl);
        }
    }

    private void OnGuildTabItemClick(GameObject ctrl)
    {
        if(EventOnGuildTabItemClick != null)
        {
            EventOnGuildTabItemClick.Invoke();
        }
    }

    private void OnShopTabItemClick(GameObject go)
    {
        if (EventOnShopTabItemClick != null)
        {
            EventOnShopTabItemClick.Invoke();
        }
    }
}
