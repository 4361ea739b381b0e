/*
 * Builds the vertical column of replay rows for the arena record window. UpdatePVPRecords destroys
 * the rows it built before and clones the hidden template once per record. It stacks the clones
 * downward by the template height plus distanceBetweenItems and fills each one through the row's
 * setters. Then it adds transparent padding rows until minItemCount rows exist. itemList holds
 * every clone, padding included, so the next update and ClearContext reach all of them, and the
 * close button only forwards its click through eventOnButtonCloseClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpArenaRelplayListUIController : UIControllerBase
{
    [AutoBind("ButtonClose")]
    public UIButton buttonClose;

    [AutoBind("RelplayListItemSource")]
    public GameObject relplayListItemSource;

    [HideInInspector]
    public List<PvpArenaRelplayListItemUIController> itemList = new List<PvpArenaRelplayListItemUIController>();

    /// <summary>
    /// Extra vertical gap added to the template's height between consecutive rows.
    /// </summary>
    public int distanceBetweenItems;
    /// <summary>
    /// Lower bound on the number of rows built; when there are fewer records, the rest is filled
    /// with transparent rows.
    /// </summary>
    public int minItemCount;

    [HideInInspector]
    public event Action eventOnButtonCloseClick;

    void Awake()
    {
        UIEventListener.Get(buttonClose.gameObject).onClick += OnButtonCloseClick;
    }

    public override void ClearContext()
    {
        foreach (PvpArenaRelplayListItemUIController item in itemList)
        {
            item.ClearContext();
        }

        eventOnButtonCloseClick = null;
    }

    public void UpdatePVPRecords(List<Quaterex.ProjectM.ClientLogicData.ClientPVPRecordInfo> records, Dictionary<ulong,Quaterex.ProjectM.Core.SpriteInfo> sprites, bool needShowRankChange = true )
    {
        // Unity defers Destroy to the end of the frame, so the old rows still exist while the new
        // ones are built; the list itself is emptied right away.
        foreach (PvpArenaRelplayListItemUIController item in itemList)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }

        itemList.Clear();

        // The template is switched on before cloning so every clone starts active, and switched
        // off again at the end so only the clones are seen.
        relplayListItemSource.SetActive(true);

        // Row stride. With a template height of 100 and distanceBetweenItems of 10, row i sits 110
        // * i below the template, so rows 0, 1 and 2 land at y, y - 110 and y - 220.
        int offf = relplayListItemSource.GetComponent<UIWidget>().height + distanceBetweenItems;
        for (int i = 0; i < records.Count; i ++)
        {
            GameObject itemGo = Instantiate(relplayListItemSource) as GameObject;
            itemGo.transform.parent = relplayListItemSource.transform.parent;
            itemGo.transform.localPosition = new Vector3(
                relplayListItemSource.transform.localPosition.x,
                relplayListItemSource.transform.localPosition.y - offf * i,
                relplayListItemSource.transform.localPosition.z);
            
            // Assigning transform.parent keeps the world transform, which can leave a local scale
            // other than one, so the scale is reset after reparenting.
            itemGo.transform.localScale = Vector3.one;

            PvpArenaRelplayListItemUIController item = itemGo.GetComponent<PvpArenaRelplayListItemUIController>();

            item.SetEnemyLevel(records[i].GetPVPRecordEnemyLevel());
            item.SetFightResult(records[i].GetPVPRecordFightResult());
            item.SetRankChange(records[i].GetPVPRecordRankChange(), needShowRankChange);
            item.SetTime(records[i].GetPVPRecordFightTime());
            item.SetEnemyName(records[i].GetPVPRecordEnemyName());
            item.recordInstanceId = records[i].GetPVPRecordInstanceId();
            
            // A row whose instance id has no entry in sprites keeps whatever icon the template
            // carried.
            if (sprites.ContainsKey(records[i].GetPVPRecordInstanceId()))
            {
                item.SetIcon(sprites[records[i].GetPVPRecordInstanceId()]);
            }

            itemList.Add(item);
        }

        // Padding continues the same index i. With 3 records and minItemCount 5, two transparent
        // rows take slots 3 and 4; when the record count already reaches minItemCount, this loop
        // does nothing.
        for (int i = records.Count; i < minItemCount; i ++)
        {
            GameObject itemGo = Instantiate(relplayListItemSource) as GameObject;
            itemGo.transform.parent = relplayListItemSource.transform.parent;
            itemGo.transform.localPosition = new Vector3(
                relplayListItemSource.transform.localPosition.x,
                relplayListItemSource.transform.localPosition.y - offf * i,
                relplayListItemSource.transform.localPosition.z);

            itemGo.transform.localScale = Vector3.one;

            UIWidget widget = itemGo.GetComponent<UIWidget>();
            // Alpha 0 hides the widget without deactivating it, so the padding row still takes up
            // its slot in the column.
            widget.alpha = 0f;

            PvpArenaRelplayListItemUIController item = itemGo.GetComponent<PvpArenaRelplayListItemUIController>();

            itemList.Add(item);

        }

        relplayListItemSource.SetActive(false);
    }

    void OnButtonCloseClick(GameObject go)
    {
        if (eventOnButtonCloseClick != null)
            eventOnButtonCloseClick();
    }
}
