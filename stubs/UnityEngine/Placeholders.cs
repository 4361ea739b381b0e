// Stand-in for the Unity engine: blank placeholders for art that is not on disk, grown from what the code asks of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // The editor would have bound arrays of UI items; the code loops over them or indexes them with data.
        private const int ArraySize = 10;
        // How deep blank children get their own fields filled.
        private const int MaxDepth = 7;

        private static readonly Dictionary<Type, Type> _concrete = new Dictionary<Type, Type>();
        private static readonly Dictionary<string, Dictionary<string, string[]>> _views = new Dictionary<string, Dictionary<string, string[]>>();

        // A concrete type for an abstract one that is asked for (Renderer gives the first renderer found).
        internal static Type Concrete(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface)
                return type;
            if (!_concrete.TryGetValue(type, out Type found))
            {
                found = type.Assembly.GetTypes().Concat(typeof(Object).Assembly.GetTypes())
                    .FirstOrDefault(t => !t.IsAbstract && !t.IsGenericTypeDefinition && type.IsAssignableFrom(t) && typeof(Object).IsAssignableFrom(t));
                _concrete[type] = found ?? type;
            }
            return _concrete[type];
        }

        // A placeholder has the component it is asked for.
        internal static Component Grow(GameObject go, Type type)
        {
            if (!go._placeholder || !typeof(Component).IsAssignableFrom(type) || Concrete(type).IsAbstract)
                return null;
            // An effect's art holds no game script (a test such as "is it a character?" finds none).
            if (go._effectArt && GameScript(type))
                return null;
            // What the finger lands on (it holds a collider) holds one game script (a test such as "is it a coin?" on a character finds none).
            if (GameScript(type) && go._components.Any(c => c is Collider) && go._components.Any(c => GameScript(c.GetType())))
                return null;
            Component grown = go.AddComponent(type);
            // A tween rests, as on its prefab, until the code plays it.
            if (grown is UITweener tween)
                tween.enabled = false;
            return grown;
        }

        // Asked of an object the code built, it goes to the first placeholder under it (an instantiated prefab).
        internal static Component GrowUnder(GameObject go, Type type)
        {
            // A game script asked under one that holds another grows on a panel of its own, as the art had it.
            if (go._placeholder && GameScript(type) && go._components.Any(c => GameScript(c.GetType())))
                return MakeChildPath(go.transform, type.Name).gameObject.GetComponent(type);
            if (go._placeholder)
                return Grow(go, type);
            foreach (Transform child in go.transform._children)
                if (GrowUnder(child.gameObject, type) is Component grown)
                    return grown;
            return null;
        }

        // A type of the game's own, not the engine's or a plug-in's.
        private static bool GameScript(Type type)
        {
            return type.Assembly != typeof(Object).Assembly;
        }

        internal static GameObject NewObject(string name, bool asset, bool effectArt = false)
        {
            return new GameObject(name, asset) { _placeholder = true, _effectArt = effectArt };
        }

        internal static Transform MakeChildPath(Transform t, string path)
        {
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                t = t.FindExisting(part) ?? MakeChild(t, part);
            }
            return t;
        }

        private static Transform MakeChild(Transform parent, string name)
        {
            GameObject child = NewObject(name, parent.gameObject._asset, parent.gameObject._effectArt);
            child.layer = parent.gameObject.layer;
            child.transform.SetParent(parent, false);
            return child.transform;
        }

        // A blank asset of the asked type: a GameObject (with the component when one is asked for) or a plain object.
        internal static Object Asset(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
                return NewObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
                return NewObject(name, true).GetComponent(type);
            var blank = (Object)Activator.CreateInstance(Concrete(type), true);
            blank.name = name;
            return blank;
        }

        // Fills the null public fields of engine-object types of a component added to a placeholder.
        internal static void FillFields(Component c)
        {
            int depth = 0;
            for (Transform t = c.transform._parent; t != null && t.gameObject._placeholder; t = t._parent)
                depth++;
            if (depth >= MaxDepth)
                return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // A game script kept out of the inspector is one the code attaches itself, not the art.
                if (f.IsInitOnly || f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == "UnityEngine"
                    || f.IsDefined(typeof(HideInInspector), false) && f.FieldType.Assembly != typeof(Object).Assembly)
                    continue;
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (!(value as Object))
                        f.SetValue(c, Blank(ft, f.Name, c.transform));
                }
                else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    if (value == null || ((Array)value).Length == 0)
                    {
                        string[] names = Names(c.gameObject, f.Name);
                        Array a = Array.CreateInstance(ft.GetElementType(), names.Length);
                        for (int i = 0; i < names.Length; i++)
                            a.SetValue(Blank(ft.GetElementType(), names[i], c.transform), i);
                        f.SetValue(c, a);
                    }
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                {
                    // A list the class makes itself (a field initializer) is one its code fills.
                    if (value == null)
                    {
                        var list = (IList)Activator.CreateInstance(ft);
                        foreach (string name in Names(c.gameObject, f.Name))
                            list.Add(Blank(ft.GetGenericArguments()[0], name, c.transform));
                        f.SetValue(c, list);
                    }
                }
            }
        }

        // The children a bound array or list holds: as the object's view names them
        // (<dataPath>/Views/<object name>.json: field -> child names), else ten blanks named field + index.
        private static string[] Names(GameObject go, string field)
        {
            if (!_views.TryGetValue(go.name, out Dictionary<string, string[]> view))
            {
                string file = Application.dataPath + "/Views/" + go.name + ".json";
                _views[go.name] = view = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(file)) : null;
            }
            if (view != null && view.TryGetValue(field, out string[] names))
                return names;
            return Enumerable.Range(0, ArraySize).Select(i => field + i).ToArray();
        }

        private static Object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                return MakeChildPath(parent, name).gameObject;
            if (type == typeof(Transform))
                return MakeChildPath(parent, name);
            // A bound label sits in a group of its own, as in the editor: the code shows or hides a label's group by its parent.
            if (type == typeof(UILabel))
                return MakeChildPath(parent, name + "Group/" + name).gameObject.GetComponent(type);
            if (typeof(Component).IsAssignableFrom(type))
                return MakeChildPath(parent, name).gameObject.GetComponent(type);
            return Asset(type, name);
        }
    }
}
