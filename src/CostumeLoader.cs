using ComponentAce.Compression.Libs.zlib;
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class CostumeLoader
{
    public static readonly string LOADING_OBJ_NAME = "Costume";

    public static CostumeLoadingRequest LoadCostumeRequest(TextAsset costumeData)
    {
        return LoadCostumeRequest(costumeData.bytes);
    }

    public static CostumeLoadingRequest LoadCostumeRequest_Compressed(byte[] costumeData, bool bUseASyncLoad = false)
    {
        MemoryStream dst = new MemoryStream();
        ZOutputStream zOutputStream = new ZOutputStream(dst);
        // The first 8 bytes are skipped as a header, and the rest is zlib data. A ZOutputStream
        // built without a compression level inflates what is written to it, so dst receives the
        // unpacked block.
        zOutputStream.Write(costumeData, 8, costumeData.Length - 8);
        // Close flushes the last inflated bytes into dst, so it must run before the buffer is
        // read.
        zOutputStream.Close();
        // GetBuffer can return more bytes than were written. The parser reads only the
        // length-prefixed blocks, so any slack at the end is never touched.
        CostumeLoadingRequest result = LoadCostumeRequest(dst.GetBuffer(),bUseASyncLoad);
        dst.Close();
        return result;
    }

    /// <summary>
    /// Expects two length-prefixed blocks: [int n1][n1 bytes of costume info][int n2][n2 bytes of
    /// asset bundle]. Anything after the second block is ignored.
    /// </summary>
    public static CostumeLoadingRequest LoadCostumeRequest(byte[] costumeData,bool bUseASyncLoad=false)
    {
        int num = 0;
        int num2 = NetworkLibrary.Util.ByteArrToInt(costumeData, num);
        byte[] array = new byte[num2];
        Buffer.BlockCopy(costumeData, num + 4, array, 0, num2);
        // Moves past the 4-byte length and its payload. For example, if n1 = 3, the info occupies
        // bytes 4..6 and the second length is read at offset 7.
        num += 4 + num2;
        num2 = NetworkLibrary.Util.ByteArrToInt(costumeData, num);
        byte[] array2 = new byte[num2];
        Buffer.BlockCopy(costumeData, num + 4, array2, 0, num2);
        num += 4 + num2;
        // In synchronous loads the transparent loading panel stays up until LoadCostume hides it
        // under the same key.
        if (!bUseASyncLoad)
        { //Loading asset
            LoadingPanelManager.ShowTransparent("CostumeLoader");
        }
        AssetBundleCreateRequest abcr = AssetBundle.CreateFromMemory(array2);
        return new CostumeLoadingRequest(array, abcr,bUseASyncLoad);
    }
    /// <summary>
    /// Builds the costume on the character. It uses the GameObject the request has already prepared
    /// if there is one; otherwise it loads "Costume" from the bundle now. Returns null if there is
    /// no request, no bundle request or no bundle.
    /// </summary>
    public static Costume LoadCostume(Character character, CostumeLoadingRequest request)
    {
        // Always hides the panel first, so it is hidden even when the method returns null below.
        LoadingPanelManager.HideTransparent("CostumeLoader");
        GameObject gameObject = null;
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
            gameObject = (GameObject.Instantiate(assetBundle.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
        }
        else
        {
            gameObject = (GameObject.Instantiate(request.costumeGameObject) as GameObject);
        }
        SkinnedMeshRenderer componentInChildren = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        componentInChildren.receiveShadows = false;
        componentInChildren.castShadows = false;
        // The material is cloned so that later changes to this costume do not affect the shared
        // asset material.
        componentInChildren.sharedMaterial = UnityEngine.Object.Instantiate(componentInChildren.sharedMaterial) as Material;
        // Setting parent keeps the world pose. Saving the local values and writing them back
        // afterwards keeps the mesh's offset relative to the character instead.
        Vector3 localPosition = componentInChildren.transform.localPosition;
        Vector3 localEulerAngles = componentInChildren.transform.localEulerAngles;
        Vector3 localScale = componentInChildren.transform.localScale;
        componentInChildren.transform.parent = character.transform;
        componentInChildren.transform.localPosition = localPosition;
        componentInChildren.transform.localEulerAngles = localEulerAngles;
        componentInChildren.transform.localScale = localScale;
        // The renderer starts disabled. Enabling it is left to the code that receives the Costume.
        componentInChildren.enabled = false;
        character.m_changeCostume = true;
        Transform[] bones = componentInChildren.bones;
        List<Transform> items = new List<Transform>(character.GetBones());
        List<Transform> list = new List<Transform>();
        List<Transform> list2 = new List<Transform>();
        GameObject obj = null;
        // Each costume bone is replaced by the character bone with the same name, so the mesh
        // deforms with the character's skeleton. Bones with no match stay in place and go into
        // list2, in the same order, so the bone indices stay valid.
        for (int i = 0; i < bones.Length; i++)
        {
            Transform transform = items.Find((Transform t) => bones[i].name == t.name);
            if (transform != null)
            {
                list.Add(transform);
                // The head bone is remembered for hair rooting and for the head_root attachment
                // below.
                if (transform.name.ToLower() == "bip001 head")
                {
                    obj = transform.gameObject;
                }
            }
            else
            {
                list.Add(bones[i]);
                list2.Add(bones[i]);
            }
        }

        componentInChildren.bones = list.ToArray();
        // The root bone sets the renderer's bounds origin. Shoes use the first bone whose name
        // contains "L Calf", hair uses the head, and everything else uses the character's root. If
        // no calf bone is found, the root bone is left as it was.
        if (gameObject.name.Contains("shoes"))
        {
            Transform[] bones2;
            bones2 = character.GetBones();
            foreach (Transform transform2 in bones2)
            {
                if (transform2.name.Contains("L Calf"))
                {
                    componentInChildren.rootBone = transform2;
                    break;
                }
            }
        }
        else if (gameObject.name.ToLower().Contains("hair") && obj != null)
        {
            componentInChildren.rootBone = obj.transform;
        }
        else
        {
            componentInChildren.rootBone = character.GetRootBone();
        }
        // The character can hold only one head_root, which is found here so it can be replaced.
        GameObject toBeSwap = null;
        Transform[] componentsInChildren = character.transform.GetComponentsInChildren<Transform>();
        for (int j = 0; j < componentsInChildren.Length; j++)
        {
            if (componentsInChildren[j].name.ToLower() == "head_root")
            {
                toBeSwap = componentsInChildren[j].gameObject;
                break;
            }
        }
        List<DynamicBoneCollider> list3 = new List<DynamicBoneCollider>();
        Transform[] childs = gameObject.transform.GetComponentsInChildren<Transform>();
        for (int k = 0; k < childs.Length; k++)
        {
            // The costume's head_root replaces the character's current one and is fixed to the
            // head with a set local pose. This step relies on the head bone having been found in
            // the bone loop.
            if (childs[k].name.ToLower() == "head_root" && obj != null)
            {
                if (toBeSwap != null)
                {
                    // DestroyImmediate makes sure the old head_root is gone before the new one is
                    // parented.
                    GameObject.DestroyImmediate(toBeSwap);
                }
                childs[k].parent = obj.transform;
                childs[k].localPosition = new Vector3(-0.1971589f, -0.1497454f, -0.008856545f);
                childs[k].localRotation = Quaternion.Euler(-72.68591f, -89.99951f, 179.9994f);
                childs[k].localScale = Vector3.one;
            }
            // Collider settings are copied onto the character bone with the same name, adding a
            // collider there if the bone has none. Colliders on bones with no match are dropped.
            DynamicBoneCollider dynamicBoneCollider = childs[k].GetComponent<DynamicBoneCollider>();
            if (dynamicBoneCollider != null)
            {
                Transform transform3 = items.Find((Transform t) => childs[k].name == t.name);
                if (transform3 != null)
                {
                    DynamicBoneCollider dynamicBoneCollider2 = transform3.gameObject.GetComponent<DynamicBoneCollider>();
                    if (dynamicBoneCollider2 == null)
                    {
                        dynamicBoneCollider2 = transform3.gameObject.AddComponent<DynamicBoneCollider>();
                    }
                    if (dynamicBoneCollider2 != null)
                    {
                        dynamicBoneCollider2.m_Center = dynamicBoneCollider.m_Center;
                        dynamicBoneCollider2.m_Radius = dynamicBoneCollider.m_Radius;
                        dynamicBoneCollider2.m_Height = dynamicBoneCollider.m_Height;
                        dynamicBoneCollider2.m_Direction = dynamicBoneCollider.m_Direction;
                        list3.Add(dynamicBoneCollider2);
                    }
                }
            }
        }
        DynamicBone component = componentInChildren.gameObject.GetComponent<DynamicBone>();
        if (component != null)
        {
            // The colliders are cleared first so colliders from a previous costume are not kept.
            // The swinging-bone simulation runs only at graphic quality level 1.
            component.m_Colliders.Clear();
            for (int l = 0; l < list3.Count; l++)
            {
                component.m_Colliders.Add(list3[l]);
            }
            if (CommonDataCenter.graphicQualityLevel == 1)
            {
                component.enabled = true;
            }
            else
            {
                component.enabled = false;
            }
        }
        // list4 collects every object moved out of the instantiated costume, so the Costume keeps
        // them after the costume root is destroyed. list5 ensures each joint's connected body is
        // moved only once, even when several shake bones share it.
        List<GameObject> list4 = new List<GameObject>();
        List<GameObject> list5 = new List<GameObject>();
        for (int m = 0; m < list2.Count; m++)
        {
            ShakeBone shakeBone = list2[m].GetComponent<ShakeBone>();
            if (shakeBone != null)
            {
                // Shake bones are moved under the character itself, not under a bone, and keep
                // their local pose.
                Transform transform4 = shakeBone.transform;
                Vector3 localPosition2 = transform4.localPosition;
                Vector3 localEulerAngles2 = transform4.localEulerAngles;
                Vector3 localScale2 = transform4.localScale;
                transform4.parent = character.transform;
                transform4.localPosition = localPosition2;
                transform4.localEulerAngles = localEulerAngles2;
                transform4.localScale = localScale2;
                list4.Add(shakeBone.gameObject);
                CharacterJoint component2 = shakeBone.GetComponent<CharacterJoint>();
                if (component2 != null)
                {
                    GameObject gameObject2 = component2.connectedBody.gameObject;
                    if (!list5.Contains(gameObject2))
                    {
                        list5.Add(gameObject2);
                        Transform connectedTransform = gameObject2.transform;
                        localPosition2 = connectedTransform.localPosition;
                        localEulerAngles2 = connectedTransform.localEulerAngles;
                        localScale2 = connectedTransform.localScale;
                        // The connected body is attached to the character bone whose name matches
                        // its current parent. If there is no match, it stays in the costume root
                        // and is destroyed with it.
                        Transform transform5 = items.Find((Transform t) => connectedTransform.parent.name == t.name);
                        if (transform5 != null)
                        {
                            connectedTransform.parent = transform5;
                            list4.Add(connectedTransform.gameObject);
                            connectedTransform.localPosition = localPosition2;
                            connectedTransform.localEulerAngles = localEulerAngles2;
                            connectedTransform.localScale = localScale2;
                        }
                    }
                }
            }
        }
        // Bone colliders are moved by the same rule: reparented to the character bone whose name
        // matches their parent, with their local pose kept.
        BoneCollider[] componentsInChildren2 = gameObject.GetComponentsInChildren<BoneCollider>();
        for (int n = 0; n < componentsInChildren2.Length; n++)
        {
            Transform transform2 = componentsInChildren2[n].transform;
            Vector3 localPosition3 = transform2.localPosition;
            Vector3 localEulerAngles3 = transform2.localEulerAngles;
            Vector3 localScale3 = transform2.localScale;
            Transform transform6 = items.Find((Transform t) => transform2.transform.parent.name == t.name);
            if (transform6 != null)
            {
                transform2.parent = transform6;
                list4.Add(transform2.gameObject);
                transform2.localPosition = localPosition3;
                transform2.localEulerAngles = localEulerAngles3;
                transform2.localScale = localScale3;
            }
        }
        Costume costume = componentInChildren.gameObject.AddComponent<Costume>();
        costume.SetCostumeInfo(request.abcr.assetBundle, request.costumeInfo, list4.ToArray());
        // The leftover costume root is deactivated right away and destroyed after 10 seconds.
        // Anything not moved out by then goes with it.
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject, 10f);
        if (request.abcr != null && request.abcr.assetBundle != null)
        {
            // Unload(false) frees the bundle but keeps the assets already loaded from it alive.
            request.abcr.assetBundle.Unload(false);
        }
        return costume;
    }

    /// <summary>
    /// Same steps as LoadCostume, applied to a Character_AI.
    /// </summary>
    public static Costume LoadCostume_AI(Character_AI character, CostumeLoadingRequest request)
    {
        LoadingPanelManager.HideTransparent("CostumeLoader");
        GameObject gameObject = null;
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
            gameObject = (GameObject.Instantiate(assetBundle.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject);
        }
        else
        {
            gameObject = (GameObject.Instantiate(request.costumeGameObject) as GameObject);
        }
        SkinnedMeshRenderer componentInChildren = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        componentInChildren.receiveShadows = false;
        componentInChildren.castShadows = false;
        componentInChildren.sharedMaterial = UnityEngine.Object.Instantiate(componentInChildren.sharedMaterial) as Material;
        Vector3 localPosition = componentInChildren.transform.localPosition;
        Vector3 localEulerAngles = componentInChildren.transform.localEulerAngles;
        Vector3 localScale = componentInChildren.transform.localScale;
        componentInChildren.transform.parent = character.transform;
        componentInChildren.transform.localPosition = localPosition;
        componentInChildren.transform.localEulerAngles = localEulerAngles;
        componentInChildren.transform.localScale = localScale;
        componentInChildren.enabled = false;
        character.m_changeCostume = true;
        Transform[] bones = componentInChildren.bones;
        List<Transform> items = new List<Transform>(character.GetBones());
        List<Transform> list = new List<Transform>();
        List<Transform> list2 = new List<Transform>();
        GameObject obj = null;
        for (int i = 0; i < bones.Length; i++)
        {
            Transform transform = items.Find((Transform t) => bones[i].name == t.name);
            if (transform != null)
            {
                list.Add(transform);
                if (transform.name.ToLower() == "bip001 head")
                {
                    obj = transform.gameObject;
                }
            }
            else
            {
                list.Add(bones[i]);
                list2.Add(bones[i]);
            }
        }

        componentInChildren.bones = list.ToArray();
        if (gameObject.name.Contains("shoes"))
        {
            Transform[] bones2;
            bones2 = character.GetBones();
            foreach (Transform transform2 in bones2)
            {
                if (transform2.name.Contains("L Calf"))
                {
                    componentInChildren.rootBone = transform2;
                    break;
                }
            }
        }
        else if (gameObject.name.ToLower().Contains("hair") && obj != null)
        {
            componentInChildren.rootBone = obj.transform;
        }
        else
        {
            componentInChildren.rootBone = character.GetRootBone();
        }
        GameObject toBeSwap = null;
        Transform[] componentsInChildren = character.transform.GetComponentsInChildren<Transform>();
        for (int j = 0; j < componentsInChildren.Length; j++)
        {
            if (componentsInChildren[j].name.ToLower() == "head_root")
            {
                toBeSwap = componentsInChildren[j].gameObject;
                break;
            }
        }
        List<DynamicBoneCollider> list3 = new List<DynamicBoneCollider>();
        Transform[] childs = gameObject.transform.GetComponentsInChildren<Transform>();
        for (int k = 0; k < childs.Length; k++)
        {
            if (childs[k].name.ToLower() == "head_root" && obj != null)
            {
                if (toBeSwap != null)
                {
                    GameObject.DestroyImmediate(toBeSwap);
                }
                childs[k].parent = obj.transform;
                childs[k].localPosition = new Vector3(-0.1971589f, -0.1497454f, -0.008856545f);
                childs[k].localRotation = Quaternion.Euler(-72.68591f, -89.99951f, 179.9994f);
                childs[k].localScale = Vector3.one;
            }
            DynamicBoneCollider dynamicBoneCollider = childs[k].GetComponent<DynamicBoneCollider>();
            if (dynamicBoneCollider != null)
            {
                Transform transform3 = items.Find((Transform t) => childs[k].name == t.name);
                if (transform3 != null)
                {
                    DynamicBoneCollider dynamicBoneCollider2 = transform3.gameObject.GetComponent<DynamicBoneCollider>();
                    if (dynamicBoneCollider2 == null)
                    {
                        dynamicBoneCollider2 = transform3.gameObject.AddComponent<DynamicBoneCollider>();
                    }
                    if (dynamicBoneCollider2 != null)
                    {
                        dynamicBoneCollider2.m_Center = dynamicBoneCollider.m_Center;
                        dynamicBoneCollider2.m_Radius = dynamicBoneCollider.m_Radius;
                        dynamicBoneCollider2.m_Height = dynamicBoneCollider.m_Height;
                        dynamicBoneCollider2.m_Direction = dynamicBoneCollider.m_Direction;
                        list3.Add(dynamicBoneCollider2);
                    }
                }
            }
        }
        DynamicBone component = componentInChildren.gameObject.GetComponent<DynamicBone>();
        if (component != null)
        {
            component.m_Colliders.Clear();
            for (int l = 0; l < list3.Count; l++)
            {
                component.m_Colliders.Add(list3[l]);
            }
            if (CommonDataCenter.graphicQualityLevel == 1)
            {
                component.enabled = true;
            }
            else
            {
                component.enabled = false;
            }
        }
        List<GameObject> list4 = new List<GameObject>();
        List<GameObject> list5 = new List<GameObject>();
        for (int m = 0; m < list2.Count; m++)
        {
            ShakeBone shakeBone = list2[m].GetComponent<ShakeBone>();
            if (shakeBone != null)
            {
                Transform transform4 = shakeBone.transform;
                Vector3 localPosition2 = transform4.localPosition;
                Vector3 localEulerAngles2 = transform4.localEulerAngles;
                Vector3 localScale2 = transform4.localScale;
                transform4.parent = character.transform;
                transform4.localPosition = localPosition2;
                transform4.localEulerAngles = localEulerAngles2;
                transform4.localScale = localScale2;
                list4.Add(shakeBone.gameObject);
                CharacterJoint component2 = shakeBone.GetComponent<CharacterJoint>();
                if (component2 != null)
                {
                    GameObject gameObject2 = component2.connectedBody.gameObject;
                    if (!list5.Contains(gameObject2))
                    {
                        list5.Add(gameObject2);
                        Transform connectedTransform = gameObject2.transform;
                        localPosition2 = connectedTransform.localPosition;
                        localEulerAngles2 = connectedTransform.localEulerAngles;
                        localScale2 = connectedTransform.localScale;
                        Transform transform5 = items.Find((Transform t) => connectedTransform.parent.name == t.name);
                        if (transform5 != null)
                        {
                            connectedTransform.parent = transform5;
                            list4.Add(connectedTransform.gameObject);
                            connectedTransform.localPosition = localPosition2;
                            connectedTransform.localEulerAngles = localEulerAngles2;
                            connectedTransform.localScale = localScale2;
                        }
                    }
                }
            }
        }
        BoneCollider[] componentsInChildren2 = gameObject.GetComponentsInChildren<BoneCollider>();
        for (int n = 0; n < componentsInChildren2.Length; n++)
        {
            Transform transform2 = componentsInChildren2[n].transform;
            Vector3 localPosition3 = transform2.localPosition;
            Vector3 localEulerAngles3 = transform2.localEulerAngles;
            Vector3 localScale3 = transform2.localScale;
            Transform transform6 = items.Find((Transform t) => transform2.transform.parent.name == t.name);
            if (transform6 != null)
            {
                transform2.parent = transform6;
                list4.Add(transform2.gameObject);
                transform2.localPosition = localPosition3;
                transform2.localEulerAngles = localEulerAngles3;
                transform2.localScale = localScale3;
            }
        }
        Costume costume = componentInChildren.gameObject.AddComponent<Costume>();
        costume.SetCostumeInfo(request.abcr.assetBundle, request.costumeInfo, list4.ToArray());
        gameObject.SetActive(false);
        GameObject.Destroy(gameObject, 10f);
        if (request.abcr != null && request.abcr.assetBundle != null)
        {
            request.abcr.assetBundle.Unload(false);
        }
        return costume;
    }
}
/// <summary>
/// Holds a costume while it loads. update() must be called each frame until IsReadyToWork() returns
/// true.
/// </summary>
public class CostumeLoadingRequest
{
    public byte[] costumeInfo;

