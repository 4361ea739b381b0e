/*
 * Builds a card's passive skill list by cloning one template row per skill and stacking the clones
 * downward from the template. Each clone is filled through SetPassiveSkillItemInfo.
 * UpdatePassiveSkills destroys the previous call's clones first, so passiveSkillItemList holds
 * only the latest rows. The template is switched off once cloning ends. Show and Hide toggle the
 * whole root.
 */
using System.Collections.Generic;


using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

public class CardInfoUIPassiveSkillSubController : UIControllerBase
{
	[AutoBind("PassiveSkillRoot")]
	public GameObject root;

    [AutoBind("PassiveSkillScrollView")]
    public UIScrollView passiveSkillScrollView;
    [AutoBind("ScrollViewBottomBoard")]
    public GameObject scrollViewBottomBoard;

    [AutoBind("SkillFrameSource")]
    public GameObject passiveSkillItemSource;

    /// <summary>
    /// Lists with fewer rows than this show scrollViewBottomBoard; at or above this count the board
    /// is hidden.
    /// </summary>
    public int minScrollViewItemCount;
	/// <summary>
	/// Added to the template's skillFrame height: with a height of 80 and a gap of 10, row i sits
	/// 90 * i units below the template.
	/// </summary>
	public int distanceBetweenItems;

    List<CardInfoUIPassiveSkillItemController> passiveSkillItemList = new List<CardInfoUIPassiveSkillItemController>();

    void Awake()
    {
    }

    public override void ClearContext()
    {
        // Only clears each row's context; the rows stay alive and listed until the next
        // UpdatePassiveSkills destroys them.
        foreach (CardInfoUIPassiveSkillItemController i in passiveSkillItemList)
        {
            i.ClearContext();
        }
    }

    public void UpdatePassiveSkills(List<CardPassiveSkillDataEntry> passiveSkillList, Dictionary<int, SpriteInfo> passiveSkillIcons, int evolutionLevel)
    {
        // enabled for spacing calculation
        passiveSkillItemSource.SetActive(true);

        // clear old entries
        foreach (CardInfoUIPassiveSkillItemController each in passiveSkillItemList)
        {
            GameObject.Destroy(each.gameObject);
        }
        passiveSkillItemList.Clear();

        // calculated passive skill item spacing
        int spacing = passiveSkillItemSource.GetComponent<CardInfoUIPassiveSkillItemController>().skillFrame.height + distanceBetweenItems;

        // instantiate new entries
        for (int i = 0; i < passiveSkillList.Count; i++)
        {
            // The template is still active here, so each clone starts active even though the
            // template is turned off at the end.
            GameObject itemObject = GameObject.Instantiate(passiveSkillItemSource) as GameObject;  // new passive skill item

			itemObject.transform.parent = passiveSkillItemSource.transform.parent;    // set parent
			itemObject.transform.localPosition = new Vector3    // set position
            {
				x = passiveSkillItemSource.transform.localPosition.x,
				y = passiveSkillItemSource.transform.localPosition.y - spacing * i,
				z = passiveSkillItemSource.transform.localPosition.z,
            };
			// Assigning transform.parent keeps the world transform and can change local scale, so
			// scale is set back to one afterwards.
			itemObject.transform.localScale = Vector3.one;

            CardInfoUIPassiveSkillItemController item = itemObject.GetComponent<CardInfoUIPassiveSkillItemController>();
            // Each skillId must be a key of passiveSkillIcons, or the indexer throws and no
            // further rows are built.
            SetPassiveSkillItemInfo(
                item,
                passiveSkillIcons[passiveSkillList[i].skillId],
                evolutionLevel,
                passiveSkillList[i].skillName,
                passiveSkillList[i].skilldescription,
                passiveSkillList[i].unlockEvolution
            );

            passiveSkillItemList.Add(item);
        }

        // show or hide scrollView background board
        if (passiveSkillItemList.Count < minScrollViewItemCount)
        {
            scrollViewBottomBoard.SetActive(true);
        }
        else
        {
            scrollViewBottomBoard.SetActive(false);
        }

        // reset scroll view position
        ExcuteNextUpdate(() =>
        {
            passiveSkillScrollView.ResetPosition();
        }, 1);

        // disable source object
        passiveSkillItemSource.SetActive(false);
    }

    // update passive skill item info
    private void SetPassiveSkillItemInfo(CardInfoUIPassiveSkillItemController ctrl, SpriteInfo sprite, int evolutionLevel, string name = null, string desc = null, int? evolutionCond = null)
    {
        // if lock by enolution level, is locked
        bool isLocked = evolutionCond != null && evolutionLevel < evolutionCond ? true : false;

        // A row is locked when an unlock level is given and evolutionLevel is below it: level 2
        // against a condition of 3 locks, 3 against 3 does not, and no condition never locks.
        ctrl.SetSkillIconInfo(sprite);

        if (name != null)
        {
            ctrl.SetSkillNameInfo(name, isLocked);
        }
        
        if (desc != null)
        {
            ctrl.SetSkillDescriptionInfo(desc);
        }

        if (evolutionCond != null)
        {
            ctrl.SetUnlockConditionInfo((int)evolutionCond, isLocked);
        }
    }

    public void Show()
    {
        root.SetActive(true);
    }

    public void Hide()
    {
        root.SetActive(false);
    }
}
