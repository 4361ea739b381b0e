/*
 * Lazily creates one GameObject carrying this component and re-raises Unity's Update, FixedUpdate
 * and OnDestroy callbacks as C# events, so plain classes can run on the frame loop by subscribing.
 * A static counter records how many Update calls have happened.
 */
using System;
using UnityEngine;

public class Lava_HeartBeat : MonoBehaviour
{
    /// <summary>
    /// Incremented before the onUpdating subscribers run, so during the first frame's handlers it
    /// already reads 1.
    /// </summary>
    public static Int64 TickCount = 0;

    public event Action onUpdating;
    public event Action onFixedUpdating;
    public event Action onDestroying;

    private static Lava_HeartBeat _instance = null;

    public static Lava_HeartBeat instance
    {
        get
        {
            //工具+运行时采用自动创建的方式
            if (_instance == null)
            {
                var obj = new GameObject("[Singleton]HeartBeat", typeof(Lava_HeartBeat));
                // Only in play mode is the object kept across scene loads; in editor tooling it is
                // created without that call.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(obj); //删除此行代码之后，家园可以导入，但是不能返回本地关卡
                }
                //取得实例，如果没有则创建实例
                _instance = obj.GetComponent<Lava_HeartBeat>();
                Debug.Log("[SingletonBehaviour] An inst of Lava_HeartBeat is needed in the scene, so '" + obj +
                  "' was created with DontDestroyOnLoad.");
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Awake runs inside the new GameObject call above, before _instance is assigned, so the
        // auto-created instance never trips this check. A second instance is only reported; it is
        // neither destroyed nor stored.
        if (_instance != null && _instance != this)
        {
            Debug.LogError("There should never be more than 1 heart beat singleton instance.");
        }
    }

    // Update is called once per frame
    void Update()
    {
        TickCount++;
        if (onUpdating != null)
        {
            onUpdating();
        }
    }

    void FixedUpdate()
    {
        if (onFixedUpdating != null)
        {
            onFixedUpdating();
        }
    }

    void OnDestroy()
    {
        if (onDestroying != null)
        {
            onDestroying();
        }
    }
}
