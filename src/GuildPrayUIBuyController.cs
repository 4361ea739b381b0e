/*
 * Holds the purchase cost label of the prayer buy panel; it wires no listeners and its
 * ClearContext resets nothing.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Protocol;

public class GuildPrayUIBuyController : UIControllerBase
{
    [AutoBind("Root/BodyRoot/ShoppingCostLabel/Label")]
    public UILabel ShoppingCostLabel;

    void Awake()
    {
    }

    public override void ClearContext()
    {
    }
}
