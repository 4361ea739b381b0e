/*
 * Drives a two-tab screen for one kongfu: enhancing it by consuming other unequipped kongfus, and
 * reforming it by spending items, kongfus and money. The loading base class calls the cache step,
 * which builds the candidate list and collects icon paths. It then calls the sprite collector with
 * those paths, and once loading finishes, the load-complete step binds the three view controllers.
 * Each later refresh redraws both tabs from the cached data. Button handlers check selection,
 * level caps and money locally, then send enhance or reform requests as network tasks. Input is
 * blocked while a request runs, and a successful reply triggers a full refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 功法强化精炼界面的任务
    /// </summary>
    public class KongfuReformEnhanceUITask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Every click handler returns early while this is true; it only reads the inherited `boc`
        /// value.
        /// </summary>
        bool _isBlocked { get { return boc; } }
        #region public method

        /// <summary>
        /// The task name handed to the base class is the class name, which must match the name
        /// callers use to look the task up.
        /// </summary>
        public KongfuReformEnhanceUITask() : base(typeof(KongfuReformEnhanceUITask).Name)
        {

        }

        /// <summary>
        /// 设置任务的初始化数据, 第一次启动强化界面同时设置初值
        /// </summary>
        /// <param name="kongfuInfo"></param>
        /// <param name="returnAction"></param>
        public void SetupForStart(ClientKongfuInfo kongfuInfo, Action returnAction = null)
        {
            // Must be called before the task starts: the cache step and every view update read
            // `_kongfuInfo` with no null check.
            _kongfuInfo = kongfuInfo;
            // May stay null; the return button then plays its sound and does nothing else.
            _returnAction = returnAction;
        }

        #endregion
        #region implement UITaskBase/UITaskBaseWithLoading


        /// <summary>
        /// Clears each controller's context and drops it, then destroys the layer. Setting
        /// `_baseController` to null also clears the inherited `_uiCtrl`, since that property is
        /// backed by it.
        /// </summary>
        protected override void OnStop()
        {

            if (_baseController != null)
            {
                _baseController.ClearContext();
                _baseController = null;
            }

            if (_enhanceController != null)
            {
                _enhanceController.ClearContext();
                _enhanceController = null;
            }

            if (_reformController != null)
            {
                _reformController.ClearContext();
                _reformController = null;
            }

            SceneManager sceneMnr = SceneManager.instance;
            sceneMnr.DestroyLayer(_uiLayer);
        }
        /// <summary>
        /// Finds or creates the UI layer from the prefab path and subscribes the base class's
        /// callback to the layer's events, so loading carries on once the layer reports in.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMnr = SceneManager.instance;
            _uiLayer = sceneMnr.FindOrCreateLayer("KongfuReformEnhanceUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("KongfuReformEnhanceUIPrefab"));
            _uiLayer.events += OnLayerLoadFinished;
        }
        /// <summary>
        /// Rebuilds all cached data from scratch, including emptying the current cost selection, so
        /// after a refresh no kongfu is selected for enhancement. It fills the candidate list
        /// first, because the last loop reads that list to collect its icons.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _enhanceSelectionKongfuList.Clear();
            _enhanceSelectedCostKongfuList.Clear();
            _enhanceNeedItemSpriteDic.Clear();
            _enhanceNeedKongfuSpriteDic.Clear();
            _enhanceSelectionKongfuSpriteDic.Clear();
            _kongfuInfoSprite = null;

            LoadEnhanceSelectionKongfuList();

            // Only a non-empty icon path is kept; a null `_kongfuInfoSprite` later makes the views
            // get a null sprite for the main kongfu.
            if (!string.IsNullOrEmpty(_kongfuInfo.ConfKongfuInfo.IconRes))
            {
                _kongfuInfoSprite = _kongfuInfo.ConfKongfuInfo.IconRes;
            }
            foreach (var item in _kongfuInfo.reformNeedItems)
            {
                // Levels below the current reform level are skipped, so icons are gathered for the
                // current level and all later ones. For example, at reform level 2, requirement
                // entries for levels 0 and 1 are ignored.
                if (item.Key < _kongfuInfo.ReformLevel)
                {
                    continue;
                }
                // Each entry maps an item id to a count. Items with no config row or no icon get
                // no sprite entry, and the reform view shows null for them.
                foreach (var itemInfo in item.Value)
                {
                    ConfItem confItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(itemInfo.Key);
                    if (confItem == null || string.IsNullOrEmpty(confItem.Icon))
                    {
                        continue;
                    }
                    // The same item may be required at several levels; only the first icon seen
                    // for an id is stored.
                    if (!_enhanceNeedItemSpriteDic.ContainsKey(itemInfo.Key))
                    {
                        _enhanceNeedItemSpriteDic.Add(itemInfo.Key, confItem.Icon);
                    }
                }
            }

            // Mirrors the item loop for required kongfus, keyed by kongfu config id.
            foreach (var item in _kongfuInfo.reformNeedKongfus)
            {
                if (item.Key < _kongfuInfo.ReformLevel)
                {
                    continue;
                }
                foreach (var kongfuInfo in item.Value)
                {
                    ConfKongfu confKongfu = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(kongfuInfo.Key);
                    if (confKongfu == null || string.IsNullOrEmpty(confKongfu.IconRes))
                    {
                        continue;
                    }
                    if (!_enhanceNeedKongfuSpriteDic.ContainsKey(kongfuInfo.Key))
                    {
                        _enhanceNeedKongfuSpriteDic.Add(kongfuInfo.Key, confKongfu.IconRes);
                    }
                }
            }

            // Keyed by config ID rather than by instance, so two owned copies of the same kongfu
            // share one icon entry.
            foreach (var item in _enhanceSelectionKongfuList)
            {
                if (string.IsNullOrEmpty(item.ConfKongfuInfo.IconRes))
                {
                    continue;
                }
                if (!_enhanceSelectionKongfuSpriteDic.ContainsKey(item.ConfKongfuInfo.ID))
                {
                    _enhanceSelectionKongfuSpriteDic.Add(item.ConfKongfuInfo.ID, item.ConfKongfuInfo.IconRes);
                }
            }
        }
        /// <summary>
        /// Hands the loader every icon path gathered in the cache step, keyed by the path itself.
        /// The contains-checks stop duplicate keys when several dictionaries point to the same
        /// icon.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if (_kongfuInfoSprite != null && !spriteDict.ContainsKey(_kongfuInfoSprite))
            {
                spriteDict.Add(_kongfuInfoSprite, new SpriteInfo(_kongfuInfoSprite));
            }

            //需要精炼消耗的装备和功法sprite
            foreach (var needKongfu in _enhanceNeedKongfuSpriteDic)
            {
                if (!spriteDict.ContainsKey(needKongfu.Value))
                {
                    spriteDict.Add(needKongfu.Value, new SpriteInfo(needKongfu.Value));
                }
            }
            foreach (var needItem in _enhanceNeedItemSpriteDic)
            {
                if (!spriteDict.ContainsKey(needItem.Value))
                {
                    spriteDict.Add(needItem.Value, new SpriteInfo(needItem.Value));
                }
            }

            //强化界面可选功法列表的sprite
            foreach (var costKongfu in _enhanceSelectionKongfuSpriteDic)
            {
                if (!spriteDict.ContainsKey(costKongfu.Value))
                {
                    spriteDict.Add(costKongfu.Value, new SpriteInfo(costKongfu.Value));
                }
            }
        }
        /// <summary>
        /// Pushes the layer onto the scene stack, then binds controllers only on the first load, so
        /// button events are subscribed once. A missing controller in the prefab throws.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            Debug.Log("KongfuReformEnhanceUITask::OnLoadResComplete");
            SceneManager.instance.PushStack(_uiLayer);

            if (_baseController == null)
            {
                // Passing true also searches inactive children; this matters because the hidden
                // tab's controller still has to be found.
                KongfuReformEnhanceBaseUIController[] baseCtrls = _uiLayer.GetComponentsInChildren<KongfuReformEnhanceBaseUIController>(true);
                if (baseCtrls.Length == 0)
                {
                    throw new Exception("KongfuReformEnhanceBaseUIController can not find");
                }
                _baseController = baseCtrls[0];

                _baseController.eventOnAutoAddButtonClick += OnAutoAddButtonClick;
                _baseController.eventOnEnhanceButtonClick += OnEnhanceButtonClick;
                _baseController.eventOnEnhanceTabClick += OnEnhanceTabClick;
                _baseController.eventOnMainUIButtonClick += OnUIMainUIButtonClick;
                _baseController.eventOnReformTabClick += OnReformTabClick;
                _baseController.eventOnReturnButtonClick += OnReturnButtonClick;
                _baseController.eventOnReformButtonClick += OnReformButtonClick;
            }

            if (_enhanceController == null)
            {
                KongfuEnhanceUIController[] enhanceCtrls = _uiLayer.GetComponentsInChildren<KongfuEnhanceUIController>(true);
                if (enhanceCtrls.Length == 0)
                {
                    throw new Exception("KongfuEnhanceUIController can not find");
                }
                _enhanceController = enhanceCtrls[0];
            }

            if (_reformController == null)
            {
                KongfuReformUIController[] reformCtrls = _uiLayer.GetComponentsInChildren<KongfuReformUIController>(true);
                if (reformCtrls.Length == 0)
                {
                    throw new Exception("KongfuReformUIController can not find");
                }
                _reformController = reformCtrls[0];
            }

            // An empty parameter means a fresh open, which makes the refresh select the enhance
            // tab.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }
        /// <summary>
        /// With "refreshUIInfo", the cache is rebuilt before drawing, which empties the cost
        /// selection. Base, enhance and reform views are then redrawn in that order.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            if (param == "refreshUIInfo")
            {
                UpdateDynamicDataCache();
            }

            UpdateBaseDataToView();
            UpdateKongfuEnhanceDataToView();
            UpdateKongfuReformDataToView();

            // Item click callbacks are handed over again on every refresh, after the lists have
            // been redrawn.
            _enhanceController.RegCostKongfuItemEvent(OnEnhanceCostItemKongfuSpriteClick);
            _enhanceController.RegSelectionKongfuItemEvent(OnEnhanceSelectionListItemClick);

            //如果是刷新，保留上一次的界面
            if (param == string.Empty)
            {
                // Only a fresh open resets to the enhance tab; after a refresh the tab the player
                // was on stays selected.
                _baseController.SetEnhanceTabSelected();
            }
        }

        /// <summary>
        /// Returns true unconditionally, reporting that dynamic resources need reloading every time
        /// the base class asks.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }
        /// <summary>
        /// Likewise returns true unconditionally, so the cache is always reported stale.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }
        #endregion

        #region private method

        /// <summary>
        /// Candidates are the player's kongfus that are unequipped and are not the one being
        /// enhanced. Called only right after the list has been cleared, so it never appends to
        /// stale entries.
        /// </summary>
        private void LoadEnhanceSelectionKongfuList()
        {
            foreach (var item in GameClient.instance.playerContext.clientKongfuDict)
            {
                if (!item.Value.IsEquiped() && item.Value != _kongfuInfo)
                {
                    _enhanceSelectionKongfuList.Add(item.Value);
                }
            }
            // Sorted ascending by star, then by enhance level. For example, a 2-star at level 5
            // comes before a 3-star at level 0, and a 2-star at level 1 comes before a 2-star at
            // level 3.
            _enhanceSelectionKongfuList.Sort((elem1, elem2) =>
            {
                int star1 = elem1.ConfKongfuInfo.Star;
                int star2 = elem2.ConfKongfuInfo.Star;
                uint exp1 = elem1.EnhanceLevel;
                uint exp2 = elem2.EnhanceLevel;
                if (star1 < star2)
                {
                    return -1;
                }
                else if (star1 > star2)
                {
                    return 1;
                }
                else if (exp1 < exp2)
                {
                    return -1;
                }
                else if (exp1 > exp2)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            });
        }
        /// <summary>
        /// Sums the experience each selected kongfu provides (its TotalExp plus EnhanceProvideExp)
        /// and scales the sum by a configurable ratio in units of 1/10000. The result is stored in
        /// `_enhanceCostMoney` for the enhance button's money check.
        /// </summary>
        private int CalcEnhanceCostMoney()
        {
            int totalProvideExp = 0;
            foreach (var item in _enhanceSelectedCostKongfuList)
            {
                totalProvideExp += (int)(item.TotalExp + item.EnhanceProvideExp);
            }

            // Example: a provided total of 5000 with a ratio of 3000 gives 5000 * 3000 / 10000 =
            // 1500 money. An empty selection gives 0.
            _enhanceCostMoney = (int)((ulong)((long)totalProvideExp * LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KongfuEnhanceGameMoneyRatio).Value) / 10000);
            return _enhanceCostMoney;
        }
        /// <summary>
        /// Uses the same experience sum as the cost calculation and returns a percentage from 0 to
        /// 100.
        /// </summary>
        private double CalcEnhanceSuccessProbability()
        {
            int totalProvideExp = 0;
            foreach (var item in _enhanceSelectedCostKongfuList)
            {
                totalProvideExp += (int)(item.TotalExp + item.EnhanceProvideExp);
            }

            // Returns 0 when there is no current need value. Otherwise, 600 provided against 1200
            // needed gives 50, and 600 against 400 gives 150, which is capped to 100.
            return _kongfuInfo.GetCurrentEnhanceNeedExp() == null ? 0 : Math.Min((double)totalProvideExp / (double)_kongfuInfo.GetCurrentEnhanceNeedExp().Value * 100, 100);
        }

        private void UpdateBaseDataToView()
        {
            // The money shown here comes from the player context, not from `_enhanceCostMoney`.
            _baseController.SetCurrentMoney(GameClient.instance.playerContext.gameMoney);
        }
        /// <summary>
        /// Redraws the enhance tab. At max enhance level the next level and next properties are
        /// passed as null.
        /// </summary>
        private void UpdateKongfuEnhanceDataToView()
        {
            // The view's selected slots are cleared here, which matches the cache step emptying
            // the selected set.
            _enhanceController.ClearSelectedCostItem();
            _enhanceController.SetCostMoney(CalcEnhanceCostMoney());
            _enhanceController.SetLevelInfo((int)_kongfuInfo.EnhanceLevel, _kongfuInfo.IsEnhanceTop ? null : (int?)(_kongfuInfo.EnhanceLevel + 1));
            // Sprites are looked up in `_spriteDict` by the icon paths collected earlier; a path
            // missing from that dictionary would throw here.
            _enhanceController.SetMainKongfu(_kongfuInfo, _kongfuInfoSprite == null ? null : _spriteDict[_kongfuInfoSprite]);
            _enhanceController.SetPropertiesInfo(_kongfuInfo.GetEnhancePropertiesList(), _kongfuInfo.IsEnhanceTop ? null : _kongfuInfo.GetNextEnhancePropertiesList());
            _enhanceController.SetSuccessProbability(CalcEnhanceSuccessProbability());

            // Built in the same order as the sorted candidate list, so the view can pair each
            // kongfu with the sprite at the same index. Null marks a kongfu with no icon.
            List<SpriteInfo> kongfuSpriteList = new List<SpriteInfo>();
            foreach (var item in _enhanceSelectionKongfuList)
            {
                if (_enhanceSelectionKongfuSpriteDic.ContainsKey(item.ConfKongfuInfo.ID))
                {
                    kongfuSpriteList.Add(_spriteDict[_enhanceSelectionKongfuSpriteDic[item.ConfKongfuInfo.ID]]);
                }
                else
                {
                    kongfuSpriteList.Add(null);
                }
            }

            _enhanceController.UpdateSelectionKongfuList(_enhanceSelectionKongfuList, kongfuSpriteList);
        }
        /// <summary>
        /// Redraws the reform tab using only the requirements for the current reform level. It also
        /// records whether the player holds enough of each requirement, which the reform button
        /// checks.
        /// </summary>
        private void UpdateKongfuReformDataToView()
        {
            // Money and levels are cast to int for display. The next level is null once
            // IsReformTop is set.
            _reformController.SetBaseReformInfo(_kongfuInfo.ConfKongfuInfo.Name,
                _kongfuInfoSprite == null ? null : _spriteDict[_kongfuInfoSprite], (int)_kongfuInfo.GetCurrentReformNeedMoney(),
                (int)_kongfuInfo.ReformLevel, _kongfuInfo.IsReformTop ? null : (int?)(_kongfuInfo.ReformLevel + 1));
            List<SpriteInfo> needSpriteList = new List<SpriteInfo>();
            List<KeyValuePair<int, int>> needInfoList = new List<KeyValuePair<int, int>>();
            List<KeyValuePair<byte, int>> needTypeList = new List<KeyValuePair<byte, int>>();
            // Starts true, so a level with no item or kongfu requirements counts as satisfied.
            bool hasEnoughItemKongfuNeeded = true;
            // The three lists grow in step, one entry per requirement, items first and then
            // kongfus, so index i describes the same requirement in each.
            if (_kongfuInfo.reformNeedItems.ContainsKey((int)_kongfuInfo.ReformLevel))
            {
                foreach (var needItem in _kongfuInfo.reformNeedItems[(int)_kongfuInfo.ReformLevel])
                {
                    // Pairs are (needed, owned); for example, needing 3 while owning 2 makes the
                    // check below fail.
                    var needInfo = new KeyValuePair<int, int>((int)needItem.Value, (int)GameClient.instance.playerContext.GetItemCountById(needItem.Key));
                    if (needInfo.Key > needInfo.Value)
                    {
                        hasEnoughItemKongfuNeeded = false;
                    }
                    needInfoList.Add(needInfo);
                    // Type byte 1 marks an item and 0 marks a kongfu; the detail button handler
                    // reads the same values through ItemType to choose which detail screen to
                    // open.
                    needTypeList.Add(new KeyValuePair<byte, int>((byte)1, needItem.Key));
                    if (_enhanceNeedItemSpriteDic.ContainsKey(needItem.Key))
                    {
                        needSpriteList.Add(_spriteDict[_enhanceNeedItemSpriteDic[needItem.Key]]);
                    }
                    else
                    {
                        needSpriteList.Add(null);
                    }
                }
            }
            if (_kongfuInfo.reformNeedKongfus.ContainsKey((int)_kongfuInfo.ReformLevel))
            {
                foreach (var needKongfu in _kongfuInfo.reformNeedKongfus[(int)_kongfuInfo.ReformLevel])
                {
                    // Owned kongfus are counted with `_kongfuInfo` passed along, so the kongfu
                    // being reformed is kept out of the count it would be consumed for.
                    var needInfo = new KeyValuePair<int, int>((int)needKongfu.Value, (int)GameClient.instance.playerContext.GetUnEquipedKongfuCountById(needKongfu.Key, _kongfuInfo));
                    if (needInfo.Key > needInfo.Value)
                    {
                        hasEnoughItemKongfuNeeded = false;
                    }
                    needInfoList.Add(needInfo);
                    needTypeList.Add(new KeyValuePair<byte, int>((byte)0, needKongfu.Key));
                    if (_enhanceNeedKongfuSpriteDic.ContainsKey(needKongfu.Key))
                    {
                        needSpriteList.Add(_spriteDict[_enhanceNeedKongfuSpriteDic[needKongfu.Key]]);
                    }
                    else
                    {
                        needSpriteList.Add(null);
                    }
                }
            }
            
            _reformController.SetReformCostInfo(needSpriteList, needInfoList, needTypeList);
            // Detail-button clicks on each requirement go to OnReformUIViewDetailInfoButtonClick.
            _reformController.RegViewDetailInfoButtonEvent(OnReformUIViewDetailInfoButtonClick);

            _reformController.SetReformPropertiesInfo(_kongfuInfo.GetReformPropertiesList(), _kongfuInfo.GetNextReformPropertiesList());
            // Stored only after both loops, so it reflects every requirement of the current level.
            _hasEnoughItemAndKongfu = hasEnoughItemKongfuNeeded;
        }

        #region keyevent
        /// <summary>
        /// Checks in order: max enhance level, an empty selection, then `_enhanceCostMoney` against
        /// the player's money. Only when all three pass does it send the request.
        /// </summary>
        private void OnEnhanceButtonClick()
        {
            if (_isBlocked)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Instance ids identify the exact copies to consume, since several copies can share
            // one config id.
            List<UInt64> costIdList = new List<ulong>();
            foreach (var item in _enhanceSelectedCostKongfuList)
            {
                costIdList.Add(item.InstanceId);
            }

            // Uses equality with EnhanceLevelMax, while the view uses IsEnhanceTop.
            if (_kongfuInfo.EnhanceLevel == _kongfuInfo.ConfKongfuInfo.EnhanceLevelMax)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MaxEnhanceLevel", string.Empty).Value);
            }
            else if (costIdList.Count == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_NoneSelected", string.Empty).Value);
            }
            else if (_enhanceCostMoney > GameClient.instance.playerContext.gameMoney)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_NeedMoreGameMoney", string.Empty).Value);
            }
            else
            {
                // Input stays blocked until the reply's effect finishes, or until a failed request
                // is reported.
                BlockUIInput();
                KongfuEnhanceReqNetTask newTask = new KongfuEnhanceReqNetTask(_kongfuInfo.InstanceId, costIdList);
                // isSuccess covers the network exchange. The server's verdict is Msg.Result, where
                // 0 plays the success effect and any other value plays the failure effect; both
                // paths refresh afterwards.
                newTask.onStop += (task) =>
                {
                    KongfuEnhanceReqNetTask kongfuEnhanceTask = task as KongfuEnhanceReqNetTask;
                    if (kongfuEnhanceTask.isSuccess)
                    {
                        // Unblocking and refreshing happen inside the effect callback, so the
                        // screen redraws only after the animation ends.
                        if (kongfuEnhanceTask.Msg.Result == 0)
                        {
                            PMCommonUtility.PlaySoundWithID("KongfuEnhanceSuccess");
                            _baseController.KongfuEnhanceEffect(true, () =>
                            {
                                UnblockUIInput();
                                UpdateDynamicDataToView("refreshUIInfo");
                            });
                        }
                        else
                        {
                            PMCommonUtility.PlaySoundWithID("KongfuEnhanceFailed");
                            _baseController.KongfuEnhanceEffect(false, () =>
                            {
                                UnblockUIInput();
                                UpdateDynamicDataToView("refreshUIInfo");
                            });
                        }
                        
                    }
                    else
                    {
                        // On a network failure nothing is refreshed, so the selection and
                        // displayed data stay as they were.
                        UnblockUIInput();
                        if (kongfuEnhanceTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                        }
                    }
                };
                newTask.Start();
            }
            
        }
        /// <summary>
        /// Checks in order: max reform level, `_hasEnoughItemAndKongfu` from the last reform
        /// redraw, then money. It sends a reform request for this kongfu's instance.
        /// </summary>
        private void OnReformButtonClick()
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Uses equality with ReformLevelMax, while the view uses IsReformTop.
            if (_kongfuInfo.ReformLevel == _kongfuInfo.ConfKongfuInfo.ReformLevelMax)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuReformUI_MaxReformLevel", string.Empty).Value);
            }
            else if (!_hasEnoughItemAndKongfu)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuReformUI_NeedMoreItems", string.Empty).Value);
            }
            else if (_kongfuInfo.GetCurrentReformNeedMoney() > (uint)GameClient.instance.playerContext.gameMoney)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuReformUI_NeedMoreGameMoney", string.Empty).Value);
            }
            else
            {
                // Unlike enhance, input is unblocked as soon as the reply arrives, before any
                // effect plays.
                BlockUIInput();
                KongfuReformReqNetTask newTask = new KongfuReformReqNetTask(_kongfuInfo.InstanceId);
                newTask.onStop += (task) =>
                {
                    UnblockUIInput();
                    KongfuReformReqNetTask reformTask = task as KongfuReformReqNetTask;
                    if (reformTask.isSuccess)
                    {
                        var propertiesInfoBeforeReform = _kongfuInfo.GetReformPropertiesList();
                        var propertiesInfoAfterReform = _kongfuInfo.GetNextReformPropertiesList();
                        // Assumes the property lists have at least two entries, because indexes 0
                        // and 1 are read directly.
                        string propertyName1 = propertiesInfoBeforeReform[0].Key.PropertiesName;
                        string propertyName2 = propertiesInfoBeforeReform[1].Key.PropertiesName;
                        int propertyChangeNum1 = propertiesInfoAfterReform[0].Value - propertiesInfoBeforeReform[0].Value;
                        int propertyChangeNum2 = propertiesInfoAfterReform[1].Value - propertiesInfoBeforeReform[1].Value;
                        // Type 0 shows the raw difference. Any other type treats the value as
                        // units of 1/10000 and shows a percentage, so a change of 250 becomes 250
                        // / 10000 * 100 = "2.5%".
                        string addString1 = propertiesInfoBeforeReform[0].Key.PropertiesType == 0 ? propertyChangeNum1.ToString() : string.Format("{0:F1}%", propertyChangeNum1 / 10000f * 100);
                        string addString2 = propertiesInfoBeforeReform[1].Key.PropertiesType == 0 ? propertyChangeNum2.ToString() : string.Format("{0:F1}%", propertyChangeNum2 / 10000f * 100);
                        _baseController.KongfuReformEffect(propertyName1, addString1, propertyName2, addString2);
                        UpdateDynamicDataToView("refreshUIInfo");
                    }
                    else
                    {
                        if (reformTask.isRelogin)
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value);
                        }
                        else
                        {
                            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value);
                        }
                    }
                };
                newTask.Start();
            }
        }
        private void OnEnhanceTabClick()
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            _baseController.SetEnhanceTabSelected();
        }
        private void OnReformTabClick()
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            _baseController.SetReformTabSelected();
        }
        /// <summary>
        /// Pauses this task before calling back, so the previous screen takes over while this task
        /// keeps its state.
        /// </summary>
        private void OnReturnButtonClick()
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CancelButton");
            if (_returnAction != null)
            {
                Pause();
                _returnAction();
            }
        }
        /// <summary>
        /// Fills the free cost slots automatically. The controller proposes up to that many
        /// candidates, and each is accepted only while the success chance is still below 100.
        /// </summary>
        private void OnAutoAddButtonClick()
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            if (_kongfuInfo.EnhanceLevel == _kongfuInfo.ConfKongfuInfo.EnhanceLevelMax)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MaxEnhanceLevel", string.Empty).Value);
                return;
            }
            if (_enhanceController.GetCostKongfuMaxCount() == _enhanceSelectedCostKongfuList.Count)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MoreSelected", string.Empty).Value);
                return;
            }
            List<ClientKongfuInfo> addKongfuInfoList = _enhanceController.AutoSelectCostItem(_enhanceController.GetCostKongfuMaxCount() - _enhanceSelectedCostKongfuList.Count);
            List<ClientKongfuInfo> selectedKongfuList = new List<ClientKongfuInfo>();
            // The probability is recomputed after each addition, so once the chosen kongfus reach
            // 100 the remaining candidates are dropped. Only the accepted ones are passed to the
            // view.
            foreach (var item in addKongfuInfoList)
            {
                if (CalcEnhanceSuccessProbability() < 100)
                {
                    _enhanceSelectedCostKongfuList.Add(item);
                    selectedKongfuList.Add(item);
                }
            }
            _enhanceController.SetSelectedKongfu(selectedKongfuList);
            _enhanceController.SetCostMoney(CalcEnhanceCostMoney());
            _enhanceController.SetSuccessProbability(CalcEnhanceSuccessProbability());
        }
        /// <summary>
        /// Toggles a candidate. Deselecting is always allowed; selecting is refused at max level,
        /// when all slots are full, or when the chance is already 100. Cost and chance are redrawn
        /// after either change.
        /// </summary>
        private void OnEnhanceSelectionListItemClick(KongfuEnhanceSelectionListItemController sender)
        {
            if (_isBlocked)
            {
                return;
            }

            // The selected set is a HashSet, so removing a kongfu that is not in it does nothing.
            if (sender.isSelected)
            {
                _enhanceSelectedCostKongfuList.Remove(sender.kongfuInfo);
                _enhanceController.UnsetSelectedCostItem(sender.kongfuInfo);
            }
            else
            {
                if (_kongfuInfo.EnhanceLevel == _kongfuInfo.ConfKongfuInfo.EnhanceLevelMax)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MaxEnhanceLevel", string.Empty).Value);
                    return;
                }
                if (_enhanceController.GetCostKongfuMaxCount() == _enhanceSelectedCostKongfuList.Count)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MoreSelected", string.Empty).Value);
                    return;
                }
                // Checked before adding, so the last accepted kongfu may push the chance past the
                // point needed, though the value shown stays capped at 100.
                if (CalcEnhanceSuccessProbability() >= 100)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("KongfuEnhanceUI_MaxSuccessProbability", string.Empty).Value);
                    return;
                }
                _enhanceController.SetSelectedCostItem(sender.kongfuInfo, sender.kongfuSpriteInfo);
                _enhanceSelectedCostKongfuList.Add(sender.kongfuInfo);
            }

            _enhanceController.SetCostMoney(CalcEnhanceCostMoney());
            _enhanceController.SetSuccessProbability(CalcEnhanceSuccessProbability()); 
        }
        /// <summary>
        /// Clicking a filled cost slot removes that kongfu from the selection, the same as
        /// deselecting it in the list, and redraws cost and chance.
        /// </summary>
        private void OnEnhanceCostItemKongfuSpriteClick(KongfuEnhanceCostItemController sender)
        {
            if (_isBlocked)
            {
                return;
            }
            _enhanceSelectedCostKongfuList.Remove(sender.KongfuInfo);
            _enhanceController.UnsetSelectedCostItem(sender.KongfuInfo);
            _enhanceController.SetCostMoney(CalcEnhanceCostMoney());
            _enhanceController.SetSuccessProbability(CalcEnhanceSuccessProbability());
        }
        /// <summary>
        /// Opens a detail screen for a reform requirement, using the type byte set when the
        /// requirement list was built.
        /// </summary>
        private void OnReformUIViewDetailInfoButtonClick(KongfuReformNeedItemController sender)
        {
            if (_isBlocked)
            {
                return;
            }
            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Type 0 opens the kongfu detail task with that config id; type 1 opens the item info
            // task. Any other value does nothing after the sound.
            if (sender.ItemType == 0)
            {
                UITaskManager.Instance.StartUITask<EquipKongfuDetailUITask>(typeof(EquipKongfuDetailUITask).Name, (task) =>
                {
                    task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetKongfuInfo(sender.ItemId), string.Empty, null);
                });
            }
            else if (sender.ItemType == 1)
            {
                UITaskManager.Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name, (task) =>
                {
                    task.SetupForStart(LogicDataHelper.ConfigDataLoader.GetItemInfo(sender.ItemId), null);
                });
            }
        }
        #endregion

        #endregion
        #region Member

        /// <summary>
        /// Stored in the inherited `_uiCtrl`, so setting this property replaces the base controller
        /// reference and reading it casts back.
        /// </summary>
        private KongfuReformEnhanceBaseUIController _baseController { get { return _uiCtrl as KongfuReformEnhanceBaseUIController; } set { _uiCtrl = value; } }

        //==Data==
        private ClientKongfuInfo _kongfuInfo;
        /// <summary>
        /// Icon path of the main kongfu, used as a key into `_spriteDict`; null when the config has
        /// no icon.
        /// </summary>
        private String _kongfuInfoSprite;
        /// <summary>
        /// Last value from CalcEnhanceCostMoney. The enhance button compares this cached value with
        /// the player's money instead of recomputing it.
        /// </summary>
        private int _enhanceCostMoney;
        /// <summary>
        /// Written only by the reform redraw and read by the reform button.
        /// </summary>
        private bool _hasEnoughItemAndKongfu;

        //==View==
        //tab
        private KongfuEnhanceUIController _enhanceController;
        /// <summary>
        /// Found once in the loaded layer and released in OnStop.
        /// </summary>
        private KongfuReformUIController _reformController;

        //返回按钮的回调
        private Action _returnAction;

        //==Data Cache==
        //强化界面的功法选择列表
        private List<ClientKongfuInfo> _enhanceSelectionKongfuList = new List<ClientKongfuInfo>();
        //强化界面的功法列表精灵
        private Dictionary<int, String> _enhanceSelectionKongfuSpriteDic = new Dictionary<int, string>();
        //精炼界面的功法和物品精灵
        private Dictionary<int, String> _enhanceNeedItemSpriteDic = new Dictionary<int, string>();
        /// <summary>
        /// Config kongfu id mapped to icon path for kongfus required by reform.
        /// </summary>
        private Dictionary<int, String> _enhanceNeedKongfuSpriteDic = new Dictionary<int, string>();
        //强化界面选择的功法
        private HashSet<ClientKongfuInfo> _enhanceSelectedCostKongfuList = new HashSet<ClientKongfuInfo>();
        #endregion
    }
}
