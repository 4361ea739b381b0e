/*
 * Switches an info popup between its decompose and reborn sections; each Show method activates one
 * root and deactivates the other, so one section is visible after either call.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class DecomposeRebornInfoUIController : MonoBehaviour
{
    // UI
    [AutoBind]
    public GameObject DecomposeInfoRoot;
    [AutoBind]
    public GameObject RebornInfoRoot;
    [AutoBind]
    public UIButton CloseButton;
        
    public void ShowDecomposeInfo()
    {
        DecomposeInfoRoot.SetActive(true);
        RebornInfoRoot.SetActive(false);
    }

    public void ShowRebornInfo()
    {
        DecomposeInfoRoot.SetActive(false);
        RebornInfoRoot.SetActive(true);
    }
}
