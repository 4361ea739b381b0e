/*
 * Shows one 3D character at a time on a platform and plays the UI effects around it. Init copies a
 * name-to-model map and parks every model inactive under showPlatformTrans, facing -12 degrees of
 * yaw. ShowCharacter then activates one model by name and hides the previous one. NGUI drag input
 * rotates the current model, and a release after a drag starts an eased follow-on spin. The
 * level-up and evolution effects are instantiated once from prefabs, cached, and replayed on later
 * calls. Init must run before ShowCharacter, and the drag and animation methods expect a character
 * to have been shown.
 */
using System.Collections.Generic;
using System.Collections;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using UnityEngine;

public class CharacterShowController : UIControllerBase
{
    [AutoBind("ShowPlatform")]
    public Transform showPlatformTrans;
    [AutoBind("ShadowPrefab")]
    public GameObject shadow;

    /// <summary>
    /// Init copies the caller's dictionary, so entries added or removed there later do not change
    /// it.
    /// </summary>
    private Dictionary<string, GameObject> characters;

    private GameObject showCharacter;

    /// <summary>
    /// Yaw per unit of horizontal drag, scaled by frame time; a delta.x of 5 at 0.02 s gives
    /// -5*80*0.02 = -8 degrees.
    /// </summary>
    private float DragSpeed = 80.0f;

    /// <summary>
    /// The latest drag delta, reused by SmoothRotate when the press ends.
    /// </summary>
    private Vector2 mDelta;

    /// <summary>
    /// Set by each drag and cleared on release, so the follow-on spin runs only after a real drag.
    /// </summary>
    private bool draged = false;
    
    [AutoBind("Assets/ArtistAssets/Effects/UI/5120_characterUpgrade1.prefab", BindRange.InProject)]
    [UnbindDependence]
    public UnityEngine.GameObject levelUpEffectPrefab;
    [AutoBind]
    public UnityEngine.GameObject LevelUpEffectUIRoot;

    [AutoBind("Assets/ArtistAssets/Effects/UI/5140_characterEvolution2.prefab", BindRange.InProject)]
    [UnbindDependence]
    public UnityEngine.GameObject cardEvolutionEffectPrefab;
    /// <summary>
    /// The two effect caches are filled on first use by PlayeEffect and reused afterwards.
    /// </summary>
    private GameObject cardEvolutionEffectGameObject;

    private UnityEngine.GameObject levelUpEffectGameObject;

    public override void ClearContext()
    {
    }
    
    public void Init(Dictionary<string, GameObject> characters_)
    {
        characters = new Dictionary<string, UnityEngine.GameObject>(characters_);

        foreach (var data in characters)
        {
            //设置全部的角色关闭
            data.Value.SetActive(false);

            Transform trans = data.Value.transform;
            trans.parent = showPlatformTrans;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            // The same -12 degree yaw is reapplied in ShowCharacter.
            trans.localEulerAngles = new Vector3(0, -12, 0);
        }
    }

    public void ShowCharacter(string name)
    {
        if (shadow != null)
        {
            // The shadow is turned on even if the name is then not found.
            shadow.SetActive(true);
        }

        GameObject newCharacter;

        if (!characters.TryGetValue(name, out newCharacter))
        {
            Debug.LogWarning("Can't find character " + name + " to show.");
            return;
        }

		// The model must have a PMCharacterController, because GetComponent is used here without a
		// check.
		newCharacter.GetComponent<PMCharacterController>().AddShaderTypeToModel(PMShaderManager.EShaderType.Show);

        //隐藏之前的角色
        if(showCharacter != null)
        {
            showCharacter.SetActive(false);
        }

        //设置当前角色
        showCharacter = newCharacter;

        if (showCharacter != null)
        {
            showCharacter.SetActive(true);
            // Resets the facing, so rotation left over from earlier drags does not carry over.
            showCharacter.transform.localEulerAngles = new Vector3(0, -12, 0);
        }
    }

    public ClientCardInfo CurrentClientCardInfo { get; set; }

    #region NGUIEvent
    public void OnCharacterDrag(Vector2 delta)
    {
        mDelta = delta;

        showCharacter.transform.Rotate(new Vector3(0, -mDelta.x * DragSpeed * UnityEngine.Time.deltaTime, 0));

        draged = true;
    }

    public void OnCharacterShowPress(bool isPress)
    {
        // Acts only on release, and only if a drag happened since the last release.
        if (!isPress)
        {
            if (draged)
            {
                draged = false;
                SmoothRotate();
            }
        }
    }
    #endregion

    public void ShowCelebrateAnimation()
    {
        // Uses showCharacter without a null check.
        PMCharacterController controller = showCharacter.GetComponent<PMCharacterController>();
        controller.ShowCelebrateAnimation();
    }

    public void CharacterShowAnimation(FightProcessType type)
    {
        if (showCharacter != null)
        {
            showCharacter.SetActive(false);
            // Deactivating and reactivating runs the model's OnDisable and OnEnable before the
            // animation starts.
            showCharacter.SetActive(true);
        }

        PMCharacterController controller = showCharacter.GetComponent<PMCharacterController>();
        controller.ShowAnimation(type);
    }

    private void SmoothRotate()
    {
        // Adds one more turn the size of the last drag step, eased out over 2 seconds; the step
        // uses the frame time of the release frame.
        iTween.RotateAdd(showCharacter, iTween.Hash(
            "y", -mDelta.x * DragSpeed * UnityEngine.Time.deltaTime,
            "easetype", iTween.EaseType.easeOutCubic,
            "time", 2
        )); 
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void ShowAndHide(bool isActive)
    {
        if (isActive)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public bool GetCharacterModeActive()
    {
        // activeSelf ignores whether the parents are active.
        return this.gameObject.activeSelf;
    }

    #region 人物展示部分的UI动画
    public void LevelUpEffect()
    {        
        PlayeEffect(levelUpEffectPrefab, ref levelUpEffectGameObject);
    }

    public void CardEvolutionEffect()
    {
        // Cancels a pending evolution effect, so calls made within 1.2 s play it only once, 1.2 s
        // after the last call.
        StopAllCoroutines();
        StartCoroutine(CardEvolutionEffectCoroutine());
    }
    
    private IEnumerator CardEvolutionEffectCoroutine()
    {
        yield return new WaitForSeconds(1.2f);
        PlayeEffect(cardEvolutionEffectPrefab, ref cardEvolutionEffectGameObject);
    }

    private void PlayeEffect(GameObject prefab, ref GameObject cacheObj)
    {
        // Instantiated only on first use, under LevelUpEffectUIRoot when bound and otherwise under
        // this object.
        if (cacheObj == null)
        {
            GameObject obj = Instantiate(prefab) as GameObject;
            obj.transform.parent = LevelUpEffectUIRoot != null ? LevelUpEffectUIRoot.transform : gameObject.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            cacheObj = obj;
        }

        cacheObj.SetActive(true);

        // Only the first ParticleSystem in the children is restarted; Stop followed by Play
        // restarts it even if it is still running.
        ParticleSystem ps = cacheObj.GetComponentInChildren<ParticleSystem>();
        ps.playOnAwake = false;
        ps.Stop();
        ps.Play();
    }
    #endregion
}
