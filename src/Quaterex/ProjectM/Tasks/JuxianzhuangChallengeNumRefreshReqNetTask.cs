/*
 * Sends the challenge-count refresh request for the default or dynamic active, then finishes when
 * the acknowledgement arrives.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    class JuxianzhuangChallengeNumRefreshReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Sent with the request and chooses which active's count is refreshed.
        /// </summary>
        private bool isDefaultActive;

        public JuxianzhuangChallengeNumRefreshReqNetTask(bool isDefaultActive)
            : base(typeof(JuxianzhuangChallengeNumRefreshReqNetTask).Name, 0, 8f, false, null)
        {
            this.isDefaultActive = isDefaultActive;
        }

        /// <summary>
        /// The acknowledgement handler is attached only while the transaction runs.
        /// </summary>
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            GameClient.instance.playerContext.EventOnJuxianzhuangChallengeNumRefreshAck +=
                OnJuxianzhuangChallengeNumRefreshAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnJuxianzhuangChallengeNumRefreshAck -=
                OnJuxianzhuangChallengeNumRefreshAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            // The request goes out through playerContext after the base start logic.
            GameClient.instance.playerContext.OnJuxianzhuangChallengeNumRefreshReq(isDefaultActive);
        }

        private void OnJuxianzhuangChallengeNumRefreshAck(JuxianzhuangChallengeNumRefreshAck msg)
        {
            // A Result of 0 means success. Any other value leaves isSuccess false, and the message
            // is stored either way.
            isSuccess = msg.Result == 0;
            Msg = msg;
            Stop();
        }

        public JuxianzhuangChallengeNumRefreshAck Msg { get; private set;}
    }
}
