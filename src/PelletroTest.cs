/*
 * Drives the patch download manager from a test component: Awake points the singleton at a local
 * file URL patch root, Start begins the download, and each Update ticks the manager and reacts
 * when its state changes.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

public class PelletroTest : MonoBehaviour
{
    /// <summary>
    /// Last state seen. Starting at Inited means a manager still at Inited logs nothing on the
    /// first frame.
    /// </summary>
    LavaDownloadManager.StateId state = LavaDownloadManager.StateId.Inited;
    
    void Awake()
    {
        LavaDownloadManager.Instance.Initlize("file://C:/WorkSpace/ProjectM/trunk/Client/UnityProject/PatchRoot/");
    }

	// Use this for initialization
	void Start ()
	{
	    LavaDownloadManager.Instance.StartDownload();

	}
	
	// Update is called once per frame
	void Update ()
    {
        LavaDownloadManager.Instance.Tick();
        if(state != LavaDownloadManager.Instance.State)
        {
            state = LavaDownloadManager.Instance.State;
            Debug.LogError("LavaDownloadManager State = " + state);
            // State is only checked on the frame it changes, so the data file phase is started
            // once each time the manager enters the waiting state.
            if(state == LavaDownloadManager.StateId.WaitForStartDownLoadDataFiles)
            {
                LavaDownloadManager.Instance.StartDownloadDataFiles();
            }
        }

	    if (LavaDownloadManager.Instance.ErrCode != LavaDownloadManager.ErrorCode.None)
	    {
            
	    }

	}
}
