// Stand-in for the Unity engine: the player loop that Unity would run, driven by the host. Not a Unity API.
//
// StandInPlayer.SetPaths(dataPath, persistentDataPath, temporaryCachePath)
//     Sets Application.dataPath (src/Assets; streamingAssetsPath is dataPath/StreamingAssets),
//     persistentDataPath and temporaryCachePath, and makes the last two folders. Call before the first frame.
// StandInPlayer.RunFrame()
//     Runs one frame: Start of new behaviours, FixedUpdate, Update, coroutines, LateUpdate,
//     end-of-frame coroutines, then the Destroy calls that are due. Time follows the real clock.
// StandInPlayer.QuitRequested
//     True once the game has called Application.Quit; that frame ends with OnApplicationQuit.
// StandInPlayer.SetFocus(focus)
//     The player leaves (false) or returns to (true) the game: OnApplicationFocus(focus) to every awake behaviour.
//
// Host example:
//     StandInPlayer.SetPaths("src/Assets", "run/persistent", "run/cache");
//     new GameObject("TaskLauncher").AddComponent<TaskLauncher>();
//     while (!StandInPlayer.QuitRequested) { StandInPlayer.RunFrame(); Thread.Sleep(33); }
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        private static readonly List<GameObject> _scene = new List<GameObject>();
        private static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        public static bool QuitRequested { get; internal set; }

        public static void SetPaths(string dataPath, string persistentDataPath, string temporaryCachePath)
        {
            Application.dataPath = Path.GetFullPath(dataPath).Replace('\\', '/').TrimEnd('/');
            Application.persistentDataPath = Path.GetFullPath(persistentDataPath).Replace('\\', '/').TrimEnd('/');
            Application.temporaryCachePath = Path.GetFullPath(temporaryCachePath).Replace('\\', '/').TrimEnd('/');
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.temporaryCachePath);
        }

        public static void RunFrame()
        {
            Time.Advance();
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in _scene.ToArray())
                if (go.Live)
                    foreach (Component c in go._components)
                        if (c is MonoBehaviour mb && mb._onEnabled)
                            behaviours.Add(mb);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb._started && mb._onEnabled && !mb._destroyed)
                {
                    mb._started = true;
                    if (Call(mb, "Start", null) is IEnumerator routine)
                        Start(mb, routine, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, whatever Time.fixedDeltaTime is, while
            // Unity runs it zero or more times per frame to keep pace with fixed time.
            Each(behaviours, "FixedUpdate");
            Each(behaviours, "Update");
            foreach (Coroutine c in _routines.ToArray())
                if (c.Ready())
                    c.Step();
            Each(behaviours, "LateUpdate");
            foreach (Coroutine c in _routines.ToArray())
                if (c.WaitsForEndOfFrame)
                    c.Step();
            if (QuitRequested && !_quitSent)
            {
                _quitSent = true;
                foreach (GameObject go in _scene.ToArray())
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour mb && mb._awoken)
                            Call(mb, "OnApplicationQuit", null);
            }
            foreach (KeyValuePair<Object, float> due in _pendingDestroy.Where(p => p.Value <= Time.time).ToArray())
            {
                _pendingDestroy.Remove(due);
                DestroyNow(due.Key);
            }
        }

        private static bool _quitSent;

        public static void SetFocus(bool focus)
        {
            foreach (GameObject go in _scene.ToArray())
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && mb._awoken)
                        Call(mb, "OnApplicationFocus", focus);
        }

        private static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour mb in behaviours)
                if (mb._onEnabled && mb._started && !mb._destroyed)
                    Call(mb, message, null);
        }

        internal static void Register(GameObject go)
        {
            _scene.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return _scene.ToArray();
        }

        // Awake, OnEnable and OnDisable as a change of active state or of enabled asks for.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb)
                    Refresh(mb);
            foreach (Transform child in go.transform._children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb._destroyed || mb._gameObject == null)
                return;
            bool live = mb._gameObject.Live;
            if (live && !mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake", null);
                if (mb._destroyed)
                    return;
                live = mb._gameObject.Live;
            }
            bool on = live && mb.enabled;
            if (on && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Call(mb, "OnEnable", null);
            }
            else if (!on && mb._onEnabled)
            {
                mb._onEnabled = false;
                Call(mb, "OnDisable", null);
            }
            if (!live)
                mb.StopAllCoroutines();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null)
                return null;
            if (!owner._gameObject.Live)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, method);
            owner._coroutines.Add(c);
            _routines.Add(c);
            c.Step();
            return c;
        }

        internal static void Track(Coroutine c)
        {
            _routines.Add(c);
        }

        internal static void Untrack(Coroutine c)
        {
            _routines.Remove(c);
        }

        // Calls a message method (public or not) by name; Unity logs what it throws and goes on.
        // SendMessage may reach a method of one parameter with no value; the engine's own messages take none.
        internal static object Call(MonoBehaviour mb, string name, object arg, bool sent = false)
        {
            MethodInfo m = null;
            if (arg != null)
                m = FindMethod(mb.GetType(), name, 1);
            if (m == null)
                m = FindMethod(mb.GetType(), name, 0);
            if (m == null && sent)
                m = FindMethod(mb.GetType(), name, 1);
            if (m == null || mb._destroyed)
                return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogError(mb.GetType().Name + "." + name + " can't take " + arg + ": " + e.Message);
                return null;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            if (_methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters);
            _methods[key] = found;
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            _pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform._children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb)
                        DestroyBehaviour(mb);
                if (go.transform._parent != null)
                    go.transform._parent._children.Remove(go.transform);
                go.transform._parent = null;
                _scene.Remove(go);
                foreach (Component c in go._components)
                    c._destroyed = true;
                go._destroyed = true;
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                    DestroyBehaviour(mb);
                comp._gameObject._components.Remove(comp);
                comp._destroyed = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb._onEnabled)
            {
                mb._onEnabled = false;
                Call(mb, "OnDisable", null);
            }
            if (mb._awoken)
                Call(mb, "OnDestroy", null);
            mb.StopAllCoroutines();
            mb.CancelInvokes();
            mb._destroyed = true;
        }
    }

    public static class Time
    {
        private static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();
        private static double _lastFrame;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        private const float MaximumDeltaTime = 1f / 3f;

        internal static void Advance()
        {
            double now = _clock.Elapsed.TotalSeconds;
            float real = frameCount == 0 ? 0.02f : Math.Min((float)(now - _lastFrame), MaximumDeltaTime);
            _lastFrame = now;
            unscaledDeltaTime = real;
            deltaTime = real * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public static class Application
    {
        public static string dataPath { get; internal set; } = Path.GetFullPath("Assets").Replace('\\', '/');
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Until SetPaths is called, this path and temporaryCachePath lie under the system temp
        /// folder, while Unity gives per-user folders for the app.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "ProjectM", "persistent").Replace('\\', '/');
        public static string temporaryCachePath { get; internal set; } = Path.Combine(Path.GetTempPath(), "ProjectM", "cache").Replace('\\', '/');
        /// <summary>
        /// Always LinuxPlayer, while Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Stored but never read, since the host loop sets the pace, while Unity caps the frame
        /// rate to this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            // Only logs the address, while Unity opens it in the system browser.
            Debug.Log("Application::OpenURL " + url);
        }

        public static void Quit()
        {
            StandInPlayer.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
