/*
 * Sells a batch of cards by instance id and keeps the server's sell acknowledgement for the caller
 * to read once the task has stopped.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 出售Card
    /// </summary>
    class CardSellNetTask : NetworkTransactionTask
    {
        private List<ulong> _cardInstanceIdList;

        public CardSellNetTask(List<ulong> cardInstanceIdList)
            : base(typeof (CardSellNetTask).Name)
        {
            // The caller's list is kept by reference and not copied, so edits made to it before
            // StartNetWorking runs change what is sent.
            _cardInstanceIdList = cardInstanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCardSellAck += OnCardSellAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardSellAck -= OnCardSellAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCardSell(_cardInstanceIdList);
        }

        private void OnCardSellAck(CardSellAck msg)
        {
            isSuccess = true;
            // Msg is stored before Stop so that it is already set when the task ends; it stays
            // null until an acknowledgement arrives.
            Msg = msg;
            Stop();
        }

        public CardSellAck Msg { get; private set; }
    }
}
