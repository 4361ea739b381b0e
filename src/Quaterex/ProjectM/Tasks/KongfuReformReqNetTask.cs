/*
 * Sends a kongfu reform request for one instance id through the player context and waits for the
 * matching ack event. The overrides subscribe the handler, send the id and later unsubscribe. The
 * handler sets isSuccess, stores the ack in Msg for the caller to read once the task stops, and
 * then stops the task.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuReformReqNetTask : NetworkTransactionTask
    {
        private ulong _kongfuInstanceId;
        private List<ulong> _costKongfuList = new List<ulong>();
        public KongfuReformReqNetTask(ulong kongfuInstanceId) :
            base(typeof(KongfuReformReqNetTask).Name, 0, 8.0f)
        {
            _kongfuInstanceId = kongfuInstanceId;
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnKongfuReformAck += OnKongfuReformAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuReformAck -= OnKongfuReformAck;

            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnKongfuReform(_kongfuInstanceId);
        }

        private void OnKongfuReformAck(KongfuReformAck msg)
        {
            // Only Result 0 counts as success here, unlike the enhance task, which also accepts
            // -4.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        public KongfuReformAck Msg { get; private set; }
    }
}
