/*
 * Represents one entry in an announcement list. It holds the announcement data it was given,
 * switches between selected and unselected backgrounds, and when its button is clicked raises
 * EventOnSelectButtonClik with that stored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;

public class AnnouncementItemUIController : UIControllerBase {

    LoginAnnouncementAck.ProLoginAnnouncementInfo proLoginAnnouncementInfo;

    [AutoBind]
    public GameObject SelectBgRoot;
    
    [AutoBind]
    public GameObject UnSelectBgRoot;

    [AutoBind]
    public UISprite TagSprite;

    [AutoBind]
    public UILabel TitleLabel;

    [AutoBind]
    public UIButton SelectButton;

    static Dictionary<string, int> bon;

    public event Action<LoginAnnouncementAck.ProLoginAnnouncementInfo> EventOnSelectButtonClik;

    void Awake () {

        UIEventListener.Get(SelectButton.gameObject).onClick += OnSelectButtonClick;
    }
	
    public void UpdateMode(string mode)
    {
        // Both backgrounds are hidden first, so a mode other than "Select" or "UnSelect" leaves
        // neither shown.
        SelectBgRoot.SetActive(false);
        UnSelectBgRoot.SetActive(false);

        switch (mode)
        {
            case "Select":
                SelectBgRoot.SetActive(true);
                break;
            case "UnSelect":
                UnSelectBgRoot.SetActive(true);
                break;
        }
    }

    public void SetTitleLabel(string str)
    {
        TitleLabel.text = str;
    }


    public void SetTagActive(bool isActive)
    {
        TagSprite.gameObject.SetActive(isActive);
    }

    public void SetAnnouncementData(LoginAnnouncementAck.ProLoginAnnouncementInfo data)
    {
        // Kept only to be handed to click subscribers; until this is called they receive null.
        proLoginAnnouncementInfo = data;
    }

    public void ClearContext()
    {
        // Drops all click subscribers; the stored announcement data is kept.
        EventOnSelectButtonClik = null;
    }

    public void OnSelectButtonClick(GameObject go)
    {
       if(EventOnSelectButtonClik != null)
       {
           EventOnSelectButtonClik(proLoginAnnouncementInfo);           
       }
    }
}
