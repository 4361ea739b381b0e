/*
 * Runs the chat log window. It loads the chat log layer, binds the controller's close, send and
 * channel-toggle events, and lists logs for the channel held in _chatLogType. While running, it
 * listens for chat and announcement notifications and appends the newest item to the view; OnStop
 * removes both subscriptions. Sending starts ChatLogSendMessageNetTask with the channel type, the
 * player's bjName and the text, and a failed Result becomes a tip. A tick refreshes the send
 * button state at most once per second.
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
    public class ChatLogUITask : UITaskBase
    {
        private string _mode;
        /// <summary>
        /// Current channel. It starts at the enum's default until a toggle sets another. It decides
        /// both the listed logs and the channel a sent message uses.
        /// </summary>
        private ChatLogItem.ChatLogType _chatLogType;
        /// <summary>
        /// Replaced by the player context's list on every view update.
        /// </summary>
        private List<ChatLogItem> _chatLogs = new List<ChatLogItem>();
        
        public ChatLogUITask() : base(typeof(ChatLogUITask).Name)
        {
            
        }
        
        public void SetupForStart(string mode)
        {
        }
        
        protected override bool OnStart()
        {
            Debug.Log("ChatLogUITask::OnStart");
            return base.OnStart();
        }

        protected override void OnStop()
        {
            Debug.Log("ChatLogUITask::OnStop");
            
            // The null check avoids a throw if the player context is gone at stop. Removing a
            // handler that was never added has no effect on a C# event.
            if (GameClient.instance.playerContext != null)
            {
                GameClient.instance.playerContext.EventOnUserChatInfoNtf -= OnUserChatInfoNtf;
                GameClient.instance.playerContext.EventOnPlayerAnnouncementNtf -= OnSystemMessageNtf;
            }
            
            base.OnStop();
        }

        protected override bool OnResume()
        {
            Debug.Log("ChatLogUITask::OnResume");
            return base.OnResume();
        }

        protected override void OnPause()
        {
            Debug.Log("ChatLogUITask::OnPause");
            base.OnPause();
        }
        
        protected override void OnLoadResComplete()
        {
            Debug.Log("ChatLogUITask::OnLoadResComplete");
            
            var sceneMgr = SceneManager.instance;
            sceneMgr.PushStack(_uiLayer);

            // The controller lookup and its three bindings happen only while no controller is
            // stored, so later loads reuse it without adding the UI handlers again.
            if (_chatLogUIController == null)
            {
                _chatLogUIController = UITaskBase.GetController<ChatLogUIController>(_uiLayer.gameObject);
                _chatLogUIController.EventOnCloseButtonClick += OnCloseButtonClick;
                _chatLogUIController.EventOnSendEnableButtonClick += OnSendEnableButtonClick;
                _chatLogUIController.EventOnChannelTipsToggleChange += OnChannelTipsToggleChange;
            }
            
            // Both notification handlers write to the controller, so they are attached only after
            // it exists.
            GameClient.instance.playerContext.EventOnUserChatInfoNtf += OnUserChatInfoNtf;
            GameClient.instance.playerContext.EventOnPlayerAnnouncementNtf += OnSystemMessageNtf;
            
            // The view is filled with the stored parameter before input is unblocked.
            UpdateDynamicDataToView(_storedUpdateViewParam);
            UnblockUIInput();
        }

        // 开始加载图层资源
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            var sceneMgr = SceneManager.instance;
            // Writes through _chatLogUILayer into the base _uiLayer, so OnLoadResComplete pushes
            // this same layer.
            _chatLogUILayer = sceneMgr.FindOrCreateLayer("ChatLogUIPrefab", ScreenLayerType.UI, ResourcePathHelper.GetResPath("ChatLogUIPrefab"));
            _chatLogUILayer.events += OnLayerLoadFinished;
        }

        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        protected override void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict)
        {
            
        }

        /// <summary>
        /// Besides fetching the current channel's list, this clears the player context's
        /// hasNewChatLog flag and refreshes its chat state before the controller rebuilds the list.
        /// </summary>
        protected override void UpdateDynamicDataToViewImpl(string param = "")
        {
            _chatLogs = GameClient.instance.playerContext.GetChatLogListForLogType(_chatLogType);
            GameClient.instance.playerContext.hasNewChatLog = false;
            GameClient.instance.playerContext.UpdateChatState();
            _chatLogUIController.InitChatLog(_chatLogs);
        }

        /// <summary>
        /// Time.time of the last send-button refresh; it starts at 0, so the first refresh comes
        /// once game time passes one second.
        /// </summary>
        private float lastTimeInfoUpdateTime;
        protected override bool OnTick()
        {
            // Example: with the last refresh at 10.0, a tick at 10.5 does nothing. A tick at 11.2
            // refreshes and stores 11.2.
            if ((Time.time - lastTimeInfoUpdateTime > 1.0f) && _chatLogUIController != null)
            {
                lastTimeInfoUpdateTime = Time.time;
                _chatLogUIController.UpdateSendButtonState(GameClient.instance.playerContext.lastSendMessageTime);
            }
            return true;
        }
        
        private void OnCloseButtonClick()
        {
            Debug.Log("ChatLogUITask::OnCloseButtonClick");
            // Clicks are ignored while boc is set or the task is not Running. Closing pauses
            // rather than stops, so notification subscriptions stay until OnStop.
            if (boc || state != TaskState.Running)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("CancelButton");
            Pause();
        }
        
        private void OnSendEnableButtonClick(string content)
        {
            Debug.Log("ChatLogUITask::OnSendEnableButtonClick");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            
            // The sound plays before the empty check, so an empty send still gives click feedback
            // but sends nothing.
            PMCommonUtility.PlaySoundWithID("CommonButton");
            
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            
            // Input stays blocked until the net task stops; its onStop unblocks first in every
            // outcome.
            BlockUIInput();
            var task = new ChatLogSendMessageNetTask((int)_chatLogType, GameClient.instance.playerContext.bjName, content);
            task.onStop += (Quaterex.ProjectM.Core.Task task1) =>
            {
                UnblockUIInput();
                var task2 = task1 as ChatLogSendMessageNetTask;

                if (task2.isSuccess)
                {
                }
                else
                {
                    if (task2.isRelogin)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFailRelogin").Value);
                        return;
                    }

                    if (task2 == null)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail", "NetTaskFail").Value);
                        return;
                    }

                    // Failure codes -1 through -8 each select a tip. -4 only logs, and -7 also
                    // calls WordTipsToggleSelect on the controller. Any other code shows the
                    // general failure tip.
                    if (task2.Result == -1)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -1");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatTimeSoQuick", "ChatTimeSoQuick").Value);
                    }
                    else if (task2.Result == -2)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -2");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatMessageSoLength", "ChatMessageSoLength").Value);
                    }
                    else if (task2.Result == -3)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -3");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatIllegal", "ChatIllegal").Value);
                    }
                    else if (task2.Result == -4)
                    {
                        // 参数错乱
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -4  Parameters is Error");
                    }
                    else if (task2.Result == -5)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -5");
                        var str = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ActiveInstance_NeedBjLevel", "ActiveInstance_NeedBjLevel").Value;
                        // The fixed value 20 is formatted into placeholder {0} of the loaded
                        // string.
                        str = String.Format(str, 20);
                        TipsBoxTask.Show(str);
                    }
                    else if (task2.Result == -6)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -6");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatBanned", "ChatBanned").Value);
                    }
                    else if (task2.Result == -7)
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GuildNotHave", "GuildNotHave").Value);
                        _chatLogUIController.WordTipsToggleSelect();
                    }
                    else if (task2.Result == -8)
                    {
                        Debug.LogError("ChatLogUITask::OnSendEnableButtonClick SendMessage   -8");
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("ChatPrivateUserOffline", "ChatPrivateUserOffline").Value);
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NetTaskFail").Value);
                    }
                }
            };
            task.Start();
            // Runs right after Start rather than in the callback, so it happens whether or not the
            // send later succeeds. OnTick feeds lastSendMessageTime to UpdateSendButtonState.
            GameClient.instance.playerContext.ClearLastSendMessageTime();
        }

        private void OnChannelTipsToggleChange(UIToggle uiToggle)
        {
            Debug.Log("ChatLogUITask::OnWordTipsToggleChange");
            if (boc || state != TaskState.Running)
            {
                return;
            }
            
            PMCommonUtility.PlaySoundWithID("CommonButton");

            // GuildTipsToggle and SocietyTipsToggle both select Guild, and any unrecognised toggle
            // name falls back to Word. The list is then reloaded for the chosen channel.
            switch (uiToggle.name)
            {
                case "SystemTipsToggle":
                    _mode = "System";
                    _chatLogType = ChatLogItem.ChatLogType.System;
                    break;
                case "PrivateTipsToggle":
                    _mode = "Private";
                    _chatLogType = ChatLogItem.ChatLogType.Private;
                    break;
                case "GuildTipsToggle":
                case "SocietyTipsToggle":
                    _mode = "Guild";
                    _chatLogType = ChatLogItem.ChatLogType.Guild;
                    break;
                default:
                    _mode = "Word";
                    _chatLogType = ChatLogItem.ChatLogType.Word;
                    break;
            } 
            
            UpdateDynamicDataAndView();
        }

        private void OnUserChatInfoNtf(UserChatInfoNtf UserChatInfoNtf)
        {
            Debug.Log("ChatLogUITask::OnUserChatInfoNtf");
            // Notifications are ignored unless Running, so a paused window does not append.
            if (state != TaskState.Running)
            {
                return;
            }
            
            // The newest item is fetched for the current channel but appended only for Word and
            // Guild. System and Private views are not updated live here.
            var chatLogsItem = GameClient.instance.playerContext.GetOneChatLogItem(_chatLogType);

            if (_chatLogType == ChatLogItem.ChatLogType.Word)
            {
                _chatLogUIController.AddChatLogs(chatLogsItem);
            }
            else if (_chatLogType == ChatLogItem.ChatLogType.Guild)
            {
                _chatLogUIController.AddChatLogs(chatLogsItem);
            }
        }

        private void OnSystemMessageNtf()
        {
            Debug.Log("ChatLogUITask::OnSystemMessageNtf");
            if (state != TaskState.Running)
            {
                return;
            }
            
            // Announcements are appended only while the Word channel is shown.
            var chatLogsItem = GameClient.instance.playerContext.GetOneChatLogItem(_chatLogType);

            if (_chatLogType == ChatLogItem.ChatLogType.Word)
            {
                _chatLogUIController.AddChatLogs(chatLogsItem);
            }
        }

        /// <summary>
        /// Alias for the base _uiLayer so that loading and pushing use one layer.
        /// </summary>
        private QuaterexScreenLayer _chatLogUILayer
        {
            get => _uiLayer;
            set => _uiLayer = value;
        }

        // 保存UI Ctrl的字段
        protected ChatLogUIController _chatLogUIController
        {
            get { return _uiCtrl as ChatLogUIController; }
            set { _uiCtrl = value;  }
        }
    }
}
