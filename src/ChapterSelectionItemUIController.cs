/*
 * Drives one chapter tile in the chapter selection list. The parent controller fills the tile
 * through the setters (picture, name, star count, lock state, selection shade) and listens on
 * eventOnSpriteClick. Awake hooks the picture sprite's click to OnChapterSpriteClick, which raises
 * that event with the tile itself as sender, and ClearContext drops every subscriber. The picture
 * sprite and the contentRoot scale tween are bound to the same ChapterSprite object, so the click
 * effect scales the picture. SetUnlockEffect places a supplied effect object over the lock icon,
 * restarts its tweens, then swaps in the unlocked picture and clears the lock.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
public class ChapterSelectionItemUIController : UIControllerBase
{
    #region 公有的属性
    [HideInInspector]
    public int chapterId;
    [HideInInspector]
    public string chapterDescription;
    [HideInInspector]
    public bool isLocked;
    [HideInInspector]
    public bool isClickable;

    [AutoBind("ChapterSprite")]
    public UISprite chapterSprite;
    [AutoBind("NameLabel")]
    public UILabel nameLabel;
    [AutoBind("StarSprite")]
    public UISprite starSprite;
    [AutoBind("StarNumLabel")]
    public UILabel starNumLabel;
    [AutoBind("Lock")]
    public UISprite lockSprite;
    [AutoBind("SelectedShade")]
    public UISprite selectedShade;
    [AutoBind("UnSelectedShade")]
    public UISprite unSelectedShade;
    /// <summary>
    /// Bound to the same ChapterSprite object as chapterSprite; the tween stays disabled until
    /// SetClickedEffect starts it.
    /// </summary>
    [AutoBind("ChapterSprite")]
    public TweenScale contentRoot;
    #endregion

    #region 事件与代理
    /// <summary>
    /// The sender is the tile that was clicked, so one handler can serve every tile in the list.
    /// </summary>
    public delegate void ClickEventHandler(ChapterSelectionItemUIController sender);
    [HideInInspector]
    public event ClickEventHandler eventOnSpriteClick;
    #endregion

    #region 公有的属性
    [HideInInspector]
    public ClientPveInstanceInfo instanceInfo;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        UIEventListener.Get(chapterSprite.gameObject).onClick += OnChapterSpriteClick;
        // Disabled so the scale tween does not play as soon as the tile becomes active.
        contentRoot.enabled = false;
    }
    #endregion

    #region 继承的方法
    public override void ClearContext()
    {
        eventOnSpriteClick = null;
    }
    #endregion

    #region 公有的方法
    public void SetChapterPic(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            chapterSprite.atlas = sprite.atlas;
            chapterSprite.spriteName = sprite.spriteName;
        }
        else
        {
            // With a null sprite only the atlas is cleared; the previous spriteName is left as it
            // was.
            chapterSprite.atlas = null;
        }
    }
    
    public void SetChapterName(string name)
    {
        nameLabel.text = name;
    }

    /// <summary>
    /// Holds the list index the parent passes in through SetSequenceCount.
    /// </summary>
    private int _sequenceCount;
    public void SetSequenceCount(int count)
    {
        _sequenceCount = count;
    }

    public void SetChapterStar(uint cur, uint max)
    {
        // For example, cur 3 and max 9 show as "3/9".
        starNumLabel.text = string.Format("{0}/{1}", cur, max);
    }

    public void SetLocked(bool locked)
    {
        isLocked = locked;
        // A locked tile shows the lock icon and hides both star widgets; an unlocked tile does the
        // reverse.
        lockSprite.gameObject.SetActive(locked);
        starSprite.gameObject.SetActive(!locked);
        starNumLabel.gameObject.SetActive(!locked);
    }

    /// <summary>
    /// Starts false, so a first call with false changes nothing and leaves both shades as the
    /// prefab had them.
    /// </summary>
    private bool _selectedState;
    public void SetSelectedState(bool selected)
    {
        if (_selectedState != selected)
        {
            UISprite sprite1 = selected ? selectedShade : unSelectedShade;
            UISprite sprite2 = selected ? unSelectedShade : selectedShade;

            sprite1.gameObject.SetActive(true);
            sprite2.gameObject.SetActive(false);

            _selectedState = selected;
        }
    }

    public void SetClickedEffect(EventDelegate.Callback onEffectFinished = null)
    {
        // Resetting before enabling makes a repeated click replay the scale from its start.
        contentRoot.ResetToBeginning();
        contentRoot.enabled = true;

        if (onEffectFinished != null)
        {
            // The wrapper runs the callback and then clears all onFinished handlers, so the
            // callback fires once and does not pile up on later clicks.
            contentRoot.AddOnFinished(() =>
            {
                onEffectFinished();
                contentRoot.onFinished.Clear();
            });
        }        
    }

    public void SetUnlockEffect(GameObject effectObj, SpriteInfo unlockPic)
    {
        // Reparents the effect next to the lock icon and puts it at the lock's local position with
        // scale 1.
        effectObj.transform.parent = lockSprite.gameObject.transform.parent;
        effectObj.transform.localPosition = lockSprite.gameObject.transform.localPosition;
        effectObj.transform.localScale = Vector3.one;
        effectObj.SetActive(true);

        // The effect object must carry all three tween components, because each one is used
        // without a null check below.
        TweenPosition tweenPosition = effectObj.GetComponent<TweenPosition>();
        TweenScale tweenScale = effectObj.GetComponent<TweenScale>();
        TweenAlpha tweenAlpha = effectObj.GetComponent<TweenAlpha>();
        
        // The path runs one unit back and one unit forward on every axis around the lock; a lock
        // at (10,20,0) gives from (9,19,-1) to (11,21,1).
        tweenPosition.from = effectObj.transform.localPosition - Vector3.one;
        tweenPosition.to = effectObj.transform.localPosition + Vector3.one;
        tweenPosition.enabled = true;
        tweenPosition.ResetToBeginning();

        tweenScale.enabled = true;
        tweenScale.ResetToBeginning();

        tweenAlpha.enabled = true;
        tweenAlpha.ResetToBeginning();
        
        // Shows the unlocked picture, and SetLocked(false) hides the lock icon and shows the
        // stars.
        SetChapterPic(unlockPic);
        SetLocked(false);
    }
    #endregion

    #region 事件处理
    private void OnChapterSpriteClick(GameObject go)
    {
        // No handler may be attached, for example after ClearContext.
        if(eventOnSpriteClick != null)
        {
            eventOnSpriteClick(this);
        }
    }
    #endregion
}
