/*
 * Runs the activity screen, which has a row of tab buttons, a header title and one content page
 * per activity. SwitchMode hides every page and deselects every tab, then shows the page, selects
 * the tab and sets the title for the chosen ActivityType. Apart from the messhall page, which is
 * bound from the scene, each page is a prefab instance that AttachSubActivityUI creates under
 * Center and stores by a type-name string. ClearContext destroys those instances and sets their
 * fields back to null. Tab clicks become ActivityType values raised through
 * EventOnActivityTabItemClick, so the listener decides when to call SwitchMode. Update refreshes
 * countdowns and badges for the messhall, time-limited gacha and treasure hunt pages on
 * one-second, half-second and one-minute timers.
 */
using Quaterex.ProjectM.Core;
using System;
using UnityEngine;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// Overrides Update and ClearContext from UIControllerBase and calls the base versions last in
/// both. ExcuteNextUpdate, used by RepositionTabItemsGrid, is not declared in this class and so
/// comes from the base.
/// </summary>
public class GameActivityUIController : UIControllerBase
{
    /// <summary>
    /// Every SwitchMode call turns Footer and Header on, and only the ShowTimeLimitedGachaGet case
    /// turns them off.
    /// </summary>
    [AutoBind]
    public GameObject Footer;
    [AutoBind]
    public GameObject Header;
    /// <summary>
    /// Center is the parent that AttachSubActivityUI places every instantiated activity page under.
    /// </summary>
    [AutoBind]
    public GameObject Center;

    [AutoBind]
    public UIButton MainSceneButton;

    [AutoBind]
    public UILabel GameActivityTitleLabel;

    /// <summary>
    /// RepositionTabItemsGrid repositions this grid and can also reset the UIScrollView on the
    /// grid's parent.
    /// </summary>
    [AutoBind]
    public UIGrid TabItemsGrid;

    /// <summary>
    /// There are fourteen tab buttons, one for each ActivityType except Invalid and
    /// ShowTimeLimitedGachaGet. OnActivityTabItemClick identifies a click by comparing the clicked
    /// GameObject with each of them.
    /// </summary>
    [AutoBind]
    public GameActivityTabItemController MesshallTabItem;
    
    [AutoBind]
    public GameActivityTabItemController AccumulatedRechargeTabItem;

    [AutoBind]
    public GameActivityTabItemController FirstRechargeTabItem;

    [AutoBind]
    public GameActivityTabItemController TimeLimitedGachaTabItem;

    [AutoBind]
    public GameActivityTabItemController MonthVIPTabItem;

    [AutoBind]
    public GameActivityTabItemController BiaoJuProfitTabItem;

    [AutoBind]
    public GameActivityTabItemController TreasureHuntTabItem;

    [AutoBind]
    public GameActivityTabItemController FightPowerGiftTabItem;

    [AutoBind]
    public GameActivityTabItemController DailyRechargeTabItem;

    [AutoBind]
    public GameActivityTabItemController CumulativeConsumeTabItem;

    [AutoBind]
    public GameActivityTabItemController MysteryBussinessmanTabItem;

    [AutoBind]
    public GameActivityTabItemController RemindActivityTabItem;

    [AutoBind]
    public GameActivityTabItemController VIPProfitTabItem;

    [AutoBind]
    public GameActivityTabItemController ShortTermRechargeTabItem;

    /// <summary>
    /// This is the only page bound in the scene. SwitchMode and ClearContext use it without a null
    /// check, and ClearContext clears it but never destroys it.
    /// </summary>
    [AutoBind("MesshallRoot")]
    public GameActivityMesshallUIController MesshallUICtrl;

    /// <summary>
    /// These page fields stay null until AttachSubActivityUI assigns them from an instantiated
    /// prefab, and ClearContext sets them back to null. SwitchMode skips null fields when hiding
    /// pages but not when showing one.
    /// </summary>
    [HideInInspector]
    public GameActivityAccumulatedRechargeUIController AccumulatedRechargeUICtrl;

    [HideInInspector]
    public GameActivityFirstRechargeUIController FirstRechargeUICtrl;

    [HideInInspector]
    public GameActivityTimeLimitedGachaUIController TimeLimitedGachaUICtrl;

    [HideInInspector]
    public GameActivityMonthVIPUIController MonthVIPUICtrl;

    [HideInInspector]
    public GameActivityBiaoJuProfitUIController BiaojuProfitUICtrl;

    [HideInInspector]
    public GameActivityTreasureHuntUIController TreasureHuntUICtrl;

    [HideInInspector]
    public GameActivityFightPowerGiftUIController FightPowerGiftUICtrl;

    [HideInInspector]
    public GameActivityDailyRechargeUIController DailyRechargeUICtrl;

    [HideInInspector]
    public GameActivityCumulativeConsumeUIController CumulativeConsumeUICtrl;

