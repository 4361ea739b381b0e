/*
 * Drives the mall's gacha panel. Each of the three Set…GachaUI methods takes the number of free
 * draws left and a config entry; the super-rare one also takes an item count. From these it
 * chooses which cost block (free, gold or item) is visible, updates the free-draw counter and
 * free-time block, and pulses the new-event tag. The Active* helpers do nothing when their target
 * is unbound, so one call sequence works on layouts that lack a block. SetGachaTime writes the
 * countdown into both time labels, and SetSuperRareGachaUI decides which of their containers is
 * visible.
 */
using Quaterex.ProjectM.Config;
using UnityEngine;

public class MallGachaRootUIController: UIControllerBase
{
    [AutoBind]
    public UIButton GachaButton;

    [AutoBind]
    public UILabel TimeValueLabel;

    [AutoBind]
    public UILabel SuperTimeValueLabel;

    [AutoBind]
    public UILabel FreeGachaTimesLabel;

    [AutoBind]
    public UILabel OwnItemValueLabel;

    [AutoBind]
    public UILabel NeedGold;

    [AutoBind]
    public GameObject ItemGacha;

    [AutoBind]
    public GameObject GoldGacha;

    [AutoBind]
    public GameObject FreeGacha;

    [AutoBind]
    public GameObject CommonFreeTime;

    [AutoBind]
    public GameObject newEventTag;
    void Awake()
    {
    }

    public override void ClearContext()
    {
    }

    /// <summary>
    /// Common tier has no price block, so only the counter, the free-time block and the tag change
    /// here.
    /// </summary>
    public void SetCommonGachaUI(int freeGachaTimes, System.DateTime dateTime, ConfGachaInfo gaChaInfo)
    {
        SetFreeGachaTimesLabel(freeGachaTimes, gaChaInfo.FreeDrawMax);
        // With FreeDrawMax 5, a count of 5 hides the free-time block, while 3 keeps it shown.
        if (freeGachaTimes >= gaChaInfo.FreeDrawMax)
        {
            ActiveCommonFreeTime(false);
        }
        else
        {
            ActiveCommonFreeTime(true);
        }

        // The tag appears while at least one free draw remains. Resetting the TweenScale to its
        // beginning and enabling it replays the scale animation on every refresh instead of
        // leaving it at its end state. newEventTag must carry a TweenScale, because the result is
        // not null-checked.
        NGUITools.SetActive(newEventTag, freeGachaTimes>0);
        if (freeGachaTimes > 0)
        {
            TweenScale TS = newEventTag.GetComponent<TweenScale>();
            TS.ResetToBeginning();
            TS.enabled = true;
        }
    }

