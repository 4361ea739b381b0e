using System;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;

/// <summary>
/// Plays soundAsset once, when the object first becomes active; nothing plays again on later
/// activations.
/// </summary>
public class SpecialEffectSoundController : MonoBehaviour
{
    [UnbindDependenceAttribute]
    public UnityEngine.Object soundAsset; 

	// Use this for initialization
	void Start ()
    {
	    if(soundAsset != null)
        {
            AudioManager.Instance.PlaySound(soundAsset);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
