/*
 * Shows the result screen after a kongfu-rob PVP fight. A caller first passes fight, drop and
 * fragment data into SetupForStart. The base task then loads the result layer, plus a level-up
 * layer when the drop reports a player level-up, caches drop icon names, loads their sprites and
 * hands everything to the result UI controller. Closing the screen goes through
 * OnBattleResultUIClose, which on a win forces a card flip if none was chosen, then acts on the
 * pressed button; most branches stop this task and start another UI task. Net requests block UI
 * input until their onStop callback unblocks it.
 */
using System;
using System.Collections.Generic;
using Quaterex;
using Quaterex.ProjectM;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    public class KongfuRobBattleResultTask : UITaskBase
    {
        /// <summary>
        /// Every handler that reacts to player input checks this first and returns early while it
        /// is true, so clicks made during a pending net request or a running guide are dropped.
        /// </summary>
        bool blockUIInput { get { return boc; } }
        /// <summary>
        /// Fields 18 to 26 are written only by SetupForStart and are read back later to rebuild or
        /// replay the same result.
        /// </summary>
        private ProPVPFightInfo _fightInfo = null;
        private ProPVPFightDropInfo _dropInfo = null;
        private ProDropItemInfo _fragmentInfo = null;
        private string _team0Name = null;
        private string _team1Name = null;
        private int _selfTeamIndex = 0;
        /// <summary>
        /// The view receives this as the flag (_battleResult == 0), while the close handling
        /// decides a win from _fightInfo.Result == _selfTeamIndex instead.
        /// </summary>
        private int _battleResult = 0;
        private uint _opponentIndex = 0;
        private bool _isReplay = false;

        /// <summary>
        /// True once a drop card has been picked. SetupForStart seeds it with isReplay, so replays
        /// never force a card flip when the screen closes.
        /// </summary>
        private bool _flippingCardTouched = false;

        /// <summary>
        /// Remembers the pressed button across the asynchronous card rotation, so
        /// OnBattleResultUICloseImpl can act on it after the flip finishes.
        /// </summary>
        private KongfuRobBattleResultUIController.EButtonType _closeBtnType = KongfuRobBattleResultUIController.EButtonType.eConfirm;

        /// <summary>
        /// Set only when the drop info reports a player level-up and null otherwise, which is why
        /// OnStop and OnPause check it before use.
        /// </summary>
        private QuaterexScreenLayer _expressLevelUpLayer = null;
        private ExpressLevelUpUIController _expressLevelUpUICtrl = null;

        public KongfuRobBattleResultTask()
            : base(typeof(KongfuRobBattleResultTask).Name)
        {
        }

        /// <summary>
        /// Holds actions to run when the current user guide ends; each subscription here pauses
        /// UserGuideUITask. It is fired and cleared by OnUserGuideEnd and dropped on stop and
        /// pause.
        /// </summary>
        event Action eventOnUserGuideEnd;

        protected override void OnStop()
        {
            _baseController.Hide();

            if (_expressLevelUpLayer != null)
            {
                // The controller's context is cleared before its layer is destroyed, and the
                // reference is dropped so a later load looks the controller up again.
                _expressLevelUpUICtrl.ClearContext();
                _expressLevelUpUICtrl = null;
                SceneManager.instance.DestroyLayer(_expressLevelUpLayer);
            }

            // Detaches the close handler so the controller's close event no longer reaches this
            // task once it is stopped.
            _baseController.CloseResultUIEvent -= OnBattleResultUIClose;

            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        /// <summary>
        /// Unlike OnStop, pausing only removes the level-up layer from the scene stack and keeps
        /// the layer and its controller alive.
        /// </summary>
        protected override void OnPause()
        {
            _baseController.Hide();

            if (_expressLevelUpLayer != null)
            {
                SceneManager.instance.RemoveFromStack(_expressLevelUpLayer);
            }

            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        /// <summary>
        /// Must run before the task starts, normally inside the StartUITask setup callback, because
        /// loading and view updates read these fields. Passing isReplay true also marks the card as
        /// already touched.
        /// </summary>
        public void SetupForStart(ProPVPFightInfo fightInfo, ProPVPFightDropInfo dropInfo, ProDropItemInfo fragmentInfo, string name0, string name1, int selfTeamIndex, int result, uint opponentIndex, bool isReplay = false)
        {
            _fightInfo = fightInfo;
            _dropInfo = dropInfo;
            _team0Name = name0;
            _team1Name = name1;
            _fragmentInfo = fragmentInfo;
            _selfTeamIndex = selfTeamIndex;
            _battleResult = result;
            _opponentIndex = opponentIndex;
            _isReplay = isReplay;
            _flippingCardTouched = isReplay;
        }

        /// <summary>
        /// Both layers report to the same OnLayerLoadFinished callback; the second layer is created
        /// only when the drop info reports a player level-up.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;

            _uiLayer = sceneMgr.FindOrCreateLayer("KongfuRobBattleResultUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("KongfuRobBattleResultUIPrefab") });
            _uiLayer.events += OnLayerLoadFinished;

            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp)
            {
                _expressLevelUpLayer = null;
                _expressLevelUpLayer = sceneMgr.FindOrCreateLayer("ExpressLevelUpUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("ExpressLevelUpUI") });
                _expressLevelUpLayer.events += OnLayerLoadFinished;
            }
        }

        /// <summary>
        /// Icon names gathered from the random drops; rebuilt on each cache update and consumed by
        /// the sprite collection and view update steps.
        /// </summary>
        List<string> _dropItemIconPath = new List<string>();
        protected override void UpdateDynamicDataCacheImpl()
        {
            _dropItemIconPath.Clear();

            if (_dropInfo != null)
            {
                // Only drops that GetDetailFromDropItemInfo resolves and that yield a non-empty
                // icon name are kept; the atlas name and multi-item flag are not used here.
                foreach (ProDropItemInfo dropItemInfo in _dropInfo.RandomDrop)
                {
                    string iconName = null;
                    string atlasName = null;
                    bool isMultiItem = false;
                    if (PlayerContext.GetDetailFromDropItemInfo(dropItemInfo, out iconName, out atlasName, ref isMultiItem) && !string.IsNullOrEmpty(iconName))
                    {
                        _dropItemIconPath.Add(iconName);
                    }
                }
            }
        }

        /// <summary>
        /// Requests each icon sprite once. For example, drops with icons A, A and B add two
        /// entries, A and B.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (string iconName in _dropItemIconPath)
            {
                if (!string.IsNullOrEmpty(iconName) && !spriteDict.ContainsKey(iconName))
                {
                    spriteDict.Add(iconName, new SpriteInfo(iconName));
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuRobBattleResultTask::OnLoadResComplete");
            SceneManager sceneMgr = SceneManager.instance;

            //1.get context  
            sceneMgr.PushStack(_uiLayer);
            // The controller is looked up and its events subscribed only when none is held yet, so
            // later loads reuse it without subscribing the handlers twice.
            if (_baseController == null)
            {
                KongfuRobBattleResultUIController[] uiCtrls = _uiLayer.GetComponentsInChildren<KongfuRobBattleResultUIController>(true);
                if (uiCtrls.Length == 0)
                {
                    // Loading fails hard when the prefab carries no result controller; the first
                    // one found is used.
                    throw new Exception("KongfuRobBattleResultUIController can not find");
                }
                _baseController = uiCtrls[0];
                // activate events
                _baseController.CloseResultUIEvent += OnBattleResultUIClose;
                _baseController.EventFlippingCardOnClick += OnFlippingCardClick;
            }
            // Wires the level-up display only once per controller lookup. The level-up panel is
            // shown when the win pattern tween finishes, not immediately.
            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp && _expressLevelUpUICtrl == null)
            {
                _baseController.OnWinPatternTweenFinishedEvent += OnUIWinPatternTweenFinished;

                ExpressLevelUpUIController[] expressCtrls = _expressLevelUpLayer.GetComponentsInChildren<ExpressLevelUpUIController>(true);
                if (expressCtrls.Length == 0)
                {
                    throw new Exception("ExpressLevelUpUIController can not find");
                }
                _expressLevelUpUICtrl = expressCtrls[0];
                SceneManager.instance.PushStack(_expressLevelUpLayer);
            }
            //2.update view  
            UpdateDynamicDataToView();
            // Input is unblocked only after the view is filled, so clicks cannot reach handlers
            // before the data is shown.
            UnblockUIInput();
        }

        /// <summary>
        /// Shows the old and new player levels; this is reached only through the tween event
        /// subscribed when a level-up was reported.
        /// </summary>
        private void OnUIWinPatternTweenFinished()
        {
            if (_dropInfo != null && _dropInfo.IsPlayerLevelUp)
            {
                _expressLevelUpUICtrl.ShowExpressLevelUpUI(_dropInfo.OrgPlayerLevel, _dropInfo.NewPlayerLevel);
            }
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            //1.collect sprite info
            Dictionary<string, SpriteInfo> loadedSpriteDict = new Dictionary<string,SpriteInfo>();
            // Maps each cached icon name to its loaded sprite, or to null when it is missing from
            // _spriteDict, so the controller gets an entry for every drop icon. Names that repeat
            // are added once.
            foreach (string iconName in _dropItemIconPath)
            {
                SpriteInfo spInfo;
                if (!string.IsNullOrEmpty(iconName) && _spriteDict.TryGetValue(iconName, out spInfo))
                {
                    if (!(loadedSpriteDict).ContainsKey(iconName))
                    {
                        loadedSpriteDict.Add(iconName, spInfo);
                    }
                }
                else
                {
                    // Because the cache step drops empty names, this branch is reached only for
                    // icons whose sprite did not load.
                    if (!(loadedSpriteDict).ContainsKey(iconName))
                    {
                        loadedSpriteDict.Add((iconName), null);
                    }
                }
            }
            //2.update view
            _baseController.InitBattleResultUI((_battleResult == 0), _dropInfo, _fragmentInfo, loadedSpriteDict, _isReplay);
            // Looks up the guide bound to this task's name. A guide activated by loading is
            // launched with callbacks that block and unblock input, and its end is queued to pause
            // UserGuideUITask.
            Quaterex.ProjectM.Config.ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobBattleResultTask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
                {
                    this.BlockUIInput();
                }, () =>
                {
                    this.UnblockUIInput();
                });

                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }

        }

        /// <summary>
        /// Returning true asks for the dynamic resources to be reloaded each time instead of
        /// reusing the previous load.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// Returning true makes the icon cache rebuild each time, so it follows the current
        /// _dropInfo.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        /// <summary>
        /// Entry point for every close button. It is ignored while input is blocked or the task is
        /// not running, and it ends any active guide step before acting.
        /// </summary>
        private void OnBattleResultUIClose(KongfuRobBattleResultUIController.EButtonType _btnType)
        {
            if (this.blockUIInput)
            {
                return;
            }
            if (this.state != TaskState.Running)
            {
                return;
            }
            //ButtonSound
            PMCommonUtility.PlaySoundWithID("CommonButton");

            this.OnUserGuideEnd();

            _closeBtnType = _btnType;
            // On a win with no card picked yet, one card is chosen at random. Next(Count) returns
            // an index from 0 to Count - 1, so three cards give 0, 1 or 2. Closing then resumes in
            // OnNextFlippingCardRotationFinished after that card has turned.
            if (_fightInfo.Result == _selfTeamIndex)
            {
                if (!_flippingCardTouched)
                {
                    List<FlippingCardController> flipCtrlList = _baseController.FlippingCards;
                    FlippingCardController flippingCtrl = flipCtrlList[ThreadSafeRandom.ThisThreadsRandom.Next(flipCtrlList.Count)];
                    _baseController.OnNextFlippingCardRotateFinished += OnNextFlippingCardRotationFinished;
                    _baseController.OnFlippingCardTouched(flippingCtrl.gameObject);
                }
                else
                {
                    OnBattleResultUICloseImpl();
                }
            }
            else
            {
                // Losses, and wins where a card was already picked, close at once.
                OnBattleResultUICloseImpl();
            }
        }

        /// <summary>
        /// Acts on the stored button type. Check-formation, confirm, replay and fight-again go
        /// through their own handlers; the other four stop this task and open the equipment, mall,
        /// card or kongfu list screen. Any other type does nothing.
        /// </summary>
        private void OnBattleResultUICloseImpl()
        {
            if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eCheckFormation)
            {
                OnCheckFormationButtonClick();
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eConfirm)
            {
                OnConfirmButtonClick();
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eReplay)
            {
                OnReplayButtonClick();
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eFightAgain)
            {
                OnFightAgainButtonClick();
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eEnhanceEquip)
            {
                Stop();
                UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (task) =>
                {
                    task.SetupForStart("EquipList", null, EquipSubType.EquipSubType_Invalid, null);
                });
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eRecruit)
            {
                Stop();
                UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name, (uiTask) => 
                {
                    uiTask.SetupForStart("GambleCharacter");
                });
            }
            else if(_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eUpgradeArmy)
            {
                Stop();
                UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (task) =>
                {
                    task.SetupForStart("CardList", 0, 0, false);
                });
            }
            else if (_closeBtnType == KongfuRobBattleResultUIController.EButtonType.eUpgradeSkill)
            {
                Stop();
                UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (task) =>
                {
                    task.SetupForStart("KongfuList", null, KongfuSubType.KongfuSubType_Invalid, null);
                });
            }
        }

        /// <summary>
        /// Opens the opponent formation view and passes a return action that restarts this result
        /// screen.
        /// </summary>
        private void OnCheckFormationButtonClick()
        {
            if (this.blockUIInput)
            {
                return;
            }
            if (this.state != TaskState.Running)
            {
                return;
            }

            // The data is copied into locals before Stop so the return action restarts the screen
            // from this exact snapshot. The restart passes isReplay true, so no card flip is
            // forced again.
            ProPVPFightInfo fightInfo = _fightInfo;
            ProPVPFightDropInfo dropInfo = _dropInfo;
            ProDropItemInfo fragmentInfo = _fragmentInfo;
            string name0 = _team0Name;
            string name1 = _team1Name;
            int selfTeamIndex = _selfTeamIndex;
            int battleResult = _battleResult;
            uint opponentIndex = _opponentIndex;

            this.Stop();
            BattleTeamUITask checkFormationTask = UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (task) =>
            {
                task.SetupForStartByAnotherTeam(_fightInfo.Team1, new Action(() => 
                {
                    UITaskManager.Instance.StartUITask<KongfuRobBattleResultTask>(typeof(KongfuRobBattleResultTask).Name, (returnTask) => 
                    {
                        returnTask.SetupForStart(fightInfo, dropInfo, fragmentInfo, name0, name1, selfTeamIndex, battleResult, opponentIndex, true);
                    });
                }));
            });
        }

        /// <summary>
        /// Confirm checks the fragment Num. When it is zero, the opponent list for the same
        /// fragment id and kongfu index is requested. On success it opens opponent selection, whose
        /// return action opens KongfuRobUITask.
        /// </summary>
        private void OnConfirmButtonClick()
        {
            if (this.blockUIInput)
            {
                return;
            }
            if (this.state != TaskState.Running)
            {
                return;
            }

            if (_fragmentInfo.Num == 0)
            {
                // Input stays blocked until the request's onStop runs. This task stops only when
                // the request succeeds, so on failure the result screen stays open and shows a
                // message.
                this.BlockUIInput();
                KongfuRobPlayerListReqNetTask reqNetTask = new KongfuRobPlayerListReqNetTask(_fragmentInfo.Id, _fragmentInfo.KongfuIndex);
                reqNetTask.onStop += (task) => 
                {
                    KongfuRobPlayerListReqNetTask returnNetTask = task as KongfuRobPlayerListReqNetTask;
                    UnblockUIInput();

                    if (returnNetTask.isSuccess)
                    {
                        Stop();
                        UITaskManager.Instance.StartUITask<KongfuRobOpponentSelectTask>(typeof(KongfuRobOpponentSelectTask).Name, (selectTask) => 
                        {
                            selectTask.SetupForStart(returnNetTask.Msg.PlayerList, returnNetTask.Msg.BonusTaken, returnNetTask.Msg.WinningStreakCount, () => 
                            {
                                UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name, returnUITask =>
                                {
                                    returnUITask.SetupForStartWithOldReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, GameClient.instance.playerContext.avoidBattleEndTime);
                                });
                            });
                        });
                    }
                    else
                    {
                        // Re-login failures and other failures show different string-table
                        // messages through the same tips box.
                        if (returnNetTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                        }
                    }
                };
                reqNetTask.Start();
            }
            else
            {
                // For a non-zero Num, it returns straight to KongfuRobUITask and passes the
                // fragment id as an extra argument.
                Stop();
                UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name, task => 
                {
                    task.SetupForStartWithOldReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList, GameClient.instance.playerContext.avoidBattleEndTime, _fragmentInfo.Id);
                });
            }
        }

        /// <summary>
        /// Restarts the recorded fight in PvpBattleKongfuRobTask with the same data and the replay
        /// flag set. The self team index is fixed at 0 and the battle result is not passed on.
        /// </summary>
        private void OnReplayButtonClick()
        {
            if (this.blockUIInput)
            {
                return;
            }
            if (this.state != TaskState.Running)
            {
                return;
            }

            Stop();

            ProPVPFightInfo fightInfo = _fightInfo;
            ProPVPFightDropInfo dropInfo = _dropInfo;
            ProDropItemInfo fragmentInfo = _fragmentInfo;
            string name0 = _team0Name;
            string name1 = _team1Name;
            int selfTeamIndex = 0;
            uint opponentIndex = _opponentIndex;
            UITaskManager.Instance.StartUITask<PvpBattleKongfuRobTask>(typeof(PvpBattleKongfuRobTask).Name, (newTask) => 
            {
                newTask.SetupForStart(fightInfo, dropInfo, fragmentInfo, name0, name1, selfTeamIndex, opponentIndex, true);
            });
        }

        /// <summary>
        /// Fight-again is allowed only when the fragment Num is zero. The player's energy is
        /// checked against the configured kongfu-rob cost before any request is sent.
        /// </summary>
        private void OnFightAgainButtonClick()
        {
            if (this.blockUIInput)
            {
                return;
            }
            if (this.state != TaskState.Running)
            {
                return;
            }
            if (_fragmentInfo.Num != 0)
            {
                return;
            }

            int energyCost = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KongfuRobEnergyCost).Value;
            // With too little energy, a normal button sound plays and the refill window opens in
            // place of the fight sound and request.
            if (GameClient.instance.playerContext.energy < energyCost)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");
                this.ShowWindowForEnergyRefresh();
                return;
            }

            PMCommonUtility.PlaySoundWithID("BattleButton");
            this.BlockUIInput();
            KognfuRobPVPFightReqNetTask reqNetTask = new KognfuRobPVPFightReqNetTask(_opponentIndex);
            reqNetTask.onStop += (task) => 
            {
                this.UnblockUIInput();
                KognfuRobPVPFightReqNetTask realReqNetTask = task as KognfuRobPVPFightReqNetTask;
                // On success the new fight uses the response's fight, drop and fragment data. Team
                // 0 is renamed to the player's bjName, while the opponent name and index carry
                // over.
                if (realReqNetTask.isSuccess)
                {
                    Stop();

                    ProPVPFightInfo fightInfo = realReqNetTask.Msg.FightInfo;
                    ProPVPFightDropInfo dropInfo = realReqNetTask.Msg.DropInfo;
                    ProDropItemInfo fragmentInfo = realReqNetTask.Msg.KongfuFragment;
                    string name0 = GameClient.instance.playerContext.bjName;
                    string name1 = _team1Name;
                    int selfTeamIndex = 0;
                    uint opponentIndex = _opponentIndex;
                    UITaskManager.Instance.StartUITask<PvpBattleKongfuRobTask>(typeof(PvpBattleKongfuRobTask).Name, (newTask) =>
                    {
                        newTask.SetupForStart(fightInfo, dropInfo, fragmentInfo, name0, name1, selfTeamIndex, opponentIndex);
                    });

                }
                else
                {
                    if (realReqNetTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };
            reqNetTask.Start();
        }

        /// <summary>
        /// If the player owns at least one energy supply item, the item-use window opens. Otherwise
        /// the gold refill window opens, showing the configured supplement amount, remaining refill
        /// count and current cost.
        /// </summary>
        private void ShowWindowForEnergyRefresh()
        {
            uint energySupplementItemNum = GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
            if (energySupplementItemNum > 0)
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByEnergySupplyByItem((int)energySupplementItemNum);
                    task.SetEventOnConfirm(this.OnEnergyRefreshByItemConfirm);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByEnergyRefresh(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplementNum).Value, GameClient.instance.playerContext.GetReleaseEnergySupplementCount(), GameClient.instance.playerContext.GetEnergySupplementCost());
                    task.SetEventOnConfirm(this.OnEnergyRefreshByGoldConfirm);
                });
            }
        }

        /// <summary>
        /// Spends one configured energy supply item through ItemUseNetTask, with input blocked
        /// until the request stops. Failures show the re-login or general net failure message.
        /// </summary>
        private void OnEnergyRefreshByItemConfirm()
        {
            ClientItemInfo energySupplyItemInfo = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
            this.BlockUIInput();
            ItemUseNetTask reqNetTask = new ItemUseNetTask(energySupplyItemInfo, 1);
            reqNetTask.onStop += (task) =>
            {
                this.UnblockUIInput();
                ItemUseNetTask realTask = task as ItemUseNetTask;
                if (realTask.isSuccess)
                {
                }
                else
                {
                    if (realTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };
            reqNetTask.Start();
        }

        private void OnEnergyRefreshByGoldConfirm()
        {
            // Zero remaining refills shows the max-count message and unblocks input.
            if (GameClient.instance.playerContext.GetReleaseEnergySupplementCount() == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EnergyRefreshCountMax", "EnergyRefreshCountMax").Value, 2);
                this.UnblockUIInput();
                return;
            }
            // With too little gold, a lack-money box opens. Its first action restarts this result
            // screen with the current data but without the replay flag, so the card state resets.
            // Its second action stops this task.
            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetEnergySupplementCost())
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                {
                    task.SetupForStart(() =>
                    {
                        UITaskManager.Instance.StartUITask<KongfuRobBattleResultTask>(typeof(KongfuRobBattleResultTask).Name, (KongfuRobBattleResultTask) => 
                        {
                            KongfuRobBattleResultTask.SetupForStart(_fightInfo, _dropInfo, _fragmentInfo, _team0Name, _team1Name, _selfTeamIndex, _battleResult, _opponentIndex);
                        });
                    }, () =>
                    {
                        Stop();
                    });
                });
                return;
            }
            // Buys the energy with gold; input stays blocked until the request's onStop runs, and
            // failures show the usual messages.
            this.BlockUIInput();
            StrengthEnergySupplementReqNetTask reqNetTask = new StrengthEnergySupplementReqNetTask(false, true);
            reqNetTask.onStop += (task) =>
            {
                this.UnblockUIInput();
                StrengthEnergySupplementReqNetTask realTask = task as StrengthEnergySupplementReqNetTask;
                if (realTask.isSuccess)
                {
                }
                else
                {
                    if (realTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };
            reqNetTask.Start();
        }

        /// <summary>
        /// Only the first card click counts: it marks the card as touched, ends the active guide
        /// step and sends the chosen index to the player context. Later clicks are ignored.
        /// </summary>
        private void OnFlippingCardClick(int _idx)
        {
            if (!_flippingCardTouched)
            {
                _flippingCardTouched = true;
                this.OnUserGuideEnd();
                GameClient.instance.playerContext.OnPvpFightChooseDropItemReq(_idx);
            }
        }

        /// <summary>
        /// Runs and clears queued guide-end actions exactly once, then launches a guide activated
        /// by clicking, if one exists. For example, a loading guide queues a pause, and the first
        /// click here runs that pause before starting a click guide that queues its own pause.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }
            Quaterex.ProjectM.Config.ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobBattleResultTask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
                {
                    this.BlockUIInput();
                }, () =>
                {
                    this.UnblockUIInput();
                });

                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Subscribed in OnBattleResultUIClose for a forced flip; it finishes the close with the
        /// button stored in _closeBtnType.
        /// </summary>
        private void OnNextFlippingCardRotationFinished()
        {
            OnBattleResultUICloseImpl();
        }

        /// <summary>
        /// Views the base _uiCtrl as the result controller; the as-cast gives null when _uiCtrl
        /// holds nothing or another controller type, which triggers the lookup in
        /// OnLoadResComplete.
        /// </summary>
        private KongfuRobBattleResultUIController _baseController
        {
            get { return _uiCtrl as KongfuRobBattleResultUIController; }
            set { _uiCtrl = value; }
        }
    }
}
