/*
 * Buff that holds a buff id and a chance out of 10000, both read from ParamList at construction,
 * and on request rolls whether that id should be attached. It keeps no event subscriptions;
 * GetBufIdWithRate is its only behaviour beyond FightBuf.
 */
using System;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 当角色　该角色附加了幸运一击的Buff时，当该角色　释放技能时　给目标附加Buf
    internal class FightBufAttachBuf2TargetOnActiveSkill : FightBuf
    {
        private ushort m_bufId;
        private int m_rate;

        public FightBufAttachBuf2TargetOnActiveSkill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_bufId = (ushort)m_confBufInfo.ParamList[0];
            m_rate  = m_confBufInfo.ParamList[1];

            if (m_rate < 0 || m_rate > 10000)
            {
                throw new Quaterex.ProjectM.LogicData.ProjectMException(
                    String.Format("Create new buff(BuffId={0}) failed, the range of ParamList[1] is [0,10000]", m_confBufInfo.BuffId.ToString()));
            }
        }

        /// <summary>
        /// 获取将要附加的Buf,该方法会根据Rate概率性返回同一个BufId或是返回一个无效的BufId
        /// </summary>
        /// <returns></returns>
        internal ushort GetBufIdWithRate()
        {
            // Each call makes a fresh draw from the battle's random source, so two calls for the
            // same event may disagree. A failed roll returns ConstDefine.BufIdInvalid instead of
            // the stored id.
            if (m_battle.Random.Next(10000) < m_rate)
            {
                return m_bufId;
            }
            return ConstDefine.BufIdInvalid;
        }


    }
}
