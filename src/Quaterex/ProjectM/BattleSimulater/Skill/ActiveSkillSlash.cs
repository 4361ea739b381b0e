/*
 * Runs a melee-style skill cast. OnStart locks onto the first stored target and, when
 * IsActiveSkill is false, rolls a critical that selects either the configured casting process or a
 * SlashCritical process. OnHit events with index 0 and 1 damage every stored target, each hit
 * rolled for dodge unless IsActiveSkill is true. Shooter and healer owners deal half damage unless
 * they carry a flag, a vampire buf heals the owner from damage dealt, and criticals add extra
 * bufs. The critical result from OnStart is shared by every hit of that cast.
 */
namespace  Quaterex.ProjectM.BattleSimulater.Skill
{
    using Quaterex.ProjectM.Config;
    using Quaterex.ProjectM.LogicData;
    using Quaterex.ProjectM.BattleSimulater.FightActorNs;

    using System.Collections.Generic;
    using Quaterex.ProjectM.BattleSimulater.Buf;
    using Quaterex.ProjectM.BattleSimulater.Process;
    
    public class ActiveSkillSlash : ActiveSkill
    {
        /// <summary>
        /// Critical result for the current cast, set once in OnStart and read by every later hit,
        /// the damage calculation and the buf step.
        /// </summary>
        protected bool m_isCritical;

        public ActiveSkillSlash(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangMulti = 0)
            : base(confSkillInfo, ownerFightActor, battle, rangMulti)
        {
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
            {
                return false;
            }

            // The first stored target, or null when the target context stored none; the casting
            // process gets it as its target.
            FightActor lockedActor = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];

            // When IsActiveSkill is true no critical is rolled and the cast is never critical.
            m_isCritical = IsActiveSkill() ? false : CalcIsCritical(lockedActor);
            if (!m_isCritical)
            {
                ProcessBase castingProcess = this.CreateCastingProcess();
                castingProcess.TargetActor = lockedActor;
                castingProcess.SetupBeforeStart(m_direction);
                this.StartProcess(castingProcess);
            }
            else
            {
                ProcessSlashCritical process = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_SlashCritical, null) as ProcessSlashCritical;
                process.TargetActor = lockedActor;
                process.SetupBeforeStart(m_direction);
                this.StartProcess(process);
            }

            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            // Indices 0 and 1 both deal damage, so a process raising two hits strikes each target
            // twice; higher indices do nothing.
            if (eventType == ProcessEventType.OnHit && index <= 1)
            {
                if (index == 0)
                {
                    // The first-cast hook fires only on index 0, so a second hit does not repeat
                    // it.
                    this.OnCasttingProcessFirstTriger();
                }

                List<FightActor> targets = TargetCtxx.GetTargetsStored();

                foreach (FightActor target in targets)
                {
                    // When IsActiveSkill is true the dodge roll is skipped and every target is
                    // hit.
                    if (this.IsActiveSkill() || this.CalcIsHit(target))
                    {
                        int damage = CalcSkillDamage(target, m_isCritical);

                        target.OnProcessEventOnHit(m_ownerFightActor, this, damage, m_isCritical);

                        // Called once per target hit, so striking three targets heals the owner
                        // three times.
                        this.ExecuteFightBufVampire(damage);

                        this.ExecuteAttachBufAndKnockBackWhenOnHit(target);
                    }
                    else
                    {
                        target.OnProcessEventOnDodge(m_ownerFightActor, this);
                    }
                }
            }
        }

        /// <summary>
        /// Integer division truncates the halved damage, so a base damage of 101 becomes 50.
        /// </summary>
        protected override int CalcSkillDamage(FightActor destActor, bool critical = false)
        {
            if (
                m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Shooter
                || m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Healer
                )
            {
                if (!m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_ShooterMeleeAttackMultiIgnore))
                {
                    return base.CalcSkillDamage(destActor, critical) / 2;
                }
            }

            return base.CalcSkillDamage(destActor, critical);
        }

        /// <summary>
        /// Does nothing when IsActiveSkill is true. Only the first vampire buf found is used, so
        /// several vampire bufs do not add up.
        /// </summary>
        private void ExecuteFightBufVampire(int damage)
        {
            if (!this.IsActiveSkill())
            {
                FightBufVampire vampireBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_Vampire) as FightBufVampire;
                if (vampireBuf == null) return;

                int healPercent = vampireBuf.HealPercent;

                // Integer arithmetic truncates the heal: 250 damage at 15 percent gives 3750 / 100
                // = 37.
                int healNumber = damage * healPercent / 100;
                m_ownerFightActor.OnProcessEventOnHeal(m_ownerFightActor, this, healNumber);
            }
        }

        protected override void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
        {
            // Critical-attack bufs are attached before the base on-hit bufs and knockback.
            if (m_isCritical)
            {
                this.ExecuteFightBufAttachBuf2TargetOnCritcalAttack(destActor);
            }

            base.ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
        }

        /// <summary>
        /// Accepts the configured casting type only when it is listed and falls back to Slash
        /// otherwise; SlashTwice is accepted here, while ShootToSky falls back to Slash.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType ret = FightProcessType.FightProcessType_Slash;

            switch (m_confActiveSkillInfo.CastingProcessType)
            {
                case FightProcessType.FightProcessType_Slash:
                case FightProcessType.FightProcessType_SlashCritical:
                case FightProcessType.FightProcessType_MultiSlash:
                case FightProcessType.FightProcessType_Shoot:
                case FightProcessType.FightProcessType_ShootCritical:
                case FightProcessType.FightProcessType_CastMagic:
                case FightProcessType.FightProcessType_Heal:
                case FightProcessType.FightProcessType_PowerMeleeAttack:
                case FightProcessType.FightProcessType_PowerRangeAttack:
                case FightProcessType.FightProcessType_SlashTwice:
                    ret = m_confActiveSkillInfo.CastingProcessType;
                    break;
                default:
                    break;
            }

            return ret;
        }
    }
}
