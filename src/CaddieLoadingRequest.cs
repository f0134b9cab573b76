/*
 * Polled by Update, this waits for a caddie bundle, optionally starts an asynchronous asset load,
 * then builds the caddie through CaddieLoader and adds its share to a progress total shared by
 * every caddie request.
 */
using UnityEngine;

public class CaddieLoadingRequest : ResourceLoadingRequest
{
  public GameObject caddieGameObject;
 
	public CaddieLoadingRequest(AssetBundleCreateRequest _abcr, bool _bUseLoadAsync = false)
	{
        abcr = _abcr;
        bUseLoadAsync = _bUseLoadAsync;
	}
	public static float loadingState;
    public static int itemCount = 1;
	public void Update()
	{
        // Clearing abcr after a load makes later calls do nothing.
        if(abcr != null && abcr.isDone == true)
        {
            if (abr == null && bUseLoadAsync == true)
            {
                abr = CaddieLoader.LoadCaddieAsync(abcr);
            }
            bool loadCaddie = (!bUseLoadAsync);
            // The load happens at once when not asynchronous, when the bundle is missing, or when
            // the asynchronous asset is ready.
            loadCaddie |= (abcr.assetBundle == null || (abr != null && abr.isDone == true));
            if (loadCaddie == true)
            {
                caddieGameObject = CaddieLoader.LoadCaddie(abcr, abr);
                // With itemCount 3, each finished request adds 5, for 15 in all.
                loadingState += 15.0f / itemCount;
                abcr = null;
                abr = null;
            }
        }
	}
	
	public void Destroy()
	{
        GameObject.DestroyImmediate(caddieGameObject);
	}
}
