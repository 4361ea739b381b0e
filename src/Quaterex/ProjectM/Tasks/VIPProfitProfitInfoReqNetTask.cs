/*
 * Fetches the VIP-profit info and ends when the reply arrives. StartNetWorking sends the request,
 * which takes no arguments, after the base step. The handler is hooked on the player context
 * between register and unregister, and it stores the reply in Msg.
 */
using Quaterex.ProjectM.Core;
using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class VIPProfitProfitInfoReqNetTask : NetworkTransactionTask
    {
        protected Int32 _achieveNum;
        public VIPProfitProfitInfoAck Msg { get; private set; }

        public VIPProfitProfitInfoReqNetTask()
            : base(typeof(VIPProfitProfitInfoReqNetTask).Name)
        {
          
        }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitProfitInfoAck += OnVIPProfitProfitInfoAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitProfitInfoAck -= OnVIPProfitProfitInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnVIPProfitProfitInfoReq();
        }

        private void OnVIPProfitProfitInfoAck(VIPProfitProfitInfoAck _msg)
        {
            Msg = _msg;
            // No result code is checked, so every reply is treated as success; callers read the
            // data from Msg.
            isSuccess = true;
            Stop();
        }
    }
}
