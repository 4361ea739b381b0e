/*
 * Plays the arena, kongfu rob and Dao Chang screens from the main scene and checks what the
 * server's answers make them show: names, fight results, rewards, counts and tips. Most checks
 * wait with RunUntil on labels or on the client's player context, because screens load and count
 * up over frames. Tests that change the server's answers set AnswersOverlay inside a try and clear
 * it in finally, so later tests in the "Game" collection get the default answers again. Names
 * turns a list of rows into one sorted string, so the checks do not depend on row order.
 */
using System.Linq;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;
using static ProjectM.Tests.GameHost;

namespace ProjectM.Tests
{
    /// <summary>
    /// The arena, kongfu rob and Dao Chang, played from the main scene.
    /// </summary>
    [Collection("Game")]
    public class PvpJobsTests
    {
        /// <summary>
        /// The names that the shown list items carry, sorted.
        /// </summary>
        static string Names<T>(System.Func<T, UILabel> label) where T : Object
        {
            // Texts that are null or empty are dropped, and the rest are sorted and joined with
            // commas. Three rows shown in any order, plus empty rows, compare as one fixed string
            // such as "A,B,C".
            return string.Join(",", Object.FindObjectsOfType<T>().Select(item => label(item).text)
                .Where(text => !string.IsNullOrEmpty(text)).OrderBy(text => text));
        }


        [Fact]
        public void ArenaListsOpponentsAndRanksAndPlaysAFightToItsResult()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("PVPButton");
            // The arena opens on its challenger list; the wait ends when the three names match.
            GameHost.RunUntil(() => Names<PvpArenaUIBottomGroupItemController>(item => item.challengerNameLabel) == "Bai Yun,Lin Feng,Qiu Shui");

            // The rank tab lists the ranked teams, and the competition tab is reopened before the
            // fight.
            GameHost.Tap("buttonUnselectedTabRank");
            GameHost.RunUntil(() => Names<PvpRankItemUIController>(item => item.battleTeamNameLabel) == "Jian Xin,Tian Xia,Wu Shuang");
            GameHost.Tap("competitionTabButton");
            GameHost.RunUntil(() => GameHost.Find("buttonFight") != null);

            GameHost.Tap("buttonFight");
            GameHost.RunUntil(() => GameHost.Find("btnSkip") != null);
            // Lets the battle run thirty frames before the skip is tapped.
            Frames(30);
            GameHost.Tap("btnSkip");
            GameHost.RunUntil(() => GameHost.Find("buttonCheckFormation") != null);
            var result = Shown<PvpBattleResultUIController>();
            Assert.True(result.winUIGroup.activeSelf);
            // After the win, the client's arena challenge count reads 4.
            Assert.Equal(4, GameClient.instance.playerContext.arenaRemainChallengeCount);
            // The win tween ends in the count-up of the drop.
            GameHost.RunUntil(() => string.Join(",", new[] { result.lblExpCount, result.lblGoldCount, result.lblLilianCount }
                .Select(count => count.GetComponent<UILabel>().text)) == "20,300,10");

            // A won fight takes a drop card first: the card is picked for the player when time is up.
            GameHost.RunUntil(() => result.buttonConfirm.isEnabled, 40);
            // OnClick is sent straight to the result's own confirm button, found through the
            // result controller rather than by name.
            result.buttonConfirm.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("buttonHomeScene") != null);
            GameHost.Tap("buttonHomeScene");
            // BJNameLable showing marks the return to the main scene.
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
    
        [Fact]
        public void ArenaRankShowsAnOpponentsTwoCardsWithoutTheOwnTeamsThird()
        {
            GameHost.StartToMainScene();
            // The formation screen is opened and left first, so the player's own team has been
            // shown before the opponent's team view is checked against it.
            GameHost.Tap("FormationButton");
            GameHost.RunUntil(() => GameHost.Find("CardPictureNameLabel") != null);
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
            GameHost.Tap("PVPButton");
            GameHost.RunUntil(() => GameHost.Find("buttonUnselectedTabRank") != null);
            GameHost.Tap("buttonUnselectedTabRank");
            GameHost.RunUntil(() => Names<PvpRankItemUIController>(item => item.battleTeamNameLabel) == "Jian Xin,Tian Xia,Wu Shuang");
            // Opens the team view through the check button of the named row, using the Tap brought
            // in by the static import.
            Tap(Object.FindObjectsOfType<PvpRankItemUIController>().First(item => item.battleTeamNameLabel.text == "Jian Xin").checkButton);
            // The opponent has two cards: the third place shows empty, not the player's own third card.
            var team = Shown<BattleTeamUIController>();
            // Waits for the second card's sprite, then requires the third slot's sprite to be
            // hidden.
            GameHost.RunUntil(() => team.CardItemList[1].CardSprite.gameObject.activeSelf);
            Assert.False(team.CardItemList[2].CardSprite.gameObject.activeSelf);
        }

