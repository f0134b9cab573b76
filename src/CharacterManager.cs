/*
 * Keeps one persistent character, a bag and fifteen club entries alive across scene loads, each
 * built from downloaded compressed asset bundles, and dresses the character in costumes. Static
 * entry points forward to the singleton, which starts a ResourceManager request; the callback
 * turns the data into a bundle request that Update polls each frame until the object can be built,
 * and a callback whose index no longer matches the latest request is dropped. Costume downloads
 * are tracked per equip type in a loading map and a waiting map, so a full outfit never loads
 * alongside a top or bottom. A small state machine, started by LoadCharacter(Action) and stepped
 * from Update, loads the current character, waits until it is built, then puts on its saved or
 * default costumes.
 */
using UnityEngine;
using System.Collections;
using Shared;
using System.Collections.Generic;
using System;
using System.Linq;

public class CharacterManager : SingletonComponent<CharacterManager>
{
    /// <summary>
    /// Built characters kept by character index, so switching back reuses the hidden object instead
    /// of downloading again. An entry is written only when switching away from a character that had
    /// already been built.
    /// </summary>
    Dictionary<int, Character> m_CharacterDic = new Dictionary<int, Character>();
    /// <summary>
    /// Index of the character last requested, which may not be built yet; CharacterCallBack
    /// compares against it. It starts at 0 and Clear resets it to 0, so a request for index 0 right
    /// after either returns at once in LoadCharacterPrivate.
    /// </summary>
    int m_characterIndex = 0;
    Character m_character = null;
    /// <summary>
    /// Pending bundle load for the current character; Update builds from it once it is done, then
    /// sets it back to null.
    /// </summary>
    AssetBundleCreateRequest m_abcrCharacter;
    AssetBundleRequest m_abrCharacter;

    /// <summary>
    /// Animation sets keyed by character code; LoadCharAnimation treats a count of 2 as both sets
    /// being loaded.
    /// </summary>
    Dictionary<CharacterCode, Animation> m_CharAnimationDic = new Dictionary<CharacterCode, Animation>();
    bool m_isAnimationSetting = false;

    public bool isAnimationSetting { get { return m_isAnimationSetting; } }
    public Dictionary<CharacterCode, Animation> animation_dictionary { get { return m_CharAnimationDic; } }

    /// <summary>
    /// Costume indexes that reached PutOnCostumePrivate while no character existed; Update puts on
    /// one per frame once a character is present.
    /// </summary>
    Queue<int> m_putOnQueue = new Queue<int>();

    /// <summary>
    /// Costume index being fetched for each equip type, at most one per type. An entry is removed
    /// when WearCostume succeeds or when the matching download arrives.
    /// </summary>
    Dictionary<eEquipType, int> m_CurLoadingCostume = new Dictionary<eEquipType, int>();
    /// <summary>
    /// Newest costume asked for while its own type or a conflicting type was loading;
    /// CostumeCallBack starts it when that load ends.
    /// </summary>
    Dictionary<eEquipType, int> m_WaitLoadingCostume = new Dictionary<eEquipType, int>();

    /// <summary>
    /// Last requested bag index; BagCallBack ignores data for any other index, and a repeat request
    /// for it does nothing.
    /// </summary>
    int m_bagIndex = 0;
    GameObject m_bag;
    AssetBundleCreateRequest m_abcrBag;
    /// <summary>
    /// Set once the finished bag request has been built, so Update does not build it again while
    /// m_abcrBag is kept for unloading later.
    /// </summary>
    bool m_abcrBagLoaded = false;
    /// <summary>
    /// Callback given to the latest LoadBag call; Update calls it with the built bag, which is null
    /// if ClubLoader.LoadBag returned nothing.
    /// </summary>
    Action<GameObject> m_bagLoadedAction;

    Dictionary<eClubDetailType, ClubTool> m_ToolsDict = new Dictionary<eClubDetailType, ClubTool>();

    /// <summary>
    /// Replaces all entries with fresh ClubTool objects keyed 1 to 15, cast to eClubDetailType.
    /// GetClub, LoadClubPrivate and ClubCallBack index the map directly, so any type they are given
    /// must be one of these keys.
    /// </summary>
    public void InitToolsDict()
    {
        m_ToolsDict.Clear();
        for (int i = 0; i < 15; i++) ///////////////15个球棍种类
        {
            m_ToolsDict.Add((eClubDetailType)(i + 1), new ClubTool());
        }
    }

