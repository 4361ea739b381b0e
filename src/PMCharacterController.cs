/*
 * Drives a battle character's on-screen model from its simulation actor. Simulation positions are
 * turned into scene positions, with facing flips while walking and a short jitter after a block.
 * Character states are mapped onto exclusive Animator bool parameters, and the class also manages
 * visibility fades, a sorted stack of shader types, Spine selection and target markers, attached
 * effects and weapons. Awake must run before state changes because it resolves the "Character"
 * child, hands and Animator; Start hooks up the Spine callbacks, the waist point and the block
 * animation event. Every state change goes through SetCharStateExclusive, while Update swaps
 * between idle and weak idle by HP ratio until the battle ends.
 */
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake, Start and Update also run in the editor; with testingAnimation set, Update pushes
/// whatever currentState holds straight to the Animator, so a state can be previewed from the
/// inspector.
/// </summary>
[ExecuteInEditMode]
public class PMCharacterController : Quaterex_Behaviour
{
    /// <summary>
    /// Hand bones that weapons are parented to; Awake finds them by a fixed bone path under the
    /// character model, and ChangeWeaponAttachPointDirection mirrors them.
    /// </summary>
    private Transform mLeftHand;
    private Transform mRightHand;
    [UnbindDependenceAttribute]
    public GameObject leftWeaponPrefab;
    [UnbindDependenceAttribute]
    public Material leftWeaponMaterial;
    /// <summary>
    /// Euler angles, in degrees, used as the left weapon's local rotation after it is parented to
    /// the hand.
    /// </summary>
    public Vector3 leftWeaponRotaion;
    [UnbindDependenceAttribute]
    public GameObject rightWeaponPrefab;
    [UnbindDependenceAttribute]
    public Material rightWeaponMaterial;
    public Vector3 rightWeaponRotation;

    /// <summary>
    /// The "Character" child that holds the Animator, the skinned meshes and the animation event
    /// listener; Awake looks it up, and StartBattle and Celebrate look it up again when mAnimator
    /// is still null.
    /// </summary>
    private GameObject mCharacterObject;
    private Animator mAnimator;

    #region 属性数据
    /// <summary>
    /// Awake sets this to null, so it must be assigned after Awake; most getters below fall back to
    /// defaults without it, but GetProfessionType, GetActiveSkillInfo and entering eWalk
    /// dereference it directly.
    /// </summary>
    public FightActor fightActor
    {
        get;
        set;
    }

    /// <summary>
    /// An "as" cast, so this is null for monster actors or when no actor is set; monsterFightActor
    /// below works the same way.
    /// </summary>
    public CardFightActor cardFightActor
    {
        get { return fightActor as CardFightActor; }
    }

    public MonsterFightActor monsterFightActor
    {
        get { return fightActor as MonsterFightActor; }
    }

    public ConfCardInfo confCardInfo
    {
        // Yields null both when there is no actor and when the actor is a monster.
        get { return cardFightActor == null ? null : cardFightActor.CardInfo.ConfCardInfo; }
    }
    public ConfMonsterInfo confMonsterInfo
    {
        get { return monsterFightActor == null ? null : monsterFightActor.ConfMonsterInfo; }
    }

    private int mCurrentHP;
    /// <summary>
    /// The getter clamps negatives to 0, but the raw value is stored, and the setter compares
    /// against that raw value: setting -5 after -15 raises OnHPChangeEvent even though CurrentHP
    /// reads 0 both times.
    /// </summary>
    public int CurrentHP
    {
        get { return mCurrentHP > 0 ? mCurrentHP : 0; }
        set
        {
            // The event fires only when the value changes and someone is subscribed; the value is
            // stored on both branches.
            if (mCurrentHP != value && OnHPChangeEvent != null)
            {
                mCurrentHP = value;
                OnHPChangeEvent(this);
            }
            else
            {
                mCurrentHP = value;
            }
        }
    }

    public int MaxHP
    {
        // Is 0 when no actor is set, which makes the HP ratio in Update a division by zero.
        get { return fightActor == null ? 0 : fightActor.MaxHP; }
    }

    public int CharTeamID
    {
        // Is -1 without an actor, so IsArmy is false and an actor-less character is treated as an
        // enemy.
        get { return fightActor == null ? -1 : fightActor.TeamId; }
    }

    public bool IsBoss
    {
        get { return monsterFightActor == null ? false : monsterFightActor.IsBoss; }
    }
    public bool IsArmy()
    {
        // Team 0 is the side whose facing, effect rotation and on-board handling differ from
        // enemies throughout this class.
        return CharTeamID == 0;
    }

    /// <summary>
    /// Only its sign matters to SimPosition, which flips on walking against it;
    /// RotateCharacterToDirection checks for exactly 1 when it picks a rotation.
    /// </summary>
    private int mCurrDirection;
    public int CurrDirection { get { return mCurrDirection; } set { mCurrDirection = value; } }

    // 获得当前模型缩放
    public float GetModelScale()
    {
        // Reads the y scale, whereas CharacterModelScale is taken from the x scale in Awake.
        return mCharacterObject.transform.localScale.y;
    }

    // 获得职业类型
    public ProfessionType GetProfessionType() { return fightActor.ProfessionType; }
    // 获得隶属技能信息
    public ConfActiveSkillInfo GetActiveSkillInfo() { return fightActor.ActiveSkill.ConfActiveSkillInfo; }

    /// <summary>
    /// Looks up the Animator on the model each call rather than using mAnimator, and returns null
    /// only when the model object is missing.
    /// </summary>
    public RuntimeAnimatorController GetAnimatorController() { if (mCharacterObject != null) return mCharacterObject.GetComponent<Animator>().runtimeAnimatorController; return null; }

