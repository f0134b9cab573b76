///
/// Desc : Ground Script
/// 
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds course state in static fields that the loader fills before the ground object exists.
/// </summary>
public class Ground : MonoBehaviour
{	
	public GameObject Tee;

	public Collider[] MeshColliders;
	public Collider HoleCupCollider;

	public static List<Vector3> PointList = new List<Vector3>();
	public static List<Vector3> LineAList = new List<Vector3>();
	public static List<Vector3> LineBList = new List<Vector3>();
	/// <summary>
	/// AreaList and TargetList are parallel: area i maps to view target i.
	/// </summary>
	public static List<List<Vector3>> AreaList = new List<List<Vector3>>();
	public static List<Vector3> TargetList = new List<Vector3>();
	
	public static List<KeyValuePair<AnimationState,float>> AnimStateList = new List<KeyValuePair<AnimationState, float>>();
	public static List<KeyValuePair<Animator,float>> AnimatorList = new List<KeyValuePair<Animator, float>>();

	public static List<Transform> CeilingList = new List<Transform>();

	static Ground instance = null;
	
	public static Vector3 TEE_POSITION = Vector3.zero;							// Tee 시작 위치
	/// <summary>
	/// Default cup position until a bundle header overwrites it.
	/// </summary>
	public static Vector3 HOLECUP_POSITION = new Vector3(19.53695f, -4.159666f, -180.9261f);// Hole Cup 위치
	public static float GREEN_RADIUS = 35f;										// 홀당 그린 반경 (자로 잰것 처럼)
	public static Vector3 GREEN_CENTER = HOLECUP_POSITION;						// 해당 홀의 그린 中心
	/// <summary>
	/// Scene에 Script가 추가될 때 한번 호출된다.
	/// </summary>
	void Start ()
	{		
		instance = this;
		
		// Adds the cup position each time a ground starts, so the list grows across loads unless
		// cleared elsewhere.
		PointList.Add(HOLECUP_POSITION);	
	}
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Ground 오브젝트의 Transform을 반환 한다.
	/// </summary>
	public static Transform Transform
	{
		// Throws if no ground is live, since instance is null until Start and after OnDestroy.
		get { return instance.transform; }
	}

	public static Vector3 GetBestViewPoint(Vector3 base_point)
	{
		Vector3 resultPos;

		// The first area containing the point wins, so overlapping areas resolve by file order;
		// none matching falls back to the cup.
		for(int i = 0; i < AreaList.Count; i++)
		{
			if(GeometryLib.IsInsidePolygon_2D(base_point, AreaList[i]))
			{
				resultPos = TargetList[i];
				return resultPos;
			}
		}
		
		resultPos = HOLECUP_POSITION;
		return resultPos;
	}

	/// <summary>
	/// 해당 위치가 그린에 들어갔는지 확인하는 함수.
	/// </summary>
	/// <param name="location">Location.</param>
	public static bool IsInGreen(Vector3 location)
	{
		Vector3 compare = location - GREEN_CENTER;
		compare.y = 0;
		// Distance is measured on XZ only, so height differences never take a point off the green.
		return compare.magnitude <= GREEN_RADIUS;		
	}

	/// <summary>
	/// X,Z 좌표를 통해 이론적 Y값을 구한다. 커서 위치 이슈로 인한 x,z 좌표 Setter 추가
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public static Vector3 IntersectPoint(float x, float z)
	{
		Vector3 result = new Vector3(x, 0, z);

		// Layer 8 holds the ground colliders.
		int layerMask = 1 << 8;  // Ground 오브젝트들
		
		RaycastHit hit;
		
		// The ray starts 1000 above and runs 2000 down, so ground between y = 1000 and y = -1000
		// is found.
		bool isCollided = Physics.Raycast(result + Vector3.up * 1000f, -Vector3.up, out hit, 2000f, layerMask);
		
		if (!isCollided)
		{
			// A miss yields height 0, not an error.
			result.y = 0.0f;
		}
		else
		{
			result.y = hit.point.y;
		}

		return result;	
	}

	/// <summary>
	/// X,Z 좌표를 통해 이론적 Y값을 구한다. 커서 위치 이슈로 인한 x,z 좌표 Setter 추가 (태그 값 반환)
	/// </summary>
	/// <returns>The point.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public static Vector3 IntersectPoint(float x, float z, out string tag_name)
	{
		Vector3 result = new Vector3(x, 0, z);

		int layerMask = 1 << 8;  // Ground 오브젝트들
		
		RaycastHit hit;

		bool isCollided = Physics.Raycast(result + Vector3.up * 1000f, -Vector3.up, out hit, 2000f, layerMask);
		
		if (!isCollided)
		{
			result.y = 0.0f;
			// A miss returns an empty tag.
			tag_name = string.Empty;
		}
		else
		{
			result.y = hit.point.y;
			tag_name = hit.transform.tag;
		}
		
		return result;	
	}
	
	/// <summary>
	/// 지면에서의 노말을 찾아오는 함수. 볼 착지 후 방향전환
	/// </summary>
	/// <returns>The normal.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public static Vector3 IntersectNormal(float x, float z)
	{
		Vector3 result = new Vector3(x, 0, z);
		// A miss yields straight up.
		Vector3 normal = new Vector3(0,1,0);

		int layerMask = 1 << 8;  // Ground 오브젝트들
		
		RaycastHit hit;
		
		bool isCollided = Physics.Raycast(result + Vector3.up * 1000f, -Vector3.up, out hit, 2000f, layerMask);
		
		if (isCollided)
		{
			normal = hit.normal;
		}
		
		return normal;
	}

