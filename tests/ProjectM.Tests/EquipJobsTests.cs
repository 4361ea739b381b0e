/*
 * Drives the game UI from the main scene through GameHost and checks both the on-screen labels and
 * the player context behind them. Each test starts from the main scene, taps named widgets or
 * component fields, and polls with RunUntil until the expected screen or data change appears. Most
 * tests then return to the main scene. The Collection attribute keeps these tests from running in
 * parallel with others in the "Game" collection, since they share one running game. The expected
 * names, ids, counts and money values come from the starting player data.
 */
using System.Linq;
using System.Threading;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// Equipment, kongfu, battle team, backpack and gallery, played from the main scene.
    /// </summary>
    [Collection("Game")]
    public class EquipJobsTests
    {

        /// <summary>
        /// Polls until at least count components of type T exist, then returns the array from the
        /// last poll; the lambda assigns it on every check.
        /// </summary>
        static T[] Shown<T>(int count = 1) where T : Component
        {
            T[] found = null;
            GameHost.RunUntil(() => (found = Object.FindObjectsOfType<T>()).Length >= count);
            return found;
        }


        /// <summary>
        /// The BJNameLable label appears only once the main scene is back, so waiting for it
        /// confirms the return finished.
        /// </summary>
        static void BackToMainScene()
        {
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        static GetItemUIController GetItemShown()
        {
            // Several GetItemUIController instances may exist; only the one under a layout named
            // with the GetItemUIPrefab prefix counts as the reward popup, and null means none is
            // open.
            return Object.FindObjectsOfType<GetItemUIController>().FirstOrDefault(c => c.GetComponentInParent<QuaterexLayoutDesc>().name.StartsWith("GetItemUIPrefab"));
        }

        static void CloseGetItem()
        {
            // Waits for the popup, confirms it, then waits until it is gone, so the next tap does
            // not land on the popup.
            GameHost.RunUntil(() => GetItemShown() != null);
            Tap(GetItemShown().G1ItemRoot.ConfirmButton);
            GameHost.RunUntil(() => GetItemShown() == null);
        }

        [Fact]
        public void EquipListSellsTheSelectedLowStarPiecesAndCombinesFragments()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("EquipmentButton");
            Shown<EquipKongfuListItemUIController>(5);
            GameHost.Tap("SellButton");
            GameHost.RunUntil(() => GameHost.Find("ChoosedValueLabel") != null);
            // Committing with nothing selected must not open a reward popup; 30 frames gives one
            // time to appear.
            GameHost.Tap("SellCommitButton");
            Frames(30);
            Assert.Null(GetItemShown());

            GameHost.Tap("SelectAllButton");
            // Select-all picks the two low-star pieces, worth 130 in total.
            Assert.Equal("2", GameHost.Label("ChoosedValueLabel"));
            Assert.Equal("130", GameHost.Label("TotalSellMoneyLabel"));
            GameHost.Tap("SellCommitButton");
            CloseGetItem();
            Assert.Equal("0", GameHost.Label("ChoosedValueLabel"));
            // The balance after the sale is 5130, which is 5000 plus the 130 from the two pieces.
            Assert.Equal("5130", GameHost.Label("CurrMoneyCountLabel"));

            GameHost.Tap("ReturnButton");
            GameHost.RunUntil(() => GameHost.Find("FragmentLabelButton") != null);
            GameHost.Tap("FragmentLabelButton");
            // Fragments are matched by equip id; equip 4's fragments combine into the piece whose
            // popup shows "Long Spear".
            var spear = Shown<EquipFragmentListItemUIController>(2).First(f => f.EquipId == 4);
            Tap(spear.CombineButton);
            GameHost.RunUntil(() => GetItemShown() != null && GetItemShown().GetComponentsInChildren<UILabel>().Any(l => l.text == "Long Spear"));
            CloseGetItem();
            BackToMainScene();
        }

        [Fact]
        public void EquipDetailFromTheTeamRemovesTheCardsEquipmentAndTheAccompanyPanelSetsItsOwn()
        {
            GameHost.StartToMainScene();
            var playerContext = GameClient.instance.playerContext;
            GameHost.Tap("FormationButton");
            // Only the slot holding equipment instance 1, the sword, is picked; empty slots have a
            // null EquipInfo.
            var sword = Shown<BattleTeamUIEquipController>().First(e => e.EquipInfo != null && e.EquipInfo.InstanceId == 1);
            Tap(sword.EquipmentSprite);
            GameHost.RunUntil(() => GameHost.Find("EquipDiscribeLabel") != null);
            Assert.Equal("A trusty iron sword.", GameHost.Label("EquipDiscribeLabel"));
            GameHost.Tap("RemoveButton");
            // Removing the piece is confirmed on the model first; the team screen's card label
            // then shows that the detail view closed.
            GameHost.RunUntil(() => !playerContext.clientEquipDict[1].IsEquiped());
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);

            Tap(Shown<BattleTeamUIController>()[0].Accompany.CardSprite);
            var accompany = Shown<AccompanyMessageUIController>()[0];
            // The accompany panel fills its slots after it opens, so the kongfu must be present
            // before its sprite is tapped.
            GameHost.RunUntil(() => accompany.Gongfu01.KongfuInfo != null);
            Tap(accompany.Gongfu01.GongfuSprite);
            GameHost.RunUntil(() => GameHost.Find("RemoveButton") != null);
            GameHost.Tap("RemoveButton");
            GameHost.RunUntil(() => !playerContext.clientKongfuDict[4].IsEquip);
            // Both the data and the label are awaited, because the slot's text refreshes
            // separately from its KongfuInfo.
            GameHost.RunUntil(() => accompany.Gongfu01.KongfuInfo == null && accompany.Gongfu01.NameLabel.text != "Thunder Palm");

            Tap(accompany.EquipWeapon.BackGround);
            // Tapping the empty weapon background opens the equipment list; instance 1 is the
            // sword removed earlier, now free to equip here.
            Tap(Shown<EquipKongfuListItemUIController>(2).First(e => e.InstanceId == 1).EquipButton);
            GameHost.RunUntil(() => accompany.EquipWeapon.EquipInfo == playerContext.clientEquipDict[1] && accompany.EquipWeapon.NameLabel.text == "Iron Sword");
            Tap(accompany.EquipWeapon.EquipmentSprite);
            GameHost.RunUntil(() => GameHost.Find("RemoveButton") != null);
            GameHost.Tap("RemoveButton");
            GameHost.RunUntil(() => accompany.EquipWeapon.EquipInfo == null && accompany.EquipWeapon.NameLabel.text != "Iron Sword");
            Tap(accompany.Gongfu02.BackGround);
            Tap(Shown<EquipKongfuListItemUIController>().First(k => k.InstanceId == 2).EquipButton);
            GameHost.RunUntil(() => accompany.Gongfu02.KongfuInfo == playerContext.clientKongfuDict[2] && accompany.Gongfu02.NameLabel.text == "Still Water");
            // The panel's equip button fills the armor and accessory slots automatically.
            Tap(accompany.EquipButton);
            GameHost.RunUntil(() => accompany.EquipArmor.NameLabel.text == "Leather Vest" && accompany.EquipAccessorie.NameLabel.text == "Jade Ring");
            Tap(accompany.CloseButton);
            BackToMainScene();
        }

        [Fact]
        public void EquipEnhanceThenReformSaveShowTheNewValues()
        {
            GameHost.StartToMainScene();
            var sword = GameClient.instance.playerContext.clientEquipDict[1];
            GameHost.Tap("EquipmentButton");
            Tap(Shown<EquipKongfuListItemUIController>(5).First(e => e.InstanceId == 1).EquipEnhanceButton);
            GameHost.RunUntil(() => GameHost.Find("CurrentLVValueLabel") != null);
            GameHost.Tap("EnhaceButton");
            // Enhancing once raises the sword from level 1 to 2; the attack label must then match
            // the sword's AttackAdd.
            GameHost.RunUntil(() => GameHost.Label("CurrentLVValueLabel") == "2");
            int enhancedAttack = sword.AttackAdd;
            Assert.Equal(enhancedAttack.ToString(), GameHost.Label("CurrentAttackValueLabel"));

            GameHost.Tap("ReformTab");
            GameHost.Tap("Reform1Button");
            GameHost.RunUntil(() => GameHost.Find("AcceptButton") != null);
            GameHost.Tap("AcceptButton");
            // Accepting reform 1 gives a reform attack of 40.
            GameHost.RunUntil(() => sword.ReformInfo != null && sword.ReformInfo.Attack == 40);
            // The basic attack label shows the enhanced attack plus the reform 40, for example 120
            // + 40 = "160".
            GameHost.RunUntil(() => GameHost.Label("BasicAttackValueLabel") == (enhancedAttack + 40).ToString());
            BackToMainScene();
        }

        [Fact]
        public void KongfuListShowsEachKongfuAndOpensItsDetail()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("KongfuButton");
            var items = Shown<EquipKongfuListItemUIController>(4);
            // The names are sorted before comparing, so the assertion does not depend on the
            // list's display order.
            Assert.Equal(new[] { "Still Water", "Swallow Step", "Thunder Palm", "Tiger Fist" },
                items.Select(i => i.NameLabel.text).OrderBy(n => n).ToArray());
            Tap(items.First(i => i.InstanceId == 2).IconSprite);
            GameHost.RunUntil(() => Object.FindObjectOfType<EquipKongfuDetailUIController>() != null);
            // The name is searched only among labels inside the detail view, so the list entry's
            // own "Still Water" label does not satisfy it.
            Assert.Contains(Object.FindObjectsOfType<UILabel>(), l => l.GetComponentInParent<EquipKongfuDetailUIController>() != null && l.text == "Still Water");
            GameHost.Tap("CloseButton");
            BackToMainScene();
        }

        [Fact]
        public void KongfuEnhanceRefusesNoMaterialThenEnhancesAndReforms()
        {
            GameHost.StartToMainScene();
            var tiger = GameClient.instance.playerContext.clientKongfuDict[1];
            GameHost.Tap("KongfuButton");
            Tap(Shown<EquipKongfuListItemUIController>(3).First(e => e.InstanceId == 1).KongfuEnhanceButton);
            var screen = Shown<KongfuReformEnhanceBaseUIController>()[0];
            Tap(screen.enhanceButton);
            // With no material chosen the tap is refused: a tip appears and the enhance level
            // stays at 1.
            Frames(30);
            Assert.Equal("Choose arts to use up first", GameHost.Label("TipsLabel"));
            Assert.Equal(1u, tiger.EnhanceLevel);

            // Auto-add picks materials, after which the same enhance tap raises the level to 2.
            Tap(screen.autoAddButton);
            Tap(screen.enhanceButton);
            GameHost.RunUntil(() => tiger.EnhanceLevel == 2);
            GameHost.RunUntil(() => GameHost.Label("currentLevelValueLabel") == "2");
            Tap(screen.unselectedReformTab);
            Tap(screen.reformButton);
            GameHost.RunUntil(() => tiger.ReformLevel == 1);
            // This screen's return button is named "mainUIButton", so the test returns by hand
            // instead of through BackToMainScene.
            GameHost.Tap("mainUIButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void BattleTeamSelectsACardAndTakesAnAccompanyCard()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("FormationButton");
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);
            // The team screen opens on Lin Feng; tapping the second card item switches the picture
            // to Shi Tou.
            Assert.Equal("Lin Feng", GameHost.Label("CardPictureNameLabel"));
            Tap(Shown<BattleTeamUIController>()[0].CardItem1.CardSprite);
            GameHost.RunUntil(() => GameHost.Label("CardPictureNameLabel") == "Shi Tou");

            GameHost.Tap("EmptyCardSprite");
            var candidate = Shown<CardListItemUIController>(2).First();
            Tap(candidate.JoinBattleTeamButton);
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);
            // Joining a candidate through the empty slot leaves the selected card, Shi Tou, on
            // display.
            Assert.Equal("Shi Tou", GameHost.Label("CardPictureNameLabel"));
            BackToMainScene();
        }

        [Fact]
        public void EquipSetOnAnEmptySlotShowsThePieceOnTheCard()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("FormationButton");
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);
            Tap(Shown<BattleTeamUIController>()[0].EquipArmor.BackGround);
            Tap(Shown<EquipKongfuListItemUIController>(2).First(e => e.InstanceId == 2).EquipButton);
            // Any team controller may show the piece, so all of them are searched instead of the
            // first one found.
            GameHost.RunUntil(() => Object.FindObjectsOfType<BattleTeamUIController>().Any(c => c.EquipArmor.EquipInfo != null && c.EquipArmor.EquipInfo.InstanceId == 2));
            Assert.True(GameClient.instance.playerContext.clientEquipDict[2].IsEquiped());
            // Armor instance 2 adds 150 to the first property shown.
            Assert.Equal("+150", GameHost.Label("Property1ValueLabel"));
            BackToMainScene();
        }

        [Fact]
        public void KongfuSetOnAnEmptySlotShowsItOnTheCard()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("FormationButton");
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);
            Tap(Shown<BattleTeamUIController>()[0].Gongfu02.BackGround);
            Tap(Shown<EquipKongfuListItemUIController>().First(e => e.InstanceId == 2).EquipButton);
            GameHost.RunUntil(() => Object.FindObjectsOfType<BattleTeamUIController>().Any(c => c.Gongfu02.KongfuInfo != null && c.Gongfu02.KongfuInfo.InstanceId == 2));
            Assert.True(GameClient.instance.playerContext.clientKongfuDict[2].IsEquip);
            BackToMainScene();
        }

        [Fact]
        public void AutoEquipShowsTheSelectedCardEquipped()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("FormationButton");
            var team = Shown<BattleTeamUIController>()[0];
            Tap(team.CardItem1.CardSprite);
            GameHost.RunUntil(() => GameHost.Label("CardPictureNameLabel") == "Shi Tou");
            // Shi Tou starts with no weapon; auto-equip then fills the weapon with instance 4 and
            // the armor with instance 5.
            Assert.Null(team.EquipWeapon.EquipInfo);
            Tap(team.EquipNowButton);
            GameHost.RunUntil(() => team.EquipWeapon.EquipInfo != null && team.EquipWeapon.EquipInfo.InstanceId == 4);
            Assert.Equal(5ul, team.EquipArmor.EquipInfo.InstanceId);
            BackToMainScene();
        }

        [Fact]
        public void FormationDragMovesTheCardToTheSlot()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("FormationButton");
            Tap(Shown<BattleTeamUIController>()[0].FormationButton);
            var formation = Shown<BattleTeamFormationUIController>()[0];
            var icon = formation.BattleSlot0_2.GetComponentInChildren<BattleTeamFormationIconController>();
            // Slot 0_2 starts with card instance 1.
            Assert.Equal(1ul, icon.CardInstanceId);
            FingerGestures.Drag(icon.gameObject, Vector3.zero, formation.BattleSlot1_2.gameObject, Vector3.zero);
            // The drag is synchronous, so the icon's slot is already updated when the next line
            // runs.
            Assert.Same(formation.BattleSlot1_2, icon.GetSlotCtrl());
            Tap(formation.CloseButton);
            var grid = GameClient.instance.playerContext.battleTeamGridList;
            // Closing saves the formation: the first grid entry must become (1,2) and the
            // formation net task must have finished.
            GameHost.RunUntil(() => grid[0].X == 1 && grid[0].Y == 2 && TaskManager.instance.FindTask("BattleTeamChangeFormationNetTask") == null);
            BackToMainScene();
        }

        [Fact]
        public void BackpackShowsItemInfoOpensAPickOneChestAndRenamesWithTheNameCard()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PackageButton");
            var items = Shown<ItemListItemUIController>(5);
            Tap(items.First(i => i.ItemId == 2).IconSprite);
            // The item list is kept from the first lookup; item 2's info must show "Whetstone"
            // before it is closed.
            GameHost.RunUntil(() => GameHost.Find("ItemNameLabel") != null && GameHost.Label("ItemNameLabel") == "Whetstone");
            Tap(Object.FindObjectOfType<ItemInfoUIController>().CloseButton);

            Tap(items.First(i => i.ItemId == 12).ItemUseButton);
            Tap(Shown<SelectMultiItemUIController>()[0].ConfirmButton);
            var box = Shown<MultiSelectBoxController>()[0];
            // The pick-one box starts with confirm disabled and enables it once one of the three
            // choices is selected.
            Assert.False(box.ConfirmButton.isEnabled);
            Tap(Shown<MultiSelectBoxItemController>(3)[0].SelectItemButton);
            Assert.True(box.ConfirmButton.isEnabled);
            Tap(box.ConfirmButton);
            CloseGetItem();

            // The list is fetched again because opening the chest may rebuild it; item 6 is the
            // name card that opens the rename dialog.
            Tap(Shown<ItemListItemUIController>(5).First(i => i.ItemId == 6).ItemUseButton);
            var rename = Shown<RenameUIController>()[0];
            rename.RenameInput.value = "Jade";
            Tap(rename.ConfirmButton);
            GameHost.RunUntil(() => GameClient.instance.playerContext.bjName == "Jade");
            BackToMainScene();
            // The new name must reach both the player context and the main-scene label.
            Assert.Equal("Jade", GameHost.Label("BJNameLable"));
        }

        [Fact]
        public void CountByTypeGivesTheEquipmentAndFragmentCounts()
        {
            GameHost.StartToMainScene();
            var playerContext = GameClient.instance.playerContext;
            // Counts are per type and id: one equipment with id 8, ten fragments for equip 4,
            // three kongfu fragments for id 3 and one kongfu with id 2.
            Assert.Equal(1u, playerContext.GetCountByTypeId(ItemType.ItemType_Equip, 8));
            Assert.Equal(10u, playerContext.GetCountByTypeId(ItemType.ItemType_EquipFragment, 4));
            Assert.Equal(3u, playerContext.GetCountByTypeId(ItemType.ItemType_KongfuFragment, 3));
            Assert.Equal(1u, playerContext.GetCountByTypeId(ItemType.ItemType_Kongfu, 2));
        }

        [Fact]
        public void GalleryCountsTheCollectedCardsThenEquipment()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("HandBookButton");
            var book = Shown<BookUIController>()[0];
            Assert.True(Object.FindObjectsOfType<BookItemUIController>().Length > 1);
            // The book shows collected over total: three cards collected out of all known cards,
            // then three pieces out of all equipment once the equipment tab is open.
            Assert.Equal("3/" + GameClient.instance.playerContext.AllCardInfoList.Count, book.NumLabel.text);
            Tap(book.TabEquipUnselected);
            Assert.Equal("3/" + GameClient.instance.playerContext.AllEquipInfoList.Count, book.NumLabel.text);
            Tap(book.MainUIButton);
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
    }
}
