/*
 * Requests the bonus box for one adventure level and completes on the server's ack. The level id
 * is captured at construction and sent when networking starts. The ack handler is added and
 * removed around the base registration in mirrored order.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    class AdventureBonusBoxReqNetTask : NetworkTransactionTask
    {

        int _levelId;
        public AdventureBonusBoxReqNetTask(int levelId)
            : base(typeof(AdventureBonusBoxReqNetTask).Name, 0, 10.0f, true)
        {
             _levelId= levelId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventureBonusBoxAck += this.OnAdventureBonusBoxAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventureBonusBoxAck -= this.OnAdventureBonusBoxAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventureBonusBoxReq(_levelId);
        }

        void OnAdventureBonusBoxAck(AdventureBonusBoxAck msg)
        {
            // Only a Result of 0 counts as success. For example, Result 3 leaves isSuccess false,
            // but the task stops either way.
            isSuccess = msg.Result == 0; 
            Stop();
        }

    }
}
