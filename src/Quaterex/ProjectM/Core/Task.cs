/*
 * Tasks move through Init, Running, Paused and Stopped, and each public call checks the current
 * state first, so an out-of-order call does nothing or returns false. A task can start only once,
 * because a stopped task never returns to Init. Tick first counts down and runs the actions queued
 * by ExecAfterTicks, then calls OnTick. Subclasses override the On* hooks, which run after the
 * state has already changed.
 */
using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Base of every task. Start registers it with the TaskManager, which ticks it while it runs;
    /// OnTick returning false stops it. onStop is raised once, after OnStop.
    /// </summary>
    public abstract class Task
    {
        public string name { get; private set; }
        public int priority { get; private set; }
        public TaskState state { get; private set; }

        public event Action<Task> onStop;

        /// <summary>
        /// Reads GameClient.instance on every access instead of caching it.
        /// </summary>
        protected Quaterex_CoroutineManager coroutineManager { get { return GameClient.instance.coroutineManager; } }

        /// <summary>
        /// Each entry pairs the number of running ticks left with the action to run.
        /// </summary>
        private List<KeyValuePair<int, Action>> _delayedActions = new List<KeyValuePair<int, Action>>();

        public Task(string name_, int priority_ = (int)TaskPriority.UI)
        {
            name = name_;
            priority = priority_;
            state = TaskState.Init;
        }

        public bool Start()
        {
            if (state != TaskState.Init)
            {
                Debug.Log("Task::Start task " + name + " in state " + state);
                return false;
            }
            // The state becomes Running and the task is registered before OnStart, so OnStart sees
            // a running task; on failure the task is marked Stopped and removed, and neither
            // OnStop nor onStop is raised.
            state = TaskState.Running;
            TaskManager.instance.AddTask(this);
            if (!OnStart())
            {
                Debug.LogError("Task::Start OnStart fail " + name);
                state = TaskState.Stopped;
                TaskManager.instance.RemoveTask(this);
                return false;
            }
            return true;
        }

        public void Pause()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            state = TaskState.Paused;
            OnPause();
        }

        public bool Resume()
        {
            if (state != TaskState.Paused)
            {
                return false;
            }
            // The state stays Running even when OnResume returns false; the caller only gets the
            // result.
            state = TaskState.Running;
            return OnResume();
        }

        public void Stop()
        {
            if (state != TaskState.Running && state != TaskState.Paused)
            {
                return;
            }
            // The state is set before OnStop and onStop run, so a Stop call made from inside them
            // returns early.
            state = TaskState.Stopped;
            TaskManager.instance.RemoveTask(this);
            OnStop();
            if (onStop != null)
            {
                onStop(this);
            }
        }

        public void ClearOnStopEvent()
        {
            onStop = null;
        }

        /// <summary>
        /// Runs the action on the ticks-th tick from now that finds the task running.
        /// </summary>
        protected void ExecAfterTicks(Action action, int ticks)
        {
            // Only ticks that find the task running count down, and a count of 0 or 1 runs on the
            // next one. For example, 3 becomes 2, then 1, and the action runs on the third running
            // tick.
            _delayedActions.Add(new KeyValuePair<int, Action>(ticks, action));
        }

        internal void Tick()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            if (_delayedActions.Count > 0)
            {
                // The list is copied and cleared first, so an action queued while these run lands
                // in the fresh list and waits at least one tick.
                var actions = _delayedActions.ToArray();
                _delayedActions.Clear();
                foreach (var kvp in actions)
                {
                    if (kvp.Key > 1)
                    {
                        _delayedActions.Add(new KeyValuePair<int, Action>(kvp.Key - 1, kvp.Value));
                    }
                    else
                    {
                        kvp.Value();
                    }
                }
            }
            // The state is checked again because a delayed action may have paused or stopped the
            // task.
            if (state == TaskState.Running && !OnTick())
            {
                Stop();
            }
        }

        protected virtual bool OnStart() { return true; }
        protected virtual void OnStop() { }
        protected virtual void OnPause() { }
        protected virtual bool OnResume() { return true; }
        protected virtual bool OnTick() { return true; }
    }
}