    public AssetBundleCreateRequest abcr;

    public AssetBundleRequest abr;

    public GameObject costumeGameObject;

    private bool m_bUseLoadASync = false;

    /// <summary>
    /// This progress value is shared across all requests. Each finished costume adds 20 /
    /// itemCount, so with itemCount = 4 each costume adds 5 and four costumes add 20 in total.
    /// </summary>
    public static float loadingState = 0f;

    public CostumeLoadingRequest(byte[] buff, AssetBundleCreateRequest req,bool bUseLoadASync = false)
    {
        this.costumeInfo = buff;
        this.abcr = req;
        m_bUseLoadASync = bUseLoadASync;
    }

    public static int itemCount = 1;

    /// <summary>
    /// Does nothing until the bundle is created. In async mode it then starts an async load of
    /// "Costume" and instantiates it once that load is done. In sync mode it loads and instantiates
    /// it in the same call.
    /// </summary>
    public void update() //Move costume gameobject from asset bundle object
    {
        // The cast to object makes this a plain reference check.
        if (abcr != null && abcr.isDone && costumeGameObject==null)
        {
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

            // In sync mode this is always true, so the asset is loaded straight from the bundle
            // below.
            bool value = !m_bUseLoadASync;
            value |= (abr != null && abr.isDone);
            //Asset loaded
            if (value)
            {
                if (abr != null)
                {
                    costumeGameObject = (GameObject.Instantiate(abr.asset) as GameObject);
                    loadingState += 20.0f / itemCount;
                }
                else
                {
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

    public bool IsReadyToWork()
    {
        return costumeGameObject!=null?true:false;
    }

    /// <summary>
    /// Destroys only the prepared GameObject. The bundle is left untouched.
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
/// Keeps this object at a fixed offset from a named bone, found under the "Bip001" biped of the
/// nearest ancestor that has one.
/// </summary>
public class EffectTrailer : MonoBehaviour
{
    public string bipedName = "Bip001";
    public string rootBoneName;
    public Vector3 localPosition;
    public Vector3 localEulerAngle;
    private Transform rootBone;

    void Start()
    {
        // Walks up from this object until some ancestor has a direct child named bipedName.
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
                // If no descendant has this name, rootBone stays the biped root itself.
                if (transforms[i].name == rootBoneName)
                {
                    rootBone = transforms[i];
                    break;
                }
            }
        }
        else
        {
            // If no biped is found, the component removes itself, so Update never runs without a
            // bone.
            GameObject.DestroyImmediate(this);
        }
    }

    void Update()
    {
        Vector3 position = rootBone.position;
        Vector3 euler = rootBone.eulerAngles;
        float xR = euler.x * Mathf.Deg2Rad;
        float yR = euler.y * Mathf.Deg2Rad;
        float zR = euler.z * Mathf.Deg2Rad;
        Vector3 offset = localPosition;
        // The offset is rotated about Z, then X, then Y, the same order Unity applies Euler
        // angles. For example, with z = 90° an offset of (1,0,0) becomes (0,1,0) before the other
        // two rotations.
        offset = new Vector3(offset.x * Mathf.Cos(zR) - offset.y * Mathf.Sin(zR), offset.x * Mathf.Sin(zR) + offset.y * Mathf.Cos(zR), offset.z);
        offset = new Vector3(offset.x, offset.y * Mathf.Cos(xR) - offset.z * Mathf.Sin(xR), offset.y * Mathf.Sin(xR) + offset.z * Mathf.Cos(xR));
        offset = new Vector3(offset.z * Mathf.Sin(yR) + offset.x * Mathf.Cos(yR), offset.y, offset.z * Mathf.Cos(yR) - offset.x * Mathf.Sin(yR));
        transform.position = position + offset;
        // Euler angles are added component by component, so this matches a true local rotation
        // only when the rotations are simple.
        transform.eulerAngles = euler + localEulerAngle;
    }
}
