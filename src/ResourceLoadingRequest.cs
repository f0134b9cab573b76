///
/// Desc : Ground Resource Loader Script
/// 
using UnityEngine;

/// <summary>
/// Holds the bundle request and, when async loading is used, the object request for LoadGround.
/// </summary>
public class ResourceLoadingRequest
{
	public AssetBundleCreateRequest abcr;
	public AssetBundleRequest abr;
	
	public bool bUseLoadAsync = false;
}
