/*
 * Hits the stored targets several times in one cast, through a MultiSlash process. The constructor
 * takes the hit count from ParamList[0] and rejects any value outside 1 to 9. OnStart calls
 * ActiveSkillOnStartImpl rather than base.OnStart. It then aims the process at the first stored
 * target, starts it, and fires the first-trigger hook at launch. Each OnHit, up to the limit,
 * damages every stored target and applies the buff and knockback step. The process is ended only
 * when OnEnd arrives after the full count, and the counter is reset at that point.
 */
using System.Collections.Generic;

using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 多段斩类
	/// </summary>
	public class ActiveSkillMultiSlash : ActiveSkillSlash
	{
		/// <summary>
		/// 命中最大次数
		/// </summary>
		protected int m_hitCountMax;
		/// <summary>
		/// 命中计数
		/// </summary>
		protected int m_hitCountCurr;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillMultiSlash(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle) :
			base(confSkillInfo, ownerFightActor, battle, 0)
		{
			m_hitCountMax = m_confActiveSkillInfo.ParamList[0];
			m_hitCountCurr = 0;

			// The valid range is 1 to 9. For example, 3 passes, while 0 or 10 throws
			// InvalidSkillParamException.
			if (m_hitCountMax <= 0 || m_hitCountMax >= 10)
			{
				throw new InvalidSkillParamException("invalid skill param for m_hitCountMax in ActiveSkillMultiSlash", confSkillInfo);
			}
		}

		/// <summary>
		/// 重写OnStart方法，成功发动技能时返回true
		/// 重写方法起手一定要加上：
		/// if(!base.OnStart())
		/// {
		/// return false;
		///	}
		///	以确保剩余内容是在技能成功发动后执行的！
		///	接着方法内部可以处理成功发动技能的进程，在这个方法中可以处理瞬发技能或者技能执行前的预处理事
		///	例如施放类瞬发技能有特效时可以在OnStart里执行特效流程的创建和启动
		/// </summary>
		/// <param name="direction"></param>
		/// <returns></returns>
		public override bool OnStart(int direction, FightActor preferTarget = null)
		{
			if( !ActiveSkillOnStartImpl(direction, preferTarget) )
			{
				return false;
			}

			//创建多段斩流程
			ProcessMultiSlash processMultiSlash = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_MultiSlash) as ProcessMultiSlash;
			// With no stored targets, TargetActor stays null and the process still starts.
			processMultiSlash.TargetActor = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];
			processMultiSlash.SetupBeforeStart(m_direction);
			StartProcess(processMultiSlash);

			//技能已经发生作用第一次触发事件
			OnCasttingProcessFirstTriger();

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
			switch(process.ProcessType)
			{
				case FightProcessType.FightProcessType_MultiSlash:
				{
					if (eventType == ProcessEventType.OnHit)
					{
						// Hits beyond the limit are ignored. With a maximum of 3, a fourth OnHit
						// does nothing.
						if(m_hitCountCurr < m_hitCountMax)
						{
							m_hitCountCurr++;

							//刀光轨迹命中
							List<FightActor> targetCopy = TargetCtxx.GetTargetsStored();
							foreach (FightActor destFightActor in targetCopy)
							{
								int finalDamage = CalcSkillDamage(destFightActor);
								destFightActor.OnProcessEventOnHit(this.m_ownerFightActor, this, finalDamage);
								ExecuteAttachBufAndKnockBackWhenOnHit(destFightActor);
							}
						}
					}
					else if (eventType == ProcessEventType.OnEnd)
					{
						// An OnEnd that arrives before all hits have landed leaves both the
						// counter and the process untouched.
						if(m_hitCountCurr == m_hitCountMax)
						{
							// The counter is reset before ending the process, so the next cast
							// counts from zero.
							m_hitCountCurr = 0;
							process.OnEnd();
						}
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}
	}
}
