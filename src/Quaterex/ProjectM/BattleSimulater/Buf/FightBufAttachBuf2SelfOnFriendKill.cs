/*
 * Buff that, while active, listens for the owner's friend-killed event and on each event may ask
 * the owner to attach another buff by id. OnActive subscribes and OnDetach unsubscribes the same
 * handler, so the two calls must be paired or the handler stays on the owner's event.
 */
using System;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // 当角色的友军角色被击杀时，按概率给自己附加Buf
    internal class FightBufAttachBuf2SelfOnFriendKill : FightBuf
    {
        private ushort m_bufId;
        private int m_rate;

        public FightBufAttachBuf2SelfOnFriendKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            m_bufId = (ushort)m_confBufInfo.ParamList[0];
            m_rate  = m_confBufInfo.ParamList[1];

            // m_rate is out of 10000: with a rate of 2500 the buff triggers when the battle's
            // Next(10000) draw is below 2500. Values outside 0..10000 are rejected at
            // construction.
            if (m_rate < 0 || m_rate > 10000)
            {
                throw new Quaterex.ProjectM.LogicData.ProjectMException(
                    String.Format("Create new buff(BuffId={0}) failed, the range of ParamList[1] is [0,10000]", m_confBufInfo.BuffId.ToString()));
            }
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnFriendBeKill += OnFriendBeKill;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnFriendBeKill -= OnFriendBeKill;
        }

        private void OnFriendBeKill(FightActorNs.FightActor srcActor, FightActorNs.FightActor deadActor)
        {
            // Each event makes its own draw, so two kills in a row can give zero, one or two
            // attach requests.
            if (m_battle.Random.Next(10000) < m_rate)
            {
                m_ownerFightActor.OnBufEventOnAttachBuf(this, m_bufId);
            }
        }

    }
}
