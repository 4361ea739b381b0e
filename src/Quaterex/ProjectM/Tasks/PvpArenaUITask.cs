/*
 * Drives the PvP arena screen. The server's arena reply comes in through SetupForStart.
 * UpdateDynamicDataCacheImpl turns it into per-rank enemy sprite paths and the player's own
 * picture and team icon paths, and CollectAllSpriteForLoadDynamicRes passes those paths to the
 * sprite loader. Once both the main arena layer and the best-record layer are loaded,
 * OnLoadResComplete binds their controllers and UpdateDynamicDataToViewImpl fills in rank, team,
 * challengers and an optional highest-rank reward popup. Each button handler first returns unless
 * the task is running and boc is false, then ends the current user guide step; network requests
 * block input until they finish, and most outcomes open another UI task, often pausing this one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class PvpArenaUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// The task name is the class name, which is also the key used by StartUITask calls and by
        /// the user guide location lookup below.
        /// </summary>
        public PvpArenaUITask() : base(typeof(PvpArenaUITask).Name){}

        /// <summary>
        /// Raised once at the end of OnLoadResComplete and then cleared, so each subscription gets
        /// at most one call.
        /// </summary>
        public event Action<PvpArenaUITask> eventOnDynamicDataToViewFinished;
        /// <summary>
        /// Holds the action to run when the current user guide step ends; OnStop and OnPause drop
        /// it.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        /// <summary>
        /// Built in server order from the reply's PlayerNearby list; the view selects the last
        /// challenger by default.
        /// </summary>
        private List<ArenaEnemyInfo> _currentArenaEnemys = new List<ArenaEnemyInfo>();
        /// <summary>
        /// Keyed by EnemyRank, as are the two maps below; each enemy adds an entry here and in the
        /// pictures map even when its path is empty.
        /// </summary>
        private Dictionary<int, string> _arenaEnemyIcons = new Dictionary<int, string>();
        private Dictionary<int, string> _arenaEnemyPictures = new Dictionary<int, string>();
        private Dictionary<int, List<string>> _arenaEnemyTeamIcons = new Dictionary<int, List<string>>();
        /// <summary>
        /// Unique non-empty sprite paths to load. It is not cleared when the cache is rebuilt, so
        /// it keeps every path gathered since the task was created.
        /// </summary>
        private HashSet<string> _needLoadResPathList = new HashSet<string>();

        /// <summary>
        /// Icon paths for the player's cards in fighting slots, in list order; the view builds a
        /// sprite list of the same length from it.
        /// </summary>
        private List<string> _selfTeamIcons = new List<string>();
        private string _selfPicture;
        /// <summary>
        /// Set by the refresh button and read by the next SetSelfLeaderSprite call, which then
        /// resets it, so it affects one view update only.
        /// </summary>
        private bool _isRefresh;

        /// <summary>
        /// Latest arena reply; it must be set before the cache is built, because its PlayerNearby
        /// list is enumerated there.
        /// </summary>
        private ArenaInfoAck _areanInfoAck;
        /// <summary>
        /// Aliases the base class's layer field, so the base loading logic tracks the main arena
        /// layer.
        /// </summary>
        private QuaterexScreenLayer _mainPvpArenaUILayer { get { return _uiLayer; } set { _uiLayer = value; } }
        private QuaterexScreenLayer _historyHighestRewardUILayer;
        /// <summary>
        /// Aliases the base controller field; the cast yields null if the stored controller is not
        /// a PvpArenaUIController.
        /// </summary>
        private PvpArenaUIController _baseController { get { return _uiCtrl as PvpArenaUIController; } set { _uiCtrl = value; } }
        private PvpHistoryBestRecordUIController _historyBestRecordController;

        /// <summary>
        /// Call before the task starts; the refresh handler also calls it with the new reply before
        /// rebuilding the cache.
        /// </summary>
        public void SetupForStart(ArenaInfoAck msg)
        {
            _areanInfoAck = msg;
        }

        /// <summary>
        /// Stops music, clears both controllers and destroys both layers. Nulling the controllers
        /// makes OnLoadResComplete look them up and subscribe again on a later load.
        /// </summary>
        protected override void OnStop()
        {
            AudioManager.Instance.StopBackGroundMusic();

            if (_historyBestRecordController != null)
            {
                _historyBestRecordController.ClearContext();
                _historyBestRecordController = null;
            }

            if (_baseController != null)
            {
                _baseController.ClearContext();
                _baseController = null;
            }

            SceneManager.instance.DestroyLayer(_mainPvpArenaUILayer);
            SceneManager.instance.DestroyLayer(_historyHighestRewardUILayer);
            eventOnUserGuideEnd = null;
        }

        /// <summary>
        /// Unlike OnStop, only takes the layers off the scene stack; layers and controllers are
        /// kept, so a resumed task reuses them without subscribing again.
        /// </summary>
        protected override void OnPause()
        {
            AudioManager.Instance.StopBackGroundMusic();

            SceneManager.instance.RemoveFromStack(_mainPvpArenaUILayer);
            SceneManager.instance.RemoveFromStack(_historyHighestRewardUILayer);

            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        /// <summary>
        /// Both layers report to the same callback; CheckLoadResComplete waits for both before the
        /// load counts as done.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _mainPvpArenaUILayer = sceneMgr.FindOrCreateLayer("PvpArenaUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PvpArenaUI") });

            _mainPvpArenaUILayer.events += OnLayerLoadFinished;

            _historyHighestRewardUILayer = sceneMgr.FindOrCreateLayer("HistoryBestRecordPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("HistoryBestRecordPrefab") });
            _historyHighestRewardUILayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
            // Every cache is rebuilt from scratch so ranks from an earlier reply cannot leak into
            // the view.
            _arenaEnemyIcons.Clear();
            _arenaEnemyPictures.Clear();
            _arenaEnemyTeamIcons.Clear();
            _selfPicture = null;
            _selfTeamIcons.Clear();

            this._currentArenaEnemys.Clear();
            foreach (ProArenaPlayerRankInfo p in this._areanInfoAck.PlayerNearby)
            {
                _currentArenaEnemys.Add(new ArenaEnemyInfo(p));
            }
            _selfPicture = GameClient.instance.playerContext.GetCardPictureInfo(0).BattleCutInRes;

            for (int i = 0; i < _currentArenaEnemys.Count; i++)
            {
                ArenaEnemyInfo arenaEnemyInfo = _currentArenaEnemys[i];
                // Dictionary.Add throws if two nearby players share a rank, so ranks in the reply
                // must be distinct.
                _arenaEnemyIcons.Add(arenaEnemyInfo.EnemyRank, arenaEnemyInfo.EnemyIconPath);
                // The HashSet already ignores repeats; the Contains test just skips a needless
                // Add.
                if (!String.IsNullOrEmpty(arenaEnemyInfo.EnemyIconPath) && !_needLoadResPathList.Contains(arenaEnemyInfo.EnemyIconPath))
                {
                    _needLoadResPathList.Add(arenaEnemyInfo.EnemyIconPath);
                }

                _arenaEnemyPictures.Add(arenaEnemyInfo.EnemyRank, arenaEnemyInfo.EnemyMainPicturePath);
                if (!String.IsNullOrEmpty(arenaEnemyInfo.EnemyMainPicturePath) && !_needLoadResPathList.Contains(arenaEnemyInfo.EnemyMainPicturePath))
                {
                    _needLoadResPathList.Add(arenaEnemyInfo.EnemyMainPicturePath);
                }

                // A rank gets a team-icon list only when the enemy has at least one team icon
                // path. SelectGroupItem treats a missing entry as an empty team-icon list.
                foreach (string teamIconPath in arenaEnemyInfo.EnemyTeamIconsPath)
                {
                    if (!_arenaEnemyTeamIcons.ContainsKey(arenaEnemyInfo.EnemyRank))
                    {
                        _arenaEnemyTeamIcons.Add(arenaEnemyInfo.EnemyRank, new List<string>());
                    }
                    _arenaEnemyTeamIcons[arenaEnemyInfo.EnemyRank].Add(teamIconPath);
                    if (!String.IsNullOrEmpty(teamIconPath) && !_needLoadResPathList.Contains(teamIconPath))
                    {
                        _needLoadResPathList.Add(teamIconPath);
                    }
                }
            }

            _selfPicture = GameClient.instance.playerContext.GetCardPictureInfo(0).BattleCutInRes;
            if (!String.IsNullOrEmpty(_selfPicture) && !_needLoadResPathList.Contains(_selfPicture))
            {
                _needLoadResPathList.Add(_selfPicture);
            }

            // Only cards whose slot index is below BattleTeamFightingCount count. For example,
            // with a limit of 3 and slot indices 0 to 4, slots 0, 1 and 2 add icons. The picture
            // is looked up by list position i, not by slot index.
            for (int i = 0; i < GameClient.instance.playerContext.battleTeamCardList.Count; i++)
            {
                if (GameClient.instance.playerContext.battleTeamCardList[i].BattleTeamSlotIndex >= ConstDefine.BattleTeamFightingCount)
                    continue;

                string iconResPath = GameClient.instance.playerContext.GetCardPictureInfo(i).IconRes;
                _selfTeamIcons.Add(iconResPath);
                if (!String.IsNullOrEmpty(iconResPath) && !_needLoadResPathList.Contains(iconResPath))
                {
                    _needLoadResPathList.Add(iconResPath);
                }
            }
        }

        /// <summary>
        /// Each gathered path becomes one SpriteInfo entry keyed by its path; the view later looks
        /// sprites up by the same path.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (string resPath in _needLoadResPathList)
            {
                spriteDict.Add(resPath, new SpriteInfo(resPath));
            }
        }

        protected override bool CheckLoadResComplete()
        {
            // The main layer's readiness is checked by the base; this adds the best-record layer,
            // so neither controller is searched for before its layer exists.
            return _historyHighestRewardUILayer.isLoaded && base.CheckLoadResComplete();
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // Like the base does for the main layer: the best-record layer's later events (its push
            // onto the stack) must not complete the load again.
            if (layerName == _historyHighestRewardUILayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                _historyHighestRewardUILayer.events -= OnLayerLoadFinished;
            }
            // The base handles the main layer and decides whether the whole load is complete.
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override void OnLoadResComplete()
        {
            // The main layer goes on the scene stack before the controllers are searched for.
            SceneManager.instance.PushStack(_mainPvpArenaUILayer);

            if (_baseController == null)
            {
                // Passing true includes inactive children, so a controller on a hidden object is
                // still found; none found is treated as fatal.
                PvpArenaUIController[] controllers = _mainPvpArenaUILayer.GetComponentsInChildren<PvpArenaUIController>(true);
                if (controllers.Length == 0)
                {
                    throw new Exception("PvpArenaUIController can not find");
                }
                // Handlers are wired only when the controller is first found; after a pause it is
                // kept, so they are not added twice.
                _baseController = controllers[0];

                _baseController.eventOnButtonBounsClick += OnButtonBounsClick;
                _baseController.eventOnHomeButtonClick += OnHomeButtonClick;
                _baseController.eventOnRecordButtonClick += OnRecordButtonClick;
                _baseController.eventOnRefreshButtonClick += OnRefreshButtonClick;
                _baseController.eventOnTabExchangeClick += OnTabExchangeClick;
                _baseController.eventOnTabFightingClick += OnTabFightingClick;
                _baseController.eventOnTabRankClick += OnTabRankClick;
                _baseController.eventOnButtonFightClick += OnButtonFightClick;
            }

            if (_historyBestRecordController == null)
            {
                PvpHistoryBestRecordUIController[] controllers = _historyHighestRewardUILayer.GetComponentsInChildren<PvpHistoryBestRecordUIController>(true);

                if (controllers.Length == 0)
                {
                    throw new Exception("PvpHistoryBestRecordUIController can not find");
                }
                _historyBestRecordController = controllers[0];
                _historyBestRecordController.eventOnConfirmButtonClick += OnHistoryBestRecordUIConfirmButtonClick;
            }

            // Input stays blocked until the view is filled, so no button acts on stale data.
            UpdateDynamicDataToView();
            UnblockUIInput();

            if (eventOnDynamicDataToViewFinished != null)
            {
                eventOnDynamicDataToViewFinished(this);
                // Clearing after the call makes this a one-shot notification.
                eventOnDynamicDataToViewFinished = null;
            }

            PMCommonUtility.PlayBackgroundMusicWithID("PVPBattleReadyBG");
        }

        /// <summary>
        /// Fills the arena screen from the player context and the caches. Sprite lists hold null
        /// where a path has no loaded sprite, so positions stay aligned with the icon lists.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            PlayerContext playerContext = GameClient.instance.playerContext;

            _baseController.SetLabelRank(playerContext.currentArenaRank);
            _baseController.UpdateArenaRecordEventTag(playerContext.HasNewTag_PVP());
            _baseController.SetSelfFightPower(playerContext.fightPower);
            List<SpriteInfo> tempList = new List<SpriteInfo>();
            foreach (string iconPath in _selfTeamIcons)
            {
                SpriteInfo spriteInfo;
                if (_spriteDict.TryGetValue(iconPath, out spriteInfo))
                {
                    tempList.Add(spriteInfo);
                }
                else
                {
                    tempList.Add(null);
                }
            }
            _baseController.SetSelfDetailInfo(playerContext.bjName, tempList);

            SpriteInfo selfSprite = null;
            if (_selfPicture != null)
            {
                _spriteDict.TryGetValue(_selfPicture, out selfSprite);                
            }           
            // A true refresh flag is passed here once and then reset, so later updates show the
            // sprite without it.
            _baseController.SetSelfLeaderSprite(selfSprite, _isRefresh);
            _isRefresh = false;

            Dictionary<int, SpriteInfo> currentArenaEnemyMap = new Dictionary<int, SpriteInfo>();
            foreach (KeyValuePair<int, string> pair in _arenaEnemyIcons)
            {
                SpriteInfo spriteInfo;
                if (_spriteDict.TryGetValue(pair.Value, out spriteInfo))
                {
                    // Enemies whose icon is not loaded still get an entry, with a null sprite, so
                    // every rank has a value.
                    currentArenaEnemyMap.Add(pair.Key, spriteInfo);
                }
                else
                {
                    currentArenaEnemyMap.Add(pair.Key, null);
                }
            }
            _baseController.UpdateChallengers(_currentArenaEnemys, currentArenaEnemyMap);
            _baseController.SetChallengerTimesLabel(playerContext.arenaRemainChallengeCount, playerContext.arenaMaxChallengeCount);
            // Each challenger item's click is routed to OnArenaGroupItemClick; this runs on every
            // view update.
            foreach (PvpArenaUIBottomGroupItemController item in _baseController.challengerList)
            {
                item.eventOnArenaGroupItemClick += OnArenaGroupItemClick;
            }

            // With enemies present the last challenger is selected. With none, the player's own
            // team, power and picture fill the challenger panel.
            if (_currentArenaEnemys.Count != 0)
            {
                PvpArenaUIBottomGroupItemController arenGroupItemToSelect = _baseController.challengerList[_baseController.challengerList.Count - 1];
                SelectGroupItem(arenGroupItemToSelect);
            }
            else
            {
                _baseController.SetChallengerDetailInfo(null, tempList, playerContext.fightPower);
                _baseController.SetEnemyLeaderSprite(selfSprite, false);
            }

            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_mainPvpArenaUILayer);

            PlayerContext pc = GameClient.instance.playerContext;
            // The reward popup appears once per reward: the flag is cleared after the layer is
            // pushed. The shown change is old highest rank minus new rank, e.g. 50 − 30 = 20.
            if (pc.isExistHighestRankReward == true)
            {
                _historyBestRecordController.SetCurrentRankValue(pc.newRank);
                _historyBestRecordController.SetHistoryBestRecordValue(pc.oldHighestRank);
                _historyBestRecordController.SetRankChangeValueLabel(pc.oldHighestRank - pc.newRank);
                _historyBestRecordController.SetRewardValue(pc.highestRankAward);
                sceneMgr.PushStack(_historyHighestRewardUILayer);

                pc.isExistHighestRankReward = false;
            }

            // If a guide step exists for this screen it is launched with input blocked while it
            // runs, and ending that step pauses the guide task.
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PvpArenaUITask).Name));
            if (userGuideData != null)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Returning true makes every load fetch sprites again instead of reusing earlier ones.
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // Returning true makes every start rebuild the caches from the current arena reply.
            return true;
        }

        private void OnButtonBounsClick()
        {
            Debug.Log("PvpArenaUITask::OnButtonBounsClick");

            // Same guard as every handler here: a click while the task is not running, or while
            // boc is true, is ignored.
            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            UITaskManager.Instance.StartUITask<PvpRewardCheckUITask>(typeof(PvpRewardCheckUITask).Name);
        }

        private void OnHomeButtonClick()
        {
            Debug.Log("PvpArenaUITask::OnHomeButtonClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            // This task is paused before the main scene task starts, so its layers leave the stack
            // first.
            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }        

        public void OnRecordButtonClick()
        {
            Debug.Log("PvpArenaUITask::OnRecordButtonClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            BlockUIInput();

            PVPRecordListReqNetTask recordListReqTask = new PVPRecordListReqNetTask(PVPFightType.PVPFightType_Arena);
            // Runs when the request ends: input is unblocked first, then success opens the replay
            // list and failure shows a relogin or generic tip.
            recordListReqTask.onStop += delegate(Task task)
            {
                PVPRecordListReqNetTask returnTask = recordListReqTask;
                UnblockUIInput();

                if (returnTask.isSuccess)
                {
                    // The record tag is refreshed because the fetched list can change what
                    // HasNewTag_PVP reports.
                    _baseController.UpdateArenaRecordEventTag(GameClient.instance.playerContext.HasNewTag_PVP());
                    UITaskManager.Instance.StartUITask<PvpArenaRelplayListUITask>(typeof(PvpArenaRelplayListUITask).Name, delegate(PvpArenaRelplayListUITask newTask)
                    {
                        newTask.SetupForStart(returnTask.Msg, "NormalPvp");
                    });
                }
                else if (returnTask.isRelogin)
                {                    
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else 
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };
            recordListReqTask.Start();
        }

        private void OnRefreshButtonClick()
        {
            Debug.Log("PvpArenaUITask::OnRefreshButtonClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            // Marks the next view update as a refresh for the leader sprite display.
            _isRefresh = true;
            BlockUIInput();

            PVPArenaInfoReqNetTask refreshReqTask = new PVPArenaInfoReqNetTask();
            refreshReqTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                PVPArenaInfoReqNetTask refreshTask = task as PVPArenaInfoReqNetTask;
                if (refreshTask.isSuccess)
                {
                    // On success the whole data path reruns: store the new reply, rebuild the
                    // caches, then reload sprites, which ends in a fresh view update.
                    this.SetupForStart(refreshTask.Msg);
                    UpdateDynamicDataCache();
                    StartLoadDynamicRes(OnDynamicResLoadFinished);
                }
                else if (refreshTask.isRelogin)
                {                    
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };
            refreshReqTask.Start();
        }

        private void OnTabExchangeClick()
        {
            Debug.Log("PvpArenaUITask::OnTabExchangeClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            // The shop list is requested from the server only when the player context says it is
            // needed; otherwise the shop opens straight away.
            if (GameClient.instance.playerContext.NeedSendPvpCreditShopListReq())
            {
                BlockUIInput();

                PvpCreditShopListReqNetTask pvpCreditShopListReqTask = new PvpCreditShopListReqNetTask();
                pvpCreditShopListReqTask.onStop += delegate(Task task)
                {
                    UnblockUIInput();

                    PvpCreditShopListReqNetTask refreshTask = task as PvpCreditShopListReqNetTask;
                    if (refreshTask.isSuccess)
                    {
                        // Paused only after a successful request, so a failure leaves the arena
                        // screen active with a tip.
                        this.Pause();
                        UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, delegate(ShopListUITask shopTask)
                        {
                            shopTask.SetupForStart("PvpCreditShop");
                        });
                    }
                    else if(refreshTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else 
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                };
                pvpCreditShopListReqTask.Start();
            }
            else
            {
                this.Pause();
                UITaskManager.Instance.StartUITask<ShopListUITask>(typeof(ShopListUITask).Name, delegate(ShopListUITask shopTask)
                {
                    shopTask.SetupForStart("PvpCreditShop");
                });
            }
           
        }

        private void OnTabFightingClick()
        {
            Debug.Log("PvpArenaUITask::OnTabFightingClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }
        }

        private void OnTabRankClick()
        {
            Debug.Log("PvpArenaUITask::OnTabRankClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            // Unlike most handlers no click sound is played before the guide step ends and input
            // is blocked.
            OnUserGuideEnd();
            BlockUIInput();

            ArenaTopRankReqNetTask arenaTopRankTask = new ArenaTopRankReqNetTask();
            arenaTopRankTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                ArenaTopRankReqNetTask returnTask = task as ArenaTopRankReqNetTask;
                if (returnTask.isSuccess)
                {
                    this.Pause();
                    UITaskManager.Instance.StartUITask<PvpRankUITask>(typeof(PvpRankUITask).Name, delegate(PvpRankUITask newTask)
                    {
                        // The rank screen gets the player's current arena rank and the top players
                        // from the reply.
                        newTask.SetupForStart(GameClient.instance.playerContext.currentArenaRank, returnTask.Msg.TopPlayers);
                    });
                }
                else if (returnTask.isRelogin)
                {                    
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else 
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };
            arenaTopRankTask.Start();
        }                 

        private void OnButtonFightClick()
        {
            Debug.Log("PvpArenaUITask::OnButtonFightClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            // A fight needs a selected challenger; without one the click does nothing.
            if (_baseController.currentSelectedItem == null)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("BattleButton");

            OnUserGuideEnd();
            PlayerContext playerContext = GameClient.instance.playerContext;

            // With no challenges left no fight is sent. If no refreshes remain a tip is shown,
            // chosen by whether VIP level is below the maximum; otherwise a window offers a
            // refresh at the current cost and calls OnPvpCountRefreshConfirm on confirm.
            if (playerContext.arenaRemainChallengeCount <= 0)
            {  
                if(playerContext.GetReleaseArenaRefreshCount() == 0)
                {
                    if(playerContext.VIPLevel < ConstDefine.VIPLevelMax)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PvpCountRefreshCountMax", "PvpCountRefreshCountMax").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("RefreshCountMax").Value, 2);
                    }
                }
                else
                {
                    UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) => {
                        task.SetupForStartByPvpCountRefresh(GameClient.instance.playerContext.GetReleaseArenaRefreshCount(),
                            GameClient.instance.playerContext.GetArenaRefreshCost());
                        task.SetEventOnConfirm(OnPvpCountRefreshConfirm);
                    });
                }
                return;
            }

            BlockUIInput();

            // The request names the opponent by the selected item's enemy id and rank.
            ArenaPVPFightNetTask fightReqTask = new ArenaPVPFightNetTask(_baseController.currentSelectedItem.arenaInfo.EnemyId, _baseController.currentSelectedItem.arenaInfo.EnemyRank);
            fightReqTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                ArenaPVPFightNetTask returnTask = task as ArenaPVPFightNetTask;
                if (returnTask.isSuccess)
                {
                    this.Pause();

                    ProPVPFightInfo fightInfo = returnTask.Msg.FightInfo;
                    ProPVPFightDropInfo dropInfo = returnTask.Msg.DropInfo;

                    // Names and team index are captured before the battle task starts; the arena
                    // task type is passed so the battle knows which screen it came from.
                    string name0 = GameClient.instance.playerContext.bjName;
                    string name1 = _baseController.currentSelectedItem.arenaInfo.EnemyName;
                    int selfTeamIndex = 0;

                    UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, delegate(PvpBattleTask battleTask) 
                    { 
                        battleTask.SetupForStart(fightInfo, dropInfo, name0, name1, selfTeamIndex, typeof(PvpArenaUITask));
                    });
                }
                else
                {
                    if (returnTask.isRelogin)
                    {                        
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                    }
                    // After a failed fight the arena data is requested again, so the opponent list
                    // is reloaded from the server.
                    OnRefreshButtonClick();      
                }
            };
            fightReqTask.Start();
        }

        private void OnPvpCountRefreshConfirm()
        {
            Debug.Log("PvpArenaUITask::OnPvpCountRefreshConfirm");
            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            // Too little gold opens the lack-of-money box instead. One of its callbacks starts the
            // arena task again with the current reply; the other pauses this task.
            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetArenaRefreshCost())
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, 
                (task) => {
                    task.SetupForStart(()=>
                    {
                        UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, (arenaTask) => {
                            arenaTask.SetupForStart(_areanInfoAck);
                        });
                    }, ()=>{
                        this.Pause();
                    });

                });
                return;
            }

            BlockUIInput();

            ArenaChallengeNumRefreshReqNetTask ArenaChallengeNumRefReqTask = new ArenaChallengeNumRefreshReqNetTask();
            ArenaChallengeNumRefReqTask.onStop += delegate(Task task)
            {
                UnblockUIInput();

                ArenaChallengeNumRefreshReqNetTask returnTask = task as ArenaChallengeNumRefreshReqNetTask;
                if (returnTask.isSuccess)
                {
                    // Success only redraws the challenge count label from the updated player
                    // context.
                    _baseController.SetChallengerTimesLabel(GameClient.instance.playerContext.arenaRemainChallengeCount,
                        GameClient.instance.playerContext.arenaMaxChallengeCount);
                }
                else if (returnTask.isRelogin)
                {                    
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };
            ArenaChallengeNumRefReqTask.Start();
        }

        private void OnArenaGroupItemClick(PvpArenaUIBottomGroupItemController sender)
        {
            Debug.Log("PvpArenaUITask::OnArenaGroupItemClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
            SelectGroupItem(sender);
        }

        /// <summary>
        /// Shows the chosen challenger's team icons and leader picture, looked up by the item's
        /// enemy rank in the caches built for the current reply.
        /// </summary>
        private void SelectGroupItem(PvpArenaUIBottomGroupItemController sender)
        {
            List<SpriteInfo> spiriteInfoList = new List<SpriteInfo>();
            // A rank with no team-icon entry from the cache build has no team icons to show.
            List<string> teamIcons;
            if (!_arenaEnemyTeamIcons.TryGetValue(sender.arenaInfo.EnemyRank, out teamIcons))
            {
                teamIcons = new List<string>();
            }
            foreach (string resPath in teamIcons)
            {
                SpriteInfo spriteInfo;
                if (_spriteDict.TryGetValue(resPath, out spriteInfo))
                {
                    spiriteInfoList.Add(spriteInfo);
                }
                else
                {
                    spiriteInfoList.Add(null);
                }
            }
            _baseController.SetChallengerSelected(sender, spiriteInfoList);

            SpriteInfo enemyLeaderSprite = null;
            // The indexer expects the rank to be in the pictures map; every enemy added in the
            // cache build gets an entry there.
            _spriteDict.TryGetValue(_arenaEnemyPictures[sender.arenaInfo.EnemyRank], out enemyLeaderSprite);
            _baseController.SetEnemyLeaderSprite(enemyLeaderSprite, false);
        }

        /// <summary>
        /// Closes the highest-rank reward popup by popping the scene stack, which holds that layer
        /// on top after the view update.
        /// </summary>
        private void OnHistoryBestRecordUIConfirmButtonClick()
        {
            Debug.Log("PvpArenaUITask::OnHistoryBestRecordUIConfirmButtonClick");

            if (state != TaskState.Running || boc == true)
            {
                return;
            }

            // As in the fight handler, nothing happens unless a challenger is selected.
            if (_baseController.currentSelectedItem == null)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            SceneManager.instance.PopStack();
        }

        /// <summary>
        /// Runs the pending end action for the current guide step once and clears it. If the guide
        /// still has a step for this screen it is launched again, with a new end action that pauses
        /// the guide task.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PvpArenaUITask).Name));
            if (userGuideData != null)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () => { BlockUIInput(); }, () => { UnblockUIInput(); });
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
    }
}
