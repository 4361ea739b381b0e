/*
 * Simulates a wave-based battle between team 0, built from the player's team info, and team 1,
 * which is filled with monsters from configured waves. The constructor resolves the level, battle
 * and wave configs and throws InvalidConfIdException on the first missing id. Each frame,
 * PreTickActors applies player commands (queued live, or replayed from SimCtx) and spawns team-1
 * monsters whose delay has elapsed; TickFrame then advances the random ball context and TickWave,
 * which ends the wave or battle and schedules the next wave after a delay. Team 0 shares a capped
 * skill ball pool per profession that wave starts, kills and buffs fill and DecreaseSkillBall
 * spends. Listener calls are wrapped so an exception is only written to Debug and the simulation
 * carries on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater
{
    public class PveBattle : BattleBase
    {
        protected ConfBattleInfo  m_confBattleInfo;
        protected ConfPveLevelInfo m_confLevelInfo;
        /// <summary>
        /// Wave configs in the order of ConfBattleInfo.WaveIdList; m_currWaveIndex indexes this
        /// list, and its Count decides when the last wave has ended.
        /// </summary>
        protected List<ConfBattleWaveInfo> m_confWaveList = new List<ConfBattleWaveInfo>();

        protected PlayerBattleTeamInfo m_playerBattleTeamInfo;
        protected int m_currWaveIndex;
        protected ConfBattleWaveInfo m_currConfWaveInfo;
        protected int m_currWaveStartTime;
        /// <summary>
        /// Time at which the current wave's opening delay ends, rounded to a frame boundary in
        /// OnWaveStart; each monster's StartDelay is counted from this time, not from the wave
        /// start.
        /// </summary>
        protected int m_waveStartDelayEndTime;
        /// <summary>
        /// Monsters of the current wave not yet spawned, kept sorted so the next one due is at the
        /// end; empty means every monster of the wave has been sent.
        /// </summary>
        protected List<ConfBattleWaveMonsterInfo> m_currWaveMonsterInfoList = new List<ConfBattleWaveMonsterInfo>();
        /// <summary>
        /// Entries whose pre-enter notice has already been sent, so PreTickActors notifies once per
        /// entry even though it looks at the same entry on later frames.
        /// </summary>
        protected HashSet<ConfBattleWaveMonsterInfo> m_preEnterBattleFinished_currWaveMonsterInfoList = new HashSet<ConfBattleWaveMonsterInfo>();
        /// <summary>
        /// Time at which the next wave starts; 0 means no wave change is pending, and while it is
        /// nonzero TickWave does nothing else.
        /// </summary>
        private int m_timeToStartNextWave = 0;

        /// <summary>
        /// Skill ball counts of team 0, one slot per profession at index (int)ProfessionType - 1;
        /// the sum of the first four slots is capped at ConstDefine.SkillBallCountMax.
        /// </summary>
        protected int[] m_playerTeamSkillBalls = new int[ConstDefine.ProfessionTypeCount];
        /// <summary>
        /// Commands pushed between frames; when m_useSimCtxInput is false, TickPlayerInput drains
        /// them and stamps them with the frame time.
        /// </summary>
        protected Queue<PlayerInputCmd> m_playerInputCmdQueue = new Queue<PlayerInputCmd>();

        /// <summary>
        /// When true, commands come from SimCtx.PlayerInputCmdList by their InputTime, and the live
        /// queue is ignored.
        /// </summary>
        protected bool m_useSimCtxInput;

        protected PveBattleRandomBallContext m_randomBallProcess;

        protected PveBattleDropItemManager m_dropItemManager;

        #region Normal
        /// <summary>
        /// Lookups run in the order level, battle, then each wave id, and the first missing one
        /// throws, so a constructed battle always has a level config, a battle config and a full
        /// wave list. rewardBonus is passed only to the drop item manager.
        /// </summary>
        public PveBattle(UInt64 instanceId, int msFrameTime, int randomSeed, int pveBattleLevel, PveBattleSimCtx simCtx, IPveBattleListener listener, int pveLevelId, PlayerBattleTeamInfo playerTeam, bool useSimCtxInput = false, int rewardBonus = 0)
            : base(instanceId, msFrameTime, randomSeed, simCtx, listener)
        {
            m_confLevelInfo = LogicDataHelper.ConfigDataLoader.GetPveLevelInfo(pveLevelId);
            if (m_confLevelInfo == null)
            {
                throw new InvalidConfIdException("Invalid pveLevelId", pveLevelId);
            }

            m_useSimCtxInput = useSimCtxInput;

            SimCtx.PveBattleId = m_confLevelInfo.BattleId;
            this.PveBattleLevel = pveBattleLevel;

            m_confBattleInfo = LogicDataHelper.ConfigDataLoader.GetBattleInfo(m_confLevelInfo.BattleId);
            if (m_confBattleInfo == null)
            {
                throw new InvalidConfIdException("Invalid pveBattleId", m_confLevelInfo.BattleId);
            }

            foreach (int battleWaveId in m_confBattleInfo.WaveIdList)
            {
                ConfBattleWaveInfo info = LogicDataHelper.ConfigDataLoader.GetBattleWaveInfo(battleWaveId);
                if (info == null)
                {
                    throw new InvalidConfIdException("Invalid waveId", battleWaveId);
                }
                m_confWaveList.Add(info);
            }
            m_playerBattleTeamInfo = playerTeam;

            m_randomBallProcess = new PveBattleRandomBallContext(this);

            m_dropItemManager = new PveBattleDropItemManager(this, rewardBonus);
        }

        internal override FightActor.FightActorFsm CreateFightActorFsm(FightActor fightActor)
        {
            return new FightActor.FightActorFsm(fightActor, this);
        }

        internal override FightActor.FightActorAIBase CreateCardFightActorAI(CardFightActor cardFightActor)
        {
            return FightActorAIFactory.CreateAI(cardFightActor, GetCardFactorAIInfoId(cardFightActor));
        }

        /// <summary>
        /// Each of the four professions reads its own configurable constant as the AI info id; any
        /// other profession gets ConstDefine.AiInfoIdInvalid, and CreateCardFightActorAI passes
        /// that value to the factory.
        /// </summary>
        private int GetCardFactorAIInfoId(CardFightActor cardFightActor)
        {
            switch (cardFightActor.ProfessionType)
            {
                case ProfessionType.ProfessionType_Attacker:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPveAIAttacker).Value;

                case ProfessionType.ProfessionType_Defender:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPveAIDefender).Value;

                case ProfessionType.ProfessionType_Shooter:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPveAIShooter).Value;

                case ProfessionType.ProfessionType_Healer:
                    return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_CardFightActorPveAIHealer).Value;

                default:
                    return ConstDefine.AiInfoIdInvalid;
            }
        }

        /// <summary>
        /// Once the battle has ended, or when the base tick reports false, this returns false
        /// without running anything else; the random ball context and the wave logic run only after
        /// a successful base tick.
        /// </summary>
        public override bool TickFrame()
        {
            if (IsBattleEnd)
            {
                return false;
            }

            if (!base.TickFrame())
            {
                return false;
            }

            m_randomBallProcess.TickFrame();

            TickWave();

            return true;
        }

        /// <summary>
        /// Appends one snapshot line per team and, once the battle has ended, the winning team and
        /// random seed; nothing is written while m_currTime is 0 or less.
        /// </summary>
        void WriteBattleLog(ref StringBuilder stringBuilder)
        {
            if (m_currTime <= 0)
                return;

            stringBuilder.AppendFormat("CurrTime={0}\n", m_currTime.ToString());
            {
                // Count includes reinforcements, but only actors in m_fightActorList are listed;
                // team 0 entries are cast to CardFightActor, so this section expects team 0 to
                // hold only card actors.
                int count = m_battleTeams[0].m_fightActorList.Count + m_battleTeams[0].m_reinforcemetList.Count;
                int kill = m_battleTeams[0].m_killCount;
                stringBuilder.AppendFormat("\tTeam0:    Count={0}, KillCount={1}, Info=", count.ToString(), kill.ToString());
                for (int i = 0; i < m_battleTeams[0].m_fightActorList.Count; i++)
                {
                    FightActor fightActor = m_battleTeams[0].m_fightActorList[i];

                    int index = i;
                    int maxHGP = fightActor.MaxHP;
                    int hp = fightActor.CurrHP;
                    int x = fightActor.CurrLocation.X;
                    int y = fightActor.CurrLocation.Y;
                    int cardId = ((CardFightActor)fightActor).CardInfo.CardId;
                    string stateId = fightActor.GetCurrentStateId().ToString();
                    string s = string.Format("[index={0}, CardId={1}, HP={2}/{3}, Pos={4}/{5}, State={6}] ", index.ToString(), cardId.ToString(), hp.ToString(), maxHGP.ToString(), x.ToString(), y.ToString(), stateId);
                    stringBuilder.Append(s);
                }
                stringBuilder.Append("\n");
            }

            {
                int count = m_battleTeams[1].m_fightActorList.Count + m_battleTeams[1].m_reinforcemetList.Count;
                int kill = m_battleTeams[1].m_killCount;
                stringBuilder.AppendFormat("\tTeam1:    Count={0}, KillCount={1}, Info=", count.ToString(), kill.ToString());
                for (int i = 0; i < m_battleTeams[1].m_fightActorList.Count; i++)
                {
                    FightActor fightActor = m_battleTeams[1].m_fightActorList[i];

                    int index = i;
                    int maxHGP = fightActor.MaxHP;
                    int hp = fightActor.CurrHP;
                    int x = fightActor.CurrLocation.X;
                    int y = fightActor.CurrLocation.Y;
                    // Team 1 entries are cast to MonsterFightActor, which matches PreTickActors
                    // adding spawned monsters to team 1.
                    int monsterId = ((MonsterFightActor)fightActor).ConfMonsterInfo.MonsterId;
                    string stateId = fightActor.GetCurrentStateId().ToString();
                    string s = string.Format("[index={0}, MonsterId={1}, HP={2}/{3}, Pos={4}/{5}, State={6}] ", index.ToString(), monsterId.ToString(), hp.ToString(), maxHGP.ToString(), x.ToString(), y.ToString(), stateId);
                    stringBuilder.Append(s);
                }
                stringBuilder.Append("\n");
            }

            if (IsBattleEnd)
            {
                stringBuilder.AppendFormat("WINTEAM: {0}\n", m_simCtx.WinTeam);
                stringBuilder.AppendFormat("RANDOM:{0}\n", m_simCtx.RandomSeed);
            }
        }

        #endregion Normal

        #region TickFrame
        /// <summary>
        /// Player input is applied first, so a WaveStartDelayStop command has already moved
        /// m_currTime to the delay end before the spawn loop below compares spawn times against it.
        /// </summary>
        protected override void PreTickActors()
        {
            TickPlayerInput();

            // Only the last entry, the one due earliest, is examined on each pass; it is removed
            // once spawned and the loop moves on, stopping at the first entry whose spawn time is
            // still ahead.
            while (m_currWaveMonsterInfoList.Count != 0)
            {
                int index = m_currWaveMonsterInfoList.Count - 1;

                ConfBattleWaveMonsterInfo waveMonsterInfo = m_currWaveMonsterInfoList[index];
                // Spawn time is the wave's delay end plus this monster's StartDelay; for example,
                // a delay end of 3100 and a StartDelay of 500 give 3600.
                int refreshTime = waveMonsterInfo.StartDelay + m_waveStartDelayEndTime;

                if (!m_preEnterBattleFinished_currWaveMonsterInfoList.Contains(m_currWaveMonsterInfoList[index]))
                {
                    // The notice is due PreEntryTimespan before the spawn time, and a due time
                    // already past is raised to m_currTime so an overdue notice still fires this
                    // frame. Example: spawn 3600, timespan 1000 and current time 3000 give 2600,
                    // which becomes 3000 and fires.
                    int preRefreshTime = refreshTime - LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MonsterPreEntryBattleTimespan).Value;
                    preRefreshTime = preRefreshTime < m_currTime ? m_currTime : preRefreshTime;
                    if (preRefreshTime >= m_lastTickTime && preRefreshTime <= m_currTime && Listener != null)
                    {
                        try
                        {
                            Listener.OnPveMonsterPreEnterBattle(waveMonsterInfo.StartLine);
                        }
                        catch (Exception error)
                        {
                            Debug.WriteLine(error.ToString());
                        }
                        // The entry is recorded only when a listener was notified, so without a
                        // listener it is checked again every frame until it spawns.
                        m_preEnterBattleFinished_currWaveMonsterInfoList.Add(m_currWaveMonsterInfoList[index]);
                    }
                }

                if (refreshTime <= m_currTime)
                {
                    ConfMonsterInfo monsterInfo = LogicDataHelper.ConfigDataLoader.GetMonsterInfo(waveMonsterInfo.MonsterId);
                    // The monster joins team 1 at the entry's StartLine and is created with
                    // PveBattleLevel.
                    MonsterFightActor monsterActor = FightActorFactory.CreateMonsterFightActor(AllocateActorId(), 1, this, monsterInfo, waveMonsterInfo, PveBattleLevel);
                    AddFightActor2Battle(monsterActor, 1, null, true, waveMonsterInfo.StartLine);

                    m_currWaveMonsterInfoList.RemoveAt(index);
                }
                else
                {
                    break;
                }
            }
        }

        protected void TickPlayerInput()
        {
            // Replay consumes commands from the front of SimCtx.PlayerInputCmdList while their
            // InputTime has been reached, so the list must be ordered by InputTime; a command is
            // removed even if OnPlayerInputCmd rejects it.
            if (m_useSimCtxInput)
            {
                while (SimCtx.PlayerInputCmdList.Count != 0)
                {
                    PlayerInputCmd cmd = SimCtx.PlayerInputCmdList[0];
                    if (cmd.InputTime <= m_currTime)
                    {
                        OnPlayerInputCmd(cmd);
                        SimCtx.PlayerInputCmdList.RemoveAt(0);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                while (m_playerInputCmdQueue.Count != 0)
                {
                    PlayerInputCmd cmd = m_playerInputCmdQueue.Dequeue();
                    // Live commands take the current frame time, and only accepted ones are
                    // appended to SimCtx.PlayerInputCmdList, which leaves that list in the form
                    // the replay branch consumes.
                    cmd.InputTime = m_currTime;
                    if (OnPlayerInputCmd(cmd))
                    {
                        SimCtx.PlayerInputCmdList.Add(cmd);
                    }
                }
            }
        }
        #endregion TickFrame

        #region Wave
        protected void TickWave()
        {
            bool waveEnd = false;
            bool battleEnd = false;
            int winTeam = 0;

            // first: delay, to OnWaveStart
            if (m_timeToStartNextWave != 0)
            {
                // Between waves only this check runs; once the delay has passed, the next wave
                // starts, the pending time is cleared, and the rest of TickWave waits for the next
                // frame.
                if (m_timeToStartNextWave <= CurrTime)
                {
                    OnWaveStart(m_currWaveIndex+1);
                    m_timeToStartNextWave = 0;
                }

                return;
            }

            // second: delay, to OnWaveStartDelayEnd
            if (m_currTime < m_waveStartDelayEndTime)
                return;

            // playerTeam is team 1, which PreTickActors fills with monsters, and monsterTeam is
            // team 0, which OnBattleStart fills from the player team info.
            BattleTeam playerTeam = m_battleTeams[1];
            BattleTeam monsterTeam = m_battleTeams[0];
            // The wave ends when team 1 has no actors, no reinforcements and no unspawned
            // monsters; if instead team 0 is empty, the battle ends with team 1 as winner.
            if (playerTeam.m_fightActorList.Count == 0 && playerTeam.m_reinforcemetList.Count == 0 && m_currWaveMonsterInfoList.Count == 0)
            {
                waveEnd = true;
            }
            else if (monsterTeam.m_fightActorList.Count == 0 && monsterTeam.m_reinforcemetList.Count == 0)
            {
                waveEnd = true;
                battleEnd = true;
                winTeam = 1;
            }
            else
            {
                // A team-1 actor at or past BattleFieldDefine.PlayerLostZoneX asks
                // OnMonsterReachPlayerLostZoneX whether the battle ends with team 1 winning. An
                // actor past the configured intercept line but short of that zone may be given a
                // team-0 interceptor, which is chosen only while auto fight is on.
                foreach (FightActor playerActor in playerTeam.m_fightActorList)
                {
                    if (playerActor.CurrLocation.X >= BattleFieldDefine.PlayerLostZoneX)
                    {
                        bool ret = OnMonsterReachPlayerLostZoneX();
                        if (ret)
                        {
                            waveEnd = true;
                            battleEnd = true;
                            winTeam = 1;

                        }
                    }
                    else if (playerActor.CurrLocation.X >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InterceptLineForAutoBattle).Value)
                    {
                        FightActor autoActionActor = GetFightActorForInterceptEnemyTarget(playerActor);
                        if (autoActionActor != null)
                        {
                            autoActionActor.OnInterceptEnemyCmd(playerActor);
                        }
                    }
                }
            }

            // IsBattleEnd and WinTeam are set before OnWaveEnd, which then goes straight to
            // OnBattleEnd instead of checking for another wave.
            if (battleEnd)
            {
                IsBattleEnd = battleEnd;
                SimCtx.WinTeam = winTeam;
                OnWaveEnd();
            }
            else if (waveEnd)
            {
                OnWaveEnd();
            }

            // The delay-end event fires on the one tick that crosses m_waveStartDelayEndTime,
            // whether by normal ticking or by a WaveStartDelayStop command, and not when that tick
            // ended the battle.
            if (!battleEnd && m_lastTickTime < m_waveStartDelayEndTime && m_currTime >= m_waveStartDelayEndTime)
            {
                OnWaveStartDelayEnd();
            }
        }

        /// <summary>
        /// Returning true makes any team-1 actor that reaches the lost zone end the battle with
        /// team 1 winning; an override returning false lets the battle continue.
        /// </summary>
        protected virtual bool OnMonsterReachPlayerLostZoneX()
        {
            return true;
        }

        /// <summary>
        /// Team 0 is set up before the start-of-battle skill ball bufs run, since those bufs are
        /// read from team 0's actors; wave 0 starts next, and drop items are calculated last.
        /// </summary>
        protected override void OnBattleStart()
        {
            base.OnBattleStart();
            SetupPlayerTeamOnBattleStart(m_playerBattleTeamInfo, 0);
            ExecuteFightBufTakeSkillBallOnBattleStart();

            OnWaveStart(0);

            m_dropItemManager.CalcDropItem();
        }

        protected override void OnBattleEnd()
        {
            // SimCtx receives team 1's kill count, cast to ushort, and the total drop list before
            // the base end handling runs.
            SimCtx.FallenFriendCount = (ushort)m_battleTeams[1].m_killCount;
            m_dropItemManager.GetTotalDropItemList(SimCtx.DropItemList);
            base.OnBattleEnd();
        }

        /// <summary>
        /// OnWaveEnd schedules index + 1 only when that index lies inside m_confWaveList, and
        /// OnBattleStart passes 0.
        /// </summary>
        private void OnWaveStart(int waveIndex)
        {
            m_currWaveIndex = waveIndex;
            m_currWaveStartTime = m_currTime;
            m_currConfWaveInfo = m_confWaveList[m_currWaveIndex];
            m_waveStartDelayEndTime = m_currTime + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_WaveStartDelay).Value;
            // Rounds the delay end up to the next multiple of the frame time. With a current time
            // of 1000, a delay of 2050 and a frame of 100, 3050 % 100 = 50 adds 50 to give 3100;
            // an already aligned 3000 still gains a full frame and becomes 3100.
            m_waveStartDelayEndTime += m_msFrameTime - m_waveStartDelayEndTime % m_msFrameTime;
            m_currWaveMonsterInfoList.Clear();
            foreach (int waveInfoMonsterIndex in m_currConfWaveInfo.WaveMonsterIdList)
            {
                ConfBattleWaveMonsterInfo waveMonsterInfo = LogicDataHelper.ConfigDataLoader.GetBattleWaveMonsterInfo(waveInfoMonsterIndex);
                m_currWaveMonsterInfoList.Add(waveMonsterInfo);
            }

            // Sorts by StartDelay descending, with ties broken by WaveMonsterInfoId descending, so
            // the last element is the earliest due and the lower id comes first among equal
            // delays; PreTickActors relies on this order to take entries from the end.
            m_currWaveMonsterInfoList.Sort(delegate(ConfBattleWaveMonsterInfo m1, ConfBattleWaveMonsterInfo m2)
            {
                if (m2.StartDelay != m1.StartDelay)
                {
                    return m2.StartDelay - m1.StartDelay;
                }
                else
                {
                    return m2.WaveMonsterInfoId - m1.WaveMonsterInfoId;
                }
            });

            // Only team 0 actors are told about the new wave.
            foreach (FightActor actor in m_battleTeams[0].m_fightActorList)
            {
                actor.OnWaveStart();
            }

            if (Listener != null)
            {
                try
                {
                    Listener.OnPveWaveStart(m_currWaveIndex, m_currConfWaveInfo);
                }
                catch (Exception error)
                {
                    Debug.WriteLine(error.ToString());
                }
            }
        }

        private void OnWaveEnd()
        {
            // Closes the wave's random ball, notifies the listener, then ends the battle if it is
            // already decided or if the last wave has just finished (which counts as a team 0
            // win); otherwise it schedules the next wave.
            m_randomBallProcess.OnRandomBallEnd(true);

            if (Listener != null)
            {
                try
                {
                    Listener.OnPveWaveEnd(m_currWaveIndex);
                }
                catch (Exception error) 
                {
                    Debug.WriteLine(error.ToString());
                }
            }

            if (IsBattleEnd)
            {
                OnBattleEnd();
            }
            else if (m_currWaveIndex + 1 >= m_confWaveList.Count)
            {
                SimCtx.WinTeam = 0;
                IsBattleEnd = true;
                OnBattleEnd();
            }
            else
            {
                DelayStartNextWave();
            }
        }

        private void DelayStartNextWave()
        {
            // The next wave starts on the first tick whose CurrTime reaches this time; until then
            // TickWave returns early.
            m_timeToStartNextWave = this.CurrTime + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_WaveEndDelay).Value;
        }

        private void OnWaveStartDelayEnd()
        {
            List<ProfessionType> colorList = new List<ProfessionType>();
            int livePlayerBallCount = 0;
            // Rolls a value from the wave's SkillBallChanceList and tries value + 1 random balls.
            // Every rolled colour goes to the listener, but livePlayerBallCount counts only balls
            // that fit under the cap; for example, a roll of 2 with the pool one short of the cap
            // gives three colours and a count of 1.
            int ballCount = RandomInWeightList.Random(m_currConfWaveInfo.SkillBallChanceList, m_random);
            for (int i = 0; i < ballCount + 1; i++)
            {
                ProfessionType color = ProfessionType.ProfessionType_Attacker;
                if (AddRandomSkillBall(ref color))
                {
                    livePlayerBallCount++;
                }
                colorList.Add(color);
            }

			if (Listener != null)
			{
				try
				{
					Listener.OnPveWaveStartDelayEnd(colorList, livePlayerBallCount);
				}catch (Exception error)
				{
					Debug.WriteLine(error.ToString());
				}
			}
        }
        #endregion Wave
        /// <summary>
        /// Adds one ball of the buf owner's profession, subject to the shared cap, and reports it
        /// even when the pool was full; isStealBall is always false here.
        /// </summary>
        internal override void OnBufEventAddSkillBallOnKill(FightBuf buf)
        {
            bool isStealBall = false;
            ProfessionType color = buf.OwnerActor.ProfessionType;
            AddRandomSkillBall(color);

            if (Listener != null)
            {
                try
                {
                    Listener.OnBufAddSkillBallOnKill(color, isStealBall, buf.OwnerActor);
                }
                catch (Exception error)
                {
                    Debug.WriteLine(error.ToString());
                }
            }
        }

        internal override void OnTeamMemberBeKill(FightActor deadActor, FightActor srcActor)
        {
            // A death in team 1 may drop wave items, and this runs before the base kill handling.
            if (deadActor.TeamId == 1)
            {
                m_dropItemManager.OnDropWaveItem(deadActor);
            }

            base.OnTeamMemberBeKill(deadActor, srcActor);
        }

        #region TickFrame

        /// <summary>
        /// Commands are only queued here and take effect at the next TickPlayerInput; the true
        /// result does not mean the command will be accepted.
        /// </summary>
        public virtual bool PushPlayerInputCmd(PlayerInputCmd cmd)
        {
            m_playerInputCmdQueue.Enqueue(cmd);
            return true;
        }

        /// <summary>
        /// Returns whether the command was applied; unknown command types return false, and in live
        /// mode only true results are recorded into SimCtx.
        /// </summary>
        protected virtual bool OnPlayerInputCmd(PlayerInputCmd cmd)
        {
            switch (cmd.CmdType)
            {
                case PlayerInputCmdType.WaveStartDelayStop:
                    return OnWaveStartDelayStopCmd(cmd);
                case PlayerInputCmdType.ActorMove2Grid:
                    return OnActorMove2GridCmd(cmd);
                case PlayerInputCmdType.ActorAttack:
                    return OnActorAttackCmd(cmd);
                case PlayerInputCmdType.ActorCastSkill:
                    return OnActorCastSkillCmd(cmd);
                case PlayerInputCmdType.ActorMove2Location:
                    return OnActorMove2LocationCmd(cmd);
                case PlayerInputCmdType.PickUpFlySkillBall:
                    return OnPickUpFlySkillBallCmd(cmd);
                case PlayerInputCmdType.ChangeAutoFightState:
                    return OnChangeAutoFightState(cmd);
            }
            return false;
        }

        /// <summary>
        /// Skips the rest of the wave's opening delay by moving m_currTime forward to its end, so
        /// TickWave sees the delay end crossed on this tick; it is rejected once the delay has
        /// already ended.
        /// </summary>
        protected bool OnWaveStartDelayStopCmd(PlayerInputCmd cmd)
        {
            if (m_waveStartDelayEndTime <= m_currTime)
            {
                return false;
            }

            m_currTime = m_waveStartDelayEndTime;
            return true;
        }

        protected bool OnActorMove2GridCmd(PlayerInputCmd cmd)
        {
            FightActor fightActor = GetFightActorByActorId(cmd.SrcActor);
            if (fightActor != null)
            {
                return fightActor.OnMove2GridCmd(cmd.DestGridIndex);
            }
            return false;
        }


        protected bool OnActorMove2LocationCmd(PlayerInputCmd cmd)
        {
            FightActor fightActor = GetFightActorByActorId(cmd.SrcActor);
            if (fightActor != null)
            {
                return fightActor.OnMove2LocationCmd(cmd.DestLocation);
            }
            return false;
        }

        protected bool OnActorAttackCmd(PlayerInputCmd cmd)
        {
            FightActor srcActor = GetFightActorByActorId(cmd.SrcActor);
            // cmd.Param carries the target's actor id, and the command applies only when both
            // actors are found.
            FightActor destActor = GetFightActorByActorId(cmd.Param);
            if (srcActor != null && destActor != null)
            {
                return srcActor.OnAttack2ActorCmd(destActor);
            }
            return false;
        }

        protected bool OnActorCastSkillCmd(PlayerInputCmd cmd)
        {
            FightActor fightActor = GetFightActorByActorId(cmd.SrcActor);
            if (fightActor != null)
            {
                return fightActor.OnCastActiveSkillCmd();
            }
            return false;
        }

        protected bool OnPickUpFlySkillBallCmd(PlayerInputCmd cmd)
        {
            return m_randomBallProcess.OnRandomBallClickedCmd();
        }

        protected bool OnChangeAutoFightState(PlayerInputCmd cmd)
        {
            // This toggles rather than sets, so two such commands cancel out;
            // GetFightActorForInterceptEnemyTarget returns null while this is false.
            IsAutoFight = !IsAutoFight;
            return true;
        }
        #endregion TickFrame

        #region SkillBall
        protected ProfessionType GetRandomSkillBallForPlayerTeam()
        {
            // Picks one team-0 actor with m_random and returns its profession, so a profession
            // held by more actors comes up more often; the index is used on team 0's actor list,
            // so that list must not be empty.
            int index = m_random.Next( m_battleTeams[0].m_fightActorList.Count);
            return m_battleTeams[0].m_fightActorList[index].ProfessionType;
        }

        bool AddRandomSkillBall(ref ProfessionType color)
        {
            // The colour is drawn and written back before the cap check, so the caller gets a
            // colour even when no ball is added.
            color = GetRandomSkillBallForPlayerTeam();
            // The total across the four slots is checked against the shared cap. With a maximum of
            // 10, counts 3, 2, 4 and 0 sum to 9, so one more ball is allowed and the next one is
            // refused.
            if (m_playerTeamSkillBalls[0]
                + m_playerTeamSkillBalls[1]
                + m_playerTeamSkillBalls[2]
                + m_playerTeamSkillBalls[3] < ConstDefine.SkillBallCountMax)
            {
                m_playerTeamSkillBalls[(int)color - 1]++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same cap check as the overload above, but with a colour chosen by the
        /// caller.
        /// </summary>
        public bool AddRandomSkillBall(ProfessionType color)
        {
            if (m_playerTeamSkillBalls[0]
                + m_playerTeamSkillBalls[1]
                + m_playerTeamSkillBalls[2]
                + m_playerTeamSkillBalls[3] < ConstDefine.SkillBallCountMax)
            {
                m_playerTeamSkillBalls[(int)color - 1]++;
                return true;
            }
            return false;
        }

        internal override bool DecreaseSkillBall(FightActor actor, int cost, bool isTest = false)
        {
            // Only team 0 pays skill balls, and any other team always passes. With isTest true,
            // this only checks that the actor's profession slot holds at least cost, without
            // spending or notifying.
            if (actor.TeamId != 0)
            {
                return true;
            }

            if (m_playerTeamSkillBalls[(int)actor.ProfessionType - 1] >= cost)
            {
                if (!isTest)
                {
                    m_playerTeamSkillBalls[(int)actor.ProfessionType - 1] -= cost;
                    if (Listener != null)
                    {
                        try
                        {
                            Listener.OnPveDecreaseTeamSkillBall(actor.ProfessionType, cost);
                        }
                        catch (Exception error)
                        {
                            Debug.WriteLine(error.ToString());
                        }
                    }
                }

                return true;
            }
            return false;
        }

        private void ExecuteFightBufTakeSkillBallOnBattleStart()
        {
            List<ProfessionType> colorList = new List<ProfessionType>();
            int livePlayerBallCount = 0;
            // For each team-0 actor with a TakeSkillBallOnBattleStart buf (only its first such buf
            // is used), rolls a value from the buf's weight list and adds value + 1 balls of the
            // owner's profession under the shared cap; the listener gets every rolled colour in
            // one call.
            foreach (FightActor fightActor in GetTeamActorList(0))
            {
                FightBufTakeSkillBallOnBattleStart buff = fightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_TakeSkillBallOnBattleStart) as FightBufTakeSkillBallOnBattleStart;
                if (buff != null)
                {
                    int ballCount = RandomInWeightList.Random(buff.SkillBallWeightList, this.Random);
                    for (int i = 0; i < ballCount + 1; i++)
                    {
                        ProfessionType color = buff.OwnerActor.ProfessionType;
                        if (AddRandomSkillBall(color))
                        {
                            livePlayerBallCount++;
                        }
                        colorList.Add(color);
                    }
                }
            }

			if (Listener != null)
			{
				try
				{
					Listener.OnPveTakeSkillBallOnBattleStart(colorList, livePlayerBallCount);
				}catch (Exception error)
				{
					Debug.WriteLine(error.ToString());
				}
			}
        }
        #endregion SkillBall

        #region Outside
        public bool IsInBossWave()
        {
            // Before the first wave has started, no wave config is set and this returns false.
            if (m_currConfWaveInfo == null)
            {
                return false;
            }

            return m_currConfWaveInfo.IsBossWave != 0;
        }

        public bool IsWaveStartDelayEnd()
        {
            return m_currTime >= m_waveStartDelayEndTime;
        }

        public bool IsWaveMonsterAllSent()
        {
            return m_currWaveMonsterInfoList.Count == 0;
        }

        //目标没有自动拦截的Fightactor，返回null
        public FightActor GetFightActorForInterceptEnemyTarget(FightActor target)
        {
            // Returns null unless auto fight is on.
            if(!IsAutoFight)
            {
                return null;
            }

            // Returns null as soon as any living team-0 actor is not an enemy of the target, is
            // already moving to or attacking it, or is on the same line; a dead target also
            // returns null here.
            foreach (FightActor teamActor in m_battleTeams[0].m_fightActorList)
            {
                if (teamActor.IsDead)
                {
                    continue;
                }
                if (!teamActor.IsEnemy(target) || target.IsDead)
                {
                    return null;
                }

                if (teamActor.GetMoveToOrAttackingTarget() == target)
                {
                    return null;
                }

                if (teamActor.GetCurrentLine() == target.GetCurrentLine())
                {
                    return null;
                }
            }

            FightActor handleActor = null;
            List<FightActor> teamActorList = new List<FightActor>();
            teamActorList.AddRange(m_battleTeams[0].m_fightActorList);
            // Team 0 actors are ordered by Vector2D.DistancePow to the target, smallest first, and
            // the first living one without a living InterceptTarget is chosen; the result is null
            // if every living actor is already intercepting.
            teamActorList.Sort(delegate(FightActor a1, FightActor a2)
                    {
                        int d1 = Vector2D.DistancePow(a1.CurrLocation, target.CurrLocation);
                        int d2 = Vector2D.DistancePow(a2.CurrLocation, target.CurrLocation);
                        return d1 - d2;
                    });
            foreach (FightActor teamActor in teamActorList)
            {
                if (teamActor.IsDead)
                {
                    continue;
                }
                if (teamActor.InterceptTarget == null || teamActor.InterceptTarget.IsDead)
                {
                    handleActor = teamActor;
                    break;
                }
            }

            return handleActor;
        }

        #endregion Outside

        #region Props
        /// <summary>
        /// 绝对BattleLevel
        /// </summary>
        public int PveBattleLevel { get; private set; }
        public int WaveCount
        {
            get
            {
                return m_confWaveList.Count;
            }
        }
        public ConfBattleInfo ConfBattleInfo
        {
            get
            {
                return m_confBattleInfo;
            }
        }
        public ConfPveLevelInfo ConfLevelInfo
        {
            get
            {
                return m_confLevelInfo;
            }
        }
        public List<ConfBattleWaveInfo> ConfWaveList
        {
            get
            {
                // Returns the stored list itself, so a caller's changes affect WaveCount and wave
                // progression.
                return m_confWaveList;
            }
        }
        public PlayerBattleTeamInfo PlayerBattleTeamInfo
        {
            get
            {
                return m_playerBattleTeamInfo;
            }
        }
        public int CurrWaveIndex
        {
            get
            {
                return m_currWaveIndex;
            }
        }
        public int[/*ProfessionType*/] PlayerTeamSkillBalls
        {
            // Returns the live array, not a copy, so writes through it change the pool that
            // AddRandomSkillBall and DecreaseSkillBall use.
            get { return m_playerTeamSkillBalls; }
        }
        public PveBattleSimCtx SimCtx
        {
            get
            {
                return m_simCtx as PveBattleSimCtx;
            }
        }
        public IPveBattleListener Listener
        {
            get
            {
                // Every call site in this class checks the result for null and wraps the call in
                // try/catch.
                return m_listener as IPveBattleListener;
            }
        }

        /// <summary>
        /// Starts false and changes only through ChangeAutoFightState commands.
        /// </summary>
        public bool IsAutoFight { get; private set; }
        #endregion Props
    }
}
