/*
 * Plays an opening made of pages. Each OneOpenList in TotalOpenList is one page: its parent object
 * is shown alone, and its entries' tween effects start one after another, each delayed by the
 * summed duration and delay of the entries before it. Start shows the first page and plays it
 * after a short wait. NextButton advances to the next page, and ShowNextButton either finishes the
 * running page at once or advances. On the last page the End object is tweened in, and
 * EventOnEndButtonClick is raised two seconds after the page's total time; the endEventRaised flag
 * lets that event fire only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using Quaterex.ProjectM.CommonUtility;

public class OpeningUIController : UIControllerBase
{

	[AutoBind]
	public UIButton NextButton;

	[AutoBind]
	public UIButton ShowNextButton;

	[AutoBind]
	public GameObject End;

	public List<OneOpenList> TotalOpenList = new List<OneOpenList>();
	private OneOpenList CurrentOpenList;
	private int TotalCount;
	private int currentIndex;
	/// <summary>
	/// Running start offset inside the current page; PlayAnimationNext resets it for each page.
	/// </summary>
	private float TotalDealyTime;
	private bool AddPlayTweenEffectOnce = true;
	/// <summary>
	/// True while the current page's tweens are still scheduled. It is cleared when NextButton
	/// appears or the page is forced to finish, and OnShowNextButtonClick reads it to choose
	/// between finishing the page and advancing.
	/// </summary>
	private bool showNextButtonClickOnce = true;
	private bool endEventRaised;

	public event Action EventOnEndButtonClick;

	void Awake()
	{
		UIEventListener.Get(NextButton.gameObject).onClick += OnNextButtonClick;

		UIEventListener.Get(ShowNextButton.gameObject).onClick += OnShowNextButtonClick;

	}


	IEnumerator Start()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		ShowCurrentOpen();
		// Page 0 is made visible at once, but its tweens start only after this wait.
		yield return new WaitForSeconds(0.1f);
		PlayAnimationNext();
	}



	public List<OneOpenList> GetTotalOpenList()
	{
		return TotalOpenList;
	}

	public void Init()
	{
		TotalCount = TotalOpenList.Count;
		// The components are set up only on the first Init call; later calls only refresh
		// TotalCount. An entry without OpGameObject adds a null to OpenTweenEffect.
		if (AddPlayTweenEffectOnce)
		{
			AddPlayTweenEffectOnce = false;
			foreach (OneOpenList item in TotalOpenList)
			{
				item.OpenTweenEffect.Clear();
				foreach (OneOpen node in item.OpenList)
				{
					if (node.PlayTweenEffect == null && node.OpGameObject != null)
					{
						node.PlayTweenEffect = node.OpGameObject.AddComponent<PlayTweenEffect>();
					}
					item.OpenTweenEffect.Add(node.PlayTweenEffect);
				}
			}
		}
	}



	/// <summary>
	/// Builds the start offsets. For entries (duration 1, delay 0.5) and (2, 0), the first tween
	/// starts at 0 s, the second at 1.5 s, and TotalDealyTime ends at 3.5 s, when NextButton
	/// appears. currentIndex is incremented afterwards, so it points at the next page to play; past
	/// the last page the method does nothing.
	/// </summary>
	private void PlayAnimationNext()
	{
		TotalDealyTime = 0;
		ShowCurrentOpen();
		if (currentIndex < TotalOpenList.Count)
		{
			OneOpenList openListOne = TotalOpenList[currentIndex];
			CurrentOpenList = openListOne;
			if (currentIndex < TotalOpenList.Count)
			{
				foreach (OneOpen node in openListOne.OpenList)
				{

					if (node.PlayTweenEffect == null && node.OpGameObject != null)
					{
						node.PlayTweenEffect = node.OpGameObject.AddComponent<PlayTweenEffect>();
						openListOne.OpenTweenEffect.Add(node.PlayTweenEffect);
					}

					StartCoroutine(DelayPlayTween(TotalDealyTime, node.PlayTweenEffect));
					TotalDealyTime += node.DurationTime;
					TotalDealyTime += node.DelayTime;

				}
				// On the last page, End's tween starts when the page's own tweens are done, and
				// the end event is scheduled 2 s after that.
				if (currentIndex == TotalOpenList.Count - 1)
				{
					NextButton.gameObject.SetActive(false);
					End.gameObject.SetActive(true);
					PlayTweenEffect tweenEffect = End.GetComponent<PlayTweenEffect>();
					StartCoroutine(DelayPlayTween(TotalDealyTime, tweenEffect));
					StartCoroutine(DelayLoadFight(TotalDealyTime + 2f));
				}

				StartCoroutine(DelayShowNextButton(TotalDealyTime));
				showNextButtonClickOnce = true;
			}
			currentIndex++;
		}
	}



	/// <summary>
	/// Runs once per page because of the flag. StopAllCoroutines cancels every pending delayed
	/// tween, button reveal and end event of this controller, and then each tween of the current
	/// page is resumed immediately. If no page has played yet, it falls back to the page at
	/// currentIndex.
	/// </summary>
	public void CurrentToFinished()
	{
		if (!showNextButtonClickOnce)
		{
			return;
		}
		showNextButtonClickOnce = false;


		StopAllCoroutines();
		if (CurrentOpenList == null)
		{
			CurrentOpenList = TotalOpenList[currentIndex];
		}
		OneOpenList openListOne = CurrentOpenList;
		foreach (OneOpen node in openListOne.OpenList)
		{
			node.PlayTweenEffect.Resume();
		}
	}


	public void ShowNextButtonNow()
	{
		StartCoroutine(DelayShowNextButton(0));
	}

	
	private IEnumerator DelayPlayTween(float time, PlayTweenEffect playTweenEffect)
	{
		// Reset first so the effect holds its start state during the wait; Resume then plays it.
		playTweenEffect.Reset();
		yield return new WaitForSeconds(time);
		playTweenEffect.Resume();
	}


	private IEnumerator DelayLoadFight(float time)
	{
		yield return new WaitForSeconds(time);
		// endEventRaised is shared with ShowNextOpen, so the event fires once, whichever path
		// reaches the end first.
		if (!endEventRaised && EventOnEndButtonClick != null)
		{
			endEventRaised = true;
			EventOnEndButtonClick();
		}
	}

	private IEnumerator DelayShowNextButton(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		NextButton.gameObject.SetActive(true);
		PlayTweenEffect mTween = NextButton.GetComponent<PlayTweenEffect>();
		mTween.Resume();
		// Clearing the flag makes the next ShowNextButton press advance instead of finishing the
		// page.
		showNextButtonClickOnce = false;
	}

	/// <summary>
	/// Hides every page parent, then shows only the one at currentIndex. Past the end it returns
	/// early, so the last page stays visible.
	/// </summary>
	private void ShowCurrentOpen()
	{
		if (currentIndex >= TotalOpenList.Count)
		{
			return;
		}
		foreach (OneOpenList node in TotalOpenList)
		{
			if (node.OpenParent != null)
			{
				node.OpenParent.gameObject.SetActive(false);
			}
		}
		if (TotalOpenList[currentIndex].OpenParent != null)
		{
			TotalOpenList[currentIndex].OpenParent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Past the last page this raises the end event; otherwise it plays the next page. In both
	/// cases the sound plays and NextButton hides.
	/// </summary>
	private void ShowNextOpen()
	{
		if (currentIndex >= TotalOpenList.Count)
		{
			if (!endEventRaised && EventOnEndButtonClick != null)
			{
				endEventRaised = true;
				EventOnEndButtonClick();
			}
		}
		else
		{
			PlayAnimationNext();
		}
		PlaySound();
		NextButton.gameObject.SetActive(false);
	}


	public void OnNextButtonClick(GameObject go)
	{
		ShowNextOpen();
	}

	/// <summary>
	/// A press while a page is still playing skips to the end of that page and shows NextButton at
	/// once; a later press advances.
	/// </summary>
	public void OnShowNextButtonClick(GameObject go)
	{
		if (showNextButtonClickOnce)
		{
			CurrentToFinished();
			ShowNextButtonNow();
		}
		else
		{
			ShowNextOpen();
		}
	}

	
	public void PlaySound()
	{
		PMCommonUtility.PlayBackgroundMusicWithID("PVEBattleReadyBG");
	}
}
