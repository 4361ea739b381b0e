/*
 * Tests the network client and the game's start at three levels. NetworkTests runs a
 * GameServerStandIn on a loopback port and uses IClient directly: it ticks the client itself and
 * records the callbacks in Handler. StartTests drive the whole game in the Game collection,
 * covering the login flow, the download path with its server list, relogin after the server
 * restarts, and a net task stopped early. OfflineStartTests run the example program as a child
 * process and read its console output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Xunit;

namespace ProjectM.Tests
{
    public class NetworkTests
    {
        /// <summary>
        /// Records what the client reports: every message in arrival order, the result of the
        /// auth-token login, and whether a disconnect was seen.
        /// </summary>
        class Handler : IClientEventHandler
        {
            public List<object> Messages = new List<object>();
            /// <summary>
            /// Stays -1 until an auth login ack arrives. The login waits for 0.
            /// </summary>
            public int LoginResult = -1;
            public bool Disconnected;

            public void OnConnected() { }
            public void OnDisconnected() { Disconnected = true; }
            public void OnError(int err) { }
            public void OnLoginByAuthTokenAck(int result, bool needRedirect, string sessionToken) { LoginResult = result; }
            public void OnLoginBySessionTokenAck(int result) { }
            public void OnMessage(object msg, int msgId) { Messages.Add(msg); }
        }

        /// <summary>
        /// The server stand-in on a free loopback port, and a client logged in to it by auth token.
        /// </summary>
        static GameServerStandIn StartAndLogin(Handler handler, out IClient client)
        {
            int port = GameHost.FreePort();
            var root = GameHost.RepoRoot();
            // The server is given two ports, port and port + 1, along with the asset folder and
            // the player data file.
            var server = new GameServerStandIn(port, port + 1, Path.Combine(root, "src", "Assets"),
                Path.Combine(root, "stubs", "GameServer", "Player.json"));
            server.Start();
            client = ClientFactory.CreateClient(handler);
            // The return value and the later ack are checked separately: TickUntil waits for the
            // ack's result to be 0.
            Assert.True(client.LoginByAuthToken("127.0.0.1", port, "1|test|test|pwd|Self|0|0", "1.0.0", "longininwithoutsdk"));
            TickUntil(client, () => handler.LoginResult == 0);
            return server;
        }

        /// <summary>
        /// Ticks the client every 10 ms until done holds or 10 seconds pass, then asserts done, so
        /// a timeout fails the test instead of hanging it.
        /// </summary>
        static void TickUntil(IClient client, Func<bool> done)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
            {
                client.Tick();
                Thread.Sleep(10);
            }
            // done is checked one more time, so a condition that turns true after the last loop
            // check still passes.
            Assert.True(done());
        }

        [Fact]
        public void AuthLoginGetsPlayerInfoThenInitEnd()
        {
            var handler = new Handler();
            IClient client;
            var server = StartAndLogin(handler, out client);
            Assert.True(client.SendMessage(new PlayerInfoReq()));
            // Waits until PlayerInitEndNtf is the last message received. By then, the asserts
            // below expect the player info and the card list to have arrived.
            TickUntil(client, () => handler.Messages.LastOrDefault() is PlayerInitEndNtf);
            // Single also requires exactly one PlayerInfoAck.
            var info = handler.Messages.OfType<PlayerInfoAck>().Single();
            Assert.Equal("Tester", info.Name);
            Assert.Equal(12, (int)info.Level);
            Assert.True(handler.Messages.OfType<CardsListAck>().Single().Cards.Count > 1);
            client.Close();
            server.Stop();
        }

        [Fact]
        public void DroppedConnectionReachesHandler()
        {
            var handler = new Handler();
            IClient client;
            var server = StartAndLogin(handler, out client);
            // Stopping the server drops the connection from the server's side, and the handler
            // must see OnDisconnected within TickUntil's 10 seconds.
            server.Stop();
            TickUntil(client, () => handler.Disconnected);
            client.Close();
        }
    }

    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void StartReachesMainSceneWithThePlayerFromTheServer()
        {
            GameHost.StartToMainScene();
            Assert.Equal("Tester", GameHost.Label("BJNameLable"));
            // Both labels come from the server's player data: Tester at level 12, as in
            // AuthLoginGetsPlayerInfoThenInitEnd.
            Assert.Equal("12", GameHost.Label("LevelLable"));
        }

        [Fact]
        public void DownloadPathGetsTheDataFilesAndTheServerList()
        {
            GameHost.StartToMainScene();
            // Switches the preferences to the download path: patch files are fetched, the
            // preferred IP and port are not used, and both URLs point at GameHost's HTTP port.
            var prefs = GameClient.instance.preferences;
            prefs.SkipUpdatePatchFiles = false;
            prefs.UsePrefIPPort = false;
            prefs.DownloadRootURL = "http://127.0.0.1:" + GameHost.HttpPort;
            prefs.ServerListUrl = prefs.DownloadRootURL + "/serverlist";
            GameHost.Tap("SetupButton");
            GameHost.RunUntil(() => GameHost.Find("RLoginButton") != null);
            GameHost.Tap("RLoginButton");
            // The download manager stops in this state until the update message is confirmed.
            GameHost.RunUntil(() => LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.WaitForStartDownLoadDataFiles);
            GameHost.Tap("UpdateMsgConfirmButton");
            GameHost.RunUntil(() => LavaDownloadManager.Instance.State == LavaDownloadManager.StateId.DownloadServerListOk);
            // DataRootPath is joined to the file name by plain concatenation, so it must already
            // end with a separator.
            Assert.Equal("1.0.0", File.ReadAllText(LavaDownloadManager.Instance.DataRootPath + "ClientVersion.txt"));
            GameHost.RunUntil(() => GameHost.Label("ServerNameLabel").StartsWith("Stand-in"));
            // A server that is not open yet is refused.
            PickServer(3);
            GameHost.Tap("EnterGameButton");
            // Entering a server that is not open shows a tip containing NotOpen. One more frame
            // then runs, and the login message must not be the start-of-game one.
            GameHost.RunUntil(() => GameHost.Find("TipsLabel") != null && GameHost.Label("TipsLabel").Contains("NotOpen"));
            StandInPlayer.RunFrame();
            Assert.NotEqual(prefs.StrInitlizeForGameStart, GameHost.Label("LoginMsgLabel"));
            PickServer(1);
            // Picks server 1 and logs in, so the game is back in the main scene for later tests.
            GameHost.Login();
        }

        /// <summary>
        /// Opens the server list and sends OnClick to the RecentServer object of the item with that
        /// ServerId. It then checks that the chosen name shows in ServerNameLabel. First throws if
        /// the list has no such server.
        /// </summary>
        static void PickServer(int serverId)
        {
            GameHost.Tap("ServerButton");
            var item = UnityEngine.Object.FindObjectsOfType<LoginServerListItemUIController>().First(c => c.mServerListItem.ServerId == serverId);
            item.RecentServer.gameObject.SendMessage("OnClick");
            Assert.Equal(item.mServerListItem.ServerName, GameHost.Label("ServerNameLabel"));
        }

        [Fact]
        public void DroppedConnectionEndsInARelogin()
        {
            GameHost.StartToMainScene();
            int result = -1;
            // result stays -1 until a session-token login ack arrives.
            GameClient.instance.playerContext.EventOnLoginBySessionTokenAck += r => result = r;
            // Restarting the server drops the client's connection. The next request, opening the
            // mail, must end in a ReloginTask that finishes with result 0.
            GameHost.Server.Stop();
            GameHost.Server.Start();
            GameHost.Tap("MailButton");
            GameHost.RunUntil(() => result == 0 && TaskManager.instance.FindTask("ReloginTask") == null);
        }

        /// <summary>
        /// Two mail list requests back to back: the first one's ack arrives before the second's
        /// waiting layer has loaded, and stops both; the second still reports its end.
        /// </summary>
        [Fact]
        public void RequestStoppedBeforeItsWaitingLayerLoadedStillEnds()
        {
            GameHost.StartToMainScene();
            // The task type is looked up by name, and Activator's nonPublic argument true lets it
            // use a non-public constructor.
            var type = typeof(GameClient).Assembly.GetType("Quaterex.ProjectM.Tasks.MailBriefInfoListReqNetTask");
            var first = (Task)Activator.CreateInstance(type, true);
            first.Start();
            // A first request runs all the way to Stopped before the timed part begins.
            GameHost.RunUntil(() => first.state == TaskState.Stopped);

            first = (Task)Activator.CreateInstance(type, true);
            first.Start();
            StandInPlayer.RunFrame();
            // After one frame the new request is still Running, because its ack has not yet been
            // handled.
            Assert.Equal(TaskState.Running, first.state);
            // The 500 ms sleep gives the first ack time to arrive before the second task starts.
            Thread.Sleep(500);
            var second = (Task)Activator.CreateInstance(type, true);
            bool secondEnded = false;
            // secondEnded is set only through onStop, so the last assert checks that the end was
            // reported, not just the state.
            second.onStop += t => secondEnded = true;
            second.Start();
            GameHost.RunUntil(() => first.state == TaskState.Stopped && second.state == TaskState.Stopped);
            Assert.True(secondEnded);
        }
    }

    public class OfflineStartTests
    {
        /// <summary>
        /// The example as the host runs it, with taskList ["EldaVoTestTask"]: FakeLibClient logs in
        /// (no server runs) and a PVE battle opens.
        /// </summary>
        [Fact]
        public void EldaVoTestTaskOpensAPveBattleOffline()
        {
            // Runs ProjectM.Example.dll from the test's output folder with dotnet, passing the
            // task name as its argument.
            var start = new System.Diagnostics.ProcessStartInfo("dotnet",
                Path.Combine(AppContext.BaseDirectory, "ProjectM.Example.dll") + " EldaVoTestTask");
            start.WorkingDirectory = GameHost.RepoRoot();
            // Its own temporary folder: ConfigDataTests copies the tables into the default persistent folder meanwhile.
            start.Environment["TMPDIR"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ProjectM.Offline")).FullName;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            var output = new System.Text.StringBuilder();
            using (var example = System.Diagnostics.Process.Start(start))
            {
                // Output lines arrive on another thread, and the lock keeps these appends apart
                // from Shown's reads.
                example.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
                example.BeginOutputReadLine();
                var end = DateTime.Now.AddSeconds(60);
                // Every second, sends the commands wait 30 and show, until the output contains the
                // lbMaxWaveCount label or 60 seconds pass.
                while (!Shown(output, "label  lbMaxWaveCount:") && DateTime.Now < end)
                {
                    example.StandardInput.WriteLine("wait 30");
                    example.StandardInput.WriteLine("show");
                    Thread.Sleep(1000);
                }
                // quit asks the example to end. WaitForExit blocks until the process is gone, and
                // the using block then disposes the process handle.
                example.StandardInput.WriteLine("quit");
                example.WaitForExit();
            }
            // Both texts are checked after exit, so a timed-out loop shows up as the second assert
            // failing.
            Assert.True(Shown(output, "FakeLibClient:OnLoginByAuthToken"));
            Assert.True(Shown(output, "label  lbMaxWaveCount:"));
        }

        /// <summary>
        /// Reads the whole output under the same lock the output handler takes.
        /// </summary>
        static bool Shown(System.Text.StringBuilder output, string text)
        {
            lock (output) return output.ToString().Contains(text);
        }
    }
}
