/*
 * Screen that lists up to three mission slots with their items, plus labels for the challenge
 * count and refresh time and buttons for return and main UI. The owner builds
 * JuXiangZhuangInstanceItemInfo entries and calls UpdateJuXianZhuangInstanceItems with a sprite
 * dictionary and two handlers. That call fills the slots in order, wires each slot's events to the
 * handlers and hides unused slots. ClearContext clears this screen's events and those of every
 * slot.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;

public class JuXianZhuangWeiRenUIController : UIControllerBase 
{
    #region structData

    /// <summary>
    /// 副本信息的中间类
    /// </summary>
    public class JuXiangZhuangInstanceItemInfo
    {
        public ItemType ItemType { get; set; }

        public int ItemId { get; set; }

        public int InstanceId { get; set; }

        /// <summary>
        /// Key into the sprite dictionary passed to UpdateJuXianZhuangInstanceItems; null or empty
        /// means no icon.
        /// </summary>
        public string ItemIconPath { get; set; }
    }

    #endregion

    #region Autobind member

    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UIButton MainUIButton;

    [AutoBind]
    public UILabel RefreshTimeValueLabel;

    [AutoBind]
    public UILabel ChallengeCountValueLabel;

    [AutoBind]
    public JuXianZhuangWeiRenInstanceItemController Misson1;

    [AutoBind]
    public JuXianZhuangWeiRenInstanceItemController Misson2;

    [AutoBind]
    public JuXianZhuangWeiRenInstanceItemController Misson3;

    #endregion

    /// <summary>
    /// Filled lazily by MissonList in the order Misson1, Misson2, Misson3.
    /// </summary>
    private List<JuXianZhuangWeiRenInstanceItemController> _missonList;

    [HideInInspector]
    public event Action eventOnReturnButtonClick;

    [HideInInspector]
    public event Action eventOnMainUIButtonClick;

    void Awake()
    {
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
    }

    public override void ClearContext()
    {
        eventOnMainUIButtonClick = null;
        eventOnReturnButtonClick = null;

        // Also clears each slot's handlers; the getter builds the list if no update has run yet.
        MissonList.ForEach(elem => elem.ClearContext());
    }

    #region Context UpdateRegion

    List<JuXianZhuangWeiRenInstanceItemController> MissonList
    {
        get
        {
            if (_missonList == null)
            {
                _missonList = new List<JuXianZhuangWeiRenInstanceItemController>();
                _missonList.Add(Misson1);
                _missonList.Add(Misson2);
                _missonList.Add(Misson3);
            }

            return _missonList;
        }
    }

    /// <summary>
    /// set the count of player enter today
    /// </summary>
    public void SetReleaseChallengeCount(int count)
    {
        ChallengeCountValueLabel.text = count.ToString();
    }

    /// <summary>
    /// set the refresh time info
    /// </summary>
    public void SetReleaseFreshTime(string timeInfo)
    {
        // The time text is shown exactly as passed, with no formatting here.
        RefreshTimeValueLabel.text = timeInfo;
    }

    public void UpdateJuXianZhuangInstanceItems(List<JuXiangZhuangInstanceItemInfo> itemInfoList, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int> onItemSpriteClick, Action<int> onChallengeButtonClick)
    {
        // Iterates the three slots. With two entries, Misson1 and Misson2 are filled and Misson3
        // is hidden; entries past the third are ignored.
        for (int i = 0; i < MissonList.Count; i++)
        {
            var missonDifficultItem = MissonList[i];

            if (i < itemInfoList.Count)
            {
                missonDifficultItem.gameObject.SetActive(true);

                // Both setters replace the slot's handler, so repeated updates leave one handler
                // per event.
                missonDifficultItem.SetChallengeButtonClickEvent(onChallengeButtonClick);
                missonDifficultItem.SetItemSpriteClickEvent(onItemSpriteClick);

                missonDifficultItem.SetInstanceId(itemInfoList[i].InstanceId);
                missonDifficultItem.SetItemInfo(itemInfoList[i].ItemType, itemInfoList[i].ItemId);

                SpriteInfo sprite = null;
                // The lookup runs only for a non-empty path. A missing key leaves sprite null
                // through TryGetValue, and SetItemSprite then clears the icon.
                if (!string.IsNullOrEmpty(itemInfoList[i].ItemIconPath))
                {
                    spriteDic.TryGetValue(itemInfoList[i].ItemIconPath, out sprite);
                }

                missonDifficultItem.SetItemSprite(sprite);
            }
            else
            {
                missonDifficultItem.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region Event Fire Out

    void OnReturnButtonClick(GameObject go)
    {
        if (eventOnReturnButtonClick != null)
        {
            eventOnReturnButtonClick();
        }
    }

    void OnMainUIButtonClick(GameObject go)
    {
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }

    #endregion
}
