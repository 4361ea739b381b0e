/*
 * Controls a shop screen with four panels, PvP credit, card soul, guild and mystery merchant, of
 * which SwitchMode shows one and records the choice in Mode. Awake clones a shared item-list
 * prefab under an empty anchor and wires every button to a private handler that raises a matching
 * parameterless event. Callers push balances, refresh counts and countdowns through the Set
 * methods; the countdown setters take the current time as an argument and format the remaining
 * span as hours:minutes:seconds, with days folded into hours. ClearContext drops the outward
 * listeners and clears the hosted item-list controller.
 */
using UnityEngine;

public class ShopListUIController : UIControllerBase 
{
	[AutoBind]
	public UnityEngine.GameObject AnyItemListPrefabDummy;
	[UnbindDependence]
	[AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)]
	public UnityEngine.GameObject AnyItemListPrefabGameObject;
	/// <summary>
	/// Set only when Awake clones the prefab; null if the anchor already had children or the clone
	/// lacks the component.
	/// </summary>
	[HideInInspector]
	public AnyItemListPrefabUIController anyItemListPrefabUIController;
	
	[AutoBind]
	public UnityEngine.GameObject ArenaBackGround;
	[AutoBind]
	public UnityEngine.GameObject DefaultBackGround;
	[AutoBind]
	public UIButton MainUIButton;
	
	// pvp竞技点商店
	[AutoBind]
	public UnityEngine.GameObject PvpCreditShopPart;
	[AutoBind]
	public UIButton ArenaButton;
	[AutoBind]
	public UIButton RankButton;
	[AutoBind]
	public UILabel TotalPvpCreditValueLabel;

	// 卡魂商店
	[AutoBind]
	public UnityEngine.GameObject CardSoulShopPart;
	[AutoBind]
	public UIButton CardSoulShopRefreshButton;
	[AutoBind("RefreshButton/NewEventTag")]
	public UnityEngine.GameObject refreshNewEventTag;
	[AutoBind]
	public UIButton DecomposeButton;
	[AutoBind]
	public UIButton RebirthButton;
	[AutoBind]
	public UILabel TotalCardSoulLabel;
	[AutoBind]
	public UnityEngine.GameObject FreeRefreshCount;
	[AutoBind]
	public UILabel FreeRefreshCountLabel;
	[AutoBind]
	public UnityEngine.GameObject FreeRefreshMaxLimited;
	[AutoBind]
	public UnityEngine.GameObject FreeRefreshTime;
	[AutoBind]
	public UILabel FreeRefreshTimeValueLabel;
	[AutoBind]
	public UnityEngine.GameObject RefreshTokenCount;
	[AutoBind]
	public UILabel RefreshTokenCountLabel;

	// 家族商店
	[AutoBind]
	public UnityEngine.GameObject GuildShopPart;
	[AutoBind]
	public UIButton GuildShopListRefreshButton;
	[AutoBind]
	public UILabel TotalGuildContributionValueLabel;
	[AutoBind]
	public UILabel RoomLevelNumberLabel;
	[AutoBind]
	public UILabel GuildShopRefreshTimeLabel;
	[AutoBind]
	public UIButton GuildShopReturnButton;
	
	// 神秘商人商店
	[AutoBind]
	public UnityEngine.GameObject MysteryBussinessPart;
	[AutoBind]
	public UILabel MysteryBussinessmanRefreshTimeLabel;
	[AutoBind]
	public UILabel MysterBussinessmanSoulLabel;
	[AutoBind]
	public UILabel MysteryBussinessmanRefreshCountLabel;
	[AutoBind]
	public UIButton MysterBussinessmanReturnButton;
	[AutoBind]
	public UIButton MysterBussinessmanRefreshButton;

	/// <summary>
	/// Last string passed to SwitchMode, recorded even when it matches no panel.
	/// </summary>
	[HideInInspector]
	public string Mode 
	{
		get; private set;
	}

	/// <summary>
	/// These events carry no arguments, so listeners read any needed state from the screen or the
	/// game themselves.
	/// </summary>
	[HideInInspector]
	public event System.Action EventOnMainUIButtonClick;
	[HideInInspector]
	public event System.Action EventOnPvpArenaButtonClick;
	[HideInInspector]
	public event System.Action EventOnPvpRankButtonClick;
	[HideInInspector]
	public event System.Action EventOnCardDecomposeButtonClick;
	[HideInInspector]
	public event System.Action EventOnCardRebirthButtonClick;
	[HideInInspector]
	public event System.Action EventOnCardSoulShopRefreshButtonClick;
	[HideInInspector]
	public event System.Action EventOnGuildShopListRefreshButtonClick;
	[HideInInspector]
	public event System.Action EventOnGuildShopReturnButtonClick;
	[HideInInspector]
	public event System.Action EventOnMysteryBussinessmanRefreshButtonClick;
	[HideInInspector]
	public event System.Action EventOnMysteryBussinessmanShopReturnButtonClick;

	/// <summary>
	/// Holds the last finite next-refresh time given to SetCardSoulShopFreeRefreshTime;
	/// DateTime.MaxValue is never stored here.
	/// </summary>
	System.DateTime _cardSoulShopNextRefreshTime;
	/// <summary>
	/// Last counts shown, compared by SetCardSoulShopRefreshCount to skip repeated label updates.
	/// </summary>
	int _cardSoulShopRefreshFreeCount;
	int _cardSoulShopRefreshTokenCount;

	void Awake()
	{
		// Without the prefab no list is created, but the buttons below are still wired.
		if (AnyItemListPrefabGameObject == null || AnyItemListPrefabGameObject.Equals(null) )
		{
			Debug.LogError( "AnyItemListPrefabGameObject is null" );
		}
		else
		{
			// Cloning only into an empty anchor keeps a second list from being stacked on one
			// already there.
			if (AnyItemListPrefabDummy.transform.childCount == 0)
			{
				UnityEngine.GameObject newAnyItemListPrefabGameObject = Instantiate(AnyItemListPrefabGameObject) as UnityEngine.GameObject;
				// Assigning transform.parent keeps the world position, so local position and scale
				// are reset next to sit exactly on the anchor.
				newAnyItemListPrefabGameObject.transform.parent = AnyItemListPrefabDummy.transform;
				newAnyItemListPrefabGameObject.transform.localPosition = UnityEngine.Vector3.zero;
				newAnyItemListPrefabGameObject.transform.localScale = UnityEngine.Vector3.one;

				anyItemListPrefabUIController = newAnyItemListPrefabGameObject.GetComponent<AnyItemListPrefabUIController>();
				if (anyItemListPrefabUIController == null)
				{
					Debug.LogError( "AnyItemListPrefab is null" );
				}
			}
		}

		// Subscribed once here; ClearContext clears only the outward events, so these click
		// subscriptions stay in place.
		UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainSceneButtonClick;
		UIEventListener.Get(ArenaButton.gameObject).onClick += OnPvpArenaButtonClick;
		UIEventListener.Get(RankButton.gameObject).onClick += OnPvpRankButtonClick;
		UIEventListener.Get(DecomposeButton.gameObject).onClick += OnDecomposeButtonClick;
		UIEventListener.Get(RebirthButton.gameObject).onClick += OnRebirthButtonClick;
		UIEventListener.Get(CardSoulShopRefreshButton.gameObject).onClick += OnCardSoulShopRefreshButtonClick;
		UIEventListener.Get(GuildShopReturnButton.gameObject).onClick += OnGuildShopReturnButtonClick;
		UIEventListener.Get(GuildShopListRefreshButton.gameObject).onClick += OnGuildShopListRefreshButtonClick;
		UIEventListener.Get(MysterBussinessmanReturnButton.gameObject).onClick += OnMysterBussinessmanReturnButtonClick;
		UIEventListener.Get(MysterBussinessmanRefreshButton.gameObject).onClick += OnMysterBussinessmanRefreshButtonClick;
	}

	public void SwitchMode(string mode)
	{
		Mode = mode;

		// All panels are hidden first, so one shows for a known mode and none for an unknown one.
		PvpCreditShopPart.SetActive(false);
		CardSoulShopPart.SetActive(false);
		GuildShopPart.SetActive(false);
		MysteryBussinessPart.SetActive(false);

		switch (mode)
		{
		case "PvpCreditShop":
			PvpCreditShopPart.SetActive (true);
			break;
		case "CardSoulShop":
			CardSoulShopPart.SetActive (true);
			// The refresh badge shows only while the player has free card-soul refreshes left.
			ShowRefreshNewEventTag (Quaterex.ProjectM.Core.GameClient.instance.playerContext.CardSoulShopFreeRefreshCount > 0);
			break;
		case "GuildShop":
			GuildShopPart.SetActive (true);
			break;
		case "MysteryBussinessman":
			MysteryBussinessPart.SetActive (true);
			break;
		default:
			break;
		}
	}

	public void SetPvpCredit(int value)
	{
		TotalPvpCreditValueLabel.text = value.ToString ();
	}

	public void SetCardSoul(int value)
	{
		TotalCardSoulLabel.text = value.ToString ();
	}

	public void SetCardSoulShopRefreshCount(int freeCount, int tokenCount)
	{
		// The update is skipped only when both counts are nonzero and unchanged; a zero in either
		// count always rewrites the labels.
		if (freeCount != 0 &&
			tokenCount != 0 && 
			_cardSoulShopRefreshFreeCount == freeCount && 
			_cardSoulShopRefreshTokenCount == tokenCount) 
		{
			return;
		}
		
		_cardSoulShopRefreshFreeCount = freeCount;
		_cardSoulShopRefreshTokenCount = tokenCount;
		
		// The two blocks are exclusive and chosen by freeCount alone: free 2 shows the free block,
		// free 0 shows the token block whatever tokenCount is.
		FreeRefreshCount.SetActive(freeCount != 0);
		RefreshTokenCount.SetActive(freeCount == 0);
		
		FreeRefreshCountLabel.text = freeCount.ToString ();
		RefreshTokenCountLabel.text = tokenCount.ToString ();
	}

	public void SetCardSoulShopFreeRefreshTime(System.DateTime nextRefreshTime, System.DateTime currTime)
	{
		// DateTime.MaxValue means no further free refresh is coming: the countdown is hidden and
		// the max-limit marker shown.
		if (nextRefreshTime == System.DateTime.MaxValue) 
		{
			FreeRefreshTime.SetActive(false);
			FreeRefreshMaxLimited.SetActive(true);
		}
		else 
		{
			// The activeSelf checks call SetActive only when the state actually changes.
			if (FreeRefreshTime.activeSelf == false) 
			{
				FreeRefreshTime.SetActive(true);
			}
			if (FreeRefreshMaxLimited.activeSelf) 
			{
				FreeRefreshMaxLimited.SetActive(false);
			}

			_cardSoulShopNextRefreshTime = nextRefreshTime;

			System.TimeSpan refreshTimeSpan = _cardSoulShopNextRefreshTime - currTime;
			// Days fold into hours, so 1 day 2 h 5 min 9 s shows "26:05:09"; a span at or below
			// zero shows "00:00:00".
			FreeRefreshTimeValueLabel.text = refreshTimeSpan > System.TimeSpan.Zero ? 
				string.Format("{0}:{1}:{2}", (refreshTimeSpan.Days * 24 + refreshTimeSpan.Hours).ToString("00"), refreshTimeSpan.Minutes.ToString("00"), refreshTimeSpan.Seconds.ToString("00")) : "00:00:00";
		}
	}


	public void ShowRefreshNewEventTag(bool show = false)
	{
		NGUITools.SetActive(refreshNewEventTag, show);
		
		// When shown, the scale tween is rewound and enabled so its animation restarts from the
		// beginning each time.
		if (show) 
		{
			TweenScale scaleTween = refreshNewEventTag.GetComponent<TweenScale>();
			scaleTween.ResetToBeginning();
			scaleTween.enabled = true;
		}
	}

	public void SetTotalGuildContribution(int value)
	{
		TotalGuildContributionValueLabel.text = value.ToString ();
	}

	public void SetRoomLevelNumber(int value)
	{
		RoomLevelNumberLabel.text = value.ToString ();
	}

	public void SetGuildShopRefreshTime(System.DateTime nextRefreshTime, System.DateTime currTime)
	{
		// Same format as the card-soul countdown; a past time shows "00:00:00" while the label
		// stays visible, unlike the mystery merchant countdown.
		System.TimeSpan refreshTimeSpan = nextRefreshTime - currTime;

		GuildShopRefreshTimeLabel.text = refreshTimeSpan > System.TimeSpan.Zero ? 
			string.Format("{0}:{1}:{2}", (refreshTimeSpan.Days * 24 + refreshTimeSpan.Hours).ToString("00"), refreshTimeSpan.Minutes.ToString("00"), refreshTimeSpan.Seconds.ToString("00")) : "00:00:00";
	}

	/// <summary>
	/// The countdown's parent object is hidden when there is no next refresh or when the refresh
	/// time has already passed. A future refresh time shows the parent again.
	/// </summary>
	public void SetMysteryBussinessman(System.DateTime nextRefreshTime, System.DateTime currTime)
	{
		if (nextRefreshTime == System.DateTime.MaxValue) 
		{
			MysteryBussinessmanRefreshTimeLabel.transform.parent.gameObject.SetActive(false);
		}
		else 
		{
			// Equal times count as passed and hide the countdown.
			if (nextRefreshTime <= currTime) 
			{
				MysteryBussinessmanRefreshTimeLabel.transform.parent.gameObject.SetActive(false);
			}
			else 
			{
				MysteryBussinessmanRefreshTimeLabel.transform.parent.gameObject.SetActive(true);
				System.TimeSpan refreshTimeSpan = nextRefreshTime - currTime;
				MysteryBussinessmanRefreshTimeLabel.text = refreshTimeSpan > System.TimeSpan.Zero ? 
					string.Format("{0}:{1}:{2}", (refreshTimeSpan.Days * 24 + refreshTimeSpan.Hours).ToString("00"), refreshTimeSpan.Minutes.ToString("00"), refreshTimeSpan.Seconds.ToString("00")) : "00:00:00";
			}
		}
	}

	public void SetMysteryBussinessmanSoul(int value)
	{
		MysterBussinessmanSoulLabel.text = value.ToString ();
	}

	public void SetMysteryBussinessmanRefreshCount(int currentCount, int maxCount)
	{
		// Both counts are shown as given, so 2 and 5 give "2 / 5".
		MysteryBussinessmanRefreshCountLabel.text = string.Format ("{0} / {1}", currentCount.ToString(), maxCount.ToString());
	}

	/// <summary>
	/// Drops all external listeners so the screen can be reused without firing old handlers. The
	/// list controller is cleared only when Awake created it.
	/// </summary>
	public override void ClearContext ()
	{
		EventOnMainUIButtonClick 					= null;
		EventOnPvpArenaButtonClick 					= null;
		EventOnPvpRankButtonClick 					= null;
		EventOnCardDecomposeButtonClick 			= null;
		EventOnCardRebirthButtonClick   			= null;
		EventOnCardSoulShopRefreshButtonClick 		= null;
		EventOnGuildShopListRefreshButtonClick 		= null;
		EventOnGuildShopReturnButtonClick 			= null;
		EventOnMysteryBussinessmanRefreshButtonClick = null;
		EventOnMysteryBussinessmanShopReturnButtonClick = null;

		if (anyItemListPrefabUIController != null)
		{
			anyItemListPrefabUIController.ClearContext();
		}
	}

	void OnMainSceneButtonClick(UnityEngine.GameObject go)
	{
		// Each handler forwards its click only when a listener is attached, so clicks after
		// ClearContext do nothing.
		if (EventOnMainUIButtonClick != null) 
		{
			EventOnMainUIButtonClick();
		}
	}

	void OnPvpArenaButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnPvpArenaButtonClick != null) 
		{
			EventOnPvpArenaButtonClick();
		}
	}

	void OnPvpRankButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnPvpRankButtonClick != null) 
		{
			EventOnPvpRankButtonClick();
		}
	}

	void OnDecomposeButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnCardDecomposeButtonClick != null) 
		{
			EventOnCardDecomposeButtonClick();
		}
	}

	void OnRebirthButtonClick(UnityEngine.GameObject go)
	{
		if(EventOnCardRebirthButtonClick != null)
		{
			EventOnCardRebirthButtonClick();
		}
	}

	void OnCardSoulShopRefreshButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnCardSoulShopRefreshButtonClick != null) 
		{
			EventOnCardSoulShopRefreshButtonClick();
		}
	}

	void OnGuildShopReturnButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnGuildShopReturnButtonClick != null)
		{
			EventOnGuildShopReturnButtonClick();
		}
	}

	void OnGuildShopListRefreshButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnGuildShopListRefreshButtonClick != null) 
		{
			EventOnGuildShopListRefreshButtonClick();
		}
	}

	void OnMysterBussinessmanReturnButtonClick(UnityEngine.GameObject go)
	{
		// This return button raises EventOnMysteryBussinessmanShopReturnButtonClick; the clicked
		// GameObject argument is not used, since each button has its own handler.
		if(EventOnMysteryBussinessmanShopReturnButtonClick != null)
		{
			EventOnMysteryBussinessmanShopReturnButtonClick();
		}
	}

	void OnMysterBussinessmanRefreshButtonClick(UnityEngine.GameObject go)
	{
		if (EventOnMysteryBussinessmanRefreshButtonClick != null) 
		{
			EventOnMysteryBussinessmanRefreshButtonClick();
		}
	}
}
