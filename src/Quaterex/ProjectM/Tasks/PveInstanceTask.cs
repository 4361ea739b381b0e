/*
 * Drives the PvE instance (chapter) selection screen and also defines the network task for an
 * instance sweep request. On every load, PveInstanceTask rebuilds its cache from the player
 * context and turns each unlocked instance's boss bonus items into drop entries. It then collects
 * their icons as sprites. Once resources are loaded, it binds the UI controller and pushes the
 * selection, drop list and scroll effects into it. Click handlers share the cached list and the
 * selected index, pause this task and start either the levels task or the main scene task. A
 * pending user guide end callback is kept in a private event; it is fired and cleared when the
 * player acts, and dropped on pause or stop.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Network transaction that sends one sweep request and finishes when the sweep ack arrives;
    /// callers read isSuccess and Msg after it stops.
    /// </summary>
    internal class InstanceSweepReqNetTask : NetworkTransactionTask
    {
        #region Members
        private int _instanceId;
        /// <summary>
        /// The difficulty enum is stored as its underlying numeric value because the request takes
        /// a uint.
        /// </summary>
        private uint _difficulty;
        private Int32 _levelId;
        /// <summary>
        /// Sweep count, cast from the int passed to the constructor.
        /// </summary>
        private uint sweepNum;
        #endregion

        public InstanceSweepReqNetTask(int instanceId, InstanceDifficultType difficulty, int levelId, int num)
            : base(typeof(InstanceSweepReqNetTask).Name)
        {
            this._instanceId = instanceId;
            this._difficulty = (uint)difficulty;
            this._levelId = levelId;
            this.sweepNum = (uint)num;
        }

        #region Overrides
        // register network event
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // Subscribes after the base registration; UnregisterNetworkEvent removes the same
            // handler before calling the base, mirroring this order.
            GameClient.instance.playerContext.EventOnInstanceSweepAck += OnInstanceSweepAck;
        }

        // unregister network event
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnInstanceSweepAck -= OnInstanceSweepAck;
            base.UnregisterNetworkEvent();
        }

        // prepare params and send request
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // Sends the stored instance, difficulty, level and count; the reply comes back through
            // OnInstanceSweepAck.
            GameClient.instance.playerContext.OnInstanceSweepReq(_instanceId, _difficulty, _levelId, sweepNum);
        }

        #endregion

        #region Net Work Event Handler
        /// <summary>
        /// Completes the transaction: a zero Result counts as success and any other value as
        /// failure, and the ack is kept in Msg either way so callers can inspect it after Stop.
        /// </summary>
        void OnInstanceSweepAck(InstanceSeepAck msg)
        {
            isSuccess = (msg.Result == 0);

            // 保存协议
            this.Msg = msg;
            Stop();
        }


        #endregion


        /// <summary>
        /// Last ack received; null until OnInstanceSweepAck runs.
        /// </summary>
        public InstanceSeepAck Msg
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Screen task that lists PvE instances, tracks the selected one and opens its level list.
    /// </summary>
    public class PveInstanceTask : UITaskBaseWithLoading
    {
        // 内部类，用于掉落的物品信息 ID，名字，icon文件名
        public class PveInstanceDropItemInfo
        {
            public PveInstanceDropItemInfo()
            { }
            public string ItemName { get; set; }
            public string ItemIconPath { get; set; }

            /// <summary>
            /// Set from the ref flag filled by GetDetailFromItemIdAndType, which starts out false.
            /// </summary>
            public bool IsFragment { get; set; }
        }

        public PveInstanceTask()
            : base(typeof(PveInstanceTask).Name)
        { }

#region UserGuide Event
        /// <summary>
        /// Callbacks to run when the current user guide step ends. OnUserGuideEnd invokes and
        /// clears them, and OnPause and OnStop drop them so they are not invoked from this screen
        /// after it is left.
        /// </summary>
        private event Action eventOnUserGuideEnd;
#endregion

#region Hooks
        protected override void OnPause()
        {
            eventOnUserGuideEnd = null;
            base.OnPause();
        }

        protected override void OnStop()
        {
            eventOnUserGuideEnd = null;
            base.OnStop();
        }

        /// <summary>
        /// Plays the same background music as OnLoadResComplete before the base resume runs.
        /// </summary>
        protected override bool OnResume()
        {
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
            return base.OnResume();
        }
#endregion







#region Loading Res Strategies Hooks
        /// <summary>
        /// Finds or creates the UI layer by name and resource path, and reports completion through
        /// OnLayerLoadFinished when the layer raises its events.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("PveInstanceUI", ScreenLayerType.UI,
                    ResourcePathHelper.GetResPath("PveInstanceUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Rebuilds both caches from scratch each time: the sorted instance list from the player
        /// context and, for each unlocked instance only, a list of drop entries. Locked instances
        /// get no dictionary entry. Instance ids must be unique in the list because Dictionary.Add
        /// throws on a repeated key.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _pveInstanceList.Clear();
            _dropItemInfoDic.Clear();

            GameClient.instance.playerContext.GetSortedClientInstanceList(_pveInstanceList);

            foreach (ClientPveInstanceInfo instanceData in _pveInstanceList)
            {
                if(instanceData.IsLock)
                {
                    continue;
                }
                _dropItemInfoDic.Add(instanceData.InstanceId, new List<PveInstanceDropItemInfo>());
                var dropItemInfoList = _dropItemInfoDic[instanceData.InstanceId];

                // Drops are shown for the hell difficulty when its info exists; otherwise the hard
                // info is used.
                ClientPveInstanceDifficultInfo lastDifficultInfo = instanceData.DifficultHellInfo != null ? instanceData.DifficultHellInfo : instanceData.DifficultHardInfo;

                List<KeyValuePair<ItemType, int>> totalBossBonusItemList = new List<KeyValuePair<ItemType, int>>();
                foreach (var levelInfo in lastDifficultInfo.LevelList)
                {
                    if (levelInfo.IsEssenceLevel)
                    {
                        // Takes at most the first two boss bonus items of each essence level. For
                        // example, a level listing three bonuses adds two, and one listing a
                        // single bonus adds one; non-essence levels add nothing.
                        for (int index = 0; index < 2; ++index)
                        {
                            if (levelInfo.BossbonusItemList.Count > index)
                            {
                                var bonus = levelInfo.BossbonusItemList[index];
                                totalBossBonusItemList.Add(bonus);
                            }
                        }
                    }

                }
                foreach (var itemData in totalBossBonusItemList)
                {
                    string itemName;
                    string iconPath;
                    bool isFragment = false;
                    // Items whose details cannot be resolved are skipped, so the drop list can be
                    // shorter than the bonus list.
                    if (PlayerContext.GetDetailFromItemIdAndType(itemData.Key, itemData.Value, out iconPath, out itemName, ref isFragment))
                    {
                        var dropItemInfo = new PveInstanceDropItemInfo();
                        dropItemInfo.ItemIconPath = iconPath;
                        dropItemInfo.ItemName = itemName;
                        dropItemInfo.IsFragment = isFragment;
                        dropItemInfoList.Add(dropItemInfo);
                    }
                }
            }
        }




        /// <summary>
        /// Registers one SpriteInfo per distinct, non-empty icon path across all drop lists;
        /// because entries are keyed by path, an icon shared by several instances is requested
        /// once.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(System.Collections.Generic.Dictionary<string, SpriteInfo> spriteDict)
        {
            foreach (KeyValuePair<int, List<PveInstanceDropItemInfo>> kv in _dropItemInfoDic)
            {
                foreach (PveInstanceDropItemInfo data in kv.Value)
                {
                    if (!string.IsNullOrEmpty(data.ItemIconPath) && !spriteDict.ContainsKey(data.ItemIconPath))
                    {
                        spriteDict.Add(data.ItemIconPath, new SpriteInfo(data.ItemIconPath));
                    }
                }
            }
        }





        /// <summary>
        /// Runs after layer and sprite loading. It shows the layer and binds the controller only on
        /// first use, so the button handlers are subscribed once even across reloads. It then fills
        /// the view, re-enables input and starts the music.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            var sceneManager = SceneManager.instance;
            sceneManager.PushStack(_uiLayer);
            if (_baseController == null)
            {
                // Searches inactive children too and uses the first controller found; if none is
                // found an exception is thrown.
                PveInstanceUIController[] ctrls = _uiLayer.GetComponentsInChildren<PveInstanceUIController>(true);
                if (ctrls.Length == 0) { throw new Exception("PveInstanceUIController can not find"); }
                _baseController = ctrls[0];
                _baseController.eventOnEnterChapterButtonClick += OnEnterChapterClick;
                _baseController.eventOnMainSceneButtonClick += OnMainSceneButtonClick;
            }
            UpdateDynamicDataToView(String.Empty);
            UnblockUIInput();
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
        }

        /// <summary>
        /// Fills the controller with the instance list, picks the default selection, then launches
        /// a load-activated user guide if one is configured for this screen.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _baseController.EnableAllScrollView();
            _baseController.UpdatePveInstanceInfo(_pveInstanceList, OnChapterItemClick);
            int currentInstanceIndex = 0;

            // Finds the first locked instance; that index minus one is treated as the newest
            // unlocked one. Example: with states unlocked, unlocked, locked, locked the loop stops
            // at 2 and item 1 is marked new; with five unlocked instances it runs to 5 and item 4
            // is marked.
            for (; currentInstanceIndex < _pveInstanceList.Count; ++currentInstanceIndex)
            {
                if (_pveInstanceList[currentInstanceIndex].IsLock)
                {
                    break;
                }
            }

            _baseController.SetNewSignEffect(currentInstanceIndex - 1);

            int nextInstanceUnlockInfo = GameClient.instance.playerContext.ReadNextUnlockInstanceInfo();

            // The selection jumps to the newest unlocked instance on the first view update, or
            // when the player context reports a newly unlocked instance (any value but -1). That
            // record is then deleted, so later refreshes keep the player's own choice.
            if (_currentSelectedItemIndex == null || nextInstanceUnlockInfo != -1)
            {
                _baseController.SetSelectedInstanceItem(currentInstanceIndex - 1, true);
                // The dictionary entry exists because the item before the first locked one is
                // unlocked and therefore got a drop list.
                _baseController.SetDropItemInfo(_dropItemInfoDic[_pveInstanceList[currentInstanceIndex - 1].InstanceId], _spriteDict);
                _baseController.StartScrollViewEffect(currentInstanceIndex - 1, true);
                _currentSelectedItemIndex = currentInstanceIndex - 1;
                if (nextInstanceUnlockInfo != -1)
                {
                    GameClient.instance.playerContext.DeleteNextUnlockInstanceInfo();
                }
            }


            ConfUserGuideData confUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceTask).Name));
            if (confUserGuideData != null && confUserGuideData.IsActivateByUILoading)
            {
                // The three callbacks disable scrolling, block input and unblock input; when each
                // runs is up to the user guide task.
                UserGuideUITask.LaunchUserGuide(confUserGuideData,
                    delegate() { _baseController.DisableAllScrollView(); },
                    delegate() { BlockUIInput(); },
                    delegate() { UnblockUIInput(); });
                // Queues a pause of the guide task for the next time OnUserGuideEnd runs, which
                // happens when the player acts on this screen.
                eventOnUserGuideEnd += delegate()
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Asks for another load when any drop icon path is missing from the loaded sprites, for
        /// example after the cache gains a new item.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            foreach (KeyValuePair<int, List<PveInstanceDropItemInfo>> kv in _dropItemInfoDic)
            {
                foreach (PveInstanceDropItemInfo instanceDropItemInfo in kv.Value)
                {
                    if (!string.IsNullOrEmpty(instanceDropItemInfo.ItemIconPath) && !_spriteDict.ContainsKey(instanceDropItemInfo.ItemIconPath))
                    {
                        // 有一张新的图需要加载
                        return true;
                    }
                }
            }

            return false;
        }
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // Always true, so the cache is rebuilt on every show and picks up unlock and drop
            // changes.
            return true;
        }
#endregion

#region Click Handler

        /// <summary>
        /// Ignored while boc is set or the task is not running. Opens the level list for the
        /// selected instance; the selected index is set by the first view update, which runs before
        /// any click can reach here.
        /// </summary>
        private void OnEnterChapterClick()
        {
            if (boc) { return; }
            if (state != TaskState.Running) { return; }
            PMCommonUtility.PlaySoundWithID("CommonButton");

            Debug.Log("OnChapterSpriteClick by ChapterTask");
            _baseController.StopScrollViewEffect();
            // Ends the guide step before pausing, so a pending callback that pauses the guide task
            // runs first.
            this.OnUserGuideEnd();
            Pause();
            var task = UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, delegate(PveInstanceLevelsTask t)
            {
                ClientPveInstanceDifficultInfo diffcultInfo;
                ClientPveLevelInfo levelInfo;
                // When the player context finds an unfinished level, the levels task opens on that
                // level and its difficulty name; otherwise it receives only the instance id.
                GameClient.instance.playerContext.GetLastUnFinishedLevelInfo(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId, out diffcultInfo, out levelInfo); // 把打开这个界面时默认选择的chapterIndex传进去
                if (levelInfo != null && diffcultInfo != null)
                {
                    t.SetupForStart(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId, levelInfo.LevelId, diffcultInfo.diffcultType.ToString());
                }
                else
                {
                    t.SetupForStart(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId);
                }
            } );
        }

        /// <summary>
        /// Leaves for the main scene under the same boc and running-state guards as the other
        /// handlers.
        /// </summary>
        private void OnMainSceneButtonClick()
        {
            if (boc) { return; }
            if (state != TaskState.Running) { return; }

            Debug.Log("OnMainSceneButtonSprite by ChapterTask");
            _baseController.StopScrollViewEffect();
            PMCommonUtility.PlaySoundWithID("CancelButton");
            this.OnUserGuideEnd();
            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }


        /// <summary>
        /// A first click on an unlocked instance only selects it and shows its drops. A second
        /// click on the already selected one plays the item's click effect with input blocked and,
        /// when the effect finishes, opens the level list the same way OnEnterChapterClick does.
        /// Clicking a locked instance shows its unlock description.
        /// </summary>
        private void OnChapterItemClick(int index)
        {
            if (boc) { return; }
            if (state != TaskState.Running) { return; }

            Debug.Log("OnChapterItemClick by ChapterTask");
            PMCommonUtility.PlaySoundWithID("PageButton");
            this.OnUserGuideEnd();

            ClientPveInstanceInfo instanceData = _pveInstanceList[index];
            // Comparing the int with the nullable index is false while nothing is selected.
            if (index == _currentSelectedItemIndex)
            {
                BlockUIInput();
                if (!instanceData.IsLock)
                {
                    _baseController.DoEventOnInstanceItemClick(index,
                        delegate()
                        {
                            UnblockUIInput();
                            _baseController.StopScrollViewEffect();
                            Pause();
                            var task = UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, delegate(PveInstanceLevelsTask t)
                            {
                                ClientPveInstanceDifficultInfo diffcultInfo;
                                ClientPveLevelInfo lastLevel;
                                GameClient.instance.playerContext.GetLastUnFinishedLevelInfo(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId, out diffcultInfo, out lastLevel);
                                if (lastLevel != null && diffcultInfo != null)
                                {
                                    t.SetupForStart(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId, lastLevel.LevelId, diffcultInfo.diffcultType.ToString());
                                }
                                else
                                {
                                    t.SetupForStart(_pveInstanceList[_currentSelectedItemIndex.Value].InstanceId);
                                }
                            });
                        });
                }
            }
            else
            {
                if (!instanceData.IsLock)
                {
                    // Deselects the previous item first; the index is null only before the first
                    // view update.
                    if (_currentSelectedItemIndex != null)
                    {
                        _baseController.SetSelectedInstanceItem((int)_currentSelectedItemIndex, false);
                    }
                    _baseController.SetSelectedInstanceItem(index, true);
                    _baseController.SetDropItemInfo(_dropItemInfoDic[_pveInstanceList[index].InstanceId], _spriteDict);
                    _currentSelectedItemIndex = index;
                }
            }

            if(instanceData.IsLock)
            {
                TipsBoxTask.Show(instanceData.ConfPveInstanceInfo.UnlockDescribe);
            }
        }
#endregion

#region Use Guide
        /// <summary>
        /// Fires and clears any pending end callbacks, then may start a click-activated guide step
        /// and queue a new callback that pauses the guide task the next time this runs.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }
            ConfUserGuideData confUserGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceTask).Name));
            if (confUserGuideData != null && confUserGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(confUserGuideData,
                    null,
                    delegate() { BlockUIInput(); },
                    delegate() { UnblockUIInput(); });
                eventOnUserGuideEnd += delegate()
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
#endregion

        
#region fields

        /// <summary>
        /// Sorted instances from the player context; the indexes used by the controller and the
        /// click handlers refer into this list.
        /// </summary>
        private List<ClientPveInstanceInfo> _pveInstanceList = new List<ClientPveInstanceInfo>();

        private Dictionary<int, List<PveInstanceDropItemInfo>> _dropItemInfoDic = new Dictionary<int, List<PveInstanceDropItemInfo>>();

        /// <summary>
        /// Index into _pveInstanceList of the selected instance, or null before the first view
        /// update.
        /// </summary>
        private int? _currentSelectedItemIndex = null;

        #endregion

        #region Properts and Methods
        /// <summary>
        /// Typed view of the base class's _uiCtrl; the getter yields null when the controller is of
        /// another type.
        /// </summary>
        private PveInstanceUIController _baseController { get { return _uiCtrl as PveInstanceUIController; } set { _uiCtrl = value; } }

#endregion
    }
}
