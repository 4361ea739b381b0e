/*
 * Sends an enhancement request for one card instance and waits for the matching acknowledgement
 * from the player context. The handler is subscribed during registration and the request goes out
 * when networking starts. On reply the task counts a Result of zero as success, keeps the message
 * in Msg and stops.
 */
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    // 强化卡片
    class CardEnhanceReqTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;
        /// <summary>
        /// 连续强化
        /// </summary>
        private bool _isContinuous;
        public CardEnhanceReqTask(ulong cardInstanceId, bool IsContinuous = false)
            : base(typeof(CardEnhanceReqTask).Name, timeout:8)
        {
            _cardInstanceId = cardInstanceId;
            // This flag is passed unchanged to OnCardEnhanceReq; it stays false unless the caller
            // asks for continuous enhancement.
            _isContinuous = IsContinuous;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnCardEnhanceAck += OnCardEnhanceAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnCardEnhanceAck -= OnCardEnhanceAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnCardEnhanceReq(_cardInstanceId, _isContinuous);
        }

        public CardEnhanceAck Msg { get; private set; }
        
        private void OnCardEnhanceAck(CardEnhanceAck msg)
        {
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }
    }
}
