/*
 * Turns raw or zlib-inflated bytes into Unity asset bundles, then instantiates a character or
 * animation object from them. Each Load…Request method starts the bundle creation and shows a
 * transparent loading panel under a key. The matching LoadCharacter or LoadAnimation call must
 * come after the request finishes, because it hides the panel under the same key.
 * LoadCharacterAsync can start a non-blocking asset load whose request is then passed to
 * LoadCharacter.
 */
using UnityEngine;
using System.IO;
using ComponentAce.Compression.Libs.zlib;

public class CharacterLoader_AI {
    public static readonly string LOADING_OBJ_NAME = "Character";
    public static AssetBundleCreateRequest LoadCharacterRequest(TextAsset characterData) {
        return LoadCharacterRequest(characterData.bytes);
    }

    public static AssetBundleCreateRequest LoadCharacterRequest(byte[] characterData) {
        LoadingPanelManager.ShowTransparent("CharacterLoader");
        return AssetBundle.CreateFromMemory(characterData);
    }

    public static AssetBundleCreateRequest LoadCharacterRequest_Compressed(byte[] characterData) {
        MemoryStream mstrm = new MemoryStream();
        ZOutputStream zlibStream = new ZOutputStream(mstrm);
        // The first 8 bytes are not given to the inflater; only the bytes after them are
        // decompressed into the memory stream.
        zlibStream.Write(characterData, 8, characterData.Length - 8);
        // Closing the zlib stream flushes the remaining inflated output, so the buffer is only
        // read after this.
        zlibStream.Close();
        byte[] decompressedBuf = mstrm.ToArray();
        mstrm.Close();
        LoadingPanelManager.ShowTransparent("CharacterLoader");
        return AssetBundle.CreateFromMemory(decompressedBuf);
    }

    public static AssetBundleCreateRequest LoadAnimationRequest_Compressed(byte[] animationData) {
        MemoryStream mstrm = new MemoryStream();
        ZOutputStream zlibStream = new ZOutputStream(mstrm);
        zlibStream.Write(animationData, 8, animationData.Length - 8);
        zlibStream.Close();
        byte[] decompressedBuf = mstrm.ToArray();
        mstrm.Close();
        LoadingPanelManager.ShowTransparent("CharacterLoader_Animation");
        return AssetBundle.CreateFromMemory(decompressedBuf);
    }

    public static Character_AI LoadCharacter(AssetBundleCreateRequest abcr, AssetBundleRequest abr = null, Vector3 position = default(Vector3), Vector3 eulerAngle = default(Vector3)) {
        // The panel is hidden before the null checks, so it is also cleared when loading fails.
        LoadingPanelManager.HideTransparent("CharacterLoader");
        if (abcr == null)
            return null;

        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
            return null;

        GameObject chGO = null;
        // With a finished async request, its loaded asset is used; otherwise the object named by
        // LOADING_OBJ_NAME is loaded synchronously.
        if (abr != null) {
            chGO = Object.Instantiate(abr.asset, position, Quaternion.Euler(eulerAngle)) as GameObject;
        } else {
            chGO = Object.Instantiate(ab.Load(CharacterLoader_AI.LOADING_OBJ_NAME, typeof(GameObject)) as GameObject, position, Quaternion.Euler(eulerAngle)) as GameObject;
        }

        Character_AI ch = chGO.AddComponent<Character_AI>();
        SkinnedMeshRenderer sm = chGO.GetComponentInChildren<SkinnedMeshRenderer>();
        sm.castShadows = false;
        sm.receiveShadows = false;
        ch.SetMeshRenderer(sm);
        // Unload(false) releases the bundle but keeps the instantiated objects alive.
        ab.Unload(false);
        return ch;
    }

    public static Animation LoadAnimation(AssetBundleCreateRequest abcr) {
        LoadingPanelManager.HideTransparent("CharacterLoader_Animation");
        if (abcr == null)
            return null;

        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
            return null;

        GameObject aniGO = Object.Instantiate(ab.Load("CharacterAni", typeof(GameObject)) as GameObject) as GameObject;
        ab.Unload(false);

        return aniGO.GetComponent<Animation>();
    }

    public static AssetBundleRequest LoadCharacterAsync(AssetBundleCreateRequest abcr) {
        if (abcr == null)
            return null;

        AssetBundle ab = abcr.assetBundle;
        if (ab == null)
            return null;

        // The returned request is what LoadCharacter later takes as its abr argument.
        return ab.LoadAsync(CharacterLoader_AI.LOADING_OBJ_NAME, typeof(GameObject));
    }
}
