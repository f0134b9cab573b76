/*
 * Tracks one ball load that is polled by Update. Each poll waits for the bundle, optionally starts
 * an asynchronous asset load, then creates the ball through Ball_Loader and adds to a progress
 * total shared by every ball request.
 */
using UnityEngine;

public class BallLoadingRequest : ResourceLoadingRequest
{
  public GameObject ballGameObject;
  
	public BallLoadingRequest(AssetBundleCreateRequest _abcr, bool _bUseLoadAsync = false)
	{
        abcr = _abcr;
        bUseLoadAsync = _bUseLoadAsync;
	}
	public static float loadingState;
    public static int itemCount = 1;
	public void Update()
	{
        // Does nothing until the bundle request finishes, and does nothing after a load, because
        // abcr is cleared then.
        if(abcr != null && abcr.isDone == true)
        {
            if (abr == null && bUseLoadAsync == true)
            {
                abr = Ball_Loader.LoadBallAsync(abcr);
            }
            bool loadBall = (!bUseLoadAsync);
            // A missing bundle also ends the wait, so LoadBall returns null and progress is still
            // counted.
            loadBall |= (abcr.assetBundle == null || (abr != null && abr.isDone == true));
            if (loadBall == true)
            {
                ballGameObject = Ball_Loader.LoadBall(abcr, abr);
                // The total is static, so with itemCount 2, two finished requests add 10 between
                // them.
                loadingState += 10.0f / itemCount;
                abcr = null;
                abr = null;
            }
        }
	}
	
	public void Destroy()
	{
        if(ballGameObject != null)
            GameObject.DestroyImmediate(ballGameObject);
	}
}
