/*
 * Sends a request to collect the adventure reward and ends the task when the reply comes back. It
 * takes no arguments. Registration adds the ack handler after the base, unregistration removes it
 * before the base, and the request goes out after base.StartNetWorking.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureGetRewardReqNetTask : NetworkTransactionTask
    {

        public AdventureGetRewardReqNetTask()
            : base(typeof(AdventureGetRewardReqNetTask).Name, 0, 10.0f, true)
        {
         
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureGetRewardAck += this.OnAdventureGetRewardAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureGetRewardAck -= this.OnAdventureGetRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventureGetRewardReq();
        }

        void OnAdventureGetRewardAck(AdventureGetRewardAck msg)
        {
            // Success is set for every ack, whatever it contains.
            isSuccess = true;
            Stop();
        }

    }
}
