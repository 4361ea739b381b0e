/*
 * Builds the battle team formation screen: a 3×3 grid of slot controllers plus two reinforcement
 * slots, each filled with an icon cloned from the CardIcon template. InitBattleTeam must run
 * first. It destroys the icons from any earlier call, places one icon per card, locks
 * reinforcement slots that are not unlocked, and shows the summed power. The query methods then
 * walk CardCtrlList and ask each icon for its slot through GetSlotCtrl, so their answers depend on
 * the slot each icon reports at call time. A click on the close button is passed on to
 * EventOnCloseButtonClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.BattleSimulater;

public class BattleTeamFormationUIController : UIControllerBase
{
    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot0_0;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot0_1;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot0_2;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot1_0;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot1_1;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot1_2;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot2_0;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot2_1;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController BattleSlot2_2;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController Reinforcement0;

    [AutoBindAttribute]
    public BattleTeamFormationSlotController Reinforcement1;

    [AutoBindAttribute]
    public UILabel TotalFightPowerValueLabel;

    [AutoBindAttribute]
    public UIButton CloseButton;

    [AutoBindAttribute]
    public BattleTeamFormationIconController CardIcon;

    [HideInInspector]
    public Action EventOnCloseButtonClick;

    /// <summary>
    /// Indexed [X, Y] by the grid coordinates given to InitBattleTeam. It is filled from the nine
    /// bound fields on each InitBattleTeam call, so every entry is null before the first call.
    /// </summary>
    private BattleTeamFormationSlotController[,] BattleSlots = new BattleTeamFormationSlotController[3, 3];
    /// <summary>
    /// Holds every icon cloned by CreateIcon in creation order: grid cards first, then up to two
    /// reinforcements. The query methods all follow this order.
    /// </summary>
    private List<BattleTeamFormationIconController> CardCtrlList = new List<BattleTeamFormationIconController>();

    private void Awake()
    {
        // The template stays hidden, so only its clones made by CreateIcon are seen.
        CardIcon.gameObject.SetActive(false);
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    public override void ClearContext()
    {
        // Only the callback is dropped. The click listener added in Awake stays and finds nothing
        // to call.
        EventOnCloseButtonClick = null;
    }

    public void InitBattleTeam(List<ClientCardInfo> cardList, List<Vector2D> gridList, Dictionary<string, SpriteInfo> spriteDict, BattleTeamUICardIconController conn)
    {
        BattleSlots[0, 0] = BattleSlot0_0;
        BattleSlots[0, 1] = BattleSlot0_1;
        BattleSlots[0, 2] = BattleSlot0_2;

        BattleSlots[1, 0] = BattleSlot1_0;
        BattleSlots[1, 1] = BattleSlot1_1;
        BattleSlots[1, 2] = BattleSlot1_2;

        BattleSlots[2, 0] = BattleSlot2_0;
        BattleSlots[2, 1] = BattleSlot2_1;
        BattleSlots[2, 2] = BattleSlot2_2;

        if (null != CardCtrlList)
        {
            foreach (var elem in CardCtrlList)
            {
                UnityEngine.Object.Destroy(elem.gameObject);
            }
            CardCtrlList.Clear();
        }

        // cardList and gridList are paired by index, so cardList must hold at least gridList.Count
        // entries, and any cards past that are reinforcements. A grid value outside 0 to 2 on
        // either axis throws from the array lookup, and an IconRes missing from spriteDict throws
        // from the dictionary.
        int i = 0;
        for (; i < gridList.Count; ++i)
        {
            ClientCardInfo info = cardList[i];
            Vector2D grid = gridList[i];

            BattleTeamFormationSlotController slotCtrl = BattleSlots[grid.X, grid.Y];
            BattleTeamFormationIconController icon = CreateIcon(slotCtrl.gameObject.transform);
            CardCtrlList.Add(icon);

            icon.SetCard(spriteDict[info.confCardPictureInfo.IconRes], info.CardInstanceId);
        }

        // At this point i equals gridList.Count, so the card right after the grid cards goes to
        // Reinforcement0, or to Reinforcement1 when it was saved there (slot 6).
        if (i < cardList.Count)
        {
            ClientCardInfo info = cardList[i];
            BattleTeamFormationSlotController slotCtrl = info.BattleTeamSlotIndex == 6 ? Reinforcement1 : Reinforcement0;
            BattleTeamFormationIconController icon = CreateIcon(slotCtrl.gameObject.transform);
            CardCtrlList.Add(icon);

            icon.SetCard(spriteDict[info.confCardPictureInfo.IconRes], info.CardInstanceId);
        }
        // This runs even when there was no reinforcement. Then i passes cardList.Count and the
        // next check also fails.
        ++i;

        if (i < cardList.Count)
        {
            ClientCardInfo info = cardList[i];
            // The second reinforcement takes Reinforcement1 unless it was saved in slot 5. For
            // example, saved indexes 6 then 5 put the first card in Reinforcement1 and the second
            // in Reinforcement0.
            BattleTeamFormationSlotController slotCtrl = info.BattleTeamSlotIndex == 5 ? Reinforcement0 : Reinforcement1;
            BattleTeamFormationIconController icon = CreateIcon(slotCtrl.gameObject.transform);
            CardCtrlList.Add(icon);

            icon.SetCard(spriteDict[info.confCardPictureInfo.IconRes], info.CardInstanceId);
        }

        // Slot numbers 5 and 6 are the same reinforcement indexes that GetBattleTeamCardIdList
        // reports. A slot that is not yet unlocked is shown locked.
        Reinforcement0.SetLock(false == GameClient.instance.playerContext.IsBattleTeamSlotUnlocked(5));
        Reinforcement1.SetLock(false == GameClient.instance.playerContext.IsBattleTeamSlotUnlocked(6));

        int totalPower = 0;
        // Sums Power over every card, reinforcements included. For example, powers 100, 200 and
        // 300 show 600.
        cardList.ForEach(elem => totalPower += elem.Power);
        SetFightPower(totalPower);
    }

    /// <summary>
    /// 返回数量
    /// </summary>
    public int GetBattleTeamFightingCount()
    {
        // Counts the icons whose slot is not a reinforcement slot, so the result equals the length
        // of GetBattleGridList.
        int count = 0;
        foreach (var elem in CardCtrlList)
        {
            BattleTeamFormationSlotController ctl = elem.GetSlotCtrl();
            if (!ctl.IsInReinforcement)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 返回参战的格子坐标
    /// </summary>
    public List<Vector2D> GetBattleGridList()
    {
        // Coordinates come from each slot's BattleSlotIndex_X and BattleSlotIndex_Y, not from the
        // gridList given to InitBattleTeam, and are listed in CardCtrlList order.
        List<Vector2D> gridList = new List<Vector2D>();
        foreach (var elem in CardCtrlList)
        {
            BattleTeamFormationSlotController ctl = elem.GetSlotCtrl();
            if (!ctl.IsInReinforcement)
            {
                gridList.Add(new Vector2D() { X = ctl.BattleSlotIndex_X, Y = ctl.BattleSlotIndex_Y });
            }
        }
        return gridList;
    }

    /// <summary>
    /// Grid cards get indexes 0, 1, 2... in CardCtrlList order, not by grid position.
    /// Reinforcements always come last with indexes 5 and 6. For example, 3 grid cards and one
    /// reinforcement in the first reinforcement slot give indexes 0, 1, 2, 5.
    /// </summary>
    public void GetBattleTeamCardIdList(out List<UInt64> idList, out List<uint> indexList)
    {
        idList = new List<ulong>();
        indexList = new List<uint>();
        // Grid cards are numbered in the order met. Reinforcement ids are held back and appended
        // after all grid cards, wherever they sit in CardCtrlList.
        uint battleIndex = 0;

        UInt64 firstReinforcement = 0;
        UInt64 secondReinforcement = 0;
        foreach (var elem in CardCtrlList)
        {
            BattleTeamFormationSlotController ctl = elem.GetSlotCtrl();
            if (!ctl.IsInReinforcement)
            {
                idList.Add(elem.CardInstanceId);
                indexList.Add(battleIndex++);
            }
            else
            {
                // An instance id of 0 is treated as "no reinforcement". The icon's current slot
                // decides whether it is the first or the second reinforcement.
                if (ctl == Reinforcement0)
                {
                    firstReinforcement = elem.CardInstanceId;
                }
                else
                {
                    // Any reinforcement slot other than Reinforcement0 counts as the second. If
                    // two icons report the same slot, the later one in CardCtrlList wins.
                    secondReinforcement = elem.CardInstanceId;
                }
            }
        }
        if (0 != firstReinforcement)
        {
            idList.Add(firstReinforcement);
            indexList.Add(5);
        }
        if (0 != secondReinforcement)
        {
            idList.Add(secondReinforcement);
            indexList.Add(6);
        }
    }

    public void SetFightPower(int power)
    {
        TotalFightPowerValueLabel.text = power.ToString();
    }

    private BattleTeamFormationIconController CreateIcon(Transform parent)
    {
        // The template is inactive after Awake, so the clone is inactive too and must be activated
        // below.
        GameObject go = GameObject.Instantiate(CardIcon.gameObject) as GameObject;
        go.transform.parent = parent;
        // Resetting local position and scale after reparenting centres the icon on its slot at
        // unit size.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        // Raises the icon's drawing depth within this UI root so it renders above the slot.
        NGUITools.BringForwardInRoot(go, gameObject);
        BattleTeamFormationIconController ctl = go.GetComponent<BattleTeamFormationIconController>();
        // Lets the icon reach back to this controller.
        ctl.ParentCtrl = this;
        return ctl;
    }

    private void OnCloseButtonClick(GameObject go)
    {
        if (null != EventOnCloseButtonClick)
        {
            EventOnCloseButtonClick();
        }
    }
}
