///邮件列表界面逻辑代码
using UnityEngine;
using System;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Shows the mail list, redraws it when the player context reports a mail state change, and
    /// opens a mail's detail after fetching it from the server.
    /// </summary>
    class MailListUITask : UITaskBase
    {
        bool IsWaitingForPVCTaskFinish { get { return boc; } }
        protected MailListUIController _mailListUiCtrl
        {
            get { return _uiCtrl as MailListUIController; }
            set { _uiCtrl = value; }
        }

        public MailListUITask()
            : base(typeof(MailListUITask).Name)
        {
        }

        protected override bool OnStart()
        {
            Debug.Log("MailListUITask::OnStart");
            return base.OnStart();
        }

        /// <summary>
        /// Hides the list and removes the state-update subscription so a stopped task is no longer
        /// redrawn. _mailListUiCtrl is dereferenced here, so the controller must have been found on
        /// load.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("MailListUITask::OnStop");
            _mailListUiCtrl.ShowMailListUI(false);
            GameClient.instance.playerContext.EventOnMailStateUpdate -= OnMailStateUpdate;
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("MailListUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("MailListUITask::OnPause");
            base.OnPause();
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("MailListUITask::OnLoadResComplete");
            if(_mailListUiCtrl == null)
            {
                // The controller lookup and close handler subscription happen only on the first
                // load, so the handler is attached a single time.
                MailListUIController[] tmpUIController = _uiLayer.GetComponentsInChildren<MailListUIController>(true);
                if (tmpUIController.Length == 0)
                {
                    throw new Exception("MailListUIController can not find");
                }
                _mailListUiCtrl = tmpUIController[0];
                _mailListUiCtrl.EventOnButtonCloseClick += OnButtonCloseClick;
            }

            _mailListUiCtrl.ShowMailListUI(true);
            // Subscribed on every resource load, removing any earlier subscription first so
            // reloads (IsNeedReloadDynamicRes returns true) keep a single handler.
            GameClient.instance.playerContext.EventOnMailStateUpdate -= OnMailStateUpdate;
            GameClient.instance.playerContext.EventOnMailStateUpdate += OnMailStateUpdate;
            
            //Push栈
            if(SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                // Pushed only when the layer is not already on the stack, so a reload does not add
                // it twice.
                SceneManager.instance.PushStack(_uiLayer);
            }
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager tmpSceneMgr = SceneManager.instance;
            _uiLayer = tmpSceneMgr.FindOrCreateLayer("MailListUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("MailListUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("MailListUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            // False because the controller rebuilds the list itself in UpdateMailListUI; no cache
            // is kept here.
            return false;
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _mailListUiCtrl.UpdateMailListUI();
            // Each view update adds OnMailListItemClick to the event of every item controller
            // present after UpdateMailListUI.
            foreach(var tmpItemCtrl in _mailListUiCtrl.itemList)
            {
                tmpItemCtrl.EventOnMailListItemClick += OnMailListItemClick;
            }
        }

        protected void OnButtonCloseClick()
        {
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Stop();
        }

        protected void OnMailListItemClick(MailListItemController _itemCtrl)
        {
            // Clicks are dropped while a wait is pending or when the task is not Running. Input
            // stays blocked until the detail request ends; onStop unblocks before checking the
            // result.
            if (IsWaitingForPVCTaskFinish || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("PageButton");
            BlockUIInput();
            MailDetailInfoReqNetTask tmpTask = new MailDetailInfoReqNetTask();
            tmpTask.onStop += (Task task) =>
            {
                UnblockUIInput();
                MailDetailInfoReqNetTask returnTask = task as MailDetailInfoReqNetTask;
                if (returnTask.isSuccess)
                {
                    // The detail screen is started without stopping this task.
                    UITaskManager.Instance.StartUITask<MailDetailInfoUITask>(typeof(MailDetailInfoUITask).Name,
                    (mailDetailTask) =>
                    {
                        mailDetailTask.SetupForStart(returnTask.Msg.MailInfo);
                    });
                    //将未读邮件状态转化为已读
                    if (!GameClient.instance.playerContext.MailBriefInfoDic[_itemCtrl.MailInstanceId].IsRead && returnTask.Msg.MailInfo.IsRead)
                    {
                        GameClient.instance.playerContext.UpdateMailReadState(returnTask.Msg.MailInfo);
                        UpdateDynamicDataToView(String.Empty);
                    }
                }
                else if (returnTask.isRelogin)
                {
                    TipsBoxTask.Show
                    (
                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value,
                        TipsBoxTask.Option.All
                    );
                }
                else
                {
                    TipsBoxTask.Show
                    (
                        LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value,
                        TipsBoxTask.Option.All
                    );
                }
            };
            // Must be set before Start, because StartNetWorking sends MailInstanceId with the
            // request.
            tmpTask.MailInstanceId = _itemCtrl.MailInstanceId;
            tmpTask.Start();
        }

        //邮件状态
        public void OnMailStateUpdate()
        {
            // Handler for the player context's mail state event, subscribed in OnLoadResComplete;
            // it redraws the whole list.
            UpdateDynamicDataToView(String.Empty);
        }
    }

    /// <summary>
    /// Requests the brief mail list. Its ack handler takes no message, so any ack counts as success
    /// and stops the task.
    /// </summary>
    class MailBriefInfoListReqNetTask : NetworkTransactionTask
    {
        public MailBriefInfoListReqNetTask()
            : base(typeof(MailBriefInfoListReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()   
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMailBriefInfoAck += OnMailBriefInfoAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMailBriefInfoAck -= OnMailBriefInfoAck;
            base.UnregisterNetworkEvent();
        }
        
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMailBriefListReq();
        }

        private void OnMailBriefInfoAck()
        {
            isSuccess = true;
            Stop();
        }
    }
}
