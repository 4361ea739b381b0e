using System;
using System.Linq;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Xunit;

namespace ProjectM.Tests
{
    [Collection("Game")]
    public class PveJobsTests
    {
        // Levels screen: sweeping the selected, uncleared stage is refused; the cleared first stage is
        // swept once, which shows its drops and takes one of today's challenges.
        [Fact]
        public void ClearedLevelIsSweptAndAnUnclearedOneRefused()
        {
            ToLevelsScreen();
            GameHost.Tap("SweepOneButton");
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null);
            Assert.Equal("Clear the stage before sweeping it", GameHost.Label("TipsLabel"));

            GameHost.Tap("FirstLevelGameObject(Clone)");
            Assert.Equal("10", GameHost.Label("LevelRemainedChallengeCountLabel"));
            GameHost.Tap("SweepOneButton");
            GameHost.RunUntil(() => GameHost.Find("RewardExpLabel") != null);
            Assert.Equal("20", GameHost.Label("RewardExpLabel"));
            Assert.Equal("9", GameHost.Label("LevelRemainedChallengeCountLabel"));

            GameHost.Tap("ConfirmButton");

            // The next sweep takes today's last challenges; the one after offers to buy more, which come back.
            GameHost.Server.AnswersOverlay = ChallengesUsed();
            try
            {
                GameHost.Tap("SweepOneButton");
                GameHost.RunUntil(() => GameHost.Label("LevelRemainedChallengeCountLabel") == "0" && GameHost.Find("ConfirmButton") != null);
                GameHost.Tap("ConfirmButton");
                GameHost.Tap("SweepOneButton");
                GameHost.Tap(GameHost.Shown<TipsWindowsUIController>().ConfirmButton);
                GameHost.RunUntil(() => GameHost.Label("LevelRemainedChallengeCountLabel") == "10");
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        // Events hub -> the money vault (ChuangWangBaoZang): its stages are listed; the uncleared one is
        // fought to the result screen, which shows the server's drop and takes a challenge; back on the
        // vault the cleared one is swept, which shows the drops and the challenges left.
        [Fact]
        public void ActiveInstanceIsEnteredFromTheEventsHubFoughtAndSwept()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            // The hub has loaded when it describes the item it selects first.
            GameHost.RunUntil(() => GameHost.Find("describeLabel") != null && GameHost.Label("describeLabel") != "");
            GameHost.Find("chuangWangBaoZangController").GetComponent<PVEEventItemController>().unlockObj.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Label("describeLabel") == "Opens at level 5.");
            GameHost.Tap("enterButton");
            GameHost.RunUntil(() => GameHost.Find("challengeCountValueLabel") != null);
            Assert.Equal("2", GameHost.Label("challengeCountValueLabel"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Broken Bridge");

            GameHost.Tap("levelSelect_1");
            GameHost.Tap("playButton");
            GameHost.RunUntil(() => GameHost.Find("lblGoldCount") != null && GameHost.Label("lblGoldCount") == "1000", 120);
            Assert.Equal(1, GameClient.instance.playerContext.MoneyInstanceChallengeCount);
            GameHost.RunUntil(() => GameHost.Find("buttonConfirm").GetComponent<UIButton>().isEnabled);
            GameHost.Tap("buttonConfirm");
            GameHost.RunUntil(() => GameHost.Find("challengeCountValueLabel") != null);

            GameHost.Tap("playButton");
            GameHost.Tap("ButtonSweep");
            GameHost.RunUntil(() => GameHost.Find("RewardGameMoneyLabel") != null);
            Assert.Equal("500", GameHost.Label("RewardGameMoneyLabel"));
            Assert.Equal("1", GameHost.Label("challengeCountValueLabel"));

            GameHost.Tap("ConfirmButton");
            GameHost.Tap("mainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        // The money vault: a sweep the server refuses shows a tip and leaves the vault working, so the
        // sweep is tried again.
        [Fact]
        public void ActiveInstanceSweepRefusedLeavesTheVaultWorking()
        {
            string refused = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ActiveInstanceSweepRefused.json");
            System.IO.File.WriteAllText(refused, "{ \"ActiveInstanceSweepAck\": { \"Result\": 1 } }");
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            GameHost.RunUntil(() => GameHost.Find("describeLabel") != null && GameHost.Label("describeLabel") != "");
            GameHost.Find("chuangWangBaoZangController").GetComponent<PVEEventItemController>().unlockObj.SendMessage("OnClick");
            GameHost.Tap("enterButton");
            GameHost.RunUntil(() => GameHost.Find("challengeCountValueLabel") != null);
            GameHost.Server.AnswersOverlay = refused;
            try
            {
                GameHost.Tap("playButton");
                GameHost.Tap("ButtonSweep");
                GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null && GameHost.Label("TipsLabel") == "Request failed");
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
            GameHost.Tap("playButton");
            GameHost.Tap("ButtonSweep");
            GameHost.RunUntil(() => GameHost.Find("RewardGameMoneyLabel") != null);
            Assert.Equal("1", GameHost.Label("challengeCountValueLabel"));
            GameHost.Tap("ConfirmButton");
            GameHost.Tap("mainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        // Levels screen: the chapter's first chest (3 stars, reached) is claimed and shows its items;
        // the second (6 stars) offers no claim.
        [Fact]
        public void ReachedChestIsClaimedAndAnUnreachedOneOffersNoClaim()
        {
            ToLevelsScreen();
            var dialog = OpenChest("ItemBox2", "UnOpenBox", "6");
            Assert.False(dialog("getButton").gameObject.activeSelf);
            dialog("confirmButton").gameObject.SendMessage("OnClick");

            dialog = OpenChest("ItemBox1", "OpenedBox", "3");
            dialog("getButton").gameObject.SendMessage("OnClick");
            var chapter = GameClient.instance.playerContext.GetInstanceInfoById(1).GetDifficultInfo("InstanceDifficultType_Easy");
            GameHost.RunUntil(() => chapter.boxState[0] == (byte)PlayerBoxState.RewardAlreadyGot);
            GameHost.RunUntil(() => UITaskManager.Instance.GetUITask("GetItemUITask")?.state == TaskState.Running);
        }

        // The chest's dialog (its controller's named parts), once it shows the chest's stars.
        static Func<string, UnityEngine.Component> OpenChest(string box, string sprite, string stars)
        {
            var chest = GameHost.Find(box).GetComponent<PveInstanceLevelsBoxItemController>();
            (sprite == "UnOpenBox" ? chest.unOpenedBoxSprite : chest.openedBoxSprite).gameObject.SendMessage("OnClick");
            UIControllerBase dialog = null;
            Func<string, UnityEngine.Component> part = name => (UnityEngine.Component)dialog.GetType().GetField(name).GetValue(dialog);
            GameHost.RunUntil(() => (dialog = UnityEngine.Object.FindObjectsOfType<UIControllerBase>()
                .FirstOrDefault(c => c.GetType().Name == "PveInstanceLevelsBoxRewardUIController")) != null
                && ((UILabel)part("starNumberLabel")).text == stars);
            return part;
        }

        // Bag -> an item's info -> where to find it: the levels that drop it are listed, and the
        // chosen one opens on the levels screen.
        [Fact]
        public void ItemsDropLevelsAreListedAndOneOpens()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PackageButton");
            ItemListItemUIController item = null;
            GameHost.RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<ItemListItemUIController>()
                .FirstOrDefault(i => i.ItemId == 1 && i.gameObject.activeInHierarchy)) != null);
            item.IconSprite.gameObject.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("FindButton") != null);
            GameHost.Tap("FindButton");

            LookForDropItemUIController[] rows = null;
            GameHost.RunUntil(() => (rows = UnityEngine.Object.FindObjectsOfType<LookForDropItemUIController>()
                .Where(r => r.gameObject.activeInHierarchy && r.chapterName.text != "").ToArray()).Length > 1);
            Assert.Contains(rows, r => r.chapterName.text == "Misty Pass");
            var open = rows.First(r => !r.lockSprite.gameObject.activeSelf);
            open.chapterSprite.gameObject.SendMessage("OnClick");
            GameHost.RunUntil(() => UITaskManager.Instance.GetUITask("PveInstanceLevelsTask")?.state == TaskState.Running
                && GameHost.Find("PlayButton") != null);
        }

        // Events hub -> Ju Xian Zhuang: its halls are listed; with no challenge left the hall's challenge
        // buys more; a hall's cleared difficulty is swept, which takes one of the challenges left, and its
        // uncleared one is then fought to the result screen.
        [Fact]
        public void JuXianZhuangIsSweptAndFoughtToItsResult()
        {
            GameHost.Server.AnswersOverlay = ChallengesUsed();
            try
            {
                ToJuXianZhuang();
                FirstHall().ChallengeButton.gameObject.SendMessage("OnClick");
                GameHost.Tap(GameHost.Shown<TipsWindowsUIController>().ConfirmButton);
                GameHost.RunUntil(() => GameHost.Label("ChallengeCountValueLabel") == "3");
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
            var levels = HallDifficulties();
            levels.LevelSelect0.ChallengeButton.gameObject.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("ButtonSweep") != null);
            GameHost.Tap("ButtonSweep");
            GameHost.RunUntil(() => GameHost.Find("RewardGameMoneyLabel") != null);
            Assert.Equal("300", GameHost.Label("RewardGameMoneyLabel"));
            Assert.Equal("2", GameHost.Label("ChallengeCountValueLabel"));
            GameHost.Tap("ConfirmButton");

            levels = HallDifficulties();
            levels.LevelSelect1.ChallengeButton.gameObject.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("lblGoldCount") != null && GameHost.Label("lblGoldCount") == "400", 120);
        }

