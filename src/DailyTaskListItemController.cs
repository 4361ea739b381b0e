/*
 * Fills one row of the daily task list from a server task record and its config template: title,
 * description, icon, progress and two reward counts. It then shows exactly one of three states
 * (already rewarded, reward ready to claim, still in progress) and wires a click on the visible
 * button to the matching public callback, which receives this row. TaskType is taken from the
 * record and is used for the config lookup. ClearContext removes both callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

public class DailyTaskListItemController : UIControllerBase
{
	//some buttons
	[AutoBind("ButtonAward")]
	public UIButton buttonAward;
	[AutoBind("ButtonAward/Label")]
	public UILabel labelBtnAward;

	[AutoBind("ButtonGoToTask")]
	public UIButton buttonGoToTask;
	[AutoBind("ButtonGoToTask/Label")]
	public UILabel labelBtnGoToTask;

	//icon - mainly for pve and pvp
	[AutoBind("IconGroup/TaskIcon")]
	public UISprite taskIcon;


	//some labels
	[AutoBind("Labels/LabelTitle")]
	public UILabel labelTaskTitle;
	[AutoBind("Labels/LabelTaskCurrProgress")]
	public UILabel labelTaskCurrentProgress;
	[AutoBind("Labels/LabelDescription")]
	public UILabel labelTaskDescription;

	[AutoBind("Labels/LabelAwardTitle")]
	public UILabel labelTaskAwardTitle;

	//award icons
	[AutoBind("IconGroup/IconAward01")]
	public UISprite spriteAwardIcon01;
	[AutoBind("IconGroup/IconAward02")]
	public UISprite spriteAwardIcon02;


	[AutoBind("Labels/LabelAwardCount01")]
	public UILabel labelTaskAwardCount01;
	[AutoBind("Labels/LabelAwardCount02")]
	public UILabel labelTaskAwardCount02;
	
	//already finished
	[AutoBind("IconGroup/IconFinished")]
	public UISprite spriteAlreadyFinished;

	//task type - identify which one

	[HideInInspector]
	public DailyTaskType TaskType { get; set; }

	/// <summary>
	/// Plain delegate fields rather than events, so callers assign them directly. Each is raised
	/// only after InitDailyTaskListItem has wired the matching button.
	/// </summary>
	[HideInInspector]
	public System.Action<DailyTaskListItemController> EventOnTaskItemGetAwardButtonClick;
	[HideInInspector]
	public System.Action<DailyTaskListItemController> EventOnTaskItemGoToButtonClick;

	/// <summary>
	/// The button captions and the award title come from the string table once, when the component
	/// wakes; InitDailyTaskListItem does not change them.
	/// </summary>
	private void Awake()
	{
		labelBtnAward.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskListItem_GetAward").Value;
		labelBtnGoToTask.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskListItem_GoToTask").Value;
		labelTaskAwardTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskListItem_Award").Value;
	}

	/// <summary>
	/// Expects a non-null task record. The icon keeps its current sprite when _iconInfo or its
	/// atlas is null.
	/// </summary>
	public void InitDailyTaskListItem(ProDailyTaskInfo _taskInfo, Quaterex.ProjectM.Core.SpriteInfo _iconInfo)
	{
		//template info
		TaskType = (DailyTaskType)_taskInfo.Type;
		ConfDailyTaskInfo _templateInfo = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo(TaskType);

		//some stuff from the dataloader
		labelTaskTitle.text = _templateInfo.Title;
		labelTaskDescription.text = _templateInfo.Desc;

		//icon
		if (_iconInfo != null && _iconInfo.atlas != null)
		{
			taskIcon.atlas = _iconInfo.atlas;
			taskIcon.spriteName = _iconInfo.spriteName;
		}

		//num
		int _num = _taskInfo.CompletedNumToday;
		// Progress is capped at the goal: 7 done against a goal of 5 shows 5/5, while 3 done shows
		// 3/5.
		if (_num > _templateInfo.AchieveNum)
		{
			_num = _templateInfo.AchieveNum;
		}
		string _numText = string.Format("{0}/{1}", _num, _templateInfo.AchieveNum);
		labelTaskCurrentProgress.text = _numText;

		//award - must be 2! not less!

		List<DailyTaskInfoReward> _rewards = _templateInfo.Reward;

		if (_rewards == null || _rewards.Count < 2)
		{
			Debug.LogError("Daily task info reward error, type: " + TaskType);
		}

		// Only the first two rewards are shown, as counts in fixed order.
		labelTaskAwardCount01.text = _rewards[0].Num.ToString();
		labelTaskAwardCount02.text = _rewards[1].Num.ToString();

		// The rewarded flag takes priority over progress. Otherwise the uncapped count is compared
		// with the goal: at or above the goal shows the award button, below it shows the go-to
		// button.
		if (_taskInfo.HasRewarded)
		{
			NGUITools.SetActive(spriteAlreadyFinished.gameObject, true);
			NGUITools.SetActive(buttonAward.gameObject, false);
			NGUITools.SetActive(buttonGoToTask.gameObject, false);
		}
		else
		{
			if (_taskInfo.CompletedNumToday >= _templateInfo.AchieveNum)
			{
				NGUITools.SetActive(buttonAward.gameObject, true);
				// A listener is attached only to the button that is made visible in this branch.
				UIEventListener.Get(buttonAward.gameObject).onClick += OnButtonGetAwardClick;

				NGUITools.SetActive(spriteAlreadyFinished.gameObject, false);
				NGUITools.SetActive(buttonGoToTask.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(buttonGoToTask.gameObject, true);
				UIEventListener.Get(buttonGoToTask.gameObject).onClick += OnButtonGoToTaskClick;

				NGUITools.SetActive(spriteAlreadyFinished.gameObject, false);
				NGUITools.SetActive(buttonAward.gameObject, false);
			}
		}
	}

	private void OnButtonGetAwardClick(GameObject _obj)
	{
		if (EventOnTaskItemGetAwardButtonClick != null)
		{
			EventOnTaskItemGetAwardButtonClick(this);
		}
	}

	private void OnButtonGoToTaskClick(GameObject _obj)
	{
		if (EventOnTaskItemGoToButtonClick != null)
		{
			EventOnTaskItemGoToButtonClick(this);
		}
	}

	/// <summary>
	/// Clears only the two callbacks; the button listeners added in InitDailyTaskListItem stay
	/// attached.
	/// </summary>
	public void ClearContext()
	{
		EventOnTaskItemGetAwardButtonClick = null;
		EventOnTaskItemGoToButtonClick = null;
	}
}
