/*
 * Claims the VIP-profit gift and ends when the server replies. The ack handler is hooked before
 * the base registration and removed before the base unregistration. StartNetWorking runs the base
 * step first and then sends the request.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class VIPProfitGiftGetReqNetTask : NetworkTransactionTask
    {
        public VIPProfitGiftGetAck Msg { get; private set; }
        public VIPProfitGiftGetReqNetTask()
            : base(typeof(VIPProfitGiftGetReqNetTask).Name)
        {
        }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitGiftGetAck += OnVIPProfitGiftGetAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitGiftGetAck -= OnVIPProfitGiftGetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnVIPProfitGiftGetReq();
        }

        private void OnVIPProfitGiftGetAck(VIPProfitGiftGetAck _msg)
        {
            Msg = _msg;
            // Result 0 is the only success value; any reply stops the task, and Msg holds it for
            // the caller.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }
}