    [HideInInspector]
    public GameActivityActivityRemindUIController RemindActivityUICtrl;

    [HideInInspector]
    public GameActivityMysteryBussinessmanUIController MysteryBussinessmanUICtrl;

    [HideInInspector]
    public GameActivityVIPProfitUIController VIPProfitUICtrl;

    [HideInInspector]
    public GameActivityShortTermRechargeUIController ShortTermRechargeUICtrl;
    /// <summary>
    /// Raised by OnMainSceneButtonClick. ClearContext removes all of its subscribers.
    /// </summary>
    public event Action EventOnButtonMainSceneClick;
    /// <summary>
    /// Carries the ActivityType of the clicked tab. Nothing in this class calls SwitchMode on a
    /// click, so the page changes only if a subscriber does it.
    /// </summary>
    public event Action<ActivityType> EventOnActivityTabItemClick;
    /// <summary>
    /// Starts at 60, so the first minute check in TimeLimitedGacha mode passes as soon as any frame
    /// time is added, for example 60 + 0.016 &gt; 60. It grows in every mode, and each minute check
    /// subtracts exactly 60.
    /// </summary>
    private float MinuteCheckTimer = 60.0f;
    
    /// <summary>
    /// Sets tab captions from the string table and routes the main-scene button and all fourteen
    /// tab buttons to the two click handlers. FightPowerGiftTabItem and MysteryBussinessmanTabItem
    /// receive no TabText here.
    /// </summary>
    void Awake()
    {
        // Captions are read once at Awake. SwitchMode reads the title strings again on every
        // switch.
        MesshallTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Messhall",string.Empty).Value;
        AccumulatedRechargeTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_DurationRecharge", string.Empty).Value;
        FirstRechargeTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_FirstRecharge", string.Empty).Value;
        TimeLimitedGachaTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeLimitedRecruit", string.Empty).Value;
        MonthVIPTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MonthCard", string.Empty).Value;
        BiaoJuProfitTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_BiaoJuProfit", string.Empty).Value;
        TreasureHuntTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHunt", string.Empty).Value;
        DailyRechargeTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_DailyRecharge", "GameActivityUI_DailyRecharge").Value;
        CumulativeConsumeTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_CumulativeConsume", "GameActivityUI_CumulativeConsume").Value;
        RemindActivityTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_RemindActivity", "GameActivityUI_RemindActivity").Value;
        VIPProfitTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitTabItemName", "GameActivityUI_VIPProfitTabItemName").Value;
        ShortTermRechargeTabItem.TabText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_ShortTermRechargeTabItemName", "GameActivityUI_ShortTermRechargeTabItemName").Value;

        // UIEventListener.Get returns the object's NGUI listener and adds one if it has none.
        // Adding with += keeps any other handlers already attached.
        UIEventListener.Get(MainSceneButton.gameObject).onClick += OnMainSceneButtonClick;

        // All tabs share one handler, which tells them apart by the GameObject NGUI passes in.
        UIEventListener.Get(MesshallTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(AccumulatedRechargeTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(FirstRechargeTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(TimeLimitedGachaTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(MonthVIPTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(BiaoJuProfitTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(TreasureHuntTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(FightPowerGiftTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(DailyRechargeTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(CumulativeConsumeTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(RemindActivityTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(MysteryBussinessmanTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(VIPProfitTabItem.gameObject).onClick += OnActivityTabItemClick;
        UIEventListener.Get(ShortTermRechargeTabItem.gameObject).onClick += OnActivityTabItemClick;
    }

    /// <summary>
    /// Starts as Invalid, which no case in Update handles, so no page is refreshed until SwitchMode
    /// sets another value.
    /// </summary>
    [HideInInspector]
    public ActivityType CurrMode = ActivityType.Invalid;
    /// <summary>
    /// Shows the page for mode. Every page is first hidden and every tab deselected, then the case
    /// for mode reactivates its page and tab and writes the title. For example,
    /// SwitchMode(MonthVIP) leaves only MonthVIPUICtrl active among the pages and MonthVIPTabItem
    /// as the only selected tab, with the month card string as the title.
    /// </summary>
    public void SwitchMode(ActivityType mode)
    {
        // Passing the current mode returns before anything is hidden or shown, so the open page is
        // left exactly as it is.
        if (mode == CurrMode)
            return;
        
        CurrMode = mode;


        // Header and footer are restored here for every mode because ShowTimeLimitedGachaGet turns
        // them off, and no other code in this class turns them back on.
        NGUITools.SetActive(Footer, true);
        NGUITools.SetActive(Header, true);

        // Pages attached by AttachSubActivityUI may still be null, hence the checks. The
        // scene-bound messhall page needs none.
        NGUITools.SetActive(MesshallUICtrl.gameObject, false);
        if (AccumulatedRechargeUICtrl != null)
            NGUITools.SetActive(AccumulatedRechargeUICtrl.gameObject, false);
        if (FirstRechargeUICtrl != null)
            NGUITools.SetActive(FirstRechargeUICtrl.gameObject, false);
        if (TimeLimitedGachaUICtrl != null)
            NGUITools.SetActive(TimeLimitedGachaUICtrl.gameObject, false);
        if (MonthVIPUICtrl != null)
            NGUITools.SetActive(MonthVIPUICtrl.gameObject, false);
        if (BiaojuProfitUICtrl != null)
            NGUITools.SetActive(BiaojuProfitUICtrl.gameObject, false);
        if (TreasureHuntUICtrl != null)
            NGUITools.SetActive(TreasureHuntUICtrl.gameObject, false);
        if (FightPowerGiftUICtrl != null)
            NGUITools.SetActive(FightPowerGiftUICtrl.gameObject, false);
        if (DailyRechargeUICtrl != null)
            NGUITools.SetActive(DailyRechargeUICtrl.gameObject, false);
        if (CumulativeConsumeUICtrl != null)
            NGUITools.SetActive(CumulativeConsumeUICtrl.gameObject, false);
        if (RemindActivityUICtrl != null)
            NGUITools.SetActive(RemindActivityUICtrl.gameObject, false);
        if (MysteryBussinessmanUICtrl != null)
            NGUITools.SetActive(MysteryBussinessmanUICtrl.gameObject, false);
        if (VIPProfitUICtrl != null)
            NGUITools.SetActive(VIPProfitUICtrl.gameObject, false);
        if (ShortTermRechargeUICtrl != null)
            NGUITools.SetActive(ShortTermRechargeUICtrl.gameObject, false);

        // All tabs are deselected so that only the case below selects one.
        // ShowTimeLimitedGachaGet, Invalid and unlisted values leave every tab deselected.
        MesshallTabItem.IsSelected = false;
        AccumulatedRechargeTabItem.IsSelected = false;
        FirstRechargeTabItem.IsSelected = false;
        TimeLimitedGachaTabItem.IsSelected = false;
        MonthVIPTabItem.IsSelected = false;
        BiaoJuProfitTabItem.IsSelected = false;
        TreasureHuntTabItem.IsSelected = false;
        FightPowerGiftTabItem.IsSelected = false;
        DailyRechargeTabItem.IsSelected = false;
        CumulativeConsumeTabItem.IsSelected = false;
        RemindActivityTabItem.IsSelected = false;
        MysteryBussinessmanTabItem.IsSelected = false;
        VIPProfitTabItem.IsSelected = false;
        ShortTermRechargeTabItem.IsSelected = false;
        // Each case reads its page field without a null check, so the matching AttachSubActivityUI
        // call must have run before switching to that mode. Inside a case the comparison with mode
        // is always true, so the page is shown and its tab selected.
        switch (mode)
        {
            case ActivityType.Messhall:
                NGUITools.SetActive(MesshallUICtrl.gameObject, mode == ActivityType.Messhall);
                MesshallTabItem.IsSelected = (mode == ActivityType.Messhall);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Messhall", string.Empty).Value;
                break;
            case ActivityType.AccumulatedRecharge:
                NGUITools.SetActive(AccumulatedRechargeUICtrl.gameObject, mode == ActivityType.AccumulatedRecharge);
                AccumulatedRechargeTabItem.IsSelected = (mode == ActivityType.AccumulatedRecharge);
                // The title key differs from the caption key only for AccumulatedRecharge and
                // TimeLimitedGacha. FightPowerGift and MysteryBussinessman have a title key but no
                // caption set in Awake, and the other pages reuse their caption key as the title.
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_DurationTitle", string.Empty).Value;
                break;
            case ActivityType.FirstRecharge:
                NGUITools.SetActive(FirstRechargeUICtrl.gameObject, mode == ActivityType.FirstRecharge);
                FirstRechargeTabItem.IsSelected = (mode == ActivityType.FirstRecharge);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_FirstRecharge", string.Empty).Value;
                break;
            case ActivityType.TimeLimitedGacha:
                NGUITools.SetActive(TimeLimitedGachaUICtrl.gameObject, mode == ActivityType.TimeLimitedGacha);
                // The normal gacha root is switched back on here because ShowTimeLimitedGachaGet
                // turns it off on the same page object.
                NGUITools.SetActive(TimeLimitedGachaUICtrl.TimeLimitedGachaRoot, true);
                TimeLimitedGachaTabItem.IsSelected = (mode == ActivityType.TimeLimitedGacha);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeLimitedRecruitTitle", string.Empty).Value;
                break;
            // Has no tab of its own. It reuses the time-limited gacha page, hides that page's
            // normal root and super-rare dialog, hides header and footer, and shows the cut-scene
            // root, leaving the title unchanged. CurrMode becomes this value, so Update stops
            // refreshing the gacha countdowns while it is shown.
            case ActivityType.ShowTimeLimitedGachaGet:
                {
                    NGUITools.SetActive(TimeLimitedGachaUICtrl.gameObject, true);
                    NGUITools.SetActive(TimeLimitedGachaUICtrl.TimeLimitedGachaRoot, false);
                    TimeLimitedGachaUICtrl.ShowSuperRareGachaDlg(false);
                    NGUITools.SetActive(Footer, false);
                    NGUITools.SetActive(Header, false);
                    NGUITools.SetActive(TimeLimitedGachaUICtrl.TimeLimitedGachaCutSceneRoot.gameObject, true);
                }
                break;
            case ActivityType.MonthVIP:
                NGUITools.SetActive(MonthVIPUICtrl.gameObject, mode == ActivityType.MonthVIP);
                MonthVIPTabItem.IsSelected = (mode == ActivityType.MonthVIP);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MonthCard", string.Empty).Value;
                break;
            case ActivityType.BiaoJuProfit:
                NGUITools.SetActive(BiaojuProfitUICtrl.gameObject, mode == ActivityType.BiaoJuProfit);
                BiaoJuProfitTabItem.IsSelected = (mode == ActivityType.BiaoJuProfit);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_BiaoJuProfit", string.Empty).Value;
                break;
            case ActivityType.TreasureHunt:
                NGUITools.SetActive(TreasureHuntUICtrl.gameObject, mode == ActivityType.TreasureHunt);
                TreasureHuntTabItem.IsSelected = (mode == ActivityType.TreasureHunt);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TreasureHunt", string.Empty).Value;
                break;
            case ActivityType.FightPowerGift:
                NGUITools.SetActive(FightPowerGiftUICtrl.gameObject, mode == ActivityType.FightPowerGift);
                FightPowerGiftTabItem.IsSelected = (mode == ActivityType.FightPowerGift);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_FightPowerGift", "GameActivityUI_FightPowerGift").Value;
                break;
            case ActivityType.DailyRecharge:
                NGUITools.SetActive(DailyRechargeUICtrl.gameObject, mode == ActivityType.DailyRecharge);
                DailyRechargeTabItem.IsSelected = (mode == ActivityType.DailyRecharge);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_DailyRecharge", "GameActivityUI_DailyRecharge").Value;
                break;
            case ActivityType.CumulativeConsume:
                NGUITools.SetActive(CumulativeConsumeUICtrl.gameObject, mode == ActivityType.CumulativeConsume);
                CumulativeConsumeTabItem.IsSelected = (mode == ActivityType.CumulativeConsume);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_CumulativeConsume", "GameActivityUI_CumulativeConsume").Value;
                break;
            case ActivityType.RemindActivity:
                NGUITools.SetActive(RemindActivityUICtrl.gameObject, mode == ActivityType.RemindActivity);
                RemindActivityTabItem.IsSelected = (mode == ActivityType.RemindActivity);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_RemindActivity", "GameActivityUI_RemindActivity").Value;
                break;
            case ActivityType.MysteryBussinessman:
                NGUITools.SetActive(MysteryBussinessmanUICtrl.gameObject, mode == ActivityType.MysteryBussinessman);
                MysteryBussinessmanTabItem.IsSelected = (mode == ActivityType.MysteryBussinessman);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MysteryBussinessman", "GameActivityUI_MysteryBussinessman").Value;
                break;
            case ActivityType.VIPProfit:
                NGUITools.SetActive(VIPProfitUICtrl.gameObject, mode == ActivityType.VIPProfit);
                VIPProfitTabItem.IsSelected = (mode == ActivityType.VIPProfit);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_VIPProfitTabItemName", "GameActivityUI_VIPProfitTabItemName").Value;
                break;
            case ActivityType.ShortTermRecharge:
                NGUITools.SetActive(ShortTermRechargeUICtrl.gameObject, mode == ActivityType.ShortTermRecharge);
                ShortTermRechargeTabItem.IsSelected = (mode == ActivityType.ShortTermRecharge);
                GameActivityTitleLabel.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_ShortTermRechargeTabItemName", "GameActivityUI_ShortTermRechargeTabItemName").Value;
                break;
            // Invalid and any unlisted value end with every page hidden, every tab deselected and
            // the title unchanged.
            default:
                break;
                
        }
    }

    /// <summary>
    /// Shows or hides a single tab button without touching its page or CurrMode. The messhall tab
    /// cannot be toggled, and Invalid and ShowTimeLimitedGachaGet fall through to the default and
    /// change nothing.
    /// </summary>
    public void EnableTabButton(ActivityType type, bool isEnable)
    {
        switch (type)
        {
            case ActivityType.Messhall:
                break;
            case ActivityType.AccumulatedRecharge:
                NGUITools.SetActive(AccumulatedRechargeTabItem.gameObject, isEnable);
                break;
            case ActivityType.FirstRecharge:
                NGUITools.SetActive(FirstRechargeTabItem.gameObject, isEnable);
                break;
            case ActivityType.TimeLimitedGacha:
                NGUITools.SetActive(TimeLimitedGachaTabItem.gameObject, isEnable);
                break;
            case ActivityType.MonthVIP:
                NGUITools.SetActive(MonthVIPTabItem.gameObject, isEnable);
                break;
            case ActivityType.BiaoJuProfit:
                NGUITools.SetActive(BiaoJuProfitTabItem.gameObject, isEnable);
                break;
            case ActivityType.TreasureHunt:
                NGUITools.SetActive(TreasureHuntTabItem.gameObject, isEnable);
                break;
            case ActivityType.FightPowerGift:
                NGUITools.SetActive(FightPowerGiftTabItem.gameObject, isEnable);
                break;
            case ActivityType.DailyRecharge:
                NGUITools.SetActive(DailyRechargeTabItem.gameObject, isEnable);
                break;
            case ActivityType.CumulativeConsume:
                NGUITools.SetActive(CumulativeConsumeTabItem.gameObject, isEnable);
                break;
            case ActivityType.RemindActivity:
                NGUITools.SetActive(RemindActivityTabItem.gameObject, isEnable);
                break;
            case ActivityType.MysteryBussinessman:
                NGUITools.SetActive(MysteryBussinessmanTabItem.gameObject, isEnable);
                break;
            case ActivityType.VIPProfit:
                NGUITools.SetActive(VIPProfitTabItem.gameObject, isEnable);
                break;
            case ActivityType.ShortTermRecharge:
                NGUITools.SetActive(ShortTermRechargeTabItem.gameObject, isEnable);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Queues layout work through ExcuteNextUpdate instead of running it at once. When the flag is
    /// set, the reset of the parent UIScrollView is queued with the argument 2, and the grid
    /// reposition is always queued with the argument 3.
    /// </summary>
    public void RepositionTabItemsGrid(bool isNeedUpdateRepositionTabItems = false)
    {
        if (isNeedUpdateRepositionTabItems)
        {
            ExcuteNextUpdate(() =>
            {
                // The grid's parent object must carry a UIScrollView. Otherwise GetComponent
                // returns null and this queued action throws when it runs.
                TabItemsGrid.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
            }, 2);
        }        
        ExcuteNextUpdate(() =>
        {
            TabItemsGrid.Reposition();
        }, 3);
        
    }

    /// <summary>
    /// Values are set explicitly, so reordering members keeps their numbers. RemindActivity is 11
    /// and CumulativeConsume is 12, the reverse of their order in SwitchMode.
    /// ShowTimeLimitedGachaGet has no tab, page field or click mapping.
    /// </summary>
    public enum ActivityType
    {
        Invalid = 0,
        Messhall = 1,
        AccumulatedRecharge = 2,
        FirstRecharge = 3,
        TimeLimitedGacha = 4,
        ShowTimeLimitedGachaGet = 5,
        MonthVIP = 6,
        BiaoJuProfit = 7,
        TreasureHunt = 8,
        FightPowerGift = 9,
        DailyRecharge = 10,
        RemindActivity = 11,
        CumulativeConsume = 12,
        MysteryBussinessman = 13,
        VIPProfit = 14,
        ShortTermRecharge = 15,
    };
    
    /// <summary>
    /// Sets the badge on every tab in one pass from the player context. While the messhall page is
    /// open, Update also refreshes the messhall badge each second.
    /// </summary>
    public void UpdateNewEventTag()
    {
        PlayerContext ctx = GameClient.instance.playerContext;
        MesshallTabItem.ShowNewEventTag(ctx.HasNewTag_Messhall());
        AccumulatedRechargeTabItem.ShowNewEventTag(ctx.HasNewTag_TotalRecharge());
        // The first recharge badge is always off here.
        FirstRechargeTabItem.ShowNewEventTag(false);
        // This badge depends only on TimeLimitedGachaCountLeft. A count of 2 shows it and 0 hides
        // it.
        TimeLimitedGachaTabItem.ShowNewEventTag(ctx.TimeLimitedGachaCountLeft > 0);
        MonthVIPTabItem.ShowNewEventTag(ctx.HasNewTag_MonthVIP());
        BiaoJuProfitTabItem.ShowNewEventTag(ctx.HasNewTag_BiaoJuProfit());
        TreasureHuntTabItem.ShowNewEventTag(ctx.HasNewTag_TresureHunt());
        FightPowerGiftTabItem.ShowNewEventTag(ctx.HasNewTag_FightPowerGift());
        DailyRechargeTabItem.ShowNewEventTag(ctx.HasNewTag_DailyRechargeReward());
        CumulativeConsumeTabItem.ShowNewEventTag(ctx.HasNewTag_CumulativeConsumeReward());
        RemindActivityTabItem.ShowNewEventTag(ctx.HasNewTag_RemindActivity());
        VIPProfitTabItem.ShowNewEventTag(ctx.HasNewTag_VIPProfit());
        MysteryBussinessmanTabItem.ShowNewEventTag(ctx.HasNewTag_MysteryBussinessman());
        ShortTermRechargeTabItem.ShowNewEventTag(ctx.HasNewTag_ShortTermRecharge());
    }

    /// <summary>
    /// Instantiates a page prefab under Center, stores its controller in the field that
    /// activityType selects, and leaves the instance inactive until SwitchMode shows it. The string
    /// is matched against controller type names, and two names lead to the VIPProfit field.
    /// </summary>
    public void AttachSubActivityUI(GameObject prefabObj, string activityType)
    {
        // The cast is needed because the non-generic Instantiate returns Object.
        GameObject goUI = (GameObject)GameObject.Instantiate(prefabObj);
        // Assigning transform.parent keeps the world pose, so the next three lines reset position,
        // rotation and scale to put the page at Center's origin at unit scale.
        goUI.transform.parent = Center.transform;
        goUI.transform.localPosition = Vector3.zero;
        goUI.transform.localRotation = Quaternion.identity;
        goUI.transform.localScale = Vector3.one;
        switch (activityType)
        {
            case "GameActivityAccumulatedRechargeUIController":
                // The prefab's root must carry the named controller. Otherwise GetComponent gives
                // null and the field stays null.
                AccumulatedRechargeUICtrl = goUI.GetComponent<GameActivityAccumulatedRechargeUIController>();
                break;
            case "GameActivityFirstRechargeUIController":
                FirstRechargeUICtrl = goUI.GetComponent<GameActivityFirstRechargeUIController>();
                break;
            case "GameActivityTimeLimitedGachaUIController":
                TimeLimitedGachaUICtrl = goUI.GetComponent<GameActivityTimeLimitedGachaUIController>();
                break;
            case "GameActivityMonthVIPUIController":
                MonthVIPUICtrl = goUI.GetComponent<GameActivityMonthVIPUIController>();
                break;
            case "GameActivityBiaoJuProfitUIController":
                BiaojuProfitUICtrl = goUI.GetComponent<GameActivityBiaoJuProfitUIController>();
                break;
            case "GameActivityFightPowerGiftUIController":
                FightPowerGiftUICtrl = goUI.GetComponent<GameActivityFightPowerGiftUIController>();
                break;
            case "GameActivityTreasureHuntUIController":
                TreasureHuntUICtrl = goUI.GetComponent<GameActivityTreasureHuntUIController>();
                break;
            case "GameActivityDailyRechargeUIController":
                DailyRechargeUICtrl = goUI.GetComponent<GameActivityDailyRechargeUIController>();
                break;
            case "GameActivityCumulativeConsumeUIController":
                CumulativeConsumeUICtrl = goUI.GetComponent<GameActivityCumulativeConsumeUIController>();
                break;
            case "GameActivityActivityRemindUIController":
                RemindActivityUICtrl = goUI.GetComponent<GameActivityActivityRemindUIController>();
                break;
            case "GameActivityMysteryBussinessmanUIController":
                MysteryBussinessmanUICtrl = goUI.GetComponent<GameActivityMysteryBussinessmanUIController>();
                break;
            case "GameActivityVIPProfitUIController":
            case "GameActivityVIPProfitGiftUIController":
                VIPProfitUICtrl = goUI.GetComponent<GameActivityVIPProfitUIController>();
                break;
            case "GameActivityShortTermRechargeUIController":
                ShortTermRechargeUICtrl = goUI.GetComponent<GameActivityShortTermRechargeUIController>();
                break;
            // An unknown name is only logged. The instance stays under Center, inactive, with no
            // field pointing to it, so ClearContext does not destroy it.
            default:
                Debug.LogError("invalid ui type: " + activityType);
                break;
        }
        // Deactivation runs after the switch, so every instance created here starts hidden,
        // whether or not its name matched.
        NGUITools.SetActive(goUI, false);
    }

    /// <summary>
    /// Collects frame time in every mode. Each refresh below subtracts its period instead of
    /// resetting to zero, so leftover time carries over. Time built up in a mode without a refresh
    /// makes the next refresh run on several frames in a row: 3.4 s stored gives runs at 3.4, 2.4
    /// and 1.4 before it drops to 0.4.
    /// </summary>
    private float SecondCheckTimer = 0;
    /// <summary>
    /// Runs the periodic refresh for the open page only, then the base Update, on every frame.
    /// </summary>
    protected override void Update()
    {
        SecondCheckTimer += Time.deltaTime;
        MinuteCheckTimer += Time.deltaTime;
        PlayerContext ctx = GameClient.instance.playerContext;
        switch (CurrMode)
        {
            case ActivityType.Messhall:
                // Once per second this refreshes the messhall badge and the lunch and supper
                // states of the page.
                if (SecondCheckTimer > 1.0f)
                {
                    MesshallTabItem.ShowNewEventTag(ctx.HasNewTag_Messhall());
                    MesshallUICtrl.UpdateLunchState();
                    MesshallUICtrl.UpdateSupperState();
                    SecondCheckTimer -= 1.0f;
                }
                break;
            case ActivityType.TimeLimitedGacha:
                // The half second is only subtracted while time remains, so after the end time has
                // passed the label is written as 00:00:00 on every frame.
                if (SecondCheckTimer > 0.5f)//每半秒刷新一次
                {
                    TimeSpan time;
                    // The stored end time is read as ticks by the one-argument DateTime
                    // constructor and compared with the server time from the player context, not
                    // the device clock.
                    DateTime EndTime = new DateTime(ctx.TimeLimitedGachaEndTime);
                    if (EndTime.CompareTo(ctx.CurrentServerTime) > 0)
                    {
                        time = EndTime.Subtract(ctx.CurrentServerTime);
                        // Hours come from TotalHours and so are not capped at 23. With 1 day, 2 h,
                        // 3 min and 4 s left, the label reads 26:03:04.
                        TimeLimitedGachaUICtrl.TLGTimeCountDownLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
                        SecondCheckTimer -= 0.5f;
                    }
                    else
                    {
                        TimeLimitedGachaUICtrl.TLGTimeCountDownLabel.text = "00:00:00";
                    }
                }

                // Runs on the first frame after entering this mode, because MinuteCheckTimer
                // starts at 60 and keeps growing in other modes.
                if (MinuteCheckTimer > 60.0f)//每分钟刷新一次
                {
                    TimeSpan time;
                    DateTime NextAddTime = new DateTime(ctx.TimeLimitedGachaNextFreeCountAddTime);
                    // Once the next add time has passed, one count is added in the client's player
                    // context and the button state is refreshed. Otherwise the hours and minutes
                    // left are shown, so 90 minutes reads 01:30.
                    if (ctx.CurrentServerTime >= NextAddTime)
                    {
                        ctx.TimeLimitedGachaCountLeft += 1;
                        TimeLimitedGachaUICtrl.UpdateSRGachaButtonState();
                    }
                    else
                    {
                        time = NextAddTime.Subtract(ctx.CurrentServerTime);
                        TimeLimitedGachaUICtrl.labelTLGSRGachaCountDownTime.text = string.Format("{0:D2}:{1:D2}", (int)time.TotalHours, time.Minutes);
                    }
                    MinuteCheckTimer -= 60.0f;
                }
                break;
            case ActivityType.TreasureHunt:
                {
                    if (SecondCheckTimer > 1.0f)
                    {
                        // The treasure hunt page builds the countdown text from the end time held
                        // in the player context's treasure hunt data.
                        string countDown = TreasureHuntUICtrl.GetTreasureHuntTimeCountDown(GameClient.instance.playerContext.treasureHuntContext.EndTime);
                        TreasureHuntUICtrl.SetCountDown(countDown);
                        SecondCheckTimer -= 1.0f;
                    }
                }
                break;
        }
        base.Update();
    }

    /// <summary>
    /// Forwards the main-scene button click. The null check is there because invoking an event with
    /// no subscribers throws.
    /// </summary>
    public void OnMainSceneButtonClick(GameObject _obj)
    {
        if (EventOnButtonMainSceneClick != null)
        {
            EventOnButtonMainSceneClick();
        }
    }

    /// <summary>
    /// Maps the clicked tab object to its ActivityType and raises EventOnActivityTabItemClick. With
    /// no subscribers it returns before comparing, and an object that matches no tab raises
    /// nothing. A new tab needs a branch here, a listener in Awake and a case in SwitchMode.
    /// </summary>
    public void OnActivityTabItemClick(GameObject _tabItem)
    {
        if (EventOnActivityTabItemClick == null) return;
        
        if (_tabItem == MesshallTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.Messhall);
        }
        else if (_tabItem == AccumulatedRechargeTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.AccumulatedRecharge);
        }
        else if (_tabItem == FirstRechargeTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.FirstRecharge);
        }
        else if (_tabItem == TimeLimitedGachaTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.TimeLimitedGacha);
        }
        else if (_tabItem == MonthVIPTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.MonthVIP);
        }
        else if (_tabItem == BiaoJuProfitTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.BiaoJuProfit);
        }
        else if (_tabItem == TreasureHuntTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.TreasureHunt);
        }
        else if (_tabItem == FightPowerGiftTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.FightPowerGift);
        }
        else if (_tabItem == DailyRechargeTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.DailyRecharge);
        }
        else if (_tabItem == CumulativeConsumeTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.CumulativeConsume);
        }
        else if (_tabItem == RemindActivityTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.RemindActivity);
        }
        else if (_tabItem == MysteryBussinessmanTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.MysteryBussinessman);
        }
        else if (_tabItem == VIPProfitTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.VIPProfit);
        }
        else if (_tabItem == ShortTermRechargeTabItem.gameObject)
        {
            EventOnActivityTabItemClick(ActivityType.ShortTermRecharge);
        }
    }

    /// <summary>
    /// Tears the screen down. The scene-bound messhall page is only cleared. Every attached page is
    /// cleared, destroyed and its field set to null, so pages must be attached again before
    /// SwitchMode can show them. Both events lose their subscribers, and base.ClearContext runs
    /// last.
    /// </summary>
    public override void ClearContext()
    {
        MesshallUICtrl.ClearContext();

        if (TimeLimitedGachaUICtrl != null)
        {
            TimeLimitedGachaUICtrl.ClearContext();
            // GameObject.Destroy takes effect at the end of the frame, but the field is set to
            // null at once, so SwitchMode's null checks skip the page immediately.
            GameObject.Destroy(TimeLimitedGachaUICtrl.gameObject);
            TimeLimitedGachaUICtrl = null;
        }

        if (FirstRechargeUICtrl != null)
        {
            FirstRechargeUICtrl.ClearContext();
            GameObject.Destroy(FirstRechargeUICtrl.gameObject);
            FirstRechargeUICtrl = null;
        }

        if (AccumulatedRechargeUICtrl != null)
        {
            AccumulatedRechargeUICtrl.ClearContext();
            GameObject.Destroy(AccumulatedRechargeUICtrl.gameObject);
            AccumulatedRechargeUICtrl = null;
        }

        if (MonthVIPUICtrl != null)
        {
            MonthVIPUICtrl.ClearContext();
            GameObject.Destroy(MonthVIPUICtrl.gameObject);
            MonthVIPUICtrl = null;
        }

        if (BiaojuProfitUICtrl != null)
        {
            BiaojuProfitUICtrl.ClearContext();
            GameObject.Destroy(BiaojuProfitUICtrl.gameObject);
            BiaojuProfitUICtrl = null;
        }

        if (FightPowerGiftUICtrl != null)
        {
            FightPowerGiftUICtrl.ClearContext();
            GameObject.Destroy(FightPowerGiftUICtrl.gameObject);
            FightPowerGiftUICtrl = null;
        }

        if (TreasureHuntUICtrl != null)
        {
            TreasureHuntUICtrl.ClearContext();
            GameObject.Destroy(TreasureHuntUICtrl.gameObject);
            TreasureHuntUICtrl = null;
        }

        if (DailyRechargeUICtrl != null)
        {
            DailyRechargeUICtrl.ClearContext();
            GameObject.Destroy(DailyRechargeUICtrl.gameObject);
            DailyRechargeUICtrl = null;
        }

        if (CumulativeConsumeUICtrl != null)
        {
            CumulativeConsumeUICtrl.ClearContext();
            GameObject.Destroy(CumulativeConsumeUICtrl.gameObject);
            CumulativeConsumeUICtrl = null;
        }

        if (RemindActivityUICtrl != null)
        {
            RemindActivityUICtrl.ClearContext();
            GameObject.Destroy(RemindActivityUICtrl.gameObject);
            RemindActivityUICtrl = null;
        }

        if (MysteryBussinessmanUICtrl != null)
        {
            MysteryBussinessmanUICtrl.ClearContext();
            GameObject.Destroy(MysteryBussinessmanUICtrl.gameObject);
            MysteryBussinessmanUICtrl = null;
        }
        if (VIPProfitUICtrl != null)
        {
            VIPProfitUICtrl.ClearContext();
            GameObject.Destroy(VIPProfitUICtrl.gameObject);
            VIPProfitUICtrl = null;
        }
        if (ShortTermRechargeUICtrl != null)
        {
            ShortTermRechargeUICtrl.ClearContext();
            GameObject.Destroy(ShortTermRechargeUICtrl.gameObject);
            ShortTermRechargeUICtrl = null;
        }
        // The owner must subscribe again after ClearContext. CurrMode is not reset, so a later
        // SwitchMode with the mode that was open returns at its first check.
        EventOnButtonMainSceneClick = null;
        EventOnActivityTabItemClick = null;        
        base.ClearContext();
    }
}
