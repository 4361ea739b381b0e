/*
 * Sends a request to combine fragments into the card with the given id, and finishes when the
 * server acknowledges it.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 碎片合成
    /// </summary>
    class CardFragmentCombineNetTask : NetworkTransactionTask
    {
        private int _cardId;

        public CardFragmentCombineNetTask(int cardId)
            : base(typeof (CardFragmentCombineNetTask).Name)
        {
            _cardId = cardId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCardFragmentCombineAck += OnCardFragmentCombineAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardFragmentCombineAck -= OnCardFragmentCombineAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The id goes to the server unchanged; the task does not check it before sending.
            GameClient.instance.playerContext.OnCardFragmentCombine(_cardId);
        }

        /// <summary>
        /// The acknowledgement carries no arguments, so its arrival alone is treated as success.
        /// </summary>
        private void OnCardFragmentCombineAck()
        {
            isSuccess = true;
            Stop();
        }
    }
}
