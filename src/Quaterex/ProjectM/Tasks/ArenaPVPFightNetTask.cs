/*
 * Sends an arena fight request against a chosen opponent and rank, then stops when the matching
 * ack arrives. The ack is kept in Msg, and a non-negative Result counts as success.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class ArenaPVPFightNetTask : NetworkTransactionTask
    {
        public ArenaPVPFightAck Msg
        {
            get;
            private set;
        }

        string _enemyId;
        int _enemyRank;

        public ArenaPVPFightNetTask(string enemyId, int enemyRank)
            : base(typeof(ArenaPVPFightNetTask).Name)
        {
            _enemyId = enemyId;
            _enemyRank = enemyRank;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // The ack handler is attached before StartNetWorking sends the request.
            GameClient.instance.playerContext.EventOnArenaPVPFightAck += OnArenaPVPFightAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Detaches the handler before base cleanup, the reverse of the registration order.
            GameClient.instance.playerContext.EventOnArenaPVPFightAck -= OnArenaPVPFightAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnArenaPVPFightReq(_enemyId, _enemyRank);
        }

        void OnArenaPVPFightAck(ArenaPVPFightAck msg)
        {
            // Negative Result values mark failure, but Msg is still stored for the caller.
            isSuccess = (msg.Result >= 0);
            Msg = msg;
            Stop();
        }
    }
}
