// Stand-in for the Unity engine: coroutines and what they may yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool KeepWaiting
        {
            get { return false; }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts done here, so yielding one resumes at once unless isDone is set false; Unity's
        /// loading operations report real progress.
        /// </summary>
        public bool isDone { get; internal set; } = true;

        internal override bool KeepWaiting
        {
            get { return !isDone; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly string _method;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> _waiters = new List<Coroutine>();
        private object _wait;
        private int _waitFrame;
        private float _resumeAt;
        private bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            _owner = owner;
            _method = method;
            _stack.Push(routine);
        }

        internal override bool KeepWaiting
        {
            get { return !_done; }
        }

        internal bool WaitsForEndOfFrame
        {
            get { return _wait is WaitForEndOfFrame; }
        }

        internal void Stop()
        {
            _done = true;
            _stack.Clear();
            _owner._coroutines.Remove(this);
            _owner._invokes.Remove(this);
            StandInPlayer.Untrack(this);
        }

        internal bool Ready()
        {
            if (_done || _wait is WaitForEndOfFrame)
                return false;
            if (_waitFrame >= Time.frameCount)
                return _wait is YieldInstruction y && !(y is WaitForSeconds) && !y.KeepWaiting;
            if (_wait is WaitForSeconds)
                return Time.time >= _resumeAt;
            return !(_wait is YieldInstruction i) || !i.KeepWaiting;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested, in place.
        internal void Step()
        {
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_done)
                    return;
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = current;
                _waitFrame = Time.frameCount;
                if (current is Coroutine inner && !inner._done)
                    inner._waiters.Add(this);
                if (current is WaitForSeconds w)
                    _resumeAt = Time.time + w._seconds;
                return;
            }
            Stop();
            // Who waits on this one goes on in the same frame, as in Unity.
            foreach (Coroutine waiter in _waiters)
                if (waiter._wait == this && !waiter._done)
                    waiter.Step();
        }
    }
}
