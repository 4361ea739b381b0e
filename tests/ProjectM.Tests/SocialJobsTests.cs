/*
 * Plays the mail, chat and guild flows through their screens, waiting on UI state and
 * playerContext after each tap. Helpers find the active controller of a type, dismiss the
 * item-reward window, list the active guild rows, and open the guild list once its three rows are
 * present. Several guild tests point AnswersOverlay at a JSON file under stubs/GameServer for part
 * of a flow and reset it in finally. Most tests end back on the main scene, confirmed by waiting
 * for BJNameLable.
 */
using System.Linq;
using System.Threading;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// Mail, chat and the guild, played from the main scene against the stand-in's world.
    /// </summary>
    [Collection("Game")]
    public class SocialJobsTests
    {

        /// <summary>
        /// Polls until a T whose GameObject is active in the hierarchy exists, and returns it. The
        /// predicate assigns found, so the value from the poll that succeeded is kept.
        /// </summary>
        static T Shown<T>() where T : Component
        {
            T found = null;
            GameHost.RunUntil(() => (found = Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy)) != null);
            return found;
        }


        /// <summary>
        /// Taps the first active confirm button among the active GetItemUIControllers' G1, G4 and
        /// G8 roots. It returns right after the tap, without waiting for the window to go.
        /// </summary>
        static void CloseGetItem()
        {
            UIButton confirm = null;
            GameHost.RunUntil(() => (confirm = Object.FindObjectsOfType<GetItemUIController>().Where(g => g.gameObject.activeInHierarchy)
                .SelectMany(g => new[] { g.G1ItemRoot.ConfirmButton, g.G4ItemRoot.ConfirmButton, g.G8ItemRoot.ConfirmButton })
                .FirstOrDefault(button => button.gameObject.activeInHierarchy)) != null);
            Tap(confirm);
        }

        /// <summary>
        /// Only active rows count. The tests expect 3 in the full list and 1 after a search.
        /// </summary>
        static GuildItemUIController[] GuildItems()
        {
            return Object.FindObjectsOfType<GuildItemUIController>().Where(i => i.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// Opens the guild list from the main scene and waits for its three rows, so callers start
        /// from a filled list.
        /// </summary>
        static GuildListAndCreateUIController OpenGuildList()
        {
            GameHost.Tap("GuildButton");
            var list = Shown<GuildListAndCreateUIController>();
            GameHost.RunUntil(() => GuildItems().Length == 3);
            return list;
        }

        [Fact]
        public void MailClaimsAnAttachmentAndAGoToMailOpensTheMall()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("MailButton");
            var list = Shown<MailListUIController>();
            // The list holds three mails; ids 2 and 3 are used below.
            GameHost.RunUntil(() => list.itemList.Count == 3);

            Tap(list.itemList.First(item => item.MailInstanceId == 2));
            var detail = Shown<MailDetailInfoUIController>();
            GameHost.RunUntil(() => detail.labelMailTitle.text == "Daily gift");
            Assert.Equal(2, detail.MailDetailInfo.Attachment.Count);
            Tap(detail.btnGetAward);
            // Claiming removes mail 2 from MailBriefInfoDic, and the list then drops to two items.
            GameHost.RunUntil(() => !GameClient.instance.playerContext.MailBriefInfoDic.ContainsKey(2));
            Assert.Equal(2, list.itemList.Count);
            // The claimed attachments open the item window, which is closed before the next mail
            // is opened.
            CloseGetItem();

            Tap(list.itemList.First(item => item.MailInstanceId == 3));
            detail = Shown<MailDetailInfoUIController>();
            GameHost.RunUntil(() => detail.labelMailTitle.text == "New heroes");
            // Mail 3's btnGo leads to the mall, and the mall's MainUIButton returns to the main
            // scene.
            Tap(detail.btnGo);
            Tap(Shown<MallUIController>().MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void ChatShowsTheLogRefusesAnEmptyMessageAndLogsTheSentOne()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("ChatButton");
            var chat = Shown<ChatLogUIController>();
            Tap(chat.WordTipsToggle);
            var log = chat.ChatLogUITextList.textLabel;
            // After WordTipsToggle, the log must contain messages from both Swift Blade and Iron
            // Fan.
            GameHost.RunUntil(() => log.text.Contains("Swift Blade") && log.text.Contains("Iron Fan"));

            chat.ChatInput.value = "";
            Tap(chat.SendEnableButton);
            Frames(30);
            // An empty message sends nothing: after 30 frames the log still splits into 2 lines on
            // '\n'.
            Assert.Equal(2, log.text.Split('\n').Length);

            chat.ChatInput.value = "Hello riders";
            Tap(chat.SendEnableButton);
            // The new last line ends with the player's name, the [-] tag and the message text.
            GameHost.RunUntil(() => log.text.EndsWith("Tester[-]:Hello riders"));
            Tap(chat.CloseButton);
        }

        [Fact]
        public void GuildListSearchesAndCreatesAGuildWhoseLeaderSetsTheNoticePromotesFiresAndDismisses()
        {
            GameHost.StartToMainScene();
            var list = OpenGuildList();
            list.GuildListUIRoot.SearchUIInput.value = "Jade";
            Tap(list.GuildListUIRoot.SearchButton);
            // Searching for Jade leaves a single row, Jade Wheel.
            GameHost.RunUntil(() => GuildItems().Length == 1 && GuildItems()[0].GuildName.text == "Jade Wheel");

            Tap(list.GuildListUIRoot.CreateGuildButton);
            var create = list.GuildCreatUIRoot;
            create.GuildNameInput.value = "";
            Tap(create.CreateButton);
            Frames(30);
            // An empty name is refused: after 30 frames the create panel is still active.
            Assert.True(create.gameObject.activeInHierarchy);
            create.GuildNameInput.value = "Tester's Cart";
            Tap(create.CreateButton);
            var detail = Shown<GuildDetailInfoUIController>();
            GameHost.RunUntil(() => detail.GuildNameLabel.text == "Tester's Cart");
            // GuildCtx is kept so the waits below can read its proGuildDetailInfo as answers
            // update it.
            var guild = GameClient.instance.playerContext.GuildCtx;
            Tap(detail.GuildAnnouncementButton);
            detail.GuildAnnouncementChangerUIRoot.AnnouncementChangeInput.value = "Carts leave at noon.";
            Tap(detail.GuildAnnouncementChangerUIRoot.ConfirmButton);
            GameHost.RunUntil(() => detail.GuildAnnouncementLabel.text == "Carts leave at noon.");

            // Member rows are matched by the name in proGuildMemberInfo. Rows that are inactive or
            // have no info are skipped.
            var crane = Object.FindObjectsOfType<GuildMemberInfoUIController>()
                .First(m => m.gameObject.activeInHierarchy && m.proGuildMemberInfo != null && m.proGuildMemberInfo.Name == "Old Crane");
            Tap(crane.DetailInfoButton);
            Tap(detail.GuildMemberDetailInfoRoot.GuildMemberManageUIRoot.PromotionButton);
            Tap(detail.GuildMemberPromotionTipRoot.ConfirmButton);
            // The promotion is seen once Old Crane's TitleId becomes 2.
            GameHost.RunUntil(() => guild.proGuildDetailInfo.MemberList.Any(m => m.Name == "Old Crane" && m.TitleId == 2));

            // The leader can't dismiss a guild others are still in.
            Tap(detail.GuildDismissButton);
            // The dismiss confirmation uses the same confirm button in
            // GuildMemberPromotionTipRoot.
            Tap(detail.GuildMemberPromotionTipRoot.ConfirmButton);
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null);
            Assert.True(detail.gameObject.activeInHierarchy);
            // Waiting for the tip to go keeps it from being mistaken for a later tip.
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") == null);

            // Looked up again so the tap goes to a row that currently shows Old Crane.
            crane = Object.FindObjectsOfType<GuildMemberInfoUIController>()
                .First(m => m.gameObject.activeInHierarchy && m.proGuildMemberInfo != null && m.proGuildMemberInfo.Name == "Old Crane");
            Tap(crane.DetailInfoButton);
            Tap(detail.GuildMemberDetailInfoRoot.GuildMemberManageUIRoot.BFireButton02);
            Tap(detail.GuildMemberPromotionTipRoot.ConfirmButton);
            // Firing leaves the guild with one member, the leader.
            GameHost.RunUntil(() => guild.proGuildDetailInfo.MemberList.Count == 1);
            Tap(detail.GuildDismissButton);
            Tap(detail.GuildMemberPromotionTipRoot.ConfirmButton);
            // After dismissal, the guild list with its three rows shows again.
            GameHost.RunUntil(() => GuildItems().Length == 3);
            Tap(list.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void GuildJoinedShowsMembersLogAMembersTeamAndItsShopThenResigns()
        {
            GameHost.StartToMainScene();
            var list = OpenGuildList();
            Tap(GuildItems().First(i => i.GuildName.text == "Iron Riders").JoinButton);
            var detail = Shown<GuildDetailInfoUIController>();
            GameHost.RunUntil(() => detail.GuildNameLabel.text == "Iron Riders");
            // Iron Riders shows three member rows that carry member info.
            Assert.Equal(3, Object.FindObjectsOfType<GuildMemberInfoUIController>().Count(m => m.gameObject.activeInHierarchy && m.proGuildMemberInfo != null));

            Tap(detail.GuildLogButton);
            GameHost.RunUntil(() => detail.GuildLogRoot.gameObject.activeInHierarchy);
            // The log text is read from the UITextList on the parent of LogItemUIPrefab.
            Assert.Contains("The guild rose to level 3", detail.GuildLogRoot.LogItemUIPrefab.transform.parent.GetComponent<UITextList>().textLabel.text);
            Tap(detail.GuildLogRoot.CloseButton);

            Tap(Object.FindObjectsOfType<GuildMemberInfoUIController>()
                .First(m => m.gameObject.activeInHierarchy && m.proGuildMemberInfo != null && m.proGuildMemberInfo.Name == "Iron Fan").DetailInfoButton);
            var manage = detail.GuildMemberDetailInfoRoot.GuildMemberManageUIRoot;
            // Of the three check buttons, First takes the first active one, and tapping it opens
            // the member's battle team.
            Tap(new[] { manage.CheckButton01, manage.CheckButton02, manage.CheckButton03 }.First(b => b.gameObject.activeInHierarchy));
            var team = Shown<BattleTeamUIController>();
            // proBattleSlotInfoList is static on GuildDetailInfoUITak; Iron Fan's team fills two
            // slots.
            Assert.Equal(2, GuildDetailInfoUITak.proBattleSlotInfoList.Count);
            Tap(team.ReturnButton);
            GameHost.RunUntil(() => detail.GuildMemberDetailInfoRoot.gameObject.activeInHierarchy);
            Assert.Equal("Iron Fan", detail.GuildMemberDetailInfoRoot.MemberNameLabel.text);
            Tap(detail.GuildMemberDetailInfoRoot.CloseButton);

            // The player is a member now: the stand-in's guild info says so when the shop returns to the guild.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "GuildMember.json");
            try
            {
                Tap(detail.ShopTabItem);
                GameHost.RunUntil(() => GameHost.Find("GuildShopReturnButton") != null);
                Tap(Object.FindObjectsOfType<EquipKongfuItemExchangeListItemUIController>().First(r => r.gameObject.activeInHierarchy && r.ShopItemInfo.ShopItemId == 1).ExchangeButton);
                // A TodayExchangeCount of 1 for shop item 1 shows the exchange was made.
                GameHost.RunUntil(() => GameClient.instance.playerContext.GuildShopItemList.First(i => i.ShopItemId == 1).TodayExchangeCount == 1);
                CloseGetItem();
                // The refresh costs 10 contribution and brings a new list.
                GameHost.Tap("GuildShopListRefreshButton");
                Tap(Shown<TipsWindowsUIController>().ConfirmButton);
                // The wait needs the new ids in this order and the contribution label at 490 at
                // the same moment.
                GameHost.RunUntil(() => string.Join(",", GameClient.instance.playerContext.GuildShopItemList.Select(i => i.ShopItemId)) == "4,5,1"
                    && GameHost.Label("TotalGuildContributionValueLabel") == "490");
                GameHost.Tap("GuildShopReturnButton");
                GameHost.RunUntil(() => detail.gameObject.activeInHierarchy && detail.GuildNameLabel.text == "Iron Riders");
            }
            finally
            {
                // Only the property is cleared here: the overlay is a file in the repository and
                // is not deleted.
                GameHost.Server.AnswersOverlay = null;
            }

            Tap(detail.GuildResignButton);
            Tap(detail.GuildMemberPromotionTipRoot.ConfirmButton);
            // Resigning returns to the three-row guild list.
            GameHost.RunUntil(() => GuildItems().Length == 3);
            Tap(list.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        /// <summary>
        /// Starts the game, joins Iron Riders and opens the guild tab. It waits until
        /// TodayParyNumberLabel reads 3, the count the pray tests start from.
        /// </summary>
        static void OpenPrayScreen()
        {
            GameHost.StartToMainScene();
            OpenGuildList();
            Tap(GuildItems().First(i => i.GuildName.text == "Iron Riders").JoinButton);
            var detail = Shown<GuildDetailInfoUIController>();
            Tap(detail.GuildTabItem);
            GameHost.RunUntil(() => GameHost.Find("TodayParyNumberLabel") != null && GameHost.Label("TodayParyNumberLabel") == "3");
        }

        [Fact]
        public void GuildPrayCountsThePrayAndListsBothRanks()
        {
            OpenPrayScreen();

            GameHost.Tap("RankingButton");
            // Both ranks must load: the player's rank of 2 and the guild's rank of 5.
            GameHost.RunUntil(() => GameHost.Find("MyRankingNumberLabel") != null && GameHost.Label("MyRankingNumberLabel") == "2");
            Assert.Equal("5", GameHost.Label("MyGuildRankingNumberLabel"));

            GameHost.Tap("PrayButton");
            // After praying, the points label reads 30, today's count falls from 3 to 2, and
            // releasePrayBuyCount is 2.
            GameHost.RunUntil(() => GameHost.Find("PrayPointLabel") != null && GameHost.Label("PrayPointLabel") == "30", 30);
            Assert.Equal("2", GameHost.Label("TodayParyNumberLabel"));
            Assert.Equal(2, GameClient.instance.playerContext.GuildCtx.releasePrayBuyCount);
            GameHost.Tap("OKButton");
            // OKButton closes the pray result, and then the item-reward window is dismissed.
            CloseGetItem();
            GameHost.Tap("MainSceneButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void GuildPrayReturnWhoseGuildInfoFailsStaysOnThePrayScreen()
        {
            OpenPrayScreen();

            // The connection drops: the guild info asked on the way back ends in a relogin.
            int result = -1;
            // result stays -1 until the relogin's session-token ack arrives.
            GameClient.instance.playerContext.EventOnLoginBySessionTokenAck += r => result = r;
            GameHost.Server.Stop();
            GameHost.Server.Start();
            GameHost.Tap("BackButton");
            GameHost.RunUntil(() => result == 0 && TaskManager.instance.FindTask("ReloginTask") == null);
            // The count still reads 3, meaning the pray screen kept its state after the relogin.
            Assert.Equal("3", GameHost.Label("TodayParyNumberLabel"));
            GameHost.Tap("MainSceneButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void GuildPrayRanksListBothWhenTheServerListComesFirst()
        {
            OpenPrayScreen();
            // The server list's ack comes before the guild list's.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "PrayRankServerFirst.json");
            try
            {
                GameHost.Tap("RankingButton");
                // These are the same ranks as in GuildPrayCountsThePrayAndListsBothRanks, so the
                // order of the acks must not change the result.
                GameHost.RunUntil(() => GameHost.Find("MyRankingNumberLabel") != null && GameHost.Label("MyRankingNumberLabel") == "2");
                Assert.Equal("5", GameHost.Label("MyGuildRankingNumberLabel"));
            }
            finally
            {
                // Resets the overlay even if a wait fails, so later tests get the default answers.
                GameHost.Server.AnswersOverlay = null;
            }
            GameHost.Tap("MainSceneButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
    }
}
