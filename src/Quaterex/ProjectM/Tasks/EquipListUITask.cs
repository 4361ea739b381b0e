/*
 * Drives one equipment list screen in six string modes: equipment browsing, fragments, picking
 * gear for a team card or accompany slot, selling, and picking items to decompose. A SetupForStart
 * method fixes the mode and context before start. The base loading cycle then snapshots player
 * equipment into a cached list, loads any missing icon sprites and calls
 * UpdateDynamicDataToViewImpl, which builds or refreshes the list for the mode. Click handlers
 * share the selection list, the sort type and the setup context, and either refresh the view with
 * flags, send network requests, or pause this task and start another UI task.
 */
namespace Quaterex.ProjectM.Tasks
{
    using System;
    using System.Collections.Generic;
    using Core;
    using ClientLogicData;
    using Config;
    using LogicData;
    using Protocol;
    using CommonUtility;

    //装备列表UI任务
    class EquipListUITask:UITaskBaseWithLoading
    {
        /// <summary>
        /// Every click handler in this class checks this first and ignores the click when it is
        /// true.
        /// </summary>
        bool blockUIInput { get { return boc; } }
        /// <summary>
        /// Typed view of the base _uiCtrl. The `as` cast yields null when _uiCtrl holds another
        /// controller type, and OnLoadResComplete uses that null to decide whether controllers
        /// still need to be found.
        /// </summary>
        protected EquipListUIController _equipListUICtrl
        {
            get { return _uiCtrl as EquipListUIController;}
            set { _uiCtrl = value;}
        }
        

        /// <summary>
        /// Current mode string. Every per-mode switch below keys on it, and any value outside the
        /// listed cases falls to the defaults: reload resources, refresh the cache, and draw no
        /// list.
        /// </summary>
        private string _mode;
        
        public EquipListUITask()
            :base(typeof(EquipListUITask).Name)
        {
        }

        /// <summary>
        /// Marker strings placed in the update-view param and tested with string.Contains in
        /// UpdateDynamicDataToViewImpl. ReinitBySetup forces a list rebuild after a setup call, and
        /// NoInitList asks for a refresh without a rebuild.
        /// </summary>
        protected static string UVParam_ReinitBySetup = "[ReinitBySetup]";
        protected static string UVParam_NoInitList = "[NoInitList]";

