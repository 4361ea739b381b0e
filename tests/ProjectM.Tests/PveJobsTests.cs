using Quaterex.ProjectM.Core;
using Xunit;

namespace ProjectM.Tests
{
    [Collection("Game")]
    public class PveJobsTests
    {
        // Main scene -> chapters -> levels -> play: the battle runs frame by frame to the result screen,
        // which shows the server's drops; its confirm leads back to the levels and the main scene.
        [Fact]
        public void PveLevelIsPlayedToItsResultScreen()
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
