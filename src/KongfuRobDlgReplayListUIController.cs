/*
 * Builds the kongfu rob replay list by cloning a template row once per PvP record, stacking the
 * clones downward and filling each from its record. When there are fewer records than
 * minItemCount, invisible clones pad the list. All clones, padding included, are kept in itemList,
 * so the next UpdatePVPRecords destroys them and ClearContext reaches each one. The close button
 * raises eventOnButtonCloseClick.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;

public class KongfuRobDlgReplayListUIController : UIControllerBase
{
    [AutoBind("ButtonClose")]
    public UIButton buttonClose;

    /// <summary>
    /// Template row. It is active only while UpdatePVPRecords clones it, so the clones start
    /// active.
    /// </summary>
    [AutoBind("RelplayListItemSource")]
    public KongfuRobDlgReplayListItemController relplayListItemSource;

    [HideInInspector]
    public List<KongfuRobDlgReplayListItemController> itemList = new List<KongfuRobDlgReplayListItemController>();

    /// <summary>
    /// Gap added below each row's height when spacing rows.
    /// </summary>
    public int distanceBetweenItems;

    public int minItemCount;

    [HideInInspector]
    public event Action eventOnButtonCloseClick;

    private void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
    }

    /// <summary>
    /// Also clears each row's replay subscribers, padding rows included.
    /// </summary>
    public override void ClearContext()
    {
        eventOnButtonCloseClick = null;
        foreach (KongfuRobDlgReplayListItemController itemController in itemList)
        {    
            itemController.ClearContext();
        }
    }

    public void UpdatePVPRecords(List<ClientPVPRecordInfo> records,Dictionary<UInt64,SpriteInfo> sprites)
    {
        foreach (KongfuRobDlgReplayListItemController listItem in itemList)
        {
            Destroy(listItem.gameObject);
        }

        itemList.Clear();

        relplayListItemSource.gameObject.SetActive(true);
        // Row pitch: with a template 100 high and distanceBetweenItems 10, rows sit 110 apart, so
        // the third record (j 2) is placed 220 below the template.
        int distanceBetweenRecord = relplayListItemSource.GetComponent<UIWidget>().height + distanceBetweenItems;
        for (int j = 0; j < records.Count; ++j)
        {
            GameObject listItemObject = Instantiate(relplayListItemSource.gameObject) as GameObject;
            listItemObject.transform.parent = relplayListItemSource.transform.parent;
            listItemObject.transform.localPosition = new Vector3
            {
                x = relplayListItemSource.transform.localPosition.x,
                y = relplayListItemSource.transform.localPosition.y - distanceBetweenRecord * j,
                z = relplayListItemSource.transform.localPosition.z
            };
            listItemObject.transform.localScale = Vector3.one;
            var duld = listItemObject.GetComponent<KongfuRobDlgReplayListItemController>();
            duld.SetEnemyLevel(records[j].GetPVPRecordEnemyLevel());
            duld.SetFightResult(records[j].GetPVPRecordFightResult());
            duld.SetTime(records[j].GetPVPRecordFightTime());
            duld.SetEnemyName(records[j].GetPVPRecordEnemyName());
            duld.SetLabelPartInfo(records[j].GetKongfuRobResult(),records[j].GetRobKongfuId(),records[j].GetRobKongfuFragmentIndex());

            duld.recordInstanceId = records[j].GetPVPRecordInstanceId();
            // A record with no sprite entry keeps the icon cloned from the template.
            if (sprites.ContainsKey(records[j].GetPVPRecordInstanceId()))
            {
                duld.SetIcon(sprites[records[j].GetPVPRecordInstanceId()]);
            }
            itemList.Add(duld);
        }

        // Pads the list up to minItemCount with alpha-0 rows that hold no record data; if the
        // records already reach minItemCount, this adds nothing.
        for (int k = records.Count; k < minItemCount; ++k)
        {
            GameObject listItemObject = Instantiate(relplayListItemSource.gameObject) as GameObject;
            listItemObject.transform.parent = relplayListItemSource.transform.parent;
            listItemObject.transform.localPosition = new Vector3
            {
                x = relplayListItemSource.transform.localPosition.x,
                y = relplayListItemSource.transform.localPosition.y - distanceBetweenRecord * k,
                z = relplayListItemSource.transform.localPosition.z
            };
            listItemObject.transform.localScale = Vector3.one;
            listItemObject.GetComponent<UIWidget>().alpha = 0;
            var duld = listItemObject.GetComponent<KongfuRobDlgReplayListItemController>();
            itemList.Add(duld);
        }
        // Hides the template again so it never shows as a row itself.
        relplayListItemSource.gameObject.SetActive(false);
        

    }

    private void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
        {
            eventOnButtonCloseClick();
        }
    }
}
