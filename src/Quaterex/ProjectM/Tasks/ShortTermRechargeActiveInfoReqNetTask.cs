/*
 * Requests the short-term recharge activity's info and ends when the reply arrives. The ack
 * handler is hooked after the base registration and removed before the base unregistration.
 * StartNetWorking runs the base step and then sends the request.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class ShortTermRechargeActiveInfoReqNetTask : NetworkTransactionTask
    {
        public ShortTermRechargeActiveInfoAck Msg { get; private set; }
        public ShortTermRechargeActiveInfoReqNetTask() : base(typeof(ShortTermRechargeActiveInfoReqNetTask).Name) { }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveInfoAck += OnShortTermRechargeActiveInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {    
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveInfoAck -= OnShortTermRechargeActiveInfoAck;
            base.UnregisterNetworkEvent();

        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnShortTermRechargeActiveInfoReq();

        }

        private void OnShortTermRechargeActiveInfoAck(ShortTermRechargeActiveInfoAck _msg)
        {
            // No result code is checked, so any reply counts as success; the payload stays in Msg
            // for the caller.
            Msg = _msg;
            isSuccess = true;
            Stop();
        }



    }
}
