/*
 * Asks the server to open a short-term recharge gift box and ends on the reply. AchieveNum is a
 * settable property, not a constructor argument, so the caller must assign it before networking
 * starts, when it is sent with the request. An unassigned value goes out as 0.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    internal class ShortTermRechargeBonusOpenReqNetTask : NetworkTransactionTask
    {
        public Int32 AchieveNum { get; set; }
        public ShortTermRechargeActiveGiftBoxOpenAck Msg { get; private set; }

        public ShortTermRechargeBonusOpenReqNetTask() : base(typeof(ShortTermRechargeBonusOpenReqNetTask).Name) { }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveGiftBoxOpenAck += OnShortTermRechargeActiveBonusOpenAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveGiftBoxOpenAck -= OnShortTermRechargeActiveBonusOpenAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnShortTermRechargeActiveInfoGiftBoxOpenReq(AchieveNum);

        }

        private void OnShortTermRechargeActiveBonusOpenAck(ShortTermRechargeActiveGiftBoxOpenAck _msg)
        {
            Msg = _msg;
            // Success requires Result 0; any reply stops the task and leaves the ack in Msg.
            isSuccess = Msg.Result == 0;
            Stop();
        }



    }
}
