/*
 * Keeps one lazily created instance that caches four shaders found by path and swaps them onto a
 * character's skinned mesh materials. ChangeShader takes the first SkinnedMeshRenderer among the
 * children of the character's Character child, while ChangeSelfShader takes it from the given
 * object; both pass it on to AddShaderController. That method gives every material the shader
 * chosen by GetShader, then either sets a fixed outline or attaches a PMShaderController and
 * starts its rim flash with a per-type color, range and step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;

public class PMShaderManager
{
    /// <summary>  
    /// 单例  
    /// </summary>  
    private static PMShaderManager _instance;

    /// <summary>
    /// Filled once in Initialize under the four readonly keys below, so GetShader's lookups always
    /// find their key. Shader.Find returns null for a shader it cannot locate, and that null is
    /// what gets stored.
    /// </summary>
    private Dictionary<string, Shader> mShaderMap;
    private readonly string Shader_Toony_Basic = "ShaderToonyBasic";
    private readonly string Shader_Toony_Basic_Rim = "ShaderToonyBasicRim";
    private readonly string Shader_Transparent_Diffuse = "ShaderTransparentDiffuse";
    private readonly string Shader_Normal_Extrusiom = "ShaderNormalExtrusiom";

    /// <summary>
    /// Resolved at run time by Type.GetType inside PMCommonUtility.AddController, so it must match
    /// the controller's class name exactly.
    /// </summary>
    private readonly string ShaderControllerTypeName = "PMShaderController";

    public enum EShaderType
    {
        Invalid = 0,
        Normal,
        Buff,
        Selected,
        Healed,
        Stealth,
        Hurt,
        Burst,
        Show,
        _COUNT
    }

    protected PMShaderManager()
    {
       
    }

    private static System.Object _instanceLock = new System.Object();
    public static PMShaderManager instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_instanceLock)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from creating and initializing two instances.
                    if (_instance == null)
                    {
                        _instance = new PMShaderManager();
                        _instance.Initialize();
                        Debug.Log("[Singleton] An instance of PMShaderManager class is created.");
                    }
                }
            }
            return _instance;
        }
    }

    protected void Initialize()
    {
        Shader.WarmupAllShaders();
        mShaderMap = new Dictionary<string, Shader>();
        Shader _shader1 = Shader.Find("Work/Toony Gooch Pro/Outline/OneDirLight/Basic");
        mShaderMap.Add(Shader_Toony_Basic, _shader1);
        Shader _shader2 = Shader.Find("Work/Toony Gooch Pro/Outline/OneDirLight/Basic Rim");
        mShaderMap.Add(Shader_Toony_Basic_Rim, _shader2);
        Shader _shader3 = Shader.Find("Custom/Transparent Diffuse DepthTesting");
        mShaderMap.Add(Shader_Transparent_Diffuse, _shader3);
        Shader _shader4 = Shader.Find("Work/Example/Normal Extrusion");
        mShaderMap.Add(Shader_Normal_Extrusiom, _shader4);
    }

    public void ChangeShader(PMCharacterController _charCtrl, EShaderType _type, bool _isLoop = false)
    {
        if (_charCtrl != null)
        {
            Transform _charTrans = _charCtrl.gameObject.transform.FindChild("Character");
            SkinnedMeshRenderer _renderer = null;
            // The loop stops at the first child that carries a SkinnedMeshRenderer. If none does,
            // _renderer stays null and AddShaderController does nothing.
            for (int _i = 0; _i < _charTrans.gameObject.transform.childCount; _i++)
            {
                _renderer = _charTrans.gameObject.transform.GetChild(_i).GetComponent<SkinnedMeshRenderer>();
                if (_renderer != null)
                    break;
            }
            AddShaderController(_renderer, _type, _isLoop);
        }
    }

    public void ChangeSelfShader(GameObject _rendererObj, EShaderType _type, bool _isLoop = false)
    {
        if (_rendererObj != null)
        {
            AddShaderController(_rendererObj.GetComponent<SkinnedMeshRenderer>(), _type, _isLoop);
        }
    }

    //添加特效
    private void AddShaderController(SkinnedMeshRenderer _renderer, EShaderType _type, bool _isLoop = false)
    {
        if (_renderer != null)
        {
            for (int _i = 0; _i < _renderer.materials.Length; _i++)
            {
                _renderer.materials[_i].shader = GetShader(_type);
                // Stealth, Burst and Invalid match no case, so they get only the shader swap.
                switch (_type)
                {
                    case EShaderType.Normal:
                        {
                            _renderer.materials[_i].SetFloat("_Outline", 0.02f);
                            _renderer.materials[_i].SetColor("_OutlineColor", ClientDefine.SHADER_OUTLINE_COLOR);
                            break;
                        }
                    case EShaderType.Show:
                        {
                            _renderer.materials[_i].SetFloat("_Outline", 0.01f);
                            _renderer.materials[_i].SetColor("_OutlineColor", ClientDefine.SHOW_SHADER_OUTLINE_COLOR);
                            break;
                        }
                    case EShaderType.Selected:
                        {
                            // On later material passes AddController returns the component already
                            // added, so the same controller is re-initialized once per material
                            // with identical values; its Init writes every material itself.
                            PMShaderController _shaderController = PMCommonUtility.AddController(_renderer.gameObject, ShaderControllerTypeName) as PMShaderController;
                            // Selected and Buff use Init's default loop flag of true, so they
                            // pulse continuously and ignore _isLoop. Only Hurt and Healed pass
                            // _isLoop through.
                            _shaderController.Init(Color.white, 0.5f, 8.0f, 0.4f);
                            break;
                        }
                    case EShaderType.Hurt:
                        {
                            PMShaderController _shaderController = PMCommonUtility.AddController(_renderer.gameObject, ShaderControllerTypeName) as PMShaderController;
                            // With _isLoop false, the red rim climbs from -1 by 0.4 per frame and
                            // stops after 13 frames at 4.2. At that point the controller calls the
                            // character's ResetShader.
                            _shaderController.Init(Color.red, -1f, 4f, 0.4f, _isLoop);
                            break;
                        }
                    case EShaderType.Healed:
                        {
                            PMShaderController _shaderController = PMCommonUtility.AddController(_renderer.gameObject, ShaderControllerTypeName) as PMShaderController;
                            _shaderController.Init(Color.green, -0.5f, 3f, 0.2f, _isLoop);
                            break;
                        }
                    case EShaderType.Buff:
                        {
                            PMShaderController _shaderController = PMCommonUtility.AddController(_renderer.gameObject, ShaderControllerTypeName) as PMShaderController;
                            _shaderController.Init(Color.yellow, 1.0f, 6.0f, 0.2f);
                            break;
                        }
                }
            }
        }
    }
    private Shader GetShader(EShaderType _type)
    {
        // Normal, Show, Invalid and _COUNT fall through to the basic shader. The four rim types
        // share one shader and differ only in their controller settings.
        switch (_type)
        {
            case EShaderType.Buff:
            case EShaderType.Selected:
            case EShaderType.Healed:
            case EShaderType.Hurt:
                {
                    return mShaderMap[Shader_Toony_Basic_Rim];
                }
            case EShaderType.Stealth:
                {
                    return mShaderMap[Shader_Transparent_Diffuse];
                }
            case EShaderType.Burst:
                {
                    return mShaderMap[Shader_Normal_Extrusiom];
                }
            default:
                {
                    return mShaderMap[Shader_Toony_Basic];
                }
        }
    }
}
