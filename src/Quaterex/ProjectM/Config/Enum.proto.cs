/*
 * Declares protocol-buffer enum contracts for configuration data. Each member carries protobuf-net
 * attributes that give it a wire name and an integer, and that integer is what gets serialized.
 * The types hold no logic or state; code that reads or writes config messages works with these
 * values. In every member shown, the ProtoEnum Value equals the member's C# value, so the wire
 * integer and the C# integer are the same number.
 */
namespace Quaterex.ProjectM.Config
{
	using ProtoBuf;
	
	/// <summary>
	/// Values run without gaps from 0 to 39. Because each member states its Value explicitly, the
	/// order of members in the source has no effect on the wire. A new member should take the next
	/// free integer, 40, so that no stored or transmitted value changes meaning.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"PropertiesId")]
	public enum PropertiesId
	{
			
		/// <summary>
		/// With Invalid at 0, default(PropertiesId) and any zero-initialized field read as Invalid
		/// rather than as a real property.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_Invalid", Value=0)]
		PropertiesId_Invalid = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HP", Value=1)]
		PropertiesId_HP = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HPMulti", Value=2)]
		PropertiesId_HPMulti = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HPAdd", Value=3)]
		PropertiesId_HPAdd = 3,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HPPriorityMulti", Value=4)]
		PropertiesId_HPPriorityMulti = 4,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_Attack", Value=5)]
		PropertiesId_Attack = 5,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_AttackMulti", Value=6)]
		PropertiesId_AttackMulti = 6,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_AttackAdd", Value=7)]
		PropertiesId_AttackAdd = 7,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_AttackPriorityMulti", Value=8)]
		PropertiesId_AttackPriorityMulti = 8,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_Defend", Value=9)]
		PropertiesId_Defend = 9,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DefendMulti", Value=10)]
		PropertiesId_DefendMulti = 10,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DefendAdd", Value=11)]
		PropertiesId_DefendAdd = 11,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DefendPriorityMulti", Value=12)]
		PropertiesId_DefendPriorityMulti = 12,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DodgeAdd", Value=13)]
		PropertiesId_DodgeAdd = 13,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HitAdd", Value=14)]
		PropertiesId_HitAdd = 14,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_CriticalRate", Value=15)]
		PropertiesId_CriticalRate = 15,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_CriticalRateAdd", Value=16)]
		PropertiesId_CriticalRateAdd = 16,
			
		/// <summary>
		/// Related members do not have to sit next to each other in numbering. For example,
		/// CriticalRate (15), CriticalRateAdd (16) and CriticalDamageMulti (17) are adjacent, but
		/// DamageMulti is 35, far from DamageAdd (18).
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_CriticalDamageMulti", Value=17)]
		PropertiesId_CriticalDamageMulti = 17,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageAdd", Value=18)]
		PropertiesId_DamageAdd = 18,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageMultiOnActiveSkill", Value=19)]
		PropertiesId_DamageMultiOnActiveSkill = 19,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageRecvMultiOnActiveSkill", Value=20)]
		PropertiesId_DamageRecvMultiOnActiveSkill = 20,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageRecvAdd", Value=21)]
		PropertiesId_DamageRecvAdd = 21,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HealMulti", Value=22)]
		PropertiesId_HealMulti = 22,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HealRecvMulti", Value=23)]
		PropertiesId_HealRecvMulti = 23,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_NormalHealRangMulti", Value=24)]
		PropertiesId_NormalHealRangMulti = 24,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_RangeDamageRecvMulti", Value=25)]
		PropertiesId_RangeDamageRecvMulti = 25,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_MoveSpeedMulti", Value=26)]
		PropertiesId_MoveSpeedMulti = 26,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_MoveAnimationSpeedMulti", Value=27)]
		PropertiesId_MoveAnimationSpeedMulti = 27,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_AttackSpeedMulti", Value=28)]
		PropertiesId_AttackSpeedMulti = 28,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_BattleGameMoneyDropMulti", Value=29)]
		PropertiesId_BattleGameMoneyDropMulti = 29,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_BattleBoxDropMulti", Value=30)]
		PropertiesId_BattleBoxDropMulti = 30,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_BattleExpMulti", Value=31)]
		PropertiesId_BattleExpMulti = 31,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_WaveSkillBall2RateMulti", Value=32)]
		PropertiesId_WaveSkillBall2RateMulti = 32,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_WaveSkillBall3RateMulti", Value=33)]
		PropertiesId_WaveSkillBall3RateMulti = 33,
			
