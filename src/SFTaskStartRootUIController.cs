/*
 * Holds the three task slots of the express start panel. UpdateSlotInfo pairs each slot with the
 * server list by position. Awake routes every slot's start and award clicks into two public events
 * that carry the clicked slot. ClearContext clears only those public events, so the slot wiring
 * made in Awake stays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;

public class SFTaskStartRootUIController : UIControllerBase
{

    [AutoBind]
    public SFTaskSlotUIController TaskSlot1;

    [AutoBind]
    public SFTaskSlotUIController TaskSlot2;

    [AutoBind]
    public SFTaskSlotUIController TaskSlot3;

    private List<SFTaskSlotUIController> _taskSlotList;
    /// <summary>
    /// Built once from the three bound slots, in order.
    /// </summary>
    public List<SFTaskSlotUIController> TaskSlotCtrlList
    {
        get
        {
            if (_taskSlotList == null)
            {
                _taskSlotList = new List<SFTaskSlotUIController>();
                _taskSlotList.Add(TaskSlot1);
                _taskSlotList.Add(TaskSlot2);
                _taskSlotList.Add(TaskSlot3);
            }
            return _taskSlotList;
        }
    }

    public event Action<SFTaskSlotUIController> EventOnTaskStartStartButtonClick;
    public event Action<SFTaskSlotUIController> EventOnAwardButtonClick;

    void Awake()
    {
        foreach (var slot in TaskSlotCtrlList)
        {
            slot.EventOnSlotStartButtonClick += OnStartButtonClick;
            slot.EventOnAwardButtonClick += OnAwardButtonClick;
        }
    }

    public override void ClearContext()
    {
        EventOnTaskStartStartButtonClick = null;
        EventOnAwardButtonClick = null;
    }

    public void UpdateSlotInfo(List<ProSFExpressTaskSlotInfo> proSFExpressTaskSlotInfoList, Dictionary<string, SpriteInfo> spriteDict)
    {
        // Walks the three slots. A shorter list leaves the remaining slots showing their previous
        // data, and entries past the third are ignored.
        for (int index = 0; index < TaskSlotCtrlList.Count; index++)
        {
            if (index < proSFExpressTaskSlotInfoList.Count)
            {
                TaskSlotCtrlList[index].UpdateTaskSlotInfo(proSFExpressTaskSlotInfoList[index], spriteDict);
            }
        }

    }

    /// <summary>
    /// Passes on the slot itself, so the subscriber can read its SfExpressTaskSlotInfo.
    /// </summary>
    private void OnStartButtonClick(SFTaskSlotUIController ctr)
    {
        if (EventOnTaskStartStartButtonClick != null)
        {
            EventOnTaskStartStartButtonClick(ctr);
        }
    }

    private void OnAwardButtonClick(SFTaskSlotUIController ctr)
    {
        if (EventOnAwardButtonClick != null)
        {
            EventOnAwardButtonClick(ctr);
        }
    }

}
