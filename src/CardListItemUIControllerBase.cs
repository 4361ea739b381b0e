/*
 * Holds the widgets shared by every card list entry, namely the picture, the three star back
 * boards and the name, with helpers that set them. ClearContext empties the picture and restores
 * full opacity.
 */
using UnityEngine;

using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

public class CardListItemUIControllerBase : AnyItemListItemUIControllerBase
{
    [AutoBind]
    public UISprite CardPictureSprite;

    [AutoBind]
    public UISprite CopperBackBoard;

    [AutoBind]
    public UISprite GoldenBackBoard;

    [AutoBind]
    public UISprite SilverBackBoard;

    [AutoBind]
    public UILabel NameLabel;

	public override void ClearContext()
	{
	    CardPictureSprite.atlas = null;
	    CardPictureSprite.spriteName = null;

		SetAlpha(1);
	}

	public void SetCardSprite(SpriteInfo sprite)
	{
        CardPictureSprite.atlas = sprite.atlas;
        CardPictureSprite.spriteName = sprite.spriteName;
	}

	/// <summary>
	/// Four or more stars show gold and exactly three show silver. Anything lower, including zero
	/// or a negative value, shows copper, so exactly one board is ever visible.
	/// </summary>
	public void SetBackBoard(int starCount)
	{
	    CopperBackBoard.gameObject.SetActive(false);
	    SilverBackBoard.gameObject.SetActive(false);
	    GoldenBackBoard.gameObject.SetActive(false);

	    if (starCount >= 4)
	    {
	        GoldenBackBoard.gameObject.SetActive(true);
	    }
        else if (starCount == 3)
        {
	        SilverBackBoard.gameObject.SetActive(true);
        }
	    else
	    {
	        CopperBackBoard.gameObject.SetActive(true);
	    }
	}

	public void SetName(string name)
	{
	    NameLabel.text = name;
	}

	public void SetAlpha(int value)
	{
		var widget = this.GetComponent<UIWidget>();
		if (widget != null) widget.alpha = value;
	}
}
