#if UNITY_EDITOR
using Quaterex.GameLogic;
#endif

namespace Quaterex.ProjectM.Tasks
{
    // 获取道场信息
    internal class DaoChangInfoReqNetTask : NetworkTransactionTask
    {
        public DaoChangInfoReqNetTask() : base(typeof(DaoChangInfoReqNetTask).Name) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Core.GameClient.instance.playerContext.EventOnDaoChangInfoAck += OnDaoChangInfoAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnDaoChangInfoAck -= OnDaoChangInfoAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Core.GameClient.instance.playerContext.OnDaoChangInfoReq();
        }

        void OnDaoChangInfoAck(Protocol.DaoChangInfoAck msg)
        {
            isSuccess = true;
            Stop();
        }
    }

    // 道场报名申请
    internal class DaoChangApplicationReqNetTask : NetworkTransactionTask
    {
        public int ApplyResult { get; private set; } // 申请结果

        public DaoChangApplicationReqNetTask() : base(typeof(DaoChangApplicationReqNetTask).Name) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Core.GameClient.instance.playerContext.EventOnDaoChangApplicationAck += OnDaoChangApplicationAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnDaoChangApplicationAck -= OnDaoChangApplicationAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Core.GameClient.instance.playerContext.OnDaoChangApplicationReq();
        }

        void OnDaoChangApplicationAck(Protocol.DaoChangApplicationAck msg)
        {
            isSuccess = true;
            ApplyResult = msg.Result;
            Stop();
        }
    }

    // 道场次数购买
    internal class DaoChangChallengeCountPurchaseReqNetTask : NetworkTransactionTask
    {
        public int Result { get; private set; } // 购买结果

        public DaoChangChallengeCountPurchaseReqNetTask() : base(typeof(DaoChangChallengeCountPurchaseReqNetTask).Name) { }

        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Core.GameClient.instance.playerContext.EventOnDaoChangChallengeCountPurchaseAck += OnDaoChangChallengeCountPurchaseAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnDaoChangChallengeCountPurchaseAck -= OnDaoChangChallengeCountPurchaseAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();

            Core.GameClient.instance.playerContext.OnDaoChangChallengeCountPurchaseReq();
        }

        void OnDaoChangChallengeCountPurchaseAck(Protocol.DaoChangChallengeCountPurchaseAck msg)
        {
            isSuccess = (msg.Result != -4); //这个值表示没有购买次数可以退出网络游戏状态
            Result = msg.Result;
            Stop();
        }
    }

    // 道场PVP结算消息
    internal class DaoChangPVPFightResultVerifyReqNetTask : NetworkTransactionTask
    {
        private string _userId;
        private bool _useCurrentBattleTeam;
        public Protocol.DaoChangPVPFightResultVerifyAck Msg { get; private set; }
        public DaoChangPVPFightResultVerifyReqNetTask(string userId, bool useCurrentBattleTeam) : base(typeof(DaoChangPVPFightResultVerifyReqNetTask).Name)
        {
            _userId = userId;
            _useCurrentBattleTeam = useCurrentBattleTeam;
        }
        protected override void RegisterNetworkEvent()
        {
            base.RegisterNetworkEvent();

            Core.GameClient.instance.playerContext.EventOnDaoChangPVPFightResultVerifyAck += OnDaoChangPVPFightResultVerifyAck;
        }

        protected override void UnregisterNetworkEvent()
        {
            Core.GameClient.instance.playerContext.EventOnDaoChangPVPFightResultVerifyAck -= OnDaoChangPVPFightResultVerifyAck;

            base.UnregisterNetworkEvent();
        }

        protected override void StartNetWorking()
        {
            base.StartNetWorking();
            Core.GameClient.instance.playerContext.OnDaoChangPVPFightResultVerifyReq(_userId, _useCurrentBattleTeam);
        }

        void OnDaoChangPVPFightResultVerifyAck(Protocol.DaoChangPVPFightResultVerifyAck msg)
        {
            isSuccess = msg.Result >= 0;
            Msg = msg;
            Stop();
        }
    }
}
