/*
 * Turns a downloaded ground package into an instantiated ground with lightmaps through a chain of
 * eGroundLoadState steps. ForceState records a state and queues Load on the thread pool; Load does
 * the byte work (decrypting past an 8-byte header, zlib decompression, parsing tee, hole cup and
 * area data, then lightmap settings and names, and cutting out the bundle bytes), each step
 * queuing the next, until it reaches ASSET_BUNDLE_CREATE. The remaining steps use the Unity API,
 * so callers must invoke the public step methods in order, polling GetState, each of which
 * advances the state up to FINISHED. m_groundData, m_offset and the lightmap fields carry data
 * from one step to the next.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.IO;
using System.Threading;

using NetworkLibrary;
using ComponentAce.Compression.Libs.zlib;

public class GroundLoader_MutliThread
{
    /// <summary>
    /// Written both by ForceState and by Load on the pool thread; GetProgress derives progress from
    /// its numeric value.
    /// </summary>
    private eGroundLoadState m_state = eGroundLoadState.IDLE;

    /// <summary>
    /// Holds in turn the raw package, the decrypted and decompressed data, then only the bundle
    /// bytes; it is set to null once bundle creation starts.
    /// </summary>
    private byte[] m_groundData = null;     // ground bundle

    /// <summary>
    /// Names read by SetLightmapName; in CombinedDirectional mode they alternate far and near.
    /// </summary>
    List<string> m_lightmapName = null;

    /// <summary>
    /// Name of the GameObject asset loaded from the bundle and instantiated.
    /// </summary>
    public static readonly string LOADING_OBJ_NAME = "Ground";

    AssetBundleCreateRequest m_abcr = null;
    AssetBundle m_assetBundle = null;

    GameObject m_ground = null;
    /// <summary>
    /// Read position carried from SetTargetPoint to SetLightmapName and then to SplitGroundData.
    /// </summary>
    int m_offset = 0;

    /// <summary>
    /// Read from the package in SetLightmapName and applied to LightmapSettings in SetLightMap.
    /// </summary>
    ColorSpace m_bakedColorSpace;
    LightmapsMode m_lightmapsMode;

    public void StartLoad(byte[] groundData)
    {
        m_groundData = groundData;
        
        ForceState(eGroundLoadState.START);
    }

    /// <summary>
    /// Queues Load for every state, including main-thread states, which Load does not act on.
    /// </summary>
    public void ForceState(eGroundLoadState state)
    {
        m_state = state;
        
        ThreadPool.QueueUserWorkItem(Load, state);
    }

    public eGroundLoadState GetState()
    {
        return m_state;
    }

    // 지형 번들 생성 요청
    public void CreateAssetBundle()
    {
        // Expects m_groundData to hold only the bundle bytes, which the SPLIT_DATA step produces.
        m_abcr = AssetBundle.CreateFromMemory(m_groundData);
        m_groundData = null;

        ForceState(eGroundLoadState.ASSET_BUNDLE_CREATE_REQUEST);
    }

    // 지형 번들 생성 체크
    public void CreateAssetBundle_Check()
    {
        // Call repeatedly until the request is done; only then does the state advance.
        if (m_abcr.isDone)
        {
            m_assetBundle = m_abcr.assetBundle;
            m_abcr = null;

            ForceState(eGroundLoadState.GROUND_GAMEOBJECT_LOAD);
        }
    }

    // 이벤트 발생
    public void LoadGroundGameObject()
    {
        // Advances the state only; InstantiateGround does the loading.
        ForceState(eGroundLoadState.GROUND_INSTANTIATE);
    }

    // 지형 인스턴스 호출
    public void InstantiateGround()
    {
        // 이벤트는 메인 스레드에서 수행합니다.
        m_ground = GameObject.Instantiate(m_assetBundle.Load(LOADING_OBJ_NAME, typeof(GameObject)) as GameObject) as GameObject;
        m_ground.AddComponent<Ground>();

        ForceState(eGroundLoadState.SET_LIGHTMAP);
    }

    // 라이트맵 셋팅
    public void SetLightMap()
    {
        // Set before the loop, because the loop reads LightmapSettings.lightmapsMode to decide
        // whether to take pairs.
        LightmapSettings.bakedColorSpace = m_bakedColorSpace;
        LightmapSettings.lightmapsMode = m_lightmapsMode;

        List<LightmapData> lightmaps = new List<LightmapData>();

        int loopEnd = 0;

        // In CombinedDirectional the names come in far/near pairs, so there is one LightmapData
        // per two names; the loop below steps over both names of a pair.
        loopEnd = m_lightmapName.Count;

			
        for (int i = 0; i < loopEnd; i++)
        {
            Texture2D texFar = m_assetBundle.Load(m_lightmapName[i]) as Texture2D;
            LightmapData lightmapdata = new LightmapData();
            
            lightmapdata.lightmapFar = texFar;
            
            if (LightmapSettings.lightmapsMode == LightmapsMode.CombinedDirectional)
            {
                // Moves to the near map of the pair; the loop's own ++i then moves past it, so
                // 4 names read indices 0,1 then 2,3.
                ++i; // skip 1
                
                Texture2D texNear = m_assetBundle.Load(m_lightmapName[i]) as Texture2D;

                lightmapdata.lightmapNear = texNear;
            }
            lightmaps.Add(lightmapdata);
        }

        // Replaces the scene's lightmap array; the names are no longer needed after this.
        LightmapSettings.lightmaps = lightmaps.ToArray();
        m_lightmapName.Clear();
        m_lightmapName = null;

        ForceState(eGroundLoadState.UNLOAD_UNUSED);
    }

    // 리소스들 할당 해제
    public void UnloadUnused()
    {
        // Unload(false) releases the bundle while keeping the instantiated ground and lightmap
        // textures already loaded from it.
        m_assetBundle.Unload(false);
        Resources.UnloadUnusedAssets();

        ForceState(eGroundLoadState.GROUND_INIT);
    }

    public void GroundInit()
    {
        ForceState(eGroundLoadState.FINISHED);
    }

    #region Multi Thread Functions
    /// <summary>
    /// Runs on a pool thread; each case queues the next state, so the chain runs as a series of
    /// work items. States with no case only set m_state.
    /// </summary>
    private void Load(object state)
    {
        m_state = (eGroundLoadState)state;

        switch(m_state)
        {
            case eGroundLoadState.START:
                {
                    ForceState(eGroundLoadState.UNPACK);                    
                }
                break;
            case eGroundLoadState.UNPACK:
                {
                    m_groundData = Unpack(m_groundData);
                    ForceState(eGroundLoadState.DECOMPRESS);
                }
                break;
            case eGroundLoadState.DECOMPRESS:
                {
                    m_groundData = Decompress(m_groundData);
                    ForceState(eGroundLoadState.SET_TARGET_POINT);
                }
                break;
            case eGroundLoadState.SET_TARGET_POINT:
                {
                    m_offset = SetTargetPoint(m_groundData, 0);
                    ForceState(eGroundLoadState.SET_LIGHTMAP_NAME);
                }
                break;
            case eGroundLoadState.SET_LIGHTMAP_NAME:
                {
                    m_offset = SetLightmapName(m_groundData, m_offset);
                    ForceState(eGroundLoadState.SPLIT_DATA);
                }
                break;
            case eGroundLoadState.SPLIT_DATA:
                {
                    m_groundData = SplitGroundData(m_groundData, m_offset);
                    ForceState(eGroundLoadState.ASSET_BUNDLE_CREATE);
                }
                break;
            case eGroundLoadState.GROUND_INSTANTIATE:
                {
                    // 이벤트는 메인 스레드에서 수행합니다.
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads m_groundData, which holds the same array passed in; for a 1000-byte package, 992 bytes
    /// from offset 8 are decrypted.
    /// </summary>
    private byte[] Unpack(byte[] encrypted)
    {
        // id 크기만큼 앞은 버린다.
        return AssetCryptography.Decrypt(m_groundData, 8, m_groundData.Length - 8);
    }

    /// <summary>
    /// A ZOutputStream created without a compression level inflates what is written to it, so the
    /// decompressed bytes end up in dest. GetBuffer returns the whole internal array, which can be
    /// longer than the written data; later steps read only by explicit offsets and lengths.
    /// </summary>
    private byte[] Decompress(byte[] compressed)
    {
        MemoryStream dest = new MemoryStream();
        ZOutputStream outFile = new ZOutputStream(dest);
        outFile.Write(compressed, 0, compressed.Length);
        outFile.Close();

        byte[] buffer = dest.GetBuffer();
        dest.Dispose();     // 해제해줘야 lightmap이 불러와짐

        return buffer;
    }

    // 타겟을 설정하도록 한다.
    private int SetTargetPoint(byte[] data, int offset)
    {
        // TEE_POSITION_X(4) TEE_POSITION_Y(4) TEE_POSITION_Z(4) 
        // HOLECUP_POSITION_X(4) HOLECUP_POSITION_Y(4) HOLECUP_POSITION_Z(4) 
        // AREA_COUNT(4)
            // AREA_POINT_COUNT(4)
                // AREA_POINT_X(4) AREA_POINT_Y(4) AREA_POINT_Z(4) 
            // AREA_TARGET_DIR_POINT_X(4) AREA_TARGET_DIR_POINT_Y(4) AREA_TARGET_DIR_POINT_Z(4)
        float tee_posX = Util.ByteArrToFloat(data, offset);
        float tee_posY = Util.ByteArrToFloat(data, offset + 4);
        float tee_posZ = Util.ByteArrToFloat(data, offset + 8);

        Ground.TEE_POSITION = new Vector3(tee_posX, tee_posY, tee_posZ);

        float holecup_posX = Util.ByteArrToFloat(data, offset + 12);
        float holecup_posY = Util.ByteArrToFloat(data, offset + 16);
        float holecup_posZ = Util.ByteArrToFloat(data, offset + 20);

        Ground.HOLECUP_POSITION = new Vector3(holecup_posX, holecup_posY, holecup_posZ);			// 홀컵 포지션 대입
        // The green center is taken to be the hole cup position.
        Ground.GREEN_CENTER = Ground.HOLECUP_POSITION;
        
		offset += 24;

        // Static lists are cleared so the new map's areas replace the previous ones.
        Ground.AreaList.Clear();
        Ground.TargetList.Clear();

        // Worked size: 2 areas with 3 and 4 points take 4 + (4 + 36 + 12) + (4 + 48 + 12) = 120
        // bytes, so a call from offset 0 returns 24 + 120 = 144.
        int area_count = Util.ByteArrToInt(data, offset);
        offset += 4;

        for (int a = 0; a < area_count; ++a)
        {
            Ground.AreaList.Add(new List<Vector3>());
            int point_count = Util.ByteArrToInt(data, offset);
            offset += 4;

            for (int p = 0; p < point_count; ++p)
            {
                float x = Util.ByteArrToFloat(data, offset);
                float y = Util.ByteArrToFloat(data, offset + 4);
                float z = Util.ByteArrToFloat(data, offset + 8);

                Ground.AreaList[a].Add(new Vector3(x, y, z));
                offset += 12;						// 간격
            }

            float targetX = Util.ByteArrToFloat(data, offset);
            float targetY = Util.ByteArrToFloat(data, offset + 4);
            float targetZ = Util.ByteArrToFloat(data, offset + 8);

            Ground.TargetList.Add(new Vector3(targetX, targetY, targetZ));
            offset += 12;							// 간격
        }

        return offset;
    }

    // 라이트맵 세팅
    private int SetLightmapName(byte[] data, int offset)
    {
        // LIGHTMAP_SETTING_FLAG(4)
        // BAKED_COLOR_SPACE(4) LIGHTMAPS_MODE(4) LIGHTMAP_NAME_COUNT(4) 
        // LIGHTMAP_NAME_LENGTH(4) LIGHTMAP_NAME(value) 
        // (COMBINED_DIRECTIONAL 모드일 경우) LIGHTMAP_NAME_LENGTH(4) LIGHTMAP_NAME(value)    
        offset += 4;

        // The leading 4-byte setting flag is skipped without being read.
        m_bakedColorSpace = (ColorSpace)Util.ByteArrToInt(data, offset);
        m_lightmapsMode = (LightmapsMode)Util.ByteArrToInt(data, offset + 4);
        int lightmapNameCount = Util.ByteArrToInt(data, offset + 8);
        offset += 12;

        m_lightmapName = new List<string>();
        for (int i = 0; i < lightmapNameCount; ++i)
        {
            // Each name is a 2-byte byte count followed by UTF-16 bytes; a 2-character name takes
            // 4 bytes, so the offset advances by 6.
            int strSize = Util.ByteArrToShort(data, offset);
            string str = System.Text.Encoding.Unicode.GetString(data, offset + 2, strSize);
            m_lightmapName.Add(str);
            offset += (2 + strSize);

            // In CombinedDirectional mode each count holds two names, so the list ends with twice
            // lightmapNameCount entries, the pairs SetLightMap reads.
            if (m_lightmapsMode == LightmapsMode.CombinedDirectional)
            {
                strSize = Util.ByteArrToShort(data, offset);
                str = System.Text.Encoding.Unicode.GetString(data, offset + 2, strSize);
                m_lightmapName.Add(str);
                offset += (2 + strSize);
            }
        }

        return offset;
    }

    private byte[] SplitGroundData(byte[] data, int offset)
    {
        // A 4-byte bundle length followed by the bundle bytes; the returned array holds only those
        // bytes.
        int bundle_length = Util.ByteArrToInt(data, offset);

        byte[] buffer = new byte[bundle_length];

        Buffer.BlockCopy(data, offset + 4, buffer, 0, bundle_length);

        return buffer;
    }
    #endregion


    public GameObject GetGround()
    {
        // Null until InstantiateGround has run.
        return m_ground;
    }

    public float GetProgress()
    {
        // The state's numeric value divided by 14; a value of 7 gives 0.5.
        return (int)m_state / 14.0f;
    }
}
