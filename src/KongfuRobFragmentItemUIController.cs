/*
 * Holds one selectable kongfu fragment entry: its name label, kongfu sprite and a highlight for
 * the selected state. It only stores fragmentInfo and fragmentIndex for callers to read back, and
 * reports its width from the background sprite.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;

public class KongfuRobFragmentItemUIController : UIControllerBase
{
    [AutoBind("KongfuNameLabel")]
    public UILabel kongfuNameLabel;

    [AutoBind("KongfuSprite")]
    public UISprite kongfuSprite;

    [AutoBind("Select")]
    public UISprite selectSprite;

    [AutoBind("BG")]
    public UISprite backgroundSprite;
    
    [HideInInspector]
    public ClientKongfuFragmentInfo fragmentInfo;

    [HideInInspector]
    public int fragmentIndex;


    private void Awake()
    {
    }

    public override void ClearContext()
    {
        
    }

    public void SetFragmentInfo(ClientKongfuFragmentInfo info)
    {
        fragmentInfo = info;
    }

    public void SetFragmentIndex(int index)
    {
        fragmentIndex = index;
    }

    public void SetKongfuName(string name)
    {        
        kongfuNameLabel.text = name;
    }

    /// <summary>
    /// A null sprite clears the atlas rather than keeping the previous picture.
    /// </summary>
    public void SetKongfuSprite(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            kongfuSprite.atlas = sprite.atlas;
            kongfuSprite.spriteName = sprite.spriteName;
        }
        else
        {
            kongfuSprite.atlas = null;
        }
    }

    public void SetSelectedState(bool isSelected)
    {
        selectSprite.gameObject.SetActive(isSelected);       
    }

    /// <summary>
    /// Width of the background sprite, used as the item's width.
    /// </summary>
    public int GetItemWidth()
    {
        return backgroundSprite.width;
    }
}
