///邮件详细信息界面逻辑代码
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Shows one mail's full content and attachments, with buttons to close, go back to the mail
    /// list, claim attachments or jump to the mall. SetupForStart must supply the detail before
    /// resources load, since sprite collection, the view and the button handler all read it.
    /// </summary>
    class MailDetailInfoUITask : UITaskBase
    {
        /// <summary>
        /// Read-only in this class; the button handler ignores clicks while it is true.
        /// </summary>
        bool IsWaitingForPVCTaskFinish { get { return boc; } }
        protected MailDetailInfoUIController _mailDetailUiCtrl
        {
            get { return _uiCtrl as MailDetailInfoUIController; }
            set { _uiCtrl = value; }
        }
        /// <summary>
        /// Mail detail taken from the server ack by MailListUITask; it is not copied or refreshed
        /// here.
        /// </summary>
        protected ProMailDetailInfo _mailDetailInfo { get; set; }

        public MailDetailInfoUITask()
            : base(typeof(MailDetailInfoUITask).Name)
        {
        }

        /// <summary>
        /// Only stores the detail; a null value would make CollectAllSpriteForLoadDynamicRes throw
        /// when it reads Attachment.
        /// </summary>
        public void SetupForStart(ProMailDetailInfo _detailInfo)
        {
            _mailDetailInfo = _detailInfo;
        }

        protected override bool OnStart()
        {
            Debug.Log("MailDetailInfoUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("MailDetailInfoUITask::OnStop");
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("MailDetailInfoUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("MailDetailInfoUITask::OnPause");
            base.OnPause();
        }

        /// <summary>
        /// Collects one sprite for each attachment whose details PlayerContext can resolve;
        /// attachments it cannot resolve get no sprite. Assigning through the indexer, unlike Add,
        /// tolerates two attachments that share an icon path.
        /// </summary>
        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            if(_mailDetailInfo.Attachment != null && _mailDetailInfo.Attachment.Count > 0)
            {
                foreach(ProDropItemInfo tmpDropItem in _mailDetailInfo.Attachment)
                {
                    string tmpSpritePath = null;
                    string tmpName = null;
                    // Passed by ref, so it has to be initialized first; the returned name and
                    // fragment flag are not used here, only the sprite path.
                    bool tmpIsFragment = false;
                    if (PlayerContext.GetDetailFromDropItemInfo(tmpDropItem, out tmpSpritePath, out tmpName, ref tmpIsFragment))
                    {
                        SpriteInfo tmpSpriteInfo = new SpriteInfo(tmpSpritePath);
                        spriteDict[tmpSpritePath] = tmpSpriteInfo;
                    }
                }
            }
        }

        protected override void OnLoadResComplete()
        {
            Debug.Log("MailDetailInfoUITask::OnLoadResComplete");

            // The controller lookup and button subscription happen only on the first load, so the
            // handler is attached a single time.
            if (_mailDetailUiCtrl == null)
            {
                MailDetailInfoUIController[] tmpUIController = _uiLayer.GetComponentsInChildren<MailDetailInfoUIController>(true);
                if (tmpUIController.Length == 0)
                {
                    throw new Exception("MailDetailInfoUIController can not find");
                }
                _mailDetailUiCtrl = tmpUIController[0];

                _mailDetailUiCtrl.EventOnButtonClick += OnMailDetailUIButtonClick;
                
            }
            // A depth of -1 is treated as not on the stack; the check keeps a resource reload from
            // pushing the same layer twice.
            if(SceneManager.instance.GetDepthInStack(_uiLayer) == -1)
            {
                SceneManager.instance.PushStack(_uiLayer);
            }

            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();
        }

        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            SceneManager tmpSceneMgr = SceneManager.instance;
            _uiLayer = tmpSceneMgr.FindOrCreateLayer("MailDetailInfoUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("MailDetailInfoUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLayerLoadFinished(string layerName, string eventName, string param)
        {
            Debug.Log("MailDetailInfoUITask::OnLayerLoadFinished");
            base.OnLayerLoadFinished(layerName, eventName, param);
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return true;
        }

        /// <summary>
        /// False because the view reads _mailDetailInfo directly and keeps no separate cache; only
        /// sprites are reloaded.
        /// </summary>
        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            // Passes the detail and the loaded sprite dictionary to the controller in one call.
            _mailDetailUiCtrl.ShowMailDetailUI(_mailDetailInfo, _spriteDict);
        }

        protected override void ClearDynamicRes()
        {
            base.ClearDynamicRes();

            // Empties the sprite dictionary after the base cleanup, so the next load starts from
            // no sprites.
            _spriteDict.Clear();
        }

        protected void OnMailDetailUIButtonClick(MailDetailInfoUIController.MailDetailUIButtonType _btnType)
        {
            // Clicks are dropped while a wait is pending or when the task is not Running, which
            // covers clicks that arrive after Stop or during a pause. Each accepted button plays
            // the common sound.
            if (IsWaitingForPVCTaskFinish || state != TaskState.Running) return;
            PMCommonUtility.PlaySoundWithID("CommonButton");
            switch (_btnType)
            {
                case MailDetailInfoUIController.MailDetailUIButtonType.Close:
                    Stop();
                    break;
                case MailDetailInfoUIController.MailDetailUIButtonType.Return:
                    //返回
                    {
                        // Input stays blocked until the brief-list request ends; onStop unblocks
                        // before checking the result, so a failed request does not leave the UI
                        // locked.
                        BlockUIInput();
                        MailBriefInfoListReqNetTask tmpTask = new MailBriefInfoListReqNetTask();
                        tmpTask.onStop += (Task task) =>
                        {
                            UnblockUIInput();
                            MailBriefInfoListReqNetTask returnTask = task as MailBriefInfoListReqNetTask;
                            // The list screen opens only after the brief list has been refreshed.
                            // On failure this screen stays open and a tip box is shown, with its
                            // own text for the relogin case.
                            if (returnTask.isSuccess)
                            {
                                Stop();
                                UITaskManager.Instance.StartUITask<MailListUITask>(typeof(MailListUITask).Name);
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
                        tmpTask.Start();
                    }
                    break;
                case MailDetailInfoUIController.MailDetailUIButtonType.GetAward:
                    //领取
                    if (!_mailDetailInfo.IsRead)
                    {
                        BlockUIInput();
                        MailAttachmentReqNetTask tmpTask = new MailAttachmentReqNetTask();
                        tmpTask.onStop += (Task task) =>
                        {
                            UnblockUIInput();
                            MailAttachmentReqNetTask returnTask = task as MailAttachmentReqNetTask;
                            if (returnTask.isSuccess)
                            {
                                //关闭邮件详细信息界面 弹出领取奖励界面
                                Stop();
                                // This screen stops first, then the reward screen opens with the
                                // attachments from the ack rather than the locally held list.
                                UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name,
                                (getitemTask) =>
                                {
                                    getitemTask.SetupForStart(returnTask.Msg.Attachment);
                                });
                            //邮件状态转为已读
                            if (!_mailDetailInfo.IsRead)
                                {
                                    // Local state is updated only after a successful claim, keyed
                                    // by the mail's instance id.
                                    GameClient.instance.playerContext.UpdateMailAttachmentState(_mailDetailInfo.InstanceId);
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
                    // Must be set before Start, because StartNetWorking sends MailInstanceId with
                    // the request.
                    tmpTask.MailInstanceId = _mailDetailInfo.InstanceId;
                    tmpTask.Start();
                }
                break;
                case MailDetailInfoUIController.MailDetailUIButtonType.GoTo:
                    //跳转
                    switch (_mailDetailInfo.GotoFunction)
                    {
                        // GotoFunction is an int compared with eMailGOTOType values. NO_GOTO logs
                        // an error, PVC_MAP and MALL_SCORE do nothing here, and only MALL_RECRUIT
                        // navigates.
                        case (int)eMailGOTOType.NO_GOTO:
                            Debug.LogError("Invalid GoToFunction");
                            break;
                        case (int)eMailGOTOType.PVC_MAP:
                            break;
                        case (int)eMailGOTOType.MALL_RECRUIT:
                            // Mall data is fetched first only when the player context has none;
                            // otherwise the mall opens at once. Both routes stop this screen and
                            // open the mall on the GambleCharacter page.
                            if(GameClient.instance.playerContext.MallInfo == null)
                            {
                                BlockUIInput();
                                MallInfoReqNetTask tmpTask = new MallInfoReqNetTask();
                                tmpTask.onStop += (Task task) => { 
                                    UnblockUIInput();
                                    MallInfoReqNetTask __returnTask = task as MallInfoReqNetTask;
                                    if (__returnTask.isSuccess)
                                    {
                                        //跳转到商城界面
                                        Stop();
                                        UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name,
                                        (uiTask) =>
                                        {
                                            MallUITask tmpUITask = uiTask as MallUITask;
                                            tmpUITask.SetupForStart("GambleCharacter");
                                        });                                       
                                    }
                                    else if(__returnTask.isRelogin)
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
                                // The mall request gets no extra fields before Start, unlike the
                                // mail requests.
                                tmpTask.Start();
                            }
                            else
                            {
                                //跳转到商城界面
                                Stop();
                                UITaskManager.Instance.StartUITask<MallUITask>(typeof(MallUITask).Name,
                                (uiTask) =>
                                {
                                    MallUITask tmpUITask = uiTask as MallUITask;
                                    tmpUITask.SetupForStart("GambleCharacter");
                                });                                
                            }
                            break;
                        case (int)eMailGOTOType.MALL_SCORE:
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Requests one mail's detail by MailInstanceId and keeps the ack in Msg. The ack handler is
    /// added on registration and removed on unregistration, so it only listens while the task is
    /// active.
    /// </summary>
    class MailDetailInfoReqNetTask : NetworkTransactionTask
    {
        public ulong MailInstanceId { get; set; }
        public MailDetailInfoAck Msg { get; private set; }

        public MailDetailInfoReqNetTask()
            : base(typeof(MailDetailInfoReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMailDetailInfoAck += OnMailDetailInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMailDetailInfoAck -= OnMailDetailInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // Sends the request after the base networking start, using the id the caller set.
            GameClient.instance.playerContext.OnMailDetailInfoReq(MailInstanceId);
        }

        private void OnMailDetailInfoAck(MailDetailInfoAck _msg)
        {
            Msg = _msg;
            // A Result of 0 counts as success and any other value leaves isSuccess false; Stop
            // runs in both cases, so onStop handlers see Msg either way.
            isSuccess = Msg.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Claims a mail's attachments with the same register, send and ack pattern as the detail
    /// request; Msg.Attachment carries what was granted.
    /// </summary>
    class MailAttachmentReqNetTask : NetworkTransactionTask
    {
        public ulong MailInstanceId { get; set; }
        public MailAttachmentAck Msg { get; private set; }

        public MailAttachmentReqNetTask()
            : base(typeof(MailAttachmentReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMailAttachmentAck += OnMailAttachmentInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMailAttachmentAck -= OnMailAttachmentInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMailAttachmentReq(MailInstanceId);
        }

        private void OnMailAttachmentInfoAck(MailAttachmentAck _msg)
        {
            Msg = _msg;
            // Result 0 means the claim succeeded; Stop then hands control to the onStop handlers
            // attached by the caller.
            isSuccess = _msg.Result == 0 ? true : false;
            Stop();
        }
    }
}
