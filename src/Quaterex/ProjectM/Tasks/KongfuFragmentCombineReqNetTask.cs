/*
 * Sends a fragment-combine request for one kongfu id and ends when the matching ack arrives.
 * RegisterNetworkEvent attaches the ack handler after the base registration.
 * UnregisterNetworkEvent removes it before the base unregistration. StartNetWorking sends the
 * request through the player context. The ack handler records the result code and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuFragmentCombineReqNetTask : NetworkTransactionTask
    {
        public KongfuFragmentCombineReqNetTask(int kongfuId) 
            : base(typeof(KongfuFragmentCombineReqNetTask).Name, 0,8f)
        {
            _kongfuId = kongfuId;
        }
        
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuFragmentCombineAck += OnKongfuFragmentCombineAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuFragmentCombineAck -= OnKongfuFragmentCombineAck;
            base.UnregisterNetworkEvent();
        }
       
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuFragmentCombineReq(_kongfuId);
        }
        private void OnKongfuFragmentCombineAck(KongfuFragmentCombineAck msg)
        {
            // Only result code 0 counts as success; any other code is still kept in Result for the
            // caller to inspect.
            isSuccess = msg.Result == 0;
            Result = msg.Result;
            Stop();
        }
        public int Result { get; private set; }
        private int _kongfuId;
    }
}
