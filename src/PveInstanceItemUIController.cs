/*
 * Drives one entry in a list of PVE instances. SetPveInstanceInfo stores the info and switches the
 * entry between two looks: a locked look with a lock sprite and no stars or grade marks, and an
 * unlocked look with a "current/max" star count and, once the instance is completed, one of two
 * grade marks. The owner gives the entry its position with SetItemIndex and a callback with
 * SetInstanceSpriteClickEvent. Each chapter button hooked up in Awake then reports a click by
 * passing that position to the callback. Selecting the entry plays its own TweenScale, and when
 * that ends the bubble is shown through a scale tween followed by a position tween.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class PveInstanceItemUIController : UIControllerBase
{
    [AutoBind]
    public GameObject ArrowPosition;

    [AutoBind]
    public UISprite ChapterSprite;

    [AutoBind]
    public UISprite ChapterSpriteLock;

    [AutoBind]
    public GameObject Bubble;

    [AutoBind]
    public GameObject Grade01;

    [AutoBind]
    public GameObject Grade02;

    [AutoBind]
    public UISprite Lock;

    [AutoBind]
    public UISprite StarSprite;

    [AutoBind]
    public UILabel NameLabel;

    [AutoBind]
    public UILabel StarNumLabel;

    [AutoBind]
    public GameObject New;

    /// <summary>
    /// Not auto-bound, so it has to be filled in the inspector. Awake loops over it, so a null
    /// array would throw there.
    /// </summary>
    public UIWidget[] ChapterButtons;

    public float ScrollBarPosValue = 0;
    public int ScrollViewMovement = 0;

    public ClientPveInstanceInfo PveInstanceInfo { get; private set; }

    /// <summary>
    /// This is the value handed to the click callback. It stays 0 until SetItemIndex is called, so
    /// entries that are never indexed all report 0.
    /// </summary>
    public int Index { get; private set; }

    private Action<int> onPveInstanceSpriteClick = null;

    void Awake()
    {
        foreach (var chapterButton in ChapterButtons)
        {
            // Every chapter button calls the same handler, so a click on any of them reports the
            // same Index.
            UIEventListener.Get(chapterButton.gameObject).onClick += OnPveInstanceSpriteClick;
        }
    }

    public override void ClearContext()
    {
        // Only the callback is dropped here; PveInstanceInfo and Index keep their values.
        onPveInstanceSpriteClick = null;
    }

    public void SetPveInstanceInfo(ClientPveInstanceInfo info)
    {
        PveInstanceInfo = info;
        // info is used without a null check, so it must not be null.
        NameLabel.text = info.InstanceName;

        if (info.IsLock)
        {
            SetPveInstanceStateToLock();
        }
        else
        {
            SetPveInstanceStateToUnlock(info.TotalStarNumCurr, info.TotalStarNumMax, info.IsCompleted);
        }
    }

    public void SetItemIndex(int index)
    {
        Index = index;
    }

    public void SetArrowGameObject(GameObject arrow)
    {
        // Assigning transform.parent keeps the world transform, which is why the local position
        // and scale are set again right after.
        arrow.transform.parent = transform;
        arrow.transform.localPosition = ArrowPosition.transform.localPosition;
        arrow.transform.localScale = Vector3.one;

        // The arrow's bounce tween is moved to the new spot but keeps its length. For example,
        // with from (0,0,0), to (0,10,0) and the arrow placed at (50,20,0), the tween becomes from
        // (50,20,0) to (50,30,0).
        var tween = arrow.GetComponent<TweenPosition>();
        var distance = tween.to - tween.from;
        tween.from = arrow.transform.localPosition;
        tween.to = arrow.transform.localPosition + distance;

        arrow.SetActive(true);
    }

    public void SetItemSelectedState(bool isSelected)
    {
        // The entry's GameObject must carry a TweenScale. Selecting it and clicking it both use
        // that same tween.
        var tween = gameObject.GetComponent<TweenScale>();

        if (isSelected)
        {
            // The bubble only appears after the selection scale tween has finished, not as soon as
            // the entry is selected.
            tween.SetOnFinished(
                new EventDelegate(
                    () =>
                    {
                        SetBubbleActive(true);
                    }));
            // Rewinding before enabling makes a reselect replay the tween from the start instead
            // of carrying on from where it stopped.
            tween.ResetToBeginning();
            tween.enabled=true;
        }
        else
        {
            SetBubbleActive(false);
            // Disabling stops the tween where it is, so the entry keeps whatever scale it had at
            // that moment.
            tween.enabled=false;
        }
    }

    public void StartItemClickedEffect(Action onClick)
    {
        var tween = gameObject.GetComponent<TweenScale>();

        // When onClick is null, no new finish callback is set, so the one set by an earlier call
        // stays in place and fires again.
        if (onClick !=null)
        {
            tween.SetOnFinished(
                new EventDelegate(
                    () =>
                    {
                        onClick();
                    }));
        }

        tween.ResetToBeginning();
        tween.enabled=true;
    }

    private void SetBubbleActive(bool isActive)
    {
        // Entries without a bubble skip this step. When a bubble is present, it must carry both a
        // TweenPosition and a TweenScale.
        if (Bubble != null)
        {
	        var posTween = Bubble.GetComponent<TweenPosition>();
            var tween = Bubble.GetComponent<TweenScale>();

	        if (isActive)
	        {
		        // The bubble is snapped to both tweens' start values before it is shown, so it
		        // does not appear at the pose the last run ended in.
		        Bubble.transform.localPosition = posTween.from;
	            Bubble.transform.localScale = tween.from;
	            Bubble.SetActive(true);
	            // The tweens run one after the other: the scale tween plays first, and its finish
	            // starts the position tween.
	            tween.SetOnFinished(
	                new EventDelegate(
	                    () =>
	                    {
							posTween.ResetToBeginning();
							posTween.enabled=true;
	                    }));
                tween.ResetToBeginning();
	            tween.enabled=true;

	        }
	        else
	        {
	            // Both tweens are stopped. If the scale tween is still running, its finish never
	            // fires, so the position tween is not started either.
	            posTween.enabled=false;
	            tween.enabled=false;
	            Bubble.SetActive(false);
	        }
        }
    }

    private void SetPveInstanceStateToUnlock(uint currStar, uint maxStar, bool isFinished)
    {
        ChapterSprite.gameObject.SetActive(true);
        ChapterSpriteLock.gameObject.SetActive(false);
        Lock.gameObject.SetActive(false);
        StarSprite.gameObject.SetActive(true);
        StarNumLabel.gameObject.SetActive(true);

        // For example, 7 stars out of 9 gives "7/9".
        StarNumLabel.text = string.Format("{0}/{1}",currStar.ToString(), maxStar.ToString());

        // Grade marks only show for a completed instance. With 9 of 9 stars Grade02 is shown; with
        // 7 of 9 Grade01 is shown.
        if (isFinished)
        {
            Grade01.SetActive(currStar != maxStar);
            Grade02.SetActive(currStar == maxStar);
        }
        else
        {
            Grade01.SetActive(false);
            Grade02.SetActive(false);
        }
    }

    private void SetPveInstanceStateToLock()
    {
        ChapterSprite.gameObject.SetActive(false);
        ChapterSpriteLock.gameObject.SetActive(true);
        Lock.gameObject.SetActive(true);

        StarSprite.gameObject.SetActive(false);
        StarNumLabel.gameObject.SetActive(false);
        Grade01.SetActive(false);
        Grade02.SetActive(false);
    }

    public void SetInstanceSpriteClickEvent(Action<int> onClick)
    {
        onPveInstanceSpriteClick = onClick;
    }

    public void SetNewSignEffect(GameObject newSignObj)
    {
        // The sign takes New's parent and local transform, so it sits exactly where the New
        // placeholder is. The placeholder itself is not changed.
        newSignObj.transform.parent = New.transform.parent;
        newSignObj.transform.localScale = New.transform.localScale;
        newSignObj.transform.localPosition = New.transform.localPosition;
        newSignObj.transform.localRotation = New.transform.localRotation;
        newSignObj.SetActive(true);
    }

    private void OnPveInstanceSpriteClick(GameObject go)
    {
        // Clicks can come in before a callback is set or after ClearContext, so a missing callback
        // is ignored.
        if (onPveInstanceSpriteClick != null)
        {
            onPveInstanceSpriteClick(Index);
        }
    }
}
