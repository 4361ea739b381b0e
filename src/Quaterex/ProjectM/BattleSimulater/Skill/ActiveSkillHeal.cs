/*
 * Heals the stored targets when the casting process first hits, and can optionally dispel their
 * buffs. For each living target, the heal amount is computed by Formula.CalcHeal from the caster's
 * attack and bonuses and from the target's heal-receive multiplier. After healing, either every
 * debuff or the buffs matching a flag bitset are stripped, and then the buff and knockback step
 * runs. The dispel options come from the first two skill parameters and are set only when both are
 * present. The animation defaults to Heal.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 治疗技能类
	/// </summary>
	internal class ActiveSkillHeal : ActiveSkill
	{
		//驱散buf特效的标识，如果不为0，那么可以驱散有相应标识的buf，直到驱散了一个再继续驱散，直到不满足驱散条件为止
		uint m_dispelFightFlagBitSet = 0u;
		//是否有驱散全部debuf的驱散条件
		bool m_dispelAllDebuf;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillHeal(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle, int rangeMulti = 0) :
			base(confSkillInfo, ownerFightActor, battle, rangeMulti)
		{
			// With fewer than two parameters, both fields keep their defaults (0 and false), so
			// the heal never dispels anything.
			if (m_confActiveSkillInfo.ParamList.Count >= 2)
			{ 
				// The first parameter is reinterpreted as an unsigned flag bitset. Any nonzero bit
				// enables flag-based dispelling.
				m_dispelFightFlagBitSet = (uint)m_confActiveSkillInfo.ParamList[0];
				// Any nonzero second parameter turns on dispel-all.
				m_dispelAllDebuf = m_confActiveSkillInfo.ParamList[1] != 0 ? true : false;
			}
		}

		/// <summary>
		/// 技能起手方法，在这里实现技能
		/// </summary>
		/// <param name="direction"></param>
		/// <returns></returns>
		public override bool OnStart(int direction, FightActor preferTarget = null )
		{
			//如果基类返回了false说明基类执行不成功（不存在目标或者buf禁止释放技能）
			if(!base.OnStart(direction, preferTarget))
			{
				return false;
			}

			ProcessBase process = CreateCastingProcess();
			process.SetupBeforeStart(m_direction);
			StartProcess(process);
			return true;
		}


		/// <summary>
		/// 当流程事件触发时调用该方法
		/// </summary>
		/// <param name="process"></param>
		/// <param name="eventType"></param>
		/// <param name="index"></param>
		protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
		{
			if (eventType == ProcessEventType.OnHit && index == 0)
			{
				OnCasttingProcessFirstTriger();
				List<FightActor> targetCopy = TargetCtxx.GetTargetsStored();

				//对目标实际上触发治疗，并且视dispelFightFlagBitSet的状态来决定驱散，这里是治疗术或者神圣之光这类技能，只要一个效果
				foreach (FightActor destFightActor in targetCopy)
				{
					// Dead targets are skipped entirely: they get no heal, no dispel and no buff.
					if (destFightActor.IsDead)
					{
						continue;
					}

					// The caster's DamageAdd and HealMulti are looked up against this particular
					// target, so they can differ per target. The receiver's HealRecvMulti is also
					// applied.
					int healValue = Formula.CalcHeal(
						m_ownerFightActor.CalcAttackFinal(),
						m_ownerFightActor.GetPropertiesByIdWithTarget( PropertiesId.PropertiesId_DamageAdd, destFightActor),
						m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageMultiOnActiveSkill),
						m_ownerFightActor.GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_HealMulti, destFightActor),
						m_confActiveSkillInfo.IsActiveSkill,
						this.GetSkillPower(),
						destFightActor.GetPropertiesById(PropertiesId.PropertiesId_HealRecvMulti));

					destFightActor.OnProcessEventOnHeal(m_ownerFightActor, this, healValue);

					//驱散debuf
					if (this.m_dispelAllDebuf)
					{
						// The first debuff is looked up again after each detach. The loop relies
						// on OnProcessEventOnDetachBuf removing that buff, so that the next lookup
						// returns another buff or null.
						FightBuf debuf = destFightActor.GetFirstDebuf(true);
						while (debuf != null)
						{
							destFightActor.OnProcessEventOnDetachBuf(m_ownerFightActor, this, debuf);
							debuf = destFightActor.GetFirstDebuf(true);
						}
					}
					else if (this.m_dispelFightFlagBitSet != 0)
					{
						// The same repeat-until-null pattern applies here, but only to buffs whose
						// fight flags match m_dispelFightFlagBitSet.
						FightBuf debuf = destFightActor.GetFirstBufByFightFlag(m_dispelFightFlagBitSet, true);
						while (debuf != null)
						{
							destFightActor.OnProcessEventOnDetachBuf(m_ownerFightActor, this, debuf);
							debuf = destFightActor.GetFirstBufByFightFlag(m_dispelFightFlagBitSet, true);
						}
					}

					// Buffs are attached after dispelling, so any debuff this skill attaches is
					// not stripped again by its own dispel.
					ExecuteAttachBufAndKnockBackWhenOnHit(destFightActor);
				}
			}
		}

		protected override FightProcessType GetCastingProcessType()
		{ 
			// The fallback here is Heal, not CastMagic. For example, a configured Charge type
			// becomes Heal.
			FightProcessType processType = FightProcessType.FightProcessType_Heal;

			switch (m_confActiveSkillInfo.CastingProcessType)
			{
				case FightProcessType.FightProcessType_Slash:
				case FightProcessType.FightProcessType_SlashCritical:
				case FightProcessType.FightProcessType_MultiSlash:
				case FightProcessType.FightProcessType_Shoot:
				case FightProcessType.FightProcessType_ShootCritical:
				case FightProcessType.FightProcessType_CastMagic:
				case FightProcessType.FightProcessType_Heal:
				case FightProcessType.FightProcessType_PowerMeleeAttack:
				case FightProcessType.FightProcessType_PowerRangeAttack:
				{
					processType = m_confActiveSkillInfo.CastingProcessType;
					break;
				}
				default:
					break;
			}

			return processType; 
		}
	}
}
