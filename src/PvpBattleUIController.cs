/*
 * Runs the PvP battle HUD: a countdown timer, two team HP bars with an animated drain, head
 * counts, per-character state bars, floating damage and buff popups, skill balls, and the skip and
 * speed buttons. StartPvpBattle fills the offensive and defensive actor lists and sums their max
 * HP, and the defensive side is shown on the right as the player while the offensive side is on
 * the left as the enemy. Character callbacks (OnCharacterBorn, OnCharacterHPChanged,
 * OnCharacterDead) keep the lists, head counts, target HP values and state-bar map in step. Update
 * counts the timer down while BattleStarted is true and, every frame, moves the lower HP bars
 * toward their targets. ClearContext destroys spawned children and drops subscribers so the
 * controller can be reused for another battle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Tasks;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Protocol;

public class PvpBattleUIController : UIControllerBase {
    /// <summary>
    /// Value passed to OnPvPBattleUIButtonEvent by the skip and speed button click handlers.
    /// </summary>
    public enum EButtonType
    {
        Speed = 0,
        Skip
    }

    public delegate void OnPvPBattleUIButtonHandler(EButtonType _type);

    public event OnPvPBattleUIButtonHandler OnPvPBattleUIButtonEvent;

    UIRoot uiroot = null;

    [UnbindDependenceAttribute]
    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/SkillBallPrefab.prefab", BindRange.InProject)]
    public GameObject skillBallPrefab;

    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/DamageCountPrefab.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public GameObject damageCountPrefab;

    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/CriticalDamagePrefab.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public GameObject criticalDamageCountPrefab;

    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/ArmyStateBarPrefab.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public GameObject armyStateBarPrefab;

    [AutoBindAttribute("Assets/ArtistAssets/Prefabs/UI/BuffEffectUI.prefab", BindRange.InProject)]
    [UnbindDependenceAttribute]
    public GameObject buffEffectUIPrefab;

    [AutoBindAttribute("SpriteWhiteMask", BindRange.InSamePrefab)]
    public GameObject whiteMaskObject;

    [AutoBindAttribute("DamageCountGroup")]
    public GameObject damageCountGroup;

    [AutoBindAttribute("StateBarGroup")]
    public GameObject stateBarGroup;

    [AutoBindAttribute("SkillBallPanel")]
    public UIPanel skillBallBG;

    [AutoBindAttribute("ButtonSkip")]
    public UIButton btnSkip;

    [AutoBindAttribute("ButtonSpeed")]
    public UIButton btnSpeed;

    [AutoBindAttribute("LabelSpeed")]
    public UILabel labelBattleSpeed;

    [AutoBindAttribute("LabelRecordPlay")]
    public UILabel labelRecordPlay;

    [AutoBindAttribute("LabelTimer")]
    public UILabel labelTimer;

    [AutoBindAttribute("LeftInfoGroup/LabelPlayerName")]
    public UILabel labelEnemyName;

    [AutoBindAttribute("LeftInfoGroup/LabelHeadCount")]
    public UILabel labelEnemyHeadCount;

    [AutoBindAttribute("LeftInfoGroup/LabelFight")]
    public UILabel labelEnemyFight;

    [AutoBindAttribute("LeftInfoGroup/SpritePBFrt01")]
    public UIProgressBar enemyUpperHPPB;

    [AutoBindAttribute("LeftInfoGroup/SpritePBFrt02")]
    public UIProgressBar enemyBelowHPPB;

    [AutoBindAttribute("RightInfoGroup/LabelPlayerName")]
    public UILabel labelPlayerName;

    [AutoBindAttribute("RightInfoGroup/LabelHeadCount")]
    public UILabel labelPlayerHeadCount;

    [AutoBindAttribute("RightInfoGroup/LabelFight")]
    public UILabel labelPlayerFight;

    [AutoBindAttribute("RightInfoGroup/SpritePBFrt01")]
    public UIProgressBar playerUpperHPPB;

    [AutoBindAttribute("RightInfoGroup/SpritePBFrt02")]
    public UIProgressBar playerBelowHPPB;

    [AutoBindAttribute("CenterGroup/PropertyLabelTimerEffectUI/Number01")]
    public UILabel labelLastCountDownNum01;

    [AutoBindAttribute("CenterGroup/PropertyLabelTimerEffectUI/Number02")]
    public UILabel labelLastCountDownNum02;

    [AutoBindAttribute("CenterGroup/PropertyLabelTimerEffectUI/Over01")]
    public UISprite labelTimeOver01;

    [AutoBindAttribute("CenterGroup/PropertyLabelTimerEffectUI/Over02")]
    public UISprite labelTimeOver02;

    /// <summary>
    /// This class never assigns these fonts; it only clears them in ClearContext.
    /// GetDamageNumberFontWithType hands them straight to each spawned damage label, so a null here
    /// reaches the label as null.
    /// </summary>
    [HideInInspector]
    public UIFont ordinaryFont;

    [HideInInspector]
    public UIFont healingFont;

    [HideInInspector]
    public UIFont hurtBySkillFont;

    [HideInInspector]
    public UIFont poisonFont;

    [HideInInspector]
    public UIFont dodgeFont;

    /// <summary>
    /// Enemy bar state. MaxHP is the summed MaxHP of the offensive actors. DestHP is the latest
    /// target total. CurrHPValue is the value the lower bar is showing mid-animation. FillSpeed is
    /// the HP added per Update, and 0 means idle. MaxHP starting at 1 keeps the ratios in Update
    /// from dividing by zero before StartPvpBattle runs.
    /// </summary>
    private float mEnemyMaxHP = 1f;
    private float mEnemyDestHP = 1f;
    private float mEnemyCurrHPValue = 1f;
    private float mEnemyHPFillSpeed = 1f;

    /// <summary>
    /// Player bar state for the defensive side, used the same way as the enemy fields above.
    /// </summary>
    private float mPlayerMaxHP = 1f;
    private float mPlayerDestHP = 1f;
    private float mPlayerCurrHPValue = 1f;
    private float mPlayerHPFillSpeed = 1f;

    /// <summary>
    /// Seconds left in the battle. StartPvpBattle sets it from the configured constant divided by
    /// 1000, and Update counts it down only while BattleStarted is true.
    /// </summary>
    private float mBattleTimer = 0f;

    // HP will be filled completely in 20 ticks.
    private int mHPFillInterval = 20;

    public bool BattleStarted { get; set; }

    /// <summary>
    /// The timer label is rewritten at most every 0.1 s. mLastCountDownNum holds the big centre
    /// digit last shown, so SetLastCountDownNum replays its tweens only when the digit changes.
    /// </summary>
    private float mLabelShiftInterval = 0.1f;
    private float mLabelShiftTimer = 0f;
    private int mLastCountDownNum = 0;

    /// <summary>
    /// Fixed at battle start and used as the "/total" part of the head-count labels.
    /// </summary>
    private int mEnemyTotalHeadCount = 0;
    private int mPlayerTotalHeadCount = 0;

    /// <summary>
    /// Counters feeding the state-bar sort order in OnCharacterBorn.
    /// </summary>
    private int armyCharacterCount = 0;
    private int enemyCharacterCount = 0;

    /// <summary>
    /// Actors of each side, initial plus reinforcements. OnCharacterDead removes entries, so Count
    /// is the head count still shown and the HP sums cover only the listed actors.
    /// </summary>
    List<Quaterex.ProjectM.BattleSimulater.FightActorNs.FightActor> mDefensiveActorList = new List<FightActor>();
    List<Quaterex.ProjectM.BattleSimulater.FightActorNs.FightActor> mOffensiveActorList = new List<FightActor>();

    /// <summary>
    /// Lets skill-ball arrivals find a character's bar. OnCharacterDead removes the entry, but the
    /// bar object stays under stateBarGroup until ClearContext.
    /// </summary>
    Dictionary<PMCharacterController, BJCharacterStateBar> mCharStateBarMap = new Dictionary<PMCharacterController, BJCharacterStateBar>();

    public Camera MainCamera { get; set; }
    /// <summary>
    /// Buff popups currently on screen. ShowBuffEffect removes a character's existing popups before
    /// adding a new one, so that method leaves at most one per character.
    /// </summary>
    List<BuffEffectUIController> mBuffUIControllerList = new List<BuffEffectUIController>();

    /// <summary>
    /// Resets the HUD for the next battle. StartPvpBattle appends to the actor lists, so this must
    /// run between battles or old actors would still count. The timer and HP fields are left as
    /// they are; StartPvpBattle sets them again.
    /// </summary>
    public override void ClearContext()
    {
        BattleStarted = false;
        mBuffUIControllerList.Clear();

        // Unity destroys objects at the end of the frame, so childCount would not drop on its own.
        // Detaching each child first shrinks childCount right away and lets the while loop end.
        while (damageCountGroup.transform.childCount > 0)
        {
            GameObject obj = damageCountGroup.transform.GetChild(0).gameObject;
            obj.transform.parent = null;
            NGUITools.Destroy(obj);
        }

        while (stateBarGroup.transform.childCount > 0)
        {
            GameObject obj = stateBarGroup.transform.GetChild(0).gameObject;
            obj.transform.parent = null;
            NGUITools.Destroy(obj);
        }
        mDefensiveActorList?.Clear();
        mOffensiveActorList?.Clear();
        mCharStateBarMap.Clear();

        enemyUpperHPPB.value = 1.0f;
        enemyBelowHPPB.value = 1.0f;
        playerUpperHPPB.value = 1.0f;
        playerBelowHPPB.value = 1.0f;

        // Drops every subscriber so handlers from a previous battle cannot fire on the reused
        // controller.
        OnPvPBattleUIButtonEvent = null;
        EventOnApplicationPause = null;

        ordinaryFont = null;
        healingFont = null;
        hurtBySkillFont = null;
        poisonFont = null;
        dodgeFont = null;
    }

    public event Action EventOnApplicationPause;

    public void ShowBattleUI(bool _show)
    {
        NGUITools.SetActive(gameObject, _show);
    }

    /// <summary>
    /// Hooks up the two buttons and fits the UI root to the screen shape. The design reference is
    /// 960x640, which is a 3:2 ratio.
    /// </summary>
    private void Awake()
    {
        Debug.Log("battle UI loaded " + Timer.realtimeSinceStartup);
        uiroot = FindObjectOfType<UIRoot>();
        if(uiroot == null)
        {
            Debug.LogError("Can't find ui root.");
        }

        UIEventListener.Get(btnSkip.gameObject).onClick = onButtonSkipTouched;
        UIEventListener.Get(btnSpeed.gameObject).onClick = onButtonSpeedTouched;

        uiroot.scalingStyle = UIRoot.Scaling.FixedSizeOnMobiles;
        float kTargetSceenRatio = 1.5f;
        float curSceenRatio = Screen.width * 1.0f / Screen.height;
        // Screens narrower than 3:2 get a taller virtual height so the 960-unit width still fits.
        // For example, a 1280x1024 screen has a ratio of 1.25, giving floor(640*1.5/1.25) = 768.
        // Wider screens keep 640.
        if (kTargetSceenRatio  > curSceenRatio)
        {
            
            int manualHeight =  Mathf.FloorToInt(640.0f * 1.5f / curSceenRatio);
           
            uiroot.manualHeight = manualHeight;
        }
        else
        {
            uiroot.manualHeight = 640;
        }
        BattleStarted = false;
        mLastCountDownNum = 0;
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background. Only that case raises
    /// EventOnApplicationPause; resuming raises nothing.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (EventOnApplicationPause != null)
            {
                EventOnApplicationPause();
            }
        }
    }

    /// <summary>
    /// Has two independent parts. The timer runs only while BattleStarted is true. The HP-bar
    /// animation runs every frame regardless, so bars keep settling after the timer stops.
    /// </summary>
    protected override void Update()
    {
        if (true == BattleStarted)
        {
            if (mBattleTimer > 0)
            {
                mBattleTimer -= Time.deltaTime;

                mLabelShiftTimer += Time.deltaTime;
                // Subtracting the interval instead of zeroing keeps a steady 0.1 s cadence. The
                // label shows (int)timer + 1, so 4.3 s displays as 5.
                if (mLabelShiftTimer > mLabelShiftInterval)
                {
                    labelTimer.text = string.Format("{0}", (int)mBattleTimer + 1);
                    mLabelShiftTimer -= mLabelShiftInterval;
                }
                // Below 9 s the centre countdown appears, starting at digit 9 (8.5 s gives
                // (int)8.5 + 1 = 9) and ending at 1. Repeated calls with the same digit are
                // ignored.
                if (mBattleTimer < 9.0f)
                {
                    SetLastCountDownNum((int)mBattleTimer + 1);
                }
            }
            else
            {
                // The time is up. The timer stops itself and digit 0 swaps the countdown digits
                // for the time-over sprites.
                labelTimer.text = "0";
                BattleStarted = false;
                SetLastCountDownNum(0);
            }
        }

        // The lower bar steps by FillSpeed until it reaches or passes DestHP, then snaps to it and
        // goes idle. On a loss, SetEnemyHPValue has already moved the upper bar, so the lower bar
        // trails behind as a drain. On a gain, the upper bar is set only when the lower bar
        // arrives. Example: max 2000, shown 1000, target 500 and speed -25 reach 500 after 20
        // frames, and the bar then shows 0.25.
        mEnemyCurrHPValue += mEnemyHPFillSpeed;

        if ((mEnemyHPFillSpeed > 0 && mEnemyCurrHPValue >= mEnemyDestHP) || (mEnemyHPFillSpeed < 0 && mEnemyCurrHPValue <= mEnemyDestHP))
        {
            if (mEnemyHPFillSpeed > 0)
            {
                float upperHPPBValue = mEnemyDestHP * 1.0f / mEnemyMaxHP;
                enemyUpperHPPB.value = upperHPPBValue;
            }
            mEnemyCurrHPValue = mEnemyDestHP;
            mEnemyHPFillSpeed = 0;
        }
        enemyBelowHPPB.value = mEnemyCurrHPValue * 1.0f / mEnemyMaxHP;

        // The same stepping for the player bars.
        mPlayerCurrHPValue += mPlayerHPFillSpeed;

        if ((mPlayerHPFillSpeed > 0 && mPlayerCurrHPValue >= mPlayerDestHP) || (mPlayerHPFillSpeed < 0 && mPlayerCurrHPValue <= mPlayerDestHP))
        {
            if (mPlayerHPFillSpeed > 0)
            {
                float upperHPPBValue = mPlayerDestHP * 1.0f / mPlayerMaxHP;
                playerUpperHPPB.value = upperHPPBValue;
            }
            mPlayerCurrHPValue = mPlayerDestHP;
            mPlayerHPFillSpeed = 0;
        }
        playerBelowHPPB.value = mPlayerCurrHPValue * 1.0f / mPlayerMaxHP;
    }

    /// <summary>
    /// Acts only on a change of digit, so the tweens restart once per second and not every frame. A
    /// positive number shows on both number labels and replays their tweens. Zero hides the digits
    /// and shows the two time-over sprites instead. Because the field starts at 0, a first call
    /// with 0 does nothing.
    /// </summary>
    private void SetLastCountDownNum(int _cdNum)
    {
        if (mLastCountDownNum != _cdNum)
        {
            mLastCountDownNum = _cdNum;
            if (mLastCountDownNum > 0)
            {
                NGUITools.SetActive(labelLastCountDownNum01.gameObject, true);
                NGUITools.SetActive(labelLastCountDownNum02.gameObject, true);
                labelLastCountDownNum01.text = mLastCountDownNum.ToString();
                labelLastCountDownNum02.text = mLastCountDownNum.ToString();
                ActivateTweensOnGameObject(labelLastCountDownNum01.gameObject);
                ActivateTweensOnGameObject(labelLastCountDownNum02.gameObject);
            }
            else
            {
                NGUITools.SetActive(labelLastCountDownNum01.gameObject, false);
                NGUITools.SetActive(labelLastCountDownNum02.gameObject, false);
                NGUITools.SetActive(labelTimeOver01.gameObject, true);
                NGUITools.SetActive(labelTimeOver02.gameObject, true);
                ActivateTweensOnGameObject(labelTimeOver01.gameObject);
                ActivateTweensOnGameObject(labelTimeOver02.gameObject);
            }
        }
    }

    /// <summary>
    /// The object must carry both a TweenScale and a TweenAlpha. ResetToBeginning after enabling
    /// replays each tween from its start.
    /// </summary>
    private void ActivateTweensOnGameObject(GameObject _obj)
    {
        TweenScale tweenScale = _obj.gameObject.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = _obj.gameObject.GetComponent<TweenAlpha>();

        tweenScale.enabled = true;
        tweenScale.ResetToBeginning();
        tweenAlpha.enabled = true;
        tweenAlpha.ResetToBeginning();
    }

    /// <summary>
    /// Spawns a state bar for a new character. Team 0 bars get sort orders 200, 210, 220 and so on,
    /// in spawn order; other teams use enemyCharacterCount * 10. The scale factor turns screen
    /// pixels into UI units. The bar is hidden until the battle has started and begins at local x
    /// 1500. It also subscribes to HP changes so the team bars follow this character.
    /// </summary>
    public void OnCharacterBorn(PMCharacterController _charCtrl)
    {
        BJCharacterStateBar stateBar = NGUITools.AddChild(stateBarGroup, armyStateBarPrefab).GetComponent<BJCharacterStateBar>();
        int sortOrder = _charCtrl.CharTeamID == 0 ? 200 + (armyCharacterCount++) * 10 : 0 + enemyCharacterCount * 10;
        stateBar.InitStateBar(_charCtrl, MainCamera, uiroot.manualHeight / (float)Screen.height, sortOrder, true);

        this.mCharStateBarMap[_charCtrl] = stateBar;

        NGUITools.SetActive(stateBar.gameObject, BattleStarted);

        _charCtrl.OnHPChangeEvent += new PMCharacterController.OnHPChangeHandler(OnCharacterHPChanged);

        stateBar.transform.localPosition = new Vector3(1500f, 0f, 0f);
    }

    /// <summary>
    /// Toggles every child of stateBarGroup, including bars of characters already removed from
    /// mCharStateBarMap.
    /// </summary>
    public void ShowCharacterStateBars(bool _show)
    {
        for (int i = 0; i < stateBarGroup.transform.childCount; ++i)
        {
            GameObject stateBar = stateBarGroup.transform.GetChild(i).gameObject;
            NGUITools.SetActive(stateBar, _show);
        }
    }

    /// <summary>
    /// Shows the white overlay and restarts its alpha tween with the given duration.
    /// WhiteMaskFadeOutFinished hides it again, but nothing in this class calls that method.
    /// </summary>
    public void ShowFlashMask(float _duration)
    {
        NGUITools.SetActive(whiteMaskObject, true);
        TweenAlpha alpha = whiteMaskObject.GetComponent<TweenAlpha>();
        alpha.ResetToBeginning();
        alpha.enabled = true;
        alpha.duration = _duration;
    }

    public void WhiteMaskFadeOutFinished()
    {
        NGUITools.SetActive(whiteMaskObject, false);
    }

    #region PvpBattle

    /// <summary>
    /// Loads a new battle without starting the timer; Update counts down only once the caller sets
    /// BattleStarted to true. The offensive side fills the enemy (left) group and the defensive
    /// side fills the player (right) group. The lists are appended to, so ClearContext must have
    /// emptied them first.
    /// </summary>
    public void  StartPvpBattle(string _offensiveSideName,
                                string _defensiveSideName,
                                List<FightActor> _offensiveTeamActors,
                                List<FightActor> _offensiveTeamReinforceActors,
                                List<FightActor> _defensiveTeamActors,
                                List<FightActor> _defensiveTeamReinforceActors)
    {
        // The initial label shows (int)mBattleTimer without the +1 that Update later adds.
        mBattleTimer = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpBattleTimeMax).Value / 1000;
        labelTimer.text = string.Format("{0}", (int)mBattleTimer);
        mLabelShiftTimer = 0f;

        BattleStarted = false;

        labelPlayerName.text = _defensiveSideName;
        labelEnemyName.text = _offensiveSideName;

        foreach (var actor in _offensiveTeamActors)
        {
            mOffensiveActorList.Add(actor);
        }
        foreach (var actor in _offensiveTeamReinforceActors)
        {
            mOffensiveActorList.Add(actor);
        }

        mEnemyTotalHeadCount = mOffensiveActorList.Count;
        OnEnemyHeadCountChanged(mEnemyTotalHeadCount);

        foreach (var actor in _defensiveTeamActors)
        {
            mDefensiveActorList.Add(actor);
        }
        foreach (var actor in _defensiveTeamReinforceActors)
        {
            mDefensiveActorList.Add(actor);
        }

        mPlayerTotalHeadCount = mDefensiveActorList.Count;
        OnPlayerHeadCountChanged(mPlayerTotalHeadCount);

        // The HP totals are summed as int and stored as float. They are the denominators for every
        // bar ratio until the next battle.
        int totalHP = 0;

        foreach (var actor in mDefensiveActorList)
        {
            totalHP += actor.MaxHP;
        }
        mPlayerMaxHP = totalHP;
        totalHP = 0;

        foreach (var actor in mOffensiveActorList)
        {
            totalHP += actor.MaxHP;
        }
        mEnemyMaxHP = totalHP;

        enemyUpperHPPB.value = 1;
        enemyBelowHPPB.value = 1;
        playerUpperHPPB.value = 1;
        playerBelowHPPB.value = 1;

        // Shown value and target both start at full, so the bars begin idle at 1.
        mPlayerCurrHPValue = mPlayerMaxHP;
        mPlayerDestHP = mPlayerMaxHP;
        mEnemyCurrHPValue = mEnemyMaxHP;
        mEnemyDestHP = mEnemyMaxHP;
    }

    public void OnBattleEnd()
    {

    }

    /// <summary>
    /// Removes the character's bar mapping and actor entry and updates that side's head count. A
    /// defensive actor returns straight after the count update. The HP handler is removed only on
    /// the offensive path and when the actor is in neither list.
    /// </summary>
    public void OnCharacterDead(PMCharacterController _charCtrl)
    {
        mCharStateBarMap.Remove(_charCtrl);

        if (mDefensiveActorList.Contains(_charCtrl.fightActor))
        {
            mDefensiveActorList.Remove(_charCtrl.fightActor);
            OnPlayerHeadCountChanged(mDefensiveActorList.Count);
            return;
        }
        else if (mOffensiveActorList.Contains(_charCtrl.fightActor))
        {
            mOffensiveActorList.Remove(_charCtrl.fightActor);
            OnEnemyHeadCountChanged(mOffensiveActorList.Count);
        }

        _charCtrl.OnHPChangeEvent -= new PMCharacterController.OnHPChangeHandler(OnCharacterHPChanged);
    }

    /// <summary>
    /// Recomputes the whole side's HP from its actors. A new target is set only when it differs
    /// from the value the lower bar is showing now. Otherwise any running animation stops. Example:
    /// player shown at 3000 drops to 2400, giving speed (2400 - 3000) / 20 = -30, and the upper bar
    /// jumps to 2400 / max at once.
    /// </summary>
    public void OnCharacterHPChanged(PMCharacterController _charCtrl)
    {
        if (mDefensiveActorList.Contains(_charCtrl.fightActor))
        {
            int playerHP = GetPlayerCurrentTotalHP();
            if (playerHP <= 0)
            {
                SetPlayerHPValue(0);
                return;
            }
            else
            {
               if(Mathf.Abs(mPlayerCurrHPValue - playerHP) > float.Epsilon)
				{
					SetPlayerHPValue(playerHP);
				}
                else
                {
                    mPlayerHPFillSpeed = 0;
                }
            }
        }
        else if (mOffensiveActorList.Contains(_charCtrl.fightActor))
        {
            int enemyHP = GetEnemyCurrentTotalHP();
            if (enemyHP <= 0)
            {
                SetEnemyHPValue(0);
                return;
            }
            else
            {
                if(Mathf.Abs(mEnemyCurrHPValue - enemyHP) > float.Epsilon)
				{
					SetEnemyHPValue(enemyHP);
				}
                else
                {
                    mEnemyHPFillSpeed = 0;
                }
                
            }
        }
        // When a side's total reaches 0, the branches above have already returned. The last
        // character to fall on that side therefore never reaches OnCharacterDead from here.
        if (_charCtrl.CurrentHP == 0)
        {
            OnCharacterDead(_charCtrl);
        }
    }

    /// <summary>
    /// Critical strikes and active-skill hits use the critical prefab; BJCriticalDamageCount fits
    /// the BJDamageCount variable as its subtype. Each popup is given the camera, the pixel-to-UI
    /// scale, the font for its type, its target character and the number to show.
    /// </summary>
    public void ShowDamage(PMCharacterController _charCtrl, EDamageType _type, int _count)
    {
        BJDamageCount bjDamage = null;

        if (EDamageType.eCriticalStrike == _type ||
            EDamageType.eHurtByActiveSkill == _type)
        {
            bjDamage = NGUITools.AddChild(damageCountGroup, criticalDamageCountPrefab)
                    .GetComponent<BJCriticalDamageCount>();
        }
        else
        {
            bjDamage = NGUITools.AddChild(damageCountGroup, damageCountPrefab)
                    .GetComponent<BJDamageCount>();
        }

        bjDamage.screenScaleFactor = uiroot.manualHeight / (float)Screen.height;
        bjDamage.mainCamera = MainCamera;
        bjDamage.labelFont = GetDamageNumberFontWithType(_type);
        bjDamage.character = _charCtrl;
        bjDamage.count = _count;
    }

    /// <summary>
    /// Critical strikes and any type not listed use ordinaryFont.
    /// </summary>
    private UIFont GetDamageNumberFontWithType(EDamageType _type)
    {
        switch (_type)
        {
            case EDamageType.eHealing: return this.healingFont;
            case EDamageType.eHurtByActiveSkill: return this.hurtBySkillFont;
            case EDamageType.ePoison: return this.poisonFont;
            case EDamageType.eDodge: return this.dodgeFont;
            default: return this.ordinaryFont;
        }
    }

    private void OnPlayerFailed()
    {

    }

    /// <summary>
    /// Removes every popup already shown for this character, iterating over a ToArray copy because
    /// the list is changed inside the loop. It then adds the new popup when the buff has an attach
    /// name.
    /// </summary>
    public void ShowBuffEffect(PMCharacterController _charCtrl, ConfBufInfo _buffInfo)
    {
        // remove a previous buff effect first.
        foreach (BuffEffectUIController controller in mBuffUIControllerList.ToArray())
        {
            if (controller.CharController == _charCtrl)
            {
                mBuffUIControllerList.Remove(controller);
                controller.OnBuffUIDestroyEvent -= OnBuffEffectUIDestroy;
                controller.gameObject.transform.parent = null;
                NGUITools.Destroy(controller.gameObject);
            }
        }

        // A null attach name only clears the character's old popup and shows nothing new.
        if (null == _buffInfo.BuffAttachName)
        {
            return;
        }

        BuffEffectUIController buffUI = NGUITools.AddChild(damageCountGroup, buffEffectUIPrefab)
             .GetComponent<BuffEffectUIController>();
        
        buffUI.ShowBuffEffectUI(MainCamera, uiroot.manualHeight / (float)Screen.height, _charCtrl, _buffInfo);
        mBuffUIControllerList.Add(buffUI);

        // The popup's own destroy event comes back to OnBuffEffectUIDestroy, which takes it off
        // the list.
        buffUI.OnBuffUIDestroyEvent += OnBuffEffectUIDestroy;
    }

    /// <summary>
    /// Works even when the popup has already left the list: IndexOf returns -1 and RemoveAt is
    /// skipped. The handler is unhooked and the object is detached before it is destroyed.
    /// </summary>
    public void OnBuffEffectUIDestroy(BuffEffectUIController _buffUI)
    {
        int idx = mBuffUIControllerList.IndexOf(_buffUI);
        if (-1 != idx)
        {
            mBuffUIControllerList.RemoveAt(idx);
        }
        _buffUI.OnBuffUIDestroyEvent -= OnBuffEffectUIDestroy;
        _buffUI.gameObject.transform.parent = null;
        NGUITools.Destroy(_buffUI.gameObject);
    }

    /// <summary>
    /// Flies a skill ball between the UI point (0, 320) and a point above the character. That point
    /// is the character's screen pixel position measured from the screen centre, scaled by 640 /
    /// Screen.height, and raised by 80 * model scale. Example: a 1920x1080 screen with the
    /// character at (1440, 540) and scale 1 gives (480 * 0.593, 80), about (284, 80). This factor
    /// uses a fixed 640, not uiroot.manualHeight, so it differs when Awake raised the root height.
    /// </summary>
    public void AddSkillBallToCharacter(PMCharacterController _charCtrl)
    {
        BJSkillBall skillBall = NGUITools.AddChild(skillBallBG.gameObject, skillBallPrefab).GetComponent<BJSkillBall>();
        skillBall.SkillType = ClientDefine.GetSkillBallTypeWithProfessionType(_charCtrl.GetProfessionType());
        Vector3 dstPos = new Vector3(0, 320f, 0);
        // Get global screen position
        Vector3 charGlobalScreenPos = MainCamera.WorldToScreenPoint(_charCtrl.gameObject.transform.position);
        
        
        float modelScale = _charCtrl.GetModelScale();

        float fRealScaleFactor = 640f / Screen.height;

        Vector3 srcPos = new Vector3((charGlobalScreenPos.x - Screen.width / 2.0f) * fRealScaleFactor, (charGlobalScreenPos.y - Screen.height / 2.0f) * fRealScaleFactor + 80 * modelScale, 0);
        skillBall.DstCharacterController = _charCtrl;
        skillBall.InitMoveTweener(dstPos, srcPos, 0);
        skillBall.animationFinishedEvent += OnSkillBallMoveFinished;
    }

    /// <summary>
    /// The ball is added to the bar only if the character is still alive and still mapped. Its bar
    /// may have gone while the ball was flying.
    /// </summary>
    void OnSkillBallMoveFinished(BJSkillBall _skillBall)
    {
        PMCharacterController ctrl = _skillBall.DstCharacterController;
        if (!ctrl.fightActor.IsDead && mCharStateBarMap.ContainsKey(ctrl))
            mCharStateBarMap[ctrl].AddSkillBall();
    }

    /// <summary>
    /// Unlike OnSkillBallMoveFinished, this does not check the map, so a living character must
    /// still have a bar registered.
    /// </summary>
    public void RemoveSkillBallFromChar(PMCharacterController _charCtrl, int _cost)
    {
        if (!_charCtrl.fightActor.IsDead)
            mCharStateBarMap[_charCtrl].RemoveSkillBall(_cost);
    }

    #endregion
    #region UI related

    /// <summary>
    /// Forwards the click as EButtonType.Skip. With no subscribers the click does nothing.
    /// </summary>
    void onButtonSkipTouched(GameObject _obj)
    {
        if (OnPvPBattleUIButtonEvent != null)
        {
            OnPvPBattleUIButtonEvent(EButtonType.Skip);
        }
    }

    void onButtonSpeedTouched(GameObject _obj)
    {
        if (OnPvPBattleUIButtonEvent != null)
        {
            OnPvPBattleUIButtonEvent(EButtonType.Speed);
        }
    }

    /// <summary>
    /// Shows "current/total", for example "3/5" after two of five enemies fall.
    /// </summary>
    void OnEnemyHeadCountChanged(int _currHeadCount)
    {
        labelEnemyHeadCount.text = string.Format("{0}/{1}", _currHeadCount, mEnemyTotalHeadCount);
    }

    void OnPlayerHeadCountChanged(int _currHeadCount)
    {
        labelPlayerHeadCount.text = string.Format("{0}/{1}", _currHeadCount, mPlayerTotalHeadCount);
    }

    /// <summary>
    /// Negative CurrHP counts as 0, so overkill on one actor does not lower the total. For example,
    /// 500, -200 and 300 sum to 800.
    /// </summary>
    int GetPlayerCurrentTotalHP()
    {
        int sum = 0;

        foreach (var item in mDefensiveActorList)
        {
            sum += item.CurrHP > 0 ? item.CurrHP : 0;
        }

        return sum;
    }

    int GetEnemyCurrentTotalHP()
    {
        int sum = 0;

        foreach (var item in mOffensiveActorList)
        {
            sum += item.CurrHP > 0 ? item.CurrHP : 0;
        }

        return sum;
    }

    /// <summary>
    /// The step is a twentieth of the gap, so the lower bar reaches the target in 20 Update calls
    /// however large the change. Example: shown 1000 and target 600 give -20 per frame. A loss
    /// moves the upper bar to the target at once. A gain leaves the upper bar for Update to set on
    /// arrival.
    /// </summary>
    void SetEnemyHPValue(int _currHP)
    {
        mEnemyHPFillSpeed = (_currHP - mEnemyCurrHPValue) / mHPFillInterval;
        if (mEnemyHPFillSpeed < 0)
        {
            enemyUpperHPPB.value = _currHP * 1.0f / mEnemyMaxHP;
        }
        mEnemyDestHP = _currHP;
    }

    /// <summary>
    /// Player counterpart of SetEnemyHPValue with the same 20-step rule.
    /// </summary>
    void SetPlayerHPValue(int _currHP)
    {
        mPlayerHPFillSpeed = (_currHP - mPlayerCurrHPValue) / mHPFillInterval;
        if (mPlayerHPFillSpeed < 0)
        {
            playerUpperHPPB.value = _currHP * 1.0f / mPlayerMaxHP;
        }
        mPlayerDestHP = _currHP;
    }

    /// <summary>
    /// Shows the speed multiplier as a digit. Any value not listed leaves the label unchanged.
    /// </summary>
    public void UpdateBattleSpeed(BattleTask.BATTLE_SPEED _spd)
    {
        switch (_spd)
        {
            case BattleTask.BATTLE_SPEED.Normal:
                labelBattleSpeed.text = string.Format("1");
                break;
            case BattleTask.BATTLE_SPEED.SpeedTwo:
                labelBattleSpeed.text = string.Format("2");
                break;
            case BattleTask.BATTLE_SPEED.SpeedThree:
                labelBattleSpeed.text = string.Format("3");
                break;
        }
    }

    #endregion
}
