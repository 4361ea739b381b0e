/*
 * Submits a PVE fight for server verification, sending the level id and simulation context given
 * at construction, and keeps the server's reply. Callers read Msg after the task stops. The
 * handler is attached and detached around the base registration in mirrored order.
 */
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    class AdventurePVEFightResultVerifyReqNetTask : NetworkTransactionTask
    {

        int _pveLevelId;

        PveBattleSimCtx _simCtx;

        /// <summary>
        /// Null until the ack arrives, and set only by the ack handler.
        /// </summary>
        public AdventurePVEFightResultVerifyAck Msg { get; private set; }

        public AdventurePVEFightResultVerifyReqNetTask(int pveLevelId ,PveBattleSimCtx simCtx)
            : base(typeof(AdventurePVEFightResultVerifyReqNetTask).Name, 0, 10.0f, true)
        {
            _pveLevelId = pveLevelId;
            _simCtx = simCtx;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnAdventurePVEFightResultVerifyAck += this.OnAdventurePVEFightResultVerifyAck;
        }


        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnAdventurePVEFightResultVerifyAck -= this.OnAdventurePVEFightResultVerifyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnAdventurePVEFightResultVerifyReq(_pveLevelId, _simCtx);
        }

        void OnAdventurePVEFightResultVerifyAck(AdventurePVEFightResultVerifyAck msg)
        {
            // Every ack counts as success here, so the verification outcome itself has to be read
            // from Msg.
            isSuccess = true;
            Msg = msg;
            Stop();
        }

    }
}
