/*
 * Simulates one fighter in a lane-and-grid battle: its hit points, bufs, skills and position, plus
 * a per-actor state machine that turns commands and hits into behaviour on each tick. Commands and
 * battle events enter through the internal On... methods, which drop them for dead actors and pass
 * them to the current FightActorState. States call back into the actor's private helpers (OnHit,
 * SetMove2Grid, StartSkillCast) and switch states through FightActorFsm. Optional AI objects plug
 * into hook points of the states and issue the same commands a player would. Bufs live in one
 * list, and changes to it invalidate property and fight-flag caches that are rebuilt lazily.
 * OnCreate must run before the first tick, since it builds the skills, max HP and the state
 * machine.
 */
namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using Quaterex.ProjectM.BattleSimulater;
	using Quaterex.ProjectM.BattleSimulater.Buf;
	using Quaterex.ProjectM.BattleSimulater.Process;
	using Quaterex.ProjectM.BattleSimulater.Skill;
	using Quaterex.ProjectM.Config;
	using Quaterex.ProjectM.LogicData;

	public abstract partial class FightActor
	{
		/// <summary>
		/// StateNone has no behaviour of its own; it ignores every tick, command and hit.
		/// </summary>
		public enum StateId
		{
			None,
			Idle,
			AttackingIdle,
			Move,
			HoldShield,
			CastingSkill,
			KnockBack,
			StunIdle
		}

		/// <summary>
		/// Owns one instance of each state and switches between them. The state objects are reused,
		/// so a state's fields keep their values between visits unless that state resets them in
		/// OnLeave or Setup.
		/// </summary>
		public class FightActorFsm
		{
			public FightActorFsm(FightActor actor, BattleBase battle)
			{
				 m_ownerFightActor = actor;
				 m_battle = battle;
			}

			/// <summary>
			/// Idle becomes current without OnEnter being called, so no state-enter notification is
			/// sent for the first state. LastState stays null until the first GotoState. The method
			/// is virtual, so a subclass can register different state objects.
			/// </summary>
			public virtual void OnStart()
			{
				m_stateDict.Add(StateId.None, new StateNone(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.Idle, new StateIdle(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.Move, new StateMove(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.AttackingIdle, new StateAttackingIdle(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.HoldShield, new StateHoldShield(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.CastingSkill, new StateCastingSkill(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.KnockBack, new StateKnockBack(this, m_ownerFightActor, m_battle));
				m_stateDict.Add(StateId.StunIdle, new StateStunIdle(this, m_ownerFightActor, m_battle));
				CurrentState = m_stateDict[StateId.Idle];
			}

			/// <summary>
			/// Only the current state is ticked. The actor calls this after any deferred action has
			/// run and before EventOnTick.
			/// </summary>
			public void OnTick(int detalTime)
			{
				CurrentState.OnTick(detalTime);
			}

			/// <summary>
			/// Going to the state that is already current does nothing, so OnEnter side effects
			/// such as timers are not restarted. The order is: leave the old state, record it as
			/// LastState, then enter the new one.
			/// </summary>
			public void GotoState(StateId stateId) 
			{
				if (CurrentState.StateId == stateId)
				{
					 return;
				}
				CurrentState.OnLeave();
				LastState = CurrentState;
				CurrentState = m_stateDict[stateId];
				CurrentState.OnEnter();
			}

			/// <summary>
			/// Transient states are never resumed; after CastingSkill, KnockBack or StunIdle the
			/// actor goes to Idle. Example: AttackingIdle -&gt; CastingSkill -&gt; ReturnLastState
			/// resumes AttackingIdle. But CastingSkill -&gt; KnockBack -&gt; ReturnLastState lands
			/// in Idle, because LastState is then CastingSkill.
			/// </summary>
			public void ReturnLastState()
			{
				switch (LastState.StateId)
				{
					case StateId.CastingSkill:
					case StateId.KnockBack:
					case StateId.StunIdle:
						GotoState(StateId.Idle);
						break;
					default:
						GotoState(LastState.StateId);
						break;
				}
			}

			/// <summary>
			/// The dictionary indexer throws for an id that was not registered in OnStart. Callers
			/// use this to prepare the KnockBack state with Setup before entering it.
			/// </summary>
			public FightActorState GetState(StateId stateId)
			{
				return m_stateDict[stateId];
			}

			public FightActorState CurrentState { get; protected set; }
			public FightActorState LastState { get; private set; }

			protected FightActor m_ownerFightActor;
			protected BattleBase m_battle;
			protected Dictionary<StateId, FightActorState> m_stateDict = new Dictionary<StateId, FightActorState>();
		}

		internal delegate void InternalCBOnTick(int detalTime);
		internal delegate void InternalCBOnHitBySkill(FightActor srcActor, ActiveSkill skill, int damage);
		internal delegate void InternalCBOnKill(FightActor deadActor);
		internal delegate void InternalCBOnFriendBeKill(FightActor srcActor, FightActor deadActor);
		internal delegate void InternalCBOnWaveStart();
		/// <summary>
		/// Raised only when the damage source is an ActiveSkill. It fires after HP has been reduced
		/// and before death handling.
		/// </summary>
		internal event InternalCBOnHitBySkill EventOnHitBySkill;
		/// <summary>
		/// Raised once per tick for a living actor, after the state machine has ticked and before
		/// buf lifetimes are checked.
		/// </summary>
		internal event InternalCBOnTick EventOnTick;
		/// <summary>
		/// Raised on the killer, after its kill count has been incremented.
		/// </summary>
		internal event InternalCBOnKill EventOnKill;
		/// <summary>
		/// Raised only through FireEventOnFriendBeKill.
		/// </summary>
		internal event InternalCBOnFriendBeKill EventOnFriendBeKill;
		internal event InternalCBOnWaveStart EventOnWaveStart;

		protected BattleBase m_battle;
		protected FightActorFsm m_fsm;
		protected FightActorAIBase m_actorAI;
		protected Vector2D m_currLocation;
		protected int m_killCount;

		/// <summary>
		/// Basic skill that depends on profession: the melee attack for attackers and defenders,
		/// the ranged shot for shooters, and the heal for healers, as GetNormalMeleeAttackSkill,
		/// GetNormalRangeAttackSkill and GetNormalHealSkill select it.
		/// </summary>
		protected ActiveSkill m_normalAttackSkill;
		/// <summary>
		/// Melee skill that shooters and healers use when an enemy is within melee reach.
		/// </summary>
		protected ActiveSkill m_meleeAttackSkill4Shooter;
		protected ActiveSkill m_activeSkill;
		/// <summary>
		/// Battle time of the last successful start of any skill other than the active skill. It is
		/// compared with CalcNormalAttackCD or CalcNormalHealCD to gate the next normal cast.
		/// </summary>
		protected int m_lastNormalActiveSkillCastTime;
		protected int m_lastActiveSkillCastTime;
		/// <summary>
		/// Skill being cast right now, or null; one cast at a time. StartSkillCast is the only
		/// place that sets a skill here, and ClearSkillCasting empties it.
		/// </summary>
		protected ActiveSkill m_activeSkillCastiing;
		/// <summary>
		/// Enemy the actor is fighting in melee. A non-null value moves Idle into AttackingIdle and
		/// decides GetSkillDirection.
		/// </summary>
		protected FightActor m_meleeAttackTarget;

		/// <summary>
		/// Deferred action slot that holds one action. It runs at the start of the next live
		/// OnTick, and a second ExecuteNextTick before then replaces the first.
		/// </summary>
		private Action m_executeActionOnNextTick;

		/// <summary>
		/// Stores only identity and battle. The actor cannot be ticked until OnCreate has built its
		/// skills, HP and state machine.
		/// </summary>
		internal FightActor(ushort actorid, int teamId, BattleBase battle)
		{
			TeamId = teamId;
			ActorId = actorid;
			m_battle = battle;
		}

		/// <summary>
		/// Order matters. Bufs from passive skills, team and link bonuses are attached first (not
		/// yet activated), so the property reads in ActiveActiveSkill and CalcHPMaxFinal already
		/// include their changes. CurrHP starts full, and the FSM is created last and starts in
		/// Idle.
		/// </summary>
		internal virtual void OnCreate()
		{
			ActivePassiveSkill();
			ActivePlayerBattleTeamBuff();
			ActiveLinkBuf();
			ActiveActiveSkill();
			MaxHP = CalcHPMaxFinal();
			CurrHP = MaxHP;
			m_fsm = Battle.CreateFightActorFsm(this);
			m_fsm.OnStart();
		}

		internal virtual void OnEnterReinforcement()
		{
			IsInReinforcement = true;
		}

		internal virtual void OnLeaveReinforcement()
		{
			IsInReinforcement = false;
		}

		/// <summary>
		/// BaseGridIndex is recorded whenever one is given. The grid is occupied here only when the
		/// actor stands exactly on that grid's location and the grid is on its own team side;
		/// otherwise StateMove occupies it later, on arrival.
		/// </summary>
		internal virtual void OnEnterBattle(Vector2D location, Vector2D? baseGridIndex)
		{
			IsInReinforcement = false;
			
			CurrLocation = location;
			
			if (baseGridIndex != null)
			{
				BaseGridIndex = baseGridIndex;
				
				if (location == BattleFieldDefine.GridLocations[baseGridIndex.Value.X, baseGridIndex.Value.Y]
					&& BattleFieldDefine.IsGridInTeamSide(baseGridIndex.Value, TeamId))
				{
					m_battle.OccupyGrid(this, baseGridIndex.Value);
				}
			}
			
			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorEnter(this);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}

			// Bufs attached during OnCreate were left inactive; they are activated here and
			// reported with a null skill.
			foreach (var buf in m_bufList)
			{
				buf.OnActive();
				try
				{
					m_battle.Listener.OnFightActorAttachBuf(this, null, buf);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
			// Passive-skill notifications wait until the next live tick. They use the single
			// ExecuteNextTick slot, so another ExecuteNextTick before that tick would replace
			// them.
			ExecuteNextTick(() =>
			{
				foreach (var buf in m_bufList)
				{
					try
					{
						m_battle.Listener.OnFightActorPassiveSkillActive(this, buf);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			});
			if (m_actorAI != null)
			{
				m_actorAI.OnEnterBattle();
			}
		}

		/// <summary>
		/// Cancels any cast and releases the occupied grid, but leaves BaseGridIndex set.
		/// </summary>
		internal virtual void OnLeaveBattle()
		{
			if (m_activeSkillCastiing != null)
			{
				CancelSkillCasting();
			}
			
			if (BaseGridIndex != null)
			{
				Battle.UnoccupyGrid(this, BaseGridIndex.Value);
			}

			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorLeave(this);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}

		internal void OnWaveStart()
		{
			if (EventOnWaveStart != null)
			{
				EventOnWaveStart();
			}
		}

		/// <summary>
		/// Per-tick order for a living actor: deferred action, state machine, EventOnTick, then
		/// expiry of bufs. A dead actor does nothing here, so its bufs stop expiring and a pending
		/// deferred action stays pending.
		/// </summary>
		internal void OnTick(int detalTime)
		{
			if (IsDead)
			{
				return;
			}

			if (m_executeActionOnNextTick != null)
			{
				m_executeActionOnNextTick();
				// Cleared after the call returns, which also drops any action scheduled from
				// inside that action.
				m_executeActionOnNextTick = null;
			}

			m_fsm.OnTick(detalTime);

			if (EventOnTick != null)
			{
				EventOnTick(detalTime);
			}

			TickBufLifeTime();
		}

		/// <summary>
		/// Removes expired bufs in place. The index advances only when nothing was removed, because
		/// a removal shifts the next buf into slot i. An expired buf that cannot be removed is
		/// stepped over, which keeps the loop finite. Example: [A expired, B, C expired] removes A,
		/// looks at index 0 again (now B), then removes C.
		/// </summary>
		private void TickBufLifeTime()
		{
			for (var i = 0; i < m_bufList.Count;)
			{
				var buf = m_bufList[i];
				if (!buf.IsLifeTimeEnd())
				{
					i++;
					continue;
				}

				if (!OnDetachBufByTime(buf))
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Command entry points return false only for rejected input, such as a dead actor or an
		/// invalid target. True means the current state received the command, not that it acted on
		/// it, because several states ignore or queue commands.
		/// </summary>
		internal bool OnAttack2ActorCmd(FightActor destActor)
		{
			if (IsDead)
			{
				return false;
			}

			m_fsm.CurrentState.OnAttack2ActorCmd(destActor);

			return true;
		}
		
		internal bool OnMove2GridCmd(Vector2D gridIndex)
		{
			if (IsDead)
			{
				return false;
			}
			
			// The grid index must satisfy 0 <= X < GridLineCount * 2 and 0 <= Y < GridColummCount.
			// SetMove2Grid later ignores grids that are not on the actor's team side.
			if (gridIndex.X < 0 || gridIndex.X >= BattleFieldDefine.GridLineCount * 2
								|| gridIndex.Y < 0 || gridIndex.Y >= BattleFieldDefine.GridColummCount)
			{
				return false;
			}

			m_fsm.CurrentState.OnMove2GridCmd(gridIndex);

			return true;
		}

		internal bool OnMove2LocationCmd(Vector2D location)
		{
			if (IsDead)
			{
				return false;
			}
			
			if (!BattleFieldDefine.IsLocationValid(location, false))
			{
				return false;
			}

			m_fsm.CurrentState.OnMove2LocationCmd(location);

			return true;
		}
		
		internal bool OnCastActiveSkillCmd()
		{
			if (IsDead)
			{
				return false;
			}

			// While the battle-wide flag raised by StartSkillCast for an active skill is set,
			// further active-skill commands are rejected before they reach the state.
			if (m_battle.IsActiveSkillCastingInCurrTick)
			{
				return false;
			}
			
			m_fsm.CurrentState.OnCastActiveSkillCmd();

			return true;
		}
		
		internal bool OnCastNormalActiveSkillCmd()
		{
			if (IsDead)
			{
				return false;
			}

			m_fsm.CurrentState.OnCastNormalActiveSkillCmd();
			
			return true;
		}

		/// <summary>
		/// An intercept is accepted only when no living intercept target is held; a dead earlier
		/// target no longer blocks a new one. The enemy is recorded first and then attacked through
		/// the ordinary attack command of the current state.
		/// </summary>
		internal bool OnInterceptEnemyCmd(FightActor enemy)
		{
			if (IsDead)
			{
				return false;
			}

			if (enemy == null || enemy.IsDead)
			{
				return false;
			}

			if (InterceptTarget != null && !InterceptTarget.IsDead)
			{
				return false;
			}

			InterceptTarget = enemy;

			m_fsm.CurrentState.OnAttack2ActorCmd(enemy);

			return true;
		}
		
		/// <summary>
		/// Damage goes through the current state, which decides whether the damage reaches OnHit
		/// and how much of it, for example the defender shield reduction or an invincible cast.
		/// </summary>
		internal void OnProcessEventOnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical = false)
		{
			if (IsDead)
			{
				return;
			}

			m_fsm.CurrentState.OnHit(srcActor, source, damage, isCritical);
		}

		internal void OnBufEventOnHit(FightBuf buf, int damage)
		{
			if (IsDead)
			{
				return;
			}

			m_fsm.CurrentState.OnHitByBuf(buf, damage);
		}

		/// <summary>
		/// A dodge changes nothing on the actor; it only notifies the listener.
		/// </summary>
		internal void OnProcessEventOnDodge(FightActor srcActor, ProcessSource source)
		{
			if (IsDead)
			{
				return;
			}

			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorOnDodge(this, source);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}

		internal void OnProcessEventOnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime)
		{
			if (IsDead)
			{
				return;
			}

			m_fsm.CurrentState.OnKnockBack(srcActor, skill, distance, layDownTime);
		}

		/// <summary>
		/// An incoming buf is dropped when the actor holds the matching ignore flag, as
		/// CheckBufAttachIgonre decides.
		/// </summary>
		internal void OnProcessEventOnAttachBuf(FightActor srcActor, ActiveSkill skill, int bufId)
		{
			if (IsDead)
			{
				return;
			}

			if (CheckBufAttachIgonre(bufId))
			{
				return;
			}

			var buf = FightBufFactory.CreateFightBuf(bufId, true);
			OnAttachBuf(srcActor, skill, buf);
		}

		internal void OnBufEventOnAttachBuf(FightBuf srcBuf, int bufId)
		{
			if (IsDead)
			{
				return;
			}
			
			if (CheckBufAttachIgonre(bufId))
			{
				return;
			}

			var buf = FightBufFactory.CreateFightBuf(bufId, true);
			OnAttachBufByBuf(srcBuf, buf);
		}

		internal void OnProcessEventOnDetachBuf(FightActor srcActor, ActiveSkill skill, FightBuf buf)
		{
			if (IsDead)
			{
				return;
			}

			OnDetachBuf(srcActor, skill, buf);
		}
		
		/// <summary>
		/// The id overload detaches only the first buf with that id. It does nothing when none
		/// exists or that buf cannot be removed.
		/// </summary>
		internal void OnProcessEventOnTryDetachBuf(FightActor srcActor, ActiveSkill skill, int bufId)
		{
			if (IsDead)
			{
				return;
			}

			OnDetachBuf(srcActor, skill, bufId);
		}

		internal void OnProcessEventOnHeal(FightActor srcActor, ActiveSkill skill, int heal)
		{
			if (IsDead)
			{
				return;
			}

			OnHeal(srcActor, skill, heal);
		}

		internal void OnBufEventOnHeal(FightBuf buf, int healValue)
		{
			if (IsDead)
			{
				return;
			}

			OnHealByBuf(buf, healValue);
		}
		
		/// <summary>
		/// Sets the single deferred slot and overwrites any action still pending.
		/// </summary>
		internal void ExecuteNextTick(Action action)
		{
			m_executeActionOnNextTick = action;
		}

		/// <summary>
		/// Applies damage and handles death. IsDead is read before ModifyHP, so kill handling runs
		/// only when HP goes from alive to dead. Kill order: the killer's OnKillTarget, the
		/// battle's team bookkeeping, then the listener's death notice. Hit events and the
		/// listener's hit notice are sent only when the source is an ActiveSkill. A null srcActor
		/// still counts as a death but credits no killer.
		/// </summary>
		private void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
		{
			bool dead = IsDead;
			
			ModifyHP(-damage);
			
			var skill = source as ActiveSkill;
			if (skill != null)
			{
				if (EventOnHitBySkill != null)
				{
					EventOnHitBySkill(srcActor, skill, damage);
				}
				if (m_battle.Listener != null)
				{
					try
					{
						m_battle.Listener.OnFightActorOnHit(srcActor, this, skill, damage, isCritical);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}

			if (!dead && IsDead)
			{
				if (srcActor != null)
				{
					srcActor.OnKillTarget(this);
				}

				m_battle.OnTeamMemberBeKill(this, srcActor);

				if (m_battle.Listener != null)
				{
					try
					{
						m_battle.Listener.OnFightActorDead(this);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Same death logic as OnHit, with the kill credited to the buf's SrcActor. The listener's
		/// hit notice is sent for every buf hit, with no skill check.
		/// </summary>
		private void OnHitByBuf(FightBuf buf, int damage)
		{
			bool dead = IsDead;
			
			ModifyHP(-damage);
			
			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorOnHitByBuf(buf, damage);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}

			if (!dead && IsDead)
			{
				 if (buf.SrcActor != null)
				 {
				 	buf.SrcActor.OnKillTarget(this);
				 }
				
				 m_battle.OnTeamMemberBeKill(this, buf.SrcActor);
				
				 if (m_battle.Listener != null)
				 {
				 	try
				 	{
				 		m_battle.Listener.OnFightActorDead(this);
				 	}
				 	catch (Exception ex)
				 	{
				 		Debug.WriteLine(ex.ToString());
				 	}
				 }
			}
		}

		/// <summary>
		/// ModifyHP caps the heal at MaxHP. The listener is given the requested amount, not the HP
		/// actually gained.
		/// </summary>
		private void OnHeal(FightActor srcActor, ActiveSkill skill, int heal)
		{
			ModifyHP(heal);

			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorOnHeal(srcActor, this, skill, heal);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}

		private void OnHealByBuf(FightBuf buf, int heal)
		{
			ModifyHP(heal);

			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorOnHealByBuf(this, buf, heal);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}

		/// <summary>
		/// When the new buf replaces same-id bufs, only the first existing buf with that id is
		/// detached, and only if it can be removed. The new buf is then attached and activated at
		/// once.
		/// </summary>
		private void OnAttachBuf(FightActor srcActor, ActiveSkill skill, FightBuf buf)
		{
			if (buf.IsReplaceSameBuf)
			{
				var firstBuf = GetFirstBufByBufId(buf.BuffId);
				if (firstBuf != null)
				{
					OnDetachBuf(srcActor, skill, firstBuf);
				}
			}
			
			AttachBuf(buf, srcActor, true);

			if (Battle.Listener != null)
			{
				try
				{
					Battle.Listener.OnFightActorAttachBuf(srcActor, skill, buf);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}

		/// <summary>
		/// A buf created by another buf is credited to the creating buf's SrcActor and is reported
		/// without a skill.
		/// </summary>
		private void OnAttachBufByBuf(FightBuf srcBuf, FightBuf buf)
		{
			if (buf.IsReplaceSameBuf)
			{
				var firstBuf = GetFirstBufByBufId(buf.BuffId);
				if (firstBuf != null)
				{
					OnDetachBuf(srcBuf.SrcActor, null, firstBuf);
				}
			}
			
			AttachBuf(buf, srcBuf.SrcActor, true);

			if (Battle.Listener != null)
			{
				try
				{
					Battle.Listener.OnFightActorAttachBufByBuf(srcBuf.SrcActor, buf);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
		}
		/// <summary>
		/// The listener is told only when DetachBuf actually removed the buf.
		/// </summary>
		private void OnDetachBuf(FightActor srcActor, ActiveSkill skill, FightBuf buf)
		{
			if (DetachBuf(buf))
			{
				if (Battle.Listener != null)
				{
					try
					{
						Battle.Listener.OnFightActorDetachBuf(srcActor, skill, buf);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}
		}

		private void OnDetachBuf(FightActor srcActor, ActiveSkill skill, int bufId)
		{
			var buf = GetFirstBufByBufId(bufId);
			
			if (DetachBuf(buf))
			{
				if (Battle.Listener != null)
				{
					try
					{
						Battle.Listener.OnFightActorDetachBuf(srcActor, skill, buf);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Called by TickBufLifeTime; the return value tells the loop whether the list got shorter.
		/// </summary>
		private bool OnDetachBufByTime(FightBuf buf)
		{
			if (DetachBuf(buf))
			{
				if (Battle.Listener != null)
				{
					Battle.Listener.OnFightActorDetachBufByTime(buf);
				}
				return true;
			}

			return false;
		}

		private void OnKillTarget(FightActor deadActor)
		{
			m_killCount++;

			if (EventOnKill != null)
			{
				EventOnKill(deadActor);
			}
		}

		internal void FireEventOnFriendBeKill(FightActor srcActor, FightActor deadActor)
		{
			if (EventOnFriendBeKill != null)
			{
				EventOnFriendBeKill(srcActor, deadActor);
			}
		}

		/// <summary>
		/// A grid outside the actor's team side is ignored and the current movement stays as it is.
		/// Otherwise every earlier movement goal and the melee target are cleared, releasing the
		/// old grid, before the new BaseGridIndex is set. The new grid is occupied later by
		/// StateMove, on arrival or when within a quarter grid of it.
		/// </summary>
		private void SetMove2Grid(Vector2D gridIndex)
		{
			if (!BattleFieldDefine.IsGridInTeamSide(gridIndex, TeamId))
			{
				return;
			}

			ClearMove2Grid();
			ClearMeleeAttackTarget();
			BaseGridIndex = gridIndex;
		}

		private void ClearMove2Grid()
		{
			if (BaseGridIndex != null)
			{
				m_battle.UnoccupyGrid(this, BaseGridIndex.Value);
			}
			BaseGridIndex = null;
			DestLocation = null;
			MoveDestActor = null;
		}

		/// <summary>
		/// In battles with base-grid logic, a destination that resolves within tolerance to a grid
		/// on the actor's side becomes a grid move. Any other destination becomes a free
		/// DestLocation and releases the current base grid, so the actor holds no grid while it
		/// moves freely.
		/// </summary>
		private void SetMove2Location(Vector2D destLocation)
		{
			if (m_battle.HasBaseGridLogic())
			{
				var grid = BattleFieldDefine.GetGridIndexByLocationWithTolerance(destLocation);
				if (grid != null && BattleFieldDefine.IsGridInTeamSide(grid.Value, TeamId))
				{
					SetMove2Grid(grid.Value);
					return;
				}
			}
			
			if (BaseGridIndex != null)
			{
				m_battle.UnoccupyGrid(this, BaseGridIndex.Value);
				BaseGridIndex = null;
			}

			DestLocation = destLocation;
			MoveDestActor = null;

			ClearMeleeAttackTarget();
		}

		private void ClearMove2Location()
		{
			DestLocation = null;
		}

		/// <summary>
		/// Null or dead targets are ignored. Chasing an actor clears DestLocation but keeps
		/// BaseGridIndex.
		/// </summary>
		private void SetMove2Actor(FightActor destActor)
		{
			if (destActor == null || destActor.IsDead)
			{
				return;
			}

			DestLocation = null;
			MoveDestActor = destActor;

			ClearMeleeAttackTarget();
		}

		private void ClearMove2Actor()
		{
			MoveDestActor = null;
		}

		private void SetInterceptTarget(FightActor target)
		{
			InterceptTarget = target;
		}

		private void ClearInterceptTarget()
		{
			InterceptTarget = null;
		}

		/// <summary>
		/// Teams are compared by id only, so IsFriend is true for the actor itself.
		/// </summary>
		internal bool IsEnemy(FightActor actor)
		{
			return actor.TeamId != TeamId;
		}

		internal bool IsFriend(FightActor actor)
		{
			return actor.TeamId == TeamId;
		}

		/// <summary>
		/// Lane index from Y, computed as (Y + 3000) / GridSize with integer division and capped at
		/// 2. Example with a GridSize of 2000: Y = -3000 gives 0, Y = 0 gives 1, and Y = 5000 gives
		/// 4, which is capped to 2.
		/// </summary>
		public int GetCurrentLine()
		{
			return Math.Min(((CurrLocation.Y + 3000) / BattleFieldDefine.GridSize), 2);
		}

		public bool IsInEnemySide()
		{
			return !BattleFieldDefine.IsLocationInTeamSide(CurrLocation, TeamId);
		}

		public bool IsOnBaseGrid()
		{
			if (BaseGridIndex == null)
			{
				return false;
			}

			return IsOnGrid(BaseGridIndex.Value);
		}

		/// <summary>
		/// Requires exact equality with the grid's location; there is no tolerance.
		/// </summary>
		private bool IsOnGrid(Vector2D gridIndex)
		{
			var gridLocation = BattleFieldDefine.GridLocations[gridIndex.X, gridIndex.Y];
			if (gridLocation == CurrLocation)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The melee target takes precedence over the actor being chased.
		/// </summary>
		public FightActor GetMoveToOrAttackingTarget()
		{
			return m_meleeAttackTarget != null ? m_meleeAttackTarget : MoveDestActor;
		}

		/// <summary>
		/// A charge changes only X. A value with |X| at or beyond GridAreaXMax is not applied, and
		/// the actor keeps its previous X.
		/// </summary>
		public void OnChargeMove(int currX)
		{
			if (Math.Abs(currX) < BattleFieldDefine.GridAreaXMax)
			{
				m_currLocation.X = currX;
			}
		}

		/// <summary>
		/// Counts only living enemies whose current lane equals this actor's lane.
		/// </summary>
		public bool CheckHasEnemyOnSameLine()
		{
			var teamList = Battle.GetTeamActorList(EnemyTeamId);
			bool bResult = teamList.Exists(elem => !elem.IsDead && elem.GetCurrentLine() == GetCurrentLine());
			return bResult;
		}

		/// <summary>
		/// Returns the first teammate in list order, not the nearest, that is closer than this
		/// actor's radius plus one third of the teammate's radius (integer division). Example: two
		/// radii of 300 give 300 + 100 = 400, so a teammate collides when the squared distance is
		/// below 160000.
		/// </summary>
		protected FightActor GetCollidedFriend()
		{
			var list = Battle.GetTeamActorList(TeamId);
			foreach (var elem in list)
			{
				if (elem == this)
				{
					continue;
				}

				var radius = (CollisionRadius + elem.CollisionRadius / 3);
				if (Vector2D.DistancePow(elem.CurrLocation, CurrLocation) < radius * radius)
				{
					return elem;
				}
			}

			return null;
		}

		/// <summary>
		/// Rotates this actor around fightActor (the melee target, as the states call it) by the
		/// table angle at index angularSpeed, in both directions, and keeps the result farther from
		/// actor, the colliding friend. Coordinates are scaled by 1000 during the work, and
		/// products with the sine and cosine table entries are divided by 100000. The result is
		/// clamped to ±LocationXMax and ±LocationYMax, then scaled back with truncation toward
		/// zero.
		/// </summary>
		protected void ShiftAwayFromFriend(FightActor actor, FightActor fightActor, int angularSpeed)
		{
			int times = 1000;
			HighPrecisionVector2D temp = new HighPrecisionVector2D();
			temp.X = (this.CurrLocation.X - fightActor.CurrLocation.X) * times;
			temp.Y = (this.CurrLocation.Y - fightActor.CurrLocation.Y) * times;

			HighPrecisionVector2D temp2 = new HighPrecisionVector2D();
			temp2.X = (temp.X * Vector2D.cosValue[angularSpeed] + temp.Y * Vector2D.sinValue[angularSpeed]) / 100000;
			temp2.Y = (temp.Y * Vector2D.cosValue[angularSpeed] - temp.X * Vector2D.sinValue[angularSpeed]) / 100000;
			
			HighPrecisionVector2D temp3 = new HighPrecisionVector2D();
			temp3.X = (temp.X * Vector2D.cosValue[angularSpeed] - temp.Y * Vector2D.sinValue[angularSpeed]) / 100000;
			temp3.Y = (temp.X * Vector2D.sinValue[angularSpeed] + temp.Y * Vector2D.cosValue[angularSpeed]) / 100000;
			
			HighPrecisionVector2D pos = new HighPrecisionVector2D();
			pos.X = fightActor.CurrLocation.X * times + temp2.X;
			pos.Y = fightActor.CurrLocation.Y * times + temp2.Y;

			HighPrecisionVector2D pos2 = new HighPrecisionVector2D();
			pos2.X = fightActor.CurrLocation.X * times + temp3.X;
			pos2.Y = fightActor.CurrLocation.Y * times + temp3.Y;
			
			HighPrecisionVector2D targetPos = new HighPrecisionVector2D();
			targetPos.X = actor.CurrLocation.X * times;
			targetPos.Y = actor.CurrLocation.Y * times;
			
			var range1 = HighPrecisionVector2D.HighPrecisionDistancePow(pos,targetPos);
			var range2 = HighPrecisionVector2D.HighPrecisionDistancePow(pos2,targetPos);
			// range1 < range2 means pos is closer to the friend, so pos2 is taken; on a tie pos is
			// kept.
			var finalPos = (range1 < range2) ? pos2 : pos;

			if (finalPos.X > BattleFieldDefine.LocationXMax * times)
			{
				finalPos.X = BattleFieldDefine.LocationXMax * times;
			}
			else if (finalPos.X < -BattleFieldDefine.LocationXMax * times)
			{
				finalPos.X = -BattleFieldDefine.LocationXMax * times;
			}

			if (finalPos.Y > BattleFieldDefine.LocationYMax * times)
			{
				finalPos.Y = BattleFieldDefine.LocationYMax * times;
			}
			else if (finalPos.Y < -BattleFieldDefine.LocationYMax * times)
			{
				finalPos.Y = -BattleFieldDefine.LocationYMax * times;
			}

			CurrLocation = new Vector2D(){X = (int)(finalPos.X / times),Y = (int)(finalPos.Y / times)};
		}

		/// <summary>
		/// The invisible flag hides the actor only while it is in Idle or Move; in any other state
		/// the actor is visible.
		/// </summary>
		internal bool IsVisible()
		{
			if (m_fsm.CurrentState.StateId == StateId.Idle || m_fsm.CurrentState.StateId == StateId.Move)
			{
				if (TestFightFlag(FightFlag.FightFlag_Invisible))
				{
					return false;
				}
			}

			return true;
		}

		public ActiveSkill GetNormalActiveSkill()
		{
			return m_normalAttackSkill;
		}

		/// <summary>
		/// Each of the three skills is created only when its id is not ActiveSkillIdInvalid. The
		/// active skill gets zero range and heal multipliers.
		/// </summary>
		protected void ActiveActiveSkill()
		{
			var normalAttackSkillId = GetNormalActiveSkillId();
			if (normalAttackSkillId != ConstDefine.ActiveSkillIdInvalid)
			{
				m_normalAttackSkill = ActiveSkillFactory.CreateSkill(
					normalAttackSkillId, 
					this, 
					m_battle, 
					GetNormalMeleeAttackRangeMulti(), 
					GetNormalHealRangeMulti());
			}

			var meleeAttackSkill4ShooterId = GetMeleeActiveSkillId4Shooter();
			if (meleeAttackSkill4ShooterId != ConstDefine.ActiveSkillIdInvalid)
			{
				m_meleeAttackSkill4Shooter = 
					ActiveSkillFactory.CreateSkill(
						meleeAttackSkill4ShooterId, 
						this, 
						m_battle, 
						GetNormalMeleeAttackRangeMulti(), 
						GetNormalHealRangeMulti());
			}

			var activeSkillId = GetActiveSkillId();
			if (activeSkillId != ConstDefine.ActiveSkillIdInvalid)
			{
				m_activeSkill = ActiveSkillFactory.CreateSkill(activeSkillId, this, m_battle, 0, 0);
			}
		}

		/// <summary>
		/// Bufs from passive skills are attached inactive, with the actor itself as source;
		/// OnEnterBattle activates them.
		/// </summary>
		protected virtual void ActivePassiveSkill()
		{
			var bufIdList = GetActivedPassiveSkillIdList();
			foreach (var skillId in bufIdList)
			{
				var skill = LogicDataHelper.ConfigDataLoader.GetPassiveSkillInfo(skillId);
				foreach (var bufId in skill.BufIdList)
				{
					var buf = FightBufFactory.CreateFightBuf(bufId, false);
					AttachBuf(buf, this);
				}
			}
		}

		protected virtual void ActivePlayerBattleTeamBuff()
		{
		}

		protected virtual void DetachPlayerBattleTeamBuf()
		{
		}

		protected virtual void ActiveLinkBuf()
		{
		}

		/// <summary>
		/// Melee reach by profession: attackers and defenders use the target radius of the normal
		/// skill, shooters and healers that of the melee skill for shooters, and any other
		/// profession a fixed 1000.
		/// </summary>
		protected virtual int GetNormalMeelAttackRange()
		{
			switch (ProfessionType)
			{
				case ProfessionType.ProfessionType_Attacker:
				case ProfessionType.ProfessionType_Defender:
					return m_normalAttackSkill.TargetCtxx.GetRadius();
				case ProfessionType.ProfessionType_Shooter:
				case ProfessionType.ProfessionType_Healer:
					return m_meleeAttackSkill4Shooter.TargetCtxx.GetRadius();
				default:
					return 1000;
			}
		}

		protected virtual int GetNormalMeleeAttackRangeMulti()
		{
			return 0;
		}

		/// <summary>
		/// Only healers get a heal range multiplier. It is read through GetPropertiesById, so bufs
		/// and friends' contributions are included.
		/// </summary>
		protected virtual int GetNormalHealRangeMulti()
		{
			if (ProfessionType == ProfessionType.ProfessionType_Healer)
			{
				return GetPropertiesById(PropertiesId.PropertiesId_NormalHealRangMulti);
			}

			return 0;
		}

		/// <summary>
		/// Reach is the target's collision radius plus this actor's melee range, optionally reduced
		/// by 200, compared as squared distances. Example: radius 100 plus range 500 gives 600, so
		/// the target is in reach when the squared distance is at most 360000; with DecCheckRadius
		/// the limit is 400, that is 160000.
		/// </summary>
		protected bool IsInRangOfMeleeAttack(FightActor destActor, bool DecCheckRadius = false)
		{
			int distanceSquare = Vector2D.DistancePow(CurrLocation, destActor.CurrLocation);
			int radius = destActor.CollisionRadius + GetNormalMeelAttackRange();
			
			//近战判定字段，有时需要判定为不在近战范围内(缩小近战判定字段)
			if (DecCheckRadius)
			{
				radius -= 200;
			}
			
			if (distanceSquare <= radius * radius)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Nearest enemy within melee reach by squared distance. Only a strictly smaller distance
		/// replaces the current pick, so of two equally distant enemies the earlier in the list is
		/// kept. Returns null when no enemy qualifies.
		/// </summary>
		protected FightActor GetEnemyInRangOfMeleeAttack(bool decCheckRadius = false)
		{
			FightActor target = null;
			var distancePow = int.MaxValue;
			m_battle.GetTeamActorList(EnemyTeamId).ForEach(
				enemy =>
				{
					var currDis = Vector2D.DistancePow(CurrLocation, enemy.CurrLocation);
					if (IsInRangOfMeleeAttack(enemy, decCheckRadius) && currDis < distancePow)
					{
						distancePow = currDis;
						target = enemy;
					}
				});
			return target;
		}

		/// <summary>
		/// Picks a living enemy within melee reach that lies on the same side as the destination.
		/// vectorA points from the enemy to this actor and vectorB from the destination to this
		/// actor; a non-negative dot product means the angle between them is at most 90 degrees.
		/// The last match in list order wins, not the nearest. Example: at (0,0) heading to
		/// (1000,0), an enemy at (300,100) gives 300000 and qualifies, while one at (-300,0) gives
		/// -300000 and is skipped.
		/// </summary>
		internal FightActor GetEnemyInRangOfMeleeAttackWithMoveDirection(Vector2D destLocation)
		{
			var range = GetNormalMeelAttackRange();
			FightActor result = null;
			Battle.GetTeamActorList(EnemyTeamId).ForEach(
					elem =>
					{
						var tmp  = range + elem.CollisionRadius;
						if (!elem.IsDead && Vector2D.DistancePow(elem.CurrLocation, CurrLocation) <= tmp * tmp)
						{
							//距离之内，且和离去坐标的方向相同
							Vector2D vectorA = new Vector2D();
							vectorA.X = CurrLocation.X - elem.CurrLocation.X;
							vectorA.Y = CurrLocation.Y - elem.CurrLocation.Y;
							Vector2D vectorB = new Vector2D();
							vectorB.X = CurrLocation.X - destLocation.X;
							vectorB.Y = CurrLocation.Y - destLocation.Y;
							float result1 = vectorA.X * vectorB.X + vectorA.Y * vectorB.Y;
							if (result1 >= 0)//大于0表示方向相同
							{
								result = elem;
							}
						}
					});
			
			return result;
		}

		protected void SetNormalMeleeAttackTarget(FightActor actor)
		{
			m_meleeAttackTarget = actor;
		}

		/// <summary>
		/// Base rule: the skill is available whenever an active skill exists; the parameter is not
		/// used here.
		/// </summary>
		public virtual bool IsActiveSkillAvailable(bool onlyCheckSkillBall)
		{
			if (m_activeSkill == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Starts one of the actor's own three skills, with checks in this order. Any other skill
		/// is refused. Non-healers cannot start a ranged normal attack while blind. The normal and
		/// melee skills never interrupt a cast in progress, while the active skill cancels it. If
		/// skill.OnStart then fails, false is returned and a cancelled cast stays cancelled. On
		/// success the matching last-cast time is stamped and the cast is recorded.
		/// </summary>
		protected bool StartSkillCast(ActiveSkill skill, int direction, FightActor preferTarget = null)
		{
			if (skill != m_normalAttackSkill && skill != m_meleeAttackSkill4Shooter && skill != m_activeSkill)
			{
				return false;
			}

			if (ProfessionType != ProfessionType.ProfessionType_Healer && skill == m_normalAttackSkill && skill.IsRangeSkill && TestFightFlag(FightFlag.FightFlag_Blind))
			{
				return false;
			}
			
			if (skill == m_normalAttackSkill || skill == m_meleeAttackSkill4Shooter)
			{
				if (m_activeSkillCastiing != null)
				{
					return false;
				}
			}
			
			if (m_activeSkillCastiing != null)
			{
				CancelSkillCasting();
			}
			
			if (!skill.OnStart(direction, preferTarget))
			{
				return false;
			}

			if (skill == m_activeSkill)
			{
				m_lastActiveSkillCastTime = m_battle.CurrTime;
			}
			else
			{
				m_lastNormalActiveSkillCastTime = m_battle.CurrTime;
			}

			m_activeSkillCastiing = skill;
			// Only an active skill raises the battle-wide flag that OnCastActiveSkillCmd checks.
			if (m_activeSkillCastiing == m_activeSkill)
			{
				m_battle.IsActiveSkillCastingInCurrTick = true;
			}

			if (m_battle.Listener != null)
			{
				try
				{
					m_battle.Listener.OnFightActorSkillCast(this, skill);
				}
				catch (Exception ex)
				{
					Debug.WriteLine(ex.ToString());
				}
			}
			
			return true;
		}

		/// <summary>
		/// OnCancel is called only on a skill that has not ended, but the casting slot is always
		/// cleared.
		/// </summary>
		protected void CancelSkillCasting()
		{
			if (m_activeSkillCastiing != null)
			{
				if (!m_activeSkillCastiing.IsSkillEnd)
				{
					m_activeSkillCastiing.OnCancel();
				}

				ClearSkillCasting();
			}
		}

		protected void ClearSkillCasting()
		{
			m_activeSkillCastiing = null;
		}

		/// <summary>
		/// Returns null for professions other than the four listed; AttackingIdle then skips its
		/// melee attack.
		/// </summary>
		protected ActiveSkill GetNormalMeleeAttackSkill()
		{
			switch (ProfessionType)
			{
				case ProfessionType.ProfessionType_Attacker:
				case ProfessionType.ProfessionType_Defender:
					return m_normalAttackSkill;
				case ProfessionType.ProfessionType_Shooter:
				case ProfessionType.ProfessionType_Healer:
					return m_meleeAttackSkill4Shooter;
				default:
					return null;
			}
		}

		protected ActiveSkill GetNormalRangeAttackSkill()
		{
			if (ProfessionType == ProfessionType.ProfessionType_Shooter)
			{
				return m_normalAttackSkill;
			}

			return null;
		}

		protected ActiveSkill GetNormalHealSkill()
		{
			if (ProfessionType == ProfessionType.ProfessionType_Healer)
			{
				return m_normalAttackSkill;
			}

			return null;
		}

		protected void ClearMeleeAttackTarget()
		{
			m_meleeAttackTarget = null;
		}

		/// <summary>
		/// Faces the melee target by comparing X: +1 when the target is to the right and -1 when it
		/// is to the left. With equal X or no target, the team's default from TeamDirections is
		/// used. The skill parameter is not consulted.
		/// </summary>
		public int GetSkillDirection(ActiveSkill skill = null)
		{
			if (m_meleeAttackTarget != null)
			{
				if (m_meleeAttackTarget.CurrLocation.X > CurrLocation.X)
				{
					return +1;
				}
				if (m_meleeAttackTarget.CurrLocation.X < CurrLocation.X)
				{
					return -1;
				}

				return BattleFieldDefine.TeamDirections[TeamId];
			}

			return BattleFieldDefine.TeamDirections[TeamId];
		}

		public virtual int GetSkillPower(ActiveSkill activeSkill)
		{
			return activeSkill.ConfActiveSkillInfo.SkillPower;
		}

		/// <summary>
		/// Adds the buf to the list, then calls OnAttach. Only property-modifying bufs mark the
		/// caches dirty. With activeNow false, activation is left to a later OnActive call, as
		/// OnEnterBattle makes it.
		/// </summary>
		protected void AttachBuf(FightBuf buf, FightActor srcActor, bool activeNow = false)
		{
			if (buf.IsPropertiesModify)
			{
				m_bufDirtyFlag = true;
			}

			m_bufList.Add(buf);
			buf.OnAttach(this, Battle, srcActor);
			if (activeNow)
			{
				buf.OnActive();
			}
		}

		/// <summary>
		/// Refuses null and non-removable bufs. OnDetach runs before the list removal, and the
		/// return value is the result of List.Remove.
		/// </summary>
		protected bool DetachBuf(FightBuf buf)
		{
			if (buf == null || !buf.CanBeRemove)
			{
				return false;
			}

			if (buf.IsPropertiesModify)
			{
				m_bufDirtyFlag = true;
			}
			
			buf.OnDetach();
			return m_bufList.Remove(buf);
		}

		public FightBuf GetFirstBufByBufType(BufTemplateType bufType)
		{
			foreach (var buf in m_bufList)
			{
				if (buf.BufType == bufType)
				{
					return buf;
				}
			}

			return null;
		}

		public List<FightBuf> GetAllBufByBufType(BufTemplateType bufType)
		{
			var list = new List<FightBuf>();
			foreach (var buf in m_bufList)
			{
				if (buf.BufType == bufType)
				{
					list.Add(buf);
				}
			}

			return list;
		}

		public FightBuf GetFirstBufByBufId(int bufId)
		{
			foreach (var buf in m_bufList)
			{
				if (buf.BuffId == bufId)
				{
					return buf;
				}
			}

			return null;
		}

		/// <summary>
		/// With onlyCanBeRemove true, bufs that cannot be removed are skipped before the debuf
		/// test.
		/// </summary>
		public FightBuf GetFirstDebuf(bool onlyCanBeRemove = true)
		{
			foreach (var buf in m_bufList)
			{
				if (onlyCanBeRemove && !buf.CanBeRemove)
				{
					continue;
				}
				if (buf.IsDebuf)
				{
					return buf;
				}
			}

			return null;
		}
		
		public FightBuf GetFirstBufByFightFlag(uint fightFlagBitSet, bool onlyCanBeRemove = true)
		{
			foreach (var buf in m_bufList)
			{
				if (onlyCanBeRemove && !buf.CanBeRemove)
				{
					continue;
				}

				if (buf.TestFightFlag(fightFlagBitSet))
				{
					return buf;
				}
			}

			return null;
		}

		/// <summary>
		/// FightFlag values are 1-based bit positions: flag n maps to 1 &lt;&lt; (n - 1), so flag 3
		/// becomes 0b100. Non-removable bufs count in this overload.
		/// </summary>
		public FightBuf GetFirstBufByFightFlag(FightFlag flag)
		{
			int fightFlagBitSet = 1 << ((int) flag - 1);
			return GetFirstBufByFightFlag((uint)fightFlagBitSet, false);
		}
		
		/// <summary>
		/// The answer is cached per flag until m_bufDirtyFlag is raised. Only attaching or
		/// detaching bufs with IsPropertiesModify raises it, and handling it clears both the
		/// fight-flag cache and the property cache.
		/// </summary>
		public bool TestFightFlag(FightFlag flag)
		{
			if (m_bufDirtyFlag)
			{
				m_propertiesCacheDict.Clear();
				m_fightFlagCacheDict.Clear();
				m_bufDirtyFlag = false;
			}
			
			if (m_fightFlagCacheDict.ContainsKey(flag))
			{
				return m_fightFlagCacheDict[flag];
			}

			m_fightFlagCacheDict[flag] = (GetFirstBufByFightFlag(flag) != null);

			return m_fightFlagCacheDict[flag];
		}

		/// <summary>
		/// Tests bits 0 to 15 only, mapping bit i to flag i + 1, and returns at the first set flag
		/// the actor has. Example: bitSet 0b101 tests flags 1 and 3.
		/// </summary>
		public bool TestFightFlag(uint bitSet)
		{
			for (int i = 0; i < 16; i++)
			{
				uint temp = (uint)1 << i;
				if ((bitSet & temp) != 0)
				{
					var flag = (FightFlag)(i + 1);
					if (TestFightFlag(flag))
					{
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Returns true when the configured buf carries one of the five control flags and the actor
		/// holds the ignore flag at the same index of the parallel array.
		/// </summary>
		private bool CheckBufAttachIgonre(int bufId)
		{
			var checkFightFlag = new []
			{
				FightFlag.FightFlag_Stun,
				FightFlag.FightFlag_Blind,
				FightFlag.FightFlag_Poison,
				FightFlag.FightFlag_Slow,
				FightFlag.FightFlag_Weak,
			};

			var ignoreFlag = new []
			{
				FightFlag.FightFlag_StunIgnore,
				FightFlag.FightFlag_BlindIgnore,
				FightFlag.FightFlag_PoisonIgnore,
				FightFlag.FightFlag_SlowIgnore,
				FightFlag.FightFlag_WeakIgnore,
			};

			var confBufInfo = LogicDataHelper.ConfigDataLoader.GetBufInfo(bufId);
			var index = 0;
			foreach (var elem in checkFightFlag)
			{
				// Subtraction binds tighter than <<, so the mask is 1 << (flag - 1). The ignore
				// flag is tested only when the buf carries that control flag.
				if ((confBufInfo.FightFlags & 1 << (int) elem - 1) != 0 && TestFightFlag(ignoreFlag[index])) 
				{
					return true;
				}
				index++;
			}

			return false;
		}

		/// <summary>
		/// Returns None when called before the state machine exists.
		/// </summary>
		public StateId GetCurrentStateId() 
		{
			if (m_fsm != null && m_fsm.CurrentState != null)
			{
				return m_fsm.CurrentState.StateId;
			}
			return StateId.None;
		}

		/// <summary>
		/// Own value is the config base plus buf modifiers. It is cached only when every
		/// contributing buf reports itself stable; friends' contributions are never cached and are
		/// summed again on each call. Example: config 100, stable bufs +20 and friend auras +5
		/// return 125, with 120 cached.
		/// </summary>
		public int GetPropertiesById(PropertiesId propertiesId)
		{
			if (m_bufDirtyFlag)
			{
				m_propertiesCacheDict.Clear();
				m_fightFlagCacheDict.Clear();
				m_bufDirtyFlag = false;
			}

			if (m_propertiesCacheDict.ContainsKey(propertiesId))
			{
				return m_propertiesCacheDict[propertiesId] + GetPropertiesByIdFromAllFriend(propertiesId);
			}
			
			bool stable;
			var propertiesValue = CalcPropertiesFromAll(propertiesId, out stable);
			if (stable)
			{
				m_propertiesCacheDict[propertiesId] = propertiesValue;
			}

			return propertiesValue + GetPropertiesByIdFromAllFriend(propertiesId);
		}

		/// <summary>
		/// Adds target-dependent buf modifiers on top of the plain value; a null target gives the
		/// plain value.
		/// </summary>
		public int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor target)
		{
			if (target == null)
			{
				return GetPropertiesById(propertiesId);
			}
			
			return GetPropertiesById(propertiesId) + CalcPropertiesFromBufOnlyWithTarget(propertiesId, target); 
		}

		/// <summary>
		/// Sums contributions from every other teammate on the field and from every reinforcement
		/// of the team. Self is excluded only from the field list.
		/// </summary>
		protected virtual int GetPropertiesByIdFromAllFriend(PropertiesId propertiesId)
		{
			var value = 0;
			
			foreach (var elem in Battle.GetTeamActorList(TeamId))
			{
				if (elem != this)
				{
					value += elem.GetPropertiesByIdForFriend(propertiesId, this);
				}
			}

			foreach (var elem in Battle.GetTeamReinforcement(TeamId))
			{
				value += elem.GetPropertiesByIdForFriend(propertiesId, this);
			}

			return value;
		}

		public void ForEachBufByBufType(BufTemplateType bufType, Action<FightBuf> action)
		{
			foreach (var buf in m_bufList)
			{
				if (buf.BufType == bufType)
				{
					action(buf);
				}
			}
		}

		/// <summary>
		/// Only FriendPropertiesModify bufs contribute; each is asked for the value it grants
		/// friendActor.
		/// </summary>
		private int GetPropertiesByIdForFriend(PropertiesId propertiesId, FightActor friendActor)
		{
			var propertiesValue = 0;

			ForEachBufByBufType(
				BufTemplateType.BufTemplateType_FriendPropertiesModify,
				(targetBuf) =>
				{
					var buf = targetBuf as FightBufFriendPropertiesModify;
					if (buf != null)
					{
						propertiesValue += buf.GetPropertiesByIdForFriend(propertiesId, friendActor);
					}
				});
			return propertiesValue;
		}

		/// <summary>
		/// stable comes from the buf part alone, since the config part takes no part in it.
		/// </summary>
		protected virtual int CalcPropertiesFromAll(PropertiesId propertiesId, out bool stable)
		{
			return CalcPropertiesFromConf(propertiesId) + CalcPropertiesFromBuf(propertiesId, out stable);
		}

		/// <summary>
		/// stable turns false if any property-modifying buf reports an unstable value, which keeps
		/// the sum out of the cache.
		/// </summary>
		protected int CalcPropertiesFromBuf(PropertiesId propertiesId, out bool stable)
		{
			var val = 0;
			stable = true;
			foreach (var buf in m_bufList)
			{
				if (buf.IsPropertiesModify)
				{
					bool isStable;
					val += buf.GetPropertiesById(propertiesId, out isStable);
					if (!isStable)
					{
						stable = false;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Only the two target-dependent buf types contribute; all others are skipped.
		/// </summary>
		protected int CalcPropertiesFromBufOnlyWithTarget(PropertiesId propertiesId, FightActor target)
		{
			var val = 0;
			foreach (var buf in m_bufList)
			{
				switch (buf.BufType)
				{
					case BufTemplateType.BufTemplateType_PropertiesModifyByTargetFightFlag:
						val += buf.GetPropertiesByIdWithTarget(propertiesId, target);
						break;
					case BufTemplateType.BufTemplateType_PropertiesModifyByTargetSex:
						val += buf.GetPropertiesByIdWithTarget(propertiesId, target);
						break;
					default:
						break;
				}
			}

			return val;
		}

		protected virtual int CalcPropertiesFromConf(PropertiesId propertiesId)
		{
			return 0;
		}

		/// <summary>
		/// Max HP from base HP and its priority, multiplier and additive properties through
		/// Formula. Each property read includes bufs and friends.
		/// </summary>
		protected int CalcHPMaxFinal()
		{
			return Formula.CalcHPMaxFinal(
					GetPropertiesById(PropertiesId.PropertiesId_HP),
					GetPropertiesById(PropertiesId.PropertiesId_HPPriorityMulti),
					GetPropertiesById(PropertiesId.PropertiesId_HPMulti),
					GetPropertiesById(PropertiesId.PropertiesId_HPAdd),
					GetPropertiesById(PropertiesId.PropertiesId_HPAccompanyAdd));
		}

		/// <summary>
		/// Speed from the configured initial move speed and two multiplier properties. StateMove
		/// computes it again on every tick.
		/// </summary>
		internal virtual int CalcSpeedFinal()
		{
			return Formula.CalcSpeedFinal(
					LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_InitMoveSpeedUnitPerS).Value,
					GetPropertiesById(PropertiesId.PropertiesId_MoveSpeedMultiInit),
					GetPropertiesById(PropertiesId.PropertiesId_MoveSpeedMulti));
		}

		internal int CalcAttackFinal()
		{
			return Formula.CalcAttackFinal(
					GetPropertiesById(PropertiesId.PropertiesId_Attack),
					GetPropertiesById(PropertiesId.PropertiesId_AttackPriorityMulti),
					GetPropertiesById(PropertiesId.PropertiesId_AttackMulti),
					GetPropertiesById(PropertiesId.PropertiesId_AttackAdd),
					GetPropertiesById(PropertiesId.PropertiesId_AttackAccompanyAdd));
		}

		/// <summary>
		/// Only AttackMulti and AttackAdd take target-dependent bufs into account; the other inputs
		/// match CalcAttackFinal.
		/// </summary>
		internal int CalcAttackFinalWithTarget(FightActor destActor)
		{
			return Formula.CalcAttackFinal(
				GetPropertiesById(PropertiesId.PropertiesId_Attack),
				GetPropertiesById(PropertiesId.PropertiesId_AttackPriorityMulti),
				GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_AttackMulti, destActor),
				GetPropertiesByIdWithTarget(PropertiesId.PropertiesId_AttackAdd, destActor),
				GetPropertiesById(PropertiesId.PropertiesId_AttackAccompanyAdd));
		}
		
		public int CalcDefendFinal()
		{
			return Formula.CalcDefendFinal(
					GetPropertiesById(PropertiesId.PropertiesId_Defend),
					GetPropertiesById(PropertiesId.PropertiesId_DefendPriorityMulti),
					GetPropertiesById(PropertiesId.PropertiesId_DefendMulti),
					GetPropertiesById(PropertiesId.PropertiesId_DefendAdd));
		}

		/// <summary>
		/// Clamps HP into [0, MaxHP]. Example with CurrHP 30 and MaxHP 100: -50 gives -20, stored
		/// as 0; +90 gives 120, stored as 100.
		/// </summary>
		protected void ModifyHP(int value)
		{
			int tHP = CurrHP + value;
			if (tHP < 0)
			{
				CurrHP = 0;
			}
			else if (tHP > MaxHP)
			{
				CurrHP = MaxHP;
			}
			else
			{
				CurrHP = tHP;
			}
		}

		#region Properties
 
		/// <summary>
		/// Starts true, so the first lookup clears the caches before reading them.
		/// </summary>
		protected bool m_bufDirtyFlag = true;
		protected Dictionary<PropertiesId, int> m_propertiesCacheDict = new Dictionary<PropertiesId, int>();
		protected Dictionary<FightFlag, bool> m_fightFlagCacheDict = new Dictionary<FightFlag, bool>();

		protected List<FightBuf> m_bufList = new List<FightBuf>();
		
		public virtual string Name { get { return null; } }
		public abstract ProfessionType ProfessionType { get; }
		public abstract string AnimationName { get; }
		public ushort ActorId { get; private set; }
		public int TeamId { get; private set; }
		/// <summary>
		/// Two-team arithmetic: team 0 gets 1 and team 1 gets 0.
		/// </summary>
		public int EnemyTeamId { get { return (TeamId + 1) % 2; } }
		public BattleBase Battle { get { return m_battle; } }
		
		public FightActorAIBase AI { get { return m_actorAI; } }
		/// <summary>
		/// Death is derived from HP alone; the event entry points reject hits, heals and bufs for
		/// actors at 0 HP.
		/// </summary>
		public bool IsDead { get { return CurrHP <= 0; } }
		internal bool IsInReinforcement { get; private set; }
		internal FightActor InterceptTarget { get; private set; }
		/// <summary>
		/// Vector2D is a struct, since it is used as Vector2D?, so this getter returns a copy.
		/// OnChargeMove writes to the field directly to change X alone.
		/// </summary>
		public Vector2D CurrLocation { get { return m_currLocation; } protected set { m_currLocation = value; } }

		public Vector2D? DestLocation { get; set; }
		public Vector2D? BaseGridIndex { get; set; }
		public FightActor MoveDestActor { get; set; }
		public virtual int CollisionRadius { get { return 0; } }
		public virtual int SelectCollisionRadius { get { return 0; } }
		public Vector2D? ReserveChangeLineGrid { get; set; }
		public int MaxHP { get; protected set; }
		public int CurrHP { get; protected set; }
		/// <summary>
		/// Integer percentage, truncated: 37 of 120 HP gives 30.
		/// </summary>
		public int CurrHPPercent { get { return CurrHP * 100 / MaxHP; } }
		public int KillCount { get { return m_killCount; } }
		public ActiveSkill ActiveSkill { get { return m_activeSkill; } }

		#endregion

		#region Activ Skill ID

		public abstract int GetNormalActiveSkillId();
		protected abstract int GetMeleeActiveSkillId4Shooter();
		protected abstract int GetActiveSkillId();
		protected abstract List<int> GetActivedPassiveSkillIdList();

		#endregion

		#region Attack CD

		/// <summary>
		/// Cooldown in battle time between normal attacks, added to
		/// m_lastNormalActiveSkillCastTime.
		/// </summary>
		protected abstract int CalcNormalAttackCD();

		#endregion

		#region Heal CD

		protected abstract int CalcNormalHealCD();

		#endregion

		#region AI

		/// <summary>
		/// Hook set used by the states. A bool hook returns true when the AI has taken over this
		/// tick, which makes the state stop its own handling. The defaults decline every hook,
		/// allow attacking while moving, target only enemies in the move direction, and shift away
		/// from colliding friends.
		/// </summary>
		public abstract class FightActorAIBase
		{
			protected FightActor m_ownerFightActor;
			protected ConfAIInfo m_confAIInfo;

			internal FightActorAIBase(FightActor actor, ConfAIInfo aiInfo)
			{
				m_ownerFightActor = actor;
				m_confAIInfo = aiInfo;
			}

			internal virtual void OnEnterBattle()
			{ }

			internal virtual bool OnIdle() 
			{
				return false;
			}

			internal virtual void OnLeaveIdle()
			{
			}

			internal virtual bool OnMoving()
			{
				return false;
			}

			internal virtual bool OnAttackingIdle()
			{
				return false;
			}

			internal virtual bool OnIdleReturn2BaseGrid()
			{
				return false;
			}

			internal virtual bool OnAttackingIdleMeleeAttackTargetWithinMeleeRange(FightActor target)
			{
				return false;
			}

			internal virtual bool OnAttackingIdleMeleeAttackTargetOutOfMeleeRange()
			{
				return false;
			}

			internal virtual bool OnMovingNeedRefindBaseGrid()
			{
				return false;
			}

			internal virtual void OnEnterKnockBackState()
			{
			}
			
			internal virtual void OnEnterProcessCharge()
			{
			}

			internal virtual bool EnableAttackWhenMoving()
			{
				return true;
			}

			internal virtual bool IsMoveAsPossible()
			{
				return true;
			}

			internal virtual bool NeedShiftOnCollidedWithFriend()
			{
				return true;
			}

			protected int CurrTime
			{
				get { return m_ownerFightActor.Battle.CurrTime; }
			}
		}

		/// <summary>
		/// Card AI that reads IsAutoFight from the battle as a PveBattle.
		/// </summary>
		internal class FightActorAICardDefault : FightActorAIBase
		{
			internal FightActorAICardDefault(FightActor actor, ConfAIInfo confAIInfo)
				: base(actor, confAIInfo)
			{ 
			}

			/// <summary>
			/// Called by Idle when the actor is away from its base grid. An enemy in guard range is
			/// attacked instead, and true is returned. Otherwise, on the enemy side, the first call
			/// stamps a start time and true is returned until the configured delay has passed (1000
			/// when the constant is absent), which keeps the actor idle. Example: stamp 5000 and
			/// delay 1000 give true through 5999; at 6000 the stamp resets and false lets Idle
			/// enter Move.
			/// </summary>
			internal override bool OnIdleReturn2BaseGrid()
			{
				FightActor attackTarget = null;
				
				//遇敌
				var battle = m_ownerFightActor.Battle as PveBattle;
				// Manual play: left of the configured border X the large guard radius is used with
				// true, otherwise the normal radius with false. Auto fight uses
				// GetGuardRadiusForAutoFight, limited to the X range in
				// m_autoFightEnemyLocationXRange.
				if (!battle.IsAutoFight)
				{
					var borderX = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuardRangeChangeLineX).Value;
					if (m_ownerFightActor.CurrLocation.X < borderX)
					{
						attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadiusBig).Value,
						m_ownerFightActor.EnemyTeamId, true);
					}
					else
					{
						attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value,
						m_ownerFightActor.EnemyTeamId, false);
					}
				}
				else
				{
					//自动战斗
					attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, GetGuardRadiusForAutoFight(), 
						m_ownerFightActor.EnemyTeamId, m_autoFightEnemyLocationXRange.X, m_autoFightEnemyLocationXRange.Y);
				}

				if (attackTarget != null)
				{
					m_ownerFightActor.OnAttack2ActorCmd(attackTarget);
					return true;
				}

				//没有遇敌，检测此角色是否在敌方半场
				if (m_ownerFightActor.IsInEnemySide())
				{
					// 0 means no wait has started.
					if (m_returnToBaseGridFromEnemySideStartTime == 0)
					{
						m_returnToBaseGridFromEnemySideStartTime = m_ownerFightActor.Battle.CurrTime;
					}

					var time = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PveReturnToBaseGridFromEnemySideDelay);
					if (m_returnToBaseGridFromEnemySideStartTime + ((time == null) ? 1000 : time.Value) > m_ownerFightActor.Battle.CurrTime)
					{
						return true;
					}
					
					m_returnToBaseGridFromEnemySideStartTime = 0;
				}
				
				return false;
			}

			/// <summary>
			/// Attacks the first enemy in guard range. Failing that, an actor with no base grid is
			/// sent to a random empty grid, and true is returned even when no grid was free.
			/// </summary>
			internal override bool OnIdle()
			{
				FightActor attackTarget = null;
				
				//遇敌
				var battle = m_ownerFightActor.Battle as PveBattle;
				// Same guard search as OnIdleReturn2BaseGrid.
				if (!battle.IsAutoFight)
				{
					var borderX = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_GuardRangeChangeLineX).Value;
					if (m_ownerFightActor.CurrLocation.X < borderX)
					{
						attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadiusBig).Value,
						m_ownerFightActor.EnemyTeamId, true);
					}
					else
					{
						attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value,
						m_ownerFightActor.EnemyTeamId, false);
					}
				}
				else
				{
					//自动战斗
					attackTarget = m_ownerFightActor.Battle.GetFirstActorInRadius(
						m_ownerFightActor.CurrLocation, GetGuardRadiusForAutoFight(), 
						m_ownerFightActor.EnemyTeamId, m_autoFightEnemyLocationXRange.X, m_autoFightEnemyLocationXRange.Y);
				}

				if (attackTarget != null)
				{
					m_ownerFightActor.OnAttack2ActorCmd(attackTarget);
					return true;
				}

				//保持在基准格子
				if (m_ownerFightActor.BaseGridIndex == null)
				{
					var emptyGridIndex = m_ownerFightActor.Battle.GetRandomEmptyGrid(m_ownerFightActor);
					if (emptyGridIndex != null)
					{
						m_ownerFightActor.OnMove2GridCmd(emptyGridIndex.Value);
					}
					return true;
				}

				return false;
			}

			/// <summary>
			/// Idle uses this as a veto. In auto fight, an enemy already within melee reach is
			/// refused when its X lies outside the auto-fight X range; manual play never refuses.
			/// </summary>
			internal override bool OnAttackingIdleMeleeAttackTargetWithinMeleeRange(FightActor target)
			{
				var battle = m_ownerFightActor.Battle as PveBattle;
				if (battle.IsAutoFight)
				{
					//在自动战斗中，目标超出检测范围跳出战斗
					if (target.CurrLocation.X < m_autoFightEnemyLocationXRange.X
					    || target.CurrLocation.X > m_autoFightEnemyLocationXRange.Y)
					{
						return true;
					}
					return false;
				}
				
				return false;
			}

			/// <summary>
			/// Leaving Idle resets the enemy-side wait, so the next visit starts a new delay.
			/// </summary>
			internal override void OnLeaveIdle()
			{
				m_returnToBaseGridFromEnemySideStartTime = 0;
			}

			protected virtual int GetGuardRadiusForAutoFight()
			{
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadiusAutoFight).Value;
			}

			protected int m_returnToBaseGridFromEnemySideStartTime;

			/// <summary>
			/// Holds an X range, not a point: X is the left bound (-GridAreaXMax plus the
			/// configured offset) and Y the right bound (GridAreaXMax).
			/// </summary>
			protected Vector2D m_autoFightEnemyLocationXRange = new Vector2D(
				-BattleFieldDefine.GridAreaXMax + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_AutoFightCheckEnemyLocationBorderOffset).Value,
				BattleFieldDefine.GridAreaXMax);
		}

		internal class FightActorAICardHealer : FightActorAICardDefault
		{
			internal FightActorAICardHealer(FightActor actor, ConfAIInfo aiInfo)
				: base(actor, aiInfo)
			{ }

			/// <summary>
			/// On its base grid, a healer casts its normal skill, the heal, whenever the heal
			/// cooldown has elapsed. Off the grid it runs the default guard and grid logic, but the
			/// result of base.OnIdle is not passed on and false is returned.
			/// </summary>
			internal override bool OnIdle()
			{
				if (m_ownerFightActor.BaseGridIndex != null && m_ownerFightActor.IsOnBaseGrid())
				{
					if (m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Healer)
					{
						if (m_ownerFightActor.m_normalAttackSkill != null
						    && m_ownerFightActor.m_lastNormalActiveSkillCastTime + m_ownerFightActor.CalcNormalHealCD() <= CurrTime)
						{
							m_ownerFightActor.OnCastNormalActiveSkillCmd();
							return true;
						}
					}
				}
				else
				{
					base.OnIdle();
				}

				return false;
			}

			protected override int GetGuardRadiusForAutoFight()
			{
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value;
			}
		}

		internal class FightActorAICardShooter : FightActorAICardDefault
		{
			internal FightActorAICardShooter(FightActor actor, ConfAIInfo confAIInfo) 
				: base(actor, confAIInfo)
			{ }

			/// <summary>
			/// On its base grid a blind shooter does nothing. A target within the auto-fight X
			/// range is shot when the cooldown allows. Without such a target and with no enemy in
			/// its lane, the shooter waits a random delay and then, if NeedChangeLineForSearchEnemy
			/// holds, reserves a nearby grid with an enemy and moves there.
			/// </summary>
			internal override bool OnIdle()
			{
				if (m_ownerFightActor.BaseGridIndex != null && m_ownerFightActor.IsOnBaseGrid())
				{
					if (m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Shooter)
					{
						if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Blind))
						{
							return false;
						}

						if (m_ownerFightActor.m_normalAttackSkill != null
						    && m_ownerFightActor.m_normalAttackSkill.TargetCtxx.CheckHasTarget(true, m_autoFightEnemyLocationXRange))
						{
							if (m_ownerFightActor.m_lastNormalActiveSkillCastTime + m_ownerFightActor.CalcNormalAttackCD() <= CurrTime)
							{
								m_ownerFightActor.OnCastNormalActiveSkillCmd();
								return true;
							}
						}
						else
						{
							// lastProcessTime detects back-to-back calls. The countdown advances
							// only when the previous call was exactly one frame earlier; any gap
							// draws a new delay. Example: with a 50 frame time, a delay of 2000
							// needs 40 uninterrupted idle frames to reach 0.
							var lastProcessTime = m_lastEnterChangeLineProcessTime;
							m_lastEnterChangeLineProcessTime = m_ownerFightActor.Battle.CurrTime;

							if (!m_ownerFightActor.CheckHasEnemyOnSameLine())
							{
								if (m_nextChangeLineReleaseTime <= 0)
								{
									// int.MinValue marks that no delay has been drawn yet; the
									// first qualifying call only draws one.
									if (m_nextChangeLineReleaseTime == int.MinValue)
									{
										CalcNextChangeLineReleaseTime();
									}
									else
									{
										var card = m_ownerFightActor as CardFightActor;
										if (card.NeedChangeLineForSearchEnemy)
										{
											// Any earlier reservation is released before the
											// search. When no grid is found, the delay stays at or
											// below 0, so the search repeats on the next call.
											m_ownerFightActor.Battle.ClearReserveGridByShooter(m_ownerFightActor);
											var newGridIndex =
												m_ownerFightActor.Battle.GetNearByGridHasEnemyForShooter(m_ownerFightActor);
											if (newGridIndex != null)
											{
												m_ownerFightActor.Battle.SetReserveGridByShooter(newGridIndex.Value, m_ownerFightActor);
												m_ownerFightActor.OnMove2GridCmd(newGridIndex.Value);
												CalcNextChangeLineReleaseTime();
											}
										}
									}
								}
								else
								{
									if (m_ownerFightActor.Battle.CurrTime - lastProcessTime == m_ownerFightActor.Battle.MsFrameTime)
									{
										m_nextChangeLineReleaseTime -= m_ownerFightActor.Battle.MsFrameTime;
									}
									else
									{
										CalcNextChangeLineReleaseTime();
									}
								}
							}
						}
					}
				}
				else
				{
					base.OnIdle();
				}

				return false;
			}

			protected override int GetGuardRadiusForAutoFight()
			{
				return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MeleeCardFightActorGuardRadius).Value;
			}

			/// <summary>
			/// Uniform over [minCD, maxCD] inclusive, since Next(max - min + 1) yields 0 to max -
			/// min. Example: 2000 and 4000 give a value from 2000 to 4000.
			/// </summary>
			private void CalcNextChangeLineReleaseTime()
			{
				var minCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MinShooterChangeLineCDForPveBattle).Value;
				var maxCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MaxShooterChangeLineCDForPveBattle).Value;
				
				m_nextChangeLineReleaseTime = m_ownerFightActor.Battle.Random.Next(maxCD - minCD + 1) + minCD;
			}

			private int  m_nextChangeLineReleaseTime = int.MinValue;
			private int m_lastEnterChangeLineProcessTime = int.MinValue;
		}

		/// <summary>
		/// Monster AI that marches along X to PlayerLostZoneX, keeping its Y. It fights only
		/// enemies that come within reach and casts its active skill on a timer.
		/// </summary>
		internal class FightActorAIMonserForward : FightActorAIBase
		{
			protected MonsterFightActor m_monster;
			protected int m_lastActiveSkillCastTime;
			protected int m_ActiveSkillCD;
			protected int m_FirstActiveSkillCD;
			protected int m_nextTickActiveSkillTime;

			/// <summary>
			/// The first active-skill check waits FirstActiveSkillCD from creation.
			/// m_lastActiveSkillCastTime starts at 0, so the first cast also needs CurrTime to
			/// reach ActiveSkillCD. The actor must be a MonsterFightActor, because ConfMonsterInfo
			/// is read at once.
			/// </summary>
			internal FightActorAIMonserForward(FightActor actor, ConfAIInfo confAIInfo)
				: base(actor, confAIInfo)
			{
				m_monster = actor as MonsterFightActor;
				m_lastActiveSkillCastTime = 0;
				m_ActiveSkillCD = m_monster.ConfMonsterInfo.ActiveSkillCD;
				m_FirstActiveSkillCD = m_monster.ConfMonsterInfo.FirstActiveSkillCD;
				m_nextTickActiveSkillTime = CurrTime + m_FirstActiveSkillCD;
			}

			internal override void OnEnterBattle()
			{
				// Vector2D is a value type, so only the copy's X changes and the actor's position
				// is untouched until it moves.
				var destLocation = m_ownerFightActor.CurrLocation;
				destLocation.X = BattleFieldDefine.PlayerLostZoneX;
				m_ownerFightActor.OnMove2LocationCmd(destLocation);
			}

			internal override bool OnIdle()
			{
				var destLocation = m_ownerFightActor.CurrLocation;
				destLocation.X = BattleFieldDefine.PlayerLostZoneX;
				m_ownerFightActor.OnMove2LocationCmd(destLocation);
				return true;
			}

			internal override bool OnMoving()
			{
				return TickActiveSkillCast();
			}

			internal override bool OnAttackingIdle()
			{
				return TickActiveSkillCast();
			}

			internal override bool OnAttackingIdleMeleeAttackTargetOutOfMeleeRange()
			{
				var destLocation = m_ownerFightActor.CurrLocation;
				destLocation.X = BattleFieldDefine.PlayerLostZoneX;
				m_ownerFightActor.OnMove2LocationCmd(destLocation);
				m_ownerFightActor.ClearMeleeAttackTarget();
				return true;
			}

			/// <summary>
			/// Once due, a check runs at most every 1000 time units, because each check moves the
			/// next one 1000 later. It casts only when the cooldown since the last cast has passed
			/// and the skill finds a target. Example: FirstActiveSkillCD 3000 and ActiveSkillCD
			/// 5000 from time 0 give checks at 3000 and 4000 that fail the cooldown; the check at
			/// 5000 casts if a target exists.
			/// </summary>
			protected virtual bool TickActiveSkillCast()
			{
				if (m_monster != null && m_monster.m_activeSkill != null)
				{
					if (m_nextTickActiveSkillTime <= CurrTime)
					{
						m_nextTickActiveSkillTime = CurrTime + 1000;
						if (m_lastActiveSkillCastTime + m_ActiveSkillCD <= CurrTime)
						{
							if (m_monster.m_activeSkill.TargetCtxx.CheckHasTarget(true))
							{
								m_ownerFightActor.OnCastActiveSkillCmd();
								m_lastActiveSkillCastTime = CurrTime;
								return true;
							}
						}
					}
				}
				return false;
			}

			/// <summary>
			/// false makes StateMove pick the nearest enemy within reach rather than one in the
			/// move direction.
			/// </summary>
			internal override bool IsMoveAsPossible()
			{
				return false;
			}
		}

		/// <summary>
		/// Monster that first holds a grid in a configured column of its lane for StayTime,
		/// attacking from there, and then marches like the forward monster.
		/// </summary>
		internal class FightActorAIMonserShooter : FightActorAIMonserForward
		{
			protected int m_time2Forward;
			protected int m_stayColumm;
			protected Vector2D m_destGridIndex;

			internal FightActorAIMonserShooter(FightActor actor, ConfAIInfo confAIInfo)
				: base(actor, confAIInfo)
			{ }

			/// <summary>
			/// The wait deadline and the destination grid are fixed on entering battle; the grid
			/// uses the lane from GetCurrentLine.
			/// </summary>
			internal override void OnEnterBattle()
			{
				m_stayColumm = m_confAIInfo.StayColumm;
				m_time2Forward = CurrTime + m_confAIInfo.StayTime;
				var currentLine = m_ownerFightActor.GetCurrentLine();
				m_destGridIndex = BattleFieldDefine.TransformTeamLocalGrid2Global(1, m_stayColumm, currentLine);
				
				m_ownerFightActor.OnMove2GridCmd(m_destGridIndex);
			}

			/// <summary>
			/// Before the deadline: active skill first, then a normal shot for shooters that are
			/// not blind, when a target exists and the cooldown has elapsed. After the deadline:
			/// march to PlayerLostZoneX.
			/// </summary>
			internal override bool OnIdle()
			{
				if (!StartMoveForward)
				{
					if (TickActiveSkillCast())
					{
						return true;
					}

					if (m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Shooter)
					{
						if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Blind))
						{
							return false;
						}

						if (m_ownerFightActor.m_normalAttackSkill != null)
						{
							if (m_ownerFightActor.m_normalAttackSkill.TargetCtxx.CheckHasTarget(false))
							{
								if (m_ownerFightActor.m_lastNormalActiveSkillCastTime + m_ownerFightActor.CalcNormalAttackCD() <= CurrTime)
								{
									m_ownerFightActor.OnCastNormalActiveSkillCmd();
									return true;
								}
							}
						}
					}
				}
				else
				{
					var destLocation = m_ownerFightActor.CurrLocation;
					destLocation.X = BattleFieldDefine.PlayerLostZoneX;
					m_ownerFightActor.OnMove2LocationCmd(destLocation);
					return true;
				}

				return false;
			}

			/// <summary>
			/// While holding, moving does not trigger active skills.
			/// </summary>
			internal override bool OnMoving()
			{
				if (!StartMoveForward)
				{
					return false;
				}
				return TickActiveSkillCast();
			}

			internal override bool OnAttackingIdle()
			{
				if (TickActiveSkillCast())
				{
					return true;
				}

				return false;
			}

			/// <summary>
			/// While holding, an enemy that leaves reach sends the actor back to Idle and the
			/// target is dropped. Once marching, the march resumes, and SetMove2Location clears the
			/// melee target.
			/// </summary>
			internal override bool OnAttackingIdleMeleeAttackTargetOutOfMeleeRange()
			{
				if (!StartMoveForward)
				{
					m_ownerFightActor.m_fsm.GotoState(StateId.Idle);
					m_ownerFightActor.ClearMeleeAttackTarget();
					return true;
				}
				
				var destLocation = m_ownerFightActor.CurrLocation;
				destLocation.X = BattleFieldDefine.PlayerLostZoneX;
				m_ownerFightActor.OnMove2LocationCmd(destLocation);
				return true;
			}

			/// <summary>
			/// Replaces the default handling in StateMove when a friend holds the grid: only empty
			/// grids in the same lane are considered. Returning false lets StateMove try
			/// GetNearByEmptyGrid.
			/// </summary>
			internal override bool OnMovingNeedRefindBaseGrid()
			{
				//当前格子被占据，重新寻找空格子
				var emptyGridIndex = m_ownerFightActor.Battle.GetNearByEmptyGridInSameLine(m_ownerFightActor);
				if (emptyGridIndex != null)
				{
					m_ownerFightActor.OnMove2GridCmd(emptyGridIndex.Value);
					return true;
				}

				return false;
			}

			/// <summary>
			/// A deadline of 0 makes StartMoveForward true at any non-negative battle time.
			/// </summary>
			protected void ForceStartMoveForward()
			{
				m_time2Forward = 0;
			}

			protected bool StartMoveForward
			{
				get { return m_ownerFightActor.Battle.CurrTime >= m_time2Forward; }
			}
		}

		/// <summary>
		/// Healer monster: while holding, it heals on cooldown and starts marching early once
		/// IsLastStand reports true.
		/// </summary>
		internal class FightActorAIMonserHealer : FightActorAIMonserShooter
		{
			internal FightActorAIMonserHealer(FightActor actor, ConfAIInfo confAIInfo)
				: base(actor, confAIInfo)
			{ }

			internal override bool OnIdle()
			{
				if (!StartMoveForward)
				{
					if (TickActiveSkillCast())
					{
						return true;
					}

					//普通攻击技能等于治疗技能
					if (m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Healer)
					{
						if (m_ownerFightActor.m_normalAttackSkill != null
						    && m_ownerFightActor.m_lastNormalActiveSkillCastTime + m_ownerFightActor.CalcNormalHealCD() <= CurrTime)
						{
							m_ownerFightActor.OnCastNormalActiveSkillCmd();
							return true;
						}
					}
					
					var monsterActor = m_ownerFightActor as MonsterFightActor;
					if (monsterActor != null)
					{
						if (monsterActor.IsLastStand())
						{
							ForceStartMoveForward();
						}
					}
				}
				else
				{
					var destLocation = m_ownerFightActor.CurrLocation;
					destLocation.X = BattleFieldDefine.PlayerLostZoneX;
					m_ownerFightActor.OnMove2LocationCmd(destLocation);
					return true;
				}

				return false;
			}
		}

		#endregion

		#region FightActorState

		/// <summary>
		/// Base of the reused state objects. Every event handler is abstract, so each state handles
		/// each event explicitly; OnEnter and OnLeave only notify the listener.
		/// </summary>
		public abstract class FightActorState
		{
			internal FightActorState(FightActorFsm fsm, FightActor actor, BattleBase battle)
			{
				m_fsm = fsm;
				m_ownerFightActor = actor;
				m_battle = battle;
			}

			internal virtual void OnEnter()
			{
				if (m_battle.Listener != null)
				{
					try
					{
						m_battle.Listener.OnFightActorStateEnter(m_ownerFightActor, this.StateId);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}

			internal virtual void OnLeave()
			{
				if (m_battle.Listener != null)
				{
					try
					{
						m_battle.Listener.OnFightActorStateLeave(m_ownerFightActor, this.StateId);
					}
					catch (Exception ex)
					{
						Debug.WriteLine(ex.ToString());
					}
				}
			}

			internal abstract void OnTick(int detalTime);
			
			internal abstract void OnMove2GridCmd(Vector2D gridIndex);

			internal abstract void OnMove2LocationCmd(Vector2D location);

			internal abstract void OnAttack2ActorCmd(FightActor destActor);

			internal abstract void OnCastActiveSkillCmd();

			internal abstract void OnCastNormalActiveSkillCmd();

			internal abstract void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical);

			internal abstract void OnHitByBuf(FightBuf buf, int damage);

			internal abstract void OnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime);

			/// <summary>
			/// Throws StateOverlapException when this state is not the current one.
			/// </summary>
			protected void CheckInState()
			{
				if (m_fsm.CurrentState != this)
				{
					throw new StateOverlapException(string.Empty, this.StateId);
				}
			}

			public StateId StateId { get; protected set; }

			protected FightActorFsm m_fsm;
			protected FightActor m_ownerFightActor;
			protected BattleBase m_battle;
		}

		internal class StateNone : FightActorState
		{
			internal StateNone(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.None;
			}

			internal override void OnTick(int detalTime)
			{ }

			internal override void OnMove2GridCmd(Vector2D gridIndex)
			{ }

			internal override void OnMove2LocationCmd(Vector2D location)
			{ }

			internal override void OnAttack2ActorCmd(FightActor destActor)
			{ }

			internal override void OnCastActiveSkillCmd()
			{ }

			internal override void OnCastNormalActiveSkillCmd()
			{ }

			internal override void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
			{ }

			internal override void OnHitByBuf(FightBuf buf, int damage)
			{ }

			internal override void OnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime)
			{ }
		}

		/// <summary>
		/// Default state. AttackingIdle, Move and the unmoveable states inherit its commands and
		/// hit handling unless they override them.
		/// </summary>
		protected class StateIdle : FightActorState
		{
			internal StateIdle(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.Idle;
			}

			internal override void OnEnter()
			{
				base.OnEnter();
			}

			#region State
 
			/// <summary>
			/// Priority on each tick: stun; an existing melee target; a new enemy within melee
			/// reach that the AI does not veto; going back to a base grid the actor is not standing
			/// on, unless the AI keeps it idle; and last, the AI's own idle logic.
			/// </summary>
			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					m_fsm.GotoState(StateId.StunIdle);
					return;
				}

				if (m_ownerFightActor.m_meleeAttackTarget != null)
				{
					m_fsm.GotoState(StateId.AttackingIdle);
					return;
				}

				var meleeTarget = m_ownerFightActor.GetEnemyInRangOfMeleeAttack();
				if (meleeTarget != null && !m_ownerFightActor.m_actorAI.OnAttackingIdleMeleeAttackTargetWithinMeleeRange(meleeTarget))
				{
					m_ownerFightActor.SetNormalMeleeAttackTarget(meleeTarget);
					m_fsm.GotoState(StateId.AttackingIdle);
					return;
				}

				if (m_battle.HasBaseGridLogic())
				{
					if (m_ownerFightActor.BaseGridIndex != null
					    && BattleFieldDefine.GridLocations[m_ownerFightActor.BaseGridIndex.Value.X, m_ownerFightActor.BaseGridIndex.Value.Y] != m_ownerFightActor.CurrLocation)
					{
						if (m_ownerFightActor.m_actorAI.OnIdleReturn2BaseGrid())
						{
							return;
						}
						m_fsm.GotoState(StateId.Move);
						return;
					}
				}
				
				if (m_ownerFightActor.m_actorAI != null && m_ownerFightActor.m_actorAI.OnIdle())
				{
					return;
				}
			}

			internal override void OnLeave()
			{
				if (m_ownerFightActor.m_actorAI != null)
				{
					m_ownerFightActor.m_actorAI.OnLeaveIdle();
				}
				base.OnLeave();
			}

			#endregion
 
			#region Cmd
			
			/// <summary>
			/// From Idle, commands take effect at once: the movement goal is set, then Move is
			/// entered.
			/// </summary>
			internal override void OnMove2GridCmd(Vector2D gridIndex)
			{
				m_ownerFightActor.SetMove2Grid(gridIndex);
				m_fsm.GotoState(StateId.Move);
			}

			internal override void OnMove2LocationCmd(Vector2D location)
			{
				m_ownerFightActor.SetMove2Location(location);
				m_fsm.GotoState(StateId.Move);
			}

			internal override void OnAttack2ActorCmd(FightActor destActor)
			{
				m_ownerFightActor.SetMove2Actor(destActor);
				m_fsm.GotoState(StateId.Move);
			}

			/// <summary>
			/// When the cast fails to start, the actor stays in its current state.
			/// </summary>
			internal override void OnCastActiveSkillCmd()
			{
				if (m_ownerFightActor.m_activeSkill == null)
				{
					return;
				}

				if (m_ownerFightActor.StartSkillCast(m_ownerFightActor.m_activeSkill, m_ownerFightActor.GetSkillDirection()))
				{
					m_fsm.GotoState(StateId.CastingSkill);
					return;
				}
			}

			internal override void OnCastNormalActiveSkillCmd()
			{
				if (m_ownerFightActor.m_normalAttackSkill == null)
				{
					return;
				}

				if (m_ownerFightActor.StartSkillCast(m_ownerFightActor.m_normalAttackSkill, m_ownerFightActor.GetSkillDirection()))
				{
					m_fsm.GotoState(StateId.CastingSkill);
					return;
				}
			}

			/// <summary>
			/// Defenders take ranged normal attacks (ranged skills that are not active skills) with
			/// damage scaled by RangeDamageRecvMulti, then raise the shield if still alive. Other
			/// hits apply unchanged. HoldShield inherits this too, and there going to the same
			/// state does nothing, so the shield timer is not extended.
			/// </summary>
			internal override void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
			{
				if (m_ownerFightActor.ProfessionType == ProfessionType.ProfessionType_Defender)
				{
					var normalSkill = source as ActiveSkill;
					if (normalSkill != null && normalSkill.IsRangeSkill && !normalSkill.IsActiveSkill())
					{
						//受到的是远程普攻
						damage = Formula.CalcDamageByRangeDamageRecvMulti(damage, m_ownerFightActor.GetPropertiesById(PropertiesId.PropertiesId_RangeDamageRecvMulti));
						m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
						if (!m_ownerFightActor.IsDead)
						{
							m_fsm.GotoState(StateId.HoldShield);
						}
						return;
					}
				
					m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
				}
				else
				{
					m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
				}
			}

			internal override void OnHitByBuf(FightBuf buf, int damage)
			{
				m_ownerFightActor.OnHitByBuf(buf, damage);
			}

			/// <summary>
			/// Setup must run before GotoState, because OnEnter uses the prepared distance.
			/// </summary>
			internal override void OnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime)
			{
				var knockBackState = m_fsm.GetState(StateId.KnockBack) as StateKnockBack;
				knockBackState.Setup(distance, layDownTime);
				m_fsm.GotoState(StateId.KnockBack);
			}

			#endregion
		}

		protected class StateAttackingIdle : StateIdle
		{
			internal StateAttackingIdle(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.AttackingIdle;
			}

			/// <summary>
			/// Each tick: stun; a missing or dead target sends the actor back to Idle; a target out
			/// of reach is handled; a colliding friend triggers a nudge; a melee attack starts when
			/// the cooldown has elapsed; last comes the AI hook.
			/// </summary>
			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					m_fsm.GotoState(StateId.StunIdle);
					return;
				}

				if (m_ownerFightActor.m_meleeAttackTarget == null)
				{
					m_fsm.GotoState(StateId.Idle);
					return;
				}

				if (m_ownerFightActor.m_meleeAttackTarget.IsDead)
				{
					m_ownerFightActor.ClearMeleeAttackTarget();
					m_fsm.GotoState(StateId.Idle);
					return;
				}

				if (!m_ownerFightActor.IsInRangOfMeleeAttack(m_ownerFightActor.m_meleeAttackTarget))
				{
					if (m_ownerFightActor.MoveDestActor != null)
					{
						m_ownerFightActor.ClearMeleeAttackTarget(); //如果在移动中，立刻取消目标，否则会出现正在逐步和目标接触，却把攻击状态关闭的问题
						m_fsm.GotoState(StateId.Move);
						return;
					}

					// Otherwise the AI may take over. If it declines, the actor chases the target,
					// and SetMove2Actor clears it as melee target.
					if (m_ownerFightActor.m_actorAI != null && m_ownerFightActor.m_actorAI.OnAttackingIdleMeleeAttackTargetOutOfMeleeRange())
					{
						return;
					}
					m_ownerFightActor.SetMove2Actor(m_ownerFightActor.m_meleeAttackTarget);
					m_fsm.GotoState(StateId.Move);
					return;
				}

				//发生了move到战斗后立刻碰撞的现象，需要修改目标不在原地
				if (m_ownerFightActor.m_actorAI.NeedShiftOnCollidedWithFriend())
				{
					var collidedFightActor = m_ownerFightActor.GetCollidedFriend();
					if (collidedFightActor != null)
					{
						// Rotates around the target by table index 1, away from the colliding
						// friend.
						m_ownerFightActor.ShiftAwayFromFriend(collidedFightActor, m_ownerFightActor.m_meleeAttackTarget, 1);
					}
				}

				// Example: last cast at 4000 with cooldown 1500 allows the next attack from time
				// 5500. When StartSkillCast fails, the tick ends without calling the AI hook.
				if (m_battle.CurrTime >=
				    m_ownerFightActor.m_lastNormalActiveSkillCastTime + m_ownerFightActor.CalcNormalAttackCD())
				{
					var meleeSkill = m_ownerFightActor.GetNormalMeleeAttackSkill();
					if (meleeSkill != null)
					{
						var result = m_ownerFightActor.StartSkillCast(meleeSkill, m_ownerFightActor.GetSkillDirection(), m_ownerFightActor.m_meleeAttackTarget);
						if (result)
						{
							m_fsm.GotoState(StateId.CastingSkill);
							return;
						}
						return;
					}
				}

				if (m_ownerFightActor.m_actorAI != null && m_ownerFightActor.m_actorAI.OnAttackingIdle())
				{
					return;
				}
			}
		}

		protected class StateMove : StateIdle
		{
			internal StateMove(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.Move;
			}

			/// <summary>
			/// Goal priority: DestLocation, then MoveDestActor, then BaseGridIndex in battles with
			/// base-grid logic; with no goal the actor returns to Idle. After a destination is
			/// chosen, the actor may stop to fight an enemy within reach; otherwise it advances by
			/// CalcSpeedFinal over detalTime.
			/// </summary>
			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					m_fsm.GotoState(StateId.StunIdle);
					return;
				}

				Vector2D? destLocation = null;
			
				var pvpCardActor = m_ownerFightActor as PvpCardFightActor;
				
				if (m_ownerFightActor.DestLocation != null)
				{
					// Arrival requires exact equality with the destination.
					destLocation = m_ownerFightActor.DestLocation;

					//已经到达目的地
					if (m_ownerFightActor.CurrLocation == destLocation.Value)
					{
						if (pvpCardActor != null && pvpCardActor.IsMovingForEnterBattle)
						{
							pvpCardActor.IsMovingForEnterBattle = false;
						}
						m_ownerFightActor.ClearMove2Location();
						m_fsm.GotoState(StateId.Idle);
						return;
					}
				}
				else if (m_ownerFightActor.MoveDestActor != null)
				{
					if (m_ownerFightActor.MoveDestActor.IsDead)
					{
						m_ownerFightActor.ClearMove2Actor();
						m_fsm.GotoState(StateId.Idle);
						return;
					}
				
					//到达目的地
					if (m_ownerFightActor.IsInRangOfMeleeAttack(m_ownerFightActor.MoveDestActor))
					{
						// Within melee reach, a chased enemy becomes the melee target, while
						// reaching a chased friend just ends the move.
						if (m_ownerFightActor.IsEnemy(m_ownerFightActor.MoveDestActor))
						{
							m_ownerFightActor.SetNormalMeleeAttackTarget(m_ownerFightActor.MoveDestActor);
							m_ownerFightActor.ClearMove2Actor();
							m_fsm.GotoState(StateId.AttackingIdle);
							return;
						}
						else
						{
							m_ownerFightActor.ClearMove2Actor();
							m_fsm.GotoState(StateId.Idle);
							return;
						}
					}

					destLocation = m_ownerFightActor.MoveDestActor.CurrLocation;
				}
				else
				{
					if (m_battle.HasBaseGridLogic())
					{
						if (m_ownerFightActor.BaseGridIndex != null)
						{
							var destGridLocation = (BattleFieldDefine.GridLocations[m_ownerFightActor.BaseGridIndex.Value.X,
								m_ownerFightActor.BaseGridIndex.Value.Y]);

							if (m_ownerFightActor.CurrLocation == destGridLocation)
							{
								m_battle.OccupyGrid(m_ownerFightActor, m_ownerFightActor.BaseGridIndex.Value);
								m_fsm.GotoState(StateId.Idle);
								return;
							}
							
							//格子占据问题，和同伴格子基准重复
							var dis = Vector2D.Distance(m_ownerFightActor.CurrLocation, destGridLocation);
							// Within a quarter grid of the base grid, ownership is settled. A free
							// grid is taken, and so is a grid whose occupant is farther away or
							// dead. A living friend that is closer or equally close makes this
							// actor look elsewhere: AI first, then the nearest empty grid, else
							// Idle. A living enemy occupant that is closer is left alone, and the
							// actor keeps heading there.
							if (dis <= BattleFieldDefine.GridSize / 4)
							{
								var gridOccupiedActor = m_battle.GetFightActorOccupyGrid(
									m_ownerFightActor.BaseGridIndex.Value);
								if (gridOccupiedActor == null)
								{
									m_battle.OccupyGrid(m_ownerFightActor, m_ownerFightActor.BaseGridIndex.Value);
								}
								else if(gridOccupiedActor.ActorId != m_ownerFightActor.ActorId)
								{
									//计算基础格子的占位状态
									var currentActorDis = Vector2D.Distance(m_ownerFightActor.CurrLocation, destGridLocation);
									var gridOccupiedActorDis = Vector2D.Distance(gridOccupiedActor.CurrLocation, destGridLocation);
									if (currentActorDis < gridOccupiedActorDis)
									{
										m_battle.OccupyGrid(m_ownerFightActor, m_ownerFightActor.BaseGridIndex.Value);
									}
									else if (gridOccupiedActor.IsDead)
									{
										m_battle.OccupyGrid(m_ownerFightActor, m_ownerFightActor.BaseGridIndex.Value);
									}
									else if (m_ownerFightActor.IsFriend(gridOccupiedActor))
									{
										//当前格子被占据，重新寻找空格子
										if (m_ownerFightActor.m_actorAI != null && m_ownerFightActor.m_actorAI.OnMovingNeedRefindBaseGrid())
										{
											return;
										}

										var emptyGrid = m_battle.GetNearByEmptyGrid(m_ownerFightActor);
										if (emptyGrid != null)
										{
											m_ownerFightActor.SetMove2Grid(emptyGrid.Value);
										}
										else
										{
											m_fsm.GotoState(StateId.Idle);
											return;
										}
									}
								}
							}

							destLocation = destGridLocation;
						}
						else
						{
							m_fsm.GotoState(StateId.Idle);
							return;
						}
					}
					else
					{
						m_fsm.GotoState(StateId.Idle);
						return;
					}
				}

				// Actors walking in to enter a PvP battle neither stop to fight nor run the AI
				// moving hook.
				if ((pvpCardActor == null) || (pvpCardActor != null && !pvpCardActor.IsMovingForEnterBattle))
				{
					if (m_ownerFightActor.m_actorAI.EnableAttackWhenMoving())
					{
						FightActor target = null;
						// With IsMoveAsPossible true (the default), only enemies on the way to the
						// destination are picked; false picks the nearest enemy within reach.
						if (m_ownerFightActor.m_actorAI.IsMoveAsPossible())
						{
							target = m_ownerFightActor.GetEnemyInRangOfMeleeAttackWithMoveDirection(destLocation.Value);
						}
						else
						{
							target = m_ownerFightActor.GetEnemyInRangOfMeleeAttack();
						}
						//有攻击目标
						if (target != null)
						{
							m_ownerFightActor.SetNormalMeleeAttackTarget(target);
							m_fsm.GotoState(StateId.AttackingIdle);
							return;
						}
					}
				}
				var speed = m_ownerFightActor.CalcSpeedFinal();
				m_ownerFightActor.CurrLocation = Vector2D.Interpolate(m_ownerFightActor.m_currLocation, (Vector2D)destLocation, speed, detalTime);
				
				if ((pvpCardActor == null) || (pvpCardActor != null && !pvpCardActor.IsMovingForEnterBattle))
				{
					if (m_ownerFightActor.m_actorAI != null && m_ownerFightActor.m_actorAI.OnMoving())
					{
						return;
					}
				}
			}

			/// <summary>
			/// Normal-skill commands are ignored while moving.
			/// </summary>
			internal override void OnCastNormalActiveSkillCmd()
			{
			}
		}

		/// <summary>
		/// Base for states in which the actor cannot move. Move and attack commands are queued in
		/// one slot where the latest wins, then replayed when the state ends; leaving the state
		/// discards the queued command.
		/// </summary>
		protected abstract class UnmoveableState : StateIdle
		{
			internal UnmoveableState(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{ }

			#region Process

			internal override void OnLeave()
			{
				m_cachedInput = null;
				base.OnLeave();
			}

			#endregion

			#region Cached Input

			internal override void OnMove2GridCmd(Vector2D gridIndex)
			{
				m_cachedInput = new PlayerInputCmd
				{
					CmdType = PlayerInputCmdType.ActorMove2Grid,
					DestGridIndex = gridIndex
				};
			}

			internal override void OnMove2LocationCmd(Vector2D location)
			{
				m_cachedInput = new PlayerInputCmd
				{
					CmdType = PlayerInputCmdType.ActorMove2Location,
					DestLocation = location
				};
			}

			/// <summary>
			/// Stores the target by ActorId, so ExecuteCachedInput looks it up again and skips it
			/// if it has died.
			/// </summary>
			internal override void OnAttack2ActorCmd(FightActor destActor)
			{
				m_cachedInput = new PlayerInputCmd
				{
					CmdType = PlayerInputCmdType.ActorAttack,
					Param = destActor.ActorId
				};
			}

			internal override void OnCastNormalActiveSkillCmd()
			{ }

			/// <summary>
			/// Returns true only when a queued command switched the state. It returns false when
			/// nothing is queued, the attack target is dead or missing, or the cast fails, and
			/// callers then fall back to ReturnLastState.
			/// </summary>
			protected bool ExecuteCachedInput()
			{
				if (m_cachedInput != null)
				{
					switch (m_cachedInput.CmdType)
					{
						case PlayerInputCmdType.ActorMove2Grid:
							m_ownerFightActor.SetMove2Grid(m_cachedInput.DestGridIndex);
							m_fsm.GotoState(StateId.Move);
							return true;
						case PlayerInputCmdType.ActorMove2Location:
							m_ownerFightActor.SetMove2Location(m_cachedInput.DestLocation);
							m_fsm.GotoState(StateId.Move);
							return true;
						case PlayerInputCmdType.ActorAttack:
							var targetActor = m_battle.GetFightActorByActorId(m_cachedInput.Param);
							if (targetActor != null && !targetActor.IsDead)
							{
								m_ownerFightActor.SetMove2Actor(targetActor);
								m_fsm.GotoState(StateId.Move);
								return true;
							}
							return false;
						case PlayerInputCmdType.ActorCastSkill:
							if (m_ownerFightActor.m_activeSkill == null)
							{
								return false;
							}
							if (m_ownerFightActor.StartSkillCast(m_ownerFightActor.m_activeSkill, m_ownerFightActor.GetSkillDirection()))
							{
								m_fsm.GotoState(StateId.CastingSkill);
								return true;
							}
							return false;
					}
				}
				
				return false;
			}

			protected PlayerInputCmd m_cachedInput;
		#endregion
		}

		protected class StateCastingSkill : UnmoveableState
		{
			internal StateCastingSkill(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.CastingSkill;
			}

			#region State

			/// <summary>
			/// Stun cancels the cast unless the casting skill makes the actor invincible. Once the
			/// cast has ended, the slot is cleared and a queued command is replayed or the previous
			/// state resumed; otherwise the skill ticks.
			/// </summary>
			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					var isForbind = m_ownerFightActor.m_activeSkillCastiing.IsInvincibleInCasting();		//技能引导中某技能添加的BUFF使角色无敌
					if (!isForbind)
					{
						m_ownerFightActor.CancelSkillCasting();
						m_fsm.GotoState(StateId.StunIdle);
						return;
					}
				}
				
				//发生了move到战斗后立刻碰撞的现象，需要修改目标不在原地
				if (m_ownerFightActor.m_actorAI.NeedShiftOnCollidedWithFriend() && m_ownerFightActor.m_meleeAttackTarget != null)
				{
					// The nudge uses table index 5, a larger angle index than AttackingIdle's 1,
					// and only while a melee target exists.
					var collidedFightActor = m_ownerFightActor.GetCollidedFriend();
					if (collidedFightActor != null)
					{
						m_ownerFightActor.ShiftAwayFromFriend(collidedFightActor, m_ownerFightActor.m_meleeAttackTarget, 5);
					}
				}

				if (m_ownerFightActor.m_activeSkillCastiing == null || m_ownerFightActor.m_activeSkillCastiing.IsSkillCastEnd)
				{
					m_ownerFightActor.ClearSkillCasting();
					if (m_cachedInput != null && ExecuteCachedInput())
					{ }
					else
					{
						m_fsm.ReturnLastState();
					}
					return;
				}
				
				//结束后回到其他状态
				if (m_ownerFightActor.m_activeSkillCastiing.IsSkillCastEnd)
				{
					m_ownerFightActor.ClearSkillCasting();
					if (m_cachedInput != null && ExecuteCachedInput())
					{ }
					else
					{
						m_fsm.ReturnLastState();
					}
					return;
				}

				m_ownerFightActor.m_activeSkillCastiing.OnTick(detalTime);
			}

			#endregion

			#region Process

			/// <summary>
			/// While an active skill is cast, move and attack commands are queued. A normal attack
			/// is cancelled at once and the command runs.
			/// </summary>
			internal override void OnMove2GridCmd(Vector2D gridIndex)
			{
				//主动技能缓存
				if (m_ownerFightActor.m_activeSkillCastiing.IsActiveSkill())
				{
					m_cachedInput = new PlayerInputCmd
					{
						CmdType = PlayerInputCmdType.ActorMove2Grid,
						DestGridIndex = gridIndex
					};
					return;
				}
				//行走直接打断普攻
				m_ownerFightActor.CancelSkillCasting();
				m_ownerFightActor.SetMove2Grid(gridIndex);
				m_fsm.GotoState(StateId.Move);
			}

			internal override void OnMove2LocationCmd(Vector2D location)
			{
				//主动技能缓存
				if (m_ownerFightActor.m_activeSkillCastiing.IsActiveSkill())
				{
					m_cachedInput = new PlayerInputCmd
					{
						CmdType = PlayerInputCmdType.ActorMove2Location,
						DestLocation = location
					};
					return;
				}
				//行走直接打断普攻
				m_ownerFightActor.CancelSkillCasting();
				m_ownerFightActor.SetMove2Location(location);
				m_fsm.GotoState(StateId.Move);
			}

			internal override void OnAttack2ActorCmd(FightActor destActor)
			{
				//主动技能缓存
				if (m_ownerFightActor.m_activeSkillCastiing.IsActiveSkill())
				{
					m_cachedInput = new PlayerInputCmd
					{
						CmdType = PlayerInputCmdType.ActorAttack,
						Param = destActor.ActorId
					};
					return;
				}

				//普攻施法直接打断当前施法状态切换到移动
				m_ownerFightActor.CancelSkillCasting();
				m_ownerFightActor.SetMove2Actor(destActor);
				m_fsm.GotoState(StateId.Move);
			}

			/// <summary>
			/// An invincible cast ignores the hit entirely: no HP change and no hit events. A
			/// lethal hit cancels the cast.
			/// </summary>
			internal override void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
			{
				var isForbind = m_ownerFightActor.m_activeSkillCastiing.IsInvincibleInCasting();		//技能引导中某技能添加的BUFF使角色无敌
				if (!isForbind)
				{
					m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
					if ( m_ownerFightActor.IsDead)
					{
						m_ownerFightActor.CancelSkillCasting();
					}
				}
			}

			/// <summary>
			/// Knockback cancels the cast unless the cast makes the actor invincible, in which case
			/// nothing happens.
			/// </summary>
			internal override void OnKnockBack(FightActor srcActor, ActiveSkill skill, int distance, int layDownTime)
			{
				var isForbind = m_ownerFightActor.m_activeSkillCastiing.IsInvincibleInCasting();		//技能引导中某技能添加的BUFF使角色无敌
				if (!isForbind)
				{
					m_ownerFightActor.CancelSkillCasting();
					var stateKnockBack = m_fsm.GetState(StateId.KnockBack) as StateKnockBack;
					stateKnockBack.Setup(distance, layDownTime);
					m_fsm.GotoState(StateId.KnockBack);
				}
			}

			#endregion

			#region Cmd

			/// <summary>
			/// An active-skill command during a normal attack cancels it and starts the active
			/// skill; during the active skill itself it is ignored. GotoState(CastingSkill) does
			/// nothing here because this state is already current, so OnEnter does not run again
			/// and the queued input is kept.
			/// </summary>
			internal override void OnCastActiveSkillCmd()
			{
				if (m_ownerFightActor.m_activeSkill == null)
				{
					return;
				}

				if (m_ownerFightActor.m_activeSkillCastiing != null)
				{
					//同一个技能时，不异常
					if (m_ownerFightActor.m_activeSkillCastiing == m_ownerFightActor.m_activeSkill)
					{
						return;
					}
					m_ownerFightActor.CancelSkillCasting();
				}

				if (m_ownerFightActor.StartSkillCast(m_ownerFightActor.m_activeSkill, m_ownerFightActor.GetSkillDirection()))
				{
					m_fsm.GotoState(StateId.CastingSkill);
					return;
				}
			}
			
			/// <summary>
			/// Normal-skill commands are ignored during any cast.
			/// </summary>
			internal override void OnCastNormalActiveSkillCmd()
			{
			}

			#endregion
		}

		/// <summary>
		/// Timed defender stance entered from Idle's OnHit.
		/// </summary>
		protected class StateHoldShield : UnmoveableState
		{
			internal StateHoldShield(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.HoldShield;
			}

			protected int m_enterTime;
			protected int m_endTime;

			/// <summary>
			/// Lasts the configured HoldShieldTime from the moment of entry.
			/// </summary>
			internal override void OnEnter()
			{
				base.OnEnter();
				m_enterTime = m_battle.CurrTime;
				m_endTime = m_enterTime + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_HoldShieldTime).Value;
			}

			internal override void OnLeave()
			{
				m_enterTime = 0;
				m_endTime = 0;
				base.OnLeave();
			}

			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					m_fsm.GotoState(StateId.StunIdle);
					return;
				}

				// When the time is up, a queued command is replayed or the previous state resumed.
				if (m_battle.CurrTime >= m_endTime)
				{
					if (m_cachedInput != null && ExecuteCachedInput())
					{ }
					else
					{
						m_fsm.ReturnLastState();
					}
					return;
				}
			}

			/// <summary>
			/// An active skill may be cast straight out of the shield.
			/// </summary>
			internal override void OnCastActiveSkillCmd()
			{
				if (m_ownerFightActor.m_activeSkill == null)
				{
					return;
				}

				if (m_ownerFightActor.StartSkillCast(m_ownerFightActor.m_activeSkill, m_ownerFightActor.GetSkillDirection()))
				{
					m_fsm.GotoState(StateId.CastingSkill);
					return;
				}
			}
			
			/// <summary>
			/// base here is UnmoveableState's empty handler, so a normal-skill command has no
			/// effect in this state either way.
			/// </summary>
			internal override void OnCastNormalActiveSkillCmd()
			{
				if (m_ownerFightActor.IsDead)
				{
					return;
				}
				
				base.OnCastNormalActiveSkillCmd();
			}
		}

		protected class StateKnockBack : UnmoveableState
		{
			internal StateKnockBack(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.KnockBack;
			}

			private int m_knockBackDistance;
			private int m_layDownTime;
			private int m_layDownStartTime;
			private int m_destX;

			/// <summary>
			/// Does nothing while the actor is already knocked back, so a second knockback neither
			/// resets nor extends the first. The returned value is used as an X offset from the
			/// current position in OnEnter, and the requested distance is signed against the team's
			/// direction.
			/// </summary>
			internal void Setup(int konckBackDistance, int layDownTime)
			{
				if (m_fsm.CurrentState == this)
				{
					return;
				}
				
				m_knockBackDistance = BattleFieldDefine.GetFinalPosCausedBySkill(
					m_ownerFightActor.CurrLocation, konckBackDistance * (-BattleFieldDefine.TeamDirections[m_ownerFightActor.TeamId]));
				
				m_layDownTime = layDownTime;
				m_layDownStartTime = 0;
			}

			internal override void OnEnter()
			{
				base.OnEnter();
				// destX is fixed at entry; the actor then slides along X only.
				m_destX = m_ownerFightActor.CurrLocation.X + m_knockBackDistance;
				
				m_ownerFightActor.m_actorAI.OnEnterKnockBackState();
			}
			
			internal override void OnLeave()
			{
				base.OnLeave();
				m_knockBackDistance = 0;
				m_destX = 0;
			}

			/// <summary>
			/// Active-skill commands are queued and replayed when the actor gets up.
			/// </summary>
			internal override void OnCastActiveSkillCmd()
			{
				m_cachedInput = new PlayerInputCmd
				{
					CmdType = PlayerInputCmdType.ActorCastSkill
				};
			}

			/// <summary>
			/// Hits land directly, bypassing Idle's defender reduction and shield.
			/// </summary>
			internal override void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
			{
				m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
			}

			/// <summary>
			/// Two phases. First the actor slides toward destX at KnockBackSpeed until X equals it
			/// exactly. Then it lies down for layDownTime, counted from the first tick on destX,
			/// where 0 marks not started. Example: reaching destX at 8000 with layDownTime 500 ends
			/// the state on the first tick at or after 8500.
			/// </summary>
			internal override void OnTick(int detalTime)
			{
				if (m_ownerFightActor.CurrLocation.X != m_destX)
				{
					var speed =
						LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_KnockBackSpeed).Value;
					var value = Vector2D.InterpolateInX(m_ownerFightActor.CurrLocation, m_destX, speed, detalTime);
					m_ownerFightActor.CurrLocation = value;
				}
				else
				{
					if (m_layDownStartTime == 0)
					{
						m_layDownStartTime = m_battle.CurrTime;
					}
					
					if (m_layDownStartTime + m_layDownTime <= m_battle.CurrTime)
					{
						if (ExecuteCachedInput())
						{ }
						else
						{
							m_fsm.ReturnLastState();
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// Move commands are dropped, not queued. Attack commands are still queued through
		/// UnmoveableState, and so are active-skill commands. The state ends on the first tick
		/// without the stun flag.
		/// </summary>
		protected class StateStunIdle : UnmoveableState
		{
			internal StateStunIdle(FightActorFsm fsm, FightActor actor, BattleBase battle)
				: base(fsm, actor, battle)
			{
				StateId = StateId.StunIdle;
			}

			internal override void OnCastActiveSkillCmd()
			{
				m_cachedInput = new PlayerInputCmd
				{
					CmdType = PlayerInputCmdType.ActorCastSkill
				};
			}

			internal override void OnMove2GridCmd(Vector2D gridIndex)
			{ }

			internal override void OnMove2LocationCmd(Vector2D location)
			{ }

			/// <summary>
			/// Hits land directly, with no shield or defender handling.
			/// </summary>
			internal override void OnHit(FightActor srcActor, ProcessSource source, int damage, bool isCritical)
			{
				m_ownerFightActor.OnHit(srcActor, source, damage, isCritical);
			}

			internal override void OnTick(int detalTime)
			{
				if (!m_ownerFightActor.TestFightFlag(FightFlag.FightFlag_Stun))
				{
					if (ExecuteCachedInput())
					{ }
					else
					{
						m_fsm.ReturnLastState();
					}
					return;
				}
			}
		}

		#endregion
	}
}
