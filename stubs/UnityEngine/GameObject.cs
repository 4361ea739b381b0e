// Stand-in for the Unity engine: GameObject, a named node holding components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _asset;        // loaded, not in the scene: gets no messages
        [NonSerialized] internal bool _placeholder;  // stands for missing art: grows what is asked of it
        [NonSerialized] internal bool _effectArt;    // a missing effect: grows the engine's parts, no game scripts

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            var t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            if (!asset)
                StandInPlayer.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        internal bool Live
        {
            get { return !_asset && !_destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            StandInPlayer.Refresh(this);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        // Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
                return transform;
            var c = (Component)Activator.CreateInstance(Placeholders.Concrete(type), true);
            c._gameObject = this;
            _components.Add(c);
            if (_placeholder)
                Placeholders.FillFields(c);
            if (c is MonoBehaviour mb)
                StandInPlayer.Refresh(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c))
                    return c;
            // Unity returns null when no component matches; here the answer comes from
            // Placeholders.Grow instead.
            return Placeholders.Grow(this, type);
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            Component[] found = _components.Where(type.IsInstanceOfType).ToArray();
            // Where Unity would give an empty array, a component from Placeholders.Grow is
            // returned alone when it gives one.
            if (found.Length == 0 && Placeholders.Grow(this, type) is Component grown)
                return new[] { grown };
            return found;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            // Likewise an empty search may still return the component Placeholders.GrowUnder
            // gives, where Unity returns an empty array.
            if (found.Count == 0 && Placeholders.GrowUnder(this, type) is Component grown)
                found.Add(grown);
            return found.ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go._activeSelf)
                return;
            found.AddRange(go._components.Where(type.IsInstanceOfType));
            foreach (Transform child in go.transform._children)
                Collect(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t._parent)
                foreach (Component c in t.gameObject._components)
                    if (type.IsInstanceOfType(c))
                        return c;
            // Unity gives null when no object up the chain has the type; here Placeholders.Grow
            // answers.
            return Placeholders.Grow(this, type);
        }

        // Messages

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options are ignored: Unity logs an error under RequireReceiver when no method
            // takes the message, while nothing happens here.
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb)
                    StandInPlayer.Call(mb, methodName, value, true);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!_activeSelf)
                return;
            SendMessage(methodName, parameter, options);
            foreach (Transform child in transform._children.ToArray())
                child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // Lookup

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in StandInPlayer.SceneObjects().Where(g => g.transform._parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    Transform found = root.transform.FindExisting(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy)
                        return found.gameObject;
                }
                return null;
            }
            return StandInPlayer.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
