// Stand-in for the Unity engine: Resources (JSON ScriptableObjects, text assets, blank placeholders for art), WWW and AssetBundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // A ScriptableObject comes from <dataPath>/Resources/<path>.json, a TextAsset from .txt/.json/.bytes
        // (null when missing, as Unity gives); any other asset not on disk is a blank placeholder of the asked type.
        public static Object Load(string path, Type type)
        {
            // Untyped, a path in a Sounds folder is a clip, as its file would be.
            if (type == typeof(Object) && path.Contains("/Sounds/"))
                type = typeof(AudioClip);
            // A prefab is one placeholder whatever it is loaded as: a component asked for grows on it.
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = (prefab ? "prefab" : type.FullName) + ":" + path;
            if (_loaded.TryGetValue(key, out Object cached) && cached)
                return cached is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : cached;
            string file = Application.dataPath + "/Resources/" + path;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                asset = File.Exists(file + ".json") ? ScriptableObject.FromJson(type, File.ReadAllText(file + ".json")) : null;
            else if (type == typeof(TextAsset) || type == typeof(Object) && TextFile(file) != null)
                asset = TextFile(file) is string found ? new TextAsset(File.ReadAllBytes(found)) : null;
            else if (prefab)
                asset = Placeholders.NewObject(Path.GetFileName(path), true, path.Contains("/Effects/"));
            else
                asset = Placeholders.Asset(type, Path.GetFileName(path));
            if (asset == null)
                return null;
            asset.name = Path.GetFileName(path);
            _loaded[key] = asset;
            return prefab ? Load(path, type) : asset;
        }

        private static string TextFile(string file)
        {
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                if (File.Exists(file + ext))
                    return file + ext;
            return null;
        }

        /// <summary>
        /// Unloads nothing and keeps every asset in the load cache, while Unity unloads assets that
        /// nothing references any more.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public class ScriptableObject : Object
    {
        internal static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        internal static ScriptableObject FromJson(Type type, string json)
        {
            ScriptableObject so = CreateInstance(type);
            JsonConvert.PopulateObject(json, so);
            BlankStrings(so, 0);
            return so;
        }

        // Unity gives "" for a serialized string the asset doesn't hold.
        private static void BlankStrings(object o, int depth)
        {
            if (o == null || depth > 7)
                return;
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object v = f.GetValue(f.IsStatic ? null : o);
                if (f.FieldType == typeof(string) && v == null && !f.IsInitOnly)
                    f.SetValue(o, "");
                else if (v is IList list && !(v is Array a && a.Rank > 1))
                {
                    foreach (object item in list)
                        if (item != null && !item.GetType().IsValueType && !(item is string) && !(item is Object))
                            BlankStrings(item, depth + 1);
                }
                else if (v != null && f.FieldType.IsClass && f.FieldType.IsSerializable && !(v is string) && !(v is Object))
                    BlankStrings(v, depth + 1);
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
    }

    // Reads file:// at once and http:// in the background; isDone once it has finished either way.
    public class WWW : YieldInstruction
    {
        private static readonly HttpClient _http = new HttpClient();
        private readonly Task<byte[]> _task;
        private byte[] _bytes;
        private string _error;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                    _bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                    _task = _http.GetByteArrayAsync(url);
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        public bool isDone
        {
            get { return _task == null || _task.IsCompleted; }
        }

        /// <summary>
        /// Only 0 until the download is done and 1 after, while Unity's WWW reports the fraction
        /// downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }

        /// <summary>
        /// Stays 0 until the download is done, while Unity counts bytes as they arrive.
        /// </summary>
        public int bytesDownloaded { get { return isDone && bytes != null ? bytes.Length : 0; } }

        public string error
        {
            get
            {
                if (_error == null && _task != null && _task.IsFaulted)
                    _error = _task.Exception.GetBaseException().Message;
                else if (_error == null && _task != null && _task.IsCanceled)
                    _error = "Request timeout";
                return _error;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (_bytes == null && _task != null && _task.IsCompletedSuccessfully)
                    _bytes = _task.Result;
                return isDone && error == null ? _bytes ?? new byte[0] : new byte[0];
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        internal override bool KeepWaiting
        {
            get { return !isDone; }
        }
    }

    // Bundles hold no real assets here: a bundle made from bytes gives a blank placeholder as its main asset.
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
                return null;
            // Any non-empty bytes make a bundle, while Unity reads the data and gives null for
            // bytes that are not a bundle.
            return new AssetBundle { mainAsset = Placeholders.Asset(typeof(GameObject), "mainAsset") };
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? CreateFromMemoryImmediate(File.ReadAllBytes(path)) : null;
        }

        /// <summary>
        /// Does nothing, while Unity frees the bundle and, given true, also destroys the objects
        /// loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
