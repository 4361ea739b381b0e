/*
 * Schedules random orbs during a PvE boss wave and reports each orb's lifecycle to the battle's
 * listener. Each frame, TickFrame either advances the current orb or, once the boss wave is
 * running and its start delay has passed, counts down a randomly drawn interval and then creates a
 * new orb. An orb ends by timing out or by a click: it then pays out its colour as a skill ball or
 * disappears, and a fresh interval is drawn. All randomness comes from the battle's RNG, so the
 * order of frames affects later draws.
 */
using System.Diagnostics;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class PveBattleRandomBallContext
    {
        private PveBattleRandomBall m_currRandomBall;
        private int m_nextRandomBallInterval;
        private PveBattle m_battle;

        private static int RandomBallTimespanMin = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallTimespanMin).Value;
        private static int RandomBallTimespanMax = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallTimespanMax).Value;
        private static int RandomBallDurationTimeLength = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_RandomBallDurationTimeLength).Value;

        public PveBattleRandomBallContext(PveBattle battle)
        {
            m_battle = battle;
            // The first countdown is drawn in the configured min..max range; for example, min 5000
            // and max 8000 give Next(3001)+5000.
            m_nextRandomBallInterval = Random.Next(RandomBallTimespanMax - RandomBallTimespanMin + 1) + RandomBallTimespanMin;
        }

        static PveBattleRandomBallContext()
        {
            // Runs once, after the static fields above are loaded; a min above max makes type
            // initialization fail, so no context can be built.
            CheckRandomBalllegality();
        }

        public virtual void TickFrame()
        {
            if (m_currRandomBall != null)
            {
                m_currRandomBall.TickRandomBallActive(CurrTime);
                if (m_currRandomBall.TickChangeColor(CurrTime))
                    OnRandomBallChangeColor();
                // The end check comes after the colour check, so a last colour change can be
                // reported in the same frame the orb ends.
                if (m_currRandomBall.TickRandomBallEnd(CurrTime))
                    OnRandomBallEnd(false);
            }
            else if (m_battle.IsInBossWave() && m_battle.IsWaveStartDelayEnd())  //处于Boss波刷出之后，并且没有显示随机珠的时候
            {
                // The countdown drops by the frame length only while no orb exists, so time with
                // an orb on screen is not counted.
                if ((m_nextRandomBallInterval -= m_battle.MsFrameTime) <= 0)
                {
                    m_currRandomBall = new PveBattleRandomBall(CurrTime, m_battle.Random, m_battle);
                    OnRandomBallStart();
                }
            }
        }

        public virtual bool OnRandomBallClickedCmd()
        {
            // Clicks before activation are ignored and return false; an accepted click ends the
            // orb through the same payout path as a timeout.
            if (m_currRandomBall != null && m_currRandomBall.IsActive)
            {
                OnRandomBallEnd(false);
                return true;
            }
            return false;
        }

        protected virtual void OnRandomBallStart()
        {
            // Listener exceptions are written to the debug output and swallowed, so they do not
            // stop the battle tick.
            try
            {
                if (m_battle.Listener != null)
                {
                    m_battle.Listener.OnRandomBallStart();
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }

        protected virtual void OnRandomBallChangeColor()
        {
            try
            {
                if (m_battle.Listener != null && m_currRandomBall != null)
                {
                    m_battle.Listener.OnRandomBallChangeColor(m_currRandomBall.CurrBallColor);
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }

        public virtual void OnRandomBallEnd(bool isDisappear = false)
        {
            if (m_currRandomBall == null)
                return;
            m_nextRandomBallInterval = Random.Next(RandomBallTimespanMax - RandomBallTimespanMin + 1) + RandomBallTimespanMin;
            // With team 0 gone the orb has no colour to give, so it disappears instead.
            if (!isDisappear && m_battle.GetTeamActorList(0).Count != 0)
            {
                bool isAddtoTVR = m_battle.AddRandomSkillBall(m_currRandomBall.CurrBallColor);
                try
                {
                    if (m_battle.Listener != null)
                    {
                        // The second argument is true when the battle did not accept the skill
                        // ball.
                        m_battle.Listener.OnRandomBallEnd(m_currRandomBall.CurrBallColor, !isAddtoTVR);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }
            }
            else
            {
                try
                {
                    if (m_battle.Listener != null)
                    {
                        m_battle.Listener.OnRandomBallDisappear();
                    }
                }
                catch (System.Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }
            }
            // Clearing the orb lets TickFrame start counting down the new interval.
            m_currRandomBall = null;
        }

        private static void CheckRandomBalllegality()
        {
            if (RandomBallTimespanMin > RandomBallTimespanMax)
                throw new ProjectMException("PveBattleRandomBall::CheckRandomBalllegality, RandomBallTimespanMax must be larger than RandomBallTimespanMin");
        }

        private RandomInt Random { get { return m_battle.Random; } }
        private int CurrTime { get { return m_battle.CurrTime; } }
    }
}
