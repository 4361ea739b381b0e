/*
 * Animates a rim-light pulse across all materials of this GameObject's renderer. Init writes the
 * rim color, the outline and the starting rim power, then sets the status to Flash, so that Update
 * calls OnFlash on each frame. OnFlash steps the rim power either back and forth between the
 * bounds or once up to the maximum. In the single-pass case, OnEnd then hands control to the
 * character controller two levels up.
 */
using UnityEngine;
using Quaterex.ProjectM.CommonUtility;

public class PMShaderController : MonoBehaviour 
{
	enum E_STATUS
    {
        None,
        Flash,
        Burst,
        _NUM
    }
    private E_STATUS mStatus;
    /// <summary>
    /// Step added to or subtracted from the rim power on each Update call. It is not multiplied by
    /// frame time, so a pulse lasts a fixed number of frames.
    /// </summary>
    private float speed = 0.4f;

    float mMax;
    float mMin;
    float mCurrent;

    bool isInit;

    bool isAcs;
    bool isLoop;

	public void Init(Color _color, float _min, float _max, float _speed, bool _isLoop = true)
    {
        isInit = true;
        mMin = _min;
        mMax = _max;
        speed = _speed;

        OnMaterialsSetColor("_RimColor", _color);
        OnMaterialsSetFloat("_RimPower", mMin);

        OnMaterialsSetFloat("_Outline", 0.02f);
        OnMaterialsSetColor("_OutlineColor", ClientDefine.SHADER_OUTLINE_COLOR);

        mCurrent = mMin;
        isAcs = true;
        isLoop = _isLoop;
        mStatus = E_STATUS.Flash;
    }

    public void OnEnd()
    {
        isInit = false;
        // Requires the renderer to sit two levels below the character root, as the renderers found
        // by PMShaderManager.ChangeShader under the Character child do.
        PMCharacterController _charCtrl = gameObject.transform.parent.parent.gameObject.GetComponent<PMCharacterController>();
        _charCtrl.ResetShader();
    }

    void OnMaterialsSetFloat(string _name, float _value)
    {
        int _renderersCount = gameObject.renderer.materials.Length;
        for (int _i = 0; _i < _renderersCount; _i++)
        {
            gameObject.renderer.materials[_i].SetFloat(_name, _value);
        }
    }

    void OnMaterialsSetColor(string _name, Color _color)
    {
        int _renderersCount = gameObject.renderer.materials.Length;
        for (int _i = 0; _i < _renderersCount; _i++)
        {
            gameObject.renderer.materials[_i].SetColor(_name, _color);
        }
    }

    void OnFlash()
    {
        if (isInit)
        {
            if (!isLoop)
            {
                mCurrent += speed;
                OnMaterialsSetFloat("_RimPower", mCurrent);
                // Hurt's settings (-1 to 4, step 0.4) reach 4.2 on the 13th frame; that value is
                // written first, then OnEnd runs.
                if (mCurrent >= mMax)
                {
                    OnEnd();
                }
            }
            else if (isLoop)
            {
                if (isAcs)
                {
                    mCurrent += speed;
                    // Bounds are tested after stepping, so the value can overshoot by up to one
                    // step before it turns: 0.5 to 8 with step 0.4 peaks at 8.1.
                    if (mCurrent >= mMax)
                    {
                        isAcs = false;
                    }
                }
                else
                {
                    mCurrent -= speed;
                    if (mCurrent <= mMin)
                    {
                        isAcs = true;
                    }
                }
                OnMaterialsSetFloat("_RimPower", mCurrent);
            }
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (mStatus == E_STATUS.Flash)
        {
            OnFlash();
        }
        else if (mStatus == E_STATUS.Burst)
        {
        }
    }
}
