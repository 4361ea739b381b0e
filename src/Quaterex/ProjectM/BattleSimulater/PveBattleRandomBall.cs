/*
 * Models one random orb over its life. It is created at a given time, becomes active after a
 * configured delay, and from then on cycles through the profession colours present in team 0 at a
 * fixed interval until a configured end time. The owning context calls the three Tick methods each
 * frame, activation first; colour change and end both return false while the orb is inactive.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using System;

namespace Quaterex.ProjectM.BattleSimulater
{
    internal class PveBattleRandomBall
    {
        private int m_createTime;
        private int m_lastChangeBallColorTime;
        private int m_currBallColorIndex;
        private int m_ballEndTime;
        private bool m_isActive;
        private RandomInt m_random;
        private PveBattle m_battle;

        public PveBattleRandomBall(int createTime, RandomInt random, PveBattle pveBattle)
        {
            m_createTime = createTime;
            m_lastChangeBallColorTime = createTime;
            m_random = random;
            m_battle = pveBattle;
            // The colour starts at index 0, the attacker, until the first change.
            m_currBallColorIndex = 0;
            // The end time counts from creation, not from activation, so the active period is the
            // duration minus the activation delay.
            m_ballEndTime = createTime + RandomBallDurationTimeLength;
            m_battle = pveBattle;
        }

        public bool TickRandomBallActive(int currTime)
        {
            if (!m_isActive && currTime - m_createTime >= RandomBallTimeLengthBeforeActivation)
                m_isActive = true;
            return m_isActive;
        }

        public bool TickChangeColor(int currTime)
        {
            if (!m_isActive)
                return false;

            if (m_lastChangeBallColorTime + RandomBallChangeColorInterval <= currTime)
            {
                GetRandomBallColorDicFromBattleTeam(m_battle.GetTeamActorList(0));
                m_lastChangeBallColorTime = currTime;
                // An empty team sets the index to -1, and no change is reported then.
                if (m_currBallColorIndex != -1)
                    return true;
            }
            return false;
        }

        public bool TickRandomBallEnd(int currTime)
        {
            if (!m_isActive)
                return false;

            return m_ballEndTime <= currTime;
        }

        private static ProfessionType[] ColorList = { ProfessionType.ProfessionType_Attacker, ProfessionType.ProfessionType_Defender, ProfessionType.ProfessionType_Healer, ProfessionType.ProfessionType_Shooter };
        /// <summary>
        /// These constants are read once, when the type is initialized.
        /// </summary>
        private static int RandomBallChangeColorInterval = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallChangeColorInterval).Value;
        private static int RandomBallDurationTimeLength = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallDurationTimeLength).Value;
        private static int RandomBallTimeLengthBeforeActivation = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallTimeLengthBeforeActivation).Value;

        public ProfessionType CurrBallColor { get { return ColorList[m_currBallColorIndex]; } }
        public bool IsActive { get { return m_isActive; } }
        private void GetRandomBallColorDicFromBattleTeam(List<FightActor> teamInfo)
        {
            if (teamInfo.Count == 0)
            {
                m_currBallColorIndex = -1;
                return;
            }

            HashSet<ProfessionType> colorType = new HashSet<ProfessionType>();
            foreach (var curr in teamInfo)
            {
                colorType.Add(curr.ProfessionType);
            }

            // Steps round the colour list to the next profession present in the team: from index 0
            // with Healer and Shooter present, it skips Defender and stops at 2; the next change
            // gives 3, then it wraps back to 2.
            do
            {
                m_currBallColorIndex = (m_currBallColorIndex + 1) % (ColorList.Length);
            } while (!colorType.Contains(ColorList[m_currBallColorIndex]));
        }
    }
}
