/*
 * Each step of the preprocessing iterator takes its own frame, then the device is kept from
 * sleeping and the GameClient instance is cached for the quit handler. Task names become objects
 * by reflection: blank names are skipped, and a name that yields no Task instance only logs a
 * warning. The loading UI and the tips singleton are set up after all listed tasks have started,
 * and quitting closes the server connection if there is one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;

/// <summary>
/// Runs at scene start: it finishes streaming-asset preprocessing, then starts each task named in
/// taskList from the Quaterex.ProjectM.Tasks namespace.
/// </summary>
public class TaskLauncher : MonoBehaviour
{
    public List<string> taskList;
	public TaskLauncher()
	{
		
	}
		
	void StripeTroubleShooting()
	{
        Int32Converter int32conv = new Int32Converter();
	}

    IEnumerator Start()
    {
        IEnumerator iter = ResourceManager.instance.DealWithStreamingAssetPreProcess();
        // The iterator's yielded values are discarded; yield return null waits one frame per step.
        while (iter.MoveNext())
        {
            yield return null;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        _gameClient = GameClient.instance;

        for (int i = 0; i < taskList.Count; i ++ )
        {
            var taskName = taskList[i];
            if (string.IsNullOrEmpty(taskName))
                continue;
            var className = "Quaterex.ProjectM.Tasks." + taskName;
            // With a null assembly name, Activator looks the type up in the executing assembly.
            var hdl = Activator.CreateInstance(null, className);
            if (hdl == null)
            {
                Debug.LogWarning(string.Format("Can't create {0} class instance from string.", className), gameObject);
            }
            else
            {
                var task = hdl.Unwrap() as Task;
				if (task == null)
                {
                    Debug.LogWarning(string.Format("Can't convert {0} class instance to a Task class instance.", className), gameObject);
                }
                else
				{
					task.Start();
				}
            }
        }

        // 加载进图前的共通UI 依赖sceneManager
        UITaskManager.Instance.InitLoadingUI();
        // 插入一个独立Task来显示tips
        TipsBoxTask.InitTipBoxTaskInstance();
    }

    void OnApplicationQuit()
    {
        UnityEngine.Debug.LogWarning("Application quit, the socket is closed!");
        // _gameClient is set only after preprocessing, so quitting before that closes nothing.
        if (_gameClient != null && _gameClient.serverConnection != null)
            _gameClient.serverConnection.Close();
    }

    private GameClient _gameClient = null;


}
