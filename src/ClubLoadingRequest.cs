/*
 * Polled each frame until its bundle request finishes, then builds the club through ClubLoader,
 * adds to the shared static loadingState and clears its requests so later Update calls do nothing.
 */
using UnityEngine;

public class ClubLoadingRequest : ResourceLoadingRequest
{
	public GameObject clubGameObject;

	public static float loadingState = 0.0f;
	public ClubLoadingRequest(AssetBundleCreateRequest _abcr, bool _bUseLoadAsync = false)
	{
		abcr = _abcr;
		bUseLoadAsync = _bUseLoadAsync;
	}
	public static int itemCount = 1;
	public void Update()
	{

		if(abcr != null && abcr.isDone)
		{
			if(abr == null && bUseLoadAsync)
			{
				abr = ClubLoader.LoadClubASync(abcr);
			}
			bool isReady = !bUseLoadAsync;
			isReady = isReady || abcr.assetBundle == null || (abr != null && abr.isDone);
			if(isReady)
			{
				clubGameObject = ClubLoader.LoadClub(abcr, abr);		
				// Adds 100/(itemCount*10) per club, which is 10 when itemCount is 1.
				loadingState += 100.0f/(itemCount*10.0f);	
				abcr = null;
				abr = null;
			}
		}
	}
	public void Destroy()
	{
		if(clubGameObject != null)
		{
			Object.DestroyImmediate(clubGameObject);
		}
	}
}
