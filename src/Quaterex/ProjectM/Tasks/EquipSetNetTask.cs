/*
 * Asks the server to put an equipment instance into one equipment slot of a battle-team card, then
 * reports whether the server accepted it. The constructor stores its inputs, StartNetWorking sends
 * them through the player context, and the reply handler maps the result code to isSuccess before
 * stopping. The handler is hooked and unhooked around the base registration calls.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using PMCommonUtility = Quaterex.ProjectM.CommonUtility.PMCommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class EquipSetNetTask : NetworkTransactionTask
    {
        public EquipSetNetTask(ClientCardInfo cardInfo, int equipIndex, ulong equipInstanceId) : base(typeof (EquipSetNetTask).Name)
        {
            _cardInfo = cardInfo;
            _equipIndex = equipIndex;
            _equipInstanceId = equipInstanceId;
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipSetAck += OnEquipSetAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipSetAck -= OnEquipSetAck;
            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();
            // BattleTeamSlotIndex is read from the card when the request is sent, not when the
            // task is built, so any change to the card in between is sent as it stands.
            GameClient.instance.playerContext.OnBattleTeamChangeEquip(_cardInfo.BattleTeamSlotIndex, _equipIndex, _equipInstanceId);
        }

        void OnEquipSetAck(EquipSetAck msg)
        {
            Debug.Log("EquipSetNetTask OnEquipSetAck");

            // A result of 0 means accepted; every other code becomes a plain failure, and the code
            // itself is not kept.
            if (msg.Result == 0)
            {
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
            }

            Stop();
        }

        ClientCardInfo _cardInfo;
        int _equipIndex;
        ulong _equipInstanceId;
    }
}
