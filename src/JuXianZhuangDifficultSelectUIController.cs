/*
 * Selection panel with four fixed level slots and a close button. UpdateLevelList maps a list of
 * levels onto the slots in order, shows the slots in use and hides the rest. Each shown slot gets
 * the same click handler. ClearContext clears the panel's own subscribers and those of all four
 * slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// 困难模式下选择副本界面
/// </summary>
public class JuXianZhuangDifficultSelectUIController : UIControllerBase 
{
    [AutoBind]
    public JuXianZhuangDifficultItemController LevelSelect0;

    [AutoBind]
    public JuXianZhuangDifficultItemController LevelSelect1;

    [AutoBind]
    public JuXianZhuangDifficultItemController LevelSelect2;

    [AutoBind]
    public JuXianZhuangDifficultItemController LevelSelect3;

    [AutoBind]
    public UIButton CloseButton;

    /// <summary>
    /// Built lazily by DifficultItemList from the four bound slots.
    /// </summary>
    private List<JuXianZhuangDifficultItemController> _difficultItemList;

    [HideInInspector]
    public event Action eventOnCloseButtonClick;

    void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    public override void ClearContext()
    {
        eventOnCloseButtonClick = null;
        DifficultItemList.ForEach(elem => elem.ClearContext());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    List<JuXianZhuangDifficultItemController> DifficultItemList 
    {
        get 
        {
            if (_difficultItemList == null) 
            {
                _difficultItemList = new List<JuXianZhuangDifficultItemController>();
                // The order here decides where each level goes: level i goes to LevelSelect i.
                _difficultItemList.Add(LevelSelect0);
                _difficultItemList.Add(LevelSelect1);
                _difficultItemList.Add(LevelSelect2);
                _difficultItemList.Add(LevelSelect3);
            }

            return _difficultItemList;
        }
    }

    public void UpdateLevelList(List<ProJuxianzhuangLevelInfo> levelInfoList, Action<ProJuxianzhuangLevelInfo> onLevelSpriteClick)
    {
        // Loops over the slots, not the levels. With 2 levels, slots 0 and 1 are filled and 2 and
        // 3 are hidden; with 6 levels only the first 4 are shown.
        for (int i = 0; i < DifficultItemList.Count; i++)
        {
            var missonSelect = DifficultItemList[i];

            if (i < levelInfoList.Count)
            {
                missonSelect.gameObject.SetActive(true);

                missonSelect.SetLevelInfo(levelInfoList[i]);
                // Replaces the slot's previous handler rather than adding one.
                missonSelect.SetLevelSpriteClickEvent(onLevelSpriteClick);
            }
            else
            {
                missonSelect.gameObject.SetActive(false);
            }
        }
    }

    #region Event Fire Out

    private void OnCloseButtonClick(GameObject go)
    {
        if (eventOnCloseButtonClick != null)
        {
            eventOnCloseButtonClick();
        }
    }

    #endregion
}
