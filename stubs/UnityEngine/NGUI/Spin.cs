// Stand-in for NGUI's Spin example script: holds the turn rate the code sets; nothing is drawn turning.
using UnityEngine;

public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond;
}
