/*
 * Sends a card decompose request for a list of card instance ids through the player context and
 * waits for the matching acknowledgement. Setup and teardown mirror each other: registration calls
 * the base first and then hooks the ack event, and unregistration unhooks it before calling the
 * base.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Log;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class CardDecomposeNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Stored by reference and passed unchanged to the request when networking starts.
        /// </summary>
        private List<ulong> _instanceIdList;

        /// <summary>
        /// Null until the acknowledgement arrives; public so the reply can be read after the task
        /// ends.
        /// </summary>
        public CardSacrificeAck Ack;

        public CardDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof (CardDecomposeNetTask).Name)
        {
            _instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnCardDecomposeAck += OnCardDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCardDecomposeAck -= OnCardDecomposeAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnCardDecomposeReq(_instanceIdList);
        }

        void OnCardDecomposeAck(CardSacrificeAck ack)
        {
            // Result 0 gives success; any other value, for example 3, leaves isSuccess false.
            isSuccess = ack.Result == 0;
            Ack = ack;
            // Result -100 takes the return-to-login path and returns before Stop, so this handler
            // does not stop the task, and isSuccess stays false.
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
