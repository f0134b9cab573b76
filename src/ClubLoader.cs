/*
 * Turns raw or packed bytes into asset bundle load requests, then instantiates the bundle's Club
 * or Bag prefab. Every Request method shows a transparent loading panel under the key ClubLoader
 * or BagLoader. LoadClub or LoadBag hides that key on every path, including the null returns, so
 * each request should end with the matching Load call. The _Compressed variants skip an eight-byte
 * header: the club one passes the rest to AssetCryptography.Decrypt and inflates the result, the
 * bag one inflates the rest directly.
 */
using UnityEngine;
using NetworkLibrary;

public class ClubLoader{
	public static readonly string LOADING_OBJ_NAME = "Club";
	public static readonly string LOADING_BAG_OBJ_NAME = "Bag";

	public static AssetBundleCreateRequest LoadClubRequest(TextAsset clubData)
	{
		return LoadClubRequest( clubData.bytes);
	}
	public static AssetBundleCreateRequest LoadClubRequest(byte[] clubData)
	{
        LoadingPanelManager.ShowTransparent("ClubLoader");
		
        AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(clubData);

		return abcr;
	}
	public static AssetBundleCreateRequest LoadClubRequest_Compressed(byte[] clubData)
	{
		byte[] bytes = AssetCryptography.Decrypt(clubData, 8, clubData.Length-8);
		System.IO.MemoryStream outStream = new System.IO.MemoryStream();
		// Writing zlib data through a ZOutputStream built without a compression level inflates it
		// into outStream, and Close flushes the last bytes before ToArray.
		ComponentAce.Compression.Libs.zlib.ZOutputStream outZStream = new ComponentAce.Compression.Libs.zlib.ZOutputStream(outStream);
		outZStream.Write(bytes,0,bytes.Length);
		outZStream.Close();
		byte[] decompressedBytes = outStream.ToArray();
		outStream.Close();
		LoadingPanelManager.ShowTransparent("ClubLoader");
		
		AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(decompressedBytes);
		
		return abcr;
	}
	
	public static AssetBundleRequest LoadClubASync(AssetBundleCreateRequest abcr)
	{
		AssetBundleRequest abr = null;
		// Null comes back both while the create request is still running and when the bundle
		// failed, so callers cannot tell these apart from the result.
		if(abcr != null && abcr.isDone)
		{
			if(abcr.assetBundle == null)
			{
				return null;
			}
			abr = abcr.assetBundle.LoadAsync (LOADING_OBJ_NAME, typeof(GameObject));
		}
		return abr;
	}
	public static GameObject LoadClub(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null)
	{
		LoadingPanelManager.HideTransparent ("ClubLoader");
		
		if(abcr == null)
		{
			return null;
		}
		AssetBundle ab = abcr.assetBundle;
		if(ab == null)
		{
			return null;
		}
		GameObject bundledObj = null;
		if(abr != null)
		{
			bundledObj = GameObject.Instantiate(abr.asset) as GameObject;
		}
		else
		{
			bundledObj = GameObject.Instantiate(ab.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject;
		}
		
		// Unload(false) frees the bundle but keeps loaded objects, so the returned instance
		// survives.
		ab.Unload (false);
		return bundledObj;
	}


	public static AssetBundleCreateRequest LoadBagRequest(TextAsset bagData)
	{
		return LoadBagRequest( bagData.bytes);
	}
	public static AssetBundleCreateRequest LoadBagRequest(byte[] bagData)
	{	
		LoadingPanelManager.ShowTransparent("BagLoader");
		
		AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(bagData);
		
		return abcr;
	}
	public static AssetBundleCreateRequest LoadBagRequest_Compressed(byte[] bagData)
	{
		System.IO.MemoryStream outStream = new System.IO.MemoryStream();
		ComponentAce.Compression.Libs.zlib.ZOutputStream outZStream = new ComponentAce.Compression.Libs.zlib.ZOutputStream(outStream);
		outZStream.Write(bagData,8,bagData.Length-8);
		outZStream.Close();
		byte[] decompressedBytes = outStream.ToArray();
		outStream.Close();	
		
		LoadingPanelManager.ShowTransparent("BagLoader");
		
		AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(decompressedBytes);
		
		return abcr;
	}

	public static GameObject LoadBag(AssetBundleCreateRequest abcr)
	{
		LoadingPanelManager.HideTransparent ("BagLoader");

		if(abcr == null)
		{
			return null;
		}
		AssetBundle ab = abcr.assetBundle;
		if(ab == null)
		{
			return null;
		}

		GameObject bundledObj = GameObject.Instantiate(ab.Load(LOADING_BAG_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject;

		ab.Unload (false);
		return bundledObj;
	}
}
