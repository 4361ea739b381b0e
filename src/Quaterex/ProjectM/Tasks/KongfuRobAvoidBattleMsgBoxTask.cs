/*
 * Shows a message box where the player confirms paying, by item or by gold, to avoid kongfu rob
 * fights. SetupForStart stores the payment mode and a callback before the box opens. The cache
 * step reads the current and needed amounts for that mode, and the view step passes the current
 * amount to the UI controller. On confirm the box checks gold, blocks input and runs a
 * KongfuRobAvoidingFightReqNetTask. Its stop handler unblocks input, then either calls the
 * callback and pauses the box, or shows a failure tip; cancel just pauses the box.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Tasks
{
    public class KongfuRobAvoidBattleMsgBoxTask : UITaskBase
    {
        private int _currItemOrGoldNum;
        private int _needItemOrGoldNum;
        private Action _onGetAvoidBattleTime;
        /// <summary>
        /// Expected values are "CostByItem" and "CostByGold"; any other value, including null,
        /// zeroes both amounts and leaves the view untouched.
        /// </summary>
        private string _mode;
        
        public KongfuRobAvoidBattleMsgBoxTask()
            : base(typeof(KongfuRobAvoidBattleMsgBoxTask).Name)
        {

        }

        public void SetupForStart(string mode, Action onGetAvoidBattleTime)
        {
            _mode = mode;
            _onGetAvoidBattleTime = onGetAvoidBattleTime;
        }

        override protected void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager rScene = SceneManager.instance;

            _uiLayer = rScene.FindOrCreateLayer("AvoidBattleMsgBoxPrefab", ScreenLayerType.UI, new string[] { ResourcePathHelper.GetResPath("AvoidBattleMsgBoxPrefab") });
            _uiLayer.events += OnLayerLoadFinished;     // uiLayer.LoadRes()调用后, 一定时间会回调本函数加载完成
        }

        override protected void ClearDynamicRes()
        {
        }

        override protected void UpdateDynamicDataCacheImpl()
        {
            switch(_mode)
            {
                case "CostByItem":
                    // Item mode counts the player's copies of the item whose id comes from a
                    // config constant, and always needs exactly one.
                    _currItemOrGoldNum = (int)GameClient.instance.playerContext.GetItemCountById(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KongfuRobAvoidFightItemCost).Value);
                    _needItemOrGoldNum = 1;
                    break;
                case "CostByGold":
                    _currItemOrGoldNum = GameClient.instance.playerContext.goldMoney;
                    // Gold mode compares the player's gold with a configured price; that price is
                    // what the confirm handler checks against.
                    _needItemOrGoldNum = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KongfuRobAvoidFightGoldCost).Value;
                    break;
                default:
                    _currItemOrGoldNum = 0;
                    _needItemOrGoldNum = 0;
                    break;
            }
        }

        override protected void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
        }

        override protected void OnLoadResComplete()
        {
            Debug.Log("KongfuRobAvoidBattleMsgBoxTask::OnLoadResComplete");
            SceneManager rScene = SceneManager.instance;
            rScene.PushStack(_uiLayer); // 该界面会常驻

            // 截获事件
            if (null == _baseController)
            {
                KongfuRobAvoidBattleMsgBoxUIController[] arrController = _uiLayer.GetComponentsInChildren<KongfuRobAvoidBattleMsgBoxUIController>(true);
                if (0 == arrController.Length)
                {
                    throw new Exception("KongfuRobAvoidBattleMsgBoxUIController can not find");
                }
                _baseController = arrController[0];
                _baseController.eventOnCancelButtonClick += OnCancelButtonClick;
                _baseController.eventOnConfirmButtonClick += OnConfirmButtonClick;
            }
            UpdateDynamicDataToView();
            UnblockUIInput();
        }

        override protected void UpdateDynamicDataToViewImpl(string param = "")
        {
            // The controller receives only the current amount; _needItemOrGoldNum is never shown
            // here.
            ClearDynamicRes();
            switch (_mode)
            {
                case "CostByItem":
                    _baseController.SetMsgBoxInfoByItem(_currItemOrGoldNum);
                    break;
                case "CostByGold":
                    _baseController.SetMsgBoxInfoByGold(_currItemOrGoldNum);
                    break;
                default:
                    break;
            }
        }

        override protected bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        override protected bool IsNeedUpdateDynamicDataCache()
        {
            return true;
        }

        #region Layer事件处理
        /// <summary>
        /// Backed by the base _uiCtrl field; the getter returns null when that field holds a
        /// different controller type.
        /// </summary>
        private KongfuRobAvoidBattleMsgBoxUIController _baseController
        {
            get { return _uiCtrl as KongfuRobAvoidBattleMsgBoxUIController; }

            set { _uiCtrl = value; }
        }


        private void OnCancelButtonClick() //取消按钮的处理
        {
            // Clicks that arrive while the task is not running are ignored.
            if (TaskState.Running != state)
            {
                return;
            }
            if (boc) return;
            PMCommonUtility.PlaySoundWithID("CancelButton");

            Pause();
        }

        //确认按钮的处理
        private void OnConfirmButtonClick()
        {
            if (TaskState.Running != state)
            {
                return;
            }
            if (boc)
                return;
            PMCommonUtility.PlaySoundWithID("CommonButton");

            switch (_mode)
            {
                case "CostByItem":
                    // Item mode does no local check; a shortage is left to the server's result.
                    break;
                case "CostByGold":
                    // Uses live gold rather than the cached amount, so gold spent since the last
                    // cache refresh is still caught. For example, with 50 gold and a price of 100,
                    // the tip is shown and no request is sent.
                    if (GameClient.instance.playerContext.goldMoney < _needItemOrGoldNum)
                    {
                        TipsBoxTask.Show("元宝不足, 不能进行操作, 后面要替换为统一对话框", 2);
                        return;
                    }
                    break;
                default:
                    break;
            }
            // Input stays blocked until the request task stops; the onStop handler unblocks it on
            // every outcome.
            BlockUIInput();

            KongfuRobAvoidingFightReqNetTask task = new KongfuRobAvoidingFightReqNetTask();

            task.onStop += (Task iTask) =>
            {
                UnblockUIInput();
                KongfuRobAvoidingFightReqNetTask currTask = iTask as KongfuRobAvoidingFightReqNetTask;
                // Success calls the optional callback before pausing the box; a relogin failure
                // and any other failure each show a different string-table tip while the box stays
                // open.
                if (currTask.isSuccess)
                {
                    if (null != _onGetAvoidBattleTime)
                    {
                        _onGetAvoidBattleTime();
                    }
                    Pause();
                }
                else if (currTask.isRelogin)
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value, 2);
                }
                else
                {
                    TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value, 2);
                }
            };

            task.Start();

        }
        #endregion
    }
}
