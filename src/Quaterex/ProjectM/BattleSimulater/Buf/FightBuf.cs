/*
 * Holds one buff instance built from a ConfBufInfo config row and gives every effect subclass its
 * default behaviour. The constructor records the config and whether the buff can be removed.
 * OnAttach then binds the owner, the source actor and the battle, and fixes the expiry time. It
 * must run before IsLifeTimeEnd and before any subclass OnActive, since both read fields that only
 * OnAttach sets. OnActive and OnDetach are empty hooks that subclasses override to subscribe to
 * and unsubscribe from actor events, and GetPropertiesById reads up to three property slots from
 * the config.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater;


namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    // NOTE: 每个类型的Buff都应该在FightBufFactory工厂("FightBufFactory.cs")中分配一份
    //
    // NOTE: every type of BUFF is created by "FightBufFactory"("FightBufFactory.cs")

    public class FightBuf
    {
        /// <summary>
        /// Every parameter a subclass needs, including ParamList, the property slots and
        /// FightFlags, is read through this config row.
        /// </summary>
        protected ConfBufInfo m_confBufInfo;
        protected FightActor m_ownerFightActor;
        protected FightActor m_srcActor;
        protected BattleBase m_battle;
        protected int m_attachTime;
        /// <summary>
        /// When false, the buff never expires by time (see OnAttach), and the value is also exposed
        /// through CanBeRemove.
        /// </summary>
        private bool m_canBeRemove;
        /// <summary>
        /// The battle time after which the buff counts as expired, or Int32.MaxValue when it never
        /// expires.
        /// </summary>
        private int m_lifeEndTime;

        public int BuffId;
        /// <summary>
        /// Passed in by the creator; FightBufFactory hands each new buff the next value of its
        /// counter.
        /// </summary>
        public ulong InstanceId;

        public FightBuf(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
        {
            BuffId = confBufInfo.BuffId;
            InstanceId = instanceId;

            m_confBufInfo   = confBufInfo;
            m_canBeRemove   = canBeRemove;
        }

        internal virtual void OnAttach(FightActor owner, BattleBase battle, FightActor srcActor)
        {
            m_ownerFightActor = owner;
            m_srcActor = srcActor;
            
            m_battle       = battle;
            m_attachTime   = m_battle.CurrTime;
            // A buff that cannot be removed, or whose configured life is 0, gets Int32.MaxValue,
            // so IsLifeTimeEnd never reports it expired; otherwise a buff attached at time 1000
            // with BufLifeTime 500 ends at 1500.
            m_lifeEndTime  = (!m_canBeRemove || m_confBufInfo.BufLifeTime == 0) ? Int32.MaxValue : (m_attachTime + m_confBufInfo.BufLifeTime);
        }

        internal virtual void OnDetach()
        {

        }

        internal virtual void OnActive()
        {

        }

        /// <summary>
        /// 判断Buff是否达到作用周期 
        /// </summary>
        /// <returns></returns>
        internal bool IsLifeTimeEnd()
        {
            // The comparison is strict: with an end time of 1500 the buff is still live at
            // CurrTime 1500 and expires from 1501 on.
            return m_lifeEndTime < m_battle.CurrTime;
        }

        /// <summary>
        /// 获取角色属性函数 NOTE:(有许多Buf效果是对属性产生影响，所以定义该方法) 
        /// </summary>
        /// <param name="propertiesId"></param>
        /// <returns></returns>
        internal virtual int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // Slots are tried in the order 1, 2, 3 and the first with a matching id wins, so a
            // duplicate id in a later slot is ignored; an id found in no slot yields 0. This base
            // version always reports the value as stable.
            stable = true;
            if (m_confBufInfo.PropertiesId1 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue1;
            }
            if (m_confBufInfo.PropertiesId2 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue2;
            }
            if (m_confBufInfo.PropertiesId3 == propertiesId)
            {
                return m_confBufInfo.PropertiesValue3;
            }
            return 0;
        }

        /// <summary>
        /// 获取角色目标的属性函数 
        /// </summary>
        /// <param name="propertiesId"></param>
        /// <param name="destActor"></param>
        /// <returns></returns>
        internal virtual int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            // The base buff adds nothing to properties that depend on a target actor.
            return 0;
        }

        /// <summary>
        /// 检测当前Buff的FightFlags是否命中其中任意一个标志位
        /// </summary>
        /// <param name="fightFlagBitSet">该bitSet中存放的标志位 NOTE:(由左移值组合而成)</param>
        /// <returns></returns>
        internal bool TestFightFlag(uint fightFlagBitSet)
        {
            // True when the two masks share at least one bit: config flags 0b0110 tested against
            // 0b0010 give true, and against 0b1001 give false.
            if((m_confBufInfo.FightFlags & fightFlagBitSet)!= 0)
            {
                return true;
            }
            return false;
        }


        public ConfBufInfo BufInfo
        {
            get { return m_confBufInfo; }
        }

        public BufTemplateType BufType
        {
            get { return m_confBufInfo.BuffType; }
        }

        internal FightActor OwnerActor
        {
            get { return m_ownerFightActor; }
        }

        internal  FightActor SrcActor
        {
            get { return m_srcActor; }
        }

        public bool CanBeRemove
        {
            get { return m_canBeRemove; }
        }

        public bool IsDebuf
        {
            get { return m_confBufInfo.IsDebuf; }
        }

        public bool IsEnhanceBuf
        {
            get { return m_confBufInfo.IsEnhanceBuf; }
        }

        public bool IsReplaceSameBuf
        {
            get { return m_confBufInfo.IsReplaceSameBuf; }
        }

        /// <summary>
        /// 判断该Buf是否会对角色产生属性影响
        /// </summary>
        public bool IsPropertiesModify
        {
            // Counts as modifying when any of the three slots holds a valid property id or when
            // any fight flag is configured, so a buff with only flags still qualifies.
            get { return (m_confBufInfo.PropertiesId1 != PropertiesId.PropertiesId_Invalid
                         || m_confBufInfo.PropertiesId2 != PropertiesId.PropertiesId_Invalid
                         || m_confBufInfo.PropertiesId3 != PropertiesId.PropertiesId_Invalid
                         || m_confBufInfo.FightFlags != 0); }
        }

    
    }
}
