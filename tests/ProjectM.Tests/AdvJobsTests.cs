/*
 * Drives the adventure, SF Express and treasure hunt screens end to end. Each test starts at the
 * main scene and taps through the UI with GameHost's helpers. It then waits with RunUntil for the
 * server's answers to land and checks both the widgets and the player context kept by
 * GameClient.instance. Where RunUntil is given a second argument, the wait limit is raised for the
 * slower steps, a road's outcome and a whole battle. Every test ends by tapping back to the main
 * scene and waiting for BJNameLable. One test sets Server.AnswersOverlay and clears it in a
 * finally block.
 */
using System.Linq;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, and these all drive the single
    /// GameClient.instance and its scene.
    /// </summary>
    [Collection("Game")]
    public class AdvJobsTests
    {
        /// <summary>
        /// The reward window shows its confirm button under one of three roots. Waiting until any
        /// of them is active, then tapping the first active one, closes the window whichever root
        /// it used.
        /// </summary>
        static void CloseGetItem()
        {
            var getItem = Shown<GetItemUIController>();
            var buttons = new[] { getItem.G1ItemRoot.ConfirmButton, getItem.G4ItemRoot.ConfirmButton, getItem.G8ItemRoot.ConfirmButton };
            GameHost.RunUntil(() => buttons.Any(button => button.gameObject.activeInHierarchy));
            Tap(buttons.First(button => button.gameObject.activeInHierarchy));
        }

        /// <summary>
        /// Opens the event through two taps on its unlockObj; the callers then read the event's
        /// screen with Shown.
        /// </summary>
        static void Enter(PVEEventItemController item)
        {
            Tap(item.unlockObj.transform);
            Tap(item.unlockObj.transform);
        }

        // PVE events hub -> adventure: start lists the roads, a chosen road's box is taken and its
        // reward shown; the context moves to the next point with the honour the server counts.
        [Fact]
        public void AdventureListsRoadsAndTakesTheChosenBox()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            Enter(Shown<PVEEventUIController>().adventureController);
            var adventure = Shown<AdventureUIController>();
            var incident = adventure.IncidentRoot;
            GameHost.RunUntil(() => incident.InitRoot.gameObject.activeInHierarchy);
            Tap(incident.InitRoot.StartAdventureButton);
            var roads = incident.SelectingPathRoot.PathButtonList;
            // Start lays out the roads, and exactly three active path buttons mark the choice
            // screen as ready.
            GameHost.RunUntil(() => roads.Count(road => road.gameObject.activeInHierarchy) == 3);

            Tap(roads[0].PathButton);
            // The first road's outcome comes back through the server, so this wait gets a larger
            // limit, 30, before the win root counts as shown.
            GameHost.RunUntil(() => incident.BattleWinRoot.gameObject.activeInHierarchy, 30);
            Tap(incident.BattleWinRoot.ContinueAdventureButton);
            var info = GameClient.instance.playerContext.clientAdventrueInfo;
            // Honour is read only once CurrentLevel reaches 2, so the value checked is the one set
            // by the answer to Continue.
            GameHost.RunUntil(() => info.CurrentLevel == 2);
            Assert.Equal(50, info.Honour);
            CloseGetItem();

            // The first mile's bonus box, reached, gives its items.
            var point = adventure.WayRoot.WayPointList[0].GetComponent<AdventureUISpecialWayPointController>();
            // GetComponent assumes the first way point is the special one with a box, and BoxState
            // must already be 1 before the tap.
            Assert.Equal(1, point.BoxState);
            Tap(point.unOpenedBoxSprite);
            GameHost.RunUntil(() => GameHost.Find("getButton") != null);
            GameHost.Tap("getButton");
            GameHost.RunUntil(() => info.BonusTaken == 2);
            // The reward must list exactly two items, Money and Experience Pill, among the labels
            // named NameLabel.
            GameHost.RunUntil(() => Object.FindObjectsOfType<UILabel>().Count(l => l.name == "NameLabel" && (l.text == "Money" || l.text == "Experience Pill")) == 2);
            CloseGetItem();
            Tap(adventure.CommonRoot.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        // A road into a fight: the battle is played to its result, the server's verify gives the
        // stars and honour the win screen counts, and the reward is taken.
        [Fact]
        public void AdventureFightIsPlayedAndVerified()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            Enter(Shown<PVEEventUIController>().adventureController);
            var incident = Shown<AdventureUIController>().IncidentRoot;
            GameHost.RunUntil(() => incident.InitRoot.gameObject.activeInHierarchy);
            Tap(incident.InitRoot.StartAdventureButton);
            var roads = incident.SelectingPathRoot.PathButtonList;
            GameHost.RunUntil(() => roads[1].gameObject.activeInHierarchy);
            Tap(roads[1].PathButton);
            // The second road leads to a fight, shown by PreparingFightRoot instead of the first
            // road's win root.
            GameHost.RunUntil(() => incident.PreparingFightRoot.gameObject.activeInHierarchy, 30);
            Tap(incident.PreparingFightRoot.StartBattleButton);

            // The battle plays out in full, so this wait gets the largest limit, 120. Find is
            // checked first so that Label is read only once the result's exp count exists, and
            // then it must read 20.
            GameHost.RunUntil(() => GameHost.Find("lblExpCount") != null && GameHost.Label("lblExpCount") == "20", 120);
            GameHost.RunUntil(() => GameHost.Find("buttonConfirm").GetComponent<UIButton>().isEnabled);
            GameHost.Tap("buttonConfirm");
            var adventure = Shown<AdventureUIController>();
            GameHost.RunUntil(() => adventure.IncidentRoot.BattleWinRoot.gameObject.activeInHierarchy);
            var info = GameClient.instance.playerContext.clientAdventrueInfo;
            // The server's verify has set three stars and 20 honour on the context by the time the
            // win root shows.
            Assert.Equal(3, info.FightStar);
            Assert.Equal(20, info.FightHonour);

            Tap(adventure.IncidentRoot.BattleWinRoot.ContinueAdventureButton);
            GameHost.RunUntil(() => info.FightStar == 0 && info.CurrentLevel == 2);
            CloseGetItem();
            Tap(adventure.CommonRoot.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        // PVE events hub -> SF Express: the slots show; a locked slot is refused; a free slot lists
        // the tasks and refreshes them; a finished slot's reward is taken and the slot freed.
        [Fact]
        public void SFExpressListsTasksRefreshesAndTakesASlotReward()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVEExButton");
            Enter(Shown<PVEEventUIController>().SFExpressageController);
            var slots = Shown<SFTaskStartRootUIController>().TaskSlotCtrlList;
            var context = GameClient.instance.playerContext.SFExpressCtx;
            // Slot 2 is the locked one tapped next, so its info must be loaded first.
            GameHost.RunUntil(() => slots[2].SfExpressTaskSlotInfo != null);

            Tap(slots[2].StartButton);
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null);
            Assert.DoesNotContain(Object.FindObjectsOfType<SFTaskSelectRootUIController>(), root => root.gameObject.activeInHierarchy);

            Tap(slots[0].StartButton);
            var select = Shown<SFTaskSelectRootUIController>();
            // The select root can exist before it shows, so the wait needs both its activity and
            // three active task items.
            GameHost.RunUntil(() => select.gameObject.activeInHierarchy && select.TaskItemList.Count(t => t.gameObject.activeInHierarchy) == 3);
            Assert.Equal("Guard the Salt Cart", select.TaskItemList[0].TaskNameLabel.text);
            Tap(select.RefreshButton);
            GameHost.RunUntil(() => select.TaskItemList[0].TaskNameLabel.text == "Letters to the Border");
            Assert.Equal("0", select.FreeRefreshCountLabel.text);

            // A task's detail leads to the card pick: the escort sets off with the chosen card.
            Tap(select.TaskItemList[0].DetailButton);
            Tap(Shown<SFTaskDetailRootUIController>().AcceptButton);
            CardListItemUIController card = null;
            // card is assigned inside the predicate, so the matching item is kept once the wait
            // ends: card 4 with its select button shown.
            GameHost.RunUntil(() => (card = Object.FindObjectsOfType<CardListItemUIController>()
                .FirstOrDefault(c => c.CardInstanceId == 4 && c.SelectButton.gameObject.activeInHierarchy)) != null);
            Tap(card.SelectButton);
            Tap(Shown<CardListUIController>().SFStartButton);
            Tap(Shown<TipsWindowsUIController>().ConfirmButton);
            // State 2 on slot 0 marks the escort as set off, and card 4 is then flagged as being
            // in SF Express.
            GameHost.RunUntil(() => context.SFExpressTaskSlotInfoList[0].State == 2);
            Assert.True(GameClient.instance.playerContext.GetClientCardInfoById(4).IsInSFExpress);

            var screen = Shown<SFExpressageUIController>();
            // The slot list is read again from the start root shown now, not kept from before the
            // card pick.
            slots = Shown<SFTaskStartRootUIController>().TaskSlotCtrlList;
            GameHost.RunUntil(() => slots[1].AwardButton.gameObject.activeInHierarchy);
            Tap(slots[1].AwardButton);
            Tap(Shown<SFTaskAwardRootUIController>().GetButton);
            // Taking the reward sets slot 1's state to 1 and opens the reward window closed next.
            GameHost.RunUntil(() => context.SFExpressTaskSlotInfoList[1].State == 1);
            CloseGetItem();
            Tap(screen.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        // Activities hub -> treasure hunt tab -> begin: the board shows the server's squares; a
        // step eats a ration and moves on; the free refresh lays a new board; today's finds list.
        [Fact]
        public void TreasureHuntMovesRefreshesAndListsTheFinds()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("ActivityButton");
            var hub = Shown<GameActivityUIController>();
            Tap(hub.TreasureHuntTabItem);
            // The null check comes first, so activeInHierarchy is read only once the tab has
            // created TreasureHuntUICtrl.
            GameHost.RunUntil(() => hub.TreasureHuntUICtrl != null && hub.TreasureHuntUICtrl.gameObject.activeInHierarchy);
            Tap(hub.TreasureHuntUICtrl.BeginButton);
            var board = Shown<TreasureHuntUIController>();
            var hunt = GameClient.instance.playerContext.treasureHuntContext;
            // The board is ready when square 1 has its config. Squares 1 and 3 must then carry the
            // server's Silver and Lucky Star.
            GameHost.RunUntil(() => board.StepCtrlList[1].StepConfInfo != null);
            Assert.Equal("Silver", board.StepCtrlList[1].StepConfInfo.Name);
            Assert.Equal("Lucky Star", board.StepCtrlList[3].StepConfInfo.Name);

            Tap(board.AdvanceButton);
            GameHost.RunUntil(() => hunt.CurrentStep == 1);
            Assert.Equal(2, hunt.CurrentFood);

            CloseGetItem();
            Tap(board.RefreshButton);
            Tap(Shown<TipsWindowsUIController>().ConfirmButton);
            // After the confirmed refresh, square 1 of the new board is Gold and no free refresh
            // is left.
            GameHost.RunUntil(() => board.StepCtrlList[1].StepConfInfo.Name == "Gold");
            Assert.Equal(0, hunt.FreeRefreshNumLeft);

            Tap(board.TodayCollectButton);
            GameHost.RunUntil(() => Object.FindObjectsOfType<GiftPreviewItemUIController>().Length == 3);
            Tap(Shown<GiftPreviewUIController>().CloseButton);
            Tap(board.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
            // A trip's honour is spent on a buff (one it can't afford is refused); the ended trip
        // restarts with one of the day's refreshes.
        [Fact]
        public void AdventureExchangesHonourAndRestartsTheEndedTrip()
        {
            GameHost.StartToMainScene();
            // With this file's answers as the overlay, the adventure opens straight on the honour
            // buf choice rather than the start, as the wait below expects.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "AdventureEnd.json");
            // The finally block clears the overlay even when an assertion fails, so later tests
            // get the usual answers.
            try
            {
                GameHost.Tap("PVEExButton");
                Enter(Shown<PVEEventUIController>().adventureController);
                var incident = Shown<AdventureUIController>().IncidentRoot;
                var bufs = incident.SelectingHonourBufRoot;
                GameHost.RunUntil(() => bufs.gameObject.activeInHierarchy && bufs.HonourBufRoot2.gameObject.activeInHierarchy);
                var info = GameClient.instance.playerContext.clientAdventrueInfo;

                Tap(bufs.HonourBufRoot1.SelectingHonourBufButton);
                GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null && GameHost.Label("TipsLabel") == "Not enough honour");
                Assert.Equal(15, info.Honour);

                Tap(bufs.HonourBufRoot2.SelectingHonourBufButton);
                GameHost.RunUntil(() => incident.ActivityWinRoot.gameObject.activeInHierarchy);
                Assert.Equal(5, info.Honour);
                // The affordable buf costs 10, taking honour from 15 to 5, and it is recorded as
                // buf 1.
                Assert.Equal(new[] { 1 }, info.HonourBufList);

                Tap(incident.ActivityWinRoot.RestartAdventureButton);
                GameHost.RunUntil(() => incident.InitRoot.gameObject.activeInHierarchy);
                // Restarting uses the day's refresh, which leaves 0 refreshes and 0 honour.
                Assert.Equal(0, info.RefreshCountLeftNum);
                Assert.Equal(0, info.Honour);
                Tap(Shown<AdventureUIController>().CommonRoot.MainUIButton);
                GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
        }

        // Free refreshes used up, the next one costs gold: the VIP row's price and count show,
        // and the confirmed refresh is the paid one.
        [Fact]
        public void TreasureHuntGoldRefreshShowsTheVipPriceAndPays()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("ActivityButton");
            var hub = Shown<GameActivityUIController>();
            Tap(hub.TreasureHuntTabItem);
            GameHost.RunUntil(() => hub.TreasureHuntUICtrl != null && hub.TreasureHuntUICtrl.gameObject.activeInHierarchy);
            Tap(hub.TreasureHuntUICtrl.BeginButton);
            var board = Shown<TreasureHuntUIController>();
            var hunt = GameClient.instance.playerContext.treasureHuntContext;
            GameHost.RunUntil(() => board.StepCtrlList[1].StepConfInfo != null);
            Tap(board.RefreshButton);
            Tap(Shown<TipsWindowsUIController>().ConfirmButton);
            // The first refresh spends the free one. With FreeRefreshNumLeft at 0, the next
            // refresh asks for gold.
            GameHost.RunUntil(() => hunt.FreeRefreshNumLeft == 0);

            Tap(board.RefreshButton);
            var tips = Shown<TipsWindowsUIController>();
            GameHost.RunUntil(() => tips.TreasureHuntGoldUIConfirm.activeInHierarchy);
            // The labels carry NGUI colour tags: the price 10 is in yellow, and the gold refresh
            // count 0 of 4 is in green.
            Assert.Equal("[FFFF00]10", tips.TreasureHuntNeedGoldLabel.text);
            Assert.Equal("[00FF00]0/4", tips.TreasureHuntGoldRefreshCountLabel.text);
            Tap(tips.ConfirmButton);
            GameHost.RunUntil(() => hunt.GoldRefreshNum == 1);
            Tap(board.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
    }
}
