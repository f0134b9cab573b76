/*
 * Loads a ground scene from a single compressed byte block. StartLoad inflates the block and reads
 * tee, hole-cup and target-area points into Ground's static lists. It then reads the lightmap
 * settings and texture names, and starts building an asset bundle from the remaining bytes. Update
 * is polled and runs the handler for the current load state: wait for the bundle, load the
 * "Ground" prefab and lightmap textures, then instantiate, apply lightmaps and unload the bundle.
 * With async loading off, the prefab and textures are loaded synchronously once the bundle exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ComponentAce.Compression.Libs.zlib;
using NetworkLibrary;
using UnityEngine;

public class GroundResouceLoader_AI
{
	public static readonly string LOADING_OBJ_NAME = "Ground";

	private static GroundResouceLoader_AI _instance;

	private AssetBundleCreateRequest m_abcr;

	private AssetBundleRequest m_abr;

	private AssetBundle m_assetBundle;

	private Dictionary<string, AssetBundleRequest> m_abrDic;

	private ColorSpace m_bakedColorSpace;

	private LightmapsMode m_lightmapsMode;

	public GameObject m_ground;

	private List<string> m_lightmapName;

	public eGroundResourceLoadState m_LoadState;

	private byte[] m_groundData;

	private int m_offset;

	/// <summary>
	/// Dispatch table indexed by load state. Each constructor call rebinds all four slots to the
	/// newest instance, even when _instance keeps the first one.
	/// </summary>
	public static GroundResouceLoader_AI.GL_Process[] processFunc = new GroundResouceLoader_AI.GL_Process[4];

	public bool m_bUseLoadASync;

	private bool m_bGroundLoad_Finished;

	private bool m_bLightmapLoad_Finished;

	public GroundResouceLoader_AI()
	{
		if (GroundResouceLoader_AI._instance == null)
		{
			GroundResouceLoader_AI._instance = this;
		}
		GroundResouceLoader_AI.processFunc[0] = new GroundResouceLoader_AI.GL_Process(this.SM_IDLE);
		GroundResouceLoader_AI.processFunc[1] = new GroundResouceLoader_AI.GL_Process(this.SM_CREATE_ASSETBUNDLE_CHECK);
		GroundResouceLoader_AI.processFunc[2] = new GroundResouceLoader_AI.GL_Process(this.SM_GROUND_GAMEOBJECT_LOAD);
		GroundResouceLoader_AI.processFunc[3] = new GroundResouceLoader_AI.GL_Process(this.SM_LOAD_DONE);
	}

	public void SetLoadState(eGroundResourceLoadState state)
	{
		this.m_LoadState = state;
	}

	public eGroundResourceLoadState GetLoadState()
	{
		return this.m_LoadState;
	}

	public void Update()
	{
		// Casts the state to an int index, so the enum's values must match slots 0 to 3: idle,
		// bundle check, object load and done.
		GroundResouceLoader_AI.processFunc[(int)this.m_LoadState]();
	}

	private void SM_IDLE()
	{
	}

	private void SM_GROUND_GAMEOBJECT_LOAD()
	{
		// In sync mode this condition holds on the first call, so the ground is instantiated at
		// once. In async mode it waits until the prefab request reports isDone.
		if (!this.m_bGroundLoad_Finished && (!this.m_bUseLoadASync || (this.m_bUseLoadASync && this.m_abr.isDone)))
		{
			this.m_bGroundLoad_Finished = true;
			this.InstantiateGround();
		}
		// Sync mode skips this check because LoadLightMapTexture has already set the lightmap
		// flag.
		if (!this.m_bLightmapLoad_Finished && this.m_bUseLoadASync)
		{
			bool done = true;
			for (int i = 0; i < this.m_lightmapName.Count; i++)
			{
				if (!this.m_abrDic[this.m_lightmapName[i]].isDone)
				{
					done = false;
					break;
				}
			}
			if (done)
			{
				this.m_bLightmapLoad_Finished = true;
			}
		}
		// SetLightMap still reads textures from the bundle, so it must run before UnloadUnused
		// unloads it.
		if (this.m_bLightmapLoad_Finished && this.m_bGroundLoad_Finished)
		{
			this.SetLightMap();
			this.UnloadUnused();
			this.GroundInit();
			this.SetLoadState(eGroundResourceLoadState.LOAD_DONE);
		}
	}

	private void SM_CREATE_ASSETBUNDLE_CHECK()
	{
		// Polled each frame until the bundle request completes. Only then can prefab and texture
		// loads be started on the bundle.
		if (this.CreateAssetBundle_Check())
		{
			this.LoadGroundGameObject();
			this.LoadLightMapTexture();
			this.SetLoadState(eGroundResourceLoadState.GROUND_GAMEOBJECT_LOAD);
		}
	}

	private void SM_LOAD_DONE()
	{
	}

	public static GroundResouceLoader_AI GetInstance()
	{
		return GroundResouceLoader_AI._instance;
	}

	/// <summary>
	/// The first 8 bytes of the input are skipped as a header before inflating. The stream's
	/// backing array is returned, and later readers locate fields through the length values stored
	/// in the data.
	/// </summary>
	private byte[] Decompress(byte[] compressed)
	{
		MemoryStream memoryStream = new MemoryStream();
		ZOutputStream zOutputStream = new ZOutputStream(memoryStream);
		zOutputStream.Write(compressed, 8, compressed.Length - 8);
		zOutputStream.Close();
		byte[] buffer = memoryStream.GetBuffer();
		memoryStream.Dispose();
		return buffer;
	}

	/// <summary>
	/// Reads 6 floats (tee, then hole cup), an area count, and for each area a point count, its
	/// points and one target point. Each float is 4 bytes. For example, one area with 2 points uses
	/// 24 + 4 + 4 + 24 + 12 = 68 bytes. The returned offset is where the lightmap section begins.
	/// </summary>
	private int SetTargetPoint(byte[] data, int offset)
	{
		Ground.TEE_POSITION = new Vector3(Util.ByteArrToFloat(data, offset), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8));
		Ground.HOLECUP_POSITION = new Vector3(Util.ByteArrToFloat(data, offset + 12), Util.ByteArrToFloat(data, offset + 16), Util.ByteArrToFloat(data, offset + 20));
		Ground.GREEN_CENTER = Ground.HOLECUP_POSITION;
		offset += 24;
		Ground.AreaList.Clear();
		Ground.TargetList.Clear();
		int areaCount = Util.ByteArrToInt(data, offset);
		offset += 4;
		for (int i = 0; i < areaCount; i++)
		{
			Ground.AreaList.Add(new List<Vector3>());
			int pointCount = Util.ByteArrToInt(data, offset);
			offset += 4;
			for (int j = 0; j < pointCount; j++)
			{
				Ground.AreaList[i].Add(new Vector3(Util.ByteArrToFloat(data, offset), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8)));
				offset += 12;
			}
			Ground.TargetList.Add(new Vector3(Util.ByteArrToFloat(data, offset), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8)));
			offset += 12;
		}
		return offset;
	}

	/// <summary>
	/// Skips 4 bytes, then reads the color space, lightmap mode and name count. Each name is a
	/// short byte length followed by that many UTF-16 bytes, so "ab" has length 4 and advances 6.
	/// In Dual mode each count entry holds two names, far then near.
	/// </summary>
	private int SetLightmapName(byte[] data, int offset)
	{
		offset += 4;
		this.m_bakedColorSpace = (ColorSpace)Util.ByteArrToInt(data, offset);
		this.m_lightmapsMode = (LightmapsMode)Util.ByteArrToInt(data, offset + 4);
		int nameCount = Util.ByteArrToInt(data, offset + 8);
		offset += 12;
		this.m_lightmapName = new List<string>();
		for (int i = 0; i < nameCount; i++)
		{
			short nameLength = Util.ByteArrToShort(data, offset);
			this.m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, nameLength));
			offset += 2 + nameLength;
			if (this.m_lightmapsMode == LightmapsMode.Dual)
			{
				nameLength = Util.ByteArrToShort(data, offset);
				this.m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, nameLength));
				offset += 2 + nameLength;
			}
		}
		return offset;
	}

	/// <summary>
	/// The block is an int length followed by the bundle bytes. With 100 bytes at offset 50, the
	/// length may be at most 46. A negative or larger value throws.
	/// </summary>
	private byte[] SplitGroundData(byte[] data, int offset)
	{
		int groundLength = Util.ByteArrToInt(data, offset);
		if (groundLength < 0 || groundLength > data.Length - offset - 4)
		{
			throw new InvalidDataException("Ground data length is out of range.");
		}
		byte[] groundBytes = new byte[groundLength];
		Buffer.BlockCopy(data, offset + 4, groundBytes, 0, groundLength);
		return groundBytes;
	}

	public GameObject GetGround()
	{
		return this.m_ground;
	}

	private void CreateAssetBundle()
	{
		// The raw bytes are dropped once the creation request holds them.
		this.m_abcr = AssetBundle.CreateFromMemory(this.m_groundData);
		this.m_groundData = null;
	}

	public bool CreateAssetBundle_Check()
	{
		if (this.m_abcr.isDone)
		{
			this.m_assetBundle = this.m_abcr.assetBundle;
			this.m_abcr = null;
			return true;
		}
		return false;
	}

	private void LoadGroundGameObject()
	{
		// Only async mode requests the prefab here. Sync mode loads it inside InstantiateGround.
		if (this.m_bUseLoadASync && this.m_abr == null)
		{
			this.m_abr = this.m_assetBundle.LoadAsync(GroundResouceLoader_AI.LOADING_OBJ_NAME, typeof(GameObject));
		}
	}

	/// <summary>
	/// Records each Animation clip state and each Animator with its current speed, and collects
	/// transforms tagged "Ceiling". Ground's static lists are cleared first, so a reload replaces
	/// them.
	/// </summary>
	private void InstantiateGround()
	{
		if (this.m_bUseLoadASync)
		{
			this.m_ground = (UnityEngine.Object.Instantiate(this.m_abr.asset) as GameObject);
		}
		else
		{
			this.m_ground = (UnityEngine.Object.Instantiate(this.m_assetBundle.Load(GroundResouceLoader_AI.LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
		}
		this.m_abr = null;
		this.m_ground.AddComponent<Ground>();
		this.SetStaticObject_Recusive(this.m_ground.transform, true);
		Ground.AnimStateList.Clear();
		Ground.AnimatorList.Clear();
		Animation[] animations = this.m_ground.GetComponentsInChildren<Animation>();
		for (int i = 0; i < animations.Length; i++)
		{
			Animation animation = animations[i];
			if (animation.clip != null)
			{
				AnimationState state = animation[animation.clip.name];
				Ground.AnimStateList.Add(new KeyValuePair<AnimationState, float>(state, state.speed));
			}
		}
		Animator[] animators = this.m_ground.GetComponentsInChildren<Animator>();
		for (int j = 0; j < animators.Length; j++)
		{
			Animator animator = animators[j];
			Ground.AnimatorList.Add(new KeyValuePair<Animator, float>(animator, animator.speed));
		}
		Ground.CeilingList.Clear();
		Transform[] transforms = this.m_ground.GetComponentsInChildren<Transform>();
		for (int k = 0; k < transforms.Length; k++)
		{
			Transform transform = transforms[k];
			if (transform.tag == "Ceiling")
			{
				Ground.CeilingList.Add(transform);
			}
		}
	}

	private void LoadLightMapTexture()
	{
		// Sync mode marks the lightmaps finished at once, so the load state waits only for the
		// ground.
		if (!this.m_bUseLoadASync)
		{
			this.m_bLightmapLoad_Finished = true;
			return;
		}
		this.m_abrDic = new Dictionary<string, AssetBundleRequest>();
		for (int i = 0; i < this.m_lightmapName.Count; i++)
		{
			// Keyed by texture name, so a repeated name makes Add throw.
			this.m_abrDic.Add(this.m_lightmapName[i], this.m_assetBundle.LoadAsync(this.m_lightmapName[i], typeof(Texture2D)));
		}
	}

	private void SetLightMap()
	{
		LightmapSettings.bakedColorSpace = this.m_bakedColorSpace;
		LightmapSettings.lightmapsMode = this.m_lightmapsMode;
		List<LightmapData> lightmaps = new List<LightmapData>();
		int count = this.m_lightmapName.Count;
		for (int i = 0; i < count; i++)
		{
			Texture2D texture2D = null;
			if (this.m_bUseLoadASync)
			{
				texture2D = (Texture2D)this.m_abrDic[this.m_lightmapName[i]].asset;
			}
			else
			{
				texture2D = (Texture2D)this.m_assetBundle.Load(this.m_lightmapName[i]);
			}
			LightmapData lightmapData = new LightmapData();
			lightmapData.lightmapFar = texture2D;
			// In Dual mode one pass consumes two names, and i advances to the near map. That
			// texture is loaded synchronously from the bundle in either mode.
			if (LightmapSettings.lightmapsMode == LightmapsMode.Dual)
			{
				i++;
				texture2D = (Texture2D)this.m_assetBundle.Load(this.m_lightmapName[i]);
				lightmapData.lightmapNear = texture2D;
			}
			lightmaps.Add(lightmapData);
		}
		LightmapSettings.lightmaps = lightmaps.ToArray();
		// The name list is released. The next StartLoad rebuilds it.
		this.m_lightmapName.Clear();
		this.m_lightmapName = null;
	}

	private void UnloadUnused()
	{
		// Passing false keeps the already loaded assets used by the instantiated ground and the
		// lightmaps.
		this.m_assetBundle.Unload(false);
		Resources.UnloadUnusedAssets();
	}

	private void GroundInit()
	{
		GameObject ground = this.GetGround();
		MeshRenderer[] meshRenderers = ground.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			meshRenderers[i].receiveShadows = false;
			meshRenderers[i].castShadows = false;
		}
		HoleCupEffect_AI.Initialize();
	}

	public float GetProgress()
	{
		// Progress is the state's integer value over 3, so the state at slot 2 gives about 0.67
		// and LOAD_DONE gives 1.
		return (float)this.m_LoadState / 3f;
	}

	/// <summary>
	/// Resets the flags, then parses in a fixed order, each step returning the offset for the next.
	/// Malformed data can throw before the state changes.
	/// </summary>
	public void StartLoad(byte[] groundData, bool bUseLoadASync)
	{
		this.m_offset = 0;
		this.m_ground = null;
		this.m_bGroundLoad_Finished = false;
		this.m_bLightmapLoad_Finished = false;
		this.m_bUseLoadASync = bUseLoadASync;
		this.m_groundData = groundData;
		this.m_groundData = this.Decompress(this.m_groundData);
		this.m_offset = this.SetTargetPoint(this.m_groundData, 0);
		this.m_offset = this.SetLightmapName(this.m_groundData, this.m_offset);
		this.m_groundData = this.SplitGroundData(this.m_groundData, this.m_offset);
		this.CreateAssetBundle();
		this.SetLoadState(eGroundResourceLoadState.CREATE_ASSETBUNDLE_CHECK);
	}

	public void SetStaticObject_Recusive(Transform parent, bool bStatic)
	{
		if (parent == null)
		{
			return;
		}
		// A node is static only if it has no Animation or Animator and its parent is static. One
		// animated node therefore makes its whole subtree non-static.
		parent.gameObject.isStatic = ((parent.gameObject.GetComponent<Animation>() == null && parent.gameObject.GetComponent<Animator>() == null && bStatic) ? true : false);
		foreach (Transform transform in parent)
		{
			transform.gameObject.isStatic = ((transform.gameObject.GetComponent<Animation>() == null && transform.gameObject.GetComponent<Animator>() == null && parent.gameObject.isStatic) ? true : false);
			this.SetStaticObject_Recusive(transform, transform.gameObject.isStatic);
		}
	}

	public delegate void GL_Process();
}
