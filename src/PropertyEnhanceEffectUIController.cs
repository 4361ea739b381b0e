/*
 * Plays a short floating popup for stat changes: up to two named property values with an optional
 * level gain, or a success or failure result for a reform attempt. Each show call activates the
 * object, restarts every bound tween from its beginning and fills in what applies. It then
 * schedules the object to hide itself three seconds later, cancelling any hide still pending from
 * an earlier call. Parts missing from the prefab are tolerated wherever the code checks for null.
 */
using UnityEngine;
using System.Collections;
using Quaterex.ProjectM.LogicData;

public class PropertyEnhanceEffectUIController : UIControllerBase {
	[AutoBind]
	public UILabel Property1NameLabel;
	[AutoBind]
	public UILabel Property1ValueLabel;
	[AutoBind]
	public UILabel Property2NameLabel;
	[AutoBind]
	public UILabel Property2ValueLabel;
	[AutoBind]
	public UILabel LevelUpValueLabel;
	[AutoBind]
	public GameObject Critical;

	[AutoBind("Property1")]
	public TweenAlpha Property1TweenAlpha;
	[AutoBind("Property1")]
	public TweenPosition Property1TweenPosition;
	[AutoBind("Property1")]
	public TweenScale Property1TweenScale;

	[AutoBind("Property2")]
	public TweenAlpha Property2TweenAlpha;
	[AutoBind("Property2")]
	public TweenPosition Property2TweenPosition;
	[AutoBind("Property2")]
	public TweenScale Property2TweenScale;

	[AutoBind("LevelUp")]
	public TweenAlpha LevelUpTweenAlpha;
	[AutoBind("LevelUp")]
	public TweenPosition LevelUpTweenPosition;
	[AutoBind("LevelUp")]
	public TweenScale LevelUpTweenScale;

	[AutoBind("Critical")]
	public TweenAlpha CriticalTweenAlpha;
	[AutoBind("Critical")]
	public TweenPosition CriticalTweenPosition;
	[AutoBind("Critical")]
	public TweenScale CriticalTweenScale;

	[AutoBind("Lost")]
	public TweenAlpha LostTweenAlpha;
	[AutoBind("Lost")]
	public TweenPosition LostTweenPosition;
	[AutoBind("Lost")]
	public TweenScale LostTweenScale;

	[AutoBind("Succeed")]
	public TweenAlpha SucceedTweenAlpha;
	[AutoBind("Succeed")]
	public TweenPosition SucceedTweenPosition;
	[AutoBind("Succeed")]
	public TweenScale SucceedTweenScale;

	public void SetAttackHP(int attack,int hp,int level = 0) {
		gameObject.SetActive (true);
		// Property names come from the string table, with string.Empty passed as the fallback.
		string attackString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo ("AttackString", string.Empty).Value;
		string hpString = LogicDataHelper.ConfigDataLoader.GetStringTableInfo ("HPString", string.Empty).Value;
		SetValueLabel (attackString, attack.ToString (),hpString, hp.ToString (),level);
	}

