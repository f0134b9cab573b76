/*
 * Draws a putting aid over the green along the current aim: a lattice of ground-hugging lines
 * coloured by height, thin ribbon quads along the same segments, and small markers that slide
 * along each segment toward its lower end. CalcVertice samples ground heights into world-space and
 * local-space segment endpoint pairs, then SetLineMesh and SetCrossLineMesh turn those pairs into
 * meshes, and QuadsUpdate animates the markers. Update runs the full build once per enable while
 * the flag is set, then animates the markers each frame, or rebuilds the grid every frame while
 * the rotation button is held. The list buffers are reused across builds, and SetCrossLineMesh and
 * QuadsUpdate both clear and refill l_n2 and l_u. CalcVertice must run before any mesh builder,
 * because the builders only read the point lists it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class PuttingGrid_AI : MonoBehaviour
{
	/// <summary>
	/// Columns run from -WIDTH_COUNT to WIDTH_COUNT+1, so a value of 1 gives four point columns at
	/// local x -1.5, -0.5, 0.5 and 1.5, making a grid three cells wide with cells one unit across.
	/// </summary>
	static readonly int WIDTH_COUNT = 1;
	/// <summary>
	/// Not readonly because CalcVertice recomputes it on every call; rows run from 0 to
	/// HEIGHT_COUNT inclusive along local z.
	/// </summary>
	static int HEIGHT_COUNT = 10;

	/// <summary>
	/// Added to every sampled ground height so the grid sits slightly above the surface; it is also
	/// added to base_y so flat ground maps to colorBASE.
	/// </summary>
	static readonly float GRID_FLOATING_HEIGHT = 0.05f;
	/// <summary>
	/// Height offsets from base_y that bound the colour bands in ColorFunction; Update overwrites
	/// both after the first build when green points exist.
	/// </summary>
	public float GRID_HEIGHT_DELTA_LIMIT = 0.5f;
	public float GRID_HEIGHT_DELTA_BASE = 0.15f;
	/// <summary>
	/// Turns the local height drop between a segment's two ends into marker loops per second in
	/// QuadsUpdate.
	/// </summary>
	float GRID_FLOWING_SPEED_FACTOR = 10.0f;

	public Material lineMaterial = null;
	public Material quadMaterial = null;
	
	public float meshUpdatedTime; 
	
	/// <summary>
	/// Half extent of each flowing marker quad, set from camera height by PuttingGridSizeSetting.
	/// </summary>
	public float quadsSize;
	/// <summary>
	/// Scratch values for one segment, reused for every segment in QuadsUpdate instead of being
	/// allocated per iteration.
	/// </summary>
	class QuadStruct
	{
		public Vector3 a = Vector3.zero;
		public Vector3 b = Vector3.zero;
		public float speed = 0;
		public float rate = 0;
		public Vector3 med = Vector3.zero;

		public Vector3  real_med = Vector3.zero;
		public float angle = 0;
		public Quaternion rot = Quaternion.identity;
		public Vector3 quadsVec = Vector3.zero;
		public int m;	
	}
	QuadStruct quadStruct = new QuadStruct();

	/// <summary>
	/// Endpoint pairs in world space, two entries per segment; rectPointList holds the same pairs
	/// in this object's local space at the same indices.
	/// </summary>
	List<Vector3> resultPointList;
	List<Vector3> rectPointList;
	
	private bool needToUpdateMesh = false;
	
	/// <summary>
	/// Reference height for colouring, set to the shot start height plus the float offset before
	/// each build.
	/// </summary>
	private float base_y = 0.0f;
	
	private readonly Color colorUP = new Color(1, 0, 0);
	private readonly Color colorUPBASE = new Color(1, 0.125f, 0);
	private readonly Color colorBASE = new Color(0, 1, 0);
	private readonly Color colorDOWNBASE = new Color(0, 0.125f, 1);
	private readonly Color colorDOWN = new Color(0, 0, 1);
	
	private readonly Color quadsColor = new Color(0.92f, 0.92f, 0.92f);
	
	List<Vector3> temp_v;		// 월드 버텍스
	List<Vector3> temp_os_v;	// 로컬 버텍스
	/// <summary>
	/// Shared by SetLineMesh and SetCrossLineMesh; each clears it before filling, so their contents
	/// never mix.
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
	
	public GameObject lineObject = null;
	public GameObject quadsObject = null;
	
	MeshRenderer lineMeshRender;
	MeshRenderer crossLineMeshRender;
	MeshRenderer quadsMeshRender;
	
	MeshFilter lineFilter;
	MeshFilter crossLineFilter;
	MeshFilter quadsFilter;
	
	
	//퍼팅 핀 수정에 사용할 부분 추가
	Vector3[] greenPointArray = null;
	
	/// <summary>
	/// Set true after the first full build; OnEnable and OnDisable reset it so the next enable
	/// rebuilds everything, including marker indices.
	/// </summary>
	bool initGrid = false;
	
	// 그리드 흐르게 하기
	float flowingSize = 0.0f;
	
	float dragDelta;
	bool topViewCheck;
	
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
		
		crossLineFilter = gameObject.GetComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		crossLineFilter.mesh = mesh;
		
		// The line mesh is filled with world-space points, so lineObject is moved under this
		// object's parent and does not take on the position and rotation CalcVertice gives this
		// object.
		lineObject.transform.parent = this.transform.parent;
		
		lineFilter = lineObject.GetComponent<MeshFilter>();
		Mesh mesh2 = new Mesh();
		lineFilter.mesh = mesh2;
		
		quadsFilter = quadsObject.GetComponent<MeshFilter>();
		
		Mesh mesh3 = new Mesh();
		quadsFilter.mesh = mesh3;
		
		if (lineMaterial != null)
		{
			crossLineMeshRender = gameObject.GetComponent<MeshRenderer>();
			if (crossLineMeshRender != null)
			{
				crossLineMeshRender.sharedMaterial = lineMaterial;

				// Editing sharedMaterial changes the material asset itself, which lineMesh also
				// uses, so the tone value reaches every renderer sharing lineMaterial; Update
				// later replaces it with a distance-based value.
				if (CommonDataCenter.Provider != null)
				{
					if (CommonDataCenter.Provider.GetThemeCode() == 130000)
						crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", 1.0f);
					else
						crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", 0.59f);
				}
			}
			quadsMeshRender = quadsObject.GetComponent<MeshRenderer>();
			if (quadsMeshRender != null)
				quadsMeshRender.sharedMaterial = quadMaterial;
			lineMeshRender = lineObject.GetComponent<MeshRenderer>();
			if (lineMeshRender != null)
				lineMeshRender.sharedMaterial = lineMaterial;
		}
	}
	

	
	private void OnEnable()
	{
		// Clearing initGrid together with setting the flag makes the next Update do the full
		// build, including QuadsUpdate(true).
		needToUpdateMesh = true;
		initGrid = false;
		
		greenPointArray = null;
		
		if ( lineObject != null)
		{
			lineObject.SetActive(true);
		}
		if (quadsObject != null)
		{
			quadsObject.SetActive(true);
		}
		// Needs CameraManager_AI.instance to exist when the component is enabled.
		PuttingGridSizeSetting();
	}
	
	private void OnDisable()
	{
		needToUpdateMesh = false;
		initGrid = false;
		
		greenPointArray = null;
		
		if ( lineObject != null)
		{
			lineObject.SetActive(false);
		}
		if (quadsObject != null)
		{
			quadsObject.SetActive(false);
		}
	}
	
	private void OnDestroy()
	{
		if(crossLineFilter != null)
		{
			Mesh mesh = crossLineFilter.mesh;
			mesh.Clear();
			crossLineFilter.mesh = null;
		}
		if(lineFilter != null)
		{
			Mesh mesh2 = lineFilter.mesh;
			mesh2.Clear();
			lineFilter.mesh = null;
		}
		if (quadsFilter != null)
		{
			Mesh mesh3 = quadsFilter.mesh;
			mesh3.Clear();
			quadsFilter.mesh = null;
		}
		
		lineMaterial = null;
		quadMaterial = null;
	}
	
	// 위치가 바뀌었거나, 각도가 바뀌었을 때 영향을 미치므로, 이벤트로 처리한다
	public void NeedToUpdateMesh()
	{
		// Turns the renderers back on because Update disables all three while the game is in
		// BEFORE_PUTT_ROLLING.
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
	
	public Vector3 EndGridPosition {
		// Returns the last point CalcVertice added: with HEIGHT_COUNT above zero this is the far
		// end of the column at local x 1.5; before any build, or when the list is empty, it
		// returns Vector3.zero.
		get {
			if (resultPointList != null && resultPointList.Count > 0) 
				return resultPointList[resultPointList.Count-1];
			
			return Vector3.zero;
		}
	}
	
	/// <summary>
	/// Picks one of four bands by comparing target with base_value. Example with base 0, BASE 0.15
	/// and LIMIT 0.5: target 0.075 gives rate 0.075/0.15 = 0.5, halfway from green to colorUPBASE;
	/// target 0.325 gives -0.175/-0.35 = 0.5, halfway to red; anything above 0.5 clamps to pure
	/// red. The final return is reached only when no comparison holds, such as a NaN target.
	/// </summary>
	private Color ColorFunction(float target, float base_value)
	{
		float topbase = base_value + GRID_HEIGHT_DELTA_LIMIT;
		float bottombase = base_value - GRID_HEIGHT_DELTA_LIMIT;	

		float hard_topbase = base_value + GRID_HEIGHT_DELTA_BASE;
		float hard_bottombase = base_value - GRID_HEIGHT_DELTA_BASE;

		if (base_value <= target && target < hard_topbase)
		{
			float rate = Mathf.Clamp01((base_value - target) / (base_value - hard_topbase));
			return Color.Lerp(colorBASE, colorUPBASE, rate);
		}
		else if (hard_topbase <= target)
		{
			float rate = Mathf.Clamp01((hard_topbase - target) / (hard_topbase - topbase));
			return Color.Lerp(colorUPBASE, colorUP, rate);
		}
		else if (hard_bottombase <= target && target < base_value)
		{
			float rate = Mathf.Clamp01((base_value - target) / (base_value - hard_bottombase));
			return Color.Lerp(colorBASE, colorDOWNBASE, rate);
		}
		else if (target < hard_bottombase)
		{
			float rate = Mathf.Clamp01((hard_bottombase - target) / (hard_bottombase - bottombase));
			return Color.Lerp(colorDOWNBASE, colorDOWN, rate);
		}
		
		return colorBASE;
	}
	
	private void CalcVertice()	// 버텍스만 계산해서 월드버텍스와 로컬버텍스 둘다 저장
	{
		// Puts the grid at the shot start and turns it to the aim; 57.29578 converts the radian
		// angle to degrees.
		this.transform.localPosition = GameManager_AI.shot_start_pos;
		
		this.transform.localEulerAngles = new Vector3 (0, 180 - GameManager_AI.current_angle * 57.29578f, 0);
		
		temp_v.Clear();
		temp_os_v.Clear();
		
		resultPointList.Clear();
		rectPointList.Clear();
		
		// The grid length is the whole-number distance to the hole plus two, capped by the max
		// shot distance. Example: a 6.7 unit putt with max distance 20 gives min(20, 6+2) = 8
		// rows, so each column has 9 points.
		HEIGHT_COUNT = Mathf.Min((int)GameManager_AI.shot_max_distance, (int)NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, Ground.HOLECUP_POSITION)+2);
		
		// 1. 월드버텍스와 로컬버텍스 둘다 구한다
		for (int i = -WIDTH_COUNT; i <= (WIDTH_COUNT+1); i++)
		{
			for (int j = 0; j <= HEIGHT_COUNT; j++)
			{
				// Local point at x = i - 0.5, z = j, moved to world space; its height is then
				// replaced by the ground height under it.
				Vector3 v = new Vector3(i-0.5f, 0, j);
				v = transform.TransformPoint(v);
				v.y = Ground.IntersectPoint(v.x, v.z).y + GRID_FLOATING_HEIGHT;
				
				// 홀에 걸치면 홀 안으로 쑤셔넣는다
				if(v.y < Ground.HOLECUP_POSITION.y && NSUtils.GetDistance2D(v, Ground.HOLECUP_POSITION) < 0.4f)
					v.y = Ground.HOLECUP_POSITION.y + GRID_FLOATING_HEIGHT;
				
				temp_v.Add(v);
				// The local copy is taken after the height change, so the local y values carry the
				// terrain relief used by the ribbons and markers.
				temp_os_v.Add(transform.InverseTransformPoint(v));
			}
		}// 월드버텍스와 로컬버텍스 둘다 구했다
		
		// 2. 월드버텍스로 결과를 만든다
		for (int i = -WIDTH_COUNT; i <= (WIDTH_COUNT+1); i++)
		{
			for (int j = 0; j <= HEIGHT_COUNT; j++)
			{
				// 버텍스를 계산한다
				int m = ((HEIGHT_COUNT+1) * (WIDTH_COUNT + i)) + j;
				int n = ((HEIGHT_COUNT+1) * (WIDTH_COUNT + i)) + j + 1;
				int p = ((HEIGHT_COUNT+1) * (WIDTH_COUNT + i + 1)) + j;
				
				if(j < HEIGHT_COUNT)	// 가로줄
				{
					resultPointList.Add(temp_v[m]);
					resultPointList.Add(temp_v[n]);
					
					rectPointList.Add(temp_os_v[m]);
					rectPointList.Add(temp_os_v[n]);
				}
				
				if(i < (WIDTH_COUNT+1))	// 세로줄
				{
					resultPointList.Add(temp_v[p]);
					resultPointList.Add(temp_v[m]);
				
					rectPointList.Add(temp_os_v[p]);
					rectPointList.Add(temp_os_v[m]);
				}
			}
		}
	}
	
	/// <summary>
	/// Each endpoint pair becomes one line with its own two vertices, so each end keeps its own
	/// height colour and the colour blends along the line.
	/// </summary>
	private void SetLineMesh()
	{
		if (lineFilter == null)
			return;
		
		// 버텍스 버퍼 클리어
		l_v.Clear();
		l_i.Clear();
		l_c.Clear();
		l_n.Clear();
		
		Vector3 v = new Vector3();
		
		for (int i = 0; i < resultPointList.Count/2; i++)
		{
			int m = l_v.Count;	// 인덱스 계산용! 2단위로 늘어나는게 정상, 중간에 끼는게 아니라 마지막에 넣어 주어야 한다.
			
			v = resultPointList[i*2];
			l_c.Add( ColorFunction(v.y, base_y) );
			l_v.Add(v);
			
			v = resultPointList[i*2+1];
			l_c.Add( ColorFunction(v.y, base_y) );
			l_v.Add(v);
			
			l_i.Add(m); l_i.Add(m+1);	// 해당 인덱스를 그대로 넘겨주지만, 2로 나눌 필요없이 기입하자. 기입되는 거 확인하고, 가독성을 생각해서~.
		}
		
		// 메시에 버텍스 버퍼 적용
		Mesh mesh = lineFilter.mesh;
		
		mesh.Clear();
		mesh.vertices = l_v.ToArray();
		mesh.SetIndices(l_i.ToArray(), MeshTopology.Lines, 0);
		mesh.colors = l_c.ToArray();
	}
	
	/// <summary>
	/// For each local segment, adds two four-vertex quads: a flat ribbon spread sideways by the
	/// cross product with up, and an upright ribbon spread along up. The sideways spread scales
	/// with the segment's horizontal length, about 0.03 each side for a one-unit cell, while the
	/// upright spread is a fixed 0.03.
	/// </summary>
	private void SetCrossLineMesh()
	{
		if (crossLineFilter == null)
			return;
		
		flowingSize = 0.03f;
		
		// 버텍스 버퍼 클리어
		l_v.Clear();
		l_i.Clear();
		l_c.Clear();
		
		l_n2.Clear();
		
		l_u.Clear();
		
		Vector3 v1 = Vector3.zero, v2 = Vector3.zero;
		Vector3 v3 = Vector3.zero;
		Vector3 vCross = Vector3.zero;
		
		int m = 0;
		
		Color color1, color2;
		float udata = 0;
		float ddata = 0;
		
		for (int i = 0; i < rectPointList.Count/2; i++)
		{
			v1 = rectPointList[i*2];
			v2 = rectPointList[i*2+1];
			
			v3 = v2 - v1;
			vCross = Vector3.Cross (v3, Vector3.up);
			
			m = l_v.Count;	// 인덱스 계산용! 중간에 끼는게 아니라 마지막에 넣어 주어야 한다.
			
			// Colours come from the endpoints' world heights, matching how SetLineMesh colours the
			// same segments.
			udata = transform.TransformPoint (v1).y;
			ddata = transform.TransformPoint (v2).y;
			
			color1 = ColorFunction( udata, base_y );
			color2 = ColorFunction( ddata, base_y );
			
			l_c.Add( color1 );
			l_c.Add( color1 );
			
			// Vertex order v1+, v1-, v2-, v2+ runs around the quad's edge, which the Quads
			// topology below needs to form a proper face.
			l_v.Add(v1 + vCross * flowingSize);
			l_v.Add(v1 - vCross * flowingSize);
			
			l_c.Add( color2 );
			l_c.Add( color2 );
			
			l_v.Add(v2 - vCross * flowingSize);
			l_v.Add(v2 + vCross * flowingSize);
			
			l_c.Add( color1 );
			l_c.Add( color1 );
			
			l_v.Add(v1 + Vector3.up * flowingSize);
			l_v.Add(v1 - Vector3.up * flowingSize);
			
			l_c.Add( color2 );
			l_c.Add( color2 );
			
			l_v.Add(v2 - Vector3.up * flowingSize);
			l_v.Add(v2 + Vector3.up * flowingSize);
			
			l_i.Add(m);
			l_i.Add(m+1);
			
			l_i.Add(m+2);
			l_i.Add(m+3);
			
			l_i.Add(m+4);
			l_i.Add(m+5);
			
			l_i.Add(m+6);
			l_i.Add(m+7);
			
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
		
		// 메시에 버텍스 버퍼 적용
		Mesh mesh = crossLineFilter.mesh;
		
		mesh.Clear();
		mesh.vertices = l_v.ToArray();
		mesh.SetIndices(l_i.ToArray(), MeshTopology.Quads, 0);
		mesh.colors = l_c.ToArray();
		mesh.normals = l_n2.ToArray();
		mesh.uv = l_u.ToArray ();
		
	}
	
	private void QuadsUpdate(bool isCreate = false)
	{
		// At graphic quality levels above 2 the markers are hidden and nothing else is updated.
		if (CommonDataCenter.graphicQualityLevel > 2)
		{
			if (quadsObject != null)
				quadsObject.SetActive(false);
			return;
		}
		else
		{
			if (quadsObject != null)
				quadsObject.SetActive(true);
		}

		
		if( quadsFilter == null )
			return;
		
		if (quadsMeshRender != null && quadsMeshRender.enabled == false)
		{
			quadsMeshRender.enabled = true;
		}
		
		if(GameManager_AI.m_topview_Putt || GameManager_AI.IsInMapView())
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
			
			if(isCreate)
			{
				l_i2.Clear();
				l_c2.Clear();
				l_n2.Clear();
				l_u.Clear();
			}

			float time = Time.time;
			
			for (int i = 0; i < rectPointList.Count/2; ++i)
			{
				quadStruct.a = rectPointList[i*2];
				quadStruct.b = rectPointList[i*2+1];
				// The speed sign follows the height drop. rate is the fractional part of
				// time*speed and stays in [0,1) for either sign, so downhill segments move the
				// marker from a to b and uphill ones from b to a, always toward the lower end.
				// Example: drop 0.05 gives speed 0.5; at time 3.4 the product is 1.7 and the
				// marker sits 70% along. A level segment keeps it at a.
				quadStruct.speed = (quadStruct.a.y - quadStruct.b.y) * GRID_FLOWING_SPEED_FACTOR;
				
				quadStruct.rate = (time*quadStruct.speed) - Mathf.FloorToInt(time*quadStruct.speed);
				
				quadStruct.med = Vector3.Lerp(quadStruct.a, quadStruct.b, quadStruct.rate);
				
				quadStruct.real_med = transform.TransformPoint(quadStruct.med);
				// Angle between straight up and the line from the marker to the camera; turning
				// the flat quad by it about local x tilts it toward the camera.
				quadStruct.angle = Mathf.Acos((CameraManager_AI.instance.transform.position.y - quadStruct.real_med.y)/NSUtils.GetDistance(quadStruct.real_med, CameraManager_AI.instance.transform.position));
				quadStruct.rot = Quaternion.AngleAxis(-quadStruct.angle * 57.29578f, new Vector3(1,0,0));
				quadStruct.m = l_v2.Count;	// 인덱스 계산용! 중간에 끼는게 아니라 마지막에 넣어 주어야 한다.
				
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
				
				// Only the create call builds indices, colours, normals and UVs. Later calls
				// replace vertex positions only, so they rely on rectPointList holding as many
				// segments as it did at the create call.
				if(isCreate)
				{
					l_c2.Add(quadsColor);
					l_c2.Add(quadsColor);
					l_c2.Add(quadsColor);
					l_c2.Add(quadsColor);
					
					l_i2.Add(quadStruct.m); l_i2.Add(quadStruct.m+1); l_i2.Add(quadStruct.m+2); l_i2.Add(quadStruct.m+3);
					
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
			
			if(isCreate)
			{
				mesh.Clear();
				mesh.vertices = l_v2.ToArray();
				mesh.SetIndices(l_i2.ToArray(), MeshTopology.Quads, 0);
				mesh.colors = l_c2.ToArray();
				mesh.normals = l_n2.ToArray();
				mesh.uv = l_u.ToArray ();
			}
			else
			{
				mesh.vertices = l_v2.ToArray();
				// Marks the mesh as often changed, since its vertices are replaced every frame.
				mesh.MarkDynamic();
				
			}
		}
	}
	
	void Update()
	{
		if (GameManager_AI.GetCurrentState() != InGameState.BEFORE_PUTT_ROLLING)	//퍼팅일때
		{
			if (needToUpdateMesh)	// 위치나, 메쉬가 바뀔 때...
			{
				// The full build runs once after each enable. The height thresholds below are set
				// after the line meshes were coloured, so they take effect on the next rebuild.
				if (!initGrid)
				{
					base_y = GameManager_AI.shot_start_pos.y + GRID_FLOATING_HEIGHT;
					
					CalcVertice();
					SetLineMesh();
					SetCrossLineMesh();
					
					greenPointArray = Ground.GetCurrentGreenPointArray();
					if (greenPointArray != null)
					{				
						float minimumY = 0;
						float maximumY = 0;
						
						for (int i = 0; i < greenPointArray.Length; ++i)
						{
							// The first point seeds both extremes. With an empty array both stay
							// 0, which gives a limit of 0.
							if (i == 0)
							{
								minimumY = maximumY = greenPointArray[i].y;
							}
							if (greenPointArray[i].y < minimumY)
							{
								minimumY = greenPointArray[i].y;
							}
							if (greenPointArray[i].y > maximumY)
							{
								maximumY = greenPointArray[i].y;
							}
						}
						
						float center = (maximumY + minimumY) * 0.5f;
						
						// The limit is half the green's height range. Example: heights from 1.2 to
						// 2.0 give a centre of 1.6 and a limit of 0.4.
						GRID_HEIGHT_DELTA_LIMIT = maximumY - center;
						GRID_HEIGHT_DELTA_BASE = 0.10f;
					}
					
					QuadsUpdate(true);
					initGrid = true;
				}
				
				if (!GameManager_AI.is_rotbtn_pressed)
				{
					QuadsUpdate();
				}
				else
				{
					// While rotating, the grid is rebuilt every frame to follow the aim. The
					// markers are hidden because their indices were built only at the create call.
					base_y = GameManager_AI.shot_start_pos.y + GRID_FLOATING_HEIGHT;
					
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
			// The flag is cleared here, so the grid stays hidden until NeedToUpdateMesh or a
			// re-enable sets it again.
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
		if (lineMaterial != null && quadsMeshRender.enabled) 
		{
			crossLineMeshRender = gameObject.GetComponent<MeshRenderer>();
			if (crossLineMeshRender != null)
			{
				// Camera distance is clamped to 0..10 and mapped linearly onto 0..2, with 0.59 as
				// the floor. Example: 4 units gives 0.8, and 2 units gives 0.4, raised to 0.59.
				// This runs every frame, whatever the game state.
				float distrate = Vector3.Distance(transform.position, GameManager_AI.instance.CameraManager_AI.transform.position);
				distrate = Mathf.Clamp(distrate, 0f, 10f);
				
				float tonedown = Mathf.Lerp(0f, 2f, distrate / 10f);
				
				tonedown = Mathf.Max(0.59f, tonedown);
				
				crossLineMeshRender.sharedMaterial.SetFloat("_ToneDown", tonedown);
			}
		}
	}
	
	public void PuttingGridSizeSetting()
	{
		// Camera height above the cup, less 4. Example: a camera 6.5 above the cup gives diff 2.5
		// and quadsSize 0.3125. diff is capped at 3.5, so the size tops out at 0.4375, and below 1
		// the size is 0.125.
		float diff = CameraManager_AI.instance.transform.position.y - Ground.HOLECUP_POSITION.y - 4.0f;
		if (diff >= 1.0f)
		{
			quadsSize = 0.125f * Mathf.Min(diff, 3.5f);
		}
		else
		{
			quadsSize = 0.125f;
		}
	}
	
}
