/*
 * Holds the client's long-lived services behind a lazily created singleton and drives them from
 * the heartbeat's frame events. The first access to instance runs Initialize, which loads
 * preferences, then sets up logging, resources and audio, fetches the coroutine, scene and task
 * managers, and subscribes Tick, FixedTick and Destroy to the heartbeat, with optional SDK and
 * analytics setup last. InitlizeForGameStart is a coroutine run later: it drops any old
 * connection, loads config data on a worker thread while yielding each frame, loads process data,
 * then builds the player context and server connection and reports through onEnd.
 * ClearForReturnToLogin releases those last two again.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Log;

namespace Quaterex.ProjectM.Core
{
    public class GameClient
    {
        //used to download.
        public const string streamingAssetsFileListPath = "StreamingAssetsFileList.txt";

        private static GameClient _instance;
        public static GameClient instance
        {
            get
            {
                if (_instance == null)
                {
                    // _instance is stored before Initialize runs, so code reached from Initialize
                    // that reads instance gets this object instead of building another. If
                    // Initialize returns early, the half-set object stays stored and the getter
                    // never retries.
                    _instance = new GameClient();
                    _instance.Initialize();
                    Debug.Log("[Singleton] An instance of Game class is created.");
                }
                return _instance;
            }
        }

        public ClientPref preferences { get; protected set; }

        //coroutine manager
        public Quaterex_CoroutineManager coroutineManager { get; protected set; }
        //Special task manager
        public TaskManager taskManager { get; protected set; }
        //Resource system
        public ResourceManager resourceManager { get; protected set; }
        //Audio System
        public AudioManager audioManager { get; protected set; }
        //Scene System
        public SceneManager sceneManager { get; protected set; }
        //ConfigDataLoader
        public ClientConfigDataLoader configLoader { get; protected set; }
        //Server Connection
        public IClient serverConnection { get; set; }

        public PlayerContext playerContext { get; protected set; }

        //Game user identifier
        public string UserUID { get; set; }

        public string AuthToken { get; set; }

        public string ChannelID { get; set; }

        public ServerListItem LoginServer { get; set; }

        private Lava_HeartBeat _heartBeat;
        protected GameClient ()
        {
        }

        protected void Initialize ()
        {
            GlobalExceptionHandler.SetGloablExceptionHandler();

            // Preferences must load first because logging, resource and SDK setup all read them;
            // without them nothing else is set up.
            if (!this.LoadClientPreferences())
            {
                return;
            }

            Debug.MainThread = Thread.CurrentThread;
            // Logs go under the temporary cache path in a Log folder; Unity console logging stays
            // on unless the preference disables it.
            LogManager.Instance.Initlize(!preferences.DisableUnityEngineLog, true, UnityEngine.Application.temporaryCachePath + "/Log/", "Log");

            resourceManager = ResourceManager.instance;
            if (!resourceManager.Initialize(
                this.preferences.LoadAssetFromBundleInEditorPlayModeFromBuildPath,
                this.preferences.LoadAssetFromBundleInEditorPlayModeFromDownloadPath,
                this.preferences.LoadAssetFromResourcesInEditorPlayMode,
                this.preferences.RestoreDependenceInLoadAssetFromResource,
                this.preferences.WorkWithPreRestoreRes))
            {
                Debug.LogError("resourceManager.Initialize fail");
                return;
            }

            audioManager = AudioManager.Instance;
            if (!audioManager.Initlize())
            {
                Debug.LogError("audioManager.Initialize fail");
                return;
            }

            UnityEngine.Application.targetFrameRate = 60;

            // These three are fetched only after resources and audio succeed; any early return
            // above leaves them null and Tick unsubscribed.
            coroutineManager = Quaterex_CoroutineManager.instance;
            sceneManager = SceneManager.instance;
            taskManager = TaskManager.instance;

            // Reading the heartbeat's instance creates its GameObject if none exists, which starts
            // the frame events that call Tick.
            _heartBeat = Lava_HeartBeat.instance;
            _heartBeat.onUpdating += this.Tick;
            _heartBeat.onFixedUpdating += this.FixedTick;
            _heartBeat.onDestroying += this.Destroy;

            if (this.preferences.WorkWithPlatformSDK)
            {
                // The result handler is attached before StartInit so an init result raised during
                // that call is not missed.
                SDKManager.instance.EventOnInitEnd += (int ret, string msg) =>
                {
                    if (ret != 0)
                    {
                        Debug.LogError(string.Format("SDKManager OnInitEnd fail ret={0} {1}", ret, msg));
                    }
                    else
                    {
                        Debug.Log("SDKManager OnInitEnd Success");
                    }
                };


                ISDKProvider provider = SDKManager.instance.FindSDKProvider();
                if (provider == null)
                {
                    Debug.LogError("SDKManager FindSDKProvider fail");
                    // Returning here also skips the DataEye setup below.
                    return;
                }

                SDKManager.instance.StartInit(provider);
            }

            if (this.preferences.WorkWithDataEye)
            {
                DataEyeManger.instance.Init();
            }
        }

        public IEnumerator InitlizeForGameStart(Action<bool> onEnd)
        {
            // An existing connection is closed first so a repeated game start never leaves two
            // connections open.
            if (serverConnection != null)
            {
                serverConnection.Close();
                serverConnection = null;
            }

            if (!resourceManager.InitlizeForGameStart())
            {
                Debug.LogError("resourceManager.InitlizeForGameStart fail");
                onEnd(false);
                yield break;
            }

            // The config loader is built off the main thread; polling IsAlive once per frame keeps
            // the game updating until the thread finishes.
            var configProc = new Thread(InitlizeForGameStartForConfigureData);
            configProc.Start();
            while (configProc.IsAlive)
            {
                yield return null;
            }

            // Process data is loaded only once per run: when a loader is already set, the
            // short-circuit skips LoadProcessData.
            if (BattleSimulaterManager.ProcessDataLoader == null
                && !LoadProcessData())
            {
                Debug.LogError("LoadProcessData fail");
                onEnd(false);
                yield break;
            }

            Debug.Log(string.Format("GameClient.InitlizeForGameStart LoadProcessData end t={0}", DateTime.Now));


            // With patch updates skipped the version comes from preferences; otherwise from the
            // download manager's downloaded version.
            if (instance.preferences.SkipUpdatePatchFiles)
            {
                playerContext = new PlayerContext(instance.preferences.ClientVersion);
            }
            else
            {
                playerContext = new PlayerContext(LavaDownloadManager.Instance.GetDownloadClientVersion());
            }
            Debug.Log(string.Format("GameClient.InitlizeForGameStart PlayerContext() end t={0}", DateTime.Now));

            serverConnection = ClientFactory.CreateClient(playerContext);
            Debug.Log(string.Format("GameClient.InitlizeForGameStart CreateClient() end t={0}", DateTime.Now));

            // A failure here is only logged; onEnd(true) is still reported below.
            if (!playerContext.InitlizeForGameStart())
            {
                Debug.LogError("playerContext.InitlizeForGameStart Fail");
            }

            Debug.Log(string.Format("GameClient.InitlizeForGameStart playerContext.InitlizeForGameStart() end t={0}", DateTime.Now));

            onEnd(true);
        }

        void InitlizeForGameStartForConfigureData()
        {
            Debug.Log(string.Format("GameClient.InitlizeForGameStart init ClientConfigDataLoader start t={0}", DateTime.Now));

            configLoader = new ClientConfigDataLoader("/DataRoot/ConfigData/");

            LogicDataHelper.ConfigDataLoader = configLoader;

            Debug.Log(string.Format("GameClient.InitlizeForGameStart init ClientConfigDataLoader end t={0}", DateTime.Now));
        }

        void UpdateconfigDataSerializedSeq (int configDataSerializedSeq)
        {
            // The sequence number is stored as plain decimal text in a file under the persistent
            // path.
            string persistDataDir = Utils.GetFilePersistentPath("ConfigDataSerializedSeq.txt");
            File.WriteAllText(persistDataDir, configDataSerializedSeq.ToString());
        }

        int GetConfigDataSerializedSeq ()
        {
            string persistDataDir = Utils.GetFilePersistentPath("ConfigDataSerializedSeq.txt");

            // Returns 0 when the file is missing or its text is not an integer, e.g. "12" yields
            // 12 but "abc" yields 0.
            if (!File.Exists(persistDataDir))
            {
                return 0;
            }

            var txt = File.ReadAllText(persistDataDir);
            var seq = 0;
            if (int.TryParse(txt, out seq))
            {
                return seq;
            }

            return 0;
        }

        //清理登录时无用的对象
        public void ClearForReturnToLogin ()
        {
            // The player context is disconnected before the connection is closed; afterwards
            // HasLogined returns false until the next game start.
            if (playerContext != null)
            {
                playerContext.Disconnect();
                playerContext = null;
            }

            if (serverConnection != null)
            {
                serverConnection.Close();
                serverConnection = null;
            }

        }

        public bool HasLogined ()
        {
            // Both objects are set together by InitlizeForGameStart and cleared together by
            // ClearForReturnToLogin.
            return playerContext != null && serverConnection != null;
        }





        /// <summary>
        /// Called from the heartbeat's OnDestroy; after tearing down the managers it unsubscribes
        /// all three handlers and drops the heartbeat reference.
        /// </summary>
        void Destroy ()
        {
            taskManager.Destroy();
            sceneManager.Destroy();
            coroutineManager = null;
            resourceManager.Destroy();

            _heartBeat.onDestroying -= this.Destroy;
            _heartBeat.onFixedUpdating -= this.FixedTick;
            _heartBeat.onUpdating -= this.Tick;
            _heartBeat = null;
        }

        void Tick ()
        {
            // Timer is advanced first so the systems below see this frame's time.
            Timer.Tick();

            // Connection and player context exist only between game start and return to login, so
            // they are null-checked; the managers below were all assigned before Tick was
            // subscribed.
            if (serverConnection != null)
            {
                serverConnection.Tick();
            }

            if (playerContext != null)
            {
                playerContext.Tick();
            }

            resourceManager.Tick();

            sceneManager.Tick();

            taskManager.Tick();

            audioManager.Tick();
        }

        void FixedTick ()
        {
        }

        bool LoadClientPreferences ()
        {
            // Resources.Load needs a path relative to a Resources folder without extension, e.g.
            // "Assets/Resources/Cfg/Pref.asset" becomes "Cfg/Pref". The path must contain a dot,
            // or Substring gets a length of -1 and throws.
            var defaultClientPrefPath = ClientPref.defaultClientPrefPath.Replace("Assets/Resources/", string.Empty);
            defaultClientPrefPath = defaultClientPrefPath.Substring(0, defaultClientPrefPath.LastIndexOf('.'));
            preferences = UnityEngine.Resources.Load(defaultClientPrefPath, typeof(ClientPref)) as ClientPref;
            if (preferences == null)
            {
                Debug.LogError("LoadClientPreferences fail path = " + defaultClientPrefPath);
                return false;
            }
            return true;
        }

        bool LoadProcessData()
        {
            string content = resourceManager.LoadTextFile(ProcessConfig.processDataPath);

            // Null or empty text returns false and leaves ProcessDataLoader unset, so the caller
            // reports failure.
            if (!string.IsNullOrEmpty(content))
            {
                var loader = new ClientProcessDataLoader(content);
                BattleSimulaterManager.ProcessDataLoader = loader;
                return true;
            }

            return false;
        }
    }
}
