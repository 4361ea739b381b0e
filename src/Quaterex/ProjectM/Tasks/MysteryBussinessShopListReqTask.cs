/*
 * Fetches the mystery businessman shop list over the network and records when the businessman
 * leaves. The task subscribes to shop list acknowledgements and sends the list request when
 * networking starts. On the reply it stores the leave time and stops as successful.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using System;
namespace Quaterex.ProjectM.Tasks
{
    class MysteryBussinessShopListReqTask : NetworkTransactionTask
    {
        /// <summary>
        /// Set only when a ShopListAck arrives; until then it holds default(DateTime).
        /// </summary>
        public DateTime MysteryBussinessmanLevaeTime;
        public MysteryBussinessShopListReqTask()
            : base(typeof(MysteryBussinessShopListReqTask).Name, 0, 8f)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShopListAck += OnShopListAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnShopListAck -= OnShopListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMysteryBussinessShopListReq();
        }

        private void OnShopListAck(ShopListAck msg)
        {
            isSuccess = true;
            // The value is taken as DateTime ticks, which are 100-nanosecond units from the start
            // of year 1. For example, 10,000,000 is one second past that point.
            MysteryBussinessmanLevaeTime = new DateTime(msg.MysteryBussinessmanLeaveTime);
            Stop();
        }
    }
}