        [Fact]
        public void KongfuRobRobsAMissingFragmentAndCombinesAWholeOne()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("KongfuButton");
            GameHost.RunUntil(() => GameHost.Find("KongfuRobButton") != null);
            GameHost.Tap("KongfuRobButton");
            GameHost.RunUntil(() => GameHost.Find("combineButton") != null);
            // Swallow Step's second part is missing: the player robs it.
            GameHost.Tap("fragmentPart_5");
            // Tapping the missing part lists the three opponents for it.
            GameHost.RunUntil(() => Names<KongfuOpponentSelectEnemyItemController>(item => item.opponentNameLabel) == "Hei Feng,Mo Yan,Su Lan");

            // Today's one win opens the first box: its items come to the player. The refresh brings other opponents.
            Shown<KongfuOpponentSelectUIController>().itemBox1.openedBoxSprite.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("getButton") != null);
            GameHost.Tap("getButton");
            // Both items from the box must be listed before the window is closed through its
            // single-item root.
            GameHost.RunUntil(() => Names<GetItemUIItemController>(item => item.NameLabel) == "Experience Pill,Money");
            Tap(Object.FindObjectOfType<GetItemUIController>().G1ItemRoot.ConfirmButton);
            GameHost.Tap("refreshButton");
            // The refresh must replace all three opponents with another set.
            GameHost.RunUntil(() => Names<KongfuOpponentSelectEnemyItemController>(item => item.opponentNameLabel) == "Bai Shi,Lu Ping,Shan Gui");

            GameHost.Tap("robButton");
            GameHost.RunUntil(() => GameHost.Find("RobCountSelectionDlg") != null);
            // Shan Gui is a robot: the rob-count dialog asks how often, and the player robs once.
            GameHost.Tap("ButtonSweepOnce");
            GameHost.RunUntil(() => GameHost.Find("btnSkip") != null);
            Frames(30);
            GameHost.Tap("btnSkip");
            GameHost.RunUntil(() => GameHost.Find("robKongfuLabel") != null);
            var result = Shown<KongfuRobBattleResultUIController>();
            // Waits for the success label, then the rob label must begin with the kongfu's name.
            GameHost.RunUntil(() => result.robSuccessLabel.gameObject.activeInHierarchy);
            Assert.StartsWith("Swallow Step", result.robKongfuLabel.text);

            GameHost.RunUntil(() => result.buttonConfirm.isEnabled, 40);
            result.buttonConfirm.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Find("combineButton") != null);

            // Hei Feng, a robot, robbed several times: the box shows both robs, the second won a Swallow Step fragment.
            GameHost.Tap("fragmentPart_5");
            GameHost.RunUntil(() => GameHost.Find("robButton") != null);
            GameHost.Tap("robButton");
            GameHost.RunUntil(() => GameHost.Find("ButtonSweepMulti") != null);
            GameHost.Tap("ButtonSweepMulti");
            // Names drops empty texts, so "200,200" means two rows with 200 money each. A single
            // title means only one row carries a non-empty title, and the get-item list shows the
            // single fragment.
            GameHost.RunUntil(() => Names<SweepMsgBoxItemController>(item => item.RewardGameMoneyLabel) == "200,200"
                && Names<SweepMsgBoxItemController>(item => item.TitleLabel) == "Swallow Step"
                && Names<GetItemUIItemController>(item => item.NameLabel) == "Swallow Step fragment");
            GameHost.Tap("ConfirmButton");
            GameHost.RunUntil(() => GameHost.Find("combineButton") != null);

            // Swallow Step lacks a part: no combine. Still Water has all three: it combines.
            GameHost.Tap("combineButton");
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null);
            // With one part missing, combine is refused with this tip.
            Assert.Equal("Not enough fragments to combine", GameHost.Label("TipsLabel"));
            // Selects Still Water by sending OnClick to its fragment row, then combine is tapped
            // again.
            Object.FindObjectsOfType<KongfuRobFragmentItemUIController>()
                .First(item => item.kongfuNameLabel.text == "Still Water").SendMessage("OnClick");
            GameHost.Tap("combineButton");
            GameHost.RunUntil(() => Object.FindObjectsOfType<GetItemUIItemController>().Any(item => item.NameLabel.text == "Still Water"));
            var getItem = Object.FindObjectOfType<GetItemUIController>();
            // The get-item window shows its items under one of three roots (G1, G4, G8), and only
            // the active root's confirm is pressed.
            new[] { getItem.G1ItemRoot.ConfirmButton, getItem.G4ItemRoot.ConfirmButton, getItem.G8ItemRoot.ConfirmButton }
                .First(button => button.gameObject.activeInHierarchy).SendMessage("OnClick");
            GameHost.Tap("mainUIButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }

        [Fact]
        public void DaoChangSignsUpInTheApplicationDays()
        {
            GameHost.StartToMainScene();
            GameHost.Tap("DaoChangButton");
            GameHost.RunUntil(() => GameHost.Find("ToSignUpButton") != null);
            // The request condition label is checked before signing up.
            Assert.Equal("Any escorts may fight.", GameHost.Label("RequestCondLabel"));
            GameHost.Tap("ToSignUpButton");
            GameHost.RunUntil(() => GameHost.Find("ApplyDialogConfirmButton") != null);
            GameHost.Tap("ApplyDialogConfirmButton");
            // The client's DaoChang info must record the finished application before the signed-up
            // button and its tip are checked.
            GameHost.RunUntil(() => GameClient.instance.playerContext.clientDaoChangInfo.ApplicationFinished);
            GameHost.RunUntil(() => GameHost.Find("HaveSignedUpButton") != null);
            Assert.Equal("You have signed up for the tournament", GameHost.Label("TipsLabel"));
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("BJNameLable") != null);
        }
            [Fact]
        public void DaoChangFightsWithTheChangedTeamRanksAndSettles()
        {
            GameHost.StartToMainScene();
            var answers = System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer");
            // The fight answers apply until the finally block clears the overlay.
            GameHost.Server.AnswersOverlay = System.IO.Path.Combine(answers, "DaoChangFight.json");
            try
            {
                GameHost.Tap("DaoChangButton");
                GameHost.RunUntil(() => GameHost.Find("BeginFightButton") != null);
                var fight = Shown<DaoChangUIFightController>();
                // Unlike Names, this keeps list order: the first four ranking rows, read from each
                // row's NameLabel child.
                Assert.Equal("Lin Feng,Tester,Bai Yun,Qiu Shui", string.Join(",", fight.RankingPlayerList.Take(4)
                    .Select(row => row.transform.FindChild("NameLabel").GetComponent<UILabel>().text)));
                // The ranking opens on the default group's rewards by rank.
                GameHost.Tap("CheckGroupRewardInfoButton");
                GameHost.RunUntil(() => GameHost.Find("CheckTheRankingRootCancelButton") != null);
                // Each reward row becomes "rank:item count" from its first reward item, and the
                // rows are sorted and joined.
                Assert.Equal("1:Gold 100,2:Gold 50", string.Join(",", Object.FindObjectsOfType<DaoChangUICheckRankingItemSubController>()
                    .Select(row => row.TeamRankRewardRankNumLabel.text + ":" + row.RewardItemList[0].NameLabel.text + " " + row.RewardItemList[0].NumberValueLabel.text).OrderBy(row => row)));
                GameHost.Tap("CheckTheRankingRootCancelButton");

                GameHost.Tap("BeginFightButton");
                GameHost.RunUntil(() => GameHost.Find("FightDialogChangeBattleTeamButton") != null);
                Assert.Equal("Lin Feng", GameHost.Label("FightDialogEnemyNameLabel"));
                GameHost.Tap("FightDialogChangeBattleTeamButton");
                // The change-team dialog's confirm starts the fight against the named enemy.
                Shown<DaoChangUIFightChangeBattleTeamDialogController>().ApplyDialogConfirmButton.SendMessage("OnClick");
                GameHost.RunUntil(() => GameHost.Find("btnSkip") != null);
                Frames(30);
                GameHost.Tap("btnSkip");
                GameHost.RunUntil(() => GameHost.Find("buttonCheckFormation") != null);
                var result = Shown<PvpBattleResultUIController>();
                Assert.True(result.winUIGroup.activeSelf);
                // After the win, the client counts one challenge and ranks the player's team
                // first.
                Assert.Equal(1, GameClient.instance.playerContext.clientDaoChangInfo.ChallengeCount);
                Assert.Equal(1, GameClient.instance.playerContext.clientDaoChangInfo.GetSelfTeamRank());

                // The fight days end: back from the result, the tournament shows its final ranks.
                GameHost.Server.AnswersOverlay = System.IO.Path.Combine(answers, "DaoChangSettlement.json");
                // The settlement answers are set before confirm is pressed, so the requests sent
                // on leaving the result get them.
                GameHost.RunUntil(() => result.buttonConfirm.isEnabled, 40);
                result.buttonConfirm.SendMessage("OnClick");
                GameHost.RunUntil(() => GameHost.Find("NextActivityTimeInfoLabel") != null);
                var settlement = Shown<DaoChangUISettlementController>();
                Assert.Equal("Jian Xin,Tian Xia", string.Join(",", settlement.DiamondRankPlayers.Take(2).Select(row => row.GetComponent<UILabel>().text)));
                // Only two diamond ranks are filled, so the third row stays inactive.
                Assert.False(settlement.DiamondRankPlayers[2].activeSelf);
                // The first gold-rank row's Integral child shows 60.
                Assert.Equal("60", settlement.GoldRankPlayers[0].transform.FindChild("Integral").GetComponent<UILabel>().text);
            }
            finally
            {
                GameHost.Server.AnswersOverlay = null;
            }
        }

        // No challenge left and 10 gold: the purchase (20 gold) leads to the recharge screen, whose
        // return comes back to the Dao Chang; the PVE levels still open after it.
        [Fact]
        public void DaoChangShortOfGoldReturnsFromRechargeAndTheLevelsStillOpen()
        {
            GameHost.StartToMainScene();
            // Starts from the fight answers. Zero challenges left makes the buy button show, and
            // the DaoChangInfoReq entry adds a money notification with 10 gold.
            var overlay = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(
                System.IO.Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "DaoChangFight.json")));
            overlay["DaoChangInfoAck"]["ReleaseChallengeCount"] = 0;
            overlay["DaoChangInfoReq"] = Newtonsoft.Json.Linq.JObject.Parse("{ 'PlayerMoneyInfoNtf': { 'CurrentGameMoney': 5000, 'CurrentGoldMoney': 10 } }");
            // GetTempFileName creates an empty file and returns its path, and the edited answers
            // are written to it before any tap.
            GameHost.Server.AnswersOverlay = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(GameHost.Server.AnswersOverlay, overlay.ToString());
            try
            {
                GameHost.Tap("DaoChangButton");
                GameHost.RunUntil(() => GameHost.Find("BuyFightCountButton") != null);
                GameHost.Tap("BuyFightCountButton");
                // Confirming the purchase leads to the lack-money box, then to recharge, whose
                // return button goes back to the Dao Chang.
                Tap(Shown<TipsWindowsUIController>().ConfirmButton);
                Tap(Shown<LackMoneyMsgBoxUIController>().rechargeButton);
                Tap(Shown<RechargeUIController>().ReturnButton);
                GameHost.RunUntil(() => GameHost.Find("BuyFightCountButton") != null);
                GameHost.Tap("MainUIButton");
                GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
                // The chapter and level screens must still open after the recharge detour.
                GameHost.Tap("PVEButton");
                GameHost.RunUntil(() => GameHost.Find("EnterChapterButton") != null);
                GameHost.Tap("EnterChapterButton");
                GameHost.RunUntil(() => GameHost.Find("PlayButton") != null);
            }
            finally
            {
                // Deletes the temp file while AnswersOverlay still holds its path, then clears the
                // overlay.
                System.IO.File.Delete(GameHost.Server.AnswersOverlay);
                GameHost.Server.AnswersOverlay = null;
            }
        }
    }
}
