/*
 * Builds a list of result rows, one SweepMsgBoxItemController per fight, by cloning
 * SweepItemSource under SweepItemGrid from either PVE fight drops or kongfu rob results.
 * StartSweepEffect hides every row, and a coroutine then reveals them one per itemShowInterval,
 * resetting the scroll view each time, and finally raises eventOnSweepAnimationCallBack.
 * StopScrollViewMoveProcess cuts the effect short and shows every row without raising that event.
 * Rows must be filled before the effect starts, since the coroutine walks the list as it stands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// Result box for several sweeps in a row, of PVE levels or of kongfu robs: one result row per
/// fight, shown one after the other by the sweep effect; the callback fires when all are shown.
/// </summary>
public class SweepMsgTimesBoxUIController : UIControllerBase
{
	[HideInInspector]
	public event System.Action eventOnConfirmButtonClick;

	[HideInInspector]
	public event System.Action eventOnSweepAnimationCallBack;

	[AutoBind]
	public UIButton ConfirmButton;
	[AutoBind]
	public UILabel LevelNameLabel;
	[AutoBind]
	public GameObject PveBattleTitle;
	[AutoBind]
	public GameObject KongfuRobTitle;
	[AutoBind]
	public UIScrollView SweepScrollView;
	[AutoBind]
	public UIGrid SweepItemGrid;
	[AutoBind]
	public SweepMsgBoxItemController SweepItemSource;

	/// <summary>
	/// Seconds between two result rows of the sweep effect.
	/// </summary>
	public float itemShowInterval = 0.5f;

	private List<SweepMsgBoxItemController> _sweepItemList = new List<SweepMsgBoxItemController>();
	/// <summary>
	/// Handle of the running sweep effect; it is null when none runs and is cleared when the
	/// coroutine ends or by StopScrollViewMoveProcess.
	/// </summary>
	private Coroutine _sweepEffect;

	void Awake()
	{
		// Awake runs once per object, so the click listener is added only once; ClearContext drops
		// the subscribers of the public events but leaves this listener in place.
		UIEventListener.Get(this.ConfirmButton.gameObject).onClick += this.OnConfirmButtonClick;
	}

	public override void ClearContext()
	{
		eventOnConfirmButtonClick = null;
		eventOnSweepAnimationCallBack = null;
	}

	public void SetTitleInfoForPveBattleSweep()
	{
		PveBattleTitle.SetActive(true);
		KongfuRobTitle.SetActive(false);
	}

	public void SetTitleInfoForKongfuRobSweep()
	{
		PveBattleTitle.SetActive(false);
		KongfuRobTitle.SetActive(true);
	}

	public void SetSweepLevelName(string name)
	{
		LevelNameLabel.text = name;
	}

	public void UpdateSweepUIItemByPveBattleInfo(List<ProFightDropInfo> fightInfoList, Dictionary<string, SpriteInfo> spriteDic)
	{
		// Rows from the previous fill are destroyed first, so each call shows only the fights
		// passed in.
		ClearSweepItems();
		foreach (ProFightDropInfo fightInfo in fightInfoList)
		{
			SweepMsgBoxItemController item = AddSweepItem();
			item.SetDropItemInfo(fightInfo.ItemDrop, spriteDic, true);
			item.SetSweepRewardExp(fightInfo.PlayerExp);
			item.SetSweepRewardGameMoney(fightInfo.GameMoney);
			item.SetSweepRewardLegacy(fightInfo.LegacyPoint);
		}
		SweepItemGrid.Reposition();
	}

	/// <summary>
	/// fragmentNameList lines up with robInfoList by index and holds null where no fragment
	/// dropped.
	/// </summary>
	public void UpdateSweepUIItemByKongfuRobInfo(List<KognfuContinueRobPVPFightAck.RobResultInfo> robInfoList, Dictionary<string, SpriteInfo> spriteDic, List<string> fragmentNameList)
	{
		ClearSweepItems();
		for (int i = 0; i < robInfoList.Count; i++)
		{
			KognfuContinueRobPVPFightAck.RobResultInfo robInfo = robInfoList[i];
			SweepMsgBoxItemController item = AddSweepItem();
			List<ProDropItemInfo> dropItemList = new List<ProDropItemInfo>();
			// fragmentNameList is indexed with i, so it must be at least as long as robInfoList,
			// or an ArgumentOutOfRangeException is thrown; the fragment is placed first in the
			// row, before the random drops.
			if (fragmentNameList[i] != null)
			{
				dropItemList.Add(robInfo.KongfuFragment);
			}
			// Without DropInfo the row gets no random drops, and its reward labels keep the text
			// of the cloned template.
			if (robInfo.DropInfo != null)
			{
				dropItemList.AddRange(robInfo.DropInfo.RandomDrop);
				item.SetSweepRewardExp(robInfo.DropInfo.PlayerExp);
				item.SetSweepRewardGameMoney(robInfo.DropInfo.GameMoney);
				item.SetSweepRewardLegacy(robInfo.DropInfo.LegacyPoint);
			}
			item.SetDropItemInfo(dropItemList, spriteDic, true);
			// A rob that dropped no fragment gets an empty title.
			item.SetTitle(fragmentNameList[i] ?? string.Empty);
		}
		SweepItemGrid.Reposition();
	}

	public void StartSweepEffect()
	{
		foreach (SweepMsgBoxItemController item in _sweepItemList)
		{
			item.gameObject.SetActive(false);
		}
		_sweepEffect = StartCoroutine(SweepEffect());
	}

	/// <summary>
	/// Ends the sweep effect at once with every row shown.
	/// </summary>
	public void StopScrollViewMoveProcess()
	{
		// Stopping the coroutine before it finishes means eventOnSweepAnimationCallBack is not
		// raised.
		if (_sweepEffect != null)
		{
			StopCoroutine(_sweepEffect);
			_sweepEffect = null;
		}
		foreach (SweepMsgBoxItemController item in _sweepItemList)
		{
			item.gameObject.SetActive(true);
		}
	}

	private IEnumerator SweepEffect()
	{
		foreach (SweepMsgBoxItemController item in _sweepItemList)
		{
			// The wait comes before each reveal. With 3 rows and itemShowInterval 0.5, the rows
			// appear at 0.5, 1.0 and 1.5 seconds and the callback follows the third; with no rows
			// the callback fires without any wait.
			yield return new WaitForSeconds(itemShowInterval);
			item.gameObject.SetActive(true);
			// Reset after each reveal so the scroll view takes in the grown content.
			SweepScrollView.ResetPosition();
		}
		// Cleared before the callback, so a handler that calls StopScrollViewMoveProcess finds no
		// coroutine to stop and only shows the rows.
		_sweepEffect = null;
		if (eventOnSweepAnimationCallBack != null)
		{
			eventOnSweepAnimationCallBack();
		}
	}

	private SweepMsgBoxItemController AddSweepItem()
	{
		GameObject itemObject = NGUITools.AddChild(SweepItemGrid.gameObject, SweepItemSource.gameObject);
		// Once the template is hidden, it yields inactive clones, so every row after the first
		// stays hidden until StartSweepEffect or StopScrollViewMoveProcess switches it on.
		SweepItemSource.gameObject.SetActive(false);
		SweepMsgBoxItemController item = itemObject.GetComponent<SweepMsgBoxItemController>();
		_sweepItemList.Add(item);
		return item;
	}

	private void ClearSweepItems()
	{
		foreach (SweepMsgBoxItemController item in _sweepItemList)
		{
			GameObject.Destroy(item.gameObject);
		}
		_sweepItemList.Clear();
	}

	private void OnConfirmButtonClick(GameObject go)
	{
		if (eventOnConfirmButtonClick != null)
		{
			eventOnConfirmButtonClick();
		}
	}
}
