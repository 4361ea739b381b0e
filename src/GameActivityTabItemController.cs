/*
 * One tab item. IsSelected stores the flag and shows or hides the selected background, TabText
 * reads and writes the label, and ShowNewEventTag toggles the new-event badge.
 */
using UnityEngine;

public class GameActivityTabItemController : MonoBehaviour
{
    //TabTitle
    [AutoBind("Label")]
    public UILabel labelTabTitle;

    [AutoBind("SelectedBG")]
    public UISprite selectedBG;

    [AutoBind("NewEventTag")]
    public GameObject newEventTag;

    /// <summary>
    /// The background is synchronised only when the IsSelected setter runs, not from this initial
    /// value.
    /// </summary>
    private bool mIsSelected = false;

    public void ShowNewEventTag(bool show)
    {
        NGUITools.SetActive(this.newEventTag, show);

        if (show)
        {
            // The badge must carry a TweenScale. It is reset and re-enabled so the scale animation
            // replays from its start each time the badge is shown.
            TweenScale _tweenScaler = this.newEventTag.GetComponent<TweenScale>();
            _tweenScaler.ResetToBeginning();
            _tweenScaler.enabled = true;
        }
    }

    public bool IsSelected
    {
        set
        {
            this.mIsSelected = value;
            NGUITools.SetActive(selectedBG.gameObject, this.mIsSelected);
        }

        get
        {
            return this.mIsSelected;
        }
    }

    public string TabText
    {
        set
        {
            this.labelTabTitle.text = value;
        }
        get
        {
            return this.labelTabTitle.text;
        }
    }
}
