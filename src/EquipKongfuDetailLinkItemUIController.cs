/*
 * Fills one link entry with an icon, a link name, a card name and a description, each through its
 * own setter, with no shared state.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;

public class EquipKongfuDetailLinkItemUIController : UIControllerBase
{
    [AutoBind]
    public UISprite LinkCardIcon;
    [AutoBind]
    public UILabel LinkNameLabel;
    [AutoBind]
    public UILabel LinkDescLabel;
    [AutoBind]
    public UILabel LinkCardNameLabel;

    /// <summary>
    /// A null sprite clears the atlas so the previous icon is not left showing; the old spriteName
    /// stays as it was.
    /// </summary>
    public void SetCardIcon(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            LinkCardIcon.atlas = sprite.atlas;
            LinkCardIcon.spriteName = sprite.spriteName;
        }
        else
        {
            LinkCardIcon.atlas = null;
        }
    }
    public void SetName(string name)
    {
        LinkNameLabel.text = name;
    }
    public void SetLinkCardName(string name)
    {
        LinkCardNameLabel.text = name;
    }
    public void SetDesc(string desc)
    {
        LinkDescLabel.text = desc;
    }
}