		/// <summary>
		/// DamageRecvMuiti (34) is a separate member from DamageRecvMultiOnActiveSkill (20) and
		/// DamageRecvAdd (21). Renaming either the C# member or its Name string leaves the wire
		/// integer 34 unchanged. However, the C# name is what ToString and Enum.Parse use, and the
		/// Name string is what protobuf-net uses for schema names, so the two spellings affect
		/// different things.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageRecvMuiti", Value=34)]
		PropertiesId_DamageRecvMuiti = 34,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_DamageMulti", Value=35)]
		PropertiesId_DamageMulti = 35,
			
		/// <summary>
		/// These two members (36, 37) sit apart from MoveSpeedMulti (26) and
		/// MoveAnimationSpeedMulti (27) in numbering. Moving them next to those members in the
		/// source would be harmless, but giving them new integers would break existing data.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_MoveSpeedMultiInit", Value=36)]
		PropertiesId_MoveSpeedMultiInit = 36,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_MoveAnimationSpeedMultiInit", Value=37)]
		PropertiesId_MoveAnimationSpeedMultiInit = 37,
			
		/// <summary>
		/// HPAccompanyAdd (38) and AttackAccompanyAdd (39) are the highest values, so a range check
		/// on this enum needs 39 as its upper bound.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_HPAccompanyAdd", Value=38)]
		PropertiesId_HPAccompanyAdd = 38,
			
		[global::ProtoBuf.ProtoEnum(Name=@"PropertiesId_AttackAccompanyAdd", Value=39)]
		PropertiesId_AttackAccompanyAdd = 39,
	}
	
