/*
 * Buys VIP-profit qualification with a first-stage flag and ends on the server's reply. The flag
 * is fixed by the constructor and sent by StartNetWorking after the base step. The ack handler
 * stores the reply, sets success from its Result and stops the task.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class VIPProfitQualificateBuyReqNetTask : NetworkTransactionTask
    {
        public VIPProfitQualificateBuyAck Msg { get; private set; }
        public bool IsFirstStage { get; private set; }

        public VIPProfitQualificateBuyReqNetTask(bool isFirstStage)
            : base(typeof(VIPProfitQualificateBuyReqNetTask).Name)
        {
            IsFirstStage = isFirstStage;
        }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitQualificateBuyAck += OnVIPProfitQualificateBuyAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnVIPProfitQualificateBuyAck -= OnVIPProfitQualificateBuyAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnVIPProfitQualificateBuyReq(IsFirstStage);
        }

        private void OnVIPProfitQualificateBuyAck(VIPProfitQualificateBuyAck _msg)
        {
            Msg = _msg;
            // A nonzero Result stops the task with isSuccess false; IsFirstStage stays readable
            // afterwards, so a stop handler can tell which stage was requested.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }
}
