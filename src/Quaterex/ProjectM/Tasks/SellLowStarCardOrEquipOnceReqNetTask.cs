/*
 * Asks the server to sell low-star cards, equipment or both in one request, then waits for the
 * ack. The two flags are fixed at construction and sent when the network phase begins. The ack
 * handler, subscribed during registration and removed during unregistration, marks success on a
 * zero Result, keeps the ack in Msg and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class SellLowStarCardOrEquipOnceReqNetTask:NetworkTransactionTask
    {
        public SellLowStarCardOrEquipOnceReqNetTask(bool card,bool equip)
            : base(typeof(SellLowStarCardOrEquipOnceReqNetTask).Name)
        {
            // Both flags false is passed through as is, since nothing here rejects it.
            _card = card;
            _equip = equip;
        }

        public SellLowStarCardOrEquipOnceAck Msg
        {
            get;
            private set;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSellLowStarCardOrEquipOnceAck += OnSellLowStarCardOrEquipOnceAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSellLowStarCardOrEquipOnceAck -= OnSellLowStarCardOrEquipOnceAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSellLowStarCardOrEquipOnceReq(_card, _equip);

        }

        private void OnSellLowStarCardOrEquipOnceAck(SellLowStarCardOrEquipOnceAck msg)
        {
            this.isSuccess = (msg.Result == 0);
            Msg = msg;
            this.Stop();
        }

        private bool _card;
        private bool _equip;
    }
}
