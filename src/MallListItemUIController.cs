/*
 * Shows one mall item row. InitWithItemInfo sets the name, star board and an icon sprite looked up
 * by the item's icon resource key, then UpdateWithMallItem refreshes price, count, badges and the
 * purchase-limit block from a ClientMallItemInfo. The limit block shows one description label and
 * decides whether the buy button is enabled, with SetMallBuyLimitValue showing the grey background
 * and the TodayLimited mark when a cap is used up. Clicks on the icon and the buy button are
 * raised as events carrying this row, and the last info shown is kept in MallItemInfo.
 */
using System;
using UnityEngine;

public class MallListItemUIController : EquipKongfuItemListItemUIControllerBase 
{
	[AutoBind]
	public GameObject IconMark;
	[AutoBind]
	public GameObject NotAvialableLabel;
	[AutoBind]
	public GameObject TodayLimitedLabel;
	[AutoBind]
	public UISprite MallListItemPuzzleIcon;

	[AutoBind]
	public GameObject MallInfo;
	[AutoBind]
	public GameObject DiscontIcon;
	[AutoBind]
	public GameObject LimitGreyBG;
	[AutoBind]
	public GameObject NewArrivalIcon;
	[AutoBind]
	public UILabel GoldValueLabel;
	[AutoBind]
	public GameObject MallBuyCount;
	[AutoBind]
	public UILabel MallBuyCountValueLable;
	[AutoBind]
	public GameObject MallBuyDesc;
	[AutoBind]
	public UILabel MallBuyDescCountLimit;
	[AutoBind]
	public UILabel MallBuyDescLevelLimited;
	[AutoBind]
	public UILabel MallBuyDescLevelLimitedValueLable;
	[AutoBind]
	public UILabel MallBuyDescVIPLevelLimited;
	[AutoBind]
	public UILabel MallBuyDescVIPLevelLimitedValueLable;
	[AutoBind]
	public UILabel MallBuyDescNoLimit;
	[AutoBind]
	public UILabel MallBuyDescTodayCountLimit;
	[AutoBind]
	public UILabel MallBuyLimitValueLabel;
	[AutoBind]
	public UIButton MallBuyButton;

	[HideInInspector]
	public event Action<MallListItemUIController> EventOnIconSpriteClick;
	[HideInInspector]
	public event Action<MallListItemUIController> EventOnMallBuyButtonClick;

	[HideInInspector]
	public Quaterex.ProjectM.ClientLogicData.ClientMallItemInfo MallItemInfo { get; private set; }
	[HideInInspector]
	public Quaterex.ProjectM.Protocol.MallItemListAck.ProMallItem ProMallItemInfo { get; set; }

	void Awake()
	{
		UIEventListener.Get(MallBuyButton.gameObject).onClick += OnMallBuyButtonClick;
		UIEventListener.Get(IconSprite.gameObject).onClick += OnIconSpriteClick;
	}

	public override void ClearContext ()
	{
		base.ClearContext ();
		
		EventOnIconSpriteClick 	 	= null;
		EventOnMallBuyButtonClick 	= null;
	}

	public void InitWithItemInfo (Quaterex.ProjectM.ClientLogicData.ClientMallItemInfo mallItemInfo, 
					System.Collections.Generic.Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict)
	{
		SetName (mallItemInfo.Name);

		SetBackBoard (mallItemInfo.Star);
		// The dictionary indexer throws KeyNotFoundException when IconRes has no entry in
		// spriteDict.
		SetIconSprite (spriteDict [mallItemInfo.IconRes]);

		UpdateWithMallItem (mallItemInfo);
	}

	public void UpdateWithMallItem(Quaterex.ProjectM.ClientLogicData.ClientMallItemInfo mallItemInfo)
	{
		switch (mallItemInfo.ItemType) 
		{
		case Quaterex.ProjectM.Config.ItemType.ItemType_Item:
			SetTitle (string.Empty);
			break;
		default:
			SetTitle (string.Empty);
			break;
		}
		// The mark is cleared first; TodayLimited may be set again below by SetMallBuyLimitValue
		// or by IsTodayLimited.
		SetMark (string.Empty);

		// 碎片
		SetIsFragment (mallItemInfo.IsFragment ());

		SetBackBoard (mallItemInfo.Star);
		
		SetName (mallItemInfo.Name);
		
		SetGold (mallItemInfo.CurrentGoldPrice);

		// 购买个数
		SetMallBuyCount (mallItemInfo.ItemCount);
		
		// Any nonzero original price shows the discount icon; the current price is not compared.
		SetDiscontIconActive (mallItemInfo.OriginalGoldPrice != 0);
		
		SetNewArrivalIconActive (mallItemInfo.MallItemTag != string.Empty);
		
		// Starts disabled; the no-limit branch and SetMallBuyLimitValue, used by the count-limit
		// branches, enable it again.
		SetMallBuyButtonEnable (false);

		// Checked in priority order: level limit, VIP level limit, daily cap, total cap, else no
		// limit; only the first match is shown.
		if (mallItemInfo.IsLevelLimited ()) 
		{
			SetMallBuyDesc ("LevelLimited");
			SetMallBuyDescLevelLimitedValueLable(mallItemInfo.PurchasePlayerLevelLimit);

			SetMallBuyLimitValue (0, 0);
			// Must come after SetMallBuyLimitValue, which always re-enables the button; the VIP
			// branch below relies on the same order.
			SetMallBuyButtonEnable (false);
		}
		else if (mallItemInfo.IsVIPLevelLimited ()) 
		{
			SetMallBuyDesc ("VIPLevelLimited");
			SetVIPLevelLimitedValueLabel (mallItemInfo.PurchaseVIPLevelLimit);

			SetMallBuyLimitValue (0, 0);
			SetMallBuyButtonEnable (false);
		}
		else if (mallItemInfo.TodayBuyCountMax != 0) 
		{
			SetMallBuyDesc ("TodayCountLimit"); // 每日限购
			SetMallBuyLimitValue (mallItemInfo.TodayBuyCount, mallItemInfo.TodayBuyCountMax);
		}
		else if (mallItemInfo.TotalBuyCountMax != 0) 
		{
			SetMallBuyDesc ("CountLimit");
			SetMallBuyLimitValue (mallItemInfo.TotalBuyCount, mallItemInfo.TotalBuyCountMax);
		}
		else 
		{
			SetMallBuyDesc ("NoLimit");

			SetMallBuyLimitValue (0, 0);
			SetMallBuyButtonEnable (true);
		}

		if (mallItemInfo.IsTodayLimited ()) 
		{
			SetMark ("TodayLimited");
		}
		
		// Stored last, so listeners reading MallItemInfo see the item this row now shows.
		MallItemInfo = mallItemInfo;
	}

