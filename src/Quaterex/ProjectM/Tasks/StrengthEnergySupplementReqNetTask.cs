/*
 * Requests a strength supplement, an energy supplement or both from the server as one network
 * transaction. The constructor records which resources are wanted, and starting the network phase
 * sends them. The ack handler registered beforehand sets success from a zero Result, exposes the
 * ack through Msg and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class StrengthEnergySupplementReqNetTask: NetworkTransactionTask
    {
        /// <summary>
        /// The constructor takes strength first and the fields are assigned energy first. The
        /// request sends strength first again, so its argument order matches the constructor's.
        /// </summary>
        public StrengthEnergySupplementReqNetTask(bool strength, bool energy):base(typeof(StrengthEnergySupplementReqNetTask).Name)
        {
            _needEnergySupplement = energy;
            _needStrengthSupplement = strength;
        }

        public StrengthEnergySupplementAck Msg
        {
            get;
            private set;
        }
        
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnStrengthEnergySupplementAck += OnStrengthEnergySupplementAck;
        }

        protected override void UnregisterNetworkEvent()
        {
             GameClient.instance.playerContext.EventOnStrengthEnergySupplementAck -= OnStrengthEnergySupplementAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnStrengthEnergySupplementReq(_needStrengthSupplement,_needEnergySupplement);

        }
        
        private void OnStrengthEnergySupplementAck(StrengthEnergySupplementAck msg)
        {
            this.isSuccess = (msg.Result == 0);
            Msg = msg;
            this.Stop();
        }

        private bool _needStrengthSupplement;
        private bool _needEnergySupplement;
        
    }
}
