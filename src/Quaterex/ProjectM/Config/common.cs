/*
 * Fixes the names and integer codes that protobuf-net uses when it reads and writes the enums in
 * Quaterex.ProjectM.Config: currencies, daily tasks, item and equipment kinds, fight behaviour,
 * guild roles, mail, mall and profession values. Each enum carries a ProtoContract name, and each
 * member carries a ProtoEnum name and value. Every value equals the member's own C# constant, so
 * the number written to a message is the same whichever of the two a serializer reads. Protobuf
 * writes an enum field as a varint of that number alone, so the names never reach the binary wire
 * and both ends must agree on the numbers. The types hold no state and define no methods; changing
 * an existing value reinterprets data already written, while appending a new number leaves
 * existing codes readable.
 */
using ProtoBuf;
using ProtoBuf.Meta;

namespace Quaterex.ProjectM.Config
{
		/// <summary>
		/// Has no zero member, so default(CurrencyType) is 0, which Enum.IsDefined reports as
		/// undefined; a check for a valid currency has to test the range 1 to 3 rather than compare
		/// against a zero sentinel.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"CurrencyType")]
		public enum CurrencyType
		{
				/// <summary>
				/// These numbers differ from the like-named ItemType members (CardSoul 1 here and 3
				/// there, ArenaCredit 2 versus 12, GuildContribute 3 versus 13), so a plain cast
				/// does not translate: (ItemType)CurrencyType_CardSoul yields 1, which is
				/// ItemType_GameMoney.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"CurrencyType_CardSoul", Value = 1)]
				CurrencyType_CardSoul = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"CurrencyType_ArenaCredit", Value = 2)]
				CurrencyType_ArenaCredit = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"CurrencyType_GuildContribute", Value = 3)]
				CurrencyType_GuildContribute = 3

		}

		/// <summary>
		/// Zero is the named Invalid member, which is also what default(DailyTaskType) gives, so a
		/// comparison with DailyTaskType_Invalid detects a value never set; the usable codes run 1
		/// to 13 without gaps.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"DailyTaskType")]
		public enum DailyTaskType
		{
				/// <summary>
				/// Every Name string repeats its enum's name as a prefix because values in a .proto
				/// enum share the scope that encloses the enum; without it, the many Invalid
				/// members in this file would collide in a generated schema.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_Invalid", Value = 0)]
				DailyTaskType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_PVEInstance", Value = 1)]
				DailyTaskType_PVEInstance = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_KongfuRob", Value = 2)]
				DailyTaskType_KongfuRob = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_ArenaFight", Value = 3)]
				DailyTaskType_ArenaFight = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_EquipReform", Value = 4)]
				DailyTaskType_EquipReform = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_ActiveInstance", Value = 5)]
				DailyTaskType_ActiveInstance = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_JuxianzhuangTask", Value = 6)]
				DailyTaskType_JuxianzhuangTask = 6,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_MessHall", Value = 7)]
				DailyTaskType_MessHall = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_Gacha", Value = 8)]
				DailyTaskType_Gacha = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_CompleteOtherDailyTask", Value = 9)]
				DailyTaskType_CompleteOtherDailyTask = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_MoJiaoRuQinTask", Value = 10)]
				DailyTaskType_MoJiaoRuQinTask = 10,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_Adventure", Value = 11)]
				DailyTaskType_Adventure = 11,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_SFExpress", Value = 12)]
				DailyTaskType_SFExpress = 12,

				/// <summary>
				/// Appending a new task type after this member as 14 keeps every existing code
				/// stable, whereas inserting one in the middle and renumbering the rest would make
				/// stored values read back as different tasks.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DailyTaskType_GameMoneySupplement", Value = 13)]
				DailyTaskType_GameMoneySupplement = 13

		}

		/// <summary>
		/// Values rise with the listed order, Bronze 1 through Diamond 4, so a numeric comparison
		/// such as group &gt;= DaoChangActivityGroupType_Gold follows this listing; the numbers are
		/// consecutive, so a group placed between two existing ones cannot get a number that keeps
		/// the order without renumbering.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"DaoChangActivityGroupType")]
		public enum DaoChangActivityGroupType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityGroupType_Invalid", Value = 0)]
				DaoChangActivityGroupType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityGroupType_Bronze", Value = 1)]
				DaoChangActivityGroupType_Bronze = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityGroupType_Silver", Value = 2)]
				DaoChangActivityGroupType_Silver = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityGroupType_Gold", Value = 3)]
				DaoChangActivityGroupType_Gold = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityGroupType_Diamond", Value = 4)]
				DaoChangActivityGroupType_Diamond = 4

		}

		/// <summary>
		/// The states are numbered 1 to 6 in listing order with 0 as Invalid; the numbering itself
		/// imposes no transitions between states, so a comparison like state &gt;
		/// DaoChangActivityState_Preparing reflects only listing order.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"DaoChangActivityState")]
		public enum DaoChangActivityState
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Invalid", Value = 0)]
				DaoChangActivityState_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Preparing", Value = 1)]
				DaoChangActivityState_Preparing = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Application", Value = 2)]
				DaoChangActivityState_Application = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Fight", Value = 3)]
				DaoChangActivityState_Fight = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Rest", Value = 4)]
				DaoChangActivityState_Rest = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Settlement", Value = 5)]
				DaoChangActivityState_Settlement = 5,

				/// <summary>
				/// Skip takes the highest value, 6, so a range check written as Preparing to
				/// Settlement (1 to 5) excludes it.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"DaoChangActivityState_Skip", Value = 6)]
				DaoChangActivityState_Skip = 6

		}

		/// <summary>
		/// Zero is Invalid and the default; the four usable codes run 1 to 4 with no gaps, so an
		/// array indexed directly by this enum needs five slots when slot 0 is kept for Invalid.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"EquipReformPropertyId")]
		public enum EquipReformPropertyId
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipReformPropertyId_Invalid", Value = 0)]
				EquipReformPropertyId_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipReformPropertyId_PropertiesHP", Value = 1)]
				EquipReformPropertyId_PropertiesHP = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipReformPropertyId_PropertiesAttack", Value = 2)]
				EquipReformPropertyId_PropertiesAttack = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipReformPropertyId_PropertiesDamageRecvAdd", Value = 3)]
				EquipReformPropertyId_PropertiesDamageRecvAdd = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipReformPropertyId_PropertiesDamageAdd", Value = 4)]
				EquipReformPropertyId_PropertiesDamageAdd = 4

		}

		/// <summary>
		/// Weapon 1, Armor 2 and Jewelry 3 sit above Invalid 0, so default(EquipSubType) lands on
		/// Invalid rather than on Weapon.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"EquipSubType")]
		public enum EquipSubType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipSubType_Invalid", Value = 0)]
				EquipSubType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipSubType_Weapon", Value = 1)]
				EquipSubType_Weapon = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipSubType_Armor", Value = 2)]
				EquipSubType_Armor = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"EquipSubType_Jewelry", Value = 3)]
				EquipSubType_Jewelry = 3

		}

		/// <summary>
		/// Monster members take 1 to 3, Card members 4 to 6 and PvpCard members 7 to 10, so each
		/// group fills a contiguous range; as the enum stands, a test of value &gt;= 7 &amp;&amp;
		/// value &lt;= 10 picks out exactly the PvpCard members.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"FightActorAIType")]
		public enum FightActorAIType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_Invalid", Value = 0)]
				FightActorAIType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_MonsterForward", Value = 1)]
				FightActorAIType_MonsterForward = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_MonsterShooter", Value = 2)]
				FightActorAIType_MonsterShooter = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_MonsterHealer", Value = 3)]
				FightActorAIType_MonsterHealer = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_CardDefault", Value = 4)]
				FightActorAIType_CardDefault = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_CardShooter", Value = 5)]
				FightActorAIType_CardShooter = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_CardHealer", Value = 6)]
				FightActorAIType_CardHealer = 6,

				/// <summary>
				/// The four PvpCard members run in the same order as ProfessionType's Attacker 1,
				/// Defender 2, Shooter 3 and Healer 4, each six higher (Attacker 1 to
				/// PvpCardAttacker 7, Healer 4 to PvpCardHealer 10); nothing here ties the two
				/// enums, so the offset holds only while neither is renumbered.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_PvpCardAttacker", Value = 7)]
				FightActorAIType_PvpCardAttacker = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_PvpCardDefender", Value = 8)]
				FightActorAIType_PvpCardDefender = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_PvpCardShooter", Value = 9)]
				FightActorAIType_PvpCardShooter = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightActorAIType_PvpCardHealer", Value = 10)]
				FightActorAIType_PvpCardHealer = 10

		}

		/// <summary>
		/// Values are consecutive integers 1 to 12 and the enum has no [Flags] attribute, so each
		/// member is a single code and members cannot be combined bitwise: FightFlag_Stun |
		/// FightFlag_Blind gives 3, which reads back as FightFlag_Poison. There is no zero member,
		/// so default(FightFlag) names nothing.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"FightFlag")]
		public enum FightFlag
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Stun", Value = 1)]
				FightFlag_Stun = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Blind", Value = 2)]
				FightFlag_Blind = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Poison", Value = 3)]
				FightFlag_Poison = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Slow", Value = 4)]
				FightFlag_Slow = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Weak", Value = 5)]
				FightFlag_Weak = 5,

				/// <summary>
				/// Each Ignore member sits five above its counterpart (Stun 1 and StunIgnore 6,
				/// Blind 2 and 7, Poison 3 and 8, Slow 4 and 9, Weak 5 and 10); a new pair appended
				/// at the end keeps this spacing only if both numbers are chosen for it.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_StunIgnore", Value = 6)]
				FightFlag_StunIgnore = 6,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_BlindIgnore", Value = 7)]
				FightFlag_BlindIgnore = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_PoisonIgnore", Value = 8)]
				FightFlag_PoisonIgnore = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_SlowIgnore", Value = 9)]
				FightFlag_SlowIgnore = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_WeakIgnore", Value = 10)]
				FightFlag_WeakIgnore = 10,

				/// <summary>
				/// Invisible 11 and ShooterMeleeAttackMultiIgnore 12 fall outside the five pairs,
				/// so the five-apart pattern above covers values 1 to 10 only.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_Invisible", Value = 11)]
				FightFlag_Invisible = 11,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightFlag_ShooterMeleeAttackMultiIgnore", Value = 12)]
				FightFlag_ShooterMeleeAttackMultiIgnore = 12

		}

		/// <summary>
		/// Values run 0 to 17 without gaps, but the members are not grouped by name: SlashTwice, at
		/// 17, comes after the Power attacks rather than next to Slash 1 and SlashCritical 2, so a
		/// range test over 1 to 3 misses it.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"FightProcessType")]
		public enum FightProcessType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Invalid", Value = 0)]
				FightProcessType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Slash", Value = 1)]
				FightProcessType_Slash = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_SlashCritical", Value = 2)]
				FightProcessType_SlashCritical = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_MultiSlash", Value = 3)]
				FightProcessType_MultiSlash = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Shoot", Value = 4)]
				FightProcessType_Shoot = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_ShootCritical", Value = 5)]
				FightProcessType_ShootCritical = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_ShootToSky", Value = 6)]
				FightProcessType_ShootToSky = 6,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Charge", Value = 7)]
				FightProcessType_Charge = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_CastMagic", Value = 8)]
				FightProcessType_CastMagic = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Sing", Value = 9)]
				FightProcessType_Sing = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Delay", Value = 10)]
				FightProcessType_Delay = 10,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_CastingEffect", Value = 11)]
				FightProcessType_CastingEffect = 11,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_FallingObjectEffect", Value = 12)]
				FightProcessType_FallingObjectEffect = 12,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_Heal", Value = 13)]
				FightProcessType_Heal = 13,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_FlyObject", Value = 14)]
				FightProcessType_FlyObject = 14,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_PowerMeleeAttack", Value = 15)]
				FightProcessType_PowerMeleeAttack = 15,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_PowerRangeAttack", Value = 16)]
				FightProcessType_PowerRangeAttack = 16,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"FightProcessType_SlashTwice", Value = 17)]
				FightProcessType_SlashTwice = 17

		}

		/// <summary>
		/// Zero is Invalid and the default; the four usable codes 1 to 4 follow the listed order.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"GachaType")]
		public enum GachaType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GachaType_Invalid", Value = 0)]
				GachaType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GachaType_Gacha", Value = 1)]
				GachaType_Gacha = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GachaType_RareGacha", Value = 2)]
				GachaType_RareGacha = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GachaType_SuperRareGacha", Value = 3)]
				GachaType_SuperRareGacha = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GachaType_TimeLimitedGacha", Value = 4)]
				GachaType_TimeLimitedGacha = 4

		}

		/// <summary>
		/// Codes 1 to 7 sit above Invalid 0, and the title-change events take 5 to 7 in the order
		/// VP, Staff, CEO.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"GuildEvent")]
		public enum GuildEvent
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_Invalid", Value = 0)]
				GuildEvent_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_LevelUp", Value = 1)]
				GuildEvent_LevelUp = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_AddMember", Value = 2)]
				GuildEvent_AddMember = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_RemoveMember", Value = 3)]
				GuildEvent_RemoveMember = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_KickMember", Value = 4)]
				GuildEvent_KickMember = 4,

				/// <summary>
				/// This order differs from GuildTitle, where CEO is 1, VP 2 and Staff 3, so no
				/// fixed offset maps events to titles: SetToVP 5 minus 3 gives 2, which is VP, and
				/// SetToStaff 6 minus 3 gives Staff 3, but SetToCEO 7 minus 3 gives 4, which names
				/// no title.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_SetToVP", Value = 5)]
				GuildEvent_SetToVP = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_SetToStaff", Value = 6)]
				GuildEvent_SetToStaff = 6,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildEvent_SetToCEO", Value = 7)]
				GuildEvent_SetToCEO = 7

		}

		/// <summary>
		/// CEO holds the lowest usable number and Staff the highest, so sorting by value puts CEO
		/// first; 0 is Invalid and the default.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"GuildTitle")]
		public enum GuildTitle
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildTitle_Invalid", Value = 0)]
				GuildTitle_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildTitle_CEO", Value = 1)]
				GuildTitle_CEO = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildTitle_VP", Value = 2)]
				GuildTitle_VP = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"GuildTitle_Staff", Value = 3)]
				GuildTitle_Staff = 3

		}

		/// <summary>
		/// No zero member: Easy 1, Hard 2 and Hell 3 rise in listing order, so comparisons such as
		/// difficulty &gt;= InstanceDifficultType_Hard follow it, while
		/// default(InstanceDifficultType) is 0 and matches none of them.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"InstanceDifficultType")]
		public enum InstanceDifficultType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"InstanceDifficultType_Easy", Value = 1)]
				InstanceDifficultType_Easy = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"InstanceDifficultType_Hard", Value = 2)]
				InstanceDifficultType_Hard = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"InstanceDifficultType_Hell", Value = 3)]
				InstanceDifficultType_Hell = 3

		}

		/// <summary>
		/// Zero is Invalid and codes 1 to 13 follow without gaps; ArenaCredit 12 and
		/// GuildContribute 13 share their names with CurrencyType members 2 and 3 but not their
		/// numbers.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"ItemType")]
		public enum ItemType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_Invalid", Value = 0)]
				ItemType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_GameMoney", Value = 1)]
				ItemType_GameMoney = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_GoldMoney", Value = 2)]
				ItemType_GoldMoney = 2,

				/// <summary>
				/// CardSoul is 3 here while CurrencyType_CardSoul is 1, so converting between the
				/// two enums has to go member by member, not by value.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_CardSoul", Value = 3)]
				ItemType_CardSoul = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_Card", Value = 4)]
				ItemType_Card = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_CardFragment", Value = 5)]
				ItemType_CardFragment = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_Equip", Value = 6)]
				ItemType_Equip = 6,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_EquipFragment", Value = 7)]
				ItemType_EquipFragment = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_Kongfu", Value = 8)]
				ItemType_Kongfu = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_KongfuFragment", Value = 9)]
				ItemType_KongfuFragment = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_Item", Value = 10)]
				ItemType_Item = 10,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_LegacyPoint", Value = 11)]
				ItemType_LegacyPoint = 11,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_ArenaCredit", Value = 12)]
				ItemType_ArenaCredit = 12,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemType_GuildContribute", Value = 13)]
				ItemType_GuildContribute = 13

		}

		/// <summary>
		/// Zero is named None rather than Invalid, so default(ItemUseFunctionType) reads as None;
		/// the usable codes run 1 to 12 without gaps.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"ItemUseFunctionType")]
		public enum ItemUseFunctionType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_None", Value = 0)]
				ItemUseFunctionType_None = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_StaticBox", Value = 1)]
				ItemUseFunctionType_StaticBox = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_RandomBox", Value = 2)]
				ItemUseFunctionType_RandomBox = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_Key", Value = 3)]
				ItemUseFunctionType_Key = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_StrengthAdd", Value = 4)]
				ItemUseFunctionType_StrengthAdd = 4,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_EnergyAdd", Value = 5)]
				ItemUseFunctionType_EnergyAdd = 5,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_NameChange", Value = 6)]
				ItemUseFunctionType_NameChange = 6,

				/// <summary>
				/// The Add members for GameMoney 7, GoldMoney 8 and LegacyPoint 9 do not line up
				/// with the ItemType codes of the same names (GameMoney 1, GoldMoney 2, LegacyPoint
				/// 11), so no fixed offset turns one into the other.
				/// </summary>
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_GameMoneyAdd", Value = 7)]
				ItemUseFunctionType_GameMoneyAdd = 7,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_GoldMoneyAdd", Value = 8)]
				ItemUseFunctionType_GoldMoneyAdd = 8,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_LegacyPointAdd", Value = 9)]
				ItemUseFunctionType_LegacyPointAdd = 9,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_MonthVIP", Value = 10)]
				ItemUseFunctionType_MonthVIP = 10,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_MultiSelectBox", Value = 11)]
				ItemUseFunctionType_MultiSelectBox = 11,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ItemUseFunctionType_GoldMoneyVIP", Value = 12)]
				ItemUseFunctionType_GoldMoneyVIP = 12

		}

		/// <summary>
		/// Codes 1 to 4 sit above Invalid 0, which is also default(KongfuSubType).
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"KongfuSubType")]
		public enum KongfuSubType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"KongfuSubType_Invalid", Value = 0)]
				KongfuSubType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"KongfuSubType_WaiGong", Value = 1)]
				KongfuSubType_WaiGong = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"KongfuSubType_NeiGong", Value = 2)]
				KongfuSubType_NeiGong = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"KongfuSubType_QingGong", Value = 3)]
				KongfuSubType_QingGong = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"KongfuSubType_QiTaGong", Value = 4)]
				KongfuSubType_QiTaGong = 4

		}

		/// <summary>
		/// No zero member: Equal 1, GreaterThan 2 and LowerThan 3, so default(LogicRelation) is 0
		/// and names none of the three relations.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"LogicRelation")]
		public enum LogicRelation
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"LogicRelation_Equal", Value = 1)]
				LogicRelation_Equal = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"LogicRelation_GreaterThan", Value = 2)]
				LogicRelation_GreaterThan = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"LogicRelation_LowerThan", Value = 3)]
				LogicRelation_LowerThan = 3

		}

		/// <summary>
		/// Zero is Invalid and the usable codes run 1 to 3; adding a target means appending 4
		/// rather than reusing a number that stored mail may already hold.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"MailGotoFunctionType")]
		public enum MailGotoFunctionType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailGotoFunctionType_Invalid", Value = 0)]
				MailGotoFunctionType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailGotoFunctionType_Juxianzhuang", Value = 1)]
				MailGotoFunctionType_Juxianzhuang = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailGotoFunctionType_RechargeActive", Value = 2)]
				MailGotoFunctionType_RechargeActive = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailGotoFunctionType_Mall", Value = 3)]
				MailGotoFunctionType_Mall = 3

		}

		/// <summary>
		/// Zero is Invalid; Reward 1 through Operating 4 run in listing order with no gaps.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"MailType")]
		public enum MailType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailType_Invalid", Value = 0)]
				MailType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailType_Reward", Value = 1)]
				MailType_Reward = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailType_ActiveTips", Value = 2)]
				MailType_ActiveTips = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailType_SystemNotice", Value = 3)]
				MailType_SystemNotice = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MailType_Operating", Value = 4)]
				MailType_Operating = 4

		}

		/// <summary>
		/// ITEM and GIFT are upper case in both the C# identifiers and the Name strings; the binary
		/// wire carries only the numbers, so that spelling shows up in generated schemas but not in
		/// encoded data.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"MallItemType")]
		public enum MallItemType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MallItemType_Invalid", Value = 0)]
				MallItemType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MallItemType_ITEM", Value = 1)]
				MallItemType_ITEM = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MallItemType_GIFT", Value = 2)]
				MallItemType_GIFT = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MallItemType_VIPSpecialGift", Value = 3)]
				MallItemType_VIPSpecialGift = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"MallItemType_DiscountItem", Value = 4)]
				MallItemType_DiscountItem = 4

		}

		/// <summary>
		/// No zero member: Arena 1, KongfuRob 2 and DaoChang 3, so default(PVPFightType) is 0 and
		/// names no fight type. KongfuRob 2 matches DailyTaskType_KongfuRob 2, but Arena 1 differs
		/// from DailyTaskType_ArenaFight 3, so the two enums cannot be cast into each other.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"PVPFightType")]
		public enum PVPFightType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"PVPFightType_Arena", Value = 1)]
				PVPFightType_Arena = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"PVPFightType_KongfuRob", Value = 2)]
				PVPFightType_KongfuRob = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"PVPFightType_DaoChang", Value = 3)]
				PVPFightType_DaoChang = 3

		}

		/// <summary>
		/// Attacker 1, Defender 2, Shooter 3 and Healer 4 sit above Invalid 0; the PvpCard members
		/// of FightActorAIType track these four numbers six higher, so renumbering either enum
		/// breaks that correspondence.
		/// </summary>
		[global::ProtoBuf.ProtoContractAttribute(Name = @"ProfessionType")]
		public enum ProfessionType
		{
				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ProfessionType_Invalid", Value = 0)]
				ProfessionType_Invalid = 0,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ProfessionType_Attacker", Value = 1)]
				ProfessionType_Attacker = 1,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ProfessionType_Defender", Value = 2)]
				ProfessionType_Defender = 2,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ProfessionType_Shooter", Value = 3)]
				ProfessionType_Shooter = 3,

				[global::ProtoBuf.ProtoEnumAttribute(Name = @"ProfessionType_Healer", Value = 4)]
				ProfessionType_Healer = 4

		}

}
