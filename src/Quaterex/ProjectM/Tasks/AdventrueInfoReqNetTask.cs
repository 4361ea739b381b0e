/*
 * Asks the server for adventure info through the player context and ends the task when the
 * matching ack arrives. The ack handler is attached after the base registration and detached
 * before the base unregistration, so the two steps mirror each other. The request is sent after
 * base.StartNetWorking.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class AdventrueInfoReqNetTask:NetworkTransactionTask
    {

        public AdventrueInfoReqNetTask()
            : base(typeof(AdventrueInfoReqNetTask).Name, 0, 10.0f, true) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventrueInfoAck += OnAdventrueInfoAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventrueInfoAck -= OnAdventrueInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
           
            GameClient.instance.playerContext.OnAdventrueInfoReq();
        }

        /// <summary>
        /// Any ack counts as success, and the message body is not read.
        /// </summary>
        void OnAdventrueInfoAck(AdventrueInfoAck msg)
        {
            isSuccess = true;
            Stop();
        }
        
    }
}
