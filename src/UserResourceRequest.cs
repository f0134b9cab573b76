/*
 * Loads and assembles one player's in-game character from downloaded resources. OnEnter picks the
 * character, costume, club and ball indices for the local player (slotNum below zero) or for a PVP
 * slot, fills empty wearable slots with defaults, and requests downloads. Download callbacks put
 * loading requests into dictionaries shared through GameManager_ResourceLoader. OnUpdate, called
 * every frame after OnEnter, polls those dictionaries to build the character, register balls,
 * attach clubs and put on costumes. Each of those four parts raises
 * GameManager_ResourceLoader.loadingCount once when it finishes, so one finished request adds 4. A
 * GameManager part also declares callback delegates and two private stage enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    public delegate void OnEnterFunc();
    public delegate void OnExitFunc();
    public delegate void OnUpdateFunc();
    public delegate void PacketProcessFunc(String message);

    private enum ePVPShotProduction
    {
        SHOT_INIT,
        SHOT_IDLE,
        SHOT_PLAYING,
        SHOT_END_CAMERA,
        SHOT_RESULT,
        SHOT_CEREMONY,
        NEXT,
        ONE_PASS_END,
        PRODUCTION_END,
        MAX,
        NONE,       // 연출이 없는 상태 (사이 단계로 본다)
    };

    private enum eStageMissionClear
    {
        Failed,
        Success_Clear,
        Success_Clear1,
        Success_Clear2,
        Success_All,
        NONE,       // 아직 판정 전
    };
}

public class UserResourceRequest
{
    /// <summary>
    /// Per-resource progress entry. index is the item index and type is the eClubDetailType value
    /// for clubs, otherwise -1. isLoaded turns true once the update loop has placed or registered
    /// the item.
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
    /// One flag per eEquipType value, used as an array index. A slot is done once its costume is on
    /// the character or it has nothing to load.
    /// </summary>
    private bool[] is_costume_loaded = new bool[15];
    /// <summary>
    /// The is_*_modified flags mark that a part has finished and already raised loadingCount, so
    /// each part raises it only once.
    /// </summary>
    private bool is_costume_modified;
    private bool is_club_modified;
    private bool is_ball_modified;
    /// <summary>
    /// Item index per eEquipType slot; zero or less means nothing to put on that slot.
    /// </summary>
    private int[] costume_index_list = new int[15];
    /// <summary>
    /// Club entries are told apart by skin index plus detail type, ball entries by index alone.
    /// </summary>
    private List<ResourceLoadStatus> clubStatusList = new List<ResourceLoadStatus>();
    private List<ResourceLoadStatus> ballStatusList = new List<ResourceLoadStatus>();

    /// <summary>
    /// Passed to every loading request built in the download callbacks.
    /// </summary>
    private bool bUseLoadAsync;

    /// <summary>
    /// Below zero selects the local single-player path. Otherwise it is matched against slotNum in
    /// m_PVPUserInfoUI_ItemList to find the player.
    /// </summary>
    public int slotNum = -1;

    public UserResourceRequest()
    {
    }

    /// <summary>
    /// Resets state and gathers everything to load; it must run before OnUpdate starts polling.
    /// </summary>
    public void OnEnter()
    {
        character_index = 0;
        clubStatusList.Clear();
        ballStatusList.Clear();

        // A fixed ball index is always queued first, so the ball list is never empty.
        ballStatusList.Add(new ResourceLoadStatus(30000));

        for (int i = 0; i < 15; ++i)
            costume_index_list[i] = 0;

        is_character_loaded = false;

        for (int i = 0; i < 15; ++i)
            is_costume_loaded[i] = false;

        // disable
        is_costume_loaded[(int)Shared.eEquipType.BODY] = true;
        // Along with BODY above, SKIN counts as done from the start. CharacterLoadUpdate applies
        // both through SetBody and SetSkinColor, not as costume resources.
        is_costume_loaded[(int)Shared.eEquipType.SKIN] = true;

        // Single play
        if (slotNum < 0)
        {
            // 싱글 플레이 시에는 자신의 데이터만 가져오기 때문에 클럽셋이랑 볼은 count = 1 , count = 1
            character_index = GameManager.character_info.character_index;

            // 튜토리얼인 경우 처리 프로세스가 다름
            if (Tutorial_Manager.Instance.is_tutorial == true)
            {
                // In the tutorial, the tutorial processor fills the club list through the ref
                // parameter. No ball beyond the fixed one is added.
                Tutorial_Processor.instance.Process_Resource_ClubSkin(ref clubStatusList);
            }
            else
            {
                // -- 클럽 셋 데이터 수집
                List<long> baseClubsGuid = CommonDataCenter.m_Inventory.GetPlayerBaseClubs();

                // Each base club found in the inventory adds one entry pairing the equipped club
                // skin index with that club's detail kind.
                for (int i = 0; i < baseClubsGuid.Count; i++)
                {
                    long guid = baseClubsGuid[i];

                    var item = CommonDataCenter.m_Inventory.GetBaseClub(guid);

                    if (item != null)
                    {
                        int clubSetIndex = GameManager.character_info.club_skin_instance.item_index;

                        clubStatusList.Add(new ResourceLoadStatus(clubSetIndex, item.info.club_detail_kind_cd));                        
                    }
                }

                // -- 볼 데이터 수집
                var battleBallinstance = CommonDataCenter.m_Inventory.GetBall();

                if (battleBallinstance != null)
                {
                    int ballIndex = battleBallinstance.info.item_index;

                    ballStatusList.Add(new ResourceLoadStatus(ballIndex));
                }

            }

            // -- 캐릭터 복장 데이터 수집(점수에 영향을 줄수 있는 데이터들만 수집)
            for (int i = 0; i < GameManager.character_info.costume_item_list.Count; i++)
            {
                // Zero marks an empty item, and a MAX type means the index is not a costume, so
                // both are skipped. A later item of the same type overwrites an earlier one.
                int item_index = GameManager.character_info.costume_item_list[i].item_index;
                if (item_index == 0)
                    continue;

                Shared.eEquipType equip_type = Shared.IndexSystem.GetCostumeType(item_index);
                if (equip_type == Shared.eEquipType.MAX)
                    continue;

                costume_index_list[(int)equip_type] = item_index;
            }

            Shared.eEquipType t_equipType;

            // -- 캐릭터 미용 부위 데이터 수집(점수에 영향을 줄수 있는 데이터들만 수집)
            for (int i = 0; i < GameManager.character_info.beauty_item_list.Count; i++)
            {
                // Beauty items fill slots the same way and can overwrite a costume of the same
                // type.
                int item_index = GameManager.character_info.beauty_item_list[i].item_index;

                if (item_index == 0)
                    continue;

                t_equipType = Shared.IndexSystem.GetCostumeType(item_index);

                if (t_equipType == Shared.eEquipType.MAX) continue;
                costume_index_list[(int)t_equipType] = item_index;
            }            

            // -- 캐릭터의 스킨 색상도 점수에 영향을 줄수있는 데이터
            costume_index_list[(int)Shared.eEquipType.SKIN] = CommonDataCenter.m_currentCharacterInstance.skin.index;

            // -- 그리고 BODY최종값
            costume_index_list[(int)Shared.eEquipType.BODY] = CommonDataCenter.m_currentCharacterInstance.body.index;
        }
        else // PVP
        {
            // Finds the character of the PVP entry whose slotNum matches. With no match, OnEnter
            // returns before requesting anything.
            CharacterInstance character_info = null;
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                if (slotNum == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum)
                {
                    character_info = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].character_info;
                    break;
                }
            }
            if (character_info == null)
                return;
            character_index = character_info.character.index;

            // -- 클럽 셋 데이터 수집
            // -- 볼 데이터 수집

            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                // Clubs and balls are collected from every PVP entry, not only the matched slot.
                // An entry with no clubs also contributes no balls.
                if (CommonDataCenter.m_PVPUserInfoUI_ItemList[i].club_item_indics.Count > 0)
                {
                    for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList[i].club_item_indics.Count; j++)
                    {
                        // The matched slot's club skin index is used for every club; zero or less
                        // falls back to index 1000.
                        int clubSkinIndex = character_info.club_skin.index;

                        if (clubSkinIndex <= 0)
                        {
                            clubSkinIndex = 1000;
                        }

                        int itemIndex = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].club_item_indics[j];
                        var result = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(itemIndex);

                        if (result != null)
                        {
                            // A pair with the same skin index and detail kind is added only once,
                            // so each pair is requested once even when several players carry it.
                            bool isExist = false;
                            //일단 클럽 셋을 대신해서 베이스 클럽의 두이 때문에 ClubDetailType까지 비교.
                            for (int s = 0; s < clubStatusList.Count; s++)
                            {
                                ResourceLoadStatus status = clubStatusList[s];

                                if (status.index == clubSkinIndex && status.type == result.club_detail_kind_cd)
                                {
                                    isExist = true;
                                    break;
                                }
                            }

                            if (!isExist)
                            {
                                ResourceLoadStatus status = new ResourceLoadStatus(clubSkinIndex, result.club_detail_kind_cd);
                                clubStatusList.Add(status);
                            }
                        }
                    }

                    // Balls from all entries are deduplicated by index before being added.
                    for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList[i].ball_item_indics.Count; j++)
                    {
                        int ballIndex = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].ball_item_indics[j];


                        ResourceLoadStatus ballStatus = new ResourceLoadStatus(ballIndex);

                        bool isExist = false;

                        for (int s = 0; s < ballStatusList.Count; s++)
                        {
                            ResourceLoadStatus listedStatus = ballStatusList[s];
                            if (listedStatus.index == ballIndex)
                            {
                                isExist = true;
                                break;
                            }
                        }

                        if (!isExist)
                        {
                            ResourceLoadStatus status = new ResourceLoadStatus(ballIndex);
                            ballStatusList.Add(status);
                        }
                    }
                }
            }

            // An upper garment whose type is CLOTH goes to the CLOTH slot, anything else to
            // CLOTH_UP. An unknown type ends OnEnter here, with nothing requested.
            if (character_info.cloth_up.validate())
            {
                Shared.eEquipType t_equipType = Shared.IndexSystem.GetCostumeType(character_info.cloth_up.index);
                if (t_equipType == Shared.eEquipType.MAX) return;

                if (t_equipType == eEquipType.CLOTH) costume_index_list[(int)eEquipType.CLOTH] = character_info.cloth_up.index;
                else costume_index_list[(int)eEquipType.CLOTH_UP] = character_info.cloth_up.index;
            }
            // The remaining slots are copied as given; values of zero or less are filled from the
            // defaults below.
            costume_index_list[(int)eEquipType.CLOTH_DOWN] = character_info.cloth_down.index;
            costume_index_list[(int)eEquipType.FOOT] = character_info.foot.index;
            costume_index_list[(int)eEquipType.HEAD] = character_info.head.index;
            costume_index_list[(int)eEquipType.HAND] = character_info.hand.index;
            costume_index_list[(int)eEquipType.FACE] = character_info.face.index;

            costume_index_list[(int)eEquipType.SKIN] = character_info.skin.index;
            costume_index_list[(int)eEquipType.BODY] = character_info.body.index;
        }

        // Request
        ResourceManager.RequestResource_Character(character_index, CharacterDownloaded, 1);

        // 기본 의상 가져오기
        var currupt_defaultTable = Shared.ThreadSafeSingleton<Shared.CharacterDefaultEquipItemTable>.Instance;
        // Default equipment for this character, used for empty wearable slots.
        var defaultEquipTable = currupt_defaultTable.GetEquipTable(character_index);

        for (int i = 0; i < 15; i++)
        {
            // Example: if CLOTH holds a positive index and CLOTH_UP is 0, CLOTH_UP stays 0 and
            // later counts as done with nothing to load. A HEAD slot at 0 takes the table's
            // default HEAD item.
            if (costume_index_list[i] <= 0)
            {
                eEquipType currEqType = (eEquipType)i;

                switch (currEqType)
                {
                    // 상의/손/하의/발/모자/얼굴            
                    case eEquipType.CLOTH_UP:
                    case eEquipType.CLOTH_DOWN:
                    case eEquipType.HAND:
                    case eEquipType.FOOT:
                    case eEquipType.HEAD:
                    case eEquipType.FACE:
                        if ((currEqType == eEquipType.CLOTH_UP || currEqType == eEquipType.CLOTH_DOWN) && costume_index_list[(int)eEquipType.CLOTH] > 0) break;
                        costume_index_list[i] = defaultEquipTable[currEqType].itemIndex;
                        break;
                }
            }

            int costumeIndex = costume_index_list[i];

            // The index type chooses the request. CLUBSET-typed indices go through GetBeautyType
            // and are requested as beauty items, and EQUIP-typed ones are requested as clothes.
            // Other types are not requested here.
            Shared.IndexSystem.eIndexType t_indexType = Shared.IndexSystem.GetType(costumeIndex);

            if (t_indexType == 
                Shared.IndexSystem.eIndexType.CLUBSET)
            {
                Shared.eEquipType t_equipType = Shared.IndexSystem.GetBeautyType(costumeIndex);
                // SKIN and BODY are skipped because they are already marked done and are applied
                // in CharacterLoadUpdate.
                if (t_equipType == Shared.eEquipType.SKIN || t_equipType == Shared.eEquipType.BODY) continue;
                ResourceManager.RequestResource_Beauty(costumeIndex, CostumeDownloaded, 1);
            }
            else if (t_indexType == Shared.IndexSystem.eIndexType.EQUIP)
            {
                Shared.eEquipType t_equipType = Shared.IndexSystem.GetCostumeType(costumeIndex);
                // When the CLOTH slot holds an item, the garment is not requested and its slot is
                // zeroed, so CostumeLoadUpdate treats it as empty and done.
                if (t_equipType == Shared.eEquipType.CLOTH_DOWN)
                {
                    if (costume_index_list[(int)eEquipType.CLOTH] <= 0)
                    {
                        ResourceManager.RequestResource_Clothes(costumeIndex, CostumeDownloaded, 1);
                    }
                    else
                    {
                        costume_index_list[i] = 0;
                    }
                }
                if (t_equipType == Shared.eEquipType.CLOTH_UP)
                {
                    if (costume_index_list[(int)eEquipType.CLOTH] <= 0)
                    {
                        ResourceManager.RequestResource_Clothes(costumeIndex, CostumeDownloaded, 1);
                    }
                    else
                    {
                        costume_index_list[i] = 0;                        
                    }
                }
                else
                {
                    ResourceManager.RequestResource_Clothes(costumeIndex, CostumeDownloaded, 1);
                }
            }
        }

        // Only positive club indices are requested. ClubDownloaded keys each result by the
        // response's index and type.
        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];

            int clubIndex = status.index;
            var clubType = (eClubDetailType)status.type;
            if (clubIndex > 0)
            {
                ResourceManager.RequestResource_Club(clubIndex, clubType, ClubDownloaded, 1);
            }
        }

        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];

            int ballIndex = status.index;


            if (ballIndex > 0)
            {
                // A ball is requested only when Global_BallItemTable knows its index.
                var globalItemRes = Global_BallItemTable.GetItemInfo(ballIndex);

                if (globalItemRes != null)
                {
                    ResourceManager.RequestResource_Ball(ballIndex, BallDownloaded, 1);
                }
            }
        }        
    }

    /// <summary>
    /// Polled every frame. During a forced move to login nothing advances, and each part below
    /// returns at once after it has finished.
    /// </summary>
    public void OnUpdate()
    {
        if (SceneChanger.instance.m_bCoercionLoginMove || PopupManager.IsForceLoginMove())
            return;

        CharacterLoadUpdate();
        BallLoadUpdate();
        CostumeLoadUpdate();
        ClubLoadUpdate();
    }

    /// <summary>
    /// The download dictionaries are shared by every request, so an item that several players use
    /// is added and counted once; the first download wins.
    /// </summary>
    void BallDownloaded(ResourceResponse response)
    {
        if (!GameManager_ResourceLoader.m_dic_ball.ContainsKey(response.index))
        {
            // The downloaded data becomes a loading request here; BallLoadUpdate waits until its
            // ball object is set.
            GameManager_ResourceLoader.m_dic_ball.Add(response.index, new BallLoadingRequest(Ball_Loader.LoadBallRequest_Compressed(response.data), bUseLoadAsync));
            BallLoadingRequest.itemCount++;
        }
    }

    void CharacterDownloaded(ResourceResponse response)
    {
        if (!GameManager_ResourceLoader.m_dic_character.ContainsKey(response.index))
        {
            GameManager_ResourceLoader.m_dic_character.Add(response.index, new CharacterLoadingRequest(CharacterLoader.LoadCharacterRequest_Compressed(response.data), bUseLoadAsync));
            CharacterLoadingRequest.itemCount++;
        }
    }

    void ClubDownloaded(ResourceResponse response)
    {
        // The key matches the one ClubLoadUpdate builds from its status entries: index plus detail
        // type.
        KeyValuePair<int, eClubDetailType> clubKey = new KeyValuePair<int, eClubDetailType>(response.index, (eClubDetailType)response.type);

        if (!GameManager_ResourceLoader.m_dic_club.ContainsKey(clubKey))
        {
            GameManager_ResourceLoader.m_dic_club.Add(clubKey, new ClubLoadingRequest(ClubLoader.LoadClubRequest_Compressed(response.data), bUseLoadAsync));
            ClubLoadingRequest.itemCount++;
        }
    }

    void CostumeDownloaded(ResourceResponse response)
    {
        if (!GameManager_ResourceLoader.m_dic_costume.ContainsKey(response.index))
        {
            // CostumeLoader returns the loading request itself, which is stored under the costume
            // index.
            GameManager_ResourceLoader.m_dic_costume.Add(response.index, CostumeLoader.LoadCostumeRequest_Compressed(response.data, bUseLoadAsync));
            CostumeLoadingRequest.itemCount++;
        }
    }

    /// <summary>
    /// Waits until the character's loading request exists and has its character object, then builds
    /// the character once.
    /// </summary>
    public void CharacterLoadUpdate()
    {
        if (is_character_loaded)
        {
            return;
        }
        if (!GameManager_ResourceLoader.m_dic_character.ContainsKey(character_index))
        {
            return;
        }
        CharacterLoadingRequest loadedChar = GameManager_ResourceLoader.m_dic_character[character_index];
        if (loadedChar.character == null)
        {
            return;
        }
        // A fresh instance is made for this request. Shadows are turned off on the first
        // SkinnedMeshRenderer found, which is also handed to the character.
        Character character = (UnityEngine.GameObject.Instantiate(loadedChar.character.gameObject) as GameObject).GetComponent<Character>();
        SkinnedMeshRenderer body_meshRenderer = character.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();

        body_meshRenderer.castShadows = false;
        body_meshRenderer.receiveShadows = false;

        character.SetMeshRenderer(body_meshRenderer);
        character.SetMainChar();

        // Outside PVP and vs mode, the instance becomes the global main character. Otherwise it
        // goes to this slot's user data, and it also becomes GameManager.mainChar when the slot's
        // userCode is the local user's. Dict_Tools starts empty so ClubLoadUpdate can fill it.
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
        {
            GameManager.mainChar = character.MainChar;
            GameManager.mainChar.Dict_Tools = new Dictionary<eClubDetailType, GameObject>();

            GameManager.character = character;
        }
        else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
        {
            if (GameManager.GetUserData(slotNum, false) != null)
            {
                GameManager.GetUserData(slotNum, false).mainChar = character.MainChar;
                GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools = new Dictionary<eClubDetailType, GameObject>();
                GameManager.GetUserData(slotNum, false).character = character;

                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
                {
                    if (slotNum == CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum &&
                        CommonDataCenter.m_PVPUserInfoUI_ItemList[i].userCode == PacketManager.Instance.userCode.Get())
                    {
                        GameManager.mainChar = GameManager.GetUserData(slotNum, false).mainChar;
                        break;
                    }
                }
            }
        }

        // Body and skin come from costume_index_list rather than from costume loading; a zero
        // index skips each of them.
        character.in_lobby = false;
        if (costume_index_list[(int)eEquipType.BODY] != 0)
        {
            character.SetBody(character_index, costume_index_list[(int)eEquipType.BODY]);
        }
		if (costume_index_list[(int)eEquipType.SKIN] != 0)
        {
            var t_data = Global_BeautyItemTable.GetSkinColor(costume_index_list[(int)eEquipType.SKIN]);
            character.SetSkinColor(TypeCast.Cast(t_data));
            character.SetFactor(Global_BeautyItemTable.GetSkinFactor(costume_index_list[(int)eEquipType.SKIN]));
        }
        // Marks the part done and raises loadingCount; later calls return at the first check.
        is_character_loaded = true;
        GameManager_ResourceLoader.loadingCount++;
    }

    public void BallLoadUpdate()
    {
        if (is_ball_modified)
        {
            return;
        }

        // Each ball is instantiated once into BallManager.ball_list by index, parented under
        // InGameObjects and left inactive. A ball that another slot already registered is not
        // copied again.
        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];

            if (ballStatusList[i].isLoaded)
            {
                continue;
            }

            if (!GameManager_ResourceLoader.m_dic_ball.ContainsKey(status.index))
            {
                continue;
            }

            BallLoadingRequest ballLoadingRequest = GameManager_ResourceLoader.m_dic_ball[status.index];

            // A request whose ball object is not ready stops this pass, including the remaining
            // balls, until a later frame.
            if (ballLoadingRequest.ballGameObject == null)
            {
                return;
            }

            if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            {
                if (!BallManager.instance.ball_list.ContainsKey(status.index))
                {
                    GameObject ball = (GameObject.Instantiate(ballLoadingRequest.ballGameObject) as GameObject);
                    ball.transform.parent = GameObject.Find("InGameObjects").transform;
                    ball.SetActive(false);

                    Ball ballComp = ball.AddComponent<Ball>();

                    BallManager.instance.ball_list.Add(status.index, ballComp);
                }
            }
            else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
            {
                // In PVP or vs mode the ball is created only when this slot's user data exists. In
                // every branch the entry is marked loaded below.
                if (GameManager.GetUserData(slotNum, false) != null && !BallManager.instance.ball_list.ContainsKey(status.index))
                {
                    GameObject ball = (GameObject.Instantiate(ballLoadingRequest.ballGameObject) as GameObject);
                    ball.transform.parent = GameObject.Find("InGameObjects").transform;
                    ball.SetActive(false);

                    Ball ballComp = ball.AddComponent<Ball>();

                    BallManager.instance.ball_list.Add(status.index, ballComp);
                }
            }
            
            status.isLoaded = true;
        }

        // The part completes only when every entry is loaded.
        for (int i = 0; i < ballStatusList.Count; i++)
        {
            ResourceLoadStatus status = ballStatusList[i];
            if (!status.isLoaded)
            {
                return;
            }
        }

        is_ball_modified = true;
        GameManager_ResourceLoader.loadingCount++;
    }
    
    public void ClubLoadUpdate()
    {
        if (is_club_modified)
        {
            return;
        }

        // Stays zero, so single-play clubs get level 0; PVP uses the slot's club_enhance_count
        // instead.
        byte clubLevel = 0;

        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];

            var ClubKey = new KeyValuePair<int, eClubDetailType>(status.index, (eClubDetailType)status.type);

            if (clubStatusList[i].isLoaded)
            {
                continue;
            }
            
            // Entries not yet downloaded, or whose club object is not ready, are retried on later
            // frames.
            if (!GameManager_ResourceLoader.m_dic_club.ContainsKey(ClubKey))
            {
                continue;
            }
            ClubLoadingRequest loadedClub = GameManager_ResourceLoader.m_dic_club[ClubKey];

            if (loadedClub.clubGameObject == null)
            {
                continue;
            }

            Transform[] mainCharTransArr = null;
            // Clubs hang on the owner's bones, so the whole pass stops until the owning main
            // character exists.
            if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            {
                if (GameManager.mainChar != null)
                {
                    mainCharTransArr = GameManager.mainChar.GetComponentsInChildren<Transform>();
                }                    
                else
                {
                    return;
                }
            }
            else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
            {
                if (GameManager.GetUserData(slotNum, false) != null &&
                    GameManager.GetUserData(slotNum, false).mainChar != null)
                {
                    mainCharTransArr = GameManager.GetUserData(slotNum, false).mainChar.GetComponentsInChildren<Transform>();
                }                    
                else
                {
                    return;
                }
            }
            // A club with the same object name already in Dict_Tools is reused for this detail
            // type instead of being instantiated again.
            if (FindClubObject_ByName(slotNum, loadedClub.clubGameObject.name, (eClubDetailType)status.type))
            {
                status.isLoaded = true;
                continue;
            }
            GameObject club = (GameObject.Instantiate(loadedClub.clubGameObject) as GameObject);
            club.SetActive(false);
            // Restoring the prefab name, since Unity adds a Clone suffix on Instantiate, lets
            // FindClubObject_ByName match it later.
            club.name = loadedClub.clubGameObject.name;
            // The club is parented to the transform named Bone_Putter_L with zero offset, a
            // 180-degree turn about Y and unit scale.
            for (int j = 0; j < mainCharTransArr.Length; j++)
            {
                if (mainCharTransArr[j].name == "Bone_Putter_L")
                {
                    club.transform.parent = mainCharTransArr[j];
                    club.transform.localPosition = Vector3.zero;
                    club.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    club.transform.localScale = Vector3.one;
                }
            }
            // 클럽의 이펙트를 위해 클럽에 스크립트 삽입
            ClubEffect clubEff = club.AddComponent<ClubEffect>();
            eClubDetailType detailType = (eClubDetailType)status.type;

            // In single play the first club stored for a detail type is kept, and the level is set
            // to the zero above.
            if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            {
                if (!GameManager.mainChar.Dict_Tools.ContainsKey(detailType))
                {
                    GameManager.mainChar.Dict_Tools.Add(detailType, club);
                }

                GameManager.mainChar.clubLevel = clubLevel;
            }
            else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
            {
                if (!GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.ContainsKey(detailType))
                {
                    GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.Add(detailType, club);
                }

                // The PVP club level and effect both come from the slot's club_enhance_count, cast
                // to byte.
                GameManager.GetUserData(slotNum, false).mainChar.clubLevel = (byte)GameManager.GetUserData(slotNum, false).club_enhance_count;

                if(clubEff != null)
                    clubEff.EffectActive((byte)GameManager.GetUserData(slotNum, false).club_enhance_count);

                // When the slot belongs to the local user, the club is hidden and replaces any
                // entry for its type in GameManager.mainChar.Dict_Tools. Remove followed by Add
                // overwrites without a duplicate-key error.
                for (int k = 0; k < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; k++)
                {
                    if (CommonDataCenter.m_PVPUserInfoUI_ItemList[k].slotNum == slotNum &&
                    CommonDataCenter.m_PVPUserInfoUI_ItemList[k].userCode == PacketManager.Instance.userCode.Get())
                    {
                        var clubObject = GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools[detailType];
                        clubObject.SetActive(false);
                        
                        GameManager.mainChar.Dict_Tools.Remove(detailType);
                        GameManager.mainChar.Dict_Tools.Add(detailType, clubObject);
                    }
                }
            }

            status.isLoaded = true;
        }

        // Finishes only once every club entry is loaded.
        for (int i = 0; i < clubStatusList.Count; i++)
        {
            ResourceLoadStatus status = clubStatusList[i];
            if (!status.isLoaded)
            { 
                    return;
            }
        }

        is_club_modified = true;
        GameManager_ResourceLoader.loadingCount++;
    }

    public void CostumeLoadUpdate()
    {
        if (is_costume_modified)
        {
            return;
        }

        // AND of all slot flags; when every slot is already done, the loop below is skipped.
        bool iscostume_total_check = true;

        for (int i = 0; i < is_costume_loaded.Length; i++)
        {                                          
            iscostume_total_check &= is_costume_loaded[i];
        }

        for (int i = 0; i < 15 && !iscostume_total_check; ++i)
        {
            if (is_costume_loaded[i])
                continue;

            // Empty slots count as done with nothing to load.
            if (costume_index_list[i] <= 0)
            {
                is_costume_loaded[i] = true;
                continue;
            }
            // Load complete check to download resource from server
            if (!GameManager_ResourceLoader.m_dic_costume.ContainsKey(costume_index_list[i]))
                continue;

            // Waits until the costume request exists and reports that it is ready to work.
            CostumeLoadingRequest costume_Req = GameManager_ResourceLoader.m_dic_costume[costume_index_list[i]];
            if (!costume_Req.IsReadyToWork())
            {
                continue;
            }

            Character character = null;

            // The costume goes on the owning character, which must exist first. In PVP, the slot
            // whose nickname matches the local user's also becomes GameManager.mainChar.
            if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            {
                if (GameManager.mainChar != null)
                {
                    character = GameManager.mainChar.GetComponent<Character>();
                }
                else
                {
                    return;
                }
            }
            else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
            {
                if (GameManager.GetUserData(slotNum, false) != null && GameManager.GetUserData(slotNum, false).mainChar != null)
                {
                    character = GameManager.GetUserData(slotNum, false).mainChar.GetComponent<Character>();
                    for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
                    {
                        if (CommonDataCenter.m_PVPUserInfoUI_ItemList[j].slotNum == slotNum && CommonDataCenter.m_PVPUserInfoUI_ItemList[j].userNickname == CommonDataCenter.m_userInfo.gameNick)
                        {
                            GameManager.mainChar = GameManager.GetUserData(slotNum, false).mainChar;
                        }
                    }
                }
                else
                {
                    return;
                }
            }            

            // The slot is marked done even when no Character component was found; in that case no
            // costume is put on.
            if(character!=null)
                character.PutOnCostume(costume_index_list[i], costume_Req);
            is_costume_loaded[i] = true;
        }

        // All 15 slots must be done before the part can finish.
        for (int i = 0; i < 15; ++i)
        {
            if (!is_costume_loaded[i])
            {
                return;
            }
        }

        // Finishing flags the body for an update and applies the skin color and factor again. If
        // the character is missing, the method returns without setting is_costume_modified and
        // retries on the next frame.
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
        {
            if (GameManager.character != null)
            {
                GameManager.character.m_bNeedUpdateBody = true;
                
				if (costume_index_list[(int)eEquipType.SKIN] != 0)
                {
                    var t_data = Global_BeautyItemTable.GetSkinColor(costume_index_list[(int)eEquipType.SKIN]);
                    
                    GameManager.character.SetSkinColor(TypeCast.Cast(t_data));
                    GameManager.character.SetFactor(Global_BeautyItemTable.GetSkinFactor(costume_index_list[(int)eEquipType.SKIN]));
                }
            }
            else
            {
                return;
            }
        }
        else if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
        {            
            if (GameManager.GetUserData(slotNum, false) != null && GameManager.GetUserData(slotNum, false).character != null)
            {
                GameManager.GetUserData(slotNum, false).character.m_bNeedUpdateBody = true;
                
				if (costume_index_list[(int)eEquipType.SKIN] != 0)
                {
                    var t_data = Global_BeautyItemTable.GetSkinColor(costume_index_list[(int)eEquipType.SKIN]);
                    
                    GameManager.GetUserData(slotNum, false).character.SetSkinColor(TypeCast.Cast(t_data));
                    GameManager.GetUserData(slotNum, false).character.SetFactor(Global_BeautyItemTable.GetSkinFactor(costume_index_list[(int)eEquipType.SKIN]));
                }
            }
            else
            {
                return;
            }
        }
        is_costume_modified = true;
        GameManager_ResourceLoader.loadingCount++;
    }

    /// <summary>
    /// Searches this slot's Dict_Tools, or GameManager.mainChar's when slotNum is below zero, for a
    /// club object with the given name. On a match it registers that object under detailType if
    /// that type is still free, and returns true. It returns false when there is no owner, the
    /// dictionary is empty, or no name matches.
    /// </summary>
    bool FindClubObject_ByName(int slotNum, string name, eClubDetailType detailType)
    {
        if (slotNum < 0)
        {
            if (GameManager.mainChar != null &&
                GameManager.mainChar.Dict_Tools.Count > 0)
            {
                foreach (GameObject go in GameManager.mainChar.Dict_Tools.Values)
                {
                    if (go.name.Equals(name))
                    {
                        if (!GameManager.mainChar.Dict_Tools.ContainsKey(detailType))
                        {
                            GameManager.mainChar.Dict_Tools.Add(detailType, go);
                        }
                        return true;
                    }
                }
            }
        }
        else
        {
            if (GameManager.GetUserData(slotNum, false) != null &&
                GameManager.GetUserData(slotNum, false).mainChar != null &&
                GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.Count > 0)
            {

                foreach (GameObject go in GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.Values)
                {
                    if (go.name.Equals(name))
                    {
                        if (!GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.ContainsKey(detailType))
                        {
                            GameManager.GetUserData(slotNum, false).mainChar.Dict_Tools.Add(detailType, go);
                        }
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
