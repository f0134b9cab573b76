/*
 * Draws drifting cloud billboards as one mesh: each cloud is four vertices and two triangles,
 * stored in cloud order in the MeshFilter's mesh. Start seeds the mesh and adds init_cloud random
 * clouds. After that, makeCloud appends one cloud every make_time seconds while there is wind.
 * Each Update copies the mesh data out, pushes every vertex along the wind and snaps each cloud's
 * height back onto a sphere through gety. It then removes clouds that left the sphere, turns each
 * quad to the camera's yaw and writes the vertices back. num_of_cloud is the count every pass
 * indexes by, so it has to equal the mesh's vertex count divided by four.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudManager : MonoBehaviour {
	
	public Camera main_camera;
	public float go_height = 300;
	public int Cloud_height;
	public int Cloud_width;
	public Vector3 wind_dir = new Vector3(-1,0,0);
	/// <summary>
	/// Added to every vertex along wind_dir once per Update call; the step is not multiplied by
	/// Time.deltaTime.
	/// </summary>
	public float wind_speed = 3;
	/// <summary>
	/// Clouds ride the upper surface of a sphere of this radius around the mesh origin, lowered by
	/// distance (see gety), and a cloud past radius on any axis is removed.
	/// </summary>
	public float radius;
	public float distance;
	public int init_cloud = 10;
	/// <summary>
	/// New triangles use num_of_cloud*4 as their first vertex index, so this must start equal to
	/// the seeded vertex count divided by four.
	/// </summary>
	public int num_of_cloud;
	public float make_time = 1;
	float angle;
	float time;
	public Vector3[] vert = new Vector3[0];
	Vector3[] norm = new Vector3[0];
	public Vector2[] uv = new Vector2[0];
	public int[] tri = new int[0];
	// Use this for initialization
		

	void Start () {
		// The MeshFilter must hold this mesh before initCloud runs, because initCloud and every
		// later pass read and write GetComponent<MeshFilter>().mesh.
		Mesh mesh = new Mesh();
		mesh.vertices = vert;
		mesh.normals = norm;
		mesh.uv = uv;
		mesh.triangles = tri;
		renderer.castShadows = false;
		renderer.receiveShadows = false;
		gameObject.GetComponent<MeshFilter> ().mesh = mesh;
		initCloud ();
		time = make_time;
	}
	
	// Update is called once per frame
	void Update () {
		// With no wind nothing drifts out of range, so no cloud is added then.
		if (time <= 0 && wind_dir.magnitude != 0) {
			makeCloud ();
			time = make_time;
		} else {
			time -= Time.deltaTime;
		}
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		vert = mesh.vertices;
		norm = mesh.normals;
		uv = mesh.uv;
		tri = mesh.triangles;
		for (int i=0; i<vert.Length; i++) {
			vert[i] += wind_dir*wind_speed;
		}
		angle = main_camera.transform.eulerAngles.y;
		// The first pass takes the center as the midpoint of corners 0 and 3. These lie diagonally
		// opposite in both the axis-aligned and the camera-facing layout, so the midpoint also
		// holds for last frame's turned quads.
		for (int i=0; i<num_of_cloud; i++) {
			float x = (vert[i*4].x+vert[i*4+3].x)/2;
			float z = (vert[i*4].z+vert[i*4+3].z)/2;
			float y = gety (radius, x, z, distance);
			// Rebuilds a full-size axis-aligned quad at the sphere height. Cloud_width/2 is
			// integer division, so a width of 25 gives a half-width of 12.
			vert[i*4] = new Vector3 (x-Cloud_width/2, y-Cloud_height/2, z);
			vert[i*4+1] = new Vector3 (x-Cloud_width/2, y+Cloud_height/2, z);
			vert[i*4+2] = new Vector3 (x+Cloud_width/2, y-Cloud_height/2, z);
			vert[i*4+3] = new Vector3 (x+Cloud_width/2, y+Cloud_height/2, z);

			// Outside the sphere gety returns NaN, which fails every comparison here, so an explicit
			// NaN test is what catches those clouds.
			if (float.IsNaN(y) || y < -Cloud_height || Mathf.Abs(x) > radius || Mathf.Abs(y) > radius || Mathf.Abs(z) > radius) {
				// removeCloud shifts later clouds down four slots, so the scan restarts at cloud 0
				// (i is 0 after the increment) on vertices reloaded from the shortened mesh.
				removeCloud (i);
				i = -1;
				vert = mesh.vertices;
			}
				
		}
	
		angle = main_camera.transform.eulerAngles.y;
		// The second pass uses yaw a and half-width h to place the left edge at (x - h·cos a, z +
		// h·sin a) and, via a+180, the right edge at (x + h·cos a, z - h·sin a). For h=10 and a=90
		// that gives (x, z+10) and (x, z-10).
		for (int i=0; i<num_of_cloud; i++) {
			float x = (vert[i*4].x+vert[i*4+3].x)/2;
			float z = (vert[i*4].z+vert[i*4+3].z)/2;
			// Subtracting Cloud_height/2 again makes the quad span y - Cloud_height up to y; this
			// does not build up, because the next first pass recomputes y from gety.
			vert[i*4] = new Vector3 (x+Cloud_width/2*-Mathf.Cos(angle*Mathf.Deg2Rad), vert[i*4].y - Cloud_height/2, z+Cloud_width/2*Mathf.Sin(angle*Mathf.Deg2Rad));
			vert[i*4+1] = new Vector3 (x+Cloud_width/2*-Mathf.Cos(angle*Mathf.Deg2Rad), vert[i*4+1].y - Cloud_height/2, z+Cloud_width/2*Mathf.Sin(angle*Mathf.Deg2Rad));
			vert[i*4+2] = new Vector3 (x+Cloud_width/2*-Mathf.Cos((angle+180)*Mathf.Deg2Rad), vert[i*4+2].y - Cloud_height/2, z+Cloud_width/2*Mathf.Sin((angle+180)*Mathf.Deg2Rad));
			vert[i*4+3] = new Vector3 (x+Cloud_width/2*-Mathf.Cos((angle+180)*Mathf.Deg2Rad), vert[i*4+3].y - Cloud_height/2, z+Cloud_width/2*Mathf.Sin((angle+180)*Mathf.Deg2Rad));
		}
	
		mesh.vertices = vert;
	}

	/// <summary>
	/// Height of the upper surface of x²+y²+z²=r² above (x, z), minus d: r=100, x=60, z=0, d=50
	/// gives 80-50=30. When x²+z² exceeds r² the root is NaN.
	/// </summary>
	float gety(float r, float x, float z, float d)
	{
		return Mathf.Sqrt (Mathf.Pow (r, 2) - Mathf.Pow(x, 2) - Mathf.Pow(z, 2)) - d;
	}

	float getz(float r, float x, float d)
	{
		return Mathf.Sqrt (Mathf.Pow (r, 2) - Mathf.Pow(x, 2) - Mathf.Pow(d, 2));
	}

	void initCloud()
	{
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		List<Vector3> vertice_list = new List<Vector3> (mesh.vertices);
		List<Vector3> normals_list = new List<Vector3> (mesh.normals);
		List<Vector2> uv_list = new List<Vector2> (mesh.uv);
		List<int> triangle_list = new List<int> (mesh.triangles);
		// x and z come from the square [-radius, radius], so clouds drawn in its corners get a NaN
		// height and are removed by the first Update.
		for (int i=init_cloud; i>0; i--) {
			float x = Random.Range(-radius, radius);
			float z = Random.Range(-radius, radius);
			float y = gety(radius, x, z, distance);
			float scale = Random.Range(0.3f,1.2f);
			vertice_list.Add(new Vector3(x-Cloud_width/2*scale, y-Cloud_height/2*scale, z));
			vertice_list.Add(new Vector3(x-Cloud_width/2*scale, y+Cloud_height/2, z));
			vertice_list.Add(new Vector3(x+Cloud_width/2*scale, y-Cloud_height/2*scale, z));
			vertice_list.Add(new Vector3(x+Cloud_width/2*scale, y+Cloud_height/2, z));
			normals_list.Add(new Vector3(0,0,1));
			normals_list.Add(new Vector3(0,0,1));
			normals_list.Add(new Vector3(0,0,1));
			normals_list.Add(new Vector3(0,0,1));
		
			// Integer Random.Range excludes its upper bound, so a is 0 to 3 and picks one quarter
			// of the texture.
			int a = Random.Range(0,4);
			if(a == 0) {
				uv_list.Add(new Vector2(0,0));
				uv_list.Add(new Vector2(0,0.5f));
				uv_list.Add(new Vector2(0.5f,0));
				uv_list.Add(new Vector2(0.5f,0.5f));
			} else if(a == 1) {
				uv_list.Add(new Vector2(0,0.5f));
				uv_list.Add(new Vector2(0,1));
				uv_list.Add(new Vector2(0.5f,0.5f));
				uv_list.Add(new Vector2(0.5f,1));
			} else if(a == 2) {
				uv_list.Add(new Vector2(0.5f,0));
				uv_list.Add(new Vector2(0.5f,0.5f));
				uv_list.Add(new Vector2(1,0));
				uv_list.Add(new Vector2(1,0.5f));
			} else {
				uv_list.Add(new Vector2(0.5f,0.5f));
				uv_list.Add(new Vector2(0.5f,1));
				uv_list.Add(new Vector2(1,0.5f));
				uv_list.Add(new Vector2(1,1));
			}
			
			triangle_list.Add(num_of_cloud*4);
			triangle_list.Add(num_of_cloud*4+1);
			triangle_list.Add(num_of_cloud*4+2);
			triangle_list.Add(num_of_cloud*4+2);
			triangle_list.Add(num_of_cloud*4+1);
			triangle_list.Add(num_of_cloud*4+3);
			num_of_cloud ++;
		}

		mesh.vertices = vertice_list.ToArray ();
		mesh.normals = normals_list.ToArray ();
		mesh.uv = uv_list.ToArray ();
		mesh.triangles = triangle_list.ToArray ();
	}

	void makeCloud() {
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		List<Vector3> vertice_list = new List<Vector3> (mesh.vertices);
		List<Vector3> normals_list = new List<Vector3> (mesh.normals);
		List<Vector2> uv_list = new List<Vector2> (mesh.uv);
		List<int> triangle_list = new List<int> (mesh.triangles);

		// r is the radius of the circle where gety is zero, and z takes the positive root, so new
		// clouds start on its +z half at height 0. For example, radius 100 and distance 60 give
		// r=80, and x=0 then gives z=80 and y=60-60=0.
		float r = Mathf.Sqrt (radius*radius - distance*distance);
		float x = Random.Range (-r, r);
		float z = Mathf.Sqrt (r * r - x * x);
		float y = gety (radius, x, z, distance);
		Vector3 center = new Vector3 (x, y, z);
		float scale = Random.Range (0.3f, 1.2f);

		vertice_list.Add (center + new Vector3 (-Cloud_width / 2 * scale, -Cloud_height / 2 * scale, 0));
		vertice_list.Add (center + new Vector3 (-Cloud_width / 2 * scale, Cloud_height / 2, 0));
		vertice_list.Add (center + new Vector3 (Cloud_width / 2 * scale, -Cloud_height / 2 * scale, 0));
		vertice_list.Add (center + new Vector3 (Cloud_width / 2 * scale, Cloud_height / 2, 0));

		normals_list.Add (new Vector3 (0, 0, 1));
		normals_list.Add (new Vector3 (0, 0, 1));
		normals_list.Add (new Vector3 (0, 0, 1));
		normals_list.Add (new Vector3 (0, 0, 1));
	
		int a = Random.Range (0, 4);
		if (a == 0) {
			uv_list.Add (new Vector2 (0, 0));
			uv_list.Add (new Vector2 (0, 0.5f));
			uv_list.Add (new Vector2 (0.5f, 0));
			uv_list.Add (new Vector2 (0.5f, 0.5f));
		} else if (a == 1) {
			uv_list.Add (new Vector2 (0, 0.5f));
			uv_list.Add (new Vector2 (0, 1));
			uv_list.Add (new Vector2 (0.5f, 0.5f));
			uv_list.Add (new Vector2 (0.5f, 1));
		} else if (a == 2) {
			uv_list.Add (new Vector2 (0.5f, 0));
			uv_list.Add (new Vector2 (0.5f, 0.5f));
			uv_list.Add (new Vector2 (1, 0));
			uv_list.Add (new Vector2 (1, 0.5f));
		} else {
			uv_list.Add (new Vector2 (0.5f, 0.5f));
			uv_list.Add (new Vector2 (0.5f, 1));
			uv_list.Add (new Vector2 (1, 0.5f));
			uv_list.Add (new Vector2 (1, 1));
		}
	
		triangle_list.Add (num_of_cloud * 4);
		triangle_list.Add (num_of_cloud * 4 + 1);
		triangle_list.Add (num_of_cloud * 4 + 2);
		triangle_list.Add (num_of_cloud * 4 + 2);
		triangle_list.Add (num_of_cloud * 4 + 1);
		triangle_list.Add (num_of_cloud * 4 + 3);
		num_of_cloud++;
		mesh.vertices = vertice_list.ToArray ();
		mesh.normals = normals_list.ToArray ();
		mesh.uv = uv_list.ToArray ();
		mesh.triangles = triangle_list.ToArray ();
	}

	void removeCloud(int idx) {
		Mesh mesh = GetComponent<MeshFilter> ().mesh;
		List<Vector3> vertice_list = new List<Vector3> (mesh.vertices);
		List<Vector3> normals_list = new List<Vector3> (mesh.normals);
		List<Vector2> uv_list = new List<Vector2> (mesh.uv);
		List<int> triangle_list = new List<int> (mesh.triangles);
		
		vertice_list.RemoveRange (idx*4, 4);
		normals_list.RemoveRange (idx*4, 4);
		uv_list.RemoveRange (idx*4, 4);
		// Each cloud's six indices repeat one pattern offset by four per cloud. After four
		// vertices go, the list stays right once its last six indices, which would point past the
		// end, are dropped.
		triangle_list.RemoveRange (triangle_list.Count - 6, 6);
		num_of_cloud --;

		// Clearing first drops the old triangles; otherwise Unity rejects a vertex array smaller
		// than the indices those triangles still reference.
		mesh.Clear ();
		mesh.vertices = vertice_list.ToArray ();
		mesh.normals = normals_list.ToArray ();
		mesh.uv = uv_list.ToArray ();
		mesh.triangles = triangle_list.ToArray ();
	}
}
