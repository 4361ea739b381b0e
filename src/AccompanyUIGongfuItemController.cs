/*
 * Extends the battle-team gongfu slot with a lock overlay. SetLockState swaps between the locked
 * pieces and the normal background and gongfu sprite. A click on the locked background is raised
 * as EventOnLockBackGroundClick, carrying this slot.
 */
using System;
using Quaterex.ProjectM.Config;
using UnityEngine;

public class AccompanyUIGongfuItemController : BattleTeamUIGongfuController
{
	[AutoBind]
	public UISprite Lock;

	[AutoBind]
	public UISprite LockBackGround;

	
	[HideInInspector]
	public event Action<AccompanyUIGongfuItemController> EventOnLockBackGroundClick;

	protected override void OnAwake()
	{
		UIEventListener.Get(this.LockBackGround.gameObject).onClick += this.OnLockBackGroundClick;
		base.OnAwake();
	}

	
	public override void ClearContext()
	{
		this.EventOnLockBackGroundClick = null;
		base.ClearContext();
	}

	
	/// <summary>
	/// After this call exactly one of BackGround and LockBackGround is active, so a click reaches
	/// either the normal background or the locked one.
	/// </summary>
	public void SetLockState(bool isLocked)
	{
		if (isLocked)
		{
			this.Lock.gameObject.SetActive(true);
			this.BackGround.gameObject.SetActive(false);
			this.LockBackGround.gameObject.SetActive(true);
			this.GongfuSprite.gameObject.SetActive(false);
		}
		else
		{
			this.Lock.gameObject.SetActive(false);
			this.BackGround.gameObject.SetActive(true);
			this.LockBackGround.gameObject.SetActive(false);
			this.GongfuSprite.gameObject.SetActive(true);
		}
	}

	
	/// <summary>
	/// Passes null info to the base setter for this index, blanks the name and level text, and also
	/// hides the reform label, which the equipment version does not have.
	/// </summary>
	public void SetLockedGongfu(int index)
	{
		base.SetGongfuDataInfo(index, null);
		this.NameLabel.text = string.Empty;
		this.LevelValueLabel.text = string.Empty;
		this.KongFuReformLabel.gameObject.SetActive(false);
	}

	
	private void OnLockBackGroundClick(GameObject go)
	{
		if (this.EventOnLockBackGroundClick != null)
		{
			this.EventOnLockBackGroundClick(this);
		}
	}
}
