/*
 * Wraps one arena challenge-count refresh exchange as a network transaction task. Registration
 * subscribes the ack handler to the player context, and starting the network phase sends the
 * request. The first ack raised while subscribed sets success from its result code, keeps the
 * message and stops the task. Unregistration removes the handler before the base teardown.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class ArenaChallengeNumRefreshReqNetTask: NetworkTransactionTask
    {
        public ArenaChallengeNumRefreshReqNetTask()
            : base(typeof(ArenaChallengeNumRefreshReqNetTask).Name)
        {
        }

        /// <summary>
        /// Null until an ack arrives.
        /// </summary>
        public ArenaChallengeNumRefreshAck Msg
        {
            get;
            private set;
        }
        
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnArenaChallengeNumRefreshAck += OnArenaChallengeNumRefreshAck;
        }

        protected override void UnregisterNetworkEvent()
        {
             GameClient.instance.playerContext.EventOnArenaChallengeNumRefreshAck -= OnArenaChallengeNumRefreshAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnArenaChallengeNumRefreshReq();
        }
        
        private void OnArenaChallengeNumRefreshAck(ArenaChallengeNumRefreshAck msg)
        {
            this.isSuccess = (msg.Result == 0);
            Msg = msg;
            this.Stop();
        }
    }
}