    /// <summary>
    /// Destroys the shown character and bag, resets both indexes to 0, rebuilds the club entries,
    /// empties the costume queue and both costume maps, and unloads any bag or character bundle
    /// still held. Returns at once when no manager exists.
    /// </summary>
    public static void Clear()
    {
        if (SingletonComponent<CharacterManager>.Instance == null)
            return;

        if (SingletonComponent<CharacterManager>.Instance.m_character != null)
        {
            SingletonComponent<CharacterManager>.Instance.m_character.ReleaseCostume();
            GameObject.Destroy(SingletonComponent<CharacterManager>.Instance.m_character.gameObject);
        }

        SingletonComponent<CharacterManager>.Instance.m_characterIndex = 0;

        if (SingletonComponent<CharacterManager>.Instance.m_bag != null)
        {
            GameObject.Destroy(SingletonComponent<CharacterManager>.Instance.m_bag.gameObject);
        }

        SingletonComponent<CharacterManager>.Instance.m_bagIndex = 0;

        // Rebuilds club entries as new objects with no skin index, so club requests still
        // finishing later are not built.
        SingletonComponent<CharacterManager>.Instance.InitToolsDict();

        SingletonComponent<CharacterManager>.Instance.m_putOnQueue.Clear();

        SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.Clear();
        SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Clear();

        // Unload(true) also frees every object already loaded from that bundle.
        if (SingletonComponent<CharacterManager>.Instance.m_abcrCharacter != null)
        {
            if (SingletonComponent<CharacterManager>.Instance.m_abcrCharacter.assetBundle != null)
            {
                SingletonComponent<CharacterManager>.Instance.m_abcrCharacter.assetBundle.Unload(true);
            }
        }

        if (SingletonComponent<CharacterManager>.Instance.m_abcrBag != null)
        {
            if (SingletonComponent<CharacterManager>.Instance.m_abcrBag.assetBundle != null)
            {
                SingletonComponent<CharacterManager>.Instance.m_abcrBag.assetBundle.Unload(true);
            }
        }

        SingletonComponent<CharacterManager>.Instance.m_character = null;
        SingletonComponent<CharacterManager>.Instance.m_abcrCharacter = null;
        SingletonComponent<CharacterManager>.Instance.m_abcrBag = null;
        SingletonComponent<CharacterManager>.Instance.m_abcrBagLoaded = false;
    }

    /// <summary>
    /// The process table must be filled before the first Update indexes it by state.
    /// DontDestroyOnLoad on this component keeps the manager's object, and everything parented
    /// under it, across scene loads.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SetCharacterLoadProcessFunc();

        InitToolsDict();

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Runs each frame in a fixed order: build a finished character, apply one queued costume,
    /// build a finished bag, build finished clubs, then run the handler for the current load state.
    /// Costumes are dequeued only after the character check, so a character built this frame gets
    /// its first queued costume in the same frame.
    /// </summary>
    private void Update()
    {
        if (m_abcrCharacter != null)
        {
            if (m_abcrCharacter.isDone)
            {
                // The request is cleared even if building returns null, so a failed build is not
                // retried.
                m_character = CharacterLoader.LoadCharacter(m_abcrCharacter);
                if (m_character != null)
                {
                    DontDestroyOnLoad(m_character.gameObject);
                }

                m_abcrCharacter = null;
            }
        }

        if (m_character != null && m_putOnQueue.Count > 0)
        {
            int index = m_putOnQueue.Dequeue();
            PutOnCostumePrivate(index);
        }

        if (m_abcrBag != null)
        {
            // Without this flag the finished request would be rebuilt every frame, since m_abcrBag
            // stays set until the next bag change or Clear.
            if (!m_abcrBagLoaded)
            {
                if (m_abcrBag.isDone)
                {
                    m_bag = ClubLoader.LoadBag(m_abcrBag);
                    if (m_bag != null)
                    {
                        DontDestroyOnLoad(m_bag.gameObject);
                    }

                    m_abcrBagLoaded = true;

                    if (m_bagLoadedAction != null)
                    {
                        m_bagLoadedAction(m_bag);
                    }
                }
            }
        }

        // A club whose request has finished is built once; isClubLoaded keeps it from being
        // rebuilt while ASCR_Request stays set for LoadClubPrivate to unload later.
        var keys = m_ToolsDict.Keys.ToList<eClubDetailType>();

        for (int i = 0; i < keys.Count; i++)
        {
            eClubDetailType type = keys[i];
            ClubTool info = m_ToolsDict[type];
            if (info != null)
            {
                if (info.ASCR_Request != null)
                {
                    if (!info.isClubLoaded)
                    {
                        if (info.ASCR_Request.isDone)
                        {

                            info.GameObject_Tool = ClubLoader.LoadClub(info.ASCR_Request);
                            DontDestroyOnLoad(info.GameObject_Tool);
                            info.isClubLoaded = true;
                        }
                    }
                }
            }
        }

        //load character
        m_CharacterLoadProcessFunc[(int)_CharacterLoadState]();
    }

