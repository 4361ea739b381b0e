/*
 * Base component for a screen layer. It loads prefabs by path, instantiates them under a hidden
 * MountPoint child, and shows or hides that mount point from its depth and covered state.
 * LoadGameObjects records the paths and hands them to a LoadAssetsTask. The task's stop handler
 * instantiates the results, finds the cameras, applies cameraDepth and raises LoadOk or
 * LoadFailed. depth and covered only mark the layer dirty, and Update applies the change;
 * cameraDepth takes effect immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;

public static class ScreenLayerEvent
{
    // screen event names
    static public string LoadOk = "LoadOK";
    static public string LoadFailed = "LoadFailed";
    static public string PreUnload = "PreUnload";
    static public string PushScreenStack = "PushScreenStack";
    static public string PopScreenStack = "PopScreenStack";
    static public string VisibleChange = "VisibleChange";
}

public static class ControlInputEvent
{
    // control input event names
    static public string Click = "Click";
    static public string DoubleClick = "DoubleClick";
    static public string Hover = "Hover";
    static public string Press = "Press";
    static public string Select = "Select";
    static public string Scroll = "Scroll";
    static public string Drag = "Drag";
    static public string Drop = "Drop";
    static public string Key = "Key";
    static public string Submit = "Submit";
}

public abstract class QuaterexScreenLayer : MonoBehaviour
{
    #region ScreenLayer

    /// <summary>
    /// Raised with the layer name, an event name from ScreenLayerEvent and a null third argument;
    /// every raise checks for subscribers first.
    /// </summary>
    public event ScreenLayerDelegate events;

    public int RefrenceCount;
    public abstract ScreenLayerType layerType { get; }
    public abstract Rect inputRange { get; set; }
    public string name { get { return this.gameObject.name; } }
    public GameObject layerGameObject { get { return this.gameObject; } }
    public bool isUserGuide { set; get; }
    public bool opaque { get; protected set; }
    public bool fullScreen { get; protected set; }

    private Transform mountTrans;

    void Awake()
    {
        // Content is parented here rather than to the layer itself, so toggling this one child
        // shows or hides all loaded objects. It starts inactive until depth and covered make the
        // layer visible.
        mountTrans = new GameObject("MountPoint").transform;
        mountTrans.parent = this.transform;
        mountTrans.localPosition = Vector3.zero;
        mountTrans.localScale = Vector3.one;
        mountTrans.localRotation = Quaternion.identity;
        mountTrans.gameObject.SetActive(false);
        isLoaded = false;
    }

    public Camera layerCamera { get; protected set; }
    public UICamera uiCamera { get; protected set; }

    void Update()
    {
        // Example: setting depth from -1 to 2 with covered false makes shouldBeActive true, and
        // the mount point is enabled in the next Update rather than in the setter.
        if (activeDirty)
        {
            bool shouldBeActive = depth >= 0 && !covered;
            if (shouldBeActive != mountTrans.gameObject.activeSelf)
            {
                mountTrans.gameObject.SetActive(shouldBeActive);
            }
            activeDirty = false;
        }
        // Countdown in frames: a value of 2 enables input on the second Update after it is set,
        // and 0 means nothing is pending.
        if (inputEnableNextTick != 0)
        {
            inputEnableNextTick--;
            if (inputEnableNextTick == 0)
            {
                inputEnable = true;
            }
        }
    }

    void UpdateCameraDepth()
    {
        if (layerCamera != null)
        {
            // A negative depth leaves the camera's depth and clear flags as they were.
            if (_cameraDepth < 0)
            {
                Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", and disactive its mount point.");
                return;
            }
            else if (_cameraDepth == 0)
            {
                // Depth 0 is treated as the bottom layer: its camera clears to solid black, so
                // nothing beneath it shows through.
                layerCamera.depth = _cameraDepth;
                if (visible && !mountTrans.gameObject.activeSelf)
                {
                    mountTrans.gameObject.SetActive(true);
                }
                Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", set clear flag to SolidColor and Depth");
                layerCamera.clearFlags = CameraClearFlags.SolidColor;
                layerCamera.backgroundColor = Color.black;
            }
            else
            {
                // Higher layers clear only the depth buffer, so they draw over whatever
                // lower-depth cameras rendered.
                layerCamera.depth = _cameraDepth;
                if (visible && !mountTrans.gameObject.activeSelf)
                {
                    mountTrans.gameObject.SetActive(true);
                }
                Debug.Log("Set layer " + this.name + "'s camera depth to " + _cameraDepth + ", set clear flag to only Depth");
                layerCamera.clearFlags = CameraClearFlags.Depth;
            }
        }
        else
        {
            Debug.Log("Update Camera depth, but cannot find camera at layer " + this.name);
        }
    }

    public void Destroy()
    {
        GameObject.Destroy(this.gameObject);
        Debug.Log("Layer " + this.name + " destroied.");
    }

    #region Loading
    public bool LoadGameObjects(string[] pathList)
    {
        // Null or empty input fails without touching the previous path lists.
        if (pathList == null || pathList.Length == 0)
        {
            Debug.LogError("Cannot load asset from invalid path");
            return false;
        }
        // Duplicates are kept in this list but collapsed in assetPaths. For example, ["a", "",
        // "a"] gives the list a, a and the set {a}, so one asset is loaded and instantiated twice.
        loadGameObjectPathList = new List<string>();
        this.assetPaths.Clear();
        foreach (string path in pathList)
        {
            if (!string.IsNullOrEmpty(path))
            {
                loadGameObjectPathList.Add(path);
                this.assetPaths.Add(path);
            }
        }

        if (this.assetPaths.Count == 0)
        {
            Debug.LogError("Cannot find any valid path in pathList.");
            return false;
        }

        // Assets left over from an earlier load are only reported, and loading continues with the
        // dictionary as it is.
        if (this.loadedAssets.Count != 0)
        {
            Debug.LogError("Unhandle situation in LoadGameObjects");
        }
        LoadAssetsTask task = new LoadAssetsTask("LoadAssetsTask@" + this.name, this.assetPaths, this.loadedAssets);
        // Instantiation, camera lookup and the LoadOk event all happen in OnLoadAssetsTaskStopped
        // when this task stops.
        task.onStop += OnLoadAssetsTaskStopped;
        return true;
    }

    protected void OnLoadAssetsTaskStopped(Task task_)
    {
        LoadAssetsTask task = task_ as LoadAssetsTask;
        if (task == null)
        {
            Debug.LogError("Invalid load assets task.");
            return;
        }

        // Unsubscribes first, so this task can't call the handler again.
        task.onStop -= OnLoadAssetsTaskStopped;

        // A count mismatch raises LoadFailed but doesn't end the method: whatever did load is
        // still instantiated, and LoadOk follows.
        if (this.assetPaths.Count != this.loadedAssets.Count)
        {
            Debug.LogError(string.Format("Load assets for layer {0} error.", name));

            if (events != null)
            {
                events(name, ScreenLayerEvent.LoadFailed, null);
            }
        }

        foreach (string path in loadGameObjectPathList)
        {
            UnityEngine.Object obj;
            // Paths absent from loadedAssets are skipped silently; only assets that are present
            // but aren't GameObjects are logged.
            if (loadedAssets.TryGetValue(path, out obj))
            {
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    GameObject newGo = GameObject.Instantiate(go) as GameObject;
                    AddGameObject(newGo);
                }
                else
                {
                    Debug.LogError("OnLoadAssetsTaskStopped asset not loaded " + path);
                }
            }
        }

        // includeInactive is true because the new content sits under the mount point, which may be
        // inactive here. The first camera found becomes layerCamera.
        Camera[] cameras = this.gameObject.GetComponentsInChildren<Camera>(true);
        if (cameras != null && cameras.Length > 0)
        {
            layerCamera = cameras[0];
        }
        else
        {
            Debug.LogWarning("Can't find camera in layer.");
        }

        UICamera[] uiCameras = this.gameObject.GetComponentsInChildren<UICamera>(true);
        if (uiCameras != null && uiCameras.Length > 0)
        {
            uiCamera = uiCameras[0];
        }
        Debug.Log("Loaded layer " + this.name + ", camera : " + layerCamera);
        // Applies any cameraDepth set before a camera existed, since the setter found no camera at
        // that time.
        UpdateCameraDepth();
        isLoaded = true;
        if (events != null)
        {
            events(name, ScreenLayerEvent.LoadOk, null);
        }
    }

    #region Unload
    public bool unloaded
    {
        get
        {
            return false;
        }
        protected set
        {
        }
    }

    public void Unload()
    {
        opaque = false;
        fullScreen = false;
    }

    public void Reload()
    {
        
        if (events != null)
        {
            isLoaded = true;
            events(name, ScreenLayerEvent.LoadOk, null);
        }
    }

    #endregion


    public HashSet<string> assetPaths { get { return _assetPaths; } }
    public Dictionary<string, UnityEngine.Object> loadedAssets { get { return _loadedAssets; } }
    public HashSet<string> failedAssetPaths { get { return _failedAssetPaths; } }
    #endregion

    #region GameObject

    public void AddGameObject(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // Assigning transform.parent keeps the world position, which would change the local
        // values. Restoring them places the object relative to the mount point as it was authored.
        var backupLocalPos = go.transform.localPosition;
        var backupLocalScale = go.transform.localScale;
        var backupLocalRot = go.transform.localRotation;
        go.transform.parent = mountTrans;
        go.transform.localPosition = backupLocalPos;
        go.transform.localScale = backupLocalScale;
        go.transform.localRotation = backupLocalRot;

        // When several objects carry QuaterexLayoutDesc, the last one added sets opaque and
        // fullScreen.
        var layoutDesc = go.GetComponent<QuaterexLayoutDesc>();
        if (layoutDesc != null)
        {
            opaque = layoutDesc.opaque;
            fullScreen = layoutDesc.fullScreen;
        }
    }

    public void AddGameObjects(GameObject[] goList)
    {
        if (goList == null)
        {
            return;
        }
        foreach (var go in goList)
        {
            AddGameObject(go);
        }
    }

    #endregion

    #region Call back

    internal void NotifyPushScreenStack()
    {
        if (events != null)
        {
            events(name, ScreenLayerEvent.PushScreenStack, null);
        }
    }

    internal void NotifyPopScreenStack()
    {
    }
    #endregion

    #region LayerAttribute
    int _depth = -1;
    public int depth
    {
        get
        {
            return _depth;
        }
        set
        {
            // lastDepth and the dirty flag change only on a real change, so setting the same depth
            // twice doesn't overwrite lastDepth.
            if (_depth != value)
            {
                lastDepth = _depth;
                _depth = value;
                activeDirty = true;
            }
        }
    }

    int _lastDepth = -1;
    public int lastDepth
    {
        get
        {
            return _lastDepth;
        }
        protected set
        {
            _lastDepth = value;
        }
    }

    bool _covered = false;
    public bool covered
    {
        get
        {
            return _covered;
        }
        set
        {
            if (_covered != value)
            {
                _covered = value;
                activeDirty = true;
            }
        }
    }
    
    public int inputEnableNextTick = 0;
    bool activeDirty = false;

    int _cameraDepth = -1;
    public bool inputEnable
    {
        get
        {
            // Without a uiCamera the layer reports input as disabled, and the setter has no
            // effect.
            return uiCamera != null && uiCamera.enabled;
        }
        set
        {
            if (uiCamera != null && uiCamera.enabled != value)
            {
                uiCamera.enabled = value;
            }
        }
    }
    public int cameraDepth
    {
        get
        {
            return _cameraDepth;
        }
        set
        {
            // Unlike depth, this applies at once through UpdateCameraDepth instead of waiting for
            // Update.
            if (_cameraDepth != value)
            {
                _cameraDepth = value;
                UpdateCameraDepth();
            }
        }
    }

    /// <summary>
    /// Uses the same rule as Update applies to the mount point, but reads the current values. It
    /// can therefore differ from the mount point's state until the next Update.
    /// </summary>
    public bool visible { get { return depth >= 0 && !covered; } }

    public bool isLoaded { get; private set; }
    public bool isAlwaysOnTopOfStack { get; set; } 

    List<string> loadGameObjectPathList;
    HashSet<string> _assetPaths = new HashSet<string>();
    Dictionary<string, UnityEngine.Object> _loadedAssets = new Dictionary<string, UnityEngine.Object>();
    HashSet<string> _failedAssetPaths = new HashSet<string>();
    #endregion
    #endregion
} 
