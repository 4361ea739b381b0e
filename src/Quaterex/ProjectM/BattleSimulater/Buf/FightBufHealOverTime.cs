/*
 * Heal-over-time buff, the healing counterpart of FightBufDamageOverTime. OnActive fixes the
 * per-pulse amount once and subscribes to the owner's tick, each tick heals the owner when the
 * trigger time has come, and OnDetach unsubscribes.
 */
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // HOT(周期性治疗Buf)
    internal class FightBufHealOverTime : FightBuf
    {
        private int m_period;
        private int m_finalhealResult;

        private int m_healValue;
        private int m_healType;

        private int m_nextTrigerTime;
     
        public FightBufHealOverTime(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_period     = m_confBufInfo.ParamList[0];  // 治疗周期
            m_healType   = m_confBufInfo.ParamList[1];  // 治疗值类型
            m_healValue  = m_confBufInfo.ParamList[2];  // 治疗值
            m_finalhealResult = 0;

            // Only 1 (a percentage) and 2 (a value run through Formula.CalcHotHeal) are accepted;
            // any other type throws at creation.
            if (m_healType != 1 && m_healType != 2)
            {
                throw new ProjectMException(string.Format("创建Buff对象(BuffId={0})时失败：ParamList中第二个参数必须填写 1(代表百分比回血)或2(代表指定数值回血)", m_confBufInfo.BuffId.ToString()));
            }
        }

        /// <summary>
        /// 本类用于Buf的实现通常是用于名称定义具有"治疗"语义的技能或物品
        /// </summary>
        internal override void OnActive()
        {
            // Type 1 reads m_healValue in ten-thousandths of the owner's MaxHP, with a long
            // intermediate: MaxHP 20000 at 250 heals 500 per pulse. Type 2 uses the source actor's
            // attack and heal properties and the owner's received-heal multiplier.
            if (m_healType == 1)
            {
                // (healValue)百分比回血
                m_finalhealResult = (int)((long)m_ownerFightActor.MaxHP * m_healValue / 10000);
            }
            else
            {
                // 非百分比回血
                m_finalhealResult = Formula.CalcHotHeal(m_srcActor.CalcAttackFinal(),
                                                                m_srcActor.GetPropertiesById(PropertiesId.PropertiesId_DamageAdd),
                                                                m_srcActor.GetPropertiesById(PropertiesId.PropertiesId_HealMulti),
                                                                m_healValue,
                                                                m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_HealRecvMulti));
            }

            m_ownerFightActor.EventOnTick += OnTick;
            m_nextTrigerTime = m_battle.CurrTime + m_period;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnTick -= OnTick;
        }

        private void OnTick(int detalTime)
        {
            // At most one pulse per tick: activated at 2000 with period 1000, pulses fall on the
            // first ticks at or after 3000, 4000 and so on. A tick that arrives two periods late
            // fires once, and the next tick fires the skipped pulse because the trigger time is
            // still behind.
            if (m_nextTrigerTime <= m_battle.CurrTime)
            {
                m_ownerFightActor.OnBufEventOnHeal(this, m_finalhealResult);

                m_nextTrigerTime += m_period;
            }
        }
    }
}
