/*
 * Abstract process that freezes the attacker's combat figures at setup and offers hit and damage
 * formulas to subclasses. SetupBeforeStart stores the owner's stats and critical flag, then asks
 * the owner for the skill power of the source skill. CalcIsHit and CalcPhysicDamage later combine
 * those frozen values with the defender's current properties through Formula.
 */
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public abstract class ProcessIndependentBase : ProcessBase
    {
        // properties set before OnStart
        protected int m_propertiesHitAdd;
        protected int m_attackFinal;
        protected int m_propertiesDamageAdd;
        protected int m_propertiesDamageMulti;
        protected int m_propertiesDamageMultiOnActiveSkill;
        protected int m_propertiesCriticalDamageMulti;

        // source values
        protected int m_skillPower;

        // special value
        protected bool m_isCritical;
        public bool IsCritical
        {
            get { return m_isCritical; }
        }

        internal ProcessIndependentBase(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source) 
        { }

        internal virtual void SetupBeforeStart(int direction, int propertiesHitAdd, int attackFinal, int propertiesDamageAdd,
            int propertiesDamageMulti, int propertiesDamageMultiOnActiveSkill, int propertiesCriticalDamageMulti, bool isCritical)
        {
            base.SetupBeforeStart(direction);
            m_propertiesHitAdd = propertiesHitAdd;
            m_attackFinal = attackFinal;
            m_propertiesDamageAdd = propertiesDamageAdd;
            m_propertiesDamageMulti = propertiesDamageMulti;
            m_propertiesDamageMultiOnActiveSkill = propertiesDamageMultiOnActiveSkill;
            m_propertiesCriticalDamageMulti = propertiesCriticalDamageMulti;
            m_isCritical = isCritical;

            // Null when the source is not an ActiveSkill; it is passed to GetSkillPower as is.
            ActiveSkill skill = m_source as ActiveSkill;
            m_skillPower = m_ownerActor.GetSkillPower(skill);
        }

        #region 公式
        public bool CalcIsHit(FightActor destActor)
        {
            int hitRate = Formula.CalcHitRate(m_propertiesHitAdd, destActor.GetPropertiesById(PropertiesId.PropertiesId_DodgeAdd));
            // The hit rate is read on a 10000 scale, so a rate of 7500 hits when the roll is below
            // 7500. The roll comes from the battle's Random, so the number and order of calls
            // change later rolls in the battle.
            return destActor.Battle.Random.Next(10000) < hitRate;
        }

        public int CalcPhysicDamage(ConfActiveSkillInfo confSkillInfo, FightActor destActor, bool critical)
        {
            // Attacker values are frozen from setup. The defender's defence and damage-received
            // properties, and the initial critical multiplier from config, are read fresh on each
            // call.
            int calcDamage = Formula.CalcDamage(m_attackFinal, m_propertiesDamageAdd, m_propertiesDamageMulti,
                m_propertiesDamageMultiOnActiveSkill, m_propertiesCriticalDamageMulti, 
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InitCriticalDamageMulti).Value,
                confSkillInfo.IsActiveSkill, critical, m_skillPower, destActor.CalcDefendFinal(), 
                destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvMuiti), 
                destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvMultiOnActiveSkill), 
                destActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvAdd));
            return calcDamage;
        }
        #endregion
    }
}
