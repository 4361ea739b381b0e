/*
 * Slash variant that takes its damage from the caster's maximum HP instead of the base damage
 * calculation and also costs the caster HP. Two parameters give the damage and cost as shares of
 * maximum HP in units of 1/10000. On the first hit every stored target takes the damage share,
 * with no dodge, critical or vampire step, and then the owner takes the cost share. OnStart is
 * inherited, so a critical may still be rolled, and the inherited buf step then adds critical bufs
 * even though hits are reported as non-critical.
 */
using System;
using System.Collections.Generic;

using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    class ActiveSkillSlashDamageBySelfHP : ActiveSkillSlash
    {
        /// <summary>
        /// Damage share from ParamList[0]; the cost share comes from ParamList[1], so both entries
        /// must exist.
        /// </summary>
        protected int m_hpPercentOfDamage;
        protected int m_hpPercentOfCost;

        public ActiveSkillSlashDamageBySelfHP(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_hpPercentOfDamage = m_confActiveSkillInfo.ParamList[0];
            m_hpPercentOfCost = m_confActiveSkillInfo.ParamList[1];
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            if (eventType == ProcessEventType.OnHit && index == 0)
            {
                this.OnCasttingProcessFirstTriger();

                // Widened to Int64 so the product cannot overflow before dividing: max HP 20000
                // with a cost of 500 gives 20000 * 500 / 10000 = 1000.
                int selfDamage = (int)((Int64)m_ownerFightActor.MaxHP * m_hpPercentOfCost / 10000);

                List<FightActor> targets = TargetCtxx.GetTargetsStored();

                foreach (FightActor target in targets)
                {
                    // The same value for every target; a damage share of 1500 on 20000 max HP
                    // gives 3000.
                    int targetDamage = (int)((Int64)m_ownerFightActor.MaxHP * m_hpPercentOfDamage / 10000);

                    target.OnProcessEventOnHit(m_ownerFightActor, this, targetDamage, false);

                    this.ExecuteAttachBufAndKnockBackWhenOnHit(target);
                }

                // Skipped when the cost truncates to 0, for example max HP 15 with a cost of 500
                // gives 7500 / 10000 = 0.
                if (selfDamage != 0)
                {
                    m_ownerFightActor.OnProcessEventOnHit(m_ownerFightActor, this, selfDamage, false);
                }
            }
        }
    }
}
