/*
 * Shows another user's profile popup: level, name, rankings, score, experience, ELO grade, profile
 * picture and a 3D model of their character with costumes and caddie. A Show overload records the
 * user code and an optional score and hit count, activates the popup and requests the user's info
 * from the server. The response handler stores the packet and calls SetCharacter and SetELO.
 * Character and caddie models load asynchronously: a resource callback stores an asset bundle
 * request, and Update polls it, spawns the model, then applies queued costumes one per frame.
 * Clear tears all of this down, and Hide calls it before hiding, so each Show starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Shared;

public class Popup_UserCharacterInfo : PopupAnimation {
    public UILabel Text_Level;
    public UILabel Text_Name;
    public UILabel Text_ELOname;
    public UILabel Text_ELOpoint;
    public UISprite Sprite_ELOmark;
    public UILabel Text_Score;
    public UISprite Sprite_Exp;
    public UILabel Text_Exp;
    public UILabel Text_ClubName;
    public UILabel Text_CaddieName;
    public UILabel Text_Rank;
    public ProfileImage m_ProfileImage;

    public GameObject m_ClubImageParent;
    public GameObject m_CaddieImageParent;
    public UILabel Text_SmallCaddieName;
    public UISprite Sprite_CaddieClass;
    public UISprite Sprite_CaddieLevel;

    private GameObject m_ClubImage;
    private GameObject m_CaddieImage;

    private int m_userCode;
    /// <summary>
    /// Both default to -1, meaning not given. SetCharacter reads them to choose among a blank score
    /// label, the score only, or the score with hit count.
    /// </summary>
    private int m_score = -1;
    private int m_hitNum = -1;

    //  캐릭터로딩변수
    private int m_characterIndex;
    private Character m_character;
    /// <summary>
    /// Set by CharacterCallBack once the bundle data arrives. Update polls isDone and spawns the
    /// model a single time, guarded by m_abcrCharacterLoaded.
    /// </summary>
    private AssetBundleCreateRequest m_abcrCharacter;
    private bool m_abcrCharacterLoaded;
    /// <summary>
    /// Holds costume indexes requested before the character model exists; Update applies one per
    /// frame once it does.
    /// </summary>
    private Queue<int> m_putOnQueue = new Queue<int>();

    //  캐디로딩변수
    private int m_caddieIndex;
    private Caddie m_caddie;
    private AssetBundleCreateRequest m_abcrCaddie;
    private bool m_abcrCaddieLoaded;

    /// <summary>
    /// Stays false while loading, so OnButton_Close ignores clicks. It is set true once the
    /// character is active, when the request fails, or when the user has no valid character.
    /// </summary>
    private bool isCloseButtonEnabled = false;
    /// <summary>
    /// Local x of the parent of the FriendsCharacter camera. It is added to the x of the character
    /// and caddie positions so both are placed relative to that camera.
    /// </summary>
    private float fCameraPosX = 0.0f;

    private int[] nCostumeIndexes = new int[6];

    readonly string strPrefixCaddieClass = "list_";
    readonly string strFormatCaddieLevel = "spn_{0:00}";

    /// <summary>
    /// Latest server response. SetCharacter and the caddie spawn in Update read it, and Clear
    /// resets it to null.
    /// </summary>
    private GARVEDEX.SC_GetSimplicityUserInfo m_packet;

    void Start()
    {
        // If several cameras are on that layer, the last one wins; with none, the offset stays 0.
        for (int i = 0; i < UnityEngine.Camera.allCameras.Length; ++i)
        {
            if (UnityEngine.Camera.allCameras[i].gameObject.layer == LayerMask.NameToLayer("FriendsCharacter"))
            {
                fCameraPosX = UnityEngine.Camera.allCameras[i].gameObject.transform.parent.transform.localPosition.x;
            }
        }
    }

    protected override void Update()
    {
        if (m_character != null)
        {
            // Reapplied every frame to the model and all its children, so costume parts attached
            // after spawning also end up on that layer.
            m_character.gameObject.layer = LayerMask.NameToLayer("FriendsCharacter");
            Transform[] transArray = m_character.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transArray.Length; i++)
            {
                transArray[i].gameObject.layer = LayerMask.NameToLayer("FriendsCharacter");
            }
        }

        if (m_abcrCharacter != null && !m_abcrCharacterLoaded && m_abcrCharacter.isDone)
        {
            // Placed at a fixed spot offset by fCameraPosX and turned 170 degrees about y. The
            // loaded flag stops a second spawn from the same request.
            m_character = CharacterLoader.LoadCharacter(m_abcrCharacter, null, new Vector3(-0.95f + fCameraPosX, -0.75f, 2.8f), new Vector3(0, 170, 0));
            LoadingPanelManager.HideTransparent("????");
            m_abcrCharacterLoaded = true;
        }

        // Only one queued costume is applied per frame, so six queued costumes take six frames.
        if (m_character != null && m_putOnQueue.Count > 0)
        {
            int index = m_putOnQueue.Dequeue();
            PutOnCostumePrivate(index);
        }

        // The caddie is placed and layered by hand, and its Caddie component gets the caddie index
        // from the stored packet.
        if (m_abcrCaddie != null && !m_abcrCaddieLoaded && m_abcrCaddie.isDone)
        {
            GameObject caddieObject = CaddieLoader.LoadCaddie(m_abcrCaddie, null);
            caddieObject.layer = LayerMask.NameToLayer("FriendsCharacter");
            caddieObject.transform.localPosition = new Vector3(-0.5f + fCameraPosX, 0.75f, 2.5f);
            caddieObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            for (int i = 0; i < caddieObject.GetComponentsInChildren<Transform>(true).Length; i++)
            {
                caddieObject.GetComponentsInChildren<Transform>(true)[i].gameObject.layer = LayerMask.NameToLayer("FriendsCharacter");
            }

            m_caddie = caddieObject.AddComponent<Caddie>();
            m_caddie.caddie_index = m_packet.equip_caddie_inst.item_index;
            m_abcrCaddieLoaded = true;
        }

        if (!isCloseButtonEnabled && m_character != null && m_character.gameObject.activeSelf == true)
        {
            isCloseButtonEnabled = true;
        }
    }

    /// <summary>
    /// 캐릭터 image 정보를 초기화한다
    /// </summary>
    public void Clear()
    {
        if (m_ClubImage != null)
        {
            NSUtils.DestroyCDNImageObj(m_ClubImage);
            m_ClubImage = null;
        }

        if (m_CaddieImage != null)
        {
            NSUtils.DestroyCDNImageObj(m_CaddieImage);
            m_CaddieImage = null;
        }

        for (int i = 0; i < this.nCostumeIndexes.Length; i++)
        {
            nCostumeIndexes[i] = 0;
        }

        Text_CaddieName.text = string.Empty;
        Text_SmallCaddieName.text = string.Empty;

        Sprite_CaddieClass.gameObject.SetActive(false);
        Sprite_CaddieLevel.gameObject.SetActive(false);

        if (m_character != null)
        {
            m_character.ReleaseCostume();
            GameObject.Destroy(m_character.gameObject);
        }
        // Resetting the indexes to 0 makes the next LoadCharacter for the same index load again
        // instead of returning early.
        m_characterIndex = 0;

        if (m_caddie != null)
        {
            GameObject.Destroy(m_caddie.gameObject);
        }
        m_caddieIndex = 0;

        m_putOnQueue.Clear();

        // Unload(true) also destroys objects created from the bundles. After that, the requests
        // are dropped and their loaded flags reset so Update waits for new ones.
        if (m_abcrCharacter != null && m_abcrCharacter.assetBundle != null)
        {
            m_abcrCharacter.assetBundle.Unload(true);
        }

        if (m_abcrCaddie != null && m_abcrCaddie.assetBundle != null)
        {
            m_abcrCaddie.assetBundle.Unload(true);
        }

        m_abcrCharacter = null;
        m_abcrCharacterLoaded = false;

        m_abcrCaddie = null;
        m_abcrCaddieLoaded = false;

        m_packet = null;

        // Frees assets left without references once the models and bundles above are gone.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// This overload resets the score and hit count fields, so neither is shown.
    /// </summary>
    public void Show(int _m_userCode)
    {
        this.m_userCode = _m_userCode;
        this.isCloseButtonEnabled = false;
        this.m_score = -1;
        this.m_hitNum = -1;
        gameObject.SetActive(true);
        SendPKS_CS_GET_USERINFO(m_userCode);

    }

    public void Show(int _m_userCode,int _Score)
    {
        this.m_userCode = _m_userCode;
        this.isCloseButtonEnabled = false;
        // The score is given without a hit count, so the label shows the score only.
        this.m_score = _Score;
        this.m_hitNum = -1;
        gameObject.SetActive(true);

        SendPKS_CS_GET_USERINFO(m_userCode);

    }

    public void Show(int _m_userCode, int _Score, int _hitNum)
    {
        this.m_userCode = _m_userCode;
        this.isCloseButtonEnabled = false;
        this.m_score = _Score;
        this.m_hitNum = _hitNum;
        gameObject.SetActive(true);
        SendPKS_CS_GET_USERINFO(m_userCode);

    }

    public void SetELO(int rankPoint, int rank)
    {
        // Grades are counted from the other end for the name table and the sprite: a grade index
        // of 2 gives eloIndex 5, name entry 5 and sprite li_06.
        var idx = CommonDataCenter.GetGradeIndex(rankPoint, rank);
        var eloIndex = 7 - idx;
        Text_ELOpoint.text = rankPoint.ToString() + "P";
        Text_ELOname.text = CommonDataCenter.eloName[eloIndex];
        Sprite_ELOmark.spriteName = "li_0" + (eloIndex + 1);
    }

    public void SetCharacter()
    {
        Text_Level.text = string.Format("LV.{0:G}", Shared.UserInfo.GetLevelByExp(m_packet.exp));
        Text_Name.text = m_packet.nickname;
        // A global ranking of 0 is shown as a dash instead of a number.
        Text_Rank.text =
            string.Format("싱글 라운딩 순위:[6AEFE8]{0:n0}위\n[-]대결 라운딩 순위:[FFF799]{1:n0}위", m_packet.curr_pro_ranking_in_global == 0 ? "-" : m_packet.curr_pro_ranking_in_global.ToString()
                            , m_packet.curr_pvp_ranking_in_global == 0 ? "-" : m_packet.curr_pvp_ranking_in_global.ToString());

        m_ProfileImage.RemoveProfileImage();
        // The picture is shown only when the user allows it and a URL is present; that URL arrives
        // encrypted and is decrypted first. Otherwise an empty URL leaves the slot without a
        // picture.
        if (m_packet.allow_profileimg_show == 1 && m_packet.profile_image_url != string.Empty)
        {
            m_ProfileImage.SetProfileImage(PacketEncrypt.AES_decrypt(m_packet.profile_image_url, CommonDataCenter.m_infoAsy), 56f, false, true, 1);
        }
        else
        {
            m_ProfileImage.SetProfileImage(string.Empty, 56f, false, true, 1);
        }

        if (m_score == -1)
        {
            Text_Score.text = string.Empty;
        }
        else if (m_hitNum == -1)
        {
            Text_Score.text = string.Format("{0:n0}점", m_score);
        }
        else
        {
            Text_Score.text = string.Format("{0:n0}점 / {1:n0}타", m_score, m_hitNum);
        }

        int prevLevelExp = Shared.UserInfo.GetPrevLevelExpByExp(m_packet.exp);
        int nextLevelExp = Shared.UserInfo.GetNextLevelExpByExp(m_packet.exp);			
        // Progress within the current level: with the previous level at 100, the next at 300 and
        // exp 250, (250-100)/(300-100) gives 0.75, a 75% fill and the text 75.0%.
        float expPercent = (float)(m_packet.exp - prevLevelExp) / (nextLevelExp - prevLevelExp);
        Sprite_Exp.fillAmount = expPercent;
        Text_Exp.text = string.Format("{0:0.0}%", expPercent * 100.0f);

        if (m_packet.character_info.club_bag.validate())
        {
        }

        // Without a valid character, the model, the costumes and the caddie section below are
        // skipped. The close button and loading overlay are released here because no model will
        // arrive.
        if (!m_packet.character_info.character.validate())
        {
            this.isCloseButtonEnabled = true;
            LoadingPanelManager.HideTransparent("????");
            return;
        }

        LoadCharacter(m_packet.character_info.character.index);

        Shared.BaseCharacterInfo baseCharacterinfo = Shared.CharacterTable.Get(m_packet.character_info.character.index);

        // Empty slots fall back to the base character's defaults for top, bottom, feet and head;
        // hand and glasses are put on only when set.
        int nClothUpIndex = m_packet.character_info.cloth_up.index != 0 ? m_packet.character_info.cloth_up.index : baseCharacterinfo.default_equip_cloth_up;
        PutOnCostume(nClothUpIndex);

        // When the top's type is CLOTH, no bottom is put on at all. For any other top, the user's
        // bottom or the default one is.
        if (Shared.IndexSystem.GetCostumeType(nClothUpIndex) != Shared.eEquipType.CLOTH)
        {
            if (m_packet.character_info.cloth_down.validate())
            {
                PutOnCostume(m_packet.character_info.cloth_down.index);
            }
            else
            {
                PutOnCostume(baseCharacterinfo.default_equip_cloth_down);
            }
        }

        if (m_packet.character_info.hand.index != 0)
        {
            PutOnCostume(m_packet.character_info.hand.index);
        }

        if (m_packet.character_info.foot.index != 0)
        {
            PutOnCostume(m_packet.character_info.foot.index);
        }
        else
        {
            PutOnCostume(baseCharacterinfo.default_equip_foot);
        }

        if (m_packet.character_info.head.index != 0)
        {
            PutOnCostume(m_packet.character_info.head.index);
        }
        else
        {
            PutOnCostume(baseCharacterinfo.default_equip_head);
        }

        if (m_packet.character_info.glasses.index != 0)
        {
            PutOnCostume(m_packet.character_info.glasses.index);
        }

        // An equipped caddie turns on the class and level sprites and drops any previous caddie
        // image.
        if (m_packet.equip_caddie_inst.item_index != 0)
        {
            Sprite_CaddieClass.gameObject.SetActive(true);
            Sprite_CaddieLevel.gameObject.SetActive(true);
            if (m_CaddieImage != null)
            {
                Destroy(m_CaddieImage);
                m_CaddieImage = null;
            }
        }
    }

    public void Hide()
    {
        Clear();
        hide();
    }

    void OnButton_Close()
    {
        if (isCloseButtonEnabled)
        {
            Hide();
        }
    }


    ////////////////////////////////////////////   PACKET SEND   ////////////////////////////////////////////

    void SendPKS_CS_GET_USERINFO(int m_userCode)
    {
        GARVEDEX.CS_GetSimplicityUserInfo packet = new GARVEDEX.CS_GetSimplicityUserInfo();

        packet.target_user_code = m_userCode;

        // The loading overlay stays up until the model spawns in Update, or until the error or
        // invalid-character path hides it.
        LoadingPanelManager.ShowTransparent("SendPKS_CS_GET_USERINFO");

        string json = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        // The request is serialized with the packet manager's settings and posted to the lobby
        // endpoint. The reply goes to GetUserInfoResponseFunc.
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "LOBBY/GetSimplicityUserInfo.aspx", json, GetUserInfoResponseFunc, true, false);
    }

    IEnumerator GetUserInfoResponseFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            var packet = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_GetSimplicityUserInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (packet != null)
            {
                // A cache error shows its own popup and stops here, before any display code runs.
                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                // Other error codes are reported, but the packet is still stored and displayed.
                if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
                {
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                }
                m_packet = packet;

                UIPanel targetPanel = null;
                int viewIndex = -1;

                // Each later check overwrites viewIndex, so a Scene_StageMode level gives 7
                // whatever panels are open.
                targetPanel = PanelManager.GetPanel("PopupFriends");
                if (targetPanel != null && NGUITools.GetActive(targetPanel.gameObject) && targetPanel.gameObject.activeInHierarchy)
                {
                    viewIndex = 0;
                }

                targetPanel = null;
                targetPanel = PanelManager.GetPanel("CheckCourse_PopupRankingAma");
                if (targetPanel != null && NGUITools.GetActive(targetPanel.gameObject) && CommonDataCenter.GameMode == eGameMode.AmaModeGame)
                {
                    viewIndex = 3;
                }

                targetPanel = null;
                targetPanel = PanelManager.GetPanel("Popup_RankingInfo");
                if (targetPanel != null && NGUITools.GetActive(targetPanel.gameObject) && CommonDataCenter.GameMode == eGameMode.PvpModeGame)
                {
                    viewIndex = 5;
                }

                targetPanel = null;
                targetPanel = PanelManager.GetPanel("ReadyGame_Main");
                if (targetPanel != null && NGUITools.GetActive(targetPanel.gameObject))
                {
                    viewIndex = 6;
                }
                if (Application.loadedLevelName == "Scene_StageMode")
                {
                    viewIndex = 7;
                }

                SetCharacter();
                SetELO(m_packet.rankPoint, m_packet.curr_pvp_ranking_in_global);
            }
        }
        else
        {
            this.isCloseButtonEnabled = true;
            LoadingPanelManager.HideTransparent("????");
        }
    }


    //상대의 캐릭터를 표시해주는 소스
    public void LoadCharacter(int index)
    {
        LoadCharacterPrivate(index);
    }

    void LoadCharacterPrivate(int index)
    {
        // Asking for the model already loaded does nothing; Clear sets the index back to 0.
        if (m_characterIndex == index)
        {
            return;
        }

        if (m_character != null)
        {
            GameObject.Destroy(m_character.gameObject);
            m_character = null;
        }

        m_characterIndex = index;

        // The old model is destroyed at once. The new one appears only after CharacterCallBack
        // stores the bundle request and Update sees it finish.
        ResourceManager.RequestResource_Character(index, CharacterCallBack, 1);
    }

    private void CharacterCallBack(ResourceResponse response)
    {
        m_abcrCharacter = CharacterLoader.LoadCharacterRequest_Compressed(response.data);
    }

    void PutOnCostume(int index)
    {
        PutOnCostumePrivate(index);
    }

    void PutOnCostumePrivate(int index)
    {
        // With no model yet, the index waits in the queue, and this method runs again for it from
        // Update.
        if (m_character == null)
        {
            m_putOnQueue.Enqueue(index);
            return;
        }

        // If WearCostume returns true, nothing more is loaded. Otherwise the data is fetched, club
        // set indexes through the beauty resource request and all others as clothes, and
        // CostumeCallBack attaches it.
        if (m_character.WearCostume(index))
        {
            return;
        }

        if (IndexSystem.GetType(index) == IndexSystem.eIndexType.CLUBSET)
        {
            ResourceManager.RequestResource_Beauty(index, CostumeCallBack, 1);
        }
        else
        {
            ResourceManager.RequestResource_Clothes(index, CostumeCallBack, 1);
        }
    }

    private void CostumeCallBack(ResourceResponse response)
    {
        // Data arriving after the model was destroyed is dropped.
        if (m_character != null)
        {
            m_character.PutOnCostume(response.index, response.data);
        }
    }

    int GetIdxOfCostumeData(int item_idx)
    {
        int idx = 0;

        // Maps an item's equip type to its costume slot. CLOTH and CLOTH_UP share the CLOTH slot,
        // MAX gives -1, and any unlisted type gives 0.
        switch (Shared.IndexSystem.GetCostumeType(item_idx))
        {
            case Shared.eEquipType.CLOTH: idx = (int)eCostumeMemberIndex.CLOTH; break;
            case Shared.eEquipType.CLOTH_UP: idx = (int)eCostumeMemberIndex.CLOTH; break;
            case Shared.eEquipType.CLOTH_DOWN: idx = (int)eCostumeMemberIndex.CLOTH_DOWN; break;
            case Shared.eEquipType.HAND: idx = (int)eCostumeMemberIndex.HAND; break;
            case Shared.eEquipType.FOOT: idx = (int)eCostumeMemberIndex.FOOT; break;
            case Shared.eEquipType.HEAD: idx = (int)eCostumeMemberIndex.HEAD; break;
            case Shared.eEquipType.GLASSES: idx = (int)eCostumeMemberIndex.GLASSES; break;
            case Shared.eEquipType.MAX: idx = -1; break;
        }

        return idx;
    }
}
