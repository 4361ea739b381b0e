/*
 * Static list of the scene roots that are currently enabled, added on enable and removed on
 * disable. Overrides must call base to stay registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuaterexSceneRoot : MonoBehaviour 
{
    public static List<QuaterexSceneRoot> list = new List<QuaterexSceneRoot>();

    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
}
