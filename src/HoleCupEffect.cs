/*
 * Drives a camera-facing beam quad over the hole cup and a set of hole-in effect objects, reached
 * through a static instance that Awake sets and OnDestroy clears. Initialize must run after the
 * instance exists and after Ground.HOLECUP_POSITION is set; it builds a 2 by 300 quad mesh. Each
 * LateUpdate turns the object to the camera's yaw and widens it with distance and field of view so
 * the beam keeps a readable size on screen.
 */
using UnityEngine;

public class HoleCupEffect : MonoBehaviour
{
	private static HoleCupEffect instance = null;

	public GameObject[] effect_Objs;
	public MeshRenderer holeCupEffectRender;
	public Material NormalMaterial;
	public Material OverparMaterial;

	private void Awake()
	{
		HoleCupEffect.instance = this;
		this.holeCupEffectRender = base.gameObject.GetComponent<MeshRenderer>();
	}

	private void OnDestroy()
	{
		// Clears and detaches the mesh built by Initialize before the static reference is dropped.
		MeshFilter meshFilter = base.GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			Mesh mesh = meshFilter.mesh;
			mesh.Clear();
			meshFilter.mesh = null;
		}
		HoleCupEffect.instance = null;
	}

	public static void Initialize()
	{
		// The base sits 20 units below the cup so the 300-unit beam rises through it.
		HoleCupEffect.instance.transform.position = Ground.HOLECUP_POSITION - Vector3.up * 20f;

		float beamWidth = 2f;
		float beamHeight = 300f;

		// Each call adds another MeshFilter component to the object.
		MeshFilter meshFilter = HoleCupEffect.instance.gameObject.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		meshFilter.mesh = mesh;

		// The quad spans x from -1 to 1 and y from 0 to 300 in local space, and its UVs map the
		// corners to 0..1.
		Vector3[] vertices = new Vector3[]
		{
			new Vector3(-beamWidth * 0.5f, 0f, 0f),
			new Vector3(beamWidth * 0.5f, 0f, 0f),
			new Vector3(-beamWidth * 0.5f, beamHeight, 0f),
			new Vector3(beamWidth * 0.5f, beamHeight, 0f)
		};
		mesh.vertices = vertices;

		int[] triangles = new int[]
		{
			0,
			2,
			1,
			2,
			3,
			1
		};
		mesh.triangles = triangles;

		Vector3[] normals = new Vector3[]
		{
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward
		};
		mesh.normals = normals;

		Vector2[] uv = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(1f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f)
		};
		mesh.uv = uv;
	}

	public static void Activate()
	{
		// Shows the beam and hides every hole-in effect.
		HoleCupEffect.instance.gameObject.SetActive(true);
		HoleCupEffect.instance.holeCupEffectRender.enabled = true;
		for (int i = 0; i < HoleCupEffect.instance.effect_Objs.Length; i++)
		{
			HoleCupEffect.instance.effect_Objs[i].SetActive(false);
		}
	}
	public static void Deactivate()
	{
		HoleCupEffect.instance.gameObject.SetActive(false);
	}

	public static void OverparStateUpdate(bool is_overpar)
	{
		// Returns quietly when no MeshRenderer is present; otherwise assigns NormalMaterial.
		MeshRenderer meshRenderer = HoleCupEffect.instance.GetComponent<MeshRenderer>();
		if (meshRenderer == null) return;
		meshRenderer.sharedMaterial = HoleCupEffect.instance.NormalMaterial;
	}

	public static void HoleInInit()
	{
		HoleCupEffect.instance.gameObject.SetActive(true);
		// Object active but beam renderer off and all effects hidden, ready for one effect to be
		// shown.
		HoleCupEffect.instance.holeCupEffectRender.enabled = false;
		for (int i = 0; i < HoleCupEffect.instance.effect_Objs.Length; i++)
		{
			HoleCupEffect.instance.effect_Objs[i].SetActive(false);
		}
	}

	public static void HoleInActivate(int holeInIndex)
	{
		HoleCupEffect.HoleInInit();
		// holeInIndex must be a valid index into effect_Objs.
		HoleCupEffect.instance.effect_Objs[holeInIndex].transform.position = Ground.HOLECUP_POSITION;
		HoleCupEffect.instance.effect_Objs[holeInIndex].SetActive(true);
	}

	private void LateUpdate()
	{
		Vector3 localEulerAngles = base.transform.localEulerAngles;
		// Only yaw follows the camera; the x and z angles are kept.
		localEulerAngles.y = CameraManager.GetCameraEularAngles().y;
		base.transform.localEulerAngles = localEulerAngles;

		float distance = NSUtils.GetDistance2D(base.transform.position, CameraManager.GetCameraPosition());
		float cameraFOV = CameraManager.GetCameraFOV();
		// 0.5235988 is 30 degrees in radians, so width is scaled relative to a 60-degree field of
		// view. Example: at distance 100 with a 60-degree view, 0.015 × 100 × 1 = 1.5; at distance
		// 5 it is 0.075, raised to the 0.15 floor.
		float width = 0.015f * distance * (Mathf.Tan(cameraFOV * 0.5f * Mathf.Deg2Rad) / Mathf.Tan(0.5235988f));

		Vector3 localScale = base.transform.localScale;
		localScale.x = Mathf.Max(width, 0.15f);
		base.transform.localScale = localScale;
	}
}
