using Quaterex.ProjectM.Core;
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
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        static void ToLevelsScreen()
        {
            GameHost.StartToMainScene();
            // The login announcement holds the main scene's buttons until it is closed.
            GameHost.RunUntil(() => GameHost.Find("ConfirmButton") != null || !GameClient.instance.playerContext.canShowAnnouncement);
            if (GameClient.instance.playerContext.canShowAnnouncement)
                GameHost.Tap("ConfirmButton");
            GameHost.Tap("PVEButton");
            GameHost.RunUntil(() => GameHost.Find("EnterChapterButton") != null);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Misty Pass");
            GameHost.Tap("EnterChapterButton");
            GameHost.RunUntil(() => GameHost.Find("PlayButton") != null);
        }

        // Main scene -> chapters -> levels -> play: the battle runs frame by frame to the result screen,
        // which shows the server's drops; its confirm leads back to the levels and the main scene.
        [Fact]
        public void PveLevelIsPlayedToItsResultScreen()
        {
            ToLevelsScreen();
            GameHost.Tap("PlayButton");

            // The counters run up to the drops.
            GameHost.RunUntil(() => GameHost.Find("lblExpCount") != null && GameHost.Label("lblExpCount") == "20", 120);
            GameHost.RunUntil(() => GameHost.Label("lblGoldCount") == "100");

            GameHost.RunUntil(() => GameHost.Find("buttonConfirm").GetComponent<UIButton>().isEnabled);
            GameHost.Tap("buttonConfirm");
            GameHost.RunUntil(() => GameHost.Find("MainUIButton") != null);
            GameHost.Tap("MainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }
    }
}
