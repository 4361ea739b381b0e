/*
 * Fills one gift entry of the lack-money dialog with an icon, name, count and a puzzle mark for
 * fragments.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

public class LackMoneyMsgBoxItemController : UIControllerBase
{
    [AutoBind("IconSprite")]
    public UISprite iconSprite;
    [AutoBind("NameLabel")]
    public UILabel nameLabel;
    [AutoBind("NumberValueLabel")]
    public UILabel numberValueLabel;
    [AutoBind("PuzzleSprite")]
    public GameObject puzzleSpriteObj;
    
    private void Awake()
    { 
    }

    /// <summary>
    /// A null SpriteInfo blanks the icon by clearing its atlas; spriteName keeps its old value.
    /// </summary>
    public void SetIcon(SpriteInfo icon)
    {
        if (null != icon)
        {
            this.iconSprite.atlas = icon.atlas;
            this.iconSprite.spriteName = icon.spriteName;
        }
        else
        {
            this.iconSprite.atlas = null;
        }
    }

    public void SetItemName(string name)
    {
        this.nameLabel.text = name;
    }

    public void SetNumberValue(int num)
    {
        this.numberValueLabel.text = num.ToString();
    }

    public void SetIsFragment(bool isFragment)
    {
        this.puzzleSpriteObj.SetActive(isFragment);
    }
}
