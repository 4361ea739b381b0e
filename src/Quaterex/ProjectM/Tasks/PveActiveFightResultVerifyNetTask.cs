/*
 * Two tasks that submit a finished PVE battle for server verification and wait for the reply. Both
 * follow the same cycle: subscribe to their ack event, send the request through the player context
 * when networking starts, then store the ack and stop. PveInstanceBattleCommitNetTask reports an
 * instance level completion with difficulty and level info and waits for the common verify ack;
 * PveActiveFightResultVerifyNetTask sends an instance id and level id and waits for the active
 * verify ack.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater;

namespace Quaterex.ProjectM.Tasks
{
    internal class PveInstanceBattleCommitNetTask : NetworkTransactionTask
    {
        private int _instanceId;
        private InstanceDifficultType _difficultType;
        private ClientPveLevelInfo _levelInfo;
        private PveBattleSimCtx _simCtx;
        public PveInstanceBattleCommitNetTask(int instanceId, InstanceDifficultType difficultType, ClientPveLevelInfo levelInfo, PveBattleSimCtx simCtx)
            : base(typeof(PveInstanceBattleCommitNetTask).Name, 0, 10f, true, null)
        {
            _instanceId = instanceId;
            _difficultType = difficultType;
            _levelInfo = levelInfo;
            _simCtx = simCtx;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPVECommonFightResultVerifyAck += OnPVECommonFightResultVerifyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPVECommonFightResultVerifyAck -= OnPVECommonFightResultVerifyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The request is sent through OnPveInstanceLevelComplete, but the reply is taken from
            // EventOnPVECommonFightResultVerifyAck, the event subscribed in RegisterNetworkEvent.
            GameClient.instance.playerContext.OnPveInstanceLevelComplete(
                _instanceId,
                _difficultType,
                _levelInfo,
                _simCtx);
        }

        private void OnPVECommonFightResultVerifyAck(PVECommonFightResultVerifyAck msg)
        {
            // Success is set for any ack received; callers read Ack to learn what the server
            // returned.
            isSuccess = true;
            Ack = msg;

            Stop();
        }

        public PVECommonFightResultVerifyAck Ack
        {
            get; private set;
        }
    }

    internal class PveActiveFightResultVerifyNetTask : NetworkTransactionTask
    {
        private int _instanceId;
        private int _levelId;
        private PveBattleSimCtx _simCtx;
        /// <summary>
        /// Captures the ids and simulation context; nothing is sent until StartNetWorking runs.
        /// </summary>
        public PveActiveFightResultVerifyNetTask(int instanceId, int levelId, PveBattleSimCtx simCtx)
            : base(typeof(PveActiveFightResultVerifyNetTask).Name, 0, 10f, true, null)
        {
            _instanceId = instanceId;
            _levelId = levelId;
            _simCtx = simCtx;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPVEActiveFightResultVerifyAck += OnPVEActiveFightResultVerifyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Detached before the base unregistration, mirroring the order used when registering.
            GameClient.instance.playerContext.EventOnPVEActiveFightResultVerifyAck -= OnPVEActiveFightResultVerifyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnPveActiveFightResultVerify(
                _instanceId,
                _levelId,
                _simCtx);
        }

        private void OnPVEActiveFightResultVerifyAck(PVEActiveFightResultVerifyAck msg)
        {
            // As with the commit task, receiving the ack is enough to mark success; the stored Ack
            // carries the rest.
            isSuccess = true;
            Ack = msg;

            Stop();
        }

        public PVEActiveFightResultVerifyAck Ack
        {
            get; private set;
        }
    }
}
