/*
 * Decomposes a list of equipment instances by sending their ids through the player context and
 * waiting for the equipment decompose acknowledgement. The reply is stored in Ack. Its Result code
 * sets isSuccess and decides whether the task stops or whether the player is sent back to login.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Log;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class EquipDecomposeNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Handed by reference to the decompose request when networking starts.
        /// </summary>
        private List<ulong> _instanceIdList;

        /// <summary>
        /// Null until the reply arrives.
        /// </summary>
        public EquipDecomposeAck Ack;

        public EquipDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof (EquipDecomposeNetTask).Name)
        {
            _instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnEquipDecomposeAck += OnEquipDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnEquipDecomposeAck -= OnEquipDecomposeAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnEquipDecompose(_instanceIdList);
        }

        void OnEquipDecomposeAck(EquipDecomposeAck ack)
        {
            // Result 0 is the only value that yields success.
            isSuccess = ack.Result == 0;
            Ack = ack;
            // For -100, the handler returns without calling Stop and isSuccess stays false; any
            // other code, such as 2, stops the task with isSuccess false.
            if (Ack != null && Ack.Result == -100)
            {
                ReturnToLoginByDirtyData();
                return;
            }
            isSuccess = Ack.Result == 0;
            Stop();
        }
    }
}
