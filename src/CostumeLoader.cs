/*
 * Turns packed costume bytes into a skinned mesh bound to a character's skeleton, and places an
 * effect object at an offset from a named bone. LoadCostumeRequest (or the _Compressed variant,
 * which inflates first) splits the data into an info block and asset-bundle bytes, starts creating
 * the bundle, and returns a CostumeLoadingRequest. The caller may poll update() on that request to
 * instantiate the prefab ahead of time, synchronously or asynchronously. The request then goes to
 * LoadCostume or LoadCostume_AI, which rebind the mesh's bones, move colliders and physics bones
 * onto the character, attach a Costume component and unload the bundle. On the synchronous path,
 * the loading panel shown under the key "CostumeLoader" stays up until one of those two methods
 * runs, and progress is summed across requests in the static loadingState.
 */
using ComponentAce.Compression.Libs.zlib;
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class CostumeLoader
{
    /// <summary>
    /// Prefab name looked up in every costume bundle, both by the loaders below and by
    /// CostumeLoadingRequest.update, so all three must agree on it.
    /// </summary>
    public static readonly string LOADING_OBJ_NAME = "Costume";

    /// <summary>
    /// Parses the asset's raw bytes as the uncompressed layout, always on the synchronous path.
    /// </summary>
    public static CostumeLoadingRequest LoadCostumeRequest(TextAsset costumeData)
    {
        return LoadCostumeRequest(costumeData.bytes);
    }

    /// <summary>
    /// Inflates costumeData with zlib and parses the result exactly as the uncompressed overload
    /// does; the bUseASyncLoad flag is passed through unchanged.
    /// </summary>
    public static CostumeLoadingRequest LoadCostumeRequest_Compressed(byte[] costumeData, bool bUseASyncLoad = false)
    {
        MemoryStream dst = new MemoryStream();
        // A ZOutputStream built over a stream without a compression level inflates what is written
        // to it, so dst receives the decompressed bytes.
        ZOutputStream zOutputStream = new ZOutputStream(dst);
        // The first 8 bytes are not given to the inflater; only the bytes after them hold the zlib
        // stream.
        zOutputStream.Write(costumeData, 8, costumeData.Length - 8);
        zOutputStream.Close();
        // GetBuffer returns the whole internal buffer, which can be longer than the inflated data,
        // but the parser reads only the two length-prefixed blocks, so any spare tail is never
        // touched.
        CostumeLoadingRequest result = LoadCostumeRequest(dst.GetBuffer(),bUseASyncLoad);
        dst.Close();
        return result;
    }

    /// <summary>
    /// Layout is [4-byte length][info block][4-byte length][bundle bytes]. Example: if the first
    /// length is 10 and the second is 200, info is bytes 4..13, the second length sits at 14, and
    /// the bundle is bytes 18..217.
    /// </summary>
    public static CostumeLoadingRequest LoadCostumeRequest(byte[] costumeData,bool bUseASyncLoad=false)
    {
        int offset = 0;
        int blockLength = NetworkLibrary.Util.ByteArrToInt(costumeData, offset);
        byte[] costumeInfo = new byte[blockLength];
        Buffer.BlockCopy(costumeData, offset + 4, costumeInfo, 0, blockLength);
        offset += 4 + blockLength;
        blockLength = NetworkLibrary.Util.ByteArrToInt(costumeData, offset);
        byte[] bundleBytes = new byte[blockLength];
        Buffer.BlockCopy(costumeData, offset + 4, bundleBytes, 0, blockLength);
        offset += 4 + blockLength;
        // Only the synchronous path blocks input with the transparent panel; LoadCostume or
        // LoadCostume_AI hides it under the same key.
        if (!bUseASyncLoad)
        { //Loading asset
            LoadingPanelManager.ShowTransparent("CostumeLoader");
        }
        // CreateFromMemory returns at once; the bundle is readable through abcr.assetBundle only
        // after abcr.isDone.
        AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(bundleBytes);
        return new CostumeLoadingRequest(costumeInfo, abcr,bUseASyncLoad);
    }
    /// <summary>
    /// Instantiates the costume, skins it to the character's bones, and returns the attached
    /// Costume, or null when neither a pre-instantiated object nor a finished bundle is available.
    /// </summary>
    public static Costume LoadCostume(Character character, CostumeLoadingRequest request)
    {
        LoadingPanelManager.HideTransparent("CostumeLoader");
        GameObject costumeRoot = null;
        // The prefab copy made by request.update() is preferred; otherwise the prefab is loaded
        // from the bundle here, blocking until it is read.
        if (request == null || request.costumeGameObject == null)
        {
            if (request == null || request.abcr == null)
            {
                return null;
            }
            AssetBundle assetBundle = request.abcr.assetBundle;
            if (assetBundle == null)
            {
                return null;
            }
            costumeRoot = (GameObject.Instantiate(assetBundle.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
        }
        else
        {
            // This makes a second copy, so request.costumeGameObject stays a template owned by the
            // request and is freed only by request.Destroy().
            costumeRoot = (GameObject.Instantiate(request.costumeGameObject) as GameObject);
        }
        SkinnedMeshRenderer costumeRenderer = costumeRoot.GetComponentInChildren<SkinnedMeshRenderer>();
        costumeRenderer.receiveShadows = false;
        costumeRenderer.castShadows = false;
        // The material is cloned so later changes to this costume's material do not affect the
        // shared asset or other characters wearing it.
        costumeRenderer.sharedMaterial = UnityEngine.Object.Instantiate(costumeRenderer.sharedMaterial) as Material;
        // Assigning transform.parent keeps the world pose and changes the local values, so they
        // are saved here and written back after the move to keep the prefab's local pose relative
        // to the character.
        Vector3 localPosition = costumeRenderer.transform.localPosition;
        Vector3 localEulerAngles = costumeRenderer.transform.localEulerAngles;
        Vector3 localScale = costumeRenderer.transform.localScale;
        costumeRenderer.transform.parent = character.transform;
        costumeRenderer.transform.localPosition = localPosition;
        costumeRenderer.transform.localEulerAngles = localEulerAngles;
        costumeRenderer.transform.localScale = localScale;
        // The renderer is left disabled here; nothing in this method turns it back on.
        costumeRenderer.enabled = false;
        character.m_changeCostume = true;
        Transform[] bones = costumeRenderer.bones;
        List<Transform> characterBones = new List<Transform>(character.GetBones());
        List<Transform> boundBones = new List<Transform>();
        List<Transform> unmatchedBones = new List<Transform>();
        GameObject headBone = null;
        // Each costume bone is replaced by the character bone with the same name, so the mesh
        // deforms with the character's skeleton. Bones with no match stay in place and go into
        // unmatchedBones, in the same order, so the bone indices stay valid.
        for (int i = 0; i < bones.Length; i++)
        {
            Transform matchingBone = characterBones.Find((Transform t) => bones[i].name == t.name);
            if (matchingBone != null)
            {
                boundBones.Add(matchingBone);
                // The compare ignores case, and if several matched bones had this name, the last
                // one would be kept.
                if (matchingBone.name.ToLower() == "bip001 head")
                {
                    headBone = matchingBone.gameObject;
                }
            }
            else
            {
                boundBones.Add(bones[i]);
                unmatchedBones.Add(bones[i]);
            }
        }

        costumeRenderer.bones = boundBones.ToArray();
        // The "shoes" test is case-sensitive while the "hair" test is not. If no character bone
        // name contains "L Calf", rootBone keeps the prefab's value. Hair falls through to the
        // character root when no head bone was matched.
        if (costumeRoot.name.Contains("shoes"))
        {
            Transform[] skeleton;
            skeleton = character.GetBones();
            foreach (Transform bone in skeleton)
            {
                if (bone.name.Contains("L Calf"))
                {
                    costumeRenderer.rootBone = bone;
                    break;
                }
            }
        }
        else if (costumeRoot.name.ToLower().Contains("hair") && headBone != null)
        {
            costumeRenderer.rootBone = headBone.transform;
        }
        else
        {
            costumeRenderer.rootBone = character.GetRootBone();
        }
        GameObject toBeSwap = null;
        // The renderer was already moved under the character, so this search covers it too; the
        // first "head_root" found in hierarchy order is the one replaced.
        Transform[] characterTransforms = character.transform.GetComponentsInChildren<Transform>();
        for (int j = 0; j < characterTransforms.Length; j++)
        {
            if (characterTransforms[j].name.ToLower() == "head_root")
            {
                toBeSwap = characterTransforms[j].gameObject;
                break;
            }
        }
        List<DynamicBoneCollider> copiedColliders = new List<DynamicBoneCollider>();
        // The array is taken before any reparenting, so the loop still visits objects it moves,
        // including the children of a moved head_root.
        Transform[] childs = costumeRoot.transform.GetComponentsInChildren<Transform>();
        for (int k = 0; k < childs.Length; k++)
        {
            // The costume's head_root replaces the character's: the old one is destroyed at once,
            // so it is gone before anything else runs, and the new one is pinned to the head bone
            // with a fixed local pose and unit scale.
            if (childs[k].name.ToLower() == "head_root" && headBone != null)
            {
                if (toBeSwap != null)
                {
                    GameObject.DestroyImmediate(toBeSwap);
                }
                childs[k].parent = headBone.transform;
                childs[k].localPosition = new Vector3(-0.1971589f, -0.1497454f, -0.008856545f);
                childs[k].localRotation = Quaternion.Euler(-72.68591f, -89.99951f, 179.9994f);
                childs[k].localScale = Vector3.one;
            }
            // Collider shapes are copied onto the same-named character bone, adding a collider
            // there if needed. If two costume colliders match one bone, the later one's values win
            // and that collider appears twice in copiedColliders.
            DynamicBoneCollider costumeCollider = childs[k].GetComponent<DynamicBoneCollider>();
            if (costumeCollider != null)
            {
                Transform matchingBone = characterBones.Find((Transform t) => childs[k].name == t.name);
                if (matchingBone != null)
                {
                    DynamicBoneCollider characterCollider = matchingBone.gameObject.GetComponent<DynamicBoneCollider>();
                    if (characterCollider == null)
                    {
                        characterCollider = matchingBone.gameObject.AddComponent<DynamicBoneCollider>();
                    }
                    if (characterCollider != null)
                    {
                        characterCollider.m_Center = costumeCollider.m_Center;
                        characterCollider.m_Radius = costumeCollider.m_Radius;
                        characterCollider.m_Height = costumeCollider.m_Height;
                        characterCollider.m_Direction = costumeCollider.m_Direction;
                        copiedColliders.Add(characterCollider);
                    }
                }
            }
        }
        DynamicBone dynamicBone = costumeRenderer.gameObject.GetComponent<DynamicBone>();
        if (dynamicBone != null)
        {
            // The DynamicBone's collider list is replaced rather than extended, so it ends up
            // holding only the character-side colliders copied above.
            dynamicBone.m_Colliders.Clear();
            for (int l = 0; l < copiedColliders.Count; l++)
            {
                dynamicBone.m_Colliders.Add(copiedColliders[l]);
            }
            // Physics is enabled only when the quality level equals 1; every other level leaves
            // the DynamicBone disabled.
            if (CommonDataCenter.graphicQualityLevel == 1)
            {
                dynamicBone.enabled = true;
            }
            else
            {
                dynamicBone.enabled = false;
            }
        }
        // movedObjects collects every object moved out of the instantiated costume, so the Costume keeps
        // them after the costume root is destroyed. movedBodies ensures each joint's connected body is
        // moved only once, even when several shake bones share it.
        List<GameObject> movedObjects = new List<GameObject>();
        List<GameObject> movedBodies = new List<GameObject>();
        // Only bones that found no character match can carry a ShakeBone. Each is moved under the
        // character root with its local pose kept, so it outlives the costume root.
        for (int m = 0; m < unmatchedBones.Count; m++)
        {
            ShakeBone shakeBone = unmatchedBones[m].GetComponent<ShakeBone>();
            if (shakeBone != null)
            {
                Transform shakeTransform = shakeBone.transform;
                Vector3 savedPosition = shakeTransform.localPosition;
                Vector3 savedEulerAngles = shakeTransform.localEulerAngles;
                Vector3 savedScale = shakeTransform.localScale;
                shakeTransform.parent = character.transform;
                shakeTransform.localPosition = savedPosition;
                shakeTransform.localEulerAngles = savedEulerAngles;
                shakeTransform.localScale = savedScale;
                movedObjects.Add(shakeBone.gameObject);
                CharacterJoint joint = shakeBone.GetComponent<CharacterJoint>();
                if (joint != null)
                {
                    // The joint's connected body is moved onto the character bone whose name
                    // equals that body's current parent's name.
                    GameObject connectedObject = joint.connectedBody.gameObject;
                    if (!movedBodies.Contains(connectedObject))
                    {
                        // The body is marked as handled before the name match is checked, so a
                        // body whose parent has no match is not tried again for later shake bones.
                        movedBodies.Add(connectedObject);
                        Transform connectedTransform = connectedObject.transform;
                        savedPosition = connectedTransform.localPosition;
                        savedEulerAngles = connectedTransform.localEulerAngles;
                        savedScale = connectedTransform.localScale;
                        Transform matchingBone = characterBones.Find((Transform t) => connectedTransform.parent.name == t.name);
                        if (matchingBone != null)
                        {
                            connectedTransform.parent = matchingBone;
                            movedObjects.Add(connectedTransform.gameObject);
                            connectedTransform.localPosition = savedPosition;
                            connectedTransform.localEulerAngles = savedEulerAngles;
                            connectedTransform.localScale = savedScale;
                        }
                    }
                }
            }
        }
        // Searched after the earlier moves, so it finds only BoneColliders still under
        // costumeRoot; any under the renderer or moved shake bones are skipped. Each one is
        // reattached to the character bone named like its current parent.
        BoneCollider[] boneColliders = costumeRoot.GetComponentsInChildren<BoneCollider>();
        for (int n = 0; n < boneColliders.Length; n++)
        {
            Transform colliderTransform = boneColliders[n].transform;
            Vector3 savedPosition = colliderTransform.localPosition;
            Vector3 savedEulerAngles = colliderTransform.localEulerAngles;
            Vector3 savedScale = colliderTransform.localScale;
            Transform matchingBone = characterBones.Find((Transform t) => colliderTransform.transform.parent.name == t.name);
            if (matchingBone != null)
            {
                colliderTransform.parent = matchingBone;
                movedObjects.Add(colliderTransform.gameObject);
                colliderTransform.localPosition = savedPosition;
                colliderTransform.localEulerAngles = savedEulerAngles;
                colliderTransform.localScale = savedScale;
            }
        }
        // The Costume component is put on the renderer's object, which now lives under the
        // character; movedObjects hands it everything else taken out of the costume root.
        Costume costume = costumeRenderer.gameObject.AddComponent<Costume>();
        costume.SetCostumeInfo(request.abcr.assetBundle, request.costumeInfo, movedObjects.ToArray());
        costumeRoot.SetActive(false);
        // The leftover root is hidden immediately and destroyed after 10 seconds; objects moved
        // out of it survive.
        GameObject.Destroy(costumeRoot, 10f);
        if (request.abcr != null && request.abcr.assetBundle != null)
        {
            // Unload(false) releases the bundle's data but keeps objects already loaded from it;
            // SetCostumeInfo above received the bundle reference before this call.
            request.abcr.assetBundle.Unload(false);
        }
        return costume;
    }

    /// <summary>
    /// Runs the same steps in the same order as LoadCostume, but for a Character_AI, so the
    /// comments there apply here too.
    /// </summary>
    public static Costume LoadCostume_AI(Character_AI character, CostumeLoadingRequest request)
    {
        LoadingPanelManager.HideTransparent("CostumeLoader");
        GameObject costumeRoot = null;
        if (request == null || request.costumeGameObject == null)
        {
            if (request == null || request.abcr == null)
            {
                return null;
            }
            AssetBundle assetBundle = request.abcr.assetBundle;
            if (assetBundle == null)
            {
                return null;
            }
            costumeRoot = (GameObject.Instantiate(assetBundle.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
        }
        else
        {
            costumeRoot = (GameObject.Instantiate(request.costumeGameObject) as GameObject);
        }
        SkinnedMeshRenderer costumeRenderer = costumeRoot.GetComponentInChildren<SkinnedMeshRenderer>();
        costumeRenderer.receiveShadows = false;
        costumeRenderer.castShadows = false;
        costumeRenderer.sharedMaterial = UnityEngine.Object.Instantiate(costumeRenderer.sharedMaterial) as Material;
        Vector3 localPosition = costumeRenderer.transform.localPosition;
        Vector3 localEulerAngles = costumeRenderer.transform.localEulerAngles;
        Vector3 localScale = costumeRenderer.transform.localScale;
        costumeRenderer.transform.parent = character.transform;
        costumeRenderer.transform.localPosition = localPosition;
        costumeRenderer.transform.localEulerAngles = localEulerAngles;
        costumeRenderer.transform.localScale = localScale;
        costumeRenderer.enabled = false;
        // The flag is set on the Character_AI; whatever reads it lives in that class.
        character.m_changeCostume = true;
        Transform[] bones = costumeRenderer.bones;
        List<Transform> characterBones = new List<Transform>(character.GetBones());
        List<Transform> boundBones = new List<Transform>();
        List<Transform> unmatchedBones = new List<Transform>();
        GameObject headBone = null;
        for (int i = 0; i < bones.Length; i++)
        {
            Transform matchingBone = characterBones.Find((Transform t) => bones[i].name == t.name);
            if (matchingBone != null)
            {
                boundBones.Add(matchingBone);
                if (matchingBone.name.ToLower() == "bip001 head")
                {
                    headBone = matchingBone.gameObject;
                }
            }
            else
            {
                boundBones.Add(bones[i]);
                unmatchedBones.Add(bones[i]);
            }
        }

        // From here the bone array refers to the AI character's transforms, with unmatched costume
        // bones left at their original indices.
        costumeRenderer.bones = boundBones.ToArray();
        if (costumeRoot.name.Contains("shoes"))
        {
            Transform[] skeleton;
            skeleton = character.GetBones();
            foreach (Transform bone in skeleton)
            {
                if (bone.name.Contains("L Calf"))
                {
                    costumeRenderer.rootBone = bone;
                    break;
                }
            }
        }
        else if (costumeRoot.name.ToLower().Contains("hair") && headBone != null)
        {
            costumeRenderer.rootBone = headBone.transform;
        }
        else
        {
            costumeRenderer.rootBone = character.GetRootBone();
        }
        GameObject toBeSwap = null;
        Transform[] characterTransforms = character.transform.GetComponentsInChildren<Transform>();
        for (int j = 0; j < characterTransforms.Length; j++)
        {
            if (characterTransforms[j].name.ToLower() == "head_root")
            {
                toBeSwap = characterTransforms[j].gameObject;
                break;
            }
        }
        List<DynamicBoneCollider> copiedColliders = new List<DynamicBoneCollider>();
        Transform[] childs = costumeRoot.transform.GetComponentsInChildren<Transform>();
        for (int k = 0; k < childs.Length; k++)
        {
            if (childs[k].name.ToLower() == "head_root" && headBone != null)
            {
                if (toBeSwap != null)
                {
                    GameObject.DestroyImmediate(toBeSwap);
                }
                childs[k].parent = headBone.transform;
                childs[k].localPosition = new Vector3(-0.1971589f, -0.1497454f, -0.008856545f);
                childs[k].localRotation = Quaternion.Euler(-72.68591f, -89.99951f, 179.9994f);
                childs[k].localScale = Vector3.one;
            }
            DynamicBoneCollider costumeCollider = childs[k].GetComponent<DynamicBoneCollider>();
            if (costumeCollider != null)
            {
                Transform matchingBone = characterBones.Find((Transform t) => childs[k].name == t.name);
                if (matchingBone != null)
                {
                    DynamicBoneCollider characterCollider = matchingBone.gameObject.GetComponent<DynamicBoneCollider>();
                    if (characterCollider == null)
                    {
                        characterCollider = matchingBone.gameObject.AddComponent<DynamicBoneCollider>();
                    }
                    if (characterCollider != null)
                    {
                        characterCollider.m_Center = costumeCollider.m_Center;
                        characterCollider.m_Radius = costumeCollider.m_Radius;
                        characterCollider.m_Height = costumeCollider.m_Height;
                        characterCollider.m_Direction = costumeCollider.m_Direction;
                        copiedColliders.Add(characterCollider);
                    }
                }
            }
        }
        DynamicBone dynamicBone = costumeRenderer.gameObject.GetComponent<DynamicBone>();
        if (dynamicBone != null)
        {
            dynamicBone.m_Colliders.Clear();
            for (int l = 0; l < copiedColliders.Count; l++)
            {
                dynamicBone.m_Colliders.Add(copiedColliders[l]);
            }
            if (CommonDataCenter.graphicQualityLevel == 1)
            {
                dynamicBone.enabled = true;
            }
            else
            {
                dynamicBone.enabled = false;
            }
        }
        List<GameObject> movedObjects = new List<GameObject>();
        List<GameObject> movedBodies = new List<GameObject>();
        for (int m = 0; m < unmatchedBones.Count; m++)
        {
            ShakeBone shakeBone = unmatchedBones[m].GetComponent<ShakeBone>();
            if (shakeBone != null)
            {
                Transform shakeTransform = shakeBone.transform;
                Vector3 savedPosition = shakeTransform.localPosition;
                Vector3 savedEulerAngles = shakeTransform.localEulerAngles;
                Vector3 savedScale = shakeTransform.localScale;
                shakeTransform.parent = character.transform;
                shakeTransform.localPosition = savedPosition;
                shakeTransform.localEulerAngles = savedEulerAngles;
                shakeTransform.localScale = savedScale;
                movedObjects.Add(shakeBone.gameObject);
                CharacterJoint joint = shakeBone.GetComponent<CharacterJoint>();
                if (joint != null)
                {
                    GameObject connectedObject = joint.connectedBody.gameObject;
                    if (!movedBodies.Contains(connectedObject))
                    {
                        movedBodies.Add(connectedObject);
                        Transform connectedTransform = connectedObject.transform;
                        savedPosition = connectedTransform.localPosition;
                        savedEulerAngles = connectedTransform.localEulerAngles;
                        savedScale = connectedTransform.localScale;
                        Transform matchingBone = characterBones.Find((Transform t) => connectedTransform.parent.name == t.name);
                        if (matchingBone != null)
                        {
                            connectedTransform.parent = matchingBone;
                            movedObjects.Add(connectedTransform.gameObject);
                            connectedTransform.localPosition = savedPosition;
                            connectedTransform.localEulerAngles = savedEulerAngles;
                            connectedTransform.localScale = savedScale;
                        }
                    }
                }
            }
        }
        BoneCollider[] boneColliders = costumeRoot.GetComponentsInChildren<BoneCollider>();
        for (int n = 0; n < boneColliders.Length; n++)
        {
            Transform colliderTransform = boneColliders[n].transform;
            Vector3 savedPosition = colliderTransform.localPosition;
            Vector3 savedEulerAngles = colliderTransform.localEulerAngles;
            Vector3 savedScale = colliderTransform.localScale;
            Transform matchingBone = characterBones.Find((Transform t) => colliderTransform.transform.parent.name == t.name);
            if (matchingBone != null)
            {
                colliderTransform.parent = matchingBone;
                movedObjects.Add(colliderTransform.gameObject);
                colliderTransform.localPosition = savedPosition;
                colliderTransform.localEulerAngles = savedEulerAngles;
                colliderTransform.localScale = savedScale;
            }
        }
        Costume costume = costumeRenderer.gameObject.AddComponent<Costume>();
        costume.SetCostumeInfo(request.abcr.assetBundle, request.costumeInfo, movedObjects.ToArray());
        costumeRoot.SetActive(false);
        GameObject.Destroy(costumeRoot, 10f);
        if (request.abcr != null && request.abcr.assetBundle != null)
        {
            request.abcr.assetBundle.Unload(false);
        }
        return costume;
    }
}
/// <summary>
/// Carries the info block and the bundle-creation request from LoadCostumeRequest, plus an optional
/// pre-instantiated prefab that the loaders prefer over loading from the bundle.
/// </summary>
public class CostumeLoadingRequest
{
    /// <summary>
    /// Info block handed unchanged to Costume.SetCostumeInfo.
    /// </summary>
    public byte[] costumeInfo;

    public AssetBundleCreateRequest abcr;

    /// <summary>
    /// Set only on the asynchronous path, by the first update() after the bundle is created.
    /// </summary>
    public AssetBundleRequest abr;

    /// <summary>
    /// Template copy made by update(); the loaders clone it rather than using it directly.
    /// </summary>
    public GameObject costumeGameObject;

    private bool m_bUseLoadASync = false;

    /// <summary>
    /// Static, so progress from every request adds into one shared total.
    /// </summary>
    public static float loadingState = 0f;

    public CostumeLoadingRequest(byte[] buff, AssetBundleCreateRequest req,bool bUseLoadASync = false)
    {
        this.costumeInfo = buff;
        this.abcr = req;
        m_bUseLoadASync = bUseLoadASync;
    }

    /// <summary>
    /// Static divisor for loadingState. Example: with itemCount 4, each finished costume adds 20/4
    /// = 5, so four costumes add 20 in all; with the default 1, one costume adds 20.
    /// </summary>
    public static int itemCount = 1;

    /// <summary>
    /// Meant to be polled repeatedly; it does nothing until the bundle is created, and nothing more
    /// once costumeGameObject exists.
    /// </summary>
    public void update() //Move costume gameobject from asset bundle object
    {
        // abcr and abr are not Unity objects, so these null checks are plain reference checks.
        if (abcr != null && abcr.isDone && costumeGameObject==null)
        {
            // Starts the asynchronous prefab load once; the abr == null check stops it from
            // restarting on later polls. If bundle creation failed, every poll returns here and
            // the request never becomes ready.
            if (abr==null
                && m_bUseLoadASync)
            {
                AssetBundle assetBundle = abcr.assetBundle;
                if (assetBundle == null)
                {
                    return;
                }
                abr = assetBundle.LoadAsync(CostumeLoader.LOADING_OBJ_NAME, typeof(GameObject));
                
            }

            // In synchronous mode this is true as soon as the bundle exists; in asynchronous mode
            // it waits for abr to finish.
            bool assetLoaded = !m_bUseLoadASync;
            assetLoaded |= (abr != null && abr.isDone);
            //Asset loaded
            if (assetLoaded)
            {
                if (abr != null)
                {
                    costumeGameObject = (GameObject.Instantiate(abr.asset) as GameObject);
                    loadingState += 20.0f / itemCount;
                }
                else
                {
                    // Synchronous path: the prefab is read from the bundle within this call,
                    // blocking until done.
                    if (abcr.assetBundle == null)
                    {
                        return;
                    }
                    costumeGameObject = (GameObject.Instantiate(abcr.assetBundle.Load(CostumeLoader.LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
                    loadingState += 20.0f / itemCount;
                }
            }
        }
    }

    /// <summary>
    /// True once update() has produced the template copy; until then the loaders fall back to
    /// loading from the bundle themselves.
    /// </summary>
    public bool IsReadyToWork()
    {
        return costumeGameObject!=null?true:false;
    }

    /// <summary>
    /// Frees only the template copy; the costume the loaders instantiated from it is separate and
    /// is not touched.
    /// </summary>
    public void Destroy()
    {
        if (costumeGameObject != null)
        {
            GameObject.DestroyImmediate(costumeGameObject);
        }
    }
}
/// <summary>
/// Keeps this object at a fixed offset from a named bone, searched for inside the nearest
/// "Bip001"-style biped hierarchy above it.
/// </summary>
public class EffectTrailer : MonoBehaviour
{
    public string bipedName = "Bip001";
    public string rootBoneName;
    /// <summary>
    /// Offset expressed in the bone's rotated frame; Update turns it into a world offset each
    /// frame.
    /// </summary>
    public Vector3 localPosition;
    public Vector3 localEulerAngle;
    private Transform rootBone;

    /// <summary>
    /// Walks up from this object through its ancestors; the first one with a direct child named
    /// bipedName supplies the biped. Inside it, the first transform named rootBoneName (the biped
    /// itself included) becomes the followed bone; if none matches, the biped itself is followed.
    /// </summary>
    void Start()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            rootBone = t.FindChild(bipedName);
            if (rootBone != null) break;
        }
        if (rootBone != null)
        {
            Transform[] transforms = rootBone.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transforms.Length; i++)
            {
                if (transforms[i].name == rootBoneName)
                {
                    rootBone = transforms[i];
                    break;
                }
            }
        }
        else
        {
            // Without a biped the component removes itself immediately, so Update never runs with
            // a null rootBone.
            GameObject.DestroyImmediate(this);
        }
    }

    void Update()
    {
        Vector3 position = rootBone.position;
        Vector3 euler = rootBone.eulerAngles;
        // The offset is rotated about Z, then X, then Y, the order Unity composes Euler angles, so
        // it matches the bone's rotation. Example: bone angles (0, 90, 0) and localPosition (0, 0,
        // 1) give offset (1, 0, 0).
        float xR = euler.x * Mathf.Deg2Rad;
        float yR = euler.y * Mathf.Deg2Rad;
        float zR = euler.z * Mathf.Deg2Rad;
        Vector3 offset = localPosition;
        offset = new Vector3(offset.x * Mathf.Cos(zR) - offset.y * Mathf.Sin(zR), offset.x * Mathf.Sin(zR) + offset.y * Mathf.Cos(zR), offset.z);
        offset = new Vector3(offset.x, offset.y * Mathf.Cos(xR) - offset.z * Mathf.Sin(xR), offset.y * Mathf.Sin(xR) + offset.z * Mathf.Cos(xR));
        offset = new Vector3(offset.z * Mathf.Sin(yR) + offset.x * Mathf.Cos(yR), offset.y, offset.z * Mathf.Cos(yR) - offset.x * Mathf.Sin(yR));
        transform.position = position + offset;
        // Angles are added component by component, not composed as rotations.
        transform.eulerAngles = euler + localEulerAngle;
    }
}
