/*
 * Sends a kongfu decompose request for a list of instance ids and waits for the matching
 * acknowledgement. The event hook is added after the base registration and removed before the base
 * teardown. Starting the network phase fires the request. The reply handler stores the ack and
 * maps its Result to success, a stop, or a return to login.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Log;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuDecomposeNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Passed unchanged to the request when networking starts.
        /// </summary>
        private List<ulong> _instanceIdList;

        /// <summary>
        /// Null until the reply arrives; holds the full reply after that.
        /// </summary>
        public KongfuDecomposeAck Ack;

        public KongfuDecomposeNetTask(List<ulong> instanceIdList)
            : base(typeof (KongfuDecomposeNetTask).Name)
        {
            _instanceIdList = instanceIdList;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnKongfuDecomposeAck += OnKongfuDecomposeAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuDecomposeAck -= OnKongfuDecomposeAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnKongfuDecompose(_instanceIdList);
        }

        void OnKongfuDecomposeAck(KongfuDecomposeAck ack)
        {
            // Result 0 gives success; a value such as 1 gives failure.
            isSuccess = ack.Result == 0;
            Ack = ack;
            // For -100, control leaves before Stop, so this handler does not end the task, and
            // isSuccess is false.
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
