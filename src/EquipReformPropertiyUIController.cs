/*
 * Shows one reform property as a current bonus next to its cap: SetValue writes curr with a
 * leading plus sign and max as a bare number.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

/// <summary>
/// 装备强化属性UI控制
/// </summary>
public class EquipReformPropertiyUIController : MonoBehaviour
{
    /// <summary>
    /// 属性当前值Label
    /// </summary>
    [AutoBind("./CurrValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel CurrValueLabel;

    /// <summary>
    /// 属性最大值Label
    /// </summary>
    [AutoBind("./MaxValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel MaxValueLabel;

    /// <summary>
    /// 显示数值.
    /// </summary>
    /// <param name="curr"></param>
    /// <param name="max"></param>
    public void SetValue(int curr, int max)
    {
        CurrValueLabel.text = string.Format("+{0}", curr);
        MaxValueLabel.text = max.ToString();
    }
}
