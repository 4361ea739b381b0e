/*
 * Fires a projectile. OnStart turns the caster toward the first stored target and decides whether
 * the shot is critical (active skills never are). It then starts either the configured casting
 * process or a ShootCritical process. When either of those processes first hits, a global
 * FlyObject process is launched, carrying the caster's combat values and a maximum hit count. Each
 * hit the projectile reports is resolved in turn: visibility, then hit or dodge, then damage
 * (scaled when a penetrate buff is present), then buffs. m_isCritical connects OnStart to those
 * later hits, including the critical-only buff step.
 */
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
	/// <summary>
	/// 射击类
	/// </summary>
	internal class ActiveSkillShoot : ActiveSkill
	{
		//对于当前技能当前释放是否是暴击
		protected bool m_isCritical;

		//主动技能飞行物的最大命中数
		protected int m_activeSkillHitCountMax;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="confSkillInfo"></param>
		/// <param name="ownerFightActor"></param>
		public ActiveSkillShoot(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle) :
			base(confSkillInfo, ownerFightActor, battle, 0)
		{
			// A configured TargetCountMax of zero or less means the projectile is unlimited, so
			// int.MaxValue is used.
			m_activeSkillHitCountMax = ConfActiveSkillInfo.TargetCountMax > 0 ? ConfActiveSkillInfo.TargetCountMax : int.MaxValue;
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


			// The first stored target, if there is one, decides both the facing and the critical
			// roll. With no target, the base direction is kept.
			FightActor candiateTarget = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];
			if (candiateTarget != null)
			{
				m_direction = Vector2D.DirectionOfX(m_ownerFightActor.CurrLocation, candiateTarget.CurrLocation);
			}

			//在基础技能中计算暴击
			m_isCritical = IsActiveSkill() ? false : CalcIsCritical(candiateTarget);

			// Active skills never roll for a critical. Normal shots call CalcIsCritical, even when
			// candiateTarget is null.
			if( !m_isCritical )
			{
				//如果没有暴击，那么创建普通施法的Process
				ProcessBase process = CreateCastingProcess();
				process.SetupBeforeStart(m_direction);
				StartProcess(process);
			}
			else
			{
				//如果暴击，那么创建暴击施法的Process
				ProcessShootCritical processShootCritical = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_ShootCritical) as ProcessShootCritical;
				processShootCritical.SetupBeforeStart(m_direction);
				StartProcess(processShootCritical);
			}

			return true;
		}

		/// <summary>
		/// 当技能被取消时回调
		/// </summary>
		public override void OnCancel()
		{
			// Every process in the local list is cancelled and the list is cleared. Processes in
			// m_globalProcessList are cancelled only for active skills and are left running for
			// normal attacks.
			foreach(ProcessBase process in m_processList)
			{
				process.OnCancel();
			}

			m_processList.Clear();

			if (IsActiveSkill())
			{
				foreach (ProcessBase process in m_globalProcessList)
				{
					process.OnCancel();
				}
				m_globalProcessList.Clear();
			}

			// OnSkillEnd runs only after the process lists have been cleared.
			OnSkillEnd();
		}

		/// <summary>
		/// 当流程事件触发时调用该方法
		/// </summary>
		/// <param name="process">触发该事件的流程</param>
		/// <param name="eventType">事件类型</param>
		/// <param name="index">事件的编号，目前只支持0号</param>
		protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
		{
			switch(eventType)
			{
				case ProcessEventType.OnHit:
				{
					// The normal casting process and the critical one both launch the projectile,
					// and only on their hit with index 0.
					if( process.ProcessType == GetCastingProcessType() || process.ProcessType == FightProcessType.FightProcessType_ShootCritical )
					{
						if(index == 0)
						{
							OnCasttingProcessFirstTriger();

							ProcessFlyObject processFlyObject = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FightProcessType_FlyObject) as ProcessFlyObject;
							//创建飞行物流程，为了后续造成遮挡表现的修改，需要放在Main流程
							processFlyObject.SetGlobal();

							FightBufPenetrateShoot penetrateShootBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.BufTemplateType_PenetrateShoot) as FightBufPenetrateShoot;

							int onHitCountMax;

							// This picks how many actors the projectile may hit. A normal shot
							// with a penetrate buff hits without limit. An active skill uses
							// m_activeSkillHitCountMax. A normal shot without the buff stops at 1.
							if( penetrateShootBuf != null  && !IsActiveSkill())
							{
								onHitCountMax = int.MaxValue;
							}
							else if( IsActiveSkill() )
							{
								onHitCountMax = m_activeSkillHitCountMax;
							}
							else
							{
								onHitCountMax = 1;
							}

							//计算HitAdd
							int hitAdd = m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_HitAdd);

							//计算基础攻击力
							int baseAttack = m_ownerFightActor.CalcAttackFinal();

							//计算damageAdd
							int damageAdd = m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageAdd);

							//计算伤害乘数
							int damageMulti = m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageMulti);

							//计算技能乘数
							int damageMultiOnActiveSkill = m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_DamageMultiOnActiveSkill);

							//计算暴击乘数
							int cirticalDamageMulti = m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_CriticalDamageMulti);

							//传递关键参数
							processFlyObject.SetupBeforeStart(m_direction, hitAdd, baseAttack, damageAdd, damageMulti, damageMultiOnActiveSkill, cirticalDamageMulti, m_isCritical, onHitCountMax, penetrateShootBuf, m_confActiveSkillInfo.FlyObjectId, IsActiveSkill());
							// The caster's values read above are passed in as plain ints, so they
							// reflect the caster's state at launch time.
							StartProcess(processFlyObject);
						}
					}
					else if( process.ProcessType == FightProcessType.FightProcessType_FlyObject )
					{
						ProcessFlyObject processFlyObject = process as ProcessFlyObject;

						// A FlyObject hit with no actor does nothing.
						if(processFlyObject.OnHitFightActor != null)
						{
							//如果不是主动技能的飞行物击中一个看不到的目标的话就返回function
							//那些看不到目标的判定在实际打击的时候进行，保证看不到的时候也触发表现消失事件
							if (!IsActiveSkill() && !processFlyObject.OnHitFightActor.IsVisible())
							{
								return;
							}

							//判定是否命中 主动技能的飞行物能打到所有的目标，暂时没有定义出主动技能也会出现的miss的判定
							if (IsActiveSkill() || processFlyObject.CalcIsHit(processFlyObject.OnHitFightActor))
							{
								//命中时计算伤害
								int finalDamage = processFlyObject.CalcPhysicDamage(m_confActiveSkillInfo, processFlyObject.OnHitFightActor, processFlyObject.IsCritical);

								if( processFlyObject.PenetrateShootBuf != null )
								{
									// The per-hit multiplier is in ten-thousandths and depends on
									// the hit index. For example, 1000 damage with a multiplier of
									// 8000 gives 800. The long cast keeps the intermediate product
									// from overflowing int.
									finalDamage = (int)((long)finalDamage * (long)processFlyObject.PenetrateShootBuf.GetDamageMultiByOnHitCount(index) / 10000L);
								}

								processFlyObject.OnHitFightActor.OnProcessEventOnHit(this.m_ownerFightActor, this, finalDamage, m_isCritical);
								ExecuteAttachBufAndKnockBackWhenOnHit(processFlyObject.OnHitFightActor);
							}
							else		//命中失败造成闪避
							{
								// On a miss, the target raises a dodge event and no buffs are
								// applied.
								processFlyObject.OnHitFightActor.OnProcessEventOnDodge(this.m_ownerFightActor, this);
							}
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


		/// <summary>
		/// 在对目标附加BUF时同时触发暴击时掉血和Buf的触发机制(可以让所有有此方法的技能执行此函数同样失效)
		/// </summary>
		/// <param name="destActor"></param>
		protected override void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
		{
			// For a critical shot, the critical-only buffs are attached before the shared buff and
			// knockback step.
			if (m_isCritical)
			{
				ExecuteFightBufAttachBuf2TargetOnCritcalAttack(destActor);
			}

			base.ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
		}


		protected override FightProcessType GetCastingProcessType()
		{
			// The fallback here is Shoot, not CastMagic, so any unlisted configured type becomes
			// Shoot.
			FightProcessType processType = FightProcessType.FightProcessType_Shoot;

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

		/// <summary>
		/// 这个技能不需要计算目标
		/// </summary>
		/// <returns></returns>
		protected override bool NeedCalcTargetCtx()
		{
			// Hits are reported one at a time through the projectile's OnHitFightActor, so no
			// target context is built up front.
			return false;
		}
	}
}
