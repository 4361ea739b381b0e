/*
 * Fetches the list of adventure roads and keeps the reply for the caller. The ack handler is
 * subscribed after the base registration and removed before the base unregistration. The request
 * goes out after base.StartNetWorking.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureRoadListReqNetTask:NetworkTransactionTask
    {

        public AdventureRoadListAck Msg { get; private set; }
        public AdventureRoadListReqNetTask()
            : base(typeof(AdventureRoadListReqNetTask).Name, 0, 10.0f, true) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRoadListAck += OnAdventureRoadListAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRoadListAck -= OnAdventureRoadListAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
           
            GameClient.instance.playerContext.OnAdventureRoadListReq();
        }

        void OnAdventureRoadListAck(AdventureRoadListAck msg)
        {
            // Msg is stored even on failure, so callers get the reply with a non-zero Result too.
            // isSuccess is true only for Result 0.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }
        
    }
}
