/*
 * Requests the arena top-rank list and stops on the first top-rank ack. The ack is kept in Msg for
 * the caller to read in onStop.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 向服务器请求盗圣排行榜信息
    /// </summary>
    class ArenaTopRankReqNetTask : NetworkTransactionTask
    {
        public ArenaTopRankReqNetTask()
            : base(typeof(ArenaTopRankReqNetTask).Name)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // Subscribed before the request goes out in StartNetWorking.
            GameClient.instance.playerContext.EventOnArenaTopRankAck += OnArenaTopRankAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnArenaTopRankAck -= OnArenaTopRankAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnArenaTopRankReq();
        }

        public ArenaTopRankAck Msg { get; private set; }
        private void OnArenaTopRankAck(ArenaTopRankAck msg)
        {
            Msg = msg;
            // Any ack counts as success; the message contents are not checked.
            isSuccess = true;
            Stop();
        }
    }
}
