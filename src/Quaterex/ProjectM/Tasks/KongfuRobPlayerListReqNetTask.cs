/*
 * Requests the list of players who can be robbed for one fragment index of a kongfu id, and ends
 * when the ack arrives. The ack handler is attached and detached around the base class's own
 * registration. The request carries both the id and the fragment index. Any ack is treated as
 * success, and the whole message is kept in Msg.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    class KongfuRobPlayerListReqNetTask : NetworkTransactionTask
    {
        public KongfuRobPlayerListReqNetTask(int kongfuId, int kongfuFragmentIndex) 
            : base(typeof(KongfuRobPlayerListReqNetTask).Name, 0,8f)
        {
            _kongfuFragmentIndex = kongfuFragmentIndex;
            _kongfuId = kongfuId;
        }
        
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnKongfuRobPlayerListAck += OnKongfuRobPlayerListAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnKongfuRobPlayerListAck -= OnKongfuRobPlayerListAck;
            base.UnregisterNetworkEvent();
        }
       
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnKongfuRobPlayerListReq(_kongfuId,_kongfuFragmentIndex);
        }
        private void OnKongfuRobPlayerListAck(KongfuRobPlayerListAck msg)
        {
            Msg = msg;
            // The ack's contents are not checked here; callers read them from Msg.
            isSuccess = true;
            Stop();
        }
        public KongfuRobPlayerListAck Msg { get; private set; }
        private int _kongfuId;
        private int _kongfuFragmentIndex;
    }
}
