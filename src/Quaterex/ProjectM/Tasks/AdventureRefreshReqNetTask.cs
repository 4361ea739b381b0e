/*
 * Asks the server to refresh the adventure and stops when the refresh ack arrives. The task holds
 * no state. The ack handler is added after the base registration and removed before the base
 * unregistration, and the request follows base.StartNetWorking.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureRefreshReqNetTask:NetworkTransactionTask
    {

        public AdventureRefreshReqNetTask()
            : base(typeof(AdventureRefreshReqNetTask).Name, 0, 10.0f, true)
        {
         
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRefreshAck += this.OnAdventureRefreshAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRefreshAck -= this.OnAdventureRefreshAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventureRefreshReq();
        }

        void OnAdventureRefreshAck(AdventureRefreshAck msg)
        {
            // Success only when Result is 0; other results still stop the task.
            isSuccess = msg.Result == 0; ;
            Stop();
        }

    }
}
