/*
 * Lazily created MonoBehaviour that hosts coroutines and adds an overload running a callback once
 * a coroutine finishes. Clear stops everything it is running.
 */
using UnityEngine;
using System.Collections;
using System;

public class Quaterex_CoroutineManager : MonoBehaviour
{
    static Quaterex_CoroutineManager _instance = null;
    public static Quaterex_CoroutineManager instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("[Singleton]CoroutineManager", typeof(Quaterex_CoroutineManager));
                // DontDestroyOnLoad applies only in play mode, so an instance created outside play
                // mode isn't marked persistent.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(go);
                }

                _instance = go.GetComponent<Quaterex_CoroutineManager>();
                Debug.Log("[SingletonBehaviour] An inst of Quaterex_CoroutineManager is needed in the scene, so '" + go + "' was created with DontDestroyOnLoad.", go);
            }
            return _instance;
        }
    }
    
    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Debug.LogError("There should never be more than 1 coroutine manager singleton instance.");
        }
    }

    public void StartCoroutine(IEnumerator coroutine, Action stopAction)
    {
        StartCoroutine(PerformCoroutineAndAction(coroutine, stopAction));
    }

    private IEnumerator PerformCoroutineAndAction(IEnumerator coroutine, Action stopAction)
    {
        // Yielding the inner coroutine waits until it ends. If Clear stops both coroutines first,
        // stopAction never runs.
        yield return StartCoroutine(coroutine);
        if (stopAction != null)
        {
            stopAction();
        }
    }

    internal void Clear()
    {
        StopAllCoroutines();
    }
}