	/// <summary>
	/// Four states numbered 0 to 3. Unlike PropertiesId, the 0 member here is a named state, so a
	/// zero-initialized or default value reads as SFExpressTaskState_Unlock, not as an invalid
	/// marker.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"SFExpressTaskState")]
	public enum SFExpressTaskState
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskState_Unlock", Value=0)]
		SFExpressTaskState_Unlock = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskState_Clean", Value=1)]
		SFExpressTaskState_Clean = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskState_Progress", Value=2)]
		SFExpressTaskState_Progress = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskState_Complete", Value=3)]
		SFExpressTaskState_Complete = 3,
	}
	
	/// <summary>
	/// 0 is the NONE member, so default(SFExpressTaskType) is NONE. The other four members take 1
	/// to 4 with no gaps.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"SFExpressTaskType")]
	public enum SFExpressTaskType
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskType_NONE", Value=0)]
		SFExpressTaskType_NONE = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskType_ProfessionLimit", Value=1)]
		SFExpressTaskType_ProfessionLimit = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskType_ProfessionExclude", Value=2)]
		SFExpressTaskType_ProfessionExclude = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskType_GenderLimit", Value=3)]
		SFExpressTaskType_GenderLimit = 3,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTaskType_CardLimit", Value=4)]
		SFExpressTaskType_CardLimit = 4,
	}
	
	/// <summary>
	/// These integers are ordinal codes, not durations. SFExpressTimeType_Time3Hour is 2 and
	/// Time10Hour is 3, so arithmetic on the value does not give hours or minutes. Any length of
	/// time has to come from a per-member mapping.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"SFExpressTimeType")]
	public enum SFExpressTimeType
	{
			
		/// <summary>
		/// Time20Min is the 0 member, so a value that was never set reads as this one.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTimeType_Time20Min", Value=0)]
		SFExpressTimeType_Time20Min = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTimeType_Time1Hour", Value=1)]
		SFExpressTimeType_Time1Hour = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTimeType_Time3Hour", Value=2)]
		SFExpressTimeType_Time3Hour = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"SFExpressTimeType_Time10Hour", Value=3)]
		SFExpressTimeType_Time10Hour = 3,
	}
	
	/// <summary>
	/// 0 is Invalid and 1 to 3 name trigger points. As with PropertiesId, a zero-initialized value
	/// is the Invalid member.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"StoryTriggerType")]
	public enum StoryTriggerType
	{
			
		[global::ProtoBuf.ProtoEnum(Name=@"StoryTriggerType_Invalid", Value=0)]
		StoryTriggerType_Invalid = 0,
			
		[global::ProtoBuf.ProtoEnum(Name=@"StoryTriggerType_BeforeBattle", Value=1)]
		StoryTriggerType_BeforeBattle = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"StoryTriggerType_EndBattle", Value=2)]
		StoryTriggerType_EndBattle = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"StoryTriggerType_BeforeWave", Value=3)]
		StoryTriggerType_BeforeWave = 3,
	}
	
	/// <summary>
	/// No member has the value 0. default(UIFunctionType) is therefore the number 0, which
	/// Enum.IsDefined reports as not defined and ToString prints as "0". Code that switches on this
	/// enum gets an unnamed value for a zero-initialized field.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"UIFunctionType")]
	public enum UIFunctionType
	{
			
		/// <summary>
		/// Numbering starts at 1, not 0, so the first real function has the integer 1 on the wire.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Arena", Value=1)]
		UIFunctionType_Arena = 1,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_PveInstance", Value=2)]
		UIFunctionType_PveInstance = 2,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Decompose", Value=3)]
		UIFunctionType_Decompose = 3,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_DailyTask", Value=4)]
		UIFunctionType_DailyTask = 4,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_SignIn", Value=5)]
		UIFunctionType_SignIn = 5,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_GameEvent", Value=6)]
		UIFunctionType_GameEvent = 6,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_KongfuRob", Value=7)]
		UIFunctionType_KongfuRob = 7,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_ActiveInstance", Value=8)]
		UIFunctionType_ActiveInstance = 8,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_JuxianzhuangTask", Value=9)]
		UIFunctionType_JuxianzhuangTask = 9,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_MoJiaoRuQinTask", Value=10)]
		UIFunctionType_MoJiaoRuQinTask = 10,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_MallItem", Value=11)]
		UIFunctionType_MallItem = 11,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_MallGacha", Value=12)]
		UIFunctionType_MallGacha = 12,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_MailAttachment", Value=13)]
		UIFunctionType_MailAttachment = 13,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_CardEnhance", Value=14)]
		UIFunctionType_CardEnhance = 14,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_CardEvolution", Value=15)]
		UIFunctionType_CardEvolution = 15,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_EquipEnhance", Value=16)]
		UIFunctionType_EquipEnhance = 16,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_EquipReform", Value=17)]
		UIFunctionType_EquipReform = 17,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_KongfuEnhance", Value=18)]
		UIFunctionType_KongfuEnhance = 18,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_KongfuReform", Value=19)]
		UIFunctionType_KongfuReform = 19,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_CardOverFly", Value=20)]
		UIFunctionType_CardOverFly = 20,
			
		/// <summary>
		/// The OnBattle members take the consecutive values 21, 22 and 23, like the rest of the
		/// enum. Their integers, not their suffix digits, are what get serialized.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_OnBattleAddButton4", Value=21)]
		UIFunctionType_OnBattleAddButton4 = 21,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_OnBattleAddButton5", Value=22)]
		UIFunctionType_OnBattleAddButton5 = 22,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_OnBattleEmptyButton5", Value=23)]
		UIFunctionType_OnBattleEmptyButton5 = 23,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Cultivation", Value=24)]
		UIFunctionType_Cultivation = 24,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Gacha", Value=25)]
		UIFunctionType_Gacha = 25,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_ChangeCard", Value=26)]
		UIFunctionType_ChangeCard = 26,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_AutoFight", Value=27)]
		UIFunctionType_AutoFight = 27,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Adventure", Value=28)]
		UIFunctionType_Adventure = 28,
			
		/// <summary>
		/// UIFunctionType_SFExpress (29) has the same name prefix as the SFExpress enums above, but
		/// it is a separate value in this enum and does not convert to or from them.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_SFExpress", Value=29)]
		UIFunctionType_SFExpress = 29,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Gallery", Value=30)]
		UIFunctionType_Gallery = 30,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_FightPowerGift", Value=31)]
		UIFunctionType_FightPowerGift = 31,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Treasure", Value=32)]
		UIFunctionType_Treasure = 32,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_DaoChang", Value=33)]
		UIFunctionType_DaoChang = 33,
			
		/// <summary>
		/// Values run from 1 to 35 with no gaps, so a new member would take 36. Reusing any
		/// existing integer would make stored data read as a different function.
		/// </summary>
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Guild", Value=34)]
		UIFunctionType_Guild = 34,
			
		[global::ProtoBuf.ProtoEnum(Name=@"UIFunctionType_Company", Value=35)]
		UIFunctionType_Company = 35,
	}

}
