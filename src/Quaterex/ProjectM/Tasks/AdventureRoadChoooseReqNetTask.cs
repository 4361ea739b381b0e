/*
 * Sends the player's road choice, an index fixed at construction, and finishes on the server's
 * ack. Subscription to the ack event wraps the base registration in mirrored order, and the
 * request is sent after base.StartNetWorking.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureRoadChoooseReqNetTask : NetworkTransactionTask
    {


        /// <summary>
        /// Kept here because the request goes out later, in StartNetWorking, not in the
        /// constructor.
        /// </summary>
        int _roadIndex;
        public AdventureRoadChoooseReqNetTask(int roadIndex)
            : base(typeof(AdventureRoadChoooseReqNetTask).Name, 0, 10.0f, true) {
                _roadIndex = roadIndex;
         
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureRoadChoooseAck += this.OnAdventureRoadChoooseAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureRoadChoooseAck -= this.OnAdventureRoadChoooseAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventureRoadChoooseReq(_roadIndex);
        }

        void OnAdventureRoadChoooseAck(AdventureRoadChoooseAck msg)
        {
            // Any ack marks success, and its contents are not checked.
            isSuccess = true;
            Stop();
        }

    }
}
