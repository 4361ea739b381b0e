/*
 * A process that launches a straight-flying object from the owner's location and reports each hit
 * to its source. SetupBeforeStart stores the damage inputs, hit cap, penetration buff, fly-object
 * id and invisibility flag. It must run before OnStart, which builds the FlyObject from those
 * values. Each OnTick ends the process once the object is outside the valid field, and otherwise
 * advances it. FlyObject moves along X, finds the first enemy in its collision radius that it has
 * not hit, and calls OnFlyObjectCollided. That method raises an OnHit event and ends the process
 * once the hit cap is reached.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;
namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// 朝某方向飞行的实体
    /// Owner = RangedAttack, ActiveSkill, Special 这种有飞行物并且飞行的伤害和目标无关的情况
    /// 一般用在特效上，也就是表现为伤害范围的逻辑实现
    /// </summary>
    public class ProcessFlyObject : ProcessIndependentBase
    {
        public int FlyObjectId{ get; private set; }
        public FlyObject InsideFlyObject
        {
            get { return m_flyObject; }
        }

        /// <summary>
        /// Zero-based index of the next hit. It is passed to the OnHit event before it is
        /// increased, so the first hit reports 0.
        /// </summary>
        internal int OnHitCount { get; private set; }
        /// <summary>
        /// Set before the OnHit event is raised, so event handling sees the actor of the current
        /// hit.
        /// </summary>
        internal FightActor OnHitFightActor { get; private set; }
        internal FightBufPenetrateShoot PenetrateShootBuf { get; private set; }
        /// <summary>
        /// Hit cap. A value of 0 or 1 ends the process on the first hit, because the count is
        /// already 1 when it is compared.
        /// </summary>
        protected int m_onHitCountMax; 
        protected FlyObject m_flyObject;
        /// <summary>
        /// When true, invisible enemies are hit like any other; when false, they are skipped.
        /// </summary>
        private bool m_collideInvisable;
        /// <summary>
        /// 炸弹可以飞行到空白位置，也是飞行物的一种
        /// </summary>
        /// <param name="ownerActor"></param>
        /// <param name="source"></param>
        internal ProcessFlyObject(FightActor ownerActor, ProcessSource source)
            : base(ownerActor, source)
        {
            m_processType = FightProcessType.FightProcessType_FlyObject;
            // Fly-object processes do not look up ProcessData.
            m_needProcessData = false;
        }
        internal virtual void SetupBeforeStart(int direction, int propertiesHitAdd, int attackFinal,
            int propertiesDamageAdd, int propertiesDamageMulti, int propertiesDamageMultiOnActiveSkill, int propertiesCriticalDamageMulti, bool isCritical,
            int onHitCountMax, FightBufPenetrateShoot buf, int flyObjectId, bool collideInvisable = true )
        {
            base.SetupBeforeStart(direction, propertiesHitAdd, attackFinal, propertiesDamageAdd, propertiesDamageMulti, propertiesDamageMultiOnActiveSkill, propertiesCriticalDamageMulti, isCritical);
            m_onHitCountMax = onHitCountMax;
            PenetrateShootBuf = buf;
            FlyObjectId = flyObjectId;
            m_collideInvisable = collideInvisable;
        }
        internal override void OnStart()
        {
            // The object starts at the owner's location at OnStart time, not at setup time.
            m_flyObject = new FlyObject(this, FlyObjectId, OwnerActor.CurrLocation, m_direction, m_collideInvisable);
            base.OnStart();
        }
        internal override bool OnTick(int detalTime)
        {
            //销毁时退出tick
            if (base.OnTick(detalTime) == false)
            {
                return false;
            }
            // Validity is checked before moving, so the tick that carries the object to the edge
            // of the field still runs one collision test.
            if (BattleFieldDefine.IsLocationValid(m_flyObject.CurrLocation, true) == false)
            {
                OnEnd();
                return false;
            }
            m_flyObject.OnTick(detalTime);
            return true;
        }
        protected virtual void OnFlyObjectCollided(FightActor actor)
        {
            OnHitFightActor = actor;
            m_source.OnProcessEvent(this, ProcessEventType.OnHit, OnHitCount);
            OnHitCount++;
            // For example, with a cap of 3, hits 0, 1 and 2 are reported and the process ends
            // after the third.
            if (OnHitCount >= m_onHitCountMax)
            {
                OnEnd();
            }
        }
        /// <summary>
        /// 飞行物体，单独弄一个类，为了内部战斗逻辑，避免显示和战斗逻辑的耦合
        /// 实际上FlyObject的方向是和Process方向一致的
        /// </summary>
        public class FlyObject
        {
            public ConfFlyObjectInfo ConfFlyObjectInfo { get; protected set; }
            public Vector2D CurrLocation { get; protected set; }
            public int Direction { get; protected set; }
            protected BattleBase m_battle;
            protected int m_targetTeamId;
            protected ProcessFlyObject m_process;
            private bool m_collideInvisable;
            /// <summary>
            /// Every actor added here is excluded from later collision tests, so each actor is hit
            /// at most once per fly object. Skipped invisible actors are added too, so they stay
            /// immune even after they become visible.
            /// </summary>
            protected List<ushort> m_collidedActorIdList = new List<ushort>();
            public FlyObject(ProcessFlyObject process, int flyObjectId, Vector2D location, int direction, bool collideInvisable = true)
            {
                m_process = process;
                ConfFlyObjectInfo = LogicDataHelper.ConfigDataLoader.GetFlyObjectInfo(flyObjectId);
                if (ConfFlyObjectInfo == null)
                {
                    throw new InvalidConfIdException("Invalid flyObjectId", flyObjectId);
                }
                CurrLocation = location;
                Direction = direction;
                m_battle = m_process.OwnerActor.Battle;
                // The target team is fixed when the object is built and is always the owner's
                // enemy team.
                m_targetTeamId = m_process.OwnerActor.EnemyTeamId;
                m_collideInvisable = collideInvisable;
            }
            public virtual void OnTick(int detalTime)
            {
                // Flies toward X = Direction * LocationXMax, the field edge on the side it faces,
                // at the configured speed for detalTime.
                CurrLocation = Vector2D.InterpolateInX(CurrLocation, Direction * BattleFieldDefine.LocationXMax, ConfFlyObjectInfo.Speed, detalTime);
                //collide test
                var collidedFightActor = m_battle.GetFirstActorInRadius(CurrLocation, ConfFlyObjectInfo.CollisionRadius, m_targetTeamId, onlyInGrids: false, excludeActorList: m_collidedActorIdList);
                // Invisible enemies found in the radius are recorded and the search runs again,
                // until a visible enemy or none is left.
                while (m_collideInvisable == false && collidedFightActor != null && collidedFightActor.IsVisible() == false)
                {
                    m_collidedActorIdList.Add(collidedFightActor.ActorId);
                    collidedFightActor = m_battle.GetFirstActorInRadius(CurrLocation, ConfFlyObjectInfo.CollisionRadius, m_targetTeamId, onlyInGrids: false, excludeActorList: m_collidedActorIdList);
                }
                // At most one actor is hit per tick, even when several enemies are inside the
                // radius.
                if (collidedFightActor != null)
                {
                    m_collidedActorIdList.Add(collidedFightActor.ActorId);
                    m_process.OnFlyObjectCollided(collidedFightActor);
                }
            }
        }
    }
}
