/*
 * Declares the query surface over game configuration tables, so callers can read them without
 * knowing how they are stored. Most members map one key, such as an integer id, level, rank, index
 * or buy count, or an enum such as ProfessionType, to a single Conf record. Others hand back a
 * whole table, either as a Dictionary or as an enumeration of key-value pairs. Members that pick
 * at random take the caller's System.Random, and members tied to time take the caller's DateTime,
 * so for those members seeding and the clock stay with the caller. A few members work on text
 * rather than records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.ConfigDataLoader
{
    public interface IConfigDataLoader
    {
        ConfActiveSkillInfo GetActiveSkillInfo(int activeSkillId);

        ConfAIInfo GetAIInfo(int aiId);

        ConfAvatarInfo GetAvatarInfo(int avatarInfoId);

        ConfBattleInfo GetBattleInfo(int battleId);

        ConfBattleWaveInfo GetBattleWaveInfo(int battleWaveId);

        ConfBattleWaveMonsterInfo GetBattleWaveMonsterInfo(int waveMonsterInfoId);

        ConfBufInfo GetBufInfo(int bufId);

        ConfCardInfo GetCardInfo(int CardId);

        /// <summary>
        /// Returns the card table as a Dictionary keyed by int, so through this interface callers
        /// can index it by key as well as enumerate it, unlike the IEnumerable-returning table
        /// getters further down.
        /// </summary>
        Dictionary<int, ConfCardInfo> GetCardInfoMap();

        ConfCardPictureInfo GetCardPictureInfo(int cardPictureId);

        /// <summary>
        /// Keyed by the ProfessionType enum rather than an integer id.
        /// </summary>
        ConfCardProfessionInfo GetCardProfessionInfo(ProfessionType professionType);

        ConfCommonAnimationInfo GetCommonAnimationInfo(int commonAnimationId);

        /// <summary>
        /// Keyed by the ConfigableConstId enum, so each named constant is looked up by its enum
        /// member.
        /// </summary>
        ConfConfigableConst GetConfigableConst(ConfigableConstId constId);

        ConfMainUIDialogInfo GetMainUIDialogInfo(int mainUIDialogId);

        ConfMonsterInfo GetMonsterInfo(int monsterId);

        ConfPassiveSkillInfo GetPassiveSkillInfo(int passiveSkillId);

        ConfPropertiesGrowsTemplate GetPropertiesGrowsTemplate(int templateId);

        ConfDemoPVPEnemy GetDemoPVPEnemyInfo(int enemyId);

        ConfPveInstanceInfo GetPveInstanceInfo(int instanceId);

        ConfPveLevelInfo GetPveLevelInfo(int levelId);

        ConfPveLevelListInfo GetPveLevelListInfo(int levelListId);

        ConfFlyObjectInfo GetFlyObjectInfo(int flyObjectId);

        /// <summary>
        /// Returns a yes-or-no answer about a candidate string rather than a configuration record.
        /// </summary>
        bool NameCharacterValidCheck(string strCharacter);

        ConfPlayerLevelInfo GetPlayerLevelInfo(int level);

        /// <summary>
        /// Returns the top player level as a plain int, which callers can compare with a level
        /// before passing it to GetPlayerLevelInfo.
        /// </summary>
        int GetMaxPlayerLevel();

        ConfCardLevelInfo GetCardLevelInfo(int level);

        ConfCardEvolutionLevelInfo GetCardEvolutionLevelInfo(int evolutionLevel);

        ConfCardOverFlyLevelInfo GetCardOverFlyLevelInfo(int overFlyLevel);

        /// <summary>
        /// The int argument is a card star count, not a record id.
        /// </summary>
        ConfCardSellBasicInfo GetCardSellBasicInfo(int cardStar);

        ConfCardEvolutionCost GetCardEvolutionCost(int costId);

        ConfCardEvolutionTemplate GetCardEvoutionTemplate(int templateId);

        ConfItem GetItemInfo(int itemId);

        ConfStaticBox GetStaticBoxInfo(int sBoxId);

        ConfMultiSelectBox GetMultiSelectBoxInfo(int sBoxId);

        ConfVIPRandomBoxInfo GetVIPRandomBoxInfo(int vipBoxId);

        ConfRandomBox GetRandomBoxInfo(int rBoxId);

        /// <summary>
        /// Keyed by arena rank, as are GetArenaReward and GetArenaHighestRankReward below.
        /// </summary>
        ConfArenaNPCInfo GetArenaNpcInfo(int rank);

        ConfNPCTemplate GetNpcTemplate(int templateId);

        ConfNPCEquipTemplate GetNpcEquipTemplate(int templateId);

        ConfNPCKongfuTemplate GetNpcKongfuTemplate(int templateId);

        ConfArenaReward GetArenaReward(int rank);

        ConfArenaShop GetArenaShopItem(int shopItemId);

        ConfArenaHighestRankReward GetArenaHighestRankReward(int arenaRank);

        ConfVIPPrivilege GetVIPPrivilege(int vipLevel);

        /// <summary>
        /// Takes a sub-star, a profession, a list of card ids to exclude and the caller's own
        /// System.Random; the caller owns rd and chooses its seed.
        /// </summary>
        ConfCardInfo GetRandomCardByCondition(int subStar, ProfessionType profType, List<int> excludeCardId, System.Random rd);


        ConfEquip GetEquipInfo(int equipId);

        ConfEquipEnhanceCost GetEquipEnhanceCost(int enhanceLevel);

        ConfEquipReformTemplate GetEquipReformTemplate(int templateId);

        /// <summary>
        /// This member and the next both take an EquipReformPropertyId, so one id can resolve to an
        /// advanced record here and a normal record there.
        /// </summary>
        ConfAdvancedEquipReformPropertyInfo GetAdvancedEquipReformPropertyInfo(EquipReformPropertyId propertyId);

        ConfNormalEquipReformPropertyInfo GetNormalEquipReformPropertyInfo(EquipReformPropertyId propertyId);

        /// <summary>
        /// The only record lookup keyed by a string id; defaultValue is optional, so callers may
        /// pass just the id.
        /// </summary>
        ConfStringTable GetStringTableInfo(string id, string defaultValue = "");

        ConfBattleTeamSlotUnlock GetBattleTeamSlotUnlock(int index);

        ConfAccompanyEquipKongfuUnlock GetAccompanyEquipKongfuUnlock(int index);

        ConfKongfu GetKongfuInfo(int kongfuId);

        /// <summary>
        /// Here the System.Random comes first, whereas GetRandomCardByCondition takes it last, so
        /// argument order differs between the random pickers.
        /// </summary>
        ConfKongfu GetRandomKongfuBySubType(System.Random rd, KongfuSubType subType);

        ConfKongfu GetRandomKongfuByStar(System.Random rd, byte star, List<int> excludeKongfuList);

        ConfKongfuEnhanceTemplate GetKongfuEnhanceTemplate(int templateId);

        /// <summary>
        /// Takes both a level and a byte star, and returns the experience as a uint, so the result
        /// can't be negative.
        /// </summary>
        uint GetKongfuLevelUpExp(int level, byte star);

        ConfKongfuReformCost GetKongfuReformCost(int costId);

        ConfKongfuReformTemplate GetKongfuReformTemplate(int templateId);


        ConfMallItem GetMallItemById(int mallItemId);

        ConfArenaFightStaticReward GetArenaFightStaticReward(int level);

        /// <summary>
        /// Takes a level and the caller's Random; the level alone does not fix which drop record is
        /// returned.
        /// </summary>
        ConfPVPRandomDropLevelBase GetPVPRandomDrop(int level, System.Random rand);

        ConfKongfuFightStaticReward GetKongfuFightStaticReward(int level);

        ConfProfessionSkillBall GetProfessionSkillBall(ProfessionType profession);

        Dictionary<int, ConfKongfuRobNPCInfo> GetKongfuRobNpcInfoMap();

        ConfMysteryShop GetMysteryShopItem(int shopItemId);

        ConfActiveInstanceInfo GetActiveInstanceInfo(int instanceId);

        /// <summary>
        /// Returns a List of id-bonus pairs rather than one record, so one DateTime can yield
        /// several bonuses or none.
        /// </summary>
        List<KeyValuePair<int, ConfActiveInstanceBonus>> GetActiveInstanceBonus(DateTime now);

        ConfGachaInfo GetGachaInfo(int gachaType);

        ConfMallRecharge GetMallRechargeInfo(int rechargeId);

        ConfPropertiesNameInfo GetPropertiesNameInfo(PropertiesId id);

        /// <summary>
        /// Table getters from here on return IEnumerable of KeyValuePair, which through this
        /// interface allows enumeration but no lookup by key.
        /// </summary>
        IEnumerable<KeyValuePair<int, ConfMallRecharge>> GetMallRechargeMap();

        IEnumerable<KeyValuePair<int, ConfFirstRechargeGiftBox>> GetFirstRechargeGfitBoxMap();

        IEnumerable<KeyValuePair<int, ConfSignInInfo>> GetSignInInfoMap();

        ConfSignInInfo GetSignInInfo(int day);

        ConfDailyTaskInfo GetDailyTaskInfo(DailyTaskType taskType);

        IEnumerable<KeyValuePair<int, ConfDailyTaskInfo>> GetDailyTaskInfoMap();

        ConfDailyTaskBonusBox GetDailyTaskBonusBox(int boxIndex);

        ConfJuxianzhuangInstanceInfo GetJuxianzhuangInstanceInfo(int instanceId);

        /// <summary>
        /// The ByTime and ById members that follow come in pairs over the same record type: one
        /// resolves from the DateTime passed in, the other from a known active id.
        /// </summary>
        ConfRechargeActiveInfo GetRechargeActiveInfoByTime(DateTime now);

        ConfRechargeActiveInfo GetRechargeActiveInfoById(int activeId);

        ConfRechargeActiveRewardTemplate GetConfRechargeActiveRewardTemplate(int id);

        ConfRechargeActiveRewardInfo GetRechargeActiveRewardInfo(int id);

        ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoByTime(DateTime now);

        ConfDailyRechargeActiveInfo GetDailyRechargeActiveInfoById(int activeId);

        ConfConsumeActiveInfo GetConsumeActiveInfoByTime(DateTime now);

        ConfConsumeActiveInfo GetConsumeActiveInfoById(int activeId);

        ConfShortTermRechargeActiveInfo GetShortTermRechargeActiveInfoByTime(DateTime now);

        ConfShortTermRechargeActiveInfo GetShortTermRechargeActiveInfoById(int activeId);

        ConfMailInfo GetMailInfo(int configId);

        ConfTimeRewardDropInfo GetTimeRewardDropInfo(System.Random rand);

        /// <summary>
        /// Keyed by how many purchases have been made, as is GetGameMoneySupplement further down.
        /// </summary>
        ConfStrengthEnergySupplement GetStrengthEnergySupplement(int buyCount);
        ConfMainSceneUIFunctionLevelRequirement GetMainSceneUIFunctionLevelRequirement(UIFunctionType functionType);
        /// <summary>
        /// The table is keyed by UIFunctionType, matching the single-entry lookup above.
        /// </summary>
        IEnumerable<KeyValuePair<UIFunctionType, ConfMainSceneUIFunctionLevelRequirement>> GetMainSceneUIFunctionLevelRequirementMap();

        ConfSystemAnnouncement GetSystemAnnouncement(int id);
        /// <summary>
        /// Takes no key and returns plain text rather than a ConfSystemAnnouncement record.
        /// </summary>
        string GetClientOnlySystemAnnouncement();
        ConfTimeLimitedGachaInfo GetCurrentTimeLimitedGachaInfo(int activeId);

        /// <summary>
        /// Unlike GetCurrentTimeLimitedGachaInfo, this also takes a realmId, so the next entry
        /// depends on the realm as well as the active id.
        /// </summary>
        ConfTimeLimitedGachaInfo GetNextTimeLimitedGachaInfo(int realmId, int activeId);

        ConfTimeLimitedCircleInfo GetTimeLimitedCircleInfo(int realmId);

        /// <summary>
        /// Needs two ints together, a rank and a configId, to pick one reward record.
        /// </summary>
        ConfTimeLimitedGachaReward GetTimeLimitedGachaReward(int rank, int configId);


        IEnumerable<KeyValuePair<int, ConfTimeLimitedGachaReward>> GetAllTimeLimitedGachaRewardInfo();

        IEnumerable<KeyValuePair<int, ConfUserGuideData>> GetUserGuideDataDict();
        ConfUserGuideData GetUserGuideById(int userGuideId);

        /// <summary>
        /// Unlike the other random pickers, it takes no System.Random, so the caller can't choose
        /// the seed.
        /// </summary>
        string GetRandomName();

        int GetMaxVipLevel();


        /// <summary>
        /// isAlwaysExist defaults to true, so a call without arguments asks for that case.
        /// </summary>
        List<ConfKongfu> GetKeepExistKongfuList(bool isAlwaysExist = true);


        IEnumerable<KeyValuePair<int, ConfPlayerLevelProfit>> GetAllPlayerLevelProfitInfo();
        ConfPlayerLevelProfit GetPlayerLevelProfitInfoByIndex(int index);

        /// <summary>
        /// Takes the caller's Random and a VIP level, so the pick can depend on both.
        /// </summary>
        ConfTreasureHuntInfo GetTreasureHuntInfoByRand(System.Random rand, int viplevel);

        ConfTreasureHuntInfo GetTreasureHuntInfoById(int id);

        ConfTreasureHuntCheckerboardInfo GetTreasureHuntCheckerboardInfoById(int id);

        ConfTreasureHuntMapCircleInfo GetTreasureHuntMapCircleInfoById(int id);

        ConfTreasureHuntMapCircleGroupInfo GetTreasureHuntMapCircleGroupInfoById(int id);

        ConfTreasureHuntTimeInfo GetTreasureHuntTimeInfoByTime(DateTime now);

        /// <summary>
        /// Returns an int sort id built from an ItemType and an id, not a record.
        /// </summary>
        int GetSortIdByItemInfo(ItemType type, int id);

        ConfCardLinkInfo GetCardLinkInfo(int id);

        ConfAdventrueEventInfo GetAdventrueEventInfo(int id);

        ConfAdventrueHonourBufInfo GetAdventrueHonourBufInfo(int id);

        ConfAdventrueLevelInfo GetAdventrueLevelInfo(int level);

        ConfAdventrueRoadInfo GetAdventrueRoadInfo(int type);

        ConfPlayerFightPowerGift GetFightPowerGiftByIndex(int index);

        ConfCardSubStartInfo GetCardSubStartInfo(int substar);

        Dictionary<int, ConfPlayerFightPowerGift> GetFightPowerGiftMap();

        /// <summary>
        /// Takes a string and returns a string, rather than returning a configuration record.
        /// </summary>
        string CheckAndReplaceMaskWordInfo(string info);
        ConfSFExpressTaskInfo GetSFExpressTaskInfo(int id);

        ConfDaoChangActivityInfo GetDaoChangActivityInfo(int id);

        IEnumerable<KeyValuePair<int, ConfDaoChangActivityInfo>> GetDaoChangActivityMap();

        ConfDaoChangRewardDetailData GetDaoChangRewardDetailData(int id);
        ConfDaoChangSuperBuffInfo GetDaoChangSuperBuffInfo(int id);
        ConfDaoChangActivityGroupInfo GetDaoChangActivityGroupInfo(int id);
        IEnumerable<KeyValuePair<int, ConfDaoChangActivityGroupInfo>> GetDaoChangActivityGroupInfoMap();


        /// <summary>
        /// Takes no argument and returns a single record.
        /// </summary>
        ConfDaoChangActivityTimeInfo GetDaoChangActivityTimeInfo();

        ConfDaoChangActivityOpenTime GetDaoChangActivityOpenTime(int realmId);

        ConfGuildShop GetGuildShopItem(int shopItemId);

        ConfGuildLevelInfo GetGuildLevelInfo(int lv);

        /// <summary>
        /// Keyed by a byte kongfu star together with an int count.
        /// </summary>
        ConfGuildPrayPointMultiInfo GetGuildPrayPointMultiInfo(byte kongfuStar, int num);

        ConfGuildPrayRandomRewardInfo GetGuildPrayRandomRewardInfo(int prayPoint);

        ConfGuildPrayRankRewardInfo GetGuildPrayRankRewardInfo(int rank);

        ConfGameMoneySupplement GetGameMoneySupplement(int buyCount);

        ConfMysteryBussinessman GetMysteryMysteryBussinessmanItem(int shopItemId);
        IEnumerable<KeyValuePair<int, ConfMysteryBussinessman>> GetMysteryMysteryBussinessmanMap();

        ConfVIPProfitInfo GetVIPProfitInfoByTime(DateTime now);

        ConfVIPProfitInfo GetVIPProfitInfoById(int activeId);

        ConfVIPProfitRewardTemplate GetConfVIPProfitRewardTemplate(int id);

        ConfDiscountMallInfo GetDiscountMallInfoByTime(DateTime now);

        ConfDiscountMallItemListTemplate GetConfDiscountMallItemListTemplate(int id);

        ConfLoginGiftInfo GetLoginGiftInfoByTime(DateTime now);

        /// <summary>
        /// The last getters return their tables as Dictionary keyed by int, like GetCardInfoMap.
        /// </summary>
        Dictionary<int, ConfPveInstanceInfo> GetPveInstanceInfoMap();

        Dictionary<int, ConfArenaReward> GetArenaRewardMap();

        Dictionary<int, ConfArenaShop> GetArenaShopMap();

        Dictionary<int, ConfVIPPrivilege> GetVIPPrivilegeMap();

        Dictionary<int, ConfKongfu> GetKongfuMap();

        Dictionary<int, ConfEquip> GetEquipMap();
    };
}
