/*
 * Declares three Inspector-editable groups of animation clips and effects. It also declares a
 * ScriptableObject that stores the asset and JSON data paths and implements IProcessDataLoader,
 * whose lookup takes an animation name and a fight process type.
 */
using UnityEngine;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.BattleSimulater.Process;

/// <summary>
/// System.Serializable lets Unity store instances of these plain classes inside serialized fields
/// and show them in the Inspector.
/// </summary>
[System.Serializable]
public class AnimationConfig
{
	public string name;
	public UnityEngine.Object animator;
	public AnimationClip slash;
	public AnimationClip slashCritical;
	public AnimationClip multiSlash;
	public AnimationClip shoot;
	public AnimationClip shootCritical;
	public AnimationClip shootToSky;
	public AnimationClip castMagic;
	public AnimationClip heal;
	public AnimationClip charge;
	public AnimationClip PowerMeleeAttack;
	public AnimationClip PowerRangeAttack;
	public AnimationClip SlashTwice;

}

[System.Serializable]
public class CastingEffectConfig
{
	public GameObject effect;
	public AnimationClip animationClip;
}

[System.Serializable]
public class FallingObjectConfig
{
	public GameObject effect;
	public AnimationClip animationClip;
}

public class ProcessConfig : ScriptableObject, IProcessDataLoader
{
	public static string processConfigAssetPath     = "Assets/WorkingAssets/ProcessConfigs/ProcessConfig.asset";
    public static string processDataPath            = "DataRoot/ConfigData/ProcessData.json";
    /// <summary>
    /// These two paths begin with two parent-directory steps, so they resolve against the working
    /// directory rather than inside the project's Assets folder.
    /// </summary>
    public static string commonClientProcessDataPath = "../../Config/Client/Data/ProcessData.json";
    public static string commonServerProcessDataPath = "../../Config/Server/Data/ProcessData.json";

    // IProcessDataLoader
    public ProcessData GetProcessData(string animationName, FightProcessType processType)
    {
        return null;
    }
}
