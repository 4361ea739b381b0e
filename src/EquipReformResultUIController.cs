/*
 * Shows one property's enhancement value, its reform value and the reform result side by side. The
 * result is coloured by its sign, and an up or down arrow is shown to match.
 */
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;

/// <summary>
/// 装备强化属性效果显示
/// </summary>
public class EquipReformResultUIController : MonoBehaviour
{
    /// <summary>
    /// 当前强化增加值显示Label
    /// </summary>
    [AutoBind("./CurrEnhancedValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel CurrEnhancedValueLabel;

    /// <summary>
    /// 当前改造值显示Label
    /// </summary>
    [AutoBind("./CurrReformedValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel CurrReformedValueLabel;

    /// <summary>
    /// 改造结果值显示Label
    /// </summary>
    [AutoBind("./CurrReformResultValue", AutoBindAttribute.InitState.NotInit, false)]
    public UILabel CurrReformResultValueLabel;

    /// <summary>
    /// 向下箭头
    /// </summary>
    [AutoBind("./DownArrows", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject DownArrows;

    /// <summary>
    /// 向上箭头
    /// </summary>
    [AutoBind("./UPArrows", AutoBindAttribute.InitState.NotInit, false)]
    public GameObject UPArrows;

    /// <summary>
    /// 显示数值.
    /// </summary>
    /// <param name="enhancedValue"></param>
    /// <param name="reformedValue"></param>
    /// <param name="reformResultValue"></param>
    public void SetValue(int enhancedValue, int reformedValue, int reformResultValue)
    {
        // The enhancement value appears only when it is positive; zero or below leaves the label
        // empty.
        CurrEnhancedValueLabel.text =  (enhancedValue > 0) ? string.Format("+{0}", enhancedValue) : string.Empty;
        // Non-negative values get a plus sign, and negative ones keep their own minus sign: 0
        // gives "+0" and -3 gives "-3".
        CurrReformedValueLabel.text = (reformedValue >= 0) ? string.Format("+{0}", reformedValue) : string.Format("{0}", reformedValue);
        CurrReformResultValueLabel.text = (reformResultValue >= 0) ? string.Format("+{0}", reformResultValue) : string.Format("{0}", reformResultValue);
        // The result is green above zero, red below zero and white at exactly zero.
        CurrReformResultValueLabel.color = (reformResultValue > 0) ? Color.green : ((reformResultValue < 0) ? Color.red : Color.white);

        // At most one arrow is shown: up for a gain, down for a loss, and neither for zero.
        UPArrows.SetActive((reformResultValue > 0));
        DownArrows.SetActive((reformResultValue < 0));
    }
}
