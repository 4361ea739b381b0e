/*
 * Holds the display pieces shared by equip and kongfu list rows: star backboard, icon sprite,
 * fragment puzzle marker, category title and name. Derived rows call these setters from their own
 * init or update methods. Each setter changes only the widgets it names, so callers decide the
 * order and which pieces to refresh.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.LogicData;
using Config = Quaterex.ProjectM.Config;

public class EquipKongfuItemListItemUIControllerBase : AnyItemListItemUIControllerBase {
    [AutoBind]
    public GameObject CopperBoard;
    [AutoBind]
    public GameObject GoldBoard;
    [AutoBind]
    public GameObject SilverBoard;

    [AutoBind]
    public UISprite IconSprite;
    [AutoBind]
    public UISprite PuzzleIcon;

    [AutoBind]
    public GameObject ItemTitle;
    [AutoBind]
    public GameObject KongfuTitle;
    [AutoBind]
    public GameObject EquipTitle;

    [AutoBind]
    public UILabel EquipTitleLabel;
    [AutoBind]
    public UILabel KongfuTitleLabel;

    [AutoBind]
    public UILabel NameLabel;

    /// <summary>
    /// Clears the icon's atlas and sprite name so a reused row shows no stale icon. Both shown
    /// subclasses call this first and then drop their event subscribers.
    /// </summary>
    public override void ClearContext() {
        this.IconSprite.atlas = null;
        this.IconSprite.spriteName = null;
    }

    /// <summary>
    /// Hides all three title groups, then shows one by key. Equip and kongfu keys also set the
    /// label text from the string table, looked up by the key and by the same key prefixed with
    /// ST:. Item shows its group without changing any text. An unknown or empty key leaves every
    /// title hidden.
    /// </summary>
    public void SetTitle(string title) {
        if(ItemTitle != null) { ItemTitle.SetActive(false); }
        if(KongfuTitle != null) { KongfuTitle.SetActive(false); }
        if(EquipTitle != null) { EquipTitle.SetActive(false); }

        switch(title) {
            case "Item":
                this.ItemTitle.SetActive(true);
                break;
            case "Weapon":
                this.EquipTitle.SetActive(true);
				Config.ConfStringTable equipTitleStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Weapon", "ST:Weapon");
				EquipTitleLabel.text = equipTitleStringtable.Value;
                break;
            case "Armor":
                this.EquipTitle.SetActive(true);
				Config.ConfStringTable equipArmorTitleStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Armor", "ST:Armor");
				EquipTitleLabel.text = equipArmorTitleStringtable.Value;
                break;
            case "Jewelry":
                this.EquipTitle.SetActive(true);
				Config.ConfStringTable equipJewelryStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Jewelry", "ST:Jewelry");
				EquipTitleLabel.text = equipJewelryStringtable.Value;
                break;

            case "NeiGong":
                this.KongfuTitle.SetActive(true);
				Config.ConfStringTable kongfuNeiGongStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("NeiGong", "ST:NeiGong");
                KongfuTitleLabel.text = kongfuNeiGongStringtable.Value;
                break;
            case "WaiGong":
                this.KongfuTitle.SetActive(true);
				Config.ConfStringTable kongfuWaiGongStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("WaiGong", "ST:WaiGong");
                KongfuTitleLabel.text = kongfuWaiGongStringtable.Value;
                break;
            case "QingGong":
                this.KongfuTitle.SetActive(true);
				Config.ConfStringTable kongfuQingGongStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("QingGong", "ST:QingGong");
                KongfuTitleLabel.text = kongfuQingGongStringtable.Value;
                break;
            case "QiTaGong":
                this.KongfuTitle.SetActive(true);
				Config.ConfStringTable kongfuQiTaGongStringtable = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("QiTaGong", "ST:QiTaGong");
                KongfuTitleLabel.text = kongfuQiTaGongStringtable.Value;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Takes both atlas and sprite name from one SpriteInfo, which callers look up in their sprite
    /// dictionary.
    /// </summary>
    public void SetIconSprite(SpriteInfo sprite) {
        this.IconSprite.atlas = sprite.atlas;
        this.IconSprite.spriteName = sprite.spriteName;
    }

    public void SetIsFragment(bool isFragment) {
        PuzzleIcon.gameObject.SetActive(isFragment);
    }

    /// <summary>
    /// Exactly one board is shown: gold for 4 stars or more, silver for exactly 3, copper for
    /// anything lower, including 0 or negative values.
    /// </summary>
    public void SetBackBoard(int starCount) {
        this.CopperBoard.gameObject.SetActive(false);
        this.SilverBoard.gameObject.SetActive(false);
        this.GoldBoard.gameObject.SetActive(false);
        if(starCount >= 4) {
            this.GoldBoard.gameObject.SetActive(true);
        } else if(starCount == 3) {
            this.SilverBoard.gameObject.SetActive(true);
        } else {
            this.CopperBoard.gameObject.SetActive(true);
        }
    }

    public void SetName(string name) {
        this.NameLabel.text = name;
    }

    /// <summary>
    /// Sets the alpha of a UIWidget on this same object if there is one; otherwise nothing changes.
    /// </summary>
    public void SetAlpha(int value) {
        UIWidget widget = this.GetComponent<UIWidget>();
        if(widget != null) {
            widget.alpha = value;
        }
    }
}
