/*
 * Holds a bonus icon's boss flag and swaps its UISprite sprite to match whenever the flag is set.
 */
using UnityEngine;

public class PveBattleBonusItemController : UIControllerBase
{
	private bool mIsBossBonus;
	
	public bool IsBossBonus {
		get {
			return mIsBossBonus;
		}

		set {
			mIsBossBonus = value;
            base.GetComponent<UISprite>().spriteName = ClientDefine.GetBonusSpriteNameWithType(mIsBossBonus);
		}
	}

	public override void ClearContext ()
	{
	}
}