        /// <summary>
        /// Must run before the task starts or resumes. When keepOtherSettings is true, only
        /// _specialSrcTaskName is replaced and the old mode, card, slot, current equip and return
        /// action stay. When reinitList is false, ClearDynamicContext is skipped, so the selection
        /// and sort type carry over.
        /// </summary>
        public void SetupForStart(string mode, ClientCardInfo equipSetSrcCardInfo = null, EquipSubType equipSetSrcSlot = EquipSubType.EquipSubType_Invalid, ClientEquipInfo equipSetSrcCurrEquip = null, bool keepOtherSettings = false, bool reinitList = true, Action returnAction = null, string specialSrcTaskName = null)
        {
            // Set on every call, even when keepOtherSettings keeps the rest. A non-null value
            // later picks the SetupForStartByDaoChangChangeTeamSelfTeam path when returning to the
            // team screen.
            _specialSrcTaskName = specialSrcTaskName;

            //设定上下文环境
            if (keepOtherSettings == false)
            {
                _mode = mode;
                _equipSetSrcCardInfo = equipSetSrcCardInfo;
                _equipSetSrcSlot = equipSetSrcSlot;
                _equipSetSrcCurrEquip = equipSetSrcCurrEquip;
                _returnAction = returnAction;
            }

            //确定是否要重新进行列表初始化
            if (reinitList == true)
            {
                // Storing the marker makes the next view update rebuild the list even if the cache
                // and sprites did not change.
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                // Resets the sort to Default and empties the selection so an earlier session's
                // choices do not leak into the new one.
                ClearDynamicContext();
            }

            //设置Sprite列表
            switch (_mode)
            {
                case "EquipList":
                case "EquipSetForBattleTeamCard":
                case "EquipSetForAccompany":
                case "EquipSell":
                    _spriteDict.Clear();
                    foreach (KeyValuePair<string, SpriteInfo> pair in _equipSpriteDict)
                    {
                        _spriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
                case "FragmentList":
                    _spriteDict.Clear();
                    foreach (KeyValuePair<string, SpriteInfo> pair in _equipFregmanetSpriteDict)
                    {
                        _spriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for the equipment decompose picker. It always overwrites the whole context,
        /// unlike SetupForStart, and accepts a preselected list so a returning flow can show
        /// earlier choices.
        /// </summary>
        public void SetupForStartForDecomposeSelect(List<ClientEquipInfo> selectedList, bool reinitList = true, Action returnAction = null)
        {
            //设定上下文环境
            _specialSrcTaskName = null;
            _mode = "EquipDecomposeSelect";
            _equipSetSrcCardInfo = null;
            _equipSetSrcSlot = EquipSubType.EquipSubType_Invalid;
            _equipSetSrcCurrEquip = null;
            _returnAction = returnAction;

            //确定是否要重新进行列表初始化
            if (reinitList == true)
            {
                // ClearDynamicContext runs before the selection is copied below. With the order
                // reversed, the copied selection would be wiped straight away.
                AddStoredUpdateViewParam(UVParam_ReinitBySetup);
                ClearDynamicContext();
            }

            //设置Sprite列表
            _spriteDict.Clear();
            foreach (KeyValuePair<string, SpriteInfo> pair in _equipSpriteDict)
            {
                _spriteDict.Add(pair.Key, pair.Value);
            }

            //复制已选择的列表
            if (selectedList != null)
            {
                _selectedList.Clear();
                _selectedList.AddRange(selectedList);
            }
            else
            {
                _selectedList.Clear();
            }
        }

        #region Self event

        /// <summary>
        /// Holds a one-shot handler that pauses the user guide task. It is added when a guide
        /// launches, run and cleared by OnUserGuideEnd, and dropped in OnStop and OnPause so a
        /// stale handler cannot fire after the screen leaves.
        /// </summary>
        private event Action eventOnUserGuideEnd;

        #endregion

        #region Override methods

        protected override bool OnStart()
        {
            Debug.Log("EquipListUITask::OnStart");
            return base.OnStart();
        }

        /// <summary>
        /// Destroys the separately loaded sort layer, since the base stop logic here only deals
        /// with its own layers.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("EquipListUITask::OnStop");

            //删除层
            SceneManager sceneMgr = SceneManager.instance;
            sceneMgr.DestroyLayer(_sortUILayer);

            //清除自己的数据
            this.eventOnUserGuideEnd = null;

            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("EquipListUITask::OnResume");

            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("EquipListUITask::OnPause");

            //清除自己的数据
            this.eventOnUserGuideEnd = null;

            base.OnPause();
        }

        /// <summary>
        /// Runs once both layers are loaded. Controller lookup and event wiring sit behind the null
        /// check, so a resumed task does not subscribe its handlers a second time. A missing
        /// controller in either layer throws, because every handler depends on it.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("EquipListUITask::OnLoadResComplete");

            //显示层
            SceneManager sceneMgr = SceneManager.instance;
            // Pushes only the main list layer. The sort layer stays off the stack until the sort
            // button pushes it.
            sceneMgr.PushStack(_uiLayer);

            //取得控制器
            if (_equipListUICtrl == null)
            {
                EquipListUIController[] ctrls = _uiLayer.GetComponentsInChildren<EquipListUIController>(true);
                if (ctrls.Length == 0)
                    throw new Exception("EquipListUIController can not find");
                _equipListUICtrl = ctrls[0];

                CardSortUIController[] ctrls2 = _sortUILayer.GetComponentsInChildren<CardSortUIController>(true);
                if (ctrls2.Length == 0)
                    throw new Exception("CardSortUIController can not find");
                _sortUIController = ctrls2[0];

                //取得各个事件
                _equipListUICtrl.EventOnMainUIButtonClick += this.OnUIMainUIButtonClick;
                _equipListUICtrl.EventOnReturnButtonClick += this.OnUIReturnButtonClick;
                _equipListUICtrl.EventOnSortButtonClick += this.OnUISortButtonClick;
                _equipListUICtrl.EventOnAutoEnhanceButtonClick += this.OnUIEquipAutoEnhanceButtonClick;
                _equipListUICtrl.EventOnSellButtonClick += this.OnUIEquipSellButtonClick;
                _equipListUICtrl.EventOnFragmentLabelButtonClick += OnUIOnEquipFragmentLabelButtonClick;
                _equipListUICtrl.EventOnEquipLabelButtonClick += this.OnUIEquipLabelButtonClick;
                _equipListUICtrl.EventOnSelectAllButtonClick += this.OnUIEquipSelectAllButtonClick;
                _equipListUICtrl.EventOnSellCommitButtonClick += this.OnUISellCommitButtonClick;
                _equipListUICtrl.EventOnEquipDecomposeConfirmButtonClick += this.OnUIEquipDecomposeConfirmButtonClick;
                _equipListUICtrl.EventOnCardDecomposeTabClick += this.OnUICardDecomposeTabClick;
                _equipListUICtrl.EventOnEquipDecomposeTabClick += this.OnUIEquipDecomposeTabClick;
                _equipListUICtrl.EventOnKongfuDecomposeTabClick += this.OnUIKongfuDecomposeTabClick;

                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuIconSpriteClick += this.OnEquipKongfuIconSpriteClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuSelectButtonClick += this.OnUIEquipSelectButtonClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipKongfuSetEquipButtonClick += this.OnEquipSetEquipButtonClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipEnhanceButtonClick += this.OnUIEquipEnhanceButtonClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipFragmentIconSpriteClick += this.OnEquipFragmentIconSpriteClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipFragmentCombineButtonClick += this.OnUIEquipCombineButtonClick;
                _equipListUICtrl.anyItemListPrefabUIController.EventOnEquipFragmentLookForDropButtonClick += this.OnUIEquipLookForDropButtonClick;
            }

            //执行数据到视图的同步
            this.UpdateDynamicDataToView(string.Empty);

            //解锁锁屏
            UnblockUIInput();
        }

        /// <summary>
        /// Requests two layers and hooks the same finish callback on both. CheckLoadResComplete
        /// waits for both before the base cycle continues.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            this._uiLayer = sceneMgr.FindOrCreateLayer("EquipListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("EquipListUI"));
            this._uiLayer.events += OnLayerLoadFinished;

            this._sortUILayer = sceneMgr.FindOrCreateLayer("CardSortUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("CardSortUI"));
            this._sortUILayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Drops the sort layer subscription once it reports a successful load while the task is
        /// still alive, so later events from that shared layer do not reach this task. The base
        /// method still sees every event.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("EquipListUITask::OnLayerLoadFinished");

            if (layerName == _sortUILayer.name && eventName == ScreenLayerEvent.LoadOk && this.state != TaskState.Stopped)
            {
                _sortUILayer.events -= this.OnLayerLoadFinished;
            }

            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        #region 动态资源相关

        /// <summary>
        /// Returns true when any cached item's icon is missing from the mode's sprite cache.
        /// Example: in EquipList with 20 cached items whose icons are all in _equipSpriteDict, the
        /// result is false and no load happens. One new item with an unseen icon makes it true.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            switch (_mode)
            {
                case "EquipList":
                case "EquipSetForBattleTeamCard":
                case "EquipSetForAccompany":
                case "EquipSell":
                case "EquipDecomposeSelect":
                    foreach (ClientEquipInfo equip in _cachedEquipList)
                    {
                        if (_equipSpriteDict.ContainsKey(equip.ConfEquipInfo.IconRes) == false)
                            return true;
                    }
                    return false;

                case "FragmentList":
                    foreach (ClientEquipFragmentInfo equip in _cachedEquipFragmentList)
                    {
                        if (_equipFregmanetSpriteDict.ContainsKey(equip.ConfEquipInfo.IconRes) == false)
                            return true;
                    }
                    return false;
            }

            //默认按true处理
            return true;
        }

        #endregion

        #region 动态数据相关

        /// <summary>
        /// Compares this task's snapshot time with the player context's last change time for the
        /// list the mode shows. Fragment mode tracks its own timestamp, and every other listed mode
        /// shares the equipment timestamp.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            switch (_mode)
            {
                case "EquipList":
                    return _lastEquipListUpdateTime < GameClient.instance.playerContext.LastEquipListUpdateTime;

                case "FragmentList":
                    return _lastEquipFragmentListUpdateTime < GameClient.instance.playerContext.LastEquipFragmentListUpdateTime;

                case "EquipSetForBattleTeamCard":
                    return _lastEquipListUpdateTime < GameClient.instance.playerContext.LastEquipListUpdateTime;

                case "EquipSetForAccompany":
                    return _lastEquipListUpdateTime < GameClient.instance.playerContext.LastEquipListUpdateTime;

                case "EquipSell":
                    return _lastEquipListUpdateTime < GameClient.instance.playerContext.LastEquipListUpdateTime;

                case "EquipDecomposeSelect":
                    return _lastEquipListUpdateTime < GameClient.instance.playerContext.LastEquipListUpdateTime;
            }

            // Unknown modes always report stale data.
            return true;
        }

        protected override bool CheckLoadResComplete()
        {
            return _sortUILayer.isLoaded && base.CheckLoadResComplete();
        }

        /// <summary>
        /// Both timestamps are reset to MinValue before the mode's one is set, so after a visit in
        /// fragment mode the equipment timestamp is MinValue. It then compares lower than any later
        /// context time, and the next equipment mode refreshes its cache.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _lastEquipListUpdateTime = DateTime.MinValue;
            _lastEquipFragmentListUpdateTime = DateTime.MinValue;

            //缓存经验列表信息
            _cachedEquipList.Clear();
            _cachedEquipFragmentList.Clear();
            switch (_mode)
            {
                case "EquipList":
                case "EquipSetForBattleTeamCard":
                case "EquipSetForAccompany":
                case "EquipSell":
                case "EquipDecomposeSelect":
                    _lastEquipListUpdateTime = GameClient.instance.playerContext.LastEquipListUpdateTime;
                    // The snapshot is a new list of the dictionary's values. Sorting it in place
                    // later does not reorder the player context data.
                    _cachedEquipList.AddRange(GameClient.instance.playerContext.clientEquipDict.Values);
                    break;

                case "FragmentList":
                    _lastEquipFragmentListUpdateTime = GameClient.instance.playerContext.LastEquipFragmentListUpdateTime;
                    _cachedEquipFragmentList.AddRange(GameClient.instance.playerContext.clientEquipFragmentList);
                    break;
            }
        }

