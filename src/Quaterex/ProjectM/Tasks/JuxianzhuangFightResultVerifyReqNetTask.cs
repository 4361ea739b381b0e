/*
 * Asks the server to verify a Juxianzhuang fight result, sending the instance id, level id, battle
 * simulation context and default-instance flag captured at construction. The task subscribes to
 * the verify ack, sends the request once networking starts, and on reply stores the message in Ack
 * and stops.
 */
using Quaterex.ProjectM;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater;


namespace Quaterex.ProjectM.Tasks
{
    internal class JuxianzhuangFightResultVerifyReqNetTask : NetworkTransactionTask
    {
        private int _instanceId;
        private int _levelId;
        private PveBattleSimCtx _simCtx;
        private bool _isDefaultInstance;
        public JuxianzhuangFightResultVerifyReqNetTask(int instanceId, int levelId, PveBattleSimCtx simCtx, bool isDefaultInstance)
            : base(typeof(JuxianzhuangFightResultVerifyReqNetTask).Name, 0, 10f, true, null)
        {
            _instanceId = instanceId;
            _levelId = levelId;
            _simCtx = simCtx;
            _isDefaultInstance = isDefaultInstance;
        }

        protected override void RegisterNetworkEvent()
        {
            // The handler is attached after the base registration and detached before the base
            // unregistration, so the two overrides mirror each other.
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnJuxianzhuangFightResultVerifyAck += OnJuxianzhuangFightResultVerifyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnJuxianzhuangFightResultVerifyAck -= OnJuxianzhuangFightResultVerifyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            GameClient.instance.playerContext.OnJuxianzhuangFightResultVerifyReq(
                _instanceId,
                _levelId,
                _simCtx,
                _isDefaultInstance);
        }

        private void OnJuxianzhuangFightResultVerifyAck(JuxianzhuangFightResultVerifyAck msg)
        {
            // Any ack counts as success here; its contents are not checked, so callers inspect Ack
            // for what the server returned.
            isSuccess = true;
            Ack = msg;

            Stop();
        }

        public JuxianzhuangFightResultVerifyAck Ack
        {
            get; private set;
        }
    }
}
