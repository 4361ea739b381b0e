/*
 * Shows the mess hall lunch and supper status. Awake writes the button captions and the hour
 * ranges from config constants, and routes all four eat buttons to one handler. UpdateLunchState
 * and UpdateSupperState each pick a MealState from the finished flag and the server hour. Each
 * toggles which of its meal's two buttons is active, sets the status text and stores the state in
 * a public property. UpdateMesshallInfo runs both, and a click raises the lunch or supper event
 * according to the button pair, whatever the state.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

public class GameActivityMesshallUIController : UIControllerBase
{
    /// <summary>
    /// Chosen by the update methods: NonArrival before the start hour, Arrive from the start hour
    /// up to the end hour, Packed from the end hour on, and Eated once the meal is marked finished.
    /// </summary>
    public enum MealState
    {
        NonArrival,
        Arrive,
        Eated,
        Packed
    }

    [AutoBind]
    public UIButton eatButton1;

    /// <summary>
    /// Each meal has an enabled and a disabled button, each with its own label; the update methods
    /// keep exactly one of the pair active.
    /// </summary>
    [AutoBind("EatButton1/Label")]
    public UILabel eatButton1Label;

    [AutoBind("EatDisableButton1")]
    public UIButton eatDisableButton1;

    [AutoBind("EatDisableButton1/Label")]
    public UILabel eatDisableButton1Label;

    [AutoBind("EatButton2")]
    public UIButton eatButton2;

    [AutoBind("EatButton2/Label")]
    public UILabel eatButton2Label;

    [AutoBind("EatDisableButton2")]
    public UIButton eatDisableButton2;

    [AutoBind("EatDisableButton2/Label")]
    public UILabel eatDisableButton2Label;

    [AutoBind]
    public UILabel labelInfo;

    [AutoBind]
    public UILabel labelLunch;

    [AutoBind]
    public UILabel labelLunchTime;

	[AutoBind]
	public UILabel labelLunchState;

    [AutoBind("MesshallRoot2/LabelSupper")]
    public UILabel labelSuppper;

    [AutoBind]
    public UILabel labelSupperTime;

	[AutoBind]
	public UILabel labelSupperState;

	/// <summary>
	/// Holds the state chosen by the last UpdateLunchState call; until then it is NonArrival, the
	/// enum's first value.
	/// </summary>
	public MealState LunchState
	{
		get;
		private set;
	}

	public MealState SupperState
	{
		get;
		private set;
	}

    public event Action EventOnButtonHaveLunchClick;

    public event Action EventOnButtonHaveSupperClick;

    private void Awake()
	{
		eatButton1Label.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_HaveMeal").Value;
		eatDisableButton1Label.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_HaveMeal").Value;
		eatButton2Label.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_HaveMeal").Value;
		eatDisableButton2Label.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_HaveMeal").Value;
		// The constants are whole hours with ":00" appended; with a start of 11 and an end of 13
		// the label reads 11:00-13:00.
		labelLunchTime.text = string.Format("{0}:00-{1}:00", LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallLunchStartTime).Value, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallLunchEndTime).Value);
		labelSupperTime.text = string.Format("{0}:00-{1}:00", LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallSupperStartTime).Value, LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallSupperEndTime).Value);

		// Both buttons of each pair, enabled and disabled, go to the same handler, which tells
		// lunch from supper by the object clicked.
		UIEventListener.Get(eatButton1.gameObject).onClick += OnHaveMealButtonClick;
		UIEventListener.Get(eatDisableButton1.gameObject).onClick += OnHaveMealButtonClick;
		UIEventListener.Get(eatButton2.gameObject).onClick += OnHaveMealButtonClick;
		UIEventListener.Get(eatDisableButton2.gameObject).onClick += OnHaveMealButtonClick;
	}

	public void UpdateLunchState()
	{
		PlayerContext playerContext = GameClient.instance.playerContext;

		// The finished flag is checked before the clock, so a finished meal shows Eated at any
		// hour and skips the hour checks.
		if (playerContext.IsLunchFinished)
		{
			NGUITools.SetActive(eatButton1.gameObject, false);
			NGUITools.SetActive(eatDisableButton1.gameObject, true);
			labelLunchState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Eated").Value;

			LunchState = MealState.Eated;
            return;
		} 
			
		// Only the hour of the server time is compared; minutes are ignored. With start 11 and end
		// 13, hour 10 gives NonArrival, hours 11 and 12 give Arrive, and hour 13 or later gives
		// Packed, so the end hour is exclusive.
		if (playerContext.CurrentServerTime.Hour < LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallLunchStartTime).Value)
		{
			NGUITools.SetActive(eatButton1.gameObject, false);
			NGUITools.SetActive(eatDisableButton1.gameObject, true);
			labelLunchState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NonArrival").Value;

			LunchState = MealState.NonArrival;
		}
		else if (playerContext.CurrentServerTime.Hour < LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallLunchEndTime).Value)
		{
			NGUITools.SetActive(eatButton1.gameObject, true);
			NGUITools.SetActive(eatDisableButton1.gameObject, false);
			labelLunchState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Arrive").Value;

			LunchState = MealState.Arrive;
		}
		else
		{
			// From the end hour on, the enabled button is active again, shown with the meal time
			// over text.
			NGUITools.SetActive(eatButton1.gameObject, true);
			NGUITools.SetActive(eatDisableButton1.gameObject, false);
			labelLunchState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MealTimeOver").Value;

			LunchState = MealState.Packed;
		}
	}

	/// <summary>
	/// Follows the same rules as UpdateLunchState, using the supper constants, the supper flag, the
	/// second button pair and SupperState.
	/// </summary>
	public void UpdateSupperState()
	{
		PlayerContext playerContext = GameClient.instance.playerContext;

		if (playerContext.IsSupperFinished)
		{
			NGUITools.SetActive(eatButton2.gameObject, false);
			NGUITools.SetActive(eatDisableButton2.gameObject, true);
			labelSupperState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Eated").Value;

			SupperState = MealState.Eated;
            return;
		}
			
		if (playerContext.CurrentServerTime.Hour < LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallSupperStartTime).Value)
		{
			NGUITools.SetActive(eatButton2.gameObject, false);
			NGUITools.SetActive(eatDisableButton2.gameObject, true);
			labelSupperState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_NonArrival").Value;

			SupperState = MealState.NonArrival;
		}
		else if (playerContext.CurrentServerTime.Hour < LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ConfigableConstId_MessHallSupperEndTime).Value)
		{
			NGUITools.SetActive(eatButton2.gameObject, true);
			NGUITools.SetActive(eatDisableButton2.gameObject, false);
			labelSupperState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_Arrive").Value;

			SupperState = MealState.Arrive;
		}
		else
		{
			NGUITools.SetActive(eatButton2.gameObject, true);
			NGUITools.SetActive(eatDisableButton2.gameObject, false);
			labelSupperState.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("GameActivityUI_MealTimeOver").Value;

			SupperState = MealState.Packed;
		}
	}

	/// <summary>
	/// Lunch first, then supper; the two share no state, so the order does not change the result.
	/// </summary>
	public void UpdateMesshallInfo()
	{
		UpdateLunchState();
        UpdateSupperState();
	}

    /// <summary>
    /// A click on the disabled button raises the same event as the enabled one; the state chosen at
    /// the last update is readable from LunchState or SupperState.
    /// </summary>
    public void OnHaveMealButtonClick(GameObject _btnObj)
    {
        if (_btnObj == eatButton1.gameObject || _btnObj == eatDisableButton1.gameObject)
        {
            if (EventOnButtonHaveLunchClick != null)
            {
                EventOnButtonHaveLunchClick();
            }
        } 
		else if (_btnObj == eatButton2.gameObject || _btnObj == eatDisableButton2.gameObject)
        {
            if (EventOnButtonHaveSupperClick != null)
            {
                EventOnButtonHaveSupperClick();
            }
        }
    }

    /// <summary>
    /// Detaches only the outside subscribers; the button click bindings made in Awake stay in
    /// place.
    /// </summary>
    public override void ClearContext()
    {
        EventOnButtonHaveLunchClick = null;
        EventOnButtonHaveSupperClick = null;
    }
}
