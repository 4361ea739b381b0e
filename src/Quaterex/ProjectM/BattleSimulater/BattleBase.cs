/*
 * Runs a deterministic, fixed-step battle between two teams of fight actors on a grid battlefield.
 * Run or an outside caller drives TickFrame. Each frame advances the clock and then ticks actors,
 * removes dead actors, brings in reinforcements and ticks global processes. Grid occupancy,
 * shooter grid reservations, kill counts and the seeded RandomInt are shared state that actors
 * reach back into through the query helpers. Derived classes supply the actor FSM and AI,
 * skill-ball accounting and end-of-battle detection through IsBattleEnd.
 */
namespace Quaterex.ProjectM.BattleSimulater
{
    using Quaterex.ProjectM.BattleSimulater.Buf;
    using Quaterex.ProjectM.BattleSimulater.FightActorNs;
    using Quaterex.ProjectM.BattleSimulater.Process;
    using Quaterex.ProjectM.Config;
    using Quaterex.ProjectM.LogicData;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Abstract base for a battle instance. Teams are addressed by index 0 and 1 everywhere, and
    /// team 0's grids are columns 3 to 5 while team 1's are columns 0 to 2.
    /// </summary>
    public abstract class BattleBase
    {
        protected ulong m_instanceId;
        /// <summary>
        /// Fixed frame length in milliseconds, clamped to at least 10 by the constructor.
        /// </summary>
        protected int m_msFrameTime;
        /// <summary>
        /// Seeded generator used for in-battle randomness. Draws taken from it change every later
        /// result for the same seed.
        /// </summary>
        protected RandomInt m_random;
        protected BattleSimCtx m_simCtx;
        /// <summary>
        /// Exactly two teams. Index 0 and 1 are the team ids used by every method.
        /// </summary>
        protected BattleTeam[] m_battleTeams = new BattleTeam[] { new BattleTeam(), new BattleTeam() };
        /// <summary>
        /// Last actor id handed out by AllocateActorId. It starts at 0, so the first actor gets id
        /// 1.
        /// </summary>
        protected ushort m_actorIdSeed;
        /// <summary>
        /// Receives each actor passed to OnTeamMemberBeKill. The shown code only appends to it.
        /// </summary>
        protected List<FightActor> m_deadActorList = new List<FightActor>();
        protected IBattleListener m_listener;
        /// <summary>
        /// Current grid occupant per global grid index. The first dimension covers both teams'
        /// columns side by side.
        /// </summary>
        protected FightActor[,] m_gridOccupys = new FightActor[BattleFieldDefine.GridColummCount * 2, BattleFieldDefine.GridLineCount];
        /// <summary>
        /// Grids that shooters have reserved as a move target, written by SetReserveGridByShooter
        /// and read by GetNearByGridHasEnemyForShooter.
        /// </summary>
        protected FightActor[,] m_gridReserveOccupys = new FightActor[BattleFieldDefine.GridColummCount * 2, BattleFieldDefine.GridLineCount];
        /// <summary>
        /// Battle clock in milliseconds. While it is 0, the next TickFrame is the start frame.
        /// </summary>
        protected int m_currTime;
        protected int m_lastTickTime;
        protected List<ProcessBase> m_globalProcessList = new List<ProcessBase>();
        /// <summary>
        /// Processes queued by RemoveGlobalProcess. They are removed only after the whole global
        /// process list has ticked, so the list is never changed while it is being iterated.
        /// </summary>
        private List<ProcessBase> m_removedGlobalProcessList = new List<ProcessBase>();

        /// <summary>
        /// Stores the battle identity and seed, and copies the instance id and seed into the
        /// simulation context so both report the same values.
        /// </summary>
        public BattleBase(ulong instanceId, int msFrameTime, int randomSeed, BattleSimCtx simCtx, IBattleListener listener)
        {
            this.m_instanceId = instanceId;
            this.m_msFrameTime = msFrameTime;
            this.m_random = new RandomInt(randomSeed);
            this.m_simCtx = simCtx;
            this.m_listener = listener;
            this.m_simCtx.InstanceId = this.m_instanceId;
            this.m_simCtx.RandomSeed = randomSeed;
            // Frame times below 10 ms, including zero or negative values, become 10. For example,
            // 0 turns into 10, so m_currTime always leaves 0 after the start frame and Run keeps
            // making progress.
            if (this.m_msFrameTime < 10)
            {
                this.m_msFrameTime = 10;
            }
        }

        /// <summary>
        /// Blocks until IsBattleEnd becomes true. IsBattleEnd can only be set by this class or
        /// derived classes, so one of them must end the battle or this loop never returns.
        /// </summary>
        public void Run()
        {
            while (!this.IsBattleEnd)
            {
                this.TickFrame();
            }
        }