        /// <summary>
        /// Adds one SpriteInfo per distinct icon path among the cached items. The ContainsKey check
        /// skips duplicates, so 10 items sharing 3 icons add 3 entries.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            switch (_mode)
            {
                case "EquipList":
                case "EquipSetForBattleTeamCard":
                case "EquipSetForAccompany":
                case "EquipSell":
                case "EquipDecomposeSelect":
                    foreach (ClientEquipInfo equip in _cachedEquipList)
                    {
                        if (spriteDict.ContainsKey(equip.ConfEquipInfo.IconRes) == false)
                        {
                            SpriteInfo spriteInfo = new SpriteInfo(equip.ConfEquipInfo.IconRes);
                            spriteDict.Add(equip.ConfEquipInfo.IconRes, spriteInfo);
                        }
                    }
                    break;

                case "FragmentList":
                    foreach (ClientEquipFragmentInfo equip in _cachedEquipFragmentList)
                    {
                        if (spriteDict.ContainsKey(equip.ConfEquipInfo.IconRes) == false)
                        {
                            SpriteInfo spriteInfo = new SpriteInfo(equip.ConfEquipInfo.IconRes);
                            spriteDict.Add(equip.ConfEquipInfo.IconRes, spriteInfo);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// After the base load finishes, copies the loaded sprites back into the mode's own cache.
        /// IsNeedReloadDynamicRes and the next SetupForStart then see them as available.
        /// </summary>
        protected override void OnDynamicResLoadFinished(Task task)
        {
            base.OnDynamicResLoadFinished(task);

            switch (_mode)
            {
                case "EquipList":
                case "EquipSetForBattleTeamCard":
                case "EquipSetForAccompany":
                case "EquipSell":
                case "EquipDecomposeSelect":
                    _equipSpriteDict.Clear();
                    foreach (KeyValuePair<string, SpriteInfo> pair in _spriteDict)
                    {
                        _equipSpriteDict.Add(pair.Key, pair.Value);
                    }
                    break;

                case "FragmentList":
                    _equipFregmanetSpriteDict.Clear();
                    foreach (KeyValuePair<string, SpriteInfo> pair in _spriteDict)
                    {
                        _equipFregmanetSpriteDict.Add(pair.Key, pair.Value);
                    }
                    break;
            }
        }

        #endregion

        #region 动态数据到视图的相关

        /// <summary>
        /// Decides whether to rebuild or only refresh the list, then fills it for the mode, updates
        /// the counters and tries to start a user guide or the low-level equipment tip.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("CardListUITask::UpdateDynamicDataToView");

            //重置滑动框的状态
            _equipListUICtrl.EnableAllScrollView();

            //默认活动都会重新初始化列表，除非明确指定不需要更新列表
            bool needInitList = true;
            // Clicks that only change the selection pass NoInitList so the list and its selection
            // marks stay in place. The checks below can still override it.
            if (param.Contains(UVParam_NoInitList)) needInitList = false;

            //如果数据有更新或者有动态内容加载完毕，则应该重新生成列表
            if (param.Contains(UITaskBase.UVParam_DataCacheUpdated) || param.Contains(UITaskBase.UVParam_DyResLoaded) || param.Contains(UVParam_ReinitBySetup))
            {
                needInitList = true;
            }

            //切换模式
            if (_equipListUICtrl.Mode != _mode)
            {
                _equipListUICtrl.SwitchMode(_mode);

                //切换模式需要重新初始化列表
                needInitList = true;
            }

            PlayerContext playerContext = GameClient.instance.playerContext;

            //根据不同的模式进行处理
            switch (_mode)
            {
                case "EquipList":
                    {
                        // EquipList sorts the snapshot by the chosen sort type and rebuilds.
                        // Otherwise it only refreshes the items' data.
                        if (needInitList == true)
                        {
                            GameClient.instance.playerContext.SortEquip(_cachedEquipList, _currSortType);
                            _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipList, _spriteDict, "EquipEnhanceButton");
                        }
                        else
                        {
                            _equipListUICtrl.anyItemListPrefabUIController.UpdateListItemData(_cachedEquipList);
                        }
                    }
                break;

                case "FragmentList":
                    {
                        // FragmentList, EquipSetForBattleTeamCard and EquipSetForAccompany ignore
                        // needInitList and rebuild on every view update. The fragment predicate is
                        // true only for fragments with a nonzero current count.
                        GameClient.instance.playerContext.SortEquipFragment(_cachedEquipFragmentList, SortType.Default);
                        _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipFragmentList, _spriteDict, "CombineButton",false,equip => {return equip.CurrCount!=0;});
                    }
                break;
                case "EquipSetForBattleTeamCard":
                    {
                        GameClient.instance.playerContext.SortEquip(_cachedEquipList, _currSortType);
                        // The predicate is true only for equipment of the slot type being filled
                        // that is not the piece already in that slot.
                        _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipList, _spriteDict, "EquipButton", false, 
                            equip =>
                            {
                                return equip.ConfEquipInfo.SubType == _equipSetSrcSlot && equip != _equipSetSrcCurrEquip;
                            }
                        );
                    }
                break;

                case "EquipSetForAccompany":
                    {
                        GameClient.instance.playerContext.SortEquip(_cachedEquipList, _currSortType);
                        _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipList, _spriteDict, "EquipButton", false,
                            equip =>
                            {
                                return equip.ConfEquipInfo.SubType == _equipSetSrcSlot && equip != _equipSetSrcCurrEquip;
                            }
                        );
                    }
                    break;

