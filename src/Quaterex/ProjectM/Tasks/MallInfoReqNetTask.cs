/*
 * Network task that asks for mall information and stops when the reply arrives. Any reply counts
 * as success and is kept in Msg. Disconnects, timeouts and the other failures are handled by
 * NetworkTransactionTask.
 */
using Quaterex.ProjectM.Core;

using ProtoBuf;
using System;
using System.Reflection;

using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.Tasks
{
    internal class MallInfoReqNetTask : NetworkTransactionTask
    {
        public MallInfoReqNetTask() : base(MethodInfo.GetCurrentMethod().DeclaringType.Name, 0)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // Added after the base subscriptions and removed before the base ones, so the reply
            // handler is live only while the task waits.
            GameClient.instance.playerContext.EventOnMallInfoAck += new Action<MallInfo>(OnMallInfoAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallInfoAck -= new Action<MallInfo>(OnMallInfoAck);

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMallInfoReq();
        }        

        private void OnMallInfoAck(MallInfo msg)
        {
            Msg = msg;
            isSuccess = true;
            Stop();
        }

        // Out
        public MallInfo Msg { get; private set; }
    }
}
