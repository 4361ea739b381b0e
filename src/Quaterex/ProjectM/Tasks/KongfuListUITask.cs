/*
 * Runs the kongfu list screen as a loading UI task in one of four modes: a plain list with enhance
 * buttons, picking a kongfu for a battle-team card slot, picking one for an accompany slot, or
 * multi-selecting kongfu for decomposition. SetupForStart or SetupForStartForDecomposeSelect sets
 * the mode and source fields before the task starts. The overrides feed the base loading flow: the
 * cache of the player's kongfu is rebuilt when the player context's timestamp is newer, icon
 * sprites are collected for it, and UpdateDynamicDataToViewImpl fills the controller's list
 * according to _mode. Click handlers bound in OnLoadResComplete drop clicks while input is blocked
 * or the task isn't running, end the current user-guide step, then usually pause this task and
 * start another one, often passing a callback that restarts this list with the same mode and
 * source fields. Equip choices made with the list's own equip button go through a network task
 * whose completion reopens the battle-team screen.
 */
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Derives from UITaskBaseWithLoading; the overridden hooks below supply layer loading, the
    /// cache staleness test and rebuild, sprite collection and the view update, while _spriteDict,
    /// _uiLayer, _uiCtrl and state come from the base class.
    /// </summary>
    class KongfuListUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Checked at the top of every click handler defined here, together with a Running state
        /// test; when it is true the click does nothing, not even the sound. It returns boc.
        /// </summary>
        bool IsInputBlocked { get { return boc; } }
        /// <summary>
        /// The as cast yields null while _uiCtrl holds nothing or another controller type, which is
        /// what OnLoadResComplete tests to decide whether to search the layer and bind events.
        /// </summary>
        protected KongfuListUIController _kongfuListUICtrl // 仅为方便访问而包装
        {
            get { return _uiCtrl as KongfuListUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// Card whose kongfu slot is being filled in the two equip modes; its CardInstanceId and
        /// BattleTeamSlotIndex are read when sending the change and when reopening the battle-team
        /// screen, so those modes need it non-null.
        /// </summary>
        ClientCardInfo _kongfuSetSrcCardInfo = null;
        /// <summary>
        /// Target slot held as a KongfuSubType: the equip list only offers kongfu of this subtype,
        /// and its numeric value minus one is sent as the slot index.
        /// </summary>
        KongfuSubType _kongfuSetSrcSlot = KongfuSubType.KongfuSubType_Invalid;
        /// <summary>
        /// The kongfu already sitting in the target slot; the equip filter leaves it out so it
        /// cannot be picked again.
        /// </summary>
        ClientKongfuInfo _equipSetSrcCurrKongfu = null; // 此数据也是为了看因图鉴而进来的情况

        /// <summary>
        /// Context timestamp captured at the last cache rebuild; a newer timestamp in the player
        /// context marks the cache stale.
        /// </summary>
        DateTime _lastKongfuListUpdateTime;
        /// <summary>
        /// Snapshot of every kongfu the player owns, taken from clientKongfuDict and sorted in
        /// place before each list init, so its order follows the current mode's sort type.
        /// </summary>
        List<ClientKongfuInfo> _cachedKongfuList = new List<ClientKongfuInfo>();

        /// <summary>
        /// One of "KongfuList", "KongfuSetForBattleTeamCard", "KongfuSetForAccompany" or
        /// "KongfuDecomposeSelect"; the switches here key on these strings, and any other value
        /// leaves the list unfilled and makes icon and equip clicks do nothing.
        /// </summary>
        string _mode;
        /// <summary>
        /// Run by the return button after pausing; when null that button opens BattleTeamUITask
        /// instead. It is forwarded to the card and equip decompose tabs and to restarts after
        /// enhancing.
        /// </summary>
        System.Action _returnAction;
        /// <summary>
        /// Only its nullness is tested: non-null picks the DaoChang team setup on BattleTeamUITask,
        /// null the normal self-team setup. SetupForStart overwrites it even when keepOtherSettings
        /// is true, and the decompose setup clears it.
        /// </summary>
        string _specialSrcTaskName;

        /// <summary>
        /// Capped at six entries in decompose mode; emptied by ClearDynamicContext and after the
        /// decompose confirm.
        /// </summary>
        List<ClientKongfuInfo> _selectedList = new List<ClientKongfuInfo>(); // 分解界面选择的list;

        /// <summary>
        /// Markers are matched with string.Contains on the view-update parameter, so several can be
        /// combined in one string; ReinitBySetup forces a full list rebuild and NoInitList asks to
        /// skip it.
        /// </summary>
        protected static string UVParam_ReinitBySetup = "[ReinitBySetup]";
        protected static string UVParam_NoInitList = "[NoInitList]";

        /// <summary>
        /// Registers under the class name, the same name the handlers pass to StartUITask when they
        /// reopen this screen.
        /// </summary>
        public KongfuListUITask()
            : base(typeof(KongfuListUITask).Name)
        {

        }

        /// <summary>
        /// With keepOtherSettings false, mode, source card, slot, current kongfu and return action
        /// all take the given values, so omitted arguments reset them to null or Invalid; with true
        /// only _specialSrcTaskName changes. reinitList stores ReinitBySetup for a later view
        /// update and empties the decompose selection. Example: SetupForStart("KongfuList") alone
        /// sets the mode, nulls the other fields, forces a rebuild and clears any selection.
        /// </summary>
        public void SetupForStart(
            string mode,
            ClientCardInfo kongfuSetSrcCardInfo = null,
            KongfuSubType kongfuSetSrcSlot = KongfuSubType.KongfuSubType_Invalid,
            ClientKongfuInfo equipSetSrcCurrKongfu = null,
            bool keepOtherSettings = false,
            bool reinitList = true,
            System.Action returnAction = null,
            string specialSrcTaskName = null)
        {
            _specialSrcTaskName = specialSrcTaskName;

            if (false == keepOtherSettings)
            {
                _mode = mode;
                _kongfuSetSrcCardInfo = kongfuSetSrcCardInfo;
                _kongfuSetSrcSlot = kongfuSetSrcSlot;
                _equipSetSrcCurrKongfu = equipSetSrcCurrKongfu;
                _returnAction = returnAction;
            }

            // AddStoredUpdateViewParam keeps the marker for a later update, since the view may not
            // exist yet; when it reaches UpdateDynamicDataToViewImpl the list is rebuilt.
            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }
        }

        /// <summary>
        /// Always switches to decompose-select mode and wipes the equip-mode fields, including
        /// _specialSrcTaskName. The given list replaces the selection after any reinit clear, so
        /// reinit does not lose it; null leaves the selection empty. Entries are added to
        /// _selectedList itself, so later changes to the caller's list object do not show here.
        /// </summary>
        public void SetupForStartForDecomposeSelect(
            List<ClientKongfuInfo> selectedList,
            bool reinitList = true,
            System.Action returnAction = null)
        {
            _mode = "KongfuDecomposeSelect";
            _kongfuSetSrcCardInfo = null;
            _kongfuSetSrcSlot = KongfuSubType.KongfuSubType_Invalid;
            _equipSetSrcCurrKongfu = null;
            _returnAction = returnAction;

            _specialSrcTaskName = null;

            if (reinitList)
            {
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }

            if (null != selectedList)
            {
                _selectedList.Clear();
                _selectedList.AddRange(selectedList);
            }
            else
            {
                _selectedList.Clear();
            }
        }

        protected override bool OnStart()
        {
            Debug.Log("KongfuListUITask::OnStart");

            return base.OnStart();
        }

        /// <summary>
        /// Dropping pending guide callbacks means a later OnUserGuideEnd cannot pause
        /// UserGuideUITask for a guide launched during the run that is ending.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("KongfuListUITask::OnStop");

            // 确保清空事件队列
            eventOnUserGuideEnd = null;

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("KongfuListUITask::OnResume");

            return base.OnResume();
        }

        /// <summary>
        /// Same reset as OnStop; the next view update can launch the loading guide again and
        /// register a fresh pause.
        /// </summary>
        protected override void OnPause()
        {
            Debug.Log("KongfuListUITask::OnPause");

            // 确保清空事件队列
            eventOnUserGuideEnd = null;

            base.OnPause();
        }

        /// <summary>
        /// Pushes the layer onto the scene stack first, then looks up the controller only while
        /// none is bound, so repeated calls do not add duplicate handlers. A layer without the
        /// controller throws. After filling the view, input is unblocked.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuListUITask::OnLoadResComplete");

            SceneManager.instance.PushStack(_uiLayer);

            if (null == _kongfuListUICtrl)
            {
                // The true argument includes inactive children; the first controller found is the
                // one used.
                KongfuListUIController[] ctrls = _uiLayer.GetComponentsInChildren<KongfuListUIController>(true);
                if (ctrls.Length == 0)
                {
                    throw new Exception("KongfuListUIController can not find");
                }
                _kongfuListUICtrl = ctrls[0];
                _kongfuListUICtrl.EventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _kongfuListUICtrl.EventOnReturnButtonClick += OnUIReturnButtonClick;

                _kongfuListUICtrl.EventOnKongfuRobButtonClick += OnUIKongfuRobButtonClick;
                _kongfuListUICtrl.EventOnKongfuDecomposeConfirmButtonClick += OnUIKongfuDecomposeConfirmButtonClick;

                _kongfuListUICtrl.EventOnCardDecomposeTabClick += OnUICardDecomposeTabClick;
                _kongfuListUICtrl.EventOnEquipDecomposeTabClick += OnUIEquipDecomposeTabClick;
                _kongfuListUICtrl.EventOnKongfuDecomposeTabClick += OnUIKongfuDecomposeTabClick;

                // Per-item buttons are raised by the list prefab controller rather than the screen
                // controller, so they are bound on it separately.
                _kongfuListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuIconSpriteClick += OnKongfuIconSpriteClick;
                _kongfuListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuSelectButtonClick += OnKongfuSelectButtonClick;
                _kongfuListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuSetEquipButtonClick += OnKongfuSetEquipButtonClick;
                _kongfuListUICtrl.anyItemListPrefabUIController.EventOnKongfuEnhanceButtonClick += OnKongfuEnhanceButtonClick;
            }

            UpdateDynamicDataToView();

            UnblockUIInput();
        }

        /// <summary>
        /// Gets the KongfuListUI layer with its resource path and adds OnLayerLoadFinished to the
        /// layer's events, which is how completion of the layer load is reported back.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            _uiLayer = sceneMgr.FindOrCreateLayer("KongfuListUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("KongfuListUI") });
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// True as soon as one cached kongfu's icon has no entry in _spriteDict, for example when a
        /// newly gained kongfu with an unseen icon enters the cache; an empty cache gives false.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            foreach (ClientKongfuInfo data in _cachedKongfuList)
            {
                if (false == _spriteDict.ContainsKey(data.ConfKongfuInfo.IconRes))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Strict comparison: equal timestamps mean the cache is current. A fresh task starts with
        /// the default DateTime, so the first check asks for a rebuild once the context holds any
        /// later time.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return _lastKongfuListUpdateTime < GameClient.instance.playerContext.lastKongfuListUpdateTime;
        }

        /// <summary>
        /// Copies the dictionary values, whose order carries no meaning, and records the context
        /// timestamp so IsNeedUpdateDynamicDataCache stays false until the player's kongfu list
        /// changes again.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _cachedKongfuList.Clear();

            PlayerContext playerCtx = GameClient.instance.playerContext;
            _cachedKongfuList.AddRange(playerCtx.clientKongfuDict.Values);

            _lastKongfuListUpdateTime = playerCtx.lastKongfuListUpdateTime;
        }

        /// <summary>
        /// Adds one SpriteInfo per distinct IconRes, skipping keys already present; two kongfu
        /// sharing an icon yield a single entry, and without the check Dictionary.Add would throw
        /// on the duplicate key.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (ClientKongfuInfo data in _cachedKongfuList)
            {
                if (!spriteDict.ContainsKey(data.ConfKongfuInfo.IconRes))
                {
                    SpriteInfo info = new SpriteInfo(data.ConfKongfuInfo.IconRes);
                    spriteDict.Add(data.ConfKongfuInfo.IconRes, info);
                }
            }
        }

        /// <summary>
        /// Decides whether to rebuild the scroll list or only refresh it. A rebuild happens unless
        /// NoInitList is present, but DataCacheUpdated, DyResLoaded, ReinitBySetup or a mode change
        /// force it anyway. Example: "[NoInitList]" with an unchanged mode in list mode only
        /// refreshes item data, while "[NoInitList][ReinitBySetup]" rebuilds. The two equip modes
        /// rebuild on every call regardless.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("KongfuListUITask::UpdateDynamicDataToView");

            // Re-enabled on every update because a guide launched at the end of this method can
            // disable all scroll views.
            _kongfuListUICtrl.EnableAllScrollView();

            bool needReInitScrollView = true;
            if (param.Contains(UVParam_NoInitList))
            {
                needReInitScrollView = false;
            }

            if (param.Contains(UVParam_DataCacheUpdated)
                || param.Contains(UVParam_DyResLoaded)
                || param.Contains(UVParam_ReinitBySetup))
            {
                needReInitScrollView = true;
            }

            // SwitchMode changes the controller's layout, so the list has to be rebuilt for the
            // new mode.
            if (_kongfuListUICtrl.Mode != _mode)
            {
                _kongfuListUICtrl.SwitchMode(_mode);
                needReInitScrollView = true;
            }

            PlayerContext ctx = GameClient.instance.playerContext;
            switch (_mode)
            {
                case "KongfuList":
                    {
                        if (needReInitScrollView)
                        {
                            // Sorted in place with the default order, then initialised with
                            // enhance buttons.
                            GameClient.instance.playerContext.SortKongfu(_cachedKongfuList, SortType.Default);
                            _kongfuListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedKongfuList, _spriteDict, "KongfuEnhanceButton");
                        }
                        else
                        {
                            // Reuses the existing list and only pushes the current data into it.
                            _kongfuListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedKongfuList);
                        }

                        break;
                    }
                case "KongfuSetForBattleTeamCard": // 设置阵容卡的武功
                case "KongfuSetForAccompany":
                    {
                        // Both equip modes rebuild on every call, so the filter always reflects
                        // the current slot and current kongfu.
                        GameClient.instance.playerContext.SortKongfu(_cachedKongfuList, SortType.Default);
                        _kongfuListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedKongfuList, 
                            _spriteDict,
                            "EquipButton",
                            false,
                            (ClientKongfuInfo kongfu) =>
                            {
                                // For example, if three owned kongfu match the slot's subtype and
                                // one of them is already equipped there, the predicate passes the
                                // other two.
                                return kongfu.ConfKongfuInfo.SubType == _kongfuSetSrcSlot && kongfu != _equipSetSrcCurrKongfu;
                            });
                        break;
                    }
                case "KongfuDecomposeSelect":
                    {
                        if (needReInitScrollView)
                        {
                            // Sorted with SubStarDec before init with select buttons; the
                            // predicate passes only unequipped kongfu of star three or more, so a
                            // two-star one or an equipped five-star one fails.
                            GameClient.instance.playerContext.SortKongfu(_cachedKongfuList, SortType.SubStarDec);
                            _kongfuListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedKongfuList, 
                                _spriteDict,
                                "SelectButton",
                                false,
                                (ClientKongfuInfo kongfu) =>
                                {
                                    return !kongfu.IsEquiped() &&
                                        kongfu.Star >= 3;
                                });

                            // A rebuild starts from fresh items, so the kept selection is marked
                            // again by InstanceId; otherwise an earlier choice would stay in
                            // _selectedList but look unselected.
                            foreach (ClientKongfuInfo kongfu in _selectedList)
                            {
                                _kongfuListUICtrl.anyItemListPrefabUIController.SetSelected<ClientKongfuInfo>(kongfu.InstanceId, true);
                            }
                        }

                        // Runs on every update, rebuild or not, so toggling a selection refreshes
                        // the count shown.
                        _kongfuListUICtrl.SetDecomposeSelectCount(_selectedList.Count);

                        break;
                    }
            }

            // UserGuide
            ConfUserGuideData ugData = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(KongfuListUITask).Name));

            // A guide set to activate on UI loading starts here; its three callbacks disable the
            // scroll views, block input and unblock input. The subscription below lets
            // OnUserGuideEnd pause UserGuideUITask when a later click ends this step.
            if (null != ugData && ugData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(ugData, () =>
                {
                    _kongfuListUICtrl.DisableAllScrollView();
                },
                () =>
                {
                    BlockUIInput();
                },
                () =>
                {
                    UnblockUIInput();
                });

                eventOnUserGuideEnd += () =>
                    {
                        UITaskManager.Instance.PauseUITask("UserGuideUITask");
                    };
            }
        }

        /// <summary>
        /// Only resets the decompose selection; mode and source fields stay as they are.
        /// </summary>
        protected void ClearDynamicContext()
        {
            _selectedList.Clear();
        }

        void OnUIReturnButtonClick()
        {
            Debug.Log("KongfuListUITask::OnUIReturnButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            // Handlers end the current guide step before acting, so the pending guide pause runs
            // before this screen is left.
            OnUserGuideEnd();

            // Pause runs first in both branches so this screen is paused before the next one
            // starts.
            if (null != _returnAction)
            {
                Pause();
                _returnAction();
            }
            else
            {
                Pause();
                UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, null);
            }
        }

        void OnUIKongfuRobButtonClick()
        {
            Debug.Log("KongfuListUITask::OnUIKongfuRobButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // The rob screen is gated on the player's bjLevel; below NeedLevel a tip from the
            // config is shown and the task keeps running.
            ConfMainSceneUIFunctionLevelRequirement confObj = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(
                UIFunctionType.UIFunctionType_KongfuRob);
            if (GameClient.instance.playerContext.bjLevel < confObj.NeedLevel)
            {
                TipsBoxTask.Show(confObj.LowerLevelInfo);
                return;
            }

            Pause();

            // The rob task gets a return delegate that pauses it and restarts this list. The
            // lambda reads _mode and the source fields when it runs, not at click time, and
            // returnAction is left at its default, so the restarted list has a null return action.
            UITaskManager.Instance.StartUITask<KongfuRobUITask>(typeof(KongfuRobUITask).Name, delegate(KongfuRobUITask newTask)
            {
                newTask.SetupForStartWithNewReturnAction(
                    GameClient.instance.playerContext.clientKongfuFragmentList,
                    GameClient.instance.playerContext.avoidBattleEndTime,
                    delegate()
                    {
                        newTask.Pause();
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, delegate(KongfuListUITask subTask)
                        {
                            subTask.SetupForStart(
                                _mode,
                                _kongfuSetSrcCardInfo,
                                _kongfuSetSrcSlot,
                                _equipSetSrcCurrKongfu);
                        });
                    });
            });
        }

        /// <summary>
        /// What an icon tap does depends on _mode: each case opens EquipKongfuDetailUITask for the
        /// tapped kongfu with a mode-specific button and action. The kongfu is looked up by the
        /// item's InstanceId inside the callbacks, so each lookup happens when they run. This task
        /// is not paused here.
        /// </summary>
        void OnKongfuIconSpriteClick(EquipKongfuListItemUIController ctrl)
        {
            Debug.Log("KongfuListUITask::OnItemIconSpriteClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("PageButton");

            OnUserGuideEnd();

            switch (_mode)
            {
                case "KongfuList":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            Dictionary<string, System.Action> btnTypeActionDict = new Dictionary<string, System.Action>();

                            // The detail screen's enhance button restarts this list with the same
                            // settings, including _returnAction, and with a list rebuild.
                            btnTypeActionDict.Add("KongfuEnhanceButton",
                                () =>
                                {
                                    UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, delegate(KongfuListUITask subTask)
                                    {
                                        subTask.SetupForStart(
                                            _mode,
                                            _kongfuSetSrcCardInfo,
                                            _kongfuSetSrcSlot,
                                            _equipSetSrcCurrKongfu,
                                            false,
                                            true,
                                            _returnAction);
                                    });
                                });

                            ClientKongfuInfo kongfu = GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId);
                            task.SetupForStart(kongfu,
                                null,
                                "KongfuEnhanceButton",
                                btnTypeActionDict,
                                this,
                                null,
                                "BattleTeam");
                        });
                        break;
                    }
                case "KongfuSetForBattleTeamCard":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            Dictionary<string, System.Action> btnTypeActionDict = new Dictionary<string, System.Action>();

                            // The detail screen's equip button pauses this list and reopens the
                            // battle team with the tapped kongfu passed in; _specialSrcTaskName
                            // picks the setup method. No KongfuSetNetTask is sent on this path,
                            // unlike the list's own equip button.
                            btnTypeActionDict.Add("EquipButton",
                                () =>
                                {
                                    Pause();
                                    if (_specialSrcTaskName != null)
                                    {
                                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                                        (battleTeamTask) =>
                                        {
                                            battleTeamTask.SetupForStartByDaoChangChangeTeamSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                                     null,
                                                                                                     false,
                                                                                                     GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                                                                                     true,
                                                                                                     false,
                                                                                                     false);
                                        });
                                    }
                                    else
                                    {
                                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                                        (battleTeamTask) =>
                                        {
                                            battleTeamTask.SetupForStartByNormalSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                         null,
                                                                                         false,
                                                                                         GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                                                                         true,
                                                                                         false,
                                                                                         false);
                                        });
                                    }
                                });

                            task.SetupForStart(GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                _kongfuSetSrcCardInfo,
                                "EquipButton",
                                btnTypeActionDict,
                                null,
                                null,
                                "BattleTeam");
                        });
                        break;
                    }
                case "KongfuSetForAccompany":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            Dictionary<string, System.Action> btnTypeActionDict = new Dictionary<string, System.Action>();

                            // Same as the battle-team card case, except the team setup receives no
                            // kongfu and the tapped one goes through SetupAccompanyUIInfo instead;
                            // _specialSrcTaskName is also passed on to the detail screen.
                            btnTypeActionDict.Add("EquipButton",
                                () =>
                                {
                                    Pause();
                                    if (_specialSrcTaskName != null)
                                    {
                                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                                        (battleTeamTask) =>
                                        {
                                            battleTeamTask.SetupForStartByDaoChangChangeTeamSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                                     null,
                                                                                                     false,
                                                                                                     null,
                                                                                                     false,
                                                                                                     true,
                                                                                                     false);

                                            battleTeamTask.SetupAccompanyUIInfo(null,
                                                                                false,
                                                                                GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                                                                true);
                                        });
                                    }
                                    else
                                    {
                                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                                        (battleTeamTask) =>
                                        {
                                            battleTeamTask.SetupForStartByNormalSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                         null,
                                                                                         false,
                                                                                         null,
                                                                                         false,
                                                                                         true,
                                                                                         false);

                                            battleTeamTask.SetupAccompanyUIInfo(null,
                                                                                false,
                                                                                GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                                                                true);
                                        });
                                    }
                                });

                            task.SetupForStart(GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                _kongfuSetSrcCardInfo,
                                "EquipButton",
                                btnTypeActionDict,
                                null,
                                _specialSrcTaskName,
                                "Accompany");
                        });
                        break;
                    }
                case "KongfuDecomposeSelect":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, delegate(EquipKongfuDetailUITask task)
                        {
                            // In decompose mode the detail screen only shows the kongfu: an empty
                            // button type and no actions.
                            task.SetupForStart(GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId),
                                null,
                                string.Empty,
                                null,
                                null,
                                null,
                                "BattleTeam");
                        });
                        break;
                    }
            }
        }

        void OnKongfuEnhanceButtonClick(EquipKongfuListItemUIController obj)
        {
            Debug.Log("KongfuListUITask::OnItemKongfuEnhanceButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            ClientKongfuInfo kongfu = GameClient.instance.playerContext.GetClientKongfuInfoById(obj.InstanceId);

            // 其他功类武功无法强化.
            if (kongfu.ConfKongfuInfo.SubType == KongfuSubType.KongfuSubType_QiTaGong)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("UnenhancedKongfu", "UnenhancedKongfu").Value);
                return;
            }

            // Paused only after the subtype check, so a refused enhance leaves this screen
            // running.
            Pause();

            UITaskManager.Instance.StartUITask<KongfuReformEnhanceUITask>(typeof(KongfuReformEnhanceUITask).Name,
                delegate(KongfuReformEnhanceUITask task)
                {
                    // The reform task's return action restarts this list with all current settings
                    // and a rebuild.
                    task.SetupForStart(
                    kongfu,
                    () =>
                    {
                        UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, delegate(KongfuListUITask subTask)
                        {
                            subTask.SetupForStart(
                                _mode,
                                _kongfuSetSrcCardInfo,
                                _kongfuSetSrcSlot,
                                _equipSetSrcCurrKongfu,
                                false,
                                true,
                                _returnAction);
                        });
                    }
                    );
                }
            );
        }

        void OnKongfuSelectButtonClick(EquipKongfuListItemUIController ctrl)
        {
            Debug.Log("KongfuListUITask::OnUIKongfuSelectButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            ClientKongfuInfo data = GameClient.instance.playerContext.GetClientKongfuInfoById(ctrl.InstanceId);
            // Tapping a selected kongfu deselects it; tapping an unselected one selects it.
            if (_selectedList.Contains(data))
            {
                _selectedList.Remove(data);
                _kongfuListUICtrl.anyItemListPrefabUIController.SetSelected<ClientKongfuInfo>(data.InstanceId, false);
            }
            else
            {
                if (_mode == "KongfuDecomposeSelect")
                {
                    // Decompose mode holds at most six: with six chosen, a seventh tap returns
                    // before any view update, while tapping one of the six still removes it. Other
                    // modes have no cap.
                    if (_selectedList.Count >= 6)
                    {
                        return;
                    }
                }

                _selectedList.Add(data);
                _kongfuListUICtrl.anyItemListPrefabUIController.SetSelected<ClientKongfuInfo>(data.InstanceId, true);
            }

            // NoInitList asks for a refresh without rebuilding, so the decompose count updates
            // while the list items are not recreated.
            UpdateDynamicDataToView(UVParam_NoInitList);
        }

        void OnKongfuSetEquipButtonClick(EquipKongfuListItemUIController ctrl)
        {
            Debug.Log("KongfuListUITask::OnItemEquipButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            // Only the two equip modes react; in other modes the equip button does nothing.
            switch (_mode)
            {
                case "KongfuSetForBattleTeamCard":
                    {
                        DoSetKongfuForBattleTeamCard(ctrl.InstanceId);
                        break;
                    }
                case "KongfuSetForAccompany":
                    {
                        DoSetKongfuForAccompany(ctrl.InstanceId);
                        break;
                    }
            }
        }

        /// <summary>
        /// Blocks input while the request is in flight and unblocks it in onStop whatever the
        /// outcome. On success the task pauses, plays a sound and opens the battle team with the
        /// new kongfu; on failure it shows a relogin tip or a generic failure tip and stays on this
        /// screen.
        /// </summary>
        void DoSetKongfuForBattleTeamCard(ulong kongfuInstanceId)
        {
            BlockUIInput();

            // The slot index is the KongfuSubType's numeric value minus one; for example, a
            // subtype whose value is 3 is sent as slot 2.
            KongfuSetNetTask task = new KongfuSetNetTask(_kongfuSetSrcCardInfo, (int)(_kongfuSetSrcSlot - 1), kongfuInstanceId);
            task.onStop += (Task t) =>
                {
                    KongfuSetNetTask currTask = t as KongfuSetNetTask;
                    UnblockUIInput();
                    if (null != currTask && currTask.isSuccess)
                    {
                        Pause();
                        PMCommonUtility.PlaySoundWithID("EquipFinish");

                        if (_specialSrcTaskName != null)
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                            (btTask) =>
                            {
                                btTask.SetupForStartByDaoChangChangeTeamSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                         null,
                                                                                         false,
                                                                                         GameClient.instance.playerContext.GetClientKongfuInfoById(kongfuInstanceId),
                                                                                         true,
                                                                                         false,
                                                                                         false);
                            });
                        }
                        else
                        {
                            UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                            (btTask) =>
                            {
                                btTask.SetupForStartByNormalSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                         null,
                                                                         false,
                                                                         GameClient.instance.playerContext.GetClientKongfuInfoById(kongfuInstanceId),
                                                                         true,
                                                                         false,
                                                                         false);
                            });
                        }
                    }
                    else
                    {
                        if (currTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                        }
                    }
                };
            task.Start();
        }

        /// <summary>
        /// Same flow as the battle-team card request, but the accompany request is addressed by the
        /// card's BattleTeamSlotIndex, and on success the kongfu is handed over through
        /// SetupAccompanyUIInfo.
        /// </summary>
        void DoSetKongfuForAccompany(ulong kongfuInstanceId)
        {
            BlockUIInput();

            AccompanyKongfuSetReqNetTask task = new AccompanyKongfuSetReqNetTask(_kongfuSetSrcCardInfo.BattleTeamSlotIndex,
                (int)(_kongfuSetSrcSlot - 1), kongfuInstanceId);
            task.onStop += (Task t) =>
            {
                AccompanyKongfuSetReqNetTask currTask = t as AccompanyKongfuSetReqNetTask;
                UnblockUIInput();
                if (null != currTask && currTask.isSuccess)
                {
                    Pause();
                    PMCommonUtility.PlaySoundWithID("EquipFinish");

                    if (_specialSrcTaskName != null)
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                        (btTask) =>
                        {
                            btTask.SetupForStartByDaoChangChangeTeamSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                                     null,
                                                                                     false,
                                                                                     null,
                                                                                     false,
                                                                                     true,
                                                                                     false);

                            btTask.SetupAccompanyUIInfo(null,
                                                        false,
                                                        GameClient.instance.playerContext.GetClientKongfuInfoById(kongfuInstanceId),
                                                        true);
                        });
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name,
                        (btTask) =>
                        {
                            btTask.SetupForStartByNormalSelfTeam(_kongfuSetSrcCardInfo.CardInstanceId,
                                                                     null,
                                                                     false,
                                                                     null,
                                                                     false,
                                                                     true,
                                                                     false);

                            btTask.SetupAccompanyUIInfo(null,
                                                        false,
                                                        GameClient.instance.playerContext.GetClientKongfuInfoById(kongfuInstanceId),
                                                        true);
                        });
                    }
                }
                else
                {
                    if (currTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
            };
            task.Start();
        }

        /// <summary>
        /// Passes _selectedList to DecomposeUITask inside the setup callback and clears it after
        /// StartUITask returns, so this screen holds no selection afterwards.
        /// </summary>
        void OnUIKongfuDecomposeConfirmButtonClick()
        {
            Debug.Log("KongfuListUITask::OnUIKongfuDecomposeConfirmButtonClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            Pause();

            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, delegate(DecomposeUITask task)
            {
                task.SetDecomposeKongfuList(_selectedList);
            });

            _selectedList.Clear();
        }

        void OnUICardDecomposeTabClick()
        {
            Debug.Log("KongfuListUITask::OnUICardDecomposeTabClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            Pause();

            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, delegate(CardListUITask listTask)
            {
                // Switching tab keeps _returnAction, so the return button on the card list leads
                // to the same place; the null list means nothing is preselected.
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        void OnUIEquipDecomposeTabClick()
        {
            Debug.Log("KongfuListUITask::OnUIEquipDecomposeTabClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            Pause();

            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, delegate(EquipListUITask listTask)
            {
                // Same as the card tab, but opening the equip list.
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        /// <summary>
        /// This is the current tab, so the click only plays the sound and ends the guide step.
        /// </summary>
        void OnUIKongfuDecomposeTabClick()
        {
            Debug.Log("KongfuListUITask::OnUIKongfuDecomposeTabClick");

            if (IsInputBlocked || state != TaskState.Running)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();
        }

        // UserGuide
        event Action eventOnUserGuideEnd;

        /// <summary>
        /// Fires and clears pending actions first, so each pause runs once, then looks for a guide
        /// activated by a UI click and, if one exists, launches it and registers another pause.
        /// Unlike the loading path, its first callback is null, so scroll views stay enabled. Each
        /// handled click can therefore end one guide step and start the next.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (null != eventOnUserGuideEnd)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData ugData = UserGuideUITask.QueryUserGuide(
                UserGuideUITask.GetLocationByUITaskName(typeof(KongfuListUITask).Name));

            if (null != ugData && ugData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(ugData, null,
                () =>
                {
                    BlockUIInput();
                },
                () =>
                {
                    UnblockUIInput();
                });

                eventOnUserGuideEnd += () =>
                    {
                        UITaskManager.Instance.PauseUITask("UserGuideUITask");
                    };
            }
        }
    }
}
