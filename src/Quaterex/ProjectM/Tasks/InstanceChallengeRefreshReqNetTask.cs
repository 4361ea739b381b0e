/*
 * Sends an instance challenge refresh request for one instance, difficulty and level, and
 * completes when the ack event fires. The three values given to the constructor are held until the
 * network phase starts and are then passed to the request unchanged. The ack handler, attached
 * during registration and detached during unregistration, sets success when Result is 0, stores
 * the message in Msg and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class InstanceChallengeRefreshReqNetTask : NetworkTransactionTask
    {
        public InstanceChallengeRefreshReqNetTask(int instanceId, uint difficulty, int levelId)
            : base(typeof(InstanceChallengeRefreshReqNetTask).Name)
        {
            _instanceId = instanceId;
            _difficulty = difficulty;
            _levelId = levelId;
        }

        public InstanceChallengeRefreshAck Msg
        {
            get;
            private set;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnInstanceChallengeRefreshAck += OnInstanceChallengeRefreshAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnInstanceChallengeRefreshAck -= OnInstanceChallengeRefreshAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnInstanceChallengeRefreshReq(_instanceId, _difficulty, _levelId);

        }

        private void OnInstanceChallengeRefreshAck(InstanceChallengeRefreshAck msg)
        {
            // Any nonzero Result counts as failure, yet the message is still stored so callers can
            // read the code.
            this.isSuccess = (msg.Result == 0);
            Msg = msg;
            this.Stop();
        }

        private int _instanceId;
        private uint _difficulty;
        private int _levelId;

    }
}
