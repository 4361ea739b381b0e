/*
 * Displays one gift-preview entry: an icon from a SpriteInfo, a count, a name, description text
 * and a fragment marker.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class GiftPreviewItemUIController : UIControllerBase 
{
    [AutoBind]
    public UISprite ItemSprite;
	[AutoBind]
	public UILabel ItemNumberValueLabel;
    [AutoBind]
    public UILabel NameValueLabel;
    [AutoBind]
    public UILabel ItemInfoLabel;
    [AutoBind]
    public UISprite Puzzle;
    /// <summary>
    /// Overwrites every field in one call; spriteInfo must be non-null because its atlas and sprite
    /// name are read directly, and isPuzzle toggles the marker's GameObject.
    /// </summary>
    public void UpdateItemInfo(string itemName,string itemInfo,SpriteInfo spriteInfo,int num,bool isPuzzle = false)
	{
        ItemSprite.atlas = spriteInfo.atlas;
        ItemSprite.spriteName = spriteInfo.spriteName;
		ItemNumberValueLabel.text = num.ToString ();
        ItemInfoLabel.text = itemInfo;
        NameValueLabel.text = itemName;
        Puzzle.gameObject.SetActive(isPuzzle);
	}

    public void SetItemName(string name)
    {
        NameValueLabel.text = name;
    }

}
