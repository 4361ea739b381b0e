/*
 * Client-side network tasks for the SFExpress feature: fetching its info and task list, starting
 * and ending a task slot, and refreshing. Every class follows one pattern: RegisterNetworkEvent
 * subscribes a handler to one ack event on the player context, and StartNetWorking sends the
 * matching request with the values given to the constructor. The handler then records the outcome
 * and calls Stop(). UnregisterNetworkEvent removes the handler before the base cleanup, the
 * reverse of the base-first order used when registering. No state is shared between the classes;
 * each reads only the ack it subscribed to.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    internal class SFExpressInfoNetTask : NetworkTransactionTask
    {
        public SFExpressInfoNetTask()
            : base(typeof(SFExpressInfoNetTask).Name, 0, 8f, false)
        {
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressInfoAck += OnSFExpressInfoAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressInfoAck -= OnSFExpressInfoAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {   
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressInfoReq();
        }
        /// <summary>
        /// Any info ack counts as success; its content is not read here, so callers get only
        /// isSuccess.
        /// </summary>
        private void OnSFExpressInfoAck(SFExpressInfoAck ack)
        {
            isSuccess = true;
            this.Stop();
        }
    }

    internal class SFExpressTaskListNetTask : NetworkTransactionTask
    {
        public SFExpressTaskListNetTask(int index)
            : base(typeof(SFExpressTaskListNetTask).Name, 0, 8f, false)
        {
            _InfoIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskListAck += OnSFExpressTaskListAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskListAck -= OnSFExpressTaskListAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskListReq(_InfoIndex);
        }
        /// <summary>
        /// Success does not depend on the ack's content; only isSuccess is set before stopping.
        /// </summary>
        private void OnSFExpressTaskListAck(SFExpressTaskListAck ack)
        {
            isSuccess = true;
            this.Stop();
        }
        /// <summary>
        /// Set by the constructor and sent as the only argument of the task-list request.
        /// </summary>
        public int _InfoIndex { get; set; }
    }

    internal class SFExpressTaskSlotStartNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Copied from the ack's Result so callers can tell failure codes apart; isSuccess is true
        /// only when it is 0.
        /// </summary>
        public int Result = 0;
        public SFExpressTaskSlotStartNetTask(int index, int taskLId, List<ulong> cardInsId)
            : base(typeof(SFExpressTaskSlotStartNetTask).Name, 0, 8f, false)
        {
            InfoIndex = index;
            TaskId = taskLId;
            CardInsId = cardInsId;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotStartAck += OnSFExpressTaskSlotStartAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotStartAck -= OnSFExpressTaskSlotStartAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskSlotStartReq(InfoIndex, TaskId, CardInsId);
        }
        private void OnSFExpressTaskSlotStartAck(SFExpressTaskSlotStartAck ack)
        {
            // Result and isSuccess are written before Stop() so that code reacting to the stop
            // reads the reply's values.
            isSuccess = (ack.Result == 0);//0 成功
            Result = ack.Result;
            this.Stop();
        }
        public int InfoIndex { get; set; }
        public int TaskId { get; set; }
        /// <summary>
        /// Sent to the start request as given; a List is a reference type, so changes made to it
        /// before StartNetWorking runs reach the request.
        /// </summary>
        public List<ulong> CardInsId { get; set; }
    }

    internal class SFExpressTaskSlotEndNetTask : NetworkTransactionTask
    {
        public int Result = 0;
        /// <summary>
        /// The whole end-slot reply, kept alongside Result so callers can read fields beyond the
        /// code; it stays null until an ack arrives.
        /// </summary>
        public SFExpressTaskSlotEndAck Msg;
        public SFExpressTaskSlotEndNetTask(int index)
            : base(typeof(SFExpressTaskSlotEndNetTask).Name, 0, 8f, false)
        {
            InfoIndex = index;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotEndAck += OnSFExpressTaskSlotEndAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressTaskSlotEndAck -= OnSFExpressTaskSlotEndAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressTaskSlotEndReq(InfoIndex);
        }
        private void OnSFExpressTaskSlotEndAck(SFExpressTaskSlotEndAck ack)
        {
            isSuccess = (ack.Result == 0);
            Result = ack.Result;
            Msg = ack;
            this.Stop();
        }
        public int InfoIndex { get; set; }
    }

    internal class SFExpressTaskRefreshNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Sent as the single argument of the refresh request.
        /// </summary>
        public bool IsGoldRefresh;
        /// <summary>
        /// Starts at -100 and keeps that value if the task stops without a refresh ack; otherwise
        /// it holds the ack's Result, where 0 means success.
        /// </summary>
        public int Result = -100;
        public SFExpressTaskRefreshNetTask(bool isGoldRefresh)
            : base(typeof(SFExpressTaskRefreshNetTask).Name, 0, 8f, false)
        {
            IsGoldRefresh = isGoldRefresh;
        }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSFExpressRefreshAck += OnSFExpressRefreshAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnSFExpressRefreshAck -= OnSFExpressRefreshAck;
            base.UnregisterNetworkEvent();
        }
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnSFExpressRefreshReq(IsGoldRefresh);
        }
        private void OnSFExpressRefreshAck(SFExpressRefreshAck ack)
        {
            isSuccess = (ack.Result == 0);
            Result = ack.Result;
            this.Stop();
        }
    }
}
