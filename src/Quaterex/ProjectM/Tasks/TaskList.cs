/*
 * Each class here runs one request/acknowledgement exchange with the server through the shared
 * GameClient.instance.playerContext. RegisterNetworkEvent subscribes a handler to one
 * acknowledgement event, StartNetWorking sends the matching request, and the handler records the
 * outcome and calls Stop. UnregisterNetworkEvent removes that same handler, so a subscription is
 * paired with each registration. Every constructor passes its own type name and the same two
 * numbers to NetworkTransactionTask. Some tasks count any acknowledgement as success, while others
 * succeed only when the acknowledgement's Result is zero.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Requests a game money supplement and keeps the server's acknowledgement in Msg.
    /// </summary>
    class GameMoneySupplementReqNetTask : NetworkTransactionTask
    {
        public GameMoneySupplementReqNetTask() : base(typeof(GameMoneySupplementReqNetTask).Name, 0, 8f)
		{
		}
        /// <summary>
        /// The base registration runs before this task subscribes, and UnregisterNetworkEvent below
        /// unsubscribes before calling the base, so teardown mirrors setup.
        /// </summary>
        protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGameMoneySupplementAck += OnGameMoneySupplementAck;
		}
        protected override void UnregisterNetworkEvent()
		{
            GameClient.instance.playerContext.EventOnGameMoneySupplementAck -= OnGameMoneySupplementAck;
			base.UnregisterNetworkEvent();
		}

        protected override void StartNetWorking()
		{
			// The base step runs first, and only then is the request sent.
			base.StartNetWorking();
			GameClient.instance.playerContext.OnGameMoneySupplementReq();

		}
        private void OnGameMoneySupplementAck(GameMoneySupplementAck ack)
		{
            // Any acknowledgement counts as success, because no result code is read.
            this.isSuccess = true;
			Msg = ack;
			// isSuccess and Msg are set before Stop, so both already hold their values while Stop
			// runs.
			this.Stop();
		}
        public GameMoneySupplementAck Msg { get; set; }
    }
    /// <summary>
    /// Requests arena information, following the same steps as the money supplement task.
    /// </summary>
    class PVPArenaInfoReqNetTask : NetworkTransactionTask
    {
        public PVPArenaInfoReqNetTask() : base(typeof(PVPArenaInfoReqNetTask).Name, 0, 8f)
		{
		}
        protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnArenaInfoAck += OnArenaInfoAck;
		}
        protected override void UnregisterNetworkEvent()
		{
            GameClient.instance.playerContext.EventOnArenaInfoAck -= OnArenaInfoAck;
			base.UnregisterNetworkEvent();
		}

        protected override void StartNetWorking()
		{
			base.StartNetWorking();
			GameClient.instance.playerContext.OnArenaInfoReq();

		}
        private void OnArenaInfoAck(ArenaInfoAck ack)
		{
            this.isSuccess = true;
			Msg = ack;
			this.Stop();
		}
        public ArenaInfoAck Msg { get; set; }
    }

    /// <summary>
    /// Requests active info and stores the acknowledgement in Msg.
    /// </summary>
    class JuxianzhuangActiveInfoReqNetTask : NetworkTransactionTask 
    {
        public JuxianzhuangActiveInfoReqNetTask():base(typeof(JuxianzhuangActiveInfoReqNetTask).Name, 0, 8.0f)
		{

		}
		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
			GameClient.instance.playerContext.EventOnJuXianZhuangActiveInfoAck += OnJuXianZhuangActiveInfoAck;
		}
		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnJuXianZhuangActiveInfoAck -= OnJuXianZhuangActiveInfoAck;
			base.UnregisterNetworkEvent();
		}
		
		protected override void StartNetWorking()
		{
			base.StartNetWorking();
            GameClient.instance.playerContext.OnJuxianzhuangActiveInfoReq();
		}
        private void OnJuXianZhuangActiveInfoAck(JuxianzhuangActiveInfoAck ack)
		{
            // Msg is assigned before isSuccess here, and both are set before Stop.
            this.Msg = ack;
            this.isSuccess = true;
			this.Stop();
		}

        public JuxianzhuangActiveInfoAck Msg { get; set; }

    }
    class DailyTaskSingleRewardReqNetTask : NetworkTransactionTask 
    {

        /// <summary>
        /// Chosen at construction and sent with the request as its integer value.
        /// </summary>
        private DailyTaskType taskType;
        public DailyTaskSingleRewardReqNetTask(DailyTaskType _type):base(typeof(DailyTaskSingleRewardReqNetTask).Name, 0, 8.0f)
		{
            this.taskType = _type;
		}
		protected override void RegisterNetworkEvent()
		{
			base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnDailyTaskSingleRewardAck+= OnDailyTaskSingleRewardAck;
		}
		protected override void UnregisterNetworkEvent()
		{
			GameClient.instance.playerContext.EventOnDailyTaskSingleRewardAck -= OnDailyTaskSingleRewardAck;
			base.UnregisterNetworkEvent();
		}
		
		protected override void StartNetWorking()
		{
			base.StartNetWorking();
			// The enum is cast to int because the request method takes the task type as a number.
			GameClient.instance.playerContext.OnDailyTaskSingleRewardReq((int)taskType);
		}
        private void OnDailyTaskSingleRewardAck(DailyTaskSingleRewardAck msg)
		{
            this.Msg = msg;
			// Success requires Result == 0, but Msg is stored either way, so a caller can still
			// read the failure code after a failed exchange.
			this.isSuccess = msg.Result == 0;
			this.Stop();
		}
        /// <summary>
        /// The setter is private, so only the acknowledgement handler assigns Msg.
        /// </summary>
        public DailyTaskSingleRewardAck Msg { get; private set; }
    }
    class TimeRewardReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Stays null until an acknowledgement arrives.
        /// </summary>
        public List<ProDropItemInfo> ItemList;

        public TimeRewardReqNetTask() : base(typeof(TimeRewardReqNetTask).Name, 0, 8f)
        {

        } 
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnTimeRewardAck += OnTimeRewardAck;
        }
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeRewardAck -= OnTimeRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeRewardReq();

        }
        private void OnTimeRewardAck(TimeRewardAck ack)
        {
            // Success requires Result == 0.
            this.isSuccess = ack.Result == 0;
            // ItemList is copied whatever the result, so after a failure it holds whatever list
            // the acknowledgement carried.
            ItemList = ack.ItemList;
            this.Stop();
        }
    }
    class PlayerSignInfoReqNetTask : NetworkTransactionTask
    {

        public PlayerSignInfoReqNetTask()
            : base(typeof(PlayerSignInfoReqNetTask).Name, 0, 8f)
        {


        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSignInInfoAck += OnSignInInfoAck;

        }

        /// <summary>
        /// Unlike most tasks here, the base unregistration runs before this handler is removed.
        /// </summary>
        protected override void UnregisterNetworkEvent()
        {
            base.UnregisterNetworkEvent();
            GameClient.instance.playerContext.EventOnSignInInfoAck -= OnSignInInfoAck;
        }

        protected override void StartNetWorking()
        {

            base.StartNetWorking();
            // Sends the sign-in request and waits for the sign-in info acknowledgement.
            GameClient.instance.playerContext.OnSignInReq();

        }


        /// <summary>
        /// Only the arrival of the acknowledgement matters, since its contents are not kept.
        /// </summary>
        private void OnSignInInfoAck(PlayerSignInfoAck ack)
        {

            this.isSuccess = true;
            this.Stop();
        }
    }

    class PlayerNameChangeReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Holds 0 until an acknowledgement arrives, and 0 is also the value OnPlayerNameChangeAck
        /// treats as success, so read it only after the task has stopped.
        /// </summary>
        public int result = 0;
        /// <summary>
        /// Starts as the requested name and is overwritten with the name the server returns.
        /// </summary>
        public string NewName = string.Empty;
        /// <summary>
        /// Passed through to the request unchanged.
        /// </summary>
        private bool _needItem = true;

        public PlayerNameChangeReqNetTask(string newName, bool needItem)
            : base(typeof(PlayerNameChangeReqNetTask).Name, 0, 8f)
        {
            NewName = newName;
            _needItem = needItem;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerNameChangeAck += OnPlayerNameChangeAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            // The base unregistration runs before this handler is removed, the same order as in
            // the sign-in task.
            base.UnregisterNetworkEvent();
            GameClient.instance.playerContext.EventOnPlayerNameChangeAck -= OnPlayerNameChangeAck;
        }

        protected override void StartNetWorking()
        {

            base.StartNetWorking();
            GameClient.instance.playerContext.OnPlayerNameChangeReq(NewName, _needItem);

        }

        private void OnPlayerNameChangeAck(PlayerNameChangeAck ack)
        {
            // The whole acknowledgement and its Result code are both kept, so callers can use
            // either one.
            Msg = ack;
            result = ack.Result;
            // NewName now holds the name from the acknowledgement, not the name passed to the
            // constructor.
            NewName = ack.NewName;
            // For example, a Result of 0 sets isSuccess to true, and any other value sets it to
            // false.
            this.isSuccess = ack.Result == 0;
            this.Stop();

        }

        public PlayerNameChangeAck Msg { get; private set; }
    }
    /// <summary>
    /// Requests gallery information and stores the acknowledgement in Msg.
    /// </summary>
    class GalleryInfoReqNetTask : NetworkTransactionTask
    {

        public GalleryInfoReqNetTask()
            : base(typeof(GalleryInfoReqNetTask).Name, 0, 8f)
        {

        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnGalleryInfoAck += OnGalleryInfoAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnGalleryInfoAck -= OnGalleryInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {

            base.StartNetWorking();
            GameClient.instance.playerContext.OnGalleryInfoReq();

        }

        private void OnGalleryInfoAck(GalleryInfoAck ack)
        {

            // Any acknowledgement counts as success, and the message is kept for the caller.
            this.isSuccess = true;
            Msg = ack;
            this.Stop();
        }

        public GalleryInfoAck Msg { get; set; }
    }
}
