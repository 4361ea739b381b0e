/*
 * Base for list items that hold an Index; ClearContext detaches the item from its parent and sets
 * Index to int.MinValue.
 */
using UnityEngine;

public class AnyItemListItemUIControllerBase : UIControllerBase
{
    [HideInInspector]
	public int Index
	{
		get;
		set;
	}
	
	public override void ClearContext()
	{
        //先把parent解除以免destroyImmediate里index执行消失动画
        this.gameObject.transform.parent = null;

		this.Index = int.MinValue;
	}
}
