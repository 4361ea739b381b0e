/*
 * Sends one winning-streak bonus claim for a box index and finishes when the matching
 * acknowledgement arrives. RegisterNetworkEvent subscribes the ack handler and
 * UnregisterNetworkEvent removes it, while StartNetWorking sends the request after the base setup.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuRobWinningStreakBonusReqNetTask : NetworkTransactionTask
    {
        private int _boxIndex;

        public KongfuRobWinningStreakBonusReqNetTask(int boxIndex) : base(typeof(KongfuRobWinningStreakBonusReqNetTask).Name, 0, 8f, false, null)
        {
            _boxIndex = boxIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuRobWinningStreakBonusAck += OnKongfuRobWinningStreakBonusAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobWinningStreakBonusAck -= OnKongfuRobWinningStreakBonusAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuRobWinningStreakBonusReq((uint)_boxIndex);
        }

        private void OnKongfuRobWinningStreakBonusAck(KongfuRobWinningStreakBonusAck msg)
        {
            // A Result of 0 counts as success; Msg is stored before Stop so onStop listeners can
            // read the item list.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        public KongfuRobWinningStreakBonusAck Msg { get; private set; }
    }
}
