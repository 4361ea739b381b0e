/*
 * Sends one chest-reward claim for a PVE instance, difficulty and box index, then waits for the
 * matching acknowledgement from the player context. Registering subscribes the ack handler,
 * starting sends the request, and the handler records the outcome and stops the task.
 */
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class InstanceChestRewardReqNetTask : NetworkTransactionTask
    {
        private int _pveInstanceId;
        private int _difficulty;
        private int _boxIndex;

        public InstanceChestRewardReqNetTask(int pveInstanceId, int difficulty, int boxIndex)
            : base(typeof(InstanceChestRewardReqNetTask).Name, 0, 8f, false, null)
        {
            _pveInstanceId = pveInstanceId;
            _difficulty = difficulty;
            _boxIndex = boxIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnInstanceChestRewardAck += OnInstanceChestRewardAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnInstanceChestRewardAck -= OnInstanceChestRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnInstanceChestRewardReq(_pveInstanceId, _difficulty, _boxIndex);
        }

        private void OnInstanceChestRewardAck(InstanceChestRewardAck msg)
        {
            // Success only when the ack's Result is zero; any other code leaves isSuccess false
            // while Msg still holds the reply for the caller.
            isSuccess = msg.Result == 0;
            Msg = msg;

            Stop();
        }

        public InstanceChestRewardAck Msg { get; private set; }
    }
}