        static void ToJuXianZhuang()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            GameHost.RunUntil(() => GameHost.Find("describeLabel") != null && GameHost.Label("describeLabel") != "");
            var hub = UnityEngine.Object.FindObjectsOfType<PVEEventJuXianZhuangItemController>().First(c => c.gameObject.activeInHierarchy);
            hub.unlockObj.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("enterButton") != null);
            GameHost.Tap("enterButton");
        }

        static JuXianZhuangWeiRenInstanceItemController FirstHall()
        {
            JuXianZhuangWeiRenInstanceItemController[] halls = null;
            GameHost.RunUntil(() => (halls = UnityEngine.Object.FindObjectsOfType<JuXianZhuangWeiRenInstanceItemController>()
                .Where(h => h.gameObject.activeInHierarchy).ToArray()).Length == 2);
            return halls[0];
        }

        // The first hall's challenge: its difficulties open while challenges are left.
        static JuXianZhuangDifficultSelectUIController HallDifficulties()
        {
            FirstHall().ChallengeButton.gameObject.SendMessage("OnClick");
            JuXianZhuangDifficultSelectUIController levels = null;
            GameHost.RunUntil(() => (levels = UnityEngine.Object.FindObjectsOfType<JuXianZhuangDifficultSelectUIController>()
                .FirstOrDefault(l => l.gameObject.activeInHierarchy && l.LevelSelect1.gameObject.activeInHierarchy)) != null);
            return levels;
        }

        // The stand-in's world where today's challenges are used up.
        static string ChallengesUsed()
        {
            return System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "ChallengesUsed.json");
        }

        static void ToLevelsScreen()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEButton");
            GameHost.RunUntil(() => GameHost.Find("EnterChapterButton") != null);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Misty Pass");
            GameHost.Tap("EnterChapterButton");
            GameHost.RunUntil(() => GameHost.Find("PlayButton") != null);
        }

        // Main scene -> chapters -> levels -> play: a card dragged onto an enemy is ordered to attack it;
        // the battle runs frame by frame to the result screen, which shows the server's drops; its
        // confirm leads back to the levels and the main scene.
        [Fact]
        public void PveLevelIsPlayedToItsResultScreen()
        {
            ToLevelsScreen();
            GameHost.Tap("PlayButton");

            // The wave's skill-ball reels stop and leave the field to the player's finger.
            PMCharacterController[] fighters = null;
            GameHost.RunUntil(() => (fighters = UnityEngine.Object.FindObjectsOfType<PMCharacterController>()
                .Where(c => c.fightActor != null && !c.fightActor.IsDead).ToArray()).Any(c => c.tag == "EnemyCharacter")
                && !UnityEngine.Object.FindObjectsOfType<PveBattleTouchController>().Single().TouchBlocked, 60);
            var card = fighters.First(c => c.tag == "ArmyCharacter");
            var enemy = fighters.First(c => c.tag == "EnemyCharacter");
            FingerGestures.Drag(card.gameObject, card.transform.position, enemy.gameObject, enemy.transform.position);
            GameHost.Frames(2);
            Assert.Contains(((PveBattle)card.fightActor.Battle).SimCtx.PlayerInputCmdList, cmd => cmd.CmdType == PlayerInputCmdType.ActorAttack
                && cmd.SrcActor == card.fightActor.ActorId && cmd.Param == enemy.fightActor.ActorId);

            // The counters run up to the drops.
            GameHost.RunUntil(() => GameHost.Find("lblExpCount") != null && GameHost.Label("lblExpCount") == "20", 120);
            GameHost.RunUntil(() => GameHost.Label("lblGoldCount") == "100");

            GameHost.RunUntil(() => GameHost.Find("buttonConfirm").GetComponent<UIButton>().isEnabled);
            GameHost.Tap("buttonConfirm");
            GameHost.RunUntil(() => GameHost.Find("MainUIButton") != null);
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        // The won battle drops two items (a piece and money): the result screen lays them out side by side.
        [Fact]
        public void PveResultScreenLaysOutItsDrops()
        {
            ToLevelsScreen();
            GameHost.Tap("PlayButton");
            GameHost.RunUntil(() => GameHost.Find("lblGoldCount") != null && GameHost.Label("lblGoldCount") == "100", 120);
            var grid = GameHost.Shown<PveBattleResultUIController>().gridDropItems.transform;
            Assert.Equal(2, grid.childCount);
            Assert.NotEqual(grid.GetChild(0).localPosition, grid.GetChild(1).localPosition);
        }
    }
}
