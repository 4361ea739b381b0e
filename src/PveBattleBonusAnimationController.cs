/*
 * Drives a dropped bonus icon. InitBonus sets its sprite and configures its position tweens, the
 * two public callbacks report the effect point and the arrival to subscribers, and arrival
 * destroys the object.
 */
using UnityEngine;

public class PveBattleBonusAnimationController : UIControllerBase
{
	private Vector3 mBasePosition;
	private bool mIsBossBonus;
	private float bounceHeight = 35f;
	public event OnBonusSpecialEffectHandler OnBonusSpecialEffectEvent;
	public event OnBonusMoveEndHandler OnBonusMoveEndEvent;

	public override void ClearContext ()
	{
	}

	public bool IsBossBonus {
		set {
			mIsBossBonus = value;
            base.GetComponent<UISprite>().spriteName = ClientDefine.GetBonusSpriteNameWithType(mIsBossBonus);
		}
	}

	public void OnAlphaChangeFinished()
	{
		if (OnBonusSpecialEffectEvent != null)
			OnBonusSpecialEffectEvent(this, mBasePosition);
	}

	public void OnBonusMoveFinished() {
		if (OnBonusMoveEndEvent != null) {
			// Subscribers run before Destroy, which Unity carries out at the end of the frame.
			OnBonusMoveEndEvent (this, mIsBossBonus);
		}

		GameObject.Destroy (gameObject);
	}

	public void InitBonus(bool _isBossDrop, Vector3 _from, Vector3 _to)
	{
		IsBossBonus = _isBossDrop;

		mBasePosition = _from;

		base.transform.localScale = Vector3.one;

		////改用髙度起跳
		TweenPosition[] posTweeners = base.GetComponents<TweenPosition> ();

		foreach (TweenPosition tp in posTweeners) {
			
			// Delayed tweens carry the flight from _from to _to; undelayed ones make the first hop
			// straight up by bounceHeight, so _from (0,0,0) hops to (0,35,0).
			if(tp.delay > float.Epsilon){
				tp.from = _from;
				tp.to = _to;
				
			}else{
				tp.from = _from;
				tp.to = new Vector3(_from.x, _from.y + bounceHeight, _from.z);
			}
		}
	}

	public delegate void OnBonusMoveEndHandler(PveBattleBonusAnimationController _bonusCtrl, bool _isBossBonus);
	public delegate void OnBonusSpecialEffectHandler(PveBattleBonusAnimationController _bonusCtrl, Vector3 _effectPos);
}
