using System.IO;
using System.Linq;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Xunit;
using Object = UnityEngine.Object;

namespace ProjectM.Tests
{
    [Collection("Game")]
    public class NewPlayerJobsTests
    {
        [Fact]
        public void NewPlayerPlaysTheOpeningAndDemoBattleThenPicksACardAndIsGuidedToRename()
        {
            GameHost.StartToMainScene();
            var oldPlayer = GameHost.Server.PlayerFile;
            try
            {
                GameHost.Server.PlayerFile = Path.Combine(GameHost.RepoRoot(), "stubs", "GameServer", "NewPlayer.json");
                GameHost.BackToLogin();
                GameHost.Tap("EnterGameButton");
                GameHost.Find("AccountInput").GetComponent<UIInput>().value = "newcomer";
                GameHost.Find("PasswardInput").GetComponent<UIInput>().value = "pwd";
                GameHost.Tap("LoginInputLoginButton");

                GameHost.RunUntil(() => Object.FindObjectsOfType<OpeningUIController>().Any(c => c.gameObject.activeInHierarchy));
                GameHost.RunUntil(() => GameHost.Find("NextButton") != null);
                GameHost.Tap("NextButton");
                GameHost.RunUntil(() => TaskManager.instance.FindTask("DemoPvpBattleTask") != null);
                // The demo battle plays itself, stopping at its story boards until tapped on.
                GameHost.RunUntil(() =>
                {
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
                GameHost.RunUntil(() => TaskManager.instance.FindTask("UserGuideUITask").state != TaskState.Running);
            }
            finally
            {
                GameHost.Server.PlayerFile = oldPlayer;
            }
        }
    }
}