    // 缓震用变量	
    private bool mIsBlocking;
    /// <summary>
    /// Adds up frame time while mIsBlocking is set; it grows once per Position assignment, so the
    /// jitter only ends while SimPosition keeps being written.
    /// </summary>
    private float mBlockingTime;

    /// <summary>
    /// Set to true once, when an enemy first enters view; nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool mIsOnBoard;

    // 检测是否已上阵
    public bool OnBoard { get { return mIsOnBoard; } private set { mIsOnBoard = value; } }

    // 模拟层的位置
    private Vector2D mSimPosition;
    /// <summary>
    /// The setter's order matters: the facing check compares the old mSimPosition with the new
    /// value, so it has to run before the field is overwritten, and the scene position is updated
    /// last.
    /// </summary>
    public Vector2D SimPosition
    {
        get { return mSimPosition; }
        set
        {
            // 怪刚进入可见区域
            if (!IsArmy() && !mIsOnBoard && value.X > -1 * BattleFieldDefine.PlayerLostZoneX)
            {
                // 触发第一次出现事件
                if (OnEnemyOnBoardEvent != null)
                {
                    OnEnemyOnBoardEvent(this);
                    // The subscriber list is cleared after firing so listeners run only once; the
                    // on-board flag is set even when nobody is subscribed.
                    OnEnemyOnBoardEvent = null;
                }

                mIsOnBoard = true;
            }

            // 如果在击退状态下并且需要翻转的过程中，则暂不处理翻转
            if (!mIsBlocking || currentState != ECharacterStateType.eKnockBack)
            {
                // 判断左右方向，自动向行走方向翻转
                if (currentState == ECharacterStateType.eWalk)
                {
                    // && binds tighter than ||, so there are two cases: moving toward smaller X
                    // while facing positive, or toward larger X while facing negative. For
                    // example, with direction 1, X going from 5 to 4 flips to -1.
                    if (mSimPosition.X > value.X && mCurrDirection > 0 || mSimPosition.X < value.X && mCurrDirection < 0)
                    {
                        // 做翻转
                        RotateCharacterToDirection(mCurrDirection * -1);
                    }
                }
            }

            mSimPosition = value;
            // 更新transform的位置
            Position = PMCommonUtility.TransferSimulatorPointToScene(mSimPosition);
        }
    }

    // Unity层的位置属性
    public Vector3 Position
    {
        get { return gameObject.transform.localPosition; }
        // Has three modes: jitter while blocking, the full position normally, and x and y only
        // during a skill cut scene, which keeps the model's current depth.
        private set
        {
            Vector3 _vec = new Vector3(value.x, value.y, value.z);
            if (mIsBlocking)
            {
                mBlockingTime += Time.deltaTime;
                // 如果当前time为正常速度
                if (Time.timeScale > 0.9f)
                {
                    int _rate = 4;
                    // Random offsets of at most 0.04 units on x and y around the target,
                    // recomputed on every assignment, which makes the model shake.
                    float _ranOffsetX = ((float)ThreadSafeRandom.ThisThreadsRandom.Next(-1 * _rate, _rate)) * 0.01f;
                    float _ranOffsetY = ((float)ThreadSafeRandom.ThisThreadsRandom.Next(-1 * _rate, _rate)) * .01f;
                    gameObject.transform.localPosition = new Vector3(_vec.x + _ranOffsetX, _vec.y + _ranOffsetY, _vec.z);
                }

                // When the block duration runs out, the flag and timer reset and the exact
                // position is restored, so no jitter offset is left behind.
                if (mBlockingTime >= ClientDefine.CHARACTER_BLOCKING_DURATION)
                {
                    mIsBlocking = false;
                    mBlockingTime = 0;
                    gameObject.transform.localPosition = _vec;
                }
            }
            else if (!IsInSkillCutSceneProcess)
            {
                gameObject.transform.localPosition = _vec;
            }
            else
            {
                gameObject.transform.localPosition = new Vector3(_vec.x, _vec.y, gameObject.transform.localPosition.z);
            }

            // Fires on every assignment, including blocking frames where the transform was not
            // moved.
            if (OnMoveEvent != null)
            {
                OnMoveEvent(this);
            }
        }
    }

