/*
 * Asks the server to buy a mall item and keeps the server's answer for whoever started the task.
 * Callers set MallItemID and PurchaseCount before Start, and StartNetWorking sends them through
 * the player context. The ack handler stores the whole ack and its Result and sets isSuccess when
 * Result is zero. It then stops the task, so onStop listeners can read these values.
 */
using Quaterex.ProjectM.Core;
using Quaterex;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    class MallItemBuyReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Set from the ack's Result; before an ack is handled it holds the int default of zero.
        /// </summary>
        public int Result
        {
            get;
            set;
        }

        public MallItemPurchaseAck Ack
        {
            get;
            private set;
        }

        public int MallItemID { get; set; }

        public int PurchaseCount { get; set; }

        public MallItemBuyReqNetTask()
            : base(typeof(MallItemBuyReqNetTask).Name, 0, 8, false)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMallItemBuyAck += this.OnMallItemBuyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallItemBuyAck -= this.OnMallItemBuyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // Both properties are read only at this point, so changing them after Start has no
            // effect on the request.
            GameClient.instance.playerContext.OnMallItemPurchaseReq(MallItemID, PurchaseCount);
        }

        private void OnMallItemBuyAck(MallItemPurchaseAck ack)
        {
            this.Ack = ack;
            this.Result = ack.Result;
            this.isSuccess = ack.Result == 0;

            Stop();
        }
    }
}
