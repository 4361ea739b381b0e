/*
 * Runs one timed battle action for an actor. OnStart loads the action's event timeline, resets the
 * clock and notifies the ProcessSource. OnTick then advances the clock each frame, hands each
 * event whose time falls in the elapsed window to FireEvent, and ends the process once the
 * timeline's end time has passed. End, cancel and events are all reported back to the same source.
 * Subclasses set m_processType in their constructors, may add their own setup overloads, and
 * override CheckProcessData to validate the loaded timeline.
 */
using System;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    [ServerClientAllSame]
    public class ProcessBase
    {
        // properties
        protected FightProcessType m_processType;
        protected FightActor m_ownerActor;
        protected ProcessSource m_source;
        protected int m_direction;
        protected bool m_isGlobal;

        // runtime variables
        protected ProcessData m_processData;
        protected int m_currTime;
        protected int m_lastTickTime;

        /// <summary>
        /// When false, OnStart loads no data, and OnTick only checks for the owner's death and
        /// advances time; ProcessSing relies on this.
        /// </summary>
        protected bool m_needProcessData = true;

        internal ProcessBase(FightActor ownerActor, ProcessSource source)
        {
            m_ownerActor = ownerActor;
            m_source = source;
            // Stays invalid until a subclass constructor overwrites it. The type is part of the
            // data lookup key in OnStart.
            m_processType = FightProcessType.FightProcessType_Invalid;
        }

        internal virtual void SetupBeforeStart(int direction)
        {
            m_direction = direction;
        }

        internal virtual void OnStart()
        {
            if (m_needProcessData)
            {
                // Data is keyed by the owner's animation name plus m_processType, so the subclass
                // constructor must already have set the type. A missing entry throws rather than
                // running an empty timeline.
                m_processData = BattleSimulaterManager.ProcessDataLoader.GetProcessData(m_ownerActor.AnimationName, m_processType);
                if (m_processData == null)
                    throw new ProcessDataNotFoundException(string.Empty, m_ownerActor.AnimationName, m_processType);
            }

            m_currTime = 0;
            m_lastTickTime = 0;
            m_source.OnProcessStart(this);
        }

        /// <summary>
        /// Hook for validating m_processData. Subclass overrides dereference its EventList, so it
        /// only makes sense after OnStart has loaded the data.
        /// </summary>
        internal virtual void CheckProcessData()
        {
            // do nothing
        }

        internal FightActor GetOwnerActor()
        {
            return m_ownerActor;
        }

        internal FightActor TargetActor
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false when the process was cancelled or ended on this tick. Events fire on a
        /// half-open window: with m_lastTickTime 0 and detalTime 100, events at times 0 to 99 fire
        /// now and an event at 100 waits for the next tick, so each event fires once.
        /// </summary>
        internal virtual bool OnTick(int detalTime)
        {
            // A dead owner cancels a non-global process before any time is added or any event is
            // fired.
            if (OwnerActor != null && OwnerActor.IsDead && !IsGlobal())
            {
                OnCancel();
                return false;
            }

            m_currTime += detalTime;
            if (m_processData != null)
            {
                foreach (ProcessDataEvent e in m_processData.EventList)
                {
                    if (e.Time >= m_lastTickTime && e.Time < m_currTime)
                    {
                        FireEvent(e);
                    }
                }

                // The end check comes after the window's events, so events sharing that window
                // with EndTime still fire before OnEnd.
                if (m_processData.EndTime >= m_lastTickTime && m_processData.EndTime < m_currTime)
                {
                    OnEnd();
                    return false;
                }
            }

            // Advanced only when the process goes on; after an end or a cancel the window is left
            // as it was.
            m_lastTickTime = m_currTime;
            return true;
        }

        internal virtual void OnCancel()
        {
            m_source.OnProcessCancel(this);
        }

        internal virtual void OnEnd()
        {
            m_source.OnProcessEnd(this);
        }

        internal virtual void FireEvent(ProcessDataEvent Event)
        {
            m_source.OnProcessEvent(this, Event.EventType, Event.Index);
        }

        internal FightProcessType ProcessType
        {
            get { return m_processType; }
        }

        internal FightActor OwnerActor
        {
            get { return m_ownerActor; }
        }

        public ActiveSkill SrcSkill
        {
            get 
            {
                // Null when the source is not an ActiveSkill.
                return m_source as ActiveSkill; 
            }
        }

        public int Direction
        {
            get { return m_direction; }
        }

        /// <summary>
        /// Global processes are not cancelled by their owner's death in OnTick.
        /// </summary>
        internal void SetGlobal()
        {
            m_isGlobal = true;
        }

        internal bool IsGlobal()
        {
            return m_isGlobal;
        }
    }
}
