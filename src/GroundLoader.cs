///
/// Desc : Ground 
/// 
using UnityEngine;
using System.IO;
using ComponentAce.Compression.Libs.zlib;

using System;
using System.Collections.Generic;
using System.Text;
using NetworkLibrary;

public class GroundLoader
{
	public static readonly string LOADING_OBJ_NAME = "Ground";

	/// <summary>
	/// This holds the light block between a LoadGroundRequest call and LoadGround, so a request
	/// must run first.
	/// </summary>
	static byte[] lightBuff;

	/// <summary>
	/// Rejects a negative count, or one whose items of unitSize bytes would not fit after the
	/// 4-byte count before limit. Long arithmetic keeps large counts from overflowing. Example:
	/// limit 100, offset 20, unitSize 12 leaves 76 bytes, so a count of 6 passes and 7 throws.
	/// </summary>
	static int ReadCount(byte[] buff, int offset, int limit, int unitSize)
	{
		int count = Util.ByteArrToInt(buff, offset);
		if (count < 0 || (long)count * unitSize > (long)limit - offset - 4)
			throw new ArgumentOutOfRangeException("count");
		return count;
	}
	
	public static AssetBundleCreateRequest LoadGroundRequest_Compressed(byte[] groundData)
	{
		MemoryStream compressed_stream = new MemoryStream();

		ZOutputStream z_stream = new ZOutputStream(compressed_stream);

		// The first 8 bytes are skipped, and the rest is inflated into compressed_stream, which
		// afterwards holds the decompressed hole data.
		z_stream.Write(groundData, 8, groundData.Length - 8);

		z_stream.Close();

		byte[] memBuff = compressed_stream.GetBuffer();
		// GetBuffer can return more bytes than were written, so dataLength, not memBuff.Length,
		// bounds every count check.
		int dataLength = (int)compressed_stream.Length;

		int idx = 0;

		// First 12 BYTE is TEE_POSITION
		Ground.TEE_POSITION = new Vector3(
			Util.ByteArrToFloat(memBuff, idx),
			Util.ByteArrToFloat(memBuff, idx + 4),
			Util.ByteArrToFloat(memBuff, idx + 8));

		// Second 12 BYTE is HOLECUP_POSITION
		Ground.HOLECUP_POSITION = new Vector3(
			Util.ByteArrToFloat(memBuff, idx + 12),
			Util.ByteArrToFloat(memBuff, idx + 16),
			Util.ByteArrToFloat(memBuff, idx + 20));
		// The green is centred on the loaded cup, so Ground.IsInGreen measures from the new hole.
		Ground.GREEN_CENTER = Ground.HOLECUP_POSITION;
		
		idx += 24;
		
		// Both lists are cleared together because GetBestViewPoint pairs AreaList[i] with
		// TargetList[i]. Without the clear, a second load would append to the previous hole's
		// areas.
		Ground.AreaList.Clear();
		Ground.TargetList.Clear();
		// BEST VIEW POINT AREA

		// First 4 bytes is Area COUNT
		int areaCount = ReadCount(memBuff, idx, dataLength, 16);
		idx += 4;

		// repeat Area COUNT times
		for(int areaIdx = 0; areaIdx < areaCount; areaIdx ++)
		{
			Ground.AreaList.Add(new List<Vector3>());

			// First 4 bytes is Area Polygon COUNT
			int areaPointCount =  ReadCount(memBuff, idx, dataLength, 12);
			idx += 4;

			// repeat Area Polygon COUNT times
			for(int areaPointIdx = 0; areaPointIdx < areaPointCount; areaPointIdx ++)
			{
				Ground.AreaList[areaIdx].Add(new Vector3(
					Util.ByteArrToFloat(memBuff, idx),
					Util.ByteArrToFloat(memBuff, idx + 4),
					Util.ByteArrToFloat(memBuff, idx + 8)));
				idx += 12;
			}

			Ground.TargetList.Add(new Vector3(
				Util.ByteArrToFloat(memBuff, idx),
				Util.ByteArrToFloat(memBuff, idx + 4),
				Util.ByteArrToFloat(memBuff, idx + 8)));
			idx += 12;
		}

		// LIGHT DATA
		int lightBuffSize = ReadCount(memBuff, idx, dataLength, 1);
		lightBuff = new byte[lightBuffSize];
		// After the view areas come a length-prefixed light block, kept for LoadGround, and a
		// length-prefixed block holding the asset bundle bytes.
		Buffer.BlockCopy(memBuff, idx + 4, lightBuff, 0, lightBuffSize);
		idx += 4 + lightBuffSize;

		// DYNAMIC PART
		int dynamicBuffSize = ReadCount(memBuff, idx, dataLength, 1);
		byte[] dynamicBuff = new byte[dynamicBuffSize];
		Buffer.BlockCopy(memBuff, idx + 4, dynamicBuff, 0, dynamicBuffSize);
		idx += 4 + dynamicBuffSize;

		compressed_stream.Close();

		// This is paired with the HideTransparent call under the same key at the start of
		// LoadGround.
		LoadingPanelManager.ShowTransparent("GroundLoader");
		AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(dynamicBuff);
		return abcr;	
	}
	
