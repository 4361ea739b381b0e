/*
 * Shows the result screen after a PVP fight. SetupForStart stores the fight and drop data, and
 * OnStart begins three loads: the result UI layer, an optional level-up layer and the icon atlases
 * for random drops. Every load callback calls CheckLoadResComplete, so the UI is built only when
 * the last of them reports done. Close clicks go through OnBattleResultUIClose. After a win with
 * no card chosen, it first flips a random card and waits for the flip to finish, and then
 * OnBattleResultUICloseImpl picks the next screen from the stored button type. _blockUIInput is
 * shared by user guide callbacks, network requests and the formation view, and clicks are dropped
 * while it is set.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Quaterex.ProjectM.Tasks {
    //pvp战斗结算界面
    public class PvpBattleResultTask: Task {
        public PvpBattleResultTask() : base(typeof(PvpBattleResultTask).Name, 2) { }

        #region IUITask
        /// <summary>
        /// Must run before the task starts, because OnLoadResComplete reads _fightInfo.Result.
        /// _flippingCardTouched starts equal to isReplayResult, so a replayed result never sends a
        /// card choice and never auto-flips a card on close. mode only matters to the confirm
        /// button, which handles "NormalPvp" and "DaoChangPvp" and nothing else.
        /// </summary>
        public void SetupForStart(ProPVPFightInfo fightInfo, ProPVPFightDropInfo dropInfo, String name0, String name1, int selfTeamIndex, bool isReplayResult = false, string mode = "NormalPvp") {
            _fightInfo = fightInfo;
            _dropInfo = dropInfo;
            _team0Name = name0;
            _team1Name = name1;
            _selfTeamIndex = selfTeamIndex;
            _isReplayResult = isReplayResult;
            _flippingCardTouched = isReplayResult;
            _mode = mode;
        }

        /// <summary>
        /// Returns at once. The UI appears later, in OnLoadResComplete, after every asynchronous
        /// load has reported back.
        /// </summary>
        protected override bool OnStart() {
            StartLoadRes();
            return true;
        }

        /// <summary>
        /// Destroys both layers and releases the controllers. The level-up layer and its controller
        /// exist only when the drop info reported a player level up.
        /// </summary>
        protected override void OnStop() {
            _dropItemIconDic.Clear();
            _mainBattleResultUICtrl.ClearContext();
            _mainBattleResultUICtrl = null;
            SceneManager.instance.DestroyLayer(_mainBattleResultUILayer);
            if (_expressLevelUpLayer != null) {
                _expressLevelUpUICtrl.ClearContext();
                _expressLevelUpUICtrl = null;
                SceneManager.instance.DestroyLayer(_expressLevelUpLayer);
            }
            // Drops any queued guide-pause action so it cannot fire after this task has gone.
            _eventOnUserGuideEnd = null;
        }

        /// <summary>
        /// Restores the layers that OnPause took off the scene stack. The formation view's callback
        /// reaches this through Resume.
        /// </summary>
        protected override bool OnResume() {
            SceneManager.instance.PushStack(_mainBattleResultUILayer);
            if (_expressLevelUpLayer != null) {
                SceneManager.instance.PushStack(_expressLevelUpLayer);
            }
            _mainBattleResultUICtrl.gameObject.SetActive(true);
            return true;
        }

        /// <summary>
        /// Takes the layers off the stack without destroying them, so OnResume can put them back
        /// with their state intact.
        /// </summary>
        protected override void OnPause() {
            SceneManager.instance.RemoveFromStack(_mainBattleResultUILayer);
            if (_expressLevelUpLayer != null) {
                SceneManager.instance.RemoveFromStack(_expressLevelUpLayer);
            }
            _eventOnUserGuideEnd = null;
        }
        #endregion
        #region 资源加载
        /// <summary>
        /// Starts the layer loads and the atlas loads. Drop icons are deduplicated by name in
        /// _dropItemIconDic and atlases by path in atlasLoadSet. For example, three drops whose two
        /// distinct icons share one atlas give two dictionary entries and one atlas load.
        /// </summary>
        private void StartLoadRes() {
            SceneManager sm = SceneManager.instance;
            _mainBattleResultUILayer = sm.FindOrCreateLayer(
                                                            "PvPBattleResultUI",
                                                            ScreenLayerType.UI,
                                                            ResourcePathHelper.GetResPath("PVPBattleResultUI")
                                                           );
            // Subscribes before the load finishes, so OnLayerLoadFinished hears the LoadOk event
            // for this layer.
            _mainBattleResultUILayer.events += OnLayerLoadFinished;

            // Clears the icons from any earlier run so stale SpriteInfo entries are not shown
            // again.
            _dropItemIconDic.Clear();
            if (_dropInfo != null) {
                HashSet<string> atlasLoadSet = new HashSet<string>();
                foreach(ProDropItemInfo itemInfo in _dropInfo.RandomDrop) {
                    string icon = null;
                    string itemNum = null;
                    bool isChar = false;
                    // A drop whose detail lookup fails, or that has no icon, is skipped and simply
                    // gets no icon entry.
                    if(PlayerContext.GetDetailFromDropItemInfo(itemInfo, out icon, out itemNum, ref isChar) && icon != null) {
                        SpriteInfo spInfo = new SpriteInfo(icon);
                        if (!_dropItemIconDic.ContainsKey(icon)) {
                            _dropItemIconDic.Add(icon, spInfo);
                            atlasLoadSet.Add(spInfo.atlasPath);
                        }
                    }
                }
                // The level-up layer is created only when this fight raised the player's level.
                // CheckLoadResComplete and OnLoadResComplete test the same flag before touching
                // that layer.
                if (_dropInfo.IsPlayerLevelUp) {
                    _expressLevelUpLayer = null;
                    _expressLevelUpLayer = sm.FindOrCreateLayer("ExpressLevelUpUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ExpressLevelUpUI"));
                    _expressLevelUpLayer.events += OnLayerLoadFinished;
                }
                // Set to false only when drop info exists. Without drops, the flag keeps its
                // initial true and completion depends on the main layer alone.
                _isDynamicResLoaded = false;
                Dictionary<string, UnityEngine.Object> unusedDic = new Dictionary<string, UnityEngine.Object>();
                // Finishing is reported through onStop, which calls OnDropItemResLoadFinisehd. The
                // loaded objects are read from the task's loadedAssets, keyed by atlas path.
                LoadAssetsTask loadAtlasAssetTask = new LoadAssetsTask("loadBattleResultUITask", atlasLoadSet, unusedDic);
                loadAtlasAssetTask.onStop += OnDropItemResLoadFinisehd;
            }
        }

        /// <summary>
        /// Gives each SpriteInfo the atlas that the load task returned. Lookup failures are only
        /// logged and leave that sprite without an atlas, but the flag is still set so the screen
        /// can open.
        /// </summary>
        private void OnDropItemResLoadFinisehd(Task task) {
            LoadAssetsTask loadTask = task as LoadAssetsTask;
            if (loadTask == null) {
                Debug.LogError("Unexpected task");
                return;
            }
            foreach(KeyValuePair<string, SpriteInfo> kvp in _dropItemIconDic) {
                FillUIAtlasFromSpriteInfo(loadTask, kvp.Value);
            }
            _isDynamicResLoaded = true;
            if (CheckLoadResComplete()) OnLoadResComplete();
        }

        /// <summary>
        /// One handler serves both layers. Each layer unsubscribes once it reports LoadOk. A failed
        /// level-up load throws. Any other event from the main layer, or an event arriving after
        /// the task has stopped, falls through to the completion check without unsubscribing.
        /// </summary>
        private void OnLayerLoadFinished(string layerName, string eventName, string param) {
            if (layerName == _mainBattleResultUILayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped) {
                _mainBattleResultUILayer.events -= OnLayerLoadFinished;
            }
            else
            if (_expressLevelUpLayer != null && layerName == _expressLevelUpLayer.name) {
                if (eventName != ScreenLayerEvent.LoadOk) {
                    //文件load失败
                    throw new Exception("_expressLevelUpLayer load failed");
                }
                _expressLevelUpLayer.events -= OnLayerLoadFinished;
            }

            // Whichever load finishes last makes this check pass and triggers OnLoadResComplete.
            if (CheckLoadResComplete()) OnLoadResComplete();
        }

        /// <summary>
        /// Expects the asset loaded under the atlas path to be a GameObject with a UIAtlas
        /// component. Returns false, after logging, when the path is missing or the component is
        /// absent.
        /// </summary>
        private bool FillUIAtlasFromSpriteInfo(LoadAssetsTask task, SpriteInfo spInfo) {
            UnityEngine.Object go = null;
            if (!task.loadedAssets.TryGetValue(spInfo.atlasPath, out go)) {
                Debug.LogError("Can't get gameobject from asset" + spInfo.atlasPath);
                return false;
            }
            UIAtlas atlas = (go as UnityEngine.GameObject).GetComponent<UIAtlas>();
            if (atlas == null) {
                Debug.LogError("Can't get UIAtlas from gameobject" + spInfo.atlasPath);
                return false;
            }
            spInfo.atlas = atlas;
            return true;
        }

        /// <summary>
        /// With a level up, three flags must all be true. Otherwise the atlas flag and the main
        /// layer are enough.
        /// </summary>
        private bool CheckLoadResComplete() {
            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp) {
                return _isDynamicResLoaded && _mainBattleResultUILayer.isLoaded && _expressLevelUpLayer.isLoaded;
            } else {
                return _isDynamicResLoaded && _mainBattleResultUILayer.isLoaded;
            }
        }

        /// <summary>
        /// Finds the controller only on the first call, so the close and card-click handlers are
        /// subscribed once. Passing true to GetComponentsInChildren includes inactive objects.
        /// </summary>
        private void OnLoadResComplete() {
            if (_mainBattleResultUICtrl == null) {
                PvpBattleResultUIController[] controllers = _mainBattleResultUILayer.GetComponentsInChildren<PvpBattleResultUIController>(true);
                if (controllers.Length == 0) throw new Exception("PvpBattleResultUIController can not find");
                _mainBattleResultUICtrl = controllers[0];
                _mainBattleResultUICtrl.CloseResultUIEvent += OnBattleResultUIClose;
                _mainBattleResultUICtrl.EventFlippingCardOnClick += OnFlippingCardClick;
            }
            // Add the UI to the scene stack
            SceneManager.instance.PushStack(_mainBattleResultUILayer);
            // Hooks the win pattern tween so the level-up panel is shown only after the win
            // animation, in OnUIWinPatternTweenFinished.
            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp && _expressLevelUpUICtrl == null) {
                _mainBattleResultUICtrl.OnWinPatternTweenFinishedEvent += OnUIWinPatternTweenFinished;
                ExpressLevelUpUIController[] controllers = _expressLevelUpLayer.GetComponentsInChildren<ExpressLevelUpUIController>(true);
                if (controllers.Length == 0) throw new Exception("ExpressLevelUpUIController can not find");
                _expressLevelUpUICtrl = controllers[0];
                SceneManager.instance.PushStack(_expressLevelUpLayer);
            }

            // Looks up the guide step for this screen. A step started by UI loading blocks input
            // while it runs. It also queues a pause of the guide task, which runs on the next
            // OnUserGuideEnd.
            var confUG = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PvpBattleResultTask).Name));

            if (confUG != null && confUG.IsActivateByUILoading) {
                UserGuideUITask.LaunchUserGuide(confUG, null, () => _blockUIInput = true, () => _blockUIInput = false);
                _eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }

            // The fight counts as a win when Result equals the player's team index. For example,
            // with selfTeamIndex 1, a Result of 1 plays BattleVictory and a Result of 0 plays
            // BattleDefeat.
            _mainBattleResultUICtrl.InitBattleResultUI(_fightInfo.Result == _selfTeamIndex, _dropInfo, _dropItemIconDic, _isReplayResult);
            if (_fightInfo.Result == _selfTeamIndex) {
                PMCommonUtility.PlaySoundWithID("BattleVictory");
            } else {
                PMCommonUtility.PlaySoundWithID("BattleDefeat");
            }
        }

        /// <summary>
        /// The button sound plays even for clicks that are then ignored. A click is accepted only
        /// while input is unblocked and the task is Running. Input then stays blocked, so a second
        /// click cannot start another transition.
        /// </summary>
        private void OnBattleResultUIClose(PvpBattleResultUIController.EButtonType _btnType) {
            //公共按钮音效
            PMCommonUtility.PlaySoundWithID("CommonButton");
            
            if (_blockUIInput || state != TaskState.Running) return;
            OnUserGuideEnd();
            _blockUIInput = true;
            // Stored so the deferred close, after the card rotation, knows which button was
            // pressed.
            _closeBtnType = _btnType;

            // A defeat, or a card already chosen, closes straight away. A win with no choice made
            // first flips a random card and waits for its rotation to end.
            if (_fightInfo.Result != _selfTeamIndex || _flippingCardTouched) {
                OnBattleResultUICloseImpl();
            } else {
                var cardList = _mainBattleResultUICtrl.FlippingCards;
                // Next(Count) gives an index from 0 to Count - 1, so any card can be picked.
                var nextRotateCard = cardList[ThreadSafeRandom.ThisThreadsRandom.Next(cardList.Count)];
                _mainBattleResultUICtrl.OnNextFlippingCardRotateFinished += OnNextFlippingCardRotationFinished;
                _mainBattleResultUICtrl.OnFlippingCardTouched(nextRotateCard.gameObject);
            }
        }

        /// <summary>
        /// Passes the old and new levels to the level-up panel.
        /// </summary>
        private void OnUIWinPatternTweenFinished() {
            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp) {
                _expressLevelUpUICtrl.ShowExpressLevelUpUI(_dropInfo.OrgPlayerLevel, _dropInfo.NewPlayerLevel);
            }
        }

        /// <summary>
        /// Only the first card click sends the choice request with that card's index. Later clicks
        /// return early. The click also ends the current guide step.
        /// </summary>
        private void OnFlippingCardClick(int _idx) {
            if (_flippingCardTouched) return;
            _flippingCardTouched = true;
            GameClient.instance.playerContext.OnPvpFightChooseDropItemReq(_idx);
            OnUserGuideEnd();
        }

        /// <summary>
        /// Called when the auto-flipped card stops rotating. It completes the close that
        /// OnBattleResultUIClose deferred.
        /// </summary>
        private void OnNextFlippingCardRotationFinished() {
            OnBattleResultUICloseImpl();
        }

        #region User guide

        /// <summary>
        /// Holds the actions to run when the current guide step ends. Each one pauses the guide
        /// task.
        /// </summary>
        private event Action _eventOnUserGuideEnd;

        /// <summary>
        /// Runs and clears the queued actions first, and only then may launch a click-triggered
        /// guide step. That new step queues its own pause, so each launched step is paired with a
        /// pause on the next call.
        /// </summary>
        protected void OnUserGuideEnd() {
            if (_eventOnUserGuideEnd != null) { _eventOnUserGuideEnd(); _eventOnUserGuideEnd = null; }

            var confUG = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PvpBattleResultTask).Name));
            if (confUG != null && confUG.IsActivateByUIClicked) {
                UserGuideUITask.LaunchUserGuide(confUG, null, () => _blockUIInput = true, () => _blockUIInput = false);
                _eventOnUserGuideEnd += () => UITaskManager.Instance.PauseUITask(typeof(UserGuideUITask).Name);
            }
        }
        #endregion
        /// <summary>
        /// Routes on the stored button. Most branches stop this task before starting the next UI
        /// task. The formation branch pauses instead, so the result screen can come back.
        /// </summary>
        private void OnBattleResultUICloseImpl() {
            switch (_closeBtnType) {
                case PvpBattleResultUIController.EButtonType.eConfirm:
                    // Input stays blocked until the network reply arrives. On failure, input is
                    // unblocked and a tip is shown, chosen by whether the failure requires a
                    // relogin. The result screen stays open.
                    if (_mode == "NormalPvp") {
                        _blockUIInput = true;
                        PVPArenaInfoReqNetTask getArenaInfoTask = new PVPArenaInfoReqNetTask();
                        getArenaInfoTask.onStop += (Task task) => {
                            _blockUIInput = false;
                            PVPArenaInfoReqNetTask returnTask = task as PVPArenaInfoReqNetTask;
                            if (returnTask.isSuccess) {
                                Stop();
                                // The arena screen is set up with the response message from the
                                // arena request.
                                UITaskManager.Instance.StartUITask<PvpArenaUITask>(typeof(PvpArenaUITask).Name, (PvpArenaUITask uiTask) => {
                                    uiTask.SetupForStart(returnTask.Msg);
                                });
                            } else {
                                if (returnTask.isRelogin) {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                                } else {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                                }
                            }
                        };
                        getArenaInfoTask.Start();
                    } else if (_mode == "DaoChangPvp") {
                        _blockUIInput = true;
                        DaoChangInfoReqNetTask  getDaoChangInfoTask = new DaoChangInfoReqNetTask();
                        getDaoChangInfoTask.onStop += (Task task) => {
                            _blockUIInput = false;
                            DaoChangInfoReqNetTask returnTask = task as DaoChangInfoReqNetTask;
                            if (returnTask.isSuccess) {
                                Stop();
                                UITaskManager.Instance.StartUITask<DaoChangUITask>(typeof(DaoChangUITask).Name, (DaoChangUITask uiTask) => {
                                    // The DaoChang screen is set up from the player context's
                                    // client state rather than from the request task.
                                    uiTask.SetupForStart(GameClient.instance.playerContext.clientDaoChangInfo.State);
                                });
                            } else {
                                if (returnTask.isRelogin) {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                                } else {
                                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                                }
                            }
                        };
                        getDaoChangInfoTask.Start();
                    } 
                    break;
                case PvpBattleResultUIController.EButtonType.eReplay: {
                        Stop();
                        // The fight data is copied into locals that the setup delegate captures.
                        // The delegate also passes this task's type and _mode to the battle task
                        // for the replay.
                        var pt = _fightInfo;
                        var pd = _dropInfo;
                        var n0 = _team0Name;
                        var n1 = _team1Name;
                        var si = _selfTeamIndex;
                        UITaskManager.Instance.StartUITask<PvpBattleTask>(typeof(PvpBattleTask).Name, delegate(PvpBattleTask task) {
                            // replay mode
                            task.SetupForStart(pt, pd, n0, n1, si, typeof(PvpBattleResultTask),_mode);
                        });
                    }
                    break;
                case PvpBattleResultUIController.EButtonType.eCheckFormation: {
                        // Pause keeps the layers alive. The formation view shows the fight's
                        // Team1, and its close callback resumes this task and unblocks input.
                        Pause();
                        var pt = _fightInfo;
                        var bt = UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, delegate(BattleTeamUITask task) {
                            task.SetupForStartByAnotherTeam(pt.Team1, delegate() {
                                Resume();
                                _blockUIInput = false;
                            });
                        });
                    }
                    break;
                //抽卡
                case PvpBattleResultUIController.EButtonType.eRecruit:
                    {
                        // Opens the mall with the "GambleCharacter" argument.
                        Stop();
                        UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, delegate (MallUITask uiTask)
                                {
                                    uiTask.SetupForStart("GambleCharacter");
                                });
                    }break;
                //装备强化
                case PvpBattleResultUIController.EButtonType.eEnhanceEquip:
                    {
                        // Opens the equipment list with an invalid subtype as its filter argument.
                        Stop();
                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, delegate (EquipListUITask task)
                                {
                                    task.SetupForStart("EquipList", null, EquipSubType.EquipSubType_Invalid, null, false, true);
                                });
                    }break;
                //武将升级
                case PvpBattleResultUIController.EButtonType.eUpgradeArmy:
                    {
                        // Opens the card list with the "CardList" argument.
                        Stop();
                        UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate (CardListUITask task)
                                {
                                    task.SetupForStart("CardList");
                                });
                    }break;
                //武功升级
                case PvpBattleResultUIController.EButtonType.eUpgradeSkill:
                    {
                        // Opens the kongfu list with an invalid subtype as its filter argument.
                        Stop();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, delegate (KongfuListUITask task)
                                {
                                    task.SetupForStart("KongfuList", null, KongfuSubType.KongfuSubType_Invalid, null, false, true);
                                });
                    }
                    break;
            }
        }

        #endregion


        //是否动态加载资源
        private bool _isDynamicResLoaded = true;
        /// <summary>
        /// Maps each icon name to its SpriteInfo. The atlas is filled in once the atlas load
        /// finishes, and the map is handed to the result UI.
        /// </summary>
        private Dictionary<string, SpriteInfo> _dropItemIconDic = new Dictionary<string, SpriteInfo>();
        //销毁战斗时，需要清除的ui层
        QuaterexScreenLayer _mainBattleResultUILayer;
        /// <summary>
        /// Found once, in OnLoadResComplete, and released in OnStop.
        /// </summary>
        PvpBattleResultUIController _mainBattleResultUICtrl;
        QuaterexScreenLayer _expressLevelUpLayer;
        /// <summary>
        /// Non-null only when the fight raised the player's level.
        /// </summary>
        ExpressLevelUpUIController _expressLevelUpUICtrl;

        ProPVPFightInfo _fightInfo;
        ProPVPFightDropInfo _dropInfo;
        string _team0Name;
        string _team1Name;
        /// <summary>
        /// Compared with _fightInfo.Result to decide between win and defeat.
        /// </summary>
        int _selfTeamIndex;
        /// <summary>
        /// True while a guide step, a network request or the formation view is pending.
        /// OnBattleResultUIClose ignores clicks while it is set.
        /// </summary>
        bool _blockUIInput;
        PvpBattleResultUIController.EButtonType _closeBtnType;
        bool _isReplayResult;
        /// <summary>
        /// Set by the first card choice, or at setup for a replay. It stops repeat choice requests
        /// and skips the auto-flip on close.
        /// </summary>
        bool _flippingCardTouched;
        string _mode;
    }        
}
