/*
 * Keeps one registry of UI tasks by name, starts, resumes, pauses and stops them, and closes tasks
 * whose group conflicts with the one being started. The constructor maps each task's type name to
 * a group. Before a task launches, CloseAllConfilctTask stops or drops registered tasks from the
 * other exclusive groups, while tasks in the two common groups survive. LaunchTask picks Start or
 * Resume from the task's state and hooks onStop, so that OnUITaskStop removes a stopped task from
 * the registry. Static helpers send a dropped item, a config item or a gold check to the matching
 * detail or message-box task through the shared Instance, and a separate dictionary holds per-name
 * data that nothing here clears.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    public class UITaskManager
    {
        /// <summary>
        /// Common and CommonIncludeLogin tasks never close other tasks, and GroupOutOfBattle or
        /// GroupInBattle never close them; GroupLogin closes Common tasks but keeps
        /// CommonIncludeLogin ones. Each of the three Group values closes tasks of the other two.
        /// </summary>
        public enum UITaskGroupID
        {
            CommonIncludeLogin,
            Common,
            GroupLogin,
            GroupOutOfBattle,
            GroupInBattle
        }
        
        static UITaskManager _instance;
        /// <summary>
        /// Created on first read and reused afterwards; the static helpers below reach the registry
        /// through it.
        /// </summary>
        public static UITaskManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UITaskManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Group of each known task, keyed by the bare Type.Name without namespace; a name missing
        /// here makes CloseAllConfilctTask log an error and close nothing.
        /// </summary>
        Dictionary<string, UITaskGroupID> _taskRelationDict = new Dictionary<string, UITaskGroupID>();
        /// <summary>
        /// Live tasks keyed by the name the caller passes; entries are added on start and removed
        /// when a task stops, fails to launch or is dropped as a conflict.
        /// </summary>
        Dictionary<string, Task> _UITaskDict = new Dictionary<string, Task>();
        /// <summary>
        /// Arbitrary per-name data set through SetUITaskGlobalData; this class never removes
        /// entries, so values persist across a task's stop and restart.
        /// </summary>
        Dictionary<string, object> _taskGlobalDataDict = new Dictionary<string, object>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so registering the same type
        /// twice fails here. Battle tasks are GroupInBattle while their result screens are
        /// GroupOutOfBattle, so opening a result screen stops the running battle task.
        /// </summary>
        public UITaskManager()
        {
            _taskRelationDict.Add(typeof(LoginTask).Name, UITaskGroupID.GroupLogin);
            _taskRelationDict.Add(typeof(LoadingUITask).Name, UITaskGroupID.CommonIncludeLogin);
            _taskRelationDict.Add(typeof(ReloginTask).Name, UITaskGroupID.CommonIncludeLogin);
            _taskRelationDict.Add(typeof(TipsBoxTask).Name, UITaskGroupID.CommonIncludeLogin);
            _taskRelationDict.Add(typeof(TipsWindowUITask).Name, UITaskGroupID.CommonIncludeLogin);
            _taskRelationDict.Add(typeof(GetItemUITask).Name, UITaskGroupID.Common);
            _taskRelationDict.Add(typeof(UserGuideUITask).Name, UITaskGroupID.Common);
            _taskRelationDict.Add(typeof(StoryBoardTask).Name, UITaskGroupID.Common);
            _taskRelationDict.Add(typeof(InfoListUITask).Name, UITaskGroupID.Common);
            _taskRelationDict.Add(typeof(CardSelectUITask).Name, UITaskGroupID.Common);

            _taskRelationDict.Add(typeof(MainSceneUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(AnnouncementUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(DailyTaskBonusBoxRewardUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(SignInUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(GameActivityUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(TimeLimitedGachaScoreRewardUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(BattleTeamUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(CardListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(CardInfoUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(LookForDropUITask).Name, UITaskGroupID.GroupOutOfBattle);

            _taskRelationDict.Add(typeof(EquipListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(EquipKongfuDetailUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(EquipEnhanceReformUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuReformEnhanceUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(ItemInfoUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(DecomposeUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(MailListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(MailDetailInfoUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(SettingsUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(BookUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(ItemListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(OpeningUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(TreasureHuntUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(SFExpressageUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(AdventureUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(AdventureBonusBoxRewardUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(ShopListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(ChatLogUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(DaoChangUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(MultiSelectBoxTask).Name, UITaskGroupID.GroupOutOfBattle);

            _taskRelationDict.Add(typeof(GuildListAndCreateUITak).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(GuildDetailInfoUITak).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(GuildPrayUITask).Name, UITaskGroupID.GroupOutOfBattle);
            
            _taskRelationDict.Add(typeof(MallUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(LackMoneyMsgBoxUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(RechargeUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(MallItemGiftListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(GiftPreviewUITask).Name, UITaskGroupID.GroupOutOfBattle);

            // PVE
            _taskRelationDict.Add(typeof(PveInstanceTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PveInstanceLevelsTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(SimpleFunctionalDlgUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PveInstanceLevelsBoxRewardUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(SweepMsgBoxUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PVEEventUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(ChuangWangBaoZangUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(JuXianZhuangWeiRenUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(MysteryBussinessmanNotifyUITask).Name, UITaskGroupID.GroupOutOfBattle);

            // PVP
            _taskRelationDict.Add(typeof(PvpArenaUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PvpArenaRelplayListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PvpRankUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PvpRewardCheckUITask).Name, UITaskGroupID.GroupOutOfBattle);

            _taskRelationDict.Add(typeof(KongfuRobUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobAvoidBattleMsgBoxTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobDlgReplayListUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobOpponentSelectTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobOpponentSelectBoxRewardUITask).Name, UITaskGroupID.GroupOutOfBattle);

            //战斗相关:
            //1. battle
            _taskRelationDict.Add(typeof(PveBattleTask).Name, UITaskGroupID.GroupInBattle);
            _taskRelationDict.Add(typeof(PvpBattleTask).Name, UITaskGroupID.GroupInBattle);
            _taskRelationDict.Add(typeof(PvpBattleKongfuRobTask).Name, UITaskGroupID.GroupInBattle);
            
            //2. result
            _taskRelationDict.Add(typeof(PveBattleResultTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PvpBattleResultTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(PvpBattleReplayResultUITask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobBattleResultTask).Name, UITaskGroupID.GroupOutOfBattle);
            _taskRelationDict.Add(typeof(KongfuRobReplayResultUITask).Name, UITaskGroupID.GroupOutOfBattle);

            _taskRelationDict.Add(typeof(DemoPvpBattleTask).Name, UITaskGroupID.GroupInBattle);

            _taskRelationDict.Add(typeof(UserGuidePveBattleTask).Name, UITaskGroupID.GroupInBattle);
        }

        /// <summary>
        /// The task is registered before it is prepared, so a repeat call during preparation reuses
        /// the same instance. If preparation fails, onPrepareFail runs and the entry stays
        /// registered for a later call to reuse.
        /// </summary>
        public void StartUITaskWithPrepare<TaskType>(string taskName, Action<UITaskBase> onPrepareOk, Action onPrepareFail, Action<TaskType> setupForLaunch = null)
            where TaskType : UITaskBase, new()
        {
            TaskType targetTask = null;
            if (_UITaskDict.ContainsKey(taskName))
            {
                targetTask = _UITaskDict[taskName] as TaskType;
            }
            else
            {
                targetTask = new TaskType();
                _UITaskDict[taskName] = targetTask;
            }

            // Conflicting tasks are closed only after PrepareForStart reports success, so the
            // current screens remain until the new one is ready. onPrepareOk receives the task
            // before it is launched.
            targetTask.PrepareForStart(() =>
            {
                onPrepareOk(targetTask);
                CloseAllConfilctTask(taskName);
                if (!LaunchTask(targetTask, setupForLaunch))
                {
                    _UITaskDict.Remove(targetTask.name);
                }
            }, onPrepareFail);
        }

        /// <summary>
        /// Conflicts are closed before the registry is read. A registered task that can't be
        /// launched is removed and replaced by a fresh instance, and the method throws only if that
        /// fresh one also fails to launch.
        /// </summary>
        public TaskType StartUITask<TaskType>(string taskName, Action<TaskType> setupForLaunch = null) where TaskType : Task, new()
        {
            CloseAllConfilctTask(taskName);
            if (_UITaskDict.ContainsKey(taskName))
            {
                var task = _UITaskDict[taskName] as TaskType;
                // Reusing a Running task returns it without calling setupForLaunch; a Paused task
                // gets setupForLaunch and is then resumed.
                if (LaunchTask(task, setupForLaunch))
                {
                    return task;
                }
                else
                {
                    _UITaskDict.Remove(task.name);
                }
            }
            var newTask = new TaskType();
            if (LaunchTask(newTask, setupForLaunch))
            {
                // A new task is registered only after a successful launch, so a failed Start
                // leaves no entry behind when the exception is thrown.
                _UITaskDict[taskName] = newTask;
            }
            else
            {
                throw new Exception("fail to start task " + typeof(TaskType) + " " + taskName);
            }
            return newTask;
        }

        /// <summary>
        /// Only a Running task is paused; an unknown name or any other state is ignored. The task
        /// stays registered, so a later StartUITask resumes the same instance.
        /// </summary>
        public void PauseUITask(string taskName)
        {
            if (_UITaskDict.ContainsKey(taskName))
            {
                var task = _UITaskDict[taskName];
                if (task.state == TaskState.Running)
                {
                    task.Pause();
                }
            }
        }

        /// <summary>
        /// Only a Running task is stopped, and a Paused one is left as it is. Removal from the
        /// registry happens in OnUITaskStop when the task raises onStop.
        /// </summary>
        public void StopUITask(string taskName)
        {
            if (_UITaskDict.ContainsKey(taskName))
            {
                var task = _UITaskDict[taskName];
                if (task.state == TaskState.Running)
                {
                    task.Stop();
                }
            }
        }

        /// <summary>
        /// Returns the registered base Task, or null for an unknown name; callers cast it to the
        /// concrete type themselves.
        /// </summary>
        public Task GetUITask(string name)
        {
            if (_UITaskDict.ContainsKey(name))
            {
                Task task = _UITaskDict[name];
                return task;
            }
            return null;
        }

        public void InitLoadingUI()
        {
            ShowLoading(true);
        }

        /// <summary>
        /// Hiding pauses the loading task instead of stopping it, so the next show takes
        /// LaunchTask's Paused branch and resumes the same instance. LoadingUITask is
        /// CommonIncludeLogin, so showing it closes no other task.
        /// </summary>
        public void ShowLoading(bool isShow)
        {
            if (isShow)
            {
                StartUITask<LoadingUITask>(typeof(LoadingUITask).Name);
            }
            else
            {
                PauseUITask(typeof(LoadingUITask).Name);
            }
        }
        //-------------------------------------------private-----------------------------------------------------
        private void CloseAllConfilctTask(string taskName)
        {
            UITaskGroupID taskGroupID;
            // Example: starting PveBattleTask (GroupInBattle) while MainSceneUITask, LoadingUITask
            // and GetItemUITask are registered stops only MainSceneUITask. Starting LoginTask
            // instead stops MainSceneUITask and GetItemUITask and keeps LoadingUITask.
            if (_taskRelationDict.TryGetValue(taskName, out taskGroupID))
            {
                // Starting a Common or CommonIncludeLogin task closes nothing and also skips the
                // asset unload below.
                if (taskGroupID != UITaskGroupID.Common && taskGroupID != UITaskGroupID.CommonIncludeLogin)
                {
                    // Candidates are collected first because Stop can lead to OnUITaskStop
                    // removing entries, and changing a Dictionary while enumerating it throws
                    // InvalidOperationException.
                    List<Task> taskList = new List<Task>();
                    foreach (var task in _UITaskDict)
                    {
                        UITaskGroupID taskID;
                        // Registered tasks whose names have no group are never closed.
                        if (_taskRelationDict.TryGetValue(task.Key, out taskID))
                        {
                            switch (taskGroupID)
                            {
                                case UITaskGroupID.GroupLogin:
                                    if (taskID != UITaskGroupID.CommonIncludeLogin && taskID != taskGroupID)
                                    {
                                        taskList.Add(task.Value);
                                    }
                                    break;
                                case UITaskGroupID.GroupOutOfBattle:
                                case UITaskGroupID.GroupInBattle:
                                    if (taskID != UITaskGroupID.Common && taskID != UITaskGroupID.CommonIncludeLogin && taskID != taskGroupID)
                                    {
                                        taskList.Add(task.Value);
                                    }
                                    break;
                            }
                        }
                    }
                    for (int i = 0; i < taskList.Count; ++i)
                    {
                        var task = taskList[i];
                        // Paused or Running tasks are stopped and leave the registry through
                        // OnUITaskStop; a task in any other state is removed directly without
                        // being stopped.
                        if (task.state == TaskState.Paused || task.state == TaskState.Running)
                        {
                            UnityEngine.Debug.Log("CloseAllConfilctTask task:" + task.name);
                            task.Stop();
                        }
                        else
                        {
                            _UITaskDict.Remove(task.name);
                        }
                    }
                    // Runs once for every exclusive start, even when no task was closed.
                    Quaterex.ProjectM.Core.ResourceManager.instance.UnloadUnusedAsset();
                }
            }
            else
            {
                UnityEngine.Debug.LogError(string.Format("{0} not in UITaskManager", taskName));
            }
        }

        /// <summary>
        /// Returns whether the task ends up started, resumed or already running. An Init task is
        /// started, a Paused one is resumed, and a Running one counts as success without calling
        /// setupForLaunch. Any other state logs a warning and returns false.
        /// </summary>
        private bool LaunchTask<TaskType>(TaskType task, Action<TaskType> setupForLaunch) where TaskType : Task
        {
            if (task.state == TaskState.Init)
            {
                UnityEngine.Debug.Log("UITaskManager::LaunchTask start " + task.name);
                if (setupForLaunch != null)
                {
                    // setupForLaunch runs before Start, so the task is configured by the time it
                    // begins.
                    setupForLaunch(task);
                }
                // The onStop handler is attached only on the Init path, so resuming a paused task
                // doesn't subscribe it a second time.
                task.onStop += OnUITaskStop;
                return task.Start();
            }
            else
            {
                if (task.state == TaskState.Paused)
                {
                    UnityEngine.Debug.Log("UITaskManager::LaunchTask Resume " + task.name);
                    if (setupForLaunch != null)
                    {
                        setupForLaunch(task);
                    }
                    return task.Resume();
                }
                else if (task.state == TaskState.Running)
                {
                    UnityEngine.Debug.Log("UITaskManager::LaunchTask already Runing " + task.name);
                    return true;
                }
                UnityEngine.Debug.LogWarning("UITaskManager::LaunchTask fail " + task.name);
                return false;
            }
        }

        /// <summary>
        /// Removes by task.name, so the entry is removed only when that name equals the key the
        /// task was registered under.
        /// </summary>
        private void OnUITaskStop(Task task)
        {
            UnityEngine.Debug.Log("UITaskManager::OnUITaskStop " + task.name);
            if (_UITaskDict.ContainsKey(task.name))
            {
                _UITaskDict.Remove(task.name);
            }
        }


        /// 显示并创建物品详情任务
        /// <param name="cardReturnActicon">方便界面返回</param>

        public static void ShowProDropItem(Quaterex.ProjectM.Protocol.ProDropItemInfo proDropitemInfo, 
            Action cardReturnActicon = null, string returnTask = null, Action beforeGoCard = null)
        {
			UnityEngine.Debug.Log("UITaskManager::ShowProDropItem");
			// A null drop item only logs an error; no task is opened.
			if (proDropitemInfo == null)
			{
				UnityEngine.Debug.LogError("ShowProDropItem Error: DropItemInfo is Null");
				return;
			}
			// Type is cast to ItemType, and unlisted types fall to default and open nothing. Cards
			// and card fragments share CardInfoUITask, kongfu, equipment and their fragments share
			// EquipKongfuDetailUITask, and plain items go through ShowConfItem with Num cast to
			// int.
			switch ((Quaterex.ProjectM.Config.ItemType)proDropitemInfo.Type)
			{
				case Quaterex.ProjectM.Config.ItemType.ItemType_Card:
				case Quaterex.ProjectM.Config.ItemType.ItemType_CardFragment:
                    // beforeGoCard runs before the card task starts, and so before conflicting
                    // tasks are closed; the kongfu and equip branches use neither it nor
                    // cardReturnActicon.
                    if (beforeGoCard != null)
                        beforeGoCard();
					// Config data is looked up before the task starts, so the setup delegate
					// captures the already loaded info.
					var cardInfo = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetCardInfo(proDropitemInfo.Id);
					Instance.StartUITask<CardInfoUITask>(typeof(CardInfoUITask).Name,
						delegate (CardInfoUITask task) {
							task.SetupOnStart(cardInfo, string.Empty, cardReturnActicon);
					});
					break;
				case Quaterex.ProjectM.Config.ItemType.ItemType_Kongfu:
				case Quaterex.ProjectM.Config.ItemType.ItemType_KongfuFragment:
					var kongIngfo = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetKongfuInfo(proDropitemInfo.Id);
					Instance.StartUITask<EquipKongfuDetailUITask>(
						typeof(EquipKongfuDetailUITask).Name,
						delegate (EquipKongfuDetailUITask task) {
							task.SetupForStart(kongIngfo, string.Empty);
						});
					break;
				case Quaterex.ProjectM.Config.ItemType.ItemType_Equip:
				case Quaterex.ProjectM.Config.ItemType.ItemType_EquipFragment:
					var equipInfo = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetEquipInfo(proDropitemInfo.Id);
					Instance.StartUITask<EquipKongfuDetailUITask>(
						typeof(EquipKongfuDetailUITask).Name,
						delegate (EquipKongfuDetailUITask task) {
							task.SetupForStart(equipInfo, string.Empty);
						});

					break;
				case Quaterex.ProjectM.Config.ItemType.ItemType_Item:
					var itemInfo = Quaterex.ProjectM.LogicData.LogicDataHelper.ConfigDataLoader.GetItemInfo(proDropitemInfo.Id);
					ShowConfItem(itemInfo, (int)proDropitemInfo.Num, returnTask, cardReturnActicon, beforeGoCard);
					break;
				default:
					break;
			}
		}

        /// <summary>
        /// Multi-select boxes open MultiSelectBoxTask with a ClientItemInfo count of 1 whatever num
        /// is, and returnTask isn't passed there. Other items open ItemInfoUITask with num and
        /// returnTask. Both tasks are GroupOutOfBattle, so either start stops any in-battle task.
        /// itemInfo is dereferenced at once, so it must not be null.
        /// </summary>
        public static void ShowConfItem(Quaterex.ProjectM.Config.ConfItem itemInfo, int num, string returnTask = null,
            Action cardReturnActicon = null, Action beforeGoCard = null)
        {
            if (itemInfo.UseFunId == Quaterex.ProjectM.Config.ItemUseFunctionType.ItemUseFunctionType_MultiSelectBox)
            {
                Quaterex.ProjectM.ClientLogicData.ClientItemInfo clientItemInfo = new ClientLogicData.ClientItemInfo(itemInfo.ID, 1);
                Instance.StartUITask<MultiSelectBoxTask>(typeof(MultiSelectBoxTask).Name, delegate(MultiSelectBoxTask newTask)
                {
                    newTask.SetupForStart(clientItemInfo, 1, true, cardReturnActicon:cardReturnActicon, beforeGoCard: beforeGoCard);
                });
            }
            else
            {
                Instance.StartUITask<ItemInfoUITask>(typeof(ItemInfoUITask).Name,
                    delegate (ItemInfoUITask task)
                    {
                        task.SetupForStart(itemInfo, num, returnTask);
                    });
            }
        }

        /// <summary>
        /// Returns true when the player's gold is at least needGold: with 100 gold, needing 100
        /// gives true and needing 101 gives false. Otherwise it opens LackMoneyMsgBoxUITask,
        /// passing returnActionFromRechageUI and a callback that pauses uiTask, and returns false.
        /// When that callback runs is decided by the message box.
        /// </summary>
        public static bool CheckGold(int needGold, UITaskBase uiTask, Action returnActionFromRechageUI)
        {
            if (Quaterex.ProjectM.Core.GameClient.instance.playerContext.goldMoney < needGold)
            {
                UITaskManager.Instance.StartUITask<LackMoneyMsgBoxUITask>(typeof(LackMoneyMsgBoxUITask).Name, (task) =>
                {
                    task.SetupForStart(returnActionFromRechageUI, ()=> 
                    {
                        uiTask.Pause();
                    });
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overwrites any earlier value stored under the same name.
        /// </summary>
        public void SetUITaskGlobalData(string taskName, object dataObj)
        {
            _taskGlobalDataDict[taskName] = dataObj;
        }
        /// <summary>
        /// Returns null when no value has been set; callers cast the object themselves.
        /// </summary>
        public object GetTaskGlobalData(string taskName)
        {
            object dataObj;
            _taskGlobalDataDict.TryGetValue(taskName, out dataObj);
            return dataObj;
        }
    }
}
