/*
 * Damage-over-time buff. At OnActive it fixes a per-hit damage amount once, and then on each owner
 * tick it checks whether the next trigger time has come and reports a hit to the owner. The amount
 * is never recomputed, so stat changes after activation do not affect it. OnActive subscribes to
 * the owner's tick event and OnDetach removes the same handler.
 */
namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    using Quaterex.ProjectM.LogicData;
    using Quaterex.ProjectM.Config;

    // DOT(持续伤害或称为流血伤害类型的Buf)
    internal class FightBufDamageOverTime : FightBuf
    {
        private int m_period;
        private int m_damageType;
        private int m_damageValue;
        private int m_finalhealResult;
        private int m_nextTrigerTime;


        public FightBufDamageOverTime(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_period        = m_confBufInfo.ParamList[0];
            m_damageType    = m_confBufInfo.ParamList[1];
            m_damageValue   = m_confBufInfo.ParamList[2];
            m_finalhealResult = 0;
        }

        internal override void OnActive()
        {
            // Type 1 reads m_damageValue in ten-thousandths of the owner's MaxHP, widened to long
            // before multiplying: MaxHP 50000 with value 300 gives 1500 per hit. Any other type
            // uses Formula.CalcDotDamage with the source actor's attack and damage properties and
            // the owner's received-damage multiplier.
            if (m_damageType == 1)
            {
                // (damageValue)百分比伤害
                m_finalhealResult = (int)((long)m_ownerFightActor.MaxHP * m_damageValue / 10000);
            }
            else
            {
                // 非百分比伤害
                m_finalhealResult = Formula.CalcDotDamage(m_srcActor.CalcAttackFinal(), 
                                                                  m_srcActor.GetPropertiesById(PropertiesId.PropertiesId_DamageAdd),
                                                                  m_srcActor.GetPropertiesById(PropertiesId.PropertiesId_DamageMulti),
                                                                  m_damageValue,
                                                                  m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageRecvMuiti));
            }

            m_ownerFightActor.EventOnTick += OnTick;
            // The first hit is one full period after activation, not at activation.
            m_nextTrigerTime = m_battle.CurrTime + m_period;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnTick -= OnTick;
        }

        /// <summary>
        /// 直接造成伤害，按固定间隔造成伤害
        /// </summary>
        /// <param name="detalTime"></param>
        private void OnTick(int detalTime)
        {
            // Fires at most once per tick, and advancing by m_period rather than from CurrTime
            // keeps the schedule: activated at 1000 with period 500, hits land on the first ticks
            // at or after 1500, 2000 and so on. With a period of 0 the trigger time never moves,
            // so it hits on every tick.
            if (m_nextTrigerTime <= m_battle.CurrTime)
            {
                m_ownerFightActor.OnBufEventOnHit(this, m_finalhealResult);

                m_nextTrigerTime += m_period;
            }
        }
    }
}
