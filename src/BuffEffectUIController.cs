/*
 * Shows a floating buff or debuff name above a character. ShowBuffEffectUI picks the matching
 * label and background and restarts their alpha and position tweens. After that, Update moves the
 * root each frame to follow the character's screen position. Once mLifeDuration seconds have
 * passed, or the character reference is null, Update raises OnBuffUIDestroyEvent so a listener can
 * remove the effect.
 */
using UnityEngine;

public class BuffEffectUIController : MonoBehaviour 
{
	#region Constant variables
	/// <summary>
	/// Offsets in UI units, multiplied by the character's model scale so that larger models push
	/// the text further out.
	/// </summary>
	private const float OffsetX = 20f;
    private const float OffsetY = 100f;
    /// <summary>
    /// Seconds after which Update starts raising the destroy event.
    /// </summary>
    private const float mLifeDuration = 1.5f;
    #endregion
	#region UI variables
	[AutoBind("LabelEnhanceBuff", BindRange.InSamePrefab)]
	public UILabel labelEnhanceBuff;
	
	[AutoBind("LabelDebuff", BindRange.InSamePrefab)]
	public UILabel labelDebuff;
	
	[AutoBind("SpriteEnhanceBuffBG", BindRange.InSamePrefab)]
	public UISprite spriteEnhanceBG;
	
	[AutoBind("SpriteDebuffBG", BindRange.InSamePrefab)]
	public UISprite spriteDebuffBG;
	#endregion
	#region Buff UIAction
	public event OnBuffUIDestroy OnBuffUIDestroyEvent;
	#endregion
	
	#region Effect UI ShowParameters
	public PMCharacterController CharController{ get; set; }
	#endregion
	#region Effect UI controller variables
	private UnityEngine.Camera mMainCamera;
	private UISprite mCurrentBG;
	private UILabel mCurrentLabel;
	/// <summary>
	/// Converts screen pixels to UI units; set by ShowBuffEffectUI.
	/// </summary>
	private float mScreenScaleFactor = 1f;
    /// <summary>
    /// Seconds accumulated by Update and compared against mLifeDuration.
    /// </summary>
    private float mTimer = 0f;
    #endregion
    
    public void ShowBuffEffectUI(UnityEngine.Camera _mainCamera,float _uiScreenScaleFactor, PMCharacterController _charCtrl,
		Quaterex.ProjectM.Config.ConfBufInfo _buffInfo)
	{
		mMainCamera = _mainCamera;
		mScreenScaleFactor = _uiScreenScaleFactor;
		CharController = _charCtrl;
		// Only one label and background pair is visible at a time, and the chosen pair is kept for
		// the tween steps below.
		if (_buffInfo.IsDebuf)
		{
			NGUITools.SetActive(labelEnhanceBuff.gameObject,false);
			NGUITools.SetActive(labelDebuff.gameObject,true);
			
			
			NGUITools.SetActive(spriteEnhanceBG.gameObject,false);
			NGUITools.SetActive(spriteDebuffBG.gameObject,true);
			
			mCurrentBG = spriteDebuffBG;
			mCurrentLabel = labelDebuff;
		}
		else
		{
			NGUITools.SetActive(labelEnhanceBuff.gameObject,true);
			NGUITools.SetActive(labelDebuff.gameObject,false);
			
			
			NGUITools.SetActive(spriteEnhanceBG.gameObject,true);
			NGUITools.SetActive(spriteDebuffBG.gameObject,false);
			mCurrentBG = spriteEnhanceBG;
			mCurrentLabel = labelEnhanceBuff;
		}
		
		mCurrentLabel.text = _buffInfo.BuffAttachName;         

		
		// Parks both widgets far off-screen before the tweens restart, until the position tweens
		// move them.
		mCurrentBG.gameObject.transform.localPosition = new Vector3(5000f,5000f,0f);
		mCurrentLabel.gameObject.transform.localPosition = new Vector3(5000f,5000f,0f);
        
       TweenAlpha alphaTween =  mCurrentBG.gameObject.GetComponent<TweenAlpha>();
       TweenPosition posTween =  mCurrentBG.gameObject.GetComponent<TweenPosition>();
       // Each tween is reset before it is enabled so that it replays from its start values.
       alphaTween.ResetToBeginning();
       alphaTween.enabled = true;
       posTween.ResetToBeginning();
       posTween.enabled = true;
       
		
       TweenAlpha alphaTween2 =  mCurrentLabel.gameObject.GetComponent<TweenAlpha>();
       TweenPosition posTween2 =  mCurrentLabel.gameObject.GetComponent<TweenPosition>();
       alphaTween2.ResetToBeginning();
       alphaTween2.enabled = true;       
       posTween2.ResetToBeginning();
       posTween2.enabled = true; 
       
	}

    private void DestroyBuffUI()
    {
    	if (OnBuffUIDestroyEvent != null)
			OnBuffUIDestroyEvent(this);
    }
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// A null character ends the effect at once, before the camera is used.
		if (CharController == null)
		{
			DestroyBuffUI();
			return;
		}
		
		mTimer += Time.deltaTime;
		
		if (mTimer >= mLifeDuration)
		{
			DestroyBuffUI();
			return;
		}
		
		// The screen point is shifted so the screen centre becomes 0,0 and then scaled into UI
		// units. E.g. on a 1280x720 screen, a character at pixel (740,460) with factor 1 and model
		// scale 1 gives (100+20, 100+100) = (120, 200).
		Vector3 tempPos = mMainCamera.WorldToScreenPoint(CharController.transform.position);
        base.transform.localPosition = new Vector3((tempPos.x - Screen.width / 2f) * mScreenScaleFactor + CharController.CharacterModelScale * OffsetX,
                                                   (tempPos.y - Screen.height / 2f) * mScreenScaleFactor + CharController.CharacterModelScale * OffsetY,
                                                   0);		
	}

	/// <summary>
	/// Listener signature; it receives the controller whose effect has ended.
	/// </summary>
	public delegate void OnBuffUIDestroy(BuffEffectUIController _uiCtrl);
}
