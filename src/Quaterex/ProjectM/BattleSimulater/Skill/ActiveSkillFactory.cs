/*
 * Turns a skill id into the matching ActiveSkill subclass. It first looks up the configuration
 * through LogicDataHelper.ConfigDataLoader, then switches on the configured SkillType. A missing
 * configuration throws, while a SkillType not listed here returns null, so callers must handle
 * both outcomes. Only the Slash and Heal skills receive the caller's range multipliers.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// ActiveSkill工厂，负责从不同类型的技能工厂中组装并返回一个主动技能实例
	/// </summary>
	internal static class ActiveSkillFactory
	{
		/// <summary>
		/// 通过skillId创建相应范型的技能
		/// </summary>
		/// <param name="skillId">技能id</param>
		/// <returns>返回一个主动技能实例</returns>
		public static ActiveSkill CreateSkill(int skillId, FightActor ownerFightActor, BattleBase battle, int normalAttackSkillRangMulti = 0, int normalHealSkillRangeMulti = 0)
		{
			ConfActiveSkillInfo confActiveSkill = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(skillId);
			if(confActiveSkill == null)
			{
				// An unknown id fails loudly here. This differs from an unknown skill type further
				// down, which returns null.
				throw new InvalidConfIdException("invalid skillid", skillId);
			}

			switch(confActiveSkill.SkillType)
			{
				case ActiveSkillType.ActiveSkillType_Slash:
				{
					// normalAttackSkillRangMulti is forwarded only to plain Slash. MultiSlash,
					// although derived from Slash, always passes 0.
					return new ActiveSkillSlash(confActiveSkill, ownerFightActor, battle, normalAttackSkillRangMulti);
				}
				case ActiveSkillType.ActiveSkillType_Shoot:
				{
					return new ActiveSkillShoot(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_MultiSlash:
				{
					return new ActiveSkillMultiSlash(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_Charge:
				{
					return new ActiveSkillCharge(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_SlashDamageBySelfHP:
				{
					return new ActiveSkillSlashDamageBySelfHP(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_AttachBuf:
				{
					return new ActiveSkillAttachBuf(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_Sing:
				{
					return new ActiveSkillSing(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_ShootToSky:
				{
					return new ActiveSkillShootToSky(confActiveSkill, ownerFightActor, battle);
				}
				case ActiveSkillType.ActiveSkillType_Heal:
				{
					// normalHealSkillRangeMulti is forwarded only to Heal.
					return new ActiveSkillHeal(confActiveSkill, ownerFightActor, battle, normalHealSkillRangeMulti);
				}
				case ActiveSkillType.ActiveSkillType_Magic:
				{
					return new ActiveSkillMagic(confActiveSkill, ownerFightActor, battle);
				}
				default:
				{
					// A SkillType missing from this switch, such as a newly added enum value,
					// yields null instead of throwing.
					return null;
				}
			}
		}

	}
}
