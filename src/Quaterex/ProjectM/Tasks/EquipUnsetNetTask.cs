/*
 * Runs a single equipment-removal request as a network transaction task. When started, it asks the
 * player context to unset the equipment at the given index for the card's battle-team slot. It
 * then waits for the matching acknowledgement. The ack listener is attached after the base
 * registration and detached before the base unregistration, so the two hooks mirror each other.
 */
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    class EquipUnsetNetTask : NetworkTransactionTask
    {
        private ClientCardInfo _cardInfo;
        private int _equipIndex;

        public EquipUnsetNetTask(ClientCardInfo cardInfo, int equipIndex)
            : base(typeof(EquipUnsetNetTask).Name)
        {
            _cardInfo = cardInfo;
            _equipIndex = equipIndex;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipUnSetAck += OnEquipUnsetAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipUnSetAck -= OnEquipUnsetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The slot index is read from the card when the request is sent, not when the task is
            // built.
            GameClient.instance.playerContext.OnBattleTeamEquipUnSet(_cardInfo.BattleTeamSlotIndex, _equipIndex);
        }

        void OnEquipUnsetAck(EquipUnSetAck msg)
        {
            Debug.Log("EquipUnsetNetTask OnEquipUnsetAck");
            // Only a zero Result means success; Stop runs either way, so the task ends on any ack.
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
