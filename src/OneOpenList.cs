/*
 * Serializable data for an opening sequence. Each OneOpen is one object with the time it takes to
 * play and the pause after it. Each OneOpenList groups such entries under a parent transform,
 * together with the tween effects collected for them at runtime.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.CommonUtility;
using System;
using Quaterex.ProjectM.Core;

[System.Serializable]
public class OneOpen
{
    public GameObject OpGameObject;
    public float DurationTime;
    public float DelayTime;

    /// <summary>
    /// Unity does not serialize this private field, so it stays null until OpeningUIController adds
    /// the component at runtime.
    /// </summary>
    private PlayTweenEffect mPlayTweenEffect;
    public PlayTweenEffect PlayTweenEffect
    {
        get { return mPlayTweenEffect;}
        set { mPlayTweenEffect = value;}
    }
}

[System.Serializable]
public class OneOpenList
{
    public Transform OpenParent;
    public List<OneOpen> OpenList = new List<OneOpen>();

    private List<PlayTweenEffect> mOpenTweenEffect = new List<PlayTweenEffect>();
    public List<PlayTweenEffect> OpenTweenEffect
    {
        get { return mOpenTweenEffect;}
        set { mOpenTweenEffect = value;}
    }
}
