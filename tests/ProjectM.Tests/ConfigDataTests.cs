/*
 * Checks the shipped configuration tables through ClientConfigDataLoader by following ids from one
 * table into the next, as the game does at startup and in its first battle, and pins what the
 * loader returns for ids a table lacks. Each test builds its own loader through LoadShipped.
 * LoadShipped copies every shipped table file into the persistent data folder and points the
 * loader there, overwriting copies from an earlier test, so those files are all the tests share.
 */
using System;
using System.IO;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using UnityEngine;
using Xunit;

namespace ProjectM.Tests
{
    /// <summary>
    /// The loader over the shipped tables, copied to the persistent folder as the game does.
    /// </summary>
    public class ConfigDataTests
    {
        /// <summary>
        /// Finds the repository by walking up from the test binaries' folder to the first ancestor
        /// holding src/Assets, then copies the StreamingAssets ConfigData folder. Only top-level
        /// files are copied, since GetFiles lists no subfolders.
        /// </summary>
        private static ClientConfigDataLoader LoadShipped()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string shipped = Path.Combine(dir, "src", "Assets", "StreamingAssets", "DataRoot", "ConfigData");
            // The relative folder the loader is given below is appended to persistentDataPath. Its
            // trailing slash lets each file name be added by plain concatenation.
            string persistent = Application.persistentDataPath + "/DataRoot/ConfigData/";
            Directory.CreateDirectory(persistent);
            foreach (string file in Directory.GetFiles(shipped))
            {
                // Overwrite is on because each test copies again into a folder an earlier test
                // filled; without it File.Copy throws when the target exists.
                File.Copy(file, persistent + Path.GetFileName(file), true);
            }
            return new ClientConfigDataLoader("/DataRoot/ConfigData/");
        }

        [Fact]
        public void StartLookupsResolve()
        {
            var loader = LoadShipped();
            Assert.All(new[] { 1, 2, 3 }, g => Assert.NotNull(loader.GetGachaInfo(g)));
            Assert.Equal(5, loader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ArenaChallengeNumMax).Value);
            Assert.NotNull(loader.GetPlayerLevelInfo(12));
            Assert.NotNull(loader.GetVIPPrivilege(1));
            // Every value of UIFunctionType, as listed by Enum.GetValues, needs a level
            // requirement row.
            Assert.All(Enum.GetValues(typeof(UIFunctionType)).Cast<UIFunctionType>(), f => Assert.NotNull(loader.GetMainSceneUIFunctionLevelRequirement(f)));
            Assert.Equal("Connecting...", loader.GetStringTableInfo("LoginUI_Connecting").Value);
            // Cards are grouped by ProfessionType and each group must hold at least two cards; a
            // profession with no card forms no group and is not checked.
            Assert.True(loader.GetCardInfoMap().Values.GroupBy(c => c.ProfessionType).All(g => g.Count() > 1));
            // A new player's stories (demo battle, card pick, naming) and the demo battle's cards.
            Assert.All(new[] { 101, 201, 301, 401, 501 }, id => Assert.NotEmpty(loader.GetStoryBoardListWithStartId(id)));
            Assert.All(new[] { 1001, 1002, 1003, 1011, 1012, 1013, 1014, 1015 }, id => Assert.NotNull(loader.GetCardInfo(id)));
            // PlayerContext.InitlizeForGameStart follows every chapter down to its levels' drops.
            Assert.Equal(3, loader.GetPveInstanceInfoMap().Count);
            foreach (ConfPveInstanceInfo instance in loader.GetPveInstanceInfoMap().Values)
            {
                foreach (int listId in instance.InstanceDifficultList)
                {
                    Assert.NotEmpty(loader.GetPveLevelListInfo(listId).SortLevelList);
                    Assert.All(loader.GetPveLevelListInfo(listId).SortLevelList, levelId => Assert.NotNull(loader.GetPveLevelInfo(levelId)));
                }
            }
        }

        [Fact]
        public void PveBattleLookupsResolve()
        {
            var loader = LoadShipped();
            // Starts at level 1's battle and walks waves, wave monsters and monsters down to their
            // AI, normal skill and the avatar's common animation, which must be named Default.
            ConfBattleInfo battle = loader.GetBattleInfo(loader.GetPveLevelInfo(1).BattleId);
            Assert.NotEmpty(battle.WaveIdList);
            foreach (int waveId in battle.WaveIdList)
            {
                foreach (int waveMonsterId in loader.GetBattleWaveInfo(waveId).WaveMonsterIdList)
                {
                    ConfMonsterInfo monster = loader.GetMonsterInfo(loader.GetBattleWaveMonsterInfo(waveMonsterId).MonsterId);
                    Assert.NotNull(loader.GetAIInfo(monster.DefaultAIId));
                    Assert.NotNull(loader.GetActiveSkillInfo(monster.NormalActiveSkillId));
                    Assert.Equal("Default", loader.GetCommonAnimationInfo(loader.GetAvatarInfo(monster.AvatarInfoId).CommonAnimationId).CommonAnimationName);
                }
            }
            foreach (ConfCardInfo card in loader.GetCardInfoMap().Values)
            {
                Assert.NotNull(loader.GetActiveSkillInfo(card.NormalActiveSkillId));
                Assert.NotNull(loader.GetActiveSkillInfo(card.ActiveSkillId));
                Assert.NotNull(loader.GetCardProfessionInfo(card.ProfessionType));
            }
            // Increments the enum from the attacker AI entry to the healer one inclusive, so every
            // member between them is read as an AI id.
            for (var id = ConfigableConstId.ConfigableConstId_CardFightActorPveAIAttacker; id <= ConfigableConstId.ConfigableConstId_CardFightActorPveAIHealer; id++)
            {
                Assert.NotNull(loader.GetAIInfo(loader.GetConfigableConst(id).Value));
            }
            Assert.NotNull(loader.GetBattleStoryWithLevelIdAndStoryType(1, StoryTriggerType.StoryTriggerType_BeforeBattle));
            Assert.Equal(2, loader.GetStoryBoardListWithStartId(1).Count);
        }

        [Fact]
        public void UnknownIdsGiveWhatCallersExpect()
        {
            var loader = LoadShipped();
            Assert.Equal("fallback", loader.GetStringTableInfo("NoSuchString", "fallback").Value);
            Assert.Null(loader.GetCardInfo(99999));
            Assert.Null(loader.GetSoundPathWithId("NoSuchSound"));
            Assert.Null(loader.GetBattleStoryWithLevelIdAndStoryType(2, StoryTriggerType.StoryTriggerType_EndBattle));
            // An unknown kongfu level gives int.MaxValue, 2147483647, as the uint experience
            // needed.
            Assert.Equal((uint)int.MaxValue, loader.GetKongfuLevelUpExp(999, 3));
            Assert.Empty(loader.GetKongfuRobNpcInfoMap());
        }
    }
}