	public void SetMark(string mark)
	{
		Debug.Log("SetMark " + mark);
		// Empty hides the mark container; a known key shows it with only its label, and an unknown
		// key hides the container again in the default case.
		if (mark == string.Empty) 
		{
			IconMark.gameObject.SetActive (false);
			return;
		}
		
		IconMark.gameObject.SetActive (true);
		
		NotAvialableLabel.gameObject.SetActive (false);
		TodayLimitedLabel.gameObject.SetActive (false);
		
		switch (mark) 
		{
		case "NotAvialable":
			NotAvialableLabel.gameObject.SetActive (true);
			break;
		case "TodayLimited":
			TodayLimitedLabel.gameObject.SetActive (true);
			break;
		default:
			IconMark.gameObject.SetActive (false);
			break;
		}
	}

	public void SetIsFragment(bool value)
	{
		MallListItemPuzzleIcon.gameObject.SetActive (value);
	}

	public void SetGold(int value)
	{
		GoldValueLabel.text = value.ToString ();
	}

	public void SetMallBuyCount(int value)
	{
		// A zero count hides the count badge, though the label text is still set.
		MallBuyCount.SetActive (value != 0);
		MallBuyCountValueLable.text = value.ToString ();
	}

	public void SetMallBuyDesc(string type)
	{
		// Every description label is hidden first, so at most one shows; an unrecognized type
		// leaves all hidden.
		MallBuyDescCountLimit.gameObject.SetActive (false);
		MallBuyDescLevelLimited.gameObject.SetActive (false);
		MallBuyDescNoLimit.gameObject.SetActive (false);
		MallBuyDescTodayCountLimit.gameObject.SetActive (false);
		MallBuyDescVIPLevelLimited.gameObject.SetActive (false);
		
		switch (type) 
		{
		case "CountLimit":
			MallBuyDescCountLimit.gameObject.SetActive (true);
			break;
		case "LevelLimited":
			MallBuyDescLevelLimited.gameObject.SetActive (true);
			break;
		case "NoLimit":
			MallBuyDescNoLimit.gameObject.SetActive (true);
			break;
		case "TodayCountLimit":
			MallBuyDescTodayCountLimit.gameObject.SetActive (true);
			break;
		case "VIPLevelLimited":
			MallBuyDescVIPLevelLimited.gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	public void SetDiscontIconActive(bool isActive)
	{
		DiscontIcon.SetActive (isActive);
	}

	public void SetNewArrivalIconActive(bool isActive)
	{
		NewArrivalIcon.SetActive (isActive);
	}

	public void SetMallBuyLimitValue(int curr, int max)
	{
		// Resets to the unlimited look first, so a row last showing a used-up cap is re-enabled
		// unless the checks below disable it.
		LimitGreyBG.SetActive (false);
		SetMallBuyButtonEnable (true);
		
		// A max of zero or less means no cap: the remaining label is hidden and the button stays
		// enabled.
		if (max <= 0) 
		{
			MallBuyLimitValueLabel.gameObject.SetActive (false);
			return;
		}
		
		// Only curr equal to max counts as used up.
		if (curr == max) 
		{
			LimitGreyBG.SetActive (true);
			SetMallBuyButtonEnable (false);
			
			SetMark ("TodayLimited");
		}
		
		MallBuyLimitValueLabel.gameObject.SetActive (true);
		// Shows what is left, not what was bought: curr 1 and max 3 give "1" removed from 3, shown
		// as "2/3"; curr 3 and max 3 show "0/3".
		MallBuyLimitValueLabel.text = string.Format ("{0}/{1}", (max - curr), max);
	}

	public void SetMallBuyDescLevelLimitedValueLable(int level)
	{
		MallBuyDescLevelLimitedValueLable.text = level.ToString ();
	}

	public void SetVIPLevelLimitedValueLabel(int level)
	{
		// Activates the VIP description label itself as well as setting its value.
		MallBuyDescVIPLevelLimited.gameObject.SetActive (true);
		MallBuyDescVIPLevelLimitedValueLable.text = level.ToString ();
	}

	public void SetMallBuyButtonEnable(bool enable)
	{
		MallBuyButton.isEnabled = enable;
	}

	void OnIconSpriteClick (GameObject go)
	{
		// Raised only when a listener is attached; ClearContext removes listeners but leaves the
		// click subscriptions from Awake in place.
		if (EventOnIconSpriteClick != null) 
		{
			EventOnIconSpriteClick (this);
		}

	}

	void OnMallBuyButtonClick (GameObject go)
	{
		if (EventOnMallBuyButtonClick != null) 
		{
			EventOnMallBuyButtonClick (this);
		}
	}
}
