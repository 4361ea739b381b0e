/*
 * Shows one story-board line: ShowStory reveals either the left or the right group by Side and
 * sets that group's portrait from the sprite dictionary keyed by IconSpriteInfo, its name label,
 * and the shared line label. Clicking the background raises EventStoryBoardOnClick,
 * ShowStoryBoardUI toggles the whole panel, and ClearContext blanks portraits and texts.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class StoryBoardUIController : UIControllerBase
{
    /// <summary>
    /// Raised on each background click through the listener registered in Awake.
    /// </summary>
    public event Action  EventStoryBoardOnClick;

    [AutoBind ("Root/BodyRoot/LeftGroup")]
    public GameObject leftGroup;

    [AutoBind ("Root/BodyRoot/LeftGroup/LeftNameCard/LabelName")]
    public UILabel labelLeftCharName;

    [AutoBind ("Root/BodyRoot/LeftGroup/Panel/spriteLeftChar")]
    public UISprite spriteLeftChar;

    [AutoBind ("Root/BodyRoot/RightGroup")]
    public GameObject rightGroup;

    [AutoBind("Root/BodyRoot/RightGroup/RightNameCard/LabelName")]
    public UILabel labelRightCharName;

    [AutoBind("Root/BodyRoot/RightGroup/Panel/spriteRightChar")]
    public UISprite spriteRightChar;

    [AutoBind("Root/Footer/LabelLine")]
    public UILabel labelLine;

    [AutoBind("Root/BackGround")]
    public GameObject backGround;

    

    public void ShowStory (ConfStoryBoard _storyBoard, Dictionary<string, SpriteInfo> _spriteInfos)
    {
        // Side true shows the left group and hides the right, false does the reverse, and only the
        // shown side's portrait and name are updated.
        NGUITools.SetActive(leftGroup, _storyBoard.Side);
        NGUITools.SetActive(rightGroup, !_storyBoard.Side);
        if (_storyBoard.Side)
        {
            // An empty key clears the portrait by dropping its atlas; spriteName is left as it
            // was.
            if (string.IsNullOrEmpty(_storyBoard.IconSpriteInfo))
            {
                spriteLeftChar.atlas = null;
            }
            else
            {
                // A key missing from the dictionary throws KeyNotFoundException.
                spriteLeftChar.atlas = _spriteInfos[_storyBoard.IconSpriteInfo].atlas;
                spriteLeftChar.spriteName = _spriteInfos[_storyBoard.IconSpriteInfo].spriteName;
            }
            labelLeftCharName.text = _storyBoard.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(_storyBoard.IconSpriteInfo))
            {
                 spriteRightChar.atlas = null;
            }
            else
            {
                spriteRightChar.atlas = _spriteInfos[_storyBoard.IconSpriteInfo].atlas;
                spriteRightChar.spriteName = _spriteInfos[_storyBoard.IconSpriteInfo].spriteName;
            }
            labelRightCharName.text = _storyBoard.Name;
        }

        labelLine.text = _storyBoard.Line;
    }

    public void ShowStoryBoardUI(bool _show)
    {
        NGUITools.SetActive(this.gameObject, _show);
    }

    public void OnStoryBoardClick(GameObject _obj)
    {
        if (this.EventStoryBoardOnClick != null)
        {
            this.EventStoryBoardOnClick();
        }
    }

    public override void ClearContext ()
    {
        base.ClearContext ();

        // Blanks both portraits, both names and the line after the base cleanup.
        spriteLeftChar.atlas = null;
        spriteRightChar.atlas = null;
        labelLeftCharName.text = string.Empty;
        labelRightCharName.text = string.Empty;
        labelLine.text = string.Empty;
    }

    void Awake()
    {
        // Clicks on the background object are routed to OnStoryBoardClick.
        UIEventListener.Get(this.backGround).onClick += this.OnStoryBoardClick;
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}
}