    // 是否可见
    private bool mIsVisible = true;
    /// <summary>
    /// Only a change of value does anything. Hiding adds the Stealth shader and fades to alpha 0.2;
    /// showing fades back to 1 and removes Stealth only when that fade completes.
    /// </summary>
    public bool IsVisible
    {
        get { return mIsVisible; }
        set
        {
            if (mIsVisible != value)
            {
                if (mIsVisible)
                {
                    AddShaderTypeToModel(PMShaderManager.EShaderType.Stealth);
                    for (int i = 0; i < mCharacterObject.transform.childCount; i++)
                    {
                        GameObject _subModel = mCharacterObject.transform.GetChild(i).gameObject;
                        if (_subModel.GetComponent<SkinnedMeshRenderer>() != null)
                        {
                            // Any running tween on the mesh is destroyed first so that the new
                            // fade does not compete with an earlier one.
                            if (_subModel.GetComponent<iTween>() != null)
                            {
                                Destroy(_subModel.GetComponent<iTween>());
                            }

                            iTween.FadeTo(_subModel, iTween.Hash("alpha", 0.2f, "time", 1f, "ignoretimescale", true));
                            // Only the first direct child with a SkinnedMeshRenderer is faded;
                            // other meshes keep their alpha.
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < mCharacterObject.transform.childCount; i++)
                    {
                        GameObject _subModel = mCharacterObject.transform.GetChild(i).gameObject;
                        if (_subModel.GetComponent<SkinnedMeshRenderer>() != null)
                        {
                            if (_subModel.GetComponent<iTween>() != null)
                            {
                                Destroy(_subModel.GetComponent<iTween>());
                            }

                            // iTween calls OnFadeInComplete on this object when the fade finishes;
                            // if the character is hidden again first, that tween is destroyed,
                            // Stealth stays in the list, and adding it again does not create a
                            // duplicate.
                            iTween.FadeTo(_subModel, iTween.Hash("alpha", 1f, "time", 1f, "oncomplete", "OnFadeInComplete", "oncompletetarget", this.gameObject, "ignoretimescale", true));
                            break;
                        }
                    }
                }

                mIsVisible = value;
            }
        }
    }

    /// <summary>
    /// Active shader types, kept sorted ascending with no duplicates; the last entry, the highest
    /// enum value, is the one applied through PMShaderManager.
    /// </summary>
    private List<PMShaderManager.EShaderType> mShaderTypeList = new List<PMShaderManager.EShaderType>();

    /// <summary>
    /// Public because iTween calls it by name when the fade-in finishes.
    /// </summary>
    public void OnFadeInComplete()
    {
        RemoveShaderTypeFromModel(PMShaderManager.EShaderType.Stealth);
    }

    private GameObject mGlobalEffectAttachPoint;    // 全局特效绑定点
    public GameObject GlobalEffectAttachPoint
    {
        get { return mGlobalEffectAttachPoint; }
        private set { mGlobalEffectAttachPoint = value; }
    }

    private GameObject mUIEffectAttachPoint;    // UI特效绑定点
    public GameObject UIEffectAttachPoint
    {
        get { return mUIEffectAttachPoint; }
        private set { mUIEffectAttachPoint = value; }
    }

    /// <summary>
    /// Found by name in Start; non-foot effects are parented here, so effects can only be attached
    /// after Start.
    /// </summary>
    private GameObject mModelWaistObject;   // 获得腰部位置属性
    public GameObject ModelWaistObject
    {
        get { return mModelWaistObject; }
        private set { mModelWaistObject = value; }
    }

    /// <summary>
    /// Has a public setter and is not assigned in this class; foot-attached effects need it set
    /// first.
    /// </summary>
    private GameObject mModelFootObject;    // 获得脚部位置属性
    public GameObject ModelFootObject
    {
        get { return mModelFootObject; }
        set { mModelFootObject = value; }
    }

    /// <summary>
    /// Writes go through SetCharStateExclusive, so assigning the current state again is ignored;
    /// writing the public currentState field directly skips layer weights, speed, Animator
    /// parameters and the death event.
    /// </summary>
    public ECharacterStateType CharacterState
    {
        get { return currentState; }
        set { SetCharStateExclusive(value); }
    }

    #endregion

    #region 事件定义
    /// <summary>
    /// Raised from the CurrentHP setter; OnMoveEvent comes from Position, block events come from
    /// the animation listener, and death comes from entering eDead.
    /// </summary>
    public delegate void OnHPChangeHandler(PMCharacterController _charCtrl);
    public event OnHPChangeHandler OnHPChangeEvent;
    /// <summary>
    /// ClearContext does not clear this event, unlike the other four.
    /// </summary>
    public event Action<PMCharacterController> OnMoveEvent;
    public delegate void OnEnemyOnBoardHandler(PMCharacterController _charCtrl);

    public event OnEnemyOnBoardHandler OnEnemyOnBoardEvent;
    public delegate void OnCharBlockHandler(PMCharacterController _charCtrl);

    public event OnCharBlockHandler OnCharBlockEvent;
    public delegate void OnCharDeadHandler(PMCharacterController _charCtrl);

    public event OnCharDeadHandler OnCharDeadEvent;
    #endregion

    #region 动画状态定义
    /// <summary>
    /// SetAnimatorState walks every value from eIdle up to eLastStateMark, so a new state must go
    /// before eLastStateMark and needs a case in GetAnimatorParameterWithState, otherwise it drives
    /// the consume-skill parameter.
    /// </summary>
    public enum ECharacterStateType : int
	{
		eNone = 0,
		eIdle, // 返回初始姿势
		eWeakIdle,	// 血量低下
		eWalk, // 行走
		eDead, // 死亡
        eCelebrate, // 庆祝
		
		eCloseAttack, // 单体近战攻击
        eMultiSlash,    // 群体近战攻击
		eCriticalAttack, // 暴击
		eLongDisAttack, // 单体远程攻击
		
		ePassiveSkill, // 被动术后摇
		eConsumeSkill, // 主动技能
		eBlock, // 受击
		eKnockBack, // 击退
		eHeal, // 回血
		
		eCastMagic, // 施法
		eSing,	// 吟唱
        eCharge, // 冲撞
        ePowerSkillMelee,	// 近战释放终结技动作
        ePowerSkillRange,     // 远程释放终结技动作
        eSlashTwice,    // 近战双连斩动作
        eStunIdle,    // 眩晕动作

        /// <summary>
        /// A sentinel used only as the exclusive upper bound of that loop.
        /// </summary>
        eLastStateMark,
	}
    #endregion

    // 角色所处的动作状态
    public ECharacterStateType currentState;

    /// <summary>
    /// A newly built delegate for the same method and target compares equal, so this removes the
    /// subscription that Start added; the model must still exist.
    /// </summary>
    public void ClearContext()
    {
        mCharacterObject.GetComponent<PMCharacterAnimEventListener>().OnBlockEvent -=  new PMCharacterAnimEventListener.OnBlockEventHanlder(OnCharacterBlock);

        // 删除角色控制器所有的事件回调函数
        OnEnemyOnBoardEvent = null;
        OnCharBlockEvent = null;
        OnCharDeadEvent = null;
        OnHPChangeEvent = null;
    }

    /// <summary>
    /// Re-resolves the model if the Animator is missing, then enters idle; if the character is
    /// already idle nothing happens.
    /// </summary>
    public void StartBattle()
    {
        if (mAnimator == null)
        {
            mCharacterObject = transform.Find("Character").gameObject;
            mAnimator = mCharacterObject.GetComponent<Animator>();
        }
        
        SetCharStateExclusive(ECharacterStateType.eIdle);
    }

    public void Celebrate()
    {
        if (mAnimator == null)
        {
            mCharacterObject = transform.Find("Character").gameObject;
            mAnimator = mCharacterObject.GetComponent<Animator>();
        }

        SetCharStateExclusive(ECharacterStateType.eCelebrate);
    }

    /// <summary>
    /// When true, Update stops the idle and weak-idle switching.
    /// </summary>
    public bool IsBattleEnded { get { return mIsBattleEnded; } set { mIsBattleEnded = value; } }

    /// <summary>
    /// The blocking flag is set even when the state is already eBlock; the timer is not reset, so a
    /// running jitter simply continues.
    /// </summary>
    public void OnStateEnter(ECharacterStateType _type)
    {
        if (_type == ECharacterStateType.eBlock)
        {
            mIsBlocking = true;
        }

        SetCharStateExclusive(_type);
    }

    public void OnStateLeave(ECharacterStateType _type)
    {
    }

    // 用于展示动作用
    public void ShowAnimation(FightProcessType _processType)
    {
        // With three or more layers, all weight moves to layer 2, and this method does not restore
        // it.
        if (mAnimator.layerCount >= 3)
        {
            mAnimator.SetLayerWeight(0, 0);
            mAnimator.SetLayerWeight(1, 0);
            mAnimator.SetLayerWeight(2, 1);
        }

        // Shoot-to-sky has no showcase animation and leaves the current state as it is.
        if (_processType != FightProcessType.FightProcessType_ShootToSky)
        {
            // Sets Animator parameters only; currentState, speed, layer handling for knockback and
            // the death event are all left unchanged.
            SetAnimatorState(GetCharacterStateTypeWithFightProcessType(_processType));
        }
    }

    public void ShowCelebrateAnimation()
    {
        // Uses the same layer-2 switch as ShowAnimation and likewise leaves currentState
        // untouched.
        if (mAnimator.layerCount >= 3)
        {
            mAnimator.SetLayerWeight(0, 0);
            mAnimator.SetLayerWeight(1, 0);
            mAnimator.SetLayerWeight(2, 1);
        }

        SetAnimatorState(ECharacterStateType.eCelebrate);
    }
    private ECharacterStateType GetCharacterStateTypeWithFightProcessType(FightProcessType _processType)
    {
        switch (_processType)
        {
            case FightProcessType.FightProcessType_Slash:
                return ECharacterStateType.eCloseAttack;
            case FightProcessType.FightProcessType_Shoot:
                return ECharacterStateType.eLongDisAttack;
            case FightProcessType.FightProcessType_CastMagic:
                return ECharacterStateType.eCastMagic;
            case FightProcessType.FightProcessType_Charge:
                return ECharacterStateType.eCharge;
            case FightProcessType.FightProcessType_MultiSlash:
                return ECharacterStateType.eMultiSlash;
            case FightProcessType.FightProcessType_PowerMeleeAttack:
                return ECharacterStateType.ePowerSkillMelee;
            case FightProcessType.FightProcessType_PowerRangeAttack:
                return ECharacterStateType.ePowerSkillRange;
            case FightProcessType.FightProcessType_Sing:
                return ECharacterStateType.eSing;
            // Critical slash and critical shoot share one animation; any process type not listed
            // falls back to idle.
            case FightProcessType.FightProcessType_SlashCritical:
            case FightProcessType.FightProcessType_ShootCritical:
                return ECharacterStateType.eCriticalAttack;
            default:
                return ECharacterStateType.eIdle;
        }
    }

    public float OnHitAnimationDuration = 0.8f;

    #region 选中事件处理
    /// <summary>
    /// The selection marker exists only for army-tagged characters, and the target marker only when
    /// its child object is present; methods using them assume that setup.
    /// </summary>
    private SkeletonAnimation mSelectionAnimation;
    private SkeletonAnimation mTargetAnimation;

    /// <summary>
    /// Requires mSelectionAnimation, so it is meant only for army characters after Start.
    /// Deselecting switches back to "stay" and leaves the renderer enabled.
    /// </summary>
    public void OnCharacterSelected(bool _sel)
    {
        if(_sel)
        {
            mSelectionAnimation.gameObject.GetComponent<MeshRenderer>().enabled = true;
            mSelectionAnimation.animationName = "click";
            mSelectionAnimation.skeleton.SetToSetupPose();

            // 加入选中后状态
            AddShaderTypeToModel(PMShaderManager.EShaderType.Selected);
        }
        else
        {
            mSelectionAnimation.animationName = "stay";
            mSelectionAnimation.skeleton.SetToSetupPose();

            // RemoveShaderTypeFromModel indexes the list before removing, so it needs at least one
            // shader type present.
            RemoveShaderTypeFromModel(PMShaderManager.EShaderType.Selected);
        }
    }

    /// <summary>
    /// Spine raises Complete at the end of each loop; after "click" plays once, the marker moves on
    /// to "idel".
    /// </summary>
    public void OnSelectionAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (mSelectionAnimation.animationName.Equals("click", StringComparison.InvariantCultureIgnoreCase))
        {
            mSelectionAnimation.animationName = "idel";
            mSelectionAnimation.skeleton.SetToSetupPose();
        }
    }

