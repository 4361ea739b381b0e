/*
 * A draggable card icon in the battle team formation screen, kept as a child of a slot. On release
 * it finds the destination slot: either the drop target, or the slot of another icon it was
 * dropped onto. The move is refused if there is no slot, the slot is locked, or an empty main slot
 * would exceed the fighting-card limit. Accepted moves go to the base drag handler. When another
 * icon was hit, that icon moves to this icon's old slot, swapping the two.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

public class BattleTeamFormationIconController : UIDragDropItem
{
    [AutoBind]
    public UISprite CardIcon;
    /// <summary>
    /// cardinstance ID
    /// </summary>
    public ulong CardInstanceId { get; private set; }
    public BattleTeamFormationUIController ParentCtrl { get; set; }


    protected void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            NGUITools.BringForward(gameObject);
        }
    }
    protected override void OnDragDropRelease(GameObject go)
    {
        // The original slot, kept so a displaced icon can be moved into it.
        var transTemp = this.transform.parent;//drag的起始点

        var destSlotCtrl = go == null ? null : go.GetComponent<BattleTeamFormationSlotController>();//拖过去的目的地

        BattleTeamFormationIconController iconCtrl = null;
        var iconCtrlComponents = (go == null) ? new BattleTeamFormationIconController[] { } : go.GetComponentsInChildren<BattleTeamFormationIconController>();
        // GetComponentsInChildren includes go itself. Finding this icon means it was dropped on
        // its own slot, which is not a swap.
        if (iconCtrlComponents.Length != 0 && iconCtrlComponents[0] != this)
        {
            iconCtrl = iconCtrlComponents[0];
            destSlotCtrl = iconCtrl.GetSlotCtrl();
        }

        var srcSlotCtrl = GetSlotCtrl();//拖动的那个右边的slot


        if (destSlotCtrl == null)
        {
            Debug.LogError("destSlotCtrl == null");
            // Refused moves pass null to the base handler and tween the icon back to local zero in
            // its parent.
            base.OnDragDropRelease(null);

            //重置位置
            iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f));
            return;
        }
        if (destSlotCtrl.IsLock)
        {
            Debug.Log("destSlotCtrl.IsLock");
            base.OnDragDropRelease(null);

            //重置位置
            iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f));
            return;
        }

        //如果本次拖动过程的目的地没有卡，且拖动过程中为增援卡，且即将放到的位置是主要位置的话
        if (iconCtrl == null && srcSlotCtrl.IsInReinforcement && !destSlotCtrl.IsInReinforcement)
        {
            // The cap applies only when the destination holds no card. Example: with a maximum of
            // 5 and 5 fighting, dropping a reinforcement card onto an empty main slot is refused,
            // but dropping it onto an occupied one is allowed.
            if (ParentCtrl.GetBattleTeamFightingCount() >= GameClient.instance.playerContext.BattleTeamFightingCurrCountMax)
            {
                base.OnDragDropRelease(null);

                //重置位置
                iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f));
                return;
            }

        }

        base.OnDragDropRelease(go);//拖到另外一张卡的位置，那张卡就会被弹出来

        //重置位置
        iTween.MoveTo(gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f));

        if (iconCtrl != null && iconCtrl != this)
        {
            //设置被替换对象的位置为当前拖动的位置
            iconCtrl.transform.parent = transTemp;//左边那张卡的位置
            //重置位置
            iTween.MoveTo(iconCtrlComponents[0].gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f));
        }

    }

    /// <summary>
    /// 设置卡图片
    /// </summary>
    /// <param name="sprite">图片信息</param>
    /// <param name="instanceId">卡的instanceid</param>
    public void SetCard(SpriteInfo sprite, ulong instanceId)
    {
        // A null sprite clears the atlas but leaves CardInstanceId as it was.
        if (sprite != null)//如果图片信息不为空
        {
            CardIcon.atlas = sprite.atlas;
            CardIcon.spriteName = sprite.spriteName;
            CardInstanceId = instanceId;
        }
        else
        {
            CardIcon.atlas = null;
        }

    }
    public BattleTeamFormationSlotController GetSlotCtrl()
    {
        // Returns null when the parent is not a slot.
        return transform.parent.gameObject.GetComponent<BattleTeamFormationSlotController>();
    }
}
