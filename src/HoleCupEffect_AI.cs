/*
 * Draws a vertical beam over the hole cup and plays hole-in effects through one static instance,
 * which Awake registers and the static methods use. Initialize runs once the ground is loaded. It
 * places the object 20 units below the hole and gives it a 2 by 300 quad. LateUpdate then turns
 * the beam to the camera's yaw and widens it with distance.
 */
using UnityEngine;

public class HoleCupEffect_AI : MonoBehaviour
{
    public GameObject[] effect_Objs;

    public MeshRenderer holeCupEffectRender;

    public Material NormalMaterial;

    public Material OverparMaterial;

	private void Awake()
    {
        instance = this;
        this.holeCupEffectRender = base.gameObject.GetComponent<MeshRenderer>();
    }
	
	private void OnDestroy()
    {
        MeshFilter meshFilter = base.GetComponent<MeshFilter>();
        if (meshFilter != null)
        {
            // The mesh built by Initialize is cleared here, and the static instance is reset so
            // later calls find null.
            Mesh mesh = meshFilter.mesh;
            mesh.Clear();
            meshFilter.mesh = null;
        }
        instance = null;
    }

    public static void Initialize()
    {
        instance.transform.position = Ground.HOLECUP_POSITION - Vector3.up * 20f;
        float beamWidth = 2f;
        float beamHeight = 300f;
        MeshFilter meshFilter = instance.gameObject.AddComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;
        // The bottom edge sits at the origin, so the beam rises from 20 below the hole to 280
        // above it.
        Vector3[] vertices = new Vector3[]
        {
            new Vector3(-beamWidth * 0.5f, 0f, 0f),
            new Vector3(beamWidth * 0.5f, 0f, 0f),
            new Vector3(-beamWidth * 0.5f, beamHeight, 0f),
            new Vector3(beamWidth * 0.5f, beamHeight, 0f)
        };
        mesh.vertices = vertices;
        // Two triangles, 0-2-1 and 2-3-1, form the quad, and its normals face -Z.
        mesh.triangles = new int[]
        {
            0,
            2,
            1,
            2,
            3,
            1
        };
        mesh.normals = new Vector3[]
        {
            -Vector3.forward,
            -Vector3.forward,
            -Vector3.forward,
            -Vector3.forward
        };
        mesh.uv = new Vector2[]
        {
            new Vector2(0f, 0f),
            new Vector2(1f, 0f),
            new Vector2(0f, 1f),
            new Vector2(1f, 1f)
        };
    }
	
	public static void Activate()
    {
		instance.holeCupEffectRender.enabled = true;
        instance.gameObject.SetActive(true);
    }
	
	public static void Deactivate()
    {
        instance.gameObject.SetActive(false);
    }

    public static void OverparStateUpdate(bool is_overpar)
    {
        MeshRenderer mr = instance.GetComponent<MeshRenderer>();
        if (mr == null)
        {
            return;
        }
        mr.sharedMaterial = instance.NormalMaterial;
    }

    private void LateUpdate()
    {
        Vector3 camEularAngles = this.transform.localEulerAngles;
        camEularAngles.y = CameraManager_AI.GetCameraEularAngles().y;
        this.transform.localEulerAngles = camEularAngles;
        float distance = NSUtils.GetDistance2D(this.transform.position, CameraManager_AI.GetCameraPosition());
        float cameraFOV = CameraManager_AI.GetCameraFOV();
        // 0.5235988 is 30° in radians, half of a 60° view. At 60° the width is 0.015 × distance,
        // so 100 units away gives 1.5. Narrower views shrink the beam, but it never drops below
        // 0.15.
        float width = 0.015f * distance * (Mathf.Tan(cameraFOV * 0.5f * Mathf.Deg2Rad) / Mathf.Tan(0.5235988f));
        Vector3 localScale = this.transform.localScale;
        localScale.x = Mathf.Max(width, 0.15f);
        this.transform.localScale = localScale;
    }

	private static HoleCupEffect_AI instance = null;

    public static void HoleInInit()
    {
        // Keeps the object active while hiding the beam and every effect, so that HoleInActivate
        // can show just one.
        instance.gameObject.SetActive(true);
        instance.holeCupEffectRender.enabled = false;
        for (int i = 0; i < instance.effect_Objs.Length; i++)
        {
            instance.effect_Objs[i].SetActive(false);
        }
    }

    public static void HoleInActivate(int holeInIndex)
    {
        HoleInInit();
        // holeInIndex must be a valid index into effect_Objs; the chosen effect is placed at the
        // hole cup.
        instance.effect_Objs[holeInIndex].transform.position = Ground.HOLECUP_POSITION;
        instance.effect_Objs[holeInIndex].SetActive(true);
    }
}
