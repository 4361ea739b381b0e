/*
 * Shows one special waypoint as a treasure box in one of three looks and passes clicks on it to a
 * single subscriber. SetBoxState stores the state and shows exactly one of the three box sprites.
 * Through ExcuteNextUpdate it also starts or stops a particle effect, which is created from
 * boxEffectSource on first use and kept for later calls. Awake wires all three sprites to
 * OnBoxItemClick, which raises eventOnBoxItemClick with this controller, so the handler can read
 * BoxIndex and BoxState.
 */
using System;
using UnityEngine;

public class AdventureUISpecialWayPointController : UIControllerBase
{
    [AutoBind("EmptyBox")]
    public UISprite emptyBoxSprite;

    [AutoBind("OpenedBox")]
    public UISprite openedBoxSprite;

    [AutoBind("UnOpenBox")]
    public UISprite unOpenedBoxSprite;

    [AutoBind("Banner")]
    public UISprite Banner;

    [UnbindDependence]
    [AutoBind("Assets/ArtistAssets/Effects/UI/5030_box.prefab", BindRange.InProject)]
    public GameObject boxEffectSource = null;
    
    [HideInInspector]
    public int BoxState
    {
        get;
        private set;
    }

    [HideInInspector]
    public int BoxIndex
    {
        get;
        set;
    }

    [HideInInspector]
    public event Action<AdventureUISpecialWayPointController> eventOnBoxItemClick = null;

    private ParticleSystem _boxEffect;
    private ParticleSystem boxEffect
    {
        get
        {
            // The effect instance is made once and reused. It is parented under this waypoint at
            // local zero so it plays on the box.
            if (_boxEffect == null)
            {
                GameObject effectObj = UnityEngine.Object.Instantiate(boxEffectSource) as GameObject;
                effectObj.transform.parent = this.gameObject.transform;
                effectObj.transform.localPosition = Vector3.zero;
                effectObj.SetActive(true);
                _boxEffect = effectObj.GetComponent<ParticleSystem>();
            }

            return _boxEffect;
        }
    }
    

    void Awake()
    {
        // All three box sprites share one handler, so a click reaches subscribers whichever box
        // look is active.
        UIEventListener.Get(emptyBoxSprite.gameObject).onClick += OnBoxItemClick;
        UIEventListener.Get(openedBoxSprite.gameObject).onClick += OnBoxItemClick;
        UIEventListener.Get(unOpenedBoxSprite.gameObject).onClick += OnBoxItemClick;
    }

    public override void ClearContext()
    {
        eventOnBoxItemClick = null;
    }

    public void InitSpecialPointSpriteClickEvent(Action<AdventureUISpecialWayPointController> onSpecialPointClickAction)
    {
        // Clearing first leaves exactly one handler, so repeated setup calls do not stack
        // subscribers.
        eventOnBoxItemClick = null;
        eventOnBoxItemClick += onSpecialPointClickAction;
    }

    public void StartOpenedEffect()
    {
        boxEffect.gameObject.SetActive(true);
        boxEffect.Play(true);
    }

    public void StopOpenedEffect()
    {
        // Clear removes particles already emitted so none linger once the object is hidden;
        // passing true includes child particle systems.
        boxEffect.Clear(true);
        boxEffect.Stop(true);
        boxEffect.gameObject.SetActive(false);
    }

    public void SetBoxState(int state)
    {
        BoxState = state;

        switch (state)
        {
            case 0: //宝箱状态：锁住
                {
                    unOpenedBoxSprite.gameObject.SetActive(true);
                    openedBoxSprite.gameObject.SetActive(false);
                    emptyBoxSprite.gameObject.SetActive(false);
                    
                    // The effect change is handed to ExcuteNextUpdate instead of running at once,
                    // and each case does this after switching the sprites.
                    ExcuteNextUpdate(() =>
                    {
                        StopOpenedEffect();
                    }, 1);
                }
                break;
            case 1: //宝箱状态：打开
                {
                    unOpenedBoxSprite.gameObject.SetActive(false);
                    openedBoxSprite.gameObject.SetActive(true);
                    emptyBoxSprite.gameObject.SetActive(false);
                    
                    ExcuteNextUpdate(() =>
                    {
                        StartOpenedEffect();
                    }, 1);
                }
                break;
            case 2: //宝箱状态：无宝箱
                {
                    unOpenedBoxSprite.gameObject.SetActive(false);
                    openedBoxSprite.gameObject.SetActive(false);
                    emptyBoxSprite.gameObject.SetActive(true);
                    
                    ExcuteNextUpdate(() =>
                    {

                        StopOpenedEffect();
                    }, 1);
                }
                break;
            // Any other value keeps the current sprites and effect, but BoxState has already taken
            // it.
            default:
            break;
        }
    }

    public void SetPointArrivedState(bool isArrived)
    {
        Banner.gameObject.SetActive(isArrived);
    }

    private void OnBoxItemClick(GameObject go)
    {
        if (eventOnBoxItemClick != null) eventOnBoxItemClick(this);
    }
}
