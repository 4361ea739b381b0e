/*
 * Runs a two-team PvP battle on top of BattleBase. It decides when the battle ends, plans and
 * delivers each fighter's "skill balls" over time, and gives the PvP AI a grid of cells for
 * occupancy and target lookups. OnBattleStart sets up both teams and gives every fighter, active
 * or reinforcement, a PvpActorCtx holding a pre-drawn schedule of ball arrival times.
 * TickSkillBall then delivers those balls once per simulated second through PreTickActors. Balls
 * are also added by the kill buff and spent by DecreaseSkillBall. Listener callbacks are wrapped
 * in try/catch, so an exception thrown by a listener is only written to the debug output and the
 * simulation carries on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// PvP battle between team 0 and team 1, built from the two PlayerBattleTeamInfo rosters given
    /// to the constructor.
    /// </summary>
    public class PvpBattle : BattleBase
    {
        StringBuilder builder = new StringBuilder(string.Empty);
        /// <summary>
        /// Rosters indexed by team id (0 or 1), matching the indexes used for m_battleTeams.
        /// </summary>
        PlayerBattleTeamInfo[] m_playerBattleTeamInfoList = new PlayerBattleTeamInfo[2];

        /// <summary>
        /// Keeps the two rosters for OnBattleStart and for the max-HP totals used when the time
        /// limit is reached.
        /// </summary>
        public PvpBattle(UInt64 instanceId, int msFrameTime, int randomSeed, PvpBattleSimCtx simCtx, IPvpBattleListener listener, PlayerBattleTeamInfo team0, PlayerBattleTeamInfo team1)
            : base(instanceId, msFrameTime, randomSeed, simCtx, listener)
        {
            m_playerBattleTeamInfoList[0] = team0;
            m_playerBattleTeamInfoList[1] = team1;  
        }

        /// <summary>
        /// PvP battles turn off the base grid logic; positioning goes through the AI grid kept in
        /// m_aiCtx.
        /// </summary>
        internal override bool HasBaseGridLogic()
        {
            return false;
        }

        /// <summary>
        /// Every fighter in this battle gets the PvP state machine, which is given this battle so
        /// it can reach the AI-grid and skill-ball helpers.
        /// </summary>
        internal override FightActor.FightActorFsm CreateFightActorFsm(FightActor fightActor)
        {
            return new PvpCardFightActor.PvpFightActorFsm(fightActor, this);
        }

        internal override FightActor.FightActorAIBase CreateCardFightActorAI(CardFightActor cardFightActor)
        {
            return FightActorAIFactory.CreateAI(cardFightActor, this.GetCardFactorAIInfoId(cardFightActor));
        }

        /// <summary>
        /// Picks the configured PvP AI info id for the actor's profession. Professions other than
        /// the four listed get ConstDefine.AiInfoIdInvalid.
        /// </summary>
        private int GetCardFactorAIInfoId(CardFightActor cardFightActor)
        {
            switch (cardFightActor.ProfessionType)
            {
                case ProfessionType.ProfessionType_Attacker:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPvpAIAttacker).Value;
                case ProfessionType.ProfessionType_Defender:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPvpAIDefender).Value;
                case ProfessionType.ProfessionType_Shooter:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPvpAIShooter).Value;
                case ProfessionType.ProfessionType_Healer:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPvpAIHealer).Value;
                default:
                    return ConstDefine.AiInfoIdInvalid;
            }
        }

        /// <summary>
        /// Max total comes from the roster's CardInfo.HPMax values. Current total adds up CurrHP
        /// over both the active and the reinforcement lists, so fighters still waiting count toward
        /// the HP ratio.
        /// </summary>
        private void GetCurrentTeamTotalHpInfo(int team, out int maxTotalHp, out int currTotalHp)
        {
            maxTotalHp = currTotalHp = 0;
            foreach (CardInfo cardInfo in m_playerBattleTeamInfoList[team].CardInfoList)
            {
                maxTotalHp += cardInfo.HPMax;
            }
            foreach (FightActor fightActor in m_battleTeams[team].m_fightActorList)
            {
                currTotalHp += fightActor.CurrHP;
            }
            foreach (FightActor fightActor in m_battleTeams[team].m_reinforcemetList)
            {
                currTotalHp += fightActor.CurrHP;
            }
        }

        #region inherit from IBattle interface
        /// <summary>
        /// Advances one frame and then checks the end conditions. Returns false when the battle had
        /// already ended or the base tick fails. Returns true on the frame that ends the battle, so
        /// the next call returns false.
        /// </summary>
        public override bool TickFrame()
        {
            if (this.IsBattleEnd)
                return false;

            if (!base.TickFrame())
                return false;

            // Team 1 is checked first. If both teams have no active and no reinforcement fighters
            // left in the same frame, team 0 wins.
            if (m_battleTeams[1].m_fightActorList.Count == 0 && m_battleTeams[1].m_reinforcemetList.Count == 0)
            {
                SimCtx.WinTeam = 0;
                this.IsBattleEnd = true;
            }
            else if (m_battleTeams[0].m_fightActorList.Count == 0 && m_battleTeams[0].m_reinforcemetList.Count == 0)
            {
                SimCtx.WinTeam = 1;
                this.IsBattleEnd = true;
            }
            else if (this.CurrTime >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpBattleTimeMax).Value)
            {
                int curTeam0TotalHp;
                int maxTeam0TotalHp;
                GetCurrentTeamTotalHpInfo(0, out maxTeam0TotalHp, out curTeam0TotalHp);

                int curTeam1TotalHp;
                int maxTeam1TotalHp;
                this.GetCurrentTeamTotalHpInfo(1, out maxTeam1TotalHp, out curTeam1TotalHp);

                // Widened to long so that two int HP totals can be multiplied without overflow.
                // Example: team 0 at 1500/3000 and team 1 at 2000/5000 give 1500*5000=7,500,000
                // against 2000*3000=6,000,000, so team 0 wins.
                long team0Hp = (long)curTeam0TotalHp * maxTeam1TotalHp;
                long team1Hp = (long)curTeam1TotalHp * maxTeam0TotalHp;

                if (team0Hp > team1Hp)
                    SimCtx.WinTeam = 0;
                else if (team0Hp < team1Hp)
                    SimCtx.WinTeam = 1;
                else
                    SimCtx.WinTeam = 1;
                this.IsBattleEnd = true;
            }

            // OnBattleEnd runs once, on the frame where IsBattleEnd first becomes true. Later
            // calls return early at the top.
            if (this.IsBattleEnd)
            {
                this.OnBattleEnd();
            }

            return true;
        }    

        /// <summary>
        /// Appends a text snapshot of both teams' active fighters (HP, position, FSM state, final
        /// attack and speed) to the given builder, plus the winner once the battle is over. It
        /// writes nothing at time 0.
        /// </summary>
        private void WriteBattleLog(ref StringBuilder stringBuilder)
        {
            if (m_currTime > 0)
            {
                stringBuilder.AppendFormat("CurrTime={0}\n", m_currTime.ToString());

                int count = m_battleTeams[0].m_fightActorList.Count + m_battleTeams[0].m_fightActorList.Count;
                int killCount = m_battleTeams[0].m_killCount;
                stringBuilder.AppendFormat("\tTeam0:    Count={0}, KillCount={1}, Info=", count.ToString(), killCount.ToString());

                for (int i = 0; i < m_battleTeams[0].m_fightActorList.Count; i++)
                {
                    FightActor actor = m_battleTeams[0].m_fightActorList[i];
                    int index = i;
                    int maxHp = actor.MaxHP;
                    int currHp = actor.CurrHP;
                    int x = actor.CurrLocation.X;
                    int y = actor.CurrLocation.Y;
                    // The cast assumes every active fighter is a PvpCardFightActor, as the FSM and
                    // AI factories in this class produce.
                    int cardId = ((PvpCardFightActor)actor).CardInfo.CardId;
                    string state = actor.GetCurrentStateId().ToString();
                    string str = string.Format("[index={0}, CardId={1}, HP={2}/{3}, Pos={4}/{5}, State={6}, Attack={7}, Speed={8}]  ", index.ToString(), cardId.ToString(), currHp.ToString(), maxHp.ToString(), x.ToString(), y.ToString(), state, actor.CalcAttackFinal(), actor.CalcSpeedFinal());
                    stringBuilder.Append(str);
                }

                stringBuilder.Append("\n");

                int count1 = m_battleTeams[1].m_fightActorList.Count + m_battleTeams[1].m_fightActorList.Count;
                int killCount1 = m_battleTeams[1].m_killCount;
                stringBuilder.AppendFormat("\tTeam1:    Count={0}, KillCount={1}, Info=", count1.ToString(), killCount1.ToString());

                for (int i = 0; i < m_battleTeams[1].m_fightActorList.Count; i++)
                {
                    FightActor actor = m_battleTeams[1].m_fightActorList[i];
                    int index = i;
                    int maxHp = actor.MaxHP;
                    int currHp = actor.CurrHP;
                    int x = actor.CurrLocation.X;
                    int y = actor.CurrLocation.Y;
                    int cardId = ((PvpCardFightActor)actor).CardInfo.CardId;
                    string state = actor.GetCurrentStateId().ToString();
                    string str = string.Format("[index={0}, CardId={1}, HP={2}/{3}, Pos={4}/{5}, State={6}, Attack={7}, Speed={8}]", index.ToString(), cardId.ToString(), currHp.ToString(), maxHp.ToString(), x.ToString(), y.ToString(), state, actor.CalcAttackFinal(), actor.CalcSpeedFinal());
                    stringBuilder.Append(str);
                }

                stringBuilder.Append("\n");

                if (this.IsBattleEnd)
                {
                    stringBuilder.AppendFormat("WINTEAM: {0}", m_simCtx.WinTeam);
                }
            }
        }
        #endregion

        #region override methods
        /// <summary>
        /// Skill balls are handed out before the actors tick, so a ball delivered this frame can
        /// already be used by the actor's logic in the same frame.
        /// </summary>
        protected override void PreTickActors()
        {
            TickSkillBall();
        }

        /// <summary>
        /// Simulated time (ms) up to which skill-ball ticking has been done; it always moves in
        /// whole-second steps.
        /// </summary>
        private int m_lastTickSkillBallTime = 0;
        private void TickSkillBall()
        {
            // Fires when CurrTime has crossed into a later whole second. Example: last=0 and
            // CurrTime=1033 give 0<1, so one tick runs and last becomes 1000. It moves forward
            // only one second per call, so a jump of several seconds is caught up over the
            // following frames.
            if (m_lastTickSkillBallTime / 1000 < this.CurrTime / 1000)
            {
                m_lastTickSkillBallTime += 1000;
                foreach (BattleTeam team in m_battleTeams)
                {
                    // Only active fighters get ticked, so a reinforcement's own skill-ball clock
                    // does not move until it is in m_fightActorList.
                    foreach (FightActor actor in team.m_fightActorList)
                    {
                        // Throws if OnBattleStart did not register a context for this actor id.
                        PvpActorCtx pvpCtx = m_actorId2PvpCtxDict[(int)actor.ActorId];
                        pvpCtx.m_skillBallTickTime += 1000;
                        // Pre-notification pass: sends a warning for every scheduled ball due
                        // within PVPSkillBallPreNtfTime of the actor's clock. The index only moves
                        // forward, so each scheduled time is announced once. Both passes depend on
                        // the list being sorted.
                        for (int index = pvpCtx.m_lastSkillBallChanceListIndexForPreNtf; index < pvpCtx.m_skillBallChanceList.Count; index++)
                        {
                            if (pvpCtx.m_skillBallChanceList[index] <= (pvpCtx.m_skillBallTickTime + ConstDefine.PVPSkillBallPreNtfTime))
                            {
                                pvpCtx.m_lastSkillBallChanceListIndexForPreNtf++;
                                try
                                {
                                    if (this.Listener != null)
                                    {
                                        this.Listener.OnPvpFightActorTakeSkillBallPreNtf(actor);
                                    }

                                }
                                catch (System.Exception e)
                                {
                                    Debug.WriteLine(e.ToString());
                                }

                                continue;
                            }
                            // The list is sorted, so the first time that is not yet due means no
                            // later time is due either.
                            break;
                        }
                        // Delivery pass: every scheduled time at or before the actor's clock uses
                        // up one entry and tries to add a ball. When the actor already holds
                        // ActiveSkill.Cost balls the entry is still used up, and the listener is
                        // told false.
                        for (int index = pvpCtx.m_lastSkillBallChanceListIndex; index < pvpCtx.m_skillBallChanceList.Count; index++)
                        {
                            if (pvpCtx.m_skillBallChanceList[index] <= pvpCtx.m_skillBallTickTime)
                            {
                                pvpCtx.m_lastSkillBallChanceListIndex++;
                                bool success = this.AddSkillBall(actor as PvpCardFightActor);
                                if (success)
                                {
                                    try
                                    {
                                        if (this.Listener != null)
                                        {
                                            this.Listener.OnPvpFightActorTakeSkillBall(true, actor);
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
                                        if (this.Listener != null)
                                        {
                                            this.Listener.OnPvpFightActorTakeSkillBall(false, actor);
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        Debug.WriteLine(e.ToString());
                                    }
                                }

                                continue;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base start, sets up both teams, and then builds a skill-ball schedule for every
        /// fighter. Schedules must exist before the first TickSkillBall.
        /// </summary>
        protected override void OnBattleStart()
        {
            base.OnBattleStart();

            SetupPlayerTeamOnBattleStart(m_playerBattleTeamInfoList[0], 0);
            SetupPlayerTeamOnBattleStart(m_playerBattleTeamInfoList[1], 1);

            foreach (BattleTeam team in m_battleTeams)
            {
                foreach (FightActor actor in team.m_fightActorList)
                {
                    // Dictionary.Add throws on a duplicate key, so actor ids must be unique across
                    // both teams and both lists.
                    this.m_actorId2PvpCtxDict.Add((int)actor.ActorId, new PvpActorCtx());
                    this.CalcActorSkillBallList(actor, false);
                }
                foreach (FightActor actor in team.m_reinforcemetList)
                {
                    this.m_actorId2PvpCtxDict.Add((int)actor.ActorId, new PvpActorCtx());
                    // Reinforcements get a schedule that starts earlier (see
                    // CalcActorSkillBallList). Their clock only runs once they are active.
                    this.CalcActorSkillBallList(actor, true);
                }
            }

            try
            {
                if (this.Listener != null)
                {
                    this.Listener.OnPvpFightStart();
                }
            }
            catch (System.Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Kill-buff hook: gives the buff's owner one extra ball, capped like scheduled balls. The
        /// listener also gets the owner's profession and whether the ball fitted.
        /// </summary>
        internal override void OnBufEventAddSkillBallOnKill(Buf.FightBuf buf)
        {
            if (buf.OwnerActor != null)
            {
                bool success = this.AddSkillBall(buf.OwnerActor as PvpCardFightActor);
                if (success)
                {
                    try
                    {
                        if (this.Listener != null)
                        {
                            this.Listener.OnBufAddSkillBallOnKill(buf.OwnerActor.ProfessionType, true, buf.OwnerActor);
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
                        if (this.Listener != null)
                        {
                            this.Listener.OnBufAddSkillBallOnKill(buf.OwnerActor.ProfessionType, false, buf.OwnerActor);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.WriteLine(e.ToString());
                    }
                }
            }
        }

        protected override void OnBattleEnd()
        {
            base.OnBattleEnd();
        }
        #endregion

        #region pvp specified MEMBERS and METHODS
        /// <summary>
        /// Per-actor skill-ball state, keyed by actor id in m_actorId2PvpCtxDict.
        /// </summary>
        internal class PvpActorCtx
        {
            /// <summary>
            /// The actor's own clock in ms, raised 1000 at a time only while the actor is active.
            /// </summary>
            internal int m_skillBallTickTime = 0;
            /// <summary>
            /// Next entry of m_skillBallChanceList still waiting to be delivered.
            /// </summary>
            internal int m_lastSkillBallChanceListIndex = 0;
            /// <summary>
            /// Next entry still waiting for its pre-notification; it runs ahead of the delivery
            /// index by up to the pre-notify window.
            /// </summary>
            internal int m_lastSkillBallChanceListIndexForPreNtf = 0;
            /// <summary>
            /// Planned cast times in ms on the actor's clock.
            /// </summary>
            internal List<int> m_skillChanceList = new List<int>();
            /// <summary>
            /// Ball arrival times, Cost of them for each cast time, sorted ascending.
            /// </summary>
            internal List<int> m_skillBallChanceList = new List<int>();
        }
        Dictionary<int, PvpActorCtx> m_actorId2PvpCtxDict = new Dictionary<int, PvpActorCtx>();

        /// <summary>
        /// Occupancy grid for the PvP AI: every battle grid is split into 3x3 AI cells, and the
        /// column count is also doubled.
        /// </summary>
        internal class PvpAICtx
        {
            internal PvpCardFightActor[,] AIGrids = new PvpCardFightActor[3 * BattleFieldDefine.GridColummCount * 2, 3 * BattleFieldDefine.GridLineCount];

            /// <summary>
            /// True only for cells that share a row or a column and are exactly one step apart.
            /// Diagonal cells and the same cell give false.
            /// </summary>
            internal bool IsNearby(Vector2D aiGrid1, Vector2D aiGrid2)
            {
                if (aiGrid1.X == aiGrid2.X && System.Math.Abs(aiGrid1.Y - aiGrid2.Y) == 1)
                    return true;
                if (aiGrid1.Y == aiGrid2.Y && System.Math.Abs(aiGrid1.X - aiGrid2.X) == 1)
                    return true;
                return false;
            }
        }
        PvpAICtx m_aiCtx = new PvpAICtx();

        /// <summary>
        /// Turns a world location into an AI cell: finds the battle grid, takes the offset of the
        /// location inside that grid, divides it by AiGridSize, then adds grid*3. Returns null when
        /// no grid matches within tolerance.
        /// </summary>
        internal Vector2D? GetAiGridByLocation(Vector2D location)
        {
            Vector2D? retGrid = BattleFieldDefine.GetGridIndexByLocationWithTolerance(location);
            if (retGrid == null)
                return null;

            Vector2D inGridLocation = new Vector2D();
            inGridLocation.X = location.X + BattleFieldDefine.MaxGridLocationX - retGrid.Value.X * BattleFieldDefine.GridSize;
            inGridLocation.Y = location.Y + BattleFieldDefine.MaxGridLocationY - retGrid.Value.Y * BattleFieldDefine.GridSize;

            Vector2D aiGrid = new Vector2D();
            aiGrid.X = inGridLocation.X / BattleFieldDefine.AiGridSize;
            aiGrid.Y = inGridLocation.Y / BattleFieldDefine.AiGridSize;

            aiGrid.X += retGrid.Value.X * 3;
            aiGrid.Y += retGrid.Value.Y * 3;

            return aiGrid;
        }

        /// <summary>
        /// Inverse of GetAiGridByLocation: grid = cell/3 and sub-cell = cell%3. The result is
        /// offset from the grid centre by (sub-cell-1)*AiGridSize. Example: cell (7,4) gives grid
        /// (2,1) and sub-cell (1,1), which is exactly the centre of GridLocations[2,1].
        /// </summary>
        internal Vector2D? GetLocationByAiGrid(Vector2D aiGrid)
        {
            if (aiGrid.X >= BattleFieldDefine.AiGridMaxCountX || aiGrid.Y >= BattleFieldDefine.AiGridMaxCountY)
                return null;

            Vector2D gridPos = new Vector2D();
            gridPos.X = aiGrid.X / 3;
            gridPos.Y = aiGrid.Y / 3;

            Vector2D inGridOffset = new Vector2D();
            inGridOffset.X = aiGrid.X % 3;
            inGridOffset.Y = aiGrid.Y % 3;

            Vector2D gridCenter = BattleFieldDefine.GridLocations[gridPos.X, gridPos.Y];
            Vector2D middle = new Vector2D();
            middle.X = 1;
            middle.Y = 1;

            Vector2D ret = new Vector2D();
            ret.X = gridCenter.X + (inGridOffset.X - middle.X) * BattleFieldDefine.AiGridSize;
            ret.Y = gridCenter.Y + (inGridOffset.Y - middle.Y) * BattleFieldDefine.AiGridSize;

            return ret;
        }

        /// <summary>
        /// Range-checked lookup; returns null outside the AI grid as well as for an empty cell.
        /// </summary>
        internal PvpCardFightActor GetFightActorByAiGrid(Vector2D aiGrid)
        {
            if (aiGrid.X < 0 || aiGrid.X >= BattleFieldDefine.AiGridMaxCountX || aiGrid.Y < 0 || aiGrid.Y >= BattleFieldDefine.AiGridMaxCountY)
                return null;
            return m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y];
        }

        /// <summary>
        /// Succeeds when the target cell is empty or already held by this actor, and frees the
        /// actor's previous cell first so that it holds only one. actor.AiGrid itself is not
        /// changed here, so the caller has to keep it in step.
        /// </summary>
        internal bool OccupyAIGrid(PvpCardFightActor actor, Vector2D aiGrid)
        {
            if (m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y] == null || m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y] == actor)
            {
                if (actor.AiGrid != null)
                    m_aiCtx.AIGrids[actor.AiGrid.Value.X, actor.AiGrid.Value.Y] = null;
                m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y] = actor;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the cell only if this actor holds it, so it never evicts another occupant.
        /// </summary>
        internal void UnoccupyGrid(PvpCardFightActor actor, Vector2D aiGrid)
        {
            if (m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y] == actor)
            {
                m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y] = null;
            }
        }

        /// <summary>
        /// Lookup with no range check: indexes outside the array throw IndexOutOfRangeException.
        /// </summary>
        internal PvpCardFightActor GetFightActorByAIGrid(Vector2D aiGrid)
        {
            return m_aiCtx.AIGrids[aiGrid.X, aiGrid.Y];
        }

        /// <summary>
        /// Scans the actor's AI row across every column for the closest living enemy. Strict &lt;
        /// means the lowest column wins a tie. srcActor.AiGrid must be set.
        /// </summary>
        internal PvpCardFightActor GetNearestEnemyInSameAIGridLine(PvpCardFightActor srcActor)
        {
            int row = srcActor.AiGrid.Value.Y;

            PvpCardFightActor targetActor = null;
            int gridDistance = int.MaxValue;

            for (int col = 0; col < m_aiCtx.AIGrids.GetLength(0); col++)
            {
                PvpCardFightActor elem = m_aiCtx.AIGrids[col, row];
                int curr = System.Math.Abs(srcActor.AiGrid.Value.X - col);
                if (elem != null && !elem.IsDead && elem.IsEnemy(srcActor) && curr < gridDistance)
                {
                    targetActor = elem;
                    gridDistance = curr;
                }
            }
            return targetActor;
        }

        /// <summary>
        /// Picks the living enemy with the smallest squared distance among the enemy team's active
        /// fighters; reinforcements are not considered. Returns null if none are alive. The first
        /// one in the list wins a tie.
        /// </summary>
        internal PvpCardFightActor GetNearestEnemy(PvpCardFightActor PvpOwnerFightActor)
        {
            PvpCardFightActor targetActor = null;
            long minDistancePow = long.MaxValue;
            m_battleTeams[PvpOwnerFightActor.EnemyTeamId].m_fightActorList.ForEach(elem =>
            {
                long cur = Vector2D.DistancePow(elem.CurrLocation, PvpOwnerFightActor.CurrLocation);
                if (!elem.IsDead && cur < minDistancePow)
                {
                    targetActor = elem as PvpCardFightActor;
                    minDistancePow = cur;
                }
            });
            return targetActor;
        }
        /// <summary>
        /// Same search as GetNearestEnemy, but over the actor's own team and leaving the actor out
        /// by id.
        /// </summary>
        internal PvpCardFightActor GetNearestFriend(PvpCardFightActor PvpOwnerFightActor)
        {
            PvpCardFightActor targetActor = null;
            long minDistancePow = long.MaxValue;
            m_battleTeams[PvpOwnerFightActor.TeamId].m_fightActorList.ForEach(elem =>
            {
                long cur = Vector2D.DistancePow(elem.CurrLocation, PvpOwnerFightActor.CurrLocation);
                if (!elem.IsDead && elem.ActorId != PvpOwnerFightActor.ActorId && cur < minDistancePow)
                {
                    targetActor = elem as PvpCardFightActor;
                    minDistancePow = cur;
                }
            });
            return targetActor;
        }

        /// <summary>
        /// Pre-draws when the actor will cast and when its balls arrive. A cast is rolled once per
        /// second from start to end, with the chance in units of 1/10000. After a successful roll
        /// the CD is skipped on top of the usual second.
        /// </summary>
        private void CalcActorSkillBallList(FightActor actor, bool isReinforcement)
        {
            int skillCastChance = (actor as CardFightActor).CardInfo.ConfCardInfo.ActiveSkillPvpCastChance;
            PvpActorCtx pvpActorCtx = this.m_actorId2PvpCtxDict[(int)actor.ActorId];
            int cost = actor.ActiveSkill.Cost;

            int tickTimeStartInternal = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpSkillTickTimeStart).Value;
            int tickTimeEndInternal = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpSkillTickTimeEnd).Value;
            int tickIntervalInternal = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpSkillCD).Value;

            if (isReinforcement)
            {
                // Reinforcements start their schedule at one third of the configured start time.
                tickTimeStartInternal /= 3;
            }

            for (int time = tickTimeStartInternal; time < tickTimeEndInternal; time += 1000) //tiktimeinternal is in milisecond
            {
                // Example: ActiveSkillPvpCastChance 2500 passes for 2500 of 10000 rolls, a 25%
                // chance each second.
                bool isCastChance = Random.Next(10000) < skillCastChance;
                if (isCastChance)
                {
                    pvpActorCtx.m_skillChanceList.Add(time);
                    // Together with the loop's +1000, a cast at 20000 with a CD of 10000 makes the
                    // next roll happen at 31000.
                    time += tickIntervalInternal;
                }
            }

            // The first cast's balls can arrive from start/4 onward. Example: start 20000, cost 3
            // and a cast at 20000 give two balls at random times in [5000,20000) and one at
            // exactly 20000.
            int lastTime = tickTimeStartInternal / 4;
            foreach (int t in pvpActorCtx.m_skillChanceList)
            {
                for (int c = 0; c < cost; c++)
                {
                    // The last ball always arrives at the cast time, so the full Cost is in hand
                    // by then if none have been spent.
                    if (c == cost - 1)
                        pvpActorCtx.m_skillBallChanceList.Add(t);
                    else
                        pvpActorCtx.m_skillBallChanceList.Add(lastTime + Random.Next(t - lastTime));
                }
                lastTime = t;
            }
            // Random draws can land out of order across casts, so the list is sorted for the
            // forward-only indexes in TickSkillBall.
            pvpActorCtx.m_skillBallChanceList.Sort();
        }

        /// <summary>
        /// Adds one ball unless the actor already holds ActiveSkill.Cost of them; returns whether
        /// it was added.
        /// </summary>
        private bool AddSkillBall(PvpCardFightActor actor)
        {
            if (actor.SkillBallCountCurr < actor.ActiveSkill.Cost)
            {
                actor.SkillBallCountCurr++;
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Spends cost balls and notifies the listener only when the actor has enough. Otherwise it
        /// changes nothing and returns false.
        /// </summary>
        internal override bool DecreaseSkillBall(FightActor actor, int cost, bool isTest = false)
        {
            PvpCardFightActor pvpActor = actor as PvpCardFightActor;
            if (pvpActor.SkillBallCountCurr >= cost)
            {
                pvpActor.SkillBallCountCurr -= cost;
                try
                {
                    if (this.Listener != null)
                    {
                        this.Listener.OnPvpDecreaseSkillBall(actor as FightActor, cost);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }
                return true;
            }
            else
            { return false; }
        }

        /// <summary>
        /// Both accessors use as-casts and give null if the base holds a different type.
        /// </summary>
        public PvpBattleSimCtx SimCtx { get { return m_simCtx as PvpBattleSimCtx; } }
        public IPvpBattleListener Listener { get { return m_listener as IPvpBattleListener; } }
        #endregion
    }
}
