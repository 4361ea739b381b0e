using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Owns the screen layers by name and the stack that shows them. A layer on the stack gets its
    /// index as depth, bottom first; always-on-top layers stay above the rest, and an opaque
    /// full-screen layer covers the layers below it.
    /// </summary>
    public class SceneManager
    {
        private static SceneManager _instance;
        public static SceneManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SceneManager();
                }
                return _instance;
            }
        }

        private GameObject _root;
        private Dictionary<string, QuaterexScreenLayer> _layerDict = new Dictionary<string, QuaterexScreenLayer>();
        private List<QuaterexScreenLayer> _stack = new List<QuaterexScreenLayer>();
        private List<QuaterexScreenLayer> _reloadList = new List<QuaterexScreenLayer>();

        /// <summary>
        /// Parent of the pooled, inactive list items.
        /// </summary>
        public GameObject UIObjectPoolDummy { get; private set; }

        protected SceneManager()
        {
            _root = new GameObject("SceneManager");
            GameObject.DontDestroyOnLoad(_root);
            UIObjectPoolDummy = new GameObject("UIObjectPoolDummy");
            UIObjectPoolDummy.transform.parent = _root.transform;
            UIObjectPoolDummy.SetActive(false);
        }

        /// <summary>
        /// A new layer starts loading its prefabs and raises LoadOk or LoadFailed when done. The
        /// caller subscribes after this returns, so a layer that is already loaded raises LoadOk
        /// again on the next tick.
        /// </summary>
        public QuaterexScreenLayer FindOrCreateLayer(string name, ScreenLayerType type, params string[] pathList)
        {
            QuaterexScreenLayer layer;
            if (_layerDict.TryGetValue(name, out layer))
            {
                layer.RefrenceCount++;
                if (layer.isLoaded && !_reloadList.Contains(layer))
                {
                    _reloadList.Add(layer);
                }
                return layer;
            }

            var go = new GameObject(name);
            go.transform.parent = _root.transform;
            if (type == ScreenLayerType.Scene)
            {
                layer = go.AddComponent<QuaterexSceneLayer>();
            }
            else
            {
                layer = go.AddComponent<QuaterexUILayer>();
            }
            layer.RefrenceCount = 1;
            _layerDict.Add(name, layer);
            if (!layer.LoadGameObjects(pathList))
            {
                Debug.LogError("SceneManager::FindOrCreateLayer fail to load layer " + name);
            }
            return layer;
        }

        public void PushStack(QuaterexScreenLayer layer)
        {
            if (layer == null)
            {
                return;
            }
            _stack.Remove(layer);
            int index = _stack.Count;
            if (!layer.isAlwaysOnTopOfStack)
            {
                while (index > 0 && _stack[index - 1].isAlwaysOnTopOfStack)
                {
                    index--;
                }
            }
            _stack.Insert(index, layer);
            UpdateStack();
            layer.NotifyPushScreenStack();
        }

        public void RemoveFromStack(QuaterexScreenLayer layer)
        {
            if (layer == null || !_stack.Remove(layer))
            {
                return;
            }
            layer.depth = -1;
            layer.cameraDepth = -1;
            layer.NotifyPopScreenStack();
            UpdateStack();
        }

        public void PopStack()
        {
            RemoveFromStack(GetStackTop());
        }

        /// <summary>
        /// The highest layer below the always-on-top ones, or null.
        /// </summary>
        public QuaterexScreenLayer GetStackTop()
        {
            for (int i = _stack.Count - 1; i >= 0; i--)
            {
                if (!_stack[i].isAlwaysOnTopOfStack)
                {
                    return _stack[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The layer's index from the bottom of the stack, or -1 when it is not on the stack.
        /// </summary>
        public int GetDepthInStack(QuaterexScreenLayer layer)
        {
            return _stack.IndexOf(layer);
        }

        /// <summary>
        /// Takes the layer off the stack; the layer itself is destroyed when its last user lets it go.
        /// </summary>
        public void DestroyLayer(QuaterexScreenLayer layer)
        {
            if (layer == null)
            {
                return;
            }
            RemoveFromStack(layer);
            if (--layer.RefrenceCount > 0)
            {
                return;
            }
            _layerDict.Remove(layer.name);
            _reloadList.Remove(layer);
            layer.Destroy();
        }

        public void Tick()
        {
            if (_reloadList.Count == 0)
            {
                return;
            }
            var layers = _reloadList.ToArray();
            _reloadList.Clear();
            foreach (var layer in layers)
            {
                layer.Reload();
            }
        }

        public void Destroy()
        {
            foreach (var layer in _layerDict.Values)
            {
                layer.Destroy();
            }
            _layerDict.Clear();
            _stack.Clear();
            _reloadList.Clear();
        }

        void UpdateStack()
        {
            bool covered = false;
            for (int i = _stack.Count - 1; i >= 0; i--)
            {
                var layer = _stack[i];
                layer.depth = i;
                layer.covered = covered;
                layer.cameraDepth = i;
                if (layer.opaque && layer.fullScreen)
                {
                    covered = true;
                }
            }
        }
    }
}
