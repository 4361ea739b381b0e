/*
 * Drives the DaoChang ranking panel. Group buttons choose a grade and move a highlight; a header
 * shows the group's description and icons; and a list shows rank rewards. The reward list is a
 * pool of rows cloned from TeamRankRewardInfoSource and stacked downward. A refresh reuses
 * existing rows, creates only the rows still needed and hides the surplus. ClearContext destroys
 * the pool and removes all event subscribers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class DaoChangUICheckRankingController : UIControllerBase
{
    [AutoBindAttribute]
    public UILabel CheckTheRankingRankNumLabel;
    [AutoBindAttribute]
    public UIButton CheckTheRankingRootCancelButton;

    [AutoBindAttribute]
    public UISprite CheckTheRankingRankIcon01;
    [AutoBindAttribute]
    public UISprite CheckTheRankingRankIcon02;
    [AutoBindAttribute]
    public UISprite CheckTheRankingRankIcon03;
    private UISprite[] _groupInfoIconList;

    [AutoBindAttribute]
    public UIScrollBar TeamRewardScrollBar;
    [AutoBindAttribute]
    public UIScrollBar GradeItemsScrollBar;
    [AutoBindAttribute]
    public UIButton TheFirstUnderPartButton;
    /// <summary>
    /// This list has no AutoBind attribute, so it is filled outside this code. Awake subscribes to
    /// whatever buttons it holds at that moment, and GetGroupButtonIndex uses positions in this
    /// list.
    /// </summary>
    public List<UIButton> GroupButtonList;

    [AutoBindAttribute]
    public GameObject CheckTheRankingRootSelectBG;

    [AutoBindAttribute]
    public DaoChangUICheckRankingItemSubController TeamRankRewardInfoSource;
    /// <summary>
    /// Vertical gap between cloned reward rows, in local units.
    /// </summary>
    public int DistanceBetweenRewardUIItems;

    /// <summary>
    /// Pool of cloned reward rows. Row i always shows the i-th entry of the latest list.
    /// </summary>
    private List<DaoChangUICheckRankingItemSubController> _rewardUIItemList = new List<DaoChangUICheckRankingItemSubController>();

    [HideInInspector]
    public event Action<int> eventOnGroupButtonClick;
    [HideInInspector]
    public event Action eventOnCancelButtonClick;

    void Awake()
    {
        foreach(UIButton button in GroupButtonList){
            UIEventListener.Get(button.gameObject).onClick += OnGroupButtonClick;
        }

        UIEventListener.Get(CheckTheRankingRootCancelButton.gameObject).onClick += OnCancelButtonClick;
    }

    public override void ClearContext()
    {
        eventOnGroupButtonClick = null;
        eventOnCancelButtonClick = null;

        foreach (DaoChangUICheckRankingItemSubController _rewardUIItem in _rewardUIItemList)
        {
            _rewardUIItem.ClearContext();
            GameObject.Destroy(_rewardUIItem.gameObject);
        }
        _rewardUIItemList.Clear();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Both scroll bars are set to 0 through ExcuteNextUpdate with an argument of 1, rather than
    /// right away.
    /// </summary>
    public void ResetGradeItemsScrollView()
    {        
        ExcuteNextUpdate(() => {
            TeamRewardScrollBar.value =0;
            GradeItemsScrollBar.value = 0;
        },1);
    }

    /// <summary>
    /// Shows GroupDesc and the first IconNum icons, up to three, all with the same sprite. A null
    /// groupIcon gives the visible icons an empty sprite and no atlas.
    /// </summary>
    public void SetGroupLevelInfo(ConfDaoChangActivityGroupInfo groupInfo, SpriteInfo groupIcon)
    {
        CheckTheRankingRankNumLabel.text = groupInfo.GroupDesc;

        for (int i = 0; i < GroupInfoIconList.Length; i++)
        {
            if (i < groupInfo.IconNum)
            {
                GroupInfoIconList[i].gameObject.SetActive(true);
                if (groupIcon != null)
                {
                    GroupInfoIconList[i].spriteName = groupIcon.spriteName;
                    GroupInfoIconList[i].atlas = groupIcon.atlas;
                }
                else
                {
                    GroupInfoIconList[i].spriteName = string.Empty;
                    GroupInfoIconList[i].atlas = null;
                }
            }
            else
            {
                GroupInfoIconList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The template is active while rows are cloned, so the clones start active; it is hidden again
    /// at the end. Each pair's Key is shown as the rank number and its Value as the reward items.
    /// </summary>
    public void UpdateTeamRankRewardInfoList(List<KeyValuePair<int, List<ClientDaoChangActivity.DaoChangRewardItemInfo>>> teamRankRewardList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onClick)
    {
        TeamRankRewardInfoSource.gameObject.SetActive(true);

        for (int i = 0; i < teamRankRewardList.Count; i++)
        {
            KeyValuePair<int, List<ClientDaoChangActivity.DaoChangRewardItemInfo>> teamRankRewardInfo = teamRankRewardList[i];
            if (i < _rewardUIItemList.Count)
            {
                DaoChangUICheckRankingItemSubController rewardItemController = _rewardUIItemList[i];
                rewardItemController.gameObject.SetActive(true);
                rewardItemController.SetRankNum(teamRankRewardInfo.Key);
                rewardItemController.SetRewardItemInfo(teamRankRewardInfo.Value, spriteDic, onClick);
            }
            else
            {
                GameObject go = UnityEngine.Object.Instantiate(TeamRankRewardInfoSource.gameObject) as GameObject;
                go.transform.parent = TeamRankRewardInfoSource.transform.parent;
                go.transform.localScale = TeamRankRewardInfoSource.transform.localScale;
                go.transform.localRotation = TeamRankRewardInfoSource.transform.localRotation;
                // A new row is placed below the template by i times the spacing. Example: i = 2
                // and a spacing of 80 put it 160 units lower. Reused rows keep the position they
                // got when they were created, which uses the same index.
                go.transform.localPosition = TeamRankRewardInfoSource.transform.localPosition - new Vector3(0, i * DistanceBetweenRewardUIItems, 0);
                DaoChangUICheckRankingItemSubController rewardItemController = go.GetComponent<DaoChangUICheckRankingItemSubController>();

                _rewardUIItemList.Add(rewardItemController);
                rewardItemController.SetRankNum(teamRankRewardInfo.Key);
                rewardItemController.SetRewardItemInfo(teamRankRewardInfo.Value, spriteDic, onClick);
            }
        }
        // Rows beyond the new count are hidden rather than destroyed, so a later, longer list can
        // reuse them.
        for (int i = teamRankRewardList.Count; i < _rewardUIItemList.Count; i++)
        {
            DaoChangUICheckRankingItemSubController rewardItemController = _rewardUIItemList[i];
            rewardItemController.gameObject.SetActive(false);
        }

        TeamRankRewardInfoSource.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the button's position in GroupButtonList, or -1 when the button is not in the list.
    /// </summary>
    public int GetGroupButtonIndex(UIButton button)
    {
        return GroupButtonList.FindIndex((elem) => { return elem.Equals(button); });
    }

    public int GetDefaultSelectedButtonGradeId()
    {
        return GetGroupButtonIndex(TheFirstUnderPartButton);
    }

    /// <summary>
    /// Moves the highlight onto the first button. Together with GetDefaultSelectedButtonGradeId,
    /// this gives the panel its initial selection.
    /// </summary>
    public void SetDefaultSelectedButtonState()
    {
        CheckTheRankingRootSelectBG.transform.localPosition = TheFirstUnderPartButton.transform.localPosition;
    }

    #region Click
    /// <summary>
    /// The highlight moves only when something is subscribed. With no subscriber, a click changes
    /// nothing. The index passed on is the clicked button's position in GroupButtonList.
    /// </summary>
    void OnGroupButtonClick(GameObject go)
    {
        if (eventOnGroupButtonClick != null)
        {
            CheckTheRankingRootSelectBG.transform.localPosition = go.transform.localPosition;
            eventOnGroupButtonClick(GetGroupButtonIndex(go.GetComponent<UIButton>()));
        }
    }

    void OnCancelButtonClick(GameObject go)
    {
        if (eventOnCancelButtonClick != null)
        {
            eventOnCancelButtonClick();
        }
    }

    /// <summary>
    /// Builds the three-icon array from the bound sprites on first read, then returns that same
    /// array on every later read.
    /// </summary>
    public UISprite[] GroupInfoIconList
    {
        get
        {
            if (_groupInfoIconList == null)
            {
                _groupInfoIconList = new UISprite[] {
                    CheckTheRankingRankIcon01, CheckTheRankingRankIcon02, CheckTheRankingRankIcon03
                };
            }
            return _groupInfoIconList;
        }
    }
    #endregion
}
