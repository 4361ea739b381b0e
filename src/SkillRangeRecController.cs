/*
 * Draws a rectangular skill range as a four-vertex mesh rebuilt every frame. InitRangeParams sets
 * the target type and three integer parameters; Update derives the corners, either from the
 * battlefield table or as a rectangle around the followed character or recPosition, uploads them
 * to the mesh, and scrolls the two materials in opposite directions.
 */
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Config;


public class SkillRangeRecController : SkillRangeObjectController
{
    public Vector2D recPosition;
    public Material greenMaterial;
    public Material redMaterial;
    public float scrollSpeed = 0.5f;

	/// <summary>
	/// Shared depth for the vertices of every instance.
	/// </summary>
	private static float positionZ = 0;

    private ActiveSkillTargetType mTargetType;
    /// <summary>
    /// In simulator units: mParam1 is subtracted from the centre's x for SelfOffsetRect, mParam2 is
    /// the width and mParam3 the height.
    /// </summary>
    private int mParam1;
    private int mParam2;
    private int mParam3;

    /// <summary>
    /// Corner buffer reused every frame; Awake collapses all four corners to one point so the mesh
    /// spans no area before the first Update.
    /// </summary>
    private Vector3[] mRecVertives = new Vector3[4];
    private Mesh mMesh;
	
    /// <summary>
    /// Declared new rather than override, so only assignments through a SkillRangeRecController
    /// reference reach this setter, which gives both material slots the same color.
    /// </summary>
    public new ColorType colorType
    {
	    set
	    {
	        Material[] mats = new Material[2];
	        mats[0] = (value == ColorType.eRed ? this.redMaterial : this.greenMaterial);
            mats[1] = (value == ColorType.eRed ? this.redMaterial : this.greenMaterial);
	        this.GetComponent<MeshRenderer>().materials = mats;
	    }
    }

    

    void Awake()
    {
        this.mRecVertives[0] = new Vector3(0, 0, positionZ);
        this.mRecVertives[1] = new Vector3(0, 0, positionZ);
        this.mRecVertives[2] = new Vector3(0, 0, positionZ);
        this.mRecVertives[3] = new Vector3(0, 0, positionZ);
        // The mesh keeps its existing triangles and only vertex positions are replaced, so the
        // corner order written below must fit them.
        this.mMesh = this.gameObject.GetComponent<MeshFilter>().mesh;
        this.mMesh.vertices = mRecVertives;
        this.mMesh.RecalculateBounds();
        this.mMesh.RecalculateNormals();
    }

	// Use this for initialization
	void Start ()
    {
	    
    }
	
	// Update is called once per frame
	
    protected override void Update ()
    {
        if (this.mCharacterCtrl != null)
        {
            this.GetSkillRangeVertices(this.mRecVertives, this.mCharacterCtrl.SimPosition);
        }
        else
        {
            this.GetSkillRangeVertices(this.mRecVertives, this.recPosition);
        }
        
        this.mMesh.vertices = this.mRecVertives;
        this.mMesh.RecalculateBounds();
        this.mMesh.RecalculateNormals();

        float offsetY = Time.time * this.scrollSpeed;
        // Slot 0 scrolls forward and slot 1 backward by the same offset.
        this.renderer.materials[0].SetTextureOffset("_MainTex", new Vector2(0, offsetY));
        this.renderer.materials[1].SetTextureOffset("_MainTex", new Vector2(0, -offsetY));
    }
  

    public void InitRangeParams(ActiveSkillTargetType _targetType, int _param1 = 0, int _param2 = 0, int _param3 = 0)
    {
        this.mTargetType = _targetType;
        this.mParam1 = _param1;
        this.mParam2 = _param2;
        this.mParam3 = _param3;
    }

    private void GetSkillRangeVertices(Vector3[] _vertices, Vector2D _refPos)
    {
        if (this.mTargetType == ActiveSkillTargetType.ActiveSkillTargetType_All) 
        {  
            // For the whole-field type the four corners come straight from the battlefield table
            // as scene x/y, with no simulator conversion and no use of _refPos.
            Vector2 downLeft = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 3].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 3].y);
            Vector2 downRight = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 0].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[1, 0].y);
            Vector2 upLeft = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 3].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 3].y);
            Vector2 upRight = new Vector2(ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 0].x, ClientDefine.BATTLEFIELD_INTERPOLATE_POINT[0, 0].y);
	        _vertices[0] = new Vector3(upRight.x, upRight.y, positionZ);
	        _vertices[1] = new Vector3(downLeft.x, downLeft.y, positionZ);
	        _vertices[2] = new Vector3(downRight.x, downRight.y, positionZ);
		    _vertices[3] = new Vector3(upLeft.x, upLeft.y, positionZ);
        } else {       
	        // For any type other than SelfOffsetRect the centre keeps the value from new
	        // Vector2D(), so _refPos is ignored.
	        Vector2D relativePos = new Vector2D(); 
	        if (this.mTargetType == ActiveSkillTargetType.ActiveSkillTargetType_SelfOffsetRect)
	        {
	            relativePos.X = _refPos.X - mParam1;
		        relativePos.Y = _refPos.Y;
	        }
	        // Slots are 0 min x min y, 1 max x max y, 2 max x min y, 3 min x max y; halves use
	        // integer division, so a width of 301 spans 150 each side. Example: position (1000,
	        // 500), mParam1 200, mParam2 300, mParam3 100 gives centre (800, 500) and corners
	        // (650, 450), (950, 550), (950, 450), (650, 550).
	        Vector2D pos1 = new Vector2D();
	        pos1.X = relativePos.X - this.mParam2 / 2;
	        pos1.Y = relativePos.Y - this.mParam3 / 2;
	        Vector2D pos2 = new Vector2D();
	        pos2.X = relativePos.X - this.mParam2 / 2;
	        pos2.Y = relativePos.Y + this.mParam3 / 2;
	        Vector2D pos3 = new Vector2D();
	        pos3.X = relativePos.X + this.mParam2 / 2;
	        pos3.Y = relativePos.Y - this.mParam3 / 2;
	        Vector2D pos4 = new Vector2D();
	        pos4.X = relativePos.X + this.mParam2 / 2;
	        pos4.Y = relativePos.Y + this.mParam3 / 2;
		
	        Vector3 target1 = PMCommonUtility.TransferSimulatorPointToScene(pos1);
	        Vector3 target2 = PMCommonUtility.TransferSimulatorPointToScene(pos2);
	        Vector3 target3 = PMCommonUtility.TransferSimulatorPointToScene(pos3);
	        Vector3 target4 = PMCommonUtility.TransferSimulatorPointToScene(pos4); 
	        _vertices[0] = new Vector3(target1.x, target1.y, positionZ);
	        _vertices[1] = new Vector3(target4.x, target4.y, positionZ);
	        _vertices[2] = new Vector3(target3.x, target3.y, positionZ);
	        _vertices[3] = new Vector3(target2.x, target2.y, positionZ);
        }
    }
}
