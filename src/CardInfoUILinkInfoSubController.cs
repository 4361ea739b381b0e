using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;

/// <summary>
/// The link tab: the card's equipment, kongfu and card links, one row each made from a template
/// label; a link that is not in effect is grey.
/// </summary>
public class CardInfoUILinkInfoSubController : UIControllerBase
{
	[AutoBind("LinkInfoRoot")]
	public GameObject root;

	[AutoBind("LinkInfoRoot_LabelCardName")]
	public UILabel cardNameLabel;

	[AutoBind("LinkInfoGrid")]
	public UIGrid linkInfoGrid;

	[AutoBind("LinkInfoItemSource")]
	public UILabel linkInfoItemSource;

	private List<GameObject> _linkItemList = new List<GameObject>();

	public override void ClearContext()
	{
		foreach (GameObject item in _linkItemList)
		{
			GameObject.Destroy(item);
		}
		_linkItemList.Clear();
	}

	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}

	/// <summary>
	/// The flag beside each link is true when the link is not in effect. Rows of the previous call
	/// are destroyed first.
	/// </summary>
	public void SetCardLinkInfo(List<KeyValuePair<CardInfoEquipLink, bool>> equipLinkList,
								List<KeyValuePair<CardInfoKongfuLink, bool>> kongfuLinkList,
								List<KeyValuePair<ConfCardLinkInfo, bool>> cardLinkList)
	{
		ClearContext();
		foreach (KeyValuePair<CardInfoEquipLink, bool> link in equipLinkList)
		{
			AddLinkItem(link.Key.LinkName, link.Key.LinkDes, link.Value);
		}
		foreach (KeyValuePair<CardInfoKongfuLink, bool> link in kongfuLinkList)
		{
			AddLinkItem(link.Key.LinkName, link.Key.LinkDes, link.Value);
		}
		foreach (KeyValuePair<ConfCardLinkInfo, bool> link in cardLinkList)
		{
			if (link.Key != null)
			{
				AddLinkItem(link.Key.Name, link.Key.Desc, link.Value);
			}
		}
		linkInfoItemSource.gameObject.SetActive(false);
		linkInfoGrid.Reposition();
	}

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide()
	{
		root.SetActive(false);
	}

	private void AddLinkItem(string name, string desc, bool isUnLock)
	{
		GameObject itemObject = NGUITools.AddChild(linkInfoGrid.gameObject, linkInfoItemSource.gameObject);
		itemObject.SetActive(true);
		UILabel label = itemObject.GetComponent<UILabel>();
		label.text = name + ": " + desc;
		label.color = isUnLock ? Color.gray : Color.white;
		_linkItemList.Add(itemObject);
	}
}