                case "EquipSell":
                    {
                        if (needInitList == true)
                        {
                            // EquipSell does no sort before building. Its predicate is true only
                            // for unequipped items below 3 stars.
                            _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipList, _spriteDict, "SelectButton", false,
                                equip =>
                                {
                                    return equip.IsEquiped() == false && equip.Star < 3;
                                }
                            );
                        }

                        // Runs on every update, including NoInitList refreshes from selection
                        // clicks, so the count, the current money and the summed sell price track
                        // the selection.
                        _equipListUICtrl.SetSelectedCount(_selectedList.Count);
                        _equipListUICtrl.SetCurrMoney(GameClient.instance.playerContext.gameMoney);
                        _equipListUICtrl.SetTotalSellMoney(this.CalcTotalSellMoney());
                    }
                    break;
                case "EquipDecomposeSelect":
                    {
                        if (needInitList == true)
                        {
                            // Always sorts by SubStarDec, whatever sort type was chosen. The
                            // predicate is true only for unequipped items of 3 stars or more, the
                            // complement of the sell filter among unequipped items.
                            GameClient.instance.playerContext.SortEquip(_cachedEquipList, SortType.SubStarDec);
                            _equipListUICtrl.anyItemListPrefabUIController.InitWithList(_cachedEquipList, _spriteDict, "SelectButton", false,
                                equip =>
                                {
                                    return equip.IsEquiped() == false && equip.Star >= 3;
                                }
                            );

                            //同步选择
                            foreach (ClientEquipInfo equipInfo in _selectedList)
                            {
                                _equipListUICtrl.anyItemListPrefabUIController.SetSelected<ClientEquipInfo>(equipInfo.InstanceId, true);
                            }
                        }

                        _equipListUICtrl.SetDecomposeSelectCount(_selectedList.Count);
                    }
                    break;
                default:break;
            }

            //尝试进入引导
            ConfUserGuideData userData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipListUITask).Name));
            if (userData != null && userData.IsActivateByUILoading == true)
            {
                UserGuideUITask.LaunchUserGuide(userData,
                    () => { _equipListUICtrl.DisableAllScrollView(); },
                    () => { this.BlockUIInput(); },
                    () => { this.UnblockUIInput(); });
                this.eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
            else if (_mode == "EquipList" && playerContext.HasMoreLowLevelEquip() == true)
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) => 
                {
                    task.SetupForSellLowerLevelEquip();
                    task.SetEventOnConfirm(this.SellLowerLevelEquips);
                });
            }
        }

        /// <summary>
        /// Sends the one-shot request to sell low-star items with input blocked. On success input
        /// stays blocked until the item popup runs its callback. On failure it is released at once
        /// and an error box is shown.
        /// </summary>
        private void SellLowerLevelEquips()
        {
            this.BlockUIInput();

            SellLowStarCardOrEquipOnceReqNetTask netTask = new SellLowStarCardOrEquipOnceReqNetTask(false, true);
            netTask.onStop += (task) =>
            {
                SellLowStarCardOrEquipOnceReqNetTask nTask = task as SellLowStarCardOrEquipOnceReqNetTask;
                if (nTask.isSuccess == true)
                {
                    // Refreshes both cache and view so the sold items leave the list before the
                    // reward popup appears.
                    this.UpdateDynamicDataAndView();

                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask)=>
                    {
                        getItemTask.SetupForStart(nTask.Msg.ItemGet,
                            () =>
                            {
                                this.UnblockUIInput();
                            }
                        );
                    });
                }
                else
                {
                    this.UnblockUIInput();

                    // A relogin failure and any other failure show different strings from the
                    // string table, both as blocking tip boxes.
                    if (nTask.isRelogin == true)
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                    else
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                }
            };
            netTask.Start();
        }
        
       
        /// <summary>
        /// Sums SellMoney over the current selection in an int, for example 100 + 250 gives 350. An
        /// empty selection gives 0.
        /// </summary>
        private int CalcTotalSellMoney()
        {
            int totalMoney = 0;
            foreach (ClientEquipInfo equip in _selectedList)
            {
                totalMoney += equip.SellMoney;
            }
            return totalMoney;
        }

        #endregion

        #region 动态数据

        /// <summary>
        /// Resets the per-session state shared by the handlers: the sort order and the selection.
        /// The setup methods call it when reinitList is true.
        /// </summary>
        protected void ClearDynamicContext()
        {
            _currSortType = SortType.Default;
            _selectedList.Clear();
        }

        #endregion

        #endregion

        #region UI events

        /// <summary>
        /// Runs any pending guide end handler first, then leaves: through the caller's return
        /// action if one was given, else back to the battle team screen. The task is paused before
        /// either, so the next screen starts from a paused list.
        /// </summary>
        private void OnUIReturnButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIReturnButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CancelButton");

            //处理引导
            this.OnUserGuideEnd();

            if (_returnAction != null)
            {
                this.Pause();
                _returnAction();
            }
            else
            {
                //处理自身
                this.Pause();
                UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name);
            }
        }

        private void OnUIEquipAutoEnhanceButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipAutoEnhanceButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();
        }

        /// <summary>
        /// Opens the sell mode of this same task. Clicks already in sell mode are ignored.
        /// </summary>
        private void OnUIEquipSellButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipSellButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            if (_mode == "EquipSell")
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //一对容易变化的值需要做下保存
            string currMode = _mode;
            ClientCardInfo currEquipSetSrcCardInfo = _equipSetSrcCardInfo;
            EquipSubType currequipSetSrcSlot = _equipSetSrcSlot;
            Action currReturnAction = _returnAction;

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask task) => 
            {
                // Arguments in order: mode, no card, invalid slot, no current equip, replace the
                // context, rebuild the list, then the return action that restarts the previous
                // mode.
                task.SetupForStart("EquipSell", null, EquipSubType.EquipSubType_Invalid, null, false, true, () =>
                {
                    UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask thisTask) =>
                    {
                        thisTask.SetupForStart(currMode, currEquipSetSrcCardInfo, currequipSetSrcSlot, null, false, true, currReturnAction);
                    });
                });
            });

        }

        /// <summary>
        /// Opens the fragment mode of this same task, using the same save-and-restore steps as the
        /// sell button. Clicks already in fragment mode are ignored.
        /// </summary>
        private void OnUIOnEquipFragmentLabelButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIOnEquipFragmentLabelButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            if (_mode == "FragmentList")
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("PageButton");

            //处理引导
            this.OnUserGuideEnd();

            //一对容易变化的值需要做下保存
            string currMode = _mode;
            ClientCardInfo currEquipSetSrcCardInfo = _equipSetSrcCardInfo;
            EquipSubType currequipSetSrcSlot = _equipSetSrcSlot;
            Action currReturnAction = _returnAction;

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask task) =>
            {
                task.SetupForStart("FragmentList", null, EquipSubType.EquipSubType_Invalid, null, false, true, () =>
                {
                    UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask thisTask) =>
                    {
                        thisTask.SetupForStart(currMode, currEquipSetSrcCardInfo, currequipSetSrcSlot, null, false, true, currReturnAction);
                    });
                });
            });
        }

        /// <summary>
        /// Switches to plain EquipList mode with a return action that restores the mode saved in
        /// the locals below. Clicks already in EquipList mode are ignored.
        /// </summary>
        private void OnUIEquipLabelButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipLabelButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            if (_mode == "EquipList")
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //一对容易变化的值需要做下保存
            string currMode = _mode;
            ClientCardInfo currEquipSetSrcCardInfo = _equipSetSrcCardInfo;
            EquipSubType currequipSetSrcSlot = _equipSetSrcSlot;
            Action currReturnAction = _returnAction;

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask task) =>
            {
                task.SetupForStart("EquipList", null, EquipSubType.EquipSubType_Invalid, null, false, true, () =>
                {
                    UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (EquipListUITask thisTask) =>
                    {
                        thisTask.SetupForStart(currMode, currEquipSetSrcCardInfo, currequipSetSrcSlot, null, false, true, currReturnAction);
                    });
                });
            });

        }

        /// <summary>
        /// Toggles between all selected and none by comparing counts. Example: with 5 rows and 2
        /// selected, the 3 unselected rows are added and marked. A second click finds 5 equal to 5,
        /// unmarks every row and clears the list.
        /// </summary>
        private void OnUIEquipSelectAllButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipSelectAllButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            if (_selectedList.Count != _equipListUICtrl.anyItemListPrefabUIController.DataItemList.Count)
            {
                foreach (object obj in _equipListUICtrl.anyItemListPrefabUIController.DataItemList)
                {
                    ClientEquipInfo equipInfo = obj as ClientEquipInfo;
                    if (_selectedList.Contains(equipInfo) == false)
                    {
                        _selectedList.Add(equipInfo);
                        _equipListUICtrl.anyItemListPrefabUIController.SetSelected<ClientEquipInfo>(equipInfo.InstanceId, true);
                    }
                }
            }
            else
            {
                foreach (object obj in _equipListUICtrl.anyItemListPrefabUIController.DataItemList)
                {
                    ClientEquipInfo equipInfo = obj as ClientEquipInfo;
                    _equipListUICtrl.anyItemListPrefabUIController.SetSelected<ClientEquipInfo>(equipInfo.InstanceId, false);
                }
                _selectedList.Clear();
            }
            // Only the marks and counters changed, so the list is refreshed without a rebuild.
            this.UpdateDynamicDataToView(UVParam_NoInitList);
        }

        private void OnUISellCommitButtonClick()
        {
            Debug.Log("EquipListUITask::OnUISellCommitButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            // An empty selection sends nothing, not even the click sound.
            if (_selectedList.Count == 0)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //组装数据，发送请求
            List<UInt64> instanceIds = new List<ulong>();
            foreach (ClientEquipInfo equipInfo in _selectedList)
            {
                instanceIds.Add(equipInfo.InstanceId);
            }

            this.BlockUIInput();
            EquipSellNetTask netTask = new EquipSellNetTask(instanceIds);
            netTask.onStop += (task) =>
            {
                EquipSellNetTask nTask = task as EquipSellNetTask;
                
                //恢复网络状态
                UnblockUIInput();  

                if (nTask.isSuccess == true)
                {
                    //清空之前选择列表
                    _selectedList.Clear();

                    //更新本地数据
                    this.UpdateDynamicDataCache();

                    //刷新不初始化列表
                    this.UpdateDynamicDataToView(string.Empty);

                    //显示领取界面
                    UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) =>
                    {
                        getItemTask.SetupForStart(nTask.Msg.ItemGet);
                    });
                }
                else
                {
                    if (nTask.isRelogin == true)
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                    else
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Hands the current selection to the decompose screen and pauses this one. _selectedList
        /// is then cleared here, so coming back through this task starts with an empty selection.
        /// </summary>
        private void OnUIEquipDecomposeConfirmButtonClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipDecomposeConfirmButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<DecomposeUITask>(typeof(DecomposeUITask).Name, (DecomposeUITask task) => 
            {
                task.SetDecomposeEquipList(_selectedList);
            });

            //清空选择列表
            _selectedList.Clear();
        }

        /// <summary>
        /// Goes to the card list's decompose picker with no preselection and forwards this task's
        /// return action, so leaving there goes where leaving here would have gone.
        /// </summary>
        private void OnUICardDecomposeTabClick()
        {
            Debug.Log("EquipListUITask::OnUICardDecomposeTabClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<CardListUITask>(typeof(CardListUITask).Name, (listTask) =>
            {
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        private void OnUIEquipDecomposeTabClick()
        {
            Debug.Log("EquipListUITask::OnUIEquipDecomposeTabClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();
        }

        private void OnUIKongfuDecomposeTabClick()
        {
            Debug.Log("EquipListUITask::OnUIKongfuDecomposeTabClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //处理自身
            this.Pause();
            UITaskManager.Instance.StartUITask<KongfuListUITask>(typeof(KongfuListUITask).Name, (listTask) =>
            {
                listTask.SetupForStartForDecomposeSelect(null, true, _returnAction);
            });
        }

        /// <summary>
        /// Shows the sort layer on top of the list, loaded with the current sort type. The result
        /// is read when its close button fires OnSortUIButtonCloseClick.
        /// </summary>
        private void OnUISortButtonClick()
        {
            Debug.Log("EquipListUITask::OnUISortButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //显示排序界面
            SceneManager.instance.PushStack(_sortUILayer);
            _sortUIController.ClearContext();
            _sortUIController.SwitchMode("Equip");
            _sortUIController.SetCurrentSortType(_currSortType);
            _sortUIController.eventOnButtonCloseClick += this.OnSortUIButtonCloseClick;
        }

        private void OnSortUIButtonCloseClick()
        {
            Debug.Log("EquipListUITask::OnSortUIButtonCloseClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CancelButton");

            //处理引导
            this.OnUserGuideEnd();

            //关闭排序界面
            SceneManager.instance.RemoveFromStack(_sortUILayer);

            //检查排序设置是否发生变化
            if (_currSortType == _sortUIController.currSortType)
                return;

            //进行本地数据更新
            _currSortType = _sortUIController.currSortType;
            _sortUIController.ClearContext();
            this.UpdateDynamicDataToView(string.Empty);
        }

        /// <summary>
        /// Opens the detail view for the clicked row's equipment, with a mode-specific button. Each
        /// button action reads this task's fields when the button is pressed, not when the detail
        /// view opens.
        /// </summary>
        private void OnEquipKongfuIconSpriteClick(EquipKongfuListItemUIController ctrl)
        {
            Debug.Log("EquipListUITask::OnItemIconSpriteClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            switch (_mode)
            {
                case "EquipList":
                {
                    UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                    {
                        Dictionary<string, Action> buttonEventDict = new Dictionary<string, Action>();
                        buttonEventDict.Add("EquipEnhanceButton", () =>
                        {
                            // The enhance button restarts this list with the same context and
                            // reinitList false, so ClearDynamicContext is skipped and the sort
                            // type and selection survive.
                            UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (subTask) =>
                            {
                                subTask.SetupForStart(_mode, _equipSetSrcCardInfo, _equipSetSrcSlot, _equipSetSrcCurrEquip, false, false, _returnAction);
                            });
                        });

                        ClientEquipInfo equipInfo = GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId);

                        task.SetupForStart(equipInfo, null, "EquipEnhanceButton", buttonEventDict, null, null, "BattleTeam");
                    });
                }
                break;

                case "EquipSetForBattleTeamCard":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                            {
                                Dictionary<string, Action> buttonEventDict = new Dictionary<string, Action>();
                                buttonEventDict.Add("EquipButton", () =>
                                {
                                    // This button pauses the list and goes to the team screen with
                                    // the chosen equipment. The path depends on whether a special
                                    // source task name was set.
                                    this.Pause();
                                    UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (battleTeamTask) =>
                                        {
                                            if (_specialSrcTaskName != null)
                                            {
                                                battleTeamTask.SetupForStartByDaoChangChangeTeamSelfTeam(_equipSetSrcCardInfo.CardInstanceId, GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), true);
                                            }
                                            else
                                            {
                                                battleTeamTask.SetupForStartByNormalSelfTeam(_equipSetSrcCardInfo.CardInstanceId, GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), true);
                                            }
                                        }
                                    );
                                });

                                task.SetupForStart(GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), _equipSetSrcCardInfo, "EquipButton", buttonEventDict, null, null, "BattleTeam");
                            }
                        );
                    }
                    break;

                case "EquipSetForAccompany":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            Dictionary<string, Action> buttonEventDict = new Dictionary<string, Action>();
                            buttonEventDict.Add("EquipButton", () =>
                            {
                                this.Pause();
                                UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (battleTeamTask) =>
                                {
                                    if (_specialSrcTaskName != null)
                                    {
                                        // The accompany path sets up the team screen without an
                                        // equipment argument, then passes the chosen equipment
                                        // separately through SetupAccompanyUIInfo.
                                        battleTeamTask.SetupForStartByDaoChangChangeTeamSelfTeam(_equipSetSrcCardInfo.CardInstanceId, null, false, null, false, true);
                                        battleTeamTask.SetupAccompanyUIInfo(GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), true);
                                    }
                                    else
                                    {
                                        battleTeamTask.SetupForStartByNormalSelfTeam(_equipSetSrcCardInfo.CardInstanceId, null, false, null, false, true);
                                        battleTeamTask.SetupAccompanyUIInfo(GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), true);
                                    }
                                }
                                );
                            });

                            // Unlike the battle team case, this passes the special source task
                            // name and the "Accompany" tag to the detail view.
                            task.SetupForStart(GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), _equipSetSrcCardInfo, "EquipButton", buttonEventDict, null, _specialSrcTaskName, "Accompany");

                        }
                        );
                    }
                    break;

                case "EquipSell":
                case "EquipDecomposeSelect":
                    {
                        UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                        {
                            // Sell and decompose modes open a read-only detail: empty button name
                            // and no button actions.
                            task.SetupForStart(GameClient.instance.playerContext.GetClientEquipInfoById(ctrl.InstanceId), null, string.Empty, null, null, null, "BattleTeam");
                        }
                        );
                    }
                    break;
                default:break;
            }
        }

        private void OnEquipFragmentIconSpriteClick(EquipFragmentListItemUIController ctrl)
        {
            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
            {
                // Fragments are shown by their config equipment entry, looked up by EquipId, not
                // by an owned instance.
                task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetEquipInfo(ctrl.EquipId), string.Empty, null);
            }
            );
        }

        /// <summary>
        /// Only the two equip-set modes act on this button. Every other mode plays the sound and
        /// ends the guide but changes nothing.
        /// </summary>
        private void OnEquipSetEquipButtonClick(EquipKongfuListItemUIController ctrl)
        {
            Debug.Log("EquipListUITask::OnItemEquipButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            switch (_mode)
            {
                case "EquipSetForBattleTeamCard":
                    this.DoSetEquipForBattleTeamCard(ctrl.InstanceId);

                    break;

                case "EquipSetForAccompany":
                    this.DoSetEquipForAccompany(ctrl.InstanceId);

                    break;

                default: break;
            }
        }

        /// <summary>
        /// Sends the equip request for the team card with input blocked. On success it pauses the
        /// list, plays the finish sound and returns to the team screen through the path chosen by
        /// _specialSrcTaskName.
        /// </summary>
        private void DoSetEquipForBattleTeamCard(ulong equipInstanceId)
        {
            //锁定输入
            BlockUIInput();

            //创建任务
            EquipSetNetTask netTask = new EquipSetNetTask(_equipSetSrcCardInfo, (int)_equipSetSrcSlot - 1, equipInstanceId);
            netTask.onStop += (task) =>
            {
                //解锁输入
                UnblockUIInput();

                //获取真实任务
                EquipSetNetTask realTask = task as EquipSetNetTask;
                if (realTask.isSuccess == true)
                {
                    //回退到阵容UI
                    this.Pause();

                    //播放声音
                    PMCommonUtility.PlaySoundWithID("EquipFinish");

                    ///两种阵容有不同的下一个UI
                    if (_specialSrcTaskName != null)
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (btTask) =>
                        {
                            btTask.SetupForStartByDaoChangChangeTeamSelfTeam(_equipSetSrcCardInfo.CardInstanceId, GameClient.instance.playerContext.GetClientEquipInfoById(equipInstanceId), true);
                        }
                        );
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (btTask) =>
                        {
                            btTask.SetupForStartByNormalSelfTeam(_equipSetSrcCardInfo.CardInstanceId, GameClient.instance.playerContext.GetClientEquipInfoById(equipInstanceId), true);
                        }
                        );
                    }

                }
                else
                {
                    if (realTask.isRelogin == true)
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                    else
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                }
            };
            netTask.Start();
        }

        private void DoSetEquipForAccompany(ulong equipInstanceId)
        {
            //锁定输入
            BlockUIInput();

            //创建任务
            AccompanyEquipSetReqNetTask netTask = new AccompanyEquipSetReqNetTask(_equipSetSrcCardInfo.BattleTeamSlotIndex, (int)_equipSetSrcSlot - 1, equipInstanceId);
            netTask.onStop += (task) =>
            {
                //解锁输入
                UnblockUIInput();

                //获取真实任务
                AccompanyEquipSetReqNetTask realTask = task as AccompanyEquipSetReqNetTask;
                if (realTask.isSuccess == true)
                {
                    //回退到阵容UI
                    this.Pause();

                    //播放声音
                    PMCommonUtility.PlaySoundWithID("EquipFinish");

                    ///两种阵容有不同的下一个UI
                    if (_specialSrcTaskName != null)
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (btTask) =>
                            {
                                btTask.SetupForStartByDaoChangChangeTeamSelfTeam(_equipSetSrcCardInfo.CardInstanceId, null, false, null, false, true);
                                btTask.SetupAccompanyUIInfo(GameClient.instance.playerContext.GetClientEquipInfoById(equipInstanceId), true);
                            }
                        );
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<BattleTeamUITask>(typeof(BattleTeamUITask).Name, (btTask) =>
                        {
                            btTask.SetupForStartByNormalSelfTeam(_equipSetSrcCardInfo.CardInstanceId, null, false, null, false, true);
                            btTask.SetupAccompanyUIInfo(GameClient.instance.playerContext.GetClientEquipInfoById(equipInstanceId), true);
                        }
                        );
                    }

                }
                else
                {
                    if (realTask.isRelogin == true)
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                    else
                    {
                        string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value;
                        TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                    }
                }
            };
            netTask.Start();
        }

        /// <summary>
        /// Toggles one row in the selection. The equipment is looked up again by instance id in the
        /// player context so the list holds the context's objects. Decompose mode allows at most 6:
        /// a seventh add returns before any refresh, while removals always work.
        /// </summary>
        private void OnUIEquipSelectButtonClick(EquipKongfuListItemUIController equipCtrl)
        {
            Debug.Log("CardListUITask::OnUIEquipSelectButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //获取真实数据
            ClientEquipInfo equipInfo = GameClient.instance.playerContext.GetClientEquipInfoById(equipCtrl.InstanceId);

            //加入队列或者从队列移除，同时修改选择显示
            if (_selectedList.Contains(equipInfo) == true)
            {
                _selectedList.Remove(equipInfo);
                _equipListUICtrl.anyItemListPrefabUIController.SetSelected<ClientEquipInfo>(equipInfo.InstanceId, false);
            }
            else
            {
                if (_mode == "EquipDecomposeSelect" && _selectedList.Count >= 6)
                {
                    return;
                }
                _selectedList.Add(equipInfo);
                _equipListUICtrl.anyItemListPrefabUIController.SetSelected<ClientEquipInfo>(equipInfo.InstanceId, true);
            }

            //重新刷新数据
            this.UpdateDynamicDataToView(UVParam_NoInitList);
        }

        /// <summary>
        /// Opens the enhance screen for the row's equipment. Its first callback redraws this row
        /// from the equipment object, and its second pauses this list task by name.
        /// </summary>
        private void OnUIEquipEnhanceButtonClick(EquipKongfuListItemUIController equipCtrl)
        {
            Debug.Log("CardListUITask::OnUIEquipEnhanceButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //显示
            UITaskManager.Instance.StartUITask<EquipEnhanceReformUITask>(typeof(EquipEnhanceReformUITask).Name, (task) =>
            {
                ClientEquipInfo equip = GameClient.instance.playerContext.GetClientEquipInfoById(equipCtrl.InstanceId);

                task.SetupForStart("Enhance", equip, () =>
                {
                    equipCtrl.UpdateWithEquipInstanceItem(equip);
                }, () =>
                {
                    UITaskManager.Instance.PauseUITask(typeof(EquipListUITask).Name);
                });
            });
        }

        /// <summary>
        /// Sends a combine request for the row's fragment config id with input blocked. On success
        /// the cache and view are refreshed before the reward popup opens.
        /// </summary>
        private void OnUIEquipCombineButtonClick(EquipFragmentListItemUIController equipCtrl)
        {
            Debug.Log("CardListUITask::OnUIEquipCombineButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //发送合成请求
            this.BlockUIInput();
            // Copied into a local so the reward built in the callback uses the id that was sent.
            int equipId = equipCtrl.EquipId;
            EquipFragmentCombineNetTask netTask = new EquipFragmentCombineNetTask(equipId);
            netTask.onStop += (task) =>
                {
                    EquipFragmentCombineNetTask realTask = task as EquipFragmentCombineNetTask;
                    this.UnblockUIInput();
                    if (realTask.isSuccess == true)
                    {
                        this.UpdateDynamicDataCache();
                        this.UpdateDynamicDataToView(string.Empty);

                        //显示领取界面
                        List<ProDropItemInfo> dropItemInfoList = new List<ProDropItemInfo>();
                        // The reward is built on the client and not taken from the response:
                        // quantity 1 of this config ID, as equipment.
                        ProDropItemInfo item = new ProDropItemInfo() { Id = equipId, Num = 1, Type = (int)ItemType.ItemType_Equip };
                        dropItemInfoList.Add(item);

                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, (getItemTask) =>
                        {
                            getItemTask.SetupForStart(dropItemInfoList);
                        });

                    }
                    else
                    {
                        if (realTask.isRelogin == true)
                        {
                            string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", "NetTaskFailRelogin").Value;
                            TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                        }
                        else
                        {
                            string errorText = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value;
                            TipsBoxTask.Show(errorText, TipsBoxTask.TipsLevel.Blocked);
                        }
                    }
                };
            netTask.Start();
        }

        /// <summary>
        /// Opens the drop finder for the fragment. This task passes itself in and is not paused
        /// first.
        /// </summary>
        private void OnUIEquipLookForDropButtonClick(EquipFragmentListItemUIController equipCtrl)
        {
            Debug.Log("CardListUITask::OnUIEquipLookForDropButtonClick");

            //判断网络状态
            if (this.blockUIInput == true)
                return;
            if (this.state != TaskState.Running)
                return;

            //处理声音
            PMCommonUtility.PlaySoundWithID("CommonButton");

            //处理引导
            this.OnUserGuideEnd();

            //一对容易变化的值需要做下保存
            string currMode = _mode;
            ClientCardInfo currEquipSetSrcCardInfo = _equipSetSrcCardInfo;
            EquipSubType currequipSetSrcSlot = _equipSetSrcSlot;
            Action currReturnAction = _returnAction;

            //处理自身
            UITaskManager.Instance.StartUITask<LookForDropUITask>(typeof(LookForDropUITask).Name, (task) =>
            {
                //这个界面在打开过程中会关闭自身，不需要自己先挂起


                task.SetupForStart(GameClient.instance.playerContext.GetClientEquipFragmentInfoById(equipCtrl.EquipId),
                    this, () =>
                    {
                        //找不到掉落关闭自身时需要回调

                        UITaskManager.Instance.StartUITask<EquipListUITask>(typeof(EquipListUITask).Name, (thisTask) =>
                        {
                            thisTask.SetupForStart(currMode, currEquipSetSrcCardInfo, currequipSetSrcSlot, null, false, true, currReturnAction);
                        });
                    }
                    , null, true);
            });
            
        }

        #endregion

        #region User guide events

        /// <summary>
        /// Called by each click handler. A pending end handler runs once and is cleared before the
        /// next guide check, so the paused guide cannot be paused again by a later click. A guide
        /// that starts on UI clicks then launches and queues its own end handler.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            //进行事件拦截
            if (this.eventOnUserGuideEnd != null)
            {
                this.eventOnUserGuideEnd();
                this.eventOnUserGuideEnd = null;
            }

            //处理用户引导
            ConfUserGuideData userData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(EquipListUITask).Name));
            if (userData != null && userData.IsActivateByUIClicked == true)
            {
                UserGuideUITask.LaunchUserGuide(userData, null, () => { this.BlockUIInput(); }, () => { this.UnblockUIInput(); });
                this.eventOnUserGuideEnd += () => { UITaskManager.Instance.PauseUITask("UserGuideUITask"); };
            }
        }
        #endregion

        #region Fields


        /// <summary>
        /// Snapshot of the player's equipment for the equipment modes. It is filled by
        /// UpdateDynamicDataCacheImpl and sorted in place by the view code.
        /// </summary>
        private List<ClientEquipInfo> _cachedEquipList = new List<ClientEquipInfo>();
        /// <summary>
        /// Sprite cache kept across sessions for the equipment modes. It is copied into _spriteDict
        /// on setup and back after each dynamic load.
        /// </summary>
        private Dictionary<string, SpriteInfo> _equipSpriteDict = new Dictionary<string, SpriteInfo>();
        /// <summary>
        /// Items the player has picked for selling or decomposing. Rows are matched to it through
        /// instance ids, and it is cleared by ClearDynamicContext, a successful sale and the
        /// decompose confirm.
        /// </summary>
        private List<ClientEquipInfo> _selectedList = new List<ClientEquipInfo>();


        /// <summary>
        /// Fragment-mode counterparts of the equipment list and sprite cache above, with the same
        /// fill and copy rules.
        /// </summary>
        private List<ClientEquipFragmentInfo> _cachedEquipFragmentList = new List<ClientEquipFragmentInfo>();
        private Dictionary<string, SpriteInfo> _equipFregmanetSpriteDict = new Dictionary<string, SpriteInfo>();


        /// <summary>
        /// Setup context for the equip-set modes: the card being equipped, the slot type to fill
        /// and the piece already in that slot. These fields filter the list and address the equip
        /// requests.
        /// </summary>
        private ClientCardInfo _equipSetSrcCardInfo;
        private EquipSubType _equipSetSrcSlot;
        private ClientEquipInfo _equipSetSrcCurrEquip;
        /// <summary>
        /// Leave action from setup. When null, the return button goes to the battle team screen,
        /// and the decompose tabs forward it unchanged.
        /// </summary>
        private Action _returnAction;
        private string _specialSrcTaskName;


        /// <summary>
        /// Sort overlay layer and its controller. They are loaded with the list layer, found once
        /// in OnLoadResComplete, and the layer is destroyed in OnStop.
        /// </summary>
        private QuaterexScreenLayer _sortUILayer;
        private CardSortUIController _sortUIController;
        /// <summary>
        /// Sort order chosen through the sort overlay. It resets to Default in ClearDynamicContext.
        /// </summary>
        private SortType _currSortType;

        /// <summary>
        /// Player context change times taken at the last cache fill, one per list kind. MinValue
        /// marks a list that was not filled in the last refresh.
        /// </summary>
        DateTime _lastEquipListUpdateTime;
        DateTime _lastEquipFragmentListUpdateTime;
        #endregion
    }
}
