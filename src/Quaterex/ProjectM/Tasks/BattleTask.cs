/*
 * Mirrors the battle simulation in the Unity scene. The simulation reports events through the
 * IBattleListener methods, and this task responds by creating, animating and removing character
 * controllers, fly-object instances and effect instances. OnStart begins loading the field layer,
 * the UI layer and the dynamic resources. Each load callback re-runs CheckLoadResComplete, and
 * once it holds, OnLoadResComplete finds the BattleSceneController. PostOnLoadResComplete then
 * wires the cut-in event and calls StartBattle, which a derived task overrides to set currBattle.
 * OnTick then advances the battle in fixed 10 ms logic frames and copies actor position, HP and
 * visibility onto the controllers, which the actor-id map and the mDynamicRes prefab table make
 * possible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;
using FlyObject = Quaterex.ProjectM.BattleSimulater.Process.ProcessFlyObject.FlyObject;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 战斗相关Task的基类
    /// </summary>
    public partial class BattleTask : Quaterex.ProjectM.Core.Task, IBattleListener
    {
        /// <summary>
        /// 战场速度
        /// </summary>
        public enum BATTLE_SPEED
        {
            /// <summary>
            /// UpdateBattleTimeScale maps these values to Time.timeScale 1, 2 and 3; any other
            /// value falls back to 1.
            /// </summary>
            Normal=0,
            SpeedTwo=1,
            SpeedThree=2
        }

        // 场景资源  
        //  注意：战斗场景里的Characters不在BattleScene_Field场景中加载
        protected QuaterexScreenLayer fieldLayer;                           // 战斗场景背景和粒子特效资源
        protected QuaterexScreenLayer uiLayer;                              // BattleUI资源

        /// 预设资源数据
        protected Dictionary<int, SpriteInfo> mBodySprites =            //保存double和body数据
            new Dictionary<int, SpriteInfo>();

        /// 战斗行为数据
        protected BattleBase       currBattle { get; set; }             // 当前战斗
        /// <summary>
        /// Set only in OnLoadResComplete and nulled in ClearBattleScene. Most listener methods use
        /// it without a null check, so battle events are expected only between those two points.
        /// </summary>
        protected BattleSceneController mBattleSceneCtrl = null;        // 战斗场景控制器对象

        /// <summary>
        /// Filled by OnFightActorEnter through Add, so a second enter with the same ActorId throws.
        /// Entries are removed in OnFightActorLeave. Lookups go through
        /// GetCharacterControllerWithActorId, which returns null for unknown ids.
        /// </summary>
        protected Dictionary<ushort, PMCharacterController> mActorIdToCharCtrlMap =     // 战士Id -> CharacterController对象的查找表
            new Dictionary<ushort, PMCharacterController>();

        /// <summary>
        /// Keyed by the instantiated GameObject because OnTick walks this map to reposition each
        /// scene object. The entry is added when a FlyObject process starts and found by value when
        /// it ends.
        /// </summary>
        protected Dictionary<GameObject, FlyObject> mSceneObjectToFlyObjectMap =        // 飞行物GameObject -> FlyObject对象查找表
            new Dictionary<GameObject, FlyObject>();

        /// <summary>
        /// Written only by OnPostFightActorSubstitute; a later substitution for the same replaced
        /// id overwrites the earlier one. Cleared in OnStop.
        /// </summary>
        protected Dictionary<ushort, ushort> mSubstituionActorIdDic =   // 被替代的战士编号 ->  您选择的战士编号 映射表
            new Dictionary<ushort, ushort>();
        
        protected GameObject mBattleFieldBackground = null;             // 战斗场景背景
        
        /// 需要动态预加载的资源列表
        protected string mBattleFieldBG = null;                         // 战斗背景图预设

        /// 是否加载完成动态Res中的资源
        protected bool mIsDynamicResLoaded = false;

        /// 动态加载的资源
        protected Dictionary<string, GameObject> mDynamicRes =          // 已加载的动态资源 (path -> GameObject)
            new Dictionary<string, GameObject>();
        /// <summary>
        /// Paths collected here by a derived loader; the loaded prefabs land in mDynamicRes, which
        /// CreateEffectObject and CreateFlyObject read by the same path string.
        /// </summary>
        protected List<string> mDynamicResPaths =                       // 需要动态加载的资源列表，动态资源需要从该列表里缓冲资源 
            new List<string>();

        protected GameObject mCharacterShadowPrefab = null;             // 角色shadow预设
        protected Dictionary<string, GameObject>    //角色选区预设
            mCharSelectionPrefabs = new Dictionary<string, GameObject>();
        protected List<string> mCharSelectionResPaths =                 //需要动态加载的资源列表，动态资源需要从该列表里缓冲资源 
            new List<string>();

        protected GameObject mFriendAimPrefab = null;                   // 我方瞄准物预设
        protected GameObject mEnemyAimPrefab = null;                    // 敌方瞄准物预设
        protected Dictionary<string, UIFont> mFonts =                   // 字体资源列表
            new Dictionary<string, UIFont>( );                          
        protected List<string> mFontResPaths =                          // 需要预加载的字体Resource路径信息
            new List<string>();

        protected GameObject mCharBlockEffectPrefab = null;             // 角色格挡效果预设
        
        // 角色被击中后，不同类型的英雄的受击表现方式可能不一样，如猎手的击中之后会有一个颜色的改变变化，
        // 但Asassin不会，这里用SkillCutInAnimationController考虑通用性
        protected SkillCutinAnimationController mSkillCutinAnimationCtrl = null;

        ///Ticking模块需要的数据
        protected bool      mAdjustTimeScale = false;                   // 是否需要调整时间流速
        /// <summary>
        /// OnTick divides the elapsed ramp time by this value, so it has to be set to a positive
        /// duration before mAdjustTimeScale is turned on.
        /// </summary>
        protected float     mAdjustTimeScaleDuration = 0.0f;            // 调整时间的时间间隔（1秒恢复至+3）
        protected float     mAdjustTimeScaleTimer = 0f;                 // 调整时间速度的计时器
        /// <summary>
        /// While true, OnTick returns before running any logic frame, so the simulation stays
        /// frozen for the whole cut-in.
        /// </summary>
        protected bool      mIsInSkillCutScene = false;                 // 是否放释放必杀技
        
        // 战斗速度调整
        protected BATTLE_SPEED mCurrentBattleSpeed = BATTLE_SPEED.Normal;
        
        // 由于客户端的Tick间隔的毫秒数太长（当前60fps限制下，>=16毫秒），
        // 而战斗逻辑里的逻辑帧是10毫秒，为了使客户端能以低帧频均匀地Tick逻辑帧而不发生跳帧
        // 故设置该字段以累加Time.deltaTime，当累计>=10ms后就Tick战斗逻辑10ms，直到该字段所值
        // < 10ms为止
        protected int       remainedTickTime = 0;

        // 用于时间流逝的系数，Time.timeScale如果 < 1 则慢了，如果 > 1则快了。
        protected float     mTimeScaleStart = 1f;

        public BattleTask(string taskName) : base(taskName, 2)
        {
            
        }

        #region ------------------ IBattleListener ------------------
        void IBattleListener.OnBattleStart()
        {
            Debug.Log("OnBattleStart()");
        }
        /// <summary>
        /// The base class reacts to battle end only by logging; any result handling lives in the
        /// OnPostBattleEnd override.
        /// </summary>
        void IBattleListener.OnBattleEnd()
        {
            Debug.Log("OnBattleEnd()");
            OnPostBattleEnd();
        }

        /// <summary>
        /// 产生新的FightActor时回调OnFightActorEnter
        /// </summary>
        void IBattleListener.OnFightActorEnter(FightActor actor)
        {
            // The base OnCreateCharacterObject returns null, so a derived task has to supply an
            // object carrying a PMCharacterController, which is read two lines below.
            GameObject charGameObj = OnCreateCharacterObject(actor);
            mBattleSceneCtrl.AddCharacterToScene(charGameObj, actor);
            PMCharacterController charCtrl = charGameObj.GetComponent<PMCharacterController>();
            charCtrl.fightActor = actor;

            // The controller is registered before its facing, HP, position and block handler are
            // set and before OnPostFightActorEnter runs, so the derived hook can already find it
            // by ActorId.
            mActorIdToCharCtrlMap.Add(actor.ActorId, charCtrl);

            //设置角色方向
            charCtrl.CurrDirection = actor.GetSkillDirection(null);
            //设置角色初始HP
            charCtrl.CurrentHP = actor.CurrHP;
            // 设置角色初始位置（逻辑坐标）
            charCtrl.SimPosition = actor.CurrLocation;

            //角色格挡事件回调注册
            charCtrl.OnCharBlockEvent += OnCharacterBlock;
            // 派生类其它设置
            this.OnPostFightActorEnter(actor, charCtrl);
        }
        /// <summary>
        /// Expects the actor still to be in the map: unlike the state handlers, the lookup result
        /// is used without a null check.
        /// </summary>
        void IBattleListener.OnFightActorDead(FightActor fightActor)
        {
            // The block handler is removed here, matching the subscription in OnFightActorEnter,
            // so a dead character no longer spawns block effects.
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(fightActor.ActorId);
            charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eDead);

            //角色格挡事件回调撤销
            charCtrl.OnCharBlockEvent -= OnCharacterBlock;
            
            // 派生类的死亡逻辑
            OnPostFightActorDead(fightActor);
        }
        void IBattleListener.OnFightActorLeave(FightActor actor)
        {
            // A leave for an id that was never entered, or that has already left, is ignored.
            if (mActorIdToCharCtrlMap.ContainsKey(actor.ActorId))
            {
                PMCharacterController charCtrl = mActorIdToCharCtrlMap[actor.ActorId];
                charCtrl.CurrentHP = 0;
                charCtrl.ClearContext();

                // 这里为了和Spine的淡入淡出动画同步, 设置2s延迟移除object
                GameObject.Destroy(charCtrl.gameObject, 2f);

                // The entry is removed at once, so OnTick stops driving this controller while its
                // GameObject is still fading out during the 2 second delay.
                mActorIdToCharCtrlMap.Remove(actor.ActorId);
            }
        }

        /// <summary>
        /// The base OnPostFightActorSubstitute records the replaced-to-substitute id pair in
        /// mSubstituionActorIdDic.
        /// </summary>
        void IBattleListener.OnFightActorSubstitute(FightActor deadFightActor, FightActor substitutionFightActor)
        {
            OnPostFightActorSubstitute(deadFightActor, substitutionFightActor);
        }
        void IBattleListener.OnFightActorStateEnter(FightActor actor, FightActor.StateId stateId)
        {
            // Unknown ids, such as an actor that has already left, are ignored.
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(actor.ActorId);
            if (charCtrl == null) return;

            switch (stateId)
            {
                case FightActor.StateId.Idle:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eIdle);

                    // 如果回到Idle状态时，人物方向地面不一致，则要回到原来的方向。
                    //      默认左右方向是固定不变的，左边向右看齐，右边向左看齐
                    int baseDir = BattleFieldDefine.TeamDirections[actor.TeamId];

                    // TeamDirections gives the default facing for the actor's team; the character
                    // is turned back only when it currently faces elsewhere.
                    if (charCtrl.CurrDirection != baseDir)
                        charCtrl.RotateCharacterToDirection(baseDir);
                    break;
                // Plays the same idle animation as Idle but keeps whatever direction the actor
                // last faced.
                case FightActor.StateId.AttackingIdle:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eIdle);

                    break;
                case FightActor.StateId.HoldShield:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eBlock);
                    break;
                case FightActor.StateId.KnockBack:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eKnockBack);
                    break;
                case FightActor.StateId.Move:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eWalk);
                    break;
                case FightActor.StateId.StunIdle:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eStunIdle);
                    break;
                // No animation change here; the skill cast and its processes drive the visuals.
                case FightActor.StateId.CastingSkill:
                    // 该状态不做任何处理
                    break;
                // Every state not listed above shows the idle animation.
                default:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eIdle);
                    break;
            }
        }
        void IBattleListener.OnFightActorStateLeave( FightActor actor, FightActor.StateId stateId )
        {
        }
        void IBattleListener.OnFightActorSkillCast( FightActor actor, ActiveSkill skill )
        {
            // Only active skills react. A card actor with a configured SkillDialog also plays that
            // sound, and then the cut-scene hook runs for any actor type.
            if (skill.IsActiveSkill())
            {
                if (actor is CardFightActor)
                {
                    CardInfo cardInfo = (actor as CardFightActor).CardInfo;
                    ConfCardInfo confCardInfo = cardInfo.ConfCardInfo;
                    if (confCardInfo.SkillDialog != null)
                    {
                        AudioManager.Instance.PlaySound(confCardInfo.SkillDialog);
                    }
                }

                PlayActiveSkillCutSceneAnimation(actor);
            }
        }
        void IBattleListener.OnFightActorProcessStart( FightActor actor, ProcessBase process )
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(actor.ActorId);
            // Events for actors with no controller, for example one that already left, are
            // dropped.
            if (charCtrl == null) return;

            // 切换process开始时默认根据direction进行重新定方向
            if (process.Direction != charCtrl.CurrDirection)
                charCtrl.RotateCharacterToDirection(process.Direction);

            // The facing check above runs first, so every attack animation starts already turned
            // toward the process direction.
            switch (process.ProcessType)
            {
                case FightProcessType.FightProcessType_Slash:           // 单次攻击开始
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eCloseAttack);
                    break;
                case FightProcessType.FightProcessType_SlashCritical:   // 暴击开始
                case FightProcessType.FightProcessType_ShootCritical:   // 远程暴击开始
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eCriticalAttack);
                    break;
                case FightProcessType.FightProcessType_MultiSlash:      // 多次连续近战攻击开始
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eMultiSlash);
                    break;
                case FightProcessType.FightProcessType_CastMagic:       // 法师施法开始（注意近战角色的技能也有一部分为CastMagic）
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eCastMagic);
                    break;
                case FightProcessType.FightProcessType_Heal:            // 治疗开始
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eHeal);
                    break;
                case FightProcessType.FightProcessType_Shoot:           // 远程单次射击开始
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eLongDisAttack);
                    break;
                case FightProcessType.FightProcessType_Sing:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eSing);
                    break;
                case FightProcessType.FightProcessType_Charge:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eCharge);
                    break;
                case FightProcessType.FightProcessType_PowerMeleeAttack:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.ePowerSkillMelee);
                    break;
                case FightProcessType.FightProcessType_PowerRangeAttack:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.ePowerSkillRange);
                    break;
                case FightProcessType.FightProcessType_SlashTwice:
                    charCtrl.OnStateEnter(PMCharacterController.ECharacterStateType.eSlashTwice);
                    break;
                // The actor's animation state is not changed for a fly object. The case returns
                // instead of breaking, so the facing check after the switch is skipped.
                case FightProcessType.FightProcessType_FlyObject:       // 飞行物
                    FlyObject flyObj = (process as ProcessFlyObject).InsideFlyObject;
                    GameObject flyObjGo = CreateFlyObject(flyObj);
                    // Team 0 instances keep 0 degrees of yaw and every other team is turned 180
                    // degrees, flipping the projectile to face the opposite side.
                    flyObjGo.transform.rotation = Quaternion.Euler(new Vector3( 0.0f, actor.TeamId == 0 ? 0 : 180, 0.0f));

                    // 设置飞行物位置
                    mBattleSceneCtrl.AddFlyObjectToScene( flyObjGo, flyObj.CurrLocation, flyObj.Direction);
                    // Registers the new instance so OnTick moves it each frame and
                    // OnFightActorProcessEnd can find and destroy it.
                    mSceneObjectToFlyObjectMap.Add(flyObjGo, flyObj);
                    return;
                // A one-shot effect that lives CASTING_EFFECT_DURATION seconds. A Global attach
                // type puts it in the scene on the side given by IsArmy; any other type attaches
                // it to the caster's model at the point the asset path selects.
                case FightProcessType.FightProcessType_CastingEffect:   // 施法前动作（一次性）
                    {
                        ActiveSkill activeSkill = process.SrcSkill;
                        
                        // Skipped when no casting effect is configured, and also when
                        // CreateEffectObject returns null because the prefab is not in
                        // mDynamicRes.
                        if (activeSkill.ConfActiveSkillInfo.CastingEffect != null)
                        {
                            GameObject goObj = CreateEffectObject(activeSkill.ConfActiveSkillInfo.CastingEffect, ClientDefine.CASTING_EFFECT_DURATION);
                            if (goObj != null)
                            {
                                PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(activeSkill.ConfActiveSkillInfo.CastingEffect);
                                if (effectType == PMCommonUtility.EffectAttachType.Global)
                                {
                                    mBattleSceneCtrl.AddSkillEffectToScene(goObj, charCtrl.IsArmy());
                                }
                                else
                                {
                                    charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                                }
                            }
                        }
                        break;
                    }
                case FightProcessType.FightProcessType_FallingObjectEffect:
                    {
                        ActiveSkill activeSkill = process.SrcSkill;
                        if (activeSkill.ConfActiveSkillInfo.FallingObjectEffect != null)
                        {
                            // The effect goes on the process owner's controller rather than the
                            // charCtrl found from the actor argument; that lookup result is used
                            // without a null check.
                            PMCharacterController srcPMCharacterCtrl = GetCharacterControllerWithActorId(process.OwnerActor.ActorId);
                            GameObject goObj = CreateEffectObject(activeSkill.ConfActiveSkillInfo.FallingObjectEffect, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION);
                            if (goObj != null)
                            {
                                PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(activeSkill.ConfActiveSkillInfo.FallingObjectEffect);
                                srcPMCharacterCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                            }
                        }
                        break;
                    }
            }   // end of 'switch'

            // Repeats the facing check for every case that leaves the switch through break.
            if (process.Direction != charCtrl.CurrDirection)
                charCtrl.RotateCharacterToDirection(process.Direction);
        }
        void IBattleListener.OnFightActorProcessEnd( FightActor actor, ProcessBase process )
        {
            FightProcessType processType = process.ProcessType;

            // Only fly-object processes own a scene object that has to be released when they end.
            switch (processType)
            {
                case FightProcessType.FightProcessType_FlyObject:
                {
                    ProcessFlyObject processFlyObj = process as ProcessFlyObject;
                    // The map is keyed by GameObject, so the instance is found by a linear scan
                    // over values. The loop breaks right after Remove, so it never keeps
                    // enumerating a dictionary that has just been modified.
                    foreach(KeyValuePair<GameObject, FlyObject> e in mSceneObjectToFlyObjectMap)
                    {
                        if (e.Value == processFlyObj.InsideFlyObject)
                        {
                            mSceneObjectToFlyObjectMap.Remove(e.Key);
                            GameObject.Destroy(e.Key);
                            break;
                        }
                    }

                    break;
                }
                default:
                    break;

            }   // end of 'switch'
        }

        void IBattleListener.OnFightActorProcessCancel( FightActor actor, ProcessBase process )
        {
        }
        void IBattleListener.OnFightActorOnHit( FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical )
        {
            // The target must still be mapped; the controller is used below without a null check.
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(destActor.ActorId);
                        
            // 左表配置了OnHit特效的时候，需要在被击中的那一刻附加掉这个特效
            if (skill.ConfActiveSkillInfo.OnHitEffect != null)
            {
                // The hit effect is created with CHARACTER_BUFF_EFFECT_DURATION so it destroys
                // itself; its attach point comes from its asset path.
                GameObject goObj = CreateEffectObject(skill.ConfActiveSkillInfo.OnHitEffect, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION);
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(skill.ConfActiveSkillInfo.OnHitEffect);
                    charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                }
            }

            // 角色表现受击特效
            charCtrl.AddShaderTypeToModel(PMShaderManager.EShaderType.Hurt);

            // 派生类行为
            OnPostFightActorOnHit(srcActor, destActor, skill, damage, isCritical);
        }
        void IBattleListener.OnFightActorOnDodge(FightActor dstActor, ProcessSource source)
        {
            // 处理闪避
            OnPostFightActorOnDodge(dstActor, source);
        }

        /// <summary>
        /// The controller is found through buf.OwnerActor, so the effect lands on the actor
        /// carrying the buf.
        /// </summary>
        void IBattleListener.OnFightActorOnHitByBuf( FightBuf buf, int damage )
        {
            // 播放角色被击特效
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);
                        
            // 左表配置了Attach特效的时候，需要在被击中的那一刻附加掉这个特效（如诅咒／中毒）
            if (buf.BufInfo.AttachingEffectRes != null)
            {
                // A timed one-shot copy of the attaching effect for this tick of damage, separate
                // from the looped copy added when the buf was applied.
                GameObject goObj = CreateEffectObject( buf.BufInfo.AttachingEffectRes, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION );
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(buf.BufInfo.AttachingEffectRes);
                    charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                }
            }

            // 派生类额外行为
            OnPostFightActorOnHitByBuf(buf, damage);
        }
        /// <summary>
        /// Healing reuses the skill's OnHitEffect on the healed target, the same way a damaging hit
        /// does.
        /// </summary>
        void IBattleListener.OnFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal)
        {
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(destActor.ActorId);

            // 左表配置了OnHit特效的时候，需要在被治疗的那一刻附加掉这个特效
            if (skill.ConfActiveSkillInfo.OnHitEffect != null)
            {
                GameObject goObj = CreateEffectObject(skill.ConfActiveSkillInfo.OnHitEffect, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION);
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(skill.ConfActiveSkillInfo.OnHitEffect);
                    charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                }
            }
            // 派生类行为
            OnPostFightActorOnHeal(srcActor, destActor, skill, heal);
        }
        void IBattleListener.OnFightActorAttachBuf( FightActor fightActor, ActiveSkill skill, FightBuf buf )
        {
            // Plays the start and looped effects and the buff tint first, then lets the derived
            // task react.
            this.AttachBuffEffectToCharacterModel(fightActor, buf);

            // 派生类处理
            OnPostFightActorAttachBuf(fightActor, skill, buf);
        }
        /// <summary>
        /// fightActor身上的buf被时被移除的处理响应
        /// </summary>
        /// <param name="fightActor">fightActor.</param>
        /// <param name="skill">Skill.</param>
        /// <param name="buf">Buf.</param>
        void IBattleListener.OnFightActorDetachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
            // Looks up the buf's owner, not the fightActor argument.
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);

            if (buf.BufInfo.AttachingEffectRes != null)
            {
                // The looped effect is removed by its resource path, the same key
                // AttachBuffEffectToCharacterModel passed to AttachLoopEffectToCharacterModel.
                charCtrl.DettachLoopEffectFromCharacterModel(buf.BufInfo.AttachingEffectRes);
            }
            // Undoes the Buff shader type that AttachBuffEffectToCharacterModel adds when
            // SkinCollorRGB is set.
            if (buf.BufInfo.SkinCollorRGB)
            {
                charCtrl.RemoveShaderTypeFromModel(PMShaderManager.EShaderType.Buff);
            }
        }
        /// <summary>
        /// fightActor身上的Buf因为时间时间到了以回合为周期的类型，这种场合没有Skill的数据对象，所以区分开, 处理Buff移除的响应
        /// </summary>
        /// <param name="buf">Buf.</param>
        void IBattleListener.OnFightActorDetachBufByTime(FightBuf buf)
        {
            // Does the same cleanup as OnFightActorDetachBuf, for bufs that expire with no skill
            // attached.
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);

            if (buf.BufInfo.AttachingEffectRes != null)
            {
                charCtrl.DettachLoopEffectFromCharacterModel(buf.BufInfo.AttachingEffectRes);
            }
            if (buf.BufInfo.SkinCollorRGB)
            {
                charCtrl.RemoveShaderTypeFromModel(PMShaderManager.EShaderType.Buff);
            }
        }

        /// <summary>
        /// Buf healing has no base visuals; the derived task decides what to show.
        /// </summary>
        void IBattleListener.OnFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal)
        {
            OnPostFightActorOnHealByBuf(destActor, buf, heal);
        }

        void IBattleListener.OnFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
            OnPostFightActorAttachBufByBuf(fightActor, buf);
        }
        /// <summary>
        /// Passed straight to the derived task with its arguments unchanged.
        /// </summary>
        void IBattleListener.OnBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor)
        {
            OnPostBufAddSkillBallOnKill(collor, isTake, fightActor);
        }

        /// <summary>
        /// fightActor身上的被动持续性技能被触发，会持续性的产生的特效加到对应的actor上
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="buf"></param>
        void IBattleListener.OnFightActorPassiveSkillActive(FightActor actor, FightBuf buf)
        {
            // Passive skill effects go through the same attach path as buffs, so they are removed
            // by the same detach handlers.
            AttachBuffEffectToCharacterModel(actor, buf);
        }

        #endregion

        #region ------------ protected members ------------ 

        /// <summary>
        /// Only starts resource loading. The battle itself begins after every load reports
        /// completion and PostOnLoadResComplete is run. Returning true reports a successful start.
        /// </summary>
        protected override bool OnStart()
        {
            // 加载资源
            StartLoadRes( );

            Debug.WriteLine("BattleTask attach home button event");

            return true;
        }

        /// <summary>
        /// BattleTask.OnStop默认尝试释放中途依然没有加载好的资源
        /// </summary>
        protected override void OnStop()
        {
            // 清空战斗相关的数据
            ClearBattleScene( );

            // 清空预加载的资源
            ClearPreloadResources( );

            // 释放资源
            SceneManager.instance.DestroyLayer( uiLayer );
            // The layers are destroyed only after ClearBattleScene has used mBattleSceneCtrl,
            // which was found among fieldLayer's children.
            SceneManager.instance.DestroyLayer( fieldLayer );

            Debug.WriteLine("BattleTask dettach home button event");

            // Cleared after the scene and resources so no stale replaced-to-substitute pairs carry
            // into the next battle.
            mSubstituionActorIdDic.Clear();

            // The base Task stop runs last, after all battle-specific cleanup.
            base.OnStop();
        }
        
        /// <summary>
        /// The field-layer completion handler is subscribed before the UI and dynamic loads start,
        /// and every path funnels into CheckLoadResComplete.
        /// </summary>
        protected virtual void StartLoadRes()
        {
            SceneManager scnMgr = SceneManager.instance;

            // 根据资源文件加载时间，优先加载时间最长的资源
            fieldLayer = SceneManager.instance.FindOrCreateLayer("BattleScene_Field", ScreenLayerType.Scene,
                new string[] { ResourcePathHelper.GetResPath("BattleScene_Field") });
            fieldLayer.events += OnFieldLayerLoadFinished;
            
            // 开始UI界面加载
            StartLoadUILayer();
            
            // 开始动态Res加载
            StartLoadDynamicRes();
        }

        /// <summary>
        /// Late callbacks after the task has stopped are ignored. The handler unsubscribes only on
        /// the field layer's LoadOk event, but the completion check runs on every event it
        /// receives.
        /// </summary>
        protected virtual void OnFieldLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (this.state == TaskState.Stopped)
                return;
            if (layerName == fieldLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                fieldLayer.events -= OnFieldLayerLoadFinished;
            }

            if (CheckLoadResComplete())
                OnLoadResComplete();
        }

        /// <summary>
        /// Base does nothing; a derived task starts its UI layer load here and should re-check
        /// CheckLoadResComplete when that finishes.
        /// </summary>
        protected virtual void StartLoadUILayer()
        {
        }


        /// <summary>
        /// Base does nothing; a derived task fills mDynamicResPaths and loads them into
        /// mDynamicRes.
        /// </summary>
        protected virtual void StartLoadDynamicRes()
        {
        }

        /// <summary>
        /// The base always returns false, so OnLoadResComplete is reached only through a derived
        /// override.
        /// </summary>
        protected virtual bool CheckLoadResComplete()
        {
            return false;
        }

        protected virtual void OnLoadResComplete()
        {
            // The field layer is pushed onto the scene stack first, and only then is its
            // controller searched for.
            SceneManager.instance.PushStack( fieldLayer );

            // includeInactive is true, so the controller is found even when its GameObject is
            // still inactive.
            mBattleSceneCtrl = fieldLayer.GetComponentsInChildren(typeof(BattleSceneController), true)[0] as BattleSceneController;
            if (mBattleSceneCtrl == null)
                Debug.LogError("Cannot find BattleSceneController instance.");

            // Uses whatever mBattleFieldBackground holds, which a derived loader sets from
            // mBattleFieldBG or leaves null.
            mBattleSceneCtrl.SetBattleSceneBackground(mBattleFieldBackground);
        }

        /// <summary>
        /// Not called in this class. It wires the cut-in event before StartBattle, so the first
        /// skill cut-in already has its finish handler.
        /// </summary>
        protected virtual void PostOnLoadResComplete()
        {
            // 注册事件监听器
            RegisterControllerEvent();

            // Create new battle
            StartBattle();
            
        }

        protected virtual void RegisterControllerEvent()
        {
            // Links the cut-in end back to OnCutSceneAnimationFinished, which restores the time
            // scale and plays the casting-start effects.
            mBattleSceneCtrl.OnCutInAnimFinishedEvent += OnCutSceneAnimationFinished;
        }

        // Each battle kind builds its own battle; true when it started.
        protected virtual bool StartBattle()
        {
            // The base creates no battle, so currBattle stays null and OnTick falls through to the
            // base Task tick.
            return false;
        }

        /// <summary>
        /// Resets every character controller's context, then drops both lookup maps. The
        /// GameObjects are not destroyed here; they go with their layers in OnStop.
        /// </summary>
        public void ClearBattleScene()
        {
            // 初始化战斗或释放战斗过程中使用的数据缓存区
            foreach (KeyValuePair<UInt16, PMCharacterController> e in mActorIdToCharCtrlMap)
            {
                PMCharacterController charCtrl = e.Value.GetComponent<PMCharacterController>( );
                charCtrl.ClearContext( );
            }
            mActorIdToCharCtrlMap.Clear();
            mSceneObjectToFlyObjectMap.Clear();

            // mBattleSceneCtrl is only set once loading has completed, and it is then set to
            // null so it cannot be reused.
            if (mBattleSceneCtrl != null)
                mBattleSceneCtrl.ClearContext();
            mBattleSceneCtrl = null;
        }

        /// <summary>
        /// Only drops references and path lists so the next load starts empty; the prefab assets
        /// themselves are not destroyed here.
        /// </summary>
        public virtual void ClearPreloadResources()
        {
            mBodySprites.Clear();
            mDynamicRes.Clear();
            mDynamicResPaths.Clear();
            mCharacterShadowPrefab = null;
            mCharSelectionPrefabs.Clear();
            mCharSelectionResPaths.Clear();
            mFriendAimPrefab = null;
            mEnemyAimPrefab = null;
            mFonts.Clear();
            mFontResPaths.Clear();
            mCharBlockEffectPrefab = null;
        }

        /// <summary>
        /// BattleTask.OnTick()
        /// </summary>
        /// <returns></returns>
        protected override bool OnTick()
        {
            // With no battle running, the base Task tick handles the frame.
            if (currBattle != null)
            {
                // Returning true keeps the task alive while nothing advances during the cut-in.
                if (mIsInSkillCutScene)
                    return true;

                // 当战斗处于最后阶段时，需要调整战斗节奏
                if (mAdjustTimeScale)
                {
                    mAdjustTimeScaleTimer += Time.deltaTime;
                    // A linear ramp from mTimeScaleStart to 1. With a start of 0.2, a duration of
                    // 1 and a timer of 0.5, the scale is 0.2 + 0.8 * 0.5 = 0.6. Time.deltaTime is
                    // itself scaled, so the ramp takes longer than the duration in real time.
                    Time.timeScale = mTimeScaleStart + (1.0f - mTimeScaleStart) * mAdjustTimeScaleTimer / mAdjustTimeScaleDuration;

                    // Once the ramp reaches 1, or its time is used up, the scale is clamped to
                    // exactly 1 and the adjustment stops.
                    if (Time.timeScale >= 1f || mAdjustTimeScaleTimer >= mAdjustTimeScaleDuration)
                    {
                        Time.timeScale = 1f;
                        mAdjustTimeScale = false;
                    }
                }

                // Frame time in seconds becomes whole milliseconds, and the fraction is dropped
                // each frame. For a 16.7 ms frame, 16 is added.
                remainedTickTime += (int)(Timer.deltaTime * 1000.0f);

                int count = 0;
                // Runs one 10 ms logic frame per loop and carries the remainder. For example, 6 ms
                // left over plus 16 ms gives 22 ms, which runs two frames and keeps 2 ms.
                while (remainedTickTime >= 10)
                {
                    // A skill cast inside the previous logic frame can start a cut-in; the loop
                    // stops at once and keeps the unused time in remainedTickTime.
                    if (mIsInSkillCutScene)
                        return true;

                    // count is raised before the test, so at most 10 frames (100 ms) run per
                    // client tick. Any excess stays in remainedTickTime for later ticks.
                    if (++count > 10)   // 约束最大帧数
                        break;

                    currBattle.TickFrame();
                    remainedTickTime -= 10;

                    // 更新所有CharacterController的位置、血量和可见性
                    foreach (KeyValuePair<UInt16, PMCharacterController> e in mActorIdToCharCtrlMap)
                    {
                        // Controllers with no actor attached are skipped.
                        FightActor actor = e.Value.fightActor;
                        if (actor == null)
                            continue;
                        PMCharacterController charCtrl = e.Value;
                        charCtrl.SimPosition = actor.CurrLocation;
                        charCtrl.CurrentHP = actor.CurrHP;

                        // Visibility is copied after every logic frame, together with position and
                        // HP.
                        charCtrl.IsVisible = actor.IsVisible();
                    }
                }

                if (mSceneObjectToFlyObjectMap != null)
                {
                    // 更新所有FlyObject的位置(子弹和其他动态改变方向的飞行物需要动态更新, 并映射到屏幕坐标)
                    foreach (KeyValuePair<GameObject, FlyObject> go2FlyObj in mSceneObjectToFlyObjectMap)
                    {
                        FlyObject flyObj = go2FlyObj.Value;
                        if (flyObj == null)
                            continue;

                        Vector2D currLocation = flyObj.CurrLocation;
                        // The X offset is multiplied by the fly direction, so a negative Direction
                        // puts it on the other side of the simulated location.
                        Vector2D actualLocation = new Vector2D()
                        {
                            X = currLocation.X + ClientDefine.FLYOBJECT_OFFSET_X * flyObj.Direction,
                            Y = currLocation.Y + ClientDefine.FLYOBJECT_OFFSET_Y
                        };

                        // The controller maps the adjusted logic coordinates to the object's scene
                        // position.
                        mBattleSceneCtrl.UpdateSceneObjectPosition(go2FlyObj.Key, actualLocation);
                    }
                }   // end of 'if'
                
                // Runs once per client tick, after all logic frames and position updates.
                OnPostTick( );

                return true;
            }   // end of 'if'

            return base.OnTick();
        }

        protected virtual void OnPostTick()
        {
            
        }

        protected virtual void PlayActiveSkillCutSceneAnimation(FightActor _actor)
        {

        }

        /// <summary>
        /// Raised by mBattleSceneCtrl at the end of a cut-in. The time scale is restored from
        /// mCurrentBattleSpeed, then the actor's current ActiveSkill supplies its casting-start
        /// effects.
        /// </summary>
        protected virtual void OnCutSceneAnimationFinished(GameObject _selChar)
        {
            // 恢复战斗的速度参数等
            UpdateBattleTimeScale();

            // process magic, goes with casting 3 tracks
            PMCharacterController charCtrl = _selChar.GetComponent<PMCharacterController>();
            // As with the casting effect, a Global attach type goes into the scene on the caster's
            // side; any other type attaches to the caster's model.
            if ( charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffect != null)
            {
                PMCharacterController srcPMCharacterCtrl = GetCharacterControllerWithActorId(charCtrl.fightActor.ActorId);
                GameObject goObj = CreateEffectObject(charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffect, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION);
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffect);
                    if (effectType == PMCommonUtility.EffectAttachType.Global)
                    {
                        mBattleSceneCtrl.AddSkillEffectToScene(goObj, charCtrl.IsArmy());
                    }
                    else
                    {
                        charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                    }
                }
            }

            // 播放一段时间后的特效
            if (charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffectSlave != null)
            {
                // The delay is configured in milliseconds and divided by 1000; for example, 500
                // waits 0.5 seconds.
                coroutineManager.StartCoroutine(PlayCastingStartEffectSlaveWithDelay(charCtrl,
                    charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffectSlave,
                    charCtrl.fightActor.ActiveSkill.ConfActiveSkillInfo.CastingStartEffectSlaveDelay / 1000.0f));
            }

        }

        /// <summary>
        /// Waits the given delay, then creates and places the effect using the same
        /// global-or-attached rule as the casting-start effect.
        /// </summary>
        IEnumerator PlayCastingStartEffectSlaveWithDelay(PMCharacterController _charCtrl, string _effectPath, float _delay)
        {
            // WaitForSeconds counts scaled time, so at a time scale of 2 a 0.5 second delay passes
            // in 0.25 seconds of real time.
            yield return new WaitForSeconds(_delay);

            GameObject effectObj = CreateEffectObject(_effectPath, ClientDefine.CASTING_EFFECT_DURATION);
            if (effectObj != null)
            {
                PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(_effectPath);
                if (effectType == PMCommonUtility.EffectAttachType.Global)
                {
                    mBattleSceneCtrl.AddSkillEffectToScene(effectObj, _charCtrl.IsArmy());
                }
                else
                {
                    _charCtrl.AttachNonLoopEffectToCharacterModel(effectObj, effectType);
                }
            }
        }

        /// <summary>
        /// 用ActorId查找PMCharacterController对象
        /// </summary>
        protected PMCharacterController GetCharacterControllerWithActorId(UInt16 _actorId)
        {
            // Returns null for ids not in the map; callers that may see departed actors check for
            // it.
            if (mActorIdToCharCtrlMap.ContainsKey(_actorId))
                return mActorIdToCharCtrlMap[_actorId];
            else
                return null;
        }

        protected GameObject CreateFlyObject(FlyObject _flyObj)
        {
            // The resource must already be in mDynamicRes; the indexer throws KeyNotFoundException
            // for a missing path, unlike CreateEffectObject, which logs and returns null.
            string flyObjectResource = _flyObj.ConfFlyObjectInfo.FlyObjectResource;
            return GameObject.Instantiate(mDynamicRes[flyObjectResource]) as GameObject;
        }

        protected virtual void OnPostBattleEnd()
        {

        }

        /// <summary>
        /// Applies the chosen speed after a cut-in or a resume.
        /// </summary>
        protected virtual void UpdateBattleTimeScale()
        {
           switch(mCurrentBattleSpeed)
            {
                case BATTLE_SPEED.Normal:
                    Time.timeScale = 1f;
                    break;
                case BATTLE_SPEED.SpeedTwo:
                    Time.timeScale = 2f;
                    break;
                case BATTLE_SPEED.SpeedThree:
                    Time.timeScale = 3f;
                    break;
                default:
                    Time.timeScale = 1f;
                    break;
            }
        }

        /// <summary>
        /// 获取 Army和Enemy的头像信息
        /// </summary>
        protected string GetFighterAvatorInfo(FightActor fightActor)
        {
            ConfAvatarInfo avatarInfo = null;
            // A card actor reads its avatar data from its card info; a monster actor looks it up
            // by its configured AvatarInfoId.
            if (fightActor is CardFightActor)
            {
                avatarInfo = (fightActor as CardFightActor).CardInfo.ConfAvatarInfo;
            }
            else if (fightActor is MonsterFightActor)
            {
                MonsterFightActor _monsterFightActor = fightActor as MonsterFightActor;
                avatarInfo = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(_monsterFightActor.ConfMonsterInfo.AvatarInfoId);
            }

            // Returns the body model resource path from the avatar data.
            return avatarInfo.BodyModelRes;
        }

        /// <summary>
        /// Builds a full character from a model prefab: it resets the root transform, sizes the
        /// collider, orients the model, copies the foot point, adds a shadow, a selection plate and
        /// an aim mark, then sets the tag and the Normal shader.
        /// </summary>
        protected GameObject CreateCharacter(GameObject modelPrefab, ProfessionType _proType, bool _isEnemy = false, bool _isPvE = true)
        {
            GameObject charObj = GameObject.Instantiate(modelPrefab) as GameObject;

            // instance transform attamnets
            charObj.transform.localRotation = Quaternion.identity;
            charObj.transform.localScale = Vector3.one;
            charObj.transform.localPosition = Vector3.zero;

            CapsuleCollider collider = charObj.GetComponent<CapsuleCollider>();
            collider.center = new Vector3(0.0f, 0.25f, 0.0f);
            collider.height = 1.6f;

            // Initilize character controller object
            PMCharacterController charCtrl = charObj.GetComponent<PMCharacterController>();

            GameObject modelObject = charObj.transform.Find(ClientDefine.CHARACTER_MODEL_NAME).gameObject;
            // An enemy gets its own facing rotation and a negated z scale, so its model is
            // mirrored.
            if (_isEnemy)
            {
                // 角色反方向
                modelObject.transform.localRotation = ClientDefine.ENEMY_FACING_ROATION_PVP;

                // 反转缩放系数
                Vector3 temp = modelObject.transform.localScale;
                modelObject.transform.localScale = new Vector3(temp.x, temp.y, temp.z * -1);
            }
            else
            {
                modelObject.transform.localRotation = ClientDefine.ARMY_FACING_ROTATION;
            }
            modelObject.transform.localPosition = ClientDefine.MODEL_POSITION;
            // The enlargement is applied after the mirror, so an enemy's negative z scale keeps
            // its sign.
            modelObject.transform.localScale = modelObject.transform.localScale * 1.14F;

            //获取角色脚底位置
            Transform modelFootTransform = charObj.transform.FindChild(ClientDefine.MODEL_FOOT_POINT_NAME);

            // 拷贝角色脚底位置点
            GameObject charFootPoint = new GameObject();
            // The new foot point is parented to the root, not the model, so it does not inherit
            // the model's rotation or mirrored scale.
            charFootPoint.name = ClientDefine.CHARACTER_NEW_FOOT_POINT_NAME;
            charFootPoint.transform.parent = charObj.transform;
            // The world position is set after parenting, so the point lands exactly where the
            // model's foot marker is.
            charFootPoint.transform.position = modelFootTransform.position;
            charFootPoint.transform.localRotation = Quaternion.identity;

            charCtrl.ModelFootObject = charFootPoint;

            charCtrl.IsInPvEScene = _isPvE;
            {
                // The shadow is added for every character, whatever the PvE flag.
                GameObject shadowObject = GameObject.Instantiate(mCharacterShadowPrefab) as GameObject;
                shadowObject.name = ClientDefine.CHARACTER_SHADOW_OBJECT_NAME;
                shadowObject.transform.parent = charObj.transform;
                shadowObject.transform.localRotation = Quaternion.Euler(ClientDefine.SHADOW_ROTATION);
                shadowObject.transform.localPosition = ClientDefine.SHADOW_POSITION;
                shadowObject.transform.localScale = ClientDefine.SHADOW_SCALE;
            }

            // Only add selection object for friend army
            // Add selection object based on character profession
            if (_isEnemy == false && _proType != ProfessionType.ProfessionType_Invalid)
            {
                string cardPlate = ClientDefine.GetSelectionPrefabName(_proType);
                // Only friendly characters with a valid profession get a plate. The indexer throws
                // if the plate prefab for that profession was not loaded.
                GameObject selObject = GameObject.Instantiate(mCharSelectionPrefabs[cardPlate]) as GameObject;
                selObject.name = ClientDefine.CHARACTER_SELECTION_OBJECT_NAME;
                selObject.transform.parent = charObj.transform;
                selObject.transform.localRotation = Quaternion.identity;
                selObject.transform.localScale = ClientDefine.SELECTION_SCALE;
                selObject.transform.localPosition = ClientDefine.SELECTION_POSITION;
            }
            
            // Add target mark
            if (_isPvE)
            {
                // Only PvE scenes get an aim mark, chosen by side, and its renderer starts
                // disabled.
                GameObject targetObject = GameObject.Instantiate(_isEnemy ? mEnemyAimPrefab : mFriendAimPrefab) as GameObject;
                targetObject.name = ClientDefine.CHARACTER_TARGET_OBJECT_NAME;
                targetObject.transform.parent = charObj.transform;
                targetObject.transform.localRotation = Quaternion.identity;
                targetObject.transform.localPosition = ClientDefine.TARGETMARK_POSITION;
                targetObject.transform.localScale = ClientDefine.TARGETMARK_SCALE;
                targetObject.GetComponent<MeshRenderer>().enabled = false;
            }

            // The tag marks the side, using the same enemy flag that chose the facing and the aim
            // prefab.
            charObj.tag = _isEnemy == true ? ClientDefine.TAG_ENEMY_CHARACTER : ClientDefine.TAG_ARMY_CHARACTER;
            charCtrl.AddShaderTypeToModel(PMShaderManager.EShaderType.Normal);
            return charObj;
        }
        
        /// <summary>
        /// 创建特效对象
        /// </summary>
        public GameObject CreateEffectObject(string _effectName, float _duration = 0)
        {
            // Effects come only from mDynamicRes. A missing path logs an error and returns null,
            // and every caller skips a null result.
            GameObject prefab = null;
            if(!mDynamicRes.TryGetValue(_effectName, out prefab))
            {
                Debug.LogError("Effect not loaded:"+ _effectName);
                return null;
            }

            GameObject effectObj = GameObject.Instantiate(prefab) as GameObject;
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
            effectObj.transform.localPosition = Vector3.zero;

            // With the default duration of 0 the instance is never auto-destroyed, which the
            // looped buff effects rely on; any other duration schedules its destruction.
            if(Mathf.Abs( _duration ) > float.Epsilon)
            {
                GameObject.Destroy(effectObj, _duration);
            }

            return effectObj;
        }

        /// <summary>
        /// Subscribed per character in OnFightActorEnter. The attach point comes from
        /// BLOCK_EFFECT_NAME, while the instance comes from mCharBlockEffectPrefab.
        /// </summary>
        protected void OnCharacterBlock(PMCharacterController _charCtrl)
        {
            GameObject effectObj = GameObject.Instantiate( mCharBlockEffectPrefab ) as GameObject;
            GameObject.Destroy(effectObj, ClientDefine.CHARACTER_BLOCKING_DURATION);
            PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(ClientDefine.BLOCK_EFFECT_NAME);
            _charCtrl.AttachNonLoopEffectToCharacterModel(effectObj, effectType);
        }

        protected virtual void OnAppReturn()
        {
            Debug.WriteLine("BattleTask.OnAppReturn");
        }

        /// <summary>
        /// A time scale of 0 stops scaled time, and with it the logic ticks driven from it.
        /// </summary>
        protected virtual void PauseGame()
        {
            Debug.WriteLine("BattleTask.PauseGame");
            Time.timeScale = 0.0f;
        }

        protected virtual void ResumeGame()
        {
            Debug.WriteLine("BattleTask.ResumeGame");
            // Resuming restores the scale from mCurrentBattleSpeed rather than the value that was
            // active before the pause.
            UpdateBattleTimeScale();
        }

        /// <summary>
        /// Returns null here, which OnFightActorEnter would dereference, so a derived task has to
        /// override it.
        /// </summary>
        protected virtual GameObject OnCreateCharacterObject(FightActor actor)
        {
            return null;
        }

        protected virtual void OnPostFightActorEnter(FightActor actor, PMCharacterController charCtrl)
        {

        }

        protected virtual void OnPostFightActorDead(FightActor fightActor)
        {

        }

        /// <summary>
        /// Pairs where either actor is null are ignored; an override that skips this base call
        /// leaves mSubstituionActorIdDic empty.
        /// </summary>
        protected virtual void OnPostFightActorSubstitute(FightActor deadFightActor, FightActor substitutionFightActor)
        {
            if (deadFightActor == null || substitutionFightActor == null)
                return;

            // The indexer is used instead of Add, so a repeated substitution for the same id
            // overwrites the previous one.
            mSubstituionActorIdDic[deadFightActor.ActorId] = substitutionFightActor.ActorId;
        }

        protected virtual void OnPostFightActorOnHit( FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical )
        {
        }

        protected virtual void OnPostFightActorOnDodge( FightActor srcActor, ProcessSource source )
        {
        }

        protected virtual void OnPostFightActorOnHitByBuf( FightBuf buf, int damage)
        {
        }

        protected virtual void OnPostFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal)
        {
        }

        protected virtual void OnPostFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
        }

        protected virtual void OnPostFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal)
        {
        }

        protected virtual void OnPostFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
        }

        protected virtual void OnPostBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor)
        {
        }

        /// <summary>
        /// 被动持续技能的buff产生特效表现
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="buf"></param>
        /// 
        private void AttachBuffEffectToCharacterModel(FightActor actor, FightBuf buf)
        {
            // Try attach to mesh
            PMCharacterController charCtrl = GetCharacterControllerWithActorId(buf.OwnerActor.ActorId);

            // 左表配置了开始Attach特效的时候，需要在被击中的那一刻附加掉这个特效
            if (buf.BufInfo.AttachStartEffectRes != null)
            {
                // The start effect is timed and plays once when the buf is attached.
                GameObject goObj = CreateEffectObject( buf.BufInfo.AttachStartEffectRes, ClientDefine.CHARACTER_BUFF_EFFECT_DURATION );
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(buf.BufInfo.AttachStartEffectRes);
                    charCtrl.AttachNonLoopEffectToCharacterModel(goObj, effectType);
                }
            }

            // 左表配置了Attach特效的时候，需要在被击中的那一刻附加掉这个特效
            if (buf.BufInfo.AttachingEffectRes != null)
            {
                // A duration of 0 keeps this instance alive until
                // DettachLoopEffectFromCharacterModel removes it by the same resource path.
                GameObject goObj = CreateEffectObject( buf.BufInfo.AttachingEffectRes, 0.0f);
                if (goObj != null)
                {
                    PMCommonUtility.EffectAttachType effectType = PMCommonUtility.GetEffectAttachTypeFromAssetPath(buf.BufInfo.AttachingEffectRes);
                    charCtrl.AttachLoopEffectToCharacterModel(goObj, buf.BufInfo.AttachingEffectRes, effectType);
                }
            }

            // 很多buff的颜色赋予机制完全重复，故在CharacterController层面上处理
            if (buf.BufInfo.SkinCollorRGB)
                charCtrl.AddShaderTypeToModel(PMShaderManager.EShaderType.Buff);
        }

        #endregion
    }   // end of 'BattleTask'
}   // end of 'namespace'
