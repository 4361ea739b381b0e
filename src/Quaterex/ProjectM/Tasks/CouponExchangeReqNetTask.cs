/*
 * Sends a coupon code to the server as a network transaction task and waits for the exchange
 * reply. RegisterNetworkEvent attaches the ack handler and UnregisterNetworkEvent detaches it.
 * StartNetWorking sends the request, and the ack records the outcome and stops the task.
 */
using Quaterex.ProjectM.Core;
using UnityEngine;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.SDK;

namespace Quaterex.ProjectM.Tasks
{
    internal class CouponExchangeReqNetTask : NetworkTransactionTask
    {
        private string _couponString;

        public CouponExchangeReqNetTask(string couponString)
            : base(typeof(CouponExchangeReqNetTask).Name, 0, 8f, false)
        {
            _couponString = couponString;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnCouponExchangeAck += OnCouponExchangeAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnCouponExchangeAck -= OnCouponExchangeAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCouponExchangeReq(_couponString);
        }

        private void OnCouponExchangeAck(Protocol.CouponExchangeAck msg)
        {
            // A Result of 0 is success and any other value is a failure. The whole reply is kept
            // in Msg before Stop() so that code reacting to the stop can read the code and the
            // item list.
            isSuccess = (msg.Result == 0);//0：成功
            Msg = msg;
            this.Stop();
        }

        public Protocol.CouponExchangeAck Msg { get; set; }
    }
}
