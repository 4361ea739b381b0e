/*
 * Shows one reward entry with its icon, an optional name label and a fragment marker. SetValid
 * shows or hides the entry and records that choice in IsValid.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// 关卡奖励条目 UI 逻辑
/// </summary>
public class PveInstanceLevelsBonusItemController : UIControllerBase
{
    [AutoBind]
    public UISprite ItemSprite;

    [AutoBind]
    public UILabel NameLabel;

    [AutoBind]
    public UISprite FragmentSprite;
    
    [UnityEngine.HideInInspector]
    public bool IsValid { get; private set; }

    public PveInstanceLevelsBonusItemController() : base()
    {

    }

    public void SetItem(string itemName, SpriteInfo icon, bool isFragment)
    {
        if (icon != null)
        {
            ItemSprite.atlas = icon.atlas;
            ItemSprite.spriteName = icon.spriteName;
        }
        else
        {
            // With no icon the atlas is cleared, so the sprite does not keep showing the icon from
            // the entry's last use.
            ItemSprite.atlas = null;
        }

        // The name label may be missing, and a null name shows as an empty label.
        if (NameLabel != null) NameLabel.text = (itemName == null ? string.Empty : itemName);
        FragmentSprite.gameObject.SetActive(isFragment);
    }

    public override void ClearContext()
    {
    }

    public void SetValid(bool isValid)
    {
        gameObject.SetActive(isValid);
        IsValid = isValid;
    }
}
