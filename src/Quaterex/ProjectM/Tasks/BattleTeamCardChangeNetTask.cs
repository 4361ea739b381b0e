/*
 * Asks the server to swap one card in a battle team slot for another and waits for its reply. The
 * constructor stores the slot and both card instance ids, RegisterNetworkEvent subscribes to the
 * acknowledgement, StartNetWorking sends the request, and the acknowledgement handler records the
 * outcome and stops the task.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 新换上上阵卡牌
    /// </summary>
    class BattleTeamCardChangeNetTask : NetworkTransactionTask
    {
        public int iResult = 0;
        private ulong _destCardInstanceId;
        private int _index;
        private ulong _srcCardInstanceId;

        public BattleTeamCardChangeNetTask(int index, ulong srcCardInstanceId, ulong destCardInstanceId)
            : base(typeof (BattleTeamCardChangeNetTask).Name)
        {
            _index = index;
            _srcCardInstanceId = srcCardInstanceId;
            _destCardInstanceId = destCardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnBattleTeamChangeCardAck += OnBattleTeamChangeCardAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnBattleTeamChangeCardAck -= OnBattleTeamChangeCardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The slot index is cast to uint, so a negative index such as -1 would be sent as
            // 4294967295.
            GameClient.instance.playerContext.OnBattleTeamChangeCard((uint) _index, _srcCardInstanceId, _destCardInstanceId);
        }

        private void OnBattleTeamChangeCardAck(int ret)
        {
            isSuccess = ret == 0;
            Stop();
        }
    }
}
