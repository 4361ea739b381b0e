/*
 * Runs the PvP battle result screen. InitBattleResultUI shows the win or fail group, restarts that
 * group's tweens, resets its drifting background blocks and, on a win with drop info, fills the
 * flipping cards from the random drop list. When the win pattern's scale tween finishes,
 * OnWinPatternTweenScaleFinished replays two particle effects and, half a second later, animates
 * the exp, gold and LegacyPoint labels from stored counts. Clicking a card flips it, freezes every
 * card and reports its index; when that flip ends the other cards flip and the first of them
 * raises OnNextFlippingCardRotateFinished. Awake must run before the win tween ends, because it
 * creates the particle instances that callback plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 翻卡
/// </summary>
public class PvpBattleResultUIController : UIControllerBase
{
    #region Properties

    [AutoBind("WinGroup", BindRange.InSamePrefab)]
    public GameObject winUIGroup;
    [AutoBind("FailGroup", BindRange.InSamePrefab)]
    public GameObject failUIGroup;
    [AutoBind("Assets/ArtistAssets/Effects/UI/5240_flicker.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject particleFlickerPrefab;
    [AutoBind("Assets/ArtistAssets/Effects/UI/5230_celebrate.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject particleCelebratePrefab;
    /// <summary>
    /// Instances cloned from the prefabs in Awake; they stay null until Awake runs, and
    /// OnWinPatternTweenScaleFinished calls them without a check.
    /// </summary>
    protected ParticleSystem mParticleFlicker;
    protected ParticleSystem mParticleCelebrate;

    #region 任意点击事件

    [AutoBind("ButtonConfirm")]
    public UIButton buttonConfirm;
    [AutoBind("ButtonUpgradeArmy")]
    public UIButton buttonUpgradeArmy;
    [AutoBind("ButtonUpgradeSkill")]
    public UIButton buttonUpgradeSkill;
    [AutoBind("ButtonEnhanceEquip")]
    public UIButton buttonEnhanceEquip;
    [AutoBind("ButtonRecruit")]
    public UIButton buttonRecruit;
    [AutoBind("ButtonReplay")]
    public UIButton buttonReplay;
    [AutoBind("ButtonCheckTeam")]
    public UIButton buttonCheckFormation;

    #endregion

    #region 胜利或失败提示文字

    [AutoBind("LabelFailHint")]
    public UILabel labelFailHint;
    [AutoBind("LabelWinHint")]
    public UILabel labelWinHint;

    #region 胜利收益

    [AutoBind("LabelExpCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblExpCount;
    [AutoBind("LabelGoldCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblGoldCount;
    [AutoBind("LabelLilianCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblLilianCount;
    #endregion

    #endregion

    [AutoBind("WinBlocksGroup", BindRange.InSamePrefab)]
    public GameObject winBlocksGroup;
    [AutoBind("FailBlocksGroup", BindRange.InSamePrefab)]
    public GameObject failBlocksGroup;
    [AutoBind("SpriteFailPatten", BindRange.InSamePrefab)]
    public GameObject spriteFailPattern;
    [AutoBind("SpriteFailPattenBG", BindRange.InSamePrefab)]
    public GameObject spriteFailPatternBG;
    [AutoBind("SpriteWinPatten", BindRange.InSamePrefab)]
    public GameObject spriteWinPattern;
    [AutoBind("SpriteWinPattenBG", BindRange.InSamePrefab)]
    public GameObject spriteWinPatternBG;

    [AutoBind("ItemCard1", BindRange.InSamePrefab)]
    public FlippingCardController flippingCard01;
    [AutoBind("ItemCard2", BindRange.InSamePrefab)]
    public FlippingCardController flippingCard02;
    [AutoBind("ItemCard3", BindRange.InSamePrefab)]
    public FlippingCardController flippingCard03;
    [AutoBind("ItemCard4", BindRange.InSamePrefab)]
    public FlippingCardController flippingCard04;
    /// <summary>
    /// Filled lazily by FlippingCards, so its order matches the card number: ItemCard1 is index 0,
    /// ItemCard4 is index 3.
    /// </summary>
    private List<FlippingCardController> mFlippingCards = new List<FlippingCardController>();

    /// <summary>
    /// Read by EnableConfirmButtonWithDelay to decide whether replay and check formation are
    /// enabled as well as confirm.
    /// </summary>
    private bool mIsWin = true;
    /// <summary>
    /// Passed to every card that InitBattleResultUI fills.
    /// </summary>
    private bool mIsReplayResult;

    /// <summary>
    /// 块移动的时间
    /// </summary>
    public float blocksTweenDuration = 180;
    /// <summary>
    /// 数字过渡的时间
    /// </summary>
    public float labelShiftingDuration = 2f;

    #region Callbacks

    public event CloseResultUIHandler CloseResultUIEvent;
    public event Action OnWinPatternTweenFinishedEvent;
    public event Action<int> EventFlippingCardOnClick;
    public event Action OnNextFlippingCardRotateFinished;

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Clears each card's context, then drops every subscriber from all four events, so a reused
    /// controller does not call handlers from an earlier use.
    /// </summary>
    public override void ClearContext()
    {
        FlippingCards.ForEach(elem => elem.ClearContext());

        CloseResultUIEvent = null;
        OnWinPatternTweenFinishedEvent = null;
        EventFlippingCardOnClick = null;
        OnNextFlippingCardRotateFinished = null;
    }

    #region Props

    public List<FlippingCardController> FlippingCards
    {
        get
        {
            // Built only on the first access, from the bound card fields at that moment. Once the
            // list has items, later changes to those fields are not reflected.
            if (mFlippingCards.Count == 0)
            {
                mFlippingCards.Add(flippingCard01);
                mFlippingCards.Add(flippingCard02);
                mFlippingCards.Add(flippingCard03);
                mFlippingCards.Add(flippingCard04);
            }

            return mFlippingCards;
        }
    }

    /// <summary>
    /// These hold the drop amounts between InitBattleResultUI and the delayed label animation. A
    /// fail does not reset them; it writes 0 to the labels directly instead.
    /// </summary>
    private int ExpCount { get; set; }
    private int GoldCount { get; set; }
    private int LegacyPoint { get; set; }

    #endregion

    #region UI Operation

    /// <summary>
    /// 打开胜利或失败界面
    /// </summary>
    /// <param name="_bWin"></param>
    /// <param name="_dropInfo"></param>
    /// <param name="_itemSpInfos"></param>
    /// <param name="_isReplay"></param>
    public void InitBattleResultUI(bool _bWin, Quaterex.ProjectM.Protocol.ProPVPFightDropInfo _dropInfo = null, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> _itemSpInfos = null, bool _isReplay = false)
    {
        mIsWin = _bWin;
        mIsReplayResult = _isReplay;

        // Activating an inactive object runs OnEnable, which starts the delayed confirm-button
        // coroutine on every showing.
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(winUIGroup, _bWin);
        NGUITools.SetActive(failUIGroup, !_bWin);
        // 胜利
        if (_bWin)
        {
            // 播放 sprite_Win_patten 动画
            spriteWinPattern.GetComponent<TweenScale>().ResetToBeginning();
            // ResetToBeginning followed by enabling replays the tween from its start. Its finish
            // calls OnWinPatternTweenScaleFinished, which Awake registers.
            spriteWinPattern.GetComponent<TweenScale>().enabled = true;
            spriteWinPatternBG.GetComponent<TweenScale>().ResetToBeginning();
            spriteWinPatternBG.GetComponent<TweenScale>().enabled = true;
            // 显示掉落物
            if (_dropInfo != null)
            {
                // 初始化胜利收益数字
                lblExpCount.ResetLabel();
                // Labels are reset here and only animated to the real values later by
                // ShowLabelShiftingWithDelay.
                lblGoldCount.ResetLabel();
                lblLilianCount.ResetLabel();
                ExpCount = _dropInfo.PlayerExp;
                GoldCount = _dropInfo.GameMoney;
                LegacyPoint = _dropInfo.LegacyPoint;

                if (_dropInfo.RandomDrop != null)
                {
                    // num advances only for items that GetDetailFromDropItemInfo accepts, so
                    // rejected entries leave no gap. For example, drops [accepted, rejected,
                    // accepted] fill cards 0 and 1.
                    int num = 0;
                    foreach (var item in _dropInfo.RandomDrop)
                    {
                        string itemId = null, itemName = null;
                        bool validFlag = false;
                        if (Quaterex.ProjectM.Core.PlayerContext.GetDetailFromDropItemInfo(item, out itemId, out itemName, ref validFlag) == true)
                        {
                            Quaterex.ProjectM.Core.SpriteInfo spInfo = null;
                            // A null itemId leaves spInfo null for the card; otherwise the sprite
                            // info is taken from _itemSpInfos by id.
                            if (itemId != null)
                            {
                                spInfo = _itemSpInfos[itemId];
                            }
                            FlippingCards[num].InitFlippingCard(spInfo, itemName, validFlag, (int)item.Num, 1f, mIsReplayResult);
                            num += 1;
                        }
                    }
                }
            }

            // On a win, confirm stays disabled until EnableConfirmButtonWithDelay turns it on,
            // while replay and check formation are usable at once.
            buttonConfirm.isEnabled = false;
            buttonReplay.isEnabled = true;
            buttonCheckFormation.isEnabled = true;

            // 胜利界面有背景块移动的效果，重置一下开始位置为 initial
            for (int i = 0; i < winBlocksGroup.transform.childCount; i++)
            {
                // Each child needs a DriftingSpriteController. It is moved back to that
                // controller's from position, so the drift restarts from its start every time the
                // screen opens.
                GameObject obj = winBlocksGroup.transform.GetChild(i).gameObject;
                DriftingSpriteController dsponctroller = obj.GetComponent<DriftingSpriteController>();
                obj.transform.localPosition = dsponctroller.from;
            }
        }
        else // 失败
        {
            // 重置 spriteFailPattern 动画
            spriteFailPattern.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteFailPattern.GetComponent<TweenAlpha>().enabled = true;

            spriteFailPattern.GetComponent<TweenPosition>().ResetToBeginning();
            spriteFailPattern.GetComponent<TweenPosition>().enabled = true;

            spriteFailPatternBG.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteFailPatternBG.GetComponent<TweenAlpha>().enabled = true;
            spriteFailPatternBG.GetComponent<TweenScale>().ResetToBeginning();
            spriteFailPatternBG.GetComponent<TweenScale>().enabled = true;

            // 失败后，胜利收益都是0
            lblExpCount.InitiLabel(0, 0);
            lblGoldCount.InitiLabel(0, 0);
            lblLilianCount.InitiLabel(0, 0);

            // On a fail, all three buttons are enabled immediately rather than after the label
            // delay.
            buttonConfirm.isEnabled = true;
            buttonCheckFormation.isEnabled = true;
            buttonReplay.isEnabled = true;

            // 失败界面背景方块移动的效果，重置一下开始位置为 initial
            for (int i = 0; i < failBlocksGroup.transform.childCount; i++)
            {
                GameObject obj = failBlocksGroup.transform.GetChild(i).gameObject;
                DriftingSpriteController dsponctroller = obj.GetComponent<DriftingSpriteController>();
                obj.transform.localPosition = dsponctroller.from;
            }
        }
    }

    /// <summary>
    /// 让 ShiftingNumperLabel 的效果能完整播完，再显示 ConfirmButton
    /// </summary>
    /// <param name="_delay"></param>
    /// <returns></returns>
    IEnumerator EnableConfirmButtonWithDelay(float _delay)
    {
        // Started from OnEnable with labelShiftingDuration, which is 2 seconds by default.
        yield return new WaitForSeconds(_delay);
        buttonConfirm.isEnabled = true;

        if (mIsWin == true)
        {
            buttonReplay.isEnabled = true;
            buttonCheckFormation.isEnabled = true;
        }
    }

    /// <summary>
    /// spriteWinPattern 动画播放完毕的回调函数
    /// </summary>
    public void OnWinPatternTweenScaleFinished()
    {
        // 让数字过渡
        StartCoroutine(ShowLabelShiftingWithDelay(0.5f));

        // 粒子特效播放
        mParticleFlicker.Stop(true);
        // Stopping before playing restarts each effect, and its children, from the beginning even
        // if it is still running from a previous showing.
        mParticleFlicker.Play(true);
        mParticleCelebrate.Stop(true);
        mParticleCelebrate.Play(true);
        // Raised after the particles start. ClearContext removes its listeners.
        if (OnWinPatternTweenFinishedEvent != null)
        {
            OnWinPatternTweenFinishedEvent();
        }
    }

    /// <summary>
    /// 延时让数字过渡
    /// </summary>
    /// <param name="_delay"></param>
    /// <returns></returns>
    IEnumerator ShowLabelShiftingWithDelay(float _delay)
    {
        // After the wait, each label is given its stored count and labelShiftingDuration. For
        // example, ExpCount 120 with the default duration passes (120, 2) to the exp label.
        yield return new WaitForSeconds(_delay);
        lblExpCount.InitiLabel(ExpCount, labelShiftingDuration);
        lblGoldCount.InitiLabel(GoldCount, labelShiftingDuration);
        lblLilianCount.InitiLabel(LegacyPoint, labelShiftingDuration);
    }
    #endregion

    #region Callbacks

    private void Awake()
    {
        // Both particle instances are first placed relative to WinGroup, using the local offsets
        // below.
        Transform parentTF = gameObject.transform.Find("RootPanel/WinGroup");

        // 初始化 particles
        mParticleFlicker = (Instantiate(particleFlickerPrefab) as GameObject).GetComponent<ParticleSystem>();
        // The flicker stays under WinGroup, so it is hidden whenever the fail group is shown.
        mParticleFlicker.gameObject.transform.parent = parentTF;
        mParticleFlicker.gameObject.transform.localPosition = new Vector3(279.5f, 177, -529);
        mParticleFlicker.gameObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        mParticleFlicker.gameObject.transform.localScale = new Vector3(320, 320, 320);

        mParticleCelebrate = (Instantiate(particleCelebratePrefab) as GameObject).GetComponent<ParticleSystem>();
        mParticleCelebrate.gameObject.transform.parent = parentTF;
        mParticleCelebrate.gameObject.transform.localPosition = new Vector3(0, 321, -529);
        mParticleCelebrate.gameObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
        mParticleCelebrate.gameObject.transform.localScale = new Vector3(320, 320, 320);
        // Setting transform.parent keeps the world position, so the celebrate effect keeps the
        // placement computed under WinGroup but is no longer hidden along with it.
        mParticleCelebrate.gameObject.transform.parent = gameObject.transform;

        // 初始化文本 Label
        buttonConfirm.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_Confirm").Value;
        buttonUpgradeArmy.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_UpgradeArmy").Value;
        buttonUpgradeSkill.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_UpgradeSkill").Value;
        buttonEnhanceEquip.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_EnhanceEquip").Value;
        buttonRecruit.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_Recruit").Value;
        buttonReplay.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_Replay").Value;
        buttonCheckFormation.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_CheckFormation").Value;
        labelFailHint.text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_GohomeAndPractice").Value;
        labelWinHint.text = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BattleResultUI_WinHint").Value;

        // Click handlers are added only here, so Awake's single run registers each handler once
        // per card and per button.
        RegAnyClickEvent();
        // The win pattern's scale tween ends in OnWinPatternTweenScaleFinished (the prefab's binding).
        EventDelegate.Add(spriteWinPattern.GetComponent<TweenScale>().onFinished, OnWinPatternTweenScaleFinished);
    }

    protected virtual void RegAnyClickEvent()
    {
        # region 任意点击事件

        // All four cards share one handler, which works out which card was hit from the clicked
        // object.
        UIEventListener.Get(flippingCard01.gameObject).onClick += OnFlippingCardTouched;
        UIEventListener.Get(flippingCard02.gameObject).onClick += OnFlippingCardTouched;
        UIEventListener.Get(flippingCard03.gameObject).onClick += OnFlippingCardTouched;
        UIEventListener.Get(flippingCard04.gameObject).onClick += OnFlippingCardTouched;

        // All buttons share OnButtonTouched, which maps the clicked object to an EButtonType.
        UIEventListener.Get(buttonConfirm.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonUpgradeArmy.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonUpgradeSkill.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonEnhanceEquip.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonRecruit.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonReplay.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonCheckFormation.gameObject).onClick += OnButtonTouched;
        #endregion
    }

    void OnEnable()
    {
        // Runs on each activation, so the confirm button is enabled again labelShiftingDuration
        // seconds after every showing.
        StartCoroutine(EnableConfirmButtonWithDelay(labelShiftingDuration));
    }

    protected virtual void OnButtonTouched(GameObject _obj)
    {
        // The default is eConfirm, so buttonConfirm, and any object matching none of the checks
        // below, reports eConfirm.
        EButtonType type = EButtonType.eConfirm;
        if (_obj == buttonUpgradeArmy.gameObject)
        {
            type = EButtonType.eUpgradeArmy;
        }
        else if (_obj == buttonUpgradeSkill.gameObject)
        {
            type = EButtonType.eUpgradeSkill;
        }
        else if (_obj == buttonEnhanceEquip.gameObject)
        {
            type = EButtonType.eEnhanceEquip;
        }
        else if (_obj == buttonRecruit.gameObject)
        {
            type = EButtonType.eRecruit;
        }
        else if (_obj == buttonReplay.gameObject)
        {
            type = EButtonType.eReplay;
        }
        else if (_obj == buttonCheckFormation.gameObject)
        {
            type = EButtonType.eCheckFormation;
        }

        // Only this event reports the choice; the controller does not hide itself here.
        if (CloseResultUIEvent != null)
        {
            CloseResultUIEvent(type);
        }
    }

    public void OnFlippingCardTouched(GameObject _cardObj)
    {
        FlippingCardController cardCtrl = _cardObj.GetComponent<FlippingCardController>();

        // The listener is added before StartFlip so the end of this flip is caught.
        cardCtrl.OnFlippingEndedEvent += OnTouchedFlippingCardRotationEnded;
        cardCtrl.StartFlip();
        FlippingCards.ForEach(delegate(FlippingCardController elem)
        {
            // Stopping the scale tween, restoring scale 1 and disabling every collider keeps a
            // second card from being clicked or left mid-pulse.
            elem.GetComponent<TweenScale>().enabled = false;
            elem.transform.localScale = Vector3.one;
            elem.GetComponent<BoxCollider>().enabled = false;
        });
        if (EventFlippingCardOnClick != null)
        {
            // IndexOf gives the card's position in FlippingCards, 0 to 3, which matches the
            // ItemCard number minus one.
            EventFlippingCardOnClick(FlippingCards.IndexOf(cardCtrl));
        }
    }

    private void OnTouchedFlippingCardRotationEnded(FlippingCardController _flippingCard)
    {
        // Removing the listener makes this run once for each touched flip.
        _flippingCard.OnFlippingEndedEvent -= OnTouchedFlippingCardRotationEnded;

        // back other card rotation
        bool bFirstIteration = true;
        // The remaining cards are flipped, but only the first one in list order gets the listener.
        // For example, if card 0 was touched, card 1 carries it; if card 2 was touched, card 0
        // does.
        FlippingCards.ForEach(delegate(FlippingCardController elem)
        {
            if (elem != _flippingCard)
            {
                elem.StartFlip();

                // only first iteration we need trigger event listener
                if (bFirstIteration)
                {
                    elem.OnFlippingEndedEvent += OnNextFlippingCardRotationEnded;
                    bFirstIteration = false;
                }
            }
        });
    }

    private void OnNextFlippingCardRotationEnded(FlippingCardController _flippingCard)
    {
        // Unsubscribing first means OnNextFlippingCardRotateFinished is raised once for the group
        // of follow-up flips.
        _flippingCard.OnFlippingEndedEvent -= OnNextFlippingCardRotationEnded;

        if (OnNextFlippingCardRotateFinished != null)
        {
            OnNextFlippingCardRotateFinished();
        }
    }

    #endregion

    #region Subtypes

    /// <summary>
    /// Values run from eConfirm = 0 up to eCheckFormation = 6, and OnButtonTouched picks one per
    /// button.
    /// </summary>
    public enum EButtonType
    {
        eConfirm = 0,
        eUpgradeArmy,
        eUpgradeSkill,
        eEnhanceEquip,
        eRecruit,
        eReplay,
        eCheckFormation,
    }

    /// <summary>
    /// This is the signature of CloseResultUIEvent, which receives the EButtonType of the clicked
    /// button.
    /// </summary>
    public delegate void CloseResultUIHandler(EButtonType _type);

    #endregion

    #endregion
}
