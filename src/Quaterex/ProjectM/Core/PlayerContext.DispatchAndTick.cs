/*
 * Routes each decoded server message to its handler by numeric id, prepares lookup data when a
 * game starts, and runs a clock-driven tick that keeps client-side counters in step with server
 * time. OnMessage is the single entry point for incoming traffic: it switches on msgId and hands
 * the message, cast with `as`, to one handler per id. Tick does its work at most once per second
 * of local wall-clock time. In that pass it derives CurrentServerTime and regenerates strength,
 * energy, shop refreshes and free gacha draws, resets the daily meal flags and marks finished
 * express slots. The level-profit handlers rebuild or update BiaoJuProfitInfoList from a bitmask
 * and then raise their events.
 */
using System;
using Quaterex.ProjectM.LibClient;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;

namespace Quaterex.ProjectM.Core;

using Array = System.Array;
using Config = Quaterex.ProjectM.Config;

public partial class PlayerContext : IClientEventHandler
{




    #region event handler
    /// <summary>
    /// Receives every message from the client layer and dispatches it by msgId. The id alone
    /// chooses the handler. Each handler gets `msg as T`, so a message whose runtime type differs
    /// from the expected class arrives as null instead of throwing here. Each case ends in break,
    /// so exactly one handler runs per message.
    /// </summary>
    void IClientEventHandler.OnMessage(System.Object msg, Int32 msgId)
    {
        // The type name is logged only for non-null messages, but the switch below still runs for
        // a null msg, and the chosen handler then receives null.
        if (null != msg)
        {
            Debug.Log("OnMessage " + msg.GetType().Name);
        }


        // The ACK/NTF/SNTF part of an id does not fix the cast type. For example,
        // ID_S2C_ACK_ITEM_UPDATE is cast to ItemUpdateNtf, so new cases must use the class the
        // server actually sends for that id.
        switch (msgId)
        {
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_INFO:
                OnPlayerInfoAck(msg as PlayerInfoAck);
                break;

            // This notification is dispatched like any other. Nothing in this switch enforces that
            // it follows the player-info ack.
            case (Int32)MSGID.ID_SNTF_INFO_INIT_END:
                OnPlayerInitEndNtf(msg as PlayerInitEndNtf);
                break;
            case (Int32)MSGID.ID_NTF_SERVER_DATA_INCONSISTENT:
                OnServerDataInconsistentNtf(msg as ServerDataInconsistentNtf);
                break;

            case (Int32)MSGID.ID_NTF_CONFIG_DATA_MD5:
                OnConfigDataMD5Ntf(msg as ConfigDataMD5Ntf);
                break;

            case (Int32)MSGID.ID_S2C_ACK_LOGIN_ANNOUNCEMENT:
                OnLoginAnnouncementAck(msg as LoginAnnouncementAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_INSTANCE_INFO:
                OnInstanceInfoAck(msg as InstanceInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_NTF_PLAYER_EXP:
                OnPlayerExpNtf(msg as PlayerExpNtf);
                break;
            case (Int32)MSGID.ID_S2C_NTF_CARD_EXP:
                OnCardExpNtf(msg as CardExpNtf);
                break;
            case (Int32)MSGID.ID_S2C_NTF_PLAYER_STRENGTH_ENERGY:
                OnPlayerStrengthEnergyNtf(msg as PlayerStrengthEnergyNtf);
                break;
            case (Int32)MSGID.ID_S2C_NTF_PLAYER_MONEY_INFO:
                OnPlayerMoneyInfoNtf(msg as PlayerMoneyInfoNtf);
                break;
            case (Int32)MSGID.ID_SNTF_PLAYER_LEGACY_POINT:
                OnPlayerLegacyPointNtf(msg as PlayerLegacyPointNtf);
                break;
            case (Int32)MSGID.ID_S2C_NTF_PLAYER_CURRENCY_INFO:
                OnPlayerCurrencyInfoNtf(msg as PlayerCurrencyInfoNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_NAME_CHANGE:
                OnPlayerNameChangeAck(msg as PlayerNameChangeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_LIST:
                OnCardsListAck(msg as CardsListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_FRAGMENTS_INFO:
                OnCardFragmentsInfoAck(msg as CardFragmentsInfoAck);
                break;
            case (Int32)MSGID.ID_SNTF_CARD_REMOVE:
                OnCardRemoveNtf(msg as CardRemoveNtf);
                break;
            case (Int32)MSGID.ID_SNTF_CARD_GET:
                OnCardGetNtf(msg as CardGetNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_SELL:
                OnCardSellAck(msg as CardSellAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_SET_LOCK:
                OnCardSetLockAck(msg as CardSetLockAck);
                break;
            case (Int32)MSGID.ID_SNTF_CARD_FRAGMENT_UPDATE:
                OnCardFragmentUpdateNtf(msg as CardFragmentUpdateNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_FRAGMENT_COMBINE:
                OnCardFragmentCombineAck(msg as CardFragmentCombineAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_ENHANCE:
                OnCardEnhanceAck(msg as CardEnhanceAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_EVOLUTION:
                OnCardEvolutionAck(msg as CardEvolutionAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_SACRIFICE:
                OnCardSacrificeAck(msg as CardSacrificeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_REBORN:
                OnCardRebornAck(msg as CardRebornAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_OVERFLY:
                OnCardOverFlyAck(msg as CardOverFlyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_STRENGTH_ENERGY_SUPPLEMENT:
                OnStrengthEnergySupplementAck(msg as StrengthEnergySupplementAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SELL_LOW_STAR_CARD_OR_EQUIP_ONCE:
                OnSellLowStarCardOrEquipOnceAck(msg as SellLowStarCardOrEquipOnceAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_BATTLETEAM_INFOS:
                OnCardBattleTeamInfoAck(msg as CardBattleTeamInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_BATTLETEAM_CHANGE_CARD:
                OnBattleTeamChangeCardAck(msg as BattleTeamChangeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CHANGE_ACCOMPANY_CARD:
                OnBattleTeamChangeAccompanyCardAck(msg as BattleTeamChangeAccompanyCardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CHANGE_FORMATION:
                OnBattleTeamChangeFormationAck(msg as CardEmbattleAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_INFO:
                OnGuildInfoAck(msg as GuildInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_SEARCH:
                OnGuildSearchAck(msg as GuildSearchAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_APPLY:
                OnGuildApplyAck(msg as GuildApplyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_CREATE:
                OnGuildCreateAck(msg as GuildCreateAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_PROMOTION:
                OnGuildPromotionAck(msg as GuildPromotionAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_MEMBER_OBSERVE:
                OnGuildMemberObserveAck(msg as GuildMemberObserveAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_EVENT:
                OnGuildEventAck(msg as GuildEventAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_RESIGN:
                OnGuildResignAck(msg as GuildResignAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_NOTICE_SET:
                OnGuildNotcieSetAck(msg as GuildNotcieSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_DISMISS:
                OnGuildDismissAck(msg as GuildDismissAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_PRAY_INFO:
                OnGuildPrayInfoAck(msg as GuildPrayInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_PRAY:
                OnProcessGuildPrayAck(msg as GuildPrayAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_PRAY_COUNT_PURCHASE:
                OnGuildPrayCountPurchasAck(msg as GuildPrayCountPurchaseAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GUILD_PRAY_RANKLIST:
                OnGuildPrayRankListAck(msg as GuildPrayRankListAck);
                break;
            // This id carries the ACK prefix, yet its payload class is ItemUpdateNtf, and it goes
            // to the notification-style handler.
            case (Int32)MSGID.ID_S2C_ACK_ITEM_UPDATE:
                OnItemUpdateNtf(msg as ItemUpdateNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ITEM_USE:
                OnItemUseAck(msg as ItemUseAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_GALLERY_INFO:
                OnGalleryInfoAck(msg as GalleryInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_LIST:
                OnEquipListAck(msg as EquipListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_FRAGMENT_LIST:
                OnEquipFragmentListAck(msg as EquipFragmentListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_FRAGMENT_UPDATE:
                OnEquipFragmentUpdateNtf(msg as EquipFragmentUpdateNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_FRAGMENT_COMBINE:
                OnEquipFragmentCombineAck(msg as EquipFragmentCombineAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_DECOMPOSE:
                OnEquipDecomposeAck(msg as EquipDecomposeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_SET:
                OnEquipSetAck(msg as EquipSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_SELL:
                OnEquipSellAck(msg as EquipSellAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_UNSET:
                OnEquipUnSetAck(msg as EquipUnSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACCOMPANY_EQUIP_SET:
                OnAccompanyEquipSetAck(msg as AccompanyEquipSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACCOMPANY_EQUIP_UNSET:
                OnAccompanyEquipUnSetAck(msg as AccompanyEquipUnSetAck);
                break;
            case (Int32)MSGID.ID_SNTF_EQUIP_REMOVE:
                OnEquipRemoveNtf(msg as EquipRemoveNtf);
                break;
            // As with item update, the ACK id for equipment gain is cast to the notification class
            // EquipGetNtf.
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_GET:
                OnEquipGetNtf(msg as EquipGetNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_ENHANCE:
                OnEquipEnhanceAck(msg as EquipEnhanceAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_REFORM:
                OnEquipReformAck(msg as EquipReformAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_EQUIP_REFORM_SAVE_RESULT:
                OnEquipReformSaveResultAck(msg as EquipReformSaveResultAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_AUTO_EQUIP:
                OnAutoEquipAck(msg as AutoEquipAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACCOMPANY_AUTO_EQUIP:
                OnAccompanyAutoEquipAck(msg as AccompanyAutoEquipAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_LIST:
                OnKongfuListAck(msg as KongfuListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_FRAGMENT_LIST:
                OnKongfuFragmentListAck(msg as KongfuFragmentListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_FRAGMENT_UPDATE:
                OnKongfuFragmentUpdateNtf(msg as KongfuFragmentUpdateNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_FRAGMENT_COMBINE:
                OnKongfuFragmentCombineAck(msg as KongfuFragmentCombineAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_SET:
                OnKongfuSetAck(msg as KongfuSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_UNSET:
                OnKongfuUnSetAck(msg as KongfuUnSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACCOMPANY_KONGFU_SET:
                OnAccompanyKongfuSetAck(msg as AccompanyKongfuSetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACCOMPANY_KONGFU_UNSET:
                OnAccompanyKongfuUnSetAck(msg as AccompanyKongfuUnSetAck);
                break;
            case (Int32)MSGID.ID_SNTF_KONGFU_REMOVE:
                OnKongfuRemoveNtf(msg as KongfuRemoveNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_GET:
                OnKongfuGetNtf(msg as KongfuGetNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_ENHANCE:
                OnKongfuEnhanceAck(msg as KongfuEnhanceAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_REFORM:
                OnKongfuReformAck(msg as KongfuReformAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_DECOMPOSE:
                OnKongfuDecomposeAck(msg as KongfuDecomposeAck);
                break;
            // This id is matched but does nothing. Listing it keeps it out of the default branch,
            // so it produces no unhandled-message error log. Only the _TEST variant below reaches
            // OnPVECommonFightResultVerifyAck.
            case (Int32)MSGID.ID_S2C_ACK_PVE_COMMON_FIGHT_RESULT_VERIFY:
                break;
            case (Int32)MSGID.ID_S2C_ACK_PVE_COMMON_FIGHT_RESULT_VERIFY_TEST:
                OnPVECommonFightResultVerifyAck(msg as PVECommonFightResultVerifyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_INSTANCE_CHEST_REWARD:
                OnInstanceChestRewardAck(msg as InstanceChestRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_INSTANCE_CHALLENGE_REFRESH:
                OnInstanceChallengeRefreshAck(msg as InstanceChallengeRefreshAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_INSTANCE_SWEEP:
                OnInstanceSweepAck(msg as InstanceSeepAck);
                break;
            case (Int32)MSGID.ID_SNTF_PVP_FIGHT_RESULT:
                OnPVPFightResultNtf(msg as PVPFightResultNtf);
                break;
            // Like the PVE verify id above, this PVP test id is consumed silently so the default
            // branch does not log it as unhandled.
            case (Int32)MSGID.ID_S2C_ACK_PVP_FIGHT_RESULT_VERIFY_TEST:
                break;
            case (Int32)MSGID.ID_S2C_ACK_PVP_RECORD_REPLAY:
                OnPVPRecordReplayAck(msg as PVPRecordReplayAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PVP_RECORD_LIST:
                OnPVPRecordListAck(msg as PVPRecordListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PVP_RECORD_SHARE:
                OnPVPRecordShareAck(msg as PVPRecordShareAck);
                break;
            case (Int32)MSGID.ID_SNTF_PVP_FIGHT_NEW_RECORD:
                OnPVPFightNewRecordNtf(msg as PVPFightNewRecordNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ARENA_INFO:
                OnArenaInfoAck(msg as ArenaInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ARENA_PVP_FIGHT:
                OnArenaPVPFightAck(msg as ArenaPVPFightAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ARENA_CHALLENGE_NUM_REFRESH:
                OnArenaChallengeNumRefreshAck(msg as ArenaChallengeNumRefreshAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ARENA_TOP_RANK:
                OnArenaTopRankAck(msg as ArenaTopRankAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_ROB_AVOIDING_FIGHT_RESULT:
                OnKongfuRobAvoidingFightAck(msg as KongfuRobAvoidingFightAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_WINNING_STREAK_BONUS:
                OnKongfuRobWinningStreakBonusAck(msg as KongfuRobWinningStreakBonusAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_ROB_PLAYER_LIST:
                OnKongfuRobPlayerListAck(msg as KongfuRobPlayerListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_ROB_VERIFY:
                OnKognfuRobPVPFightAck(msg as KognfuRobPVPFightAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_KONGFU_ROB_CONT_VERIFY:
                OnKognfuContinueRobPVPFightAck(msg as KognfuContinueRobPVPFightAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PVE_ACTIVE_FIGHT_RESULT_VERIFY:
                OnPVEActiveFightResultVerifyAck(msg as PVEActiveFightResultVerifyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACTIVE_INSTANCE_INFO:
                OnActiveInstanceInfoAck(msg as ActiveInstanceInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACTIVE_INSTANCE_SWEEP:
                OnActiveSweepInfoAck(msg as ActiveInstanceSweepAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_JUXIANZHUANG_FIGHT_RESULT_VERIFY:
                OnJuxianzhuangFightResultVerifyAck(msg as JuxianzhuangFightResultVerifyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_JUXIANZHUANG_CHALLENGE_NUM_FRESH:
                OnJuxianzhuangChallengeNumRefreshAck(msg as JuxianzhuangChallengeNumRefreshAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_JUXIANZHUANG_SWEEP:
                OnJuxianzhuangSweepAck(msg as JuxianzhuangSweepAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_JUXIANZHUANG_ACTIVE_INFO:
                OnJuXianZhuangActiveInfoAck(msg as JuxianzhuangActiveInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SHOP_LIST:
                OnShopListAck(msg as ShopListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SHOP_EXCHANGE_ENTRY:
                OnShopExchangeAck(msg as ShopExchangeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MALL_INFO:
                OnMallInfoAck(msg as MallInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MALL_RECHARGE_ORDER_SERIAL:
                OnMallRechargeOrderSerialAck(msg as MallRechargeOrderSerialAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MALL_RECHARGE:
                OnMallRechargeAck(msg as MallRechargeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MALL_ITEM_LIST:
                OnMallItemListAck(msg as MallItemListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MALL_ITEM_PURCHASE:
                OnMallItemPurchaseAck(msg as MallItemPurchaseAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MYSTERY_BUSSINESSMAN_FOREVER_SUMMON:
                OnMysteryBussinessmanForeverSummonAck(msg as MysteryBussinessmanForeverSummonAck);
                break;
            case (Int32)MSGID.ID_S2C_NTF_MYSTERY_BUSSINESSMAN_OCCUR:
                OnMysterBussinessmanOccureNtf(msg as MysteryBussinessmanOccurNtf);
                break;

            case (Int32)MSGID.ID_S2C_ACK_MALL_GACHA:
                OnMallGachaAck(msg as MallGachaAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TIME_REWARD_NUM:
                // A TIME_REWARD_NUM acknowledgement is cast to TimeRewardNumberNtf, not to an Ack
                // class.
                OnTimeRewardNumberAck(msg as TimeRewardNumberNtf);
                break;

            case (Int32)MSGID.ID_S2C_ACK_GAME_MONEY_SUPPLEMENT:
                OnGameMoneySupplementAck(msg as GameMoneySupplementAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_TIME_REWARD:
                OnTimeRewardAck(msg as TimeRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_NTF_PLAYER_ANNOUNCEMENT:
                OnPlayerAnnouncementNtf(msg as PlayerAnnouncementNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_SIGN_INFO:
                OnSignInfoAck(msg as PlayerSignInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_SIGN_REWARD:
                OnPlayerSignInRewardAck(msg as PlayerSignInRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAILY_TASK_INFO:
                OnDailyTaskInfoAck(msg as DailyTaskInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAILY_TASK_SINGLE_REWARD:
                OnDailyTaskSingleRewardAck(msg as DailyTaskSingleRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAILY_TASK_BONUS_BOX:
                OnDailyTaskBonusBoxAck(msg as DailyTaskBonusBoxAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MAIL_BRIEF_INFO:
                OnMailBriefInfoAck(msg as MailBriefListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MAIL_DETAIL_INFO:
                OnMailDetailInfoAck(msg as MailDetailInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MAIL_ATTACHMENT:
                OnMailAttachmentAck(msg as MailAttachmentAck);
                break;

            case (Int32)MSGID.ID_S2C_NTF_NEW_MAIL_RECEIVE:
                OnNewMailReceiveNtf(msg as NewMailReceiveNtf);
                break;

            case (Int32)MSGID.ID_S2C_ACK_USER_CHAT:
                OnUserChatAck(msg as UserChatAck);
                break;

            case (Int32)MSGID.ID_S2C_NTF_USER_CHAT_INFO:
                OnUserChatInfoNtf(msg as UserChatInfoNtf);
                break;

            case (Int32)MSGID.ID_S2C_ACK_MESSHALL_INFO:
                OnMesshallInfoAck(msg as MesshallInfoAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_MESSHALL_MEAL:
                OnMesshallMealAck(msg as MesshallMealAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_RECHARGE_ACTIVE_INFO:
                OnRechargeActiveInfoAck(msg as RechargeActiveInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_RECHARGE_ACTIVE_GIFT_BOX_OPEN:
                OnRechargeActiveGiftBoxOpenAck(msg as RechargeActiveGiftBoxOpenAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TIME_LIMITED_GACHA_INFO:
                OnTimeLimitedGachaInfoAck(msg as TimeLimitedGachaInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TIME_LIMITED_GACHA:
                OnTimeLimitedGachaAck(msg as TimeLimitedGachaAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TIME_LIMITED_SCORE_REWARD:
                OnTimeLimitedScoreRewardAck(msg as TimeLimitedScoreRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TIME_LIMITED_GACHA_RANK_INFO:
                OnTimeLimitedGachaRankInfoAck(msg as TimeLimitedGachaRankInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MONTH_VIP_INFO:
                OnMonthVIPInfoAck(msg as MonthVIPInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_MONTH_VIP_BONUS:
                OnMonthVIPBonusAck(msg as MonthVIPBounusAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_LEVEL_PROFIT_INFO:
                OnPlayerLevelProfitInfoAck(msg as PlayerLevelProfitInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_PLAYER_LEVEL_PROFIT_GET:
                OnPlayerLevelProfitGetAck(msg as PlayerLevelProfitGetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_FIGHT_POWER_GIFT:
                OnFightPowerGiftAck(msg as FightPowerGiftAck);
                break;
            case (Int32)MSGID.ID_S2C_NTF_FIGHT_POWER_GIFT_INFO:
                OnFightPowerGfitInfoNtf(msg as FightPowerGiftInfoNtf);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAILY_RECHARGE_ACTIVE_INFO:
                OnDailyRechargInfoAck(msg as DailyRechargeActiveInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAILY_RECHARGE_ACTIVE_REWARD:
                OnDailyRechargeRewardAck(msg as DailyRechargeActiveRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CONSUME_ACTIVE_INFO:
                OnConsumeActivityInfoAck(msg as ConsumeActiveInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ACTIVITY_REMIND_INFO:
                OnRemindActivityInfoAck(msg as ActivityRemindInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CONSUME_ACTIVE_REWARD:
                OnConsumeAcitivityRewardBoxOpenAck(msg as ConsumeActiveRewardAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_TREASURE_HUNT_BRIEF:
                OnTreasureHuntBriefInfoAck(msg as TreasureHuntBriefInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TREASURE_HUNT_DETAIL:
                OnTreasureHuntDetailInfoAck(msg as TreasureHuntDetailInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TREASURE_HUNT_STEP_MOVE:
                OnTreasureHuntStepMoveAck(msg as TreasureHuntStepMoveAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_TREASURE_HUNT_ITEM_LIST:
                OnTreasureHuntItemListAck(msg as TreasureHuntItemListAck);
                break;
            // The refresh reply shares the item-list handler name but passes a
            // TreasureHuntRefreshAck. The method called is therefore the one whose parameter
            // accepts that type.
            case (Int32)MSGID.ID_S2C_ACK_TREASURE_HUNT_REFRESH:
                OnTreasureHuntItemListAck(msg as TreasureHuntRefreshAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_VIP_PROFIT_PROFIT_INFO:
                OnVIPProfitProfitInfoAck(msg as VIPProfitProfitInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_VIP_PROFIT_GIFT_GET:
                OnVIPProfitGiftGetAck(msg as VIPProfitGiftGetAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_VIP_PROFIT_QUALIFICATE_BUY:
                OnVIPProfitQualificateBuyAck(msg as VIPProfitQualificateBuyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SHORT_TERM_RECHARGE_ACTIVE_INFO:
                OnShortTermRechargeActiveInfoAck(msg as ShortTermRechargeActiveInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SHORT_TERM_RECHARGE_ACTIVE_GIFT_BOX_OPEN:
                OnShortTermRechargeActiveGiftBoxOpenAck(msg as ShortTermRechargeActiveGiftBoxOpenAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SF_EXPRESS_INFO:
                OnSFExpressInfoAck(msg as SFExpressInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SF_TASK_LIST:
                OnSFExpressTaskListAck(msg as SFExpressTaskListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SF_TASK_SLOT_START:
                OnSFExpressTaskSlotStartAck(msg as SFExpressTaskSlotStartAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SF_TASK_SLOT_END:
                OnSFExpressTaskSlotEndAck(msg as SFExpressTaskSlotEndAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_SF_REFRESH:
                OnSFExpressRefreshAck(msg as SFExpressRefreshAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_INFO:
                OnAdventrueInfoAck(msg as AdventrueInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_ROAD_LIST:
                OnAdventureRoadListAck(msg as AdventureRoadListAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_ROAD_CHOOSE:
                OnAdventureRoadChoooseAck(msg as AdventureRoadChoooseAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_FIGHTTING_RESULT_VERIFY:
                OnAdventurePVEFightResultVerifyAck(msg as AdventurePVEFightResultVerifyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_GET_REWARD:
                OnAdventureGetRewardAck(msg as AdventureGetRewardAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_HONOUR_EXCHANGE:
                OnAdventureHonourExchangeAck(msg as AdventureHonourExchangeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_ROAD_REFRESH:
                OnAdventureRefreshAck(msg as AdventureRefreshAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_ADVENTURE_BONUS_BOX:
                OnAdventureBonusBoxAck(msg as AdventureBonusBoxAck);
                break;

            case (Int32)MSGID.ID_S2C_ACK_DAO_CHANG_INFO:
                OnDaoChangInfoAck(msg as DaoChangInfoAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAO_CHANG_APPLICATION:
                OnDaoChangApplicationAck(msg as DaoChangApplicationAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAO_CHANG_CHALLENGE_COUNT_PURCHASE:
                OnDaoChangChallengeCountPurchaseAck(msg as DaoChangChallengeCountPurchaseAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_DAO_CHANG_PK_FIGHTTING_RESULT_VERIFY:
                OnDaoChangPVPFightResultVerifyAck(msg as DaoChangPVPFightResultVerifyAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_USER_GUIDE:
                OnUserGuideAck(msg as UserGuideAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_CARD_ENHANCE_SELECT:
                OnCardSelectOneInThreeAck(msg as PlayerSelectOneInThreeAck);
                break;
            case (Int32)MSGID.ID_S2C_ACK_COUPON_EXCHANGE:
                OnCouponExchangeAck(msg as CouponExchangeAck);
                break;
            // The cast uses `int` rather than `Int32`; both are the same type, so this case
            // matches exactly like the others.
            case (int)MSGID.ID_SNTF_GOLD_MONEY_GET_CONSUME:
                OnGoldMoneyGetConsumeNtf(msg as GoldMoneyGetConsumeNtf);
                break;
            // Any id without a case lands here. It is logged as an error and the message is
            // dropped, with no exception and no retry.
            default:
                Debug.LogError($"PlayerContext OnMessage unhandle msgId={msgId}");
                break;
        }


    }

    #endregion

    #region initlize
    /// <summary>
    /// Fills the client-side tables for arena rewards, instance drops, cards, equipment and kongfu,
    /// then clears shared user-guide data. It has no false path: it returns true whenever it
    /// returns, and any failure inside the fill calls propagates as an exception.
    /// </summary>
    public bool InitlizeForGameStart()
    {
        FillArenaRewardData();
        FillInstanceDropInfoData();
        FillAllCardInfo();
        FillAllEquipInfo();
        FillAllKongfuInfo();
        // The guide data is cleared after the fill calls, so guide state from an earlier session
        // does not carry into the new game.
        UserGuideUITask.ClearUserGuideCommonData();

        return true;
    }
    #endregion

    #region Tick

    /// <summary>
    /// Meant to be called repeatedly, possibly every frame. The guard below limits the real work to
    /// one pass per second of local time, so calling it more often costs only a DateTime
    /// comparison.
    /// </summary>
    public void Tick()
    {
        // lastTimeInfoUpdateTime holds the earliest local time at which the next pass may run.
        // Because the check uses DateTime.Now, a change to the device clock shifts both this
        // schedule and the derived server time.
        if (lastTimeInfoUpdateTime < DateTime.Now)
        {
            // The next pass is scheduled a full second after now, not after the previous deadline,
            // so a late call does not cause extra back-to-back passes.
            lastTimeInfoUpdateTime = DateTime.Now.AddSeconds(1.0f);
            // diff is the offset between the client's start instant and the server's start time in
            // ticks. For example, with client start 1000 and server start 400, diff is 600.
            long diff = _clientGameStartDateTime.Ticks - _serverGameStartTime;
            // Server time is now minus the offset, that is, server start plus elapsed local time.
            // With the numbers above and now at 1500 ticks, CurrentServerTime is 900, which is 400
            // plus 500 elapsed.
            CurrentServerTime = new DateTime(DateTime.Now.Ticks - diff);

            // A while loop, not an if, so several missed increments are granted at once after a
            // pause. Example: strengthCD 300, strengthIncTime 10:00, server time 10:12, strength 5
            // of 100. Points are added for 10:00, 10:05 and 10:10, leaving strength 8 and the next
            // increment at 10:15.
            while (CurrentServerTime >= strengthIncTime && strength < strengthMax)
            {
                ++strength;
                // Each step advances from the previous due time rather than from now, so the
                // regeneration rhythm does not drift. While strength sits at strengthMax this time
                // is not advanced, so points can be granted at once when strength later drops
                // below the cap.
                strengthIncTime = strengthIncTime.AddSeconds(strengthCD);
            }

            // Energy follows the same catch-up rule as strength, with its own cap, due time and
            // energyCD interval in seconds.
            while (CurrentServerTime >= energyIncTime && energy < energyMax)
            {
                ++energy;
                energyIncTime = energyIncTime.AddSeconds(energyCD);
            }

            // Free shop refreshes accumulate like strength, up to CardSoulShopFreeRefreshCountMax.
            // The comparison here is strict `>`, so a refresh falls due only after its time has
            // passed, while strength and energy use `>=`.
            while (CurrentServerTime > CardSoulShopNextFreeRefreshTime &&
                   CardSoulShopFreeRefreshCount < CardSoulShopFreeRefreshCountMax)
            {
                ++CardSoulShopFreeRefreshCount;
                CardSoulShopNextFreeRefreshTime =
                    CardSoulShopNextFreeRefreshTime.AddSeconds(CardSoulShopFreeRefreshCD);
            }
            // Gacha counters are updated only after MallInfo has been received. Until then the
            // three display strings in MallInfoGachaDate are not written.
            if (MallInfo != null)
            {
                // The Interval and Max values from each free-gacha config are passed as hours and
                // as a cap. CheckGacha updates the next time and the count in place through ref,
                // and its return value is ignored here.
                CheckGacha(ref MallInfo.GachaCountAddNextTime, freeGachaInfo.FreeDrawInterval,
                    freeGachaInfo.FreeDrawMax, ref MallInfo.GachaCountLeft);
                CheckGacha(ref MallInfo.RareGachaCountAddNextTime, rareGachaInfo.FreeDrawInterval,
                    rareGachaInfo.FreeDrawMax, ref MallInfo.RareGachaCountLeft);
                CheckGacha(ref MallInfo.SuperRareGachaCountAddNextTime, superRareGachaInfo.FreeDrawInterval,
                    superRareGachaInfo.FreeDrawMax, ref MallInfo.SuperRareGachaCountLeft);

                // Each display string is the time left until the next free draw. Because
                // CheckGacha advances at most one interval per call, a time several intervals in
                // the past catches up by one interval per second, and this span stays negative
                // until it does.
                MallInfoGachaDate[Config.GachaType.GachaType_Gacha] =
                    Utils.TimeSpanToString(MallInfo.GachaCountAddNextTime - CurrentServerTime);
                MallInfoGachaDate[Config.GachaType.GachaType_RareGacha] =
                    Utils.TimeSpanToString(MallInfo.RareGachaCountAddNextTime - CurrentServerTime);
                MallInfoGachaDate[Config.GachaType.GachaType_SuperRareGacha] =
                    Utils.TimeSpanToString(MallInfo.SuperRareGachaCountAddNextTime - CurrentServerTime);
            }

            // The meal flags are cleared on every pass in which server time is past
            // NextDayZeroTime. This method does not move NextDayZeroTime, so the reset repeats
            // each second until that value is updated.
            if (CurrentServerTime > NextDayZeroTime)
            {
                IsLunchFinished = false;
                IsSupperFinished = false;
            }

            //每秒检查圣域特快物品工作状态是否完成？
            for (int i = 0; i < SFExpressCtx.SFExpressTaskSlotInfoList.Count; i++)
            {
                // Slots are read by index from the shared list and their State is changed in
                // place. No message is sent here.
                var slotInfo = SFExpressCtx.SFExpressTaskSlotInfoList[i];
                if (slotInfo.State == (int)Config.SFExpressTaskState.SFExpressTaskState_Progress)
                {
                    // CompleteTime is read as a tick count, the same unit in which
                    // CurrentServerTime is built above, so the two can be compared directly.
                    DateTime staskTaskEndTime = new DateTime(slotInfo.CompleteTime);
                    if (staskTaskEndTime <= CurrentServerTime)
                    {
                        // The slot is moved to Complete on the client alone, once its completion
                        // time is reached. Only slots in the Progress state are checked, so slots
                        // in any other state keep their state.
                        slotInfo.State = (int)Config.SFExpressTaskState.SFExpressTaskState_Complete;
                    }
                }
            }
            // Incremented once per one-second pass, not once per call, so it counts elapsed
            // seconds of ticking.
            ++lastSendMessageTime;
        }

    }

    /// <summary>
    /// Grants at most one free draw per call. It returns true when a due time was reached, whether
    /// or not the count was below the cap. Both nextTime and count are updated in place through
    /// ref, and addTime is treated as hours.
    /// </summary>
    bool CheckGacha(ref DateTime nextTime, int addTime, int maxCount, ref int count)
    {
        // A default DateTime (tick 0) means no schedule exists yet. The first due time is set
        // addTime hours from now and no draw is granted. Example: with addTime 24 and server time
        // day 1 08:00, nextTime becomes day 2 08:00.
        if (nextTime == new DateTime(0))
        {
            nextTime = CurrentServerTime.AddHours(addTime);
            return false;
        }

        // A due time equal to the current server time already counts as reached.
        if (nextTime <= CurrentServerTime)
        {
            // Only one interval is added, even if several have passed, so a long gap is made up
            // one step per call instead of all at once.
            nextTime = nextTime.AddHours(addTime);
            // The count stops at maxCount, but the time still advances. Example: maxCount 1 with
            // count already 1 leaves the count at 1 and moves nextTime one more interval ahead.
            if (count < maxCount)
            {
                ++count;
            }

            return true;
        }

        return false;

    }
    #endregion
    #region public properties

    /// <summary>
    /// True whenever _sessionToken is non-null. The property does not inspect the token's content.
    /// </summary>
    public bool hasSessionToken
    {
        get { return null != _sessionToken; }
    }

    public string ClientVersion { get; private set; }

    /// <summary>
    /// Within this file only Tick assigns this value. Before the first tick pass it holds the
    /// default DateTime.
    /// </summary>
    public DateTime CurrentServerTime { get; private set; }
    public string ServerDNName { get; private set; }


    #endregion


    #region 标局


    /// <summary>
    /// Rebuilds the level-profit list from config and the server's taken-bits. Entries are read by
    /// index from 0 until the loader returns null, so the list follows config order and its
    /// position matches the bit index. Each entry gets state 0 when bjLevel is below its NeedLevel,
    /// state 1 when its bit is set, and state 2 otherwise.
    /// </summary>
    public void OnPlayerLevelProfitInfoAck(PlayerLevelProfitInfoAck msg)
    {
        // The list is cleared first, so a repeated ack replaces the entries instead of appending
        // duplicates.
        BiaoJuProfitInfoList.Clear();
        // The loop has no bound of its own; it stops only at the first missing config index.
        for (int idx = 0; ; ++idx)
        {
            var c = LogicDataHelper.ConfigDataLoader.GetPlayerLevelProfitInfoByIndex(idx);
            if (null == c) break;
            // ProfitTaken holds bits for entries 0 to 63 and ProfitTaken64 for entries 64 to 127.
            // Example: idx 3 with ProfitTaken binary 1010 gives (10 >> 3) & 1 = 1, while idx 70
            // reads bit 6 of ProfitTaken64.
            var r = idx < 64 ? (msg.ProfitTaken >> idx) & 1 : (msg.ProfitTaken64 >> (idx - 64)) & 1;
            // The level check comes before the bit check, so an entry above the player's level
            // gets state 0 even if its bit is set.
            if (bjLevel < c.NeedLevel)
            {
                BiaoJuProfitInfoList.Add(new PlayerLevelProfitInfo(c, 0));
            }
            else if (r == 1)
            {
                BiaoJuProfitInfoList.Add(new PlayerLevelProfitInfo(c, 1));
            }
            else
            {
                BiaoJuProfitInfoList.Add(new PlayerLevelProfitInfo(c, 2));
            }

        }

        // Raised after the list is fully rebuilt, so subscribers see the new states. The null
        // check covers the case where no one has subscribed.
        if (null != EventOnPlayerLevelProfitInfoAck) EventOnPlayerLevelProfitInfoAck(msg);
    }
    /// <summary>
    /// Updates states in place on the existing list instead of rebuilding it. It therefore depends
    /// on OnPlayerLevelProfitInfoAck having filled the list in config order. If the list is empty,
    /// nothing changes.
    /// </summary>
    public void OnPlayerLevelProfitGetAck(PlayerLevelProfitGetAck msg)
    {
        // A nonzero Result leaves every state untouched, but the event below is still raised, so
        // subscribers must check msg.Result themselves.
        if (msg.Result == 0)
        {
            // The loop runs over the current list length, not the config, so config entries that
            // were never added by the info ack are not examined.
            for (int idx = 0; idx < BiaoJuProfitInfoList.Count; ++idx)
            {
                var p = BiaoJuProfitInfoList[idx];
                // Uses the same bit layout as the info ack, with bits 0 to 63 from ProfitTaken and
                // the rest from ProfitTaken64 shifted by idx minus 64.
                var r = idx < 64 ? (msg.ProfitTaken >> idx) & 1 : (msg.ProfitTaken64 >> (idx - 64)) & 1;
                // bjLevel is checked again on each reply, so an entry that became reachable since
                // the info ack moves from state 0 to state 1 or 2 here.
                if (bjLevel < p.ProfitConfig.NeedLevel)
                {
                    p.State = 0;
                }
                else
                {
                    p.State = r == 1 ? 1 : 2;
                }
            }
        }

        // Raised for every reply, whether it succeeded or failed, after any state update, so a
        // handler can refresh the UI from the list right away.
        if (null != EventOnPlayerLevelProfitGetAck) EventOnPlayerLevelProfitGetAck(msg);
    }
    #endregion
}
