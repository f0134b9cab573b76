/*
 * Gathers and loads the resources of one AI player slot, set through slotNum before OnEnter.
 * OnEnter resolves the slot's character, costume pieces, club skins and balls, and issues download
 * requests whose callbacks add loading requests to the static dictionaries of
 * GameManager_ResourceLoader_AI, skipping keys another slot already added. OnUpdate is called each
 * frame and polls four parts: the character is instantiated first, and clubs and costumes wait
 * until that character is registered as the slot's mainChar. Each part raises the manager's
 * loadingCount once when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserResourceRequest_AI
{
    /// <summary>
    /// One club or ball to be placed: index is the resource index, type the club detail kind (-1
    /// for balls), and isLoaded is set once the object is in place or already existed.
    /// </summary>
    public class ResourceLoadStatus
    {
        public bool isLoaded;
        public int index = -1;
        public int type = -1;
        public ResourceLoadStatus(int t_index)
        {
            index = t_index;
        }
        public ResourceLoadStatus(int t_index, int t_type)
        {
            index = t_index;
            type = t_type;
        }
        public ResourceLoadStatus(int t_index, bool t_isLoaded)
        {
            index = t_index;
            isLoaded = t_isLoaded;
        }
        public ResourceLoadStatus(int t_index, int t_type, bool t_isLoaded)
        {
            index = t_index;
            type = t_type;
            isLoaded = t_isLoaded;
        }
    }

    private int character_index;
    private bool is_character_loaded;
    
    /// <summary>
    /// Indexed by eEquipType; a value of 0 or less means the slot has no item and is counted as
    /// loaded without a download.
    /// </summary>
    private int[] costume_index_list = new int[(int)Shared.eEquipType.MAX];
    private List<ResourceLoadStatus> clubStatusList = new List<ResourceLoadStatus>();
    private List<ResourceLoadStatus> ballStatusList = new List<ResourceLoadStatus>();
    private bool[] is_costume_loaded = new bool[(int)Shared.eEquipType.MAX];
    /// <summary>
    /// Each of these flags turns true when its part finishes and keeps loadingCount from being
    /// raised twice for that part.
    /// </summary>
    private bool is_costume_modified;
    private bool is_club_modified;
    private bool is_ball_modified;

    private bool bUseLoadAsync = false;
    public int slotNum = -1;

    public UserResourceRequest_AI ()
    {
    }

    public void OnEnter()
    {
        character_index = 0;

        clubStatusList.Clear();
        ballStatusList.Clear();

        // A fixed ball index is always queued in addition to the balls gathered below.
        ballStatusList.Add(new ResourceLoadStatus(30000));
        for(int i = 0; i < (int)Shared.eEquipType.MAX; ++i)
        {
            costume_index_list[i] = 0;
        }

        is_character_loaded = false;
        for(int i = 0; i < (int)Shared.eEquipType.MAX; ++i)
        {
            is_costume_loaded[i] = false;
        }
        // SKIN and BODY have no costume asset; they are applied through SetBody and SetSkinColor,
        // so their slots start as loaded.
        is_costume_loaded[(int)Shared.eEquipType.SKIN ] = true;
        is_costume_loaded[(int)Shared.eEquipType.BODY ] = true;

        Shared.CharacterInstance characterInfo = null;
        for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; i++)
        {
            if (slotNum == CommonDataCenter.m_AIUserInfoList[i].slotNum)
            {
                characterInfo = CommonDataCenter.m_AIUserInfoList[i].character_info;
                break;
            }
        }

        // With no AI user entry for this slot no download is requested and OnEnter returns here.
        if (characterInfo == null)
        {
            return;
        }

        character_index = characterInfo.character.index;


        // Clubs and balls are gathered from every AI user, not only this slot, and users with no
        // club items are skipped, including their balls; every club item is paired with this
        // slot's club skin.
        for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; i++)
        {
            if(CommonDataCenter.m_AIUserInfoList[i].club_item_indics.Count > 0)
            {
                //클럽 세트 정보
                for (int j = 0; j < CommonDataCenter.m_AIUserInfoList[i].club_item_indics.Count; j++)
                {
                    int skin_index = characterInfo.club_skin.index;
                    // A club skin index of 0 or less falls back to 1000.
                    if (skin_index <= 0)
                        skin_index = 1000;

                    int clubItemIndex = CommonDataCenter.m_AIUserInfoList[i].club_item_indics[j];
                    Shared.Global_BaseClubItemInfo info = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(clubItemIndex);

                    if (info != null)
                    {
                        bool isExisting = false;
                        for (int k = 0; k < clubStatusList.Count; k++)
                        {
                            ResourceLoadStatus status = clubStatusList[k];
                            // Clubs are deduplicated by skin and detail kind, so two items of the
                            // same kind with skin 1000 yield one entry.
                            if (status.index == skin_index && status.type == info.club_detail_kind_cd)
                            {
                                isExisting = true;
                                break;
                            }
                        }
                        if (isExisting == false)
                        {
                            ResourceLoadStatus newStatus = new ResourceLoadStatus(skin_index, info.club_detail_kind_cd);
                            clubStatusList.Add(newStatus);
                        }
                    }
                }


                //볼 정보
                for (int j = 0; j < CommonDataCenter.m_AIUserInfoList[i].ball_item_indics.Count; j++)
                {
                    int ballItemIndex = CommonDataCenter.m_AIUserInfoList[i].ball_item_indics[j];
                    ResourceLoadStatus ballStatus = new ResourceLoadStatus(ballItemIndex);
                    bool isBallExisting = false;
                    // Balls are deduplicated by index, so a ball used by several users is queued
                    // once.
                    for (int k = 0; k < ballStatusList.Count; k++)
                    {
                        ResourceLoadStatus listedStatus = ballStatusList[k];
                        if (ballStatus.index == listedStatus.index)
                        {
                            isBallExisting = true;
                            break;
                        }
                    }
                    if (isBallExisting == false)
                    {

                        ResourceLoadStatus newBallStatus = new ResourceLoadStatus(ballItemIndex);
                        ballStatusList.Add(newBallStatus);
                    }
                }


            }
            else
            {
                // Slot 유저는 패스
            }
        }


        //------------------------------------------------------------------------------------------------------------

        if (characterInfo.cloth_up.validate())
        {
            Shared.eEquipType costumeType = Shared.IndexSystem.GetCostumeType(characterInfo.cloth_up.index);
            // An unknown costume type ends OnEnter here, before any character, costume, club or
            // ball request is issued.
            if (costumeType == Shared.eEquipType.MAX)
            {
                return;
            }

            // A full CLOTH piece goes into the CLOTH slot, which later suppresses default
            // CLOTH_UP and CLOTH_DOWN.
            if (costumeType == Shared.eEquipType.CLOTH)
            {
                costume_index_list[(int)Shared.eEquipType.CLOTH] = characterInfo.cloth_up.index;
            }
            else
            {
                costume_index_list[(int)Shared.eEquipType.CLOTH_UP] = characterInfo.cloth_up.index;
            }
        }
        costume_index_list[(int)Shared.eEquipType.CLOTH_DOWN] = characterInfo.cloth_down.index;
        costume_index_list[(int)Shared.eEquipType.FOOT] = characterInfo.foot.index;
        costume_index_list[(int)Shared.eEquipType.HEAD] = characterInfo.head.index;
        costume_index_list[(int)Shared.eEquipType.HAND] = characterInfo.hand.index;
        costume_index_list[(int)Shared.eEquipType.FACE] = characterInfo.face.index;
        costume_index_list[(int)Shared.eEquipType.SKIN] = characterInfo.skin.index;
        costume_index_list[(int)Shared.eEquipType.BODY] = characterInfo.body.index;

        // CharacterDownloaded stores the response under this index, which is how
        // CharacterLoadUpdate later finds it through character_index.
        ResourceManager.RequestResource_Character(character_index, CharacterDownloaded, 1);

        // Lookups below use equip_table[type], which throws KeyNotFoundException if the default
        // table lacks an entry for an empty slot type.
        Dictionary<Shared.eEquipType, Shared.CharacterDefaultEquipItem> equip_table = Shared.ThreadSafeSingleton<Shared.CharacterDefaultEquipItemTable>.Instance.GetEquipTable(character_index);
        for (int i = 0; i < (int)Shared.eEquipType.MAX; ++i)
        {
            // Empty slots of the six listed types get the character's default item; empty CLOTH,
            // SKIN and BODY slots stay at 0 and are later marked loaded.
            if (costume_index_list[i] <= 0)
            {
                Shared.eEquipType type = (Shared.eEquipType)i;
                switch (type)
                {
                    case Shared.eEquipType.CLOTH_UP:
                    case Shared.eEquipType.CLOTH_DOWN:
                    case Shared.eEquipType.HAND:
                    case Shared.eEquipType.FOOT:
                    case Shared.eEquipType.HEAD:
                    case Shared.eEquipType.FACE:
                        {
                            if ((type == Shared.eEquipType.CLOTH_UP || type == Shared.eEquipType.CLOTH_DOWN)
                            && (costume_index_list[(int)Shared.eEquipType.CLOTH] > 0))
                            {
                                // Skipping leaves the slot at 0, so CostumeLoadUpdate counts it as
                                // loaded without an asset.
                                continue;
                            }
                            costume_index_list[i] = equip_table[type].itemIndex;
                            // HEAD and FACE defaults come from the beauty resources, the other
                            // defaults from the clothes resources.
                            if (type == Shared.eEquipType.HEAD)
                            {
                                ResourceManager.RequestResource_Beauty(costume_index_list[i], CostumeDownloaded, 1);
                            }
                            else if (type == Shared.eEquipType.FACE)
                            {
                                ResourceManager.RequestResource_Beauty(costume_index_list[i], CostumeDownloaded, 1);
                            }
                            else
                            {
                                ResourceManager.RequestResource_Clothes(costume_index_list[i], CostumeDownloaded, 1);
                            }
                        }
                        break;
                }
            }
            else if(Shared.IndexSystem.GetType( costume_index_list[i]) == Shared.IndexSystem.eIndexType.CLUBSET)
            {
                // Filled slots whose index type is CLUBSET are fetched as beauty items unless
                // their beauty type is SKIN or BODY; all other filled slots go through the clothes
                // request.
                if(Shared.IndexSystem.GetBeautyType(costume_index_list[i]) == Shared.eEquipType.SKIN || Shared.IndexSystem.GetBeautyType(costume_index_list[i]) == Shared.eEquipType.BODY)
                { 
                    // skin, body는 리소스 없는거라서 그냥 패스
                    continue;
                }
                else
                {
                    ResourceManager.RequestResource_Beauty(costume_index_list[i], CostumeDownloaded, 1);
                }
            }
            else
            {
                ResourceManager.RequestResource_Clothes(costume_index_list[i], CostumeDownloaded, 1);
            }
        }
        
        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];
            int index = status.index;
            Shared.eClubDetailType detail_type = (Shared.eClubDetailType)status.type;
            // Only positive club indices are requested.
            if (index > 0)
            {
                ResourceManager.RequestResource_Club(index, detail_type, ClubDownloaded, 1);
            }
        }
        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];
            int ball_index = status.index;
            if (ball_index > 0)
            {
                Shared.Global_BallItemInfo ball_info = Shared.Global_BallItemTable.GetItemInfo(ball_index);
                // Only balls found in the ball item table are requested.
                if (ball_info != null)
                {
                    ResourceManager.RequestResource_Ball(ball_index, BallDownloaded, 1);
                }
            }
        }
    }

    /// <summary>
    /// The character part must finish first in practice, since clubs and costumes attach to the
    /// slot's mainChar and return early until it exists.
    /// </summary>
    public void OnUpdate()
    {
        CharacterLoadUpdate();
        BallLoadUpdate();
        CostumeLoadUpdate();
        ClubLoadUpdate();
    }


    
    void BallDownloaded(ResourceResponse response)
    {
        // Several slots may request the same ball; only the first response creates a loading
        // request and counts toward BallLoadingRequest.itemCount.
        if (GameManager_ResourceLoader_AI.m_dic_ball.ContainsKey(response.index) == false)
        {
            GameManager_ResourceLoader_AI.m_dic_ball.Add(response.index, new BallLoadingRequest(Ball_Loader.LoadBallRequest_Compressed(response.data), bUseLoadAsync));
            BallLoadingRequest.itemCount++;
        }
    }

    void CharacterDownloaded(ResourceResponse response)
    {
        if (GameManager_ResourceLoader_AI.m_dic_character.ContainsKey(response.index) == false)
        {
            GameManager_ResourceLoader_AI.m_dic_character.Add(response.index, new CharacterLoadingRequest_AI(CharacterLoader_AI.LoadCharacterRequest_Compressed(response.data), bUseLoadAsync));
            CharacterLoadingRequest.itemCount++;
        }
    }
    void ClubDownloaded(ResourceResponse response)
    {
        // Club responses are keyed by index and detail kind, the same pair ClubLoadUpdate builds
        // from its status entries.
        KeyValuePair<int, Shared.eClubDetailType> key = new KeyValuePair<int, Shared.eClubDetailType>(response.index, (Shared.eClubDetailType)response.type);
        if (GameManager_ResourceLoader_AI.m_dic_club.ContainsKey(key) == false)
        {
            GameManager_ResourceLoader_AI.m_dic_club.Add(key, new ClubLoadingRequest(ClubLoader.LoadClubRequest_Compressed(response.data), bUseLoadAsync));
            ClubLoadingRequest.itemCount++;
        }
        else
        {
            // 유료 스킨은 GameApp.cs에서 로딩되기 때문에 여기서 중복됨!
        }
    }

    void CostumeDownloaded(ResourceResponse response)
    {
        if (GameManager_ResourceLoader_AI.m_dic_costume.ContainsKey(response.index) == false)
        {
            // Costumes are keyed by item index alone, so slots wearing the same item share one
            // loading request.
            GameManager_ResourceLoader_AI.m_dic_costume.Add(response.index, CostumeLoader.LoadCostumeRequest_Compressed(response.data, bUseLoadAsync));
            CostumeLoadingRequest.itemCount++;
        }
    }

    public void CharacterLoadUpdate()
    {
        if (is_character_loaded == true)
        {
            return;
        }
        // Waits until the character download has arrived and its loading request has produced the
        // character object.
        if (GameManager_ResourceLoader_AI.m_dic_character.ContainsKey(character_index) == false)
        {
            return;
        }

        CharacterLoadingRequest_AI request = GameManager_ResourceLoader_AI.m_dic_character[character_index];

        if (request.character == null)
        {
            return;
        }
        // The instance is taken from the request's prefab with shadow casting and receiving turned
        // off on its skinned mesh.
        Character_AI character = ((GameObject)GameObject.Instantiate(request.character.gameObject)).GetComponent<Character_AI>();

        SkinnedMeshRenderer render = character.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        render.castShadows = false;
        render.receiveShadows = false;

        character.SetMeshRenderer(render);
        character.SetMainChar_AI();

        // The character is stored in the slot's user data with a fresh Dict_Tools, which
        // ClubLoadUpdate fills; when this slot belongs to the local user code it also becomes
        // GameManager_AI.mainChar.
        if (GameManager_AI.GetUserData(slotNum, false) != null)
        {
            
            GameManager_AI.GetUserData(slotNum, false).mainChar = character.MainChar_AI;
            GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools = new Dictionary<Shared.eClubDetailType, GameObject>();
            GameManager_AI.GetUserData(slotNum, false).character = character;

            for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; i++)
            {
                if ((CommonDataCenter.m_AIUserInfoList[i].slotNum == slotNum) 
                    && (CommonDataCenter.m_AIUserInfoList[i].userCode == PacketManager.Instance.userCode.Get()))
                {
                    GameManager_AI.mainChar = GameManager_AI.GetUserData(slotNum, false).mainChar;
                    break;
                }
            }
        }

        // 필요없는 정보
        character.in_lobby = false;

        // Body and skin are set directly on the instance since they have no costume asset.
        if (costume_index_list[(int)Shared.eEquipType.BODY] != 0)
        {
            character.SetBody(character_index, costume_index_list[(int)Shared.eEquipType.BODY]);
        }

        if (costume_index_list[(int)Shared.eEquipType.SKIN] != 0)
        {
            character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(costume_index_list[(int)Shared.eEquipType.SKIN])));
            character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(costume_index_list[(int)Shared.eEquipType.SKIN]));
        }

        // Set once, so later frames return at the top and loadingCount is raised only once for the
        // character.
        is_character_loaded = true;
        GameManager_ResourceLoader_AI.loadingCount++;
    }
    
    public void BallLoadUpdate()
    {
        if (is_ball_modified == true)
        {
            return;
        }


        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];
            if (ballStatusList[i].isLoaded == true)
            {
                continue;
            }
            if (GameManager_ResourceLoader_AI.m_dic_ball.ContainsKey(status.index) == false)
            {
                continue;
            }
            BallLoadingRequest request = GameManager_ResourceLoader_AI.m_dic_ball[status.index];

            // A request still without its ball object ends this pass, unlike the club loop which
            // moves on; the remaining balls are retried next frame.
            if (request.ballGameObject == null)
            {
                return;
            }
            // BallManager_AI keeps one ball per index across all slots, so a ball already created
            // for another slot is not instantiated again; the status is marked loaded either way.
            if (GameManager_AI.GetUserData(slotNum, false) != null && BallManager_AI.instance.ball_list.ContainsKey(status.index) == false)
            {
                GameObject ball_obj = GameObject.Instantiate(request.ballGameObject) as GameObject;
                // Balls are parented under the scene object named InGameObjects and start
                // inactive.
                ball_obj.transform.parent = GameObject.Find("InGameObjects").transform;
                ball_obj.SetActive(false);

                Ball_AI ball = ball_obj.AddComponent<Ball_AI>();

                BallManager_AI.instance.ball_list.Add(status.index ,ball);
            }

            status.isLoaded = true;
        }



        // The ball part finishes only when every queued ball is loaded, including the fixed one
        // added in OnEnter.
        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];
            if (status.isLoaded == false)
            {
                return;
            }
        }
        is_ball_modified = true;
        GameManager_ResourceLoader_AI.loadingCount++;
    }

    public void ClubLoadUpdate()
    {
        if (is_club_modified == true)
        {
            return;
        }

        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];
            // The key is the same index and detail-kind pair that ClubDownloaded uses.
            KeyValuePair<int, Shared.eClubDetailType> key = new KeyValuePair<int, Shared.eClubDetailType>(status.index, (Shared.eClubDetailType)status.type);
            if (clubStatusList[i].isLoaded == true)
            {
                continue;
            }
            if (GameManager_ResourceLoader_AI.m_dic_club.ContainsKey(key) == false)
            {
                continue;
            }
            ClubLoadingRequest request = GameManager_ResourceLoader_AI.m_dic_club[key];

            if (request.clubGameObject == null)
            {
                continue;
            }

            Transform[] mainCharTransArr = null;
            // Clubs attach to the character's bones, so the pass stops until CharacterLoadUpdate
            // has set mainChar for this slot.
            if (GameManager_AI.GetUserData(slotNum, false) != null && GameManager_AI.GetUserData(slotNum, false).mainChar !=null)
            {
                mainCharTransArr = GameManager_AI.GetUserData(slotNum, false).mainChar.GetComponentsInChildren<Transform>();
            }
            else
            {
                return;
            }
            // A club with the same object name already in this character's tools is reused for
            // this detail kind instead of being instantiated again.
            if (FindClubObject_ByName(slotNum,request.clubGameObject.name, (Shared.eClubDetailType)status.type))
            {
                status.isLoaded = true;
                continue;
            }

            
            
            GameObject clubObj = GameObject.Instantiate(request.clubGameObject) as GameObject;
            clubObj.SetActive(false);
            // Instantiate appends "(Clone)" to the name; restoring the prefab name lets
            // FindClubObject_ByName match it later.
            clubObj.name = request.clubGameObject.name;
            // The club is parented to the bone named Bone_Putter_L with zero offset, a 180-degree
            // turn about Y and unit scale; if several bones share that name, the last one wins.
            for (int j = 0; j < mainCharTransArr.Length; j++)
            {
                if (mainCharTransArr[j].name == "Bone_Putter_L")
                {
                    clubObj.transform.parent = mainCharTransArr[j];
                    clubObj.transform.localPosition = Vector3.zero;
                    clubObj.transform.localEulerAngles = new Vector3(0, 180, 0);
                    clubObj.transform.localScale = Vector3.one;
                }
            }
            ClubEffect clubEff = clubObj.AddComponent<ClubEffect>();
            Shared.eClubDetailType type = (Shared.eClubDetailType)status.type;

            // If this detail kind already has a tool, the new object is not stored and stays only
            // under the bone.
            if (GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.ContainsKey(type) == false)
            {
                GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.Add(type, clubObj);
            }
            // The club enhancement count drives both the character's clubLevel and the effect
            // activated below.
            GameManager_AI.GetUserData(slotNum, false).mainChar.clubLevel = GameManager_AI.GetUserData(slotNum, false).club_enhance_count;

            if (clubEff != null)
            {
                clubEff.EffectActive(GameManager_AI.GetUserData(slotNum, false).club_enhance_count);
            }

            // For the slot owned by the local user code, the tool stored for this kind is hidden
            // and replaces the entry in GameManager_AI.mainChar's tools through Remove followed by
            // Add.
            for (int k = 0; k < CommonDataCenter.m_AIUserInfoList.Count; k++)
            {
                if ((CommonDataCenter.m_AIUserInfoList[k].slotNum == slotNum) && (CommonDataCenter.m_AIUserInfoList[k].userCode == PacketManager.Instance.userCode.Get()))
                {
                    GameObject changedObj = GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools[type];
                    changedObj.SetActive(false);
                    GameManager_AI.mainChar.Dict_Tools.Remove(type);
                    GameManager_AI.mainChar.Dict_Tools.Add(type, changedObj);
                }
            }

            status.isLoaded = true;
        }


        // The club part finishes only when every queued club is loaded.
        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];
            if (status.isLoaded == false)
            {
                return;
            }
        }
        is_club_modified = true;
        GameManager_ResourceLoader_AI.loadingCount++;
    }
    public void CostumeLoadUpdate()
    {
        if (is_costume_modified == true)
        {
            return;
        }

        // isLoadDone only decides whether the slot loop runs; it is not changed inside the loop,
        // so the loop visits every slot in one pass.
        bool isLoadDone = true;
        for (int i = 0; i < (int)Shared.eEquipType.MAX; ++i)
        {
            isLoadDone = isLoadDone && this.is_costume_loaded[i];
        }
        for (int i = 0; i < (int)Shared.eEquipType.MAX && isLoadDone == false; ++i)
        {
            if (is_costume_loaded[i] == true)
            {
            }
            else if (costume_index_list[i] <= 0)
            {
                // Empty slots need no asset, for example CLOTH_UP when a full CLOTH piece is worn.
                is_costume_loaded[i] = true;
            }
            else
            {
                // The download must exist and its request must report ready; otherwise this slot
                // is retried next frame.
                if (GameManager_ResourceLoader_AI.m_dic_costume.ContainsKey(costume_index_list[i]) == false)
                {
                    continue;
                }
                CostumeLoadingRequest request = GameManager_ResourceLoader_AI.m_dic_costume[costume_index_list[i]];
                if (request.IsReadyToWork() == false)
                {
                    continue;
                }

                Character_AI character = null;
                // Without the slot's mainChar the whole pass stops and resumes next frame.
                if (GameManager_AI.GetUserData(slotNum, false) != null && GameManager_AI.GetUserData(slotNum, false).mainChar != null)
                {
                    character = (GameManager_AI.GetUserData(slotNum, false).mainChar).GetComponent<Character_AI>();

                    for (int k = 0; k < CommonDataCenter.m_AIUserInfoList.Count; k++)
                    {
                        // This compares nicknames, while CharacterLoadUpdate and ClubLoadUpdate
                        // compare user codes to find the local user's slot.
                        if ((CommonDataCenter.m_AIUserInfoList[k].slotNum == slotNum)
                            && (CommonDataCenter.m_AIUserInfoList[k].userNickname == CommonDataCenter.m_userInfo.gameNick))
                        {
                            GameManager_AI.mainChar = GameManager_AI.GetUserData(slotNum, false).mainChar;
                        }

                    }
                }
                else
                {
                    return;
                }

                if (character != null)
                {
                    character.PutOnCostume(costume_index_list[i], request);
                }
                is_costume_loaded[i] = true;
            }
        }



        // check
        for (int i = 0; i < (int)Shared.eEquipType.MAX; ++i)
        {
            if (is_costume_loaded[i] == false)
            {
                return;
            }
        }

        // After the costumes are on, the body is flagged for update and skin colour and factor are
        // applied again; without the slot's character this step is retried next frame.
        if (GameManager_AI.GetUserData(slotNum, false) != null && GameManager_AI.GetUserData(slotNum, false).character != null)
        {
            GameManager_AI.GetUserData(slotNum, false).character.m_bNeedUpdateBody = true;
            if (costume_index_list[(int)Shared.eEquipType.SKIN] != 0)
            {
                GameManager_AI.GetUserData(slotNum, false).character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(costume_index_list[(int)Shared.eEquipType.SKIN])));
                GameManager_AI.GetUserData(slotNum, false).character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(costume_index_list[(int)Shared.eEquipType.SKIN]));
            }
        }
        else
        {
            return;
        }


        is_costume_modified = true;
        GameManager_ResourceLoader_AI.loadingCount++;
    }

    /// <summary>
    /// Searches the tools of GameManager_AI.mainChar when slotNum is negative, or the slot's
    /// mainChar otherwise; on a name match it registers the found object under detailType if that
    /// kind is free and returns true, and it returns false when there are no tools yet or nothing
    /// matches.
    /// </summary>
    private bool FindClubObject_ByName(int slotNum ,string name, Shared.eClubDetailType detailType)
    {
        if (slotNum < 0)
        {
            if ((GameManager_AI.mainChar != null) && (GameManager_AI.mainChar.Dict_Tools.Count > 0))
            {
                foreach (var go in GameManager_AI.mainChar.Dict_Tools.Values)
                {
                    if (go.name.Equals(name))
                    {
                        if (GameManager_AI.mainChar.Dict_Tools.ContainsKey(detailType) == false)
                        {
                            GameManager_AI.mainChar.Dict_Tools.Add(detailType, go);
                        }
                        return true;
                    }
                }
            }
        }
        else
        {
            if ((GameManager_AI.GetUserData(slotNum, false) != null) && (GameManager_AI.GetUserData(slotNum, false).mainChar != null) && (GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.Count > 0))
            {
                foreach (var go in GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.Values)
                {
                    if (go.name.Equals(name))
                    {
                        if (GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.ContainsKey(detailType) == false)
                        {
                            GameManager_AI.GetUserData(slotNum, false).mainChar.Dict_Tools.Add(detailType, go);
                        }
                        return true;
                    }
                }
            }
        }
        
        return false;
    }
}
