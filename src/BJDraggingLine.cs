/*
 * A tapering quad mesh drawn between two world points, narrow at the start and wide at the end,
 * hidden until Show(true). Awake builds a four-vertex quad collapsed to one point, with fixed
 * triangles and UVs. Setting StartPoint or EndPoint converts the point to local space and calls
 * ResetLine, which rewrites only the vertex positions.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))] 
[RequireComponent(typeof(MeshFilter))]
public class BJDraggingLine : MonoBehaviour
{
    private const float mZValue = -668.0f;
    /// <summary>
    /// Half-widths of the quad at each end, in local units.
    /// </summary>
    private const float mStartWidth = 0.01f;
    private const float mEndWidth = 0.08f;
    private const float mHeightOffset = 0.4f;
    private const float mStartPointYOffset = 0.5f;


    private Mesh mMesh;

    public Vector3 StartPoint
    {
        set
        {
            Vector3 localPosi = transform.InverseTransformPoint(value);
            // The start point is raised by 0.5, and ResetLine raises the start vertices by a
            // further 0.4.
            mStartPoint = new Vector3(localPosi.x, localPosi.y + mStartPointYOffset, mZValue);
            ResetLine();
        }
    }
    public Vector3 EndPoint
    {
        set
        {
            Vector3 localPosi = transform.InverseTransformPoint(value);
            mEndPoint = new Vector3(localPosi.x, localPosi.y , mZValue);
            ResetLine();
        }
    }

    public bool Visible 
    {
        get 
        {
            MeshRenderer meshRender = gameObject.GetComponent<MeshRenderer>();
            return meshRender.enabled; 
        }
    }

    private Vector3 mStartPoint;
    private Vector3 mEndPoint;

    private Vector3[] mLineVertives = new Vector3[4];
    
    /* Vert sequence
     * 0         3
     * 
     * 1         2
    */

    private void ResetLine()
    {
        Vector3 line = mEndPoint - mStartPoint;
        // Vector2.Angle returns 0..180, so a line pointing down is mapped to 360 minus that value
        // to get the full direction. Subtracting 90 gives the perpendicular along which the
        // vertices are offset. Example: a line straight up gives 90, then 0, so the start vertices
        // sit 0.01 either side in x and the end vertices 0.08.
        float angle = Vector2.Angle(new Vector2(line.x, line.y), new Vector2(1, 0));
        
        if (line.y < 0)
            angle = 360 - angle;
        angle -= 90;
        angle *= Mathf.Deg2Rad;

        mLineVertives[0] = new Vector3(mStartPoint.x + mStartWidth * Mathf.Cos(angle), mStartPoint.y + mStartWidth * Mathf.Sin(angle) + mHeightOffset, mZValue);
        mLineVertives[1] = new Vector3(mStartPoint.x - mStartWidth * Mathf.Cos(angle), mStartPoint.y - mStartWidth * Mathf.Sin(angle) + mHeightOffset, mZValue);
        mLineVertives[2] = new Vector3(mEndPoint.x - mEndWidth * Mathf.Cos(angle), mEndPoint.y - mEndWidth * Mathf.Sin(angle), mZValue);
        mLineVertives[3] = new Vector3(mEndPoint.x + mEndWidth * Mathf.Cos(angle), mEndPoint.y + mEndWidth * Mathf.Sin(angle), mZValue);

        // Only the vertices change here, so the array must keep four entries to match the
        // triangles set in Awake.
        mMesh.vertices = mLineVertives;
        mMesh.RecalculateBounds();
        mMesh.RecalculateNormals();
    }

    public void Show(bool _show)
    {
        MeshRenderer meshRender = gameObject.GetComponent<MeshRenderer>();
        meshRender.enabled = _show;
    }

    void Awake()
    {
        mMesh = gameObject.GetComponent<MeshFilter>().mesh;

        mStartPoint = mEndPoint = new Vector3(0.0f, 0.0f, -660.0f);
        mLineVertives[0] = mStartPoint;
        mLineVertives[1] = mStartPoint;
        mLineVertives[2] = mStartPoint;
        mLineVertives[3] = mStartPoint;

        mMesh.vertices = mLineVertives;
        // The two triangles share the 1-3 edge. u runs from 0 at the start vertices to 1 at the
        // end vertices.
        mMesh.triangles = new int[] { 0, 1, 3, 3, 1, 2 };
        mMesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        
        // hide it
        MeshRenderer meshRender = gameObject.GetComponent<MeshRenderer>();
        meshRender.enabled = false;
    }

    void Start()
    {
    }

    void Update()
    {
       
    }
}
