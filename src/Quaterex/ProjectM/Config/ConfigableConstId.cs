/*
 * Defines a protobuf-net contract enum of 156 integer identifiers, numbered 1 through 156 without
 * gaps. Each member carries a ProtoEnum attribute whose Name repeats the member's name and whose
 * Value repeats its number. The type holds no logic; it only supplies stable numbers that code can
 * compare and protobuf-net can serialize. An enum travels on the wire as its integer, so the
 * numbers are the contract. Source lines can be reordered freely, but changing or reusing a number
 * changes what earlier written data decodes to.
 */
using ProtoBuf;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// The contract Name gives the type the name ConfigableConstId in any protobuf schema built
    /// from it. The type has no Flags attribute and its values run 1, 2, 3 and so on rather than
    /// powers of two, so they are not bit masks. Combining members with | produces another member:
    /// InitCriticalDamageMulti (1) | InitDodge (2) gives 3, which is InitHit, not a set of two
    /// keys.
    /// </summary>
    [ProtoContract(Name="ConfigableConstId")]
    public enum ConfigableConstId
    {
        /// <summary>
        /// Numbering starts at 1 and no member has the value 0. So default(ConfigableConstId), an
        /// unassigned field of this type, or a fresh array element all hold 0, which names no
        /// member. Enum.IsDefined returns false for it and ToString gives "0". Code that meets such
        /// a value is holding no key at all, not the first one.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_InitCriticalDamageMulti", Value=1)]
        ConfigableConstId_InitCriticalDamageMulti = 1,
        [ProtoEnum(Name="ConfigableConstId_InitDodge", Value=2)]
        ConfigableConstId_InitDodge = 2,
        /// <summary>
        /// For every member, the attribute Value equals the number assigned in C#, so the cast
        /// value and the serialized value agree. For example, (int)ConfigableConstId_InitHit is 3,
        /// and 3 is also what protobuf-net writes. If the two numbers were ever set apart, the wire
        /// value and the in-memory value of the same member would differ.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_InitHit", Value=3)]
        ConfigableConstId_InitHit = 3,
        [ProtoEnum(Name="ConfigableConstId_ShooterMeleeAttackMulti", Value=4)]
        ConfigableConstId_ShooterMeleeAttackMulti = 4,
        [ProtoEnum(Name="ConfigableConstId_WaveStartDelay", Value=5)]
        ConfigableConstId_WaveStartDelay = 5,
        [ProtoEnum(Name="ConfigableConstId_HoldShieldTime", Value=6)]
        ConfigableConstId_HoldShieldTime = 6,
        [ProtoEnum(Name="ConfigableConstId_InitNormalAttackCD", Value=7)]
        ConfigableConstId_InitNormalAttackCD = 7,
        [ProtoEnum(Name="ConfigableConstId_InitNormalHealCD", Value=8)]
        ConfigableConstId_InitNormalHealCD = 8,
        [ProtoEnum(Name="ConfigableConstId_InitMoveSpeedUnitPerS", Value=9)]
        ConfigableConstId_InitMoveSpeedUnitPerS = 9,
        [ProtoEnum(Name="ConfigableConstId_KnockBackSpeed", Value=10)]
        ConfigableConstId_KnockBackSpeed = 10,
        /// <summary>
        /// MeleeCardFightActorGuardRadius (11) and MeleeCardFightActorGuardRadiusBig (12) are
        /// adjacent, but MeleeCardFightActorGuardRadiusAutoFight is 60. Members that share a name
        /// stem are not grouped by number. A numeric range such as 11 to 12 therefore does not
        /// cover every guard-radius member.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MeleeCardFightActorGuardRadius", Value=11)]
        ConfigableConstId_MeleeCardFightActorGuardRadius = 11,
        [ProtoEnum(Name="ConfigableConstId_MeleeCardFightActorGuardRadiusBig", Value=12)]
        ConfigableConstId_MeleeCardFightActorGuardRadiusBig = 12,
        [ProtoEnum(Name="ConfigableConstId_ChargeSpeed", Value=13)]
        ConfigableConstId_ChargeSpeed = 13,
        [ProtoEnum(Name="ConfigableConstId_ChargeXMax", Value=14)]
        ConfigableConstId_ChargeXMax = 14,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPveAIAttacker", Value=15)]
        ConfigableConstId_CardFightActorPveAIAttacker = 15,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPveAIShooter", Value=16)]
        ConfigableConstId_CardFightActorPveAIShooter = 16,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPveAIDefender", Value=17)]
        ConfigableConstId_CardFightActorPveAIDefender = 17,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPveAIHealer", Value=18)]
        ConfigableConstId_CardFightActorPveAIHealer = 18,
        /// <summary>
        /// PvpSkillTickTimeStart (19) and PvpSkillTickTimeEnd (20) are only two keys. Nothing in
        /// this enum ties together the values stored under them, so any ordering between those
        /// values is up to the code that reads them.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_PvpSkillTickTimeStart", Value=19)]
        ConfigableConstId_PvpSkillTickTimeStart = 19,
        [ProtoEnum(Name="ConfigableConstId_PvpSkillTickTimeEnd", Value=20)]
        ConfigableConstId_PvpSkillTickTimeEnd = 20,
        [ProtoEnum(Name="ConfigableConstId_PvpSkillCD", Value=21)]
        ConfigableConstId_PvpSkillCD = 21,
        [ProtoEnum(Name="ConfigableConstId_PvpBattleTimeMax", Value=22)]
        ConfigableConstId_PvpBattleTimeMax = 22,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPvpAIAttacker", Value=23)]
        ConfigableConstId_CardFightActorPvpAIAttacker = 23,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPvpAIDefender", Value=24)]
        ConfigableConstId_CardFightActorPvpAIDefender = 24,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPvpAIShooter", Value=25)]
        ConfigableConstId_CardFightActorPvpAIShooter = 25,
        [ProtoEnum(Name="ConfigableConstId_CardFightActorPvpAIHealer", Value=26)]
        ConfigableConstId_CardFightActorPvpAIHealer = 26,
        /// <summary>
        /// PlayerStrengthMax (27) and PlayerEnergyMax (28) sit next to the matching period members
        /// (29 and 30). Their supplement counts are at 77 and 78, and their supply item ids are at
        /// 96 and 97. The strength and energy members always come in that order, with strength on
        /// the lower number of each pair.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_PlayerStrengthMax", Value=27)]
        ConfigableConstId_PlayerStrengthMax = 27,
        [ProtoEnum(Name="ConfigableConstId_PlayerEnergyMax", Value=28)]
        ConfigableConstId_PlayerEnergyMax = 28,
        [ProtoEnum(Name="ConfigableConstId_StrengthRecoverthPeriod", Value=29)]
        ConfigableConstId_StrengthRecoverthPeriod = 29,
        [ProtoEnum(Name="ConfigableConstId_EnergyRecoverthPeriod", Value=30)]
        ConfigableConstId_EnergyRecoverthPeriod = 30,
        [ProtoEnum(Name="ConfigableConstId_ActiveSkillHealTrigerCondSingleHP", Value=31)]
        ConfigableConstId_ActiveSkillHealTrigerCondSingleHP = 31,
        [ProtoEnum(Name="ConfigableConstId_ActiveSkillHealTrigerCondTotalHP", Value=32)]
        ConfigableConstId_ActiveSkillHealTrigerCondTotalHP = 32,
        [ProtoEnum(Name="ConfigableConstId_PvpShooterChangeLineCD", Value=33)]
        ConfigableConstId_PvpShooterChangeLineCD = 33,
        [ProtoEnum(Name="ConfigableConstId_GuardRangeChangeLineX", Value=34)]
        ConfigableConstId_GuardRangeChangeLineX = 34,
        [ProtoEnum(Name="ConfigableConstId_MonsterPreEntryBattleTimespan", Value=35)]
        ConfigableConstId_MonsterPreEntryBattleTimespan = 35,
        /// <summary>
        /// RandomBallTimespanMin (36) and RandomBallTimespanMax (37) are separate keys. The enum
        /// keeps no relation between the values stored under them, so the enum itself does not
        /// guarantee that min is at most max.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_RandomBallTimespanMin", Value=36)]
        ConfigableConstId_RandomBallTimespanMin = 36,
        [ProtoEnum(Name="ConfigableConstId_RandomBallTimespanMax", Value=37)]
        ConfigableConstId_RandomBallTimespanMax = 37,
        [ProtoEnum(Name="ConfigableConstId_RandomBallDurationTimeLength", Value=38)]
        ConfigableConstId_RandomBallDurationTimeLength = 38,
        [ProtoEnum(Name="ConfigableConstId_RandomBallChangeColorInterval", Value=39)]
        ConfigableConstId_RandomBallChangeColorInterval = 39,
        [ProtoEnum(Name="ConfigableConstId_RandomBallTimeLengthBeforeActivation", Value=40)]
        ConfigableConstId_RandomBallTimeLengthBeforeActivation = 40,
        [ProtoEnum(Name="ConfigableConstId_ArenaChallengeNumMax", Value=41)]
        ConfigableConstId_ArenaChallengeNumMax = 41,
        [ProtoEnum(Name="ConfigableConstId_ArenaChallengeNumSupplyCost", Value=42)]
        ConfigableConstId_ArenaChallengeNumSupplyCost = 42,
        [ProtoEnum(Name="ConfigableConstId_InstanceSweepOnePlayerLevel", Value=43)]
        ConfigableConstId_InstanceSweepOnePlayerLevel = 43,
        [ProtoEnum(Name="ConfigableConstId_InstanceSweepTenVIPLevel", Value=44)]
        ConfigableConstId_InstanceSweepTenVIPLevel = 44,
        [ProtoEnum(Name="ConfigableConstId_EquipReformNeedItemId", Value=45)]
        ConfigableConstId_EquipReformNeedItemId = 45,
        [ProtoEnum(Name="ConfigableConstId_NormalEquipReformNeedItemNum", Value=46)]
        ConfigableConstId_NormalEquipReformNeedItemNum = 46,
        [ProtoEnum(Name="ConfigableConstId_AdvancedEquipReformNeedItemNum", Value=47)]
        ConfigableConstId_AdvancedEquipReformNeedItemNum = 47,
        [ProtoEnum(Name="ConfigableConstId_AdvancedEquipReformGoldMoney", Value=48)]
        ConfigableConstId_AdvancedEquipReformGoldMoney = 48,
        [ProtoEnum(Name="ConfigableConstId_KongfuDecomposeKongfuId", Value=49)]
        ConfigableConstId_KongfuDecomposeKongfuId = 49,
        [ProtoEnum(Name="ConfigableConstId_KongfuEnhanceGameMoneyRatio", Value=50)]
        ConfigableConstId_KongfuEnhanceGameMoneyRatio = 50,
        [ProtoEnum(Name="ConfigableConstId_KongfuEnhanceThreshold", Value=51)]
        ConfigableConstId_KongfuEnhanceThreshold = 51,
        /// <summary>
        /// The three WinningStreakBox members take the consecutive values 52, 53 and 54, so a
        /// suffix n maps to 51 + n. Arithmetic such as (ConfigableConstId)(52 + 2) currently lands
        /// on Box3. Inserting a number between them would shift that result.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningStreakBox1", Value=52)]
        ConfigableConstId_KongfuRobWinningStreakBox1 = 52,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningStreakBox2", Value=53)]
        ConfigableConstId_KongfuRobWinningStreakBox2 = 53,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningStreakBox3", Value=54)]
        ConfigableConstId_KongfuRobWinningStreakBox3 = 54,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobEnergyCost", Value=55)]
        ConfigableConstId_KongfuRobEnergyCost = 55,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobPlayerLevelInterval", Value=56)]
        ConfigableConstId_KongfuRobPlayerLevelInterval = 56,
        [ProtoEnum(Name="ConfigableConstId_PVPNormalMeleeAttackRangeMulti", Value=57)]
        ConfigableConstId_PVPNormalMeleeAttackRangeMulti = 57,
        [ProtoEnum(Name="ConfigableConstId_MysteryShopGoldRefreshCost", Value=58)]
        ConfigableConstId_MysteryShopGoldRefreshCost = 58,
        [ProtoEnum(Name="ConfigableConstId_MysteryShopRefreshItemId", Value=59)]
        ConfigableConstId_MysteryShopRefreshItemId = 59,
        [ProtoEnum(Name="ConfigableConstId_MeleeCardFightActorGuardRadiusAutoFight", Value=60)]
        ConfigableConstId_MeleeCardFightActorGuardRadiusAutoFight = 60,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobAvoidFightItemCost", Value=61)]
        ConfigableConstId_KongfuRobAvoidFightItemCost = 61,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobAvoidFightGoldCost", Value=62)]
        ConfigableConstId_KongfuRobAvoidFightGoldCost = 62,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobAvoidFightOneShootTime", Value=63)]
        ConfigableConstId_KongfuRobAvoidFightOneShootTime = 63,
        [ProtoEnum(Name="ConfigableConstId_SRGachaTenDrawGoldCost", Value=64)]
        ConfigableConstId_SRGachaTenDrawGoldCost = 64,
        [ProtoEnum(Name="ConfigableConstId_SRGachaOutBurstThreshold", Value=65)]
        ConfigableConstId_SRGachaOutBurstThreshold = 65,
        [ProtoEnum(Name="ConfigableConstId_JuxianzhuangChallengeCount", Value=66)]
        ConfigableConstId_JuxianzhuangChallengeCount = 66,
        [ProtoEnum(Name="ConfigableConstId_JuxianzhuangDefaultStartLevel", Value=67)]
        ConfigableConstId_JuxianzhuangDefaultStartLevel = 67,
        /// <summary>
        /// The mess hall times use four consecutive values: lunch start 68, lunch end 69, supper
        /// start 70 and supper end 71. Each start is one below its end. As with the other pairs,
        /// only the key numbers are fixed here, not the times they point to.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MessHallLunchStartTime", Value=68)]
        ConfigableConstId_MessHallLunchStartTime = 68,
        [ProtoEnum(Name="ConfigableConstId_MessHallLunchEndTime", Value=69)]
        ConfigableConstId_MessHallLunchEndTime = 69,
        [ProtoEnum(Name="ConfigableConstId_MessHallSupperStartTime", Value=70)]
        ConfigableConstId_MessHallSupperStartTime = 70,
        [ProtoEnum(Name="ConfigableConstId_MessHallSupperEndTime", Value=71)]
        ConfigableConstId_MessHallSupperEndTime = 71,
        [ProtoEnum(Name="ConfigableConstId_MessHallNormalStrengthAdd", Value=72)]
        ConfigableConstId_MessHallNormalStrengthAdd = 72,
        [ProtoEnum(Name="ConfigableConstId_MessHallPackedStrengthAdd", Value=73)]
        ConfigableConstId_MessHallPackedStrengthAdd = 73,
        [ProtoEnum(Name="ConfigableConstId_NameChangeItemId", Value=74)]
        ConfigableConstId_NameChangeItemId = 74,
        [ProtoEnum(Name="ConfigableConstId_AttachBufIdEnterFromBoardOnPvpBattle", Value=75)]
        ConfigableConstId_AttachBufIdEnterFromBoardOnPvpBattle = 75,
        [ProtoEnum(Name="ConfigableConstId_WaveEndDelay", Value=76)]
        ConfigableConstId_WaveEndDelay = 76,
        [ProtoEnum(Name="ConfigableConstId_StrengthSupplementNum", Value=77)]
        ConfigableConstId_StrengthSupplementNum = 77,
        [ProtoEnum(Name="ConfigableConstId_EnergySupplementNum", Value=78)]
        ConfigableConstId_EnergySupplementNum = 78,
        [ProtoEnum(Name="ConfigableConstId_CardSoulShopFreeRefreshCD", Value=79)]
        ConfigableConstId_CardSoulShopFreeRefreshCD = 79,
        [ProtoEnum(Name="ConfigableConstId_PveReturnToBaseGridFromEnemySideDelay", Value=80)]
        ConfigableConstId_PveReturnToBaseGridFromEnemySideDelay = 80,
        [ProtoEnum(Name="ConfigableConstId_TitleAdvertiseTextDelayTime", Value=81)]
        ConfigableConstId_TitleAdvertiseTextDelayTime = 81,
        [ProtoEnum(Name="ConfigableConstId_TitleAdvertiseTextQueueLength", Value=82)]
        ConfigableConstId_TitleAdvertiseTextQueueLength = 82,
        [ProtoEnum(Name="ConfigableConstId_CharacterTalkProbability", Value=83)]
        ConfigableConstId_CharacterTalkProbability = 83,
        [ProtoEnum(Name="ConfigableConstId_CharacterTalkDelayTime", Value=84)]
        ConfigableConstId_CharacterTalkDelayTime = 84,
        [ProtoEnum(Name="ConfigableConstId_CharacterTalkDurationTime", Value=85)]
        ConfigableConstId_CharacterTalkDurationTime = 85,
        [ProtoEnum(Name="ConfigableConstId_ItemUseMaxCount", Value=86)]
        ConfigableConstId_ItemUseMaxCount = 86,
        [ProtoEnum(Name="ConfigableConstId_TreasureHuntMoveStepCost", Value=87)]
        ConfigableConstId_TreasureHuntMoveStepCost = 87,
        [ProtoEnum(Name="ConfigableConstId_TreasureHuntAddFoodEachRound", Value=88)]
        ConfigableConstId_TreasureHuntAddFoodEachRound = 88,
        [ProtoEnum(Name="ConfigableConstId_TreasureHuntFoodMax", Value=89)]
        ConfigableConstId_TreasureHuntFoodMax = 89,
        /// <summary>
        /// KongfuRobWinningNumber1 to 3 take 90, 91 and 92. The WinningStreakBox members with the
        /// same suffixes are at 52 to 54, so the same index n maps to 89 + n here but 51 + n there.
        /// A box number cannot be derived from a winning number by a fixed offset of 1.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningNumber1", Value=90)]
        ConfigableConstId_KongfuRobWinningNumber1 = 90,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningNumber2", Value=91)]
        ConfigableConstId_KongfuRobWinningNumber2 = 91,
        [ProtoEnum(Name="ConfigableConstId_KongfuRobWinningNumber3", Value=92)]
        ConfigableConstId_KongfuRobWinningNumber3 = 92,
        [ProtoEnum(Name="ConfigableConstId_AdventureRebornNumMax", Value=93)]
        ConfigableConstId_AdventureRebornNumMax = 93,
        [ProtoEnum(Name="ConfigableConstId_AdventureRefreshNumMax", Value=94)]
        ConfigableConstId_AdventureRefreshNumMax = 94,
        [ProtoEnum(Name="ConfigableConstId_AdventureFightCompensateRadio", Value=95)]
        ConfigableConstId_AdventureFightCompensateRadio = 95,
        [ProtoEnum(Name="ConfigableConstId_StrengthSupplyItemId", Value=96)]
        ConfigableConstId_StrengthSupplyItemId = 96,
        [ProtoEnum(Name="ConfigableConstId_EnergySupplyItemId", Value=97)]
        ConfigableConstId_EnergySupplyItemId = 97,
        [ProtoEnum(Name="ConfigableConstId_TreasureHuntFreeRefreshNumMax", Value=98)]
        ConfigableConstId_TreasureHuntFreeRefreshNumMax = 98,
        /// <summary>
        /// SFExpressSecondTaskUnlockLevelId (99) and SFExpressThirdTaskUnlockLevelId (100) have no
        /// first-task member. Number 100 is the first three-digit value and still fits easily in
        /// the default int underlying type, as does every value up to 156.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_SFExpressSecondTaskUnlockLevelId", Value=99)]
        ConfigableConstId_SFExpressSecondTaskUnlockLevelId = 99,
        [ProtoEnum(Name="ConfigableConstId_SFExpressThirdTaskUnlockLevelId", Value=100)]
        ConfigableConstId_SFExpressThirdTaskUnlockLevelId = 100,
        [ProtoEnum(Name="ConfigableConstId_SFExpressFreeRefreshNumMax", Value=101)]
        ConfigableConstId_SFExpressFreeRefreshNumMax = 101,
        [ProtoEnum(Name="ConfigableConstId_SFExpressRefreshGoldMoneyNeed", Value=102)]
        ConfigableConstId_SFExpressRefreshGoldMoneyNeed = 102,
        [ProtoEnum(Name="ConfigableConstId_SellLowerLevelCardCount", Value=103)]
        ConfigableConstId_SellLowerLevelCardCount = 103,
        [ProtoEnum(Name="ConfigableConstId_SellLowerLevelEquipCount", Value=104)]
        ConfigableConstId_SellLowerLevelEquipCount = 104,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityChallengeCountMax", Value=105)]
        ConfigableConstId_DaoChangActivityChallengeCountMax = 105,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityChallengeCountRecoverPeriod", Value=106)]
        ConfigableConstId_DaoChangActivityChallengeCountRecoverPeriod = 106,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityChallengeCountRefreshNumMax", Value=107)]
        ConfigableConstId_DaoChangActivityChallengeCountRefreshNumMax = 107,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityChallengeCountRefreshCost", Value=108)]
        ConfigableConstId_DaoChangActivityChallengeCountRefreshCost = 108,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivitySuperBuffLastTime", Value=109)]
        ConfigableConstId_DaoChangActivitySuperBuffLastTime = 109,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivitySuperBuffActiveCountMax", Value=110)]
        ConfigableConstId_DaoChangActivitySuperBuffActiveCountMax = 110,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityFightRecordCountMax", Value=111)]
        ConfigableConstId_DaoChangActivityFightRecordCountMax = 111,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityTeamPlayerNumMin", Value=112)]
        ConfigableConstId_DaoChangActivityTeamPlayerNumMin = 112,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityPurcharseChallengeCount", Value=113)]
        ConfigableConstId_DaoChangActivityPurcharseChallengeCount = 113,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityScoreAdd", Value=114)]
        ConfigableConstId_DaoChangActivityScoreAdd = 114,
        [ProtoEnum(Name="ConfigableConstId_DaoChangActivityFirstMaxGrade", Value=115)]
        ConfigableConstId_DaoChangActivityFirstMaxGrade = 115,
        /// <summary>
        /// Members 116 to 118 spell the stem Kognfu, while the earlier members 49 to 63 use Kongfu.
        /// Each ProtoEnum Name repeats its member name exactly. A text search for one spelling
        /// finds only one group. Renaming here would change the schema name while the wire number
        /// stays 116, 117 or 118.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_KognfuContinueRobDialogNeedPlayerLevel", Value=116)]
        ConfigableConstId_KognfuContinueRobDialogNeedPlayerLevel = 116,
        [ProtoEnum(Name="ConfigableConstId_KognfuContinueRobOpenPlayerLevel", Value=117)]
        ConfigableConstId_KognfuContinueRobOpenPlayerLevel = 117,
        [ProtoEnum(Name="ConfigableConstId_KognfuContinueRobOpenVIPLevel", Value=118)]
        ConfigableConstId_KognfuContinueRobOpenVIPLevel = 118,
        [ProtoEnum(Name="ConfigableConstId_AccompanyFightPowerTransferInitRate", Value=119)]
        ConfigableConstId_AccompanyFightPowerTransferInitRate = 119,
        [ProtoEnum(Name="ConfigableConstId_AccompanyFightPowerTransferAddRate", Value=120)]
        ConfigableConstId_AccompanyFightPowerTransferAddRate = 120,
        [ProtoEnum(Name="ConfigableConstId_GuildCreateCost", Value=121)]
        ConfigableConstId_GuildCreateCost = 121,
        [ProtoEnum(Name="ConfigableConstId_GuildCreateVIPNeed", Value=122)]
        ConfigableConstId_GuildCreateVIPNeed = 122,
        [ProtoEnum(Name="ConfigableConstId_GuildMaxVPNum", Value=123)]
        ConfigableConstId_GuildMaxVPNum = 123,
        [ProtoEnum(Name="ConfigableConstId_GuildEventKeepDays", Value=124)]
        ConfigableConstId_GuildEventKeepDays = 124,
        [ProtoEnum(Name="ConfigableConstId_GuildLeaveCDTime", Value=125)]
        ConfigableConstId_GuildLeaveCDTime = 125,
        [ProtoEnum(Name="ConfigableConstId_GuildCreateLevelNeed", Value=126)]
        ConfigableConstId_GuildCreateLevelNeed = 126,
        /// <summary>
        /// The three CardSelectOneInThree ids take 127, 128 and 129, so suffix n maps to 126 + n.
        /// Keeping them consecutive lets a loop over 127 to 129 visit exactly these three keys.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_CardSelectOneInThreeCardId1", Value=127)]
        ConfigableConstId_CardSelectOneInThreeCardId1 = 127,
        [ProtoEnum(Name="ConfigableConstId_CardSelectOneInThreeCardId2", Value=128)]
        ConfigableConstId_CardSelectOneInThreeCardId2 = 128,
        [ProtoEnum(Name="ConfigableConstId_CardSelectOneInThreeCardId3", Value=129)]
        ConfigableConstId_CardSelectOneInThreeCardId3 = 129,
        [ProtoEnum(Name="ConfigableConstId_GuildCEOTransferOfflineMinutes", Value=130)]
        ConfigableConstId_GuildCEOTransferOfflineMinutes = 130,
        /// <summary>
        /// InterceptLineForAutoBattle (131) sits between guild members 130 and 132. Numbers follow
        /// the order in which members were appended, not the feature they name, so neighbours by
        /// value need not be related.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_InterceptLineForAutoBattle", Value=131)]
        ConfigableConstId_InterceptLineForAutoBattle = 131,
        [ProtoEnum(Name="ConfigableConstId_GuildPrayPointTransferRate", Value=132)]
        ConfigableConstId_GuildPrayPointTransferRate = 132,
        [ProtoEnum(Name="ConfigableConstId_GuildPrayExp", Value=133)]
        ConfigableConstId_GuildPrayExp = 133,
        [ProtoEnum(Name="ConfigableConstId_GuildBestPrayPointTransferRate", Value=134)]
        ConfigableConstId_GuildBestPrayPointTransferRate = 134,
        [ProtoEnum(Name="ConfigableConstId_GuildRankListRefreshHour", Value=135)]
        ConfigableConstId_GuildRankListRefreshHour = 135,
        [ProtoEnum(Name="ConfigableConstId_GuildPrayMaxCount", Value=136)]
        ConfigableConstId_GuildPrayMaxCount = 136,
        /// <summary>
        /// Shooter change-line cooldown keys exist in two forms. PvpShooterChangeLineCD is a single
        /// key at 33, while the PvE form is split into a minimum at 137 and a maximum at 138. Code
        /// handling both modes must read different numbers of keys.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MinShooterChangeLineCDForPveBattle", Value=137)]
        ConfigableConstId_MinShooterChangeLineCDForPveBattle = 137,
        [ProtoEnum(Name="ConfigableConstId_MaxShooterChangeLineCDForPveBattle", Value=138)]
        ConfigableConstId_MaxShooterChangeLineCDForPveBattle = 138,
        [ProtoEnum(Name="ConfigableConstId_AutoFightCheckEnemyLocationBorderOffset", Value=139)]
        ConfigableConstId_AutoFightCheckEnemyLocationBorderOffset = 139,
        /// <summary>
        /// Members 140 to 146 spell the stem MysteryBusinessman, and members 152 to 156 spell it
        /// MysteryBussinessman. Both spellings are repeated verbatim in their ProtoEnum Names.
        /// Grouping by name text alone therefore splits these twelve related keys into two sets.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanShowTime", Value=140)]
        ConfigableConstId_MysteryBusinessmanShowTime = 140,
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanForeverSummonCost", Value=141)]
        ConfigableConstId_MysteryBusinessmanForeverSummonCost = 141,
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanForeverVIPLevel", Value=142)]
        ConfigableConstId_MysteryBusinessmanForeverVIPLevel = 142,
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanRefreshCost", Value=143)]
        ConfigableConstId_MysteryBusinessmanRefreshCost = 143,
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanOccurRating", Value=144)]
        ConfigableConstId_MysteryBusinessmanOccurRating = 144,
        /// <summary>
        /// MysteryBusinessmanNextOccurMinTime (145) and NextOccurMaxTime (146) are adjacent keys.
        /// No relation between their stored values is enforced by this type.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanNextOccurMinTime", Value=145)]
        ConfigableConstId_MysteryBusinessmanNextOccurMinTime = 145,
        [ProtoEnum(Name="ConfigableConstId_MysteryBusinessmanNextOccurMaxTime", Value=146)]
        ConfigableConstId_MysteryBusinessmanNextOccurMaxTime = 146,
        /// <summary>
        /// The VIPProfit members interleave two stages: first-stage cost 147, second-stage cost
        /// 148, first-stage VIP need 149 and second-stage VIP need 150. Stage-one members are on
        /// the odd numbers 147 and 149. Only the first stage has a KeepDays key, at 151.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_VIPProfitFirstStageQualificateCost", Value=147)]
        ConfigableConstId_VIPProfitFirstStageQualificateCost = 147,
        [ProtoEnum(Name="ConfigableConstId_VIPProfitSecondStageQualificateCost", Value=148)]
        ConfigableConstId_VIPProfitSecondStageQualificateCost = 148,
        [ProtoEnum(Name="ConfigableConstId_VIPProfitFirstStageVIPNeed", Value=149)]
        ConfigableConstId_VIPProfitFirstStageVIPNeed = 149,
        [ProtoEnum(Name="ConfigableConstId_VIPProfitSecondStageVIPNeed", Value=150)]
        ConfigableConstId_VIPProfitSecondStageVIPNeed = 150,
        [ProtoEnum(Name="ConfigableConstId_VIPProfitFirstStageKeepDays", Value=151)]
        ConfigableConstId_VIPProfitFirstStageKeepDays = 151,
        /// <summary>
        /// The four ShowCardID members use zero-padded suffixes 01 to 04 and take 152 to 155, so
        /// suffix n maps to 151 + n. For example, ID03 is 154.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MysteryBussinessmanShowCardID01", Value=152)]
        ConfigableConstId_MysteryBussinessmanShowCardID01 = 152,
        [ProtoEnum(Name="ConfigableConstId_MysteryBussinessmanShowCardID02", Value=153)]
        ConfigableConstId_MysteryBussinessmanShowCardID02 = 153,
        [ProtoEnum(Name="ConfigableConstId_MysteryBussinessmanShowCardID03", Value=154)]
        ConfigableConstId_MysteryBussinessmanShowCardID03 = 154,
        [ProtoEnum(Name="ConfigableConstId_MysteryBussinessmanShowCardID04", Value=155)]
        ConfigableConstId_MysteryBussinessmanShowCardID04 = 155,
        /// <summary>
        /// This is the highest member, at 156, so Enum.GetValues returns 156 entries. Casting 157
        /// to this type today yields an unnamed value whose ToString is "157". A new member would
        /// take 157 with its ProtoEnum Value set to the same number, and no existing number should
        /// be reused.
        /// </summary>
        [ProtoEnum(Name="ConfigableConstId_MysteryBussinessmanOccurNeedLevel", Value=156)]
        ConfigableConstId_MysteryBussinessmanOccurNeedLevel = 156,
    }
}
