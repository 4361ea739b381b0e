/*
 * Sends an evolution request for one card instance through the player context and waits for the
 * matching acknowledgement. The ack handler is added and removed in the register/unregister
 * overrides. On reply the task records success, stores the message and stops.
 */
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    // 进化卡片
    class CardEvolutionReqTask : NetworkTransactionTask
    {
        private ulong _cardInstanceId;
        
        public CardEvolutionReqTask(ulong cardInstanceId)
            : base(typeof(CardEvolutionReqTask).Name, timeout: 8)
        {
            _cardInstanceId = cardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            Core.GameClient.instance.playerContext.EventOnCardEvolutionAck += OnCardEvolutionAck;
        }
        
        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnCardEvolutionAck -= OnCardEvolutionAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnCardEvolutionReq(_cardInstanceId);
        }

        public CardEvolutionAck Msg { get; private set; }
        
        private void OnCardEvolutionAck(CardEvolutionAck msg)
        {
            // Any nonzero Result counts as failure, but Msg is still stored so callers can read
            // the server's code.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }
    }
}
