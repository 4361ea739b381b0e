// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages and coroutines are run by StandInPlayer).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : null; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return _gameObject.GetComponentInParent(type); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            _gameObject.BroadcastMessage(methodName, parameter, options);
        }

    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour mb)
                    StandInPlayer.Refresh(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
        [NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Coroutine> _invokes = new List<Coroutine>();

        /// <summary>
        /// Only the IEnumerator overload exists in this stub, while Unity can also start a
        /// coroutine by method name, which is the kind StopCoroutine(string) stops.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StandInPlayer.Start(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }

        // Stops only what was started by that name, as in Unity.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c._method == methodName)
                    c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
                c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            var c = new Coroutine(this, InvokeRoutine(methodName, time), methodName);
            _invokes.Add(c);
            StandInPlayer.Track(c);
            c.Step();
        }

        private IEnumerator InvokeRoutine(string methodName, float time)
        {
            yield return time > 0f ? new WaitForSeconds(time) : null;
            StandInPlayer.Call(this, methodName, null);
        }

        /// <summary>
        /// Unity has no counterpart to this internal method, and its public CancelInvoke and
        /// InvokeRepeating are absent here; this stops every pending Invoke at once.
        /// </summary>
        internal void CancelInvokes()
        {
            foreach (Coroutine c in _invokes.ToArray())
                c.Stop();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
