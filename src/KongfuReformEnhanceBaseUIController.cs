/*
 * Shared controller for the kongfu enhance and reform screens. It switches between the two panels
 * with a pair of tabs, shows the player's money, forwards seven button clicks as plain events, and
 * plays the feedback effect for each action. The enhance effect restarts two effect controllers
 * and runs a two-second coroutine that reveals the Eye object on success before calling back. The
 * reform effect fills a property label panel and restarts a particle system, creating both objects
 * on first use and reusing them from cache fields. Coroutines are stopped on Awake, on
 * ClearContext and before each enhance effect, so at most one enhance callback is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//----------------
//
//  公共UI控制器
//
//----------------

public class KongfuReformEnhanceBaseUIController : UIControllerBase
{
    [HideInInspector]
    public event System.Action eventOnReturnButtonClick;
    [HideInInspector]
    public event System.Action eventOnEnhanceTabClick;
    [HideInInspector]
    public event System.Action eventOnReformTabClick;
    [HideInInspector]
    public event System.Action eventOnMainUIButtonClick;
    [HideInInspector]
    public event System.Action eventOnAutoAddButtonClick;
    [HideInInspector]
    public event System.Action eventOnEnhanceButtonClick;
    [HideInInspector]
    public event System.Action eventOnReformButtonClick;

    /// <summary>
    /// ClearEffect hides the objects in this list, while ClearContext only empties it.
    /// </summary>
    List<GameObject> ClearGameObjects = new List<GameObject>();//可隐藏的特效物体

    [AutoBind]
    public GameObject KongfuReformEffectRoot;
    [AutoBind]
    public GameObject KongfuEnhacePariticleEffectRoot;

    #region ReformEffect
    [AutoBind("5070_upgrade1")]
    public UIEffectController ParticleSysteEffectCtrl;
    [AutoBind("KongfuRequire")]
    public UIEffectController KongfuTweenEffectCtrl;
    [AutoBind("KongfuEnhanceResultEffectUIPrefab")]
    public PropertyEnhanceEffectUIController kongfuEnHanceEffectPrefab;

    [UnbindDependence]
    //珠子粒子
    [AutoBind("Assets/ArtistAssets/Effects/UI/5150_equipUpgrade1.prefab", BindRange.InProject)]
    public GameObject ReformEffectPrefab;
    /// <summary>
    /// Instance of ReformEffectPrefab, made on the first reform play and reused after that.
    /// </summary>
    GameObject reformEffectCache;
    //改造 
    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Prefabs/UI/Effect/PropertyAdditionEffectUIPrefab.prefab", BindRange.InProject)]
    public GameObject kongfuEnhanceEffectPrefab;
    /// <summary>
    /// Instance of kongfuEnhanceEffectPrefab, the property label panel, made on the first reform
    /// play and reused after that.
    /// </summary>
    GameObject enhanceEffectObjCache;
    #endregion
    [AutoBind]
    public GameObject Eye;

    [AutoBind("EnhanceRoot")]
    public GameObject enhanceRoot;
    [AutoBind("ReformRoot")]
    public GameObject reformRoot;
    [AutoBind("ReturnButton")]
    public UIButton returnButton;
    [AutoBind("CurrMoneyCountLabel")]
    public UILabel currMoneyCountLabel;
    [AutoBind("EnhanceTab")]
    public UIButton enhanceTab;
    [AutoBind("UnselectedEnhanceTab")]
    public UIButton unselectedEnhanceTab;
    [AutoBind("ReformTab")]
    public UIButton reformTab;
    [AutoBind("UnselectedReformTab")]
    public UIButton unselectedReformTab;
    [AutoBind("MainUIButton")]
    public UIButton mainUIButton;
    [AutoBind("AutoAddButton")]
    public UIButton autoAddButton;
    [AutoBind("EnhanceButton")]
    public UIButton enhanceButton;
    [AutoBind("ReformButton")]
    public UIButton reformButton;

    private void Awake()
    {
        UIEventListener.Get(returnButton.gameObject).onClick += OnReturnButtonClick;
        // Only the unselected tab buttons get click handlers, so clicking the tab that is already
        // shown raises nothing.
        UIEventListener.Get(unselectedEnhanceTab.gameObject).onClick += OnEnhanceTabClick;
        UIEventListener.Get(unselectedReformTab.gameObject).onClick += OnReformTabClick;
        UIEventListener.Get(mainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(autoAddButton.gameObject).onClick += OnAutoAddButtonClick;
        UIEventListener.Get(enhanceButton.gameObject).onClick += OnEnhanceButtonClick;
        UIEventListener.Get(reformButton.gameObject).onClick += OnReformButtonClick;

        // Starts with the Eye and every listed effect object hidden and no coroutine running.
        ClearEffect();
        StopAllCoroutines();
    }

    public override void ClearContext()
    {
        eventOnAutoAddButtonClick = null;
        eventOnEnhanceButtonClick = null;
        eventOnEnhanceTabClick = null;
        eventOnMainUIButtonClick = null;
        eventOnReformTabClick = null;
        eventOnReturnButtonClick = null;
        eventOnReformButtonClick = null;
        // Emptying the list does not hide its objects; it only stops ClearEffect from touching
        // them later.
        ClearGameObjects.Clear();
        StopAllCoroutines();
    }

    private void ClearEffect()
    {
        for (int i = 0; i < ClearGameObjects.Count; i++)
            ClearGameObjects[i].SetActive(false);
        Eye.gameObject.SetActive(false);
    }
    //进阶特效
    public void KongfuEnhanceEffect(bool isSuccessful, Action onEnhaceEnd)
    {
        ParticleSysteEffectCtrl.Reset();
        KongfuTweenEffectCtrl.Reset();
        ParticleSysteEffectCtrl.Resume();
        KongfuTweenEffectCtrl.Resume();

        Eye.gameObject.SetActive(false);
        // Cancels any effect coroutine still pending from an earlier call, and that call's
        // callback then never runs.
        StopAllCoroutines();
        kongfuEnHanceEffectPrefab.SetKongfuReformEffect(isSuccessful);
        StartCoroutine(EnhacePariticleEffect(onEnhaceEnd, isSuccessful));
    }
    IEnumerator EnhacePariticleEffect(Action onEnhaceEnd, bool isSucceed)
    {
        // WaitForSeconds follows Time.timeScale, so the wait stretches when the game is slowed and
        // does not finish while the time scale is zero.
        yield return new WaitForSeconds(2f);
        Eye.SetActive(isSucceed);
        //粒子特效多个循环，故需要重置生效
        ParticleSysteEffectCtrl.Reset();
        KongfuTweenEffectCtrl.Reset();
        // Runs last, after the Eye and the effects are settled; a null callback throws here.
        onEnhaceEnd();
    }

    public void KongfuReformEffect(string property1Name, string property1Value, string property2Name, string property2Value)
    {
        // The last argument to SetValueLabel is always 0 here.
        CheckCacheUICtrl(ref enhanceEffectObjCache, kongfuEnhanceEffectPrefab).SetValueLabel(property1Name, property1Value, property2Name, property2Value, 0);
        PlayReformEffect();
    }
    void PlayReformEffect()
    {
        if (reformEffectCache == null)
        {
            // NGUITools.AddChild makes the instance a child of the reform effect root, on the
            // first play only.
            reformEffectCache = NGUITools.AddChild(KongfuReformEffectRoot, ReformEffectPrefab);
        }
        UpdateEffect(reformEffectCache);
    }
    void UpdateEffect(GameObject EffectGameObject)
    {
        // Looks on the object itself, then on active children, then on inactive children too, and
        // takes the first one found. An object with no ParticleSystem anywhere makes particles[0]
        // throw.
        ParticleSystem particle = EffectGameObject.GetComponent<ParticleSystem>();
        if (particle == null)
        {
            particle = EffectGameObject.GetComponentInChildren<ParticleSystem>();
            if (particle == null)
            {
                var particles = EffectGameObject.GetComponentsInChildren<ParticleSystem>(true);
                particle = particles[0] as ParticleSystem;
            }
        }

        if (particle.isStopped)
        {
            //多生命周期的ParticleSystem,可开启重复，子粒子系统不适用
            particle.Play(true);
        }
        else
        {
            // A running system is stopped together with its children and played again, so each
            // call restarts the burst from the beginning.
            particle.Stop(true);
            particle.Play(true);
        }
    }

    /// <summary>
    /// The cache is passed by ref, so a new instance is stored in the caller's field, with its
    /// local transform reset to identity under the reform root. Returns null if the prefab has no
    /// PropertyEnhanceEffectUIController.
    /// </summary>
    PropertyEnhanceEffectUIController CheckCacheUICtrl(ref GameObject ObjCache, GameObject prefab)
    {
        if (ObjCache == null)
        {
            ObjCache = Instantiate(prefab) as GameObject;
            ObjCache.transform.parent = KongfuReformEffectRoot.transform;
            ObjCache.transform.localPosition = Vector3.zero;
            ObjCache.transform.localEulerAngles = Vector3.zero;
            ObjCache.transform.localScale = Vector3.one;
        }

        return ObjCache.GetComponent<PropertyEnhanceEffectUIController>();
    }
    /// <summary>
    /// Unlike CheckCacheUICtrl, this takes the cache by value, so a new instance reaches the caller
    /// only through the return value, and the caller must store it.
    /// </summary>
    GameObject CheckCacheObj(GameObject ObjCache, GameObject prefab, GameObject parent)
    {
        if (ObjCache == null)
        {
            ObjCache = Instantiate(prefab) as GameObject;
            ObjCache.transform.parent = parent.transform;
            ObjCache.transform.localPosition = Vector3.zero;
            ObjCache.transform.localEulerAngles = Vector3.zero;
            ObjCache.transform.localScale = Vector3.one;
        }

        return ObjCache;
    }

    public void SetCurrentMoney(int value)
    {
        currMoneyCountLabel.text = value.ToString();
    }

    public void SetEnhanceTabSelected()
    {
        // The selected enhance tab is shown together with the unselected reform tab, so one button
        // of each pair is visible, and only the enhance panel is active.
        enhanceTab.gameObject.SetActive(true);
        unselectedEnhanceTab.gameObject.SetActive(false);
        reformTab.gameObject.SetActive(false);
        unselectedReformTab.gameObject.SetActive(true);

        enhanceRoot.SetActive(true);
        reformRoot.SetActive(false);
    }

    public void SetReformTabSelected()
    {
        // Mirror of SetEnhanceTabSelected, with the reform tab and panel shown instead.
        enhanceTab.gameObject.SetActive(false);
        unselectedEnhanceTab.gameObject.SetActive(true);
        reformTab.gameObject.SetActive(true);
        unselectedReformTab.gameObject.SetActive(false);

        enhanceRoot.SetActive(false);
        reformRoot.SetActive(true);
    }

    private void OnReturnButtonClick(GameObject go)
    {
        if (eventOnReturnButtonClick != null)
        {
            eventOnReturnButtonClick();
        }
    }

    private void OnEnhanceTabClick(GameObject go)
    {
        if (eventOnEnhanceTabClick != null)
        {
            eventOnEnhanceTabClick();
        }
    }

    private void OnReformTabClick(GameObject go)
    {
        if (eventOnReformTabClick != null)
        {
            eventOnReformTabClick();
        }
    }

    private void OnMainUIButtonClick(GameObject go)
    {
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }

    private void OnAutoAddButtonClick(GameObject go)
    {
        if (eventOnAutoAddButtonClick != null)
        {
            eventOnAutoAddButtonClick();
        }
    }

    private void OnEnhanceButtonClick(GameObject go)
    {
        if (eventOnEnhanceButtonClick != null)
        {
            eventOnEnhanceButtonClick();
        }
    }

    private void OnReformButtonClick(GameObject go)
    {
        if (eventOnReformButtonClick != null)
        {
            eventOnReformButtonClick();
        }
    }
}
