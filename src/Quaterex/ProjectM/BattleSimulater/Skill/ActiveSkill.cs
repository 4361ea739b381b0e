/*
 * Runs one fighter's skill in the battle simulation. OnStart spends the skill's cost through the
 * battle, marks the skill as casting and fills the nested TargetCtx with targets. OnTick then
 * drives the local processes the skill started, and the skill passes two end points: cast end when
 * no local process remains, and skill end when no global process remains either. Processes report
 * back through the ProcessSource callbacks, which forward start, end and cancel to the battle
 * listener and register or remove global processes with the battle. Subclasses use the protected
 * helpers to roll hit and critical, compute damage and apply bufs or knockback on hit.
 */
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    /// <summary>
    /// The two flags IsSkillCastEnd and IsSkillEnd make up the skill's state. Both true means idle.
    /// Both false means casting. Cast end true with skill end false means only global processes
    /// still run.
    /// </summary>
    public class ActiveSkill : ProcessSource
    {
        protected ConfActiveSkillInfo m_confActiveSkillInfo = null;
        protected FightActor m_ownerFightActor = null;
        protected BattleBase m_battle = null;

        /// <summary>
        /// Local processes: ticked by OnTick and removed from this list only when OnTick drains
        /// m_endedProcessList.
        /// </summary>
        protected List<ProcessBase> m_processList = new List<ProcessBase>();
        /// <summary>
        /// Local processes that reported their end. Removal from m_processList waits for the drain
        /// in OnTick, so the list is never changed inside OnProcessEnd.
        /// </summary>
        protected List<ProcessBase> m_endedProcessList = new List<ProcessBase>();
        /// <summary>
        /// Global processes are also registered with the battle on start. This class never ticks
        /// them; they only leave this list through OnProcessEnd or OnCancel.
        /// </summary>
        protected List<ProcessBase> m_globalProcessList = new List<ProcessBase>();

        /// <summary>
        /// Set by OnStart and cleared by OnSkillEnd. TargetCtx reads m_preferTarget directly when
        /// choosing targets for the Single target type.
        /// </summary>
        protected FightActor m_preferTarget = null;
        protected int m_direction = 0;

        protected TargetCtx m_targetCtx = null;
        public ConfActiveSkillInfo ConfActiveSkillInfo { get { return m_confActiveSkillInfo; } }
        public int Cost { get { return m_confActiveSkillInfo.Cost; } }
        /// <summary>
        /// The same TargetCtx instance is exposed for the skill's whole life, so its stored target
        /// list is reused across casts.
        /// </summary>
        public TargetCtx TargetCtxx { get { return m_targetCtx; } }

        public bool IsSkillCastEnd { get; protected set; }
        public bool IsSkillEnd { get; protected set; }

        /// <summary>
        /// rangeMulti is handed to TargetCtx, where GetRadius scales the radius by it; the default
        /// 0 leaves the radius unchanged.
        /// </summary>
        public ActiveSkill(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti = 0)
        {
            m_confActiveSkillInfo = confSkillInfo;
            m_ownerFightActor = ownerFightActor;
            m_battle = battle;
            // Starting with both flags true puts the skill in the idle state, so the first OnStart
            // passes its IsSkillCastEnd check.
            IsSkillCastEnd = true;
            IsSkillEnd = true;
            m_targetCtx = new TargetCtx(this, confSkillInfo, ownerFightActor, battle, rangeMulti);
        }

        /// <summary>
        /// Start and event callbacks forward to protected virtual methods that subclasses can
        /// override, while end and cancel are handled only here.
        /// </summary>
        void ProcessSource.OnProcessStart(ProcessBase process)
        {
            OnProcessStart(process);
        }

        void ProcessSource.OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            OnProcessEvent(process, eventType, index);
        }

        void ProcessSource.OnProcessEnd(ProcessBase process)
        {
            {   // 广播ProcessEnd事件
                if (m_battle.Listener != null)
                {
                    try
                    {
                        // An exception from the listener is caught and written to debug output, so
                        // the list and battle bookkeeping below still runs.
                        m_battle.Listener.OnFightActorProcessEnd(m_ownerFightActor, process);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.ToString());
                    }
                }
            }

            // A global process is removed from both this skill and the battle. The skill ends only
            // when that removal succeeded and no local or global process is left, so a second end
            // report for the same process does nothing.
            if (process.IsGlobal())
            {
                if (m_globalProcessList.Remove(process))
                {
                    m_ownerFightActor.Battle.RemoveGlobalProcess(process);
                    if (m_processList.Count == 0 && m_globalProcessList.Count == 0)
                    {   // 结束时只要判断是global的
                        OnSkillEnd();
                    }
                }
            }
            else
            {
                // A local process is only queued here; OnTick removes it from m_processList after
                // its tick loop, and the cast-end and skill-end checks happen there.
                m_endedProcessList.Add(process);
            }
        }

        /// <summary>
        /// Cancel only broadcasts. The lists are emptied by OnCancel, which cancels every process
        /// itself.
        /// </summary>
        void ProcessSource.OnProcessCancel(ProcessBase process)
        {
            {   // 广播ProcessCancel事件
                if (m_battle.Listener != null)
                {
                    try
                    {
                        m_battle.Listener.OnFightActorProcessCancel(m_ownerFightActor, process);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.ToString());
                    }
                }
            }
        }

        public virtual bool OnStart(int direction, FightActor preferTarget = null)
        {
            return ActiveSkillOnStartImpl(direction, preferTarget);
        }

        /// <summary>
        /// Both refusals happen before any state changes, so a refused start leaves the flags,
        /// direction and prefer target as they were. Only IsSkillCastEnd is checked, so a new cast
        /// may start while global processes from the previous cast are still running.
        /// </summary>
        protected bool ActiveSkillOnStartImpl(int direction, FightActor preferTarget = null)
        {
            Debug.WriteLine(string.Format("Skill={0}:{1} OnStart Owner={2} ActorId={3}",
                                            m_confActiveSkillInfo.SkillType, m_confActiveSkillInfo.SkillName,
                                            m_ownerFightActor.Name, m_ownerFightActor.ActorId), "SKILL");

            if (!IsSkillCastEnd)
                return false;
            // The cost is spent only after the cast-end check passes, so a skill that is still
            // casting is refused without spending its cost.
            if (!DecreaseSkillBall())
                return false;

            IsSkillCastEnd = false;
            IsSkillEnd = false;
            m_preferTarget = preferTarget;
            m_direction = direction;

            // Targets stored here stay in TargetCtx until OnSkillEnd clears them or a later
            // CalcTargets replaces them.
            if (NeedCalcTargetCtx())
                m_targetCtx.CalcTargets();

            return true;
        }

        /// <summary>
        /// Cancels every local and global process, empties both lists and then forces the skill
        /// end, which also resets the cast flag.
        /// </summary>
        public virtual void OnCancel()
        {
            foreach (ProcessBase process in m_processList)
            {
                process.OnCancel();
            }
            m_processList.Clear();

            foreach (ProcessBase process in m_globalProcessList)
            {
                process.OnCancel();
            }
            m_globalProcessList.Clear();

            OnSkillEnd();
        }



        /// <summary>
        /// Each tick runs every local process, then drains the ended queue, then checks the two end
        /// points. Example: a cast with one local and one global process whose local process ends
        /// this tick reaches cast end now, and reaches skill end only when the global one reports
        /// its end. When the skill is idle, both end methods return at once because their flags are
        /// already true.
        /// </summary>
        public virtual void OnTick(int detalTime)
        {
            for (int index = 0; index < m_processList.Count; ++index)
            {
                ProcessBase process = m_processList[index];
                process.OnTick(detalTime);
            }

            // The queue is drained from the front. A process queued but not present in
            // m_processList is simply dropped from the queue.
            while (m_endedProcessList.Count != 0)
            {
                ProcessBase process = m_endedProcessList[0];
                m_processList.Remove(process);
                m_endedProcessList.RemoveAt(0);
            }

            if (m_processList.Count == 0)
            {
                OnSkillCastEnd();
            }

            if (m_processList.Count == 0 && m_globalProcessList.Count == 0)
            {
                OnSkillEnd();
            }
        }

        /// <summary>
        /// Runs once per cast; later calls return because the flag is already set.
        /// </summary>
        protected virtual void OnSkillCastEnd()
        {
            if (IsSkillCastEnd)
                return;

            IsSkillCastEnd = true;
        }

        /// <summary>
        /// Clears the per-cast state and sets both flags. Ending through cancel or a global
        /// process's end therefore also closes the cast. A repeat call returns early.
        /// </summary>
        protected virtual void OnSkillEnd()
        {
            if (IsSkillEnd)
                return;

            m_direction = 0;
            m_preferTarget = null;
            m_targetCtx.ClearTargetsStored();
            IsSkillEnd = true;
            IsSkillCastEnd = true;
        }

        /// <summary>
        /// Hook for subclasses when the casting process first triggers; the default applies the
        /// owner's self bufs for active skills.
        /// </summary>
        protected virtual void OnCasttingProcessFirstTriger()
        {
            // 触发角色身上的 技能触发后buf处理
            ExecuteFightBufAttachBuf2SelfOnActiveSkill();
        }

        /// <summary>
        /// Local processes may start only while casting, and a local start after cast end throws.
        /// Global processes may start at any time, and are added to the battle here; the matching
        /// removal is in OnProcessEnd.
        /// </summary>
        protected virtual void OnProcessStart(ProcessBase process)
        {
            if (IsSkillCastEnd && !process.IsGlobal())
                throw new LocalProcessWhenSkillCastEndException(string.Empty, process, this);

            {   // 广播ProcessStart事件
                if (m_battle.Listener != null)
                {
                    try
                    {
                        m_battle.Listener.OnFightActorProcessStart(m_ownerFightActor, process);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex.ToString());
                    }
                }
            }

            if (process.IsGlobal())
            {
                m_battle.AddGlobalProcess(process);
            }
        }

        protected virtual void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
        }

        /// <summary>
        /// Random.Next(ConstDefine.PerMyriad) yields 0 up to PerMyriad minus one, so a hitRate of
        /// zero or less never hits and one of PerMyriad or more always hits. The hit bonus is read
        /// against destActor, and dodge comes from the target alone.
        /// </summary>
        protected bool CalcIsHit(FightActor destActor)
        {
            int hitRate = Formula.CalcHitRate(
                                        m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_HitAdd, destActor),
                                        destActor.GetPropertiesById(PropertiesId.PropertiesId_DodgeAdd));

            return m_battle.Random.Next(ConstDefine.PerMyriad) < hitRate;
        }

        /// <summary>
        /// Attack, the flat damage bonus and the multiplicative damage bonus are read with
        /// destActor in view. The active-skill bonus and critical multiplier come from the owner
        /// alone, and defence and every reduction come from destActor. critical is only passed
        /// through; callers roll it with CalcIsCritical first.
        /// </summary>
        protected virtual int CalcSkillDamage(FightActor destActor, bool critical = false)
        {
            int damage = Formula.CalcDamage(
                                       m_ownerFightActor.CalcAttackFinalWithTarget(destActor),                                 // 攻击力
                                       m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_DamageAdd, destActor),           // 平加法伤害加成
                                       m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_DamageMulti, destActor),         // 平乘法伤害加成
                                       m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageMultiOnActiveSkill),    // 主动技能伤害加成
                                       m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_CriticalDamageMulti),         // 暴击伤害倍数
                                       LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InitCriticalDamageMulti).Value,       // 暴击伤害基本倍数*10000
                                       m_confActiveSkillInfo.IsActiveSkill,                                                        // 是否主动技能
                                       critical,
                                       GetSkillPower(),                                                                             // 技能威力*10000
                                       destActor.CalcDefendFinal(),                                                                 // 防御力
                                       destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvMuiti),             // 乘法伤害减免
                                       destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvMultiOnActiveSkill),            // 主动技能减伤
                                       destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvAdd));          // 平伤害减免
            return damage;
        }

        /// <summary>
        /// The owner supplies the power for this skill object; subclasses may override to use
        /// another value.
        /// </summary>
        protected virtual int GetSkillPower()
        {
            return m_ownerFightActor.GetSkillPower(this);
        }

        /// <summary>
        /// Uses the same roll as CalcIsHit, against the final rate that Formula builds from the
        /// base and added critical rates.
        /// </summary>
        protected bool CalcIsCritical(FightActor destActor)
        {
            int criticalRate = Formula.CalcCriticalFinal(
                                m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_CriticalRate, destActor),
                                m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_CriticalRateAdd, destActor));

            return m_battle.Random.Next(ConstDefine.PerMyriad) < criticalRate;
        }

        /// <summary>
        /// Applies only to skills configured as active. Every self-attach buf on the owner rolls
        /// separately, so several new bufs can land from one trigger. Each new buf is attached to
        /// the owner itself, with the owner as source. The foreach casts each element to
        /// FightBufAttachBuf2SelfOnActiveSkill.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2SelfOnActiveSkill()
        {
            if (!this.IsActiveSkill())
                return;

            List<FightBuf> bufList = m_ownerFightActor.GetAllBufByBufType(BufTemplateType.BufTemplateType_AttachBuf2SelfOnActiveSkill);
            if (bufList.Count == 0)
                return;

            foreach (FightBufAttachBuf2SelfOnActiveSkill buf in bufList)
            {
                UInt16 newBufId = buf.GetBufIdWithRate();
                if (newBufId != ConstDefine.BufIdInvalid)
                {
                    m_ownerFightActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, newBufId);
                }
            }
        }

        /// <summary>
        /// Runs only when the skill is not configured as active. Only the first buf of this type on
        /// the owner is rolled, and a success attaches the new buf to destActor.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnCritcalAttack(FightActor destActor)
        {
            if (!this.IsActiveSkill())
            {
                FightBufAttachBuf2TargetOnCritcalAttack buf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_AttachBuf2TargetOnCritcalAttack) as FightBufAttachBuf2TargetOnCritcalAttack;
                if (buf != null)
                {
                    UInt16 newBufId = buf.GetBufIdWithRate();
                    if (newBufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, newBufId);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for skills that are neither configured as active nor of the heal type, and
        /// rolls only the owner's first buf of this type.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnNormalAttack(FightActor destActor)
        {
            if(!this.IsActiveSkill() && ConfActiveSkillInfo.SkillType != ActiveSkillType.ActiveSkillType_Heal)
            {
                FightBufAttachBuf2TargetOnNormalAttack buf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_AttachBuf2TargetOnNormalAttack) as FightBufAttachBuf2TargetOnNormalAttack;
                if(buf != null)
                {
                    UInt16 newBufId = buf.GetBufIdWithRate();
                    if(newBufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, newBufId);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for skills configured as active, and rolls only the owner's first buf of this
        /// type.
        /// </summary>
        protected void ExecuteFightBufAttachBuf2TargetOnActiveSkill(FightActor destActor)
        {
            if(this.IsActiveSkill())
            {
                FightBufAttachBuf2TargetOnActiveSkill buf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_AttachBuf2TargetOnActiveSkill) as FightBufAttachBuf2TargetOnActiveSkill;
                if (buf != null)
                {
                    UInt16 newBufId = buf.GetBufIdWithRate();
                    if(newBufId != ConstDefine.BufIdInvalid)
                    {
                        destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, newBufId);
                    }
                }
            }
        }

        public bool IsActiveSkill()
        {
            return m_confActiveSkillInfo.IsActiveSkill;
        }

        public bool IsRangeSkill
        {
            get
            {
                return m_confActiveSkillInfo.IsRangeSkill;
            }
        }

        /// <summary>
        /// The battle decides whether the owner can pay the configured cost and deducts it. A false
        /// result makes ActiveSkillOnStartImpl refuse the start.
        /// </summary>
        protected bool DecreaseSkillBall()
        {
            int cost = m_confActiveSkillInfo.Cost;
            return m_battle.DecreaseSkillBall(m_ownerFightActor, cost, false);
        }

        public bool IsInvincibleInCasting()
        {
            return m_confActiveSkillInfo.IsInvincibleInCasting;
        }


        /// <summary>
        /// process.OnStart runs before the process joins a list. The process then goes to the
        /// global or local list according to IsGlobal, so OnCancel and the end checks find it in
        /// exactly one of them.
        /// </summary>
        protected void StartProcess(ProcessBase process)
        {
            process.OnStart();
            if (process.IsGlobal())
                m_globalProcessList.Add(process);
            else
                m_processList.Add(process);
        }

        /// <summary>
        /// The type comes from the overridable GetCastingProcessType, and this skill is the process
        /// source, so its callbacks return here.
        /// </summary>
        protected ProcessBase CreateCastingProcess()
        {
            return ProcessFactory.CreateProcess(m_ownerFightActor, this, this.GetCastingProcessType(), null);
        }

        protected virtual FightProcessType GetCastingProcessType()
        {
            return m_confActiveSkillInfo.CastingProcessType;
        }

        /// <summary>
        /// Subclasses return false to skip computing targets in OnStart.
        /// </summary>
        protected virtual bool NeedCalcTargetCtx()
        {
            return true;
        }

        /// <summary>
        /// On-hit effects run in a fixed order: the target bufs from the owner, the skill's own
        /// buf, then knockback. The first two helpers are gated on opposite values of
        /// IsActiveSkill, so at most one of them can apply a buf.
        /// </summary>
        protected virtual void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
        {
            ExecuteFightBufAttachBuf2TargetOnActiveSkill(destActor);
            ExecuteFightBufAttachBuf2TargetOnNormalAttack(destActor);

            // The skill's buf needs a valid id and a roll below BufAttachChance, on the same scale
            // as the hit roll.
            if (m_confActiveSkillInfo.BufId != ConstDefine.BufIdInvalid && m_battle.Random.Next(ConstDefine.PerMyriad) < m_confActiveSkillInfo.BufAttachChance)
            {
                destActor.OnProcessEventOnAttachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
            }

            // Knockback is applied only when a distance is configured, and it passes the
            // configured lay-down time with it.
            if (m_confActiveSkillInfo.KnockbackDistance != 0)
            {
                destActor.OnProcessEventOnKnockBack(m_ownerFightActor, this, m_confActiveSkillInfo.KnockbackDistance, m_confActiveSkillInfo.KnockbackLayDownTime);
            }
        }

        #region TargetCtx

        /// <summary>
        /// Offers three families per target type. CalcTargets fills the stored list and then sorts
        /// and clips it, CalcPossibleTargets fills a caller's list without sorting or clipping, and
        /// CheckHasPossibleTargets only answers whether any target exists. For Single and
        /// Roundness, TargetParam1 is the radius. For the rect types, TargetParam1 is the X offset,
        /// TargetParam2 the width and TargetParam3 the height.
        /// </summary>
        public class TargetCtx
        {
            protected ActiveSkill m_skill = null;
            protected ConfActiveSkillInfo m_confActiveSkillInfo = null;
            protected FightActor m_ownerFightActor = null;
            protected BattleBase m_battle = null;
            protected List<FightActor> m_targetList = new List<FightActor>();
            /// <summary>
            /// Battle time of the last CalcTargets; it keeps target calculation to at most once per
            /// battle time value.
            /// </summary>
            int m_lastCalcTargetCtxTime = 0;
            /// <summary>
            /// Radius scale applied in GetRadius as radius times this value divided by 10000.
            /// </summary>
            private int m_rangeMulti = 0;

            public TargetCtx(ActiveSkill skill, ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti)
            {
                m_skill = skill;
                m_confActiveSkillInfo = confSkillInfo;
                m_ownerFightActor = ownerFightActor;
                m_battle = battle;
                m_rangeMulti = rangeMulti;
            }

            // param: checkEnemyLocationXRange--选择敌人位置范围，只有 TargetOffsetRect 生效
            public bool CheckHasTarget(bool includeInvisible = true, Vector2D? checkEnemyLocationXRange = null)
            {
                // Unknown target types fall through to false. includeInvisible and the X range
                // affect only the SelfOffsetRect check.
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Self:
                        return CheckHasPossibleTargetsSelf();
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                        return CheckHasPossibleTargetsSingle();
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        return CheckHasPossibleTargetsRoundness();
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        return CheckHasPossibleTargetsSelfOffsetRect(includeInvisible, checkEnemyLocationXRange);
                    case ActiveSkillTargetType.ActiveSkillTargetType_WorldOffsetRect:
                        return CheckHasPossibleTargetsWorldOffsetRect();
                    case ActiveSkillTargetType.ActiveSkillTargetType_All:
                        return CheckHasPossibleTargetsAll();
                }
                return false;
            }

            public List<FightActor> GetPossibleTargets()
            {
                // A fresh list is built on each call and the stored list is untouched. It is
                // neither sorted nor clipped, so it can hold more than TargetCountMax actors; an
                // unknown type gives an empty list.
                List<FightActor> targetList = new List<FightActor>();
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Self:
                        CalcPossibleTargetsSelf(targetList);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                        CalcPossibleTargetsSingle(targetList);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        CalcPossibleTargetsRoundness(targetList);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        CalcPossibleTargetsSelfOffsetRect(targetList);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_WorldOffsetRect:
                        CalcPossibleTargetsWorldOffsetRect(targetList);
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_All:
                        CalcPossibleTargetsAll(targetList);
                        break;
                }
                return targetList;
            }

            public void CalcTargets()
            {
                // A call at a battle time not later than the last calculation returns at once and
                // leaves the stored targets as they are.
                if (m_lastCalcTargetCtxTime >= m_battle.CurrTime)
                    return;

                m_lastCalcTargetCtxTime = m_battle.CurrTime;
                if (m_targetList.Count != 0)
                {
                    ClearTargetsStored();
                }

                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Self:
                        CalcTargetsSelf();
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                        CalcTargetsSingle();
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        CalcTargetsRoundness();
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        CalcTargetsSelfOffsetRect();
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_WorldOffsetRect:
                        CalcTargetsWorldOffsetRect();
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_All:
                        CalcTargetsAll();
                        break;
                }
            }

            public void RecalcTargets()
            {
                // Under the same time condition CalcTargets also clears the stored list itself, so
                // this has the same effect as calling CalcTargets.
                if (m_lastCalcTargetCtxTime < m_battle.CurrTime)
                {
                    ClearTargetsStored();
                    CalcTargets();
                }
            }

            #region CalcTargets

            void CalcTargetsSelf()
            {
                if (!m_ownerFightActor.IsDead)
                {
                    m_targetList.Add(m_ownerFightActor);
                }
            }

            void CalcTargetsSingle()
            {
                // The prefer target is used alone when it is alive and strictly closer than the
                // radius plus its collision radius. Example: with radius 300 and collision radius
                // 50, a distance of 349 selects it, while 350 falls back to every actor in range.
                // That fallback is limited only by TargetCountMax.
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < GetRadius() + m_skill.m_preferTarget.CollisionRadius)
                    {
                        m_targetList.Add(m_skill.m_preferTarget);
                        return;
                    }
                }
                GetFightActorInRadius(GetRadius(), m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            void CalcTargetsRoundness()
            {
                GetFightActorInRadius(GetRadius(), m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            void CalcTargetsSelfOffsetRect()
            {
                Vector2D rectCenter = m_ownerFightActor.CurrLocation;
                // The X offset is multiplied by the owner team's entry in TeamDirections, so the
                // rect's side of the owner is mirrored per team by that table.
                rectCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];
                GetFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            void CalcTargetsWorldOffsetRect()
            {
                // The centre of the world rect is taken from the offset alone, not from the
                // owner's position, and Y is left at its default.
                Vector2D rectCenter = new Vector2D()
                {
                    X = (m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId]),
                };
                GetFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_targetList, m_confActiveSkillInfo.Target2Friend);
                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            void CalcTargetsAll()
            {
                if (m_confActiveSkillInfo.Target2Friend)
                {
                    // The team list is added as returned, with no IsDead filter here, unlike
                    // CalcPossibleTargetsAll. The enemy side is chosen by EnemyTeamId.
                    m_targetList.AddRange(m_battle.GetTeamActorList(m_ownerFightActor.TeamId));
                }
                else
                {
                    m_targetList.AddRange(m_battle.GetTeamActorList(m_ownerFightActor.EnemyTeamId));
                }

                SortTargetList(m_targetList);
                ClipTargetList(m_targetList);
            }

            #endregion

            #region CalcPossibleTargets

            /// <summary>
            /// These helpers select actors with the same rules as the CalcTargets versions but
            /// write into the caller's list and skip sorting and clipping.
            /// </summary>
            void CalcPossibleTargetsSelf(List<FightActor> targetList)
            {
                if (!m_ownerFightActor.IsDead)
                {
                    targetList.Add(m_ownerFightActor);
                }
            }

            void CalcPossibleTargetsSingle(List<FightActor> targetList)
            {
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < GetRadius() + m_skill.m_preferTarget.CollisionRadius)
                    {
                        targetList.Add(m_skill.m_preferTarget);
                        return;
                    }
                }
                GetFightActorInRadius(GetRadius(), targetList, m_confActiveSkillInfo.Target2Friend);
            }

            void CalcPossibleTargetsRoundness(List<FightActor> targetList)
            {
                GetFightActorInRadius(GetRadius(), targetList, m_confActiveSkillInfo.Target2Friend);
            }

            void CalcPossibleTargetsSelfOffsetRect(List<FightActor> targetList)
            {
                Vector2D rectCenter = m_ownerFightActor.CurrLocation;
                // Same centre and size as in CalcTargetsSelfOffsetRect.
                rectCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];
                GetFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, targetList, m_confActiveSkillInfo.Target2Friend);
            }

            void CalcPossibleTargetsAll(List<FightActor> targetList)
            {
                // Dead actors are skipped here, one by one, from the chosen team.
                if (m_confActiveSkillInfo.Target2Friend)
                {
                    foreach (FightActor fightActor in m_battle.GetTeamActorList(m_ownerFightActor.TeamId))
                    {
                        if (!fightActor.IsDead)
                        {
                            targetList.Add(fightActor);
                        }
                    }
                }
                else
                {
                    foreach (FightActor fightActor in m_battle.GetTeamActorList(m_ownerFightActor.EnemyTeamId))
                    {
                        if (!fightActor.IsDead)
                        {
                            targetList.Add(fightActor);
                        }
                    }
                }
            }

            void CalcPossibleTargetsWorldOffsetRect(List<FightActor> targetList)
            {
                Vector2D rectCenter = new Vector2D()
                {
                    X = (m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId]),
                };
                GetFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, targetList, m_confActiveSkillInfo.Target2Friend);
            }

            #endregion

            #region CheckHasTarget

            bool CheckHasPossibleTargetsSelf()
            {
                // The Self type has a target exactly when the owner is alive.
                return !m_ownerFightActor.IsDead;
            }

            bool CheckHasPossibleTargetsSingle()
            {
                // Same prefer-target distance test as CalcTargetsSingle, returning before any
                // radius scan.
                if (m_skill.m_preferTarget != null && !m_skill.m_preferTarget.IsDead)
                {
                    int distance = Vector2D.Distance(m_skill.m_preferTarget.CurrLocation, m_ownerFightActor.CurrLocation);
                    if (distance < GetRadius() + m_skill.m_preferTarget.CollisionRadius)
                    {
                        return true;
                    }
                }
                return CheckFightActorInRadius(GetRadius(), m_confActiveSkillInfo.Target2Friend);
            }

            bool CheckHasPossibleTargetsRoundness()
            {
                return CheckFightActorInRadius(GetRadius(), m_confActiveSkillInfo.Target2Friend);
            }

            bool CheckHasPossibleTargetsSelfOffsetRect(bool includeInvisible, Vector2D? checkEnemyLocationXRange)
            {
                Vector2D rectCenter = m_ownerFightActor.CurrLocation;
                rectCenter.X += m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId];

                // 仅在敌人存在的时候选目标进行范围判断
                if (!checkEnemyLocationXRange.HasValue)
                    return CheckFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, includeInvisible, false, true);
                else
                    return CheckFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, includeInvisible, false, checkEnemyLocationXRange);
            }

            bool CheckHasPossibleTargetsAll()
            {
                if (m_confActiveSkillInfo.Target2Friend)
                {
                    // Only the list size is checked; dead actors in the list still count.
                    return m_battle.GetTeamActorList(m_ownerFightActor.TeamId).Count > 0;
                }
                else
                {
                    return m_battle.GetTeamActorList(m_ownerFightActor.EnemyTeamId).Count > 0;
                }
            }

            bool CheckHasPossibleTargetsWorldOffsetRect()
            {
                Vector2D rectCenter = new Vector2D()
                {
                    X = (m_confActiveSkillInfo.TargetParam1 * BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId]),
                };
                // The three false arguments bind to the bool overload: invisible actors are
                // excluded, and the grid check is off.
                return CheckFightActorInRect(rectCenter, m_confActiveSkillInfo.TargetParam2, m_confActiveSkillInfo.TargetParam3, m_confActiveSkillInfo.Target2Friend, false, false, false);
            }

            #endregion

            #region Utilities


            /// <summary>
            /// The Random case swaps each position with a random index over the whole list. The
            /// distance sorts use only the X distance to the owner. Every comparer breaks ties by
            /// ascending ActorId, giving a fixed order for equal keys.
            /// </summary>
            void SortTargetList(List<FightActor> actorList)
            {
                switch (m_confActiveSkillInfo.TargetSortType)
                {
                    case ActiveSkillTargetSortType.ActiveSkillTargetSortType_None:
                        break;
                    case ActiveSkillTargetSortType.ActiveSkillTargetSortType_Random:
                        for (int i = 0; i < actorList.Count; ++i)
                        {
                            int to = m_battle.Random.Next(actorList.Count);
                            FightActor tmp = actorList[i];
                            actorList[i] = actorList[to];
                            actorList[to] = tmp;
                        }
                        break;
                    case ActiveSkillTargetSortType.ActiveSkillTargetSortType_Near2Far:
                        actorList.Sort((a1, a2) =>
                        {
                            int x1 = Math.Abs(m_ownerFightActor.CurrLocation.X - a1.CurrLocation.X);
                            int x2 = Math.Abs(m_ownerFightActor.CurrLocation.X - a2.CurrLocation.X);
                            if (x1 > x2)
                                return 1;
                            else if (x1 < x2)
                                return -1;
                            else
                                return a1.ActorId - a2.ActorId;
                        });
                        break;
                    case ActiveSkillTargetSortType.ActiveSkillTargetSortType_Far2Near:
                        actorList.Sort((a1, a2) =>
                        {
                            int x1 = Math.Abs(m_ownerFightActor.CurrLocation.X - a1.CurrLocation.X);
                            int x2 = Math.Abs(m_ownerFightActor.CurrLocation.X - a2.CurrLocation.X);
                            if (x1 > x2)
                                return -1;
                            else if (x1 < x2)
                                return 1;
                            else
                                return a1.ActorId - a2.ActorId;
                        });
                        break;
                    case ActiveSkillTargetSortType.ActiveSkillTargetSortType_HpPercentLow2High:
                        actorList.Sort((a1, a2) =>
                        {
                            // HP share per ten thousand, computed in long so CurrHP times 10000
                            // cannot overflow int. Example: 350 of 1000 gives 3500 and 1200 of
                            // 4000 gives 3000, so the second actor sorts first.
                            int p1 = (int)(a1.CurrHP * 10000L / a1.MaxHP);
                            int p2 = (int)(a2.CurrHP * 10000L / a2.MaxHP);
                            if (p1 > p2)
                                return 1;
                            else if (p1 < p2)
                                return -1;
                            else
                                return a1.ActorId - a2.ActorId;
                        });
                        break;
                    default:
                        break;
                }
            }

            void ClipTargetList(List<FightActor> actorList)
            {
                // Keeps the leading TargetCountMax entries after sorting. Example: 5 targets with
                // a maximum of 3 removes 2 entries starting at index 3.
                if (actorList.Count > TargetCountMax)
                {
                    actorList.RemoveRange(TargetCountMax, actorList.Count - TargetCountMax);
                }
            }

            public List<FightActor> GetTargetsStored()
            {
                // Returns the stored list itself, so a caller holding it sees the
                // ClearTargetsStored and CalcTargets that later empty and refill it.
                return m_targetList;
            }

            public void ClearTargetsStored()
            {
                m_targetList.Clear();
            }

            public int GetRadius()
            {
                // The rect types use half of TargetParam3, the height. All uses int.MaxValue and
                // skips the scaling, and unlisted types get 0.
                int radius = 0;
                switch (m_confActiveSkillInfo.TargetType)
                {
                    case ActiveSkillTargetType.ActiveSkillTargetType_Single:
                        radius = m_confActiveSkillInfo.TargetParam1;
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_Roundness:
                        radius = m_confActiveSkillInfo.TargetParam1;
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect:
                        radius = m_confActiveSkillInfo.TargetParam3 / 2;
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_WorldOffsetRect:
                        radius = m_confActiveSkillInfo.TargetParam3 / 2;
                        break;
                    case ActiveSkillTargetType.ActiveSkillTargetType_All:
                        radius = int.MaxValue;
                        break;
                    default:
                        radius = 0;
                        break;
                }
                if (m_rangeMulti != 0 && m_confActiveSkillInfo.TargetType != ActiveSkillTargetType.ActiveSkillTargetType_All)
                {
                    // The product is taken in long before dividing so it cannot overflow int.
                    // Example: radius 300 with m_rangeMulti 5000 gives 300 + 150 = 450; a negative
                    // value shrinks the radius.
                    radius += (int)((long)radius * m_rangeMulti / 10000);
                }
                return radius;
            }

            void GetFightActorInRadius(int radius, List<FightActor> actorList, bool target2Friend, bool includeDeadTarget = false)
            {
                // For enemies, TeamId ^ 1 toggles the lowest bit, mapping team 0 to 1 and 1 to 0.
                int targetTeamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                m_battle.GetTeamActorList(targetTeamId).ForEach(elem =>
                    {
                        int radiusSum = elem.CollisionRadius + radius;
                        if (includeDeadTarget || !elem.IsDead)
                        {
                            // Comparing squared distances avoids a square root. The test is
                            // inclusive, so an actor whose edge touches the range counts, unlike
                            // the strict test for the prefer target.
                            if (Vector2D.DistancePow(m_ownerFightActor.CurrLocation, elem.CurrLocation) <= radiusSum * radiusSum)
                            {
                                actorList.Add(elem);
                            }
                        }
                    });
            }

            bool CheckFightActorInRadius(int radius, bool target2Friend, bool includeDeadTarget = false)
            {
                int targetTeamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                bool bResult = false;
                // return inside the lambda only ends the call for this element; ForEach keeps
                // going over the rest, and bResult stays true once set.
                m_battle.GetTeamActorList(targetTeamId).ForEach(elem =>
                {
                    int radiusSum = elem.CollisionRadius + radius;
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if(Vector2D.DistancePow(m_ownerFightActor.CurrLocation, elem.CurrLocation) <= radiusSum * radiusSum)
                        {
                            bResult = true;
                            return;
                        }
                    }
                });

                return bResult;
            }

            void GetFightActorInRect(Vector2D rectCenter, int xSize, int ySize, List<FightActor> actorList, bool target2Friend, bool includeDeadTarget = false)
            {
                int targetTeamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                m_battle.GetTeamActorList(targetTeamId).ForEach(elem =>
                    {
                        if (includeDeadTarget || !elem.IsDead)
                        {
                            Vector2D actorLocation = elem.CurrLocation;
                            // The gap from the actor's centre to the rectangle is computed per
                            // axis and clamped to 0 inside the rectangle, in tenths so half of an
                            // odd size stays exact. Example: centre X 100 with width 200, an actor
                            // at X 250 and Y 0, and height 100 give dx 500 and dy 0. The actor's
                            // collision radius of 60 gives r 600, so it is in.
                            long dx = Math.Max(Math.Abs(actorLocation.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                            long dy = Math.Max(Math.Abs(actorLocation.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                            long r = elem.CollisionRadius * 10;
                            if (dx * dx + dy * dy <= r * r)
                            {
                                actorList.Add(elem);
                            }
                        }
                    });
            }

            /// <summary>
            /// Like GetFightActorInRect, but it stops counting at the first match, can skip
            /// invisible actors, and with onlyInGrids ignores actors outside the battlefield grids.
            /// </summary>
            bool CheckFightActorInRect(Vector2D rectCenter, int xSize, int ySize, bool target2Friend, bool includeInvisible, bool includeDeadTarget = false, bool onlyInGrids = false)
            {
                int targetTeamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                bool bResult = false;
                m_battle.GetTeamActorList(targetTeamId).ForEach(elem =>
                {
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if (includeInvisible || elem.IsVisible())
                        {
                            if (onlyInGrids && !BattleFieldDefine.IsLocationInGrids(elem.CurrLocation))
                            {
                                return;
                            }
                            Vector2D actorLocation = elem.CurrLocation;
                            long dx = Math.Max(Math.Abs(actorLocation.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                            long dy = Math.Max(Math.Abs(actorLocation.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                            long r = elem.CollisionRadius * 10;
                            if (dx * dx + dy * dy <= r * r)
                            {
                                bResult = true;
                                return;
                            }
                        }
                    }
                });

                return bResult;
            }

            /// <summary>
            /// Its X range gives the inclusive bounds, with Value.X as the lowest and Value.Y as
            /// the highest allowed actor X; actors outside are skipped before the rect test.
            /// </summary>
            bool CheckFightActorInRect(Vector2D rectCenter, int xSize, int ySize, bool target2Friend, bool includeInvisible, bool includeDeadTarget = false, Vector2D? checkEnemyLocationXRange = null)
            {
                int targetTeamId = target2Friend ? m_ownerFightActor.TeamId : m_ownerFightActor.TeamId ^ 1;
                bool bResult = false;
                m_battle.GetTeamActorList(targetTeamId).ForEach(elem =>
                {
                    if (includeDeadTarget || !elem.IsDead)
                    {
                        if (includeInvisible || elem.IsVisible())
                        {
                            // 排除不在X轴范围内的敌人
                            if (elem.CurrLocation.X < checkEnemyLocationXRange.Value.X || elem.CurrLocation.X > checkEnemyLocationXRange.Value.Y)
                                return;

                            Vector2D actorLocation = elem.CurrLocation;
                            long dx = Math.Max(Math.Abs(actorLocation.X - rectCenter.X) * 10 - xSize * 10 / 2, 0);
                            long dy = Math.Max(Math.Abs(actorLocation.Y - rectCenter.Y) * 10 - ySize * 10 / 2, 0);
                            long r = elem.CollisionRadius * 10;
                            if (dx * dx + dy * dy <= r * r)
                            {
                                bResult = true;
                                return;
                            }
                        }
                    }
                });

                return bResult;
            }


            public int TargetCountMax
            {
                get
                {
                    // A configured maximum of zero or less means no limit.
                    return m_confActiveSkillInfo.TargetCountMax <= 0 ? int.MaxValue : m_confActiveSkillInfo.TargetCountMax;
                }
            }

            #endregion
        }
        #endregion
    }
}
