/*
 * Requests an honour exchange for one index through the player context and stops on the matching
 * ack. The index is fixed at construction and passed unchanged to the request. Handler
 * subscription and removal wrap the base calls in mirrored order.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureHonourExchangeReqNetTask : NetworkTransactionTask
    {
        int _index;
        public AdventureHonourExchangeReqNetTask(int index)
            : base(typeof(AdventureHonourExchangeReqNetTask).Name, 0, 10.0f, true)
        {
            _index = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureHonourExchangeAck += this.OnAdventureHonourExchangeAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureHonourExchangeAck -= this.OnAdventureHonourExchangeAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventureHonourExchangeReq(_index);
        }

        void OnAdventureHonourExchangeAck(AdventureHonourExchangeAck msg)
        {
            // Result 0 means success. Any other value, such as 1, stops the task with isSuccess
            // false.
            isSuccess = msg.Result == 0;
            Stop();
        }

    }
}
