/*
 * Fills one sweep result row. SetDropItemInfo clones the DropItemSource template under
 * DropItemGrid once for each dropped item and keeps the clones in _dropItemList, so ClearContext
 * can destroy them. The reward setters write the plain numbers into their labels.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// One sweep result: the dropped items, one slot each made from a template, and the experience,
/// money and legacy rewards.
/// </summary>
public class SweepMsgBoxItemController : UIControllerBase
{
	[AutoBind("TitleLabel")]
	public UILabel TitleLabel;

	[AutoBind("DropItemGrid")]
	public UIGrid DropItemGrid;

	[AutoBind("DropItemSource")]
	public GetItemUIItemController DropItemSource;

	[AutoBind("RewardExpLabel")]
	public UILabel RewardExpLabel;

	[AutoBind("RewardGameMoneyLabel")]
	public UILabel RewardGameMoneyLabel;

	[AutoBind("RewardLegacyLabel")]
	public UILabel RewardLegacyLabel;

	/// <summary>
	/// Holds only the clones made by SetDropItemInfo; the template is never in this list, so
	/// clearing never destroys it.
	/// </summary>
	private List<GetItemUIItemController> _dropItemList = new List<GetItemUIItemController>();

	public override void ClearContext()
	{
		foreach (GetItemUIItemController item in _dropItemList)
		{
			// Destroy takes effect at the end of the frame, but the list is emptied at once, so
			// the row can be refilled straight away.
			GameObject.Destroy(item.gameObject);
		}
		_dropItemList.Clear();
	}

	public void SetTitle(string title)
	{
		TitleLabel.text = title;
	}

	/// <summary>
	/// Slots of the previous call are destroyed first.
	/// </summary>
	public void SetDropItemInfo(List<ProDropItemInfo> dropItemList, Dictionary<string, SpriteInfo> spriteDic, bool needShowDropNum)
	{
		ClearContext();
		foreach (ProDropItemInfo dropItem in dropItemList)
		{
			GameObject itemObject = NGUITools.AddChild(DropItemGrid.gameObject, DropItemSource.gameObject);
			// A clone copies the template's active state, and the template is hidden after the
			// first fill, so each clone is switched on here.
			itemObject.SetActive(true);
			GetItemUIItemController item = itemObject.GetComponent<GetItemUIItemController>();
			item.SetDropItem(dropItem, spriteDic, needShowDropNum);
			_dropItemList.Add(item);
		}
		DropItemSource.gameObject.SetActive(false);
		// Repositions once, after all slots are added; with an empty drop list the only effect is
		// that the template is hidden.
		DropItemGrid.Reposition();
	}

	public void SetSweepRewardExp(int exp)
	{
		RewardExpLabel.text = exp.ToString();
	}

	public void SetSweepRewardGameMoney(int gameMoney)
	{
		RewardGameMoneyLabel.text = gameMoney.ToString();
	}

	public void SetSweepRewardLegacy(int legacy)
	{
		RewardLegacyLabel.text = legacy.ToString();
	}
}
