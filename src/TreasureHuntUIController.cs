/*
 * Drives the treasure-hunt board screen. Awake hooks NGUI click listeners on the buttons, the 20
 * step cells and the big treasure icon, and each click is re-raised as a C# event for an outside
 * presenter. InitSteps fills the board from checkerboard config and attaches rare-reward effects
 * from a small pool that ClearEffectPool reclaims at the start of every fill. The StepSelected
 * marker is walked across cells by staggered coroutines that each start an iTween move, and a last
 * coroutine fires the caller's callback once the total time has passed. The remaining setters
 * write labels, toggle roots and buttons, and update the fragment progress bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// Inherits the base Update, so the base frame-delayed action queue keeps running for this
/// controller.
/// </summary>
public class TreasureHuntUIController : UIControllerBase
{
    #region Export properties
    [AutoBind]
    public UIButton MainUIButton;

    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UILabel CurrGoldValueLabel;

    [AutoBind]
    public UILabel OpenPeriodDescLabel;

    [AutoBind]
    public UILabel ActivityTimeInfoLabel;

    [AutoBind]
    public UIButton ExplainButton;

    [AutoBind]
    public UIButton TodayCollectButton;

    [AutoBind]
    public UIButton AdvanceButton;

    [AutoBind]
    public UIButton AdvanceX10Button;

    [AutoBind]
    public UIButton FoodAdvanceX10Button;

    [AutoBind]
    public GameObject FoodAmountRoot;

    [AutoBind]
    public UILabel FoodAmountValueLabel;

    [AutoBind]
    public GameObject A1CostLabelRoot;

    [AutoBind]
    public UILabel RefreshNumber;

    [AutoBind]
    public UIButton RefreshButton;

    /// <summary>
    /// The twenty board cells in board order; StepCtrlList indexes them 0 to 19, and InitSteps puts
    /// config entry i on index i + 1.
    /// </summary>
    [AutoBind]
    public TreasureHuntItemInfoController Step00;

    [AutoBind]
    public TreasureHuntItemInfoController Step01;

    [AutoBind]
    public TreasureHuntItemInfoController Step02;

    [AutoBind]
    public TreasureHuntItemInfoController Step03;

    [AutoBind]
    public TreasureHuntItemInfoController Step04;

    [AutoBind]
    public TreasureHuntItemInfoController Step05;

    [AutoBind]
    public TreasureHuntItemInfoController Step06;

    [AutoBind]
    public TreasureHuntItemInfoController Step07;

    [AutoBind]
    public TreasureHuntItemInfoController Step08;

    [AutoBind]
    public TreasureHuntItemInfoController Step09;

    [AutoBind]
    public TreasureHuntItemInfoController Step10;

    [AutoBind]
    public TreasureHuntItemInfoController Step11;

    [AutoBind]
    public TreasureHuntItemInfoController Step12;

    [AutoBind]
    public TreasureHuntItemInfoController Step13;

    [AutoBind]
    public TreasureHuntItemInfoController Step14;

    [AutoBind]
    public TreasureHuntItemInfoController Step15;

    [AutoBind]
    public TreasureHuntItemInfoController Step16;

    [AutoBind]
    public TreasureHuntItemInfoController Step17;

    [AutoBind]
    public TreasureHuntItemInfoController Step18;

    [AutoBind]
    public TreasureHuntItemInfoController Step19;

    /// <summary>
    /// Marker moved onto a cell, either instantly by SetCurrentStepSelected or tweened cell by cell
    /// by SetCurrentStepSelectedAnimation.
    /// </summary>
    [AutoBind]
    public UISprite StepSelected;

    /// <summary>
    /// Built on first access and cached, so the Step00..Step19 order fixes every index used by
    /// InitSteps, the marker code and the flip animation; reassigning a StepNN field after the
    /// first access does not change the list.
    /// </summary>
    [HideInInspector]
    public List<TreasureHuntItemInfoController> StepCtrlList
    {
        get
        {
            if (_stepCtrlList == null)
            {
                _stepCtrlList = new List<TreasureHuntItemInfoController>();
                _stepCtrlList.Add(Step00);
                _stepCtrlList.Add(Step01);
                _stepCtrlList.Add(Step02);
                _stepCtrlList.Add(Step03);
                _stepCtrlList.Add(Step04);
                _stepCtrlList.Add(Step05);
                _stepCtrlList.Add(Step06);
                _stepCtrlList.Add(Step07);
                _stepCtrlList.Add(Step08);
                _stepCtrlList.Add(Step09);
                _stepCtrlList.Add(Step10);
                _stepCtrlList.Add(Step11);
                _stepCtrlList.Add(Step12);
                _stepCtrlList.Add(Step13);
                _stepCtrlList.Add(Step14);
                _stepCtrlList.Add(Step15);
                _stepCtrlList.Add(Step16);
                _stepCtrlList.Add(Step17);
                _stepCtrlList.Add(Step18);
                _stepCtrlList.Add(Step19);
            }
            return _stepCtrlList;
        }
    }

    [AutoBind]
    public UILabel TreasureNameLabel;

    [AutoBind]
    public UILabel TreasureFragmentCountLabel;

    [AutoBind]
    public UISprite TreasureIconSprite;

    [AutoBind]
    public UIProgressBar TreasureCollectProcessBar;

    [AutoBind]
    public GameObject ExplainInfoRoot;

    [AutoBind]
    public UIButton DlgTitleCloseButton;

    /// <summary>
    /// Instantiated at most once, under RefreshRewardEffectRoot, by SetTreasureItemInfo, then kept
    /// in RefreshRewardEffectCache and replayed.
    /// </summary>
    [AutoBind("Assets/ArtistAssets/Effects/UI/5150_equipUpgrade1.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject RefreshRewardEffectPrefab;

    [AutoBind]
    public GameObject RefreshRewardEffectRoot;

    /// <summary>
    /// Template for the rare-cell effect; GetEffectForPool instantiates it only when no idle
    /// instance is left.
    /// </summary>
    [AutoBind("Assets/ArtistAssets/Effects/UI/5510_Diamond.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject IsRareRewardEffectPrefab;

    /// <summary>
    /// Parent of idle rare effects: ClearEffectPool moves instances back here and deactivates them,
    /// and new instances are created here.
    /// </summary>
    [AutoBind]
    public GameObject IsRareEffectPool;
    #endregion

    #region Export events

    [HideInInspector]
    public event Action EventOnReturnButtonClick;

    [HideInInspector]
    public event Action EventOnMainSceneButtonClick;

    [HideInInspector]
    public event Action EventOnExplainButtonClick;

    [HideInInspector]
    public event Action EventOnDlgTitleCloseButtonClick;

    [HideInInspector]
    public event Action EventOnTodayCollectButtonClick;

    [HideInInspector]
    public event Action EventOnAdvanceButtonClick;

    [HideInInspector]
    public event Action EventOnAdvanceX10ButtonClick;

    [HideInInspector]
    public event Action EventFoodAdvanceX10ButtonClick;

    [HideInInspector]
    public event Action EventOnRefreshButtonClick;

    /// <summary>
    /// Raised with the clicked controller, which is either a board cell or the controller on
    /// TreasureIconSprite, since Awake wires both to OnSpriteClick.
    /// </summary>
    [HideInInspector]
    public event Action<TreasureHuntItemInfoController> EventOnSpriteClick;


    #endregion

	/// <summary>
	/// Dereferences every button, each step cell and TreasureIconSprite directly, so all must be
	/// assigned and the cells and icon must carry a TreasureHuntItemInfoController, or Awake
	/// throws.
	/// </summary>
	public void Awake()
    {
        UIEventListener.Get(ReturnButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnReturnButtonClick);
        UIEventListener.Get(MainUIButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnMainSceneButtonClick);
        UIEventListener.Get(ExplainButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnExplainButtonClick);
        UIEventListener.Get(DlgTitleCloseButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnDlgTitleCloseButtonClick);
        UIEventListener.Get(TodayCollectButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnTodayCollectButtonClick);
        UIEventListener.Get(AdvanceButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnAdvanceButtonClick);
        UIEventListener.Get(AdvanceX10Button.gameObject).onClick += new UIEventListener.VoidDelegate(OnAdvanceX10ButtonClick);
        UIEventListener.Get(FoodAdvanceX10Button.gameObject).onClick += new UIEventListener.VoidDelegate(OnFoodAdvanceX10ButtonClick);
        
        UIEventListener.Get(RefreshButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnRefreshButtonClick);

        // Each cell's own item-info controller reports taps to OnSpriteClick, which re-raises them
        // as this class's EventOnSpriteClick.
        foreach (var item in StepCtrlList)
        {
            TreasureHuntItemInfoController ctrl = item.gameObject.GetComponent<TreasureHuntItemInfoController>();
            ctrl.EventOnSpriteClick += OnSpriteClick;
        }
        // The big treasure icon raises the same event as a cell; InitSteps later gives it the
        // final-prize drop info so both show the same tip.
        TreasureHuntItemInfoController treasureIconSpriteCtrl = TreasureIconSprite.gameObject.GetComponent<TreasureHuntItemInfoController>();
        treasureIconSpriteCtrl.EventOnSpriteClick += OnSpriteClick;
    }

    /// <summary>
    /// Lays out one board: reclaims rare effects, writes the activity period from the player's
    /// treasure-hunt start and end times, then for each config entry sets the matching cell's icon,
    /// count, config row, rare effect and tap info. The loop stops at the shorter of the config
    /// list and the cell list.
    /// </summary>
    public void InitSteps(List<ConfTreasureHuntCheckerboardInfo> stepConfList, ItemType rewardItemType, int rewardItemId, int currentStep, int CurrentFood, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Must run before the GetEffectForPool calls below; otherwise effects from the previous
        // layout stay on their cells and new ones are added alongside them.
        ClearEffectPool();
        
        PlayerContext playerContext = GameClient.instance.playerContext;

        // The string-table template is formatted with five arguments in the order year, month,
        // day, hour, minute, and the GameActivityUI_To text is placed between the start and end
        // strings.
        string tmpl = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_TimeInfo").Value;

        DateTime st = playerContext.treasureHuntContext.StartTime;

        string startTimeStr = string.Format(tmpl, st.Year, st.Month, st.Day, st.Hour, st.Minute);

        DateTime et = playerContext.treasureHuntContext.EndTime;
        string endTimeStr = string.Format(tmpl, et.Year, et.Month, et.Day, et.Hour, et.Minute);
        SetActivityTimeInfo(startTimeStr + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_To").Value + endTimeStr);

        // Entry i goes to cell i + 1, so this loop never fills cell 0; the first entry (i = 0)
        // lands on Step01.
        for (int i = 0; i < stepConfList.Count && i < StepCtrlList.Count; i++)
        {
            var conf = stepConfList[i];
            string icon;
            string name;
            string desc;
            bool isTreasure = false;
            // Resolves the icon key, name, description and treasure flag from the row and the
            // hunt's reward item; the icon key must be in spriteDict, because the dictionary
            // indexer below throws KeyNotFoundException for a missing key.
            PlayerContext.GetDetailFromConfTreasureHuntCheckerboardInfo(conf, rewardItemType, rewardItemId, out icon, out name, out desc, ref isTreasure);

            int stepIndex = i + 1;
            
            StepCtrlList[stepIndex].SetSprite(spriteDict[icon], isTreasure);

            //set number
            TreasureHuntItemInfoController itemInfoCtrl = StepCtrlList[stepIndex].gameObject.GetComponent<TreasureHuntItemInfoController>();
            itemInfoCtrl.SetNumberLabel((int)stepConfList[i].ItemNum);
            // The config row is kept on the cell, and the count shown is ItemNum cast to int.
            itemInfoCtrl.StepConfInfo = conf;
            // Rare cells get a pooled effect reparented to the cell and centred on it; it stays
            // tracked as in use, so the next InitSteps can reclaim it.
            if (conf.IsRare)
            {
                GameObject go = GetEffectForPool();
                go.transform.parent = StepCtrlList[stepIndex].transform;
                go.transform.localPosition = Vector3.zero;
            }

            //add drop item tips
            ProDropItemInfo info = new ProDropItemInfo();
            // Tap info depends on the cell type. The final prize shows the hunt's reward item and
            // is copied onto the big icon. Food and double-reward cells get a ConfItem built from
            // the resolved text. Item cells get the configured item with its count. This method
            // gives other types no tap info.
            if (conf.EventType == CheckerboardType.CheckerboardType_FinalPrize)
            {
                // Only Id and Type are set for the final prize; Num is left at its default.
                info.Id = rewardItemId;
                info.Type = (int)rewardItemType;
                itemInfoCtrl.proDropItemInfo = info;


                TreasureHuntItemInfoController MainTreasureInfoController = TreasureIconSprite.gameObject.GetComponent<TreasureHuntItemInfoController>();
                
                MainTreasureInfoController.proDropItemInfo = info;
            }
            else if (conf.EventType == CheckerboardType.CheckerboardType_AddFood || conf.EventType == CheckerboardType.CheckerboardType_DoubleReward)
            {
                // Only Icon, Name and DetailDesc are filled on this new ConfItem; the amount
                // travels separately in confItemNum.
                ConfItem ConfItem = new ConfItem();
                ConfItem.Icon = icon;
                ConfItem.Name = name;
                ConfItem.DetailDesc = desc;
                itemInfoCtrl.confItem = ConfItem;
                itemInfoCtrl.confItemNum = (int)conf.ItemNum;
            }
            else if (conf.EventType == CheckerboardType.CheckerboardType_GetItem)
            {
                info.Id = conf.ItemId;
                info.Type = (int)conf.ItemType;
                info.Num = conf.ItemNum;

                itemInfoCtrl.proDropItemInfo = info;
            }

            // Refreshes the treasure panel and plays the refresh effect for each final-prize cell.
            // SetTreasureItemInfo replaces the currentStep passed here with the player's fragment
            // count.
            if (conf.EventType == CheckerboardType.CheckerboardType_FinalPrize)
            {
                SetTreasureItemInfo(rewardItemType, rewardItemId, spriteDict, currentStep, true);
            }
        }
    }

    /// <summary>
    /// Moves every in-use rare effect to the idle list, under IsRareEffectPool, and deactivates it.
    /// The in-use list is cleared after the loop, because removing items during the foreach would
    /// throw.
    /// </summary>
    void ClearEffectPool()
    {
        foreach (var item in IsRareEffectUserCache)
        {
            IsRareEffectInPoolCache.Add(item);
            item.transform.parent = IsRareEffectPool.transform;
            item.SetActive(false);
        }
        IsRareEffectUserCache.Clear();
    }

    /// <summary>
    /// Takes the first idle effect if there is one, or else instantiates one under
    /// IsRareEffectPool. Either way the effect is activated and recorded as in use, so callers only
    /// reparent and position it.
    /// </summary>
    GameObject GetEffectForPool()
    {
        GameObject go;
        if (IsRareEffectInPoolCache.Count > 0)
        {
            go = IsRareEffectInPoolCache[0];
            IsRareEffectInPoolCache.RemoveAt(0);
        }
        else
        {
            go = NGUITools.AddChild(IsRareEffectPool, IsRareRewardEffectPrefab);
        }
        go.SetActive(true);
        IsRareEffectUserCache.Add(go);
        return go;
    }

    /// <summary>
    /// Resets every cell to unit scale first. ScaleFrom tweens back to the scale the cell has when
    /// it starts, so an interrupted earlier flip would otherwise leave cells at a wrong scale.
    /// </summary>
    public void StartUpdateSetpsEffect(Action onEndCallBack)
    {
        foreach (var item in StepCtrlList)
        {
            item.transform.localScale = Vector3.one;
        }
        StartCoroutine(waitAnimation(onEndCallBack));
    }

    /// <summary>
    /// The flip tween lasts _animationTime × 2 = 1 s, but callBack runs after _animationTime = 0.5
    /// s, which is halfway through the flip.
    /// </summary>
    private IEnumerator waitAnimation(Action callBack)
    {
        PlayUpdateSetpsAnimation();
        yield return new WaitForSeconds(_animationTime);
        callBack();
    }

    float _animationTime = 0.5f;

    void PlayUpdateSetpsAnimation()
    {
        foreach (var item in StepCtrlList)
        {
            // Starting from x scale -1 mirrors each cell and tweens it back to normal, which gives
            // a card-flip look.
            iTween.ScaleFrom(item.gameObject, new Vector3(-1f,1,1), _animationTime * 2);
        }
    }

    public void SetFreeRefreshNum(int num)
    {
        RefreshNumber.text = num.ToString();
    }

    public void ShowExplain(bool isShow)
    {
        ExplainInfoRoot.SetActive(isShow);
    }

    /// <summary>
    /// Swaps the single advance button for the food x10 button, or back; after this call exactly
    /// one of the two is active.
    /// </summary>
    public void SetFoodMove10ButtonState(bool isActive)
    {
        FoodAdvanceX10Button.gameObject.SetActive(isActive);
        AdvanceButton.gameObject.SetActive(!isActive);
    }

    /// <summary>
    /// Food mode shows the food amount and hides the A1 cost root; otherwise the reverse.
    /// </summary>
    public void SwitchCostMode(bool isFood)
    {
        FoodAmountRoot.SetActive(isFood);
        A1CostLabelRoot.SetActive(!isFood);
    }

    public void SetCurrGoldValueLabel(string str)
    {
        CurrGoldValueLabel.text = str;
    }

    public void SetOpenPeriodDescLabel(string str)
    {
        OpenPeriodDescLabel.text = str;
    }

    public void SetActivityTimeInfo(string info)
    {
        ActivityTimeInfoLabel.text = info;
    }

    public void SetFoodAmountValueLabe(string str)
    {
        FoodAmountValueLabel.text = str;
    }

    /// <summary>
    /// Writes "current/max" and fills the bar by the ratio: 12 of 30 shows "12/30" and sets the bar
    /// to 0.4. With maxCount 0, the float division gives infinity or NaN rather than throwing.
    /// </summary>
    public void SetTreasureFragmentCountLabel(int currentCount, int maxCount)
    {
        TreasureFragmentCountLabel.text = string.Format("{0}/{1}", currentCount.ToString(), maxCount.ToString());
        TreasureCollectProcessBar.value = (float)currentCount / maxCount;
    }

    /// <summary>
    /// Fills the big treasure panel from the reward item: name and icon come from spriteDict, the
    /// target is 30 unless the card or equip config gives one, and the count is the player's
    /// current fragments. With isNeedRefreshRewardEffect it creates the refresh effect once and
    /// replays it.
    /// </summary>
    public void SetTreasureItemInfo(ItemType rewardItemType, int rewardItemId,
                                         Dictionary<string, SpriteInfo> spriteDict, int progressCurrent,bool isNeedRefreshRewardEffect = false )
    {
        string icon;
        string name;
        string desc;
        bool isTreasure = false;

        PlayerContext.GetDetailFromItemIdAndType(rewardItemType, rewardItemId, out icon, out name, out desc, ref isTreasure);

        TreasureNameLabel.text = name;
        TreasureIconSprite.atlas = spriteDict[icon].atlas;
        TreasureIconSprite.spriteName = spriteDict[icon].spriteName;

        // The default target, kept for every reward type other than card and equip fragments.
        int max = 30;
        if (rewardItemType == ItemType.ItemType_CardFragment)
        {
            ConfCardInfo ci = LogicDataHelper.ConfigDataLoader.GetCardInfo(rewardItemId);
            max = (int)ci.FragmentCount;
        }
        else if (rewardItemType == ItemType.ItemType_EquipFragment)
        {
            ConfEquip equip = LogicDataHelper.ConfigDataLoader.GetEquipInfo(rewardItemId);
            max = (int)equip.CombineCount;
        }

        // progressCurrent is overwritten with the player's fragment count, so the value passed in
        // never reaches the label.
        progressCurrent = GameClient.instance.playerContext.GetFragmentCount(rewardItemType, rewardItemId);

        SetTreasureFragmentCountLabel(progressCurrent, max);
        
        if (isNeedRefreshRewardEffect)
        {
            // Created on the first request only; later calls replay the same instance.
            if (RefreshRewardEffectCache == null)
            {
                RefreshRewardEffectCache = NGUITools.AddChild(RefreshRewardEffectRoot, RefreshRewardEffectPrefab);
            }
            UpdateEffect(RefreshRewardEffectCache);
        }
    }

    /// <summary>
    /// Looks for a ParticleSystem on the object, then among active children, then among inactive
    /// ones too, so at least one must exist below it. A running system is stopped first, so every
    /// call restarts the burst from the beginning.
    /// </summary>
    private void UpdateEffect(GameObject EffectGameObject)
    {
        ParticleSystem ps = EffectGameObject.GetComponent<ParticleSystem>();
        if (ps == null)
        {
            ps = EffectGameObject.GetComponentInChildren<ParticleSystem>();
            if (ps == null)
            {
                Component[] effectObj = EffectGameObject.GetComponentsInChildren(typeof(ParticleSystem), true);
                ps = effectObj[0] as ParticleSystem;
            }
        }

        if (ps.isStopped)
        {
            ps.Play(true);
        }
        else
        {
            ps.Stop(true);
            ps.Play(true);
        }
    }

    /// <summary>
    /// Null until SetTreasureItemInfo is first called with isNeedRefreshRewardEffect.
    /// </summary>
    GameObject RefreshRewardEffectCache;
    
    List<TreasureHuntItemInfoController> _stepCtrlList;

    /// <summary>
    /// Rare effects currently on cells; IsRareEffectInPoolCache holds the idle, deactivated ones.
    /// GetEffectForPool and ClearEffectPool move each instance between the two lists, so an
    /// instance is in only one of them.
    /// </summary>
    List<GameObject> IsRareEffectUserCache = new List<GameObject>();
    List<GameObject> IsRareEffectInPoolCache = new List<GameObject>();
    
    /// <summary>
    /// Schedules one WaitMoveTo per cell at 0.3 s intervals, then fires onEndCallBack one interval
    /// after the last move starts. targetIndex is raised by 1, matching InitSteps' entry-to-cell
    /// offset.
    /// </summary>
    public void SetCurrentStepSelectedAnimation(int currentIndex, int targetIndex, Action onEndCallBack)
    {
        float moveTime = 0;
        float moveToEndTime = 0.3f;
        targetIndex = targetIndex + 1;
        //新一轮的开始
        if (targetIndex == 1 && currentIndex > 10)
        {
            // Wrap case: the marker runs on to the end of the board and then to cell 0. From
            // currentIndex 17, moves to cells 17, 18 and 19 start at 0, 0.3 and 0.6 s, the move to
            // cell 0 starts at 0.9 s, and the callback fires at 1.2 s.
            targetIndex = 20;
            for (int i = currentIndex; i < targetIndex; i++)
            {
                StartCoroutine(WaitMoveTo(StepCtrlList[i].gameObject, moveTime, moveToEndTime));
                moveTime += moveToEndTime;
            }
            StartCoroutine(WaitMoveTo(StepCtrlList[0].gameObject, moveTime, moveToEndTime));
        }
        else
        {
            // Moves to cells currentIndex through targetIndex - 1. For 3 to an original target of
            // 5 (6 after the +1), moves to 3, 4 and 5 start at 0, 0.3 and 0.6 s, and the callback
            // fires at 1.2 s. If currentIndex is already at or past targetIndex, nothing moves and
            // the callback fires after 0.3 s.
            for (int i = currentIndex; i < targetIndex; i++)
            {
                StartCoroutine(WaitMoveTo(StepCtrlList[i].gameObject, moveTime, moveToEndTime));
                moveTime += moveToEndTime;
            }
        }
        
        // Adds one extra interval so the last 0.3 s tween can finish before the callback runs.
        moveTime += moveToEndTime;

        StartCoroutine(WaitRunCallBack(moveTime, onEndCallBack));
    }

    /// <summary>
    /// Snaps the marker to a raw cell index by world position, with no +1 offset and no tween.
    /// </summary>
    public void SetCurrentStepSelected(int targetIndex)
    {
        StepSelected.transform.position = StepCtrlList[targetIndex].transform.position;
    }
    
    /// <summary>
    /// All these coroutines are started at once, so the staggering comes only from their growing
    /// moveTime delays.
    /// </summary>
    IEnumerator WaitMoveTo(GameObject target, float moveTime, float moveToEndTime)
    {
        yield return new WaitForSeconds(moveTime);
        iTween.MoveTo(StepSelected.gameObject, target.transform.position, moveToEndTime);
    }

    IEnumerator WaitRunCallBack(float time, Action endCallBack)
    {
        yield return new WaitForSeconds(time);
        endCallBack();
    }


    #region UI事件转发EventOn
    /// <summary>
    /// Each forwarder checks for subscribers before invoking, so a click with no listener does
    /// nothing.
    /// </summary>
    void OnReturnButtonClick(GameObject go)
    {
        if (EventOnReturnButtonClick != null)
        {
            EventOnReturnButtonClick();
        }
    }

    void OnMainSceneButtonClick(GameObject go)
    {
        if (EventOnMainSceneButtonClick != null)
        {
            EventOnMainSceneButtonClick();
        }
    }

    void OnExplainButtonClick(GameObject go)
    {
        if (EventOnExplainButtonClick != null)
        {
            EventOnExplainButtonClick();
        }
    }

    void OnDlgTitleCloseButtonClick(GameObject go)
    {
        if (EventOnDlgTitleCloseButtonClick != null)
        {
            EventOnDlgTitleCloseButtonClick();
        }
    }

    void OnTodayCollectButtonClick(GameObject go)
    {
        if (EventOnTodayCollectButtonClick != null)
        {
            EventOnTodayCollectButtonClick();
        }
    }

    void OnAdvanceButtonClick(GameObject go)
    {
        if (EventOnAdvanceButtonClick != null)
        {
            EventOnAdvanceButtonClick();
        }
    }

    void OnAdvanceX10ButtonClick(GameObject go)
    {
        if (EventOnAdvanceX10ButtonClick != null)
        {
            EventOnAdvanceX10ButtonClick();
        }
    }

    void OnFoodAdvanceX10ButtonClick(GameObject go)
    {
        if (EventFoodAdvanceX10ButtonClick != null)
        {
            EventFoodAdvanceX10ButtonClick();
        }
    }

    void OnRefreshButtonClick(GameObject go)
    {
        if (EventOnRefreshButtonClick != null)
        {
            EventOnRefreshButtonClick();
        }
    }

    void OnSpriteClick(TreasureHuntItemInfoController ctrl)
    {
        if (EventOnSpriteClick != null)
        {
            EventOnSpriteClick(ctrl);
        }
    }
    #endregion

    /// <summary>
    /// Nulls the listed events. The NGUI listeners from Awake stay attached, so later clicks still
    /// reach the forwarders and stop at their null checks.
    /// </summary>
    public override void ClearContext()
    {
        EventOnReturnButtonClick = null;
        EventOnMainSceneButtonClick = null;
        EventOnExplainButtonClick = null;
        EventOnTodayCollectButtonClick = null;
        EventOnAdvanceButtonClick = null;
        EventOnAdvanceX10ButtonClick = null;
        EventOnRefreshButtonClick = null;
        EventOnSpriteClick = null;
    }
}
