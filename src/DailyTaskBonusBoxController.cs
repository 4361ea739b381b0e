/*
 * Shows a daily-task reward box in one of three states, each with its own sprite, and plays a
 * particle effect while the box is ready to open. SetBoxState records the state, swaps the visible
 * sprite at once and delays the effect change through ExcuteNextUpdate; RefreshBoxEffect applies
 * the effect again for the current state. The effect instance is made from openBoxEffectPrefab the
 * first time any effect method uses it. A click on any of the three sprites raises the same click
 * event with this box.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class DailyTaskBonusBoxController : UIControllerBase
{

	[AutoBind("SpriteBoxClosed")]
	public UISprite closedBoxSprite;
	[AutoBind("SpriteBoxReady")]
	public UISprite readyBoxSprite;
	[AutoBind("SpriteBoxOpened")]
	public UISprite openedBoxSprite;

	[AutoBind("BonusAchieveNum/Label")]
	public UILabel labelAchieveNum;

	/// <summary>
	/// The openBoxEffect getter instantiates this prefab on first use, including the first stop or
	/// clear, so it has to be assigned before any state is set.
	/// </summary>
	[UnbindDependence]
	public GameObject openBoxEffectPrefab;
	/// <summary>
	/// Cached instance; null until openBoxEffect is first read.
	/// </summary>
	private ParticleSystem mOpenBoxEffect = null;

	[HideInInspector]
	public int BoxIndex { get; set; }
	[HideInInspector]
	public int AchieveNum { get; private set; }
	[HideInInspector]
	public BonusBoxState BoxState { get; private set; }
	[HideInInspector]
	public event System.Action<DailyTaskBonusBoxController> EventOnBonusBoxClick;

	/// <summary>
	/// Creates and parents the effect only once, sets its local placement, and turns off
	/// playOnAwake so it plays only when StartOpenBoxEffect asks.
	/// </summary>
	private ParticleSystem openBoxEffect
	{
		get 
		{
			if (mOpenBoxEffect == null)
			{
				mOpenBoxEffect = ((GameObject)UnityEngine.Object.Instantiate(openBoxEffectPrefab)).GetComponent<ParticleSystem>();
				mOpenBoxEffect.transform.parent = this.gameObject.transform;
				mOpenBoxEffect.transform.localPosition = new Vector3(-0.73f, 0, 0);
				mOpenBoxEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
				mOpenBoxEffect.transform.localScale = new Vector3(320, 320, 1);
				mOpenBoxEffect.playOnAwake = false;
			}
			return mOpenBoxEffect;
		}
	}

	private void OnBoxItemClick(GameObject _obj)
	{
		if (EventOnBonusBoxClick != null)
		{
			EventOnBonusBoxClick(this);
		}
	}

	public void SetAchieveNum(int _num)
	{
		// The text is a prefix from the string table, then the number, then a suffix from the
		// string table; with prefix A, suffix B and _num 3 the label reads A3B.
		labelAchieveNum.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskBonusBox_Finished").Value + _num + LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskBonusBox_TimesToOpen").Value;
	}

	/// <summary>
	/// Sprites change at once, but the effect change runs through ExcuteNextUpdate with 1: Closed
	/// stops the effect, Ready starts it, and Opened clears and stops it.
	/// </summary>
	public void SetBoxState(BonusBoxState _state)
	{
		BoxState = _state;

		switch(_state)
		{
		case BonusBoxState.Closed:
			NGUITools.SetActive(closedBoxSprite.gameObject, true);
			NGUITools.SetActive(readyBoxSprite.gameObject, false);
			NGUITools.SetActive(openedBoxSprite.gameObject, false);

			this.ExcuteNextUpdate(() =>
			{
				StopOpenBoxEffect();
			}, 1);

			break;

		case BonusBoxState.Ready:
			NGUITools.SetActive(closedBoxSprite.gameObject, false);
			NGUITools.SetActive(readyBoxSprite.gameObject, true);
			NGUITools.SetActive(openedBoxSprite.gameObject, false);

			this.ExcuteNextUpdate(() =>
			{
				StartOpenBoxEffect();
			}, 1);

			break;

		case BonusBoxState.Opened:
			NGUITools.SetActive(closedBoxSprite.gameObject, false);
			NGUITools.SetActive(readyBoxSprite.gameObject, false);
			NGUITools.SetActive(openedBoxSprite.gameObject, true);

			this.ExcuteNextUpdate(() =>
			{
				ClearOpenBoxEffect();
				StopOpenBoxEffect();
			}, 1);

			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// For Ready, the effect is stopped and cleared now and started again through ExcuteNextUpdate,
	/// so it replays from the beginning instead of carrying on; for Closed and Opened it is only
	/// stopped.
	/// </summary>
	public void RefreshBoxEffect()
	{
		if (BoxState == BonusBoxState.Ready)
		{
			ClearOpenBoxEffect();
			StopOpenBoxEffect();

			this.ExcuteNextUpdate(() =>
			{
				StartOpenBoxEffect();
			}, 1);
		}
		else
		{
			if (BoxState == BonusBoxState.Closed || BoxState == BonusBoxState.Opened)
			{
				StopOpenBoxEffect();
			}
		}
	}

	/// <summary>
	/// Plays, with children, only when not already playing, so repeated Ready calls do not restart
	/// it.
	/// </summary>
	public void StartOpenBoxEffect()
	{
		if (!openBoxEffect.isPlaying)
			openBoxEffect.Play(true);
	}
	
	/// <summary>
	/// Stopping also clears the particles already emitted, so nothing stays on screen after the
	/// stop.
	/// </summary>
	public void StopOpenBoxEffect()
	{
		openBoxEffect.Stop(true);
		ClearOpenBoxEffect();
	}
	
	public void ClearOpenBoxEffect()
	{
		openBoxEffect.Clear(true);
	}

	public override void ClearContext()
	{
		EventOnBonusBoxClick = null;
	}

	private void Awake()
	{
		UIEventListener.Get(closedBoxSprite.gameObject).onClick += OnBoxItemClick;
		UIEventListener.Get(readyBoxSprite.gameObject).onClick += OnBoxItemClick;
		UIEventListener.Get(openedBoxSprite.gameObject).onClick += OnBoxItemClick;
	}

	private void Start()
	{

	}

	/// <summary>
	/// Stored as a byte. SetBoxState handles these three values, and any other value only updates
	/// BoxState.
	/// </summary>
	public enum BonusBoxState : byte
	{
		Closed = 0,
		Ready = 1,
		Opened = 2,
	}
}