	public void SetValueLabel(string property1Name,string property1Value,string property2Name,string property2Value,int level = 0) {
		gameObject.SetActive (true);

		if (Property1NameLabel != null) {
			// All rows are switched on first so that a row hidden by an earlier call comes back;
			// rows whose value is zero are hidden again further down.
			Property1NameLabel.transform.parent.gameObject.SetActive(true);
		}

		if (Property1ValueLabel != null) {
			Property1ValueLabel.transform.parent.gameObject.SetActive(true);
		}

		if (Property2NameLabel != null) {
			Property2NameLabel.transform.parent.gameObject.SetActive(true);
		}

		if (Property2ValueLabel != null) {
			Property2ValueLabel.transform.parent.gameObject.SetActive(true);
		}

		RePlayAllTween ();

		if (Property1NameLabel != null) {
			Property1NameLabel.text = property1Name;
		}
		if(Property1ValueLabel != null){
			// Positive integers get a plus sign, so "25" becomes "+25" and "05" becomes "+5".
			// Zero, negatives such as "-3" and non-integers such as "12%" are shown exactly as
			// given.
			int enhance = 0;
			if(int.TryParse(property1Value,out enhance)){
				if(enhance > 0){
					Property1ValueLabel.text = string.Format("+{0}",enhance);
				}else{
					Property1ValueLabel.text = property1Value;
				}
			}else{
				Property1ValueLabel.text = property1Value;
			}
		}

		if (Property2NameLabel != null) {
			Property2NameLabel.text = property2Name;
		}
		if(Property2ValueLabel != null){
			int enhance = 0;
			if(int.TryParse(property2Value,out enhance)){
				if(enhance > 0){
					Property2ValueLabel.text = string.Format("+{0}",enhance);
				}else{
					Property2ValueLabel.text = property2Value;
				}
			}else{
				Property2ValueLabel.text = property2Value;
			}
		}

		// This is an exact string match: "0" hides the row, while "00" parses to zero but stays
		// visible.
		if (property1Value == "0" && Property1ValueLabel != null) {
			Property1ValueLabel.transform.parent.gameObject.SetActive(false);
		}
		if (property2Value == "0" && Property2ValueLabel != null) {
			Property2ValueLabel.transform.parent.gameObject.SetActive(false);
		}

		// A level of 0 hides the level row; any other value is shown with a plus, so 2 gives +2.
		if (LevelUpValueLabel != null && level == 0) {
			LevelUpValueLabel.transform.parent.gameObject.SetActive(false);
		} else if (LevelUpValueLabel != null) {
			LevelUpValueLabel.transform.parent.gameObject.SetActive(true);
			LevelUpValueLabel.text = string.Format("+{0}",level);
		}

		// Stopping coroutines cancels a hide scheduled by an earlier call, so repeated calls
		// restart the three-second timer instead of hiding early. Unity cannot start a coroutine
		// on an inactive object, hence the activeInHierarchy check; while a parent is inactive, no
		// hide is scheduled.
		StopAllCoroutines ();
		if (gameObject.activeInHierarchy) {
			StartCoroutine (DelayHide (3f));
		}
	}

	public void SetKongfuReformEffect(bool isSuccessful) {
		gameObject.SetActive (true);
		RePlayAllTween ();
		if (isSuccessful) {
			// Exactly one of the two result objects is shown; these tween fields are used without
			// a null check, so they must be bound.
			LostTweenAlpha.gameObject.SetActive(false);
			SucceedTweenAlpha.gameObject.SetActive(true);
		} else {
			LostTweenAlpha.gameObject.SetActive(true);
			SucceedTweenAlpha.gameObject.SetActive(false);
		}

		StopAllCoroutines ();
		if (gameObject.activeInHierarchy) {
			StartCoroutine (DelayHide (3f));
		}
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

	private void RePlayAllTween() {
		RePlayTween (Property1TweenAlpha);
		RePlayTween (Property1TweenPosition);
		RePlayTween (Property1TweenScale);

		RePlayTween (Property2TweenAlpha);
		RePlayTween (Property2TweenPosition);
		RePlayTween (Property2TweenScale);

		RePlayTween (LevelUpTweenAlpha);
		RePlayTween (LevelUpTweenPosition);
		RePlayTween (LevelUpTweenScale);

		RePlayTween (CriticalTweenAlpha);
		RePlayTween (CriticalTweenPosition);
		RePlayTween (CriticalTweenScale);

		RePlayTween (LostTweenAlpha);
		RePlayTween (LostTweenPosition);
		RePlayTween (LostTweenScale);

		RePlayTween (SucceedTweenAlpha);
		RePlayTween (SucceedTweenPosition);
		RePlayTween (SucceedTweenScale);
	}

	private void RePlayTween(UITweener tween) {
		// Tweens not bound in the prefab are skipped.
		if (tween == null) {
			return;
		}

		// Rewinds and then plays forward, so a popup shown again mid-animation restarts from its
		// first frame.
		tween.ResetToBeginning ();
		tween.Play (true);
	}

	private IEnumerator DelayHide(float time) {
		// WaitForSeconds runs on scaled time, so a slowed or paused Time.timeScale also delays the
		// hide.
		yield return new WaitForSeconds (time);
		gameObject.SetActive (false);
	}
}
