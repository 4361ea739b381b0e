/*
 * Runs a charge: the caster rushes forward through a Charge process, and each actor the process
 * reports hitting takes damage plus the buff and knockback step. The constructor reads the charge
 * distance from the first skill parameter and the speed from a global configurable constant.
 * OnStart sizes the process from the target context's maximum count and radius and from
 * ParamList[0], starts it, and fires the first-trigger hook at launch rather than on a hit.
 * Targets come from the process's hit reports, not from a stored target list.
 */
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 冲锋类
	/// </summary>
	public class ActiveSkillCharge : ActiveSkill
	{
		/// <summary>
		/// 最大追击距离
		/// </summary>
		protected int m_chargeDistance;
		/// <summary>
		/// 冲锋速度
		/// </summary>
		protected int m_chargeSpeed;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillCharge(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle) :
			base(confSkillInfo, ownerFightActor, battle, 0)
		{
			// ParamList must hold at least one entry, or construction throws.
			m_chargeDistance = m_confActiveSkillInfo.ParamList[0];
			// The speed is shared by all charge skills, because it comes from a configurable
			// constant and not from this skill's parameters.
			m_chargeSpeed = m_chargeSpeed = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ChargeSpeed).Value;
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
		public override bool OnStart(int direction, FightActor preferTarget = null )
		{
			//如果基类返回了false说明基类执行不成功（不存在目标或者buf禁止释放技能）
			if (!base.OnStart(direction, preferTarget))
			{
				return false;
			}

			//创建冲锋流程
			ProcessCharge processCharge = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_Charge) as ProcessCharge;

			//追击数量
			int chargeTargetCount = m_targetCtx.TargetCountMax;
			//范围
			int rang = m_targetCtx.GetRadius();
			//最大距离
			int maxDis = m_confActiveSkillInfo.ParamList[0];
			//初始化冲锋流程参数
			processCharge.SetupBeforeStart(m_direction, chargeTargetCount, rang, maxDis);
			//启动
			StartProcess(processCharge);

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
			// Only events from the Charge process are handled. Events from any other process fall
			// through and are ignored.
			switch(process.ProcessType)
			{
				case FightProcessType.FightProcessType_Charge:
				{
					// Every OnHit is handled regardless of index, because the charge reports each
					// actor it touches as a separate hit through OnHitFightActor.
					if(eventType == ProcessEventType.OnHit)
					{
						ProcessCharge chargeProcess = process as ProcessCharge;
						FightActor hitActor = chargeProcess.OnHitFightActor;
						int hitValue = CalcSkillDamage(hitActor, false);
						hitActor.OnProcessEventOnHit(m_ownerFightActor, this, hitValue);
						ExecuteAttachBufAndKnockBackWhenOnHit(chargeProcess.OnHitFightActor);
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// 这个技能不需要计算目标
		/// </summary>
		/// <returns></returns>
		protected override bool NeedCalcTargetCtx()
		{
			// Targets are reported one at a time by the Charge process as it moves, so no target
			// context is built up front.
			return false;
		}
	}
}
