/*
 * Charge process: the owner dashes along the X axis toward a clamped destination, hitting enemies
 * it sweeps through. The timeline's single OnHit event never reaches the source; it only starts
 * the movement. From then on, each tick moves the owner by speed and time, collects newly touched
 * enemies in a capsule along that step, and reports them as OnHit events up to a cap. Once the
 * counted distance is covered, the process waits a fixed delay and then ends. Setup must go
 * through the four-argument SetupBeforeStart before OnStart.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    class ProcessCharge : ProcessBase
    {
        /// <summary>
        /// Wait, in tick time units, between finishing the move and ending the process.
        /// </summary>
        private static int ChargeEndDelay = 500;
        
        // properties set before OnStart
        protected int m_chargeColisionRadius;
        protected int m_chargeDistance;
        protected int m_onHitCountMax;

        // runtime variables
        protected List<ushort> m_collidedActorIdList = new List<ushort>();
        private bool m_startMove;
        private bool m_moveEnd;
        protected int m_chargeSpeed;
        protected int m_movedDistance;
        protected int m_xAbsMax;
        protected int m_chargeDestX;
        private int m_moveEndPassTime;

        internal ProcessCharge(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_Charge;
            m_needProcessData = true;
        }

        internal virtual void SetupBeforeStart(int direction, int onHitCountMax, int chargeColisionRadius, int chargeDistance)
        {
            base.SetupBeforeStart(direction);
            m_onHitCountMax = onHitCountMax;
            m_chargeColisionRadius = chargeColisionRadius;
            m_chargeDistance = chargeDistance;
        }

        internal override void OnStart()
        {
            m_movedDistance = 0;
            m_chargeSpeed = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ChargeSpeed).Value;
            m_xAbsMax = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ChargeXMax).Value;
            // The destination is clamped to the range from -m_xAbsMax to m_xAbsMax. For example, x
            // 800, direction 1, distance 500 and max 1000 give 1300, which is clamped to 1000.
            m_chargeDestX = OwnerActor.CurrLocation.X + m_direction * m_chargeDistance;
            m_chargeDestX = m_chargeDestX > m_xAbsMax ? m_xAbsMax : m_chargeDestX;
            m_chargeDestX = m_chargeDestX < -m_xAbsMax ? -m_xAbsMax : m_chargeDestX;
            m_collidedActorIdList.Clear();
            m_ownerActor.AI.OnEnterProcessCharge();
            // Called last, so every field above is set before the source hears OnProcessStart.
            base.OnStart();
        }

        internal override void CheckProcessData()
        {
            if (m_processData.EventList.Count != 1 ||
                m_processData.EventList[0].EventType != ProcessEventType.OnHit ||
                m_processData.EventList[0].Index != 0)
                throw new ProjectMException("检查ProcessData错误，Type: ProcessSlash, Reason: 该类型的ProcessData只能有一个event，且event类型必须为OnHit, Index必须为0");
        }

        /// <summary>
        /// Does not call the base, so the timeline's OnHit is consumed here. Hits are instead
        /// reported from collisions in OnTick.
        /// </summary>
        internal override void FireEvent(ProcessDataEvent Event)
        {
            if (Event.EventType == ProcessEventType.OnHit)
                m_startMove = true;
        }

        internal int OnHitCount
        {
            get;
            private set;
        }

        internal FightActor OnHitFightActor
        {
            get;
            private set;
        }

        internal override bool OnTick(int detalTime)
        {
            if (!base.OnTick(detalTime))
                return false;

            if (m_startMove && !m_moveEnd)
            {
                Vector2D dest = Vector2D.InterpolateInX(OwnerActor.CurrLocation, m_chargeDestX, m_chargeSpeed, detalTime);
                // The capsule spans the signed X step from the current position to dest. It is
                // restricted to the enemy team and skips ids already collided.
                List<FightActor> actors = 
                    OwnerActor.Battle.GetActorsInCapsuleOfX(OwnerActor.CurrLocation, m_chargeColisionRadius, dest.X - OwnerActor.CurrLocation.X, OwnerActor.EnemyTeamId, m_collidedActorIdList);
                foreach (FightActor collidedActor in actors)
                {
                    m_collidedActorIdList.Add(collidedActor.ActorId);
                    // Every collided actor is counted, but only the first m_onHitCountMax raise
                    // OnHit. OnHitFightActor is set just before the call so the source can read
                    // who was hit.
                    if (OnHitCount < m_onHitCountMax)
                    {
                        OnHitFightActor = collidedActor;
                        m_source.OnProcessEvent(this, ProcessEventType.OnHit, 0);
                    }
                    OnHitCount++;
                }

                OwnerActor.OnChargeMove(dest.X);

                // Distance is counted from speed per 1000 time units with integer division, not
                // from the clamped position. For example, speed 600 and detalTime 33 add 19.
                m_movedDistance += m_chargeSpeed * detalTime / 1000;
                if (m_movedDistance >= m_chargeDistance)
                {
                    m_moveEnd = true;
                    m_moveEndPassTime = 0;
                }
            }
            else if (m_startMove && m_moveEnd)
            {
                // With detalTime 100, the wait reaches 500 over five ticks and the sixth tick ends
                // the process.
                if (m_moveEndPassTime < ChargeEndDelay)
                    m_moveEndPassTime += detalTime;
                else
                {
                    OnEnd();
                    return false;
                }
            }
            return true;
        }
    }
}
