/*
 * Puts a card actor on the PVP field's AI grid and drives it with an AI that keeps to one line of
 * the field. On entering battle the actor takes the AI grid at its spawn location. A spawn point
 * with no grid instead gives it a configured buff, sends it to the first free grid in a per-team
 * search order and switches off line-locked mode. While ForceTheLine is true the actor holds one
 * AI grid and steps along its row one grid at a time. It asks friends ahead of it to shift
 * forward. Clearing ForceTheLine releases the grid and switches the actor to nearest-enemy
 * targeting. The nested AI classes run from the state machine's hooks and poll the active skill on
 * a 1000-time-unit cadence.
 */
using System;
using System.Diagnostics;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.Process;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    /// <summary>
    /// 卡牌角色的战斗对象
    /// </summary>
    public class PvpCardFightActor : CardFightActor
    {
        /// <summary>
        /// The AI grid this actor has occupied in the battle, or null when it holds none. Every
        /// place that drops it first calls UnoccupyGrid, so the battle's occupancy stays in step
        /// with this field.
        /// </summary>
        private Vector2D? m_aiGrid; //角色在AI格子上的位置
        //强制英雄逐行锁定战斗模式的标志(只对远程职业有效)
        //强制英雄的战斗位置响应敌人的移动
        //其实最有效的方法应该是保持最强战斗位置，而不是最低血线的行，
        //因为两个敌人可以在某条行线上切换，而目前的逻辑会让小牌也跟着切换
        private bool m_forceTheLine;
        /// <summary>
        /// Starts in line-locked mode and not walking in; OnEnterBattle may change both before the
        /// actor first acts.
        /// </summary>
        public PvpCardFightActor(ushort actorId, int teamId, BattleBase battle, CardInfo cardInfo)
            : base(actorId, teamId, battle, cardInfo)
        {
            m_forceTheLine = true;
            IsMovingForEnterBattle = false;
        }
        /// <summary>
        /// The baseGridIndex argument is not used; the base class always receives null for it.
        /// </summary>
        internal override void OnEnterBattle(Vector2D location, Vector2D? baseGridIndex)
        {
            // A null result marks a spawn point that has no AI grid, which sends the actor down
            // the search branch below.
            var grid = Battle.GetAiGridByLocation(location);
            if (grid != null)
            {
                // A grid-backed spawn point must be free, so failing to occupy it throws instead
                // of placing the actor without a grid.
                if (Battle.OccupyAIGrid(this, grid.Value))
                {
                    m_aiGrid = grid;
                }
                else //出生的时候，无法被占据
                {
                    throw new ProjectMException("Battle.OccupyAIGrid fail in PvpCardFightActor.OnEnterBattle");
                }
            }
            else //出生在绝对值比较型出生点上,选择一个空位置
            {
                // The entry buff is attached only when the configured id resolves to a BufInfo; an
                // unknown id skips the buff and the actor still enters.
                var buffId = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_AttachBufIdEnterFromBoardOnPvpBattle).Value;
                var confBuff = LogicDataHelper.ConfigDataLoader.GetBufInfo(buffId);
                if (confBuff != null)
                {
                    OnProcessEventOnAttachBuf(this, null, buffId);
                }
                // Turns the sign of Y into a search-list index: Y < 0 gives 0, Y == 0 gives 1 and
                // Y > 0 gives 2. For example, a spawn at Y = 35 uses list 2 of this team.
                var location2BaseLineIndexList = location.Y == 0 ? 1 : location.Y > 0 ? 2 : 0;
                var aiGridSearchSeq = BattleFieldDefine.NearBoardAiGridSearchSeq[TeamId][location2BaseLineIndexList];
                // Takes the first grid in the search order whose occupant is missing or dead. If
                // every grid is taken, no move is issued and the actor stays at its spawn
                // location.
                foreach (var srcGrid in aiGridSearchSeq)
                {
                    var battle = m_battle as PvpBattle;
                    var selecedActor = battle.GetFightActorByAiGrid(srcGrid);
                    if (selecedActor == null || selecedActor.IsDead == true)
                    {
                        // Raised before the move command so the flag is already set while the
                        // entry walk is issued.
                        IsMovingForEnterBattle = true;
                        // OnMove2AiGridCmd occupies the grid when it can and hands the walk to the
                        // current state.
                        OnMove2AiGridCmd(srcGrid); //最好使用同英雄战斗时，移动到找到的新位置一样的移动表示
                        break;
                    }
                }

                // The setter releases the grid that was just occupied. An actor from such a spawn
                // point walks to a grid location but does not keep it, and fights by nearest enemy
                // from then on.
                ForceTheLine = false;
            }
            base.OnEnterBattle(location, null);
        }
        /// <summary>
        /// Undoes what entering set up: releases the held grid, cancels any active skill cast and
        /// tells the listener. An exception from the listener is caught and written to debug
        /// output, so it does not escape this method.
        /// </summary>
        internal override void OnLeaveBattle()
        {
            if (m_aiGrid != null)
            {
                Battle.UnoccupyGrid(this, m_aiGrid.Value);
                m_aiGrid = null;
            }
            if (m_activeSkillCastiing != null)
            {
                CancelSkillCasting();
            }
            if (m_battle.Listener != null)
            {
                try
                {
                    m_battle.Listener.OnFightActorLeave(this);
                }
                catch (Exception e)
                {
                    Debug.WriteLine(e.ToString());
                }
            }
        }
        /// <summary>
        /// Dead actors ignore the command. A live actor takes the grid if OccupyAIGrid allows it,
        /// then walks to that grid's world location through the current FSM state.
        /// </summary>
        private void OnMove2AiGridCmd(Vector2D destAiGrid)
        {
            if(IsDead == true)
            {
                return;
            }
            // When OccupyAIGrid refuses, m_aiGrid keeps its previous value, yet the walk below is
            // still issued.
            if (Battle.OccupyAIGrid(this, destAiGrid))
            {
                m_aiGrid = destAiGrid;
            }
            var destLocation = Battle.GetLocationByAiGrid(destAiGrid);
            if (destLocation == null)
            {
                throw new ProjectMException("PvpCardFightActor::OnMove2AiGridCmd, destAiGrid is not available");
            }
            else
            {
                // The current state decides how to carry out the move, so this command has
                // different effects depending on the state the actor is in.
                m_fsm.CurrentState.OnMove2LocationCmd(destLocation.Value);
                return;
            }
        }
        /// <summary>
        /// 攻击敌人的AI指令,敌人本身不会移动过来
        /// </summary>
        /// <param name="enemy"></param>
        private void OnAttack2ActorDonotMoveCmd(PvpCardFightActor enemy)
        {
            // Only sets the melee target; unlike OnMove2AiGridCmd, nothing here changes the
            // actor's position.
            SetNormalMeleeAttackTarget(enemy);
        }
        /// <summary>
        /// 友军是否要前进
        /// </summary>
        /// <param name="srcActor"></param>
        /// <param name="callDepth"></param>
        /// <returns></returns>
        private bool ShiftCloser2EnemyForFriend(PvpCardFightActor srcActor, int callDepth = 0)
        {
            if (m_aiGrid == null)
            {
                return false;
            }

            // Caps the chain of recursive asks at 10 actors; a longer chain answers false.
            if (callDepth >= 10) //最大堆栈深度写死，最大可表现的队伍数量 
            {
                return false;
            }
            callDepth++;

            // Only rows where Y % 3 == 1 may shift, for example rows 1, 4 and 7. These are the
            // rows the shooter AI targets with lineIndex * 3 + 1. An actor on row 5 always
            // refuses.
            if (m_aiGrid.Value.Y % 3 != 1) //最后一行按兵不动
            {
                return false;
            }

            //如果获取不到方向信息时(两个完全重叠时)，尽量往靠近自己要到达的目的地方向
            //但是应该考虑轰炸到达点的情况吧，轰炸点没有目标；它的目标只由英雄来选择
            var direction = Vector2D.DirectionOfX(srcActor.CurrLocation, CurrLocation);
            if (direction == 0 && m_meleeAttackTarget != null)
            {
                direction = Vector2D.DirectionOfX(CurrLocation, m_meleeAttackTarget.CurrLocation);
            }
            else if (direction == 0)
            {
                direction = BattleFieldDefine.TeamDirections[TeamId];
            }

            // destAiGrid is one grid ahead and midAiGrid is two grids ahead. An enemy in either of
            // them refuses the shift, so an actor never steps next to an enemy this way.
            var destAiGrid = m_aiGrid.Value;
            destAiGrid.X += direction;
            var midAiGrid = destAiGrid;
            midAiGrid.X += direction;

            var destActor = Battle.GetFightActorByAiGrid(destAiGrid);
            var midActor = Battle.GetFightActorByAiGrid(midAiGrid);

            if (midActor != null && IsEnemy(midActor) == true)
            {
                return false;
            }

            if (destActor != null && IsEnemy(destActor) == true)
            {
                return false;
            }

            //不允许前进到当前要闪开的队友占据的AI格子上，因为那个队友也会做出同样的试探
            if (destActor == srcActor)
            {
                return false;
            }

            // callDepth was already increased above, so each level of the chain passes a larger
            // depth to the next.
            if (destActor != null)
            {
                if (destActor.ShiftCloser2EnemyForFriend(this, callDepth) == true)
                {
                    OnMove2AiGridCmd(destAiGrid);
                    return true;
                }
                return false;
            }
            else
            {
                OnMove2AiGridCmd(destAiGrid);
                return true;
            }
        }

        #region 主动技能相关
        /// <summary>
        /// 一旦玩家在界面上点击了按钮(不管同技能对自己的目标是什么)，会被转化为此指令
        /// </summary>
        /// <returns></returns>
        private bool TryCastActiveSkill()
        {
            if (m_activeSkill == null)
            {
                return false;
            }

            // A skill with Cost 0 never casts through this path.
            if (m_activeSkill.Cost > SkillBallCountCurr || m_activeSkill.Cost == 0)
            {
                return false;
            }

            //治疗技能按血量条件施放
            if (m_activeSkill.ConfActiveSkillInfo.SkillType == ActiveSkillType.ActiveSkillType_Heal)
            {
                // Targets are recalculated before they are read, so the HP checks use the current
                // target list.
                m_activeSkill.TargetCtxx.RecalcTargets();
                var fightActorList = m_activeSkill.TargetCtxx.GetTargetsStored();

                if (fightActorList.Count == 0)
                {
                    return false;
                }
                else if (fightActorList.Count == 1) //仅治疗一人时
                {
                    // With a single target, the skill casts when that target's HP percent is at or
                    // below the configured single-target threshold.
                    if (fightActorList[0].CurrHPPercent <= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ActiveSkillHealTrigerCondSingleHP).Value)
                    {
                        return OnCastActiveSkillCmd();
                    }
                }
                else //治疗多人时
                {
                    // Only the first stored target is compared with the single-target threshold;
                    // if it passes, the pooled check below is skipped.
                    if (fightActorList[0].CurrHPPercent <= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ActiveSkillHealTrigerCondSingleHP).Value)
                    {
                        return OnCastActiveSkillCmd();
                    }

                    int currHp = 0, maxHp = 0;
                    foreach (var fightActor in fightActorList)
                    {
                        currHp += fightActor.CurrHP;
                        maxHp += fightActor.MaxHP;
                    }

                    // Integer percent of the summed HP. For example, currHp 150 and maxHp 400 give
                    // 15000 / 400 = 37.
                    var totalHPPercent = currHp * 100 / maxHp;
                    if (totalHPPercent <= LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_ActiveSkillHealTrigerCondTotalHP).Value)
                    {
                        return OnCastActiveSkillCmd();
                    }
                }
            }
            else
            {
                // Non-heal skills cast whenever CheckHasTarget(true) succeeds; no HP rule applies
                // to them.
                if (m_activeSkill.TargetCtxx.CheckHasTarget(true) == true)
                {
                    return OnCastActiveSkillCmd();
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// True only while in the Move state with a destination that is closer to actor than the
        /// current location is. Squared distances are compared, which gives the same order as real
        /// distances.
        /// </summary>
        internal bool IsMoveingCloseTo(PvpCardFightActor actor)
        {
            if (m_fsm.CurrentState.StateId == StateId.Move)
            {
                if (DestLocation != null)
                {
                    if (Vector2D.DistancePow(DestLocation.Value, actor.CurrLocation) < Vector2D.DistancePow(CurrLocation, actor.CurrLocation))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the two move-speed starting properties come from the PVP columns of the profession
        /// config; every other property uses the base calculation.
        /// </summary>
        protected override int CalcPropertiesFromConf(PropertiesId propertiesId)
        {
            switch (propertiesId)
            {
                case PropertiesId.PropertiesId_MoveSpeedMultiInit:
                    return m_cardInfo.ConfCardProfessionInfo.PVPInitPropertiesMoveSpeedMulti;
                case PropertiesId.PropertiesId_MoveAnimationSpeedMultiInit:
                    return m_cardInfo.ConfCardProfessionInfo.PVPInitPropertiesMoveAnimationSpeedMulti;
                default:
                    return base.CalcPropertiesFromConf(propertiesId);
            }
        }

        /// <summary>
        /// 子类必须将SkillPower*100获取作为其返回值，要求亿为单位有效
        /// </summary>
        public override int GetSkillPower(ActiveSkill activeSkill)
        {
            // PVP battles read the PVP skill power column of the active skill config.
            return activeSkill.ConfActiveSkillInfo.PVPSkillPower;
        }

        protected override int GetNormalMeleeAttackRangeMulti()
        {
            // The melee range multiplier comes from a PVP-specific configurable constant.
            return LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PVPNormalMeleeAttackRangeMulti).Value;
        }
        public PvpBattle Battle { get { return m_battle as PvpBattle; } }
        public Vector2D? AiGrid { get { return m_aiGrid; } }
        /// <summary>
        /// 允许锁定不同战线
        /// </summary>
        internal bool ForceTheLine
        {
            get
            {
                return m_forceTheLine;
            }
            // Clearing the flag releases the occupied grid at once. Setting it back to true does
            // not take a grid again.
            private set
            {
                m_forceTheLine = value;
                if (m_forceTheLine == false)
                {
                    if (m_aiGrid != null)
                    {
                        Battle.UnoccupyGrid(this, m_aiGrid.Value);
                        m_aiGrid = null;
                    }
                }
            }
        }
        /// <summary>
        /// 技能球数量, 单局战斗不会跨局
        /// </summary>
        public int SkillBallCountCurr { get; set; }
        /// <summary>
        /// This class sets it false in the constructor and true only when the entry walk toward a
        /// free grid starts.
        /// </summary>
        public bool IsMovingForEnterBattle { get; set; }

        #region 状态机模块AI相关
        /// <summary>
        /// The idle, moving and attacking hooks for line-based attackers. Each hook first gives the
        /// active skill a chance to cast.
        /// </summary>
        internal class PvpFightActorAICardAttacker : FightActor.FightActorAIBase
        {
            /// <summary>
            /// Battle time of the next active-skill attempt; 0 means no attempt has been scheduled
            /// yet.
            /// </summary>
            protected int m_nextTickActiveSkillTime;
            internal PvpFightActorAICardAttacker(FightActor actor, ConfAIInfo aiInfo)
                : base(actor, aiInfo)
            {

            }
            internal override void OnEnterBattle()
            {
            }
            /// <summary>
            /// Returns true when this tick issued or settled an action. In line mode the actor
            /// attacks an in-range enemy on its row, otherwise steps toward it one grid. When its
            /// row has no enemy, it drops line mode and attacks the nearest enemy.
            /// </summary>
            internal override bool OnIdle()
            {
                PvpCardFightActor target = null;
                if (TickActiveSkill() == true)
                {
                    return true;
                }

                
                if (PvpOwnerFightActor.ForceTheLine == true)
                {
                    // Line mode only looks for enemies on the actor's own AI grid row.
                    target = PvpOwnerFightActor.Battle.GetNearestEnemyInSameAIGridLine(PvpOwnerFightActor);
                    if (target != null)
                    {
                        if (PvpOwnerFightActor.IsInRangOfMeleeAttack(target) == true)
                        {
                            PvpOwnerFightActor.OnAttack2ActorDonotMoveCmd(target);
                            return true;
                        }
                        //添加判断机制，目标英雄如果在往自己这边冲锋时，就不要冲锋到他那里了
                        //这样我就不用到底只观察到与自己相同战线上的前面一个目标时来判断了
                        if (target.IsMoveingCloseTo(PvpOwnerFightActor) && Vector2D.Distance(target.CurrLocation, PvpOwnerFightActor.CurrLocation) <= BattleFieldDefine.GridSize)
                        {
                            // Returning false leaves the actor in place while an enemy within one
                            // GridSize charges at it.
                            return false;
                        }
                        // The next grid along the row toward the target.
                        var direction = Vector2D.DirectionOfX(PvpOwnerFightActor.CurrLocation, target.CurrLocation);
                        Vector2D destAiGrid = PvpOwnerFightActor.m_aiGrid.Value;
                        destAiGrid.X += direction;
                        var destActor = PvpOwnerFightActor.Battle.GetFightActorByAiGrid(destAiGrid);
                        if (destActor != null) //找到的下一个位置如果友军占据(因为前面的GetNextTarget已经判断了敌人，这里只需考虑友军)，则看这个友军是否要向前跑
                        {
                            //此种情况仅在强制战线的情况下出现，每行只有一个英雄
                            if (destActor.IsFriend(PvpOwnerFightActor) == true)
                            {
                                // A friend in the way is asked to shift forward; if it moves, the
                                // actor follows into the grid that friend freed.
                                if (destActor.ShiftCloser2EnemyForFriend(PvpOwnerFightActor) == true)
                                {
                                    PvpOwnerFightActor.OnMove2AiGridCmd(destAiGrid);
                                    return true;
                                }
                                else //如果队长不能继续移动，则输出锁定的战线模式，直接对敌人进行攻击
                                {
                                    // Dropping line mode here also releases the held grid before
                                    // the direct attack order.
                                    PvpOwnerFightActor.ForceTheLine = false;
                                    PvpOwnerFightActor.OnAttack2ActorCmd(target);
                                    return true;
                                }
                            }
                        }
                        else //如果没有任何目标
                        {
                            // The next grid is empty, so the actor steps into it.
                            PvpOwnerFightActor.OnMove2AiGridCmd(destAiGrid);
                            return true;
                        }
                    }
                    else //发现自己这行没人(被击杀了)，则取消战线限制，随机选一个敌人攻击
                    {
                        // The nearest enemy on the whole field is chosen. The method reports
                        // handled even when none exists.
                        target = PvpOwnerFightActor.Battle.GetNearestEnemy(PvpOwnerFightActor);
                        if (target != null)
                        {
                            PvpOwnerFightActor.ForceTheLine = false;
                            PvpOwnerFightActor.OnAttack2ActorCmd(target);
                        }
                        return true;
                    }
                }
                else //如果没有锁定三条线中的一条，比如处在长距离移动状态
                {
                    //一直寻找最近的目标攻击，只要不改变这种模式，则会随机选择一个敌人攻击
                    target = PvpOwnerFightActor.Battle.GetNearestEnemy(PvpOwnerFightActor);
                    if (target != null)
                    {
                        PvpOwnerFightActor.OnAttack2ActorCmd(target);
                    }
                    // Reports handled even when no enemy was found.
                    return true;
                }

                // Reached only in line mode when the next grid holds an actor that is not a
                // friend.
                return false;
            }
            /// <summary>
            /// While moving, only the active skill is polled; a false result leaves movement to the
            /// default handling.
            /// </summary>
            internal override bool OnMoving()
            {
                if (TickActiveSkill() == true)
                {
                    return true;
                }
                
                return false;
            }
            internal override bool OnAttackingIdle()
            {
                if (TickActiveSkill() == true)
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// In line mode, a melee target that left range is dropped and the actor goes back to
            /// Idle, where OnIdle picks its next move along the row. Outside line mode this returns
            /// false.
            /// </summary>
            internal override bool OnAttackingIdleMeleeAttackTargetOutOfMeleeRange()
            {
                //处于强制战线模式时，则解除当前攻击目标，继续上线攻击行为
                if (PvpOwnerFightActor.ForceTheLine == true)
                {
                    PvpOwnerFightActor.ClearMeleeAttackTarget();
                    PvpOwnerFightActor.m_fsm.GotoState(StateId.Idle);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Knockback ends line mode, which also releases the held grid.
            /// </summary>
            internal override void OnEnterKnockBackState()
            {
                PvpOwnerFightActor.ForceTheLine = false;
            }
            /// <summary>
            /// Charging ends line mode in the same way and releases the held grid.
            /// </summary>
            internal override void OnEnterProcessCharge()
            {
                PvpOwnerFightActor.ForceTheLine = false;
            }
            /// <summary>
            /// Attacking while moving, and shifting aside after colliding with a friend, are both
            /// allowed only outside line mode.
            /// </summary>
            internal override bool EnableAttackWhenMoving()
            {
                return !PvpOwnerFightActor.ForceTheLine;
            }
            internal override bool NeedShiftOnCollidedWithFriend()
            {
                return !PvpOwnerFightActor.ForceTheLine;
            }
            //尝试执行所有主动技能，每个主动技能第一次尝试执行在执行完成之后1s
            internal bool TickActiveSkill()
            {
                if (m_nextTickActiveSkillTime == 0)
                {
                    m_nextTickActiveSkillTime = PvpOwnerFightActor.Battle.CurrTime;
                }
                if (m_nextTickActiveSkillTime <= PvpOwnerFightActor.Battle.CurrTime)
                {
                    m_nextTickActiveSkillTime = PvpOwnerFightActor.Battle.CurrTime + 1000;
                    return PvpOwnerFightActor.TryCastActiveSkill();
                }
                return false;
            }
            protected PvpCardFightActor PvpOwnerFightActor
            {
                // Null when the owner is not a PvpCardFightActor.
                get { return m_ownerFightActor as PvpCardFightActor; }
            }
        }
        //远程战士类型，优先进攻当前第一的目标；
        //如果当前线上第一目标和第二目标的距离较远，则向其移动
        //近战职业原理类似，都是对线，除了前两只在最后一行(判定线？)直接对目标进行攻击，
        internal class PvpFightActorAICardDefender : PvpFightActorAICardAttacker
        {
            /// <summary>
            /// Adds no overrides, so defenders run the attacker AI unchanged.
            /// </summary>
            internal PvpFightActorAICardDefender(FightActor actor, ConfAIInfo aiInfo)
                : base(actor, aiInfo)
            {
            }
        }
        /// <summary>
        /// Inherits the shooter's line-change fields but replaces OnIdle, so the shooter's
        /// line-change steps never run for healers.
        /// </summary>
        internal class PvpFightActorAICardHealer : PvpFightActorAICardShooter
        {
            internal PvpFightActorAICardHealer(FightActor actor, ConfAIInfo aiInfo)
                : base(actor, aiInfo)
            {
            }
            /// <summary>
            /// Order each tick: active skill first, then a normal heal, then movement. The heal
            /// needs more than one possible target and an elapsed heal cooldown. With too few
            /// targets the healer leaves line mode and moves toward the nearest friend, or attacks
            /// the nearest enemy when it has no friend.
            /// </summary>
            internal override bool OnIdle()
            {
                if (TickActiveSkill() == true)
                {
                    return true;
                }

                //如果有可选择的治疗目标了
                if (PvpOwnerFightActor.m_normalAttackSkill != null && PvpOwnerFightActor.m_normalAttackSkill.TargetCtxx.GetPossibleTargets().Count > 1)
                {
                    // A pending heal cooldown falls through to return false, so the healer neither
                    // heals nor moves this tick.
                    if (PvpOwnerFightActor.m_lastNormalActiveSkillCastTime + PvpOwnerFightActor.CalcNormalHealCD() <= CurrTime)
                    {
                        m_ownerFightActor.OnCastNormalActiveSkillCmd();
                        return true;
                    }
                }
                else
                {
                    //当没有需要治疗的目标时，移动到最近队友身边
                    //队友要不死尽量不去他们身边,除非奶血队友战士
                    if (PvpOwnerFightActor.ForceTheLine == true)
                    {
                        // Leaving line mode releases the grid before the healer moves freely.
                        PvpOwnerFightActor.ForceTheLine = false;
                    }
                    var friend = PvpOwnerFightActor.Battle.GetNearestFriend(PvpOwnerFightActor);
                    if (friend != null)
                    {
                        // The destination is the point Vector2D.Interpolate gives between the
                        // healer and that friend with the arguments 1000 and 1000.
                        var midPoint = Vector2D.Interpolate(PvpOwnerFightActor.CurrLocation, friend.CurrLocation, 1000, 1000);
                        PvpOwnerFightActor.OnMove2LocationCmd(midPoint);
                        return true;
                    }
                    //强制战线不限定在治疗职业里
                    //如果自己是英雄中心线上的唯一职业，则弓箭手职业可以切换战线
                    //而治疗职业可以后靠，英雄也可以中心攻击，最低保证远程使用，英雄及时后靠
                    PvpCardFightActor target = PvpOwnerFightActor.Battle.GetNearestEnemy(PvpOwnerFightActor);
                    // Reached only when no friend is found.
                    if (target != null)
                    {
                        PvpOwnerFightActor.OnAttack2ActorCmd(target);
                        return true;
                    }
                }
                return false;
            }
        }
        //只有当英雄要求强制战线(通过自身移动和攻击来激发)
        //弓箭手则保持离英雄位置和目的行距离最近的战线，
        //会导致局势发生变化
        //战局不变时，会保持战线不变
        //在移动过程中不会调整战线
        internal class PvpFightActorAICardShooter : PvpFightActorAICardAttacker
        {
            /// <summary>
            /// Target grid for a line change in line mode; non-null while a change is under way.
            /// </summary>
            protected Vector2D? m_changeLineDestAiGrid;
            /// <summary>
            /// Target world location for a line change outside line mode; non-null while a change
            /// is under way.
            /// </summary>
            protected Vector2D? m_changeLineDestLocation;
            /// <summary>
            /// Battle time before which no new line change is planned.
            /// </summary>
            protected int m_changeLineCDEnd;
            internal PvpFightActorAICardShooter(FightActor actor, ConfAIInfo aiInfo)
                : base(actor, aiInfo)
            {
            }
            /// <summary>
            /// Order each tick: active skill, then a pending line change, then a blind check that
            /// stops the tick. After that the shooter fires its normal skill at any target whose
            /// cooldown allows it. Without a target it plans a new line change once the change
            /// cooldown has ended.
            /// </summary>
            internal override bool OnIdle()
            {
                if(TickActiveSkill() == true)
                {
                    return true;
                }
                if (PvpOwnerFightActor.ForceTheLine == true)
                {
                    if (m_changeLineDestAiGrid != null)
                    {
                        if (TickChangeLine(true) == true)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    if (m_changeLineDestLocation != null)
                    {
                        if (TickChangeLine(false) == true)
                        {
                            return true;
                        }
                    }
                }

                if (PvpOwnerFightActor.TestFightFlag(FightFlag.FightFlag_Blind) == true)
                {
                    return false;
                }
                //远程类型需要尽快使用普通技能，所以把检查和初始位置状态放在一起来处理优先处理
                //因为使用普通技能的机动性在移动到攻击位置之后才可以被使用
                if (PvpOwnerFightActor.m_normalAttackSkill != null)
                {
                    if (PvpOwnerFightActor.m_normalAttackSkill.TargetCtxx.CheckHasTarget() == true)
                    {
                        // A last cast time of 0 means the normal skill was never used, so the
                        // first shot skips the cooldown check.
                        if (PvpOwnerFightActor.m_lastNormalActiveSkillCastTime == 0 || PvpOwnerFightActor.m_lastNormalActiveSkillCastTime + PvpOwnerFightActor.CalcNormalAttackCD() <= CurrTime)
                        {
                            //强制执行普通技能
                            m_ownerFightActor.OnCastNormalActiveSkillCmd();
                            return true;
                        }
                        // A target exists but the skill is cooling down: the shooter waits and
                        // does not change line.
                        return false;
                    }
                }
                if (PvpOwnerFightActor.ForceTheLine == true)
                {
                    if (m_changeLineDestAiGrid == null)
                    {
                        if (m_changeLineCDEnd > PvpOwnerFightActor.Battle.CurrTime)
                        {
                            return false;
                        }
                        // The target row is the middle row of the chosen line while X stays the
                        // same. For example, line index 2 gives row 2 * 3 + 1 = 7.
                        var lineIndex = PvpOwnerFightActor.Battle.GetNearByLineHasEnemy(PvpOwnerFightActor);
                        var destAiGrid = PvpOwnerFightActor.m_aiGrid.Value;
                        destAiGrid.Y = lineIndex * 3 + 1;
                        SetChangeLineDestAiGrid(destAiGrid);
                        // The first step is taken in the same tick as the plan.
                        TickChangeLine(true);
                    }
                }
                else
                {
                    if (m_changeLineDestLocation == null)
                    {
                        if (m_changeLineCDEnd > PvpOwnerFightActor.Battle.CurrTime)
                        {
                            return false;
                        }
                        var lineIndex = PvpOwnerFightActor.Battle.GetNearByLineHasEnemy(PvpOwnerFightActor);
                        // Outside line mode the target is the line's world Y at the current X.
                        var destLocation = new Vector2D(PvpOwnerFightActor.CurrLocation.X, BattleFieldDefine.GetLocationYByLineIndex(lineIndex));
                        SetChangeLineDestLocation(destLocation);
                        TickChangeLine(false);
                    }
                }
                return true;
            }
            /// <summary>
            /// Line mode moves at most one grid per call along Y. Arriving clears the target and
            /// starts the change cooldown. A blocked step keeps the target, so the change is
            /// retried on a later idle tick. Free mode abandons the change as soon as the normal
            /// skill has a target.
            /// </summary>
            private bool TickChangeLine(bool ForceLine)
            {
                //每帧最多移动一格
                if (ForceLine == true)
                {
                    if (PvpOwnerFightActor.m_aiGrid.Value != m_changeLineDestAiGrid.Value)
                    {
                        var direction = Vector2D.DirectionOfY(PvpOwnerFightActor.m_aiGrid.Value, m_changeLineDestAiGrid.Value);
                        var destAiGrid = PvpOwnerFightActor.m_aiGrid.Value;
                        destAiGrid.Y += direction;
                        var destActor = PvpOwnerFightActor.Battle.GetFightActorByAIGrid(destAiGrid);
                        if (destActor != null)
                        {
                            //只管自己避让，
                            if (destActor.IsFriend(PvpOwnerFightActor) == true)
                            {
                                // A friend in the way is asked to shift forward; the shooter
                                // follows only if it moved.
                                if (destActor.ShiftCloser2EnemyForFriend(PvpOwnerFightActor) == true)
                                {
                                    PvpOwnerFightActor.OnMove2AiGridCmd(destAiGrid);
                                    return true;
                                }
                                else //不能让开，干脆就维持当前的位置吧
                                {
                                    return false;
                                }
                            }
                            else //不会存在敌人吧
                            {
                                // Any occupant that is not a friend also blocks the step, and the
                                // pending target is kept.
                                return false;
                            }
                        }
                        else
                        {
                            PvpOwnerFightActor.OnMove2AiGridCmd(destAiGrid);
                            return true;
                        }
                    }
                    else
                    {
                        SetChangeLineDestAiGrid(null);
                        // For example, CurrTime 10000 and a configured CD of 3000 mean no new line
                        // change is planned before 13000.
                        m_changeLineCDEnd = CurrTime + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpShooterChangeLineCD).Value;
                        return false;
                    }
                }
                else
                {
                    //在强制战线移动之后的目标就不进行强制移动了，直接使用普通技能吧
                    if (PvpOwnerFightActor.m_normalAttackSkill != null)
                    {
                        if (PvpOwnerFightActor.m_normalAttackSkill.TargetCtxx.CheckHasTarget() == true)
                        {
                            // Abandons the location without starting the cooldown, so a new change
                            // can be planned as soon as the target is lost.
                            SetChangeLineDestLocation(null);
                            return false;
                        }
                    }
                    //不强制战线移动，因为攻击需要移动需要切换到移动状态机才有用，
                    //所以在这个分支只是增加一个移动检查就好了
                    if(PvpOwnerFightActor.CurrLocation != m_changeLineDestLocation)
                    {
                        // The move is issued again on each idle tick until the location equals the
                        // target exactly.
                        PvpOwnerFightActor.OnMove2LocationCmd(m_changeLineDestLocation.Value);
                        return true;
                    }
                    else
                    {
                        SetChangeLineDestLocation(null);
                        m_changeLineCDEnd = CurrTime + LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_PvpShooterChangeLineCD).Value;
                        return false;
                    }
                }
            }
            /// <summary>
            /// The only writer of m_changeLineDestAiGrid; null means no line-locked change is
            /// pending.
            /// </summary>
            private void SetChangeLineDestAiGrid(Vector2D? aiGrid)
            {
                m_changeLineDestAiGrid = aiGrid;
            }
            /// <summary>
            /// The only writer of m_changeLineDestLocation; null means no free-mode change is
            /// pending.
            /// </summary>
            private void SetChangeLineDestLocation(Vector2D? location)
            {
                m_changeLineDestLocation = location;
            }
        }
        #endregion AI
        public class PvpFightActorFsm : FightActor.FightActorFsm
        {
            public PvpFightActorFsm(FightActor actor, BattleBase battle)
                : base(actor, battle)
            {
            }
            /// <summary>
            /// Registers one state object per StateId and starts in Idle. The AI above switches to
            /// Idle and checks for Move, so both of these must be registered here.
            /// </summary>
            public override void OnStart()
            {
                //注意, 执行后的点是瞬时的, 只有在横移间隔产生的角色位置移动表现动画才会用到这个状态
                //注意, FightState中一定不要去改变FightActor中字段而去通知表现, 一切表现的改变必须通过FightActor中的 OnxxxCmd 来触发
                m_stateDict.Add(StateId.None, new FightActor.StateNone(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.Idle, new FightActor.StateIdle(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.Move, new FightActor.StateMove(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.AttackingIdle, new FightActor.StateAttackingIdle(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.HoldShield, new FightActor.StateHoldShield(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.CastingSkill, new FightActor.StateCastingSkill(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.KnockBack, new FightActor.StateKnockBack(this, m_ownerFightActor, m_battle));
                m_stateDict.Add(StateId.StunIdle, new FightActor.StateStunIdle(this, m_ownerFightActor, m_battle));

                CurrentState = m_stateDict[StateId.Idle];
            }
        }
    }
}
