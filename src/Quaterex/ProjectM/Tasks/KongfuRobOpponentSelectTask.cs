/*
 * Drives the screen where the player picks an opponent to rob. It holds the opponent list, today's
 * win count and the state of three streak reward boxes, turns each opponent's team into card icon
 * names, loads those sprites and hands everything to the opponent select UI controller. The main
 * UI layer and a help layer load in parallel through one shared callback, and the view is built
 * only once both are ready. Every button handler first checks that the task is running and not
 * busy, then ends any pending user guide, then opens another UI task or starts a network request
 * that blocks input until it stops. Refreshing the opponents reuses the setup, cache and sprite
 * load path with _isOnlyRefreshOpponentList set, so only the enemy list is redrawn.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class KongfuRobOpponentSelectTask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Read by every click handler as a second gate after the Running check; it only forwards
        /// boc.
        /// </summary>
        bool isBusyOrConfirming { get { return boc; } }
        public KongfuRobOpponentSelectTask() : base(typeof(KongfuRobOpponentSelectTask).Name) { }
        /// <summary>
        /// Actions to run the next time OnUserGuideEnd fires. Each guide launch adds one that
        /// pauses "UserGuideUITask". The field is cleared after firing, on stop and on pause, so a
        /// stale action never runs twice.
        /// </summary>
        private event System.Action eventOnUserGuideEnd;

        #region ctrl
        /// <summary>
        /// Separate layer for the help panel. It is pushed and removed on top of the main UI
        /// instead of being rebuilt each time.
        /// </summary>
        QuaterexScreenLayer _helpInfoLayer;
        KongfuRobHelpInfoUIController _helpInfoController;

        /// <summary>
        /// Typed view over the base _uiCtrl field; the setter writes straight into _uiCtrl. A null
        /// result means the controller has not been looked up yet, which OnLoadResComplete relies
        /// on.
        /// </summary>
        private KongfuOpponentSelectUIController _baseController
        {
            get { return _uiCtrl as KongfuOpponentSelectUIController; }
            set { _uiCtrl = value; }
        }
        #endregion
        //protocol data
        private List<ProKongfuRobPlayerInfo> _playerList;
        /// <summary>
        /// One PlayerBoxState per reward box, stored as a byte, in the same order as
        /// _boxIdAndWinCountList.
        /// </summary>
        private List<byte> _boxState;
        /// <summary>
        /// Key is the box's configured const value and Value is the win count that unlocks it (1,
        /// 2, 3).
        /// </summary>
        private List<KeyValuePair<int, int>> _boxIdAndWinCountList;
        private int _currWinCount;
        private System.Action _returnAction;

        /// <summary>
        /// Maps each opponent's Index to up to three card icon names, in team order. It is rebuilt
        /// from _playerList before every sprite load.
        /// </summary>
        private Dictionary<uint, List<string>> _playerCardSpriteDic = new Dictionary<uint, List<string>>();

        protected override void OnStop()
        {
            // The help controller is only cleared here if it was ever looked up; the layer itself
            // is destroyed whether or not it finished loading.
            if (_helpInfoController != null)
            {
                _helpInfoController.ClearContext();
                _helpInfoController = null;
            }
            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.DestroyLayer(_helpInfoLayer);
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        protected override void OnPause()
        {
            SceneManager sceneMgr = SceneManager.instance;
            // On pause the help layer is only taken off the stack, not destroyed as in OnStop.
            sceneMgr.RemoveFromStack(_helpInfoLayer);
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        /// <summary>
        /// Bitset form of setup: bit i of boxStateBitSet says box i's reward was already taken. It
        /// also rebuilds the box threshold list from config, so this overload must run at least
        /// once before the box info is shown.
        /// </summary>
        public void SetupForStart(List<ProKongfuRobPlayerInfo> playerList, uint boxStateBitSet,int winCount, System.Action returnAction)
        {
            _playerList = playerList;
            _returnAction = returnAction;
            _currWinCount = winCount;
            // Box i is the item the configurable const names, reached at i + 1 wins in a row.
            _boxState = new List<byte> { 0, 0, 0 };
            _boxIdAndWinCountList = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < 3; i++)
            {
                // Relies on the three streak box const ids being consecutive enum values, so Box1
                // + i gives Box1, Box2 and Box3.
                ConfigableConstId boxConstId = ConfigableConstId.ConfigableConstId_KongfuRobWinningStreakBox1 + i;
                _boxIdAndWinCountList.Add(new KeyValuePair<int, int>(LogicDataHelper.ConfigDataLoader.GetConfigableConst(boxConstId).Value, i + 1));
            }
            // Reads the bitset low bit first. For example, bits 0b101 with 2 wins and thresholds
            // 1, 2, 3 give: box 0 already got, box 1 can get (2 >= 2), box 2 already got. A taken
            // bit wins over the win count check.
            for (int i = 0; i < 3; i++)
            {
                uint temp = boxStateBitSet & 1u;
                if (temp == 1u)
                {
                    _boxState[i] = (byte)PlayerBoxState.RewardAlreadyGot;
                }
                else
                {
                    if (_currWinCount >= _boxIdAndWinCountList[i].Value)
                    {
                        _boxState[i] = (byte)PlayerBoxState.RewardCanGet;
                    }
                    else
                    {
                        _boxState[i] = (byte)PlayerBoxState.RewardUnreached;
                    }
                }
                // Shift so the next loop pass tests the following box in the low bit; bits above
                // the third are ignored.
                boxStateBitSet = boxStateBitSet >> 1;
            }
        }

        /// <summary>
        /// List form of setup: it takes box states as already worked out and replaces only these
        /// four fields. The threshold list keeps whatever the bitset overload last built.
        /// </summary>
        public void SetupForStart(List<ProKongfuRobPlayerInfo> playerList, List<byte> boxState, int winCount ,System.Action returnAction)
        {
            _playerList = playerList;
            _returnAction = returnAction;
            _currWinCount = winCount;
            _boxState = boxState;
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // Both layers subscribe the same OnLayerLoadFinished handler, so it has to tell them
            // apart by layer name.
            _uiLayer = sceneMgr.FindOrCreateLayer("KongfuOpponentSelectPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("KongfuOpponentSelectPrefab") });
            _uiLayer.events += OnLayerLoadFinished;


            _helpInfoLayer = sceneMgr.FindOrCreateLayer("KongfuRobHelpInfoUIPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("KongfuRobHelpInfoUIPrefab") });
            _helpInfoLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Runs before sprite collection. Dictionary.Add throws if two opponents share an Index.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _playerCardSpriteDic.Clear();
            foreach (ProKongfuRobPlayerInfo player in _playerList)
            {
                 _playerCardSpriteDic.Add(player.Index,new List<string>());
                //for each player
                int teamMemberCount = System.Math.Min(player.BattleTeam.Count, 3);
                for (int memberIndex = 0; memberIndex < teamMemberCount; memberIndex++)
                {
                    // Card id goes to card info, then to its picture id, then to the picture's
                    // icon resource name.
                    int cardPictureId = LogicDataHelper.ConfigDataLoader.GetCardInfo(player.BattleTeam[memberIndex].Card.Card.CardId).CardPictureId;
                    string SpritName = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(cardPictureId).IconRes;
                    _playerCardSpriteDic[player.Index].Add(SpritName);
                }
            }
        }

        /// <summary>
        /// Merges all opponents' icon names into the shared sprite request. Empty names are
        /// skipped, and a name used by several cards is added only once.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (KeyValuePair<uint,List< string>> kvp in _playerCardSpriteDic)
            {
                foreach (var spriteName in kvp.Value)
                {
                    if (!string.IsNullOrEmpty(spriteName) && !spriteDict.ContainsKey(spriteName))
                    {
                        spriteDict.Add(spriteName, new SpriteInfo(spriteName));
                    }
                }
            }
        }

        /// <summary>
        /// Reached either on first load or after an opponent refresh. The flag picks between a full
        /// setup and an enemy-only redraw.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuOpponentSelectTask::OnLoadResComplete");
            // Full path: push the main layer, find and wire both controllers once, then draw
            // everything and release input.
            if (!_isOnlyRefreshOpponentList)
            {
                SceneManager sceneMgr = SceneManager.instance;
                sceneMgr.PushStack(_uiLayer);
                // The controller is looked up only while unset, so the button handlers are
                // attached a single time even if this path runs again.
                if (_baseController == null)
                {
                    KongfuOpponentSelectUIController[] uiCtrlArray = _uiLayer.GetComponentsInChildren<KongfuOpponentSelectUIController>(true);
                    if (uiCtrlArray.Length == 0)
                    {
                        // The prefab must contain the controller; without it the task cannot run,
                        // so it fails loudly.
                        throw new System.Exception("KongfuOpponentSelectUIController can not find");
                    }

                    _baseController = uiCtrlArray[0];
                    _baseController.eventOnInfoButtonClick += OnInfoButtonClick;
                    _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                    _baseController.eventOnRefreshButtonClick += OnRefreshButtonClick;
                    _baseController.eventOnReturnButtonClick += OnReturnButtonClick;
                }

                if (_helpInfoController == null)
                {
                    KongfuRobHelpInfoUIController[] uiCtrlArray = _helpInfoLayer.GetComponentsInChildren<KongfuRobHelpInfoUIController>(true);
                    if (uiCtrlArray.Length == 0)
                    {
                        throw new System.Exception("KongfuRobHelpInfoController can not find");
                    }
                    _helpInfoController = uiCtrlArray[0];
                    _helpInfoController.eventOnKongRobHelpInfoButtonCloseClick += OnKongfuRobHelpInfoButtonCloseClick;
                }

                UpdateDynamicDataToView();
                UnblockUIInput();
            }
            else
            {
                UpdateDynamicDataToView("onlyUpdateEnemys");
                // Reset so the next load runs the full path again.
                _isOnlyRefreshOpponentList = false;
                UnblockUIInput();
            }
        }

        /// <summary>
        /// Each layer unhooks its own subscription once it reports LoadOk, unless the task has
        /// stopped. Completion is then checked on every event, so the view is built after whichever
        /// layer finishes last.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }

            if (layerName == _helpInfoLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
            {
                _helpInfoLayer.events -= OnLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override bool CheckLoadResComplete()
        {
            // Adds the help layer to the base readiness check, so neither layer is shown before
            // both are loaded.
            return _helpInfoLayer.isLoaded && base.CheckLoadResComplete();
        }

        /// <summary>
        /// With "onlyUpdateEnemys", energy, win count, box info and handler registration are
        /// skipped and only the opponent cards are redrawn.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            if (param != "onlyUpdateEnemys")
            {
                _baseController.SetEnergyValue(GameClient.instance.playerContext.energy, GameClient.instance.playerContext.energyMax);
                // The win count display and the box info both use a fixed total of three.
                _baseController.SetTodayWinCount(_currWinCount, 3);
                _baseController.SetWinRewardBoxInfo(_boxIdAndWinCountList, _boxState, 3);
            }

            
            // Builds sprite lists parallel to the icon names. A missing or unloaded sprite becomes
            // a null entry, so each card keeps its position in the team.
            Dictionary<uint, List<SpriteInfo>> cardPictures = new Dictionary<uint, List<SpriteInfo>>();
            foreach (KeyValuePair<uint,List<string>> kvp in _playerCardSpriteDic)
            {
                cardPictures.Add(kvp.Key, new List<SpriteInfo>());
                foreach (string avatarName in kvp.Value)
                {
                    SpriteInfo avatar;
                    if (!string.IsNullOrEmpty(avatarName) && _spriteDict.TryGetValue(avatarName, out avatar))
                    {
                        cardPictures[kvp.Key].Add(avatar);
                    }
                    else
                    {
                        cardPictures[kvp.Key].Add(null);
                    }
                }
            }
            _baseController.UpdateOpponentEnemys(_playerList, cardPictures);
            if (param != "onlyUpdateEnemys")
            {
                // Box and rob button handlers are registered only on the full path, so a refresh
                // does not register them again.
                _baseController.RegBoxItemClickEvent(OnBoxItemClick);
                _baseController.RegOpponentRobButtonClickEvent(OnOpponentRobButtonClick);
            }

            //尝试引导
            ConfUserGuideData userGuideMatchData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobOpponentSelectTask).Name));
            // Only guides flagged to activate on UI loading start here. Input is blocked while the
            // guide runs, and a pause of the guide task is queued for the next OnUserGuideEnd.
            if (userGuideMatchData != null && userGuideMatchData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideMatchData, null, () =>
                {
                    BlockUIInput();
                }, () =>
                {
                    UnblockUIInput();
                });
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Always true, so the task asks for its dynamic sprites to be reloaded whenever the
            // base checks.
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // Always true, so the icon name cache is asked to be rebuilt whenever the base checks.
            return true;
        }

        void OnReturnButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }
            #region sound
            PMCommonUtility.PlaySoundWithID("CancelButton");
            #endregion
            // Like every click handler, any running guide is ended before the action so its queued
            // pause fires.
            OnUserGuideEnd();

            // Without a return action the click only plays the sound and ends the guide. With one,
            // this task is paused first and then the action runs.
            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
        }

        private void OnOpponentRobButtonClick(KongfuOpponentSelectEnemyItemController sender)
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("BattleButton");
            OnUserGuideEnd();
            // Uses the opponent's index as a position in _playerList, so the list order must match
            // the indices the UI was given.
            ProKongfuRobPlayerInfo playerInfo = _playerList[(int)sender.OpponentIndex];

            // Robot NPC opponents open the once-or-multi choice dialog once the player level
            // reaches the configured level; real players and lower levels go straight to a single
            // rob.
            if (playerInfo.IsRobotNpc &&
                GameClient.instance.playerContext.bjLevel >=
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                    ConfigableConstId.ConfigableConstId_KognfuContinueRobDialogNeedPlayerLevel).Value)
            {
                ShowSweepDlgUI(playerInfo);
                return;
            }

            BeginKongfuRobOnceProcess(playerInfo);
        }

        /// <summary>
        /// Also called from the sweep dialog's single option. Energy is checked against one rob's
        /// cost before anything is sent.
        /// </summary>
        private void BeginKongfuRobOnceProcess(ProKongfuRobPlayerInfo playerInfo)
        {
            if (GameClient.instance.playerContext.energy <
                LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                    ConfigableConstId.ConfigableConstId_KongfuRobEnergyCost).Value)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");
                ShowWindowForEnergyRefresh();
                return;
            }

            // Input stays blocked until the request stops; every outcome unblocks first.
            BlockUIInput();
            KognfuRobPVPFightReqNetTask netTask = new KognfuRobPVPFightReqNetTask(playerInfo.Index);
            netTask.onStop += delegate(Task task)
            {
                UnblockUIInput();
                KognfuRobPVPFightReqNetTask retTask = task as KognfuRobPVPFightReqNetTask;
                if (retTask.isSuccess)
                {
                    // On success this task pauses and the battle task starts with the player's
                    // side as team 0 and the opponent's Index.
                    Pause();
                    ProPVPFightInfo fightInfo = retTask.Msg.FightInfo;
                    ProPVPFightDropInfo dropInfo = retTask.Msg.DropInfo;
                    ProDropItemInfo fragmentInfo = retTask.Msg.KongfuFragment;
                    string name0 = GameClient.instance.playerContext.bjName;
                    string name1 = playerInfo.PlayerName;
                    int selfTeamIndex = 0;
                    uint opponentIndex = playerInfo.Index;
                    UITaskManager.Instance.StartUITask<PvpBattleKongfuRobTask>(typeof(PvpBattleKongfuRobTask).Name, (newTask) =>
                    {
                        (newTask).SetupForStart(fightInfo, dropInfo, fragmentInfo, name0, name1, selfTeamIndex, opponentIndex, false);
                    });
                }
                else
                {
                    // Relogin is checked before the message, so a relogin never reaches the result
                    // code checks.
                    if (retTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2/*time to hide*/);
                    }
                    else if (retTask.Msg != null)
                    {
                        // An opponent with avoid-battle protection triggers a normal refresh. An
                        // invalid opponent triggers a fresh player list request for the current
                        // kongfu. Any other result code with a message shows nothing.
                        if (retTask.Msg.Result == (int) KognfuRobPVPFightAck.ErrorCode.KongfuRobOpponentAvoidBattle)
                        {
                            TipsBoxTask.Show(
                                LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AvoidBattleTips").Value,
                                2);
                            RefreshEnemyList();
                        }
                        else if (retTask.Msg.Result == (int) KognfuRobPVPFightAck.ErrorCode.InvalidOpponentPlayer)
                        {
                            TipsBoxTask.Show(
                                LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuRob_RefreshEnemyList")
                                    .Value, 2);
                            RequestNewEnemyList();
                        }
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2/*time to hide*/);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Fetches a new opponent list for the kongfu and index in the player context, then reloads
        /// only the enemy cards.
        /// </summary>
        void RequestNewEnemyList()
        {
            PlayerContext currPlayerContext = GameClient.instance.playerContext;
            BlockUIInput();
            KongfuRobPlayerListReqNetTask netTask = new KongfuRobPlayerListReqNetTask(currPlayerContext.CurrentRobKongfuId, currPlayerContext.CurrentRobKongfuIndex);
            netTask.onStop += delegate (Task task)
            {
                KongfuRobPlayerListReqNetTask retTask = task as KongfuRobPlayerListReqNetTask;
                UnblockUIInput();
                if (retTask.isSuccess)
                {
                    // Set before the reload so that when OnLoadResComplete next runs it takes the
                    // enemy-only branch.
                    _isOnlyRefreshOpponentList = true;
                    this.SetupForStart(retTask.Msg.PlayerList, retTask.Msg.BonusTaken, retTask.Msg.WinningStreakCount, _returnAction);
                    UpdateDynamicDataCache();
                    StartLoadDynamicRes(OnDynamicResLoadFinished);
                }
                else
                {
                    if (retTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2/*time to hide*/);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2/*time to hide*/);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Prefers the energy item when the player holds any; otherwise offers a gold refresh
        /// showing the supplement amount, the refreshes left and the current cost.
        /// </summary>
        private void ShowWindowForEnergyRefresh()
        {
            uint energySupplementItemNum = GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
            if (energySupplementItemNum > 0)
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, delegate (TipsWindowUITask task)
                {
                    task.SetupForStartByEnergySupplyByItem((int)energySupplementItemNum);
                    task.SetEventOnConfirm(OnEnergyRefreshByItemConfirm);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, delegate (TipsWindowUITask task)
                {
                    task.SetupForStartByEnergyRefresh(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplementNum).Value,
                        GameClient.instance.playerContext.GetReleaseEnergySupplementCount(),
                        GameClient.instance.playerContext.GetEnergySupplementCost());
                    task.SetEventOnConfirm(OnEnergyRefreshByGoldConfirm);
                });
            }
        }

        /// <summary>
        /// Checks refreshes left, then gold, on the client before sending. Either failure returns
        /// without a request.
        /// </summary>
        private void OnEnergyRefreshByGoldConfirm()
        {
            if (GameClient.instance.playerContext.GetReleaseEnergySupplementCount() == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EnergyRefreshCountMax", "EnergyRefreshCountMax").Value, 2/*time to hide*/);
                return;
            }
            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetEnergySupplementCost())
            {

                // Not enough gold opens the lack-money box with two callbacks: one starts this
                // task type again with the current list, box states, win count and return action,
                // and the other pauses this task.
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, delegate (LackMoneyMsgBoxUITask task)
                {
                    task.SetupForStart(() =>
                     {
                         UITaskManager.Instance.StartUITask<KongfuRobOpponentSelectTask>(typeof(KongfuRobOpponentSelectTask).Name, kongfuOpponentSelectTask =>
                         {
                             (kongfuOpponentSelectTask).SetupForStart(_playerList, _boxState, _currWinCount, _returnAction);
                         });
                     }, () =>
                     {
                         this.Pause();
                     });
                });
                return;
            }
            BlockUIInput();
            StrengthEnergySupplementReqNetTask netTask = new StrengthEnergySupplementReqNetTask(false, true);
            netTask.onStop += delegate (Task task)
            {
                UnblockUIInput();
                StrengthEnergySupplementReqNetTask retTask = task as StrengthEnergySupplementReqNetTask;
                // On success only the energy display is updated; the rest of the view is left as
                // it is.
                if (retTask.isSuccess)
                {
                    PlayerContext playerCtx = GameClient.instance.playerContext;
                    _baseController.SetEnergyValue(playerCtx.energy, playerCtx.energyMax);
                }
                else
                {
                    if (retTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2/*time to hide*/);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2/*time to hide*/);
                    }
                }
            };
            netTask.Start();

        }

        /// <summary>
        /// Uses exactly one of the configured energy item.
        /// </summary>
        private void OnEnergyRefreshByItemConfirm()
        {
            ClientItemInfo clientItemInfo = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);
            BlockUIInput();
            ItemUseNetTask netTask = new ItemUseNetTask(clientItemInfo, 1, 0);
            netTask.onStop += (task) =>
            {
                UnblockUIInput();
                ItemUseNetTask retTask = task as ItemUseNetTask;
                if (retTask.isSuccess)
                {
                    PlayerContext playerCtx = GameClient.instance.playerContext;
                    _baseController.SetEnergyValue(playerCtx.energy, playerCtx.energyMax);
                }
                else
                {
                    if (retTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2/*time to hide*/);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2/*time to hide*/);
                    }
                }
            };
            netTask.Start();
        }

        private void OnBoxItemClick(KongfuOpponentSelectBoxItemController sender)
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // The reward popup gets the box's id, index, required wins and state, plus the current
            // win count and the clicked box controller itself.
            UITaskManager.Instance.StartUITask<KongfuRobOpponentSelectBoxRewardUITask>(typeof(KongfuRobOpponentSelectBoxRewardUITask).Name, delegate (KongfuRobOpponentSelectBoxRewardUITask task)
            {
                task.SetupForStart(sender.BoxItemId, sender.BoxIndex, sender.WinCount, _currWinCount, (byte)sender.BoxState, sender);
            });
        }

        void OnInfoButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            SceneManager sceneMgr = SceneManager.instance;
            // Shows the help panel over the main layer; the close button handler removes it again.
            sceneMgr.PushStack(_helpInfoLayer);
        }

        private void OnRefreshButtonClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            OnUserGuideEnd();
            // Uses the same refresh request as the avoid-battle error path.
            RefreshEnemyList();
        }

        /// <summary>
        /// True only between a successful opponent refresh and the OnLoadResComplete that redraws
        /// it.
        /// </summary>
        private bool _isOnlyRefreshOpponentList = false;
        /// <summary>
        /// Asks the server for a new set of opponents and reruns setup, cache build and sprite load
        /// in enemy-only mode.
        /// </summary>
        void RefreshEnemyList()
        {
            BlockUIInput();
            KongfuRobRefreshReqNetTask netTask = new KongfuRobRefreshReqNetTask();
            netTask.onStop += delegate (Task task)
            {
                UnblockUIInput();
                KongfuRobRefreshReqNetTask retTask = task as KongfuRobRefreshReqNetTask;
                if (retTask.isSuccess)
                {
                    _isOnlyRefreshOpponentList = true;
                    this.SetupForStart(retTask.Msg.PlayerList, retTask.Msg.BonusTaken, retTask.Msg.WinningStreakCount, _returnAction);
                    UpdateDynamicDataCache();
                    StartLoadDynamicRes(OnDynamicResLoadFinished);
                }
                else
                {
                    if (retTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2/*time to hide*/);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2/*time to hide*/);
                    }
                }
            };
            netTask.Start();
        }

        void OnKongfuRobHelpInfoButtonCloseClick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (isBusyOrConfirming)
            {
                return;
            }
            OnUserGuideEnd();
            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.RemoveFromStack(_helpInfoLayer);
        }

        /// <summary>
        /// The dialog reports the chosen button by name. The single option reuses
        /// BeginKongfuRobOnceProcess, and the multi option runs the continuous rob after energy and
        /// unlock checks. Other button names do nothing.
        /// </summary>
        void ShowSweepDlgUI(ProKongfuRobPlayerInfo playerInfo)
        {
            // Captured when the dialog opens; later reads of energy and levels go through this
            // same reference.
            PlayerContext playerCtx = GameClient.instance.playerContext;

            UITaskManager.Instance.StartUITask<SimpleFunctionalDlgUITask>(typeof(SimpleFunctionalDlgUITask).Name, (task) =>
            {
                task.SetupForStart(SimpleFunctionalDlgUITask.FunctionalDlgType.KongfuRobCountSelectionDlg,
                                        delegate (string buttonName)
                                        {
                                            switch (buttonName)
                                            {
                                                case "ButtonSweepOnce":
                                                    BeginKongfuRobOnceProcess(playerInfo);
                                                    break;
                                                case "ButtonSweepMulti":
                                                    // Only one rob's energy cost is checked before a
                                                    // multi rob.
                                                    if (playerCtx.energy <
                                                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                                                                ConfigableConstId
                                                                    .ConfigableConstId_KongfuRobEnergyCost).Value)
                                                    {
                                                        ShowWindowForEnergyRefresh();
                                                    }
                                                    else if (playerCtx.VIPLevel <
                                                             LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                                                                     ConfigableConstId
                                                                         .ConfigableConstId_KognfuContinueRobOpenVIPLevel)
                                                                 .Value &&
                                                             playerCtx.bjLevel <
                                                             LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                                                                     ConfigableConstId
                                                                         .ConfigableConstId_KognfuContinueRobOpenPlayerLevel)
                                                                 .Value)
                                                    {
                                                        TipsBoxTask.Show(
                                                            string.Format(
                                                                LogicDataHelper.ConfigDataLoader
                                                                    .GetStringTableInfo(
                                                                        "KongfuRobSweepConditionNotEnough")
                                                                    .Value,
                                                                LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                                                                        ConfigableConstId
                                                                            .ConfigableConstId_KognfuContinueRobOpenPlayerLevel)
                                                                    .Value,
                                                                LogicDataHelper.ConfigDataLoader.GetConfigableConst(
                                                                        ConfigableConstId
                                                                            .ConfigableConstId_KognfuContinueRobOpenVIPLevel)
                                                                    .Value), 2);
                                                    }
                                                    else
                                                    {
                                                        // On success input stays blocked until the sweep
                                                        // result box calls back; on failure it is released
                                                        // at once.
                                                        BlockUIInput();
                                                        KognfuContinueRobPVPFightReqNetTask netTask =
                                                            new KognfuContinueRobPVPFightReqNetTask(playerInfo.Index);
                                                        netTask.onStop += delegate (Task sweepNetTask)
                                                        {
                                                            KognfuContinueRobPVPFightReqNetTask returnNetTask =
                                                                sweepNetTask as
                                                                    KognfuContinueRobPVPFightReqNetTask;
                                                            if (returnNetTask.isSuccess)
                                                            {
                                                                //show return UI
                                                                UITaskManager.Instance.StartUITask<SweepMsgBoxUITask>(typeof(SweepMsgBoxUITask).Name, delegate (SweepMsgBoxUITask sweepTask)
                                                                {
                                                                    sweepTask.SetupForStartForKongfuRob(returnNetTask.Msg.FightDropInfo, playerInfo.PlayerName, name, delegate
                                                                    {
                                                                        UnblockUIInput();
                                                                        bool hasFragment = false;
                                                                        int fragmentId = 0;
                                                                        // Stops at the first result with a nonzero fragment
                                                                        // count and keeps that fragment's id.
                                                                        foreach (KognfuContinueRobPVPFightAck.RobResultInfo resultInfo in returnNetTask.Msg.FightDropInfo)
                                                                        {
                                                                            if (resultInfo.KongfuFragment.Num != 0)
                                                                            {
                                                                                hasFragment = true;
                                                                                fragmentId = resultInfo.KongfuFragment.Id;
                                                                                break;
                                                                            }
                                                                        }
                                                                        // Winning a fragment pauses this task and returns to
                                                                        // the rob UI with the fragment id. Otherwise only
                                                                        // the energy display is refreshed.
                                                                        if (hasFragment)
                                                                        {
                                                                            //for winning kongfuFragment got!!!
                                                                            Pause();
                                                                            UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name, returnUITask =>
                                                                            {
                                                                                returnUITask.SetupForStartWithOldReturnAction(GameClient.instance.playerContext.clientKongfuFragmentList,
                                                                                    GameClient.instance.playerContext.avoidBattleEndTime, fragmentId);
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            _baseController.SetEnergyValue(GameClient.instance.playerContext.energy, GameClient.instance.playerContext.energyMax);
                                                                        }
                                                                    });
                                                                });
                                                            }
                                                            else
                                                            {
                                                                UnblockUIInput();
                                                                if (returnNetTask.isRelogin)
                                                                {
                                                                    TipsBoxTask.Show(
                                                                        LogicDataHelper.ConfigDataLoader
                                                                            .GetStringTableInfo("NetTaskFailRelogin")
                                                                            .Value, 2 /*time to hide*/);
                                                                }
                                                                else
                                                                {
                                                                    TipsBoxTask.Show(
                                                                        LogicDataHelper.ConfigDataLoader
                                                                            .GetStringTableInfo("NetTaskFail").Value,
                                                                        2 /*time to hide*/);
                                                                }
                                                            }
                                                        };
                                                        netTask.Start();
                                                    }
                                                    break;
                                            }
                                        },
                                        null);
            });
        }

        /// <summary>
        /// Runs any queued end actions once and clears them before looking for a new
        /// click-activated guide. That order keeps the pause queued for a new guide from being
        /// wiped.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (this.eventOnUserGuideEnd != null)
            {
                this.eventOnUserGuideEnd();
                this.eventOnUserGuideEnd = null;
            }

            // 查看当前场景是否有需要引导的指引 
            ConfUserGuideData matchUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(KongfuRobOpponentSelectTask).Name));

            // Only guides flagged to activate on UI click start here, with input blocked while
            // they run.
            if (matchUserGuideData != null && matchUserGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(matchUserGuideData, null, () =>
                {
                    BlockUIInput();
                }, () =>
                {
                    UnblockUIInput();
                });
                this.eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
    }
}
