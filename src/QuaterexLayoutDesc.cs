/*
 * Per-prefab flags that AddGameObject copies onto the owning screen layer's opaque and fullScreen.
 */
using UnityEngine;

public class QuaterexLayoutDesc : MonoBehaviour
{
    public bool opaque;
    public bool fullScreen;
}
