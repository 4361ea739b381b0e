/*
 * Screen layer subclass that only supplies layerType and a stored inputRange; all loading and
 * visibility logic comes from QuaterexScreenLayer.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

internal class QuaterexUILayer : QuaterexScreenLayer
{
    #region ScreenLayer

    public override ScreenLayerType layerType { get { return ScreenLayerType.Scene; } }
    public override Rect inputRange { get; set; }

    void OnStart()
    {
    }
    #endregion
}