    /// <summary>
    /// Rare tier: a free draw, when one is available, replaces the gold price block; otherwise the
    /// config's NeedGold is shown.
    /// </summary>
    public void SetRareGachaUI(int freeGachaTimes, System.DateTime dateTime, ConfGachaInfo gaChaInfo)
    {
        NGUITools.SetActive(newEventTag, freeGachaTimes > 0);
        if (freeGachaTimes > 0)
        {
            ActiveFreeGacha(true);
            ActiveGoldGacha(false);
            SetFreeGachaTimesLabel(freeGachaTimes, gaChaInfo.FreeDrawMax);
            TweenScale TS = newEventTag.GetComponent<TweenScale>();
            TS.ResetToBeginning();
            TS.enabled = true;
        }else
        {
            ActiveFreeGacha(false);
            ActiveGoldGacha(true);
            SetGold(gaChaInfo.NeedGold);
        }

        // Runs after the branch, so the free-time block follows the same rule in both cases.
        if (freeGachaTimes >= gaChaInfo.FreeDrawMax)
        {
            ActiveCommonFreeTime(false);
        }
        else
        {
            ActiveCommonFreeTime(true);
        }

    }
    /// <summary>
    /// Super-rare tier picks one cost block in priority order: free draw first, then item when
    /// needItemNum &gt; 0, then gold. Only the item path swaps the visible countdown container to
    /// the super-time label's parent.
    /// </summary>
    public void SetSuperRareGachaUI(int freeGachaTimes, System.DateTime dateTime, ConfGachaInfo gaChaInfo, uint needItemNum)
    {
        NGUITools.SetActive(newEventTag, freeGachaTimes > 0);
        if (freeGachaTimes > 0)
        {
            ActiveFreeGacha(true);
            ActiveItemGacha(false);
            ActiveGoldGacha(false);
            ActiveCommonFreeTime(freeGachaTimes < gaChaInfo.FreeDrawMax);
            SetFreeGachaTimesLabel(freeGachaTimes, gaChaInfo.FreeDrawMax);
            SuperTimeValueLabel.transform.parent.gameObject.SetActive(false);
            TimeValueLabel.transform.parent.gameObject.SetActive(true);
            TweenScale TS = newEventTag.GetComponent<TweenScale>();
            TS.ResetToBeginning();
            TS.enabled = true;
        }else
        {
            if(needItemNum > 0)
            {
                ActiveFreeGacha(false);
                ActiveGoldGacha(false);
                ActiveItemGacha(true);
                SuperTimeValueLabel.transform.parent.gameObject.SetActive(true);
                TimeValueLabel.transform.parent.gameObject.SetActive(false);
                // The label shows needItemNum exactly as passed in.
                OwnItemValueLabel.text = needItemNum.ToString();
            }
            else
            {
                ActiveFreeGacha(false);
                ActiveItemGacha(false);
                ActiveGoldGacha(true);
                SuperTimeValueLabel.transform.parent.gameObject.SetActive(false);
                TimeValueLabel.transform.parent.gameObject.SetActive(true);
                SetGold(gaChaInfo.NeedGold);
            }

        }

        if (freeGachaTimes >= gaChaInfo.FreeDrawMax)
        {
            ActiveCommonFreeTime(false);
        }
        else
        {
            ActiveCommonFreeTime(true);
        }

    }

    /// <summary>
    /// Both labels get the same text because which container is visible depends on the branch taken
    /// in SetSuperRareGachaUI; the null checks let a layout bind only one label.
    /// </summary>
    public void SetGachaTime(string str)
    {
        if (TimeValueLabel != null)
        {
            TimeValueLabel.text = str;
        }
        if (SuperTimeValueLabel != null)
        {
            SuperTimeValueLabel.text = str;
        }
    }

    public void SetFreeGachaTimesLabel(int freeTimes, int freeTimesMax)
    {
        if (TimeValueLabel != null)
        {
            // For example, 2 and 5 render as "2/5".
            FreeGachaTimesLabel.text = string.Format("{0}/{1}", freeTimes, freeTimesMax);
        }
    }

    public void SetGold(int num)
    {
        NeedGold.text = num.ToString();
    }

    /// <summary>
    /// Each Active* helper returns early on an unbound object, so the Set…GachaUI methods can call
    /// them unconditionally.
    /// </summary>
    public void ActiveItemGacha(bool isActive)
    {
        if (ItemGacha == null)
        {
            return;
        }
        ItemGacha.SetActive(isActive);
    }

    public void ActiveGoldGacha(bool isActive)
    {
        if (GoldGacha == null)
        {
            return;
        }
        GoldGacha.SetActive(isActive);
    }

    public void ActiveFreeGacha(bool isActive)
    {
        if (FreeGacha == null)
        {
            return;
        }
        FreeGacha.SetActive(isActive);
    }

    public void ActiveCommonFreeTime(bool isActive)
    {
        if (CommonFreeTime == null)
        {
            return;
        }
        CommonFreeTime.SetActive(isActive);
    }

    /// <summary>
    /// Toggles the label's parent, the same container level that SetSuperRareGachaUI switches. A
    /// missing label is logged instead of throwing.
    /// </summary>
    public void ActiveTime(bool isActive, UILabel label)
    {
        if (label != null)
        {
            label.transform.parent.gameObject.SetActive(isActive);
        }else
        {
            Debug.LogError("Not Find the TimeLabel");
        }
    }
}
