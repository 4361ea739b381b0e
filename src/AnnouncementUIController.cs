/*
 * Controls the announcement panel: a content label with its own scroll view, a left-hand
 * scrollable grid of entries, and an advertisement overlay. Awake routes clicks on the confirm
 * button, the advertisement background and the close button to three handlers. Each handler raises
 * a matching parameterless event when it has subscribers. The two reset methods queue scroll view
 * repositioning through ExcuteNextUpdate.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

public class AnnouncementUIController : UIControllerBase {

    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public UILabel RightTitleLabel;

    [AutoBind]
    public UILabel ContentLabel;

    [AutoBind]
    public GameObject SelectRootPrefab;

    [AutoBind]
    public UIGrid ScrollViewRoot;

    [AutoBind]
    public GameObject AdvertisementRoot;

    [AutoBind]
    public GameObject AdvertisementBG;

    [AutoBind]
    public GameObject CloseButton;

    public event Action EventOnConfirmButtonClik;

    public event Action EventOnAdvertisementClick;

    public event Action EventOnCloseAdvertisementClick;

    void Awake () {

        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
        UIEventListener.Get(AdvertisementBG).onClick += OnAdvertisementClick;
        UIEventListener.Get(CloseButton).onClick += OnCloseButtonClick;
    }

    public void SetAnnouncementContent(string str)
    {
        ContentLabel.text = str;
    }

    public void SetRightTitleLabel(string str)
    {
        RightTitleLabel.text = str;
    }

    public void ResetRightUIScrollView()
    {
        // The content label's scroll view is looked up on its parent, so the label must sit
        // directly under the UIScrollView object.
        UIScrollView scrollView = ContentLabel.transform.parent.GetComponent<UIScrollView>();

        ExcuteNextUpdate(()=>
            {
                scrollView.ResetPosition();     //将scrollView左上角置顶
                scrollView.UpdateScrollbars();  //将scrollView拽回范围内
            },1);
    }

    internal void RepostionAndBarLeftView()
    {
        UIGrid grid = ScrollViewRoot.GetComponent<UIGrid>();

        UIScrollView leftUIScrolView = ScrollViewRoot.GetComponent<UIScrollView>();

        if (grid != null)
        {
            // repositionNow asks the grid to lay out its children again; the scroll reset is
            // handed to ExcuteNextUpdate rather than run here.
            grid.repositionNow = true;
        }

        ExcuteNextUpdate(() =>
            {
                leftUIScrolView.ResetPosition();     //将scrollView左上角置顶
                leftUIScrolView.UpdateScrollbars();  //将scrollView拽回范围内
            }, 1);
    }

    public override void ClearContext()
    {
        // Only confirm subscribers are dropped; advertisement and close subscribers stay attached.
        EventOnConfirmButtonClik = null;
    }

    public void ShowAdvertisement(bool _show = false)
    {
        // Called with no argument it hides the advertisement; NGUITools.SetActive switches the
        // whole AdvertisementRoot hierarchy.
        NGUITools.SetActive(AdvertisementRoot, _show);
    }

    public void OnConfirmButtonClick(GameObject go)
    {
        if(EventOnConfirmButtonClik != null)
        {
            EventOnConfirmButtonClik();
        }
    }

    public void OnAdvertisementClick(GameObject go)
    {
        if (EventOnAdvertisementClick != null)
        {
            EventOnAdvertisementClick();
        }
    }

    public void OnCloseButtonClick(GameObject go)
    {
        if (EventOnCloseAdvertisementClick != null)
        {
            EventOnCloseAdvertisementClick();
        }
    }
}
