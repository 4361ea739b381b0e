/*
 * Drives the 2D overlay of the PVE battle result screen, in a win or a fail variant.
 * InitBattleResultUI activates the panel, rewinds the pattern tweens and stores the rewards. On a
 * win it also builds one bonus item per resolvable dropped item and keeps the confirm button
 * disabled. When the win pattern's scale tween finishes, OnWinPatternTweenScaleFinished reveals
 * the items; half a second later the stars light up and the experience, gold and legacy-point
 * labels count up, with events raised along the way. Any button click destroys the bonus items,
 * hides the panel and reports which button closed it through CloseResultUIEvent.
 */
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PveBattleResultUIController : UIControllerBase
{
    // container denote whether loot or not
    [AutoBind("WinGroup", BindRange.InSamePrefab)]
    public GameObject winUIGroup;
    [AutoBind("WinGroup/LeftTopGroup", BindRange.InSamePrefab)]
    public GameObject winLeftTopGroup;
    [AutoBind("FailGroup", BindRange.InSamePrefab)]
    public GameObject failUIGroup;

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
    [AutoBind("LabelHint")]
    public UILabel labelFailHint;

    // Win UI needs the grid to arrange items
    [AutoBind("GridDropItems", BindRange.InSamePrefab)]
    public UIGrid gridDropItems;

    // the stars to confirm how well palyer win
    [AutoBind("SpriteStarGray01", BindRange.InSamePrefab)]
    public UISprite grayStar01;
    [AutoBind("SpriteStarHL01", BindRange.InSamePrefab)]
    public UISprite brightStar01;
    [AutoBind("SpriteStarGray02", BindRange.InSamePrefab)]
    public UISprite grayStar02;
    [AutoBind("SpriteStarHL02", BindRange.InSamePrefab)]
    public UISprite brightStar02;
    [AutoBind("SpriteStarGray03", BindRange.InSamePrefab)]
    public UISprite grayStar03;
    [AutoBind("SpriteStarHL03", BindRange.InSamePrefab)]
    public UISprite brightStar03;

    [AutoBind("LabelExpCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblExpCount;
    [AutoBind("LabelGoldCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblGoldCount;
    [AutoBind("LabelLilianCount", BindRange.InSamePrefab)]
    public ShiftingNumberLabel lblLilianCount;

    // the sprites are displayed when pops
    [AutoBind("WinBlocksGroup", BindRange.InSamePrefab)]
    public GameObject winBlocksGroup;
    [AutoBind("FailBlocksGroup", BindRange.InSamePrefab)]
    public GameObject failBlocksGroup;

    // the pattern sprites
    [AutoBind("SpriteFailPatten", BindRange.InSamePrefab)]
    public GameObject spriteFailPattern;
    [AutoBind("SpriteFailPattenBG", BindRange.InSamePrefab)]
    public GameObject spriteFailPatternBG;
    [AutoBind("SpriteWinPatten", BindRange.InSamePrefab)]
    public GameObject spriteWinPattern;
    [AutoBind("SpriteWinPattenBG", BindRange.InSamePrefab)]
    public GameObject spriteWinPatternBG;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/PveBattleResultBonusItem.prefab", BindRange.InProject)]
    public GameObject battleResultBonusItemPrefab;

    // the sprite dictionary
    public Dictionary<string, SpriteInfo> dropItemsSpriteInfo;                               // key: image name, example: icon_konghuang; value: SpriteInfo

    /// <summary>
    /// Filled once in Awake in the order 01, 02, 03. That index decides which star is lit and when
    /// its tween starts.
    /// </summary>
    private List<UISprite> mGrayStars = new List<UISprite>();
    private List<UISprite> mBrightStars = new List<UISprite>();

    // the label shifting duration
    private float labelShiftingDuration = 1.0f;
    /// <summary>
    /// Bonus items created by InitBattleResultUI. They are destroyed only in OnButtonTouched.
    /// </summary>
    private List<PveBattleResultBonusItem> mBonusItems = new List<PveBattleResultBonusItem>();

    public delegate void CloseResultUIHandler(EButtonType _type);
    /// <summary>
    /// Raised after the panel hides, with the button that closed it. ClearContext drops all
    /// subscribers.
    /// </summary>
    public event CloseResultUIHandler CloseResultUIEvent;
    public event System.Action OnWinPatternTweenFinishedEvent;
    public delegate void OnLabelShiftingFinished();
    public event OnLabelShiftingFinished OnLabelShiftingFinishedEvent;

    /// <summary>
    /// Stored by InitBattleResultUI and only shown later, when ShowStarsAndLabelShiftingWithDelay
    /// runs.
    /// </summary>
    private uint StarsCount { get; set; }
    private int ExpCount { get; set; }
    private int GoldCount { get; set; }
    private int LegacyPoint { get; set; }

    public void InitBattleResultUI(bool _bWin,
                                   ProFightDropInfo dropInfo,
                                   uint? starNum = null)
    {
        // Activating the panel fires OnEnable if it was inactive, which starts the delayed
        // re-enable of the confirm button.
        NGUITools.SetActive(gameObject, true);

        NGUITools.SetActive(winUIGroup, _bWin);                                                     
        NGUITools.SetActive(failUIGroup, !_bWin);

        if (_bWin)
        {
            // Prepare for the Win Pattern Scale Timing
            spriteWinPattern.GetComponent<TweenScale>().ResetToBeginning();
            spriteWinPattern.GetComponent<TweenScale>().enabled = true;

            spriteWinPatternBG.GetComponent<TweenScale>().ResetToBeginning();
            spriteWinPatternBG.GetComponent<TweenScale>().enabled = true;

            // Without a star count, the top-left star group is hidden and every star stays unlit.
            if (starNum.HasValue && starNum.HasValue)
            {
                StarsCount = starNum.Value;
                NGUITools.SetActive(winLeftTopGroup, true);
            }
            else
            {
                StarsCount = 0;
                NGUITools.SetActive(winLeftTopGroup, false);
            }

            // All stars start unlit; ShowStarsAndLabelShiftingWithDelay later lights the first
            // StarsCount of them.
            for (int i = 0; i < mGrayStars.Count; ++i)
            {
                mGrayStars[i].gameObject.GetComponent<UIToggle>().value = false;
            }

            lblExpCount.ResetLabel();
            lblGoldCount.ResetLabel();
            lblLilianCount.ResetLabel();

            // Kept for the delayed count-up rather than shown now.
            ExpCount = dropInfo.PlayerExp;
            GoldCount = dropInfo.GameMoney;
            LegacyPoint = dropInfo.LegacyPoint;

            if (dropInfo.ItemDrop != null && 
                dropInfo.ItemDrop.Count > 0)
            {
                foreach (ProDropItemInfo dropItemInfo in dropInfo.ItemDrop)
                {
                    string spriteName = null;
                    string levelText = null;
                    bool bShowLevelGem = false;

                    // A drop item whose details cannot be resolved gets no bonus item.
                    if (PlayerContext.GetDetailFromDropItemInfo(dropItemInfo,
                        out spriteName,
                        out levelText,
                        ref bShowLevelGem))
                    {
                        PveBattleResultBonusItem _item = NGUITools.AddChild(gridDropItems.gameObject, battleResultBonusItemPrefab).GetComponent<PveBattleResultBonusItem>();
                        // dropItemsSpriteInfo must be set and must contain the sprite name, or
                        // this indexer throws. ClearContext sets it to null.
                        _item.InitBonusItem(dropItemsSpriteInfo[spriteName].atlas,
                            dropItemsSpriteInfo[spriteName].spriteName,
                            levelText, bShowLevelGem);
                        mBonusItems.Add(_item);
                    }
                }
            }
            gridDropItems.Reposition();
            // This runs after OnEnable has already started its coroutine, so on a win the button
            // is turned back on only when that coroutine ends, labelShiftingDuration after
            // activation.
            buttonConfirm.isEnabled = false;            
            for (int i = 0; i < winBlocksGroup.transform.childCount; ++i)
            {
                GameObject _child = winBlocksGroup.transform.GetChild(i).gameObject;
                DriftingSpriteController _driftCtrl = _child.GetComponent<DriftingSpriteController>();
                // Each drifting sprite is put back at its start point, so every showing begins
                // from the same layout.
                _child.transform.localPosition = _driftCtrl.from;
            }
        }
        else
        {
            spriteFailPattern.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteFailPattern.GetComponent<TweenAlpha>().enabled = true;

            spriteFailPattern.GetComponent<TweenPosition>().ResetToBeginning();
            spriteFailPattern.GetComponent<TweenPosition>().enabled = true;

            spriteFailPatternBG.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteFailPatternBG.GetComponent<TweenAlpha>().enabled = true;

            spriteFailPatternBG.GetComponent<TweenScale>().ResetToBeginning();
            spriteFailPatternBG.GetComponent<TweenScale>().enabled = true;

            // A loss shows zero rewards at once, with no count-up.
            lblExpCount.InitiLabel(0, 0.0f);
            lblGoldCount.InitiLabel(0, 0.0f);
            lblLilianCount.InitiLabel(0, 0.0f);

            // Unlike a win, a loss lets the player confirm immediately.
            buttonConfirm.isEnabled = true;

            for (int i = 0; i < failBlocksGroup.transform.childCount; ++i)
            {
                GameObject _child = failBlocksGroup.transform.GetChild(i).gameObject;
                DriftingSpriteController _driftCtrl = _child.GetComponent<DriftingSpriteController>();
                _child.transform.localPosition = _driftCtrl.from;
            }
        }
    }

    IEnumerator EnableConfirmButtonWithDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        buttonConfirm.isEnabled = true;
    }

    /// <summary>
    /// Invoked through the onFinished hook added in Awake. OnWinPatternTweenFinishedEvent is raised
    /// right away, before the delayed stars and labels start.
    /// </summary>
    public void OnWinPatternTweenScaleFinished()
    {
        ShowDropItems();
        StartCoroutine(ShowStarsAndLabelShiftingWithDelay(0.5f));
        if (OnWinPatternTweenFinishedEvent != null)
        {
            OnWinPatternTweenFinishedEvent();
        }
    }

    IEnumerator ShowStarsAndLabelShiftingWithDelay(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // every pattten effect takes time
        float winPatternTweenDuration = spriteWinPattern.gameObject.GetComponent<TweenScale>().duration;

        for (int i = 0; i < mGrayStars.Count; ++i)
        {
            // For example, StarsCount 2 turns the toggles of stars 0 and 1 on and star 2 off.
            mGrayStars[i].gameObject.GetComponent<UIToggle>().value = i < StarsCount;
            TweenScale _ts = mBrightStars[i].gameObject.GetComponent<TweenScale>();
            _ts.ResetToBeginning();
            _ts.enabled = true;
            // All three bright-star tweens restart, staggered one tween length apart after the
            // pattern duration. With a 0.4-second pattern and 0.3-second star tweens, they start
            // at 0.4, 0.7 and 1.0 seconds.
            _ts.delay = winPatternTweenDuration + i * _ts.duration;
        }

        lblExpCount.InitiLabel(ExpCount, labelShiftingDuration);
        lblGoldCount.InitiLabel(GoldCount, labelShiftingDuration);
        lblLilianCount.InitiLabel(LegacyPoint, labelShiftingDuration);

        // The finished event fires labelShiftingDuration seconds after the count-up starts, the
        // same duration passed to the labels.
        StartCoroutine(OnLabelShiftingFinishedHandler(labelShiftingDuration));

    }

    IEnumerator OnLabelShiftingFinishedHandler(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (OnLabelShiftingFinishedEvent != null)
        {
            OnLabelShiftingFinishedEvent();
        }
    }

    public void ShowDropItems()
    {
        int _idx = 0;
        foreach(PveBattleResultBonusItem _item in mBonusItems)
        {
            // Each item gets its position in the list as an index.
            _item.ShowTheBonusItem(_idx++);
        }
    }
    // boot init only once
    void Awake()
    {
        // Init the button tag
        buttonConfirm.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_Confirm", string.Empty).Value;
        // Each button's caption comes from the string table and goes into the first UILabel
        // beneath it, inactive labels included.
        buttonUpgradeArmy.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_UpgradeArmy", string.Empty).Value;
        buttonUpgradeSkill.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_UpgradeSkill", string.Empty).Value;
        buttonEnhanceEquip.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_EnhanceEquip", string.Empty).Value;
        buttonRecruit.gameObject.GetComponentsInChildren<UILabel>(true)[0].text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_Recruit", string.Empty).Value;
        labelFailHint.text = LogicDataHelper.ConfigDataLoader.
                GetStringTableInfo("BattleResultUI_GohomeAndPractice", string.Empty).Value;

        // Order matters: index i is star i+1 in both the toggle logic and the tween-delay logic.
        mGrayStars.Add(grayStar01);
        mGrayStars.Add(grayStar02);
        mGrayStars.Add(grayStar03);

        mBrightStars.Add(brightStar01);
        mBrightStars.Add(brightStar02);
        mBrightStars.Add(brightStar03);

        // All five buttons share one handler, which tells them apart by the clicked object.
        UIEventListener.Get(buttonConfirm.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonUpgradeArmy.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonUpgradeSkill.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonEnhanceEquip.gameObject).onClick += OnButtonTouched;
        UIEventListener.Get(buttonRecruit.gameObject).onClick += OnButtonTouched;
        // The win pattern's scale tween ends in OnWinPatternTweenScaleFinished (the prefab's binding).
        EventDelegate.Add(spriteWinPattern.GetComponent<TweenScale>().onFinished, OnWinPatternTweenScaleFinished);
    }

    public override void ClearContext()
    {
        // After this, dropItemsSpriteInfo must be assigned again before InitBattleResultUI is
        // called with dropped items.
        dropItemsSpriteInfo = null;

        OnWinPatternTweenFinishedEvent = null;
        OnLabelShiftingFinishedEvent = null;
        CloseResultUIEvent = null;
    }

    //Event monitor
    void OnEnable()                                                                     // the time when this transform is active
    {
        // Runs on each activation. On a win, InitBattleResultUI disables the button after this
        // point, and this coroutine turns it back on after labelShiftingDuration.
        StartCoroutine(EnableConfirmButtonWithDelay(labelShiftingDuration));
        gridDropItems.Reposition();
    }
    public enum EButtonType
    {
        eConfirm = 0,     // return
        eUpgradeArmy,     // army
        eUpgradeSkill,    // skill
        eEnhanceEquip,    // reinforce
        eRecruit,         // recruit
    }

    void OnButtonTouched(GameObject _obj)
    {
        // Any object that matches none of the other buttons, the confirm button included, is
        // reported as eConfirm.
        EButtonType _type = EButtonType.eConfirm;

        if (_obj == buttonUpgradeArmy.gameObject)
        {
            _type = EButtonType.eUpgradeArmy;
        }
        else if (_obj == buttonUpgradeSkill.gameObject)
        {
            _type = EButtonType.eUpgradeSkill;
        }
        else if (_obj == buttonEnhanceEquip.gameObject)
        {
            _type = EButtonType.eEnhanceEquip;
        }
        else if (_obj == buttonRecruit.gameObject)
        {
            _type = EButtonType.eRecruit;
        }

        // Clear Bonus Item
        while (mBonusItems.Count > 0)
        {
            // Destroy only acts at frame end, so each item is detached first to leave the grid at
            // once.
            GameObject _item = mBonusItems[0].gameObject;
            mBonusItems.RemoveAt(0);
            _item.transform.parent = null;
            GameObject.Destroy(_item);
        }

        // Hiding happens before the callback. A handler that calls InitBattleResultUI therefore
        // activates the panel afresh, and OnEnable runs again.
        NGUITools.SetActive(gameObject, false);

        // call back
        if (CloseResultUIEvent != null)
        {
            CloseResultUIEvent(_type);
        }
    }
}
