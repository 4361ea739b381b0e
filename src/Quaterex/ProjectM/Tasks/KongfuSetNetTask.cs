/*
 * Sends a request to set a kongfu on a battle team card and waits for the acknowledgement.
 * RegisterNetworkEvent and UnregisterNetworkEvent attach and detach the ack handler on the player
 * context's event. StartNetWorking sends the request after the base setup runs, and the ack
 * handler records whether Result was zero and then stops the task.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuSetNetTask : NetworkTransactionTask
    {
        private ClientCardInfo _cardInfo;

        private int _index;

        private ulong _kongfuInstanceId;

        /// <summary>
        /// The three arguments are only stored here; StartNetWorking reads them when the request is
        /// sent.
        /// </summary>
        public KongfuSetNetTask(
            ClientCardInfo cardInfo,
            int index,
            ulong kongfuInstanceId)
            : base(typeof(KongfuSetNetTask).Name, 0, 8, false)
        {
            _cardInfo = cardInfo;
            _index = index;
            _kongfuInstanceId = kongfuInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuSetAck += this.OnKongfuSetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuSetAck -= this.OnKongfuSetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The team slot comes from the card's BattleTeamSlotIndex, not from index; index and
            // the kongfu instance id are passed through unchanged.
            GameClient.instance.playerContext.OnBattleTeamChangeKongfu(_cardInfo.BattleTeamSlotIndex, _index, _kongfuInstanceId);
        }

        private void OnKongfuSetAck(KongfuSetAck msg)
        {
            Debug.Log("KongfuSetNetTask OnKongfuSetAck");
            // Any nonzero Result counts as failure, and the code itself is not kept, so listeners
            // see only isSuccess.
            if (msg.Result == 0)
            {
                this.isSuccess = true;
            }
            else
            {
                this.isSuccess = false;
            }

            this.Stop();
        }
    }
}
