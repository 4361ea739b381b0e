/*
 * Sends an overfly request for one card instance and waits for the matching acknowledgement from
 * the player context. The reply sets isSuccess when Result is zero, keeps the message in Msg and
 * ends the task.
 */
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    // 卡片飞升
    class CardOverflyReqTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;
        public CardOverflyReqTask(ulong cardInstanceId)
            : base(typeof(CardOverflyReqTask).Name, timeout: 8)
        {
            _cardInstanceId = cardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnCardOverFlyAck += OnCardOverFlyAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnCardOverFlyAck -= OnCardOverFlyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnCardOverFlyReq(_cardInstanceId);
        }
        
        public CardOverFlyAck Msg { get; private set; }
        
        private void OnCardOverFlyAck(CardOverFlyAck msg)
        {
            // Msg is assigned before Stop so that code running on stop can read both the outcome
            // and the full reply.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }
    }
}
