/*
 * Lays out one line of a replay row: kongfu name, fragment part text and a description label,
 * placed right to left starting from the part label.
 */
using Quaterex.ProjectM.Core;
using UnityEngine;

public class KongfuRobDlgReplayListItemLabelPartController : UIControllerBase
{
    [AutoBind("KongfuNameLabel")]
    public UILabel kongfuNameLabel;

    [AutoBind("KongfuNumberValueLabel")]
    public UILabel kongfuNumberValueLabel;

    [AutoBind("DiscriptionLabel")]
    public UILabel discriptionLabel;

    private void Awake()
    {
    }

    public void SetupLabelPartInfo(string kongfuName,string kongfuIndexInfo)
    {
        gameObject.SetActive(true);        
        
        kongfuNameLabel.text = kongfuName;
        kongfuNumberValueLabel.text = kongfuIndexInfo;

        // Positions are set one update later, using the widths the labels have at that point. With
        // the part label at x 100 and width 40, a name 60 wide goes to x 50, and a description 80
        // wide goes to x -20.
        ExcuteNextUpdate(() =>
        {
            kongfuNameLabel.transform.localPosition = new Vector3
            {
                x = kongfuNumberValueLabel.transform.localPosition.x - kongfuNumberValueLabel.width / 2 - kongfuNameLabel.width / 2,
                y = kongfuNumberValueLabel.transform.localPosition.y
            };
            discriptionLabel.transform.localPosition = new Vector3
            {
                x = kongfuNameLabel.transform.localPosition.x - kongfuNameLabel.width / 2 - discriptionLabel.width / 2,
                y = kongfuNameLabel.transform.localPosition.y
            };
        }, 1ul);
    }

    public void unloadLabelPart()
    {
        gameObject.SetActive(false);
    }
}