    public static Character GetCharacter()
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            return SingletonComponent<CharacterManager>.Instance.m_character;

        return null;
    }

    /// <summary>
    /// Casts the last requested index straight to CharacterCode; with no manager the answer is
    /// DEFAULT_GUY.
    /// </summary>
    public static CharacterCode GetCharacterSex()
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            return (CharacterCode)SingletonComponent<CharacterManager>.Instance.m_characterIndex;

        return CharacterCode.DEFAULT_GUY;
    }

    public static void LoadCharacter(int index)
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            SingletonComponent<CharacterManager>.Instance.LoadCharacterPrivate(index);
    }

    /// <summary>
    /// Example: with character 1 shown, a request for 2 stores 1 under key 1, hides it, finds no
    /// built 2 and asks ResourceManager for it. A later request for 1 hides 2 (if built), shows the
    /// stored 1 and downloads nothing. If 2 was not built yet, nothing is stored for it and its
    /// late data is dropped by CharacterCallBack.
    /// </summary>
    void LoadCharacterPrivate(int index)
    {
        if (m_characterIndex == index)
            return;

        if (m_character != null)
        {
            m_CharacterDic[m_characterIndex] = m_character;

            m_character.gameObject.SetActive(false);

            m_character = null;
        }

        if (m_CharacterDic.ContainsKey(index) && m_CharacterDic[index] != null)
        {
            m_character = m_CharacterDic[index];
            m_character.gameObject.SetActive(true);
        }
        else
        {
            ResourceManager.RequestResource_Character(index, CharacterCallBack);
        }

        // Set after the request is made; CharacterCallBack compares each response against this
        // value.
        m_characterIndex = index;
    }

    void CharacterCallBack(ResourceResponse response)
    {
        // A character switched away from before its download came in is not built.
        if (response.index != m_characterIndex)
            return;

        m_abcrCharacter = CharacterLoader.LoadCharacterRequest_Compressed(response.data);
    }

    /// <summary>
    /// Calls onComplete right away when both animation sets are present. Otherwise it asks for the
    /// female and male sets; each response starts a _LoadAnimation coroutine that ends by calling
    /// bothLoaded.
    /// </summary>
    public void LoadCharAnimation(Action onComplete)
    {
        if (m_CharAnimationDic.Count == 2)
        {
            if (onComplete != null)
                onComplete();
            m_isAnimationSetting = true;
            return;
        }

        // Whichever set comes in last sets the flag and calls back, so both sets are ready.
        loadCharacAnimation = onComplete;
        // Returns early until two codes are stored, so only the set finishing last sets the flag
        // and calls the stored callback.
        Action bothLoaded = () =>
        {
            if (m_CharAnimationDic.Count < 2)
                return;
            m_isAnimationSetting = true;

            if (loadCharacAnimation != null)
                loadCharacAnimation();
        };
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {

                    ResourceManager.RequestResource_CharAnimation("FemaleCharacterAni", (response) =>
                    {

                        StartCoroutine(_LoadAnimation(CharacterLoader.LoadAnimationRequest_Compressed(response.data), bothLoaded));

                    });
            }
            else
            {
                    ResourceManager.RequestResource_CharAnimation("MaleCharacterAni", (response) =>
                    {

                        StartCoroutine(_LoadAnimation(CharacterLoader.LoadAnimationRequest_Compressed(response.data), bothLoaded));


                    });
            }
        }
    }

    /// <summary>
    /// Callback for the pending animation load; a second LoadCharAnimation call before both sets
    /// arrive replaces it.
    /// </summary>
    Action loadCharacAnimation = null;

    /// <summary>
    /// Waits one frame at a time for the bundle, builds the animation and stores it by code.
    /// onComplete runs even when nothing was built, but bothLoaded then still sees fewer than two
    /// entries.
    /// </summary>
    IEnumerator _LoadAnimation(AssetBundleCreateRequest request, Action onComplete)
    {
        while (!request.isDone)
            yield return null;

        Animation character_animation = CharacterLoader.LoadAnimation(request);
        if (character_animation != null)
        {
            CharacterCode code = CharacterCode.DEFAULT_GUY;
            // The code is chosen from the object's name, compared in lower case: a name containing
            // femalecharacterani maps to DEFAULT_GIRL, any other name to DEFAULT_GUY.
            if (character_animation.name.ToLower().Contains("femalecharacterani"))
            {
                code = CharacterCode.DEFAULT_GIRL;
            }
            else
            {
                code = CharacterCode.DEFAULT_GUY;
            }
            

            // The first set stored for a code is kept; a later one with the same code is not
            // added.
            if (!m_CharAnimationDic.ContainsKey(code))
            {
                m_CharAnimationDic.Add(code, character_animation);
            }


            // Parenting under the manager keeps the animation object across scene loads along with
            // the manager's object.
            character_animation.transform.parent = transform;
        }

        if (onComplete != null)    //동작 완료시 
            onComplete();
    }

    /// <summary>
    /// Starts a costume load unless the same index is already loading for its type or a conflicting
    /// load is running, in which case the index is parked in the waiting map. Any exception raised
    /// inside the try block is caught and the call just returns.
    /// </summary>
    public static void PutOnCostume(int index)
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
        {
            eEquipType type = IndexSystem.GetCostumeType(index);

            if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(type))
            {
                if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume[type] == index)
                    return;
            }

            try
            {
                // CLOTH conflicts with CLOTH, CLOTH_UP and CLOTH_DOWN; CLOTH_UP with CLOTH and
                // CLOTH_UP; CLOTH_DOWN with CLOTH and CLOTH_DOWN; any other type only with itself.
                // Example: while CLOTH_UP 101 loads, a CLOTH 200 request waits until 101's
                // download arrives.
                if (type == eEquipType.CLOTH)
                {
                    if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH) ||
                       SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH_UP) ||
                       SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH_DOWN))
                    {
                        // A later request of a type already waiting replaces the waiting one, so
                        // the newest choice is the one started when the load finishes.
                        SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[type] = index;
                        return;
                    }
                }
                else if (type == eEquipType.CLOTH_UP)
                {
                    if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH) ||
                           SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH_UP))
                    {
                        SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[type] = index;
                        return;
                    }
                }
                else if (type == eEquipType.CLOTH_DOWN)
                {
                    if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH) ||
                           SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(eEquipType.CLOTH_DOWN))
                    {
                        SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[type] = index;
                        return;
                    }
                }
                else
                {
                    if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(type))
                    {
                        SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[type] = index;
                        return;
                    }
                }


                // The type is not in the loading map at this point, since every branch above
                // returns when it is, so Add finds no existing key.
                SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.Add(type, index);
                SingletonComponent<CharacterManager>.Instance.PutOnCostumePrivate(index);


            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Without a character the index is queued for Update. Otherwise WearCostume is tried first,
    /// and only when it returns false is the data downloaded; CostumeCallBack finishes the load.
    /// </summary>
    void PutOnCostumePrivate(int index)
    {
        if (m_character == null)
        {
            m_putOnQueue.Enqueue(index);
            return;
        }

        // On success no download happens, so the loading mark for this index is removed here
        // instead of in CostumeCallBack.
        if (m_character.WearCostume(index) == true)
        {
            // 착용된 아이템 로드 성공!

            eEquipType type = IndexSystem.GetCostumeType(index);

            if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(type))
            {
                if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume[type] == index)
                    SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.Remove(type);

            }

            return;
        }

        // Indexes of type CLUBSET go through the beauty request; all others through the clothes
        // request. Both answer to CostumeCallBack.
        if (IndexSystem.GetType(index) == IndexSystem.eIndexType.CLUBSET)
        {
            ResourceManager.RequestResource_Beauty(index, CostumeCallBack);
        }
        else
        {
            ResourceManager.RequestResource_Clothes(index, CostumeCallBack);
        }
    }

    void CostumeCallBack(ResourceResponse response)
    {
        // If the character is gone when the data arrives (switched and not yet built), the data is
        // dropped, but its loading mark is still removed and the waiting requests still start.
        eEquipType type = IndexSystem.GetCostumeType(response.index);

        // 로딩건 삭제
        if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.ContainsKey(type) == true)
        {
            if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume[type] == response.index)
                SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.Remove(type);
        }

        // The downloaded data is applied before the waiting requests are started, so a waiting
        // costume that is worn at once is not covered by this older one afterwards.
        if (m_character != null)
            m_character.PutOnCostume(response.index, response.data);

        // The waiting request of the same type is started first, then ones freed by the type
        // relation. Example: when a CLOTH download ends, waiting CLOTH, CLOTH_UP and CLOTH_DOWN
        // requests are all passed to PutOnCostume, which can park one again if another started
        // first conflicts with it.
        if (SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.ContainsKey(type) == true)
        {
            int waitIndex = SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[type];
            SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Remove(type);
            PutOnCostume(waitIndex);
        }

        if (type == eEquipType.CLOTH)
        {
            if (SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.ContainsKey(eEquipType.CLOTH_UP) == true)
            {
                int waitIndex = SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[eEquipType.CLOTH_UP];
                SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Remove(eEquipType.CLOTH_UP);
                PutOnCostume(waitIndex);
            }

            if (SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.ContainsKey(eEquipType.CLOTH_DOWN) == true)
            {
                int waitIndex = SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[eEquipType.CLOTH_DOWN];
                SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Remove(eEquipType.CLOTH_DOWN);
                PutOnCostume(waitIndex);
            }
        }
        else if (type == eEquipType.CLOTH_UP || type == eEquipType.CLOTH_DOWN)
        {
            if (SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.ContainsKey(eEquipType.CLOTH) == true)
            {
                int waitIndex = SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume[eEquipType.CLOTH];
                SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Remove(eEquipType.CLOTH);
                PutOnCostume(waitIndex);
            }
        }
    }

    #region Bag

    /// <summary>
    /// True only once Update has built a bag; false while its download or bundle is still pending.
    /// </summary>
    public static bool IsLoadedBag
    {
        get
        {
            if (SingletonComponent<CharacterManager>.Instance != null)
            {
                if (SingletonComponent<CharacterManager>.Instance.m_bag != null)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Changes the shared material of the first MeshRenderer found under the bag, so every renderer
    /// using that material sees the value. Does nothing if the shader has no _transparency
    /// property.
    /// </summary>
    public static void SetBagTransparency(float value)
    {
        if (IsLoadedBag == true)
        {
            MeshRenderer renderer = SingletonComponent<CharacterManager>.Instance.m_bag.GetComponentInChildren<MeshRenderer>();

            if (renderer != null && renderer.sharedMaterial.HasProperty("_transparency") == true)
            {
                renderer.sharedMaterial.SetFloat("_transparency", value);
            }
        }
    }

    public static GameObject GetBag()
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            return SingletonComponent<CharacterManager>.Instance.m_bag;

        return null;
    }

    /// <summary>
    /// The stored callback is replaced even when the index matches the current bag and no new load
    /// starts.
    /// </summary>
    public static void LoadBag(int index, Action<GameObject> loadedCallback = null)
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
        {
            SingletonComponent<CharacterManager>.Instance.m_bagLoadedAction = loadedCallback;
            SingletonComponent<CharacterManager>.Instance.LoadBagPrivate(index);
        }
    }

    /// <summary>
    /// Example: with bag 3 built, a request for 5 destroys bag 3, unloads its bundle, resets the
    /// loaded flag, then asks for 5. A request for 3 again returns at once.
    /// </summary>
    void LoadBagPrivate(int index)
    {
        if (m_bagIndex == index)
            return;

        if (m_bag != null)
        {
            GameObject.Destroy(m_bag.gameObject);
            m_bag = null;

            if (m_abcrBag != null)
            {
                if (m_abcrBag.assetBundle != null)
                    m_abcrBag.assetBundle.Unload(true);
            }

            m_abcrBag = null;
            m_abcrBagLoaded = false;
        }

        m_bagIndex = index;

        ResourceManager.RequestResource_Bag(index, BagCallBack);
    }

    void BagCallBack(ResourceResponse response)
    {
        // A bag replaced by a later request before its download came in is not built.
        if (response.index != m_bagIndex)
            return;

        m_abcrBag = ClubLoader.LoadBagRequest_Compressed(response.data);
    }

    #endregion

    #region Tool
    /// <summary>
    /// Returns null until Update has built the club for this type.
    /// </summary>
    public static GameObject GetClub(eClubDetailType type)
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            return SingletonComponent<CharacterManager>.Instance.m_ToolsDict[type].GameObject_Tool;
        return null;
    }

    public static void LoadClub(int clubSkinIndex, eClubDetailType type)
    {
        if (SingletonComponent<CharacterManager>.Instance != null)
            SingletonComponent<CharacterManager>.Instance.LoadClubPrivate(clubSkinIndex, type);
    }

    /// <summary>
    /// Returns when the same skin is already built. A built club of another skin is destroyed and
    /// its bundle unloaded first. A skin that is requested again before it is built is simply
    /// requested again.
    /// </summary>
    void LoadClubPrivate(int clubSkinIndex, eClubDetailType type)
    {
        ClubTool info = m_ToolsDict[type];

        if (info.item_index == clubSkinIndex && info.GameObject_Tool != null)
            return;

        if (info.GameObject_Tool != null)
        {
            GameObject.Destroy(info.GameObject_Tool);
            info.GameObject_Tool = null;

            if (info.ASCR_Request != null)
            {
                if (info.ASCR_Request.assetBundle != null)
                    info.ASCR_Request.assetBundle.Unload(true);
            }

            info.ASCR_Request = null;
            info.isClubLoaded = false;
        }

        // Stored before the request so ClubCallBack can drop data for any skin replaced since.
        info.item_index = clubSkinIndex;

        ResourceManager.RequestResource_Club(clubSkinIndex, type, ClubCallBack);
    }

    void ClubCallBack(ResourceResponse response)
    {
        // response.type is cast back to the club type key to find the entry the request was made
        // for.
        ClubTool info = m_ToolsDict[(eClubDetailType)response.type];

        // A skin replaced by a later request before its download came in is not built.
        if (response.index != info.item_index)
            return;

        info.ASCR_Request = ClubLoader.LoadClubRequest_Compressed(response.data);
    }

    #endregion

    #region Set

    public static void SetCharacterScale(Vector3 vec3)
    {
        if (SingletonComponent<CharacterManager>.Instance == null)
            return;
        if (SingletonComponent<CharacterManager>.Instance.m_character != null)
        {
            SingletonComponent<CharacterManager>.Instance.m_character.gameObject.transform.localScale = vec3;
        }
    }

    public static void SetActiveCharacter(bool isActive)
    {
        if (SingletonComponent<CharacterManager>.Instance == null)
            return;
        if (SingletonComponent<CharacterManager>.Instance.m_character != null)
        {
            SingletonComponent<CharacterManager>.Instance.m_character.gameObject.SetActive(isActive);
        }
    }

    public static void SetActiveBag(bool isActive)
    {
        if (SingletonComponent<CharacterManager>.Instance == null)
            return;
        if (SingletonComponent<CharacterManager>.Instance.m_bag != null)
        {
            SingletonComponent<CharacterManager>.Instance.m_bag.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Changes only clubs already built; clubs still loading stay active when they are built later.
    /// </summary>
    public static void SetActiveClub(bool isActive)
    {
        if (SingletonComponent<CharacterManager>.Instance == null)
            return;

        var keys = SingletonComponent<CharacterManager>.Instance.m_ToolsDict.Keys.ToList<eClubDetailType>();

        for (int i = 0; i < keys.Count; i++)
        {
            eClubDetailType type = keys[i];
            ClubTool info = SingletonComponent<CharacterManager>.Instance.m_ToolsDict[type];
            if (info.GameObject_Tool != null)
            {
                info.GameObject_Tool.SetActive(isActive);
            }
        }
    }

    #endregion

    /// <summary>
    /// True while any costume is downloading or waiting to start.
    /// </summary>
    public static bool isLoadingCostume()
    {
        if (SingletonComponent<CharacterManager>.Instance.m_CurLoadingCostume.Count > 0 ||
            SingletonComponent<CharacterManager>.Instance.m_WaitLoadingCostume.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Load state for one club type: item_index is the skin last requested, ASCR_Request its
    /// pending bundle load, and isClubLoaded keeps Update from building the same request twice.
    /// </summary>
    class ClubTool
    {
        public int item_index;
        public bool isClubLoaded = false;
        public GameObject GameObject_Tool;
        public AssetBundleCreateRequest ASCR_Request;
    }

    #region main global process

    /// <summary>
    /// MAX is not a state; it sizes the handler table.
    /// </summary>
    enum eCharacterLoadState
    {
        NONE,
        LOAD_CHARACTER_ENTER,
        LOAD_CHARACTER,
        MAX
    };

    delegate void CharacterLoadProcessFunc(); 
    /// <summary>
    /// Handlers indexed by state; Update calls the one for the current state every frame.
    /// </summary>
    static CharacterLoadProcessFunc[] m_CharacterLoadProcessFunc = new CharacterLoadProcessFunc[(int)eCharacterLoadState.MAX];
    private static eCharacterLoadState _CharacterLoadState = eCharacterLoadState.NONE;
    private static Action CharacterLoadCallback = null;
    /// <summary>
    /// One saved costume index per slot, laid out as in GetIndexByEquipItemIndex; 0 marks an empty
    /// slot.
    /// </summary>
    int[] nCostumeIndexes = new int[7];
    private static void SetProcessState(eCharacterLoadState _state) { _CharacterLoadState = _state; }
    private static eCharacterLoadState GetProcessState() { return _CharacterLoadState; }
    
    private void SetCharacterLoadProcessFunc()
    {
        m_CharacterLoadProcessFunc[(int)eCharacterLoadState.NONE] = MainGlobalProcess_None;
        m_CharacterLoadProcessFunc[(int)eCharacterLoadState.LOAD_CHARACTER_ENTER] = MainGlobalProcess_LoadCharacterEnter;
        m_CharacterLoadProcessFunc[(int)eCharacterLoadState.LOAD_CHARACTER] = MainGlobalProcess_LoadCharacter;
    }

    private void MainGlobalProcess_None()
    {

    }

    /// <summary>
    /// Points the data center at the current character instance, marks the shown character's face
    /// as lobby, loads that detail's character and fills the slots from its costume and beauty
    /// lists. It always moves on to LOAD_CHARACTER, even when no detail was found.
    /// </summary>
    private void MainGlobalProcess_LoadCharacterEnter()
    {
        // current character instance 를 가지고 온다.
        CommonDataCenter.SetCharacterDetailInstance(CommonDataCenter.m_currentCharacterInstance);
        CharacterInstanceDetail detail = CommonDataCenter.GetCharacterDetail();
        if(m_character != null && m_character.face != null)
            m_character.face.isLobby = true;
        if (detail != null)
        {
            // detail 에서 정보를 얻어와서 착용할 Character를 로드한다.
            LoadCharacter(detail.character_index);
            // Slots are cleared so indexes from an earlier run cannot carry over into this one.
            Array.Clear(nCostumeIndexes, 0, nCostumeIndexes.Length);

            // Detail에서 착용 중인 코스튬 정보를 얻어온다.
            if (detail.costume_item_list != null)
            {
                for (int i = 0; i < detail.costume_item_list.Count; i++)
                {
                    int itemIndex = detail.costume_item_list[i].item_index;

                    // 착용중인 아이템이 있을 경우
                    if (detail.costume_item_list[i].item_index > 0)
                    {
                        int item_index = GetIndexByEquipItemIndex(itemIndex);
                        // A MAX type ends reading this list; entries after it are not placed in
                        // slots.
                        if (item_index == -1)
                            break;
                        nCostumeIndexes[item_index] = itemIndex;
                    }
                }
            }


            if (detail.beauty_item_list != null)
            {

                for (int i = 0; i < detail.beauty_item_list.Count; i++)
                {
                    int itemIndex = detail.beauty_item_list[i].item_index;
                    
                    // 착용중인 아이템이 있을 경우
                    if (detail.beauty_item_list[i].item_index > 0)
                    {
                        int item_index = GetIndexByEquipItemIndex(itemIndex);
                        if (item_index == -1)
                            break;
                        nCostumeIndexes[GetIndexByEquipItemIndex(itemIndex)] = itemIndex;
                    }
                }

            }
        }
        // The next frames wait in MainGlobalProcess_LoadCharacter until the character has been
        // built.
        SetProcessState(eCharacterLoadState.LOAD_CHARACTER);
    }

    /// <summary>
    /// Maps an item's equip type to its slot: CLOTH and CLOTH_UP share slot 0, then CLOTH_DOWN 1,
    /// HAND 2, FOOT 3, HEAD 4, GLASSES 5, FACE 6; MAX gives -1.
    /// </summary>
    int GetIndexByEquipItemIndex(int item_index)
    {
        eEquipType costume_type = IndexSystem.GetCostumeType(item_index);
        int index = 0;
        switch (costume_type)
        {
            case eEquipType.CLOTH:
            case eEquipType.CLOTH_UP:
                index = 0;
                break;
            case eEquipType.CLOTH_DOWN:
                index = 1;
                break;
            case eEquipType.HAND:
                index = 2;
                break;
            case eEquipType.FOOT:
                index = 3;
                break;
            case eEquipType.HEAD:
                index = 4;
                break;
            case eEquipType.GLASSES:
                index = 5;
                break;
            case eEquipType.FACE:
                index = 6;
                break;
            case eEquipType.MAX:
                index = -1;
                break;
        }

        return index;
    }

    /// <summary>
    /// Reverse of the slot layout, used to choose what to take off; slot 0 maps to CLOTH_UP, and
    /// any index outside 0 to 6 gives MAX.
    /// </summary>
    eEquipType GetEquipTypeByArrayIndex(int array_index)
    {
        eEquipType type;
        switch (array_index)
        {
            case 0:
                type = eEquipType.CLOTH_UP;
                break;
            case 1:
                type = eEquipType.CLOTH_DOWN;
                break;
            case 2:
                type = eEquipType.HAND;
                break;
            case 3:
                type = eEquipType.FOOT;
                break;
            case 4:
                type = eEquipType.HEAD;
                break;
            case 5:
                type = eEquipType.GLASSES;
                break;
            case 6:
                type = eEquipType.FACE;
                break;
            default:
                type = eEquipType.MAX;
                break;
        }

        return type;
    }

    /// <summary>
    /// Polled each frame until a character exists. Then it runs the stored callback once, starts
    /// the costume loads and returns to NONE, so it does this only once per LoadCharacter(Action)
    /// call.
    /// </summary>
    private void MainGlobalProcess_LoadCharacter()
    {
        m_character = CharacterManager.GetCharacter();
        if (m_character != null)
        {
            if (CharacterLoadCallback != null)
            {
                CharacterLoadCallback();
                CharacterLoadCallback = null;
            }

            RequestResourceCostume();

            SetProcessState(eCharacterLoadState.NONE);
        }

    }

    /// <summary>
    /// Fills empty slots 0 to 3 from the default table for the active character; slots 4 to 6 stay
    /// empty and their types are taken off. Example: slot 0 holds a full CLOTH item and slot 1 the
    /// default bottom, so slot 1 is cleared and CLOTH_DOWN is taken off instead of loading a bottom
    /// over the outfit.
    /// </summary>
    private void RequestResourceCostume()
    {
        Dictionary<eEquipType, CharacterDefaultEquipItem> table;

        // The table is indexed directly for CLOTH_UP, CLOTH_DOWN, HAND and FOOT, so it must hold
        // an entry for each of them.
        table = ThreadSafeSingleton<CharacterDefaultEquipItemTable>.Instance.GetEquipTable(CommonDataCenter.m_Main.user_info.active_character_index);

        for (int i = 0; i < nCostumeIndexes.Length; i++)
        {
            if (nCostumeIndexes[i] == 0)
            {
                switch (i)
                {
                    case 0:
                        nCostumeIndexes[i] = table[eEquipType.CLOTH_UP].itemIndex;
                        break;
                    case 1:
                        nCostumeIndexes[i] = table[eEquipType.CLOTH_DOWN].itemIndex;
                        break;
                    case 2:
                        nCostumeIndexes[i] = table[eEquipType.HAND].itemIndex;
                        break;
                    case 3:
                        nCostumeIndexes[i] = table[eEquipType.FOOT].itemIndex;
                        break;
                }
            }
        }

        if (IndexSystem.GetCostumeType(nCostumeIndexes[0]) == eEquipType.CLOTH)
        {
            nCostumeIndexes[1] = 0;
        }

        // Non-empty slots go through PutOnCostume, which applies the loading and waiting rules;
        // empty slots have their equip type removed from the character.
        for (int i = 0; i < nCostumeIndexes.Length; i++)
        {
            if (nCostumeIndexes[i] != 0)
            {
                PutOnCostume(nCostumeIndexes[i]);
            }
            else
            {
                // 입혀진 아이템 벗기는 처리 해줘야 한다.
				m_character.CostumeTakeOff(GetEquipTypeByArrayIndex(i));
            }
        }
    }

    /// <summary>
    /// Stores the callback and sets the state; the next Update begins the sequence in
    /// MainGlobalProcess_LoadCharacterEnter.
    /// </summary>
    public static void LoadCharacter(Action callback)
    {
        CharacterLoadCallback = callback;
        SetProcessState(eCharacterLoadState.LOAD_CHARACTER_ENTER);
    }

    #endregion

}
