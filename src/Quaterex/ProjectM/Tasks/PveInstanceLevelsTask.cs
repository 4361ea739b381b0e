/*
 * Drives the screen that lists the levels of one PVE instance at one difficulty. From it the
 * player picks a level, starts a battle, sweeps a level once or up to five times, switches
 * difficulty, opens star reward boxes, and buys back strength or today's challenges. Callers
 * configure it through SetupForStart inside the StartUITask callback, as the restarts in this
 * class do. The base loading flow then calls StartLoadLayerRes and OnLayerLoadFinished, and once
 * both layers are loaded it calls OnLoadResComplete, which wires the UI controllers and draws
 * everything through UpdateDynamicDataToViewImpl. Instance, difficulty and level data are re-read
 * from GameClient.instance.playerContext in each handler, while per-level boss drop lists are
 * cached in three dictionaries. Most handlers return while input is blocked and then call
 * OnUserGuideEnd, and every network request blocks input until its onStop callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    public class PveInstanceLevelsTask : UITaskBaseWithLoading
    {
        /// <summary>
        /// Checked first by most handlers; while it is true, clicks on tabs, buttons, levels and
        /// the unlock tips are ignored.
        /// </summary>
        bool IsBlockUIInput { get { return boc; } }
        /// <summary>
        /// Every lookup passes this id to GetInstanceInfoById, so it must name an instance the
        /// player context knows.
        /// </summary>
        private int _instanceId = 0;//副本ID
        /// <summary>
        /// Kept as the enum name string because GetDifficultInfo takes that form, and the check
        /// against lastUnfinishDiffinfo compares it with diffcultType.ToString().
        /// </summary>
        private string _currDifficult = InstanceDifficultType.InstanceDifficultType_Easy.ToString();//当前的难度类型
        /// <summary>
        /// Null means no level is chosen yet, and UpdateDynamicDataToViewImpl then picks the last
        /// unlocked level. Handlers that read .Value rely on the view having been drawn at least
        /// once.
        /// </summary>
        private int? _currSelectedLevelId = null;//当前选中的关卡ID
        /// <summary>
        /// The three boss-drop dictionaries run in parallel. For one level id, index n of the name,
        /// icon and fragment lists describes the same drop item, and UpdateDynamicDataCacheImpl
        /// rebuilds all three together.
        /// </summary>
        private Dictionary<int, List<string>> _bossDropItemName = new Dictionary<int, List<string>>();//boss罕见物Name列表
        private Dictionary<int, List<string>> _bossDropItemIcon = new Dictionary<int, List<string>>();//boss罕见物Icon列表
        private Dictionary<int, List<bool>> _bossDropItemIsFragment = new Dictionary<int, List<bool>>();//boss罕见物IsFragment列表
        /// <summary>
        /// Loaded alongside the main UI layer but pushed onto the scene stack only when the player
        /// context reports a pending unlock notice.
        /// </summary>
        private QuaterexScreenLayer _pveInstanceUnlockTipsLayer = null;//副本下一个解锁提示层
        private PveInstanceNextUnlockUIController _pveInstanceUnlockTipsController = null;
        /// <summary>
        /// Runs when the return button is pressed and no special return name is set. When it is
        /// null, the return button opens PveInstanceTask instead.
        /// </summary>
        private Action _returnAction = null;//返回动作
        /// <summary>
        /// Only "ReturnToBookUI" has a branch in OnUIReturnButtonClick. Any other non-null value
        /// makes the return button do nothing beyond the sound and the guide step.
        /// </summary>
        private string _specialReturnActoin = null;//特殊返回动作名
        /// <summary>
        /// Set by OnUserGuideEnd when the guide parameter names one of the special battles.
        /// StartPveBattleTask then launches UserGuidePveBattleTask instead of PveBattleTask.
        /// </summary>
        private bool _specialGuideBattleActive = false;//是否为特殊战斗对话

        /// <summary>
        /// One-shot hook. OnUserGuideEnd invokes it and then clears it, and OnStop and OnPause also
        /// clear it, so each subscription runs at most once.
        /// </summary>
        public event Action eventOnUserGuideEnd;
        /// <summary>
        /// A typed view over the base _uiCtrl. The getter yields null while _uiCtrl holds no
        /// controller of this type, and OnLoadResComplete uses that null to decide whether to look
        /// up and wire the controller.
        /// </summary>
        private PveInstanceLevelsUIController _pveInstanceLevelsUICtrl { get { return _uiCtrl as PveInstanceLevelsUIController; } set { _uiCtrl = value; } }

        public PveInstanceLevelsTask()
            : base(typeof(PveInstanceLevelsTask).Name)
        {
        }

        /// <summary>
        /// Example: SetupForStart(3) shows instance 3 on the easy difficulty. The selection is left
        /// for the view to set to the last unlocked level, and the return button leads to
        /// PveInstanceTask.
        /// </summary>
        public void SetupForStart(int instanceId, int? levelId = null, string difficulty = null, Action returnAction = null, string specialReturnAction = null)
        {
            _instanceId = instanceId;
            _currDifficult = (difficulty == null ? InstanceDifficultType.InstanceDifficultType_Easy.ToString() : difficulty);
            _currSelectedLevelId = levelId;
            _returnAction = returnAction;
            _specialReturnActoin = specialReturnAction;
        }

        //Override
        protected override bool OnStart()
        {
            Debug.Log("PveInstanceLevelsTask::OnStart");
            return base.OnStart();
        }

        /// <summary>
        /// Stopping tears the screen down for good. The tips layer is destroyed and its
        /// controller's context cleared, and the field is set to null, so a later load looks up and
        /// wires a fresh controller.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("PveInstanceLevelsTask::OnStop");
            // Halts the level controller's scroll movement before teardown, as OnPause also does.
            _pveInstanceLevelsUICtrl.StopScrollViewMoveProcess();

            if (_pveInstanceUnlockTipsController != null)
            {
                _pveInstanceUnlockTipsController.ClearContext();
                _pveInstanceUnlockTipsController = null;
            }

            SceneManager.instance.DestroyLayer(_pveInstanceUnlockTipsLayer);

            // Drops any pending guide-end handler so it cannot run after the task has left the
            // screen.
            eventOnUserGuideEnd = null;

            // Resets the base class's dynamic-resource loaded flag as the task leaves the screen;
            // OnPause does the same.
            _isDynamicResLoaded = false;

            base.OnStop();
        }

        protected override bool OnResume()
        {
            // Restarts the same background track that OnLoadResComplete plays after a fresh load.
            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");

            Debug.Log("PveInstanceLevelsTask::OnResume");
            return base.OnResume();
        }

        /// <summary>
        /// Unlike OnStop, pausing only removes the tips layer from the scene stack and keeps both
        /// controllers, so a resume can reuse them without rewiring.
        /// </summary>
        protected override void OnPause()
        {
            _pveInstanceLevelsUICtrl.StopScrollViewMoveProcess();

            Debug.Log("PveInstanceLevelsTask::OnPause");

            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);

            eventOnUserGuideEnd = null;

            _isDynamicResLoaded = false;

            base.OnPause();
        }

        /// <summary>
        /// Rebuilds the boss drop cache from scratch for every level of every difficulty of the
        /// instance. The ContainsKey guard means a level id met twice is recorded only on its first
        /// occurrence. Each bonus entry's Key and Value go to GetDetailFromItemIdAndType, which
        /// yields the icon, name and fragment flag. Example: a level with two bonus items ends with
        /// two-entry lists in all three dictionaries.
        /// </summary>
        protected override void UpdateDynamicDataCacheImpl()
        {
            _bossDropItemIcon.Clear();
            _bossDropItemIsFragment.Clear();
            _bossDropItemName.Clear();

            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            foreach (ClientPveInstanceDifficultInfo difficultyInfo in playerInstanceInfo.DifficultList)
            {
                foreach (ClientPveLevelInfo levelInfo in difficultyInfo.LevelList)
                {
                    if (!_bossDropItemName.ContainsKey(levelInfo.LevelId))
                    {
                        _bossDropItemName.Add(levelInfo.LevelId, new List<string>());
                        _bossDropItemIcon.Add(levelInfo.LevelId, new List<string>());
                        _bossDropItemIsFragment.Add(levelInfo.LevelId, new List<bool>());

                        foreach (var value in levelInfo.BossbonusItemList)
                        {
                            string bossItemIcon = null;
                            string bossItemName = null;
                            // isFragment is passed by ref, so it stays false unless the lookup
                            // sets it. Icon and name are out parameters, so the call always
                            // assigns them.
                            bool isFragment = false;

                            PlayerContext.GetDetailFromItemIdAndType(value.Key, value.Value, out bossItemIcon, out bossItemName, ref isFragment);
                            _bossDropItemIcon[levelInfo.LevelId].Add(bossItemIcon);
                            _bossDropItemName[levelInfo.LevelId].Add(bossItemName);
                            _bossDropItemIsFragment[levelInfo.LevelId].Add(isFragment);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once both layers are loaded. The controllers are looked up only while their cached
        /// fields are null, so their events are subscribed once per controller instance. A missing
        /// controller throws and stops the load. After wiring, this draws the full level list,
        /// unblocks input and starts the music.
        /// </summary>
        protected override void OnLoadResComplete()
        {
            //push layers to scene
            SceneManager.instance.PushStack(_uiLayer);

            if (_pveInstanceLevelsUICtrl == null)
            {
                // The true argument makes Unity also search inactive children, so the controller
                // is found even if its object starts disabled.
                PveInstanceLevelsUIController[] controllerArray = _uiLayer.GetComponentsInChildren<PveInstanceLevelsUIController>(true);
                if (controllerArray.Length == 0)
                {
                    throw new Exception("PveInstanceLevelsUIController can not find");
                }
                _pveInstanceLevelsUICtrl = controllerArray[0];

                _pveInstanceLevelsUICtrl.EventOnReturnButtonClick += OnUIReturnButtonClick;
                _pveInstanceLevelsUICtrl.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
                _pveInstanceLevelsUICtrl.EventOnPlayButtonClick += OnUIPlayButtonClick;
                _pveInstanceLevelsUICtrl.EventOnSweepOneButtonClick += OnUISweepOneButtonClick;
                _pveInstanceLevelsUICtrl.EventOnSweepFiveButtonClick += OnUISweepFiveButtonClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultHellTabClick += OnUIDifficultHellTabClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultHardTabClick += OnUIDifficultHardTabClick;
                _pveInstanceLevelsUICtrl.EventOnDifficultEasyTabClick += OnUIDifficultEasyTabClick;
            }

            if (_pveInstanceUnlockTipsController == null)
            {
                PveInstanceNextUnlockUIController[] controllerArray = _pveInstanceUnlockTipsLayer.GetComponentsInChildren<PveInstanceNextUnlockUIController>(true);
                if (controllerArray.Length == 0)
                {
                    throw new Exception("PveInstanceNextUnlockUIController can not find");
                }
                _pveInstanceUnlockTipsController = controllerArray[0];

                _pveInstanceUnlockTipsController.eventOnContinueButtonClick += OnUnlockUIContinueButtonClick;
                _pveInstanceUnlockTipsController.eventOnStayHereButtonClick += OnUnlockUIStayHereButtonClick;
            }

            // Passing "UpdateAllLevel" makes UpdateDynamicDataToViewImpl rebuild every level item
            // and subscribe their clicks, rather than refresh only the selected level.
            UpdateDynamicDataToView("UpdateAllLevel");

            //controller start work
            UnblockUIInput();

            PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
        }

        /// <summary>
        /// Redraws the screen from the player context for _currDifficult. param sets the scope:
        /// text containing "UpdateAllLevel" rebuilds the whole level list, and anything else
        /// refreshes only the selected level and its successor, which needs _currSelectedLevelId
        /// set. The method then shows the selected level's drops, marks the next unfinished level,
        /// fills the star reward boxes, may push the unlock tips layer and may launch a guide step.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            Debug.Log("UpdateDynamicDataToView");
            // Scroll views are enabled on every redraw; the guide step launched further down can
            // disable them again through its first callback.
            _pveInstanceLevelsUICtrl.EnableAllScrollView();

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);

            // The background key must be in _spriteDict. CollectAllSpriteForLoadDynamicRes adds
            // it, and the dictionary indexer throws KeyNotFoundException if it is absent.
            _pveInstanceLevelsUICtrl.SetBackGround(_spriteDict[playerInstanceInfo.ConfPveInstanceInfo.LevelsUIBackGround]);
            _pveInstanceLevelsUICtrl.SetInstanceName(playerInstanceInfo.ConfPveInstanceInfo.Name);
            _pveInstanceLevelsUICtrl.SetStrength(playerContext.strength, playerContext.strengthMax);
            _pveInstanceLevelsUICtrl.SetDiffcult(_currDifficult);
            _pveInstanceLevelsUICtrl.SetStarCount(playerDifficultInfo.StarNumCurr, playerDifficultInfo.StarNumMax);
            // The Hard and Hell tabs are updated only when the instance config lists that many
            // difficulties. A tab counts as locked when the first level of its difficulty is
            // locked. Example: a config with two difficulties updates the Hard tab and leaves the
            // Hell tab alone.
            if (playerInstanceInfo.ConfPveInstanceInfo.InstanceDifficultList.Count >= 2)
            {
                _pveInstanceLevelsUICtrl.SetDifficultHardTabLockState(playerInstanceInfo.GetDifficultInfo("InstanceDifficultType_Hard").LevelList[0].IsLock);
            }
            if (playerInstanceInfo.ConfPveInstanceInfo.InstanceDifficultList.Count >= 3)
            {
                _pveInstanceLevelsUICtrl.SetDifficultHellTabLockState(playerInstanceInfo.GetDifficultInfo("InstanceDifficultType_Hell").LevelList[0].IsLock);
            }

            // This is a substring test, so any param containing this text selects the full
            // rebuild.
            if (param.Contains("UpdateAllLevel"))
            {
                _pveInstanceLevelsUICtrl.UpdateLevels(playerDifficultInfo.LevelList, _spriteDict);

                foreach (PveInstanceLevelItemUIController itemUICtrl in _pveInstanceLevelsUICtrl.LevelCtrlList)
                {
                    itemUICtrl.EventOnLevelClick += OnUILevelClick;
                }
            }
            else
            {
                // Partial refresh: it covers the selected level and, when GetNextLevelById finds
                // one, the level after it.
                _pveInstanceLevelsUICtrl.UpdateSingleLevel(playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value));
                ClientPveLevelInfo nextLevelInfo = playerDifficultInfo.GetNextLevelById(_currSelectedLevelId.Value);

                if (nextLevelInfo != null)
                {
                    _pveInstanceLevelsUICtrl.UpdateSingleLevel(nextLevelInfo);
                }
            }

            // A null selection falls back to the last unlocked level of the current difficulty.
            if (_currSelectedLevelId == null)
            {
                _currSelectedLevelId = playerDifficultInfo.GetLastUnlockedLevel();
            }
            ClientPveLevelInfo levelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);
            List<SpriteInfo> bossDropItemIconSpriteInfos = new List<SpriteInfo>();
            // Each cached icon name becomes a loaded sprite. An empty name or one missing from
            // _spriteDict becomes a null entry, so the positions still line up with the name and
            // fragment lists.
            foreach (string icon in _bossDropItemIcon[levelInfo.LevelId])
            {
                SpriteInfo spriteInfo = null;
                if (!string.IsNullOrEmpty(icon) && _spriteDict.TryGetValue(icon, out spriteInfo))
                {
                    bossDropItemIconSpriteInfos.Add(spriteInfo);
                }
                else
                {
                    bossDropItemIconSpriteInfos.Add(null);
                }
            }
            _pveInstanceLevelsUICtrl.SetLevelSelected(levelInfo, _bossDropItemName[levelInfo.LevelId], bossDropItemIconSpriteInfos, _bossDropItemIsFragment[levelInfo.LevelId], param.Contains("UpdateAllLevel"), false);

            ClientPveInstanceDifficultInfo lastUnfinishDiffinfo;
            ClientPveLevelInfo lastUnfinishLevel;
            // The "new" sign goes on the player's next unfinished level only when that level is in
            // the difficulty on screen and is not completed.
            playerContext.GetLastUnFinishedLevelInfo(_instanceId, out lastUnfinishDiffinfo, out lastUnfinishLevel);
            if (lastUnfinishDiffinfo != null && lastUnfinishLevel != null && _currDifficult == lastUnfinishDiffinfo.diffcultType.ToString() && !lastUnfinishLevel.IsCompleted)
            {
                _pveInstanceLevelsUICtrl.SetNewSignPveLevel(lastUnfinishLevel);
            }

            // Each reward box is described by its item id and the star count it needs. The box
            // states are copied from playerDifficultInfo.boxState in their stored order.
            List<KeyValuePair<int, int>> boxItemList = new List<KeyValuePair<int, int>>();
            List<byte> boxStateList = new List<byte>();
            foreach (PveLevelListInfoReward reward in playerDifficultInfo.ConfPveLevelListInfo.Reward)
            {
                boxItemList.Add(new KeyValuePair<int, int>(reward.ItemId, (int)reward.StarNum));
            }
            foreach (byte boxState in playerDifficultInfo.boxState)
            {
                boxStateList.Add(boxState);
            }

            _pveInstanceLevelsUICtrl.SetDifficultyBoxInfo(boxItemList, boxStateList, playerDifficultInfo.StarNumMax);
            _pveInstanceLevelsUICtrl.RegBoxItemClickEvent(OnBoxItemClick);

            //显示下一个解锁提示UI层
            if (GameClient.instance.playerContext.ReadNextUnlockInstanceInfo() != -1)
            {
                SceneManager.instance.PushStack(_pveInstanceUnlockTipsLayer);
            }

            //激活强制对话
            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
            // This is the guide step for this screen's location that is flagged to start when the
            // UI loads. Its three callbacks disable the scroll views, block input and unblock
            // input.
            if (userGuideData != null && userGuideData.IsActivateByUILoading)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, () =>
                {
                    _pveInstanceLevelsUICtrl.DisableAllScrollView();
                },
                () =>
                {
                    BlockUIInput();
                }, () =>
                {
                    UnblockUIInput();
                });

                //强制对话结束后做的操作
                eventOnUserGuideEnd += () =>
                {
                    // Runs at most once, from OnUserGuideEnd, so the guide task is paused on the
                    // player's next interaction with this screen.
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }

        /// <summary>
        /// Requests both layers and subscribes OnLayerLoadFinished to each. Nothing is drawn until
        /// CheckLoadResComplete also sees the tips layer loaded.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);

            //load ui layer
            var scene = SceneManager.instance;
            _uiLayer = scene.FindOrCreateLayer("PveInstanceLevelsUI",
                ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PveInstanceLevelsUI") });
            _uiLayer.events += OnLayerLoadFinished;

            //load ui next unlock tips layer
            _pveInstanceUnlockTipsLayer = scene.FindOrCreateLayer("PveInstanceNextUnlockTips",
                ScreenLayerType.UI,
                new string[] { ResourcePathHelper.GetResPath("PveInstanceNextUnlockTips") });
            _pveInstanceUnlockTipsLayer.events += OnLayerLoadFinished;
        }

        /// <summary>
        /// Receives events from either layer. A layer's subscription is removed once it reports
        /// LoadOk while the task is not stopped. When CheckLoadResComplete finds everything loaded,
        /// it runs PreOnLoadResComplete and then OnLoadResComplete, in that order.
        /// </summary>
        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("PveInstanceLevelsTask::OnLayerLoadFinished");
            if ((layerName == _uiLayer.name) && (eventName == ScreenLayerEvent.LoadOk) && (state != TaskState.Stopped))
            {
                _uiLayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);

            if ((layerName == _pveInstanceUnlockTipsLayer.name) && (eventName == ScreenLayerEvent.LoadOk) && (state != TaskState.Stopped))
            {
                _pveInstanceUnlockTipsLayer.events -= OnLayerLoadFinished;
            }
            base.OnLayerLoadFinished(layerName, eventName, param);

            if (CheckLoadResComplete())
            {
                //all layers which are needed have been loaded, that we can use the following Finish code snippet
                PreOnLoadResComplete();

                OnLoadResComplete();
            }
        }

        protected override bool CheckLoadResComplete()
        {
            // Both conditions must hold: the tips layer is loaded and the base check passes.
            return _pveInstanceUnlockTipsLayer.isLoaded && base.CheckLoadResComplete();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            // Always true, so the task answers yes whenever the base loading flow asks whether to
            // reload dynamic resources.
            return true;
        }

        /// <summary>
        /// Reports that the cache needs updating as soon as the background sprite or any level
        /// picture of a configured difficulty is missing from _spriteDict. It returns false only
        /// when all of them are present. Example: with two configured difficulties, the Easy and
        /// Hard level pictures are checked.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);

            if (!_spriteDict.ContainsKey(playerInstanceInfo.ConfPveInstanceInfo.LevelsUIBackGround))
            {
                return true;
            }
            // i is the position in the configured difficulty list. Positions 0, 1 and 2 map to
            // Easy, Hard and Hell in that order.
            for (int i = 0; i < playerInstanceInfo.ConfPveInstanceInfo.InstanceDifficultList.Count; i++)
            {
                string difficultName = null;
                if (i == 0)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Easy.ToString();
                }
                else if (i == 1)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Hard.ToString();
                }
                else if (i == 2)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Hell.ToString();
                }

                ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(difficultName);
                foreach (ClientPveLevelInfo playerLevelInfo in playerDifficultInfo.LevelList)
                {
                    if (!_spriteDict.ContainsKey(playerLevelInfo.ConfPveLevelInfo.Picture))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the set of sprites to load: the instance background, every level picture of each
        /// configured difficulty, and every non-empty boss drop icon. Level pictures and icons are
        /// each added once. Boss icons are read from _bossDropItemIcon, so they are included only
        /// if UpdateDynamicDataCacheImpl has filled it first.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            spriteDict.Add(playerInstanceInfo.ConfPveInstanceInfo.LevelsUIBackGround, new SpriteInfo(playerInstanceInfo.ConfPveInstanceInfo.LevelsUIBackGround));

            for (int i = 0; i < playerInstanceInfo.ConfPveInstanceInfo.InstanceDifficultList.Count; i++)
            {
                string difficultName = null;
                if (i == 0)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Easy.ToString();
                }
                else if (i == 1)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Hard.ToString();
                }
                else if (i == 2)
                {
                    difficultName = InstanceDifficultType.InstanceDifficultType_Hell.ToString();
                }

                ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(difficultName);
                foreach (ClientPveLevelInfo playerLevelInfo in playerDifficultInfo.LevelList)
                {
                    if (!spriteDict.ContainsKey(playerLevelInfo.ConfPveLevelInfo.Picture))
                    {
                        spriteDict.Add(playerLevelInfo.ConfPveLevelInfo.Picture, new SpriteInfo(playerLevelInfo.ConfPveLevelInfo.Picture));
                    }
                }
            }

            foreach (var value in _bossDropItemIcon)
            {
                foreach (string icon in value.Value)
                {
                    // Empty names are left out, matching the null sprite slots the view code makes
                    // for them. ContainsKey avoids adding an icon twice when several levels drop
                    // the same item.
                    if (!string.IsNullOrEmpty(icon) && !spriteDict.ContainsKey(icon))
                    {
                        spriteDict.Add(icon, new SpriteInfo(icon));
                    }
                }
            }
        }

        /// <summary>
        /// The three tab handlers differ only in the difficulty name they pass to
        /// OnUIDifficultTabClick.
        /// </summary>
        private void OnUIDifficultEasyTabClick()
        {
            OnUIDifficultTabClick(InstanceDifficultType.InstanceDifficultType_Easy.ToString());
        }

        private void OnUIDifficultHardTabClick()
        {
            OnUIDifficultTabClick(InstanceDifficultType.InstanceDifficultType_Hard.ToString());
        }

        private void OnUIDifficultHellTabClick()
        {
            OnUIDifficultTabClick(InstanceDifficultType.InstanceDifficultType_Hell.ToString());
        }

        /// <summary>
        /// Opens PveInstanceLevelsBoxRewardUITask for the clicked box. It passes the box's item id,
        /// index, star requirement, its state cast to byte and the box controller itself, along
        /// with the current instance and difficulty.
        /// </summary>
        private void OnBoxItemClick(PveInstanceLevelsBoxItemController sender)
        {
            OnUserGuideEnd();

            //发起打开副本关卡宝箱奖励界面任务
            UITaskManager.Instance.StartUITask<PveInstanceLevelsBoxRewardUITask>(typeof(PveInstanceLevelsBoxRewardUITask).Name, (task) =>
                {
                    task.SetupForStart(sender.BoxItemId, _instanceId, _currDifficult, sender.BoxIndex, sender.StarNum, (byte)sender.BoxState,sender);
                });
        }

        /// <summary>
        /// Switches difficulty. It returns early when input is blocked, when the tab is already
        /// current, or when the instance has no info for that difficulty. A difficulty whose first
        /// level is locked shows its unlock tip (Hard or Hell text) and keeps the current tab.
        /// Otherwise it stops the controller's coroutines, selects the last unlocked level of the
        /// new difficulty and rebuilds every level.
        /// </summary>
        private void OnUIDifficultTabClick(string difficultName)
        {
            if (IsBlockUIInput)
            {
                return;
            }

            // The guide step advances even on a click of the tab already shown, because it runs
            // before that check.
            OnUserGuideEnd();
            if (_currDifficult == difficultName)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(difficultName);
            if (playerDifficultInfo == null)
            {
                return;
            }
            // Only the first level's lock state gates the whole difficulty. Names other than Hard
            // and Hell get no tip but still return.
            if (playerDifficultInfo.LevelList[0].IsLock)
            {
                if (difficultName == "InstanceDifficultType_Hard")
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficultyUnlockCondition_Hard", string.Empty).Value, 2);
                }
                else if (difficultName == "InstanceDifficultType_Hell")
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelDifficultyUnlockCondition_Hell", string.Empty).Value, 2);
                }
                return;
            }

            if (_currDifficult != difficultName)
            {
                // Stops the controller's running coroutines before the list is rebuilt for the new
                // difficulty.
                _pveInstanceLevelsUICtrl.StopAllCoroutines();

                _currDifficult = difficultName;
                _currSelectedLevelId = playerDifficultInfo.GetLastUnlockedLevel();
                UpdateDynamicDataToView("UpdateAllLevel");
            }
        }

        /// <summary>
        /// Single sweep. The checks run in order and the first failure stops: player level at least
        /// the sweep-one constant, the level completed before, at least one challenge left today
        /// (otherwise the refresh offer opens), and strength for one run (otherwise the strength
        /// offer opens). The sweep request is sent only when all pass.
        /// </summary>
        private void OnUISweepOneButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);

            //判断扫荡是否开启
            {
                // The player-level gate for any sweep. The tip formats the required level from the
                // same constant.
                if (!CheckSingleSweepCondition())
                {
                    TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_BjLevelNotEnough", "SweepCondCheck_BjLevelNotEnough(needLevel {0})").Value,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepOnePlayerLevel).Value), 2);
                    return;
                }
            }

            {
                // Sweeping needs an earlier completion. This check comes after the level gate, so
                // a low-level player sees the level tip first.
                if (!CheckSweepPveLevelIsFinished(playerLevelInfo))
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_PveLevelNotFinished", "SweepCondCheck_PveLevelNotFinished").Value, 2);
                    return;
                }
            }

            // Example: MaxChallengeCount 3 with CompletedCountToday 3 leaves 0, so the buy-back
            // window opens instead of the sweep.
            if (!CheckSweepChallengeCount(playerLevelInfo, 1))
            {
                ShowWindowForPveLevelsRefresh(playerInstanceInfo.InstanceId, playerDifficultInfo.diffcultType, playerLevelInfo.LevelId);
                return ;
            }

            // Example: strength 5 against a StrengthCost of 6 opens the strength offer.
            if (!CheckSweepStrength(playerLevelInfo, 1))
            {
                ShowWindowForStrengthRefresh();
                return;
            }

            BeginLevelSweepProcess(playerInstanceInfo, playerDifficultInfo, playerLevelInfo, 1);
        }

        /// <summary>
        /// Sweep of up to five runs. Besides the single-sweep checks, it requires
        /// CheckMultiSweepCondition, which adds a VIP gate. The run count is capped by the
        /// challenges left today, and the challenge and strength checks use that count.
        /// </summary>
        private void OnUISweepFiveButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CommonButton");

            OnUserGuideEnd();

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);

            //判断扫荡是否开启
            {
                if (!CheckSingleSweepCondition())
                {
                    TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_BjLevelNotEnough", "SweepCondCheck_BjLevelNotEnough(needLevel {0})").Value,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepOnePlayerLevel).Value), 2);
                    return;
                }
            }

            {
                // The VIP gate for multi sweep; its tip shows the VIP constant.
                if (!CheckMultiSweepCondition())
                {
                    TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_BjVipNotEnough", "SweepCondCheck_BjVipNotEnough(needLevel {0})").Value,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepTenVIPLevel).Value), 2);
                    return;
                }
            }

            // Example: MaxChallengeCount 10 with CompletedCountToday 7 gives Math.Min(5, 3) = 3
            // runs, and with 2 completed it gives 5.
            int multiSweepNum = Math.Min(5, (int)(playerLevelInfo.MaxChallengeCount - playerLevelInfo.CompletedCountToday));
            {
                if (!CheckMultiSweepCondition())
                {
                    TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_BjLevelNotEnough", "SweepCondCheck_BjLevelNotEnough(needLevel {0})").Value,
                        LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepOnePlayerLevel).Value), 2);
                    return;
                }
            }

            {
                if (!CheckSweepPveLevelIsFinished(playerLevelInfo))
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SweepCondCheck_PveLevelNotFinished", "SweepCondCheck_PveLevelNotFinished").Value, 2);
                    return;
                }
            }

            if (!CheckSweepChallengeCount(playerLevelInfo, multiSweepNum))
            {
                ShowWindowForPveLevelsRefresh(playerInstanceInfo.InstanceId, playerDifficultInfo.diffcultType, playerLevelInfo.LevelId);
                return;
            }

            if (!CheckSweepStrength(playerLevelInfo, multiSweepNum))
            {
                ShowWindowForStrengthRefresh();
                return;
            }

            BeginLevelSweepProcess(playerInstanceInfo, playerDifficultInfo, playerLevelInfo, multiSweepNum);
        }

        /// <summary>
        /// Continue on the unlock tips hides the tips layer, pauses this task and opens the
        /// instance list.
        /// </summary>
        private void OnUnlockUIContinueButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            //点击继续开启副本
            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);
            Pause();
            UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name, null);
        }

        /// <summary>
        /// Stay here clears the pending unlock notice in the player context and removes the tips
        /// layer, while this screen stays active.
        /// </summary>
        private void OnUnlockUIStayHereButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            //点击停留在当前副本，清空指定ID的副本的缓存
            GameClient.instance.playerContext.DeleteNextUnlockInstanceInfo();
            SceneManager.instance.RemoveFromStack(_pveInstanceUnlockTipsLayer);
        }

        /// <summary>
        /// True only when the VIP level reaches the sweep-ten VIP constant and bjLevel is at least
        /// the sweep-one level constant; the negated less-than is the same as &gt;=. Example: VIP 2
        /// against a constant of 3 fails regardless of bjLevel.
        /// </summary>
        private bool CheckMultiSweepCondition()
        {
            return GameClient.instance.playerContext.VIPLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepTenVIPLevel).Value &&
                   !(GameClient.instance.playerContext.bjLevel < LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepOnePlayerLevel).Value);
        }

        private bool CheckSingleSweepCondition()
        {
            // Example: bjLevel 20 against a constant of 25 fails and shows the level tip.
            return GameClient.instance.playerContext.bjLevel >= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InstanceSweepOnePlayerLevel).Value;
        }

        private bool CheckSweepPveLevelIsFinished(ClientPveLevelInfo levelInfo)
        {
            // Sweeping is allowed only on levels the player has already completed.
            return levelInfo.IsCompleted;
        }

        private bool CheckSweepStrength(ClientPveLevelInfo levelInfo, int num)
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            // Example: StrengthCost 6 with num 5 needs a strength of at least 30.
            return (playerContext.strength >= levelInfo.ConfPveLevelInfo.StrengthCost * num);
        }

        private bool CheckSweepChallengeCount(ClientPveLevelInfo levelInfo, int num)
        {
            // The challenges left today must cover num. Example: Max 5 with Completed 3 leaves 2,
            // enough for num 2 but not for 3.
            return (levelInfo.MaxChallengeCount - levelInfo.CompletedCountToday >= num);
        }

        /// <summary>
        /// Opens a tips window showing how many buy-backs of today's challenges remain and their
        /// cost. Confirming calls OnPveLevelRefreshConfirm, which reads both values again before
        /// sending a request.
        /// </summary>
        private void ShowWindowForPveLevelsRefresh(int instanceId, InstanceDifficultType difficulty, int levelId)
        {
            PlayerContext playerContext = GameClient.instance.playerContext;

            int releaseRefreshCount = playerContext.GetPveLevelReleaseRefreshCount(instanceId, difficulty, levelId);
            int refreshCost = playerContext.GetPveLevelRefreshCost(instanceId, difficulty, levelId);

            UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByPveLevelsRefresh(_instanceId, (uint)difficulty, levelId, releaseRefreshCount,refreshCost);
                    task.SetEventOnConfirm(OnPveLevelRefreshConfirm);
                });

        }

        /// <summary>
        /// Chooses between two offers. If the player holds any strength supply items, the window
        /// offers to use one, and confirming calls OnStrengthRefreshByItemConfirm. Otherwise it
        /// offers a gold purchase showing the configured supplement amount, the remaining purchase
        /// count and the cost, and confirming calls OnStrengthRefreshByGoldConfirm.
        /// </summary>
        private void ShowWindowForStrengthRefresh()
        {
            uint strengthSupplementItemNum = GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplyItemId).Value);
            if (strengthSupplementItemNum > 0)
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByStrengthSupplyByItem((int)strengthSupplementItemNum);
                    task.SetEventOnConfirm(OnStrengthRefreshByItemConfirm);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<TipsWindowUITask>(typeof(TipsWindowUITask).Name, (task) =>
                {
                    task.SetupForStartByStrengthRefresh(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplementNum).Value,
                        GameClient.instance.playerContext.GetReleaseStrengthSupplementCount(), GameClient.instance.playerContext.GetStrengthSupplementCost());
                    task.SetEventOnConfirm(OnStrengthRefreshByGoldConfirm);
                });
            }
        }

        /// <summary>
        /// Sends the sweep request for num runs. Input is blocked here. On the success path it
        /// stays blocked until the sweep box calls back. Inside the setup callback, strength, the
        /// remaining challenge count and the level item are redrawn first. Then the drops, the
        /// level name, this task's name and the server message go to SweepMsgBoxUITask. On failure,
        /// input is unblocked and the relogin or generic failure tip is shown.
        /// </summary>
        private void BeginLevelSweepProcess(ClientPveInstanceInfo instance, ClientPveInstanceDifficultInfo difficulty, ClientPveLevelInfo level, int num)
        {
            BlockUIInput();
            InstanceSweepReqNetTask instanceSweepReqTask = new InstanceSweepReqNetTask(instance.InstanceId, difficulty.diffcultType, level.LevelId, num);
            instanceSweepReqTask.onStop += task =>
            {
                var returnTask = (task as InstanceSweepReqNetTask);
                if (returnTask.isSuccess)
                {
                    UITaskManager.Instance.StartUITask<SweepMsgBoxUITask>(typeof(SweepMsgBoxUITask).Name, (newTask) =>
                        {
                            PlayerContext playerContext = GameClient.instance.playerContext;
                            _pveInstanceLevelsUICtrl.SetStrength(playerContext.strength, playerContext.strengthMax);
                            // Example: MaxChallengeCount 10 with CompletedCountToday 8 shows 2
                            // remaining.
                            _pveInstanceLevelsUICtrl.SetLevelRemainedChallengeCount((int)(level.MaxChallengeCount - level.CompletedCountToday));
                            _pveInstanceLevelsUICtrl.UpdateSingleLevel(level);

                            newTask.SetupForStartForPveBattle(returnTask.Msg.DropInfo, level.LevelName, name, () =>
                            {
                                // On the success path, the callback given to the sweep box is the
                                // only place input is unblocked.
                                UnblockUIInput();
                            }, returnTask.Msg);
                        });
                }
                else
                {
                    UnblockUIInput();

                    // isRelogin selects the relogin tip over the generic failure tip.
                    if (returnTask.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                    }
                }
            };

            instanceSweepReqTask.Start();
        }

        /// <summary>
        /// Delegates to DoStartPveBattleProcess, which does its own lookups of the instance,
        /// difficulty and selected level.
        /// </summary>
        private void OnUIPlayButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            OnUserGuideEnd();

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);

            DoStartPveBattleProcess();
        }

        /// <summary>
        /// Runs the checks before a battle, in order: enough strength for one run (otherwise the
        /// strength offer), challenges left (otherwise the buy-back offer), then the pre-battle
        /// story. Each failing check plays the button sound before opening its window; a run that
        /// passes plays the battle sound in StartPveBattleTask. It is also reached from a repeated
        /// level click through the controller callback.
        /// </summary>
        private void DoStartPveBattleProcess()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);

            if (playerContext.strength < playerLevelInfo.ConfPveLevelInfo.StrengthCost)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");

                ShowWindowForStrengthRefresh();
                return;
            }

            // The equality test treats zero challenges left as CompletedCountToday equal to
            // MaxChallengeCount.
            if (playerLevelInfo.CompletedCountToday == playerLevelInfo.MaxChallengeCount)
            {
                PMCommonUtility.PlaySoundWithID("CommonButton");

                ShowWindowForPveLevelsRefresh(playerInstanceInfo.InstanceId, playerDifficultInfo.diffcultType, playerLevelInfo.LevelId);
                return;
            }

            // The story shows once per level. The PlayerPrefs key built for this level and the
            // before-battle trigger reads 0 until the story ends, when it is set to 1. Example:
            // the first play of a level that has a story opens StoryBoardTask and starts the
            // battle from OnStoryEndEvent, and later plays go straight to battle.
            ConfBattleStory battleStory = (LogicDataHelper.ConfigDataLoader as Quaterex.ProjectM.ConfigDataLoader.ClientConfigDataLoader).GetBattleStoryWithLevelIdAndStoryType(_currSelectedLevelId.Value, StoryTriggerType.StoryTriggerType_BeforeBattle);
            string battleStoryPref = ClientDefine.GetStoryBoardPlayerPrefKey(_currSelectedLevelId.Value, StoryTriggerType.StoryTriggerType_BeforeBattle.ToString(), 0);
            // The default of 0 makes a missing key count as not yet seen.
            if (battleStory != null && PlayerPrefs.GetInt(battleStoryPref, 0) == 0)
            {
                StoryBoardTask storyTask = UITaskManager.Instance.StartUITask<StoryBoardTask>(typeof(StoryBoardTask).Name, (newTask) =>
                {
                    newTask.SetupForStart(battleStory.StoryBoardId);
                });

                storyTask.OnStoryEndEvent += () =>
                {
                    PlayerPrefs.SetInt(battleStoryPref, 1);
                    StartPveBattleTask(playerInstanceInfo, playerDifficultInfo, playerLevelInfo);
                };
            }
            else
            {
                StartPveBattleTask(playerInstanceInfo, playerDifficultInfo, playerLevelInfo);
            }
        }

        /// <summary>
        /// Pauses this screen and starts the battle task with the chosen instance, difficulty and
        /// level. The guide flag decides whether that is UserGuidePveBattleTask or PveBattleTask.
        /// </summary>
        private void StartPveBattleTask(ClientPveInstanceInfo _instance, ClientPveInstanceDifficultInfo _difficult, ClientPveLevelInfo _level)
        {
            PMCommonUtility.PlaySoundWithID("BattleButton");

            Pause();

            if (!_specialGuideBattleActive)
            {
                UITaskManager.Instance.StartUITask<PveBattleTask>(typeof(PveBattleTask).Name, (task) =>
                {
                    task.SetupForStart(_instance, _difficult, _level);
                });
            }
            else
            {
                UITaskManager.Instance.StartUITask<UserGuidePveBattleTask>(typeof(UserGuidePveBattleTask).Name, (task) =>
                {
                    task.SetupForStart(_instance, _difficult, _level);
                });
            }
        }

        /// <summary>
        /// Buys strength with gold. When no purchases remain today, it stops with a tip. When gold
        /// is short, it opens LackMoneyMsgBoxUITask with two callbacks: the first starts this
        /// screen again with the same instance, selected level, difficulty and return action, and
        /// the second pauses it. Otherwise it sends the request and redraws strength on success.
        /// </summary>
        private void OnStrengthRefreshByGoldConfirm()
        {
            // Example: a remaining count of 0 ends here with the max tip, before gold is compared.
            if (GameClient.instance.playerContext.GetReleaseStrengthSupplementCount() == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("StrengthRefreshCountMax", "StrengthRefreshCountMax").Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.goldMoney < GameClient.instance.playerContext.GetStrengthSupplementCost())
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                    {
                        task.SetupForStart(() =>
                        {
                            UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (pveInstanceLevelsTask) =>
                                {
                                    // The fifth SetupForStart argument is left at its default of
                                    // null in this restart.
                                    pveInstanceLevelsTask.SetupForStart(_instanceId, _currSelectedLevelId, _currDifficult, _returnAction);
                                });
                        }, () =>
                        {
                            Pause();
                        });
                    });
                return;
            }

            BlockUIInput();
            StrengthEnergySupplementReqNetTask task1 = new StrengthEnergySupplementReqNetTask(true, false);
            task1.onStop += task =>
            {
                // Unblocking comes first in the callback, so input is restored whatever the
                // outcome.
                UnblockUIInput();
                var task2 = (task as StrengthEnergySupplementReqNetTask);
                if (task2.isSuccess)
                {
                    PlayerContext playerContext = GameClient.instance.playerContext;
                    _pveInstanceLevelsUICtrl.SetStrength(playerContext.strength, playerContext.strengthMax);
                }
                else if (task2.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };

            task1.Start();
        }

        /// <summary>
        /// Uses one strength supply item. On success it redraws the strength display, and input is
        /// unblocked as soon as the request finishes.
        /// </summary>
        private void OnStrengthRefreshByItemConfirm()
        {
            ClientItemInfo itemInfo = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_StrengthSupplyItemId).Value);

            BlockUIInput();
            ItemUseNetTask task1 = new ItemUseNetTask(itemInfo, 1, 0);
            task1.onStop += task =>
            {
                UnblockUIInput();
                var task2 = (task as ItemUseNetTask);
                if (task2.isSuccess)
                {
                    PlayerContext playerContext = GameClient.instance.playerContext;
                    _pveInstanceLevelsUICtrl.SetStrength(playerContext.strength, playerContext.strengthMax);

                }
                else if (task2.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };

            task1.Start();
        }

        /// <summary>
        /// The same flow as the strength item handler but with the energy supply item id. On
        /// success it also redraws the strength display.
        /// </summary>
        private void OnEnergyRefreshByItemConfirm()
        {
            ClientItemInfo itemInfo = GameClient.instance.playerContext.GetItemInfoById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_EnergySupplyItemId).Value);

            BlockUIInput();
            ItemUseNetTask task1 = new ItemUseNetTask(itemInfo, 1, 0);
            task1.onStop += task =>
            {
                UnblockUIInput();
                var task2 = (task as ItemUseNetTask);
                if (task2.isSuccess)
                {
                    PlayerContext playerContext = GameClient.instance.playerContext;
                    _pveInstanceLevelsUICtrl.SetStrength(playerContext.strength, playerContext.strengthMax);

                }
                else if (task2.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };

            task1.Start();
        }

        /// <summary>
        /// Buys back today's challenges for the selected level. When no buy-backs remain, it stops
        /// with a tip. When gold is below refreshCost, it opens the same lack-of-money flow as the
        /// strength purchase. Otherwise it sends the request, and on success the remaining count
        /// and level item are redrawn from playerLevelInfo, the object fetched before the request.
        /// </summary>
        private void OnPveLevelRefreshConfirm()
        {
            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(_currSelectedLevelId.Value);

            int releaseRefreshCount = GameClient.instance.playerContext.GetPveLevelReleaseRefreshCount(_instanceId,playerDifficultInfo.diffcultType,_currSelectedLevelId.Value);
            int refreshCost = GameClient.instance.playerContext.GetPveLevelRefreshCost(_instanceId,playerDifficultInfo.diffcultType,_currSelectedLevelId.Value);
            if (releaseRefreshCount == 0)
            {
                TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelsRefreshCountMax", "PveLevelsRefreshCountMax").Value, 2);
                return;
            }

            if (GameClient.instance.playerContext.goldMoney < refreshCost)
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                {
                    task.SetupForStart(() =>
                    {
                        UITaskManager.Instance.StartUITask<PveInstanceLevelsTask>(typeof(PveInstanceLevelsTask).Name, (pveInstanceLevelsTask) =>
                        {
                            pveInstanceLevelsTask.SetupForStart(_instanceId, _currSelectedLevelId, _currDifficult, _returnAction);
                        });
                    }, () =>
                    {
                        Pause();
                    });
                });
                return;
            }

            BlockUIInput();
            InstanceChallengeRefreshReqNetTask task1 = new InstanceChallengeRefreshReqNetTask(_instanceId, (uint)playerDifficultInfo.diffcultType, _currSelectedLevelId.Value);
            task1.onStop += task =>
            {
                UnblockUIInput();
                var task2 = (task as InstanceChallengeRefreshReqNetTask);
                if (task2.isSuccess)
                {
                    _pveInstanceLevelsUICtrl.SetLevelRemainedChallengeCount((int)(playerLevelInfo.MaxChallengeCount - playerLevelInfo.CompletedCountToday));
                    _pveInstanceLevelsUICtrl.UpdateSingleLevel(playerLevelInfo);
                }
                else if (task2.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
                }
            };

            task1.Start();
        }

        /// <summary>
        /// Goes to the main scene. The guide step advances before the state check, and nothing else
        /// happens unless the task is Running.
        /// </summary>
        protected override void OnUIMainUIButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();

            if (this.state != TaskState.Running)
            {
                return;
            }

            Pause();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
        }

        /// <summary>
        /// Handles the return button. Without a special return name, it pauses and runs
        /// _returnAction, or opens PveInstanceTask when that is null. With "ReturnToBookUI", it
        /// fetches gallery data first, and the pause happens only after a successful response.
        /// </summary>
        private void OnUIReturnButtonClick()
        {
            if (IsBlockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("CancelButton");

            OnUserGuideEnd();
            if (_specialReturnActoin == null)
            {
                Pause();
                if (_returnAction != null)
                {
                    _returnAction();
                }
                else
                {
                    UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name, null);
                }
            }
            else
            {
                switch (_specialReturnActoin)
                {
                    case "ReturnToBookUI":
                        ReturnToBookUI();
                        break;

                    default: break;
                }
            }
        }

        /// <summary>
        /// Fetches gallery data. On success it pauses this screen and opens BookUITask with the
        /// returned cards, kongfu and equips. On failure it unblocks input and shows a tip, leaving
        /// the player on this screen.
        /// </summary>
        private void ReturnToBookUI()
        {
            BlockUIInput();
            GalleryInfoReqNetTask task1 = new GalleryInfoReqNetTask();
            task1.onStop += task =>
           {
               UnblockUIInput();

               var returnTask = (task as GalleryInfoReqNetTask);
               if (returnTask.isSuccess)
               {
                   Pause();
                   UITaskManager.Instance.StartUITask<BookUITask>(typeof(BookUITask).Name, (bookUITask) =>
                   {
                      bookUITask.SetupForStartForOldUIState(returnTask.Msg.Cards,returnTask.Msg.Kongfu,returnTask.Msg.Equips);
                   });
               }
               else if (returnTask.isRelogin)
               {
                   TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin", string.Empty).Value, 2);
               }
               else
               {
                   TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", string.Empty).Value, 2);
               }
           };

            task1.Start();
        }

        /// <summary>
        /// Handles a level click. A locked level shows its unlock condition, naming the level just
        /// before it in LevelList. A click on the level already selected blocks input and hands the
        /// controller a callback that runs the battle checks and then unblocks input. Each unlocked
        /// click then stores levelId as the selection and shows the level with its boss drops.
        /// </summary>
        private void OnUILevelClick(int levelId)
        {
            if (IsBlockUIInput)
            {
                return;
            }

            PMCommonUtility.PlaySoundWithID("PageButton");

            OnUserGuideEnd();

            PlayerContext playerContext = GameClient.instance.playerContext;
            ClientPveInstanceInfo playerInstanceInfo = GameClient.instance.playerContext.GetInstanceInfoById(_instanceId);
            ClientPveInstanceDifficultInfo playerDifficultInfo = playerInstanceInfo.GetDifficultInfo(_currDifficult);
            ClientPveLevelInfo playerLevelInfo = playerDifficultInfo.GetLevelById(levelId);

            if (playerLevelInfo.IsLock)
            {
                ClientPveLevelInfo lastLevelInfo = playerDifficultInfo.LevelList[playerDifficultInfo.LevelList.IndexOf(playerLevelInfo) - 1];
                TipsBoxTask.Show(string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("PveLevelUnlockCondition", string.Empty).Value, lastLevelInfo.LevelName), 2);
                return;
            }

            // The same icon-to-sprite conversion as in UpdateDynamicDataToViewImpl, keeping null
            // in place for missing icons so the lists stay aligned.
            List<SpriteInfo> bossDropItemIconSpriteInfos = new List<SpriteInfo>();
            foreach (string icon in _bossDropItemIcon[levelId])
            {
                SpriteInfo spriteInfo = null;
                if (!string.IsNullOrEmpty(icon) && _spriteDict.TryGetValue(icon, out spriteInfo))
                {
                    bossDropItemIconSpriteInfos.Add(spriteInfo);
                }
                else
                {
                    bossDropItemIconSpriteInfos.Add(null);
                }
            }

            if (_currSelectedLevelId == levelId)
            {
                BlockUIInput();
                _pveInstanceLevelsUICtrl.SetLevelSelected(playerLevelInfo, _bossDropItemName[levelId], bossDropItemIconSpriteInfos, _bossDropItemIsFragment[levelId], false, true, () =>
                    {
                        DoStartPveBattleProcess();

                        UnblockUIInput();
                    }
                );
            }

            // The selection is stored on the repeated click as well.
            _currSelectedLevelId = levelId;
            _pveInstanceLevelsUICtrl.SetLevelSelected(playerLevelInfo, _bossDropItemName[levelId], bossDropItemIconSpriteInfos, _bossDropItemIsFragment[levelId], false, true);
        }

        /// <summary>
        /// Called near the start of most handlers to advance the user guide. A guide parameter
        /// naming one of the three special battles sets _specialGuideBattleActive, and nothing in
        /// this class sets it back to false. Any pending eventOnUserGuideEnd handler runs once and
        /// is cleared. If the guide for this screen's location is set to activate on UI clicks, the
        /// next step is launched with input block and unblock callbacks, and a new handler that
        /// pauses UserGuideUITask is registered for the next interaction.
        /// </summary>
        protected override void OnUserGuideEnd()
        {
            string userGuideParam = UserGuideUITask.GetUserGuideParamInfo();
            switch (userGuideParam)
            {
                case "TriggerSpecialBattle1":
                case "TriggerSpecialBattle2":
                case "TriggerSpecialBattle3":
                    _specialGuideBattleActive = true;
                    break;
            }

            if (eventOnUserGuideEnd != null)
            {
                eventOnUserGuideEnd();
                eventOnUserGuideEnd = null;
            }

            ConfUserGuideData userGuideData = UserGuideUITask.QueryUserGuide(UserGuideUITask.GetLocationByUITaskName(typeof(PveInstanceLevelsTask).Name));
            if (userGuideData != null && userGuideData.IsActivateByUIClicked)
            {
                UserGuideUITask.LaunchUserGuide(userGuideData, null, () =>
                {
                    BlockUIInput();
                }, () =>
                {
                    UnblockUIInput();
                });

                //强制对话结束后做的操作
                eventOnUserGuideEnd += () =>
                {
                    UITaskManager.Instance.PauseUITask("UserGuideUITask");
                };
            }
        }
    }
}
