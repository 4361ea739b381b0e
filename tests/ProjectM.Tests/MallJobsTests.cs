/*
 * Plays the mall, recharge, sign-in, shop and activity screens from the main scene against the
 * game server run by GameHost, tapping widgets and running frames until the expected screen or
 * player-context value appears. Each test first calls StartToMainScene, which boots the game once
 * and afterwards logs in again, so every test starts from the player the server holds; the
 * asserted numbers such as 800 gold and VIP 1 rest on that. Tests that switch the server's
 * answers, through AnswersOverlay or the static RechargePaid flag, reset them in finally blocks,
 * because the whole collection shares one game and one server.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// The mall, recharge, sign-in, shops and activities, played from the main scene.
    /// </summary>
    [Collection("Game")]
    public class MallJobsTests
    {

        /// <summary>
        /// Waits until an object of that name is found, failing after RunUntil's default 20
        /// seconds, then sends it OnClick and runs one frame through GameHost.Tap.
        /// </summary>
        static void TapShown(string name)
        {
            GameHost.RunUntil(() => GameHost.Find(name) != null);
            GameHost.Tap(name);
        }

        /// <summary>
        /// Returns the first GetItemUIController whose parent layout is named from GetItemUIPrefab,
        /// or null when none is shown; controllers under other layouts are ignored.
        /// </summary>
        static GetItemUIController GetItemShown()
        {
            return Object.FindObjectsOfType<GetItemUIController>().FirstOrDefault(c => c.GetComponentInParent<QuaterexLayoutDesc>().name.StartsWith("GetItemUIPrefab"));
        }

        /// <summary>
        /// Waits for the dialog to disappear after its confirm, so a later GetItemShown or
        /// CloseGetItem does not find the dialog that was just closed.
        /// </summary>
        static void CloseGetItem()
        {
            GameHost.RunUntil(() => GetItemShown() != null);
            Tap(GetItemShown().G1ItemRoot.ConfirmButton);
            GameHost.RunUntil(() => GetItemShown() == null);
        }

        /// <summary>
        /// Only waits for the mall button as the sign that the main scene shows again; unlike
        /// GameHost's method of the same name, it neither returns to the login nor logs in.
        /// </summary>
        static void BackToMainScene()
        {
            GameHost.RunUntil(() => GameHost.Find("MallButton") != null);
        }

        /// <summary>
        /// Waits until at least count objects of the type exist, then returns all of them as found
        /// after the wait, so the array may hold more than count; callers filter by
        /// activeInHierarchy or by ids.
        /// </summary>
        static T[] Shown<T>(int count) where T : Object
        {
            GameHost.RunUntil(() => Object.FindObjectsOfType<T>().Length >= count);
            return Object.FindObjectsOfType<T>();
        }

        /// <summary>
        /// Buys mall item 1 and waits for the server's answer to raise its TodayBuyCount to 1. It
        /// then tries item 4, which the player cannot afford, and expects the lack-of-money box.
        /// </summary>
        [Fact]
        public void MallBuysAnItemAndPromptsWhenGoldIsShort()
        {
            GameHost.StartToMainScene();
            TapShown("MallButton");
            TapShown("ItemButton");
            var items = Shown<MallListItemUIController>(4);
            Tap(items.First(i => i.MallItemInfo.MallItemID == 1).MallBuyButton);
            TapShown("ConfirmButton");
            var playerContext = GameClient.instance.playerContext;
            GameHost.RunUntil(() => playerContext.MallItemList.First(i => i.MallItemID == 1).TodayBuyCount == 1);

            // The money pouch costs 2000 gold; the player has 800.
            items = Shown<MallListItemUIController>(4);
            Tap(items.First(i => i.MallItemInfo.MallItemID == 4).MallBuyButton);
            TapShown("ConfirmButton");
            Shown<LackMoneyMsgBoxUIController>(1);
            // Gold still at 800 shows that no purchase went through for the refused item.
            Assert.Equal(800, playerContext.goldMoney);
            Tap(Object.FindObjectOfType<LackMoneyMsgBoxUIController>().cancelButton);
            TapShown("MainUIButton");
            BackToMainScene();
        }

        [Fact]
        public void MallGachaRevealsTheDrawnCard()
        {
            GameHost.StartToMainScene();
            TapShown("MallButton");
            var mall = Shown<MallUIController>(1)[0];
            // Draws once with the common gacha, then steps through the cut scene: first part, a
            // sideways drag, the card's name, a tap on the card panel and the confirm.
            Tap(mall.CommonGachaRootCtrl.GachaButton);
            GameHost.RunUntil(() => mall.CutSceneCtrl.ResumeA.activeInHierarchy);
            // Read once the cut scene has started, when the draw has already counted: 4 common
            // draws remain.
            Assert.Equal(4, GameClient.instance.playerContext.MallInfo.GachaCountLeft);
            var cutScene = mall.CutSceneCtrl;
            GameHost.RunUntil(() => !cutScene.ResumeA.activeInHierarchy);
            // A 100-unit rightward drag sent as OnDrag to the second part acts as the swipe that
            // reveals the card. It is sent only after the first part has hidden.
            cutScene.ResumeB.SendMessage("OnDrag", new Vector2(100f, 0f), SendMessageOptions.DontRequireReceiver);
            GameHost.RunUntil(() => cutScene.characterName.text == "Bao Er");
            // Tapping the card panel's collider leads to the single-draw result panel, whose
            // confirm button closes the cut scene.
            Tap(cutScene.CardPanelCollider.transform);
            GameHost.RunUntil(() => cutScene.OneGachaGetCtrl.gameObject.activeInHierarchy);
            Tap(cutScene.OneGetConfirmButton);
            Tap(mall.MainUIButton);
            BackToMainScene();
        }

        /// <summary>
        /// Buys a ten-card draw with the gold the overlay answer gives, then checks that ten
        /// distinct cards are introduced one after another and all join the player's cards.
        /// </summary>
        [Fact]
        public void MallTenDrawShowsItsTenCardsInTurn()
        {
            GameHost.StartToMainScene();
            // The player holds 3000 gold when the mall opens; a ten-card draw costs 2500.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "MallGold.json");
            // The overlay is cleared in finally even when an assertion fails, so later tests get
            // the server's default answers.
            try
            {
                TapShown("MallButton");
                var mall = Shown<MallUIController>(1)[0];
                var playerContext = GameClient.instance.playerContext;
                // Waiting for 3000 makes sure the overlay's answer reached the player context
                // before the draw is bought.
                GameHost.RunUntil(() => playerContext.goldMoney == 3000);
                Tap(mall.SuperRareGachaRootCtrl.GachaButton);
                Tap(mall.btnSuperRareGachaTenGet);
                var cutScene = mall.CutSceneCtrl;
                // Both conditions together mark the point where the first advanced part has ended
                // and the second waits for the drag.
                GameHost.RunUntil(() => cutScene.AdvancedResumeB.activeInHierarchy && !cutScene.AdvancedResumeA.activeInHierarchy);
                cutScene.AdvancedResumeB.SendMessage("OnDrag", new Vector2(100f, 0f), SendMessageOptions.DontRequireReceiver);
                var shown = new List<string>();
                // Allows 30 seconds instead of the default 20. On each frame it records the
                // introduced card's name once and stops when the ten-card result panel shows, so a
                // count of 10 needs ten different names.
                GameHost.RunUntil(() =>
                {
                    if (cutScene.HeroIntroduceGroup.activeInHierarchy && cutScene.characterName.text != "" && !shown.Contains(cutScene.characterName.text))
                        shown.Add(cutScene.characterName.text);
                    return cutScene.TenGachaGetCtrl.activeInHierarchy;
                }, 30);
                Assert.Equal(10, shown.Count);
                // The tenth slot of the result panel carries the draw's last card.
                Assert.Equal("Feng Yi", cutScene.CardSprite10.CardNameLabel.text);
                // Ids 201 to 210, from Enumerable.Range(201, 10), are the ten new cards the answer
                // added to the player context.
                Assert.All(Enumerable.Range(201, 10), id => Assert.NotNull(playerContext.GetClientCardInfoById((ulong)id)));
                Tap(cutScene.TenGetConfirmButton);
                // The confirm closes the cut scene and brings back the gacha root before the mall
                // is left.
                GameHost.RunUntil(() => mall.GachaRoot.activeInHierarchy && !cutScene.gameObject.activeInHierarchy);
                Tap(mall.MainUIButton);
                BackToMainScene();
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
        }

        /// <summary>
        /// Taps recharge slot 1 twice: with RechargePaid false the server refuses and gold 800 and
        /// VIP 1 stay, and with it true the recharge dialog reports success and VIP rises to 2.
        /// </summary>
        [Fact]
        public void RechargeIsAnsweredUnpaidAndVipPrivilegesAreListed()
        {
            GameHost.StartToMainScene();
            TapShown("GoldMoneyButton");
            RechargeInfoUIController slot = null;
            GameHost.RunUntil(() => (slot = Object.FindObjectsOfType<RechargeInfoUIController>()
                .FirstOrDefault(s => s.ConfRechargeInfo != null && s.ConfRechargeInfo.ID == 1)) != null);
            // RechargePaid is static and false unless a test sets it, so this checks that no
            // earlier test left it on.
            Assert.False(GameServerStandIn.RechargePaid);
            Tap(slot.PriceButton);
            GameHost.RunUntil(() => Object.FindObjectsOfType<TipsBoxUIController>().Any(t => t.TipsLabel.text == "The recharge was not paid."));
            var playerContext = GameClient.instance.playerContext;
            Assert.Equal(800, playerContext.goldMoney);
            Assert.Equal(1, playerContext.VIPLevel);
            Assert.Equal("1", GameHost.Label("CurrentVipLabel"));

            // Paid by the test's own switch, the recharge's dialog says so and its ConfirmButton closes it.
            GameServerStandIn.RechargePaid = true;
            // The flag is reset in finally right after the answer arrives; being static, it would
            // otherwise make every later recharge in the process paid.
            try
            {
                Tap(slot.PriceButton);
                GameHost.RunUntil(() => GameHost.Find("RechargeInfoLabel") != null);
            }
            finally
            {
                GameServerStandIn.RechargePaid = false;
            }
            Assert.Equal("Recharged.", GameHost.Label("RechargeInfoLabel"));
            // One paid recharge of slot 1 takes VIP from 1 to 2.
            Assert.Equal(2, playerContext.VIPLevel);
            GameHost.Tap("ConfirmButton");
            // Waiting for the label to disappear makes sure the dialog has closed before the VIP
            // window button is tapped.
            GameHost.RunUntil(() => GameHost.Find("RechargeInfoLabel") == null);

            TapShown("CheckVIPWndButton");
            // The VIP window lists at least six privilege rows.
            Assert.True(Shown<VipPrivilegeUIController>(6).Length >= 6);
            TapShown("MainUIButton");
            BackToMainScene();
        }

        [Fact]
        public void ActivityHubShowsTodaysMealsAndTakesTheVipProfitGift()
        {
            GameHost.StartToMainScene();
            TapShown("ActivityButton");
            var hub = Shown<GameActivityUIController>(1)[0];
            // The server says lunch was eaten today: the meal tab shows it so, whatever the hour.
            GameHost.RunUntil(() => hub.MesshallUICtrl.LunchState == GameActivityMesshallUIController.MealState.Eated);
            // Only lunch starts as eaten; supper must not be eaten already, or the wait below
            // would pass without the request.
            Assert.NotEqual(GameActivityMesshallUIController.MealState.Eated, hub.MesshallUICtrl.SupperState);
            // The tab asks supper from 18:00 on (the hour is the clock's): the server's answer marks it eaten.
            var playerContext = GameClient.instance.playerContext;
            // The request is made on the player context directly, not through the tab, and the
            // wait is on IsSupperFinished.
            playerContext.OnMesshallHaveMealReq(false);
            GameHost.RunUntil(() => playerContext.IsSupperFinished);
            TapShown("VIPProfitTabItem");
            // The tab's money label reads 800 once its data has arrived.
            GameHost.RunUntil(() => hub.VIPProfitUICtrl.MoneyNumberLabel.text == "800");
            var gifts = Shown<GameActivityVIPProfitUIItemController>(7);
            // Taps the first get button shown among the seven gift rows; the wait below expects
            // that to be the first entry of VIPProfitGiftList, with today's reward marked taken.
            Tap(gifts.Select(g => g.GetButton).First(b => b.gameObject.activeInHierarchy));
            GameHost.RunUntil(() => playerContext.VIPProfitGiftList[0].IsTaken && playerContext.HasTakeTodayVIPProfitReward);
            CloseGetItem();
            TapShown("MainSceneButton");
            BackToMainScene();
        }

        /// <summary>
        /// Visits each activity tab in turn and checks which rows it lists and which can be
        /// claimed, claiming only the reachable ones and refusing the rest with the string table's
        /// tip.
        /// </summary>
        [Fact]
        public void ActivityTabsListTheirRowsAndClaimOnlyWhatIsReached()
        {
            GameHost.StartToMainScene();
            // The mall's info tells that nothing was ever recharged: the first-recharge button shows.
            TapShown("MallButton");
            // Waiting for the mall controller gives the mall's info time to arrive before the
            // return, and that info decides whether the first-recharge button shows.
            Shown<MallUIController>(1);
            TapShown("MainUIButton");
            TapShown("FirstRechargeButton");
            var hub = Shown<GameActivityUIController>(1)[0];
            var playerContext = GameClient.instance.playerContext;
            // The first-recharge tab opens on its three gifts.
            GameHost.RunUntil(() => hub.FirstRechargeUICtrl != null && hub.FirstRechargeUICtrl.giftItemController03.NumberValueLabel.text == "2");
            Assert.Equal("100", hub.FirstRechargeUICtrl.giftItemController01.NumberValueLabel.text);

            // 300 gold spent reaches the 100 box, not the 500 one.
            TapShown("CumulativeConsumeTabItem");
            // Inactive rows are left out; exactly two rows show, and only one of them can be
            // claimed.
            var consume = Shown<CumulativeConsumeRewardItemUIController>(2).Where(r => r.gameObject.activeInHierarchy).ToList();
            Assert.Equal(2, consume.Count);
            Assert.Single(consume, r => r.canGetButton.gameObject.activeInHierarchy);
            Tap(consume.First(r => r.canGetButton.gameObject.activeInHierarchy).canGetButton);
            // State 1 in the first entry of ActivityGiftBoxStateList marks the reached box as
            // taken.
            GameHost.RunUntil(() => playerContext.ConsumeActivityCtx.ActivityGiftBoxStateList[0] == 1);
            CloseGetItem();

            // Nothing recharged: the recharge tabs list their boxes, none claimable.
            TapShown("AccumulatedRechargeTabItem");
            var boxes = Shown<AccumulatedRechargeRewardItemUIController>(2).Where(r => r.gameObject.activeInHierarchy).ToList();
            Assert.Equal(2, boxes.Count);
            // Each row shows its not-claimable marker; in the daily tab the field is named
            // NotCanGetButton.
            Assert.All(boxes, r => Assert.True(r.notCanGetButton.activeInHierarchy));
            TapShown("DailyRechargeTabItem");
            var daily = Shown<DailyRechargeRewardItemUIController>(2).Where(r => r.gameObject.activeInHierarchy).ToList();
            Assert.Equal(2, daily.Count);
            Assert.All(daily, r => Assert.True(r.NotCanGetButton.activeInHierarchy));

            // Level 12 takes the level-5 profit; the level-15 one is refused.
            TapShown("BiaoJuProfitTabItem");
            // Rows without ProfitData are skipped; three profits show, among them the level-5 and
            // level-15 ones.
            var profits = Shown<GameActivityBiaoJuProfitItemController>(3).Where(r => r.ProfitData != null).ToList();
            Assert.Equal(3, profits.Count);
            Tap(profits.First(r => r.ProfitData.NeedLevel == 15).GetButton);
            // The refusal tip is compared with the BiaoJuProfitGetLevelNotEnough text from the
            // game's own loader, so it follows the shipped tables.
            GameHost.RunUntil(() => Object.FindObjectsOfType<TipsBoxUIController>().Any(t => t.TipsLabel.text
                == Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("BiaoJuProfitGetLevelNotEnough").Value));
            Tap(profits.First(r => r.ProfitData.NeedLevel == 5).GetButton);
            // isGotReward on the level-5 row turns true once the server has answered.
            GameHost.RunUntil(() => profits.First(r => r.ProfitData.NeedLevel == 5).isGotReward);
            CloseGetItem();

            // The team's fight power reaches both gifts; the one taken is marked taken.
            TapShown("FightPowerGiftTabItem");
            var powerGifts = Shown<FightPowerGiftItemUIController>(2).Where(r => r.gameObject.activeInHierarchy).ToList();
            Assert.Equal(2, powerGifts.Count);
            // The first claimable gift is taken, and afterwards exactly one FightPowerGiftInfo has
            // State 1.
            Tap(powerGifts.First(r => r.CanGetButton.gameObject.activeInHierarchy).CanGetButton);
            GameHost.RunUntil(() => playerContext.FightPowerGiftInfoList.Count(g => g.State == 1) == 1);
            CloseGetItem();

            // A score of 150 opens the first score box of the time-limited gacha.
            TapShown("TimeLimitedGachaTabItem");
            GameHost.RunUntil(() => hub.TimeLimitedGachaUICtrl != null);
            var box = hub.TimeLimitedGachaUICtrl.TLGBonusBoxCtrl01;
            // Taps whichever of the three box sprites is shown, since which one shows depends on
            // the box's state.
            Tap(new[] { box.emptyBoxSprite, box.openedBoxSprite, box.unOpenedBoxSprite }.First(b => b.gameObject.activeInHierarchy));
            MonoBehaviour reward = null;
            // The reward panel's controller is matched by type name, and its getButton field is
            // read by reflection and cast to UIButton. GetField with a bare name finds only public
            // fields.
            GameHost.RunUntil(() => (reward = Object.FindObjectsOfType<MonoBehaviour>()
                .FirstOrDefault(c => c.GetType().Name == "PveInstanceLevelsBoxRewardUIController")) != null);
            Tap((UIButton)reward.GetType().GetField("getButton").GetValue(reward));
            CloseGetItem();
            // Two ranking rows score above 100.
            Assert.Equal(2, playerContext.TimeLimitedGachaRankList.Count(r => r.Score > 100));
            // The refreshed ranking keeps its rows; the free draw shows its card, now the player's, and the new score.
            Tap(hub.TimeLimitedGachaUICtrl.TLGRefreshButton);
            // After the refresh the ranking holds four rows.
            GameHost.RunUntil(() => playerContext.TimeLimitedGachaRankList.Count == 4);
            Tap(hub.TimeLimitedGachaUICtrl.buttonSuperRareGachaOneGet);
            var cutScene = hub.TimeLimitedGachaUICtrl.CutSceneCtrl;
            GameHost.RunUntil(() => cutScene.AdvancedResumeB.activeInHierarchy && !cutScene.AdvancedResumeA.activeInHierarchy);
            cutScene.AdvancedResumeB.SendMessage("OnDrag", new Vector2(100f, 0f), SendMessageOptions.DontRequireReceiver);
            GameHost.RunUntil(() => cutScene.characterName.text == "Shi Tou");
            // Card 301 joins the player's cards and the score becomes 160, 10 more than the 150
            // that opened the first box.
            Assert.NotNull(playerContext.GetClientCardInfoById(301));
            Assert.Equal(160, playerContext.TimeLimitedPlayerScore);
            Tap(cutScene.CardPanelCollider.transform);
            GameHost.RunUntil(() => cutScene.OneGachaGetCtrl.gameObject.activeInHierarchy);
            Tap(cutScene.OneGetConfirmButton);

            // The world's three reminders list with their texts.
            TapShown("RemindActivityTabItem");
            // Counts reminder rows whose message starts with Event:, three in all.
            GameHost.RunUntil(() => Object.FindObjectsOfType<GameActivityActivityRemindUIItemController>().Count(r => r.MessageLabel.text.StartsWith("Event:")) == 3);

            TapShown("ShortTermRechargeTabItem");
            // Rows are counted only under the short-term recharge tab, so rows of the same
            // controller type in the accumulated-recharge tab are not included.
            GameHost.RunUntil(() => hub.ShortTermRechargeUICtrl != null && hub.ShortTermRechargeUICtrl.GetComponentsInChildren<AccumulatedRechargeRewardItemUIController>().Length == 2);
            Assert.All(hub.ShortTermRechargeUICtrl.GetComponentsInChildren<AccumulatedRechargeRewardItemUIController>(), r => Assert.True(r.notCanGetButton.activeInHierarchy));

            // No month card bought: the daily bonus is refused with the purchase tip.
            TapShown("MonthVIPTabItem");
            Tap(hub.MonthVIPUICtrl.buttonMonthVIPGetBonus);
            GameHost.RunUntil(() => Object.FindObjectsOfType<TipsBoxUIController>().Any(t => t.TipsLabel.text
                == Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_PurchaseMonthCard").Value));

            TapShown("MysteryBussinessmanTabItem");
            GameHost.RunUntil(() => hub.MysteryBussinessmanUICtrl != null);
            // Entering the merchant's shop and using its return button must bring the hub's
            // merchant tab back.
            Tap(hub.MysteryBussinessmanUICtrl.EnterButton);
            var shopList = Shown<ShopListUIController>(1)[0];
            GameHost.RunUntil(() => shopList.MysterBussinessmanReturnButton.gameObject.activeInHierarchy);
            Tap(shopList.MysterBussinessmanReturnButton);
            GameHost.RunUntil(() => hub.MysteryBussinessmanUICtrl.gameObject.activeInHierarchy);
            TapShown("MainSceneButton");
            BackToMainScene();
        }

        /// <summary>
        /// Exchanges a PVP credit shop item, then lets a sweep summon the merchant. Raises VIP to 3
        /// with a paid recharge so he can be kept for good, buys from his shop and refreshes it for
        /// gold.
        /// </summary>
        [Fact]
        public void PvpCreditBuyThenASweepMeetsTheMysteryMerchantWhoseShopSells()
        {
            GameHost.StartToMainScene();
            // A buy in the PVP credit shop first: the same shop screen then serves the merchant.
            TapShown("PVPButton");
            TapShown("buttonUnselectedTabExchange");
            // The active row for credit shop item 1 is exchanged; its count in
            // PvpCreditShopItemList rising to 1 shows that the server accepted.
            Tap(Shown<EquipKongfuItemExchangeListItemUIController>(2).First(r => r.gameObject.activeInHierarchy && r.ShopItemInfo.ShopItemId == 1).ExchangeButton);
            TapShown("ConfirmButton");
            GameHost.RunUntil(() => GameClient.instance.playerContext.PvpCreditShopItemList.First(i => i.ShopItemId == 1).TodayExchangeCount == 1);
            CloseGetItem();
            TapShown("MainUIButton");
            BackToMainScene();
            // From here the server answers from MysteryBussinessman.json until the finally block
            // clears the overlay, even on failure.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "MysteryBussinessman.json");
            try
            {
                // The sweep's answer tells that the merchant came: his notice opens his tab, his shop lists and sells.
                TapShown("PVEButton");
                TapShown("EnterChapterButton");
                // The first level's entry in the chapter is found by its instantiated name.
                TapShown("FirstLevelGameObject(Clone)");
                TapShown("SweepOneButton");
                Tap(Shown<GameActivityMysteryBussinessmanIntoUIController>(1)[0].IntoButton);
                var hub = Shown<GameActivityUIController>(1)[0];
                GameHost.RunUntil(() => hub.MysteryBussinessmanUICtrl != null && hub.MysteryBussinessmanUICtrl.gameObject.activeInHierarchy);
                // Summoning him for good needs VIP 3: the VIP 1 player is refused.
                Tap(hub.MysteryBussinessmanUICtrl.ForeverButton);
                TapShown("ConfirmButton");
                GameHost.RunUntil(() => Object.FindObjectsOfType<TipsBoxUIController>().Any(t => t.TipsLabel.text == "Summoning the merchant for good needs VIP level 3"));
                // The 1980 gold pack, paid by the test's own switch, lifts the player to VIP 3; back on the
                // merchant's tab, his summon (500 of the player's 800 gold) keeps him for good.
                TapShown("MainSceneButton");
                TapShown("GoldMoneyButton");
                RechargeInfoUIController pack = null;
                // The pack is picked by ConfRechargeInfo ID 4.
                GameHost.RunUntil(() => (pack = Object.FindObjectsOfType<RechargeInfoUIController>()
                    .FirstOrDefault(s => s.ConfRechargeInfo != null && s.ConfRechargeInfo.ID == 4)) != null);
                var playerContext = GameClient.instance.playerContext;
                // Switched on only around this tap and reset in finally, as in the recharge test.
                GameServerStandIn.RechargePaid = true;
                try
                {
                    Tap(pack.PriceButton);
                    GameHost.RunUntil(() => playerContext.VIPLevel == 3);
                }
                finally
                {
                    GameServerStandIn.RechargePaid = false;
                }
                TapShown("ConfirmButton");
                TapShown("MainUIButton");
                TapShown("ActivityButton");
                TapShown("MysteryBussinessmanTabItem");
                // The summon price of 500 and the unchanged 800 gold are both awaited, so the tab
                // shows current data before the summon is confirmed.
                GameHost.RunUntil(() => hub.MysteryBussinessmanUICtrl.ForeverMoneyLabel.text == "500" && playerContext.goldMoney == 800);
                Tap(hub.MysteryBussinessmanUICtrl.ForeverButton);
                TapShown("ConfirmButton");
                // A LeaveTime of DateTime.MaxValue means the merchant no longer leaves. The summon
                // button and the time-out label hide, and the second tips label shows.
                GameHost.RunUntil(() => playerContext.MysteryBussinessmanCtx.LeaveTime == System.DateTime.MaxValue
                    && !hub.MysteryBussinessmanUICtrl.ForeverButton.gameObject.activeInHierarchy);
                Assert.False(hub.MysteryBussinessmanUICtrl.TimeOutLabel.gameObject.activeInHierarchy);
                Assert.True(hub.MysteryBussinessmanUICtrl.TipsLabel02.gameObject.activeInHierarchy);
                Tap(hub.MysteryBussinessmanUICtrl.EnterButton);
                // Four active rows show in his shop. Item 2 is exchanged, its count rises to 1,
                // and Whetstone is looked for among the reward dialog's labels.
                var rows = Shown<EquipKongfuItemExchangeListItemUIController>(4).Where(r => r.gameObject.activeInHierarchy).ToList();
                Assert.Equal(4, rows.Count);
                Tap(rows.First(r => r.ShopItemInfo.ShopItemId == 2).ExchangeButton);
                GameHost.RunUntil(() => playerContext.MysteryBussinessmanShopItemList.First(i => i.ShopItemId == 2).TodayExchangeCount == 1);
                GameHost.RunUntil(() => GetItemShown() != null && GetItemShown().GetComponentsInChildren<UILabel>().Any(l => l.text == "Whetstone"));
                CloseGetItem();

                // No free refresh is left: the gold refresh, once confirmed, lists his new wares (the shop
                // knows a newer list by its server-time stamp, which moves once a second).
                GameHost.RunUntil(() => playerContext.CurrentServerTime > playerContext.LastMysteryBussinessmanShopListUpdateTime);
                Tap(Shown<ShopListUIController>(1)[0].MysterBussinessmanRefreshButton);
                TapShown("ConfirmButton");
                GameHost.RunUntil(() => Object.FindObjectsOfType<EquipKongfuItemExchangeListItemUIController>().Count(r => r.gameObject.activeInHierarchy) == 2);
                // The refreshed list holds ids 5, 3 and 1 in that order, while two rows show as
                // active.
                Assert.Equal(new[] { 5, 3, 1 }, playerContext.MysteryBussinessmanShopItemList.Select(i => i.ShopItemId));
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
        }

        /// <summary>
        /// Opens the seven-day sign-in, takes today's reward and checks that the day is marked
        /// signed and no get button is left.
        /// </summary>
        [Fact]
        public void SignInTakesTodaysReward()
        {
            GameHost.StartToMainScene();
            TapShown("SignInyButton");
            var days = Shown<SignInItemUIController>(7);
            var open = days.Select(d => d.GetButton).Where(b => b.gameObject.activeInHierarchy).ToList();
            // Exactly one of the seven days shows its get button.
            Assert.Single(open);
            Tap(open[0]);
            var playerContext = GameClient.instance.playerContext;
            GameHost.RunUntil(() => playerContext.HasSignInToday);
            // 1500 appears in a NumberValueLabel of the reward dialog.
            GameHost.RunUntil(() => Object.FindObjectsOfType<UILabel>().Any(l => l.name == "NumberValueLabel" && l.text == "1500"));
            // Index 2, the third day, is now signed in.
            Assert.True(playerContext.SigInInfoList[2].HasSignIn);
            Assert.DoesNotContain(days, d => d.GetButton.gameObject.activeInHierarchy);
            CloseGetItem();
            Tap(Object.FindObjectOfType<SignInUIController>().CloseButton);
            BackToMainScene();
        }

        /// <summary>
        /// Exchanges an item in the card soul shop, then spends a free refresh and checks the new
        /// list and the remaining count.
        /// </summary>
        [Fact]
        public void CardSoulShopListsAndExchanges()
        {
            GameHost.StartToMainScene();
            TapShown("ExplodeButton");
            TapShown("ShopTab");
            var rows = Shown<EquipKongfuItemExchangeListItemUIController>(4);
            // The player holds 120 card soul when the shop opens.
            Assert.Equal("120", GameHost.Label("TotalCardSoulLabel"));
            var pill = rows.First(r => r.ShopItemInfo.ShopItemId == 1);
            Tap(pill.ExchangeButton);
            // The exchange of item 1 is confirmed by a NameLabel reading Experience Pill inside a
            // GetItemUIController, not by a player-context count.
            GameHost.RunUntil(() => Object.FindObjectsOfType<UILabel>().Any(l => l.name == "NameLabel" && l.text == "Experience Pill"
                && l.GetComponentInParent<GetItemUIController>() != null));
            CloseGetItem();

            // A free refresh brings a new list and takes one of the three free refreshes.
            TapShown("CardSoulShopRefreshButton");
            // The joined ids 5,4,2 identify the new list, and the label shows the two free
            // refreshes left.
            GameHost.RunUntil(() => string.Join(",", GameClient.instance.playerContext.CardSoulShopItemList.Select(i => i.ShopItemId)) == "5,4,2"
                && GameHost.Label("FreeRefreshCountLabel") == "2");

            TapShown("MainUIButton");
            BackToMainScene();
        }
    }
}
