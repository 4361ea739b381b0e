/*
 * Runs headless battle simulations over the shipped config tables and checks how they end. The
 * static constructor walks up from the test binary folder to the repository's StreamingAssets
 * tree. It then points both the logic-data config loader and the battle process loader at those
 * tables, so it must run before any test reads LogicDataHelper. The helpers build a five-card
 * player team, create a PVE battle with a chosen seed, and tick it to its end. They also describe
 * the end state as a string, which serves as a failure message and as the value compared in the
 * replay test.
 */
using System.IO;
using System.Linq;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;
using Xunit;

namespace ProjectM.Tests
{
    // Battles over the shipped config data: level 1's waves against the player's five cards.
    public class BattleTests
    {
        const int LevelId = 1;
        const int BufId = 1;
        static readonly int[] TeamCardIds = { 1, 2, 3, 4, 5 };

        static BattleTests()
        {
            string dir = System.AppContext.BaseDirectory;
            // Climbs one parent folder per pass; if no ancestor holds the folder, GetDirectoryName
            // eventually yields null and Path.Combine throws, failing type initialization.
            while (!Directory.Exists(Path.Combine(dir, "src/Assets/StreamingAssets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            // The loader reads below the persistent folder; here it reads the shipped tables in place.
            string configData = Path.Combine(dir, "src/Assets/StreamingAssets/DataRoot/ConfigData");
            // The persistent folder is created so the loader's base folder exists before the
            // relative path below is used against it.
            Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            // ClientConfigDataLoader takes a path relative to persistentDataPath, so the absolute
            // table folder is re-expressed from there.
            LogicDataHelper.ConfigDataLoader = new ClientConfigDataLoader(Path.GetRelativePath(UnityEngine.Application.persistentDataPath, configData));
            BattleSimulaterManager.ProcessDataLoader = new ProcessDataLoader(configData);
        }

        static PlayerBattleTeamInfo PlayerTeam()
        {
            var team = new PlayerBattleTeamInfo();
            foreach (int cardId in TeamCardIds)
            {
                var card = new CardInfo(cardId) { Level = 10 };
                card.InitializeWithInstanceData();
                // The index is taken before the Add, so Count is this card's position: cards 0–4
                // land on (0,0), (0,1), (0,2), (1,0), (1,1).
                team.ActorInitGridIndex.Add(new Vector2D(team.CardInfoList.Count / 3, team.CardInfoList.Count % 3));
                team.CardInfoList.Add(card);
            }
            return team;
        }

        static PveBattle NewPveBattle(int seed, PveBattleSimCtx simCtx, PlayerBattleTeamInfo team, bool replay = false)
        {
            // Only the seed, context, team and replay flag vary; level LevelId and the other
            // arguments are fixed for every PVE test here.
            return new PveBattle(1UL, ConstDefine.BattleTickFrameTime, seed, 1, simCtx, null, LevelId, team, replay);
        }

        static void RunToEnd(BattleBase battle)
        {
            // The 100000-frame cap turns a battle that never ends into an assertion failure
            // reporting the simulated time, instead of a hang.
            for (int frame = 0; frame < 100000 && !battle.IsBattleEnd; frame++)
            {
                battle.TickFrame();
            }
            Assert.True(battle.IsBattleEnd, "battle still running at " + battle.CurrTime + " ms");
        }

        static bool TeamGone(BattleBase battle, int teamId)
        {
            // A team counts as beaten only when it has no actor on the field and no reinforcement
            // still queued.
            return battle.GetTeamActorList(teamId).Count == 0 && battle.GetTeamReinforcement(teamId).Count == 0;
        }

        static string EndState(BattleBase battle)
        {
            // Lists the current time, the winner, and each actor's id, HP and position for teams 0
            // then 1; two runs match only if all of these agree.
            return battle.CurrTime + " win " + battle.SimCtx.WinTeam + ": " + string.Join(" ",
                battle.GetTeamActorList(0).Concat(battle.GetTeamActorList(1)).Select(a => a.ActorId + "=" + a.CurrHP + "@" + a.CurrLocation.X + "," + a.CurrLocation.Y));
        }

        [Fact]
        public void PveBattleRunsThroughTheLevelWavesToAWinOrALoss()
        {
            var simCtx = new PveBattleSimCtx();
            var battle = NewPveBattle(7, simCtx, PlayerTeam());
            RunToEnd(battle);
            // A win clears the last wave; a loss leaves the player's team with nobody to fight.
            Assert.True(simCtx.WinTeam == 0 ? TeamGone(battle, 1) : TeamGone(battle, 0), EndState(battle));
        }

        [Fact]
        public void PvpBattleRunsToAWinOrTheTimeLimit()
        {
            var simCtx = new PvpBattleSimCtx();
            var battle = new PvpBattle(1UL, ConstDefine.BattleTickFrameTime, 7, simCtx, null, PlayerTeam(), PlayerTeam());
            RunToEnd(battle);
            int timeMax = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpBattleTimeMax).Value;
            // With team ids 0 and 1, 1 - WinTeam is the losing side; a time-limit ending may leave
            // both sides standing.
            Assert.True(TeamGone(battle, 1 - simCtx.WinTeam) || battle.CurrTime >= timeMax, EndState(battle));
        }

        [Fact]
        public void SameSeedAndInputCommandsGiveTheSameEndState()
        {
            var live = new PveBattleSimCtx();
            var battle = NewPveBattle(12345, live, PlayerTeam());
            // The first recorded command toggles auto fight, so that setting is captured in the
            // replay too.
            battle.PushPlayerInputCmd(new PlayerInputCmd { CmdType = PlayerInputCmdType.ChangeAutoFightState });
            for (int frame = 0; frame < 100000 && !battle.IsBattleEnd; frame++)
            {
                // Every 100th frame each living player actor is ordered to cast its skill, giving
                // the replay a long command list to reproduce.
                if (frame % 100 == 0)
                {
                    foreach (FightActor actor in battle.GetTeamActorList(0))
                    {
                        battle.PushPlayerInputCmd(new PlayerInputCmd { CmdType = PlayerInputCmdType.ActorCastSkill, SrcActor = actor.ActorId });
                    }
                }
                battle.TickFrame();
            }
            // The live context records pushed commands, and the replay below is fed only from this
            // list.
            Assert.True(live.PlayerInputCmdList.Count > 1);

            var replayCtx = new PveBattleSimCtx();
            replayCtx.PlayerInputCmdList.AddRange(live.PlayerInputCmdList);
            // Same seed, a fresh team built the same way, and replay set to true, so the outcome
            // depends on the recorded commands alone.
            var replay = NewPveBattle(12345, replayCtx, PlayerTeam(), true);
            RunToEnd(replay);
            Assert.Equal(EndState(battle), EndState(replay));
        }

        // A lone level-1 fighter on level 3 at monster level 14 falls in the boss wave on the very tick
        // its orb runs out (seed 828): the orb has no colour left to give, and the battle ends as a loss.
        [Fact]
        public void AnOrbRunningOutAsTheLastFighterFallsEndsTheBattleAsALoss()
        {
            var card = new CardInfo(TeamCardIds[0]) { Level = 1 };
            card.InitializeWithInstanceData();
            var team = new PlayerBattleTeamInfo();
            team.ActorInitGridIndex.Add(new Vector2D(0, 0));
            team.CardInfoList.Add(card);
            var simCtx = new PveBattleSimCtx();
            var battle = new PveBattle(1UL, ConstDefine.BattleTickFrameTime, 828, 14, simCtx, null, 3, team);
            RunToEnd(battle);
            Assert.True(battle.IsInBossWave());
            Assert.Equal(1, simCtx.WinTeam);
            Assert.True(TeamGone(battle, 0), EndState(battle));
        }

        [Fact]
        public void DamageIsAttackOverDefenceScaledBySkillPowerOrCritical()
        {
            // (2000 - 1000) / 10 = 100, times skill power 2; a critical takes the critical
            // multiplier (1.5) instead; an active skill also takes its own bonus (1.5).
            Assert.Equal(200, Formula.CalcDamage(2000, 0, 0, 5000, 0, 5000, false, false, 20000, 1000, 0, 0, 0));
            // The critical flag swaps skill power 2 for the 1.5 critical multiplier: 100 × 1.5 =
            // 150.
            Assert.Equal(150, Formula.CalcDamage(2000, 0, 0, 5000, 0, 5000, false, true, 20000, 1000, 0, 0, 0));
            // The active-skill flag keeps skill power and adds its bonus: 100 × 2 × 1.5 = 300.
            Assert.Equal(300, Formula.CalcDamage(2000, 0, 0, 5000, 0, 5000, true, false, 20000, 1000, 0, 0, 0));
            // Attack below defence gives a negative base, yet the damage comes out as 1.
            Assert.Equal(1, Formula.CalcDamage(1000, 0, 0, 5000, 0, 5000, false, false, 20000, 2000, 0, 0, 0));
        }

        [Fact]
        public void ATeamBufAddsItsPropertyToEveryCardActor()
        {
            ConfBufInfo buf = LogicDataHelper.ConfigDataLoader.GetBufInfo(BufId);
            var plain = NewPveBattle(7, new PveBattleSimCtx(), PlayerTeam());
            var team = PlayerTeam();
            team.ExtraBufList.Add(BufId);
            var buffed = NewPveBattle(7, new PveBattleSimCtx(), team);
            // A single tick is enough for the actors to exist; both battles share seed 7 and the
            // same card order, so index i is the same card in each.
            plain.TickFrame();
            buffed.TickFrame();
            for (int i = 0; i < TeamCardIds.Length; i++)
            {
                Assert.Equal(plain.GetTeamActorList(0)[i].GetPropertiesById(buf.PropertiesId1) + buf.PropertiesValue1,
                    buffed.GetTeamActorList(0)[i].GetPropertiesById(buf.PropertiesId1));
            }
        }
    }
}
