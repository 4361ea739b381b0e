/*
 * Network task that sends one mall gacha request with the chosen gacha type and continuous flag,
 * then waits for the reply. The base class subscribes the handlers and calls StartNetWorking once
 * its waiting layer has loaded. The reply is kept in Msg, and a Result of 0 marks success before
 * the task stops.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;

using ProtoBuf;
using System;
using System.Reflection;

using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class MallGachaReqNetTask : NetworkTransactionTask
    {
        public GachaType gachaType;
        public bool isContinuousGacha = false;

        public MallGachaReqNetTask() : base(MethodInfo.GetCurrentMethod().DeclaringType.Name, 0)
        {

        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            // Removed again in UnregisterNetworkEvent, so a reply is not handled after the task
            // stops or while a relogin runs.
            GameClient.instance.playerContext.EventOnMallGachaReturnInfo += new Action<MallGachaAck>(OnMallGachaReturnInfoAck);
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMallGachaReturnInfo -= new Action<MallGachaAck>(OnMallGachaReturnInfoAck);

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            MallGachaReq req = new MallGachaReq();
            // The enum is sent as its integer value.
            req.GachaType = (int)gachaType;
            req.IsContinuousGacha = isContinuousGacha;
            GameClient.instance.playerContext.OnMallGachaReq(req);
        }

        private void OnMallGachaReturnInfoAck(MallGachaAck msg)
        {
            Msg = msg;
            isSuccess = (Msg.Result == 0);
            // Stop runs OnStop, which takes down the waiting layer and unsubscribes the handlers.
            Stop();
        }        

        // Out
        public MallGachaAck Msg { get; private set; }
    }
}
