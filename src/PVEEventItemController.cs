/*
 * Controls one event entry in a list: its lock state, a scale tween for selection feedback,
 * placement of a shared arrow object and a click event that carries the entry itself. Both the
 * locked and the unlocked visuals raise the same click, so listeners read IsLocked to tell them
 * apart.
 */
using System;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.Config;

public class PVEEventItemController : UIControllerBase
{
	[AutoBind]
	public GameObject ArrowPosition;

	public GameObject unlockObj;

	public GameObject lockObj;

	public UISprite selectedSprite;

	public UISprite mainSprite;

	[HideInInspector]
	public UIFunctionType PVEEventType
	{
		get;
		set;
	}
	[HideInInspector]
	public bool IsLocked = false;


	[HideInInspector]
	public event Action<PVEEventItemController> eventOnPVEEventItemClick;


	void Awake()
	{
		UIEventListener.Get(unlockObj).onClick += OnPVEEventItemClick;
		UIEventListener.Get(lockObj).onClick += OnPVEEventItemClick;
		selectedSprite.gameObject.SetActive(false);
	}

	public override void ClearContext()
	{
		eventOnPVEEventItemClick = null;
	}

	public int GetItemWidth()
	{
		return mainSprite.width;
	}

	public void SetItemLockState(bool isLocked)
	{
		if (isLocked)
		{
			unlockObj.SetActive(false);
			lockObj.SetActive(true);
		}
		else
		{
			unlockObj.SetActive(true);
			lockObj.SetActive(false);
		}
		IsLocked = isLocked;
	}

	public void SetSelectedState(bool isSelected)
	{
		TweenScale tween = gameObject.GetComponent<TweenScale>();
		if (isSelected)
		{
			// The selected sprite appears only once the scale tween finishes; deselecting hides it
			// at once and stops the tween.
			tween.SetOnFinished(ShowSelectedSprite);
			tween.ResetToBeginning();
			tween.enabled = true;
		}
		else
		{
			selectedSprite.gameObject.SetActive(false);
			tween.enabled = false;
		}

	}

	protected void ShowSelectedSprite()
	{
		selectedSprite.gameObject.SetActive(true);
	}

	public void StartItemSelectEffect(Action onClick)
	{
		TweenScale tween = gameObject.GetComponent<TweenScale>();

		// With a null callback, the tween's existing finish handler is left as it was.
		if (onClick != null)
		{
			tween.SetOnFinished(new EventDelegate(() =>
			{
				onClick();
			}));
		}

		tween.ResetToBeginning();
		tween.enabled = true;
	}

	public void SetArrowGameObject(GameObject arrow)
	{
		arrow.transform.parent = this.transform;
		arrow.transform.localPosition = ArrowPosition.transform.localPosition;
		arrow.transform.localScale = Vector3.one;
		//计算ArrowPosition到Item的偏移量，再对箭头进行偏移
		TweenPosition arrowTweenPosition = arrow.GetComponent<TweenPosition>();
		// Keeps the tween's travel vector but rebases it on the new spot: from (0,0) to (0,20)
		// with the arrow placed at (50,80) becomes (50,80) to (50,100).
		Vector3 offset = arrowTweenPosition.to - arrowTweenPosition.from;
		arrowTweenPosition.from = arrow.transform.localPosition;
		arrowTweenPosition.to = arrow.transform.localPosition + offset;
		arrow.SetActive(true);
	}

	private void OnPVEEventItemClick(GameObject go)
	{
		if(eventOnPVEEventItemClick != null)
		{
			eventOnPVEEventItemClick(this);
		}
	}
}
