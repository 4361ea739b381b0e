/*
 * Declares the enums read from config data, each marked for protobuf-net through a ProtoContract
 * name and a ProtoEnum name and value per member. They cover active-skill target selection and
 * ordering, active-skill kinds, adventure events, roads and states, announcement kinds,
 * checkerboard cells and buf templates. In every member the attribute Value equals the C#
 * constant, so the number written to data and the number used in code agree. Changing either one
 * alone, or renumbering a member, would make existing serialized data decode to a different
 * member, so a new member takes an unused number in both places.
 */
using ProtoBuf;
using System;

namespace Quaterex.ProjectM.Config
{
	/// <summary>
	/// Numbering starts at 1 and None is 1, so a freshly created field holds 0, which matches no
	/// member and is distinct from None; code switching over it sees 0 fall to the default branch.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveSkillTargetSortType")]
	public enum ActiveSkillTargetSortType
	{
		/// <summary>
		/// None here is the value 1, not zero: for example, a field still holding 0 compares
		/// unequal to ActiveSkillTargetSortType_None.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetSortType_None", Value=1)]
		ActiveSkillTargetSortType_None = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetSortType_Random", Value=2)]
		ActiveSkillTargetSortType_Random = 2,
		/// <summary>
		/// Near2Far (3) and Far2Near (4) are opposite orders by name only; the enum carries no
		/// distance rule of its own.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetSortType_Near2Far", Value=3)]
		ActiveSkillTargetSortType_Near2Far = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetSortType_Far2Near", Value=4)]
		ActiveSkillTargetSortType_Far2Near = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetSortType_HpPercentLow2High", Value=5)]
		ActiveSkillTargetSortType_HpPercentLow2High = 5
	}

