/*
 * Base for a screen task that shows one UI layer plus dynamically loaded sprite atlases. Start
 * blocks input, refreshes the data cache and begins both the layer load and the dynamic-resource
 * load. Each completion handler checks that both loads are done and only then pushes the layer,
 * updates the view and unblocks input. Pause removes the layer from the scene stack, while resume
 * either pushes it back and refreshes the view or reloads dynamic resources first. Tags naming
 * what changed accumulate in _storedUpdateViewParam and are passed to the view update, which then
 * clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;


namespace Quaterex.ProjectM.Tasks
{
	public abstract class UITaskBase : Task
	{
		protected static string UVParam_DataCacheUpdated = "[DataCacheUpdated]";
		protected static string UVParam_DyResLoaded = "[DyResLoaded]";

		/// <summary>
		/// Set false when a dynamic load begins and true once atlases are resolved or nothing
		/// needed loading; it is one half of the completion check.
		/// </summary>
		protected bool _isDynamicResLoaded = false;
		/// <summary>
		/// Sprites currently held, keyed by name; kept across reloads so that only newly appearing
		/// keys cause an atlas load.
		/// </summary>
		protected Dictionary<string, SpriteInfo> _spriteDict = new Dictionary<string, SpriteInfo>();
		protected string _storedUpdateViewParam = string.Empty;
		protected abstract bool IsNeedReloadDynamicRes();
		protected abstract bool IsNeedUpdateDynamicDataCache();
		/// <summary>
		/// Input-block flag set at start and by BlockUIInput, cleared by UnblockUIInput; while true
		/// the main-UI button handler returns early.
		/// </summary>
		protected bool boc = false;


		protected QuaterexScreenLayer _uiLayer = null;
		protected UIControllerBase _uiCtrl = null;

		public UITaskBase(string name) : base(name, 2) { }

		public virtual void PrepareForStart(Action onPrepareOk, Action onPrepareFail) { }

		protected override bool OnStart()
		{
			boc = true;
			UpdateDynamicDataCache();
			StartLoadRes();

			return true;
		}

		/// <summary>
		/// The controller context is cleared before the layer is destroyed; each step is skipped
		/// when its reference is null.
		/// </summary>
		protected override void OnStop()
		{
			if (_uiCtrl != null)
			{
				_uiCtrl.ClearContext();
				_uiCtrl = null;
			}

			var sm = SceneManager.instance;
			if (_uiLayer != null)
			{
				sm.DestroyLayer(_uiLayer);
			}
		}

		protected override bool OnResume()
		{
			// The cache update runs before the reload check, so the stored tags already include
			// the cache change when the view is refreshed.
			if (IsNeedUpdateDynamicDataCache())
			{
				UpdateDynamicDataCache();
			}

			if (IsNeedReloadDynamicRes())
			{
				BlockUIInput();
				StartLoadDynamicRes(OnDynamicResLoadFinished);
			}
			else
			{
				SceneManager.instance.PushStack(_uiLayer);
				UpdateDynamicDataToView(_storedUpdateViewParam);
			}
			return true;
		}

		protected override void OnPause()
		{
			SceneManager.instance.RemoveFromStack(_uiLayer);
		}

		protected virtual void PreOnLoadResComplete() { }
		protected virtual void OnLoadResComplete()
		{
			// The layer is pushed before the controller check, so a missing controller throws with
			// the layer already on the stack.
			SceneManager.instance.PushStack(_uiLayer);
			if (_uiCtrl == null)
			{
				throw new InvalidOperationException("UI controller is not set.");
			}

			UpdateDynamicDataToView(_storedUpdateViewParam);
			UnblockUIInput();
		}

		#region ResLoading

		protected virtual void StartLoadRes()
		{
			StartLoadLayerRes(OnLayerLoadFinished);
			StartLoadDynamicRes(OnDynamicResLoadFinished);
		}

		protected virtual void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
		{
			throw new NotSupportedException("StartLoadLayerRes must be overridden.");
		}

		protected virtual void OnLayerLoadFinished(string layerName, string eventName, string param)
		{
			// The handler detaches itself only on the layer's load-ok event while the task is not
			// stopped; completion is checked on every event regardless.
			if (layerName == _uiLayer.name && eventName == ScreenLayerEvent.LoadOk && state != TaskState.Stopped)
			{
				_uiLayer.events -= OnLayerLoadFinished;
			}

			if (CheckLoadResComplete())
			{
				PreOnLoadResComplete();
				OnLoadResComplete();
			}
		}

		protected virtual bool CheckLoadResComplete()
		{
			return _uiLayer.isLoaded && _isDynamicResLoaded;
		}

		protected virtual void StartLoadDynamicRes(Action<Task> OnFinished)
		{
			Debug.Log("UITaskBase::StartLoadDynamicRes");

			// Example: with no sprites and no other paths, loadPaths stays empty, so the flag is
			// set at once and completion is checked synchronously with "[DyResLoaded]" already
			// stored.
			_isDynamicResLoaded = false;
			AddStoredUpdateViewParam(UVParam_DyResLoaded);
			ClearDynamicRes();

			Dictionary<string, SpriteInfo> newDict = new Dictionary<string, SpriteInfo>();
			CollectAllSpriteForLoadDynamicRes(newDict);
			HashSet<string> loadPaths = new HashSet<string>();
			CollectAllSpriteResPathForLoadDynamicRes(loadPaths, newDict, _spriteDict);
			CollectAllOthersResPathForLoadDynamicRes(loadPaths);

			if (loadPaths.Count > 0)
			{
				Dictionary<string, UnityEngine.Object> loadedAssets = new Dictionary<string, UnityEngine.Object>();
				LoadAssetsTask task = new LoadAssetsTask(null, loadPaths, loadedAssets);
				// Completion then continues in OnDynamicResLoadFinished through the load task's
				// stop event.
				if (OnFinished != null)
				{
					task.onStop += OnFinished;
				}
			}
			else
			{
				_isDynamicResLoaded = true;
				if (CheckLoadResComplete())
				{
					PreOnLoadResComplete();
					OnLoadResComplete();
				}
			}
		}

		protected virtual void UpdateDynamicDataCache()
		{
			AddStoredUpdateViewParam(UVParam_DataCacheUpdated);
			UpdateDynamicDataCacheImpl();
		}

		protected virtual void UpdateDynamicDataCacheImpl() { }

		protected virtual void CollectAllSpriteForLoadDynamicRes(Dictionary<string, SpriteInfo> spriteDict) { }
		/// <summary>
		/// Diffs old against new by key. Example: old {a,b} and new {b,c} removes a, keeps b with
		/// its loaded atlas, adds c and queues only c's atlas path.
		/// </summary>
		protected virtual void CollectAllSpriteResPathForLoadDynamicRes(HashSet<string> atlasPaths, Dictionary<string, SpriteInfo> newDict, Dictionary<string, SpriteInfo> oldDict)
		{
			List<string> needRemoveKeys = new List<string>();
			foreach (var kvp in oldDict)
			{
				if (!newDict.ContainsKey(kvp.Key))
				{
					needRemoveKeys.Add(kvp.Key);
				}
			}

			foreach (var k in needRemoveKeys)
			{
				oldDict.Remove(k);
			}

			foreach (var kvp in newDict)
			{
				if (!oldDict.ContainsKey(kvp.Key))
				{
					oldDict.Add(kvp.Key, kvp.Value);
					atlasPaths.Add(kvp.Value.atlasPath);
				}
			}
		}
		protected virtual void CollectAllOthersResPathForLoadDynamicRes(HashSet<string> atlasPaths) { }
		protected virtual void OnDynamicResLoadFinished(Task task)
		{
			var loadAssetsTask = task as LoadAssetsTask;
			if (loadAssetsTask == null)
			{
				Debug.LogError("Unexpected task.");
				return;
			}

			// Entries that already hold an atlas are skipped. A missing asset, or a GameObject
			// without a UIAtlas, is logged and left null, and loading still counts as finished.
			foreach (var kvp in _spriteDict)
			{
				if (kvp.Value.atlas != null)
				{
					continue;
				}

				UnityEngine.Object obj = null;
				if (!loadAssetsTask.loadedAssets.TryGetValue(kvp.Value.atlasPath, out obj))
				{
					Debug.LogError("can not load res " + kvp.Key);
					continue;
				}

				GameObject gameObj = obj as GameObject;
				if (gameObj != null)
				{
					kvp.Value.atlas = gameObj.GetComponent<UIAtlas>();
				}

				if (kvp.Value.atlas == null)
				{
					Debug.LogError("can not load res " + kvp.Key);
					continue;
				}
			}
			Debug.Log("OnDynamicResLoadFinished " + _spriteDict.ToStringFull());

			_isDynamicResLoaded = true;
			if (CheckLoadResComplete())
			{
				PreOnLoadResComplete();
				OnLoadResComplete();
			}
		}
		#endregion

		#region DynamicDataToView

		protected void UpdateDynamicDataToView(string param = "")
		{
			UpdateDynamicDataToViewImpl(param);
			PostUpdateDynamicDataToView();
		}

		protected virtual void UpdateDynamicDataToViewImpl(string param = "") { }

		protected virtual void PostUpdateDynamicDataToView()
		{
			_storedUpdateViewParam = string.Empty;
		}

		protected virtual void ClearDynamicRes()
		{
		}

		protected virtual void UpdateDynamicDataAndView()
		{
			if (IsNeedUpdateDynamicDataCache())
			{
				UpdateDynamicDataCache();
			}

			if (IsNeedReloadDynamicRes())
			{
				BlockUIInput();
				StartLoadDynamicRes(OnDynamicResLoadFinished);
			}
			else
			{
				UpdateDynamicDataToView(_storedUpdateViewParam);
			}
		}

		#endregion

		#region UpdateViewStoredParam
		/// <summary>
		/// Tags concatenate: a cache update followed by a dynamic load yields
		/// "[DataCacheUpdated][DyResLoaded]" until PostUpdateDynamicDataToView resets the value to
		/// empty.
		/// </summary>
		protected void AddStoredUpdateViewParam(string param)
		{
			_storedUpdateViewParam += param;
		}
		#endregion

		protected virtual void OnUIMainUIButtonClick()
		{
			// Ignored while input is blocked or the task is not running; otherwise this task
			// pauses and the main scene task starts.
			if (boc) return;

			if (state != TaskState.Running)
			{
				return;
			}
			PMCommonUtility.PlaySoundWithID("CancelButton");
			OnUserGuideEnd();
			Pause();

			UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, null);
		}

		protected virtual void OnUserGuideEnd() { }


		/// <summary>
		/// Searches inactive children too, returns the first match, and throws when there is none.
		/// </summary>
		protected static T GetController<T>(GameObject root) where T : UIControllerBase
		{
			var ctrls = root.GetComponentsInChildren<T>(true);
			if (ctrls.Length == 0)
			{
				throw new Exception(string.Format("{0} can not find", typeof(T).Name));
			}
			return ctrls[0];
		}

		public void BlockUIInput()
		{
			boc = true;
		}

		public void UnblockUIInput()
		{
			boc = false;
		}


	}
}
