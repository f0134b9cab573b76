/*
 * Turns raw or compressed bytes into an asset bundle request, then instantiates the bundle's
 * "ball" GameObject either synchronously or from an asynchronous request. A transparent loading
 * panel is shown when a request starts and hidden by LoadBall under the same key.
 */
using UnityEngine;
using ComponentAce.Compression.Libs.zlib;
using System.IO;

public class Ball_Loader
{
    public static readonly string LOADING_OBJ_NAME = "ball";

    public static AssetBundleCreateRequest LoadBallRequest(TextAsset ballData)
    {
        return LoadBallRequest(ballData.bytes);
    }
    public static AssetBundleCreateRequest LoadBallRequest(byte[] ballData)
    {
        LoadingPanelManager.ShowTransparent("Ball_Loader");
        return AssetBundle.CreateFromMemory(ballData);
    }
    public static AssetBundleCreateRequest LoadBallRequest_Compressed(byte[] ballData)
    {
        // Skips the first 8 bytes and inflates the rest through zlib into memory. Close must run
        // before ToArray so all output is flushed.
        MemoryStream memStream = new MemoryStream();
        ZOutputStream zOutputStream = new ZOutputStream(memStream);
        zOutputStream.Write(ballData, 8, ballData.Length - 8);
        zOutputStream.Close();
        byte[] decompressedBuf = memStream.ToArray();
        memStream.Close();
        LoadingPanelManager.ShowTransparent("Ball_Loader");
        return AssetBundle.CreateFromMemory(decompressedBuf);
    }
    public static GameObject LoadBall(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null)
    {
        // This is hidden before the null checks so the panel shown by the request methods is
        // cleared on every path.
        LoadingPanelManager.HideTransparent("Ball_Loader");
        if (abcr == null)
        {
            return null;
        }
        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
        {
            return null;
        }
        GameObject goBall = null;
        if (abr != null)
        {
            // A finished asynchronous request supplies the asset, so the bundle is not searched
            // again.
            goBall = UnityEngine.Object.Instantiate(abr.asset) as GameObject;
        }
        else
        {
            GameObject go = ab.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject;
            goBall = UnityEngine.Object.Instantiate(go) as GameObject;
        }
        // The prefab must contain a MeshRenderer, or the next line throws on null.
        var mr = goBall.GetComponentInChildren<MeshRenderer>();
        mr.castShadows = false;
        mr.receiveShadows = false;
        // Passing false frees the bundle but keeps the instance just created.
        ab.Unload(false);
        return goBall;
    }
    public static AssetBundleRequest LoadBallAsync(AssetBundleCreateRequest abcr)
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
        // Returns null when the bundle could not be created, and LoadBallRequest callers then fall
        // back to synchronous loading.
        return ab.LoadAsync(LOADING_OBJ_NAME, typeof(GameObject));
    }
}
