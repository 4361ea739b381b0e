/*
 * A Unity component that declares Start, Update and OnApplicationPause hooks with empty bodies.
 */
using UnityEngine;

public class AndroidReturnButtonHandler : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void OnApplicationPause(bool paused)
    {
    }
}
