/*
 * Sends a kongfu-removal request through the player context for the card's battle-team slot and
 * waits for the matching acknowledgement. It records success from the ack's result code and then
 * stops the task. The ack listener is added after the base registration and removed before the
 * base unregistration.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuUnsetNetTask : NetworkTransactionTask
    {
        private ClientCardInfo _cardInfo;
        private int _kongfuIndex;

        public KongfuUnsetNetTask(ClientCardInfo cardInfo, int kongfuIndex)
            : base(typeof(KongfuUnsetNetTask).Name)
        {
            _cardInfo = cardInfo;
            _kongfuIndex = kongfuIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuUnSetAck += OnKongfuUnsetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuUnSetAck -= OnKongfuUnsetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The card's current BattleTeamSlotIndex is read at send time, so the card must still
            // be in a team slot when the task starts.
            GameClient.instance.playerContext.OnBattleTeamKongfuUnSet(_cardInfo.BattleTeamSlotIndex, _kongfuIndex);
        }

        void OnKongfuUnsetAck(KongfuUnSetAck msg)
        {
            Debug.Log("KongfuUnsetNetTask OnKongfuUnsetAck");
            // Any nonzero Result is a failure, and Stop is called in both branches, so every ack
            // ends the task.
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
