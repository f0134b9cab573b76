/*
 * Drives the loading phase of an AI match: OnEnter resets the shared counters and progress values,
 * requests the sound bundle if it is not loaded yet and the current map's ground, and creates one
 * UserResourceRequest_AI per AI user. OnUpdate is then called each frame; it advances sound and
 * ground loading, ticks every loading request that the per-user download callbacks put into the
 * static dictionaries, and lets each user request place its assets. It returns true once all users
 * have finished their parts, the ground is done and the sound bundle is loaded, after which the
 * loading requests are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameManager_ResourceLoader_AI
{
    public static List<UserResourceRequest_AI> userResourceRequest = new List<UserResourceRequest_AI>();
    private AssetBundleCreateRequest m_abcr;
    private AssetBundleRequest m_abr;
    /// <summary>
    /// Raised by each UserResourceRequest_AI as its character, ball, club and costume parts finish,
    /// and compared with targetCount in OnUpdate.
    /// </summary>
    public static int loadingCount = 0;
    public static int targetCount = 0;
    public static float loadingState_Ground = 0;
    /// <summary>
    /// Static so the download callbacks of every UserResourceRequest_AI add to the same
    /// dictionaries; keyed by resource index so an asset requested by several AI users gets one
    /// loading request.
    /// </summary>
    public static Dictionary<int, CharacterLoadingRequest_AI> m_dic_character = new Dictionary<int, CharacterLoadingRequest_AI>();
    public static Dictionary<int, BallLoadingRequest> m_dic_ball = new Dictionary<int, BallLoadingRequest>();
    public static Dictionary<KeyValuePair<int, Shared.eClubDetailType>, ClubLoadingRequest> m_dic_club = new Dictionary<KeyValuePair<int, Shared.eClubDetailType>, ClubLoadingRequest>();
    public static Dictionary<int, CostumeLoadingRequest> m_dic_costume = new Dictionary<int, CostumeLoadingRequest>();
    private GroundResouceLoader_AI m_groundLoader = new GroundResouceLoader_AI();
    private bool bUseLoadAsync = false;

    public void OnEnter()
    {
        loadingCount = 0;
        // Each AI user raises loadingCount four times, once per part, so three AI users give a
        // target of 12.
        targetCount = 4 * CommonDataCenter.m_AIUserInfoList.Count;
        loadingState_Ground = 0f;
        CharacterLoadingRequest.loadingState = 0f;
        CostumeLoadingRequest.loadingState = 0f;
        ClubLoadingRequest.loadingState = 0f;
        BallLoadingRequest.loadingState = 0f;
        LoadingPanelManager.SetPercent(0f);
        // These collections are static, so entries from a previous match must be cleared before
        // the new requests add to them.
        userResourceRequest.Clear();
        m_dic_character.Clear();
        m_dic_ball.Clear();
        m_dic_club.Clear();
        m_dic_costume.Clear();
        CharacterLoadingRequest.itemCount = 0;
        ClubLoadingRequest.itemCount = 0;
        CostumeLoadingRequest.itemCount = 0;

        BallLoadingRequest.itemCount = 0;

        //사운드 번들 로딩
        if (SoundBundle.isLoaded() == false)
        {
            ResourceManager.RequestResource_SoundBundle("SoundBundle", ResourceResponse_Sound, 1);
        }

        

        ResourceManager.RequestResource_Ground(CommonDataCenter.Provider.CurrentMapInfo(), GroundDownloaded, 1);

        for (int i = 0; i < CommonDataCenter.m_AIUserInfoList.Count; i++)
        {
            UserResourceRequest_AI userResourceRequest_AI = new UserResourceRequest_AI();
            userResourceRequest_AI.slotNum = CommonDataCenter.m_AIUserInfoList[i].slotNum;
            userResourceRequest.Add(userResourceRequest_AI);
            userResourceRequest_AI.OnEnter();
        }

    }
    void GroundDownloaded(ResourceResponse response) 
    {
        m_groundLoader.StartLoad(response.data, bUseLoadAsync);
    }

    void ResourceResponse_Sound(ResourceResponse res)
    {
        m_abcr = SoundLoader.LoadSoundRequest_Compressed(res.data);
    }

    public bool OnUpdate()
    {
        SoundLoadUpdate();
        GroundLoadUpdate();
        foreach (var temp in m_dic_character)
        {
            temp.Value.Update();
        }
        foreach (var temp in m_dic_ball)
        {
            temp.Value.Update();
        }
        foreach (var temp in m_dic_costume)
        {
            temp.Value.update();
        }
        foreach (var temp in m_dic_club)
        {
            temp.Value.Update();
        }

        for (int i = 0; i < userResourceRequest.Count; i++)
        {
            userResourceRequest[i].OnUpdate();
        }

        // All three conditions must hold; finished users alone do not end loading while ground or
        // sound is still pending.
        if (loadingCount >= targetCount
            && m_groundLoader.GetLoadState() == eGroundResourceLoadState.LOAD_DONE
            && SoundBundle.isLoaded())
        {
            LoadingPanelManager.SetPercent(100);
            DestroyObjects();
            return true;
        }


        // The shown percent is the ground share plus the static loadingState of each request type.
        LoadingPanelManager.SetPercent(loadingState_Ground + CharacterLoadingRequest.loadingState + CostumeLoadingRequest.loadingState + ClubLoadingRequest.loadingState + BallLoadingRequest.loadingState);
        return false;
    }

    void SoundLoadUpdate()
    {
        if (m_abcr != null && m_abcr.isDone == true)
        {
            // In async mode the asynchronous load is started once and polled on later frames; in
            // sync mode LoadSound runs on the first frame the bundle creation is done.
            if (m_abr == null && bUseLoadAsync == true)
            {
                m_abr = SoundLoader.LoadSoundAsync(m_abcr);
            }
            bool bLoadSoundBundle = false;
            bLoadSoundBundle = (bUseLoadAsync == false);
            bLoadSoundBundle |= (m_abr != null && m_abr.isDone == true);

            if (bLoadSoundBundle == true)
            {
                SoundLoader.LoadSound(m_abcr, m_abr);
                // Clearing both requests keeps the sound from being loaded again on later frames.
                m_abcr = null;
                m_abr = null;
            }
        }
    }

    void GroundLoadUpdate()
    {
        m_groundLoader.Update();
        // Ground download and ground load each weigh 30, so download progress 1 and load progress
        // 0.5 give 45.
        loadingState_Ground = 30 * ResourceManager.GetGroundProgress(GameManager_AI.instance.gameIndex );
        if (m_groundLoader != null)
        {
            loadingState_Ground += 30 * m_groundLoader.GetProgress();
        }
    }

    void DestroyObjects()
    {
        foreach (var temp in m_dic_character)
        {
            temp.Value.Destroy();
        }
        foreach (var temp in m_dic_ball)
        {
            temp.Value.Destroy();
        }
        foreach (var temp in m_dic_costume)
        {
            temp.Value.Destroy();
        }
        foreach (var temp in m_dic_club)
        {
            temp.Value.Destroy();
        }
        m_dic_character.Clear();
        m_dic_ball.Clear();
        m_dic_costume.Clear();
        m_dic_club.Clear();
    }
}
