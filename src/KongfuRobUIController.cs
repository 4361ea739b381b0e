/*
 * Drives the kongfu rob screen: it forwards button clicks as events, builds a horizontal list of
 * kongfu fragment items by cloning a template, and tracks the selected item in
 * _currSelectedFragmentIndex. Selecting an item copies its sprite and name into the large display.
 * It also lays out up to six fragment slots by the kongfu's star level, then marks which fragments
 * are owned and how many. UpdateKongfuFragmentList resets the selection without redrawing, so a
 * SetSelectedFragmentBy call is expected after it to refresh the large display and slots.
 * ClearContext drops every subscriber of the public events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;

public class KongfuRobUIController : UIControllerBase
{
	/// <summary>
	/// 返回上层场景（领地）.
	/// </summary>
	[HideInInspector]
	public event Action eventOnReturnButtonClick;

	/// <summary>
	/// 返回主界面场景.
	/// </summary>
	[HideInInspector]
	public event Action eventOnMainUIButtonClick;

	/// <summary>
	/// 退魔、点击躲避战斗按钮.
	/// </summary>
	[HideInInspector]
	public event Action eventOnAvoidBattleButtonClick;

	/// <summary>
	/// 点击合成武功按钮.
	/// </summary>
	[HideInInspector]
	public event Action eventOnCombineButtonClick;

	/// <summary>
	/// 点击查看战报按钮.
	/// </summary>
	[HideInInspector]
	public event Action eventOnCheckRecordButtonClick;

	[AutoBind("ReturnButton")]
	public UIButton returnButton;

	[AutoBind("MainUIButton")]
	public UIButton mainUIButton;
    
	[AutoBind("AvoidBattleButton")]
	public UIButton avoidBattleButton;
	
	[AutoBind("CombineButton")]
	public UIButton combineButton;
	
	[AutoBind("CheckButton")]
	public UIButton checkButton;

    [AutoBind]
    public UISprite KongfuRobNewEventTag;

    //体力
    [AutoBind("EnergyValueLabel")]
    public UILabel energyValueLabel;
    [AutoBind("EnergyProgressBar")]
    public UIProgressBar energyProgressBar;

    /// <summary>
    /// Template item. It is active only while UpdateKongfuFragmentList clones it, and each clone is
    /// placed under its parent relative to its local position.
    /// </summary>
    [AutoBind("KongfuIconRoot")]
    public KongfuRobFragmentItemUIController fragmentItem;
    [AutoBind("KongfuScrollView")]
    public UIScrollView kongfuScrollView;
    /// <summary>
    /// Extra horizontal gap between cloned items, added to the item width.
    /// </summary>
    public int fragmentItemDistance = 0;
    /// <summary>
    /// The board widget shows only when the list has fewer items than this, so with the default 0
    /// it never shows.
    /// </summary>
    public int fragmentItemMinCount = 0;    //小于这个数字， 背景的star也不显示

    /// <summary>
    /// Live clones in display order; an index into this list is the selection index used
    /// throughout.
    /// </summary>
    [HideInInspector]
    public List<KongfuRobFragmentItemUIController> fragmentUIControllerList = new List<KongfuRobFragmentItemUIController>();

    /// <summary>
    /// 选择当前武功
    /// </summary>
    private int? _currSelectedFragmentIndex = null;



    /// <summary>
    /// void SetFragmentExist(bool exist)
    /// void SetFragmentKongfuId(int kongfuId)
    /// void SetFragmentIndex(int index)
    /// void SetFragmentNum(int num)
    /// void SetFragmentSpriteByKongfuStar(int star)
    /// 碎片，根据不同的武功碎片会有不同的显示
    /// </summary>
    [AutoBind("Fragment1")]
    public KongfuRobFragmentPartUIController fragmentPart_1;
    [AutoBind("Fragment2")]
    public KongfuRobFragmentPartUIController fragmentPart_2;
    [AutoBind("Fragment3")]
    public KongfuRobFragmentPartUIController fragmentPart_3;
    [AutoBind("Fragment4")]
    public KongfuRobFragmentPartUIController fragmentPart_4;
    [AutoBind("Fragment5")]
    public KongfuRobFragmentPartUIController fragmentPart_5;
    [AutoBind("Fragment6")]
    public KongfuRobFragmentPartUIController fragmentPart_6;
    private KongfuRobFragmentPartUIController[] _sixFragmentParts = null;
    /// <summary>
    /// Array position matters: UpdateCurrentSelectedFragmentParts addresses slots by
    /// KongfuFragment.Index, and SetUIStateByKongfuStar labels slot i as i + 1. The array is built
    /// once, on first use, from whatever the fragment fields hold at that moment.
    /// </summary>
    private KongfuRobFragmentPartUIController[] sixFragmentParts
    {
        get
        {
            if (null == _sixFragmentParts)
            {
                _sixFragmentParts = new KongfuRobFragmentPartUIController[]{fragmentPart_1, fragmentPart_2,
                                                                          fragmentPart_3, fragmentPart_4,
                                                                          fragmentPart_5, fragmentPart_6};
            }
            return _sixFragmentParts;
        }
    }

    private KongfuRobFragmentPartUIController[] _fourFragmentParts = null;
    private KongfuRobFragmentPartUIController[] fourFragmentParts
    {
        get
        {
            if (null == _fourFragmentParts)
            {
                // Used for 3-star kongfu: Index 0 maps to fragmentPart_6, 1 to fragmentPart_5, 2
                // to fragmentPart_3 and 3 to fragmentPart_2.
                _fourFragmentParts = new KongfuRobFragmentPartUIController[]{fragmentPart_6, fragmentPart_5,
                                                                              fragmentPart_3, fragmentPart_2};
            }
            return _fourFragmentParts;
        }
    }

    private KongfuRobFragmentPartUIController[] _threeFragmentParts = null;
    private KongfuRobFragmentPartUIController[] threeFragmentParts
    {
        get
        {
            if (null == _threeFragmentParts)
            {
                // Used for any star other than 3 or 4: Index 0 maps to fragmentPart_1, 1 to
                // fragmentPart_5 and 2 to fragmentPart_3.
                _threeFragmentParts = new KongfuRobFragmentPartUIController[]{fragmentPart_1, fragmentPart_5,
                                                                              fragmentPart_3};
            }
            return _threeFragmentParts;
        }
    }

    //SetAvoidBattleTimeInfo(string info)  设置躲避战斗的剩余时间, 应该放在主界面去


    /// <summary>
    /// SetAvoidBattleTimeExist(bool exist)
    /// </summary>
    [AutoBind("TimeCountLabel")]
    public UILabel timeCountLabel;
    [AutoBind("TimeCountValueLabel")]
    public UILabel timeCountValueLabel;

	[AutoBind("MainKongfuSprite")]
	public UISprite kongfuSprite;
    [AutoBind("KongfuNameLabel")]
	public UILabel kongfuNameLabel;

    /// <summary>
    /// 点击武功按钮事件.
    /// </summary>
	[HideInInspector]
	public event Action<ClientKongfuFragmentInfo> eventOnKongfuSpriteClick;
    
    
    /// <summary>
    /// 点击碎片按钮事件.
    /// </summary>
    [HideInInspector]
    public event Action<KongfuRobFragmentPartUIController> eventOnFragmentPartClick;
    /// <summary>
    /// 点击武功条目事件.
    /// </summary>
    [HideInInspector]
    public event Action<KongfuRobFragmentItemUIController> eventOnFragmentItemClick; 
	
    [AutoBind("BoardWidget")]
    public UIWidget boardWidget;


    /// <summary>
    /// Click listeners are added once per instance; cloned list items get theirs in
    /// UpdateKongfuFragmentList. All six slots are hooked, hidden ones included, because the
    /// visible subset changes with each selection.
    /// </summary>
    private void Awake()
    {
		UIEventListener.Get( avoidBattleButton.gameObject ).onClick += this.OnAvoidBattleButtonClick;
		UIEventListener.Get( checkButton.gameObject ).onClick += this.OnCheckRecordButtonClick;
		UIEventListener.Get( combineButton.gameObject ).onClick += this.OnCombineButtonClick;
		UIEventListener.Get( returnButton.gameObject ).onClick += this.OnReturnButtonClick;
		UIEventListener.Get( mainUIButton.gameObject ).onClick += this.OnMainUIButtonClick;
		UIEventListener.Get( kongfuSprite.gameObject ).onClick += this.OnKongfuSpriteClick;

        foreach(KongfuRobFragmentPartUIController part in this.sixFragmentParts)
        {
            UIEventListener.Get(part.gameObject).onClick += this.OnFragmentPartClick;
        }
    }
    
    /// <summary>
    /// 清空context和eventManager，注意一定要清掉eventManager，释放tasksystem和emergethread.
    /// </summary>
    public override void ClearContext()
    {
		// Only the outgoing events are cleared. The UIEventListener hooks from Awake stay
		// attached, so clicks still arrive but reach no subscriber.
		this.eventOnAvoidBattleButtonClick = null;
		this.eventOnCheckRecordButtonClick = null;
		this.eventOnCombineButtonClick = null;
        this.eventOnMainUIButtonClick = null;
		this.eventOnReturnButtonClick = null;
		this.eventOnFragmentItemClick = null;
        this.eventOnFragmentPartClick = null;
        this.eventOnKongfuSpriteClick = null;
    }

    /// <summary>
    /// Forgets the selection without un-highlighting the old item or refreshing the slots. The next
    /// SetSelectedFragmentByIndex therefore neither clears that highlight nor takes its same-index
    /// early return.
    /// </summary>
    public void ClearSelectedFragmentIndexInfo()
    {
        this._currSelectedFragmentIndex = null;
    }

    #region frament list
    /// <summary>
    /// Example: curr 30 and max 60 show "30/60" and fill the bar to 0.5; the float casts stop
    /// integer division from truncating the value to 0.
    /// </summary>
    public void SetCurrEnergy(int curr, int max)
    {
        this.energyValueLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
        this.energyProgressBar.value = (float)curr / (float)max;
    }

    /// <summary>
    /// Rebuilds the list from scratch. fragmentSpriteList is read at the same index as
    /// fragmentInfoList, so it needs at least as many entries.
    /// </summary>
    public void UpdateKongfuFragmentList(List<ClientKongfuFragmentInfo> fragmentInfoList, 
                                         List<SpriteInfo> fragmentSpriteList,
                                         bool needResetScrollView = true)
    {
        // Old clones are destroyed and forgotten. The selection is then reset with no deselect
        // call, since those items are gone.
        foreach (KongfuRobFragmentItemUIController itemCtrl in this.fragmentUIControllerList)
        {
            GameObject.Destroy(itemCtrl.gameObject);
        }
        this.fragmentUIControllerList.Clear();

        this._currSelectedFragmentIndex = null;

        // The template is enabled while cloning so each clone starts active, and it is disabled
        // again after the loop.
        this.fragmentItem.gameObject.SetActive(true);

        for (int i = 0; i < fragmentInfoList.Count; ++i)
        {
            GameObject itemObj = GameObject.Instantiate(this.fragmentItem.gameObject) as GameObject;
            itemObj.transform.parent = this.fragmentItem.transform.parent;
            itemObj.transform.localScale = Vector3.one;
            // Clones line up to the right of the template: with width 100 and distance 10, item 2
            // sits at template x + 220.
            itemObj.transform.localPosition = new Vector3(fragmentItem.transform.localPosition.x + (fragmentItem.GetItemWidth() + this.fragmentItemDistance) * i,
                                                          fragmentItem.transform.localPosition.y, 
                                                          fragmentItem.transform.localPosition.z);
            KongfuRobFragmentItemUIController itemCtrl = itemObj.GetComponent<KongfuRobFragmentItemUIController>();

            itemCtrl.SetFragmentInfo(fragmentInfoList[i]);
            itemCtrl.SetFragmentIndex(i);
            itemCtrl.SetKongfuName(fragmentInfoList[i].ConfKongfuInfo.Name);
            itemCtrl.SetKongfuSprite(fragmentSpriteList[i]);
            itemCtrl.SetSelectedState(false);

            // The listener goes on the clone's root, which carries the item controller that
            // OnFragmentItemClick looks up.
            UIEventListener.Get(itemObj).onClick += this.OnFragmentItemClick;
            this.fragmentUIControllerList.Add(itemCtrl);
        }
        this.boardWidget.gameObject.SetActive(fragmentInfoList.Count < this.fragmentItemMinCount);
        this.fragmentItem.gameObject.SetActive(false);
        // Passing false keeps the current scroll offset.
        if (needResetScrollView)
        {
            this.kongfuScrollView.ResetPosition();
        }
    }

    public void SetKongfuRobNewEventTag(bool hasNewEvent)
    {
        this.KongfuRobNewEventTag.gameObject.SetActive(hasNewEvent);
    }

    /// <summary>
    /// Finds the item whose fragment has this kongfu id. If none matches, it falls back to the
    /// first item, and an empty list clears the selection.
    /// </summary>
    public void SetSelectedFragmentByKongfuId(int kongfuId)
    {
        int index = this.fragmentUIControllerList.FindIndex(elem => (elem.fragmentInfo.KongfuId == kongfuId));
        if (index != -1)
        {
            this.SetSelectedFragmentByIndex(index);
        }
        else if (this.fragmentUIControllerList.Count != 0)
        {
            this.SetSelectedFragmentByIndex(0);
        }
        else
        {
            this.SetSelectedFragmentByIndex(null);
        }
    }

    /// <summary>
    /// Three paths. A non-null index other than -1 selects that item, and null clears the selection
    /// and the large display. With -1 the current selection is kept and redrawn, clamped to the
    /// last item if the list has shrunk; with no current selection, -1 clears like null.
    /// </summary>
    public void SetSelectedFragmentByIndex(int? index)
    {
        if (null != index)
        {
            if (index != -1 || null == index)
            {
                // Returns early when that index is already selected, so repeated calls do not
                // redraw.
                if (index == this._currSelectedFragmentIndex && (null != index) == (null != this._currSelectedFragmentIndex))  //如果是同一个索引，那么就不再重复设置
                {
                    return;
                }

                //把之前的height设置为false
                if (null != this._currSelectedFragmentIndex)
                {
                    this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].SetSelectedState(false);
                }

                this.fragmentUIControllerList[(int)index].SetSelectedState(true);
                this._currSelectedFragmentIndex = index;

                // Must run after _currSelectedFragmentIndex is set, because it reads the selection
                // from that field.
                this.UpdateCurrentSelectedFragmentParts();

                //改变显示的武功大图
                UIAtlas atlas = this.fragmentUIControllerList[(int)index].kongfuSprite.atlas;
			    string spriteName = this.fragmentUIControllerList[(int)index].kongfuSprite.spriteName;
			    this.kongfuSprite.atlas = atlas;
			    this.kongfuSprite.spriteName = spriteName;
			    this.kongfuNameLabel.text = this.fragmentUIControllerList[(int)index].kongfuNameLabel.text;

			    return;
            }
        }
        //index为空时不选择任何武功
        if (null == index)    
        {
            if (null != this._currSelectedFragmentIndex)
            {
                this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].SetSelectedState(false);
            }

            this._currSelectedFragmentIndex = index;

            this.UpdateCurrentSelectedFragmentParts();

            // Clearing the atlas blanks the large sprite; its spriteName is left unchanged.
            this.kongfuSprite.atlas = null;
            this.kongfuNameLabel.text = string.Empty;
        }
        else//其他情况就选择第一个, 因为地图上只有武功大师，因此不可能没有武功
        {
            if (null != this._currSelectedFragmentIndex)
            {
                if (null != this._currSelectedFragmentIndex && !(this.fragmentUIControllerList.Count > this._currSelectedFragmentIndex))   //有可能出现越界，因为武功数量在变
                {
                    // Example: a selection of 5 with a list now holding 3 items moves the
                    // selection to 2.
                    this._currSelectedFragmentIndex = this.fragmentUIControllerList.Count - 1;
                }
                this.UpdateCurrentSelectedFragmentParts();

                UIAtlas atlas = this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].kongfuSprite.atlas;
                string spriteName = this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].kongfuSprite.spriteName;
                this.kongfuSprite.atlas = atlas;
                this.kongfuSprite.spriteName = spriteName;
                this.kongfuNameLabel.text = this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].kongfuNameLabel.text;
            }
            else
            {
                // With no previous selection to keep, -1 ends up clearing like null.
                this.SetSelectedFragmentByIndex(null);
            }
        }
    }

    /// <summary>
    /// With no selection it marks all six slots absent. Otherwise it lays out slots by star, stamps
    /// the kongfu id on each visible slot and shows only fragments with a positive Num.
    /// </summary>
    public void UpdateCurrentSelectedFragmentParts()
    {
        if (null == this._currSelectedFragmentIndex)
        {
            foreach (KongfuRobFragmentPartUIController part in this.sixFragmentParts)
            {
                part.SetFragmentExist(false);
            }
            return;
        }

        KongfuRobFragmentPartUIController[] partUICtrlArr = this.SetUIStateByKongfuStar(this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo.ConfKongfuInfo.Star);

        foreach (KongfuRobFragmentPartUIController elem in partUICtrlArr)
        {
            elem.SetFragmentKongfuId(this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo.KongfuId);
        }
        List<KongfuFragment> fragmentList = this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo.Fragment;
        for (int i = 0; i < fragmentList.Count; ++i)
        {
            // KongfuFragment.Index is a zero-based position in the array chosen by star. For a
            // 3-star kongfu, Index 1 picks fragmentPart_5, which SetUIStateByKongfuStar labelled
            // 2.
            KongfuRobFragmentPartUIController partCtrl = partUICtrlArr[fragmentList[i].Index];
            // Entries with Num 0 or less stay absent. Slots with no entry keep the absent state
            // set by SetUIStateByKongfuStar.
            if (fragmentList[i].Num > 0)
            {
                partCtrl.SetFragmentExist(true);
                partCtrl.SetFragmentNum(fragmentList[i].Num);
                partCtrl.SetFragmentSpriteByKongfuStar(fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo.ConfKongfuInfo.Star);
            }
            else
            {
                partCtrl.SetFragmentExist(false);
            }
        }
    }

    //如果武功是4星，使用6个碎片显示
    //武功是3星，使用2356显示
    //其他星级，使用135显示
    private KongfuRobFragmentPartUIController[] SetUIStateByKongfuStar(int star)
    {
        // All six slots are hidden first so slots outside the chosen set stay hidden. Star 4 picks
        // six slots, star 3 picks four, and any other star, such as 5 or 1, picks three.
        foreach (KongfuRobFragmentPartUIController part in this.sixFragmentParts)
        {
            part.gameObject.SetActive(false);    
        }

        KongfuRobFragmentPartUIController[] revSixPartArr = star == 4 ? this.sixFragmentParts : 
                                                            star == 3 ? this.fourFragmentParts : 
                                                            this.threeFragmentParts;
        for (int i = 0; i < revSixPartArr.Length; ++i)
        {
            revSixPartArr[i].gameObject.SetActive(true);
            // Slots are numbered from 1 in array order and start absent until
            // UpdateCurrentSelectedFragmentParts marks the owned ones.
            revSixPartArr[i].SetFragmentIndex(i + 1);
            revSixPartArr[i].SetFragmentExist(false);
        }
        return revSixPartArr;
    }
    #endregion

    public void SetAvoidBattleTimeExist(bool exist)
    {
        this.timeCountLabel.gameObject.SetActive(exist);
    }

    /// <summary>
    /// The text is shown as given. SetAvoidBattleTimeExist toggles only timeCountLabel, not this
    /// value label.
    /// </summary>
    public void SetAvoidBattleTimeInfo(string info)
    {
        this.timeCountValueLabel.text = info;
    }

    private void OnReturnButtonClick(GameObject go)
    {
		if( this.eventOnReturnButtonClick != null )
		{
			this.eventOnReturnButtonClick();
		}
    }
    
    private void OnMainUIButtonClick(GameObject go)
    {
		if( this.eventOnMainUIButtonClick != null )
		{
			this.eventOnMainUIButtonClick();
		}
    }
    
    private void OnAvoidBattleButtonClick(GameObject go)
    {
		if( this.eventOnAvoidBattleButtonClick != null )
		{
			this.eventOnAvoidBattleButtonClick();
		}
    }

	private void OnCombineButtonClick(GameObject go)
	{
		if( this.eventOnCombineButtonClick != null )
		{
			this.eventOnCombineButtonClick();
		}
	}

    private void OnCheckRecordButtonClick(GameObject go)
    {
        if (this.eventOnCheckRecordButtonClick != null)
        {
            this.eventOnCheckRecordButtonClick();
        }
    }

    private void OnFragmentPartClick(GameObject go)
    {
        if (this.eventOnFragmentPartClick != null)
        {
            // Subscribers receive the controller of the slot that was actually clicked.
            this.eventOnFragmentPartClick(go.GetComponent<KongfuRobFragmentPartUIController>());
        }
    }

    private void OnFragmentItemClick(GameObject go)
    {
        if (this.eventOnFragmentItemClick != null)
        {
            this.eventOnFragmentItemClick(go.GetComponent<KongfuRobFragmentItemUIController>());
        }
    }

    private void OnKongfuSpriteClick(GameObject go)
    {
		if( this.eventOnKongfuSpriteClick != null )
		{
            // Needs a current selection: casting a null _currSelectedFragmentIndex throws
            // InvalidOperationException.
            this.eventOnKongfuSpriteClick(this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo);
		}    
	}

    public ClientKongfuFragmentInfo GetCurrentSelectedFragmentInfo()
    {
        // Returns null when nothing is selected instead of indexing the list.
        return ((null == this._currSelectedFragmentIndex) ? null : this.fragmentUIControllerList[(int)this._currSelectedFragmentIndex].fragmentInfo);
    }
}
