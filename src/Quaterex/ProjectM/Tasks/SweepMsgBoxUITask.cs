/*
 * Shows the result box after a sweep, either a PVE level sweep or a kongfu rob sweep, and then
 * sends the player on to the next screen. One of the two setup methods must run before Start. Each
 * setup fills the list for its mode, sets _mode, and finds the lowest starting and highest ending
 * player level across all rounds. Loading brings up two layers, the sweep result and a level-up
 * dialog, and the view is filled once the level-up layer and the base check both pass. On confirm
 * the task either stops, or swaps to the level-up dialog, whose buttons stop it or open the main
 * scene; after the sweep animation it may instead open the mystery merchant notice.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    public class SweepMsgBoxUITask : UITaskBase
    {
        /// <summary>
        /// When this flag is true, every button and animation handler below returns at once without
        /// acting.
        /// </summary>
        bool bIsInvokeKongfuRobOverController { get { return boc; } }
        /// <summary>
        /// Created in StartLoadLayerRes together with the result layer, pushed only when the sweep
        /// raised the player's level, and destroyed in OnStop.
        /// </summary>
        private QuaterexScreenLayer _levelUpDlgLayer = null;
        /// <summary>
        /// Found in OnLoadResComplete and set to null in OnStop, so the next load searches the
        /// layer again.
        /// </summary>
        private ExpressLevelUpUIController _levelUpDlgController = null;



        private string _levelName;
        private string _enemyName;
        private string _srcTaskName; // 此次扫荡的入口Task的类名称
        /// <summary>
        /// Either "PveBattle" or "KongfuRob", set by the matching setup method; it picks which list
        /// the sprite collection and the view read, and any other value makes both do nothing.
        /// </summary>
        private string _mode;

        /// <summary>
        /// _oldPlayerLevel is the lowest starting level and _newPlayerLevel the highest ending
        /// level over all rounds; OnConfirmButtonClick compares the two to decide whether the
        /// level-up dialog is needed.
        /// </summary>
        private int _oldPlayerLevel = 0;
        private int _newPlayerLevel = 0;

        /// <summary>
        /// Invoked from both OnStop and OnPause.
        /// </summary>
        private System.Action _onTaskEndAction = null;

        /// <summary>
        /// _fightInfoList feeds PveBattle mode; _robInfoList and _fragmentNameList feed KongfuRob
        /// mode, and the two rob lists are kept index-aligned.
        /// </summary>
        private List<ProFightDropInfo> _fightInfoList = new List<ProFightDropInfo>();
        private List<string> _fragmentNameList = new List<string>();
        private List<KognfuContinueRobPVPFightAck.RobResultInfo> _robInfoList = new List<KognfuContinueRobPVPFightAck.RobResultInfo>();

        /// <summary>
        /// Typed view of the base _uiCtrl; it reads null until OnLoadResComplete assigns the
        /// controller found in the layer.
        /// </summary>
        protected SweepMsgUIController _baseController
        {
            get { return _uiCtrl as SweepMsgUIController; }
            set { _uiCtrl = value; }
        }

        /// <summary>
        /// When set, its mystery merchant leave time decides whether the notice task opens after
        /// the sweep animation.
        /// </summary>
        private InstanceSeepAck _instanceSeepAck = null;

		public SweepMsgBoxUITask() : base(typeof(SweepMsgBoxUITask).Name)
        {
            
        }

        public void SetupForStartForPveBattle(
            List<ProFightDropInfo> fightInfoList,
            string levelName, 
            string srcTaskName,
            System.Action onTaskEndAction = null,
            InstanceSeepAck instanceSeepAck = null)
        {
            // The rounds are copied into the field list, so later changes to the caller's list do
            // not reach the view.
            _fightInfoList.Clear();
            _fightInfoList.AddRange(fightInfoList);
            _levelName = levelName;
            _srcTaskName = srcTaskName;
            _mode = "PveBattle";
            // A null argument keeps any ack stored by an earlier setup on this task.
            if (instanceSeepAck != null)
                _instanceSeepAck = instanceSeepAck;

            // Example: rounds going 10→11, 11→11 and 11→12 give old 10 and new 12. An empty list
            // leaves int.MaxValue and 0.
            int minOldPlayerLevel = int.MaxValue;
            int maxNewPlayerLevel = 0;
            foreach (var item in fightInfoList)
            {
                if (item.OrgPlayerLevel < minOldPlayerLevel)
                    minOldPlayerLevel = item.OrgPlayerLevel;
                if (item.NewPlayerLevel > maxNewPlayerLevel)
                    maxNewPlayerLevel = item.NewPlayerLevel;
            }
            _oldPlayerLevel = minOldPlayerLevel;
            _newPlayerLevel = maxNewPlayerLevel;

            _onTaskEndAction = onTaskEndAction;
        }

        public void SetupForStartForKongfuRob(
            List<KognfuContinueRobPVPFightAck.RobResultInfo> robInfoList,
            string enemyName,
            string srcTaskName,
            System.Action onTaskEndAction = null)
        {
            _robInfoList.Clear();
			_robInfoList.AddRange (robInfoList);
            // Rebuilt below with exactly one entry per rob round.
            _fragmentNameList.Clear();
            _enemyName = enemyName;
            _srcTaskName = srcTaskName;
            _mode = "KongfuRob";

            // Same level scan as the PVE setup, but it reads each round's DropInfo.
            int minOldPlayerLevel = int.MaxValue;
            int maxNewPlayerLevel = 0;
            foreach (var item in robInfoList)
            {
                if (item.DropInfo.OrgPlayerLevel < minOldPlayerLevel)
                    minOldPlayerLevel = item.DropInfo.OrgPlayerLevel;
                if (item.DropInfo.NewPlayerLevel > maxNewPlayerLevel)
                    maxNewPlayerLevel = item.DropInfo.NewPlayerLevel;
            }
            _oldPlayerLevel = minOldPlayerLevel;
            _newPlayerLevel = maxNewPlayerLevel;

            _onTaskEndAction = onTaskEndAction;

            foreach (var item in robInfoList)
            {
                // A zero fragment count adds null, so entry i of the name list still matches round
                // i of the rob list; otherwise the name comes from the kongfu config for the
                // fragment id.
                if (item.KongfuFragment.Num == 0)
                    _fragmentNameList.Add(null);
                else
                {
                    ConfKongfu kongfuConf = LogicDataHelper.ConfigDataLoader.GetKongfuInfo(item.KongfuFragment.Id);
                    _fragmentNameList.Add(kongfuConf.Name);
                }
            }
        }

        protected override void OnStop()
        {
            if (_levelUpDlgController != null)
            {
                // The context is cleared and the reference dropped, so a restarted task looks the
                // controller up again in OnLoadResComplete.
                _levelUpDlgController.ClearContext();
                _levelUpDlgController = null;
            }
            SceneManager sceneMgr = SceneManager.instance;
            // The level-up layer is destroyed, so the next start has to create it again through
            // FindOrCreateLayer.
            sceneMgr.DestroyLayer(_levelUpDlgLayer);

            if (_onTaskEndAction != null)
                _onTaskEndAction();

            base.OnStop();
        }

        protected override void OnPause()
        {
            SceneManager sceneMgr = SceneManager.instance;
            // Pausing only takes the level-up layer off the stack without destroying it, but it
            // still runs the end callback.
            sceneMgr.RemoveFromStack(_levelUpDlgLayer);

            if (_onTaskEndAction != null)
                _onTaskEndAction();

            base.OnPause();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager sceneMgr = SceneManager.instance;
            // Both layers report to the same handler, which tells them apart by layer name.
            _uiLayer = sceneMgr.FindOrCreateLayer("PveInstanceLeveSweepResultUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("PveInstanceLeveSweepResultUI") });
            _uiLayer.events += OnLayerLoadFinished;

            _levelUpDlgLayer = sceneMgr.FindOrCreateLayer("ExpressLevelUpUI", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("ExpressLevelUpUI") });
            _levelUpDlgLayer.events += OnLayerLoadFinished;
        }

        protected override void UpdateDynamicDataCacheImpl()
        {
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            // Each icon name is added once: the key check keeps out duplicates and empty names are
            // skipped.
            switch (_mode)
            {
            case "PveBattle":
                // PVE mode loads the icon of every drop item in every round.
                foreach (var item in _fightInfoList)
                {
                    foreach (var dropItem in item.ItemDrop)
                    {
                        string iconName = null;
                        string qualityName = null;
                        bool isRequireQuality = false;

                        PlayerContext.GetDetailFromDropItemInfo(dropItem, out iconName, out qualityName, ref isRequireQuality);
                        if (!String.IsNullOrEmpty(iconName) && !spriteDict.ContainsKey(iconName))
                            spriteDict.Add(iconName, new SpriteInfo(iconName));
                    }
                }
                break;
            case "KongfuRob":
                foreach (var item in _robInfoList)
                {
                    // Rob mode shows only the random drop at RandomDropChooseIndex, so only that
                    // icon is loaded; rounds with no random drop add nothing here.
                    if (item.DropInfo.RandomDrop != null && item.DropInfo.RandomDrop.Count > 0)
                    {
                        string iconName = null;
                        string qualityName = null;
                        bool isRequireQuality = false;

                        PlayerContext.GetDetailFromDropItemInfo(item.DropInfo.RandomDrop[item.RandomDropChooseIndex], out iconName, out qualityName, ref isRequireQuality);
                        if (!String.IsNullOrEmpty(iconName) && !spriteDict.ContainsKey(iconName))
                            spriteDict.Add(iconName, new SpriteInfo(iconName));
                    }
                    // The fragment icon is needed only when the round actually awarded fragments.
                    if (item.KongfuFragment.Num > 0)
                    {
                        string iconName = null;
                        string qualityName = null;
                        bool isRequireQuality = false;

                        PlayerContext.GetDetailFromDropItemInfo(item.KongfuFragment, out iconName, out qualityName, ref isRequireQuality);
                        if (!String.IsNullOrEmpty(iconName) && !spriteDict.ContainsKey(iconName))
                            spriteDict.Add(iconName, new SpriteInfo(iconName));
                    }
                }
                break;
            default:
                break;
            };
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("SweepMsgBoxUITask::OnLoadResComplete");

            SceneManager sceneMgr = SceneManager.instance;
            // The result layer goes on the stack now; the level-up layer waits until confirm finds
            // a level gain.
            sceneMgr.PushStack(_uiLayer);

            // find ui controller
            if (_baseController == null)
            {
                // Lookup and event subscription run only while _baseController is null, so a
                // reload does not attach the handlers twice.
                var array = _uiLayer.GetComponentsInChildren<SweepMsgUIController>(true);
                if (array.Length == 0)
                    throw new System.Exception("SweepMsgUIController can not find");
                _baseController = array[0];
                _baseController.SweepMsgTimesBox.eventOnConfirmButtonClick += OnConfirmButtonClick;
                _baseController.SweepMsgTimesBox.eventOnSweepAnimationCallBack += SweepMsgTimesBox_eventOnSweepAnimationCallBack;
            }

            if (_levelUpDlgController == null)
            {
                // Looked up but not subscribed here; its button events are attached in
                // OnConfirmButtonClick, depending on what the dialog shows.
                var array = _levelUpDlgLayer.GetComponentsInChildren<ExpressLevelUpUIController>(true);
                if (array.Length == 0)
                    throw new System.Exception("ExpressLevelUpUIController can not find");
                _levelUpDlgController = array[0];
            }

            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            // Each layer unsubscribes once its own load succeeds, unless the task has stopped;
            // completion is rechecked on every event, so whichever event arrives when
            // CheckLoadResComplete passes triggers OnLoadResComplete.
            if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                if (this.state != TaskState.Stopped)
                    _uiLayer.events -= OnLayerLoadFinished;
            }

            if (layerName == _levelUpDlgLayer.name && eventName == ScreenLayerEvent.LoadOk)
            {
                if (this.state != TaskState.Stopped)
                    _levelUpDlgLayer.events -= OnLayerLoadFinished;
            }

            if (CheckLoadResComplete())
            {
                OnLoadResComplete();
            }
        }

        protected override bool CheckLoadResComplete()
        {
            // Adds the level-up layer to whatever the base class waits for.
            return _levelUpDlgLayer.isLoaded && base.CheckLoadResComplete();
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // In every mode the list is reset for multiple sweeps first and the sweep effect
            // starts last; the mode only picks the title, the name line and which round data fills
            // the items.
            _baseController.InitMsgForMultiSweep();
            SweepMsgTimesBoxUIController sweepMsgTimesBoxCtrl = _baseController.SweepMsgTimesBox;
            switch (_mode)
            {
                case "PveBattle":
                {
                    sweepMsgTimesBoxCtrl.SetTitleInfoForPveBattleSweep();
                    sweepMsgTimesBoxCtrl.SetSweepLevelName(_levelName);
                    sweepMsgTimesBoxCtrl.UpdateSweepUIItemByPveBattleInfo(_fightInfoList, _spriteDict);
                }
                break;
                case "KongfuRob":
                {
                    sweepMsgTimesBoxCtrl.SetTitleInfoForKongfuRobSweep();
                    sweepMsgTimesBoxCtrl.SetSweepLevelName(_enemyName);
                    // The rob view also takes the fragment names and relies on their index match
                    // with _robInfoList.
                    sweepMsgTimesBoxCtrl.UpdateSweepUIItemByKongfuRobInfo(_robInfoList, _spriteDict, _fragmentNameList);
                }
                break;
                default:
                    break;
            };
			
            sweepMsgTimesBoxCtrl.StartSweepEffect();
            return;
        }

        private void OnConfirmButtonClick()
        {
            // 已经处理结束就不处理了
            if (this.state != TaskState.Running)
                return;

            if (bIsInvokeKongfuRobOverController)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            // Any running scroll movement is halted before the task stops or swaps layers.
            _baseController.SweepMsgTimesBox.StopScrollViewMoveProcess();

            // 没有升级
            if (_oldPlayerLevel == _newPlayerLevel)
            {
                this.Stop();
                return;
            }

            // 升级了
            if (_newPlayerLevel > _oldPlayerLevel)
            {
                var sceneManager = SceneManager.instance;
                // The result layer leaves the stack and the level-up dialog takes its place.
                sceneManager.RemoveFromStack(_uiLayer);
                sceneManager.PushStack(_levelUpDlgLayer);

                // The unlock lookup uses the player context's current bjLevel, not
                // _newPlayerLevel; the first map entry whose NeedLevel equals it and that has a
                // function name wins.
                var confMainSceneUIFunctionMap = LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirementMap();
                _levelUpDlgController.ShowExpressLevelUpUI(_oldPlayerLevel, _newPlayerLevel);
                foreach(var kvPair in confMainSceneUIFunctionMap)
                {
                    if (GameClient.instance.playerContext.bjLevel == kvPair.Value.NeedLevel && !string.IsNullOrEmpty(kvPair.Value.FunctionName))
                    {
                        // When an unlock is shown, only the main-scene button is hooked and the
                        // method returns, so the dialog's confirm handler is not attached in that
                        // case.
                        _levelUpDlgController.ShowNewSystemOpenUI(GameClient.instance.playerContext.bjLevel, kvPair.Value.FunctionName, true);
                        _levelUpDlgController.EventOnMainSceneButtonClick += OnUIMainUIButtonClick;
                        return;
                    }
                }
                // With no unlock at this level, the dialog's confirm button just stops the task.
                _levelUpDlgController.EventOnConfirmButtonClick += OnLevelUpDlgConfirmButtonClick;
            }
            else
            {
                // Reached only when the highest new level is below the lowest old level.
                throw new System.Exception(string.Format("Sweep Level data error: newPlayerLevel = {0}, oldPlayerLevel={1}", _newPlayerLevel, _oldPlayerLevel));
            }
        }

        private void SweepMsgTimesBox_eventOnSweepAnimationCallBack()
        {
            if (this.state != TaskState.Running)
                return;

            if (bIsInvokeKongfuRobOverController)
                return;

            // MysteryBussinessmanLeaveTime is read as DateTime ticks. The notice opens only when
            // an ack was stored, that time is still later than the server's current time, and no
            // level was gained; after a level gain the level-up dialog handles the next step
            // instead.
            if (_instanceSeepAck != null && new DateTime(_instanceSeepAck.MysteryBussinessmanLeaveTime) > GameClient.instance.playerContext.CurrentServerTime)
            {
                if (_newPlayerLevel == _oldPlayerLevel)
                {
                    // The task stops first, then the notice task starts with the name of the
                    // source task.
                    Stop();
                    UITaskManager.Instance.StartUITask<MysteryBussinessmanNotifyUITask>(typeof(MysteryBussinessmanNotifyUITask).Name, (returnUITask) => 
                    {
                        returnUITask.SetupForStart(_srcTaskName);
                    });
                }
            }
        }

        protected override void OnUIMainUIButtonClick()
        {
            // 已经处理结束就不处理了
            if (this.state != TaskState.Running)
                return;

            if (bIsInvokeKongfuRobOverController)
                return;

            // The task that opened the sweep is paused before this task stops and the main scene
            // starts.
            UITaskManager.Instance.PauseUITask(_srcTaskName);

            // Unsubscribing keeps later use of the dialog controller from calling back into this
            // task.
            _levelUpDlgController.EventOnMainSceneButtonClick -= OnUIMainUIButtonClick;
            PMCommonUtility.PlaySoundWithID("CancelButton");
            OnUserGuideEnd();
            this.Stop();
            UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name);
        }

        private void OnLevelUpDlgConfirmButtonClick()
        {
            // 已经处理结束就不处理了
            if (this.state != TaskState.Running)
                return;

            if (bIsInvokeKongfuRobOverController)
                return;

            // Unsubscribed before stopping, for the same reason as the main-scene handler.
            _levelUpDlgController.EventOnConfirmButtonClick -= OnLevelUpDlgConfirmButtonClick;
            this.Stop();
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }


    }
}
