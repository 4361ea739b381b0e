/*
 * Sends the mystery-merchant permanent-summon request and ends when the matching ack arrives. The
 * handler is hooked after the base registration and unhooked before the base unregistration.
 * StartNetWorking runs the base step and then sends the request, and the ack handler records the
 * reply and stops the task.
 */
using Quaterex.ProjectM.Core;
using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class MysteryBussinessmanForeverSummonReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Copy of the ack's Result code; it is 0 until a reply arrives, and 0 is also the success
        /// value.
        /// </summary>
        public Int32 Result = 0;
        public MysteryBussinessmanForeverSummonAck Msg { get; private set; }

        public MysteryBussinessmanForeverSummonReqNetTask()
            : base(typeof(MysteryBussinessmanForeverSummonReqNetTask).Name)
        { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMysteryBussinessmanForeverSummonAck += OnMysteryBussinessmanForeverSummonAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMysteryBussinessmanForeverSummonAck -= OnMysteryBussinessmanForeverSummonAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMysteryBussinessmanForeverSummonReq();
        }

        private void OnMysteryBussinessmanForeverSummonAck(MysteryBussinessmanForeverSummonAck _msg)
        {
            Msg = _msg;
            Result = _msg.Result;
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }
}
