/*
 * Sends one kongfu enhance request through the player context and waits for its acknowledgement
 * event. The overrides subscribe the ack handler, send the target instance id with the ids to
 * consume, and later unsubscribe. The handler records the outcome, keeps the ack in Msg and stops
 * the task.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuEnhanceReqNetTask : NetworkTransactionTask
    {
        private ulong _kongfuInstanceId;
        private List<ulong> _costKongfuList = new List<ulong>();
        public KongfuEnhanceReqNetTask(ulong kongfuInstanceId, List<ulong> costKongfus) :
            base(typeof(KongfuEnhanceReqNetTask).Name, 0, 8.0f)
        {
            _kongfuInstanceId = kongfuInstanceId;
            // AddRange copies the ids, so later edits to the caller's list do not change what
            // StartNetWorking sends.
            _costKongfuList.AddRange(costKongfus);
        }

        override protected void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnKongfuEnhanceAck += OnKongfuEnhanceAck;
        }

        override protected void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuEnhanceAck -= OnKongfuEnhanceAck;

            base.UnregisterNetworkEvent();
        }

        override protected void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnKongfuEnhance(_kongfuInstanceId, _costKongfuList);
        }

        private void OnKongfuEnhanceAck(KongfuEnhanceAck msg)
        {
            // Result 0 and -4 both count as success; any other value leaves isSuccess false,
            // though Msg is stored either way.
            isSuccess = msg.Result == 0 || msg.Result == -4;
            Msg = msg;
            Stop();
        }

        public KongfuEnhanceAck Msg { get; private set; }
    }
}
