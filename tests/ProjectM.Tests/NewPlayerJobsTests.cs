/*
 * Logs in as a new account and walks the first-run path: the opening, the self-playing demo
 * battle, the pick of one card from three, the rename, and the guide into the first chapter's
 * guided battle, which auto-fight plays to its result. Waits either check a task's state or tap
 * the story board's background until a target object appears. The server's player file is swapped
 * for the new account and restored in the finally block, so tests that share GameHost keep their
 * usual player. At the end, the player context must show the first level cleared and the next
 * instance unlocked.
 */
using System.IO;
using System.Linq;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace ProjectM.Tests
{
    [Collection("Game")]
    public class NewPlayerJobsTests
    {
        [Fact]
        public void NewPlayerPlaysTheOpeningAndDemoBattlePicksACardAndIsGuidedThroughRenameToTheGuidedBattle()
        {
            GameHost.StartToMainScene();
            // Keeps the current player file so the finally block can put it back.
            var oldPlayer = GameHost.Server.PlayerFile;
            try
            {
                // Set before going back to login, so the login that follows loads the new account.
                GameHost.Server.PlayerFile = Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "NewPlayer.json");
                GameHost.BackToLogin();
                GameHost.Tap("EnterGameButton");
                GameHost.Find("AccountInput").GetComponent<UIInput>().value = "newcomer";
                GameHost.Find("PasswardInput").GetComponent<UIInput>().value = "pwd";
                GameHost.Tap("LoginInputLoginButton");

                // Only an opening controller whose object is active in the hierarchy counts; a
                // loaded but hidden one does not end the wait.
                GameHost.RunUntil(() => Object.FindObjectsOfType<OpeningUIController>().Any(c => c.gameObject.activeInHierarchy));
                GameHost.RunUntil(() => GameHost.Find("NextButton") != null);
                GameHost.Tap("NextButton");
                GameHost.RunUntil(() => TaskManager.instance.FindTask("DemoPvpBattleTask") != null);
                // The demo battle plays itself, stopping at its story boards until tapped on.
                GameHost.RunUntil(() =>
                {
                    // Each pass taps the background if a story board shows it. The wait ends once
                    // the demo task is gone, with 120 as RunUntil's second argument, as in the
                    // other long waits.
                    if (GameHost.Find("backGround") != null)
                        GameHost.Tap("backGround");
                    return TaskManager.instance.FindTask("DemoPvpBattleTask") == null;
                }, 120);
                GameHost.RunUntil(() => TaskManager.instance.FindTask("StoryBoardTask") != null);
                GameHost.RunUntil(() =>
                {
                    if (GameHost.Find("backGround") != null)
                        GameHost.Tap("backGround");
                    return GameHost.Find("buttonConfirm") != null;
                });
                // The pick offers exactly three cards. The third is chosen, and the wait below
                // checks that card id 3 reaches the client's card list.
                Assert.Equal(3, Object.FindObjectsOfType<CardSelectItemUIController>().Count());
                GameHost.Tap("cardSelectItem03");
                GameHost.Tap("buttonConfirm");
                GameHost.RunUntil(() => GameClient.instance.playerContext.CardSelectOneInThreeFlag);
                GameHost.RunUntil(() => GameClient.instance.playerContext.clientCardInfoList.Any(c => c.CardId == 3));
                GameHost.RunUntil(() =>
                {
                    if (GameHost.Find("backGround") != null)
                        GameHost.Tap("backGround");
                    return GameHost.Find("BeginButton") != null;
                });
                // The name is typed before BeginButton sends it. The wait below ends only when the
                // player context carries that name.
                GameHost.Find("UserGuideReName").GetComponent<UIInput>().value = "Wanderer";
                GameHost.Tap("BeginButton");
                GameHost.RunUntil(() => GameClient.instance.playerContext.bjName == "Wanderer");
                GameHost.RunUntil(() =>
                {
                    if (GameHost.Find("backGround") != null)
                        GameHost.Tap("backGround");
                    return Object.FindObjectsOfType<UserGuideUIController>().Any();
                });
                // The guide points at the instance button; its tap ends the guide step.
                GameHost.Tap("PVEButton");
                GameHost.RunUntil(() => TaskManager.instance.FindTask("PveInstanceTask") != null);
                // The guide task first leaves Running after the PVE tap, and the next wait needs
                // it running again. Waiting for both keeps the chapter tap from landing before the
                // guide's next step.
                GameHost.RunUntil(() => TaskManager.instance.FindTask("UserGuideUITask").state != TaskState.Running);
                // The guide leads into the chapter and to its first level's fight: the guided battle.
                GameHost.RunUntil(() => TaskManager.instance.FindTask("UserGuideUITask").state == TaskState.Running);
                GameHost.Tap("EnterChapterButton");
                GameHost.RunUntil(() => GameHost.Find("PlayButton") != null && TaskManager.instance.FindTask("UserGuideUITask").state == TaskState.Running);
                // A new device: auto-fight never switched on, so the guided battle teaches it.
                PlayerPrefs.SetInt(ClientDefine.GetAutoFightPlayerPrefKey(), 0);
                GameHost.Tap("PlayButton");
                GameHost.RunUntil(() => UITaskManager.Instance.GetUITask("UserGuidePveBattleTask")?.state == TaskState.Running);

                // The battle stops at its guide: read, then the auto-fight button it points at plays it to its end.
                UserGuideBattleUIController guide = null;
                // Assigns the guide controller inside the condition, so it can be used afterward.
                // The wait needs its xiaomanId to be 314 and the game paused (timeScale 0).
                GameHost.RunUntil(() => (guide = Object.FindObjectsOfType<UserGuideBattleUIController>().FirstOrDefault()) != null
                    && guide.xiaomanId == 314 && Time.timeScale == 0, 60);
                // Taps the guide's collider until time runs again. The next wait then needs a
                // fresh pause at a TouchGuide step, the one the auto button answers.
                while (Time.timeScale == 0)
                    GameHost.Tap(guide.touchCollider.transform);
                GameHost.RunUntil(() => guide.currentGuideType == UserGuideBattleUIController.GuideType.TouchGuide && Time.timeScale == 0);
                GameHost.Tap("buttonAuto");
                GameHost.RunUntil(() => GameHost.Find("lblExpCount") != null && GameHost.Label("lblExpCount") == "20", 120);
                GameHost.RunUntil(() => GameHost.Find("buttonConfirm").GetComponent<UIButton>().isEnabled);
                GameHost.Tap("buttonConfirm");
                GameHost.RunUntil(() => GameHost.Find("PlayButton") != null);
                var playerContext = GameClient.instance.playerContext;
                // Instance 0's easy first level must be completed, and instance 1 no longer
                // locked.
                Assert.True(playerContext.GetInstanceInfoById(0).DifficultEasyInfo.LevelList[0].IsCompleted);
                Assert.False(playerContext.GetInstanceInfoById(1).IsLock);
            }
            finally
            {
                // Runs even when a wait or an assertion throws, so the swapped player never
                // outlives this test.
                GameHost.Server.PlayerFile = oldPlayer;
            }
        }
    }
}
