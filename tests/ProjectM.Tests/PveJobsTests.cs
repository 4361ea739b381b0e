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

        // Events hub -> the money vault (ChuangWangBaoZang): its stages are listed, the cleared one is
        // swept, which shows the drops and the challenges left.
        [Fact]
        public void ActiveInstanceIsEnteredFromTheEventsHubAndSwept()
        {
            ToMainScene();
            GameHost.Tap("PVEExButton");
            GameHost.RunUntil(() => GameHost.Find("enterButton") != null);
            GameHost.Find("chuangWangBaoZangController").transform.Find("unlockObj").gameObject.SendMessage("OnClick");
            GameHost.RunUntil(() => GameHost.Label("describeLabel") == "Opens at level 5.");
            GameHost.Tap("enterButton");
            GameHost.RunUntil(() => GameHost.Find("challengeCountValueLabel") != null);
            Assert.Equal("2", GameHost.Label("challengeCountValueLabel"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "Broken Bridge");

            GameHost.Tap("playButton");
            GameHost.Tap("ButtonSweep");
            GameHost.RunUntil(() => GameHost.Find("RewardGameMoneyLabel") != null);
            Assert.Equal("500", GameHost.Label("RewardGameMoneyLabel"));
            Assert.Equal("1", GameHost.Label("challengeCountValueLabel"));

            GameHost.Tap("ConfirmButton");
            GameHost.Tap("mainUIButton");
            GameHost.RunUntil(() => GameHost.Find("PVEButton") != null);
        }

        static void ToMainScene()
        {
            GameHost.StartToMainScene();
            // The login announcement holds the main scene's buttons until it is closed.
            GameHost.RunUntil(() => GameHost.Find("ConfirmButton") != null || !GameClient.instance.playerContext.canShowAnnouncement);
            if (GameClient.instance.playerContext.canShowAnnouncement)
                GameHost.Tap("ConfirmButton");
        }

        static void ToLevelsScreen()
        {
            ToMainScene();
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
