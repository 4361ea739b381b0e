/*
 * Asks the server to open a cumulative-consumption reward box for one achievement number, and ends
 * when the reply arrives. RegisterNetworkEvent hooks the ack event on the player context.
 * StartNetWorking runs the base step and then sends the request carrying _achieveNum. The ack
 * handler stores the reply and stops the task, and UnregisterNetworkEvent removes the hook.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class CumulativeConsumeRewardReqNetTask : NetworkTransactionTask
    {
        protected Int32 _achieveNum;
        public ConsumeActiveRewardAck Msg { get; private set; }
        public CumulativeConsumeRewardReqNetTask(Int32 achieveNum)
            : base(typeof(CumulativeConsumeRewardReqNetTask).Name)
        {
            _achieveNum = achieveNum;
        }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnConsumeActivityRewardBoxOpenAck += OnCumulativeConsumeRewardAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnConsumeActivityRewardBoxOpenAck -= OnCumulativeConsumeRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCumulativeConsumeRewardBoxOpenReq(_achieveNum);
        }

        private void OnCumulativeConsumeRewardAck(ConsumeActiveRewardAck _msg)
        {
            Msg = _msg;
            // Any reply ends the task, so a nonzero Result still stops it, only with isSuccess
            // false; Msg stays available for the caller to inspect.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }
}
