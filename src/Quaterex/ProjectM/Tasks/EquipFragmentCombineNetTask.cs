/*
 * Asks the server to combine fragments into the equipment with the given id, then waits for the
 * reply. The reply handler is added after the base registration and removed before the base
 * unregistration. StartNetWorking sends the request, and the reply sets isSuccess before stopping
 * the task.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;
using PMCommonUtility = Quaterex.ProjectM.CommonUtility.PMCommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    internal class EquipFragmentCombineNetTask : NetworkTransactionTask
    {
        public EquipFragmentCombineNetTask(int equipId) : base(typeof (EquipFragmentCombineNetTask).Name)
        {
            _equipId = equipId;
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnEquipFragmentCombineAck += OnEquipFragmentCombineAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipFragmentCombineAck -= OnEquipFragmentCombineAck;
            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnEquipFragmentCombine(_equipId);
        }

        void OnEquipFragmentCombineAck(EquipFragmentCombineAck msg)
        {
            // Only a Result of 0 counts as success; any other code leaves isSuccess false.
            isSuccess = (msg.Result == 0);
            Stop();
        }

        int _equipId;
    }
}
