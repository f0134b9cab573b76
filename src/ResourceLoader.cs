/*
 * Loads a golf course from an encrypted, compressed file in persistent storage and builds it in
 * the scene as a per-frame state machine. Awake binds one handler per eLoadState into the static
 * processFunc table. Update runs the handler for the current m_LoadState once each frame, and each
 * handler does one step and sets the next state, so a load spreads over several frames. Byte data
 * passes along m_groundData: it is loaded, decrypted, inflated, parsed for tee, hole cup, areas
 * and lightmap names, then cut down to asset bundle bytes. The bundle then yields the ground
 * object and lightmap textures before it is unloaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using ICSharpCode.SharpZipLib.Zip;
using ComponentAce.Compression.Libs.zlib;
using NetworkLibrary;

public class ResourceLoader : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake only; later instances leave it unchanged, and GetInstance returns it.
	/// </summary>
	private static ResourceLoader _instance ;

	AssetBundleCreateRequest m_abcr;
	AssetBundle m_assetBundle;

	ColorSpace m_bakedColorSpace;
	LightmapsMode m_lightmapsMode;
	public GameObject m_ground;
	List<string> m_lightmapName;

	/// <summary>
	/// Indexes processFunc in Update, so it picks the handler that runs each frame; IDLE and
	/// LOAD_DONE do nothing, which leaves the loader at rest.
	/// </summary>
	public eLoadState m_LoadState; 

	public string m_FileName = "GolfCourseModel_1000_1.hsd";

	public delegate void SM_Process();

	byte[] m_groundData;
	byte[] m_groundbyte;

	byte[] lightBuff;

	/// <summary>
	/// Read position inside m_groundData carried between the SET_TARGET_POINT, SET_LIGHTMAP_NAME
	/// and SET_SPLIT_DATA steps, which must run in that order.
	/// </summary>
	int m_offset;
	/// <summary>
	/// Static, so it counts finished loads across all instances.
	/// </summary>
	static int loadingCount = 0;

	/// <summary>
	/// Static and shared: each Awake rebinds the entries to its own instance's methods, so the last
	/// awakened loader owns them.
	/// </summary>
	public static SM_Process[] processFunc = new SM_Process[16];

	void SetLoadState(eLoadState state)
	{
		m_LoadState = state;
	}


	void Start() {
	
	}
	void Update() {
		// Runs exactly one step per frame, so a load from FILE_LOAD to LOAD_DONE takes at least
		// thirteen frames, and more while the bundle request is pending.
		processFunc[(int)m_LoadState]();
	}
	void Awake () {
		if( _instance == null )
		{
			_instance = this ;
		}

		processFunc[(int)eLoadState.IDLE] = new SM_Process( SM_IDLE );
		processFunc[(int)eLoadState.FILE_LOAD] = new SM_Process( SM_FILE_LOAD );
		processFunc[(int)eLoadState.UNPACK] = new SM_Process( SM_UNPACK );
		processFunc[(int)eLoadState.DECOMPRESS] = new SM_Process( SM_DECOMPRESS );
		processFunc[(int)eLoadState.SET_TARGET_POINT] = new SM_Process( SM_SET_TARGET_POINT );
		processFunc[(int)eLoadState.SET_LIGHTMAP_NAME] = new SM_Process( SM_SET_LIGHTMAP_NAME );
		processFunc[(int)eLoadState.SET_SPLIT_DATA] = new SM_Process( SM_SET_SPLIT_DATA );
		processFunc[(int)eLoadState.ASSET_BUNDLE_CREATE] = new SM_Process( SM_ASSET_BUNDLE_CREATE );
		processFunc[(int)eLoadState.ASSET_BUNDLE_CREATE_REQUEST] = new SM_Process( SM_ASSET_BUNDLE_CREATE_REQUEST );
		processFunc[(int)eLoadState.GROUND_GAMEOBJECT_LOAD] = new SM_Process( SM_GROUND_GAMEOBJECT_LOAD );
		processFunc[(int)eLoadState.GROUND_INSTANTIATE] = new SM_Process( SM_GROUND_INSTANTIATE );
		processFunc[(int)eLoadState.SET_LIGHTMAP] = new SM_Process( SM_SET_LIGHTMAP );
		processFunc[(int)eLoadState.UNLOAD_UNUSED] = new SM_Process( SM_UNLOAD_UNUSED );
		processFunc[(int)eLoadState.GROUND_INIT] = new SM_Process( SM_GROUND_INIT );
		processFunc[(int)eLoadState.LOAD_DONE] = new SM_Process( SM_LOAD_DONE );
	}
	void SM_IDLE()
	{
	}
	public void OnLoad_Encrypt()
	{
		// Only marks the start of a load; the work itself begins on the next Update.
		SetLoadState(  eLoadState.FILE_LOAD );
	}

	void SM_FILE_LOAD()
	{
		// The buffer from LoadFile holds four leading bytes ahead of the file contents, so offset
		// 8 below skips those and the file's own first four bytes.
		ResourceManager_Test.LoadFile(m_FileName,out m_groundData);		
		int groundbyteLen = Util.ByteArrToInt(m_groundData, 0);
		int lightBuffLen = Util.ByteArrToInt(m_groundData, 4);	
		
		MemoryStream fileDecompressOutput0 = new MemoryStream();
		ZOutputStream input = new ZOutputStream(fileDecompressOutput0);
		
		// Inflates everything after the first eight bytes into the memory stream; GetBuffer then
		// hands back the stream's whole internal array, which can run past the written data.
		input.Write(m_groundData, 8, m_groundData.Length - 8);
		input.Close();
		
		byte [] decompressed = fileDecompressOutput0.GetBuffer();
		
		int idx = 0;
		// Same layout that SetTargetPoint reads: tee, hole cup, then for each area its points and
		// one target.
		Ground.TEE_POSITION = new Vector3(Util.ByteArrToFloat(decompressed, idx), Util.ByteArrToFloat(decompressed, idx + 4), Util.ByteArrToFloat(decompressed, idx + 8));
		Ground.HOLECUP_POSITION = new Vector3(Util.ByteArrToFloat(decompressed, idx + 12), Util.ByteArrToFloat(decompressed, idx + 16), Util.ByteArrToFloat(decompressed, idx + 20));
		Ground.GREEN_CENTER = Ground.HOLECUP_POSITION;
		idx += 24;

		Ground.AreaList.Clear();
		Ground.TargetList.Clear();
		int areaCount = Util.ByteArrToInt(decompressed, idx);
		idx += 4;
		for (int i = 0; i < areaCount; i++)
		{
			Ground.AreaList.Add(new List<Vector3>());
			int pointCount = Util.ByteArrToInt(decompressed, idx);
			idx += 4;
			for (int n = 0; n < pointCount; n++)
			{
				Ground.AreaList[i].Add(new Vector3(Util.ByteArrToFloat(decompressed, idx), Util.ByteArrToFloat(decompressed, idx + 4), Util.ByteArrToFloat(decompressed, idx + 8)));
				idx += 12;
			}
			Ground.TargetList.Add(new Vector3(Util.ByteArrToFloat(decompressed, idx), Util.ByteArrToFloat(decompressed, idx + 4), Util.ByteArrToFloat(decompressed, idx + 8)));
			idx += 12;
		}
		// After the areas come two length-prefixed blocks: lightmap bytes into lightBuff, then
		// ground bytes into m_groundbyte.
		int count = Util.ByteArrToInt(decompressed, idx);
		lightBuff = new byte[count];		
		System.Buffer.BlockCopy(decompressed, idx + 4, lightBuff, 0, count);
		idx += 4 + count;
		
		count = Util.ByteArrToInt(decompressed, idx);
		m_groundbyte = new byte[count];
		System.Buffer.BlockCopy(decompressed, idx + 4, m_groundbyte, 0, count);
		idx += 4 + count;
		fileDecompressOutput0.Close();
		
		// m_groundData still holds the raw file buffer here, which UNPACK decrypts next.
		SetLoadState(eLoadState.UNPACK);
	}

	void SM_UNPACK()
	{
		m_groundData = Unpack(m_groundData);

		SetLoadState(eLoadState.DECOMPRESS);
	}

	void SM_DECOMPRESS()
	{	
		m_groundData = Decompress(m_groundData);
		
		SetLoadState(eLoadState.SET_TARGET_POINT);
	}

	void SM_SET_TARGET_POINT()
	{
		// Parsing starts at 0 in the inflated data; the returned offset is where the lightmap
		// header begins.
		m_offset = SetTargetPoint(m_groundData, 0);

		SetLoadState(eLoadState.SET_LIGHTMAP_NAME);
	}

	void SM_SET_LIGHTMAP_NAME()
	{
		m_offset = SetLightmapName(m_groundData, m_offset);

		SetLoadState(eLoadState.SET_SPLIT_DATA);
	}
	void SM_SET_SPLIT_DATA()
	{
		// Replaces the inflated data with just the asset bundle bytes, so m_offset no longer
		// applies after this step.
		m_groundData = SplitGroundData(m_groundData, m_offset);

		SetLoadState(eLoadState.ASSET_BUNDLE_CREATE);
	}
	void SM_ASSET_BUNDLE_CREATE()
	{
		CreateAssetBundle();
		// Bundle creation is asynchronous; the next state polls the request until it finishes.
		SetLoadState(eLoadState.ASSET_BUNDLE_CREATE_REQUEST);
	}
	void SM_ASSET_BUNDLE_CREATE_REQUEST()
	{
		CreateAssetBundle_Check();
	}

	void SM_GROUND_GAMEOBJECT_LOAD()
	{
		LoadGroundGameObject();

		SetLoadState( eLoadState.GROUND_INSTANTIATE );
	}

	void SM_GROUND_INSTANTIATE()
	{
		InstantiateGround();

		SetLoadState( eLoadState.SET_LIGHTMAP );
	}

	void SM_SET_LIGHTMAP()
	{
		SetLightMap();

		SetLoadState( eLoadState.UNLOAD_UNUSED );
	}

	void SM_UNLOAD_UNUSED()
	{
		UnloadUnused();

		SetLoadState( eLoadState.GROUND_INIT );
	}

	void SM_GROUND_INIT()
	{
		GameObject ground = GetGround();

		// Turns off shadow casting and receiving on every mesh renderer under the instantiated
		// ground.
		MeshRenderer[] meshRenderer = ground.GetComponentsInChildren<MeshRenderer>();
		for(int i = 0 ; i < meshRenderer.Length ; ++i )
		{
			meshRenderer[i].receiveShadows = false;
			meshRenderer[i].castShadows = false;
		}

		HoleCupEffect.Initialize() ;

		loadingCount ++;

		SetLoadState( eLoadState.LOAD_DONE );
	}
	
	void SM_LOAD_DONE(){}



	/// <summary>
	/// Reads tee and hole cup (three floats each), then an area count, and for each area a point
	/// count, its points and one target point. It fills the static Ground lists after clearing
	/// them, so a reload does not append to old data. It returns the offset just past the last
	/// target. For example, one area with three points consumes 24 + 4 + 4 + 36 + 12 = 80 bytes.
	/// </summary>
	int SetTargetPoint(byte[] data, int offset)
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
			for (int n = 0; n < pointCount; n++)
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
	/// Returns the first loader to awaken, or null before any Awake.
	/// </summary>
	public static ResourceLoader GetInstance()
	{
		return _instance ;
	}

	/// <summary>
	/// Decrypts m_groundData from offset 8 to its end, which skips the four bytes LoadFile prepends
	/// and the file's own first four.
	/// </summary>
	byte[] Unpack(byte[] encrypted)
	{
		return AssetCryptography.Decrypt(m_groundData, 8, m_groundData.Length - 8);
	}

	/// <summary>
	/// Writing through a ZOutputStream built without a compression level inflates the input into
	/// the memory stream. GetBuffer returns the internal array, whose tail past the written length
	/// is unused capacity. The later parsers follow length prefixes, so that tail is skipped as
	/// long as those prefixes fit the data.
	/// </summary>
	byte[] Decompress( byte[] compressed )
	{
		MemoryStream fileDecompressOutput0 = new MemoryStream();
		ZOutputStream input = new ZOutputStream(fileDecompressOutput0);
		input.Write(compressed, 0, compressed.Length);
		input.Close();
		byte [] output = fileDecompressOutput0.GetBuffer();
		fileDecompressOutput0.Dispose();
	
		return output;
	}

	/// <summary>
	/// Skips a four-byte field, then reads color space, lightmap mode and a name count. Each name
	/// is a two-byte byte length followed by that many bytes of UTF-16 text. In CombinedDirectional
	/// mode each counted entry holds two names, so a count of 2 yields four names. Returns the
	/// offset just past the last name.
	/// </summary>
	int SetLightmapName(byte[] data, int offset)
	{
		offset += 4;
		m_bakedColorSpace = (ColorSpace)Util.ByteArrToInt(data, offset);
		m_lightmapsMode = (LightmapsMode)Util.ByteArrToInt(data, offset + 4);

		int count = Util.ByteArrToInt(data, offset + 8);
		offset += 12;
		
		m_lightmapName = new List<string>();
		for (int idx = 0; idx < count; idx++)
		{
			int len = Util.ByteArrToShort(data, offset);
			m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, len));
			offset += 2 + len;

			if (m_lightmapsMode == LightmapsMode.CombinedDirectional)
			{
				len = Util.ByteArrToShort(data, offset);
				m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, len));
				offset += 2 + len;
			}
		}

		return offset;
	}

	byte[] SplitGroundData(byte[] data, int offset)
	{
		// Four-byte length, then that many bytes of asset bundle data.
		int length = Util.ByteArrToInt(data, offset);
		byte[] groundData = new byte[length];
		System.Buffer.BlockCopy(data, offset + 4, groundData, 0, length);

		return groundData;
	}

	public GameObject GetGround()
	{
		return m_ground;
	}


	public void CreateAssetBundle()
	{
		// CreateFromMemory starts an asynchronous request; m_groundData is released because the
		// bundle is built from it.
		m_abcr = AssetBundle.CreateFromMemory(m_groundData);
		m_groundData = null;
	}

	public void CreateAssetBundle_Check()
	{
		// Until the request finishes this returns without changing state, so Update calls it again
		// next frame.
		if( m_abcr.isDone )
		{
			m_assetBundle = m_abcr.assetBundle;
			m_abcr = null;
			
			SetLoadState( eLoadState.GROUND_GAMEOBJECT_LOAD );
		}
	}

	public void LoadGroundGameObject()
	{
		// Loads the object named "Ground" from the bundle; it is only a template until
		// InstantiateGround clones it.
		m_ground = m_assetBundle.Load( "Ground", typeof( GameObject ) ) as GameObject;
	}

	public void InstantiateGround()
	{
		// The clone replaces the prefab reference; the Ground component goes on the clone, which
		// GetGround returns.
		m_ground = Instantiate( m_ground ) as GameObject;
		m_ground.AddComponent<Ground>();
	}
	
	public void SetLightMap()
	{
		// Applies the color space and mode read by SetLightmapName before the textures are
		// assigned.
		LightmapSettings.bakedColorSpace = m_bakedColorSpace;
		LightmapSettings.lightmapsMode = m_lightmapsMode;

		List<LightmapData> lightmapData = new List<LightmapData>();
		
		int lightmapCount;
		if (m_lightmapsMode == LightmapsMode.CombinedDirectional)
		{
			// Each map takes two names in this mode, so six names give three LightmapData entries;
			// the loop below steps over both names of a pair.
			lightmapCount = m_lightmapName.Count;
		}
		else
		{
			lightmapCount = m_lightmapName.Count;
		}
		
		// Outside CombinedDirectional each name gives one LightmapData with only a far map.
		for (int idx = 0; idx < lightmapCount; idx ++)
		{
			Texture2D texture = (Texture2D)m_assetBundle.Load(m_lightmapName[idx]);
			LightmapData data = new LightmapData();
			data.lightmapFar = texture;
			
			if (LightmapSettings.lightmapsMode == LightmapsMode.CombinedDirectional)
			{
				// The loop index also steps over the near name.
				idx ++;
				
				texture = (Texture2D)m_assetBundle.Load(m_lightmapName[idx]);
				data.lightmapNear = texture;
			}
			
			lightmapData.Add(data);
		}

		LightmapSettings.lightmaps = lightmapData.ToArray();

		// The names are dropped after use, so SetLightMap needs a fresh SetLightmapName before
		// each call.
		m_lightmapName.Clear();
		m_lightmapName = null;
	}

	public void UnloadUnused()
	{
		// Unload(false) frees the bundle but keeps assets already loaded from it, such as the
		// ground and the lightmap textures, so this must come after SetLightMap.
		m_assetBundle.Unload(false);
		Resources.UnloadUnusedAssets();
	}

	public void GroundInit()
	{

	}
}
