/*
 * Drives the kongfu enhancement panel, which shows the main kongfu, six cost slots holding kongfu
 * to be consumed, a list of candidates cloned from a template item, and the success rate, money
 * cost, level and property rows. Candidates and cost slots stay in step: selecting a kongfu fills
 * the first cost slot whose IsValid is true and marks the matching candidate, and unselecting
 * clears both. UpdateSelectionKongfuList rebuilds the candidates, so candidate click handlers must
 * be registered after it. AutoSelectCostItem must run before SetSelectedKongfu, because
 * SetSelectedKongfu reads the list that AutoSelectCostItem caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;

public class KongfuEnhanceUIController : UIControllerBase 
{
	[AutoBind("KongfuNameLabel")]
	public UILabel kongFuNameLabel;
	[AutoBind("Kongfu01")]
	public KongfuEnhanceCostItemController costKongfu1;
	[AutoBind("Kongfu02")]
	public KongfuEnhanceCostItemController costKongfu2;
	[AutoBind("Kongfu03")]
	public KongfuEnhanceCostItemController costKongfu3;
	[AutoBind("Kongfu04")]
	public KongfuEnhanceCostItemController costKongfu4;
	[AutoBind("Kongfu05")]
	public KongfuEnhanceCostItemController costKongfu5;
	[AutoBind("Kongfu06")]
	public KongfuEnhanceCostItemController costKongfu6;
	[AutoBind("MainKongfuSprite")]
	public UISprite mainKongfuSprite;

	[AutoBind("ProbabilityValueLabel")]
	public UILabel probabilityValueLabel;
	[AutoBind("CostValueLabel")]
	public UILabel costMoneyLabel;
	[AutoBind("CurrentLevelValueLabel")]
	public UILabel currentLevelValueLabel;
	[AutoBind("ResultLevelValueLabel")]
	public UILabel resultLevelValueLabel;
	[AutoBind("LvArrow")]
	public UISprite lvArrow;
	[AutoBind("P1Root")]
	public KongfuEnhancePropertyInfoItemController propertyInfoItem1;
	[AutoBind("P2Root")]
	public KongfuEnhancePropertyInfoItemController propertyInfoItem2;
	[AutoBind("P3Root")]
	public KongfuEnhancePropertyInfoItemController propertyInfoItem3;
	[AutoBind("SelectionKongfuSource")]
	public GameObject selectionKongfuSource;
		/// <summary>
		/// Extra vertical gap added to a candidate's height when the clones are stacked; see
		/// UpdateSelectionKongfuList.
		/// </summary>
		public int selectionItemDistance;

	private ClientKongfuInfo _mainKongfu;
	//选择的列表
	private List<KongfuEnhanceCostItemController> _costKongfuList = new List<KongfuEnhanceCostItemController>();
	//可能选择的列表
	private List<KongfuEnhanceSelectionListItemController> _selectionKongfuList = new List<KongfuEnhanceSelectionListItemController>();
	

	private void Awake()
	{
		// Gathers the six bound cost slots into one list so that the selection, clearing and event
		// methods can loop over them; this is skipped if the list is already filled.
		if(_costKongfuList.Count == 0)
		{
			_costKongfuList = new List<KongfuEnhanceCostItemController>
			{
				costKongfu1,costKongfu2,costKongfu3,costKongfu4,costKongfu5
				, costKongfu6
			};
		}
	}

	/// <summary>
	/// Resets the three property rows, every cost slot and every current candidate clone; the
	/// clones themselves are not destroyed here.
	/// </summary>
	public override void ClearContext()
	{
		propertyInfoItem1.ClearContext();
		propertyInfoItem2.ClearContext();
		propertyInfoItem3.ClearContext();
		foreach(var kongfuItem in _costKongfuList)
			kongfuItem.ClearContext();
		foreach(var selectionItem in _selectionKongfuList)
			selectionItem.ClearContext();
	}

	#region 秘术列表控制
	public void SetMainKongfu(ClientKongfuInfo kongfu, SpriteInfo sprite
		)
	{
		kongFuNameLabel.text = kongfu.ConfKongfuInfo.Name;
		this._mainKongfu = kongfu;
		// A null sprite clears the atlas, so the previous kongfu's icon is not left showing.
		if(sprite != null)
		{
			mainKongfuSprite.atlas = sprite.atlas;
			mainKongfuSprite.spriteName = sprite.spriteName;
		}
		else
		{
			mainKongfuSprite.atlas = null;
		}
	}

	public void ClearSelectedCostItem()
	{
		// Same fallback as Awake, so the slots can be cleared even while the list is still empty.
		if(_costKongfuList.Count == 0)
		{
			_costKongfuList = new List<KongfuEnhanceCostItemController>
			{
				costKongfu1,costKongfu2,costKongfu3,costKongfu4,costKongfu5
					, costKongfu6
			};
		}
		foreach(var item in _costKongfuList)
		{
			item.ClearKongFu();
		}
	}

	public void SetSelectedCostItem(ClientKongfuInfo kongfu, SpriteInfo sprite
		)
	{
		// Places the kongfu only in the first slot whose IsValid is true. If no slot qualifies,
		// the kongfu is not placed, but the matching candidate below is still marked.
		foreach(var item in _costKongfuList)
		{
			if(item.IsValid)
			{
				item.SetKongFu(kongfu.InstanceId, kongfu, sprite
					);
				break;
			}
		}

		// Matches the candidate by reference to the same kongfu instance.
		foreach(var item in _selectionKongfuList)
		{
			if(item.kongfuInfo == kongfu)
			{
				item.SetSelectedState(true);
				break;
			}
		}
	}

	/// <summary>
	/// Reverses SetSelectedCostItem by clearing the slot that holds this instance and unmarking its
	/// candidate; the isClickable check skips the transparent padding items.
	/// </summary>
	public void UnsetSelectedCostItem(ClientKongfuInfo kongfu)
	{
		foreach(var item in _costKongfuList)
		{
			if(item.KongfuInfo == kongfu)
			{
				item.ClearKongFu();
				break;
			}
		}

		foreach(var item in _selectionKongfuList)
		{
			if(item.kongfuInfo == kongfu && item.isClickable)
			{
				item.SetSelectedState(false);
				break;
			}
		}
	}

	/// <summary>
	/// Cached by AutoSelectCostItem and read by SetSelectedKongfu; it is null until
	/// AutoSelectCostItem has run once.
	/// </summary>
	List<KongfuEnhanceSelectionListItemController> vaildItemList;
	/// <summary>
	/// 选择指定数目的秘术
	/// </summary>
	/// <param name="addNum">选择的数目</param>
	public List<ClientKongfuInfo> AutoSelectCostItem(int addNum)
	{
		// Keeps the clickable, not yet selected candidates in list order and returns the first
		// addNum of them without marking anything. For example, with 4 eligible candidates, addNum
		// 6 returns 4 and addNum 2 returns the first 2.
		vaildItemList = _selectionKongfuList.FindAll(elem => !elem.isSelected && elem.isClickable);
		int addCount = Math.Min(vaildItemList.Count , addNum);
		
		List<ClientKongfuInfo> targetList = new List<ClientKongfuInfo>();
		for(int i = 0; i< addCount; i++)
		{
			targetList.Add(vaildItemList[i].kongfuInfo);
		}

		return targetList;
	}

	/// <summary>
	/// Selects each kongfu found in the list cached by the last AutoSelectCostItem call, using that
	/// candidate's own sprite; a kongfu not in the cache is ignored.
	/// </summary>
	public void SetSelectedKongfu(List<ClientKongfuInfo> infoList)
	{
		foreach(ClientKongfuInfo kongfu in infoList)
		{
			for(int i = 0; i < vaildItemList.Count; i++)
			{
				if(kongfu == vaildItemList[i].kongfuInfo)
				{
					SetSelectedCostItem(vaildItemList[i].kongfuInfo, vaildItemList[i].kongfuSpriteInfo
						);
				}
			}
		}
	}

	/// <summary>
	/// Shows one decimal with a percent sign, e.g. 45.67 becomes 45.7%. The colour bands are 0 to
	/// 30 inclusive, above 30 up to 60, and everything else, which includes values above 60 as well
	/// as negative ones.
	/// </summary>
	public void SetSuccessProbability(double value)
	{
		probabilityValueLabel.text = string.Format("{0:F1}%", value);
		//设置颜色规则
		if(value >=0 && value <=30)
		{
			probabilityValueLabel.color = new Color(255f, 0f, 0f, 255f);
		}
		else if(value >30 && value <=60)
		{
			probabilityValueLabel.color = new Color(0f, 255f, 0f, 255f);
		}
		else
		{
			probabilityValueLabel.color = new Color(255f, 255f, 0f, 255f);
		}

	}

	public void SetCostMoney(int value)
	{
		costMoneyLabel.text = value.ToString();
	}

	public void SetLevelInfo(int currLevel, int? nextLevel)
	{
		// A null next level means the kongfu is at max level: the current label shows MAX, and the
		// result label and arrow are cleared and hidden.
		if(nextLevel == null)
		{
			currentLevelValueLabel.text = "MAX";
			resultLevelValueLabel.text = string.Empty;
			lvArrow.gameObject.SetActive(false);
		}
		else
		{
			currentLevelValueLabel.text = currLevel.ToString();
			resultLevelValueLabel.text = nextLevel.Value.ToString();
			lvArrow.gameObject.SetActive(true);
		}
	}

	public void SetPropertiesInfo(List<KeyValuePair<ConfPropertiesNameInfo, int>> currProperties
		, List<KeyValuePair<ConfPropertiesNameInfo, int>> nextProperties)
	{
		var controllerList = new KongfuEnhancePropertyInfoItemController[]
		{
			propertyInfoItem1, propertyInfoItem2,propertyInfoItem3
		};

		// All rows are hidden first so that rows beyond currProperties.Count stay hidden.
		// currProperties must hold at most three entries, and nextProperties, when given, must
		// hold at least as many, matched by index.
		foreach(var controller in controllerList)
		{
			controller.gameObject.SetActive(false);
		}

		if(nextProperties == null) //满级
		{
			// At max level only the property names are passed, with no values.
			for(int i = 0; i < currProperties.Count; i++)
			{
				controllerList[i].SetPropertyInfoMax(currProperties[i].Key.PropertiesName);
			}
		}
		else 
		{
			for(int i = 0; i < currProperties.Count; i++)
			{
				// Type 0 values are passed as they are. Other types are divided by 10000 and
				// multiplied by 100 before the call, which also passes true; e.g. 2500 gives 25.
				if(currProperties[i].Key.PropertiesType == 0)
				{
					controllerList[i].SetPropertyInfo(currProperties[i].Key.PropertiesName, 
					                                  currProperties[i].Value, nextProperties[i].Value);
				}
				else
				{
					controllerList[i].SetPropertyInfo(currProperties[i].Key.PropertiesName, 
					                                  currProperties[i].Value /10000f * 100f, 
					                                  nextProperties[i].Value /10000f * 100f, true);
				}
			}		
		}
	}

	/// <summary>
	/// Destroys the old clones, then clones the template once per kongfu. spriteList is indexed in
	/// step with kongfuList, so it must be at least as long.
	/// </summary>
	public void UpdateSelectionKongfuList(List<ClientKongfuInfo> kongfuList, List<SpriteInfo> spriteList
		)
	{
		foreach(var oldController in _selectionKongfuList)
		{
			Destroy(oldController.gameObject);
		}
		_selectionKongfuList.Clear();
		// The template is enabled while cloning so that the clones start active, and it is
		// disabled again at the end so that only the clones are visible.
		selectionKongfuSource.SetActive(true);

		// Row pitch is the template height plus selectionItemDistance; e.g. a height of 80 plus 10
		// gives 90.
		int itemDistance = selectionKongfuSource.GetComponent<KongfuEnhanceSelectionListItemController>().GetItemHeight()
			+ selectionItemDistance;
		for(int i = 0; i < kongfuList.Count; i++)
		{
			var newGO = Instantiate(selectionKongfuSource) as GameObject;

			newGO.transform.parent = selectionKongfuSource.transform.parent;

			// Stacks downward from the template position, with item i placed itemDistance * i
			// below it; e.g. with a pitch of 90, item 2 sits 180 below.
			newGO.transform.localPosition = new Vector3
			{
				x = selectionKongfuSource.transform.localPosition.x,
				y = selectionKongfuSource.transform.localPosition.y 
					- itemDistance * i,
				z = selectionKongfuSource.transform.localPosition.z
			};

			newGO.transform.localScale = Vector3.one;

			var newController = newGO.GetComponent<KongfuEnhanceSelectionListItemController>();
			newController.isClickable = true;
			newController.SetKongfuInfo(kongfuList[i], spriteList[i]);
			_selectionKongfuList.Add(newController);

		}

		//为了好看，固定生成6个
		for(int i = _selectionKongfuList.Count; i <= 5; i++)
		{
			// Padding items carry no kongfu, are fully transparent and are not clickable. When the
			// real list already has six or more items, no padding is added.
			var newGO = Instantiate(selectionKongfuSource) as GameObject;
			newGO.transform.parent = selectionKongfuSource.transform.parent;
			
			newGO.transform.localPosition = new Vector3
			{
				x = selectionKongfuSource.transform.localPosition.x,
				y = selectionKongfuSource.transform.localPosition.y 
					- itemDistance * i,
				z = selectionKongfuSource.transform.localPosition.z
			};
			newGO.transform.localScale = Vector3.one;	
			newGO.GetComponent<UIWidget>().alpha = 0f;
			var newController = newGO.GetComponent<KongfuEnhanceSelectionListItemController>();
			newController.isClickable = false;
			_selectionKongfuList.Add(newController);
		}
		selectionKongfuSource.SetActive(false);
	}
	#endregion

	#region 事件处理
	/// <summary>
	/// Hooks the handler on all six cost slots.
	/// </summary>
	public void RegCostKongfuItemEvent(Action<KongfuEnhanceCostItemController> action)
	{
		foreach(var item in _costKongfuList)
		{
			item.SetKongfuSpriteClickEvent(action);
		}
	}

	/// <summary>
	/// Reaches only the candidates present now, so call it after each UpdateSelectionKongfuList so
	/// that the new clones get the handler.
	/// </summary>
	public void RegSelectionKongfuItemEvent(Action<KongfuEnhanceSelectionListItemController> action)
	{
		foreach(var item in _selectionKongfuList)
		{
			item.SetSelfClickEvent(action);
		}
	}

	#endregion

	/// <summary>
	/// Matches the six cost slots bound above.
	/// </summary>
	public int GetCostKongfuMaxCount()
	{
		return 6;
	}



}
