/*
 * Declares the public events that game and UI code subscribe to for server replies and notices,
 * grouped by feature, and implements the connection and login callbacks of IClientEventHandler.
 * Each callback first logs. It then passes an event code to the state machine _fsm through
 * SetStateCheck, and only after that raises the matching public event, so subscribers run after
 * the state has been updated. A disconnect also closes _serverConnection before subscribers are
 * told. A successful auth-token login is the only place in this part that writes _sessionToken.
 */
using System;

using UnityEngine;
using ProtoBuf;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    public partial class PlayerContext : IClientEventHandler
    {
#region Event
        /// <summary>
        /// Each Action&lt;T&gt; event hands its subscribers the received protocol message. Events
        /// declared with a plain Action carry no payload, so their handlers get only the signal.
        /// </summary>
        public event Action<GuildEventAck> EventOnGuildEventAck;
        public event Action<GuildResignAck> EventOnGuildResignAck;
        public event Action<GuildNotcieSetAck> EventOnGuildNotcieSetAck;
        public event Action<GuildDismissAck> EventOnGuildDismissAck;
        public event Action<GuildPrayInfoAck> EventOnGuildPrayAck;
        public event Action<GuildPrayAck> EventProcessGuildPrayAck;
        public event Action<GuildPrayCountPurchaseAck> EventGuildPrayCountPurchaseAck;
        public event Action<GuildPrayRankListAck> EventOnGuildPrayRankListAck;

		// PVE副本
		public event Action<PVECommonFightResultVerifyAck> EventOnPVECommonFightResultVerifyAck;
		public event Action<InstanceChestRewardAck> EventOnInstanceChestRewardAck;
		public event Action<InstanceChallengeRefreshAck> EventOnInstanceChallengeRefreshAck;
		public event Action<InstanceSeepAck> EventOnInstanceSweepAck;
		public event Action<ItemUseAck> EventOnItemUseAck;

		// 画廊
		public event Action<GalleryInfoAck> EventOnGalleryInfoAck;

		// 聚贤庄
		public event Action<JuxianzhuangActiveInfoAck> EventOnJuXianZhuangActiveInfoAck;

		public event Action<JuxianzhuangFightResultVerifyAck> EventOnJuxianzhuangFightResultVerifyAck;
		public event Action<JuxianzhuangChallengeNumRefreshAck> EventOnJuxianzhuangChallengeNumRefreshAck;

		public event Action<JuxianzhuangSweepAck> EventOnJuxianzhuangSweepAck;

		// 武功
		public event Action<KongfuSetAck> EventOnKongfuSetAck;
		public event Action<KongfuUnSetAck> EventOnKongfuUnSetAck;
		
		public event Action<AccompanyKongfuSetAck> EventOnAccompanyKongfuSetAck;
		public event Action<AccompanyKongfuUnSetAck> EventOnAccompanyKongfuUnSetAck;
		
		/// <summary>
		/// These notices carry no data, so a handler that needs the changed values has to read them
		/// from elsewhere.
		/// </summary>
		public event Action EventOnKongfuRemoveNtf;
		public event Action EventOnKongfuGetNtf;

        public event Action<KongfuFragmentCombineAck> EventOnKongfuFragmentCombineAck;

        public event Action<KongfuEnhanceAck> EventOnKongfuEnhanceAck;

        public event Action<KongfuReformAck> EventOnKongfuReformAck;

        public event Action<KongfuFragmentListAck> EventOnKongfuFragmentListAck;
        public event Action<KongfuDecomposeAck> EventOnKongfuDecomposeAck;

		public event Action EventOnKongfuFragmentUpdateNtf;

        public event Action<KongfuRobAvoidingFightAck> EventOnKongfuRobAvoidingFightAck;

        public event Action<KongfuRobWinningStreakBonusAck> EventOnKongfuRobWinningStreakBonusAck;

        public event Action<KongfuRobPlayerListAck> EventOnKongfuRobPlayerListAck;

        public event Action<KognfuRobPVPFightAck> EventOnKongfuRobPVPFightAck;
        public event Action<KognfuContinueRobPVPFightAck> EventOnKongfuContinueRobPVPFightAck;

		
		// 角色
        public event Action<int> EventOnLoginByAuthTokenAck;
        public event Action<int> EventOnLoginBySessionTokenAck;

        public event Action<PlayerInfoAck> EventOnOnPlayerInfoAck;
        public event Action EventOnPlayerInfoUpdate;
        public event Action EventOnServerDataInconsistentNtf;
        public event Action EventOnPlayerInitEndNtf;

        public event Action<bool> EventOnConfigDataMD5Ntf;

		// 邮件
        public event Action EventOnMailBriefInfoAck;
        public event Action<MailDetailInfoAck> EventOnMailDetailInfoAck;
        public event Action<MailAttachmentAck> EventOnMailAttachmentAck;
        public event Action EventOnNewMailReceiveNtf;
        public event Action EventOnMailStateUpdate;

		// 商城
        public event Action<MallInfo> EventOnMallInfoAck;
        public event Action<Quaterex.ProjectM.Protocol.MallGachaAck> EventOnMallGachaReturnInfo;
        public event Action<Quaterex.ProjectM.Protocol.MallRechargeAck> EventOnMallRechargeAck;
        public event Action<Quaterex.ProjectM.Protocol.MallItemListAck> EventOnMallItemListAck;
        public event Action<Quaterex.ProjectM.Protocol.MallItemPurchaseAck> EventOnMallItemBuyAck;
        public event Action<Quaterex.ProjectM.Protocol.MallRechargeOrderSerialAck> EventOnMallRechargeOrderSerialAck;
		
		public event Action<Quaterex.ProjectM.Protocol.MysteryBussinessmanForeverSummonAck> EventOnMysteryBussinessmanForeverSummonAck;
		public event Action<Quaterex.ProjectM.Protocol.MysteryBussinessmanOccurNtf> EventOnMysteryBussinessmanOccurNtf;
		
		// 网络
        public event Action EventOnConnected;
        public event Action EventOnConnectFail;
        public event Action EventOnDisconnected;
        public event Action EventOnSendDataFail;
        public event Action EventOnRecvDataFail;

		// 改名
		public event Action<PlayerNameChangeAck> EventOnPlayerNameChangeAck;

		// 新手指导
		public event Action<UserGuideAck> EventOnUserGuideAck;
		
		// 奖励兑换码
		public event Action<CouponExchangeAck> EventOnCouponExchangeAck;
		// 使用元宝购买道具
		public event Action<GoldMoneyGetConsumeNtf> EventOnGoldMoneyGetConsumeNtf;

		 //镖局
		public event Action<SFExpressInfoAck> EventOnSFExpressInfoAck;
		public event Action<SFExpressTaskListAck> EventOnSFExpressTaskListAck;
		public event Action<SFExpressTaskSlotStartAck> EventOnSFExpressTaskSlotStartAck;
		public event Action<SFExpressTaskSlotEndAck> EventOnSFExpressTaskSlotEndAck;		
		public event Action<SFExpressRefreshAck> EventOnSFExpressRefreshAck;
		
		// 商店
		public event Action<ShopListAck> EventOnShopListAck;
		public event Action<ShopExchangeAck> EventOnShopExchangeAck;
		
		// 签到
		public event Action<PlayerSignInfoAck> EventOnSignInInfoAck;
		public event Action<PlayerSignInRewardAck> EventOnPlayerSignInRewardAck;
		public event Action<int> EventOnTimeRewardNumberNtf;
		public event Action<TimeRewardAck> EventOnTimeRewardAck;
		
		// VIP收益
		public event Action<VIPProfitProfitInfoAck> EventOnVIPProfitProfitInfoAck;
		public event Action<VIPProfitQualificateBuyAck> EventOnVIPProfitQualificateBuyAck;
		public event Action<VIPProfitGiftGetAck> EventOnVIPProfitGiftGetAck;

#endregion

        void IClientEventHandler.OnConnected()
        {
			Debug.Log("PlayerContext OnConnected");
            // The state machine is advanced before EventOnConnected fires, so any subscriber that
            // queries the context state already sees the connected state.
            _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnConnected);

            // An event with no subscribers is null, and invoking it would throw a
            // NullReferenceException. The same guard is used before every raise in this file.
            if (EventOnConnected != null) {
                EventOnConnected();
            }
			Debug.Log("PlayerContext OnConnected end");
        }

        void IClientEventHandler.OnDisconnected()
        {
			Debug.Log("PlayerContext OnDisconnected");
			
            // The state is set to disconnected before _serverConnection.Close() runs, and both
            // happen before subscribers are notified. This way handlers never see a context that
            // still counts itself connected.
            _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnDisconnected);
            _serverConnection.Close();

            if (EventOnDisconnected != null) {
                EventOnDisconnected();
            }
        }

        /// <summary>
        /// Only three LibClientProtoProvider ids are handled. Any other err value is logged and
        /// otherwise ignored, with no state change and no event.
        /// </summary>
        void IClientEventHandler.OnError(int err)
        {
			Debug.Log(string.Format("PlayerContext OnError {0}",err));
            switch (err) {
                case LibClientProtoProvider.MsgId_CCMSGConnectionFailure:
					// A failed connection feeds the same OnDisconnected code as a real disconnect.
					// It then raises EventOnConnectFail rather than EventOnDisconnected, and it
					// does not close _serverConnection.
					_fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnDisconnected);

                    if (EventOnConnectFail != null) {
                        EventOnConnectFail();
                    }
                    break;
                // Send and receive failures neither change _fsm nor close the connection. They
                // only notify subscribers, so deciding how to react is left to them.
                case LibClientProtoProvider.MsgId_CCMSGConnectionSendFailure:
                    if (EventOnSendDataFail != null) {
                        EventOnSendDataFail();
                    }
                    break;
                case LibClientProtoProvider.MsgId_CCMSGConnectionRecvFailure:
                    if (EventOnRecvDataFail != null) {
                        EventOnRecvDataFail();
                    }
                    break;

            }
        }

        void IClientEventHandler.OnLoginByAuthTokenAck(int result, bool needRedirect, string sessionToken)
        {
            Debug.Log(string.Format("PlayerContext OnLoginByAuthTokenAck result={0}", result));
            // This login step reports to the state machine with the OnConnectFail and
            // OnConnectSuccess codes. The session-token login below uses OnLoginFail and
            // OnLoginSuccess instead.
            if (result != 0)
            {
                _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnConnectFail);
            }
            else
            {
                _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnConnectSuccess);

                // The token is stored only on success. A failed attempt therefore leaves any
                // earlier _sessionToken in place.
                _sessionToken = sessionToken;
            }
            
			// The event fires on both branches with the unchanged result. For example, result 3
			// first sends OnConnectFail to _fsm, and then subscribers receive 3.
			if (EventOnLoginByAuthTokenAck != null)
            {
                EventOnLoginByAuthTokenAck(result);
            }
        }

        /// <summary>
        /// Same shape as the auth-token handler: 0 maps to OnLoginSuccess, and anything else maps
        /// to OnLoginFail. No token or other field is written here.
        /// </summary>
        void IClientEventHandler.OnLoginBySessionTokenAck(int result)
        {
            Debug.Log(string.Format("PlayerContext OnLoginBySessionTokenAck result={0}", result));
            if (result != 0)
            {
                _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnLoginFail);
            }
            else
            {
                _fsm.SetStateCheck(PlayerContextStateMachine.EventCode.OnLoginSuccess);
            }
            
			// The event is raised after the state change on both success and failure, so
			// subscribers must check the result value themselves.
			if (EventOnLoginBySessionTokenAck != null)
            {
                EventOnLoginBySessionTokenAck(result);
            }
        }
    }
}
