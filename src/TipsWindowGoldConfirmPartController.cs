/*
 * Builds a gold-cost confirmation message out of copies of template widgets. Each public Set
 * method shows the templates, clones them, fills the clones with string-table text and numbers,
 * and sorts them into two row lists. It then writes a count line into a third label and queues a
 * layout pass that lines the clones up left to right, centred as a row. The templates are hidden
 * again before returning. Each call starts by destroying the clones from the previous call, so
 * only one message is on screen at a time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Quaterex.ProjectM.LogicData;

public class TipsWindowGoldConfirmPartController : UIControllerBase
{
    [AutoBind("TipsInfo1")]
    public UILabel tipsInfo_1;
    [AutoBind("TipsInfo2")]
    public UILabel tipsInfo_2;
    [AutoBind("TipsInfo3")]
    public UILabel tipsInfo_3;
    [AutoBind("GoldSprite")]
    public UISprite goldSprite;
    [AutoBind("ContainerWidget")]
    public UIWidget containWidget;


    /// <summary>
    /// Clones placed on the first row. Every Set call destroys them and refills the list, so it
    /// only holds the widgets from the latest call.
    /// </summary>
    private List<UIWidget> widgetGroup_1 = new List<UIWidget>();
    /// <summary>
    /// Clones placed on the second row. The two supply methods leave it empty.
    /// </summary>
    private List<UIWidget> widgetGroup_2 = new List<UIWidget>();


    private void Awake()
    {

    }

    public void SetTipsInfoForPveLevelsRefresh(int goldCost, int releaseRefreshCount)
    {
        // The templates are switched on before cloning so the copies are created active. They are
        // switched off at the end so only the copies stay visible.
        tipsInfo_1.gameObject.SetActive(true);
        tipsInfo_2.gameObject.SetActive(true);
        goldSprite.gameObject.SetActive(true);

        // Must run before any cloning. If it did not, each repeated call would add another set of
        // widgets on top of the old ones.
        ClearWidgetGroup();
        // The first template is cloned twice: once for the table sentence and once for the gold
        // amount shown as a number.
        UILabel label_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_1_1 = CopyTipsInfoLabel(tipsInfo_1);
        UISprite sprite = CopyTipsInfoSprite(goldSprite);
        UILabel label_2 = CopyTipsInfoLabel(tipsInfo_2);

        label_1.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForFightInfoRefresh_1").Value;
        label_1_1.text = goldCost.ToString();
        sprite.gameObject.SetActive(true);
        label_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForFightInfoRefresh_2").Value;

        widgetGroup_1.Add(label_1);
        widgetGroup_1.Add(label_1_1);
        widgetGroup_1.Add(sprite);

        widgetGroup_2.Add(label_2);

        // The count goes straight into the third template. That label is never cloned and is not
        // moved by the layout pass.
        SetReleaseRefreshCount(releaseRefreshCount);

        // Only the copies are moved, so switching the templates off below does not affect the
        // queued layout.
        AlignTipsInfpParts();

        tipsInfo_1.gameObject.SetActive(false);
        tipsInfo_2.gameObject.SetActive(false);
        goldSprite.gameObject.SetActive(false);
    }

    public void SetTipsInfoForStrenghSupply(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        tipsInfo_1.gameObject.SetActive(true);
        tipsInfo_2.gameObject.SetActive(true);
        goldSprite.gameObject.SetActive(true);

        ClearWidgetGroup();
        UILabel label_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_1_1 = CopyTipsInfoLabel(tipsInfo_1);
        UISprite sprite = CopyTipsInfoSprite(goldSprite);
        // Unlike the refresh methods, the second sentence is also cloned from the first template
        // and added to the first row. All six parts therefore sit on one line.
        UILabel label_2 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_2_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_2_2 = CopyTipsInfoLabel(tipsInfo_1);

        label_1.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_1").Value;
        label_1_1.text = goldCost.ToString();
        sprite.gameObject.SetActive(true);
        label_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_2").Value;
        label_2_1.text = supplyValue.ToString();
        label_2_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_3").Value;

        widgetGroup_1.Add(label_1);
        widgetGroup_1.Add(label_1_1);
        widgetGroup_1.Add(sprite);
        widgetGroup_1.Add(label_2);
        widgetGroup_1.Add(label_2_1);
        widgetGroup_1.Add(label_2_2);


        SetReleaseSupplyCount(releaseSupplyCount);

        AlignTipsInfpParts();

        tipsInfo_1.gameObject.SetActive(false);
        tipsInfo_2.gameObject.SetActive(false);
        goldSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same build as the strength supply. Only the closing table key differs.
    /// </summary>
    public void SetTipsInfoForEnergySupply(int goldCost, int supplyValue, int releaseSupplyCount)
    {
        tipsInfo_1.gameObject.SetActive(true);
        tipsInfo_2.gameObject.SetActive(true);
        goldSprite.gameObject.SetActive(true);

        ClearWidgetGroup();
        UILabel label_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_1_1 = CopyTipsInfoLabel(tipsInfo_1);
        UISprite sprite = CopyTipsInfoSprite(goldSprite);
        UILabel label_2 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_2_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_2_2 = CopyTipsInfoLabel(tipsInfo_1);

        label_1.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_1").Value;
        label_1_1.text = goldCost.ToString();
        sprite.gameObject.SetActive(true);
        label_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_2").Value;
        label_2_1.text = supplyValue.ToString();
        label_2_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForStrenghEnergyRefresh_4").Value;

        widgetGroup_1.Add(label_1);
        widgetGroup_1.Add(label_1_1);
        widgetGroup_1.Add(sprite);
        widgetGroup_1.Add(label_2);
        widgetGroup_1.Add(label_2_1);
        widgetGroup_1.Add(label_2_2);

        SetReleaseSupplyCount(releaseSupplyCount);

        AlignTipsInfpParts();

        tipsInfo_1.gameObject.SetActive(false);
        tipsInfo_2.gameObject.SetActive(false);
        goldSprite.gameObject.SetActive(false);
    }


    /// <summary>
    /// Same build as the PvE refresh, except for the table key of the second-row sentence.
    /// </summary>
    public void SetTipsInfoForPvpCountRefresh(int goldCost, int releaseRefreshCount)
    {
        tipsInfo_1.gameObject.SetActive(true);
        tipsInfo_2.gameObject.SetActive(true);
        goldSprite.gameObject.SetActive(true);

        ClearWidgetGroup();

        UILabel label_1 = CopyTipsInfoLabel(tipsInfo_1);
        UILabel label_1_1 = CopyTipsInfoLabel(tipsInfo_1);
        UISprite sprite = CopyTipsInfoSprite(goldSprite);
        UILabel label_2 = CopyTipsInfoLabel(tipsInfo_2);

        label_1.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForFightInfoRefresh_1").Value;
        label_1_1.text = goldCost.ToString();
        sprite.gameObject.SetActive(true);
        label_2.text = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForFightInfoRefresh_3").Value;

        widgetGroup_1.Add(label_1);
        widgetGroup_1.Add(label_1_1);
        widgetGroup_1.Add(sprite);

        widgetGroup_2.Add(label_2);

        SetReleaseRefreshCount(releaseRefreshCount);

        AlignTipsInfpParts();

        tipsInfo_1.gameObject.SetActive(false);
        tipsInfo_2.gameObject.SetActive(false);
        goldSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity defers the real destruction to the end of the frame and leaves the C# references in
    /// place. The lists are therefore cleared separately so the next call starts empty.
    /// </summary>
    private void ClearWidgetGroup()
    {
        foreach (UIWidget widget in widgetGroup_1)
        {
            UnityEngine.Object.Destroy(widget.gameObject);
        }

        foreach (UIWidget widget in widgetGroup_2)
        {
            UnityEngine.Object.Destroy(widget.gameObject);
        }

        widgetGroup_1.Clear();
        widgetGroup_2.Clear();
    }

    private UILabel CopyTipsInfoLabel(UILabel label)
    {
        // The copy is placed under the template's parent at the template's local position, so it
        // starts where the template sits. Its scale is forced to one rather than copied.
        GameObject instanceGameObj = UnityEngine.Object.Instantiate(label.gameObject) as GameObject;
        instanceGameObj.transform.parent = label.gameObject.transform.parent;
        instanceGameObj.transform.localPosition = label.gameObject.transform.localPosition;
        instanceGameObj.transform.localScale = UnityEngine.Vector3.one;
        return instanceGameObj.GetComponent<UILabel>();
    }

    private UISprite CopyTipsInfoSprite(UISprite sprite)
    {
        // Same cloning steps as CopyTipsInfoLabel, but returns the sprite component.
        GameObject instanceGameObj = UnityEngine.Object.Instantiate(sprite.gameObject) as GameObject;
        instanceGameObj.transform.parent = sprite.gameObject.transform.parent;
        instanceGameObj.transform.localPosition = sprite.gameObject.transform.localPosition;
        instanceGameObj.transform.localScale = UnityEngine.Vector3.one;
        return instanceGameObj.GetComponent<UISprite>();
    }


    private void SetReleaseRefreshCount(int releaseRefreshCount)
    {

        // The table string is used as a format, and its first placeholder receives the count.
        // SetReleaseSupplyCount differs only in the table key.
        tipsInfo_3.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_2").Value, releaseRefreshCount.ToString());
    }

    private void SetReleaseSupplyCount(int releaseSupplyCount)
    {
        tipsInfo_3.text = string.Format(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("TipsForReleaseRefreshCount_1").Value, releaseSupplyCount.ToString());
    }

    private void AlignTipsInfpParts()
    {
        // The layout runs inside a callback passed to ExcuteNextUpdate. Widths are read when the
        // callback runs, not when the Set method returns.
        ExcuteNextUpdate(() =>
            {
                int totalWidth = 0;
                foreach (UIWidget widget in widgetGroup_1)
                {
                    totalWidth += widget.width;
                }

                // Example: row widths 100, 40 and 20 give a total of 160 and a start of -80.
                // Centres land at -30, 40 and 70. Integer division truncates toward zero, so a
                // total of 161 also starts at -80.
                int startPos_x = -totalWidth / 2;
                // The second row starts at the first row's left edge. It is left-aligned under row
                // one rather than centred on its own width.
                int startPos_x_for_Part2 = startPos_x;
                foreach (UIWidget widget in widgetGroup_1)
                {
                    // x is the widget's midpoint, so half its width is added to the running left
                    // edge. Row one takes the first template's y, and z becomes 0.
                    widget.gameObject.transform.localPosition = new Vector3() { x = startPos_x + widget.width / 2, y = tipsInfo_1.gameObject.transform.localPosition.y };
                    startPos_x += widget.width;
                }

                foreach (UIWidget widget in widgetGroup_2)
                {
                    // Row two takes the second template's y.
                    widget.gameObject.transform.localPosition = new Vector3() { x = startPos_x_for_Part2 + widget.width / 2, y = tipsInfo_2.gameObject.transform.localPosition.y };
                    startPos_x_for_Part2 += widget.width;
                }
            }, 1);
    }
}
