using UnityEngine;
using System.Collections.Generic;
using System;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Quaterex.ProjectM.Core 
{
    /// <summary>
    /// 玩家上下文类
    /// </summary>
    public partial class PlayerContext : IClientEventHandler
    {
        /// <summary>
        /// Upper bound on how many entries each chat log list keeps. With 50, the 51st message
        /// pushes the oldest one out. Lowering this drops history that is already shown.
        /// </summary>
        private const int chatLogMaxCount = 50;//聊天消息最多保留条数
        /// <summary>
        /// Time of the last TimeInfoAck that was applied. It is left at default(DateTime) until the
        /// first such reply arrives, so code comparing against it must allow for DateTime.MinValue.
        /// </summary>
        private DateTime lastTimeInfoUpdateTime;//保存上一次更新时间的TimeInfoAck消息的变量

        /// <summary>
        /// Config entry for the free draw, taken from gacha id 1 in the constructor.
        /// </summary>
        private ConfGachaInfo freeGachaInfo;//免费抽卡信息
        /// <summary>
        /// Config entry taken from gacha id 2 in the constructor.
        /// </summary>
        private ConfGachaInfo rareGachaInfo;//普通抽卡信息
        /// <summary>
        /// Config entry taken from gacha id 3 in the constructor.
        /// </summary>
        private ConfGachaInfo superRareGachaInfo;//土豪抽卡信息


        /// <summary>
        /// 网络通道
        /// </summary>
        protected IClient _serverConnection;


        /// <summary>
        /// Session token for the server connection. It is only held here, and stays null until
        /// something assigns it.
        /// </summary>
        protected string _sessionToken;

        /// <summary>
        /// 玩家上下文状态机
        /// </summary>
        private PlayerContextStateMachine _fsm;


        //游戏开始时的服务器时间
        private long _serverGameStartTime;
		/// <summary>
		/// Client clock reading paired with _serverGameStartTime. The two are taken at the same
		/// moment so that elapsed client time can be added to the server start time. Both must be
		/// set together; updating only one skews every value derived from them.
		/// </summary>
		private DateTime _clientGameStartDateTime;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlayerContext(string clientVersion)
        {
            // The constructor reads GameClient.instance.configLoader, so it must not run before
            // that loader exists and holds gacha config. The three gacha entries are fetched once
            // here and cached for the life of this context. Gacha config loaded after this point
            // is not seen.
            freeGachaInfo = GameClient.instance.configLoader.GetGachaInfo(1);
            // These ids must stay in step with the field each result is stored in: 1 free, 2 rare,
            // 3 super rare.
            rareGachaInfo = GameClient.instance.configLoader.GetGachaInfo(2);
            superRareGachaInfo = GameClient.instance.configLoader.GetGachaInfo(3);
            // ClientVersion is stored exactly as passed in, including null or empty.
            ClientVersion = clientVersion;
            // A new state machine is made for every PlayerContext, so state is never shared
            // between instances.
            _fsm = new PlayerContextStateMachine();
        }
       


        /// <summary>
        /// 船长航海记活动数据
        /// </summary>
        public List<PlayerLevelProfitInfo> BiaoJuProfitInfoList = new List<PlayerLevelProfitInfo>();
        /// <summary>
        /// 返回的PlayerLevelProfitInfoAck协议回调
        /// </summary>
        public event Action<PlayerLevelProfitInfoAck> EventOnPlayerLevelProfitInfoAck;
        /// <summary>
        /// 返回的PlayerLevelProfitGetAck协议回调
        /// </summary>
        public event Action<PlayerLevelProfitGetAck> EventOnPlayerLevelProfitGetAck;

        /// <summary>
        /// 大船商会活动数据
        /// </summary>
        public ConsumeActivityContext ConsumeActivityCtx = new ConsumeActivityContext();
        /// <summary>
        /// 返回的ConsumeActiveInfoAck协议回调
        /// </summary>
        public event Action<ConsumeActiveInfoAck> EventOnConsumeActivityInfoAck;
        /// <summary>
        /// 返回的ConsumeActiveRewardAck协议回调
        /// </summary>
        public event Action<ConsumeActiveRewardAck> EventOnConsumeActivityRewardBoxOpenAck;

        /// <summary>
        /// 每日累积充值活动数据
        /// </summary>
        public DailyRechargeActivityContext DailyRechargeActivityCtx = new DailyRechargeActivityContext();
        /// <summary>
        /// 返回的DailyRechargeActiveInfoAck协议回调
        /// </summary>
        public event Action<DailyRechargeActiveInfoAck> EventOnDailyRechargeInfoAck;
        /// <summary>
        /// 返回的DailyRechargeActiveRewardAck协议回调
        /// </summary>
        public event Action<DailyRechargeActiveRewardAck> EventOnDailyRechargeRewardAck;


        /// <summary>
        /// 战力活动数据
        /// </summary>
        public bool IsOpenFightPowerGift = true;
        /// <summary>
        /// Filled from FightPowerGiftAck replies. IsOpenFightPowerGift starts true, so the feature
        /// counts as open before any reply has arrived.
        /// </summary>
        public List<FightPowerGiftInfo> FightPowerGiftInfoList = new List<FightPowerGiftInfo>();
        /// <summary>
        /// 返回的FightPowerGiftAck协议回调
        /// </summary>
        public event Action<FightPowerGiftAck> EventOnFightPowerGiftAck;

        /// <summary>
        /// 返回的MesshallInfoAck协议回调
        /// </summary>
        public event Action<MesshallInfoAck> EventOnMesshallInfoAck;
        /// <summary>
        /// 返回的MesshallMealAck协议回调
        /// </summary>
        public event Action<MesshallMealAck> EventOnMesshallMealAck;
        /// <summary>
        /// 返回的MonthVIPInfoAck协议回调
        /// </summary>
        public event Action<MonthVIPInfoAck> EventOnMonthVIPInfoAck;
        /// <summary>
        /// 返回的MonthVIPBounusAck协议回调
        /// </summary>
        public event Action<MonthVIPBounusAck> EventOnMonthVIPBonusAck;
        /// <summary>
        /// 60月卡当天奖励数据
        /// </summary>
        public List<ProDropItemInfo> MonthVIPDailyBonus = new List<ProDropItemInfo>();

        /// <summary>
        /// 充值活动数据
        /// </summary>
        public RechargeActivityContext RechargeActivityCtx = new RechargeActivityContext();
        /// <summary>
        /// 返回的RechargeActiveInfoAck协议回调
        /// </summary>
        public event Action<RechargeActiveInfoAck> EventOnRechargeActiveInfoAck;
        /// <summary>
        /// 返回的RechargeActiveGiftBoxOpenAck协议回调
        /// </summary>
        public event Action<RechargeActiveGiftBoxOpenAck> EventOnRechargeActiveGiftBoxOpenAck;
        /// <summary>
        /// 提醒活动数据
        /// </summary>
        public RemindActivityContext RemindActivityCtx = new RemindActivityContext();
        /// <summary>
        /// 返回的ActivityRemindInfoAck协议回调
        /// </summary>
        public event Action<ActivityRemindInfoAck> EventOnRemindActivityInfoAck;
        /// <summary>
        /// 限时充值活动数据
        /// </summary>
        public ShortTermRechargeActivityContext ShortTermRechargeActivityCtx = new ShortTermRechargeActivityContext();
        /// <summary>
        /// 返回的ShortTermRechargeActiveInfoAck协议回调
        /// </summary>
        public event Action<ShortTermRechargeActiveInfoAck> EventOnShortTermRechargeActiveInfoAck;
        /// <summary>
        /// 返回的ShortTermRechargeActiveGiftBoxOpenAck协议回调
        /// </summary>
        public event Action<ShortTermRechargeActiveGiftBoxOpenAck> EventOnShortTermRechargeActiveGiftBoxOpenAck;

        /// <summary>
        /// 限时卡池数据
        /// </summary>
        public List<int> TimeLimitedGachaCardList = new List<int>();
        /// <summary>
        /// Score ranking for the time-limited pool. It starts empty and stays empty until a rank or
        /// info reply fills it.
        /// </summary>
        public List<ProScoreRank> TimeLimitedGachaRankList = new List<ProScoreRank>();
        /// <summary>
        /// Score reward tiers for the time-limited pool, using the nested ScoreReward type from
        /// TimeLimitedGachaInfoAck.
        /// </summary>
        public List<TimeLimitedGachaInfoAck.ScoreReward> TimeLimitedGachaScoreRewardList = new List<TimeLimitedGachaInfoAck.ScoreReward>();
        /// <summary>
        /// 返回的TimeLimitedGachaInfoAck协议回调
        /// </summary>
        public event Action<TimeLimitedGachaInfoAck> EventOnTimeLimitedGachaInfoAck;
        /// <summary>
        /// 返回的TimeLimitedGachaAck协议回调
        /// </summary>
        public event Action<TimeLimitedGachaAck> EventOnTimeLimitedGachaAck;
        /// <summary>
        /// 返回的TimeLimitedScoreRewardAck协议回调
        /// </summary>
        public event Action<TimeLimitedScoreRewardAck> EventOnTimeLimitedScoreRewardAck;
		/// <summary>
		/// 返回的TimeLimitedGachaRankInfoAck协议回调
		/// </summary>
		public event Action<TimeLimitedGachaRankInfoAck> EventOnTimeLimitedRankInfoAck;

        /// <summary>
        /// 掷骰子活动上下文数据
        /// </summary>
        private TreasureHuntContext _treasureHuntCtx = new TreasureHuntContext();
        /// <summary>
        /// 记录最后一次掷骰子活动的步骤更新时间，用于设置活动未开启时不显示提醒
        /// </summary>
        public DateTime LastTreasureHuntStepCtxUpdateTime = DateTime.MinValue;
        /// <summary>
        /// 返回的TreasureHuntBriefInfoAck协议回调
        /// </summary>
        public event Action<TreasureHuntBriefInfoAck> EventOnTreasureHuntBriefInfoAck;
        /// <summary>
        /// 返回的TreasureHuntDetailInfoAck协议回调
        /// </summary>
        public event Action<TreasureHuntDetailInfoAck> EventOnTreasureHuntDetailInfoAck;
        /// <summary>
        /// 返回的TreasureHuntStepMoveAck协议回调
        /// </summary>
        public event Action<TreasureHuntStepMoveAck> EventOnTreasureHuntStepMoveAck;
        /// <summary>
        /// 返回的TreasureHuntItemListAck协议回调
        /// </summary>
        public event Action<TreasureHuntItemListAck> EventOnTreasureHuntItemListAck;
        /// <summary>
        /// 返回的TreasureHuntRefreshAck协议回调
        /// </summary>
        public event Action<TreasureHuntRefreshAck> EventOnTreasureHuntRefreshAck;

        /// <summary>
        /// 冒险上下文数据
        /// </summary>
        public ClientAdventrueContext clientAdventrueInfo = new ClientAdventrueContext();
        /// <summary>
        /// 返回的AdventrueInfoAck协议回调
        /// </summary>
        public event Action<AdventrueInfoAck> EventOnAdventrueInfoAck;
        /// <summary>
        /// 返回的AdventureRoadListAck协议回调
        /// </summary>
        public event Action<AdventureRoadListAck> EventOnAdventureRoadListAck;
        /// <summary>
        /// 返回的AdventureRoadChoooseAck协议回调
        /// </summary>
        public event Action<AdventureRoadChoooseAck> EventOnAdventureRoadChoooseAck;
        /// <summary>
        /// 返回的PVEFightResultVerifyAck协议回调
        /// </summary>
        public event Action<AdventurePVEFightResultVerifyAck> EventOnAdventurePVEFightResultVerifyAck;
        /// <summary>
        /// 返回的AdventureGetRewardAck协议回调
        /// </summary>
        public event Action<AdventureGetRewardAck> EventOnAdventureGetRewardAck;
        /// <summary>
        /// 返回的AdventureHonourExchangeAck协议回调
        /// </summary>
        public event Action<AdventureHonourExchangeAck> EventOnAdventureHonourExchangeAck;
        /// <summary>
        /// 返回的AdventureRefreshAck协议回调
        /// </summary>
        public event Action<AdventureRefreshAck> EventOnAdventureRefreshAck;
        /// <summary>
        /// 返回的AdventureBonusBoxAck协议回调
        /// </summary>
        public event Action<AdventureBonusBoxAck> EventOnAdventureBonusBoxAck;

        /// <summary>
        /// 擂台
        /// </summary>
        public List<ConfArenaReward> ArenaRewardData = new List<ConfArenaReward>();
        /// <summary>
        /// 返回的ArenaInfoAck协议回调
        /// </summary>
        public event Action<ArenaInfoAck> EventOnArenaInfoAck;
        /// <summary>
        /// 返回的ArenaPVPFightAck协议回调
        /// </summary>
        public event Action<ArenaPVPFightAck> EventOnArenaPVPFightAck;
        /// <summary>
        /// 返回的ArenaChallengeNumRefreshAck协议回调
        /// </summary>
        public event Action<ArenaChallengeNumRefreshAck> EventOnArenaChallengeNumRefreshAck;
        /// <summary>
        /// 返回的ArenaTopRankAck协议回调
        /// </summary>
        public event Action<ArenaTopRankAck> EventOnArenaTopRankAck;
        /// <summary>
        /// 返回的PVPFightResultNtf协议回调
        /// </summary>
        public event Action<PVPFightResultNtf> EventOnPVPFightResultNtf;
        /// <summary>
        /// 返回的PVPRecordReplayAck协议回调
        /// </summary>
        public event Action<PVPRecordReplayAck> EventOnPVPRecordReplayAck;
        /// <summary>
        /// 返回的PVPRecordListAck协议回调
        /// </summary>
        public event Action<PVPRecordListAck> EventOnPVPRecordListAck;
        /// <summary>
        /// 返回的PVPRecordShareAck协议回调
        /// </summary>
        public event Action<PVPRecordShareAck> EventOnPVPRecordShareAck;
        /// <summary>
        /// 返回的StrengthEnergySupplementAck协议回调
        /// </summary>
        public event Action<StrengthEnergySupplementAck> EventOnStrengthEnergySupplementAck;

        /// <summary>
        /// 所有货币数量
        /// </summary>
        Dictionary<int,int> currencyDict = new Dictionary<int, int>();

        /// <summary>
        /// 当前战斗上场队伍的卡牌列表
        /// </summary>
        public List<ClientCardInfo> battleTeamCardList = new List<ClientCardInfo>();
        /// <summary>
        /// 当前战斗上场队伍的格子坐标位置列表
        /// </summary>
        public List<Vector2D> battleTeamGridList = new List<Vector2D>();
        /// <summary>
        /// 战斗队伍信息的上一次更新时间
        /// </summary>
        public DateTime LastBattleTeamInfoUpdateTime = DateTime.MaxValue;
        /// <summary>
        /// 返回的CardBattleTeamInfoAck协议回调
        /// </summary>
        public event Action EventOnCardBattleTeamInfoAck;

        /// <summary>
        /// 返回的CardBattleTeamChangeCardAck协议回调
        /// </summary>
        public event Action<int> EventOnBattleTeamChangeCardAck;

        /// <summary>
        /// 返回的CardBattleTeamChangeAccompanyCardAck协议回调
        /// </summary>
        public event Action<int> EventOnBattleTeamChangeAccompanyCardAck;
        /// <summary>
        /// 返回的CardBattleTeamChangeFormationAck协议回调
        /// </summary>
        public event Action<int> EventOnBattleTeamChangeFormationAck;

        /// <summary>
        /// 返回的AutoEquipAck协议回调
        /// </summary>
        public event Action<AutoEquipAck> EventOnAutoEquipAck;
        /// <summary>
        /// 返回的AccompanyAutoEquipAck协议回调
        /// </summary>
	    public event Action<AccompanyAutoEquipAck> EventOnAccompanyAutoEquipAck;



        /// <summary>
        /// 卡牌列表数据
        /// </summary>
        public List<ClientCardInfo> clientCardInfoList = new List<ClientCardInfo>();
        /// <summary>
        /// 卡牌字典（GUID为键）
        /// </summary>
        protected Dictionary<UInt64, ClientCardInfo> clientCardInfoDict = new Dictionary<UInt64, ClientCardInfo>();
        /// <summary>
        /// 卡牌背包数据的上一次更新时间。用于判断是否需要重新拉取此数据。
        /// 值为DateTime.MaxValue时代表需要拉取，进入拉取界面的时候设为系统当前时间
        /// </summary>
        public DateTime LastCardPackageUpdateTime = DateTime.MaxValue;
        /// <summary>
        /// 返回的CardsListAck协议回调
        /// </summary>
        public event Action EventOnCardsListAck;
        /// <summary>
        /// 返回的CardSellAck协议回调
        /// </summary>
        public event Action<CardSellAck> EventOnCardSellAck;
        /// <summary>
        /// 返回的CardSetLockAck协议回调
        /// </summary>
        public event Action<CardSetLockAck> EventOnCardSetLockAck;

        /// <summary>
        /// 卡牌碎片列表数据
        /// </summary>
        public List<ClientCardFragmentInfo> clientCardFragmentList = new List<ClientCardFragmentInfo>();
        /// <summary>
        /// 卡牌碎片数据的上一次更新时间。用于判断是否需要重新拉取此数据。
        /// 值为DateTime.MaxValue时代表需要拉取，进入拉取界面的时候设为系统当前时间
        /// </summary>
        public DateTime LastCardFragmentListUpdateTime = DateTime.MaxValue;

        /// <summary>
        /// 卡牌碎片掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> CardFragmentDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表
        /// <summary>
        /// 卡牌整卡掉落数据
        /// </summary>
        public Dictionary<int,List<FragmentDropInfo>> CardDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表

        /// <summary>
        /// 返回的CardFragmentCombineAck协议回调
        /// </summary>
        public event Action EventOnCardFragmentCombineAck;
		/// <summary>
		/// 返回的SellLowStarCardOrEquipOnceAck协议回调
		/// </summary>
        public event Action<SellLowStarCardOrEquipOnceAck> EventOnSellLowStarCardOrEquipOnceAck;
		/// <summary>
		/// 返回的CardEnhanceAck协议回调
		/// </summary>
        public event Action<CardEnhanceAck> EventOnCardEnhanceAck;
        /// <summary>
        /// 返回的CardEvolutionAck协议回调
        /// </summary>
        public event Action<CardEvolutionAck> EventOnCardEvolutionAck;
        /// <summary>
        /// 返回的CardSacrificeAck协议回调
        /// </summary>
        public event Action<CardSacrificeAck> EventOnCardDecomposeAck;
        /// <summary>
        /// 返回的CardRebornAck协议回调
        /// </summary>
        public event Action<CardRebornAck> EventOnCardRebornAck;
		/// <summary>
		/// 返回的CardOverFlyAck协议回调
		/// </summary>
		public event Action<CardOverFlyAck> EventOnCardOverFlyAck;
		/// <summary>
		/// 返回的CardSelectOneInThreeAck协议回调
		/// </summary>
        public event Action<PlayerSelectOneInThreeAck> EventOnCardSelectOneInThreeAck;

        /// <summary>
        /// 聊天数据的消息保存集合
        /// </summary>
        private List<ChatLogItem> ChatLogWorldAndSystemList = new List<ChatLogItem>();
        /// <summary>
        /// Guild chat is kept apart from world and system chat, so each channel can hold up to
        /// chatLogMaxCount entries without one crowding out the other.
        /// </summary>
        private List<ChatLogItem> ChatLogGuildList = new List<ChatLogItem>();
        /// <summary>
        /// Time the last chat message was sent. Together with lastSendMessageTime it sets how soon
        /// the next message may go out.
        /// </summary>
        private DateTime SendTime;//发送消息的时间
        /// <summary>
        /// Set when a chat entry arrives and cleared by whoever displays it. If it is not cleared,
        /// the new-message indicator stays on.
        /// </summary>
        public bool hasNewChatLog;//有新聊天内容的标记

        /// <summary>
        /// 两次发送聊天信息时间间隔
        /// </summary>
        public int lastSendMessageTime = 1000000;//两次发送聊天信息时间间隔(毫秒)
        /// <summary>
        /// Chat level restriction type, starting at 1. The field's own comment calls 1 the world
        /// channel.
        /// </summary>
        private int levelType = 1;// 聊天等级类型限制(默认－世界聊天)
        /// <summary>
        /// Trade advertisement strings, kept in a separate list from the event reminders so each
        /// can be shown on its own.
        /// </summary>
        private List<string> titleAdvertiseStringList = new List<string>();//商贸广告
        /// <summary>
        /// Game event reminder strings, kept apart from the advertisement list above.
        /// </summary>
        private List<string> titleGameEventStringList = new List<string>();//游戏赛事提醒
        /// <summary>
        /// 返回的UserChatAck协议回调
        /// </summary>
        public event Action<UserChatAck> EventOnUserChatAck;
        /// <summary>
        /// 返回的UserChatInfoNtf协议回调
        /// </summary>
        public event Action<UserChatInfoNtf> EventOnUserChatInfoNtf;
        /// <summary>
        /// 返回的PlayerAnnouncementNtf协议回调
        /// </summary>
        public event Action EventOnPlayerAnnouncementNtf;
        /// <summary>
        /// 聊天状态更新回调
        /// </summary>
        public event Action EventOnChatStateUpdate;

        /// <summary>
        /// 活跃度副本数据
        /// </summary>
        public List<ProDailyTaskInfo> DailyTaskInfoList = new List<ProDailyTaskInfo>();
        /// <summary>
        /// 返回的ActiveInstanceInfoAck协议回调
        /// </summary>
        public event Action<ActiveInstanceInfoAck> EventOnActiveInstanceInfoAck;
        /// <summary>
        /// 返回的ActiveInstanceSweepAck协议回调
        /// </summary>
        public event Action<ActiveInstanceSweepAck> EventOnActiveSweepInfoAck;
        /// <summary>
        /// 返回的PVEActiveFightResultVerifyAck协议回调
        /// </summary>
        public event Action<PVEActiveFightResultVerifyAck> EventOnPVEActiveFightResultVerifyAck;

        /// <summary>
        /// 活跃度任务数据
        /// 
        /// 回调通知协议，因为这个东西有好几个协议都往里面写协议（一共是3处，两个纯接收，
        /// 一个需要服务器ack才能写的），所以这几个协议要继续数据解析的话
        /// 需要等三个都执行完并且通知回来才行，不然有可能不同步
        /// 其实这样的写法也不是百分百的安全，以后如果这样写还是要注意一下，
        /// 自己修改的时候务必确定数据真的都已经修改过来了，至少不会有显示的时候错误的情况发生
        /// 举个例子就是：显示活跃度任务信息的时候至少要等到所有的协议执行完过后才可以进行，
        /// 否则显示的时候就可能是错的情况
        /// </summary>
        public event Action EventOnDailyTaskInfoAck;
        /// <summary>
        /// 返回的DailyTaskSingleRewardAck协议回调
        /// </summary>
        public event Action<DailyTaskSingleRewardAck> EventOnDailyTaskSingleRewardAck;
        /// <summary>
        /// 返回的DailyTaskBonusBoxAck协议回调
        /// </summary>
        public event Action<DailyTaskBonusBoxAck> EventOnDailyTaskBonusBoxAck;

        /// <summary>
        /// 道长.苍云试炼神殿上下文数据
        /// </summary>
        public ClientDaoChangActivity clientDaoChangInfo = new ClientDaoChangActivity();
        /// <summary>
        /// 返回的DaoChangInfoAck协议回调
        /// </summary>
        public event Action<DaoChangInfoAck> EventOnDaoChangInfoAck;
        /// <summary>
        /// 返回的DaoChangApplicationAck协议回调
        /// </summary>
        public event Action<DaoChangApplicationAck> EventOnDaoChangApplicationAck;
        /// <summary>
        /// 返回的DaoChangChallengeCountPurchaseAck协议回调
        /// </summary>
        public event Action<DaoChangChallengeCountPurchaseAck> EventOnDaoChangChallengeCountPurchaseAck;
        /// <summary>
        /// 返回的DaoChangPVPFightResultVerifyAck协议回调
        /// </summary>
        public event Action<DaoChangPVPFightResultVerifyAck> EventOnDaoChangPVPFightResultVerifyAck;

        /// <summary>
        /// 装备数据
        /// </summary>
        public Dictionary<UInt64, ClientEquipInfo> clientEquipDict = new Dictionary<UInt64, ClientEquipInfo>();
        /// <summary>
        /// 返回的EquipSellAck协议回调
        /// </summary>
        public event Action<EquipSellAck> EventOnEquipSellAck;
        /// <summary>
        /// 装备穿戴协议
        /// 
        /// 由于这个协议要返回结果，但是服务器给过来的时候没有通知协议本身需要的东西还是原来的结构，所以这里需要设置缓存
        /// equipUnSet,accompanyEquipUnSet协议都是一样的情况
        /// 关于这两个东西要保存起来，是因为同一时间只能穿一个装备，只能脱一个装备，因为通知回来的时候必须等接受了回调过后处理数据的时候
        /// 可能是穿好了置换的新装备的，如果在通知回调之前有两个请求发送过去了，当第一个回来的时间很有可能第一个回调里面的装备其实已经是
        /// 第二个置换过后的装备了，所以这时候服务器通知回来之前要记住请求本身的一些数据，如果缓存不住其实也行，通过uid进行一次搜索从而
        /// 从背包则的搜索也行，但是代价较高，不如一开始在发送消息就缓存住处客户端发送的请求
        /// </summary>
        private EquipUnSetReq equipUnSet;
        /// <summary>
        /// Holds the last AccompanyEquipUnSetReq that was sent. It exists for the same reason as
        /// equipUnSet above: the reply has to be matched against what was asked, not against the
        /// current equipment state. Only one request is kept at a time, so a second send overwrites
        /// the first.
        /// </summary>
        private AccompanyEquipUnSetReq accompanyEquipUnSet;
        /// <summary>
        /// 返回的EquipSetAck协议回调
        /// </summary>
        public event Action<EquipSetAck> EventOnEquipSetAck;
        /// <summary>
        /// 返回的EquipUnSetAck协议回调
        /// </summary>
        public event Action<EquipUnSetAck> EventOnEquipUnSetAck;
        /// <summary>
        /// 返回的AccompanyEquipSetAck协议回调
        /// </summary>
        public event Action<AccompanyEquipSetAck> EventOnAccompanyEquipSetAck;
        /// <summary>
        /// 返回的AccompanyEquipUnSetAck协议回调
        /// </summary>
        public event Action<AccompanyEquipUnSetAck> EventOnAccompanyEquipUnSetAck;
		/// <summary>
		/// 装备移除通知回调
		/// </summary>
		public event Action EventOnEquipRemoveNtf;
		/// <summary>
		/// 装备获得通知回调
		/// </summary>
		public event Action EventOnEquipGetNtf;


        /// <summary>
        /// 装备碎片数据
        /// </summary>
        public List<ClientEquipFragmentInfo> clientEquipFragmentList = new List<ClientEquipFragmentInfo>();
        /// <summary>
        /// 装备碎片数据的上一次更新时间。用于判断是否需要重新拉取此数据。
        /// 值为DateTime.MaxValue时代表需要拉取，进入拉取界面的时候设为系统当前时间
        /// </summary>
        public DateTime LastEquipFragmentListUpdateTime = DateTime.MaxValue;

        /// <summary>
        /// 装备碎片掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> EquipFragmentDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表
        /// <summary>
        /// 装备整卡掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> EquipDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表

        /// <summary>
        /// 返回的EquipFragmentCombineAck协议回调
        /// </summary>
        public event Action<EquipFragmentCombineAck> EventOnEquipFragmentCombineAck;
        /// <summary>
        /// 返回的EquipEnhanceAck协议回调
        /// </summary>
        public event Action<EquipEnhanceAck, int, int, int> EventOnEquipEnhanceAck;
        /// <summary>
        /// 返回的EquipDecomposeAck协议回调
        /// </summary>
        public event Action<EquipDecomposeAck> EventOnEquipDecomposeAck;
        /// <summary>
        /// 返回的EquipReformAck协议回调
        /// </summary>
        public event Action<EquipReformAck> EventOnEquipReformAck;
        /// <summary>
        /// 返回的EquipReformSaveResultAck协议回调
        /// </summary>
        public event Action<EquipReformSaveResultAck> EventOnEquipReformSaveResultAck;

		/// <summary>
		/// 装备改造的结果
		/// </summary>
		private ClientEquipInfo currentEquipReformResult;


        /// <summary>
        /// 所有卡牌map
        /// </summary>
        public Dictionary<int, ConfCardInfo> AllCardInfoMap = new Dictionary<int,ConfCardInfo>();
        /// <summary>
        /// 所有武功map
        /// </summary>
        public Dictionary<int, ConfKongfu> AllKongfuInfoMap = new Dictionary<int, ConfKongfu>();
        /// <summary>
        /// 所有装备map
        /// </summary>
        public Dictionary<int, ConfEquip> AllEquipInfoMap = new Dictionary<int, ConfEquip>();
        /// <summary>
        /// 所有卡牌列表
        /// </summary>
        public List<ConfCardInfo> AllCardInfoList = new List<ConfCardInfo>();
        /// <summary>
        /// 所有武功列表
        /// </summary>
        public List<ConfKongfu> AllKongfuInfoList = new List<ConfKongfu>();
        /// <summary>
        /// 所有装备列表
        /// </summary>
        public List<ConfEquip> AllEquipInfoList = new List<ConfEquip>();

        /// <summary>
        /// 黄金开售检测
        /// </summary>
        public GameMoneySupplementContext GameMoneySupplementCtx = new GameMoneySupplementContext();

		/// <summary>
		/// 返回的GameMoneySupplementAck协议回调
		/// </summary>
		public event Action<GameMoneySupplementAck> EventOnGameMoneySupplementAck;

        /// <summary>
        /// 帮派数据
        /// </summary>
        private GuildContext guildCtx = new GuildContext();
        /// <summary>
        /// 帮派协议回调
        /// </summary>
        public event Action<GuildInfoAck> EventOnGuildInfoAck;//探索
		/// <summary>
		/// The guild replies each have their own event, so a screen can subscribe to only the
		/// replies it handles.
		/// </summary>
		public event Action<GuildSearchAck> EventOnGuildSearchAck;//搜索
		/// <summary>
		/// Fired when a GuildApplyAck arrives.
		/// </summary>
		public event Action<GuildApplyAck> EventOnGuildApplyAck;//申请
		/// <summary>
		/// Fired when a GuildCreateAck arrives.
		/// </summary>
		public event Action<GuildCreateAck> EventOnGuildCreateAck;//创建
		/// <summary>
		/// Fired when a GuildPromotionAck arrives.
		/// </summary>
		public event Action<GuildPromotionAck> EventOnGuildPromotionAck;//直升协议回调
		/// <summary>
		/// Fired when a GuildMemberObserveAck arrives.
		/// </summary>
		public event Action<GuildMemberObserveAck> EventOnGuildMemberObserveAck;

        /// <summary>
        /// 副本数据
        /// </summary>
        public Dictionary<int, ClientPveInstanceInfo> clientInstanceDict = new Dictionary<int, ClientPveInstanceInfo>();
        /// <summary>
        /// 记录最初的难度关卡ConfigId
        /// </summary>
        private int firstInstanceConfigId;
        /// <summary>
        /// 刷新列表记录的ID
        /// </summary>
        private int _currRefreshInstanceId;
        /// <summary>
        /// 刷新列表记录的难度
        /// </summary>
        private string _currRefreshDifficulty;
        /// <summary>
        /// 刷新记录的副本ID
        /// </summary>
        private int _currRefreshLevelId;
        /// <summary>
        /// 扫荡列表记录的ID
        /// </summary>
        private int _currSweepInstanceId;
        /// <summary>
        /// 扫荡列表记录的难度
        /// </summary>
        private string _currSweepDifficulty;
        /// <summary>
        /// 扫荡列表记录的关卡ID
        /// </summary>
        private int _currSweepLevelId;




        /// <summary>
        /// 物品数据
        /// </summary>
        public Dictionary<int, ClientItemInfo> clientItemDict = new Dictionary<int, ClientItemInfo>();
        /// <summary>
        /// 记录添加物品列表的时间节点，用于文字提示
        /// </summary>
        public DateTime lastItemListUpdateTime;
        /// <summary>
        /// 道具碎片掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> ItemDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表


        /// <summary>
        /// 武功数据
        /// </summary>
        public Dictionary<UInt64, ClientKongfuInfo> clientKongfuDict = new Dictionary<UInt64, ClientKongfuInfo>();
        /// <summary>
        /// 武功拆卸协议
        /// 
        /// 同装备的那个脱下协议一样，所以要缓存
        /// </summary>
        private KongfuUnSetReq kongfuUnSet;
        /// <summary>
        /// Holds the last AccompanyKongfuUnSetReq that was sent. Like kongfuUnSet, it keeps the
        /// request so the reply can be matched to what was asked. Only one request is kept, and a
        /// newer send overwrites it.
        /// </summary>
        private AccompanyKongfuUnSetReq accompanyKongfuUnSet;
        /// <summary>
        /// 武功碎片数据
        /// </summary>
        public List<ClientKongfuFragmentInfo> clientKongfuFragmentList = new List<ClientKongfuFragmentInfo>();
        /// <summary>
        /// 武功碎片数据的上一次更新时间。用于判断是否需要重新拉取此数据。
        /// 值为DateTime.MaxValue时代表需要拉取，进入拉取界面的时候设为系统当前时间
        /// </summary>
        public DateTime LastKongfuFragmentListUpdateTime = DateTime.MaxValue;

        /// <summary>
        /// 武功碎片掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> KongfuFragmentDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表
        /// <summary>
        /// 武功整卡掉落数据
        /// </summary>
        public Dictionary<int, List<FragmentDropInfo>> KongfuDropDict = new Dictionary<int, List<FragmentDropInfo>>();//key:来源ID，value：掉落列表

        /// <summary>
        /// 该ID武功将要替换的武功ID
        /// </summary>
        public int CurrentRobKongfuId;

        /// <summary>
        /// 这个是点击时记录的本阵法的index，用于替换结束之后的跳转判断
        /// </summary>
        public int CurrentRobKongfuIndex;

        /// <summary>
        /// 玩家逃跑的时间，用于屏蔽战斗请求的时间
        /// </summary>
        public long avoidBattleEndTime;

        /// <summary>
        /// 玩家数据
        /// </summary>
        public List<LoginAnnouncementAck.ProLoginAnnouncementInfo> proLoginAnnouncementInfo = new List<LoginAnnouncementAck.ProLoginAnnouncementInfo>();
		/// <summary>
		/// Starts true, so the login announcement may be shown once per context until this is set
		/// false.
		/// </summary>
		public	bool canShowAnnouncement = true;

		/// <summary>
		/// 天机阁上下文数据
		/// </summary>
        public Dictionary<UInt64, ProMailBriefInfo> MailBriefInfoDic = new Dictionary<ulong, Quaterex.ProjectM.Protocol.ProMailBriefInfo>();
        /// <summary>
        /// 邮件是否为新，true代表有新邮件
        /// </summary>
        protected bool NewMailFlag = false;

        /// <summary>
        /// 商城中抽卡类型的倒计时记录
        /// </summary>
        public Dictionary<GachaType, String> MallInfoGachaDate = new Dictionary<GachaType, string>();
        /// <summary>
        /// 记录玩家角色的充值信息，用于显示首充界面的内容显示情况
        /// </summary>
        public int MallRechargeNumTotal = 0;
        /// <summary>
        /// 判定商城充值是否为再次充值时用于判定MallRechargeNumTotal的赋值
        /// </summary>
        public bool IsNextRechargeFirstRecharge = false;
        /// <summary>
        /// 玩家上一次充值的门店订单号，如果为null或者empty则说明没有
        /// 具体的在商城的什么逻辑上面使用请参考商城中心模块的处理
        /// </summary>
        private string _mallRechargeOrderIdStr = null;
        /// <summary>
        /// 服务器下发的首冲信息列表
        /// </summary>
        public List<ProRechargeInfo> FirstRechargeInfoList = new List<ProRechargeInfo>();
        /// <summary>
        /// 道具商品列表
        /// </summary>
        public List<ClientMallItemInfo> MallItemList = new List<ClientMallItemInfo>();
        /// <summary>
        /// 商城中其他物品的列表，道具 抽卡这些商品的列表集合
        /// </summary>
        public List<ClientMallItemInfo> MallGiftList = new List<ClientMallItemInfo>();
        /// <summary>
        /// 是否处于再次充值之后的充值阶段
        /// </summary>
        public MallItemType MallItemTypeTemp = MallItemType.MallItemType_ITEM;
        /// <summary>
        /// 充值产品列表
        /// </summary>
        private List<ConfMallRecharge> _mallRechargeInfoList;//商城中已经配置的充值信息列表
        /// <summary>
        /// 新手首冲礼包数据信息
        /// </summary>
        private List<ConfFirstRechargeGiftBox> _firstRechargeGiftBoxList;//首冲信息列表
        /// <summary>
        /// 商城所有VIP信息列表
        /// </summary>
        private List<ConfVIPPrivilege> _vipPrivilageList;
        /// <summary>
        /// 神秘商船开启数据
        /// </summary>
        private MysteryBussinessmanContext mysteryBussinessmanCtx = new MysteryBussinessmanContext();



        /// <summary>
        /// 顺风物流(金手指查询)
        /// </summary>
        private SFExpressContext sFExpressCtx = new SFExpressContext();

        /// <summary>
        /// 声望商店数据
        /// </summary>
        public DateTime LastPvpCreditShopListUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Credit shop item list. LastPvpCreditShopListUpdateTime starts at DateTime.MinValue, so
        /// the first check treats this list as stale. This is the opposite of the fragment lists,
        /// which use DateTime.MaxValue to mean a fetch is needed.
        /// </summary>
        public List<ClientShopItemInfo> PvpCreditShopItemList = new List<ClientShopItemInfo>();

        /// <summary>
        /// 萃取房话费数据
        /// </summary>
        public DateTime LastCardSoulShopListUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Card soul shop items. Its update time starts at DateTime.MinValue, so the first check
        /// treats the list as stale.
        /// </summary>
        public List<ClientShopItemInfo> CardSoulShopItemList = new List<ClientShopItemInfo>();
        /// <summary>
        /// Number of free refreshes the server reports for the card soul shop.
        /// </summary>
        public int CardSoulShopFreeRefreshCount;
        /// <summary>
        /// Number of gold-paid refreshes the server reports for the card soul shop.
        /// </summary>
        public int CardSoulShopGoldRefreshCount;
        /// <summary>
        /// If the current time is before this value, no free refresh is available and the refresh
        /// button costs gold. It is left at default(DateTime) until a shop reply sets it.
        /// </summary>
        public DateTime CardSoulShopNextFreeRefreshTime;//下次免费刷新的时间戳 如果时间不够，显示刷新按钮消耗黄金

        /// <summary>
        /// 帮会商店数据
        /// </summary>
        public DateTime LastGuildShopListUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Guild shop items. Its update time starts at DateTime.MinValue, so the first check treats
        /// the list as stale.
        /// </summary>
        public List<ClientShopItemInfo> GuildShopItemList = new List<ClientShopItemInfo>();
        /// <summary>
        /// Unlike the other shops, the guild shop keeps one refresh counter, with no separate free
        /// and gold counts.
        /// </summary>
        public int GuildShopRefreshCount;
        /// <summary>
        /// If the current time is before this value, the guild shop refresh costs gold. It is left
        /// at default(DateTime) until set.
        /// </summary>
        public DateTime GuildShopNextFreeRefreshTime;//下次免费刷新的时间戳 如果时间不够，显示刷新按钮消耗黄金

        /// <summary>
        /// 神秘商船商店数据
        /// </summary>
        public DateTime LastMysteryBussinessmanShopListUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Mystery merchant shop items. Its update time starts at DateTime.MinValue, so the first
        /// check treats the list as stale.
        /// </summary>
        public List<ClientShopItemInfo> MysteryBussinessmanShopItemList = new List<ClientShopItemInfo>();
        /// <summary>
        /// Number of free refreshes for the mystery merchant shop.
        /// </summary>
        public int MysteryBussinessmanFreeRefreshCount;
        /// <summary>
        /// Number of gold-paid refreshes for the mystery merchant shop.
        /// </summary>
        public int MysteryBussinessmanShopGoldRefreshCount;
        /// <summary>
        /// If the current time is before this value, the refresh costs gold. It is left at
        /// default(DateTime) until set.
        /// </summary>
        public DateTime MysteryBussinessmanShopNextFreeRefreshTime;//下次免费刷新的时间戳 如果时间不够，显示刷新按钮消耗黄金

        /// <summary>
        /// 签到数据
        /// </summary>
        public List<ProSignInInfo> SigInInfoList = new List<ProSignInInfo>();
        /// <summary>
        /// Whether today's sign-in is already done. It defaults to false until the server reports
        /// otherwise, so screens should not rely on it before the sign-in data arrives.
        /// </summary>
        public bool HasSignInToday;//今天已经签到

        /// <summary>
        /// Starts empty and is filled only by code that assigns it.
        /// </summary>
        public List<int> TimeRewardIndexList = new List<int>();
    }
}