	public static AssetBundleCreateRequest LoadGroundRequest(TextAsset groundData)
	{
		return LoadGroundRequest(groundData.bytes);
	}
	
	/// <summary>
	/// The uncompressed layout holds only the light and bundle blocks, so the tee, cup and
	/// view-area statics keep their earlier values.
	/// </summary>
	public static AssetBundleCreateRequest LoadGroundRequest(byte[] groundData)
	{
		int idx = 0;
		
		// LIGHT DATA
		int lightBuffSize = ReadCount(groundData, idx, groundData.Length, 1);
		lightBuff = new byte[lightBuffSize];
		Buffer.BlockCopy(groundData, idx + 4, lightBuff, 0, lightBuffSize);
		idx += 4 + lightBuffSize;
		
		// DYNAMIC PART
		int dynamicBuffSize = ReadCount(groundData, idx, groundData.Length, 1);
		byte[] dynamicBuff = new byte[dynamicBuffSize];
		Buffer.BlockCopy(groundData, idx + 4, dynamicBuff, 0, dynamicBuffSize);
		idx += 4 + dynamicBuffSize;
		
		LoadingPanelManager.ShowTransparent("GroundLoader");

		AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(dynamicBuff);
		return abcr;	
	}
	static System.Action<GameObject> callback;
	/// <summary>
	/// Call this after abcr has finished. When abr comes from LoadGroundAsync, its loaded asset is
	/// instantiated; otherwise the prefab is loaded synchronously. The loading panel is hidden even
	/// when null is returned.
	/// </summary>
	public static GameObject LoadGround(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null)
	{
		LoadingPanelManager.HideTransparent("GroundLoader");
		
		if(abcr == null)
			return null;
		
		AssetBundle groundBundle = abcr.assetBundle;
		
		if(groundBundle == null)
			return null;
		
		GameObject go = null;

		if(abr != null)
			go = GameObject.Instantiate(abr.asset) as GameObject;
		else
			go = GameObject.Instantiate(groundBundle.Load(LOADING_OBJ_NAME,typeof(GameObject)) as GameObject) as GameObject;

		// Add a Ground Script
		go.AddComponent<Ground>();

		int lightDataPos = 0;
		// Light block layout: colour space, lightmap mode and lightmap count as 4-byte ints, then
		// per lightmap a 2-byte byte length and a UTF-16 texture name, plus a second name for the
		// near map in Dual mode.
		LightmapSettings.bakedColorSpace = (ColorSpace)Util.ByteArrToInt(lightBuff, 0);
		LightmapSettings.lightmapsMode = (LightmapsMode)Util.ByteArrToInt(lightBuff, 4);
		int lightmapCount = ReadCount(lightBuff, 8, lightBuff.Length, 2);
		lightDataPos += 12;

		LightmapData[] lightmap_data = new LightmapData[lightmapCount];
		for(int i = 0; i < lightmapCount; i++)
		{
			int len = Util.ByteArrToShort(lightBuff, lightDataPos);
			// len counts bytes, not characters, so the name "abc" is stored with len 6.
			Texture2D map = groundBundle.Load(Encoding.Unicode.GetString(lightBuff, lightDataPos + 2, len),typeof(Texture2D) ) as Texture2D;
			lightDataPos += (2 + len);
			
			lightmap_data[i] = new LightmapData();
			lightmap_data[i].lightmapFar = map;
			
			if(LightmapSettings.lightmapsMode == LightmapsMode.Dual)
			{
				len = Util.ByteArrToShort(lightBuff, lightDataPos);
				map = groundBundle.Load(Encoding.Unicode.GetString(lightBuff, lightDataPos + 2, len),typeof(Texture2D) ) as Texture2D;
				
				lightDataPos += (2 + len);
				
				lightmap_data[i].lightmapNear = map;
			}
		}
		
		LightmapSettings.lightmaps = lightmap_data;

		// Unloading with false frees the bundle but keeps the instantiated ground and the lightmap
		// textures alive.
		groundBundle.Unload(false);

		return go;
    }
	
	public static AssetBundleRequest LoadGroundAsync(AssetBundleCreateRequest abcr)
	{
		if(abcr == null)
			return null;

		AssetBundle groundBundle = abcr.assetBundle;

		if(groundBundle == null)
			return null;

		return groundBundle.LoadAsync(LOADING_OBJ_NAME, typeof(GameObject));
	}
}
