/*
 * Sends a sweep request for one instance and level through the player context, then waits for the
 * sweep acknowledgement event. On receiving it, the task records whether it succeeded, keeps the
 * reply and stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class JuxianzhuangSweepReqNetTask : NetworkTransactionTask
    {
        private int _instanceId;
        private int _levelId;
        private bool _isDefaultActive;

        public JuxianzhuangSweepReqNetTask(int instanceId, int levelId, bool isDefaultActive)
            : base(typeof(JuxianzhuangSweepReqNetTask).Name)
        {
            _instanceId = instanceId;
            _levelId = levelId;
            _isDefaultActive = isDefaultActive;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnJuxianzhuangSweepAck += OnJuxianzhuangSweepAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            // Removing the same handler that was added keeps a finished task from still reacting
            // to later sweep acknowledgements.
            GameClient.instance.playerContext.EventOnJuxianzhuangSweepAck -= OnJuxianzhuangSweepAck;
            base.UnregisterNetworkEvent();
            
        }
        protected override void StartNetWorking()
        {
           base.StartNetWorking();
            // The reply arrives later through OnJuxianzhuangSweepAck, not as a return value.
            GameClient.instance.playerContext.OnJuxianzhuangSweepReq(_instanceId, _levelId, _isDefaultActive);
        }

        private void OnJuxianzhuangSweepAck(JuxianzhuangSweepAck msg)
        {
            // Msg is kept even on failure, so callers can read Result.
            this.isSuccess = msg.Result == (int)ErrorCode.SUCCESS;
            this.Msg = msg;
          
            Stop();
        }

        /// <summary>
        /// Stays null until an acknowledgement has been handled.
        /// </summary>
        public JuxianzhuangSweepAck Msg { get; private set; }
    }
}
