/*
 * Runs a PvP battle that also replays a scripted timeline: each frame it first advances the normal
 * battle, then fires the front script item once that item's time is reached. Items start
 * storyboards or fade-outs through the demo listener, or make a card's actor cast its active
 * skill. The script list is consumed in place and must be ordered by time, because only its first
 * item is checked each frame.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class DemoPvpBattleScriptItem
    {
        public enum Type
        {
            StartStroyBoard,
            CastSkill,
            Fadeout,
        }
        /// <summary>
        /// type selects which fields matter: stroyBoardId for StartStroyBoard, team and cardId for
        /// CastSkill; time is compared against the battle's m_currTime.
        /// </summary>
        public Type type;
        public int time;
        public int stroyBoardId;
        public int team;
        public int cardId;
    }
    public class DemoPvpBattle : PvpBattle
    {
        /// <summary>
        /// The list passed in is kept by reference and drained as items fire, so the caller's list
        /// shrinks too.
        /// </summary>
        List<DemoPvpBattleScriptItem> m_script;
        public DemoPvpBattle(int msFrameTime, int randomSeed, PvpBattleSimCtx simCtx, 
            IDemoPvpBattleListener listener, PlayerBattleTeamInfo team0, PlayerBattleTeamInfo team1,
            List<DemoPvpBattleScriptItem> script)
            : base(0, msFrameTime, randomSeed, simCtx, listener, team0, team1)
        {
            m_script = script;
        }

        public override bool TickFrame()
        {
            if (IsBattleEnd)
            {
                return false;
            }
            // If the base tick reports false, no script item fires this frame.
            if (!(base.TickFrame()))
            {
                return false;
            }
            if (m_script != null && m_script.Count > 0)
            {
                var first = m_script[0];
                // At most one item fires per frame, so items that share a time fire on consecutive
                // frames.
                if (first.time <= m_currTime)
                {
                    m_script.Remove(first);
                    switch (first.type)
                    {
                        case DemoPvpBattleScriptItem.Type.StartStroyBoard:
                            {
                                if (Listener != null)
                                {
                                    // Listener exceptions are swallowed so they cannot abort the
                                    // frame.
                                    try
                                    {
                                        Listener.OnDemoPvpBattleStartStroyBoard(first.stroyBoardId);
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                                break;
                            }
                        case DemoPvpBattleScriptItem.Type.CastSkill:
                            {
                                // An unknown card id is ignored.
                                var fightActor = GetFightActorByCardId(first.team, first.cardId);
                                if (fightActor != null)
                                {
                                    fightActor.OnCastActiveSkillCmd();
                                }
                                break;
                            }
                        case DemoPvpBattleScriptItem.Type.Fadeout:
                            {
                                if (Listener != null)
                                {
                                    try
                                    {
                                        Listener.OnDemoPvpBattleFadeout();
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            return true;
        }
        private PvpCardFightActor GetFightActorByCardId(int team, int cardId)
        {
            BattleTeam targetTeam = null;
            // Any team value other than 0 selects the second team.
            if (team == 0)
            {
                targetTeam = m_battleTeams[0];
            }
            else
            {
                targetTeam = m_battleTeams[1];
            }
            // Returns the first actor whose card id matches, or null when none does.
            foreach (FightActor current in targetTeam.m_fightActorList)
            {
                var npc = current as PvpCardFightActor;
                if (npc.CardInfo.CardId == cardId)
                {
                    return npc;
                }
            }
            return null;
        }
        /// <summary>
        /// Null when there is no listener or when it does not implement IDemoPvpBattleListener.
        /// </summary>
        public IDemoPvpBattleListener Listener { get { return m_listener as IDemoPvpBattleListener; } }

    }
}