        /// <summary>
        /// Advances one frame and returns true only when a simulation step actually ran. It returns
        /// false after the battle has ended and on the start frame. With a 33 ms frame, the first
        /// call moves the clock from 0 to 33 and only fires OnBattleStart. The second call sets
        /// m_lastTickTime to 33 and the clock to 66, then runs the full step.
        /// </summary>
        public virtual bool TickFrame()
        {
            if (this.IsBattleEnd)
            {
                return false;
            }
            // The start frame advances the clock without ticking any actor, so the first full step
            // always sees a non-zero time.
            if (this.m_currTime == 0)
            {
                this.OnBattleStart();
                this.m_lastTickTime = this.m_currTime;
                this.m_currTime += this.m_msFrameTime;
                return false;
            }
            this.m_lastTickTime = this.m_currTime;
            this.m_currTime += this.m_msFrameTime;
            // Reset before actors tick so the flag only reflects skills cast during this frame.
            this.IsActiveSkillCastingInCurrTick = false;
            // The order matters. Actors act first, then the dead are swept and replaced, then
            // global processes run against the updated rosters.
            this.PreTickActors();
            this.TickActors();
            this.TickActorDead();
            this.TickGlobalProcess();
            // Checked again after this frame's steps, so OnBattleEnd fires on the same frame that
            // ended the battle. Any later call returns false at the top.
            if (this.IsBattleEnd)
            {
                this.OnBattleEnd();
            }
            return true;
        }

        /// <summary>
        /// Hook for derived classes, run before any actor ticks in a frame. It does nothing here.
        /// </summary>
        protected virtual void PreTickActors()
        {
        }

        /// <summary>
        /// Ticks every listed actor of team 0, then team 1, in list order. Actors should not add or
        /// remove entries in these lists during OnTick, because foreach would fail on the changed
        /// list.
        /// </summary>
        protected virtual void TickActors()
        {
            foreach (BattleTeam team in this.m_battleTeams)
            {
                foreach (FightActor actor in team.m_fightActorList)
                {
                    actor.OnTick(this.m_msFrameTime);
                }
            }
        }

