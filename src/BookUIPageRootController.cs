/*
 * Builds a horizontal row of page-indicator dots by cloning a template dot and centring the row on
 * the template's position. It also tracks which dot is highlighted. InitPagePointGroup must run
 * before SetSelectedPoint, because selection indexes into the list that InitPagePointGroup fills.
 * Calling InitPagePointGroup again destroys the previous clones and forgets the selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookUIPageRootController : UIControllerBase
{
	#region UI variables
	[AutoBind]
	public UISprite LeftBG;
	
	[AutoBind]
	public UISprite RightBG;
	
	[AutoBind]
	public BookUIPagePointItemController PagePoint;
	#endregion
	
	#region Controller variables
	/// <summary>
	/// Clones made by InitPagePointGroup, stored in left-to-right order; the index passed to
	/// SetSelectedPoint refers to this list.
	/// </summary>
	List<BookUIPagePointItemController> _pagePointList = new List<BookUIPagePointItemController>();
	
	/// <summary>
	/// Null until the first SetSelectedPoint after a rebuild, which makes that call set every dot's
	/// state instead of only the changed pair.
	/// </summary>
	int? _currSelectedPointIndex = null;
	#endregion
	
	#region Configurable parameters
	/// <summary>
	/// Gap placed between adjacent dots, on top of each dot's own width.
	/// </summary>
	public float distanceBetweenItems;
	#endregion
	
	#region Functional Methods
	void Awake()
	{
	}
	
	public void InitPagePointGroup(int num)
	{
		// Clear all point items
		foreach (BookUIPagePointItemController item in _pagePointList) {
			Destroy(item.gameObject);
		}
		_pagePointList.Clear();
		_currSelectedPointIndex = null;

		// Make default visible
		PagePoint.gameObject.SetActive(true);
		
		// Creat point items
		float currPointX = 0f;
		
		// Odd count: the middle dot sits on the template x. E.g. num 3, width 10, gap 4: start is
		// x - 14, so the dots land at x-14, x and x+14.
		if ((num & 0x1) == 0x1) {
			currPointX = PagePoint.transform.localPosition.x - ((PagePoint.GetItemWidth() + distanceBetweenItems) * (num / 2));
		}
		else {
			// Even count: the template x falls midway between the two middle dots. E.g. num 4,
			// width 10, gap 4: start is x - 14 - 7 = x - 21, giving x-21, x-7, x+7 and x+21.
			currPointX = PagePoint.transform.localPosition.x - ((PagePoint.GetItemWidth() + distanceBetweenItems) * (num / 2 - 1)) - (PagePoint.GetItemWidth() / 2f + distanceBetweenItems / 2);
		}
		
		for(int i = 0; i < num; i++)
		{
			GameObject itemObj = Instantiate(PagePoint.gameObject) as GameObject;
			itemObj.transform.parent = PagePoint.transform.parent;
			itemObj.transform.localScale = Vector3.one;
			itemObj.transform.localPosition = new Vector3(currPointX, PagePoint.transform.localPosition.y, PagePoint.transform.localPosition.z);			
			currPointX += (PagePoint.GetItemWidth() + distanceBetweenItems);
			_pagePointList.Add(itemObj.GetComponent<BookUIPagePointItemController>());
		}
		
		// The template stays active while it is cloned so the clones start active, then it is
		// hidden so only the clones show.
		PagePoint.gameObject.SetActive(false);
	}
	
	public void SetSelectedPoint(int index)
	{
		// First selection after a rebuild: every dot is set, so only the dot at index ends up on.
		if (_currSelectedPointIndex == null) {
			for(int i = 0; i < _pagePointList.Count; i++) {
				_pagePointList[i].SetSelectedState(i == index);
			}			
		}
		else {
			if (index == _currSelectedPointIndex)
				return;
			// Later calls flip only the old and new dots; an index outside the list throws here.
			_pagePointList[_currSelectedPointIndex.Value].SetSelectedState(false);
			_pagePointList[index].SetSelectedState(true);
		}
		
		_currSelectedPointIndex = index;
	}
	
	#endregion
}
