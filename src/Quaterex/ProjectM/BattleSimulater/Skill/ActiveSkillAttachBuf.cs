/*
 * Plays a casting animation and, at its first hit event, applies the skill's buff and knockback
 * step to every stored target, without computing any damage in this class. OnStart lets the base
 * class decide whether the cast may happen, then builds the casting process and starts it.
 * OnProcessEvent waits for that process's first OnHit, fires the first-trigger hook once, and then
 * walks the stored target list. GetCastingProcessType limits the configured animation to a fixed
 * set and falls back to CastMagic.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 攻击附加buf类
	/// </summary>
	internal class ActiveSkillAttachBuf : ActiveSkill
	{

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillAttachBuf(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle ) :
			base( confSkillInfo, ownerFightActor, battle, 0)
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
			if (!base.OnStart(direction, preferTarget))
			{
				return false;
			}

			// The process is set up with the field m_direction, not the raw direction argument.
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
			// Only the hit with index 0 does anything, so a process that raises several hits still
			// applies buffs once. Other event types are ignored.
			if (eventType == ProcessEventType.OnHit && index == 0)
			{
				OnCasttingProcessFirstTriger();
				List<FightActor> targetCopy = TargetCtxx.GetTargetsStored();
				foreach (FightActor destFightActor in targetCopy)
				{
					ExecuteAttachBufAndKnockBackWhenOnHit(destFightActor);
				}
			}
		}

		protected override FightProcessType GetCastingProcessType()
		{
			FightProcessType processType = FightProcessType.FightProcessType_CastMagic;

			// Any configured type outside these nine falls back to CastMagic. For example, Shoot
			// stays Shoot, while Charge becomes CastMagic.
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
