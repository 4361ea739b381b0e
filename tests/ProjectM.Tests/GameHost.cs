using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace ProjectM.Tests
{
    /// <summary>
    /// Tests that run the game: it exists once in a process, so they run one after another.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public class GameCollection
    {
    }

    /// <summary>
    /// The game booted as example/ boots it, against the server stand-in on a free loopback port.
    /// </summary>
    public static class GameHost
    {
        public static GameServerStandIn Server;
        public static int Port;
        public static int HttpPort;

        public static string RepoRoot()
        {
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "ProjectM.sln")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Boots once: the stand-in, the first scene with TaskLauncher and LoginTask, the login by
        /// account and password, until the main scene shows.
        /// </summary>
        public static void StartToMainScene()
        {
            if (Server != null)
            {
                BackToMainScene();
                return;
            }
            var root = RepoRoot();
            Port = FreePort();
            HttpPort = FreePort();
            Server = new GameServerStandIn(Port, HttpPort, Path.Combine(root, "src", "Assets"),
                Path.Combine(root, "stubs", "GameServer", "Player.json"));
            Server.Start();
            var run = Path.Combine(Path.GetTempPath(), "ProjectM.Tests." + Port);
            StandInPlayer.SetPaths(Path.Combine(root, "src", "Assets"), Path.Combine(run, "persistent"), Path.Combine(run, "cache"));
            new GameObject("DataEyeManger").AddComponent<DataEyeManger>();
            GameClient.instance.preferences.ServerPort = Port;
            new GameObject("TaskLauncher").AddComponent<TaskLauncher>().taskList = new List<string> { "LoginTask" };
            RunUntil(() => Find("EnterGameButton") != null);
            Login();
        }

        /// <summary>
        /// Enter, account and password, login: until the main scene shows.
        /// </summary>
        public static void Login()
        {
            Tap("EnterGameButton");
            Find("AccountInput").GetComponent<UIInput>().value = "tester";
            Find("PasswardInput").GetComponent<UIInput>().value = "pwd";
            Tap("LoginInputLoginButton");
            RunUntil(() => Find("BJNameLable") != null);
            // The login announcements the server pushed show over the main scene until closed.
            var playerContext = GameClient.instance.playerContext;
            if (playerContext.canShowAnnouncement && playerContext.proLoginAnnouncementInfo.Count > 0)
            {
                AnnouncementUIController announcement = null;
                RunUntil(() => (announcement = UnityEngine.Object.FindObjectsOfType<AnnouncementUIController>().FirstOrDefault()) != null
                    && !string.IsNullOrEmpty(announcement.ContentLabel.text));
                announcement.ConfirmButton.gameObject.SendMessage("OnClick");
                RunUntil(() => !playerContext.canShowAnnouncement);
            }
        }

        /// <summary>
        /// A test may end on any screen and change the player: the screens still running are
        /// paused, and the player returns to the login and logs in again, as from the settings, so
        /// each test starts from the main scene with the player the server holds.
        /// </summary>
        static void BackToMainScene()
        {
            BackToLogin();
            Login();
        }

        /// <summary>
        /// Pauses the running screens and returns to the login, until its enter button shows.
        /// </summary>
        public static void BackToLogin()
        {
            var tasks = (Dictionary<string, Task>)typeof(UITaskManager)
                .GetField("_UITaskDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UITaskManager.Instance);
            foreach (var task in tasks.Values.ToList())
            {
                if (task.state == TaskState.Running && task.name != "LoadingUITask")
                {
                    task.Pause();
                }
            }
            typeof(GameClient).Assembly.GetType("Quaterex.ProjectM.Tasks.LoginTask").GetMethod("ReturnToLogin").Invoke(null, null);
            RunUntil(() => Find("EnterGameButton") != null);
        }

        public static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        public static void Tap(string name)
        {
            Find(name).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            StandInPlayer.RunFrame();
        }

        public static void Tap(Component widget)
        {
            widget.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            StandInPlayer.RunFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                StandInPlayer.RunFrame();
                Thread.Sleep(5);
            }
        }

        public static string Label(string name)
        {
            return Find(name).GetComponent<UILabel>().text;
        }

        // The first object of that kind on screen, once there is one.
        public static T Shown<T>() where T : UnityEngine.Object
        {
            T found = null;
            RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault()) != null);
            return found;
        }

        public static void RunUntil(Func<bool> done, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                StandInPlayer.RunFrame();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }
    }
}
