/*
 * Turns a compressed ground package into a live scene. StartLoad inflates the bytes, reads the
 * tee, hole cup, target areas and lightmap settings into static Ground fields and this object's
 * fields, then hands the trailing asset bundle bytes to Unity for asynchronous creation. After
 * that the owner calls Update each frame, which dispatches on m_LoadState through processFunc. The
 * states wait for the bundle, queue the ground prefab and lightmap loads, instantiate and
 * configure the ground once both halves finish, apply lightmaps, unload the bundle and end in
 * LOAD_DONE. With m_bUseLoadASync off, the prefab and textures are read synchronously on the first
 * tick after the bundle exists.
 */
using ComponentAce.Compression.Libs.zlib;
using NetworkLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GroundResouceLoader
{
    /// <summary>
    /// Parameterless handler for one loader state; processFunc holds one per state.
    /// </summary>
    public delegate void GL_Process();

    private static GroundResouceLoader _instance;

    private AssetBundleCreateRequest m_abcr;
    private AssetBundleRequest m_abr;
    private AssetBundle m_assetBundle;
    /// <summary>
    /// Lightmap texture requests keyed by texture name; filled only in async mode by
    /// LoadLightMapTexture, then polled by the ground-load state and read by SetLightMap.
    /// </summary>
    private Dictionary<string, AssetBundleRequest> m_abrDic;
    private ColorSpace m_bakedColorSpace;
    private LightmapsMode m_lightmapsMode;

    public GameObject m_ground;
    /// <summary>
    /// Lightmap names in package order; in Dual mode each far name is followed by its near name.
    /// SetLightMap sets this to null after use.
    /// </summary>
    private List<string> m_lightmapName;
    public eGroundResourceLoadState m_LoadState;
    /// <summary>
    /// Holds the package through the parse stages: raw bytes, then inflated bytes, then only the
    /// bundle bytes, and null once bundle creation starts.
    /// </summary>
    private byte[] m_groundData;
    /// <summary>
    /// Read position into the inflated package, advanced by each parse step in turn.
    /// </summary>
    private int m_offset;

    public bool m_bUseLoadASync;

    /// <summary>
    /// Completion flags for the two halves of the ground-load state; both must be true before
    /// lightmaps are applied and the state advances, and StartLoad resets both.
    /// </summary>
    private bool m_bGroundLoad_Finished;
    private bool m_bLightmapLoad_Finished;

    public static readonly string LOADING_OBJ_NAME = "Ground";
    /// <summary>
    /// Indexed by the integer value of eGroundResourceLoadState, so the four entries must stay in
    /// the enum's order.
    /// </summary>
    public static GroundResouceLoader.GL_Process[] processFunc = new GroundResouceLoader.GL_Process[4];

    /// <summary>
    /// Each construction rebinds the static processFunc entries to this instance's handlers, so
    /// Update on any instance runs the most recently constructed loader's handlers, while
    /// GetInstance keeps returning the first instance.
    /// </summary>
    public GroundResouceLoader()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        processFunc[0] = new GroundResouceLoader.GL_Process(this.SM_IDLE);
        processFunc[1] = new GroundResouceLoader.GL_Process(this.SM_CREATE_ASSETBUNDLE_CHECK);
        processFunc[2] = new GroundResouceLoader.GL_Process(this.SM_GROUND_GAMEOBJECT_LOAD);
        processFunc[3] = new GroundResouceLoader.GL_Process(this.SM_LOAD_DONE);
    }

    public void SetLoadState(eGroundResourceLoadState state)
    {
        this.m_LoadState = state;
    }

    public eGroundResourceLoadState GetLoadState()
    {
        return this.m_LoadState;
    }

    public void Update()
    {
        // An m_LoadState whose integer value falls outside 0–3 throws IndexOutOfRangeException
        // here.
        processFunc[(int)this.m_LoadState]();
    }

    private void SM_IDLE()
    {
    }

    private void SM_GROUND_GAMEOBJECT_LOAD()
    {
        if (!this.m_bGroundLoad_Finished)
        {
            // The synchronous path passes straight through; the async path waits until the prefab
            // request reports done.
            if (!this.m_bUseLoadASync || (this.m_bUseLoadASync && this.m_abr.isDone))
            {
                this.m_bGroundLoad_Finished = true;

                this.InstantiateGround();
            }
        }

        // Skipped in sync mode because LoadLightMapTexture already set the lightmap flag there.
        if (!this.m_bLightmapLoad_Finished && this.m_bUseLoadASync)
        {
            bool done = true;

            for (int i = 0; i < this.m_lightmapName.Count; i++)
            {
                // Any unfinished texture request leaves the flag false, so the check repeats next
                // frame.
                if (!this.m_abrDic[this.m_lightmapName[i]].isDone)
                {
                    done = false;
                    break;
                }
            }

            if (done)
            {
                this.m_bLightmapLoad_Finished = true;
            }
        }

        // Lightmaps must be applied before the bundle is unloaded, and GroundInit needs the ground
        // already instantiated.
        if (this.m_bLightmapLoad_Finished && this.m_bGroundLoad_Finished)
        {
            this.SetLightMap();

            // Unload(false) releases the bundle's data but keeps assets already loaded from it,
            // such as the instantiated ground and the lightmap textures.
            this.UnloadUnused(false);

            this.GroundInit();

            this.SetLoadState(eGroundResourceLoadState.LOAD_DONE);
        }
    }

    private void SM_CREATE_ASSETBUNDLE_CHECK()
    {
        // Polled every frame until bundle creation reports done, then leaves this state at once.
        if (this.CreateAssetBundle_Check())
        {
            // Both loads need m_assetBundle, which CreateAssetBundle_Check just filled;
            // LoadLightMapTexture also needs m_lightmapName from parsing.
            this.LoadGroundGameObject();
            this.LoadLightMapTexture();

            this.SetLoadState(eGroundResourceLoadState.GROUND_GAMEOBJECT_LOAD);
        }
    }

    private void SM_LOAD_DONE()
    {
    }

    public static GroundResouceLoader GetInstance()
    {
        // Returns the first instance ever constructed, or null before any.
        return GroundResouceLoader._instance;
    }

    private byte[] Decompress(byte[] compressed)
    {
        // Skips an 8-byte prefix and inflates the rest through zlib; the result comes from the
        // memory stream's internal buffer.
        MemoryStream memoryStream = new MemoryStream();
        ZOutputStream zOutputStream = new ZOutputStream(memoryStream);
        zOutputStream.Write(compressed, 8, compressed.Length - 8);
        zOutputStream.Close();

        byte[] result = memoryStream.GetBuffer();
        memoryStream.Dispose();

        return result;
    }

    private int SetTargetPoint(byte[] data, int offset)
    {
        // Reads tee and hole cup positions (six floats, 24 bytes), then an area count and, per
        // area, a point count, that many 12-byte points and one 12-byte target point. Example: one
        // area of 3 points takes 4 + 4 + 36 + 12 = 56 bytes after the positions.
        Ground.TEE_POSITION = new Vector3(Util.ByteArrToFloat(data, offset + 0), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8));
        Ground.HOLECUP_POSITION = new Vector3(Util.ByteArrToFloat(data, offset + 12), Util.ByteArrToFloat(data, offset + 16), Util.ByteArrToFloat(data, offset + 20));
        // The green center is set equal to the hole cup position.
        Ground.GREEN_CENTER = Ground.HOLECUP_POSITION;
        offset += 24;

        // Cleared first so the lists hold only this ground's areas; AreaList[i] and TargetList[i]
        // describe the same area.
        Ground.AreaList.Clear();
        Ground.TargetList.Clear();

        int AreaCount = Util.ByteArrToInt(data, offset);
        offset += 4;
        for (int i = 0; i < AreaCount; i++)
        {
            Ground.AreaList.Add(new List<Vector3>());
            int pointCount = Util.ByteArrToInt(data, offset);
            offset += 4;
            for (int j = 0; j < pointCount; j++)
            {
                Ground.AreaList[i].Add(new Vector3(Util.ByteArrToFloat(data, offset + 0), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8)));
                offset += 12;
            }

            Ground.TargetList.Add(new Vector3(Util.ByteArrToFloat(data, offset + 0), Util.ByteArrToFloat(data, offset + 4), Util.ByteArrToFloat(data, offset + 8)));
            offset += 12;
        }

        // Points just past the last target point, where lightmap data begins.
        return offset;
    }

    private int SetLightmapName(byte[] data, int offset)
    {
        // Skips 4 bytes, then reads color space, lightmap mode and entry count as ints. Each name
        // is a 16-bit byte length followed by that many UTF-16 bytes, and Dual mode reads a second
        // name per entry. Example: a 3-character name has length 6 and advances the offset by 8.
        offset += 4;

        this.m_bakedColorSpace = (ColorSpace)Util.ByteArrToInt(data, offset + 0);
        this.m_lightmapsMode = (LightmapsMode)Util.ByteArrToInt(data, offset + 4);
        int nameCount = Util.ByteArrToInt(data, offset + 8);
        offset += 12;

        this.m_lightmapName = new List<string>();
        for (int i = 0; i < nameCount; i++)
        {
            int nameLenght = Util.ByteArrToShort(data, offset);
            this.m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, nameLenght));
            offset += 2 + nameLenght;

            if (this.m_lightmapsMode == LightmapsMode.Dual)
            {
                nameLenght = Util.ByteArrToShort(data, offset);
                this.m_lightmapName.Add(Encoding.Unicode.GetString(data, offset + 2, nameLenght));
                offset += 2 + nameLenght;
            }
        }

        return offset;
    }

    private byte[] SplitGroundData(byte[] data, int offset)
    {
        // Reads a 4-byte length at offset and copies that many following bytes into a new array
        // holding only the asset bundle.
        int lenght = Util.ByteArrToInt(data, offset);

        byte[] groundData = new byte[lenght];

        Buffer.BlockCopy(data, offset + 4, groundData, 0, lenght);

        return groundData;
    }

    public GameObject GetGround()
    {
        return this.m_ground;
    }

    private void CreateAssetBundle()
    {
        // Starts Unity's asynchronous bundle creation from memory, then drops the byte reference.
        this.m_abcr = AssetBundle.CreateFromMemory(this.m_groundData);
        this.m_groundData = null;
    }

    public bool CreateAssetBundle_Check()
    {
        // Must follow CreateAssetBundle; once it returns true m_abcr is null, and the create-check
        // state leaves immediately so it is not polled again.
        if(this.m_abcr.isDone)
        {
            this.m_assetBundle = this.m_abcr.assetBundle;
            this.m_abcr = null;
            return true;
        }

        return false;
    }

    private void LoadGroundGameObject()
    {
        // Starts a request only when none is pending; InstantiateGround clears m_abr after use. In
        // sync mode nothing is queued here.
        if (this.m_bUseLoadASync && this.m_abr == null)
        {
            this.m_abr = this.m_assetBundle.LoadAsync(GroundResouceLoader.LOADING_OBJ_NAME, typeof(GameObject));
        }
    }

    private void InstantiateGround()
    {
        if (this.m_bUseLoadASync)
        {
            this.m_ground = UnityEngine.Object.Instantiate(this.m_abr.asset) as GameObject;
        }
        else
        {
            this.m_ground = UnityEngine.Object.Instantiate(this.m_assetBundle.Load(GroundResouceLoader.LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject;
        }

        this.m_abr = null;

        // The Ground component is added before static marking and before the static lists are
        // gathered.
        this.m_ground.AddComponent<Ground>();


        this.SetStaticObject_Recusive(this.m_ground.transform, true);


        // Cleared first so only this ground's entries remain; each animated part is stored with
        // the speed it had at load time, and Animation components without a default clip are
        // skipped.
        Ground.AnimStateList.Clear();
        Ground.AnimatorList.Clear();
        Animation[] animations = this.m_ground.GetComponentsInChildren<Animation>();
        foreach (Animation anim in animations)
        {
            if (anim.clip != null)
            {
                AnimationState state = anim[anim.clip.name];
                Ground.AnimStateList.Add(new KeyValuePair<AnimationState, float>(state, state.speed));
            }
        }
        Animator[] animators = this.m_ground.GetComponentsInChildren<Animator>();
        foreach (Animator animator in animators)
        {
            Ground.AnimatorList.Add(new KeyValuePair<Animator, float>(animator, animator.speed));
        }

        Ground.CeilingList.Clear();
        // Includes the root transform; tags are compared exactly against "Ceiling".
        Transform[] transforms = this.m_ground.GetComponentsInChildren<Transform>();
        foreach (Transform trans in transforms)
        {
            if (trans.tag == "Ceiling")
            {
                Ground.CeilingList.Add(trans);
            }
        }
    }

    private void LoadLightMapTexture()
    {
        // Sync mode needs no requests, so the lightmap half is marked finished at once and
        // SetLightMap loads the textures itself.
        if (!this.m_bUseLoadASync)
        {
            this.m_bLightmapLoad_Finished = true;
            return;
        }

        this.m_abrDic = new Dictionary<string, AssetBundleRequest>();
        for (int i = 0; i < this.m_lightmapName.Count; i++)
        {
            // Dictionary.Add throws ArgumentException if the same name appears twice in the list.
            this.m_abrDic.Add(this.m_lightmapName[i], this.m_assetBundle.LoadAsync(this.m_lightmapName[i], typeof(Texture2D)));
        }
    }

    /// <summary>
    /// In Dual mode the names alternate far and near, and the loop steps i twice per entry.
    /// Example: 4 names build 2 entries from indices 0/1 and 2/3.
    /// </summary>
    private void SetLightMap()
    {
        // Global lightmap settings come from the values SetLightmapName read from the package.
        LightmapSettings.bakedColorSpace = this.m_bakedColorSpace;
        LightmapSettings.lightmapsMode = this.m_lightmapsMode;

        List<LightmapData> lightMaps = new List<LightmapData>();
        int lightmapCount = 0;
        // Both branches give the full name count; in Dual mode the loop consumes two names per
        // entry, so the number of entries is half of it.
        if (this.m_lightmapsMode == LightmapsMode.Dual)
        {
            lightmapCount = this.m_lightmapName.Count;
        }
        else
        {
            lightmapCount = this.m_lightmapName.Count;
        }

        for (int i = 0; i < lightmapCount; i++)
        {
            Texture2D tex = null;

            if (this.m_bUseLoadASync)
            {
                tex = (Texture2D)this.m_abrDic[this.m_lightmapName[i]].asset;
            }
            else
            {
                tex = (Texture2D)this.m_assetBundle.Load(this.m_lightmapName[i]);
            }

            LightmapData lm = new LightmapData();
            lm.lightmapFar = tex;

            if (LightmapSettings.lightmapsMode == LightmapsMode.Dual)
            {
                i++;
                // The near texture is read with a synchronous Load from the bundle in both modes.
                tex = (Texture2D)this.m_assetBundle.Load(this.m_lightmapName[i]);
                lm.lightmapNear = tex;
            }

            lightMaps.Add(lm);
        }

        LightmapSettings.lightmaps = lightMaps.ToArray();

        // Names are discarded after use, so SetLightMap can run only once per StartLoad.
        this.m_lightmapName.Clear();
        this.m_lightmapName = null;
    }

    public void UnloadUnused(bool isUnused = false)
    {
        // When a bundle is held it is unloaded with the given flag, and m_assetBundle keeps its
        // reference afterwards. Otherwise, when true is passed, a bundle still held by a creation
        // request is unloaded with its loaded objects. Resources.UnloadUnusedAssets runs in every
        // case.
        if (this.m_assetBundle != null)
        {
            this.m_assetBundle.Unload(isUnused);
        }
        else if (isUnused && this.m_abcr != null && this.m_abcr.assetBundle != null)
        {
            this.m_abcr.assetBundle.Unload(true);
        }

        Resources.UnloadUnusedAssets();
    }

    private void GroundInit()
    {
        GameObject ground = this.GetGround();

        // Shadows are turned off on every mesh renderer under the ground. The hole cup beam is
        // then built at Ground.HOLECUP_POSITION, which SetTargetPoint set during StartLoad.
        MeshRenderer[] meshRenderers = ground.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].receiveShadows = false;
            meshRenderers[i].castShadows = false;
        }

        HoleCupEffect.Initialize();
    }

    public float GetProgress()
    {
        // Maps the four states to 0, 1/3, 2/3 and 1.
        return (float)this.m_LoadState / 3f;
    }

    public void StartLoad(byte[] groundData, bool bUseLoadASync)
    {
        // Flags and offset are reset first. On null data a popup is shown whose callback goes to
        // the login scene, and m_LoadState is left unchanged.
        this.m_offset = 0;
        this.m_ground = null;

        this.m_bGroundLoad_Finished = false;
        this.m_bLightmapLoad_Finished = false;

        this.m_bUseLoadASync = bUseLoadASync;

        if (groundData == null)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_39"), new Action(SceneChanger.instance.GoToLoginScene), PopupColorType.Yellow, false);
        }
        else
        {
            this.m_groundData = groundData;

            this.m_groundData = this.Decompress(this.m_groundData);

            // Each parse step starts at the offset the previous one returned, so the order is
            // fixed by the package layout.
            this.m_offset = this.SetTargetPoint(this.m_groundData, this.m_offset);
            this.m_offset = this.SetLightmapName(this.m_groundData, this.m_offset);

            this.m_groundData = this.SplitGroundData(this.m_groundData, this.m_offset);

            this.CreateAssetBundle();

            this.SetLoadState(eGroundResourceLoadState.CREATE_ASSETBUNDLE_CHECK);
        }
    }

    public void SetStaticObject_Recusive(Transform parent, bool bStatic)
    {
        if (parent == null)
        {
            return;
        }

        // A node is static only when bStatic is true and it has neither an Animation nor an
        // Animator.
        parent.gameObject.isStatic = (parent.gameObject.GetComponent<Animation>() != null || parent.gameObject.GetComponent<Animator>() != null || !bStatic) ? false : true;

        foreach (Transform tr in parent)
        {
            // A child is non-static when it is animated itself or its parent is non-static, so an
            // animated node's whole subtree stays non-static.
            tr.gameObject.isStatic = (tr.gameObject.GetComponent<Animation>() != null || tr.gameObject.GetComponent<Animator>() != null || !parent.gameObject.isStatic) ? false : true;

            this.SetStaticObject_Recusive(tr, tr.gameObject.isStatic);
        }
    }
}
