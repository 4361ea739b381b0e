/*
 * A stage grid cell that swaps its renderer's material shader between normalShader and
 * hightlightShader.
 */
using UnityEngine;

public class BJStageGrid : MonoBehaviour 
{
    public Shader normalShader;
    public Shader hightlightShader;
    private bool mHighLight = false;
    public bool IsHighLight
    {
        get { return mHighLight; }
        set 
        {
            // Uses renderer.material, which gives this renderer its own material instance.
            gameObject.GetComponent<MeshRenderer>().material.shader = value ? hightlightShader : normalShader;
            mHighLight = value; 
        }
    }

	// Use this for initialization
	void Start () 
    {
        mHighLight = false;
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
