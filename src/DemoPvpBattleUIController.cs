using System;
using UnityEngine;

/// <summary>
/// The opening's demo PVP battle screen: the PVP battle screen with a touch block and the ending,
/// a white mask that fades in and then a black mask with hint words.
/// </summary>
public class DemoPvpBattleUIController : PvpBattleUIController
{
	[AutoBind("TouchBlockCollider")]
	public GameObject touchBlockCollider;

	[AutoBind("DemoWhiteMask")]
	public TweenAlpha demoWhiteMask;

	[AutoBind("DemoBlackMask")]
	public TweenAlpha demoBlackMask;

	/// <summary>
	/// Shown one after the other once the black mask is in.
	/// </summary>
	[AutoBind("HintWord1")]
	public TweenAlpha hintWord1;

	[AutoBind("HintWord2")]
	public TweenAlpha hintWord2;

	[HideInInspector]
	public event Action EventOnWhiteMaskFadeInFinised;

	[HideInInspector]
	public event Action EventOnLastHintWordTweenFinished;

	/// <summary>
	/// While true, the player's touches don't reach the battle.
	/// </summary>
	public bool TouchBlock
	{
		get { return touchBlockCollider.activeSelf; }
		set { touchBlockCollider.SetActive(value); }
	}

	public override void ClearContext()
	{
		base.ClearContext();
		EventOnWhiteMaskFadeInFinised = null;
		EventOnLastHintWordTweenFinished = null;
	}

	public void ShowWhiteMask()
	{
		PlayFadeIn(demoWhiteMask, delegate()
		{
			if (EventOnWhiteMaskFadeInFinised != null)
			{
				EventOnWhiteMaskFadeInFinised();
			}
		});
	}

	public void ShowBlackMask()
	{
		PlayFadeIn(demoBlackMask, delegate()
		{
			PlayFadeIn(hintWord1, delegate()
			{
				PlayFadeIn(hintWord2, delegate()
				{
					if (EventOnLastHintWordTweenFinished != null)
					{
						EventOnLastHintWordTweenFinished();
					}
				});
			});
		});
	}

	private void PlayFadeIn(TweenAlpha tween, Action onFinished)
	{
		tween.gameObject.SetActive(true);
		tween.SetOnFinished(delegate() { onFinished(); });
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