	/// <summary>
	/// Like the sort type, this enum starts at 1 with no zero member, so an unset value of 0 names
	/// no target shape.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveSkillTargetType")]
	public enum ActiveSkillTargetType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_Self", Value=1)]
		ActiveSkillTargetType_Self = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_Single", Value=2)]
		ActiveSkillTargetType_Single = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_Roundness", Value=3)]
		ActiveSkillTargetType_Roundness = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_SelfOffsetRect", Value=4)]
		ActiveSkillTargetType_SelfOffsetRect = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_WorldOffsetRect", Value=5)]
		ActiveSkillTargetType_WorldOffsetRect = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillTargetType_All", Value=6)]
		ActiveSkillTargetType_All = 6
	}

	/// <summary>
	/// Zero is the named Invalid member, so a default-initialized ActiveSkillType reads as
	/// ActiveSkillType_Invalid rather than an unnamed value; the real kinds run from 1 to 10 with
	/// no gaps.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveSkillType")]
	public enum ActiveSkillType
	{
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Invalid", Value=0)]
		ActiveSkillType_Invalid = 0,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Slash", Value=1)]
		ActiveSkillType_Slash = 1,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Shoot", Value=2)]
		ActiveSkillType_Shoot = 2,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_MultiSlash", Value=3)]
		ActiveSkillType_MultiSlash = 3,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Charge", Value=4)]
		ActiveSkillType_Charge = 4,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_SlashDamageBySelfHP", Value=5)]
		ActiveSkillType_SlashDamageBySelfHP = 5,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_AttachBuf", Value=6)]
		ActiveSkillType_AttachBuf = 6,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Sing", Value=7)]
		ActiveSkillType_Sing = 7,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_ShootToSky", Value=8)]
		ActiveSkillType_ShootToSky = 8,
		/// <summary>
		/// Heal sits at 9 among the damage-named kinds, so code that groups kinds by number cannot
		/// assume a range of 1 to 10 is all attacks.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Heal", Value=9)]
		ActiveSkillType_Heal = 9,
		[global::ProtoBuf.ProtoEnum(Name=@"ActiveSkillType_Magic", Value=10)]
		ActiveSkillType_Magic = 10
	}

    /// <summary>
    /// Zero is Invalid and the real events take 1 to 9 with no gaps, so a number above 9 read from
    /// data names no member.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AdventrueEventType")]
    public enum AdventrueEventType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_Invalid", Value = 0)]
        AdventrueEventType_Invalid = 0,
        /// <summary>
        /// The three box members take 1, 2 and 3 in declaration order, so an ordering comparison on
        /// them follows that order, since C# compares enums by their underlying values.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_CopperBox", Value = 1)]
        AdventrueEventType_CopperBox = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_SliverBox", Value = 2)]
        AdventrueEventType_SliverBox = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_GoldenBox", Value = 3)]
        AdventrueEventType_GoldenBox = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_Fight", Value = 4)]
        AdventrueEventType_Fight = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_HPBuf", Value = 5)]
        AdventrueEventType_HPBuf = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_AttackBuf", Value = 6)]
        AdventrueEventType_AttackBuf = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_DoubleHonourNext", Value = 7)]
        AdventrueEventType_DoubleHonourNext = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_MoveForward", Value = 8)]
        AdventrueEventType_MoveForward = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueEventType_MoveBackward", Value = 9)]
        AdventrueEventType_MoveBackward = 9
    }

    /// <summary>
    /// Invalid sits at 0, with four road kinds at 1 to 4 and no gaps.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AdventrueRoadType")]
    public enum AdventrueRoadType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueRoadType_Invalid", Value = 0)]
        AdventrueRoadType_Invalid = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueRoadType_Highway", Value = 1)]
        AdventrueRoadType_Highway = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueRoadType_FootPath", Value = 2)]
        AdventrueRoadType_FootPath = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueRoadType_Desert", Value = 3)]
        AdventrueRoadType_Desert = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueRoadType_Hell", Value = 4)]
        AdventrueRoadType_Hell = 4
    }

    /// <summary>
    /// Zero is named None rather than Invalid here, so a default-initialized state reads as
    /// AdventrueState_None; the other states take 1 to 7.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AdventrueState")]
    public enum AdventrueState
    {

        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_None", Value = 0)]
        AdventrueState_None = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_ChooseRoad", Value = 1)]
        AdventrueState_ChooseRoad = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_BeforeFight", Value = 2)]
        AdventrueState_BeforeFight = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_GetReward", Value = 3)]
        AdventrueState_GetReward = 3,
        /// <summary>
        /// FightFail (4) and CompleteFail (6) are separate values, and neither one implies the
        /// other.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_FightFail", Value = 4)]
        AdventrueState_FightFail = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_ExchangeHonour", Value = 5)]
        AdventrueState_ExchangeHonour = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_CompleteFail", Value = 6)]
        AdventrueState_CompleteFail = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"AdventrueState_CompleteSuccess", Value = 7)]
        AdventrueState_CompleteSuccess = 7
    }

    /// <summary>
    /// Zero is Invalid and the kinds take 1 to 3. They are not flag bits: for example, ClientOnly |
    /// GameEvent yields 3, which reads as ServerPush, so values must not be combined with |.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"AnnouncementType")]
    public enum AnnouncementType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"AnnouncementType_Invalid", Value = 0)]
        AnnouncementType_Invalid = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"AnnouncementType_ClientOnly", Value = 1)]
        AnnouncementType_ClientOnly = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"AnnouncementType_GameEvent", Value = 2)]
        AnnouncementType_GameEvent = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"AnnouncementType_ServerPush", Value = 3)]
        AnnouncementType_ServerPush = 3
    }

    /// <summary>
    /// Values 1 to 4 are plain numbers, not flags: GetItem | DoubleReward is 3, which reads as
    /// AddFood.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CheckerboardType")]
    public enum CheckerboardType
    {

        [global::ProtoBuf.ProtoEnum(Name = @"CheckerboardType_Invalid", Value = 0)]
        CheckerboardType_Invalid = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"CheckerboardType_GetItem", Value = 1)]
        CheckerboardType_GetItem = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"CheckerboardType_DoubleReward", Value = 2)]
        CheckerboardType_DoubleReward = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"CheckerboardType_AddFood", Value = 3)]
        CheckerboardType_AddFood = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"CheckerboardType_FinalPrize", Value = 4)]
        CheckerboardType_FinalPrize = 4
    }

    /// <summary>
    /// Thirty members take 0 to 29 with no gaps, grouped by name prefix. Property modifiers run 1
    /// to 13, FriendPropertiesModify is 14, over-time damage and heal are 15 and 16, and buf
    /// attachment triggers run 17 to 21. Wave-start heals run 22 to 24, skill-ball grants are 25
    /// and 26, and single kinds fill 27 to 29.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"BufTemplateType")]
    public enum BufTemplateType
    {
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_Invalid", Value = 0)]
        BufTemplateType_Invalid = 0,
        /// <summary>
        /// The plain modifier at 1 heads the run 1 to 13 of names starting with PropertiesModify,
        /// each adding a condition named after By, When or Until.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModify", Value = 1)]
        BufTemplateType_PropertiesModify = 1,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByHpCond", Value = 2)]
        BufTemplateType_PropertiesModifyByHpCond = 2,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByWaveCount", Value = 3)]
        BufTemplateType_PropertiesModifyByWaveCount = 3,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByBossWave", Value = 4)]
        BufTemplateType_PropertiesModifyByBossWave = 4,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByKill", Value = 5)]
        BufTemplateType_PropertiesModifyByKill = 5,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByKillCount", Value = 6)]
        BufTemplateType_PropertiesModifyByKillCount = 6,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByFightFlag", Value = 7)]
        BufTemplateType_PropertiesModifyByFightFlag = 7,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByTargetFightFlag", Value = 8)]
        BufTemplateType_PropertiesModifyByTargetFightFlag = 8,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByFriendKill", Value = 9)]
        BufTemplateType_PropertiesModifyByFriendKill = 9,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyWhenMoveIdle", Value = 10)]
        BufTemplateType_PropertiesModifyWhenMoveIdle = 10,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyUntilOnHitCount", Value = 11)]
        BufTemplateType_PropertiesModifyUntilOnHitCount = 11,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByCharacterSex", Value = 12)]
        BufTemplateType_PropertiesModifyByCharacterSex = 12,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PropertiesModifyByTargetSex", Value = 13)]
        BufTemplateType_PropertiesModifyByTargetSex = 13,
        /// <summary>
        /// FriendPropertiesModify at 14 is the only modifier whose name starts with Friend, so a
        /// range check of 1 to 13 leaves it out.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_FriendPropertiesModify", Value = 14)]
        BufTemplateType_FriendPropertiesModify = 14,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_DamageOverTime", Value = 15)]
        BufTemplateType_DamageOverTime = 15,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_HealOverTime", Value = 16)]
        BufTemplateType_HealOverTime = 16,
        /// <summary>
        /// Values 17 to 21 share the AttachBuf2 prefix and differ in Target or Self and in the
        /// trigger named after On.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_AttachBuf2TargetOnActiveSkill", Value = 17)]
        BufTemplateType_AttachBuf2TargetOnActiveSkill = 17,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_AttachBuf2SelfOnActiveSkill", Value = 18)]
        BufTemplateType_AttachBuf2SelfOnActiveSkill = 18,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_AttachBuf2TargetOnCritcalAttack", Value = 19)]
        BufTemplateType_AttachBuf2TargetOnCritcalAttack = 19,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_AttachBuf2TargetOnNormalAttack", Value = 20)]
        BufTemplateType_AttachBuf2TargetOnNormalAttack = 20,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_AttachBuf2SelfOnFriendKill", Value = 21)]
        BufTemplateType_AttachBuf2SelfOnFriendKill = 21,
        /// <summary>
        /// Values 22 to 24 share the OnWaveStart suffix and differ in the heal recipient: Self,
        /// Team or HpLow.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_Heal2SelfOnWaveStart", Value = 22)]
        BufTemplateType_Heal2SelfOnWaveStart = 22,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_Heal2TeamOnWaveStart", Value = 23)]
        BufTemplateType_Heal2TeamOnWaveStart = 23,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_Heal2HpLowOnWaveStart", Value = 24)]
        BufTemplateType_Heal2HpLowOnWaveStart = 24,
        /// <summary>
        /// Values 25 and 26 both grant skill balls, one named for battle start and one for a kill.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_TakeSkillBallOnBattleStart", Value = 25)]
        BufTemplateType_TakeSkillBallOnBattleStart = 25,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_TakeSkillBallOnKill", Value = 26)]
        BufTemplateType_TakeSkillBallOnKill = 26,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_PenetrateShoot", Value = 27)]
        BufTemplateType_PenetrateShoot = 27,
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_Vampire", Value = 28)]
        BufTemplateType_Vampire = 28,
        /// <summary>
        /// At 29 this is the highest value; a new member takes 30 or above, so that stored values 0
        /// to 29 keep their meaning.
        /// </summary>
        [global::ProtoBuf.ProtoEnum(Name = @"BufTemplateType_ActiveSkillEvolution", Value = 29)]
        BufTemplateType_ActiveSkillEvolution = 29
    }
}
