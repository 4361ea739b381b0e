/*
 * Screen layer that reports ScreenLayerType.Scene and keeps inputRange as a plain auto-property.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;

internal class QuaterexSceneLayer : QuaterexScreenLayer
{
    public override ScreenLayerType layerType { get { return ScreenLayerType.Scene; } }
    public override Rect inputRange { get; set; }

    void OnStart()
    {
    }
}
