/*
 * Wraps single client-server exchanges as tasks: meal hall, recharge and consumption activities,
 * time-limited gacha, monthly VIP, level rewards and fight-power rewards. In RegisterNetworkEvent
 * each task class hooks a handler onto one reply event of GameClient.instance.playerContext.
 * StartNetWorking sends the matching request through the same context, and UnregisterNetworkEvent
 * removes the handler again. When the reply arrives, the handler stores it in a public property,
 * sets isSuccess and calls Stop, so callers read the reply after the task has finished. Request
 * arguments come from a settable property or a constructor argument and are read only when the
 * request is sent. GameActivityInfoReqNetTask instead fires many requests together and finishes
 * only once ten different replies have all been stored.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Fetches meal hall info. Any reply counts as success, because the handler sets isSuccess
    /// without inspecting the message.
    /// </summary>
    class MesshallInfoReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// The base constructor receives the class name through typeof, so the string follows a
        /// rename of the class; every task here uses the same pattern.
        /// </summary>
        public MesshallInfoReqNetTask() : base(typeof(MesshallInfoReqNetTask).Name)
        {

        }

        /// <summary>
        /// Stays null until OnMesshallInfoAck runs. The private setter means only the handler fills
        /// it.
        /// </summary>
        public MesshallInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            // Here the handler is added after the base registration, while several tasks below add
            // it before. Every Unregister override removes its handler before calling the base.
            GameClient.instance.playerContext.EventOnMesshallInfoAck += OnMesshallInfoAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMesshallInfoAck -= OnMesshallInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // The request takes no arguments, and its reply is delivered only through the event
            // subscribed above.
            GameClient.instance.playerContext.OnMesshallInfoReq();
        }

        /// <summary>
        /// Runs for any meal hall info reply raised on the shared player context, including the one
        /// produced by the request GameActivityInfoReqNetTask sends, since += adds to a multicast
        /// delegate rather than replacing it.
        /// </summary>
        private void OnMesshallInfoAck(MesshallInfoAck _msg)
        {
            Msg = _msg;
            isSuccess = true;
            Stop();
        }
    }

    /// <summary>
    /// Asks to take a meal. IsLunch must be set before the task starts, because StartNetWorking
    /// reads it when building the request.
    /// </summary>
    class MesshallMealReqNetTask : NetworkTransactionTask
    {
        public MesshallMealReqNetTask() : base(typeof(MesshallMealReqNetTask).Name)
        {

        }
        /// <summary>
        /// Read only inside StartNetWorking; changing it afterwards does not affect a request
        /// already sent. Defaults to false if never set.
        /// </summary>
        public bool IsLunch { get; set; }

        public MesshallMealAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnMesshallMealAck += OnMesshallMealAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMesshallMealAck -= OnMesshallMealAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMesshallHaveMealReq(IsLunch);
        }
	
        private void OnMesshallMealAck(MesshallMealAck _msg)
        {
            Msg = _msg;
            // Only a Result of 0 counts as success. For any other code the task still stops, and
            // Msg keeps the reply so the caller can read the failure code.
            isSuccess = Msg.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Fetches recharge activity info, treating any reply as success.
    /// </summary>
    class RechargeActiveInfoReqNetTask : NetworkTransactionTask
    {
        public RechargeActiveInfoReqNetTask() : base(typeof(RechargeActiveInfoReqNetTask).Name)
        {

        }

        public RechargeActiveInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnRechargeActiveInfoAck += OnRechargeActiveInfoAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnRechargeActiveInfoAck -= OnRechargeActiveInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnRechargeActiveInfoReq();
        }

        /// <summary>
        /// Listens on the same event as GameActivityInfoReqNetTask. If both tasks are running, one
        /// reply completes this task and also fills that task's RechargeMsg.
        /// </summary>
        private void OnRechargeActiveInfoAck(RechargeActiveInfoAck _msg)
        {
            Msg = _msg;
            isSuccess = true;
            Stop();
        }
    }

    /// <summary>
    /// Opens a recharge activity gift box chosen by AchieveNum, which must be set before the task
    /// starts.
    /// </summary>
    class RechargeBonusOpenReqNetTask : NetworkTransactionTask
    {
        public RechargeBonusOpenReqNetTask() : base(typeof(RechargeBonusOpenReqNetTask).Name)
        {

        }

        /// <summary>
        /// Passed unchanged as the only argument of OnRechargeActiveInfoGiftBoxOpenReq. It is 0 if
        /// never assigned, the default for int.
        /// </summary>
        public int AchieveNum
        {
            get;set;
        }

        public RechargeActiveGiftBoxOpenAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnRechargeActiveGiftBoxOpenAck += OnRechargeActiveBonusOpenAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnRechargeActiveGiftBoxOpenAck -= OnRechargeActiveBonusOpenAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnRechargeActiveInfoGiftBoxOpenReq(AchieveNum);
        }

        private void OnRechargeActiveBonusOpenAck(RechargeActiveGiftBoxOpenAck _msg)
        {
            Msg = _msg;
            // As with the other claim tasks, a nonzero Result still stops the task but leaves
            // isSuccess false, and the reply stays readable in Msg.
            isSuccess = Msg.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Fetches time-limited gacha info. Its event is also used by GameActivityInfoReqNetTask, so
    /// concurrent tasks of both kinds receive the same reply.
    /// </summary>
    class TimeLimitedGachaInfoReqNetTask : NetworkTransactionTask
    {
        public TimeLimitedGachaInfoReqNetTask() : base(typeof(TimeLimitedGachaInfoReqNetTask).Name)
        {

        }

        public TimeLimitedGachaInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeLimitedGachaInfoAck += OnTimeLimitedGachaInfoAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeLimitedGachaInfoAck -= OnTimeLimitedGachaInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeLimitedGachaInfoReq();
        }

        private void OnTimeLimitedGachaInfoAck(TimeLimitedGachaInfoAck _msg)
        {
            // No Result check here: any info reply, whatever its contents, marks the task
            // successful.
            Msg = _msg;
            isSuccess = true;
            Stop();
        }
    }

    /// <summary>
    /// Performs a time-limited gacha draw, passing IsContinuousGacha as the only argument of the
    /// draw request.
    /// </summary>
    class TimeLimitedSRGachaReqNetTask : NetworkTransactionTask
    {
        public TimeLimitedSRGachaReqNetTask() : base(typeof(TimeLimitedSRGachaReqNetTask).Name)
        {

        }


        /// <summary>
        /// Read at send time in StartNetWorking. False unless the caller sets it before start.
        /// </summary>
        public bool IsContinuousGacha
        {
            get; set;
        }

        public TimeLimitedGachaAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnTimeLimitedGachaAck += OnTimeLimitedGachaAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeLimitedGachaAck -= OnTimeLimitedGachaAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeLimitedGachaReq(IsContinuousGacha);
        }

        private void OnTimeLimitedGachaAck(TimeLimitedGachaAck _msg)
        {
            Msg = _msg;
            // Success requires Result 0. Msg is assigned first, so it is available to the caller
            // on failure too.
            isSuccess = Msg.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Fetches the time-limited gacha ranking. Note that the event it listens on is
    /// EventOnTimeLimitedRankInfoAck, whose name differs from the reply type.
    /// </summary>
    class TimeLimitedSRGachaRankInfoReqNetTask : NetworkTransactionTask
    {
        public TimeLimitedSRGachaRankInfoReqNetTask() : base(typeof(TimeLimitedSRGachaRankInfoReqNetTask).Name)
        {

        }

        public TimeLimitedGachaRankInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();
            GameClient.instance.playerContext.EventOnTimeLimitedRankInfoAck += OnTimeLimitedGachaRankInfoAck;

        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnTimeLimitedRankInfoAck -= OnTimeLimitedGachaRankInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnTimeLimitedGachaRankInfoReq();
        }

        private void OnTimeLimitedGachaRankInfoAck(TimeLimitedGachaRankInfoAck _msg)
        {
            // Any ranking reply counts as success, with no result code inspected.
            Msg = _msg;
            isSuccess = true;
            Stop();
        }
    }

    /// <summary>
    /// Fetches monthly VIP info, with success on any reply.
    /// </summary>
    class MonthVIPInfoReqNetTask : NetworkTransactionTask
    {
        public MonthVIPInfoReqNetTask() : base(typeof(MonthVIPInfoReqNetTask).Name)
        {

        }

        public MonthVIPInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMonthVIPInfoAck += OnMonthVIPInfoAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMonthVIPInfoAck -= OnMonthVIPInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMonthVIPInfoReq();
        }

        /// <summary>
        /// Shares EventOnMonthVIPInfoAck with GameActivityInfoReqNetTask, so a reply triggered by
        /// either task reaches both handlers while both are subscribed.
        /// </summary>
        private void OnMonthVIPInfoAck(MonthVIPInfoAck _msg)
        {
            Msg = _msg;
            isSuccess = true;
            Stop();
        }

    }

    /// <summary>
    /// Claims the monthly VIP daily bonus. The reply type is MonthVIPBounusAck, while the event is
    /// EventOnMonthVIPBonusAck.
    /// </summary>
    class MonthVIPDailyBonusReqNetTask : NetworkTransactionTask
    {
        public MonthVIPDailyBonusReqNetTask() : base(typeof(MonthVIPDailyBonusReqNetTask).Name)
        {

        }

        public MonthVIPBounusAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMonthVIPBonusAck += OnMonthVIPDailyBonusAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnMonthVIPBonusAck -= OnMonthVIPDailyBonusAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnMonthVIPBonusReq();
        }

        private void OnMonthVIPDailyBonusAck(MonthVIPBounusAck _msg)
        {
            Msg = _msg;
            // Success only when Result is 0. Other codes end the task with isSuccess false and the
            // reply kept in Msg.
            isSuccess = Msg.Result == 0;
            Stop();
        }

    }


    /// <summary>
    /// ACTIVE GAME INFO REQ TASK
    /// </summary>
    class GameActivityInfoReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Takes no arguments; every request this task sends is parameterless.
        /// </summary>
        public GameActivityInfoReqNetTask() : base(typeof(GameActivityInfoReqNetTask).Name)
        {

        }

        /// <summary>
        /// Each of these ten properties stays null until its reply arrives. CheckTaskFinished
        /// treats all ten as the completion set, so the task cannot succeed while any one is null.
        /// </summary>
        public RechargeActiveInfoAck RechargeMsg { get; private set; }
        public MonthVIPInfoAck MonthVIPMsg { get; private set; }
        public TimeLimitedGachaInfoAck TLGMsg { get; private set; }
        public PlayerLevelProfitInfoAck ProfitMsg { get; private set; }
        public TreasureHuntBriefInfoAck BriefMsg { get; private set; }
        public DailyRechargeActiveInfoAck DailyRechargeMsg { get; private set; }
        public ConsumeActiveInfoAck ConsumeMsg { get; private set; }
        public ActivityRemindInfoAck RemindMsg { get; private set; }
		public VIPProfitProfitInfoAck VipProfitInfoMsg { get; private set; }
        public ShortTermRechargeActiveInfoAck ShortTermRechargeInfoMsg { get; private set; }


        /// <summary>
        /// Subscribes eleven handlers before the base registration. Two events bind to methods both
        /// named OnCumulativeConsumeInfoAck, and overload resolution picks the right one by the
        /// event's parameter type: ConsumeActiveInfoAck or ActivityRemindInfoAck.
        /// </summary>
        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnRechargeActiveInfoAck += OnRechargeActiveInfoAck;
            GameClient.instance.playerContext.EventOnMonthVIPInfoAck += OnMonthVIPInfoAck;
            GameClient.instance.playerContext.EventOnTimeLimitedGachaInfoAck += OnTimeLimitedGachaInfoAck;
            GameClient.instance.playerContext.EventOnPlayerLevelProfitInfoAck += OnPlayerLevelProfitInfoAck;
            GameClient.instance.playerContext.EventOnTreasureHuntBriefInfoAck += OnTreasureHuntBriefInfoAck;
            GameClient.instance.playerContext.EventOnDailyRechargeInfoAck += OnDailyRechargeInfoAck;
            GameClient.instance.playerContext.EventOnConsumeActivityInfoAck += OnCumulativeConsumeInfoAck;
            GameClient.instance.playerContext.EventOnRemindActivityInfoAck += OnCumulativeConsumeInfoAck;
            // The shop list reply is not stored and is not one of the ten checked values. Its
            // handler only re-runs the completion check.
            GameClient.instance.playerContext.EventOnShopListAck += OnShopListAck;
            GameClient.instance.playerContext.EventOnVIPProfitProfitInfoAck += OnVIPProfitProfitInfoAck;
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveInfoAck += OnShortTermRechargeInfoAck;
            base.RegisterNetworkEvent();
        }

        /// <summary>
        /// Removes the same eleven handlers, again relying on overload resolution for the consume
        /// and remind events. A handler left attached would keep writing into this task's
        /// properties after it ends.
        /// </summary>
        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnRechargeActiveInfoAck -= OnRechargeActiveInfoAck;
            GameClient.instance.playerContext.EventOnMonthVIPInfoAck -= OnMonthVIPInfoAck;
            GameClient.instance.playerContext.EventOnTimeLimitedGachaInfoAck -= OnTimeLimitedGachaInfoAck;
            GameClient.instance.playerContext.EventOnPlayerLevelProfitInfoAck -= OnPlayerLevelProfitInfoAck;
            GameClient.instance.playerContext.EventOnTreasureHuntBriefInfoAck -= OnTreasureHuntBriefInfoAck;
            GameClient.instance.playerContext.EventOnDailyRechargeInfoAck -= OnDailyRechargeInfoAck;
            GameClient.instance.playerContext.EventOnConsumeActivityInfoAck -= OnCumulativeConsumeInfoAck;
            GameClient.instance.playerContext.EventOnRemindActivityInfoAck -= OnCumulativeConsumeInfoAck;
            GameClient.instance.playerContext.EventOnShopListAck -= OnShopListAck;
            GameClient.instance.playerContext.EventOnVIPProfitProfitInfoAck -= OnVIPProfitProfitInfoAck;
            GameClient.instance.playerContext.EventOnShortTermRechargeActiveInfoAck -= OnShortTermRechargeInfoAck;
            base.UnregisterNetworkEvent();
        }

        /// <summary>
        /// Sends twelve requests one after another. Their replies are handled in whatever order
        /// they arrive, which is why every handler re-checks the whole set instead of counting
        /// arrivals.
        /// </summary>
        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            // No property here stores a meal hall reply, and no handler is attached for it, so
            // this request does not count toward completion.
            GameClient.instance.playerContext.OnMesshallInfoReq();
            GameClient.instance.playerContext.OnRechargeActiveInfoReq();
            GameClient.instance.playerContext.OnMonthVIPInfoReq();
            GameClient.instance.playerContext.OnTimeLimitedGachaInfoReq();
            GameClient.instance.playerContext.OnPlayerLevelProfitInfoReq();
            GameClient.instance.playerContext.OnTreasureHuntBriefInfoReq();
            GameClient.instance.playerContext.OnDailyRechargeInfoReq();
            GameClient.instance.playerContext.OnCumulativeConsumeInfoReq();
            GameClient.instance.playerContext.OnRemindActivityInfoReq();
            GameClient.instance.playerContext.OnMysteryBussinessShopListReq();
            GameClient.instance.playerContext.OnVIPProfitProfitInfoReq();
            GameClient.instance.playerContext.OnShortTermRechargeActiveInfoReq();
        }

        /// <summary>
        /// Every handler below follows the same two steps: store the reply, then stop with success
        /// only if CheckTaskFinished sees all ten values. Example: with nine stored and TLGMsg
        /// still null, each check returns false; when the gacha info reply lands, the check passes
        /// and that handler calls Stop.
        /// </summary>
        private void OnRechargeActiveInfoAck(RechargeActiveInfoAck _msg)
        {
            RechargeMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }
        private void OnMonthVIPInfoAck(MonthVIPInfoAck _msg)
        {
            MonthVIPMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }
        private void OnTimeLimitedGachaInfoAck(TimeLimitedGachaInfoAck _msg)
        {
            TLGMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }
        private void OnPlayerLevelProfitInfoAck(PlayerLevelProfitInfoAck _msg)
        {
            ProfitMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }
        private void OnTreasureHuntBriefInfoAck(TreasureHuntBriefInfoAck _msg)
        {
            BriefMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// A second reply of a kind already stored overwrites the first and does not change how
        /// many of the ten values are filled.
        /// </summary>
        private void OnDailyRechargeInfoAck(DailyRechargeActiveInfoAck _msg)
        {
            DailyRechargeMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// Fills ConsumeMsg only. The overload below with the same name handles the remind event.
        /// </summary>
        private void OnCumulativeConsumeInfoAck(ConsumeActiveInfoAck _msg)
        {
            ConsumeMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// Shares its name with the consume handler but takes ActivityRemindInfoAck, and fills
        /// RemindMsg rather than ConsumeMsg.
        /// </summary>
        private void OnCumulativeConsumeInfoAck(ActivityRemindInfoAck _msg)
        {
            RemindMsg = _msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// Records nothing from msg and only repeats the completion check, so it can finish the
        /// task only when the ten stored replies are already complete.
        /// </summary>
        private void OnShopListAck(ShopListAck msg)
        {
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// Stores the VIP profit info reply, one of the ten required values.
        /// </summary>
        private void OnVIPProfitProfitInfoAck(VIPProfitProfitInfoAck msg)
        {
            VipProfitInfoMsg = msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        private void OnShortTermRechargeInfoAck(ShortTermRechargeActiveInfoAck msg)
        {
            ShortTermRechargeInfoMsg = msg;
            if (CheckTaskFinished())
            {
                isSuccess = true;
                Stop();
            }
        }

        /// <summary>
        /// Returns true only when all ten reply properties are non-null. Nothing in this class
        /// stops the task otherwise, so it stays running until every one of them has been received.
        /// </summary>
        private bool CheckTaskFinished()
        {
            if (RechargeMsg != null
                && MonthVIPMsg != null
                && TLGMsg != null
                && ProfitMsg != null
                && BriefMsg != null
                && DailyRechargeMsg!=null
                && ConsumeMsg!=null
                && RemindMsg!=null
                && VipProfitInfoMsg!=null
                && ShortTermRechargeInfoMsg!=null
                )
                return true;

            return false;
        }
    }

    /// <summary>
    /// FETCH AD PLAYER LEVEL INFO TASK
    /// </summary>
    class PlayerLevelProfitInfoReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Fetches player level reward info alone. Any reply counts as success.
        /// </summary>
        public PlayerLevelProfitInfoReqNetTask() : base(typeof(PlayerLevelProfitInfoReqNetTask).Name)
        {

        }

        public PlayerLevelProfitInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPlayerLevelProfitInfoAck += OnPlayerLevelProfitInfoAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPlayerLevelProfitInfoAck -= OnPlayerLevelProfitInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPlayerLevelProfitInfoReq();
        }

        /// <summary>
        /// Also triggered by replies to GameActivityInfoReqNetTask's level profit request, since
        /// both tasks subscribe to EventOnPlayerLevelProfitInfoAck.
        /// </summary>
        private void OnPlayerLevelProfitInfoAck(PlayerLevelProfitInfoAck _msg)
        {
            Msg = _msg;
            isSuccess = true;
            Stop();
        }
    }

    class PlayerLevelProfitGetReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Set once by the constructor and sent with the claim request; nothing in this class
        /// changes it afterwards.
        /// </summary>
        protected int _index;
        /// <summary>
        /// Claims the level reward at the given index, which is fixed when the task is created
        /// instead of through a property.
        /// </summary>
        public PlayerLevelProfitGetReqNetTask(int index) : base(typeof(PlayerLevelProfitGetReqNetTask).Name)
        {
            _index = index;
        }

        public PlayerLevelProfitGetAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPlayerLevelProfitGetAck += OnPlayerLevelProfitGetAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnPlayerLevelProfitGetAck -= OnPlayerLevelProfitGetAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnPlayerLevelProfitGetReq(_index);
        }

        private void OnPlayerLevelProfitGetAck(PlayerLevelProfitGetAck _msg)
        {
            Msg = _msg;
            // Reads Result from _msg directly, with the same rule as elsewhere: only 0 is success,
            // and the reply stays available in Msg either way.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }

    // 战斗力奖励领取
    class FighPowerGiftReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Index of the reward to claim, taken from the constructor and forwarded unchanged to
        /// OnFightPowerGiftReq.
        /// </summary>
        protected int _index;
        public FighPowerGiftReqNetTask(int index) : base(typeof(FighPowerGiftReqNetTask).Name)
        {
            _index = index;
        }

        public FightPowerGiftAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnFightPowerGiftAck += OnFightPowerGiftAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnFightPowerGiftAck -= OnFightPowerGiftAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnFightPowerGiftReq(_index);
        }

        private void OnFightPowerGiftAck(FightPowerGiftAck _msg)
        {
            Msg = _msg;
            // A nonzero Result still ends the task, with isSuccess false.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }

    class DailyRechargeRewardReqNetTask : NetworkTransactionTask
    {
        /// <summary>
        /// Amount threshold of the daily recharge reward to claim, fixed by the constructor and
        /// forwarded as the request's only argument.
        /// </summary>
        protected int _achieveNum;
        public DailyRechargeRewardReqNetTask(int achieveNum) : base(typeof(DailyRechargeRewardReqNetTask).Name)
        {
            _achieveNum = achieveNum;
        }

        public DailyRechargeActiveRewardAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDailyRechargeRewardAck += OnDailyRechargeRewardAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnDailyRechargeRewardAck -= OnDailyRechargeRewardAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnDailyRechargeRewardReq(_achieveNum);
        }

        private void OnDailyRechargeRewardAck(DailyRechargeActiveRewardAck _msg)
        {
            Msg = _msg;
            // Success only when Result is 0; Msg is set before the check, so it is never left null
            // after a reply.
            isSuccess = _msg.Result == 0;
            Stop();
        }
    }

    /// <summary>
    /// Fetches cumulative consumption activity info on its own, using the same event that
    /// GameActivityInfoReqNetTask uses for its ConsumeMsg.
    /// </summary>
    class CumulativeConsumeInfoReqNetTask : NetworkTransactionTask
    {
        public CumulativeConsumeInfoReqNetTask() : base(typeof(CumulativeConsumeInfoReqNetTask).Name)
        {

        }

        public ConsumeActiveInfoAck Msg { get; private set; }

        protected override void RegisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnConsumeActivityInfoAck += OnCumulativeConsumeInfoAck;
            base.RegisterNetworkEvent();
        }

        protected override void UnregisterNetworkEvent()
        {
            GameClient.instance.playerContext.EventOnConsumeActivityInfoAck -= OnCumulativeConsumeInfoAck;
            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            GameClient.instance.playerContext.OnCumulativeConsumeInfoReq();
        }

        private void OnCumulativeConsumeInfoAck(ConsumeActiveInfoAck _msg)
        {
            Msg = _msg;
            // A null reply leaves isSuccess unchanged but still stops the task, so the caller then
            // finds Msg null; any non-null reply counts as success without further checks.
            if(Msg != null)
            {
                isSuccess = true;
            }
            Stop();
        }
    }
}
