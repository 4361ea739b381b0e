using UnityEngine;

public enum ScreenLayerType
{
    Scene,
    UI,
    /// <summary>
    /// Count is the number of layer types, not a layer; new layers go before it.
    /// </summary>
    Count
}

public delegate void ScreenLayerDelegate(string layerName, string eventName, string param);
