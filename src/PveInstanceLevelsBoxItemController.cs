/*
 * Shows one star-threshold reward box. The caller sets the star count, item id, index and state,
 * and reads them back through read-only properties. SetBoxState decides which of the three box
 * sprites is visible, and then, in a deferred call, starts or stops the particle effect. A click
 * on any of the three sprites raises eventOnBoxItemClick with this controller, so the handler can
 * read those values from it.
 */
using UnityEngine;
using System;

/// <summary>
/// 关卡三星宝箱条目
/// </summary>
public class PveInstanceLevelsBoxItemController : UIControllerBase
{

    int _starNum;

    int _itemId;

    int _boxState;

    int _index;

    [UnityEngine.HideInInspector ()]
    public event Action<PveInstanceLevelsBoxItemController> eventOnBoxItemClick;

    [AutoBind ("EmptyBox")]
    public UISprite emptyBoxSprite;

    [AutoBind ("OpenedBox")]
    public UISprite openedBoxSprite;

    [AutoBind ("UnOpenBox")]
    public UISprite unOpenedBoxSprite;

    [AutoBind ("StarNumberLabel")]
    public UILabel starNumberLabel;

    [AutoBind ("LabelUnit")]
    public UILabel labelUnit;

    [UnbindDependence]
    [AutoBind ("Assets/ArtistAssets/Effects/UI/5030_box.prefab", BindRange.InProject)]
    public GameObject boxEffectSource;
    /// <summary>
    /// Filled in on first use only. Later uses all get the same particle system.
    /// </summary>
    private ParticleSystem _boxEffect;
    /// <summary>
    /// On first access it makes a copy of boxEffectSource, parents it to this box at the local
    /// origin and keeps its ParticleSystem. Stopping the effect before it has ever started also
    /// creates that copy.
    /// </summary>
    private ParticleSystem boxEffect
    {
        get
        {
            if (_boxEffect == null)
            {
                var o = UnityEngine.GameObject.Instantiate(boxEffectSource) as GameObject;
                o.transform.parent = gameObject.transform;
                o.transform.localPosition = Vector3.zero;
                o.SetActive(true);

                _boxEffect = o.GetComponent<ParticleSystem>();
            }
            return _boxEffect;

        }
    }

    void Awake()
    {
        UIEventListener.Get(emptyBoxSprite.gameObject).onClick += OnBoxItemClick;
        UIEventListener.Get(openedBoxSprite.gameObject).onClick += OnBoxItemClick;
        UIEventListener.Get(unOpenedBoxSprite.gameObject).onClick += OnBoxItemClick;
    }

    public override void ClearContext()
    {
        eventOnBoxItemClick = null;
    }

    public void SetBoxItemClickEvent(System.Action<PveInstanceLevelsBoxItemController> action)
    {
        // Clearing the event first means only the given action is subscribed, no matter how often
        // this is called.
        eventOnBoxItemClick = null;
        eventOnBoxItemClick += action;
    }

    public void SetStarNum(int starNum)
    {
        _starNum = starNum;
        starNumberLabel.text = starNum.ToString();
    }

    public void SetNumUnit(string strUnit)
    {
        labelUnit.text = strUnit;
    }

    [UnityEngine.HideInInspector]
    public int StarNum
    {
        get { return _starNum; }
    }

    public void SetBoxItemId(int itemId)
    {
        _itemId = itemId;
    }

    [UnityEngine.HideInInspector]
    public int BoxItemId
    {
        get { return _itemId; }
    }

    public void SetBoxState(int state)
    {
        _boxState = state;
        // State 0 shows the unopened sprite, 1 the opened sprite and 2 the empty sprite. The
        // effect only plays for state 1.
        switch (state)
        {
            case 0:
                unOpenedBoxSprite.gameObject.SetActive(true);
                openedBoxSprite.gameObject.SetActive(false);
                emptyBoxSprite.gameObject.SetActive(false);

                // The effect change runs through ExcuteNextUpdate instead of right away, so it
                // happens after the sprite change.
                ExcuteNextUpdate(() =>
                {
                    StopOpenedEffect();
                }, 1);
                break;

            case 1:
                unOpenedBoxSprite.gameObject.SetActive(false);
                openedBoxSprite.gameObject.SetActive(true);
                emptyBoxSprite.gameObject.SetActive(false);

                ExcuteNextUpdate(() =>
                {
                    StartOpenedEffect();
                }, 1);

                break;

            case 2:
                unOpenedBoxSprite.gameObject.SetActive(false);
                openedBoxSprite.gameObject.SetActive(false);
                emptyBoxSprite.gameObject.SetActive(true);

                ExcuteNextUpdate(() =>
                {
                    StopOpenedEffect();
                }, 1);

                break;

            // Any other value changes no sprites, but it is still stored in _boxState.
            default:

                break;
        }
    }

    [UnityEngine.HideInInspector]
    public int BoxState
    {
        get { return _boxState; }
    }

    public void SetBoxIndex(int index)
    {
        _index = index;
    }

    [UnityEngine.HideInInspector]
    public int BoxIndex
    {
        get { return _index; }
    }

    public void SetBoxPosition(Vector3 position)
    {
        this.gameObject.transform.localPosition = position;
    }

    public void StartOpenedEffect()
    {
        boxEffect.gameObject.SetActive(true);
        // Passing true also plays the effect's child particle systems.
        boxEffect.Play(true);
    }

    public void StopOpenedEffect()
    {
        // Live particles are cleared before stopping, so none are left showing on screen, and then
        // the object is hidden.
        boxEffect.Clear(true);
        boxEffect.Stop(true);
        boxEffect.gameObject.SetActive(false);
    }

    private void OnBoxItemClick(GameObject go)
    {
        if (eventOnBoxItemClick != null)
        {
            // The whole controller is passed, so the handler can read StarNum, BoxItemId, BoxState
            // and BoxIndex.
            eventOnBoxItemClick(this);
        }
    }
}
