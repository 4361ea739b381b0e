/*
 * Deals damage to the stored targets in one or two stages. When the casting process first hits,
 * the first-trigger hook fires. If the configuration defines a CastingEffect, a second process is
 * started (global when IsCastingEffectGlobal is set), and damage waits for that process's first
 * hit. Otherwise, damage lands immediately. Either way, each stored target receives
 * CalcSkillDamage damage through OnProcessEventOnHit and then the buff and knockback step.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 多段施法类
	/// </summary>
	internal class ActiveSkillMagic : ActiveSkill
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillMagic(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle) :
			base(confSkillInfo, ownerFightActor, battle, 0)
		{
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


		protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
		{
			// Matching on GetCastingProcessType identifies this skill's own casting process. That
			// method never returns CastingEffect, so this branch and the CastingEffect branch
			// below never both match.
			if (process.ProcessType == GetCastingProcessType() && eventType == ProcessEventType.OnHit && index == 0)
			{
				OnCasttingProcessFirstTriger();
				// A non-null CastingEffect turns the skill into two stages. The damage is then
				// dealt later, in the CastingEffect branch, and not here.
				if (m_confActiveSkillInfo.CastingEffect != null )
				{
					ProcessCastingEffect processCastingEffect = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_CastingEffect, m_confActiveSkillInfo.CastingEffect) as ProcessCastingEffect;
					processCastingEffect.SetupBeforeStart(m_direction);

					// Global effects are flagged before StartProcess, so the setting is already in
					// place when the process begins.
					if (m_confActiveSkillInfo.IsCastingEffectGlobal)
					{
						processCastingEffect.SetGlobal();
					}

					StartProcess(processCastingEffect);
				}
				else
				{
					// This is the single-stage path: without an effect, damage lands on the
					// casting process's first hit.
					List<FightActor> targetCopy = TargetCtxx.GetTargetsStored();
					foreach (FightActor destFightActor in targetCopy)
					{
						int finalDamage = CalcSkillDamage(destFightActor);
						destFightActor.OnProcessEventOnHit(m_ownerFightActor, this, finalDamage);
						ExecuteAttachBufAndKnockBackWhenOnHit(destFightActor);
					}
				}
			}
			else if (process.ProcessType == FightProcessType.FightProcessType_CastingEffect && eventType == ProcessEventType.OnHit && index == 0)
			{
				// The stored target list is read again when the effect hits, so the same targets
				// collected at cast time are damaged once, on the effect's first hit.
				List<FightActor> targetCopy = TargetCtxx.GetTargetsStored();
				foreach (FightActor destFightActor in targetCopy)
				{
					int finalDamage = CalcSkillDamage(destFightActor);
					destFightActor.OnProcessEventOnHit(m_ownerFightActor, this, finalDamage);
					ExecuteAttachBufAndKnockBackWhenOnHit(destFightActor);
				}
			}
		}

		protected override FightProcessType GetCastingProcessType()
		{
			// Configured types outside the nine accepted values fall back to CastMagic.
			FightProcessType processType = FightProcessType.FightProcessType_CastMagic;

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