	/// <summary>
	/// X, Z 좌표에서 TeeShotZone 에 있는지 체크 해준다.
	/// </summary>
	/// <returns><c>true</c>, if in tee shot zone was ised, <c>false</c> otherwise.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="z">The z coordinate.</param>
	public static bool IsInTeeShotZone(float x, float z)
	{
		Vector3 location = new Vector3(x, 0, z);
		string collision_name;

		int layerMask = 1 << 8;  // Ground 오브젝트들
		
		RaycastHit hit;
		
		bool isCollided = Physics.Raycast(location + Vector3.up * 1000f, -Vector3.up, out hit, 2000f, layerMask);
		
		if (!isCollided)
		{
			location.y = 0.0f;
			collision_name = string.Empty;
		}
		else
		{
			location.y = hit.point.y;
			collision_name = hit.transform.name;
		}
		
		// Matches on object name, case-insensitive, not on tag.
		return collision_name.ToLower().Contains("teeshotzone");
	}

	/// <summary>
	/// 해당 위치가 홀컵 영역 내부에 있는지 확인한다.
	/// </summary>
	/// <returns><c>true</c>, if in hole cup was ised, <c>false</c> otherwise.</returns>
	/// <param name="location">Location.</param>
	public static bool IsInHoleCup(Vector3 location)
	{
		// Uses the axis-aligned bounds box, so corners outside a round cup still count as inside.
		return instance.HoleCupCollider.bounds.Contains(location);
	}

	public static void PlayAllObjectAnimation()
	{
		for (int i = 0; i < AnimStateList.Count; i++)
		{
			// Restores each stored speed, the pair's value, undoing StopAllObjectAnimation.
			AnimStateList[i].Key.speed = AnimStateList[i].Value;
		}
		
		for (int i = 0; i < AnimatorList.Count; i++)
		{
			AnimatorList[i].Key.speed = AnimatorList[i].Value;
		}
	}

	public static void StopAllObjectAnimation()
	{
		for (int i = 0; i < AnimStateList.Count; i++)
		{
			AnimStateList[i].Key.speed = 0;
		}
		
		for (int i = 0; i < AnimatorList.Count; i++)
		{
			AnimatorList[i].Key.speed = 0;
		}
	}

	/// <summary>
	/// 지형에 있는 그린 오브젝트 중 특정 난이도에 따른 그린을 활성화한다.
	/// </summary>
	/// <param name="greenLevel">Green level.</param>
	public static void SetGroundGreenObject(Shared.eGreenLevel greenLevel, PhysicMaterial greenPhysic)
	{
		if (instance == null)
			return;

		// 지형에 있는 그린영역 별 Green 오브젝트를 찾는다. 
		Dictionary<Shared.eGreenLevel, Transform> green_dics = new Dictionary<Shared.eGreenLevel, Transform>();
		
		// Includes inactive children so greens turned off by an earlier call are still found.
		Transform[] chars = instance.gameObject.GetComponentsInChildren<Transform>(true);
		
		for (int c = 0; c < chars.Length; c++)
		{
			// Stops scanning once all four levels are found.
			if(green_dics.ContainsKey( Shared.eGreenLevel.EASY ) 
			   && green_dics.ContainsKey( Shared.eGreenLevel.NORMAL ) 
			   && green_dics.ContainsKey( Shared.eGreenLevel.HARD )
			   && green_dics.ContainsKey( Shared.eGreenLevel.VERYHARD ))
				break;
			
			Transform green = chars[c];
			
			if(green.name.Contains("_Green_00") == true)
			{
				// A second object matching the same level makes Dictionary.Add throw.
				green_dics.Add(Shared.eGreenLevel.EASY, green);
			}
			else if(green.name.Contains("_Green_01") == true)
			{
				green_dics.Add(Shared.eGreenLevel.NORMAL, green);
			}
			else if(green.name.Contains("_Green_02") == true)
			{
				green_dics.Add(Shared.eGreenLevel.HARD, green);
			}
			else if(green.name.Contains("_Green_03") == true)
			{
				green_dics.Add(Shared.eGreenLevel.VERYHARD, green);
			}
		}
		
		Transform findGreen = null;
		// If the course has no green for the chosen level, all greens stay as they were.
		if( green_dics.TryGetValue( greenLevel, out findGreen ) == false )
			return;            
		
		if( green_dics.Count > 0)
		{		
			List<Shared.eGreenLevel> keyList = new List<Shared.eGreenLevel>(green_dics.Keys);
			
			for(int i = 0; i < keyList.Count; i++)
			{
				Shared.eGreenLevel level_key = keyList[i];
				
				Transform green_value = green_dics[level_key];
				
				if(level_key == greenLevel)
				{
					green_value.gameObject.SetActive( true );	
				}
				else
				{
					green_value.gameObject.SetActive( false );			
				}
			}
		}
		
		GameObject go = findGreen.gameObject;
		
		if( go != null )
		{
			MeshCollider mesh_col = go.GetComponent<MeshCollider>();
			
			// Only the chosen green gets the given physics material.
			mesh_col.sharedMaterial = greenPhysic;
		}
	}

	public static Vector3[] GetCurrentGreenPointArray()
	{
		if (instance == null)
			return null;
		
		Vector3[] result = null;
		
		int layerMask = 1 << 8;  // Ground 오브젝트들
		
		RaycastHit hit;
		
		// Casts down from the shot start, so that position must be above the green for a hit.
		bool isCollided = Physics.Raycast(GameManager.shot_start_pos, -Vector3.up, out hit, 2000f, layerMask);
		
		if (isCollided)
		{
			string tag = hit.transform.tag;
			if (tag == "Green")
			{
				MeshFilter mesh = hit.collider.GetComponent<MeshFilter>();
				if (mesh && mesh.sharedMesh)
				{
					// Vertices are in the mesh's local space.
					result = mesh.sharedMesh.vertices;                   
				}
			}
		}
		
		return result;
	}
}
