/*
 * Drives the daily task dialog, which shows a scrolling list of task rows, a progress label and
 * bar, and three bonus boxes. UpdateDailyTaskListUI rebuilds everything from
 * GameClient.instance.playerContext. It first wires the three boxes, then removes the old rows,
 * then clones a row for each task the player's level allows. It pads the list with invisible rows
 * up to minItemCount and finally calls UpdateBonusBoxState. Clicks from the close button, the
 * boxes and the rows come back through private handlers and are re-raised as this controller's
 * public events. ClearContext drops those subscribers and destroys the rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

public class DailyTaskListUIController : UIControllerBase
{
    [AutoBind("ButtonClose", AutoBindAttribute.InitState.NotInit, false)]
    public UIButton buttonClose;

    [AutoBind("Root/Body/TaskProgress/BonusBox01", AutoBindAttribute.InitState.NotInit, false)]
    public DailyTaskBonusBoxController bonusBox01;
    [AutoBind("Root/Body/TaskProgress/BonusBox02", AutoBindAttribute.InitState.NotInit, false)]
    public DailyTaskBonusBoxController bonusBox02;
    [AutoBind("Root/Body/TaskProgress/BonusBox03", AutoBindAttribute.InitState.NotInit, false)]
    public DailyTaskBonusBoxController bonusBox03;
    /// <summary>
    /// Stays empty until the first UpdateDailyTaskListUI call, which fills it with the three bound
    /// boxes in index order 0, 1, 2. UpdateBonusBoxState indexes it directly, so it must hold three
    /// entries before that method runs.
    /// </summary>
    public List<DailyTaskBonusBoxController> BonusBoxCtrls = new List<DailyTaskBonusBoxController>();

    [AutoBind("Root/Body/TaskProgress/SpriteProgressBar/SpritePBBG", AutoBindAttribute.InitState.NotInit, false)]
    public UIProgressBar pbCurrentProgress;
    [AutoBind("Root/Body/TaskProgress/ProgressCount/LabelTitle", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel labelCurrentProgressTitle;
    [AutoBind("Root/Body/TaskProgress/ProgressCount/LabelProgress", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel labelCurrentProgress;

    [AutoBind("Root/Title/Label", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel labelDlgTitle;

    [AutoBind("Root/Body/TaskListScrollBar", AutoBindAttribute.InitState.NotInit, false)]
    public UIScrollBar taskListScrollBar;
    [AutoBind("TaskListGrid", AutoBindAttribute.InitState.NotInit, false)]
    public UIGrid taskListGrid;
    [AutoBind("TaskListItemSource", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject taskListItemSource;
    /// <summary>
    /// Lowest number of rows the grid holds. When fewer tasks are shown, transparent filler rows
    /// make up the difference.
    /// </summary>
    public int minItemCount = 3;

    [HideInInspector]
    public List<DailyTaskListItemController> itemList = new List<DailyTaskListItemController>();

    public void ShowDailyTaskListUI(bool _show)
    {
        NGUITools.SetActive(this.gameObject, _show);
        // The reposition and the scroll reset are deferred through ExcuteNextUpdate with an
        // argument of 2, rather than run here. This puts the list back at the top each time the
        // dialog opens.
        if (_show)
        {
            ExcuteNextUpdate(() => {
                taskListGrid.Reposition();
                taskListScrollBar.value = 0;
            }, 2);
        }
        // The guard skips the refresh when the dialog is shown before any UpdateDailyTaskListUI
        // call, because BonusBoxCtrls is still empty then.
        if (BonusBoxCtrls.Count >= 3) {
            for (int i = 0; i < 3; i++) {
                BonusBoxCtrls[i].RefreshBoxEffect();
            }
        }
    }

    public void UpdateDailyTaskListUI(Dictionary<string, SpriteInfo> _spriteInfos)
    { 
        // The Count check makes the box list fill and the click subscription happen only once.
        // Without it, every refresh would add three more boxes and one more OnButtonBonusBoxClick
        // handler per box, so each click would raise EventOnBonusBoxClick several times.
        if (BonusBoxCtrls.Count == 0) {
            BonusBoxCtrls.Add(bonusBox01);
            BonusBoxCtrls.Add(bonusBox02);
            BonusBoxCtrls.Add(bonusBox03);

            bonusBox01.EventOnBonusBoxClick += OnButtonBonusBoxClick;
            bonusBox02.EventOnBonusBoxClick += OnButtonBonusBoxClick;
            bonusBox03.EventOnBonusBoxClick += OnButtonBonusBoxClick;
        }

        // The old rows are torn down before new ones are cloned, so the grid never mixes rows from
        // two refreshes.
        foreach (DailyTaskListItemController _itemCtrl in itemList)
        {
            _itemCtrl.ClearContext();
            UnityEngine.Object.Destroy(_itemCtrl.gameObject);
        }
        itemList.Clear();

        // The template is switched on so the clones made from it are active. It is switched off
        // again at the end of the method, which keeps the template itself out of the visible grid.
        taskListItemSource.SetActive(true);

        int needSubmitNum = 0;
        int awardedNum = 0;
        int onShowNum = 0;
        PlayerContext _playerContext = GameClient.instance.playerContext;
        List<ProDailyTaskInfo> needShowTask = new List<ProDailyTaskInfo>();
        // First pass. Tasks with no config entry are logged and skipped, and so are tasks whose
        // NeedLevel is above the player's bjLevel. onShowNum ends as the number of tasks that get
        // a row.
        for (int i = 0; i < _playerContext.DailyTaskInfoList.Count; i++)
        {
            ProDailyTaskInfo _typeInfo = _playerContext.DailyTaskInfoList[i];
            ConfDailyTaskInfo _confInfo = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)_typeInfo.Type);
            if (_confInfo == null)
            {
                Debug.LogError("task not found, type:" + ((DailyTaskType)_typeInfo.Type));
                continue;
            }

            if (_confInfo.NeedLevel > GameClient.instance.playerContext.bjLevel)
                continue;

            onShowNum++;

            if (_typeInfo.HasRewarded)
            {
                awardedNum++;
            }

            if (_typeInfo.CompletedNumToday > _confInfo.AchieveNum)
            {
                needSubmitNum++;
            }

            needShowTask.Add(_typeInfo);
        }

        // Second pass. One row is cloned per kept task, and the config is looked up again by type;
        // the first pass has already dropped tasks whose config is missing.
        for (int i = 0; i < needShowTask.Count; i++)
        {
            ProDailyTaskInfo _typeInfo = needShowTask[i];

            ConfDailyTaskInfo _confInfo = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)_typeInfo.Type);

            GameObject _go = UnityEngine.Object.Instantiate(taskListItemSource) as GameObject;
            _go.transform.parent = taskListGrid.transform;
            _go.transform.localScale = Vector3.one;

            DailyTaskListItemController _taskListItemCtrl = _go.GetComponent<DailyTaskListItemController>();
            
            SpriteInfo spriteInfo = null;
            // When the icon is missing from _spriteInfos, the row is still created and initialised
            // with a null sprite, after an error is logged.
            if(_spriteInfos.TryGetValue(_confInfo.SpriteIcon, out spriteInfo))
            {
                _taskListItemCtrl.InitDailyTaskListItem(_typeInfo, _spriteInfos[_confInfo.SpriteIcon]);
            }
            else
            {
                Debug.LogError(string.Format("DailyTaskListUIController::UpdateDailyTaskListUI, can not find sprite of TYPE={0}, PATH={1}", _confInfo.Type.ToString(), _confInfo.SpriteIcon));
                _taskListItemCtrl.InitDailyTaskListItem(_typeInfo, null);
            }

            itemList.Add(_taskListItemCtrl);

            // Row clicks are forwarded to this controller's own events, so outside code only
            // subscribes here and not to each row.
            _taskListItemCtrl.EventOnTaskItemGetAwardButtonClick += OnTaskItemGetAwardButtonClick;
            _taskListItemCtrl.EventOnTaskItemGoToButtonClick += OnTaskItemGoToButtonClick;
        }

        // Example: one shown task and minItemCount 3 make two filler rows. The fillers have alpha
        // 0, are never initialised and have no click handlers; they only take up grid cells.
        for (int i = onShowNum; i < minItemCount; i++)
        {
            GameObject _go = UnityEngine.Object.Instantiate(taskListItemSource) as GameObject;
            _go.transform.parent = taskListGrid.transform;
            _go.transform.localScale = Vector3.one;
            _go.GetComponent<UIWidget>().alpha = 0;

            DailyTaskListItemController _taskListItemCtrl = _go.GetComponent<DailyTaskListItemController>();
            itemList.Add(_taskListItemCtrl);
        }

        ExcuteNextUpdate(()=> {
            taskListGrid.Reposition();
        }, 2);

        UpdateBonusBoxState();

        taskListItemSource.SetActive(false);
    }

    /// <summary>
    /// Recomputes the progress label, the progress bar and each box's state from playerContext. It
    /// must run after BonusBoxCtrls holds three entries. A task counts as completed when
    /// CompletedNumToday is at least its AchieveNum, and only tasks the player's level allows are
    /// counted.
    /// </summary>
    public void UpdateBonusBoxState()
    {
        int needSubmitNum = 0;
        int onShowNum = 0;
        PlayerContext _playerContext = GameClient.instance.playerContext;
        for (int i = 0; i < _playerContext.DailyTaskInfoList.Count; i++)
        {
            ProDailyTaskInfo _typeInfo = GameClient.instance.playerContext.DailyTaskInfoList[i];
            ConfDailyTaskInfo _confInfo = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)_typeInfo.Type);
            if (_confInfo == null)
            {
                Debug.LogError("task not found, type:" + ((DailyTaskType)_typeInfo.Type));
                continue;
            }

            if (_confInfo.NeedLevel > GameClient.instance.playerContext.bjLevel)
                continue;

            if (_typeInfo.CompletedNumToday >= _confInfo.AchieveNum)
            {
                needSubmitNum++;
            }
            onShowNum++;
        }

        // Shown as completed/shown, for example 4/6.
        labelCurrentProgress.text = string.Format("{0}/{1}", needSubmitNum, onShowNum);

        float bonusProgress;
        int[] bonusBoxAchievedNum = new int[] {
            LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(0).AchieveNum,
            LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(1).AchieveNum,
            LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(2).AchieveNum,
        };
        // The bar is measured against the threshold of the last box (index 2). Example: 4
        // completed tasks and a threshold of 8 give 0.5. With 10 completed the ratio is 1.25,
        // which the next line caps at 1.
        bonusProgress = needSubmitNum * 1f / LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(2).AchieveNum;
        pbCurrentProgress.value = (bonusProgress < 1) ? bonusProgress : 1;
        for (int i = 0; i < 3; i++)
        {
            // BonusTakenCount is read as a bit mask, where bit i set means box i is already
            // opened. Example: a value of 5 (binary 101) marks boxes 0 and 2 as opened. A box
            // whose bit is clear is Ready when the completed count reaches that box's own
            // threshold, and Closed otherwise.
            if (((1 << i) & _playerContext.BonusTakenCount) != 0)
            {
                BonusBoxCtrls[i].SetBoxState(DailyTaskBonusBoxController.BonusBoxState.Opened);
            }
            else
            {
                BonusBoxCtrls[i].SetBoxState((needSubmitNum >= bonusBoxAchievedNum[i]) ? DailyTaskBonusBoxController.BonusBoxState.Ready : DailyTaskBonusBoxController.BonusBoxState.Closed);
            }
            BonusBoxCtrls[i].SetAchieveNum(bonusBoxAchievedNum[i]);
            BonusBoxCtrls[i].BoxIndex = i;
        }
    }

    /// <summary>
    /// Destroys every row and removes all subscribers from the four public events. The bonus boxes
    /// keep their OnButtonBonusBoxClick subscription because BonusBoxCtrls is not cleared.
    /// </summary>
    public override void ClearContext()
    {
        foreach (DailyTaskListItemController _itemCtrl in itemList)
        {
            _itemCtrl.ClearContext();
            GameObject.Destroy(_itemCtrl.gameObject);
        }
        itemList.Clear();

        EventOnButtonCloseClick = null;
        EventOnBonusBoxClick = null;
        EventOnTaskItemGetAwardButtonClick = null;
        EventOnTaskItemGoToButtonClick = null;
    }
    
    #region Click

    [HideInInspector]
    public event Action EventOnButtonCloseClick;
    [HideInInspector]
    public event Action<int> EventOnBonusBoxClick;
    [HideInInspector]
    public event Action<DailyTaskListItemController> EventOnTaskItemGetAwardButtonClick;
    [HideInInspector]
    public event Action<DailyTaskListItemController> EventOnTaskItemGoToButtonClick;

    void OnButtonCloseClick(GameObject _obj)
    {
        if(EventOnButtonCloseClick != null)
        {
            EventOnButtonCloseClick();
        }
    }

    /// <summary>
    /// Maps the sending box to index 0, 1 or 2 by reference. A sender that is none of the three
    /// bound boxes gives -1, and that value is still forwarded.
    /// </summary>
    void OnButtonBonusBoxClick(DailyTaskBonusBoxController _boxCtrl)
    {
        int index = -1;
        if(_boxCtrl == bonusBox01)
        {
            index = 0;
        }
        else if(_boxCtrl == bonusBox02)
        {
            index = 1;
        }
        else if(_boxCtrl == bonusBox03)
        {
            index = 2;
        }
        Debug.LogWarning("Bonus box click index: " + index);
        if (EventOnBonusBoxClick != null)
        {
            EventOnBonusBoxClick(index);
        }
    }

    void OnTaskItemGetAwardButtonClick(DailyTaskListItemController _itemCtrl)
    {
        if (EventOnTaskItemGetAwardButtonClick != null)
        {
            EventOnTaskItemGetAwardButtonClick(_itemCtrl);
        }
    }

    void OnTaskItemGoToButtonClick(DailyTaskListItemController _itemCtrl)
    {
        if (EventOnTaskItemGoToButtonClick != null)
        {
            EventOnTaskItemGoToButtonClick(_itemCtrl);
        }
    }

    #endregion

    /// <summary>
    /// Hooks the close button and fills the dialog title and the progress title from the string
    /// table, so these are set once when the object wakes and not on each refresh.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;

        labelDlgTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskListUI_DailyTask", string.Empty).Value;
        labelCurrentProgressTitle.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("DailyTaskListUI_AlreadyFinished", string.Empty).Value;
    }

    // Use this for initialization
    void Start()
    {
    }
}
