/*
 * Fills an upgrade-preview panel for a card with its name, up to five soul slots, and HP and
 * attack values shown either as before/after pairs or as a max marker. It also shows the money
 * cost, coloured by affordability, and up to four required-item slots. The slot widgets are
 * grouped into lists on first access through lazily built properties, and each setter works by
 * index over those lists. The setters do not depend on each other, and Show and Hide toggle the
 * whole panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardInfoOverflyUIController : UIControllerBase
{
	#region UI variables
	[AutoBind("OverflyRoot_LabelCardName")]
	public UILabel cardNameLabel;
	
	[AutoBind("CardSoul1")]
	public UISprite cardSoul1;
	
	[AutoBind("CardSoul2")]
	public UISprite cardSoul2;
	
	[AutoBind("CardSoul3")]
	public UISprite cardSoul3;

	[AutoBind("CardSoul4")]
	public UISprite cardSoul4;
	
	[AutoBind("CardSoul5")]
	public UISprite cardSoul5;
	
	[AutoBind("CardSoulBG1")]
	public UISprite CardSoulBG1;

	[AutoBind("CardSoulBG2")]
	public UISprite CardSoulBG2;
	
	[AutoBind("CardSoulBG3")]
	public UISprite CardSoulBG3;
	
	[AutoBind("CardSoulBG4")]
	public UISprite CardSoulBG4;
	
	[AutoBind("CardSoulBG5")]
	public UISprite CardSoulBG5;
	
	[AutoBind("OverflyRoot_UpgradeHpRoot")]
	public GameObject upgradeHpRootObj;
	
	[AutoBind("OverflyRoot_Preview_LabelOldHpValue")]
	public UILabel oldHpLabel;
	
	[AutoBind("OverflyRoot_Preview_LabelNewHpValue")]
	public UILabel newHpLabel;
	
	[AutoBind("OverflyRoot_UpgradeHpMaxRoot")]
	public GameObject upgradeHpMaxRootObj;
	
	[AutoBind("OverflyRoot_UpgradeATKRoot")]
	public GameObject upgradeATKRootObj;
	
	[AutoBind("OverflyRoot_Preview_LabelOldATKValue")]
	public UILabel oldAttackLabel;
	
	[AutoBind("OverflyRoot_Preview_LabelNewATKValue")]
	public UILabel newAttackLabel;
	
	[AutoBind("OverflyRoot_UpgradeATKMaxRoot")]
	public GameObject upgradeATKMaxRootObj;
	
	[AutoBind("CardSprite1")]
	public CardInfoUINeedItemSubController item1;
	[AutoBind("CardSprite2")]
	public CardInfoUINeedItemSubController item2;
	[AutoBind("CardSprite3")]
	public CardInfoUINeedItemSubController item3;
	[AutoBind("CardSprite4")]
	public CardInfoUINeedItemSubController item4;
	
	[AutoBind("ExpendMoneyLabel")]
	public UILabel costMoneyValueLabel;

    /// <summary>
    /// Bound to the same object as cardNameLabel; SetCardName writes through cardNameLabel.
    /// </summary>
    [AutoBind("OverflyRoot_LabelCardName")]
    public UILabel cardName;
	#endregion
	
	#region Controller variables
	/// <summary>
	/// Caches behind the property getters at the end; each is null until first read.
	/// </summary>
	private List<UISprite> _cardSoulBGList;
	private List<UISprite> _cardSoulList;
	private List<CardInfoUINeedItemSubController> _needItemList;
		
	#endregion
	
	#region Overwrited Methods
	void Awake()
	{
	}
	#endregion
	
	#region Regular Methods
	
	public void SetCardName(string name)
	{
		cardNameLabel.text = name;
	}
	
	public void SetOverflyLevel(int level, int maxLevel)
	{
		// E.g. level 3 and maxLevel 4 show backgrounds 1 to 4 and souls 1 to 3, leaving slot 5
		// fully hidden. Levels above five fill all five slots.
		int currLevel = System.Math.Min(level, cardSoulList.Count);
		for(int i = 0; i < cardSoulList.Count; i++) {
			UISprite soulBG = cardSoulBGList[i];
			// maxLevel sets how many slots show their background; any value of five or more shows
			// all five.
			if (i < maxLevel) {
				soulBG.gameObject.SetActive(true); 
			}
			else {
				soulBG.gameObject.SetActive(false);
			}
			UISprite soulSprite = cardSoulList[i];
			if (i < currLevel)
				soulSprite.gameObject.SetActive(true);
			else
				soulSprite.gameObject.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// A null new value means the stat is at its maximum: the max marker replaces the old-to-new
	/// pair, and oldValue is not shown.
	/// </summary>
	public void SetHpValue(int oldValue, int? newValue = null)
	{
		if (newValue == null) {
			upgradeHpMaxRootObj.SetActive(true);
			upgradeHpRootObj.SetActive(false);
		}
		else {
			upgradeHpMaxRootObj.SetActive(false);
			upgradeHpRootObj.SetActive(true);		
			oldHpLabel.text = oldValue.ToString();
			newHpLabel.text = newValue.Value.ToString();
		}
	}
	
	public void SetAttackValue(int oldValue, int? newValue = null)
	{
		if (newValue == null) {
			upgradeATKMaxRootObj.SetActive(true);
			upgradeATKRootObj.SetActive(false);
		}
		else {
			upgradeATKMaxRootObj.SetActive(false);
			upgradeATKRootObj.SetActive(true);		
			oldAttackLabel.text = oldValue.ToString();
			newAttackLabel.text = newValue.Value.ToString();			
		}
	}
	
	/// <summary>
	/// White when affordable, red otherwise; e.g. having 500 and needing 800 turns the text red. A
	/// null need blanks the label and leaves its colour as it was.
	/// </summary>
	public void SetCostMoney(int hasMoney, int? needMoney = null)
	{
		if (needMoney != null) {
			costMoneyValueLabel.text = needMoney.Value.ToString();
            if (hasMoney >= needMoney.Value)
                costMoneyValueLabel.color = Color.white;
            else
                costMoneyValueLabel.color = Color.red;
		}
		else {
			costMoneyValueLabel.text = string.Empty;
		}
	}
	
	/// <summary>
	/// The three lists are read in parallel by index, so itemNumList and itemSpriteList need at
	/// least as many entries as itemInfoList. Info entries beyond the four slots are ignored, and
	/// slots with no entry are hidden.
	/// </summary>
	public void SetNeedItems(List<KeyValuePair<Quaterex.ProjectM.Config.ItemType, int>> itemInfoList,
							 List<KeyValuePair<uint, uint>> itemNumList,
							 List<Quaterex.ProjectM.Core.SpriteInfo> itemSpriteList)
	{
		for(int i = 0; i < needItemList.Count; i++) {
			CardInfoUINeedItemSubController item = needItemList[i];
			if (i < itemInfoList.Count) {
				item.gameObject.SetActive(true);
				KeyValuePair<Quaterex.ProjectM.Config.ItemType, int> itemInfo = itemInfoList[i];
				KeyValuePair<uint, uint> ItemNumInfo = itemNumList[i];
				Quaterex.ProjectM.Core.SpriteInfo spriteInfo = itemSpriteList[i];
				item.SetBaseItemInfo(itemInfo.Key, itemInfo.Value);
				item.SetItemInfoNum(ItemNumInfo.Key, ItemNumInfo.Value);
				item.SetItemSprite(spriteInfo);
			}
			else {
				item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Attaches the same handler to all four slots, including hidden ones.
	/// </summary>
	public void RegNeedItemButtonEvent(System.Action<CardInfoUINeedItemSubController> action)
	{
		foreach(CardInfoUINeedItemSubController item in needItemList) {
			item.SetNeedItemClickEvent(action);
		}
	}
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Built on first access from the five bound background sprites in slot order, so index i
	/// matches cardSoulList index i.
	/// </summary>
	private List<UISprite> cardSoulBGList 
	{ 
		get { 
			if (_cardSoulBGList == null) {
				_cardSoulBGList = new List<UISprite>();
				_cardSoulBGList.Add(CardSoulBG1); 
				_cardSoulBGList.Add(CardSoulBG2);
				_cardSoulBGList.Add(CardSoulBG3); 
				_cardSoulBGList.Add(CardSoulBG4);
				_cardSoulBGList.Add(CardSoulBG5); 
			}
			return _cardSoulBGList;
		}
	}
	
	private List<UISprite> cardSoulList 
	{ 
		get {
			if (_cardSoulList == null) {
				_cardSoulList = new List<UISprite>();
				_cardSoulList.Add(cardSoul1); 
				_cardSoulList.Add(cardSoul2);
				_cardSoulList.Add(cardSoul3); 
				_cardSoulList.Add(cardSoul4);
				_cardSoulList.Add(cardSoul5); 
			}
			return _cardSoulList;
		}
	}
	
	private List<CardInfoUINeedItemSubController> needItemList
	{
		get {
			if (_needItemList == null) {
				_needItemList = new List<CardInfoUINeedItemSubController>();
				_needItemList.Add(item1);
				_needItemList.Add(item2);
				_needItemList.Add(item3);
				_needItemList.Add(item4);
			}
			return _needItemList;
		}
	}
	
	#endregion
}
