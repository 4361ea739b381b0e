/*
 * Asks the server to reborn one card, identified by its instance id, and ends when the reborn
 * acknowledgement comes back. The reply is kept in Ack and its Result code decides the outcome.
 * Code -100 diverts to the return-to-login path rather than stopping the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Log;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class CardRebornNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Sent as the single argument of the reborn request.
        /// </summary>
        private ulong _cardInstanceId;

        /// <summary>
        /// Null until the acknowledgement arrives.
        /// </summary>
        public CardRebornAck Ack;

        public CardRebornNetTask(ulong cardInstanceId)
            : base(typeof (CardRebornNetTask).Name)
        {
            _cardInstanceId = cardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnCardRebornAck += OnCardRebornAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardRebornAck -= OnCardRebornAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnCardRebornReq(_cardInstanceId);
        }

        void OnCardRebornAck(CardRebornAck ack)
        {
            // With Result 0, isSuccess is true; a value such as 5 gives false and the task still
            // stops below.
            isSuccess = ack.Result == 0;
            Ack = ack;

            // For -100, Stop is skipped and isSuccess remains false.
            if (Ack != null && Ack.Result == -100)
            {
                ReturnToLoginByDirtyData();
                return;
            }
            isSuccess = Ack.Result == 0;
            Stop();
        }
    }
}
