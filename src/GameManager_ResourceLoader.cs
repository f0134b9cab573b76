/*
 * Loads everything a round needs before play: the ground, the sound bundle, and each player's
 * character, ball, costume and club resources, while driving the loading panel's percentage.
 * OnEnter resets the shared static counters, progress values and request dictionaries, requests
 * the sound bundle (only if it is not loaded) and the ground through ResourceManager, and creates
 * one UserResourceRequest per player. OnUpdate is then called repeatedly: it steps sound and
 * ground loading, ticks every request in the four dictionaries and the user requests, and returns
 * true once loading is complete. loadingCount is reset here and compared with targetCount, but
 * nothing in this class raises it. After completion DestroyObjects drops the requests, while
 * ReleaseObjects also unloads their asset bundles and the ground's unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;

public class GameManager_ResourceLoader
{
    /// <summary>
    /// One entry per player slot; outside PVP and versus there is exactly one, with slotNum -1, and
    /// OnUpdate then reads only index 0.
    /// </summary>
    static public List<UserResourceRequest> userResourceRequest = new List<UserResourceRequest>();

    /// <summary>
    /// OnUpdate treats loading as finished only when loadingCount &gt;= targetCount; with 2 PVP
    /// users targetCount is 4 * 2 = 8.
    /// </summary>
    static public int loadingCount = 0;
    static public int targetCount = 0;

    /// <summary>
    /// The ground's share of the panel percentage: 30 times the download progress plus 30 times the
    /// ground loader's progress, summed in OnUpdate with the four request classes' static
    /// loadingState values.
    /// </summary>
    static public float loadingState_Ground = 0.0f;

    /// <summary>
    /// Static so they are shared across instances; the club dictionary is keyed by an (int,
    /// eClubDetailType) pair, so the same number with a different detail type gets its own request.
    /// </summary>
    static public Dictionary<int, CharacterLoadingRequest> m_dic_character = new Dictionary<int, CharacterLoadingRequest>();
    static public Dictionary<int, BallLoadingRequest> m_dic_ball = new Dictionary<int, BallLoadingRequest>();
    static public Dictionary<KeyValuePair<int, eClubDetailType>, ClubLoadingRequest> m_dic_club = new Dictionary<KeyValuePair<int,eClubDetailType>, ClubLoadingRequest>();
    static public Dictionary<int, CostumeLoadingRequest> m_dic_costume = new Dictionary<int, CostumeLoadingRequest>();
	
    GroundResouceLoader m_groundLoader = new GroundResouceLoader();
    /// <summary>
    /// Sound bundle creation request set by ResourceResponse_Sound, and the optional async load
    /// request; SoundLoadUpdate polls both and nulls them when the sound is loaded.
    /// </summary>
    AssetBundleCreateRequest m_abcr = null;
    AssetBundleRequest m_abr = null;
    bool bUseLoadAsync = false;        // 리소스 로딩시 LoadAsync 사용 유무 체크

    /// <summary>
    /// Current map ID, used by GroundLoadUpdate to query ResourceManager for the ground's download
    /// progress.
    /// </summary>
    int map_index = 0;

    /// <summary>
    /// Must run before OnUpdate, which indexes userResourceRequest[0] outside PVP and versus and
    /// would throw on an empty list.
    /// </summary>
    public void OnEnter()
    {
        loadingCount = 0;
		
        // Four loading units per player: one player outside PVP or versus (a stage, challenge or
        // tour round), else four per entry in the PVP user list.
        if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
            targetCount = 4;
        else if(CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
            targetCount = 4 * (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count);

        // Every progress contribution is reset so the percentage in OnUpdate starts again from 0
        // for the new round.
        loadingState_Ground = 0.0f;
        CharacterLoadingRequest.loadingState = 0.0f;
        CostumeLoadingRequest.loadingState = 0.0f;
        ClubLoadingRequest.loadingState = 0.0f;
        BallLoadingRequest.loadingState = 0.0f;

        LoadingPanelManager.SetPercent(0.0f);

        userResourceRequest.Clear();

        m_dic_character.Clear();
        m_dic_ball.Clear();
        m_dic_club.Clear();
        m_dic_costume.Clear();

        CharacterLoadingRequest.itemCount = 0;
        CostumeLoadingRequest.itemCount = 0;
        ClubLoadingRequest.itemCount = 0;
        BallLoadingRequest.itemCount = 0;
		
        // The sound bundle is requested only when not yet loaded; the completion test in OnUpdate
        // still waits on SoundBundle.isLoaded().
        if(!SoundBundle.isLoaded())
            ResourceManager.RequestResource_SoundBundle("SoundBundle", ResourceResponse_Sound, 1);

        // The ground bytes arrive in GroundDownloaded, which hands them to the ground loader;
        // map_index is kept for progress queries.
        ResourceManager.RequestResource_Ground(CommonDataCenter.Provider.CurrentMapInfo(), GroundDownloaded, 1);
        map_index = CommonDataCenter.Provider.CurrentMapID();

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
        {
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
            {
                UserResourceRequest request = new UserResourceRequest();
                // The PVP slot number is copied so each request is tied to its player.
                request.slotNum = CommonDataCenter.m_PVPUserInfoUI_ItemList[i].slotNum;

                userResourceRequest.Add(request);
                request.OnEnter();
            }
        }
        else
        {
            UserResourceRequest request = new UserResourceRequest();
            request.slotNum = -1;

            userResourceRequest.Add(request);
            request.OnEnter();
        }
    }

    /// <summary>
    /// Passes the downloaded ground bytes to the ground loader, with bUseLoadAsync, which is never
    /// changed from false in this class.
    /// </summary>
    void GroundDownloaded(ResourceResponse response)
    {
        m_groundLoader.StartLoad(response.data, bUseLoadAsync);
    }

    // 사운드 로딩 콜백
    void ResourceResponse_Sound(ResourceResponse res)
    {
        // Starts creating the sound asset bundle from the compressed bytes; the result is finished
        // later by SoundLoadUpdate.
        m_abcr = SoundLoader.LoadSoundRequest_Compressed(res.data);
    }

    /// <summary>
    /// Called every frame after OnEnter; returns true in the update where everything finishes, and
    /// false while loading or when a forced login move is pending.
    /// </summary>
    public bool OnUpdate()
    {
        // A forced move to login stops loading here without updating progress or destroying
        // requests.
        if(SceneChanger.instance.m_bCoercionLoginMove || PopupManager.IsForceLoginMove())
            return false;

        SoundLoadUpdate();
        GroundLoadUpdate();

        foreach (KeyValuePair<int, CharacterLoadingRequest> item in m_dic_character)            // 캐릭터 로딩 업데이트 호출
        {
            item.Value.Update();
        }

        foreach (KeyValuePair<int, BallLoadingRequest> item in m_dic_ball)                      // 공 로딩 업데이트 호출
        {
            item.Value.Update();
        }

        foreach (KeyValuePair<int, CostumeLoadingRequest> item in m_dic_costume)                // 코스튬 로딩 업데이트 호출
        {
            item.Value.update();
        }
        
        foreach (KeyValuePair<KeyValuePair<int, eClubDetailType>, ClubLoadingRequest> item in m_dic_club)           // 클럽 로딩 업데이트 호출
        {
            item.Value.Update();
        }
        
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || GameManager.instance.isVsMode)
        {
            for (int i = 0; i < userResourceRequest.Count; i++)
            {
                userResourceRequest[i].OnUpdate();
            }
        }
        else
        {
            userResourceRequest[0].OnUpdate();
        }

        // Requires all three: the player resources counted, the ground loader at LOAD_DONE, and
        // the sound bundle loaded.
        if (loadingCount >= targetCount && m_groundLoader.GetLoadState() == eGroundResourceLoadState.LOAD_DONE && SoundBundle.isLoaded()) 
        {                                                                                           // 로딩 끝났으면
            LoadingPanelManager.SetPercent(100.0f);
            // Only the request objects are dropped here; their asset bundles stay loaded, unlike
            // in ReleaseObjects.
            DestroyObjects();
            return true;
        }

        // 이쪽으로 들어갈 퍼센트 설정
        LoadingPanelManager.SetPercent(loadingState_Ground + CharacterLoadingRequest.loadingState + CostumeLoadingRequest.loadingState+ ClubLoadingRequest.loadingState + BallLoadingRequest.loadingState);

        return false;
    }

    /// <summary>
    /// With bUseLoadAsync false, LoadSound runs with a null async request in the first update after
    /// bundle creation is done, and clearing both fields makes it run only once.
    /// </summary>
    private void SoundLoadUpdate()
    {
        if (m_abcr != null && m_abcr.isDone)
        {
            if (m_abr == null && bUseLoadAsync)
                m_abr = SoundLoader.LoadSoundAsync(m_abcr);

            // && binds tighter than ||, so this reads: not async, or the async request exists and
            // is done.
            if (!bUseLoadAsync || m_abr != null && m_abr.isDone)
            {
                SoundLoader.LoadSound(m_abcr, m_abr);
                m_abcr = null;
                m_abr = null;
            }
        }
    }

    private void GroundLoadUpdate()
    {
        m_groundLoader.Update();

        // For example, a download progress of 0.5 and a loader progress of 0 give 15.
        loadingState_Ground = 30.0f * ResourceManager.GetGroundProgress(map_index);
        if (m_groundLoader != null)
        {
            loadingState_Ground += 30.0f * m_groundLoader.GetProgress();
        }
    }

    /// <summary>
    /// Called once loading completes; calls Destroy on each request and empties all four
    /// dictionaries.
    /// </summary>
    void DestroyObjects()
    {
        foreach (KeyValuePair<int, CharacterLoadingRequest> item in m_dic_character)
        {
            item.Value.Destroy();
        }

        foreach (KeyValuePair<int, BallLoadingRequest> item in m_dic_ball)
        {
            item.Value.Destroy();
        }

        foreach (KeyValuePair<int, CostumeLoadingRequest> item in m_dic_costume)
        {
            item.Value.Destroy();
        }

        foreach (KeyValuePair<KeyValuePair<int, eClubDetailType>, ClubLoadingRequest> item in m_dic_club)
        {
            item.Value.Destroy();
        }


        m_dic_character.Clear();
        m_dic_ball.Clear();
        m_dic_costume.Clear();
        m_dic_club.Clear();
    }

    /// <summary>
    /// Unload(true) also destroys objects already loaded from each bundle. Once OnUpdate has
    /// completed and called DestroyObjects, the dictionaries are empty, so the loops reach only
    /// requests added since then; the ground loader's unused assets are unloaded in any case.
    /// </summary>
    public void ReleaseObjects()
    {
        foreach (KeyValuePair<int, CharacterLoadingRequest> item in m_dic_character)
        {
            if (item.Value.abcr != null && item.Value.abcr.assetBundle != null)
                item.Value.abcr.assetBundle.Unload(true);

            item.Value.Destroy();
        }

        foreach (KeyValuePair<int, BallLoadingRequest> item in m_dic_ball)
        {
            if (item.Value.abcr != null && item.Value.abcr.assetBundle != null)
                item.Value.abcr.assetBundle.Unload(true);

            item.Value.Destroy();
        }

        foreach (KeyValuePair<int, CostumeLoadingRequest> item in m_dic_costume)
        {
            if (item.Value.abcr != null && item.Value.abcr.assetBundle != null)
                item.Value.abcr.assetBundle.Unload(true);

            item.Value.Destroy();
        }

        foreach (KeyValuePair<KeyValuePair<int, eClubDetailType>, ClubLoadingRequest> item in m_dic_club)
        {
            if (item.Value.abcr != null && item.Value.abcr.assetBundle != null)
                item.Value.abcr.assetBundle.Unload(true);

            item.Value.Destroy();
        }


        m_dic_character.Clear();
        m_dic_ball.Clear();
        m_dic_costume.Clear();
        m_dic_club.Clear();        

        m_groundLoader.UnloadUnused(true);
    }
}
