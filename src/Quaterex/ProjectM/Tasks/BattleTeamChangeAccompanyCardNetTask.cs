/*
 * Asks the server to replace an accompany card in a battle team slot and turns the reply into a
 * task result. The constructor arguments are kept in fields and sent once StartNetWorking runs,
 * and the handler hooked up in RegisterNetworkEvent sets isSuccess and stops the task.
 */
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// 换上伴生卡牌
    /// </summary>
    class BattleTeamChangeAccompanyCardNetTask : NetworkTransactionTask
    {
        private ulong _destCardInstanceId;
        private int _index;
        private ulong _srcCardInstanceId;

        public BattleTeamChangeAccompanyCardNetTask(int index, ulong srcCardInstanceId, ulong destCardInstanceId)
            : base(typeof (BattleTeamChangeAccompanyCardNetTask).Name)
        {
            _index = index;
            _srcCardInstanceId = srcCardInstanceId;
            _destCardInstanceId = destCardInstanceId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnBattleTeamChangeAccompanyCardAck += OnBattleTeamChangeAccompanyCardAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Unsubscribes before the base teardown, in the reverse of the order used when
            // registering.
            GameClient.instance.playerContext.EventOnBattleTeamChangeAccompanyCardAck -= OnBattleTeamChangeAccompanyCardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnBattleTeamChangeAccompanyCard((uint) _index, _srcCardInstanceId, _destCardInstanceId);
        }

        private void OnBattleTeamChangeAccompanyCardAck(int ret)
        {
            // A return code of 0 counts as success; any other value marks the task as failed but
            // still stops it.
            isSuccess = ret == 0;
            Stop();
        }
    }
}
