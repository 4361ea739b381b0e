/*
 * Sends one chat message with a channel type, sender id and text, then waits for the chat
 * acknowledgement. The reply's code is copied to Result for the caller. ChatLogUITask turns each
 * failure code into a tip.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class ChatLogSendMessageNetTask : NetworkTransactionTask
    {
        private int _chatType;
        private string _userID;
        private string _content;
        
        /// <summary>
        /// Raw server code, zero until an ack arrives. ChatLogUITask maps codes -1 through -8 to
        /// specific messages.
        /// </summary>
        public int Result;

        public ChatLogSendMessageNetTask(int chatType, string userID, string content) 
            : base(typeof(ChatLogSendMessageNetTask).Name, timeout: 8)
        {
            _chatType = chatType;
            _userID = userID;
            _content = content;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnUserChatAck += OnUserChatAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnUserChatAck -= OnUserChatAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnUserChatReq(_chatType, _userID, _content);
        }

        private void OnUserChatAck(UserChatAck ack)
        {
            isSuccess = ack.Result == 0;
            // Result is set before Stop so the caller's onStop handler can branch on it.
            Result = ack.Result;
            Stop();
        }
    }
}
