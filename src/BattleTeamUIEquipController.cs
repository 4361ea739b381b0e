/*
 * Shows one equipment slot: either an empty background, or the item's sprite, name and enhance
 * level, plus a Yuan marker driven by a card-link flag. The owning screen fills it with SetEquip
 * and subscribes to its two click events. Each event passes this slot back, so the listener can
 * read EquipType and EquipInfo. ClearContext only drops those subscribers and leaves the displayed
 * data in place.
 */
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

public class BattleTeamUIEquipController : UIControllerBase
{
    /// <summary>
    /// Holds the data last given to SetEquipDataInfo; it is null for an empty slot.
    /// </summary>
    [UnityEngine.HideInInspector]
    public ClientEquipInfo EquipInfo { get; private set; }
    [UnityEngine.HideInInspector]
    public EquipSubType EquipType { get; private set; }

    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIEquipController> EventOnEquipmentSpriteClick;
    [UnityEngine.HideInInspector]
    public event System.Action<BattleTeamUIEquipController> EventOnBackGroundClick;

    [AutoBind]
    public UISprite BackGround;
    [AutoBind]
    public UISprite EquipmentSprite;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel LevelValueLabel;
    [AutoBind]
    public UISprite Yuan;
    [AutoBind]
    public UISprite Add;
    private void Awake()
    {
        // Clicks are wired before OnAwake runs, so a subclass override can rely on them.
        UIEventListener.Get(this.BackGround.gameObject).onClick += OnBackGroundClick;
        UIEventListener.Get(this.EquipmentSprite.gameObject).onClick += OnEquipmentSpriteClick;
        this.OnAwake();
    }

    protected virtual void OnAwake()
    {

    }

    public override void ClearContext()
    {
        this.EventOnBackGroundClick = null;
        this.EventOnEquipmentSpriteClick = null;
    }

    public void SetEquipDataInfo(EquipSubType equipType, ClientEquipInfo equipInfo)
    {
        this.EquipType = equipType;
        this.EquipInfo = equipInfo;
    }

    public void SetEquip(EquipSubType equipType, ClientEquipInfo equipInfo, SpriteInfo sprite, bool isCardLinkActive, bool showTips = false)
    {
        this.SetEquipDataInfo(equipType, equipInfo);

        // Add is optional and is hidden first. It reappears only for an empty slot when showTips
        // is true.
        if (this.Add != null)
        {
            this.Add.gameObject.SetActive(false);
        }
        // sprite is read only when equipInfo is not null. For example, a null item with showTips
        // shows the background and the Add sprite with blank labels, while an item at enhance
        // level 5 shows "LV.5".
        if (equipInfo == null)
        {
            this.BackGround.gameObject.SetActive(true);
            this.EquipmentSprite.gameObject.SetActive(false);
            this.EquipmentSprite.atlas = null;
            this.NameLabel.text = string.Empty;
            this.LevelValueLabel.text = string.Empty;

            if (showTips && this.Add != null)
            {
                this.Add.gameObject.SetActive(true);
            }
        }
        else
        {
            this.BackGround.gameObject.SetActive(false);
            this.EquipmentSprite.gameObject.SetActive(true);
            this.EquipmentSprite.atlas = sprite.atlas;
            this.EquipmentSprite.spriteName = sprite.spriteName;
            this.NameLabel.text = EquipInfo.ConfEquipInfo.Name;
            this.LevelValueLabel.text = string.Format("LV.{0}", EquipInfo.EnhanceLevel);
        }
       
        // Yuan follows isCardLinkActive whether or not the slot is empty.
        this.Yuan.gameObject.SetActive(isCardLinkActive);
    }

    /// <summary>
    /// Both click handlers pass this slot, not the clicked GameObject, to their subscribers.
    /// </summary>
    private void OnEquipmentSpriteClick(UnityEngine.GameObject go)
    {
        if (this.EventOnEquipmentSpriteClick != null)
        {
            this.EventOnEquipmentSpriteClick(this);
        }
    }

    private void OnBackGroundClick(UnityEngine.GameObject go)
    {
        if (this.EventOnBackGroundClick != null)
        {
            this.EventOnBackGroundClick(this);
        }
    }

}
