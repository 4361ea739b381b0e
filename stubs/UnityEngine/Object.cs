// Stand-in for the Unity engine: the base of every engine object, with Unity's "destroyed equals null".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        [NonSerialized] private int _id = ++_nextId;
        [NonSerialized] internal bool _destroyed;

        public virtual string name { get; set; }

        internal void NewId()
        {
            _id = ++_nextId;
            _destroyed = false;
        }

        public int GetInstanceID()
        {
            return _id;
        }

        public override string ToString()
        {
            return (name ?? "") + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj)
                return;
            StandInPlayer.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj, float t = 0f)
        {
            Destroy(obj, t);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Clone(original);
            Transform t = copy is GameObject go ? go.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // With none in the scene, the missing art of an instantiated prefab is taken to hold it.
        public static Object FindObjectOfType(Type type)
        {
            Object found = FindObjectsOfType(type).FirstOrDefault();
            // Unity would return null here.
            if (found == null)
                foreach (GameObject go in StandInPlayer.SceneObjects())
                    if (go._placeholder && go.transform._parent?.gameObject._placeholder != true && go.activeInHierarchy
                        && Placeholders.Grow(go, type) is Component grown)
                        return grown;
            return found;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in StandInPlayer.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsAssignableFrom(typeof(GameObject)))
                    found.Add(go);
                foreach (Component c in go._components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                        found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }
    }
}
