/*
 * Runs the card jobs from the main scene: selling, locking and enhancing, decomposing and rebirth.
 * Each is checked through labels found by name and through the player context kept by
 * GameClient.instance. ToMainScene gets the game back to the main scene with no reward or tips
 * window in the way, and OpenCardList goes on from there into the card list. Lookups go through
 * FindObjectsOfType, which returns only active objects, so a window that is not on screen reads as
 * null.
 */
using System.Linq;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// The card jobs, each from the main scene as the player reaches it.
    /// </summary>
    [Collection("Game")]
    public class CardsJobsTests
    {
        /// <summary>
        /// What is on screen: FindObjectOfType would grow the component on a placeholder.
        /// </summary>
        private static T Active<T>() where T : Object
        {
            // FirstOrDefault gives null when no such component is active, and the callers use that
            // to test whether a window is open.
            return Object.FindObjectsOfType<T>().FirstOrDefault();
        }

        private static void ToMainScene()
        {
            GameHost.StartToMainScene();
            // A reward or tips window left open holds back the next one.
            if (Active<GetItemUIController>() != null)
            {
                CloseGetItem();
            }
            if (Active<TipsWindowsUIController>() != null)
            {
                Tap(Active<TipsWindowsUIController>().CancelButton);
            }
            if (GameHost.Find("CharacterButton") == null)
            {
                // When CharacterButton is absent, the main scene's UI task is started by its type
                // name. The wait below then holds until the button exists.
                UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
            }
            GameHost.RunUntil(() => GameHost.Find("CharacterButton") != null);
        }

        private static void OpenCardList()
        {
            ToMainScene();
            GameHost.Tap("CharacterButton");
            // The player holds three low-star cards off the team: the list offers to sell them.
            GameHost.RunUntil(() => Active<TipsWindowsUIController>() != null && GameHost.Find("SoldButton") != null);
            Tap(Active<TipsWindowsUIController>().CancelButton);
        }


        private static bool Shows(string labelName, string text)
        {
            // Labels are matched on both name and text, so a RunUntil on Shows waits until a
            // reward value has actually been drawn.
            return Object.FindObjectsOfType<UILabel>().Any(l => l.name == labelName && l.text == text);
        }

        private static void CloseGetItem()
        {
            var getItem = Active<GetItemUIController>();
            // Taps at once, with no wait. First throws if none of the three confirm buttons is
            // active, so every caller first waits for the reward or checks that its window is
            // open.
            Tap(new[] { getItem.G1ItemRoot.ConfirmButton, getItem.G4ItemRoot.ConfirmButton, getItem.G8ItemRoot.ConfirmButton }
                .First(button => button.gameObject.activeInHierarchy));
        }

        private static void TapCard(ulong instanceId)
        {
            // First throws unless an active list item with that instance id is on screen.
            var item = Object.FindObjectsOfType<CardListItemUIController>().First(c => c.CardInstanceId == instanceId && c.gameObject.activeInHierarchy);
            // The click goes straight to the picture's object as an OnClick message, with no error
            // if nothing receives it. One frame is then run so the click's handlers act before the
            // next check.
            item.CardPictureSprite.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            StandInPlayer.RunFrame();
        }

        [Fact]
        public void CardListSellsTheChosenLowStarCard()
        {
            OpenCardList();
            GameHost.Tap("SoldButton");
            GameHost.RunUntil(() => GameHost.Find("ChoosedValueLabel") != null);
            GameHost.Tap("SellCommitButton");
            // Committing with nothing chosen starts no CardSellNetTask.
            Assert.Null(TaskManager.instance.FindTask("CardSellNetTask"));

            var card = Object.FindObjectsOfType<CardListItemUIController>().First(c => c.gameObject.activeInHierarchy && c.SelectButton.gameObject.activeInHierarchy);
            Tap(card.SelectButton);
            Assert.Equal("1", GameHost.Label("ChoosedValueLabel"));
            // With one card chosen, the count reads 1 and the total equals that card's SellMoney.
            Assert.Equal(GameClient.instance.playerContext.GetClientCardInfoById(card.CardInstanceId).SellMoney.ToString(), GameHost.Label("TotalSellMoneyLabel"));

            GameHost.Tap("SellCommitButton");
            GameHost.RunUntil(() => Shows("NumberValueLabel", "400"));
            // The sale's reward shows 400, and the chosen count is back to 0.
            Assert.Equal("0", GameHost.Label("ChoosedValueLabel"));
            CloseGetItem();
            GameHost.Tap("MainUIButton");
        }

        [Fact]
        public void CardInfoLocksAndEnhancesTheCard()
        {
            OpenCardList();
            var pc = GameClient.instance.playerContext;
            // Card 5 is at level 1: the player's 100 legacy points pay for its next level.
            TapCard(5);
            GameHost.RunUntil(() => GameHost.Find("startEnhanceButton") != null);
            Assert.Equal("Gao Shan", GameHost.Label("cardNameLabel"));

            GameHost.Tap("lockButton");
            GameHost.RunUntil(() => pc.GetClientCardInfoById(5).IsLock);
            // Locking is awaited on the context, after which unlockButton is on screen.
            Assert.NotNull(GameHost.Find("unlockButton"));

            GameHost.Tap("unselectedEnhanceTab");
            GameHost.Tap("startEnhanceButton");
            GameHost.RunUntil(() => pc.GetClientCardInfoById(5).Level == 2);
            Assert.Equal("2", GameHost.Label("levelLabel"));
            Assert.Equal(0, pc.legacyPoint);

            // No legacy points left: the next enhance is refused.
            GameHost.Tap("startEnhanceButton");
            // The refusal tip is read straight after the tap, with no wait, and the level stays at
            // 2.
            Assert.Equal("Not enough legacy points to enhance", GameHost.Label("TipsLabel"));
            Assert.Equal(2, pc.GetClientCardInfoById(5).Level);
            GameHost.Tap("mainSceneButton");
        }

        [Fact]
        public void DecomposeGivesCardSoulForTheFreeCards()
        {
            ToMainScene();
            GameHost.Tap("ExplodeButton");
            GameHost.RunUntil(() => GameHost.Find("AddCardButton") != null);
            GameHost.Tap("DecomposeConfirmButton");
            // With nothing chosen, confirm shows a tip instead of decomposing.
            Assert.Equal("Choose something to decompose first", GameHost.Label("TipsLabel"));

            GameHost.Tap("AddCardButton");
            var slots = Active<DecomposeUIController>().DecomposeItemList;
            // AddCardButton fills the slots from the free cards, and slot 0 holding a card marks
            // the fill as done.
            GameHost.RunUntil(() => slots[0].cardInfo != null);
            // Free cards of three stars or more: not in the team, not locked.
            Assert.All(slots.Where(s => s.cardInfo != null), s => Assert.True(s.cardInfo.Star >= 3 && !s.cardInfo.IsLock && s.cardInfo.CardInstanceId > 3));

            GameHost.Tap("DecomposeConfirmButton");
            // A card of four stars or more asks first.
            if (slots.Any(s => s.cardInfo != null && s.cardInfo.Star >= 4))
            {
                GameHost.RunUntil(() => Active<TipsWindowsUIController>() != null);
                Tap(Active<TipsWindowsUIController>().ConfirmButton);
            }
            GameHost.RunUntil(() => Shows("NumberValueLabel", "45"));
            // Decomposing shows 45 in the reward and empties every slot.
            Assert.All(slots, s => Assert.Null(s.cardInfo));
            CloseGetItem();
            GameHost.Tap("MainUIButton");
        }

        [Fact]
        public void RebornTakesTheChosenCardBackToItsStart()
        {
            ToMainScene();
            GameHost.Tap("ExplodeButton");
            GameHost.RunUntil(() => GameHost.Find("RebornTab") != null);
            GameHost.Tap("RebornTab");
            GameHost.Tap("RebornConfirmButton");
            Assert.Equal("Choose a card to reborn first", GameHost.Label("TipsLabel"));

            // Tapping the empty reborn slot's sprite opens the list of candidate cards.
            Tap(Active<DecomposeUIController>().RebornItemSelect.ItemSprite);
            // Only evolved free cards of three stars or more are offered: not the team's 1 to 3, the
            // low-star 7 to 9 or the unevolved 11.
            GameHost.RunUntil(() => Object.FindObjectsOfType<CardListItemUIController>().Any(c => c.SelectButton.gameObject.activeInHierarchy));
            var offered = Object.FindObjectsOfType<CardListItemUIController>().Where(c => c.SelectButton.gameObject.activeInHierarchy).ToList();
            var ids = offered.Select(c => c.CardInstanceId).ToList();
            Assert.Contains(4UL, ids);
            Assert.Empty(ids.Intersect(new ulong[] { 1, 2, 3, 7, 8, 9, 11 }));
            Tap(offered.First(c => c.CardInstanceId == 4).SelectButton);
            // The pick counts as done when the reborn slot holds the card's info.
            GameHost.RunUntil(() => Active<DecomposeUIController>() != null && Active<DecomposeUIController>().RebornItemSelect.cardInfo != null);

            GameHost.Tap("RebornConfirmButton");
            var card = GameClient.instance.playerContext.GetClientCardInfoById(4);
            // Rebirth shows 1000 in the reward and takes card 4 back to evolution 0 and level 1.
            GameHost.RunUntil(() => Shows("NumberValueLabel", "1000"));
            Assert.Equal(0, card.EvolutionLevel);
            Assert.Equal(1, card.Level);
            CloseGetItem();
            GameHost.Tap("MainUIButton");
        }
    }
}