        /// <summary>
        /// Collects dead actors from both teams first and only then calls OnLeaveBattle and brings
        /// in reinforcements. A reinforcement appended to a team list therefore never shifts the
        /// scan. The replacement is not ticked until the next frame.
        /// </summary>
        protected virtual void TickActorDead()
        {
            List<FightActor> list = new List<FightActor>();
            foreach (BattleTeam team in this.m_battleTeams)
            {
                int index = 0;
                while (index < team.m_fightActorList.Count)
                {
                    // RemoveAt shifts the next actor into the current index, so the index only
                    // advances when nothing was removed. This way two dead actors in a row are
                    // both caught.
                    if (team.m_fightActorList[index].IsDead)
                    {
                        list.Add(team.m_fightActorList[index]);
                        team.m_fightActorList.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            // Dead actors are handled in collection order, all of team 0's before team 1's. Each
            // dead actor pulls at most one reinforcement from its own team.
            list.ForEach(delegate (FightActor elem) {
                elem.OnLeaveBattle();
                this.ExecuteReinforcementLogic(elem);
            });
        }

        /// <summary>
        /// Count is re-read on every pass, so a process added by AddGlobalProcess during this loop
        /// is appended and also ticks in this same frame.
        /// </summary>
        protected virtual void TickGlobalProcess()
        {
            for (int i = 0; i < this.m_globalProcessList.Count; i++)
            {
                ProcessBase step = this.m_globalProcessList[i];
                step.OnTick(this.m_msFrameTime);
            }
            // A process removed outside this loop stays in the list until the end of the next
            // frame, so it ticks one more time before it is removed.
            foreach (ProcessBase removedProcess in this.m_removedGlobalProcessList)
            {
                this.m_globalProcessList.Remove(removedProcess);
            }
            this.m_removedGlobalProcessList.Clear();
        }

        /// <summary>
        /// Notifies the listener, if there is one. An exception from the listener is written to the
        /// debug output and does not stop the battle.
        /// </summary>
        protected virtual void OnBattleStart()
        {
            if (this.m_listener != null)
            {
                try
                {
                    this.m_listener.OnBattleStart();
                }
                catch (Exception exception)
                {
                    Debug.WriteLine(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Notifies the listener once the battle has ended. Listener exceptions are written to the
        /// debug output and swallowed.
        /// </summary>
        protected virtual void OnBattleEnd()
        {
            if ((this.m_listener != null) && (this.m_listener != null))
            {
                try
                {
                    this.m_listener.OnBattleEnd();
                }
                catch (Exception exception)
                {
                    Debug.WriteLine(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Creates a card actor for every card in the team info. The first cards go onto the field
        /// and the rest wait as reinforcements, all with ids from AllocateActorId.
        /// </summary>
        protected void SetupPlayerTeamOnBattleStart(PlayerBattleTeamInfo playerBattleTeamInfo, int teamId)
        {
            int i = 0;
            // At most BattleTeamFightingCount cards enter the field, and only while both a card
            // and a start grid exist at that index. For example, with 5 cards, 3 grid entries and
            // a fighting count of 4, cards 0 to 2 are placed and i stops at 3.
            for (; (i < ConstDefine.BattleTeamFightingCount) && ((i < playerBattleTeamInfo.ActorInitGridIndex.Count) && (i < playerBattleTeamInfo.CardInfoList.Count)); i++)
            {
                CardInfo cardInfo = playerBattleTeamInfo.CardInfoList[i];
                CardFightActor fightActor = FightActorFactory.CreateCardFightActor(this.AllocateActorId(), teamId, this, cardInfo);
                Vector2D localGrid = playerBattleTeamInfo.ActorInitGridIndex[i];
                // Start grids are given in team-local coordinates and turned into global grid
                // indices before placement, so both teams can use the same layout data.
                this.AddFightActor2Battle(fightActor, teamId, BattleFieldDefine.TransformTeamLocalGrid2Global(teamId, localGrid.X, localGrid.Y), false, 0);
            }
            // Continues from where placement stopped, so every remaining card, including ones cut
            // off by a short grid list, becomes a reinforcement in card order.
            for (; i < playerBattleTeamInfo.CardInfoList.Count; i++)
            {
                CardInfo cardInfo2 = playerBattleTeamInfo.CardInfoList[i];
                CardFightActor reinforcementActor = FightActorFactory.CreateCardFightActor(this.AllocateActorId(), teamId, this, cardInfo2);
                this.AddFightActor2Reinforcement(reinforcementActor, teamId);
            }
        }

        /// <summary>
        /// Adds the actor to its team list and calls OnEnterBattle with a start location. Entering
        /// from the border uses the team's start location for enterline, otherwise the location of
        /// the base grid is used. The base grid is still passed on when entering from the border,
        /// as long as HasBaseGridLogic is true.
        /// </summary>
        protected void AddFightActor2Battle(FightActor fightActor, int teamId, Vector2D? baseGridIndex, bool enterFromBorder = false, int enterline = 0)
        {
            Vector2D location = new Vector2D();
            // At least one of a border entry or a base grid is required. Otherwise there would be
            // no start location.
            if (!enterFromBorder && !baseGridIndex.HasValue)
            {
                throw new ProjectMException("!enterFromBorder && !haseBaseGrid");
            }
            // The actor is added to the team list before OnEnterBattle runs, so lookups by id and
            // team queries made during entry already find it.
            BattleTeam team = this.m_battleTeams[teamId];
            team.m_fightActorList.Add(fightActor);
            if (enterFromBorder)
            {
                location = BattleFieldDefine.TeamStartLocations[teamId, enterline];
            }
            if (baseGridIndex.HasValue && !enterFromBorder)
            {
                location = BattleFieldDefine.GetLocationByGlobalGridIndex(baseGridIndex.Value.X, baseGridIndex.Value.Y);
            }
            if (baseGridIndex.HasValue && this.HasBaseGridLogic())
            {
                fightActor.OnEnterBattle(location, new Vector2D?(baseGridIndex.Value));
            }
            else
            {
                fightActor.OnEnterBattle(location, null);
            }
        }

        /// <summary>
        /// Controls whether actors get a base grid and whether OccupyGrid records occupancy. A
        /// derived battle that returns false turns off both.
        /// </summary>
        internal virtual bool HasBaseGridLogic()
        {
            return true;
        }

        /// <summary>
        /// Puts the actor at the back of the team's reinforcement queue. ExecuteReinforcementLogic
        /// always takes from the front, so reinforcements enter in the order added.
        /// </summary>
        protected void AddFightActor2Reinforcement(FightActor fightActor, int teamId)
        {
            BattleTeam team = this.m_battleTeams[teamId];
            team.m_reinforcemetList.Add(fightActor);
            fightActor.OnEnterReinforcement();
        }

        /// <summary>
        /// Removes the actor from its own team's queue, chosen by the actor's TeamId, and tells it
        /// that it has left reinforcement.
        /// </summary>
        protected void RemoveFightActor4Reinforcement(FightActor fightActor)
        {
            BattleTeam team = this.m_battleTeams[fightActor.TeamId];
            team.m_reinforcemetList.Remove(fightActor);
            fightActor.OnLeaveReinforcement();
        }

        /// <summary>
        /// Replaces a dead actor with the first queued reinforcement of the same team, if the queue
        /// is not empty. The replacement is told which grid to use, then walks in from the border
        /// on that grid's line.
        /// </summary>
        protected void ExecuteReinforcementLogic(FightActor deadActor)
        {
            if (this.m_battleTeams[deadActor.TeamId].m_reinforcemetList.Count != 0)
            {
                FightActor fightActor = this.m_battleTeams[deadActor.TeamId].m_reinforcemetList[0];
                Vector2D? gridIndex = deadActor.BaseGridIndex;
                if (gridIndex == null)
                {
                    gridIndex = this.GetNearByEmptyGridInSameLine(deadActor, false);
                }
                if (gridIndex == null)
                {
                    // Passing the replacement instead of the dead actor gives the same result
                    // here, because both belong to the same team and only TeamId is used.
                    gridIndex = this.GetRandomEmptyGrid(fightActor, true);
                }
                if (gridIndex == null)
                {
                    if (deadActor.TeamId == 0)
                    {
                        Vector2D defaultGrid = new Vector2D();
                        defaultGrid.X = 5;
                        defaultGrid.Y = 1;
                        gridIndex = new Vector2D?(defaultGrid);
                    }
                    else
                    {
                        Vector2D defaultGrid = new Vector2D();
                        defaultGrid.Y = 1;
                        gridIndex = new Vector2D?(defaultGrid);
                    }
                }
                this.RemoveFightActor4Reinforcement(fightActor);
                if (this.m_listener != null)
                {
                    // The listener hears about the substitution after the replacement has left the
                    // queue, but before it has entered the battle.
                    this.m_listener.OnFightActorSubstitute(deadActor, fightActor);
                }
                // The border entry line is the Y of the chosen grid, so the replacement walks in
                // on the same line as its target grid.
                this.AddFightActor2Battle(fightActor, deadActor.TeamId, gridIndex, true, gridIndex.Value.Y);
            }
        }

        /// <summary>
        /// Pre-increments, so ids start at 1 and go up in the order actors are created. Ids are
        /// unique until the ushort counter runs past 65535.
        /// </summary>
        protected ushort AllocateActorId()
        {
            this.m_actorIdSeed++;
            return this.m_actorIdSeed;
        }

        internal abstract FightActor.FightActorFsm CreateFightActorFsm(FightActor fightActor);
        internal abstract FightActor.FightActorAIBase CreateCardFightActorAI(CardFightActor cardFightActor);
        /// <summary>
        /// Returns the first listed actor with this id across both teams. If that actor is dead,
        /// the result is null, even though it may still sit in a team list until TickActorDead
        /// sweeps it.
        /// </summary>
        public FightActor GetFightActorByActorId(int actorId)
        {
            foreach (BattleTeam team in this.m_battleTeams)
            {
                foreach (FightActor actor in team.m_fightActorList)
                {
                    if (actor.ActorId == actorId)
                    {
                        return actor.IsDead ? null : actor;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the recorded occupant of a global grid index, or null. No bounds check is made,
        /// so out-of-range indices throw.
        /// </summary>
        internal FightActor GetFightActorOccupyGrid(Vector2D gridIndex)
        {
            return this.m_gridOccupys[gridIndex.X, gridIndex.Y];
        }

        /// <summary>
        /// Records the actor as the grid's occupant, replacing any previous one. It does nothing
        /// when base-grid logic is disabled.
        /// </summary>
        internal void OccupyGrid(FightActor actor, Vector2D gridIndex)
        {
            if (this.HasBaseGridLogic())
            {
                this.m_gridOccupys[gridIndex.X, gridIndex.Y] = actor;
            }
        }

        /// <summary>
        /// Clears the grid only if this actor is still the recorded occupant. A late release by an
        /// actor that has already moved away therefore cannot evict a newer occupant.
        /// </summary>
        internal void UnoccupyGrid(FightActor actor, Vector2D gridIndex)
        {
            if (this.m_gridOccupys[gridIndex.X, gridIndex.Y] == actor)
            {
                this.m_gridOccupys[gridIndex.X, gridIndex.Y] = null;
            }
        }

        /// <summary>
        /// Looks through the actor's own team grids for a free grid. If there is none, it falls
        /// back to a "reclaimable" grid, one the actor is closer to than the grid's current
        /// occupant is.
        /// </summary>
        internal Vector2D? GetNearByEmptyGrid(FightActor actor, bool onlyInSlefTeam = true)
        {
            Vector2D? emptyGrid = null;
            int minDistance = 0x7fffffff;
            Vector2D? reclaimableGrid = null;
            foreach (Vector2D gridIndex in BattleFieldDefine.TeamGridIndexToGridIndex[actor.TeamId])
            {
                if (this.m_gridOccupys[gridIndex.X, gridIndex.Y] == null)
                {
                    int distance = Vector2D.DistancePow(actor.CurrLocation, BattleFieldDefine.GridLocations[gridIndex.X, gridIndex.Y]);
                    if (distance < minDistance)
                    {
                        emptyGrid = new Vector2D?(gridIndex);
                    }
                    continue;
                }
                // A reclaimable grid is only searched for until any free grid or the first
                // reclaimable one has been found. Only the first reclaimable grid in team order is
                // kept.
                if (!emptyGrid.HasValue && !reclaimableGrid.HasValue)
                {
                    int distance = Vector2D.DistancePow(BattleFieldDefine.GridLocations[gridIndex.X, gridIndex.Y], actor.CurrLocation);
                    if (distance < Vector2D.DistancePow(BattleFieldDefine.GridLocations[gridIndex.X, gridIndex.Y], this.m_gridOccupys[gridIndex.X, gridIndex.Y].CurrLocation))
                    {
                        reclaimableGrid = new Vector2D?(gridIndex);
                    }
                }
            }
            // A free grid always wins over a reclaimable one. Null means neither was found.
            return emptyGrid ?? reclaimableGrid;
        }

        /// <summary>
        /// Returns the first free grid in the actor's current line within its own team's three
        /// columns, or null. preferFrontLine picks the search direction: toward the middle of the
        /// field first (column 3 for team 0, column 2 for team 1), or from the back edge (column 5
        /// or column 0).
        /// </summary>
        internal Vector2D? GetNearByEmptyGridInSameLine(FightActor actor, bool preferFrontLine = true)
        {
            int line = actor.GetCurrentLine();
            if (actor.TeamId == 0)
            {
                if (preferFrontLine)
                {
                    for (int j = 3; j <= 5; j++)
                    {
                        Vector2D point = new Vector2D();
                        Vector2D temp = new Vector2D();
                        temp.X = j;
                        temp.Y = line;
                        point = temp;
                        // Occupancy is read through the actor's Battle reference rather than this
                        // instance. The two are the same battle when the actor belongs to it.
                        if (BattleFieldDefine.IsGridInTeamSide(point, actor.TeamId) && (actor.Battle.m_gridOccupys[point.X, point.Y] == null))
                        {
                            return new Vector2D?(point);
                        }
                    }
                }
                else
                {
                    for (int k = 5; k >= 3; k--)
                    {
                        Vector2D point = new Vector2D();
                        Vector2D temp = new Vector2D();
                        temp.X = k;
                        temp.Y = line;
                        point = temp;
                        if (BattleFieldDefine.IsGridInTeamSide(point, actor.TeamId) && (actor.Battle.m_gridOccupys[point.X, point.Y] == null))
                        {
                            return new Vector2D?(point);
                        }
                    }
                }
            }
            else if (preferFrontLine)
            {
                for (int i = 2; i >= 0; i--)
                {
                    Vector2D point = new Vector2D();
                    Vector2D temp = new Vector2D();
                    temp.X = i;
                    temp.Y = line;
                    point = temp;
                    if (BattleFieldDefine.IsGridInTeamSide(point, actor.TeamId) && (actor.Battle.m_gridOccupys[point.X, point.Y] == null))
                    {
                        return new Vector2D?(point);
                    }
                }
            }
            else
            {
                for (int m = 0; m <= 2; m++)
                {
                    Vector2D point = new Vector2D();
                    Vector2D temp = new Vector2D();
                    temp.X = m;
                    temp.Y = line;
                    point = temp;
                    if (BattleFieldDefine.IsGridInTeamSide(point, actor.TeamId) && (actor.Battle.m_gridOccupys[point.X, point.Y] == null))
                    {
                        return new Vector2D?(point);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Despite the search pattern, this uses no randomness. It returns a copy of the first
        /// unoccupied grid in the team's fixed grid order, or null when all of them are taken.
        /// </summary>
        internal Vector2D? GetRandomEmptyGrid(FightActor actor, bool onlyInSelfTeam = true)
        {
            foreach (Vector2D gridIndex in BattleFieldDefine.TeamGridIndexToGridIndex[actor.TeamId])
            {
                if (this.m_gridOccupys[gridIndex.X, gridIndex.Y] == null)
                {
                    return new Vector2D?(new Vector2D { X = gridIndex.X, Y = gridIndex.Y });
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live team list, not a copy. Callers that change it change the battle roster
        /// directly.
        /// </summary>
        public List<FightActor> GetTeamActorList(int teamid)
        {
            return this.m_battleTeams[teamid].m_fightActorList;
        }

        /// <summary>
        /// Returns the live reinforcement queue of the team, with index 0 being the next actor to
        /// enter.
        /// </summary>
        public List<FightActor> GetTeamReinforcement(int teamid)
        {
            return this.m_battleTeams[teamid].m_reinforcemetList;
        }

        internal abstract void OnBufEventAddSkillBallOnKill(FightBuf buf);
        /// <summary>
        /// Picks an actor of the given team whose collision circle, widened by radius, reaches
        /// center. Each hit shrinks the allowed range to the range of that hit, and ties (&lt;=) go
        /// to the later actor. For example, with radius 100: an actor with collision 20 at distance
        /// 110 hits and caps the range at 120; a later actor with collision 50 at distance 115
        /// checks against min(150, 120) = 120 and replaces the first.
        /// </summary>
        internal FightActor GetFirstActorInRadius(Vector2D center, int radius, int teamId, bool onlyInGrids, List<ushort> excludeActorList = null)
        {
            FightActor actor = null;
            int minDistance = 0x7fffffff;
            this.m_battleTeams[teamId].m_fightActorList.ForEach(delegate (FightActor elem) {
                if (!onlyInGrids || BattleFieldDefine.IsLocationInGrids(elem.CurrLocation))
                {
                    if ((excludeActorList == null) || !excludeActorList.Exists(delegate (ushort actorId) {
                        return actorId == elem.ActorId;
                    }))
                    {
                        // Deltas and squares are computed in long so that large coordinates do not
                        // overflow int when squared.
                        long dx = elem.CurrLocation.X - center.X;
                        long dy = elem.CurrLocation.Y - center.Y;
                        long range = Math.Min(radius + elem.CollisionRadius, minDistance);
                        long distanceSquare = (dx * dx) + (dy * dy);
                        long rangeSquare = range * range;
                        if (distanceSquare <= rangeSquare)
                        {
                            actor = elem;
                            minDistance = (int) range;
                        }
                    }
                }
            });
            return actor;
        }

        /// <summary>
        /// Same selection as the overload above, but the filter is an inclusive range of X
        /// locations instead of being inside the grid area.
        /// </summary>
        internal FightActor GetFirstActorInRadius(Vector2D center, int radius, int teamId, int minLocationX, int maxLocationX, List<ushort> excludeActorList = null)
        {
            FightActor actor = null;
            int minDistance = 0x7fffffff;
            this.m_battleTeams[teamId].m_fightActorList.ForEach(delegate (FightActor elem) {
                if ((elem.CurrLocation.X >= minLocationX) && (elem.CurrLocation.X <= maxLocationX))
                {
                    if ((excludeActorList == null) || !excludeActorList.Exists(delegate (ushort actorId) {
                        return actorId == elem.ActorId;
                    }))
                    {
                        long dx = elem.CurrLocation.X - center.X;
                        long dy = elem.CurrLocation.Y - center.Y;
                        long range = Math.Min(radius + elem.CollisionRadius, minDistance);
                        long distanceSquare = (dx * dx) + (dy * dy);
                        long rangeSquare = range * range;
                        if (distanceSquare <= rangeSquare)
                        {
                            actor = elem;
                            minDistance = (int) range;
                        }
                    }
                }
            });
            return actor;
        }

        /// <summary>
        /// Collects every actor of the team that touches a horizontal capsule. The capsule's core
        /// runs from startPoint along X by xOffset, and its radius is widened by each actor's
        /// collision radius.
        /// </summary>
        internal List<FightActor> GetActorsInCapsuleOfX(Vector2D startPoint, int radius, int xOffset, int teamId, List<ushort> excludeActorList = null)
        {
            List<FightActor> resultList = new List<FightActor>();
            this.m_battleTeams[teamId].m_fightActorList.ForEach(delegate (FightActor elem) {
                int collisionRadius = elem.CollisionRadius;
                int startX = startPoint.X;
                int startY = startPoint.Y;
                int actorX = elem.CurrLocation.X;
                int actorY = elem.CurrLocation.Y;
                // Gives the X distance outside the core segment: the distance from the segment
                // midpoint minus half its length, clamped at 0. Values are scaled by 10 so an odd
                // xOffset keeps its half. For example, start X 0 and xOffset 100: an actor at X
                // 130 gives |1300 - 500| - 500 = 300, and an actor at X 110 gives 100.
                long dx = Math.Max(Math.Abs(((actorX * 10) - (startX * 10)) - ((xOffset * 10) / 2)) - ((xOffset * 10) / 2), 0);
                long dy = (actorY - startY) * 10;
                long range = (radius + collisionRadius) * 10;
                // Both sides are scaled by 10, so the test matches the unscaled check. With radius
                // 10 and collision 5 the range is 150: the actor at X 110 on the same Y (dx 100)
                // is inside, the one at X 130 (dx 300) is not.
                if (((dx * dx) + (dy * dy)) <= (range * range))
                {
                    // The exclusion list is checked only after the geometry test passes, and
                    // matching is by ActorId.
                    if ((excludeActorList == null) || !excludeActorList.Contains(elem.ActorId))
                    {
                        resultList.Add(elem);
                    }
                }
            });
            return resultList;
        }

        /// <summary>
        /// Returns the foot of the perpendicular from destActor onto the line that runs through
        /// sourceActor's location and center. The result is cut to int by integer division.
        /// </summary>
        internal Vector2D GetVertocalCrossPoint(FightActor sourceActor, FightActor destActor, Vector2D center)
        {
            Vector2D destLocation = destActor.CurrLocation;
            Vector2D sourceLocation = sourceActor.CurrLocation;
            Vector2D temp = new Vector2D();
            temp.X = center.X - sourceLocation.X;
            temp.Y = center.Y - sourceLocation.Y;
            Vector2D direction = temp;
            HighPrecisionVector2D crossPoint = new HighPrecisionVector2D();
            // Vertical and horizontal lines are handled on their own so the general formula never
            // divides by a zero dirX.
            if (direction.X == 0)
            {
                crossPoint.X = center.X;
                crossPoint.Y = destLocation.Y;
            }
            else if (direction.Y == 0)
            {
                crossPoint.X = destLocation.X;
                crossPoint.Y = center.Y;
            }
            else
            {
                long centerX = center.X;
                long centerY = center.Y;
                long destX = destLocation.X;
                long destY = destLocation.Y;
                long dirY = center.Y - sourceLocation.Y;
                long dirX = center.X - sourceLocation.X;
                // This is the projection onto the line through center with direction (dirX, dirY),
                // worked out in long. For example, source (0,0), center (10,10) and dest (10,0)
                // give X = (0 + 1000 + 1000 - 1000) / 200 = 5 and Y = 10 * (5 - 10) / 10 + 10 = 5,
                // so the foot is (5,5).
                crossPoint.X = ((((dirY * dirX) * destY) + ((dirX * dirX) * destX)) + ((dirY * dirY) * centerX)) - ((dirY * dirX) * centerY);
                crossPoint.X /= (dirY * dirY) + (dirX * dirX);
                crossPoint.Y = (dirY * (crossPoint.X - centerX)) / dirX;
                crossPoint.Y += centerY;
            }
            return new Vector2D { X = (int) crossPoint.X, Y = (int) crossPoint.Y };
        }

        /// <summary>
        /// Among living enemies of sourceActor, returns the one nearest to center whose select
        /// collision circle touches a segment. The segment lies on the source-to-center line, is
        /// centered on center and extends radius to either side. Ties keep the earlier enemy
        /// because the comparison is strict.
        /// </summary>
        internal FightActor GetNearestActorByCentralPoint(FightActor sourceActor, Vector2D center, int radius)
        {
            Vector2D sourceLocation = sourceActor.CurrLocation;
            int enemyTeamId = (sourceActor.TeamId == 0) ? 1 : 0;
            // lineA, lineB and lineC are the coefficients of Ax + By + C = 0 for the line through
            // the source location and center. Putting center into the equation gives 0.
            int lineA = sourceLocation.Y - center.Y;
            int lineB = center.X - sourceLocation.X;
            int lineC = ((sourceLocation.X - center.X) * center.Y) - ((sourceLocation.Y - center.Y) * center.X);
            FightActor nearestActor = null;
            int minDistance = 0x7fffffff;
            foreach (FightActor enemy in this.m_battleTeams[enemyTeamId].m_fightActorList)
            {
                if (!enemy.IsDead)
                {
                    HighPrecisionVector2D point = new HighPrecisionVector2D();
                    point.X = enemy.CurrLocation.X;
                    point.Y = enemy.CurrLocation.Y;
                    // The squared distance from the enemy to the line, (Ax + By + C)^2 / (A^2 +
                    // B^2), is cut down by integer division. Enemies farther from the infinite
                    // line than their select radius are skipped before the more costly segment
                    // test.
                    long distanceToLineSquare = ((((lineA * point.X) + (lineB * point.Y)) + lineC) * (((lineA * point.X) + (lineB * point.Y)) + lineC)) / ((lineA * lineA) + (lineB * lineB));
                    long selectRadiusSquare = (long) enemy.SelectCollisionRadius * (long) enemy.SelectCollisionRadius;
                    if (distanceToLineSquare <= selectRadiusSquare)
                    {
                        Vector2D direction = new Vector2D {
                            X = center.X - sourceLocation.X,
                            Y = center.Y - sourceLocation.Y
                        };
                        // The segment endpoints are center plus and minus the unit direction
                        // scaled by radius, computed in integers as direction * radius / length.
                        int length = Vector2D.Distance(direction, new Vector2D(0, 0));
                        Vector2D segmentStart = new Vector2D {
                            X = center.X + ((direction.X * radius) / length),
                            Y = center.Y + ((direction.Y * radius) / length)
                        };
                        Vector2D segmentEnd = new Vector2D {
                            X = center.X - ((direction.X * radius) / length),
                            Y = center.Y - ((direction.Y * radius) / length)
                        };
                        bool flag = false;
                        Vector2D enemyLocation = enemy.CurrLocation;
                        // The enemy counts if either endpoint lies within its select radius.
                        // Otherwise its perpendicular foot on the line must fall inside the
                        // segment's bounding box.
                        if ((Vector2D.DistancePow(segmentStart, enemyLocation) <= selectRadiusSquare) || (Vector2D.DistancePow(segmentEnd, enemyLocation) <= selectRadiusSquare))
                        {
                            flag = true;
                        }
                        else
                        {
                            HighPrecisionVector2D crossPoint = new HighPrecisionVector2D();
                            // This uses the same perpendicular-foot calculation as
                            // GetVertocalCrossPoint, applied to the enemy's location.
                            if (direction.X == 0)
                            {
                                crossPoint.X = center.X;
                                crossPoint.Y = enemyLocation.Y;
                            }
                            else if (direction.Y == 0)
                            {
                                crossPoint.X = enemyLocation.X;
                                crossPoint.Y = center.Y;
                            }
                            else
                            {
                                long centerX = center.X;
                                long centerY = center.Y;
                                long enemyX = enemyLocation.X;
                                long enemyY = enemyLocation.Y;
                                long dirY = center.Y - sourceLocation.Y;
                                long dirX = center.X - sourceLocation.X;
                                crossPoint.X = ((((dirY * dirX) * enemyY) + ((dirX * dirX) * enemyX)) + ((dirY * dirY) * centerX)) - ((dirY * dirX) * centerY);
                                crossPoint.X /= (dirY * dirY) + (dirX * dirX);
                                crossPoint.Y = (dirY * (crossPoint.X - centerX)) / dirX;
                                crossPoint.Y += centerY;
                            }
                            int minX = Math.Min(segmentStart.X, segmentEnd.X);
                            int maxX = Math.Max(segmentStart.X, segmentEnd.X);
                            int minY = Math.Min(segmentStart.Y, segmentEnd.Y);
                            int maxY = Math.Max(segmentStart.Y, segmentEnd.Y);
                            if (((crossPoint.X >= minX) && (crossPoint.X <= maxX)) && ((crossPoint.Y >= minY) && (crossPoint.Y <= maxY)))
                            {
                                flag = true;
                            }
                        }
                        if (flag)
                        {
                            int distance = Vector2D.DistancePow(enemyLocation, center);
                            if (distance < minDistance)
                            {
                                minDistance = distance;
                                nearestActor = enemy;
                            }
                        }
                    }
                }
            }
            return nearestActor;
        }

        /// <summary>
        /// Chooses a line to move toward. It returns the line of an enemy that is at the smallest
        /// line distance (0, 1 or 2) from the actor's current line, or the actor's own line if the
        /// enemy team list is empty.
        /// </summary>
        internal int GetNearByLineHasEnemy(FightActor fightActor)
        {
            int line = fightActor.GetCurrentLine();
            int[] ExistEnemyLineByDistance = new int[] { -1, -1, -1 };
            this.m_battleTeams[fightActor.EnemyTeamId].m_fightActorList.ForEach(delegate (FightActor elem) {
                int distance = Math.Abs(elem.GetCurrentLine() - line);
                int enemyLine = elem.GetCurrentLine();
                if ((ExistEnemyLineByDistance[distance] != -1) && (ExistEnemyLineByDistance[distance] != enemyLine))
                {
                    if (Random.Next(100) < 50)
                    {
                        ExistEnemyLineByDistance[distance] = enemyLine;
                    }
                }
                else if (ExistEnemyLineByDistance[distance] == -1)
                {
                    ExistEnemyLineByDistance[distance] = enemyLine;
                }
            });
            // The smallest distance bucket that holds a line wins, so a same-line enemy always
            // beats an adjacent one.
            int index = Array.FindIndex<int>(ExistEnemyLineByDistance, elem => elem != -1);
            if (index == -1)
            {
                return line;
            }
            return ExistEnemyLineByDistance[index];
        }

        /// <summary>
        /// Finds the nearest grid on the shooter's own side, in a line where at least one living
        /// enemy stands. The grid must not be reserved by a living actor and must not be stood on
        /// by another living teammate. Distance is squared distance to the grid location, and ties
        /// keep the earlier grid.
        /// </summary>
        internal Vector2D? GetNearByGridHasEnemyForShooter(FightActor fightActor)
        {
            List<FightActor> enemyList = this.m_battleTeams[fightActor.EnemyTeamId].m_fightActorList;
            List<FightActor> friendList = this.m_battleTeams[fightActor.TeamId].m_fightActorList;
            int minDistance = 0x7fffffff;
            Vector2D? vgridIndex = null;
            for (int line = 0; line < BattleFieldDefine.GridLineCount; line++)
            {
                if (enemyList.Exists(elem => !elem.IsDead && (elem.GetCurrentLine() == line)))
                {
                    List<Vector2D> lineGrids = BattleFieldDefine.GetGridListByTeamIdAndLineIndex(fightActor.TeamId, line);
                    foreach (Vector2D lineGrid in lineGrids)
                    {
                        FightActor reserveActor = this.m_gridReserveOccupys[lineGrid.X, lineGrid.Y];
                        // A reservation held by a dead actor is ignored, so stale reservations do
                        // not block a grid forever.
                        if ((reserveActor == null) || reserveActor.IsDead)
                        {
                            if (!friendList.Exists(elem => (((elem != fightActor) && !elem.IsDead) && (BattleFieldDefine.GetGridIndexByLocation(elem.CurrLocation) == lineGrid)) && BattleFieldDefine.GetGridIndexByLocation(elem.CurrLocation).HasValue))
                            {
                                int distance = Vector2D.DistancePow(fightActor.CurrLocation, BattleFieldDefine.GetLocationByGlobalGridIndex(lineGrid.X, lineGrid.Y));
                                if (distance < minDistance)
                                {
                                    minDistance = distance;
                                    vgridIndex = new Vector2D?(lineGrid);
                                }
                            }
                        }
                    }
                }
            }
            return vgridIndex;
        }

        /// <summary>
        /// Only shooter-profession actors can reserve a grid. The grid is stored both in the battle
        /// table and on the actor, so ClearReserveGridByShooter can find it again.
        /// </summary>
        internal void SetReserveGridByShooter(Vector2D grid, FightActor shooter)
        {
            if (shooter.ProfessionType == ProfessionType.ProfessionType_Shooter)
            {
                this.m_gridReserveOccupys[grid.X, grid.Y] = shooter;
                shooter.ReserveChangeLineGrid = new Vector2D?(grid);
            }
        }

        /// <summary>
        /// Clears the shooter's recorded reservation in the table and on the actor. It does nothing
        /// if the actor holds none.
        /// </summary>
        internal void ClearReserveGridByShooter(FightActor shooter)
        {
            if (shooter.ReserveChangeLineGrid.HasValue)
            {
                this.m_gridReserveOccupys[shooter.ReserveChangeLineGrid.Value.X, shooter.ReserveChangeLineGrid.Value.Y] = null;
                shooter.ReserveChangeLineGrid = null;
            }
        }

        /// <summary>
        /// The process starts ticking from the next pass of TickGlobalProcess, or in the current
        /// pass if one is running.
        /// </summary>
        internal void AddGlobalProcess(ProcessBase process)
        {
            this.m_globalProcessList.Add(process);
        }

        /// <summary>
        /// Removal is deferred. The process stays in the list and keeps ticking until the end of
        /// the next TickGlobalProcess pass.
        /// </summary>
        internal void RemoveGlobalProcess(ProcessBase process)
        {
            this.m_removedGlobalProcessList.Add(process);
        }

        internal int GetTeamKillCount(int teamId)
        {
            BattleTeam team = this.m_battleTeams[teamId];
            return team.m_killCount;
        }

        internal abstract bool DecreaseSkillBall(FightActor actor, int cost, bool isTest = false);
        /// <summary>
        /// Credits the kill to the opposing team, records the dead actor and fires the
        /// friend-killed event on every other actor in the dead actor's team list. The dead actor
        /// is still in that list until TickActorDead runs, which is why it is skipped here. Dead
        /// teammates still in the list are notified too.
        /// </summary>
        internal virtual void OnTeamMemberBeKill(FightActor deadActor, FightActor srcActor)
        {
            this.m_battleTeams[deadActor.EnemyTeamId].m_killCount++;
            this.m_deadActorList.Add(deadActor);
            BattleTeam team = this.m_battleTeams[deadActor.TeamId];
            foreach (FightActor actor in team.m_fightActorList)
            {
                if (actor != deadActor)
                {
                    actor.FireEventOnFriendBeKill(srcActor, deadActor);
                }
            }
        }

        public ulong InstanceId
        {
            get
            {
                return this.m_instanceId;
            }
        }

        public int MsFrameTime
        {
            get
            {
                return this.m_msFrameTime;
            }
        }

        public RandomInt Random
        {
            get
            {
                return this.m_random;
            }
        }

        public BattleSimCtx SimCtx
        {
            get
            {
                return this.m_simCtx;
            }
        }

        public IBattleListener Listener
        {
            get
            {
                return this.m_listener;
            }
        }

        public bool IsBattleEnd { get; protected set; }

        /// <summary>
        /// Reset to false at the start of every full TickFrame step, so it only covers the current
        /// frame.
        /// </summary>
        public bool IsActiveSkillCastingInCurrTick { get; set; }

        public int CurrTime
        {
            get
            {
                return this.m_currTime;
            }
        }

        /// <summary>
        /// Per-team state: the actors on the field, the number of kills the team has made, and a
        /// FIFO queue of reinforcements waiting to enter.
        /// </summary>
        protected class BattleTeam
        {
            public List<FightActor> m_fightActorList = new List<FightActor>();
            public int m_killCount;
            public List<FightActor> m_reinforcemetList = new List<FightActor>();
        }
    }
}
