/*
 * Drops a chain of falling objects on living targets, each picked at random and one drop at a
 * time. OnStart resets the drop counter and starts the casting process. The casting process's
 * first hit starts the first falling-object process, and each falling-object process's first
 * OnNext event starts the next one, so drops run one after another. Each drop's first hit damages
 * the actor it was created for and applies on-hit bufs and knockback. GetNextTarget shares the
 * counter with OnStart and ends the chain at the maximum count or when no stored target is alive.
 */
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace  Quaterex.ProjectM.BattleSimulater.Skill
{
    class ActiveSkillShootToSky : ActiveSkill
    {
        /// <summary>
        /// Upper bound on drops per cast, read once from the target context's maximum target count
        /// when the skill is built.
        /// </summary>
        protected int m_fallingObjCountMax;
        /// <summary>
        /// Drops started in the current cast. OnStart resets it and GetNextTarget increments it.
        /// </summary>
        protected int m_fallingObjCountCurr;

        public ActiveSkillShootToSky(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_fallingObjCountMax = this.TargetCtxx.TargetCountMax;
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
            {
                return false;
            }

            // Reset before casting so every cast gets the full drop count; without it a second
            // cast would find the counter already at the maximum and drop nothing.
            m_fallingObjCountCurr = 0;

            ProcessBase castingProcess = this.CreateCastingProcess();
            castingProcess.SetupBeforeStart(m_direction);
            this.StartProcess(castingProcess);
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            FightActor raindeerTarget = null;
            // The comparison uses GetCastingProcessType, the same method CreateCastingProcess is
            // expected to build from, so a configured casting type other than ShootToSky is still
            // recognised here.
            if (process.ProcessType == this.GetCastingProcessType())
            {
                if (eventType == ProcessEventType.OnHit && index == 0)
                {
                    // Only the hit with index 0 starts the chain, so a casting process raising
                    // several hits still yields one chain.
                    this.OnCasttingProcessFirstTriger();

                    raindeerTarget = this.GetNextTarget();
                    if (raindeerTarget != null)
                    {
                        // The process is created with the chosen target as its owner, which is why
                        // the hit branch below uses process.OwnerActor as the victim.
                        ProcessFallingObjectEffect fallingProcess = ProcessFactory.CreateProcess(raindeerTarget, this, FightProcessType.FightProcessType_FallingObjectEffect, m_confActiveSkillInfo.FallingObjectEffect) as ProcessFallingObjectEffect;
                        fallingProcess.SetGlobal();
                        fallingProcess.SetupBeforeStart(m_direction);
                        this.StartProcess(fallingProcess);
                    }
                }
            }
            else if (process.ProcessType == FightProcessType.FightProcessType_FallingObjectEffect)
            {
                // Each drop starts its successor. With a maximum of 3, the casting hit starts drop
                // 1 (count 1), drop 1's OnNext starts drop 2 (count 2), and drop 2's starts drop 3
                // (count 3); drop 3's OnNext gets null and the chain stops.
                if (eventType == ProcessEventType.OnNext && index == 0)
                {
                    raindeerTarget = this.GetNextTarget();
                    if (raindeerTarget != null)
                    {
                        ProcessFallingObjectEffect fallingProcess = ProcessFactory.CreateProcess(raindeerTarget, this, FightProcessType.FightProcessType_FallingObjectEffect, m_confActiveSkillInfo.FallingObjectEffect) as ProcessFallingObjectEffect;
                        fallingProcess.SetGlobal();
                        fallingProcess.SetupBeforeStart(m_direction);
                        this.StartProcess(fallingProcess);
                    }
                }
                else if (eventType == ProcessEventType.OnHit && index == 0)
                {
                    // Damage lands on the actor the object fell on and is never critical.
                    int damage = this.CalcSkillDamage(process.OwnerActor, false);
                    process.OwnerActor.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);

                    this.ExecuteAttachBufAndKnockBackWhenOnHit(process.OwnerActor);
                }
            }
        }

        protected FightActor GetNextTarget()
        {
            if (m_fallingObjCountCurr >= m_fallingObjCountMax)
            {
                return null;
            }

            // Picks are independent, so the same living actor can be chosen for several drops in
            // one cast.
            List<FightActor> targetsAlive = this.TargetCtxx.GetTargetsStored().FindAll(elem => {
                return !elem.IsDead;
            });
            if (targetsAlive.Count == 0)
            {
                return null;
            }

            // Random.Next(n) returns 0 to n-1, so every living target has an equal chance.
            FightActor target = targetsAlive[m_battle.Random.Next(targetsAlive.Count)];
            // The counter advances only when a target is returned.
            m_fallingObjCountCurr ++;

            return target;
        }

        /// <summary>
        /// Uses the configured casting type only when it is in the accepted list and falls back to
        /// ShootToSky otherwise; for example, a configured Sing type yields ShootToSky.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType ret = FightProcessType.FightProcessType_ShootToSky;

            switch (m_confActiveSkillInfo.CastingProcessType)
            {
                case FightProcessType.FightProcessType_Slash:
                case FightProcessType.FightProcessType_SlashCritical:
                case FightProcessType.FightProcessType_MultiSlash:
                case FightProcessType.FightProcessType_Shoot:
                case FightProcessType.FightProcessType_ShootCritical:
                case FightProcessType.FightProcessType_ShootToSky:
                case FightProcessType.FightProcessType_CastMagic:
                case FightProcessType.FightProcessType_Heal:
                case FightProcessType.FightProcessType_PowerMeleeAttack:
                case FightProcessType.FightProcessType_PowerRangeAttack:
                    ret = m_confActiveSkillInfo.CastingProcessType;
                    break;
                default:
                    break;
            }

            return ret;
        }
    }
}
