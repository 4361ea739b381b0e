using UnityEngine;

public class PveBattleSceneBackgroundController : MonoBehaviour
{
    [AutoBind("Background", BindRange.InSamePrefab)]
    public MeshRenderer backgroundRender;

    /// <summary>
    /// Assigning .material gives this renderer its own material instance instead of sharing the
    /// asset.
    /// </summary>
    public void SetBackgroundMaterial(Material _mat)
    {
        backgroundRender.material = _mat;
    }

    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update()
    {
	}
}
