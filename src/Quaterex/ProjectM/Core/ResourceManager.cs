/*
 * Loads Unity assets by trying a weak-reference cache, then an asset bundle, then the Resources
 * folder, as iterator coroutines that callers drain with MoveNext and that hand results to
 * callbacks. LoadBundle loads a bundle's parent first and keeps one reference-counted
 * BundleLoadingCtx per bundle name in a static dictionary, so concurrent requests join one load
 * and the last release unloads it. Prefabs carrying a LavaBundleHelper get their listed
 * dependencies loaded through LoadAsset again. Initialize sets the source flags,
 * InitlizeForGameStart fills the bundle table that parent lookups need, and Tick periodically
 * unloads unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using BuildCmpPublish;
using UnityEngine;
using System.IO;
using Quaterex.ProjectM.SDK;
using Newtonsoft.Json;

namespace Quaterex.ProjectM.Core
{
	public class ResourceManager
	{
		#region singleton

		/// <summary>
		/// Created by the instance getter on first access and reused afterwards; the protected
		/// constructor keeps code outside subclasses from making more instances.
		/// </summary>
		private static ResourceManager _instance;

		protected ResourceManager () {
		}

		public static ResourceManager instance {
			get {
				if (_instance == null) {
					_instance = new ResourceManager ();
					Debug.Log ("[Singleton] An instance of ResourceManager class is created.");
				}
				return _instance;
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// When both bundle flags are set, the build-path flag wins, because every path choice
		/// below tests it first in an if/else-if chain. With neither set, bundle file paths stay
		/// null and LoadAsset falls through to Resources.
		/// </summary>
		public bool EnableLoadAssetFromBundleInEditorPlayModeFromBuildPath {
			get;
			private set;
		}

		public bool EnableLoadAssetFromBundleInEditorPlayModeFromDownloadPath {
			get;
			private set;
		}

        public bool LoadAssetFromResourcesInEditorPlayMode
        {
            get;
            private set;
        }

		/// <summary>
		/// Read by LoadAssetFromResource: when true, assets loaded from Resources also have their
		/// LavaBundleHelper dependencies restored before being handed back.
		/// </summary>
		public bool RestoreDependenceInLoadAssetFromResource {
			get;
			private set;
		}

        /// <summary>
        /// When true, RestoreAssetDependence puts a null slot in place of a dependency of a
        /// non-bundle asset if that dependency is not a prefab and has no bundle file under the
        /// build root.
        /// </summary>
        public bool WorkWithPreRestoreResource
        {
            get;
            private set;
        }

        /// <summary>
        /// Accumulates real time while no unload is running; reset to zero each time an unload
        /// starts.
        /// </summary>
        private float timeFromLastUnload;
		/// <summary>
		/// Non-null while a Resources.UnloadUnusedAssets call is in flight;
		/// RegularlyUnloadUnusedAssets polls it and starts no new unload until it finishes.
		/// </summary>
		private AsyncOperation unloadOperation;

        private Dictionary<string, ResourceDependenceInfo> resourceDependenceDict;

		#endregion
		#region assets dictionary

		/// <summary>
		/// Cache keyed by the path given to LoadAsset. WeakReference lets the garbage collector
		/// reclaim an asset nothing else holds; dead entries are removed on the next lookup of that
		/// path.
		/// </summary>
		protected Dictionary<string, WeakReference> assetsDict = new Dictionary<string, WeakReference> ();

		/// <summary>
		/// Threshold used by Tick, compared with the time accumulated from Timer.realDeltaTime.
		/// </summary>
		private float unloadUnusedAssetsInterval = 60;
		#endregion
        /// <summary>
        /// Bundle metadata keyed by BundleData.name, filled by InitlizeForGameStart and emptied by
        /// Clear; LoadBundle reads it only to find a bundle's parent, and an unknown name just
        /// means no parent.
        /// </summary>
        private Dictionary<string, BundleData> bundleDataDict = new Dictionary<string, BundleData>();

        /// <summary>
        /// Stores the flags and logs Unity's three storage roots; it returns true and loads
        /// nothing, so InitlizeForGameStart must follow before bundles with parents can load.
        /// </summary>
        public bool Initialize (bool loadAssetFromBundleInEditorPlayModeFromBuildPath,
			bool loadAssetFromBundleInEditorPlayModeFromDownloadPath, bool loadAssetFromResourcesInEditorPlayMode,
			bool restoreDependenceInLoadAssetFromResource, bool workWithPreRestoreRes)
		{
            Debug.Log("StreamingAssetsPath: " + Application.streamingAssetsPath);
            Debug.Log("TemporaryCachePath: " + Application.temporaryCachePath);
            Debug.Log("PersistentDataPath: " + Application.persistentDataPath);
            WorkWithPreRestoreResource = workWithPreRestoreRes;
            EnableLoadAssetFromBundleInEditorPlayModeFromBuildPath = loadAssetFromBundleInEditorPlayModeFromBuildPath;
            EnableLoadAssetFromBundleInEditorPlayModeFromDownloadPath = loadAssetFromBundleInEditorPlayModeFromDownloadPath;
            LoadAssetFromResourcesInEditorPlayMode = loadAssetFromResourcesInEditorPlayMode;
            RestoreDependenceInLoadAssetFromResource = restoreDependenceInLoadAssetFromResource;
			return true;
		}

        /// <summary>
        /// Returns early while the table is non-empty, so repeat calls do nothing until Clear
        /// empties it.
        /// </summary>
        public bool InitlizeForGameStart()
        {
            if (bundleDataDict.Count != 0)
            {
                return true;
            }
            string p = null;
            if (EnableLoadAssetFromBundleInEditorPlayModeFromBuildPath)
            {
                p = Path.Combine(Utils.GetBundleFileRootForFileSys(), "BundleData.json");
            }
            else if (EnableLoadAssetFromBundleInEditorPlayModeFromDownloadPath)
            {
                p = Path.Combine(Utils.GetBundleFileRootForDownloadPath(), "BundleData.json");
            }
            // With neither bundle flag set p stays null and File.Exists returns false, so the
            // method logs an error and still returns true; a missing file also returns true, and
            // only empty content or failed deserialization return false.
            if (File.Exists(p))
            {
                Debug.Log("load BundleData " + p);
                string contents = File.ReadAllText(p);
                if (string.IsNullOrEmpty(contents))
                {
                    Debug.LogError("load bundleData fail path:" + p);
                    return false;
                }
                List<BundleData> bundleDataList = JsonConvert.DeserializeObject<List<BundleData>>(contents);
                if (bundleDataList == null)
                {
                    Debug.LogError("load bundleData DeserializeObject fail path:" + p);
                    return false;
                }
                foreach (BundleData bundleData in bundleDataList)
                {
                    // A duplicate bundle name makes Dictionary.Add throw, leaving the entries
                    // added so far in place.
                    bundleDataDict.Add(bundleData.name, bundleData);
                }
                Debug.Log("BundleData load success");
            }
            else
            {
                Debug.LogError("load bundleData fail path:" + p);
            }
            return true;
        }

        /// <summary>
        /// Tries the cache, then a bundle, then Resources. onLoaded runs at most once on success
        /// and not at all when every source fails, so callers detect failure by the callback never
        /// running.
        /// </summary>
        public IEnumerator LoadAsset(string path, Action<string, UnityEngine.Object> onLoaded)
        {
            UnityEngine.Object asset = GetAssetFromCache(path);
            if (asset != null)
            {
                onLoaded(path, asset);                
                yield break;
            }

            // The wrapper records the asset so the Resources fallback below runs only when the
            // bundle attempt produced nothing.
            var iter = LoadAssetFromBundle(path, (lpath, lasset) =>
            {
                asset = lasset;
                onLoaded(lpath, lasset);
            });
            // Each step of the inner iterator becomes one yield here, so the whole chain advances
            // one step per MoveNext of the outermost caller; the values the inner iterator yields
            // are dropped.
            while (iter.MoveNext()) {
                yield return null;
            }
            if (asset != null) {
                yield break;
			}

            var liter = LoadAssetFromResource(path, onLoaded);
            while (liter.MoveNext())
            {
                yield return null;
            }
        }

        /// <summary>
        /// Fallback source: after one initial yield it loads synchronously through ReourcesLoad,
        /// optionally restores dependencies, then caches and reports the asset; a failed load logs
        /// and never calls onLoaded.
        /// </summary>
        private IEnumerator LoadAssetFromResource(string path, Action<string, UnityEngine.Object> onLoaded)
        {
            Debug.Log("LoadAssetFromResource  " + path);
            yield return null;            
            UnityEngine.Object asset = ReourcesLoad(path);
            if (asset == null)
            {
                Debug.LogError("LoadAsset Resources.Load fail " + path);
                yield break;
            }
            if (RestoreDependenceInLoadAssetFromResource)
            {
                var riter = RestoreAssetDependence(asset, isAssetFromResourceLoad: true);
                while (riter.MoveNext())
                {
                    yield return null;
                }
            }

            // Cached only after dependencies are restored, so later cache hits return the restored
            // object.
            assetsDict[path] = new WeakReference(asset);
            onLoaded(path, asset);
        }

        /// <summary>
        /// Resources.Load takes paths without extension, so everything from the last '.' on is
        /// dropped: "UI/Icon.mat" becomes "UI/Icon" loaded as Material, "UI/Panel.prefab" becomes
        /// "UI/Panel" as GameObject, anything else is loaded untyped. A path with no '.' makes
        /// Substring throw, since LastIndexOf returns -1.
        /// </summary>
        public static UnityEngine.Object ReourcesLoad(string path)
        {
            UnityEngine.Object asset = null;
            string resFilePath = path.Substring(0, path.LastIndexOf('.'));
            if (path.EndsWith(".mat"))
            {
                asset = UnityEngine.Resources.Load(resFilePath, typeof(Material));
            }
            else if (path.EndsWith(".prefab"))
            {
                asset = UnityEngine.Resources.Load(resFilePath, typeof(GameObject));
            }
            else
            {
                asset = UnityEngine.Resources.Load(resFilePath);
            }
            return asset;
        }


        /// <summary>
        /// Maps the asset path to a bundle name with Utils.GetAssetDNNameFromPath and returns only
        /// that bundle's mainAsset. A missing bundle file ends with no callback, which lets
        /// LoadAsset fall back to Resources.
        /// </summary>
        private IEnumerator LoadAssetFromBundle(string path, Action<string,  UnityEngine.Object> onLoaded)
        {
            string bundleDNName = Utils.GetAssetDNNameFromPath(path);
            string fullPath = null;
            if (EnableLoadAssetFromBundleInEditorPlayModeFromBuildPath)
            {
                fullPath = string.Format("{0}{1}.assetBundle", Utils.GetBundleFileRootForFileSys(), bundleDNName);
            }
            else if (EnableLoadAssetFromBundleInEditorPlayModeFromDownloadPath)
            {
                fullPath = string.Format("{0}{1}.assetBundle", Utils.GetFilePersistentPath("DataRoot/AssetBundle/"), bundleDNName);
            }
            if (!File.Exists(fullPath))
            {
                Debug.Log("LoadAssetFromBundle fail !File.Exists " + fullPath);
                yield break;
            }
            Debug.Log("LoadAssetFromBundle fullPath=" + fullPath);
            UnityEngine.Object asset = null;
            // The callback copies mainAsset and releases its reference at once; UnloadBundle calls
            // Unload(false), which frees the bundle but keeps objects already loaded from it, so
            // the asset stays usable after the bundle and its parents are released.
            var liter = LoadBundle(bundleDNName, (s, b, ctx) =>
            {
                asset = b.mainAsset;
                ctx.UnloadBundle();
            });
            while (liter.MoveNext())
            {
                yield return null;
            }
            if (asset == null)
            {
                Debug.LogError("LoadAssetFromBundle fail " + fullPath);
                yield break;
            }
            Material mat = asset as Material;
            if (mat != null)
            {
                foreach (string k in mat.shaderKeywords)
                {
                    Debug.LogError(k);
                }
            }
            // Bundle assets get their dependencies restored unconditionally, whereas Resources
            // assets depend on RestoreDependenceInLoadAssetFromResource.
            IEnumerator riter = RestoreAssetDependence(asset, isBundleAsset: true);
            while (riter.MoveNext())
            {
                yield return null;
            }
            assetsDict[path] = new WeakReference(asset);
            Debug.Log("LoadAssetFromBundle OK fullPath=" + fullPath);
            onLoaded(path, asset);
        }

        private BundleData GetBundleData(string bundleDNName)
        {
            if (bundleDataDict.ContainsKey(bundleDNName))
            {
                return bundleDataDict[bundleDNName];
            }
            return null;
        }

        /// <summary>
        /// Removes the failed context so a later request starts a fresh load, and releases the
        /// reference this load took on an already loaded parent, which can unload that parent.
        /// </summary>
        private static void FailBundleLoading(BundleLoadingCtx vctx)
        {
            BundleLoadingCtx.bundleLoadingCtxDict.Remove(vctx.BundleName);
            vctx.IsDone = true;
            if (vctx.Parent != null)
            {
                vctx.Parent.UnloadBundle();
                vctx.Parent = null;
            }
        }

        /// <summary>
        /// One load per bundle name: a request for a name already in the static dictionary
        /// registers its callback, raising the reference count, and waits for IsDone instead of
        /// reading the file again. Example with child C whose parent is P: C's context gets count
        /// 1, LoadBundle(P) gives P count 1 and sets C.Parent, then C is read and fired; when the
        /// caller releases C its count hits 0, C unloads and releases P, which also reaches 0 and
        /// unloads.
        /// </summary>
        private IEnumerator LoadBundle(string bundleDNName, Action<string, AssetBundle, BundleLoadingCtx> onLoaded)
        {
            BundleLoadingCtx vctx = null;
            if (BundleLoadingCtx.bundleLoadingCtxDict.ContainsKey(bundleDNName))
            {
                vctx = BundleLoadingCtx.bundleLoadingCtxDict[bundleDNName];
                vctx.RegOnLoaded(onLoaded);
                while (!vctx.IsDone)
                {
                    yield return null;
                }
                yield break;
            }
            vctx = new BundleLoadingCtx(bundleDNName);
            vctx.RegOnLoaded(onLoaded);
            // Registered before any yield so overlapping requests for the same bundle find this
            // context and join it.
            BundleLoadingCtx.bundleLoadingCtxDict.Add(bundleDNName, vctx);

            BundleData bundleData = GetBundleData(bundleDNName);
            if (bundleData != null && !string.IsNullOrEmpty(bundleData.parent))
            {
                BundleData parentBundleData = GetBundleData(bundleData.parent);
                if (parentBundleData == null)
                {
                    Debug.LogError("parentBundleData is null " + bundleData.parent);
                    // On this failure path and the ones below, the context is removed and marked
                    // done, so any caller that joined it stops waiting.
                    FailBundleLoading(vctx);
                    yield break;
                }
                string dnName = parentBundleData.name;
                AssetBundle parentBundle = null;
                // The parent stays loaded while this child lives, because the reference taken here
                // is released only through vctx.Parent when the child's count reaches zero or its
                // load fails.
                var iter = LoadBundle(dnName, (s, bundle, ctx) =>
                {
                    parentBundle = bundle;
                    vctx.Parent = ctx;                   
                });
                while (iter.MoveNext())
                {
                    yield return null;
                }
                if (parentBundle == null)
                {
                    Debug.LogError("load parentBundle Fail " + dnName);
                    FailBundleLoading(vctx);
                    yield break;
                }
            }

            string fullPath = null;
            if (EnableLoadAssetFromBundleInEditorPlayModeFromBuildPath)
            {
                fullPath = string.Format("{0}{1}.assetBundle", Utils.GetBundleFileRootForFileSys(), bundleDNName);
            }
            else if (EnableLoadAssetFromBundleInEditorPlayModeFromDownloadPath)
            {
                fullPath = string.Format("{0}{1}.assetBundle", Utils.GetBundleFileRootForDownloadPath(), bundleDNName);
            }
            Debug.Log("LoadBundle fullPath=" + fullPath);
            byte[] buf = File.ReadAllBytes(fullPath);
            if (buf != null)
            {
                // Creates the bundle synchronously from the bytes just read; nothing yields
                // between reading the file and firing the callbacks.
                AssetBundle assetBundle = AssetBundle.CreateFromMemoryImmediate(buf);
                if (assetBundle == null)
                {
                    Debug.LogError(string.Format("CreateFromMemoryImmediate fail buf={0} path={1}", buf.Length, fullPath));
                    FailBundleLoading(vctx);
                    yield break;
                }
                // Fires every registered callback, including those of joined requests, before
                // IsDone lets their wait loops exit.
                vctx.FireOnLoaded(bundleDNName, assetBundle);
                vctx.IsDone = true;
            }
        }

        /// <summary>
        /// Only GameObjects with a LavaBundleHelper are affected. DependenceAssetList is rebuilt in
        /// the order of DependenceAssetPathList with one entry per path, null for skipped or failed
        /// ones, so index i of both lists refers to the same dependency when RestoreDependence is
        /// called.
        /// </summary>
        private IEnumerator RestoreAssetDependence(UnityEngine.Object asset, bool isBundleAsset = false,
            bool isAssetFromResourceLoad = false)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                LavaBundleHelper helper = go.GetComponent<LavaBundleHelper>();
                if (helper != null)
                {
                    helper.DependenceAssetList.Clear();
                    foreach (string dependAssetPath in helper.DependenceAssetPathList)
                    {
                        UnityEngine.Object dependAsset = null;
                        // A dependency of a non-bundle asset is skipped only when
                        // WorkWithPreRestoreResource is on, the path is not a prefab, and no
                        // bundle file exists for it under the build root; prefabs are always
                        // loaded.
                        if (!isBundleAsset && WorkWithPreRestoreResource && !dependAssetPath.EndsWith(".prefab") && !IsAssetBundleExistByAssetPath(dependAssetPath))
                        {
                            helper.DependenceAssetList.Add(null);
                        }
                        else
                        {
                            // Goes through the public LoadAsset, so dependencies use the cache,
                            // bundle and Resources fallbacks and may restore their own
                            // dependencies in turn.
                            IEnumerator iter = LoadAsset(dependAssetPath, (lpath, lasset) =>
                            {
                                dependAsset = lasset;
                            });
                            while (iter.MoveNext())
                            {
                                yield return null;
                            }

                            if (dependAsset == null)
                            {
                                Debug.LogError("RestoreAssetDependence fail " + dependAssetPath);
                            }
                            helper.DependenceAssetList.Add(dependAsset);
                        }
                    }
                    helper.RestoreDependence(true, false, false);
                }
            }
        }

        /// <summary>
        /// Checks only the build-path root, whichever source flag is set.
        /// </summary>
        private bool IsAssetBundleExistByAssetPath(string path)
        {
            string bundleDNName = Utils.GetAssetDNNameFromPath(path);
            string fileFullPath = string.Format("{0}{1}.assetBundle", Utils.GetBundleFileRootForFileSys(), bundleDNName);
            return File.Exists(fileFullPath);
        }

        /// <summary>
        /// A live entry returns its target; a collected entry is removed so the dictionary does not
        /// keep dead keys. Any miss returns null.
        /// </summary>
        UnityEngine.Object GetAssetFromCache (string path)
		{
            WeakReference wr = null;
            bool ok = assetsDict.TryGetValue(path, out wr);
            if (ok)
            {
                if (wr.IsAlive)
                {
                    Debug.Log("GetAssetFromCache OK " + path);
                    return wr.Target as UnityEngine.Object;
                }
                else
                {
                    Debug.Log("GetAssetFromCache MISS " + path);
                    assetsDict.Remove(path);
                }
            }
            else
            {
                Debug.Log("GetAssetFromCache NULL " + path);
            }
			return null;
		}
        /// <summary>
        /// Starts or polls an unused-asset unload without waiting for it, then empties the bundle
        /// table so the next InitlizeForGameStart reads BundleData.json again.
        /// </summary>
        internal  void Clear()
        {
            UnloadUnusedAsset();
            bundleDataDict.Clear();
            GC.Collect();
        }

        public void Destroy()
		{
		}

		/// <summary>
		/// Each call advances the timer; an unload starts once accumulated time exceeds
		/// unloadUnusedAssetsInterval.
		/// </summary>
		public void Tick ()
		{
			RegularlyUnloadUnusedAssets (unloadUnusedAssetsInterval);
		}

		/// <summary>
		/// Uses a zero interval, so an unload starts on this call if none is running and any time
		/// has accumulated; if one is running, this call only checks whether it finished.
		/// </summary>
		public void UnloadUnusedAsset ()
		{
			RegularlyUnloadUnusedAssets (0);
		}


		/// <summary>
		/// Two states: while idle, time accumulates until it exceeds interval, then the counter
		/// resets and an unload starts; while an unload runs, time does not accumulate and each
		/// call polls it, clearing it and running GC.Collect once done. With interval 60, the next
		/// unload begins after just over 60 units accumulate following the previous one's
		/// completion.
		/// </summary>
		void RegularlyUnloadUnusedAssets (float interval)
		{
			if (unloadOperation == null) {
				timeFromLastUnload += Timer.realDeltaTime;
				if (timeFromLastUnload > interval) {
					timeFromLastUnload = 0;
					unloadOperation = Resources.UnloadUnusedAssets ();
				}
			} 
			else if(unloadOperation.isDone)
			{
				unloadOperation = null;
                GC.Collect();
            }
		}
#region 加载文本文件相关
        /// <summary>
        /// Compares the build time on the first line of the persistent file list with the one
        /// shipped in StreamingAssets, then copies listed files from StreamingAssets to persistent
        /// storage. Copy iterators are drained with empty loops and the body never yields a value,
        /// so all of the work runs within the first MoveNext of this coroutine.
        /// </summary>
        public IEnumerator DealWithStreamingAssetPreProcess() {
            string oldStrFileList = LoadTextFile("StreamingAssetsFileList.txt");
            // With no old list the old build time stays DateTime.MinValue, so the unchanged-build
            // check below fails for any later build time and every listed file is copied.
            DateTime oldBuildTime = DateTime.MinValue;
            if (oldStrFileList != null) {
                // Splitting on both '\r' and '\n' leaves empty tokens for CRLF line endings, which
                // the loop below skips; DateTime.Parse throws if the first line is not a date.
                string[] oldTokens = oldStrFileList.Split(new char[] { '\r', '\n' });
                oldBuildTime = DateTime.Parse(oldTokens [0]);
            }
            // The new list overwrites the old one in persistent storage, which is why the old
            // build time is read first.
            var iter = CopyFileFromStreamingToPersistent("StreamingAssetsFileList.txt");
            while (iter.MoveNext()) {              
            }

            string newStrFileList = LoadTextFile ("StreamingAssetsFileList.txt");
			if (newStrFileList == null) {
				Debug.LogError("Can't load streamingAssetsFileList file. path = StreamingAssetsFileList.txt");
				yield break;
			}
                
            string [] tokens = newStrFileList.Split(new char[] { '\r', '\n' });
            DateTime buildTime = DateTime.Parse(tokens [0]);
            bool isThereAnyCopy = false;
            for (int i = 1; i < tokens.Length; i++) {
                string path = tokens [i];
                if (string.IsNullOrEmpty(path)) {
                    continue;
                }
                if (IsPersistentFileExist(path)) {
                    FileInfo fileInfo = new FileInfo(Utils.GetFilePersistentPath(path));
                    // A file is kept only when the build is unchanged and the persistent copy was
                    // written after that build time; a new build, or a file older than the build,
                    // is recopied. A copied file gets a fresh write time, so on the next run with
                    // the same build it is skipped.
                    if (buildTime == oldBuildTime && fileInfo.LastWriteTime > buildTime) {
                        continue;
                    }
                }
                isThereAnyCopy = true;
                var iterMove = CopyFileFromStreamingToPersistent(path);
                while (iterMove.MoveNext()) {
                }
            }
            //为了保证md5file文件一定存在,先强制更新一次
            if (isThereAnyCopy) {
                LavaDownloadManager.Instance.UpdateMD5ListFile(false);
                LavaDownloadManager.Instance.UpdateDwonloadSeq();
                SDKManager.instance.SpecialiCloudProcess();
            }
		}       

        /// <summary>
        /// Reads from persistent storage, not StreamingAssets, and returns null when the file is
        /// missing; LoadTextFileInPersistent behaves identically.
        /// </summary>
        public string LoadTextFile(string path) {
            string realPath = Utils.GetFilePersistentPath(path);
            if (!File.Exists(realPath)) {
                Debug.Log("Load file " + realPath + " error. File doesn't exist.");
                return null;
            }
            Debug.Log("LoadTextFileFromPersistent OK " + realPath);
            return File.ReadAllText(realPath);     
		}

        /// <summary>
        /// Byte counterpart of LoadTextFile, with the same null-on-missing rule.
        /// </summary>
        public byte[] LoadBytesFile(string path)
        {
            string realPath = Utils.GetFilePersistentPath(path);
            if (!File.Exists(realPath))
            {
                Debug.Log("Load file " + realPath + " error. File doesn't exist.");
                return null;
            }
            Debug.Log("LoadTextFileFromPersistent OK " + realPath);
            return File.ReadAllBytes(realPath);
        }

        public string LoadTextFileInPersistent(string path) {
			string realPath = Utils.GetFilePersistentPath (path);
			if (!File.Exists(realPath)) {
				Debug.Log("Load file " + realPath + " error. File doesn't exist.");
				return null;
			}
			Debug.Log("LoadTextFileFromPersistent OK " + realPath);
			return File.ReadAllText (realPath);     
		}

		/// <summary>
		/// Runs Utils.PrepareDirectory on the parent folder before WriteAllText, which replaces any
		/// existing file; SaveTextFileInPersistent does the same.
		/// </summary>
		public void SaveTextFile(string path,string text) {
			string realPath = Utils.GetFilePersistentPath (path);
            var parentPath=Path.GetDirectoryName(realPath);
            Utils.PrepareDirectory (parentPath);
			File.WriteAllText(realPath,text);     
		}

		public void SaveTextFileInPersistent(string path,string text) {
			string realPath = Utils.GetFilePersistentPath (path);
			Utils.PrepareDirectory (Path.GetDirectoryName(realPath));
			File.WriteAllText(realPath,text);
		}

        /// <summary>
        /// If the source could not be read, nothing is written and any earlier persistent copy is
        /// left as it was.
        /// </summary>
        public IEnumerator CopyFileFromStreamingToPersistent(string path) {
            byte[] fileContent=null;
            var iter = LoadFileFromStreamingAsset(path,(bytes)=> {

                fileContent = bytes;
            });
            while (iter.MoveNext())
            {
                yield return null;
            }
            if (fileContent!=null) {
                var destPath = Utils.GetFilePersistentPath(path);
                Utils.PrepareDirectory(Path.GetDirectoryName(destPath));
                File.WriteAllBytes(destPath, fileContent);
                Debug.Log("CopyFileFromStreamingToPersistent OK " + destPath);
            }
		}

		/// <summary>
		/// On platforms other than Android the file is read directly from disk. On Android,
		/// StreamingAssets sit inside the APK and cannot be read with System.IO, so the path is
		/// fetched with WWW through Utils.OpenURL. OnComplete runs only on success; a missing file
		/// or WWW error just logs.
		/// </summary>
		public IEnumerator LoadFileFromStreamingAsset(string path, Action<byte[]> OnComplete)
		{
			string realPath = Utils.GetFileStreamingAssetsPath (path);
			if (Application.platform != RuntimePlatform.Android) {

				FileInfo fi=new FileInfo(realPath);
				if(!fi.Exists){
					Debug.Log("Load file " + realPath + " error. File doesn't exist.");
					yield break;
				}
				OnComplete(File.ReadAllBytes(realPath));
				yield break;
			}

			WWW www = Utils.OpenURL (realPath);
			// Waits until the request finishes or reports an error, yielding once per step.
			while (!www.isDone && string.IsNullOrEmpty (www.error)) {                
                yield return null;
			}

			if (!string.IsNullOrEmpty(www.error)) {
				Debug.Log("Load file " + realPath + " error. File doesn't exist.");
				yield break;
			}
			OnComplete (www.bytes);
		}

		public bool IsPersistentFileExist(string path) {
			string realPath = Utils.GetFilePersistentPath (path);
			return File.Exists(realPath);
		}
        #endregion

        /// <summary>
        /// State for one bundle load: the callbacks waiting on it, a count of registered callers,
        /// the loaded bundle and the parent context it holds a reference on. The dictionary is
        /// static, so every ResourceManager shares it.
        /// </summary>
        protected class BundleLoadingCtx
        {
            public bool IsDone;
            public string errMsg = null;
            private event Action<string, AssetBundle,BundleLoadingCtx> OnLoaded;

            public static Dictionary<string, BundleLoadingCtx> bundleLoadingCtxDict = new Dictionary<string, BundleLoadingCtx>();
            public BundleLoadingCtx(string bundleName)
            {
                BundleName = bundleName;
            }
            public void FireOnLoaded(string path, AssetBundle bundle)
            {
                Bundle = bundle;
                if (OnLoaded != null)
                {
                    OnLoaded(path, bundle,this);
                }                
            }
            public void RegOnLoaded(Action<string, AssetBundle, BundleLoadingCtx> onLoaded)
            {
                OnLoaded += onLoaded;
                // Each registration is one reference, and each holder must call UnloadBundle once
                // for the bundle to unload.
                refrence++;
            }

            /// <summary>
            /// At zero the context leaves the dictionary, the bundle is unloaded with Unload(false)
            /// so already loaded objects survive, and the reference on the parent is released,
            /// which can cascade up the parent chain.
            /// </summary>
            internal void UnloadBundle()
            {
                refrence--;
                if (refrence == 0)
                {
                    BundleLoadingCtx.bundleLoadingCtxDict.Remove(BundleName);
                    Bundle.Unload(false);
                    if (Parent != null)
                    {
                        Parent.UnloadBundle();
                    }
                }
            }

            private int refrence = 0;
            public string BundleName;
            private AssetBundle Bundle;
            public BundleLoadingCtx Parent;
        }
    }
    /// <summary>
    /// Loads a fixed set of paths one after another through ResourceManager.LoadAsset, adding each
    /// result to a dictionary supplied by the caller. UI cameras are disabled from construction
    /// until the task stops, and the constructor starts the task itself.
    /// </summary>
    public class LoadAssetsTask : CoroutineTask
    {
        public HashSet<string> loadPaths;

        public Dictionary<string, UnityEngine.Object> loadedAssets;
        private ResourceManager _resourceManager;

        public LoadAssetsTask(string name_, HashSet<string> paths_, Dictionary<string, UnityEngine.Object> loadedAssets_)
            : base(name_, WorkingPriority.LoadingRes.ToInt())
        {
            // The path set is copied, so later changes by the caller do not affect this task,
            // while the result dictionary is shared with the caller.
            loadPaths = new HashSet<string>(paths_);
            loadedAssets = loadedAssets_;
            _resourceManager = ResourceManager.instance;
            UICamera.EnableAllUICamera(false);
            // Re-enables the UI cameras whenever the task stops, pairing with the disable above.
            onStop += (t) => {
                UICamera.EnableAllUICamera(true);
            };
            Start();
        }

        protected override IEnumerator CoroutineMethod()
        {
            yield return null;
            foreach (string path in loadPaths) {
                IEnumerator iter;
                try {
                    // A path that fails to load never calls back and is absent from loadedAssets;
                    // a path already present in it makes Add throw.
                    iter = _resourceManager.LoadAsset(path, (lpath, lasset) => {
                        loadedAssets.Add(lpath, lasset);
                    });
                }
                catch (Exception e) {
                    Debug.LogError("fail to LoadAsset for " + path);
                    throw e;
                }
                // MoveNext is wrapped on its own because C# forbids yield return inside a try
                // block that has a catch clause; the catch logs which path failed before
                // rethrowing.
                while (true) {
                    bool ret;
                    try {
                        ret = iter.MoveNext();
                    }
                    catch (Exception e) {
                        Debug.LogError("fail to LoadAsset for " + path);
                        throw e;
                    }
                    if (ret) {
                        yield return null;
                    }
                    else {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads each path synchronously from Resources with its extension removed. Paths under
        /// Assets/ArtistAssets/UI/ are loaded as UIAtlas and stored as the atlas's GameObject. The
        /// first path that loads nothing stops the loop, leaving later paths out of the dictionary.
        /// </summary>
        private IEnumerator LoadAsyncFromResource(HashSet<string> paths_, Dictionary<string, UnityEngine.Object> loadedAssets_)
        {
         
            yield return null;

            foreach (string path in paths_)
            {
                Debug.Log("LoadAsyncFromResource " + path);
                string resPath = path.Substring(0, path.LastIndexOf('.'));

                UnityEngine.Object asset = null;

                if (path.StartsWith("Assets/ArtistAssets/UI/"))
                {
                    Debug.Log("Load atlas at " + path);
                    UIAtlas atlas = Resources.Load(resPath, typeof(UIAtlas)) as UIAtlas;
                    if (atlas != null)
                    {
                        asset = atlas.gameObject;
                    }
                }
                else
                {
                    Debug.Log("Load object at " + path);
                    asset = Resources.Load(resPath);
                }

                if (asset == null)
                {
                    Debug.LogError("Cannot load resource at : " + resPath);
                    break;
                }
                Debug.Log("Loaded asset " + resPath);
                loadedAssets_.Add(path, asset);
            }
        }
    }
}
