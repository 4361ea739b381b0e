/*
 * Drives the main scene through its UI as a player would. Each test starts from the main scene,
 * taps named objects or controller buttons, and waits with RunUntil until labels or playerContext
 * reflect the server's answers. The tests are in the Game collection and GameHost's state is
 * static, so later tests meet what earlier ones leave behind. For that reason most tests close
 * what they opened and restore what they changed, such as the player's name and the server's
 * AnswersOverlay. CloseGetItem dismisses the item-reward window that several of these rewards
 * open.
 */
using System.Linq;
using System.Threading;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// The main scene's own jobs, settings and the common dialogs, played from the main scene.
    /// </summary>
    [Collection("Game")]
    public class HubJobsTests
    {
        /// <summary>
        /// Waits until any GetItemUIController has an active confirm button on one of its G1, G4 or
        /// G8 roots and taps it. It then waits until no GetItemUIController is left, so a later
        /// step cannot find the old window.
        /// </summary>
        static void CloseGetItem()
        {
            UIButton confirm = null;
            // The assignment inside the predicate keeps the button from the poll that succeeded.
            // FirstOrDefault gives null while no button is active, which keeps RunUntil polling.
            GameHost.RunUntil(() => (confirm = Object.FindObjectsOfType<GetItemUIController>()
                .SelectMany(g => new[] { g.G1ItemRoot.ConfirmButton, g.G4ItemRoot.ConfirmButton, g.G8ItemRoot.ConfirmButton })
                .FirstOrDefault(button => button.gameObject.activeInHierarchy)) != null);
            Tap(confirm);
            GameHost.RunUntil(() => Object.FindObjectsOfType<GetItemUIController>().Length == 0);
        }

        [Fact]
        public void RenameRefusesAnEmptyNameAndShowsTheNewOne()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("LevelInfoPanel");
            GameHost.Tap("NameChangeButton");
            var rename = Shown<RenameUIController>();
            // An empty name must be refused, leaving bjName as it was.
            rename.RenameInput.value = "";
            Tap(rename.ConfirmButton);
            // A refused rename changes nothing that could be waited for. Instead, 30 frames are
            // run with 5 ms sleeps before checking that the name is still Tester.
            for (int i = 0; i < 30; i++)
            {
                StandInPlayer.RunFrame();
                Thread.Sleep(5);
            }
            Assert.Equal("Tester", GameClient.instance.playerContext.bjName);

            rename.RenameInput.value = "Hero2";
            Tap(rename.ConfirmButton);
            // The top bar's BJNameLable changes once the rename is accepted, and only then is the
            // info panel's NameValueLabel compared.
            GameHost.RunUntil(() => GameHost.Label("BJNameLable") == "Hero2");
            Assert.Equal("Hero2", GameHost.Label("NameValueLabel"));

            // The next tests meet the player under the server's name again.
            GameHost.Tap("NameChangeButton");
            rename.RenameInput.value = "Tester";
            Tap(rename.ConfirmButton);
            GameHost.RunUntil(() => GameHost.Label("BJNameLable") == "Tester");
            // Closes the player info panel that LevelInfoPanel opened, returning the scene to its
            // starting state.
            Tap(Object.FindObjectsOfType<PlayerInfoUIController>().First().CloseButton);
        }

        [Fact]
        public void DailyTaskListsTheTasksAndTakesAReward()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("DailyButton");
            // Waits until at least four task rows exist before picking one.
            GameHost.RunUntil(() => Object.FindObjectsOfType<DailyTaskListItemController>().Length >= 4);
            // Takes the first row whose award button is active. First throws if no row has one.
            var awardable = Object.FindObjectsOfType<DailyTaskListItemController>()
                .Select(item => item.buttonAward).First(button => button.gameObject.activeInHierarchy);
            Tap(awardable);
            var playerContext = GameClient.instance.playerContext;
            // The test expects the tapped award to belong to the task of Type 1, and waits for
            // that task's HasRewarded.
            GameHost.RunUntil(() => playerContext.DailyTaskInfoList.First(t => t.Type == 1).HasRewarded);

            // Two tasks done reach the first bonus box: its reward screen takes it.
            var box = Object.FindObjectsOfType<DailyTaskListUIController>().First().bonusBox01;
            Assert.Equal(DailyTaskBonusBoxController.BonusBoxState.Ready, box.BoxState);
            Tap(box.readyBoxSprite);
            // Waits for the bonus box's reward screen to create its getButton.
            GameHost.RunUntil(() => GameHost.Find("getButton") != null);
            GameHost.Tap("getButton");
            GameHost.RunUntil(() => box.BoxState == DailyTaskBonusBoxController.BonusBoxState.Opened);
            // Exactly one bonus box has been taken, so BonusTakenCount is 1.
            Assert.Equal(1, playerContext.BonusTakenCount);
            CloseGetItem();
            GameHost.Tap("buttonClose");
        }

        [Fact]
        public void TimeRewardOverACharacterGivesItsItems()
        {
            GameHost.StartToMainScene();
            var playerContext = GameClient.instance.playerContext;
            // The count is read before the tap so the wait can check that it drops by exactly one,
            // e.g. from 3 to 2.
            int count = playerContext.TimeRewardCount;
            Assert.True(count > 0);
            // The rewards sit over characters picked at random.
            GameHost.Tap(Enumerable.Range(1, 5).Select(i => "CharacterReward0" + i).First(name => GameHost.Find(name) != null));
            GameHost.RunUntil(() => playerContext.TimeRewardCount == count - 1);
            CloseGetItem();
        }

        [Fact]
        public void StrengthSupplyOffersTheItemsHeldAndUsesOne()
        {
            GameHost.StartToMainScene();
            // The art's energy button is the strength one (MainSceneUIController.SetStrangth).
            GameHost.Tap("ButtonAddEnergy");
            // The tips window fills numberLabel after it opens. The wait requires both that the
            // label exists and that it reads 2.
            var tips = Shown<TipsWindowsUIController>();
            GameHost.RunUntil(() => GameHost.Find("numberLabel") != null && GameHost.Label("numberLabel") == "2");
            Tap(tips.ConfirmButton);
            // The window must close, and then no ItemUseNetTask may be found, meaning the use
            // request has finished.
            GameHost.RunUntil(() => Object.FindObjectsOfType<TipsWindowsUIController>().Length == 0);
            GameHost.RunUntil(() => TaskManager.instance.FindTask("ItemUseNetTask") == null);
        }

        [Fact]
        public void ReturningToTheMainSceneKeepsTheTeamModels()
        {
            GameHost.StartToMainScene();
            // Keeps the GameObject under the first show platform, so identity and not just content
            // can be compared after returning.
            var platform = Object.FindObjectsOfType<MainSceneCharacterShowController>().First().showPlatform01;
            var model = platform.GetChild(0).gameObject;
            GameHost.Tap("PackageButton");
            GameHost.RunUntil(() => GameHost.Find("MainUIButton") != null);
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
            // PVEButton shows the main scene is back, and 60 more frames give any reload of the
            // models time to happen.
            GameHost.Frames(60);
            // The team is unchanged, so its models are not loaded again.
            Assert.Same(model, platform.GetChild(0).gameObject);
        }

        // Using an energy item leaves none of them and 5 gold, too little for any supplement.
        static string ShortOfGoldOverlay()
        {
            // The JSON goes into a temporary file. The caller assigns its path to AnswersOverlay
            // and deletes the file afterwards.
            var overlay = System.IO.Path.GetTempFileName();
            // Keyed by request name: the answer to ItemUseReq carries an item update and a money
            // update with CurrentGoldMoney 5, which UseAnEnergyItem waits for.
            System.IO.File.WriteAllText(overlay, "{ 'ItemUseReq': { 'ItemUpdateNtf': { 'Type': 2, 'ItemList': [ { 'ItemId': 9, 'ItemNum': 2 } ] },"
                + " 'PlayerMoneyInfoNtf': { 'CurrentGameMoney': 5000, 'CurrentGoldMoney': 5 } } }");
            return overlay;
        }

        /// <summary>
        /// Uses one energy item while the short-of-gold overlay is set. It waits until goldMoney is
        /// 5, the ItemUseNetTask is gone and the tips window has closed, so the next tap meets the
        /// short-of-gold state.
        /// </summary>
        static void UseAnEnergyItem()
        {
            // The art's strength button is the energy one.
            GameHost.Tap("ButtonAddStrength");
            Tap(Shown<TipsWindowsUIController>().ConfirmButton);
            GameHost.RunUntil(() => GameClient.instance.playerContext.goldMoney == 5 && TaskManager.instance.FindTask("ItemUseNetTask") == null
                && Object.FindObjectsOfType<TipsWindowsUIController>().Length == 0);
        }

        [Fact]
        public void EnergyShortOfGoldPausesTheMainSceneForTheRecharge()
        {
            GameHost.StartToMainScene();
            GameHost.Server.AnswersOverlay = ShortOfGoldOverlay();
            try
            {
                UseAnEnergyItem();
                // With no item left to offer, a second tap shows a tips window with goldNumLabel,
                // and the test waits for that label.
                GameHost.Tap("ButtonAddStrength");
                GameHost.RunUntil(() => GameHost.Find("goldNumLabel") != null);
                Tap(Shown<TipsWindowsUIController>().ConfirmButton);
                // Confirming with only 5 gold opens the lack-of-money box, and its recharge button
                // leads to the recharge screen.
                Tap(Shown<LackMoneyMsgBoxUIController>().rechargeButton);
                var recharge = Shown<RechargeUIController>();
                // The MainSceneUITask must be Paused while the recharge screen shows. If no such
                // task exists, ?. yields null and the assert fails.
                Assert.Equal(TaskState.Paused, TaskManager.instance.FindTask("MainSceneUITask")?.state);
                Tap(recharge.MainUIButton);
                GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
            }
            finally
            {
                // The temporary file is deleted and the property cleared even when a step fails,
                // so later tests get the default answers.
                System.IO.File.Delete(GameHost.Server.AnswersOverlay);
                GameHost.Server.AnswersOverlay = null;
            }
        }

        /// <summary>
        /// Reaches the recharge screen twice, once from the game money supplement and once from the
        /// strength button. Each time it leaves by ReturnButton, which must land back on the main
        /// scene.
        /// </summary>
        [Fact]
        public void ShortOfGoldTheRechargeReturnsToTheMainScene()
        {
            GameHost.StartToMainScene();
            GameHost.Server.AnswersOverlay = ShortOfGoldOverlay();
            try
            {
                UseAnEnergyItem();
                GameHost.Tap("GameMoneyButton");
                // With 5 gold the supplement cannot be paid, so confirming it opens the
                // lack-of-money box.
                GameHost.Tap("ButtonZhaoCaiJinBaoConfirm");
                Tap(Shown<LackMoneyMsgBoxUIController>().rechargeButton);
                Tap(Shown<RechargeUIController>().ReturnButton);
                GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
                // The supplement window is still open after returning, so it is closed before the
                // second path starts.
                GameHost.Tap("ButtonZhaoCaiJinBaoClose");

                GameHost.Tap("ButtonAddStrength");
                GameHost.RunUntil(() => GameHost.Find("goldNumLabel") != null);
                Tap(Shown<TipsWindowsUIController>().ConfirmButton);
                Tap(Shown<LackMoneyMsgBoxUIController>().rechargeButton);
                Tap(Shown<RechargeUIController>().ReturnButton);
                GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
            }
            finally
            {
                // Same cleanup as in the test above: the temporary file is removed and
                // AnswersOverlay is cleared on every exit.
                System.IO.File.Delete(GameHost.Server.AnswersOverlay);
                GameHost.Server.AnswersOverlay = null;
            }
        }

        [Fact]
        public void GameMoneySupplementCountsTheUse()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("GameMoneyButton");
            GameHost.Tap("ButtonZhaoCaiJinBaoConfirm");
            // The count must go to exactly 1, which assumes no earlier use has been counted in the
            // shared game.
            GameHost.RunUntil(() => GameClient.instance.playerContext.GameMoneySupplementCount == 1);
            Assert.Equal("1000", GameHost.Label("LabelGetMoneyNoraml"));
            GameHost.Tap("ButtonZhaoCaiJinBaoClose");
        }

        [Fact]
        public void AnnouncementsShowAtLoginAndFromSettingsWithTheChosenOneRead()
        {
            GameHost.StartToMainScene();
            // GameHost.Login closed the one the main scene opened.
            Assert.False(GameClient.instance.playerContext.canShowAnnouncement);
            GameHost.Tap("SetupButton");
            var settings = Shown<SettingsUIController>();
            Tap(settings.AnnouncementButton);
            var announcement = Shown<AnnouncementUIController>();
            var items = Object.FindObjectsOfType<AnnouncementItemUIController>();
            // The list holds two announcements. The first one's content shows before any selection
            // is made.
            Assert.Equal(2, items.Length);
            Assert.Equal("The stand-in server is open.", announcement.ContentLabel.text);
            // Selecting the item titled Double rewards replaces the text of ContentLabel.
            Tap(items.First(item => item.TitleLabel.text == "Double rewards").SelectButton);
            Assert.Equal("Instances give double money this week.", announcement.ContentLabel.text);
            Tap(announcement.ConfirmButton);
            Tap(settings.MainUIButton);
        }

        [Fact]
        public void SettingsKeepTheMusicChoiceAndACouponShowsItsItems()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("SetupButton");
            var settings = Shown<SettingsUIController>();
            var music = GameHost.Find("AudioRoot").GetComponent<AudioSource>();
            // MusicToggleON flips the choice on each tap. The defaults passed to GetInt (1, then
            // 0) are the opposite of the expected value, so each assert fails if GameMusic was
            // never written.
            Tap(settings.MusicToggleON);
            Assert.Equal(0, PlayerPrefs.GetInt("GameMusic", 1));
            Assert.False(music.isPlaying);
            Tap(settings.MusicToggleON);
            Assert.Equal(1, PlayerPrefs.GetInt("GameMusic", 0));
            // The music starts again only over later frames, which is why RunUntil is used instead
            // of an immediate check.
            GameHost.RunUntil(() => music.isPlaying);

            Tap(settings.CouponButton);
            // A three-character code is refused: a tip with the length rule appears and no reward
            // window opens.
            settings.CouponInput.value = "ab1";
            Tap(settings.CouponCommitBotton);
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null);
            Assert.Equal("Enter a code of at least 6 letters or digits", GameHost.Label("TipsLabel"));
            Assert.Empty(Object.FindObjectsOfType<GetItemUIController>());

            Tap(settings.CouponButton);
            // An eight-character code is accepted. Its reward window is recognised by two
            // NameLabel labels reading Money and Experience Pill.
            settings.CouponInput.value = "GIFT2026";
            Tap(settings.CouponCommitBotton);
            GameHost.RunUntil(() => Object.FindObjectsOfType<UILabel>().Count(l => l.name == "NameLabel"
                && (l.text == "Money" || l.text == "Experience Pill")) == 2);
            CloseGetItem();
            Tap(settings.MainUIButton);
        }
    }
}
