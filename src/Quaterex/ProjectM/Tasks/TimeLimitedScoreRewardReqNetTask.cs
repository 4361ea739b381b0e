/*
 * Sends the claim request for one time-limited gacha score reward box and waits for the server's
 * answer. The ack handler is attached in RegisterNetworkEvent and removed in
 * UnregisterNetworkEvent, and StartNetWorking sends the request with BoxIndex. On any ack the
 * message is kept in Msg and the task stops. Only a zero Result marks the box taken in the player
 * context and sets isSuccess.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;


namespace Quaterex.ProjectM.Tasks
{
    class TimeLimitedScoreRewardReqNetTask : NetworkTransactionTask
    {
        public int BoxIndex { get; set; }
        public TimeLimitedScoreRewardAck Msg { get; private set; }

        public TimeLimitedScoreRewardReqNetTask()
            : base(typeof(TimeLimitedScoreRewardReqNetTask).Name, 0, 8.0f, false, null)
        {
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnTimeLimitedScoreRewardAck += OnTimeLimitedScoreRewardAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeLimitedScoreRewardAck -= OnTimeLimitedScoreRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeLimitedScoreRewardReq(BoxIndex);
        }

        private void OnTimeLimitedScoreRewardAck(TimeLimitedScoreRewardAck _msg)
        {
            this.Msg = _msg;
            // Updating the local list here lets callers see the box as taken without a further
            // refresh.
            if (_msg.Result == 0)
            {
                GameClient.instance.playerContext.TimeLimitedGachaScoreRewardList[BoxIndex].IsTaken = true;
                isSuccess = true;
            }
            Stop();
        }
    }
}
