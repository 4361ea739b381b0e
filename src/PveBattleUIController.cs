using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using UnityEngine;
using Quaterex.ProjectM.Tasks;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PveBattleUIController : UIControllerBase
{
    // Block UI changing when there are so many skillballs.
    private const int MAX_SKILLBALLS = 8;

    public enum EButtonType
    {
        Pause,
        Speed,
        Auto,
    }

    public delegate void OnSkillRangePressedHandler(ushort _actorId, bool _state);
    public delegate void OnUpdateActiveSkillStateHandler(PveBattleUIController _uiCtrl);
    public delegate void OnBattleUIButtonHandler(EButtonType _type);

    public event Action<ushort> EventOnDeadCharacterSkillButtonMoveDownFinished;
    public event Action<ushort> EventOnCastActiveSkill;
    public event Action EventOnApplicationPause;
    public event Action EventOnGachaSkillBallMoveFinished;
    public event OnUpdateActiveSkillStateHandler eventOnUpdateActiveSkillStateEvent;
    public event OnBattleUIButtonHandler OnBattleUIButtonEvent;
    public event OnSkillRangePressedHandler EventOnSkillRangeButtonPressed;
    public event Action EventOnBossSkillBallTouchEvent;

    protected UIRoot uiroot;
    public Camera MainCamera { get; set; }

    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/SkillBallPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject skillBallPrefab;
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/DamageCountPrefab.prefab", BindRange.InProject)]
    public GameObject damageCountPrefab;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/CriticalDamagePrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject criticalDamageCountPrefab;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/BattleBonusAnimationPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject battleBonusAnimPrefab;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/BattleBonusItemPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject battleBonusItemPrefab;
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/ArmyStateBarPrefab.prefab", BindRange.InProject)]
    public GameObject armyStateBarPrefab;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/EnemyStateBarPrefab.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject enemyStateBarPrefab;
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Battle/BuffEffectUI.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject buffEffectUIPrefab;
    [AutoBind("Assets/ArtistAssets/Effects/UI/5010_star.prefab", BindRange.InProject)]
    [UnbindDependence]
    public GameObject bonusEffectPrefab;
    [AutoBind("BattleSkillGachaUI", BindRange.InSamePrefab)]
    public PveBattleSkillBallGachaUIController gachaUI;
    [AutoBind("SpriteWhiteMask", BindRange.InSamePrefab)]
    public GameObject whiteMaskObject;
    [AutoBind] public GameObject centerRoot;
    [AutoBind] public GameObject stateBarRoot;
    [AutoBind] public GameObject damageCountRoot;
    const float deadCharacterSkillButtonMoveDistance = 150F;

    [AutoBind("SkillBallPanel")] public UIPanel skillBallBG;

    [AutoBind] public UIButton buttonPause;
    [AutoBind] public UIButton buttonSpeed;
    [AutoBind] public UIButton buttonAuto;
    [AutoBind] public UIGrid gridSkillBalls;

    [AutoBind] public GameObject stageBonusGroup;
    [AutoBind("SpriteGirl")] public GameObject bossSkillBallGirl;
    [AutoBind("ExtraSkillBallPrefab")] public BossWaveSkillBallItem bossSkillBallItem;
    [AutoBind("LabelSpeed")] public UILabel labelBattleSpeed;
    [AutoBind("SpriteFail")] public UISprite spriteFail;

    [AutoBind] public GameObject selectCharacterTweenSource;
    [AutoBind] public GameObject substitutionCharacterTweenSource;
    [AutoBind] public GameObject deadCharacterTweenSource;

    [AutoBind] public UIGrid skillButtonGrid;
    [AutoBind] public PveBattleCharacterSkillUIController buttonUseSkill01;
    [AutoBind] public PveBattleCharacterSkillUIController buttonUseSkill02;
    [AutoBind] public PveBattleCharacterSkillUIController buttonUseSkill03;
    [AutoBind] public PveBattleCharacterSkillUIController buttonUseSkill04;
    [AutoBind] public PveBattleCharacterSkillUIController buttonUseSkill05;
    protected List<PveBattleCharacterSkillUIController> characterSkillButtonList;

    private bool mTouchBlock = false;
    public bool TouchBlock
    {
        get
        {
            return mTouchBlock;
        }
        set
        {
            mTouchBlock = value;
        }
    }

    private bool mShiftCharacterBlock = false;
    public bool ShiftCharacterBlock
    {
        get
        {
            return mShiftCharacterBlock;
        }
        set
        {
            mShiftCharacterBlock = value;
        }
    }

    // Pause 状态判断 for 新手指导
    public bool GamePaused { get; set; }

    List<int> mSkillBallList = new List<int>(MAX_SKILLBALLS);
    Dictionary<int, int> mSkillBallBalance = new Dictionary<int, int>();
    int mSkillBallsGetInWave = 0;
    int mSkillBallsStopped = 0;
    int mBonusCount = 0;
    List<BuffEffectUIController> mBuffUIControllerList = new List<BuffEffectUIController>();

    public float ScreenScaleFactor
    {
        get
        {
            return uiroot.manualHeight * 1.0f / Screen.height;
        }
    }

    int mSelectedFightActorId = -1;
    public int SelectedFightActorId
    {
        get
        {
            return mSelectedFightActorId;
        }
        set
        {
            if (mSelectedFightActorId != value)
            {
                if (mSelectedFightActorId != -1)
                {
                    PveBattleCharacterSkillUIController oldSkillCtrl = GetCharacterSkillCtrl((ushort)mSelectedFightActorId);
                    if (oldSkillCtrl != null)
                    {
                        oldSkillCtrl.IsSelected = false;
                        ResetSkillButtonState(oldSkillCtrl);
                    }
                }

                mSelectedFightActorId = value;

                if (mSelectedFightActorId != -1)
                {
                    PveBattleCharacterSkillUIController newSkillCtrl = GetCharacterSkillCtrl((ushort)mSelectedFightActorId);
                    if (newSkillCtrl != null)
                    {
                        newSkillCtrl.IsSelected = true;
                        if (!newSkillCtrl.IsPlayingDieOrSubAnimation)
                        {
                            ShowCharSkillButtonSelectedEffect(newSkillCtrl);
                        }
                    }
                }
            }
        }
    }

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

    public List<SpriteInfo> charHeadSpriteList;

    public void InitCharacterSkillButtons(List<ushort> _actorIdList, List<SpriteInfo> _spriteInfoList, List<ProfessionType> _professionTypeList, List<int> _neededSkillBallNumList, int[] _currSkillBallList)
    {
        if (characterSkillButtonList == null)
        {
            characterSkillButtonList = new List<PveBattleCharacterSkillUIController>() { buttonUseSkill01, buttonUseSkill02, buttonUseSkill03, buttonUseSkill04, buttonUseSkill05 };
        }

        int index = 0;
        for (; index < _actorIdList.Count && index < characterSkillButtonList.Count; index++)
        {
            NGUITools.SetActive(characterSkillButtonList[index].gameObject, true);
            characterSkillButtonList[index].InitSkillButton(_actorIdList[index], _spriteInfoList[index], _professionTypeList[index], _neededSkillBallNumList[index], _currSkillBallList);
        }

        for (; index < characterSkillButtonList.Count; index++)
        {
            NGUITools.SetActive(characterSkillButtonList[index].gameObject, false);
        }

        ExcuteNextUpdate(() =>
        {
            skillButtonGrid.Reposition();
        }, 2);

        this.charHeadSpriteList = _spriteInfoList;
        TouchBlock = false;

        NGUITools.SetActive(gameObject, true);
    }

    public void ShowBattleUI(bool _show)
    {
        NGUITools.SetActive(gameObject, _show);
    }

    public void ShowFunctionButtons(bool _show)
    {
        NGUITools.SetActive(buttonPause.gameObject, _show);
        NGUITools.SetActive(buttonSpeed.gameObject, _show);
        NGUITools.SetActive(buttonAuto.gameObject, _show);
    }

    void Awake()
    {
        Debug.Log("battle UI loaded " + Timer.realtimeSinceStartup);

        // Cache root and validate.
        uiroot = GameObject.FindObjectOfType<UIRoot>();
        if (uiroot == null)
        {
            Debug.LogError("Can't find ui root.");
        }

        UIEventListener.Get(buttonPause.gameObject).onClick = onButtonPauseTouched;
        UIEventListener.Get(buttonSpeed.gameObject).onClick = onButtonSpeedTouched;
        UIEventListener.Get(buttonAuto.gameObject).onClick = onButtonAutoTouched;
        UIEventListener.Get(bossSkillBallItem.gameObject).onClick = OnBossSkillBallItemTouched;

        UIEventListener.Get(buttonUseSkill01.gameObject).onClick = onButtonUseSkillTouched;
        UIEventListener.Get(buttonUseSkill02.gameObject).onClick = onButtonUseSkillTouched;
        UIEventListener.Get(buttonUseSkill03.gameObject).onClick = onButtonUseSkillTouched;
        UIEventListener.Get(buttonUseSkill04.gameObject).onClick = onButtonUseSkillTouched;
        UIEventListener.Get(buttonUseSkill05.gameObject).onClick = onButtonUseSkillTouched;

        gachaUI.OnGachaUIShowEvent += OnGachaUIShow;
    }

    void Start()
    {
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (EventOnApplicationPause != null)
            {
                EventOnApplicationPause();
            }
        }
    }

    public void AddSkillBallsFromGacha(int[] _skillTypes)
    {
        if (mSkillBallList.Count >= MAX_SKILLBALLS)
            return;

        mSkillBallsGetInWave = 0;
        mSkillBallsStopped = 0;

        for (int i = 0; i < _skillTypes.Length; i++)
        {
            if (_skillTypes[i] <= 0)
                continue;

            BJSkillBall skillBall = NGUITools.AddChild(skillBallBG.gameObject, skillBallPrefab).GetComponent<BJSkillBall>();
            skillBall.SkillType = _skillTypes[i];

            string skillPointName = string.Format("SkillPointItem{0:D2}", mSkillBallList.Count + mSkillBallsGetInWave + 1);
            GameObject skillPointObj = gridSkillBalls.transform.Find(skillPointName).gameObject;

            Vector3 from = skillBallBG.transform.InverseTransformPoint(gachaUI.GetSlotPosition(i));
            Vector3 to = skillBallBG.transform.InverseTransformPoint(gridSkillBalls.transform.TransformPoint(skillPointObj.transform.localPosition));

            skillBall.InitMoveTweener(from, to, mSkillBallsGetInWave * 0.3f);
            skillBall.animationFinishedEvent += SkillBallMoveFinished;

            ++mSkillBallsGetInWave;

            if (mSkillBallList.Count + mSkillBallsGetInWave >= MAX_SKILLBALLS)
                break;
        }
    }

    public void AddSkillBallOnKill(int _skillType, GameObject _obj)
    {
        if (mSkillBallList.Count >= MAX_SKILLBALLS)
            return;

        BJSkillBall skillBall = NGUITools.AddChild(skillBallBG.gameObject, skillBallPrefab).GetComponent<BJSkillBall>();
        skillBall.SkillType = _skillType;

        Vector3 targetPos = MainCamera.WorldToScreenPoint(_obj.transform.position);
        float modelScale = _obj.GetComponent<PMCharacterController>().GetModelScale();    // Monster beating effect height by scale
        float converter = 640f / Screen.height;

        mSkillBallsGetInWave = 0;

        string skillPointName = string.Format("SkillPointItem{0:D2}", mSkillBallList.Count + mSkillBallsGetInWave + 1);
        GameObject skillPointObj = gridSkillBalls.transform.Find(skillPointName).gameObject;

        Vector3 from = new Vector3((targetPos.x - Screen.width / 2f) * converter, (targetPos.y - Screen.height / 2f) * converter + 80 * modelScale, 0);
        Vector3 to = skillBallBG.transform.InverseTransformPoint(gridSkillBalls.transform.TransformPoint(skillPointObj.transform.localPosition));

        skillBall.InitMoveTweener(from, to, 0.0f);
        skillBall.animationFinishedEvent += SkillBallMoveFinished;

        ++mSkillBallsGetInWave;
        mSkillBallsStopped = 0;
    }

    // Handle skilball objects.
    public void SkillBallMoveFinished(BJSkillBall _skillBall)
    {
        AddSkillBall(_skillBall.SkillType);

        ++mSkillBallsStopped;

        if (mSkillBallsStopped == mSkillBallsGetInWave)
        {
            mSkillBallsStopped = 0;

            PMCommonUtility.PlaySoundWithID("SkillBallGet");

            if (EventOnGachaSkillBallMoveFinished != null)
            {
                EventOnGachaSkillBallMoveFinished();
            }
        }
    }

    public void AddSkillBall(int _skillType)
    {
        if (mSkillBallList.Count >= MAX_SKILLBALLS)
            return;

        int val = 0;
        if (mSkillBallBalance.TryGetValue(_skillType, out val))
        {
            mSkillBallBalance[_skillType]++;
        }
        else
        {
            mSkillBallBalance[_skillType] = 1;
        }

        if (mSkillBallBalance[_skillType] > 0)
        {
            mSkillBallList.Add(_skillType);

            UpdateSkillPoints();
        }
    }

    public void AddSkillBalls(List<int> _skillTypes)
    {
        if (mSkillBallList.Count > MAX_SKILLBALLS)
            return;

        foreach (int skillType in _skillTypes)
        {
            AddSkillBall(skillType);
        }
    }

    public void RemoveSkillPoint(int _skillType, int _count = 1) /* Reduce skill changed */
    {
        for (; _count > 0; _count--)
        {
            int index = mSkillBallList.IndexOf(_skillType);
            if (index != -1)
            {
                mSkillBallList.RemoveAt(index);
            }

            int val = 0;
            if (mSkillBallBalance.TryGetValue(_skillType, out val))
            {
                mSkillBallBalance[_skillType] -= 1;
            }
            else
            {
                mSkillBallBalance[_skillType] = -1;
            }
        }

        UpdateSkillPoints();
    }

    public void ResetSkillPoints(List<int> _skillTypes)
    {
        mSkillBallList.Clear();
        mSkillBallBalance.Clear();

        foreach (int skillType in _skillTypes)
        {
            mSkillBallList.Add(skillType);

            if (mSkillBallList.Count > MAX_SKILLBALLS)
                break;
        }

        UpdateSkillPoints();
    }

    void UpdateSkillPoints()
    {
        if (gridSkillBalls == null)
            return;

        for (int i = 0; i < MAX_SKILLBALLS; i++)
        {
            string skillPointName = string.Format("SkillPointItem{0:D2}", i + 1);
            GameObject skillPointObj = gridSkillBalls.transform.Find(skillPointName).gameObject;
            UISprite background = skillPointObj.transform.Find("Background").GetComponent<UISprite>();
            UISprite iconSprite = skillPointObj.transform.Find("SkillBallIcon").GetComponent<UISprite>();

            if (i < mSkillBallList.Count)
            {
                iconSprite.spriteName = ClientDefine.GetSkillBallIconWithSkillBallType(mSkillBallList[i]);
            }
            else
            {
                iconSprite.spriteName = "OnePixel";
            }
        }

        // 刷新战斗技能Button状态
        if (characterSkillButtonList != null)
        {
            foreach (PveBattleCharacterSkillUIController cccp in characterSkillButtonList)
            {
                if (cccp.gameObject.activeSelf)
                {
                    cccp.UpdateSkillButtonState(mSkillBallList);
                }
            }
        }

        if (eventOnUpdateActiveSkillStateEvent != null)
        {
            eventOnUpdateActiveSkillStateEvent(this);
        }
    }

    public bool CheckEnoughSkillPoints(int _type, int _req)
    {
        int count = 0;

        for (int i = 0; i < mSkillBallList.Count; ++i)
        {
            if ((mSkillBallList[i] & _type) != 0)
            {
                ++count;
            }
        }

        return count >= _req;
    }

    public void OnCharacterDead(ushort _actorId)
    {
        PveBattleCharacterSkillUIController skillCtrl = GetCharacterSkillCtrl(_actorId);
        if (skillCtrl == null)
        {
            return;
        }

        if (SelectedFightActorId == _actorId)
        {
            SelectedFightActorId = -1;
        }

        ResetSkillButtonState(skillCtrl);

        skillCtrl.ShowCharacterDieEffect(true);
        TweenPosition tp = deadCharacterTweenSource.GetComponent<TweenPosition>().CopyComponent<TweenPosition>(skillCtrl.gameObject);
        if (tp != null)
        {
            Vector3 fromPos = skillCtrl.transform.localPosition;
            tp.from = fromPos;
            tp.to = new Vector3(fromPos.x, fromPos.y - deadCharacterSkillButtonMoveDistance, fromPos.z);
            tp.enabled = true;
            tp.ResetToBeginning();
            tp.onFinished.Clear();
            tp.AddOnFinished(new EventDelegate(OnDeadCharacterButtonMoveDownFinished));
        }

        deadActorIdList.Add(_actorId);
        skillCtrl.IsPlayingDieOrSubAnimation = true;
    }

    public List<ushort> deadActorIdList = new List<ushort>();
    public List<ushort> substituionActorIdList = new List<ushort>();

    PveBattleCharacterSkillUIController GetCharacterSkillCtrl(ushort _actorId)
    {
        foreach (PveBattleCharacterSkillUIController characterSkillButton in characterSkillButtonList)
        {
            if (characterSkillButton.gameObject.activeSelf && characterSkillButton.ActorId == _actorId)
            {
                return characterSkillButton;
            }
        }

        return null;
    }

    void ResetSkillButtonState(PveBattleCharacterSkillUIController _skillCtrl)
    {
        TweenPosition[] tweens = _skillCtrl.gameObject.GetComponents<TweenPosition>();
        if (tweens.Length > 0)
        {
            _skillCtrl.transform.localPosition = tweens[0].from;
        }

        foreach (TweenPosition tp in tweens)
        {
            MonoBehaviour.Destroy(tp);
        }

        TweenScale[] scaleTweens = _skillCtrl.gameObject.GetComponents<TweenScale>();
        if (scaleTweens.Length > 0)
        {
            _skillCtrl.transform.localScale = scaleTweens[0].from;
        }

        foreach (TweenScale ts in scaleTweens)
        {
            MonoBehaviour.Destroy(ts);
        }
    }

    private void OnSubstitutionCharacterMoveUpFinished()
    {
        ushort subActorId = substituionActorIdList[0];
        PveBattleCharacterSkillUIController skillCtrl = GetCharacterSkillCtrl(subActorId);
        substituionActorIdList.RemoveAt(0);
        if (skillCtrl == null)
        {
            return;
        }
        skillCtrl.IsPlayingDieOrSubAnimation = false;

        UITweener[] tweens = skillCtrl.gameObject.GetComponents<UITweener>();
        foreach (UITweener tp in tweens)
        {
            MonoBehaviour.Destroy(tp);
        }

        RepositionSkillButtons();
    }

    private void OnDeadCharacterButtonMoveDownFinished()
    {
        ushort deadActorId = deadActorIdList[0];
        PveBattleCharacterSkillUIController skillCtrl = GetCharacterSkillCtrl(deadActorId);
        deadActorIdList.RemoveAt(0);
        if (skillCtrl == null)
        {
            return;
        }

        if (EventOnDeadCharacterSkillButtonMoveDownFinished != null)
        {
            EventOnDeadCharacterSkillButtonMoveDownFinished(deadActorId);
        }
    }

    public void ShowSubstitutionTweenEffect(ushort _deadActorId, ushort _subActorId, SpriteInfo _subActorSpriteInfo, ProfessionType _professionType, int _neededSkillBallNum)
    {
        PveBattleCharacterSkillUIController skillCtrl = GetCharacterSkillCtrl(_deadActorId);
        if (skillCtrl == null)
        {
            return;
        }

        skillCtrl.UpdateSkillButton(_subActorId, _subActorSpriteInfo, _professionType, _neededSkillBallNum, mSkillBallList);
        substituionActorIdList.Add(_subActorId);

        UITweener[] tweens = skillCtrl.gameObject.GetComponents<UITweener>();
        foreach (UITweener tp in tweens)
        {
            MonoBehaviour.Destroy(tp);
        }

        skillCtrl.ShowCharacterDieEffect(false);
        TweenPosition tp2 = substitutionCharacterTweenSource.GetComponent<TweenPosition>().CopyComponent<TweenPosition>(skillCtrl.gameObject);
        if (tp2 != null)
        {
            Vector3 fromPos = skillCtrl.transform.localPosition;
            tp2.from = new Vector3(fromPos.x, fromPos.y + deadCharacterSkillButtonMoveDistance, fromPos.z);
            tp2.to = fromPos;
            tp2.enabled = true;
            tp2.ResetToBeginning();
            tp2.onFinished.Clear();
            tp2.AddOnFinished(new EventDelegate(OnSubstitutionCharacterMoveUpFinished));
        }
    }

    public void HideDeadCharacterSkillButton(ushort _deadActorId)
    {
        PveBattleCharacterSkillUIController skillCtrl = GetCharacterSkillCtrl(_deadActorId);
        if (skillCtrl == null)
        {
            return;
        }

        skillCtrl.IsPlayingDieOrSubAnimation = false;
        skillCtrl.IsSelected = false;
        NGUITools.SetActive(skillCtrl.gameObject, false);

        RepositionSkillButtons();
    }

    void RepositionSkillButtons()
    {
        bool hasDeadCharSkillButton = false;

        foreach (var skillButton in characterSkillButtonList)
        {
            if (skillButton.gameObject.activeSelf && skillButton.IsPlayingDieOrSubAnimation)
            {
                hasDeadCharSkillButton = true;
                break;
            }
        }

        if (!hasDeadCharSkillButton)
        {
            foreach (var skillButton in characterSkillButtonList)
            {
                // 防止因为英雄死亡动画的停止，导致玩家选中的战技图标的位置恢复错误
                if (skillButton.IsSelected)
                {
                    UITweener[] tweens = skillButton.gameObject.GetComponents<UITweener>();
                    foreach (UITweener tp in tweens)
                    {
                        MonoBehaviour.Destroy(tp);
                    }
                }
            }

            ExcuteNextUpdate(() =>
            {
                skillButtonGrid.Reposition();

                if (SelectedFightActorId != -1)
                {
                    PveBattleCharacterSkillUIController newSkillCtrl = GetCharacterSkillCtrl((ushort)SelectedFightActorId);
                    if (newSkillCtrl != null)
                    {
                        ShowCharSkillButtonSelectedEffect(newSkillCtrl);
                    }
                }
            }, 2);
        }
    }

    void ShowCharSkillButtonSelectedEffect(PveBattleCharacterSkillUIController _skillCtrl)
    {
        TweenPosition it_tp = selectCharacterTweenSource.GetComponent<TweenPosition>().CopyComponent<TweenPosition>(_skillCtrl.gameObject);
        if (it_tp != null)
        {
            Vector3 originalPos = _skillCtrl.transform.localPosition;
            it_tp.from = new Vector3(originalPos.x, 0, originalPos.z);
            it_tp.to = new Vector3(originalPos.x, 10, originalPos.z);
            it_tp.enabled = true;
            it_tp.ResetToBeginning();
        }

        TweenScale it_ts = selectCharacterTweenSource.GetComponent<TweenScale>().CopyComponent<TweenScale>(_skillCtrl.gameObject);
        if (it_ts != null)
        {
            it_ts.enabled = true;
            it_ts.ResetToBeginning();
        }
    }

    public void SetCharInfoPanelEnable(bool enable)
    {
    }

    int armyCharacterCount = 0;
    int enemyCharacterCount = 0;
    public void OnCharacterBorn(PMCharacterController _charCtrl)
    {
        BJCharacterStateBar bar = NGUITools.AddChild(stateBarRoot, _charCtrl.CharTeamID == 0 ? armyStateBarPrefab : enemyStateBarPrefab).GetComponent<BJCharacterStateBar>();
        int height = _charCtrl.CharTeamID == 0 ? 200 + (armyCharacterCount++) * 10 : 0 + (enemyCharacterCount) * 10;
        bar.InitStateBar(_charCtrl, MainCamera, uiroot.manualHeight * 1.0f / Screen.height, height, false);
        bar.transform.localPosition = new Vector3(1500, 0, 0);
    }

    public void ClearAllStateBars()
    {
        while (stateBarRoot.transform.childCount > 0)
        {
            GameObject child = stateBarRoot.transform.GetChild(0).gameObject;
            child.transform.parent = null;
            NGUITools.Destroy(child);
        }
    }

    void OnGachaUIShow(bool _bShow)
    {
    }

    public void ShowFlashMask(float _duration)
    {
        NGUITools.SetActive(whiteMaskObject, true);
        TweenAlpha ta = whiteMaskObject.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.enabled = true;
        ta.duration = _duration;
    }

    public void WhiteMaskFadeOutFinished()
    {
        NGUITools.SetActive(whiteMaskObject, false);
    }

    public void OnBattleStart()
    {
        ResetPauseButton();

        mBuffUIControllerList.Clear();
    }

    public void ShowFailureUI()
    {
        NGUITools.SetActive(spriteFail.gameObject, true);
        TweenPosition tp = spriteFail.gameObject.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.enabled = true;
        spriteFail.transform.localPosition = tp.from;

        TweenAlpha ta = spriteFail.gameObject.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.enabled = true;
    }

    public void OnSpriteFailFadeOut()
    {
        NGUITools.SetActive(spriteFail.gameObject, false);
    }

    // Button events.
    void onButtonPauseTouched(GameObject _obj)
    {
        if (mTouchBlock || GamePaused)
        {
            return;
        }

        // Touch toggle status
        UIToggle activeToggle = buttonPause.transform.Find("BGActive").GetComponent<UIToggle>();
        UIToggle labelToggle = buttonPause.transform.Find("LabelPauseActive").GetComponent<UIToggle>();

        if (!activeToggle.value)
        {
            NGUITools.SetActive(activeToggle.gameObject, false);
            NGUITools.SetActive(labelToggle.gameObject, false);

            // Pause mode
            GamePaused = true;
            bossSkillBallItem.PauseFly();

        }
        else
        {
            NGUITools.SetActive(activeToggle.gameObject, true);
            NGUITools.SetActive(labelToggle.gameObject, true);

            // Resume
            GamePaused = false;
            bossSkillBallItem.ResumeFly();
        }

        activeToggle.value = !activeToggle.value;
        labelToggle.value = !labelToggle.value;

        if (OnBattleUIButtonEvent != null)
        {
            OnBattleUIButtonEvent(EButtonType.Pause);
        }
    }

    public void ResetPauseButton()
    {
        UIToggle activeToggle = buttonPause.transform.Find("BGActive").GetComponent<UIToggle>();
        UIToggle labelToggle = buttonPause.transform.Find("LabelPauseActive").GetComponent<UIToggle>();
        activeToggle.value = false;
        labelToggle.value = false;
        NGUITools.SetActive(activeToggle.gameObject, true);
        NGUITools.SetActive(labelToggle.gameObject, true);
        GamePaused = false;
        bossSkillBallItem.ResumeFly();

    }

    void onButtonSpeedTouched(GameObject _obj)
    {
        if (GamePaused)
        {
            return;
        }

        if (OnBattleUIButtonEvent != null)
        {
            OnBattleUIButtonEvent(EButtonType.Speed);
        }
    }

    void onButtonAutoTouched(GameObject _obj)
    {
        if (GamePaused)
        {
            return;
        }

        if (OnBattleUIButtonEvent != null)
        {
            OnBattleUIButtonEvent(EButtonType.Auto);
        }
    }

    void onButtonUseSkillTouched(GameObject _obj)
    {
        if (mTouchBlock || GamePaused)
        {
            return;
        }

        Debug.Log("Consume skill button touched");

        PveBattleCharacterSkillUIController cccp = _obj.GetComponent<PveBattleCharacterSkillUIController>();
        if (cccp == null)
        {
            return;
        }

        int index = characterSkillButtonList.IndexOf(cccp);
        if (index != -1 && EventOnCastActiveSkill != null)
        {
            EventOnCastActiveSkill(characterSkillButtonList[index].ActorId);
        }
    }

    void OnCallConsumeSkill()
    {
        Debug.LogError("Unimplement OnCallConsumeSkill.");
    }

    // 获取最后胜利的飞行消除球
    public void ShowWaveBonus(GameObject _enemyObj, bool _isBossDrop)
    {
        PveBattleBonusAnimationController bonusCtrl = NGUITools.AddChild(centerRoot, battleBonusAnimPrefab).GetComponent<PveBattleBonusAnimationController>();

        Vector3 startPos = MainCamera.WorldToScreenPoint(_enemyObj.transform.position);
        startPos += new Vector3(-Screen.width / 2f, -Screen.height / 2f + 50, 0);

        Vector3 endPos = GetWaveBonusEndPosition();
        endPos = centerRoot.transform.InverseTransformPoint(stageBonusGroup.transform.TransformPoint(endPos));

        bonusCtrl.InitBonus(_isBossDrop, startPos, endPos);

        bonusCtrl.OnBonusSpecialEffectEvent += PlayBonusParticleEffect;
        bonusCtrl.OnBonusMoveEndEvent += AddBonus;
    }

    public void PlayBonusParticleEffect(PveBattleBonusAnimationController _bonusCtrl, Vector3 _pos)
    {
        GameObject effectObj = Instantiate(bonusEffectPrefab) as GameObject;
        effectObj.transform.parent = centerRoot.transform;
        effectObj.transform.localPosition = new Vector3(_pos.x, _pos.y, 1.0f);
        MonoBehaviour.Destroy(effectObj, 1.5f);

        _bonusCtrl.OnBonusSpecialEffectEvent -= PlayBonusParticleEffect;
    }

    public void AddBonus(PveBattleBonusAnimationController _bonusCtrl, bool _isBossDrop)
    {
        // 加入收集箱面板
        string spriteName = ClientDefine.GetBonusSpriteNameWithType(_isBossDrop);

        GameObject obj = NGUITools.AddChild(stageBonusGroup.gameObject, battleBonusItemPrefab);
        obj.GetComponent<PveBattleBonusItemController>().IsBossBonus = _isBossDrop;
        obj.transform.localPosition = GetWaveBonusEndPosition();
        mBonusCount++;

        _bonusCtrl.OnBonusMoveEndEvent -= AddBonus;
    }

    Vector3 GetWaveBonusEndPosition()
    {
        return new Vector3(23 + mBonusCount * 45, 22, 0);
    }

    public void ShowDamage(PMCharacterController _charCtrl, EDamageType _type, int _count)
    {
        BJDamageCount damageCount = null;

        if (_type == EDamageType.eCriticalStrike || _type == EDamageType.eHurtByActiveSkill)
        {
            damageCount = NGUITools.AddChild(damageCountRoot, criticalDamageCountPrefab).GetComponent<BJCriticalDamageCount>();
        }
        else
        {
            damageCount = NGUITools.AddChild(damageCountRoot, damageCountPrefab).GetComponent<BJDamageCount>();
        }

        damageCount.screenScaleFactor = uiroot.manualHeight * 1.0f / Screen.height;
        damageCount.mainCamera = MainCamera;
        damageCount.labelFont = GetDamageNumberFontWithType(_type);
        damageCount.character = _charCtrl;
        damageCount.count = _count;
    }

    UIFont GetDamageNumberFontWithType(EDamageType _type)
    {
        switch (_type)
        {
            case EDamageType.eHealing:
                return healingFont;

            case EDamageType.eHurtByActiveSkill:
                return hurtBySkillFont;

            case EDamageType.ePoison:
                return poisonFont;

            case EDamageType.eDodge:
                return dodgeFont;

            default:
                return ordinaryFont;
        }
    }

    public void ShowBuffEffect(PMCharacterController _charCtrl, ConfBufInfo _buffInfo)
    {
        foreach (BuffEffectUIController buffUI in mBuffUIControllerList)
        {
            if (buffUI.CharController == _charCtrl)
            {
                mBuffUIControllerList.Remove(buffUI);

                buffUI.OnBuffUIDestroyEvent -= OnBuffEffectUIDestroy;
                buffUI.gameObject.transform.parent = null;
                NGUITools.Destroy(buffUI.gameObject);

                break;
            }
        }

        if (_buffInfo.BuffAttachName == null)
        {
            return;
        }

        BuffEffectUIController buffUIController = NGUITools.AddChild(damageCountRoot, buffEffectUIPrefab).GetComponent<BuffEffectUIController>();
        buffUIController.ShowBuffEffectUI(MainCamera, uiroot.manualHeight * 1.0f / Screen.height, _charCtrl, _buffInfo);
        mBuffUIControllerList.Add(buffUIController);

        buffUIController.OnBuffUIDestroyEvent += OnBuffEffectUIDestroy;
    }

    public void OnBuffEffectUIDestroy(BuffEffectUIController _buffUI)
    {
        int index = mBuffUIControllerList.IndexOf(_buffUI);
        if (index != -1)
        {
            mBuffUIControllerList.RemoveAt(index);
        }

        _buffUI.OnBuffUIDestroyEvent -= OnBuffEffectUIDestroy;
        _buffUI.gameObject.transform.parent = null;
        NGUITools.Destroy(_buffUI.gameObject);
    }

    public void UpdateBattleSpeed(BattleTask.BATTLE_SPEED _spd)
    {
        switch (_spd)
        {
            case BattleTask.BATTLE_SPEED.Normal:
                labelBattleSpeed.text = "1";
                break;

            case BattleTask.BATTLE_SPEED.SpeedTwo:
                labelBattleSpeed.text = "2";
                break;

            case BattleTask.BATTLE_SPEED.SpeedThree:
                labelBattleSpeed.text = "3";
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 本类外改变自动战斗状态时
    /// 比如在BattleUI中进行了自动战斗状态改变
    /// 本UI面板会出现自动战斗状态不能一致的情况
    /// </summary>
    public void UpdateAutoFightButtonState(bool _auto)
    {
        UIToggle activeToggle = buttonAuto.transform.Find("BGActive").GetComponent<UIToggle>();
        UIToggle labelToggle = buttonAuto.transform.Find("LabelAuto").GetComponent<UIToggle>();
        activeToggle.value = _auto;
        labelToggle.value = _auto;
        NGUITools.SetActive(activeToggle.gameObject, !_auto);
        NGUITools.SetActive(labelToggle.gameObject, !_auto);
    }

    public override void ClearContext()
    {
        mSkillBallList.Clear();
        UpdateSkillPoints();

        mSkillBallsGetInWave = 0;
        mSkillBallsStopped = 0;

        while (skillBallBG.transform.childCount > 0)
        {
            Transform child = skillBallBG.transform.GetChild(0);
            child.parent = null;
            NGUITools.Destroy(child.gameObject);
        }

        ClearAllStateBars();

        mBuffUIControllerList.Clear();

        while (damageCountRoot.transform.childCount > 0)
        {
            GameObject child = damageCountRoot.transform.GetChild(0).gameObject;
            child.transform.parent = null;
            NGUITools.Destroy(child);
        }

        while (stageBonusGroup != null && stageBonusGroup.transform.childCount > 0)
        {
            Transform child = stageBonusGroup.transform.GetChild(0);
            child.parent = null;
            NGUITools.Destroy(child.gameObject);
        }

        mBonusCount = 0;

        NGUITools.SetActive(bossSkillBallGirl, false);
        NGUITools.SetActive(bossSkillBallItem.gameObject, false);

        EventOnBossSkillBallTouchEvent = null;
        EventOnCastActiveSkill = null;
        EventOnSkillRangeButtonPressed = null;
        eventOnUpdateActiveSkillStateEvent = null;
        OnBattleUIButtonEvent = null;
        EventOnGachaSkillBallMoveFinished = null;
        EventOnApplicationPause = null;
        EventOnDeadCharacterSkillButtonMoveDownFinished = null;

        ordinaryFont = null;
        healingFont = null;
        hurtBySkillFont = null;
        poisonFont = null;
        dodgeFont = null;

        if (charHeadSpriteList != null)
        {
            charHeadSpriteList.Clear();
            charHeadSpriteList = null;
        }

        if (characterSkillButtonList != null)
        {
            characterSkillButtonList.Clear();
            characterSkillButtonList = null;
        }

        if (buttonUseSkill01 != null)
        {
            buttonUseSkill01.ClearContext();
            buttonUseSkill02.ClearContext();
            buttonUseSkill03.ClearContext();
            buttonUseSkill04.ClearContext();
            buttonUseSkill05.ClearContext();
        }

        base.ClearContext();
    }

    public void BossSkillBallMoveStart()
    {
        NGUITools.SetActive(bossSkillBallGirl, true);

        TweenPosition pos = bossSkillBallGirl.GetComponent<TweenPosition>();
        bossSkillBallGirl.transform.localPosition = pos.from;
        pos.ResetToBeginning();
        pos.enabled = true;
    }

    public void OnSkillBallGirlMoveFinished()
    {
        NGUITools.SetActive(bossSkillBallItem.gameObject, true);
        bossSkillBallItem.ResetToBeginning();
        NGUITools.SetActive(bossSkillBallGirl, false);
    }

    public void BossSkillBallMoveEnd(ProfessionType _newColor, bool _isSkillBallFull)
    {
        NGUITools.SetActive(bossSkillBallItem.gameObject, false);

        if (!_isSkillBallFull)
        {
            mSkillBallsGetInWave = 0;
            mSkillBallsStopped = 0;

            BJSkillBall skillBall = NGUITools.AddChild(skillBallBG.gameObject, skillBallPrefab).GetComponent<BJSkillBall>();
            skillBall.SkillType = ClientDefine.GetSkillBallTypeWithProfessionType(_newColor);

            string skillPointName = string.Format("SkillPointItem{0:D2}", mSkillBallList.Count + 1);
            GameObject skillPointObj = gridSkillBalls.transform.Find(skillPointName).gameObject;

            Vector3 from = skillBallBG.transform.InverseTransformPoint(centerRoot.transform.TransformPoint(bossSkillBallItem.transform.localPosition));
            Vector3 to = skillBallBG.transform.InverseTransformPoint(gridSkillBalls.transform.TransformPoint(skillPointObj.transform.localPosition));

            skillBall.InitMoveTweener(from, to, mSkillBallsGetInWave * 0.3f);
            skillBall.animationFinishedEvent += SkillBallMoveFinished;

            ++mSkillBallsGetInWave;
        }
    }

    public void BossSkillBallDisappear()
    {
        bossSkillBallItem.FlyOut();
    }

    public void BossSkillBallChangeColor(ProfessionType _newColor)
    {
        bossSkillBallItem.ChangeColor(_newColor);
    }

    public void OnBossSkillBallItemTouched(GameObject _obj)
    {
        if (mTouchBlock)
        {
            return;
        }

        if (EventOnBossSkillBallTouchEvent != null)
        {
            EventOnBossSkillBallTouchEvent();
        }
    }
}
