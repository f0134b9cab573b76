/*
 * Draws a height-coloured guide grid for a putt, laid from the shot start along the aim, plus
 * small square markers that slide along each grid segment. CalcVertice samples ground heights on a
 * four-column grid and stores its segments as point pairs, in world space for the line mesh and in
 * this object's local space for the cross-line and marker meshes. SetLineMesh, SetCrossLineMesh
 * and QuadsUpdate turn those pairs into meshes, colouring points with ColorFunction relative to
 * base_y. Update sets the order: one full build after enabling, per-frame rebuilds while
 * GameManager.is_rotbtn_pressed is true, and per-frame marker animation otherwise. During
 * BEFORE_PUTT_ROLLING all three renderers are switched off until NeedToUpdateMesh is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuttingGrid : MonoBehaviour
{
    /// <summary>
    /// Columns run from -WIDTH_COUNT to WIDTH_COUNT + 1, so a value of 1 gives four columns at
    /// local x of -1.5, -0.5, 0.5 and 1.5.
    /// </summary>
    private static readonly int WIDTH_COUNT = 1;
    /// <summary>
    /// Row count along the aim. It is static and overwritten by every CalcVertice call, so all
    /// instances of this component share it.
    /// </summary>
    private static int HEIGHT_COUNT = 10;
    /// <summary>
    /// Lift above the sampled ground. It is also added to base_y, so ground level with the ball
    /// maps to the base colour.
    /// </summary>
    private static readonly float GRID_FLOATING_HEIGHT = 0.05f;


    /// <summary>
    /// Height difference from base_y at which ColorFunction reaches full red or blue. Update
    /// replaces it with half the green's height range on the first build.
    /// </summary>
    public float GRID_HEIGHT_DELTA_LIMIT = 0.5f;
    /// <summary>
    /// Band around base_y over which colours move from green to the intermediate shades. Update
    /// sets it to 0.1 on the first build when green points exist.
    /// </summary>
    public float GRID_HEIGHT_DELTA_BASE = 0.15f;
    /// <summary>
    /// Turns a segment's height drop into marker cycles per second in QuadsUpdate.
    /// </summary>
    private float GRID_FLOWING_SPEED_FACTOR = 10f;

    public UnityEngine.Material lineMaterial;
    public UnityEngine.Material quadMaterial;
    public float meshUpdatedTime;

    public float quadsSize;
    /// <summary>
    /// World-space segment ends, with each consecutive pair forming one segment. Feeds the line
    /// mesh and EndGridPosition.
    /// </summary>
    private List<Vector3> resultPointList;
    /// <summary>
    /// The same segments as resultPointList, in this object's local space and in the same order.
    /// Feeds the cross-line and marker meshes.
    /// </summary>
    private List<Vector3> rectPointList;

    private bool needToUpdateMesh = false;

    private float base_y = 0.0f;

    /// <summary>
    /// Per-point scratch filled by CalcVertice: sampled points in world space and the same points
    /// in local space, indexed by column and then row.
    /// </summary>
    List<Vector3> temp_v;
    List<Vector3> temp_os_v;

    /// <summary>
    /// Reusable mesh buffers. Each builder clears what it fills first, so l_v, l_i and l_c hold
    /// only the last line or cross-line build. l_n2 and l_u are shared by the cross-line and marker
    /// builds.
    /// </summary>
    List<Vector3> l_v;
    List<Vector3> l_n;
    List<int> l_i;
    List<Color> l_c;

    List<Vector3> l_v2;
    List<Vector3> l_n2;
    List<int> l_i2;
    List<Color> l_c2;

    List<Vector2> l_u;

    /// <summary>
    /// Scratch values for one marker, reused for every segment in QuadsUpdate so the per-frame loop
    /// allocates no objects.
    /// </summary>
    private class QuadStruct { public float speed, rate, angle; public int m; public Vector3 a = Vector3.zero, b = Vector3.zero, med = Vector3.zero, real_med = Vector3.zero; public Quaternion rot = Quaternion.identity; public Vector3 quadsVec = Vector3.zero; }
    private QuadStruct quadStruct = new QuadStruct();

    /// <summary>
    /// Height colour ramp: full red beyond the upper limit, colorUPBASE at the top of the base
    /// band, green at base_y, colorDOWNBASE at the bottom of the band and full blue beyond the
    /// lower limit.
    /// </summary>
    private readonly Color colorUP = new Color(1.0f, 0.0f, 0.0f);
    private readonly Color colorUPBASE = new Color(1.0f, 0.125f, 0.0f);

    private readonly Color colorBASE = new Color(0.0f, 1.0f, 0.0f);

    private readonly Color colorDOWNBASE = new Color(0.0f, 0.125f, 1.0f);
    private readonly Color colorDOWN = new Color(0.0f, 0.0f, 1.0f);

    private readonly Color quadsColor = new Color(0.92f, 0.92f, 0.92f);

    public GameObject lineObject;
    public GameObject quadsObject;

    private MeshRenderer lineMeshRender;
    private MeshRenderer crossLineMeshRender;
    private MeshRenderer quadsMeshRender;

    private MeshFilter lineFilter;
    private MeshFilter crossLineFilter;
    private MeshFilter quadsFilter;


    private Vector3[] greenPointArray;

    private bool initGrid;

    // Use this for initialization
    void Start()
    {
        resultPointList = new List<Vector3>();
        rectPointList = new List<Vector3>();

        temp_v = new List<Vector3>();
        temp_os_v = new List<Vector3>();

        l_v = new List<Vector3>();
        l_n = new List<Vector3>();
        l_i = new List<int>();
        l_c = new List<Color>();

        l_v2 = new List<Vector3>();
        l_n2 = new List<Vector3>();
        l_i2 = new List<int>();
        l_c2 = new List<Color>();

        l_u = new List<Vector2>();

        // The cross-line mesh sits on this object and is built from local-space points, so it
        // follows the position and rotation that CalcVertice sets.
        crossLineFilter = gameObject.GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        crossLineFilter.mesh = mesh;

        // Moved under this object's parent so it keeps its own placement while CalcVertice moves
        // and turns this transform on every rebuild.
        lineObject.transform.parent = transform.parent;
        lineFilter = lineObject.GetComponent<MeshFilter>();
        Mesh lineMesh = new Mesh();
        lineFilter.mesh = lineMesh;

        quadsFilter = quadsObject.GetComponent<MeshFilter>();
        Mesh quadsMesh = new Mesh();
        quadsFilter.mesh = quadsMesh;

        // All materials, quadMaterial included, are assigned only when lineMaterial is set.
        if (lineMaterial != null)
        {
            crossLineMeshRender = gameObject.GetComponent<MeshRenderer>();
            if (crossLineMeshRender != null)
            {
                crossLineMeshRender.sharedMaterial = lineMaterial;

                // sharedMaterial changes the material used by every renderer that shares it. One
                // theme code gets a tone of 1 and every other theme gets 0.59. Update overwrites
                // this value each frame while the markers are shown.
                if (CommonDataCenter.Provider != null)
                {
                    if (CommonDataCenter.Provider.GetThemeCode() == 130000)
                    {
                        crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", 1f);
                    }
                    else
                    {
                        crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", 0.59f);
                    }
                }
            }

            quadsMeshRender = quadsObject.GetComponent<MeshRenderer>();
            if (quadsMeshRender != null)
            {
                quadsMeshRender.sharedMaterial = quadMaterial;
            }

            lineMeshRender = lineObject.GetComponent<MeshRenderer>();
            if (lineMeshRender != null)
            {
                lineMeshRender.sharedMaterial = lineMaterial;
            }
        }
    }

    /// <summary>
    /// Clearing initGrid makes the next Update do a full build, including the green height limits
    /// and the marker mesh topology.
    /// </summary>
    private void OnEnable()
    {
        needToUpdateMesh = true;
        initGrid = false;

        greenPointArray = null;

        if (lineObject != null)
        {
            lineObject.SetActive(true);
        }
        if (quadsObject != null)
        {
            quadsObject.SetActive(true);
        }

        // Marker size is taken from the camera height at the moment of enabling.
        PuttingGridSizeSetting();
    }

    /// <summary>
    /// Stops further builds and hides the child meshes. initGrid is also cleared, so a later enable
    /// starts with a full build.
    /// </summary>
    private void OnDisable()
    {
        needToUpdateMesh = false;
        initGrid = false;

        greenPointArray = null;

        if (lineObject != null)
        {
            lineObject.SetActive(false);
        }
        if (quadsObject != null)
        {
            quadsObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empties the three meshes and detaches them from their filters.
    /// </summary>
    private void OnDestroy()
    {
        if (crossLineFilter != null)
        {
            Mesh mesh = crossLineFilter.mesh;
            mesh.Clear();
            crossLineFilter.mesh = null;
        }

        if (lineFilter != null)
        {
            Mesh lineMesh = lineFilter.mesh;
            lineMesh.Clear();
            lineFilter.mesh = null;
        }

        if (quadsFilter != null)
        {
            Mesh quadsMesh = quadsFilter.mesh;
            quadsMesh.Clear();
            quadsFilter.mesh = null;
        }

        lineMaterial = null;
        quadMaterial = null;
    }


    /// <summary>
    /// Re-enables the renderers hidden during BEFORE_PUTT_ROLLING and resumes updates. initGrid is
    /// left alone, so this does not trigger a full build.
    /// </summary>
    public void NeedToUpdateMesh()
    {
        needToUpdateMesh = true;

        if (crossLineMeshRender != null)
        {
            crossLineMeshRender.enabled = true;
        }

        if (lineMeshRender != null)
        {
            lineMeshRender.enabled = true;
        }

        if (quadsMeshRender != null)
        {
            quadsMeshRender.enabled = true;
        }
    }

    /// <summary>
    /// Far end of the outermost column. With HEIGHT_COUNT of 1 or more, the last pair stored by
    /// CalcVertice is the w = 2 lengthwise segment ending at the final row, at local x 1.5. Before
    /// the first build this returns Vector3.zero.
    /// </summary>
    public Vector3 EndGridPosition
    {
        get
        {
            if (resultPointList != null && resultPointList.Count > 0)
            {
                return resultPointList[resultPointList.Count - 1];
            }

            return Vector3.zero;
        }
    }

    /// <summary>
    /// Picks one of four bands around base_value for the height and interpolates within that band.
    /// Example with base 0, band 0.1 and limit 0.5: target 0.05 gives rate 0.5 between green and
    /// colorUPBASE. Target 0.3 gives (0.1 - 0.3) / (0.1 - 0.5) = 0.5 between colorUPBASE and
    /// colorUP. Anything at or above 0.5 clamps to full red.
    /// </summary>
    private Color ColorFunction(float target, float base_value)
    {
        float GRID_HEIGHT_DELTA_LIMIT_H = base_value + GRID_HEIGHT_DELTA_LIMIT;
        float GRID_HEIGHT_DELTA_LIMIT_L = base_value - GRID_HEIGHT_DELTA_LIMIT;

        float GRID_HEIGHT_DELTA_BASE_H = base_value + GRID_HEIGHT_DELTA_BASE;
        float GRID_HEIGHT_DELTA_BASE_L = base_value - GRID_HEIGHT_DELTA_BASE;

        if (base_value <= target && target < GRID_HEIGHT_DELTA_BASE_H)
        {
            float rate = Mathf.Clamp01((base_value - target) / (base_value - GRID_HEIGHT_DELTA_BASE_H));
            return Color.Lerp(colorBASE, colorUPBASE, rate);
        }
        else if (GRID_HEIGHT_DELTA_BASE_H <= target)
        {
            float rate = Mathf.Clamp01((GRID_HEIGHT_DELTA_BASE_H - target) / (GRID_HEIGHT_DELTA_BASE_H - GRID_HEIGHT_DELTA_LIMIT_H));
            return Color.Lerp(colorUPBASE, colorUP, rate);
        }
        else if (GRID_HEIGHT_DELTA_BASE_L <= target && target < base_value)
        {
            float rate = Mathf.Clamp01((base_value - target) / (base_value - GRID_HEIGHT_DELTA_BASE_L));
            return Color.Lerp(colorBASE, colorDOWNBASE, rate);
        }
        else if (target < GRID_HEIGHT_DELTA_BASE_L)
        {
            float rate = Mathf.Clamp01((GRID_HEIGHT_DELTA_BASE_L - target) / (GRID_HEIGHT_DELTA_BASE_L - GRID_HEIGHT_DELTA_LIMIT_L));
            return Color.Lerp(colorDOWNBASE, colorDOWN, rate);
        }
        // Reached only when no band matches, such as for a NaN height.
        return colorBASE;
    }


    private void CalcVertice()
    {
        // Places this object at the shot start and turns it by the current aim angle, so local +z,
        // along which rows are laid, follows the aim.
        transform.localPosition = GameManager.shot_start_pos;
        transform.localEulerAngles = new Vector3(0, 180 - GameManager.current_angle * Mathf.Rad2Deg, 0);

        temp_v.Clear();
        temp_os_v.Clear();

        resultPointList.Clear();
        rectPointList.Clear();

        // Rows are 1 unit apart. The count is the shorter of the maximum shot distance and the 2D
        // distance to the hole plus 2, both truncated. Example: a maximum of 15 and a hole 6.7
        // away give min(15, 6 + 2) = 8.
        HEIGHT_COUNT = Mathf.Min((int)GameManager.shot_max_distance, (int)NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION) + 2);

        int w = 0;
        int h = 0;

        for (w = -WIDTH_COUNT; w <= WIDTH_COUNT + 1; w++)
        {
            for (h = 0; h <= HEIGHT_COUNT; h++)
            {
                // Each point is placed in local space and converted to world space, and then its
                // height is replaced by the ground height under that x and z.
                Vector3 v = new Vector3(w-0.5f, 0, h);
                v = transform.TransformPoint(v);

                v.y = Ground.IntersectPoint(v.x, v.z).y + GRID_FLOATING_HEIGHT;

                // Points within 0.4 of the hole in 2D that dip below the hole position are raised
                // to the hole height, so the grid spans the cup.
                if (v.y < Ground.HOLECUP_POSITION.y && NSUtils.GetDistance2D(v, Ground.HOLECUP_POSITION) < 0.4f)
                {
                    v.y = Ground.HOLECUP_POSITION.y + GRID_FLOATING_HEIGHT;
                }

                temp_v.Add (v);
                temp_os_v.Add(transform.InverseTransformPoint(v));
            }
        }

        for (w = -WIDTH_COUNT; w <= WIDTH_COUNT + 1; w++)
        {
            for (h = 0; h <= HEIGHT_COUNT; h++)
            {
                // Flat index = column * (HEIGHT_COUNT + 1) + row, where column = WIDTH_COUNT + w
                // runs from 0 to 3. "one" is the next row in the same column and "two" is the same
                // row in the next column. Example with HEIGHT_COUNT 10: 44 points give 40
                // lengthwise and 33 crosswise segments, so 146 stored points.
                int zero = (HEIGHT_COUNT + 1) * (WIDTH_COUNT + w) + h;
                int one = (HEIGHT_COUNT + 1) * (WIDTH_COUNT + w) + h + 1;
                int two = (HEIGHT_COUNT + 1) * (WIDTH_COUNT + w + 1) + h;
                // Lengthwise segment, stored from the nearer row to the farther one. The last row
                // has no next row, so it is skipped there.
                if (h < HEIGHT_COUNT)
                {
                    resultPointList.Add(temp_v[zero]);
                    resultPointList.Add(temp_v[one]);

                    rectPointList.Add(temp_os_v[zero]);
                    rectPointList.Add(temp_os_v[one]);
                }
                // Crosswise segment, stored from the next column back to this one. It is skipped
                // on the last column, where index two would run past temp_v.
                if (w < WIDTH_COUNT + 1)
                {
                    resultPointList.Add(temp_v[two]);
                    resultPointList.Add(temp_v[zero]);

                    rectPointList.Add(temp_os_v[two]);
                    rectPointList.Add(temp_os_v[zero]);
                }
            }
        }
    }

    /// <summary>
    /// Each stored world-space pair becomes one line segment. Each end is coloured by its own
    /// height against base_y, so the colour blends along the segment.
    /// </summary>
    private void SetLineMesh()
    {
        if (lineFilter == null)
        {
            return;
        }

        l_v.Clear();
        l_i.Clear();
        l_c.Clear();
        l_n.Clear();

        Vector3 v;

        for (int t = 0; t < resultPointList.Count / 2; t++)
        {
            int m = l_v.Count;

            v = resultPointList[t * 2];
            l_c.Add(ColorFunction(v.y, base_y));
            l_v.Add(v);

            v = resultPointList[t * 2 + 1];
            l_c.Add(ColorFunction(v.y, base_y));
            l_v.Add(v);

            l_i.Add(m);
            l_i.Add(m + 1);
        }

        Mesh mesh = lineFilter.mesh;
        mesh.Clear();
        mesh.vertices = l_v.ToArray();
        mesh.SetIndices(l_i.ToArray(), MeshTopology.Lines, 0);


        mesh.colors = l_c.ToArray();
    }

    private void SetCrossLineMesh()
    {
        if (crossLineFilter == null)
        {
            return;
        }

        // Half-thickness of the ribbons. os_cross is not normalised, so for these segments of
        // about 1 unit the width stays near 0.06.
        flowingSize = 0.03f;

        Vector3 os_a = Vector3.zero;
        Vector3 os_b = Vector3.zero;

        Vector3 os_long = Vector3.zero;
        Vector3 os_cross = Vector3.zero;

        int m;

        Color ca, cb;

        float ya, yb;

        l_v.Clear();
        l_i.Clear();
        l_c.Clear();
        l_n2.Clear();

        l_u.Clear();

        // Each segment becomes two quads over its ends: a flat ribbon widened along os_cross and
        // an upright ribbon widened along Vector3.up. This gives the segment width both from above
        // and from the side.
        for (int t = 0; t < rectPointList.Count/2; t++)
        {
            os_a = rectPointList[t * 2];
            os_b = rectPointList[t * 2 + 1];

            os_long = os_b - os_a;

            // Horizontal perpendicular to the segment, as long as the segment's horizontal length.
            os_cross = Vector3.Cross(os_long, Vector3.up);

            m = l_v.Count;

            // Colours use world heights because base_y is a world height.
            ya = transform.TransformPoint(os_a).y;
            yb = transform.TransformPoint(os_b).y;

            ca = ColorFunction(ya, base_y);
            cb = ColorFunction(yb, base_y);

            l_c.Add(ca);
            l_c.Add(ca);

            // The corner order a+, a-, b-, b+ walks round the rectangle, as Quads topology needs.
            l_v.Add(os_a + os_cross * flowingSize);
            l_v.Add(os_a - os_cross * flowingSize);

            l_c.Add(cb);
            l_c.Add(cb);

            l_v.Add(os_b - os_cross * flowingSize);
            l_v.Add(os_b + os_cross * flowingSize);

            l_c.Add(ca);
            l_c.Add(ca);

            l_v.Add(os_a + Vector3.up * flowingSize);
            l_v.Add(os_a - Vector3.up * flowingSize);

            l_c.Add(cb);
            l_c.Add(cb);

            l_v.Add(os_b - Vector3.up * flowingSize);
            l_v.Add(os_b + Vector3.up * flowingSize);

            l_i.Add(m);
            l_i.Add(m + 1);
            l_i.Add(m + 2);
            l_i.Add(m + 3);
            l_i.Add(m + 4);
            l_i.Add(m + 5);
            l_i.Add(m + 6);
            l_i.Add(m + 7);

            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);

            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);
            l_n2.Add(Vector3.up);

            l_u.Add(new Vector2(0, 0));
            l_u.Add(new Vector2(0, 1));
            l_u.Add(new Vector2(1, 1));
            l_u.Add(new Vector2(1, 0));

            l_u.Add(new Vector2(0, 0));
            l_u.Add(new Vector2(0, 1));
            l_u.Add(new Vector2(1, 1));
            l_u.Add(new Vector2(1, 0));

        }

        Mesh mesh = crossLineFilter.mesh;
        mesh.Clear();
        mesh.vertices = l_v.ToArray();
        mesh.SetIndices(l_i.ToArray(), MeshTopology.Quads, 0);
        mesh.colors = l_c.ToArray();

        mesh.normals = l_n2.ToArray();
        mesh.uv = l_u.ToArray();
    }
    private float flowingSize;
    private float dragDelta = 0.0f;
    private bool topViewCheck;

    /// <summary>
    /// Builds or animates one square marker per segment. With isCreate true it also rebuilds
    /// indices, colours, normals and UVs. Otherwise only positions are replaced, which relies on
    /// the segment count matching the last create call.
    /// </summary>
    private void QuadsUpdate(bool isCreate = false)
    {
        // Markers are hidden entirely at graphic quality levels above 2.
        if (CommonDataCenter.graphicQualityLevel > 2)
        {
            if (quadsObject != null)
            {
                quadsObject.SetActive(false);
            }

            return;
        }
        else
        {
            if (quadsObject != null)
            {
                quadsObject.SetActive(true);
            }
        }

        if (quadsFilter == null)
        {
            return;
        }

        if (quadsMeshRender != null && quadsMeshRender.enabled == false)
        {
            quadsMeshRender.enabled = true;
        }

        // Lifted 0.11 in the top-down putt view and in map view.
        if (GameManager.m_topview_Putt || GameManager.IsInMapView())
        {
            quadsObject.transform.localPosition = new Vector3(0, 0.11f, 0);
        }
        else
        {
            quadsObject.transform.localPosition = Vector3.zero;
        }

        if (rectPointList != null && rectPointList.Count > 0)
        {
            l_v2.Clear();
            if (isCreate == true)
            {
                l_i2.Clear();
                l_c2.Clear();
                l_n2.Clear();
                l_u.Clear();
            }

            float t_time = Time.time;

            for (int t = 0; t < rectPointList.Count / 2; t++)
            {
                quadStruct.a = rectPointList[t * 2];
                quadStruct.b = rectPointList[t * 2 + 1];

                // Speed is the height drop from a to b times 10, so markers move downhill; a
                // negative speed makes rate fall and moves the marker from b to a. Example: if a
                // is 0.02 higher than b, speed is 0.2 and each pass takes 5 seconds. At time 12.5
                // the product is 2.5 and rate is 0.5, so the marker is mid-segment. With equal
                // heights it stays at a.
                quadStruct.speed = (quadStruct.a.y - quadStruct.b.y) * GRID_FLOWING_SPEED_FACTOR;
                quadStruct.rate = t_time * quadStruct.speed - Mathf.FloorToInt(t_time * quadStruct.speed);

                quadStruct.med = Vector3.Lerp(quadStruct.a, quadStruct.b, quadStruct.rate);

                quadStruct.real_med = transform.TransformPoint(quadStruct.med);
                // Angle between straight up and the direction to the camera. The marker is tilted
                // by this angle about local x, so a camera directly overhead leaves it flat.
                quadStruct.angle = Mathf.Acos((CameraManager.instance.transform.position.y - quadStruct.real_med.y) / NSUtils.GetDistance(quadStruct.real_med, CameraManager.instance.transform.position));
                quadStruct.rot = Quaternion.AngleAxis(-quadStruct.angle * Mathf.Rad2Deg, new Vector3(1, 0, 0));
                quadStruct.m = l_v2.Count;

                // Corners sit at plus or minus quadsSize in local x and z around the marker
                // centre, so each side is 2 * quadsSize long.
                quadStruct.quadsVec.x = quadsSize;
                quadStruct.quadsVec.z = quadsSize;
                l_v2.Add(quadStruct.med + quadStruct.rot * quadStruct.quadsVec);


                quadStruct.quadsVec.x = quadsSize;
                quadStruct.quadsVec.z = -quadsSize;
                l_v2.Add(quadStruct.med + quadStruct.rot * quadStruct.quadsVec);


                quadStruct.quadsVec.x = -quadsSize;
                quadStruct.quadsVec.z = -quadsSize;
                l_v2.Add(quadStruct.med + quadStruct.rot * quadStruct.quadsVec);


                quadStruct.quadsVec.x = -quadsSize;
                quadStruct.quadsVec.z = quadsSize;
                l_v2.Add(quadStruct.med + quadStruct.rot * quadStruct.quadsVec);


                if (isCreate == true)
                {

                    l_c2.Add(quadsColor);
                    l_c2.Add(quadsColor);
                    l_c2.Add(quadsColor);
                    l_c2.Add(quadsColor);

                    l_i2.Add(quadStruct.m);
                    l_i2.Add(quadStruct.m + 1);
                    l_i2.Add(quadStruct.m + 2);
                    l_i2.Add(quadStruct.m + 3);

                    l_n2.Add(Vector3.up);
                    l_n2.Add(Vector3.up);
                    l_n2.Add(Vector3.up);
                    l_n2.Add(Vector3.up);


                    l_u.Add(new Vector2(0, 0));
                    l_u.Add(new Vector2(0, -1));
                    l_u.Add(new Vector2(-1, -1));
                    l_u.Add(new Vector2(-1, 0));
                }
            }

            Mesh mesh = quadsFilter.mesh;
            if (isCreate == true)
            {
                mesh.Clear();

                mesh.vertices = l_v2.ToArray();
                mesh.SetIndices(l_i2.ToArray(), MeshTopology.Quads, 0);
                mesh.colors = l_c2.ToArray();

                mesh.normals = l_n2.ToArray();
                mesh.uv = l_u.ToArray();
            }
            else
            {
                // Only positions change per frame. MarkDynamic hints to Unity that this mesh is
                // updated often.
                mesh.vertices = l_v2.ToArray();
                mesh.MarkDynamic();
            }
        }
    }

    /// <summary>
    /// Scales markers with the camera's height above the hole minus 10: 0.125 per unit between 1
    /// and 3.5, otherwise 0.125. Example: a camera 12 above the hole gives height 2 and size 0.25.
    /// The largest size is 0.4375.
    /// </summary>
    public void PuttingGridSizeSetting() 
    {
        float height = CameraManager.instance.transform.position.y - Ground.HOLECUP_POSITION.y - 10.0f;
        if (height >= 1.0f)
        {
            quadsSize = 0.125f * Mathf.Min(height, 3.5f);
        }
        else 
        {
            quadsSize = 0.125f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // During BEFORE_PUTT_ROLLING everything is hidden and updates stop.
        if (GameManager.GetCurrentState() != InGameState.BEFORE_PUTT_ROLLING)
        {
            if (needToUpdateMesh == true)
            {
                // First pass after enabling: a full grid build, then colour limits from the
                // green's height range, then the marker mesh with its topology.
                if (initGrid == false)
                {
                    // The colour reference is the ball height plus the same lift as the grid.
                    base_y = GameManager.shot_start_pos.y + GRID_FLOATING_HEIGHT;

                    CalcVertice();
                    SetLineMesh();
                    SetCrossLineMesh();

                    greenPointArray = Ground.GetCurrentGreenPointArray();

                    if (greenPointArray != null)
                    {
                        float tmp_minus_y = 0, tmp_plus_y = 0;

                        for (int i = 0; i < greenPointArray.Length; i++)
                        {
                            if (i == 0)
                            {
                                tmp_minus_y = tmp_plus_y = greenPointArray[i].y;
                            }

                            if (greenPointArray[i].y < tmp_minus_y)
                            {
                                tmp_minus_y = greenPointArray[i].y;
                            }

                            if (greenPointArray[i].y > tmp_plus_y)
                            {
                                tmp_plus_y = greenPointArray[i].y;
                            }
                        }

                        // The limit becomes half the green's height range. Example: a lowest point
                        // of 1.0 and a highest of 2.0 give a centre of 1.5 and a limit of 0.5. An
                        // array with a single point or no points gives 0.
                        float center_y = (tmp_plus_y + tmp_minus_y) * 0.5f;

                        GRID_HEIGHT_DELTA_LIMIT = tmp_plus_y - center_y;
                        GRID_HEIGHT_DELTA_BASE = 0.1f;
                    }

                    QuadsUpdate(true);

                    initGrid = true;
                }

                // Normally only the markers move. While is_rotbtn_pressed is true, the grid is
                // rebuilt every frame to follow the new aim and the markers are hidden.
                if (GameManager.is_rotbtn_pressed == false)
                {
                    QuadsUpdate();
                }
                else
                {
                    base_y = GameManager.shot_start_pos.y + GRID_FLOATING_HEIGHT;

                    CalcVertice();
                    SetLineMesh();
                    SetCrossLineMesh();

                    if (quadsMeshRender != null && quadsMeshRender.enabled == true)
                    {
                        quadsMeshRender.enabled = false;
                    }
                }             
            }
        }
        else
        {
            needToUpdateMesh = false;

            if (crossLineMeshRender != null)
            {
                crossLineMeshRender.enabled = false;
            }

            if (lineMeshRender != null)
            {
                lineMeshRender.enabled = false;
            }

            if (quadsMeshRender != null)
            {
                quadsMeshRender.enabled = false;
            }
        }

        // The cross-line tone follows camera distance at 0.2 per unit, capped at a distance of 10
        // and never below 0.59. Example: 5 units gives 1.0, and 2 units gives 0.4, which is raised
        // to 0.59.
        if (lineMaterial != null && quadsMeshRender.enabled)
        {
            crossLineMeshRender = gameObject.GetComponent<MeshRenderer>();
            if (crossLineMeshRender != null)
            {
                float dist = Vector3.Distance(transform.position, GameManager.instance.CameraManager.transform.position);
                dist = Mathf.Clamp(dist, 0f, 10f);

                float toneDown = Mathf.Lerp(0f, 2f, dist / 10f);
                toneDown = Mathf.Max(0.59f, toneDown);

                crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", toneDown);
            }
        }
    }
}
