/*
 * Turns sound bundle bytes into a live GameObject. A LoadSoundRequest variant creates the bundle,
 * LoadSoundAsync may start an async load of the object named by LOADING_OBJ_NAME, and LoadSound
 * instantiates it and then unloads the bundle.
 */
using System.IO;
using UnityEngine;
using ComponentAce.Compression.Libs.zlib;

public class SoundLoader : MonoBehaviour
{
	public static readonly string LOADING_OBJ_NAME = "Sound";

	static public AssetBundleCreateRequest LoadSoundRequest(TextAsset soundData)
	{
		return LoadSoundRequest(soundData.bytes);
	}

	static public AssetBundleCreateRequest LoadSoundRequest(byte[] soundData)
	{
		return AssetBundle.CreateFromMemory(soundData);
	}

	static public AssetBundleCreateRequest LoadSoundRequest_Compressed(byte[] soundData)
	{
		MemoryStream decompressed = new MemoryStream();
		ZOutputStream outZStream = new ZOutputStream(decompressed);
		// The first 8 bytes are skipped as a header and the rest is inflated into decompressed;
		// Close flushes the last bytes before ToArray reads them.
		outZStream.Write(soundData, 8, soundData.Length - 8);
		outZStream.Close();
		byte[] dataBuff = decompressed.ToArray();
		decompressed.Close();

		return AssetBundle.CreateFromMemory(dataBuff);
	}

	static public GameObject LoadSound(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null)
	{
		if (abcr == null)
			return null;

		AssetBundle ab = abcr.assetBundle;
		if (ab == null)
			return null;

		GameObject go = null;
		if (abr != null)
		{
			go = Instantiate(abr.asset) as GameObject;
		}
		else
		{
			go = Instantiate(ab.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject;
		}

		// Unload(false) frees the bundle but keeps the loaded assets, so the returned instance
		// stays valid.
		ab.Unload(false);
		return go;
	}

	static public AssetBundleRequest LoadSoundAsync(AssetBundleCreateRequest abcr)
	{
		if (abcr == null)
			return null;

		AssetBundle ab = abcr.assetBundle;
		if (ab == null)
			return null;

		return ab.LoadAsync(LOADING_OBJ_NAME, typeof(GameObject));
	}
}
