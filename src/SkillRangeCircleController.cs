/*
 * Shows a circular skill range that follows a character: assigning CharacterController snaps it to
 * the character's simulator position, and each Update scrolls the texture vertically and
 * re-centers it on that character. The color setter swaps between the red and green materials, and
 * scale multiplies the base size.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;


public class SkillRangeCircleController : SkillRangeObjectController
{
    public Material greenMaterial;
    public Material redMaterial;
    public float scrollSpeed = 0.5f;

    /// <summary>
    /// Base x/y scale; the scale setter multiplies it, so a scale of 0.5 gives 3.4 while z stays 1.
    /// </summary>
    private const float initialScale = 6.8f;


    private float positionZ;
    private MeshRenderer mCircleRenderer;
	
    private float offsetX;
    private float offsetY;

    
    public override ColorType colorType
    {
	    set
	    {
	        this.GetComponent<MeshRenderer>().material = (value == ColorType.eRed) ? redMaterial : greenMaterial; 
	    }
    }
	
    public override PMCharacterController CharacterController
    {
        set
        {
            mCharacterCtrl = value;
            if (mCharacterCtrl != null)
            {
                this.centerPosition = mCharacterCtrl.SimPosition;
            }
        }
    }
    public Vector2D centerPosition
    {
        set
        {
            // Simulator points are converted to scene space, shifted by offsetX and offsetY, and
            // placed at depth positionZ.
            Vector3 temp = PMCommonUtility.TransferSimulatorPointToScene(value);
            this.transform.localPosition = new Vector3(temp.x + this.offsetX, temp.y + this.offsetY, positionZ);
        }
    }

    public float scale
    {
        set
        {
            this.transform.localScale = new Vector3(value * initialScale, value * initialScale, 1.0f);
        }
    }
    void Awake()
    {
        this.mCircleRenderer = this.GetComponent<MeshRenderer>();
        // Fixed tilt and base size, applied once; the scale setter later changes only x and y.
        this.transform.localRotation = Quaternion.Euler(38.2f, -180, 358.133f);
        this.transform.localScale = new Vector3(initialScale, initialScale, 1.0f);
    }

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	
	protected override void Update ()
    {
        // The offset grows with Time.time, so scrolling follows scaled game time at scrollSpeed UV
        // units per second; this local hides the offsetY field.
        float offsetY = Time.time * this.scrollSpeed;
        this.mCircleRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, offsetY));
        if (this.mCharacterCtrl != null)
        {
            this.centerPosition = this.mCharacterCtrl.SimPosition;
        }
    }
}
