/*
 * Turns raw or compressed bytes into an asset bundle request, then instantiates the bundle's "Pet"
 * GameObject synchronously or from an asynchronous load. A transparent panel is shown under the
 * "CaddieLoader" key while the bundle loads and hidden by LoadCaddie.
 */
using UnityEngine;
using ComponentAce.Compression.Libs.zlib;
using System.IO;

public class CaddieLoader
{
    public static readonly string LOADING_OBJ_NAME = "Pet";

    public static AssetBundleCreateRequest LoadCaddieRequest(TextAsset caddieData)
    {
        return LoadCaddieRequest(caddieData.bytes);
    }
    public static AssetBundleCreateRequest LoadCaddieRequest(byte[] caddieData)
    {
        LoadingPanelManager.ShowTransparent("CaddieLoader");
        return AssetBundle.CreateFromMemory(caddieData);
    }
    public static AssetBundleCreateRequest LoadCaddieRequest_Compressed(byte[] caddieData)
    {
        MemoryStream memStream = new MemoryStream();
        ZOutputStream zOutputStream = new ZOutputStream(memStream);
        // The first 8 bytes are skipped and the rest is inflated into memory. Closing the zlib
        // stream flushes it, so this must happen before ToArray.
        zOutputStream.Write(caddieData, 8, caddieData.Length - 8);
        zOutputStream.Close();
        byte[] decompressedBuf = memStream.ToArray();
        memStream.Close();
        LoadingPanelManager.ShowTransparent("CaddieLoader");
        return AssetBundle.CreateFromMemory(decompressedBuf);
    }
    public static GameObject LoadCaddie(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null)
    {
        // This runs before the null checks so the loading panel is hidden even when loading fails.
        LoadingPanelManager.HideTransparent("CaddieLoader");
        if (abcr == null)
        {
            return null;
        }
        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
        {
            return null;
        }
        GameObject goCaddie = null;
        if (abr != null)
        {
            goCaddie = UnityEngine.Object.Instantiate(abr.asset) as GameObject;
        }
        else
        {
            GameObject go = ab.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject;
            goCaddie = UnityEngine.Object.Instantiate(go) as GameObject;
        }
        // The prefab must hold a SkinnedMeshRenderer in its hierarchy, or the shadow settings
        // below throw on null.
        var mr = goCaddie.GetComponentInChildren<SkinnedMeshRenderer>();
        mr.castShadows = false;
        mr.receiveShadows = false;
        // Passing false releases the bundle but keeps the instantiated caddie.
        ab.Unload(false);
        return goCaddie;
    }
    public static AssetBundleRequest LoadCaddieAsync(AssetBundleCreateRequest abcr)
    {
        if(abcr == null)
        {
            return null;
        }
        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
        {
            return null;
        }
        return ab.LoadAsync(LOADING_OBJ_NAME, typeof(GameObject));
    }
}
