/*
 * Turns downloaded asset-bundle bytes into an instantiated character or animation object in two
 * steps. A Load...Request method starts an asynchronous bundle creation and shows a loading panel
 * under a key. Once the request is done, LoadCharacter or LoadAnimation hides the panel under the
 * same key, instantiates the bundled prefab and unloads the bundle. CharacterLoadingRequest drives
 * this from a per-frame Update, optionally loading the prefab asynchronously first, and adds to a
 * shared progress counter.
 */
using UnityEngine;
using System.IO;
using Shared;
using ComponentAce.Compression.Libs.zlib;

/// <summary>
/// 다운로드 받은 애셋번들파일을 로드
/// </summary>
public class CharacterLoader
{
    public static readonly string LOADING_OBJ_NAME = "Character";

    public static AssetBundleCreateRequest LoadCharacterRequest( TextAsset characterData )
	{
		return LoadCharacterRequest( characterData.bytes );
	}

	public static AssetBundleCreateRequest LoadCharacterRequest( byte[] characterData )
	{
		LoadingPanelManager.ShowTransparent("CharacterLoader");

		AssetBundleCreateRequest characterAssetBundle = AssetBundle.CreateFromMemory( characterData ) ;

		return characterAssetBundle;
	}

	public static AssetBundleCreateRequest LoadCharacterRequest_Compressed(byte[] characterData)
	{
		MemoryStream decompressedStream = new MemoryStream();
		ZOutputStream sss = new ZOutputStream(decompressedStream);
		// The first 8 bytes are not passed to the zlib stream; closing that stream before ToArray
		// ends it so its remaining output reaches the MemoryStream, whose ToArray still works
		// after it is closed.
		sss.Write(characterData, 8, characterData.Length - 8);
		sss.Close();
		byte[] decompressed = decompressedStream.ToArray();
		decompressedStream.Close();

		LoadingPanelManager.ShowTransparent("CharacterLoader");

		AssetBundleCreateRequest characterAssetBundle = AssetBundle.CreateFromMemory(decompressed);

		return characterAssetBundle;
	}

	public static AssetBundleCreateRequest LoadAnimationRequest_Compressed(byte[] animationData)
	{
		MemoryStream decompressedStream = new MemoryStream();
		ZOutputStream sss = new ZOutputStream(decompressedStream);
		sss.Write(animationData, 8, animationData.Length - 8);
		sss.Close();
		byte[] decompressed = decompressedStream.ToArray();
		decompressedStream.Close();

		LoadingPanelManager.ShowTransparent("CharacterLoader_Animation");

		AssetBundleCreateRequest animationAssetBundle = AssetBundle.CreateFromMemory(decompressed);

		return animationAssetBundle;
	}

	public static Character LoadCharacter(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null, Vector3 position = new Vector3( ), Vector3 eulerAngle = new Vector3() )
	{
		// Hidden before the null checks, so the panel shown by either character request method is
		// cleared even when loading fails.
		LoadingPanelManager.HideTransparent("CharacterLoader");

		if ( abcr == null )
		{
			return null ;

		}

		AssetBundle characterAssetBundle = abcr.assetBundle ;

		if ( characterAssetBundle == null )
		{
			return null ;
		}

		GameObject characterObject = null;
		// With a finished async request its asset is used; otherwise the prefab named by
		// LOADING_OBJ_NAME is loaded synchronously here.
		if (abr != null)
		{
			characterObject = Object.Instantiate( abr.asset, position, Quaternion.Euler( eulerAngle ) ) as GameObject ;
		}
		else
		{
			characterObject = Object.Instantiate( characterAssetBundle.Load(LOADING_OBJ_NAME, typeof( GameObject ) ) as GameObject, position, Quaternion.Euler( eulerAngle ) ) as GameObject ;
		}

		Character character = characterObject.AddComponent<Character>();

		SkinnedMeshRenderer skinnedMeshRenderer = characterObject.GetComponentInChildren<SkinnedMeshRenderer>();

		skinnedMeshRenderer.castShadows = false ;
		skinnedMeshRenderer.receiveShadows = false ;

		character.SetMeshRenderer( skinnedMeshRenderer ) ;

		// Unload(false) frees the bundle but keeps the loaded assets, so the instantiated
		// character stays intact.
		characterAssetBundle.Unload( false );

		return character ;
	}

	public static Animation LoadAnimation( AssetBundleCreateRequest abcr )
	{
		LoadingPanelManager.HideTransparent("CharacterLoader_Animation");

		if( abcr == null )
		{
			return null ;

		}

		AssetBundle animationAssetBundle = abcr.assetBundle ;

		if( animationAssetBundle == null )
		{
			return null ;
		}

		GameObject animationObject = Object.Instantiate( animationAssetBundle.Load( "CharacterAni", typeof( GameObject ) ) as GameObject ) as GameObject ;

		animationAssetBundle.Unload( false );

		return animationObject.GetComponent<Animation>( );
	}

    public static AssetBundleRequest LoadCharacterAsync(AssetBundleCreateRequest abcr)
    {
        if (abcr == null)
        {
            return null;
        }

        AssetBundle characterAssetBundle = abcr.assetBundle;

        if (characterAssetBundle == null)
        {
            return null;
        }

        return characterAssetBundle.LoadAsync(LOADING_OBJ_NAME, typeof(GameObject));
    }
}

public class CharacterLoadingRequest : ResourceLoadingRequest
{
    public Character character;
    public static float loadingState = 0f;

    public CharacterLoadingRequest(AssetBundleCreateRequest _abcr, bool _bUseLoadAsync = false)
    {
        abcr = _abcr;
        bUseLoadAsync = _bUseLoadAsync;
    }

    public static int itemCount = 1;
    public void Update()
    {
        // Polled each frame; nothing happens until bundle creation finishes.
        if(abcr != null && abcr.isDone)
        {
            if (abr == null && bUseLoadAsync)
                abr = CharacterLoader.LoadCharacterAsync(abcr);

            // The character is built right away in synchronous mode, when the bundle failed to
            // load (LoadCharacter then returns null), or once the async prefab load completes.
            bool ggg = !bUseLoadAsync;
            ggg |= abcr.assetBundle == null || (abr != null && abr.isDone);
            if (ggg)
            {
                character = CharacterLoader.LoadCharacter(abcr, abr);
                // loadingState and itemCount are static, shared by all requests: with itemCount 3
                // each finished character adds 5. Clearing both requests stops this block from
                // running again.
                loadingState += 15f / itemCount;
				abcr = null;
				abr = null;
            }
        }
    }

    // CostumeLoadingRequest 와 같이: 캐릭터가 만들어졌으면 준비됨
    public bool IsReadyToWork()
    {
        // Stays false after a failed load, because Update clears the requests and does not retry.
        return character != null;
    }

    public void Destroy()
    {
        if (character != null)
        {
            GameObject.DestroyImmediate(character.gameObject);
        }
    }
}
