/*
 * Builds a vertical list of PvP replay rows by cloning a hidden template row once per record, then
 * pads with invisible clones up to a minimum row count. Each call to UpdatePVPRecords first
 * destroys the clones from the previous call, so the list can be rebuilt repeatedly. ClearContext
 * clears every row and drops the close listener. The close button is wired in Awake and forwards
 * to eventOnButtonCloseClick.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DaoChangUIPvpReplayListController : UIControllerBase
{

    // Buttons
    [HideInInspector]
    public event Action eventOnButtonCloseClick;

    [AutoBind("ButtonClose")]
    public UIButton buttonClose;

    // Other
    [AutoBind("RelplayListItemSource")]
    public GameObject relplayListItemSource;
    /// <summary>
    /// Vertical gap added to the template widget's height to get the step between rows.
    /// </summary>
    public int distanceBetweenItems;
    /// <summary>
    /// When fewer records than this arrive, transparent clones fill the remaining slots; zero or
    /// less adds none.
    /// </summary>
    public int minItemCount;
    [HideInInspector]
    public List<PvpArenaRelplayListItemUIController> itemList = new List<PvpArenaRelplayListItemUIController>();

    private void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
    }

    public override void ClearContext()
    {
        foreach (var item in itemList)
        {
            item.ClearContext();
        }
        eventOnButtonCloseClick = null;
    }

    public void UpdatePVPRecords(List<ClientPVPRecordInfo> records, Dictionary<ulong, SpriteInfo> sprites, Action<PvpArenaRelplayListItemUIController> clickAction)
    {
        // Destroying the old clones first keeps rows from stacking when the list is rebuilt.
        foreach (var item in itemList)
        {
            GameObject.Destroy(item.gameObject);
        }
        itemList.Clear();

        // The template is activated so clones start active, then deactivated at the end so it is
        // not left visible as a row itself.
        relplayListItemSource.SetActive(true);
        // Step per row, read from the template widget: a height of 80 with distanceBetweenItems 10
        // gives 90, so row i sits 90 * i below the template.
        int incresement = relplayListItemSource.GetComponent<UIWidget>().height + distanceBetweenItems;
        int count = records.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject newItem = GameObject.Instantiate(relplayListItemSource) as GameObject;
            // Parenting to the template's parent puts clones in the same container and coordinate
            // space, so the template's local position can be reused.
            newItem.transform.parent = relplayListItemSource.transform.parent;
            newItem.transform.localPosition = new Vector3()
            {
                x = relplayListItemSource.transform.localPosition.x,
                y = relplayListItemSource.transform.localPosition.y - incresement * i,
                z = relplayListItemSource.transform.localPosition.z
            };
            // Reparenting keeps world scale, so local scale is reset to one to match the
            // container.
            newItem.transform.localScale = Vector3.one;
            PvpArenaRelplayListItemUIController tmpItemUIController = newItem.GetComponent<PvpArenaRelplayListItemUIController>();
            tmpItemUIController.SetEnemyLevel(records[i].GetPVPRecordEnemyLevel());
            tmpItemUIController.SetFightResult(records[i].GetPVPRecordFightResult());
            tmpItemUIController.SetRankChange(records[i].GetPVPRecordRankChange(), false);
            tmpItemUIController.SetTime(records[i].GetPVPRecordFightTime());
            tmpItemUIController.SetEnemyName(records[i].GetPVPRecordEnemyName());
            tmpItemUIController.recordInstanceId = records[i].GetPVPRecordInstanceId();
            // All rows share one clickAction; the handler receives the row controller, whose
            // recordInstanceId tells rows apart.
            tmpItemUIController.eventOnReplayButtonClick += clickAction;
            // Records with no entry in sprites keep whatever icon the template carries.
            if (sprites.ContainsKey(records[i].GetPVPRecordInstanceId()))
            {
                tmpItemUIController.SetIcon(sprites[records[i].GetPVPRecordInstanceId()]);
            }
            itemList.Add(tmpItemUIController);
        }

        // Padding continues the index from count: 3 records with minItemCount 5 adds rows at i = 3
        // and 4, directly below the real ones. No padding is added when count already reaches the
        // minimum.
        for (int i = count; i < minItemCount; i++)
        {
            GameObject newItem = GameObject.Instantiate(relplayListItemSource) as GameObject;
            newItem.transform.parent = relplayListItemSource.transform.parent;
            newItem.transform.localPosition = new Vector3()
            {
                x = relplayListItemSource.transform.localPosition.x,
                y = relplayListItemSource.transform.localPosition.y - incresement * i,
                z = relplayListItemSource.transform.localPosition.z
            };
            newItem.transform.localScale = Vector3.one;
            // Alpha 0 hides the padding row while it still takes up its slot; it gets no data and
            // no click handler.
            newItem.GetComponent<UIWidget>().alpha = 0;
            PvpArenaRelplayListItemUIController tmpItemUIController = newItem.GetComponent<PvpArenaRelplayListItemUIController>();
            itemList.Add(tmpItemUIController);
        }

        relplayListItemSource.SetActive(false);
    }


    private void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
        {
            eventOnButtonCloseClick();
        }
    }
}
