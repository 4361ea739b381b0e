/*
 * Unity component whose OnHit, OnNext and OnEnd callbacks have empty bodies.
 */
using UnityEngine;

public class ProcessEventListener : MonoBehaviour
{
    public void OnHit()
    {
    }

    public void OnNext()
    {
    }

    public void OnEnd()
    {
    }
}