    public void OnAimAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (mTargetAnimation.animationName.Equals("click", StringComparison.InvariantCultureIgnoreCase))
        {
            mTargetAnimation.animationName = "idel";
            mTargetAnimation.skeleton.SetToSetupPose();
        }
    }

    private bool mHovering = false;

    // _immediate 控制是否立即结束激活状态。
    public void OnCharacterHover(bool _hover, bool _immediate = false)
    {
        // Turning hover on needs mTargetAnimation; the selection marker is optional and is
        // null-checked here.
        mHovering = _hover;
        if (mHovering)
        {
            mTargetAnimation.animationName = "click";
            mTargetAnimation.skeleton.SetToSetupPose();
            mTargetAnimation.gameObject.GetComponent<MeshRenderer>().enabled = true;

            if (mSelectionAnimation != null)
            {
                mSelectionAnimation.gameObject.GetComponent<MeshRenderer>().enabled = true;
                mSelectionAnimation.animationName = "click";
                mSelectionAnimation.skeleton.SetToSetupPose();
            }
        }
        else
        {
            if (_immediate)
            {
                EndHoverAnimation();
            }
            else
            {
                // The coroutine does not check mHovering again, so if hover returns within the
                // delay, the markers are still reset when it fires.
                StartCoroutine(DoOnHoverEnd());
            }
        }
    }

    private IEnumerator DoOnHoverEnd()
    {
        // WaitForSeconds uses scaled time, so at a time scale of 0 the hover end never arrives.
        yield return new WaitForSeconds(0.4f);
        EndHoverAnimation();
    }

    private void EndHoverAnimation()
    {
        // A null animation name stops the target marker, which is then hidden; the selection
        // marker goes back to "stay".
        mTargetAnimation.animationName = null;
        mTargetAnimation.skeleton.SetToSetupPose();
        mTargetAnimation.gameObject.GetComponent<MeshRenderer>().enabled = false;

        if (mSelectionAnimation != null)
        {
            mSelectionAnimation.animationName = "stay";
            mSelectionAnimation.skeleton.SetToSetupPose();
            mSelectionAnimation.gameObject.GetComponent<MeshRenderer>().enabled = true;
        }
    }
    #endregion

    #region 翻转相关处理
    // 使角色朝向该方向
    public void RotateCharacterToDirection(int _dir)
    {
        // Nothing happens when the character already faces that way; the rotation is not
        // reapplied.
        if (mCurrDirection == _dir)
        {
            return;
        }

        StopCoroutine("RotateCharacterInTime");

        // The turn starts from the model's current world rotation, so a turn that was already
        // running continues smoothly from its midpoint.
        Quaternion _srcDir = mCharacterObject.transform.rotation;
        Quaternion _dstDir = Quaternion.Euler(Vector3.zero);
        // The target is chosen from the direction before the change: an army character at 1 heads
        // to ARMY_FACING_ROTATION and at any other value to ENEMY_FACING_ROTATION, while enemies
        // use the PvP pair in the same way.
        if (IsArmy())
        {
            _dstDir = mCurrDirection == 1 ? ClientDefine.ARMY_FACING_ROTATION : ClientDefine.ENEMY_FACING_ROTATION;
        }
        else
        {
            _dstDir = mCurrDirection == 1 ? ClientDefine.ENEMY_FACING_REVERSE_ROATION_PVP : ClientDefine.ENEMY_FACING_ROATION_PVP;
        }

        StartCoroutine(RotateCharacterInTime(_srcDir, _dstDir, 0.5f));
        // Updated right away, before the turn finishes, so later calls and the walk flip check
        // already compare against the new direction.
        mCurrDirection = _dir;
    }

    /// <summary>
    /// Interpolates over _interval seconds. With 0.5 and a 0.1 s frame, the timer falls to 0.4 and
    /// t = 0.2; the last step can push t past 1, and Quaternion.Lerp clamps it.
    /// </summary>
    IEnumerator RotateCharacterInTime(Quaternion _preDir, Quaternion _dstDir, float _interval)
    {
        float _timer = _interval;
        while (_timer > 0)
        {
            _timer -= Time.deltaTime;
            mCharacterObject.transform.rotation = Quaternion.Lerp(_preDir, _dstDir, 1 - (_timer / _interval));
            yield return null;
        }
        // Snaps to the exact target so that rounding in the lerp leaves no residual angle.
        mCharacterObject.transform.rotation = _dstDir;
    }
    #endregion

    #region 角色模型绑定系统
    // 特效会与角色模型绑定接口
    private Dictionary<string, GameObject> mEffectObjectMap = new Dictionary<string,GameObject>();

    /// <summary>
    /// Looping effects are stored by name so they can be removed later; non-looping ones are not
    /// tracked, and their lifetime is up to the caller.
    /// </summary>
    public void AttachNonLoopEffectToCharacterModel(GameObject _effectObj, PMCommonUtility.EffectAttachType _attachType)
    {
        AttachEffectToCharacterModel(_effectObj, _attachType);
    }

    public void AttachLoopEffectToCharacterModel(GameObject _effectObj, string _effectName, PMCommonUtility.EffectAttachType _attachType)
    {
        // 如果已有相同则先删除这个特效
        DettachLoopEffectFromCharacterModel(_effectName);
        AttachEffectToCharacterModel(_effectObj, _attachType);

        mEffectObjectMap.Add(_effectName, _effectObj);
    }

    public void DettachLoopEffectFromCharacterModel(string _effectName)
    {
        // Unknown names are ignored.
        if (mEffectObjectMap.ContainsKey(_effectName))
        {
            GameObject _obj = mEffectObjectMap[_effectName];
            mEffectObjectMap.Remove(_effectName);
            Destroy(_obj);
        }
    }

    /// <summary>
    /// Anything other than Foot attaches to the waist, so ModelWaistObject must already exist.
    /// </summary>
    private void AttachEffectToCharacterModel(GameObject _effectObj, PMCommonUtility.EffectAttachType _attachType)
    {
        if (_attachType == PMCommonUtility.EffectAttachType.Foot)
        {
            _effectObj.transform.parent = this.ModelFootObject.transform;
        }
        else
        {
            _effectObj.transform.parent = this.ModelWaistObject.transform;
        }

        // Local values are overwritten after reparenting: a fixed 0.5 offset along local -z, and
        // enemies turned 180 degrees about y so the effect matches their mirrored facing.
        _effectObj.transform.localPosition = new Vector3(0, 0, -0.5f);
        _effectObj.transform.localRotation = IsArmy() ? Quaternion.identity : Quaternion.Euler(new Vector3(0, 180, 0));
		_effectObj.transform.localScale = Vector3.one;
    }
    #endregion

    // 战斗结束标志位
    private bool mIsBattleEnded = false;

    /// <summary>
    /// Subscribed in Start to the model's animation listener; it only relays to OnCharBlockEvent.
    /// </summary>
    public void OnCharacterBlock()
    {
        if (OnCharBlockEvent != null)
        {
            OnCharBlockEvent(this);
        }
    }

    /// <summary>
    /// The order matters: layer weights are restored when leaving knockback, the state is stored,
    /// knockback weights are applied, the speed is set, parameters are written, and the death event
    /// fires last so that listeners see eDead.
    /// </summary>
    private void SetCharStateExclusive(ECharacterStateType _type)
    {
        if (currentState != _type)
        {
            // 从后仰状态结束时重置动画层权重
            if (currentState == ECharacterStateType.eKnockBack && mAnimator.layerCount > 1)
            {
                mAnimator.SetLayerWeight(0, 1);
                mAnimator.SetLayerWeight(1, 0);
            }

            currentState = _type;

            // 有后仰状态时，后仰动画必须在第二层
            if (currentState == ECharacterStateType.eKnockBack && mAnimator.layerCount > 1)
            {
                mAnimator.SetLayerWeight(0, 0);
                mAnimator.SetLayerWeight(1, 1);
            }

            if (currentState == ECharacterStateType.eWalk)
            {
                int walkSpeedMulti = fightActor.GetPropertiesById(PropertiesId.PropertiesId_MoveAnimationSpeedMulti);
                // Both properties are offsets in ten-thousandths and are floored at -10000 so the
                // speed cannot go negative. For example, init 0 and multi 5000 give 1.0 * 1.5 =
                // 1.5, and -10000 or lower freezes the walk at 0.
                walkSpeedMulti = walkSpeedMulti < -10000 ? -10000 : walkSpeedMulti;
                int walkSpeedMultiInit = fightActor.GetPropertiesById(PropertiesId.PropertiesId_MoveAnimationSpeedMultiInit);
                walkSpeedMultiInit = walkSpeedMultiInit < -10000 ? -10000 : walkSpeedMultiInit;
                mAnimator.speed = ((float)(walkSpeedMultiInit + 10000) / 10000.0f) * ((float)(walkSpeedMulti + 10000) / 10000);
            }
            else
            {
                // Every other state plays at normal speed, which undoes a walk multiplier.
                mAnimator.speed = 1;
            }
            SetAnimatorState(_type);

            // 如果是死亡状态则调用死亡回调
            if (_type == ECharacterStateType.eDead && OnCharDeadEvent != null)
            {
                OnCharDeadEvent(this);
            }
        }
    }

    private void SetAnimatorState(ECharacterStateType _type)
    {
        // Every state from eIdle to eStunIdle has its own parameter, so exactly one bool ends up
        // true; passing eNone sets them all false.
        for (int i = (int)ECharacterStateType.eIdle; i < (int)ECharacterStateType.eLastStateMark; ++i)
        {
            string _animatorParam = GetAnimatorParameterWithState((ECharacterStateType)i);
            if ((int)_type == i)
            {
                mAnimator.SetBool(_animatorParam, true);
            }
            else
            {
                mAnimator.SetBool(_animatorParam, false);
            }
        }
    }

    private string GetAnimatorParameterWithState(ECharacterStateType _type)
    {
        switch (_type)
        {
            case ECharacterStateType.eIdle:
                return ClientDefine.ANIMATOR_PARAM_IDLE;
            case ECharacterStateType.eWeakIdle:
                return ClientDefine.ANIMATOR_PARAM_WEAKIDLE;
            case ECharacterStateType.eWalk:
                return ClientDefine.ANIMATOR_PARAM_WALK;
            case ECharacterStateType.eBlock:
                return ClientDefine.ANIMATOR_PARAM_BLOCK;
            case ECharacterStateType.eDead:
                return ClientDefine.ANIMATOR_PARAM_DEAD;
            case ECharacterStateType.eCelebrate:
                return ClientDefine.ANIMATOR_PARAM_CELEBRATE;
            case ECharacterStateType.eCloseAttack:
                return ClientDefine.ANIMATOR_PARAM_CLOSEATTACK;
            case ECharacterStateType.eCriticalAttack:
                return ClientDefine.ANIMATOR_PARAM_CRITICALATTACK;
            case ECharacterStateType.eLongDisAttack:
                return ClientDefine.ANIMATOR_PARAM_LONGATTACK;
            case ECharacterStateType.eMultiSlash:
                return ClientDefine.ANIMATOR_ANIMATOR_PARAM_MULTISLASH;
            case ECharacterStateType.eConsumeSkill:
                return ClientDefine.ANIMATOR_PARAM_CONSUMESKILL;
            case ECharacterStateType.ePassiveSkill:
                return ClientDefine.ANIMATOR_PARAM_PASSIVESKILL;
            case ECharacterStateType.eHeal:
                return ClientDefine.ANIMATOR_PARAM_HEAL;
            case ECharacterStateType.eCastMagic:
                return ClientDefine.ANIMATOR_PARAM_CASTMAGIC;
            case ECharacterStateType.eSing:
                return ClientDefine.ANIMATOR_PARAM_SING;
            case ECharacterStateType.eCharge:
                return ClientDefine.ANIMATOR_PARAM_CHARGE;
            case ECharacterStateType.eKnockBack:
                return ClientDefine.ANIMATOR_PARAM_KNOCKBACK;
            case ECharacterStateType.ePowerSkillMelee:
                return ClientDefine.ANIMATOR_PARAM_POWERSKILLMELEE;
            case ECharacterStateType.ePowerSkillRange:
                return ClientDefine.ANIMATOR_PARAM_POWERSKILLRANGE;
            case ECharacterStateType.eSlashTwice:
                return ClientDefine.ANIMATOR_PARAM_SLASHTWICE;
            case ECharacterStateType.eStunIdle:
                return ClientDefine.ANIMATOR_PARAM_STUNIDLE;
            // Reached only by eNone or eLastStateMark, which SetAnimatorState never passes here.
            default:
                return ClientDefine.ANIMATOR_PARAM_CONSUMESKILL;
        }
    }

    public void AddShaderTypeToModel(PMShaderManager.EShaderType _shaderType)
    {
        // Stays Invalid when the list is empty, so the first type added always differs from it and
        // is applied.
        PMShaderManager.EShaderType _crtShaderType = PMShaderManager.EShaderType.Invalid;
        if (mShaderTypeList.Count > 0)
        {
            _crtShaderType = mShaderTypeList[mShaderTypeList.Count - 1];
        }
        // A type lower than the current top is only recorded and applied once the types above it
        // are removed; re-adding the current top applies it again.
        if (!mShaderTypeList.Contains(_shaderType))
        {
            mShaderTypeList.Add(_shaderType);
            mShaderTypeList.Sort();
            PMShaderManager.EShaderType _newShaderType = mShaderTypeList[mShaderTypeList.Count - 1];
            if (_newShaderType != _crtShaderType)
            {
                PMShaderManager.instance.ChangeShader(this, _newShaderType, false);
            }
        }
        else if(_shaderType == _crtShaderType)
        {
            PMShaderManager.instance.ChangeShader(this, _shaderType, false);
        }
    }

    public void RemoveShaderTypeFromModel(PMShaderManager.EShaderType _shaderType)
    {
        // This reads the current top before removal and throws if the list is empty. If removing
        // leaves the list empty, the new top counts as Invalid.
        PMShaderManager.EShaderType _crtShaderType = mShaderTypeList[mShaderTypeList.Count - 1];
        if (mShaderTypeList.Contains(_shaderType))
        {
            mShaderTypeList.Remove(_shaderType);
            mShaderTypeList.Sort();
        }
        PMShaderManager.EShaderType _newShaderType = mShaderTypeList.Count > 0 ? mShaderTypeList[mShaderTypeList.Count - 1] : PMShaderManager.EShaderType.Invalid;
        if (_newShaderType != _crtShaderType)
        {
            PMShaderManager.instance.ChangeShader(this, _newShaderType, false);
        }
    }

    /// <summary>
    /// Drops the top entry whatever its type and applies the next one; this needs at least two
    /// entries in the list.
    /// </summary>
    public void ResetShader()
    {
        mShaderTypeList.RemoveAt(mShaderTypeList.Count - 1);
        PMShaderManager.instance.ChangeShader(this, mShaderTypeList[mShaderTypeList.Count - 1], false);
    }

    //武器相关
    public void ChangeWeaponAttachPointDirection()
    {
        // Sets absolute values, so calling it again does not flip the hands back.
        mLeftHand.transform.localScale = new Vector3(1, 1, -1);
        mRightHand.transform.localScale = new Vector3(1, 1, -1);
    }

    /// <summary>
    /// Either weapon may be null and is then skipped; the material is replaced only when both a
    /// MeshRenderer and a material are present.
    /// </summary>
    private void AttachWeapons(GameObject leftWeapon, GameObject rightWeapon)
    {
        if (leftWeapon != null)
        {
            leftWeapon.transform.parent = this.mLeftHand;
            leftWeapon.transform.localRotation = Quaternion.Euler(leftWeaponRotaion);
            leftWeapon.transform.localPosition = UnityEngine.Vector3.zero;
            leftWeapon.transform.localScale = UnityEngine.Vector3.one;
            MeshRenderer _tmpMesh = leftWeapon.GetComponent<MeshRenderer>();
            if (_tmpMesh != null && leftWeaponMaterial != null)
            {
                _tmpMesh.material = leftWeaponMaterial;
            }
        }

        if (rightWeapon != null)
        {
            rightWeapon.transform.parent = mRightHand;
            rightWeapon.transform.localRotation = Quaternion.Euler(rightWeaponRotation);
            rightWeapon.transform.localPosition = Vector3.zero;
            rightWeapon.transform.localScale = Vector3.one;

            MeshRenderer _tmpMesh = rightWeapon.GetComponent<MeshRenderer>();
            if (_tmpMesh != null && rightWeaponMaterial != null)
            {
                _tmpMesh.material = rightWeaponMaterial;
            }
        }
    }


    private void Awake()
    {
        // The model, hand bones and Animator are resolved here before anything else uses them;
        // StartBattle and Celebrate resolve the model again only if the Animator is missing.
        mCharacterObject = transform.Find("Character").gameObject;
        this.mLeftHand = mCharacterObject.transform.FindChild("Ref_Box/Bip01/Bip01 L UpperArm/Bip01 L Hand_Weapons");
        this.mRightHand = mCharacterObject.transform.FindChild("Ref_Box/Bip01/Bip01 R UpperArm/Bip01 R Hand_Weapons");

        GameObject _leftWeapon = null;
        if (leftWeaponPrefab != null)
        {
            _leftWeapon = Instantiate(leftWeaponPrefab) as GameObject;
        }
        GameObject _rightWeapon = null;
        if (rightWeaponPrefab != null)
        {
            _rightWeapon = Instantiate(rightWeaponPrefab) as GameObject;
        }
        AttachWeapons(_leftWeapon, _rightWeapon);
        // Cleared so that actor-based getters use their fallbacks until the battle code assigns an
        // actor.
        fightActor = null;

        this.mAnimator = mCharacterObject.GetComponent<Animator>();
        // Starts with base-layer weighting, the same non-knockback split that
        // SetCharStateExclusive restores.
        if (mAnimator.layerCount > 1)
        {
            mAnimator.SetLayerWeight(0, 1);
            mAnimator.SetLayerWeight(1, 0);
        }

        // Records the model's x scale at start-up.
        CharacterModelScale = mCharacterObject.transform.localScale.x;
    }
    
    // Use this for initialization
    void Start()
    {
        // 初始化选中动画
        if (gameObject.tag == ClientDefine.TAG_ARMY_CHARACTER)
        {
            // Only army-tagged characters get a selection marker, and the Complete handler moves
            // it from "click" to its idle animation.
            mSelectionAnimation = transform.Find(ClientDefine.CHARACTER_SELECTION_OBJECT_NAME).gameObject.GetComponent<SkeletonAnimation>();
            mSelectionAnimation.state.Complete += new Spine.AnimationState.CompleteDelegate(OnSelectionAnimationComplete);
        }

        // 初始化瞄准动画，有可能是非我方英雄没有挂接
        if (transform.Find(ClientDefine.CHARACTER_TARGET_OBJECT_NAME) != null)
        {
            mTargetAnimation = transform.Find(ClientDefine.CHARACTER_TARGET_OBJECT_NAME).gameObject.GetComponent<SkeletonAnimation>();
            mTargetAnimation.state.Complete += new Spine.AnimationState.CompleteDelegate(OnAimAnimationComplete);
        }
        // Must exist under this object, since Find's result is dereferenced directly; effects
        // attached to the waist depend on it.
        ModelWaistObject = gameObject.transform.FindChild(ClientDefine.MODEL_WAIST_POINT_NAME).gameObject;

        // 注册角色阻挡回调事件
        mCharacterObject.GetComponent<PMCharacterAnimEventListener>().OnBlockEvent += new PMCharacterAnimEventListener.OnBlockEventHanlder(OnCharacterBlock);

        // Start resets this, so Position writes the full position until a cut scene sets it.
        IsInSkillCutSceneProcess = false;
    }

    public bool IsInPvEScene
    {
        get;
        set;
    }
    /// <summary>
    /// While true, Position keeps the model's current z and moves only x and y.
    /// </summary>
    public bool IsInSkillCutSceneProcess
    {
        get;
        set;
    }

    public float CharacterModelScale
    {
        get;
        set;
    }

	// Update is called once per frame
	void Update ()
    {
        // Preview mode pushes currentState to the Animator whenever it changes, bypassing
        // SetCharStateExclusive; preCharState starts at eNone, so the first frame always pushes.
        if (testingAnimation)
        {
            if (preCharState != currentState)
            {
                SetAnimatorState(currentState);
                preCharState = currentState;
            }
        }
        else
        {
            // 战斗结束后不再更新动作
            if (IsBattleEnded)
            {
                return;
            }

            if (currentState == ECharacterStateType.eIdle || currentState == ECharacterStateType.eWeakIdle)
            {
                // For example, 15 of 100 HP gives 0.15 and switches to weak idle, and healing to
                // 25 gives 0.25 and switches back. Exactly 0.2 keeps the current state, and with
                // MaxHP 0 and HP 0 the ratio is NaN, so neither branch runs.
                float _percent = CurrentHP * 1.0f / MaxHP;
                if (_percent < 0.2f && currentState == ECharacterStateType.eIdle)
                {
                    SetCharStateExclusive(ECharacterStateType.eWeakIdle);
                }
                else if (_percent > 0.2f && currentState == ECharacterStateType.eWeakIdle)
                {
                    SetCharStateExclusive(ECharacterStateType.eIdle);
                }
            }
        }
	}

    /// <summary>
    /// The last state pushed in preview mode; Update compares it with currentState to push only on
    /// change.
    /// </summary>
    private ECharacterStateType preCharState;

    // 调控角色动画
    public bool testingAnimation = false;
}
