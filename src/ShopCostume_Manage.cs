/*
 * Drives the costume management screen: it fills a clothes list by kind, poses the shared
 * character model for preview, cycles idle animations, and sends put-on and take-off requests to
 * the game server. InitCostumeManager sets up the list and the mini profile, then either poses the
 * loaded character at once or asks CharacterManager to load it with InitCharacter as the callback.
 * Close later puts the model back where InitCharacter found it. WearingCostume and PutOffCostume
 * share the isSendingPK flag and drop clicks while it is set; each response handler clears it,
 * applies the new equipment on success and refreshes the locker room costume list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopCostume_Manage : MonoBehaviour
{
    /// <summary>
    /// Fixed local position and Euler rotation that InitCharacter gives the character while this
    /// screen is shown.
    /// </summary>
    private Vector3 startPos = new Vector3(-1.841f, -0.941f, 2.204f);
    private Vector3 startRotate = new Vector3(0, 156, 0);

    public RadioButton ButtonGroup;
    public UIWrapContent_CostumeManage Wrap_CostumeManager;

    private Popup_MiniProfile popup_MiniProfile;
    private Character m_character;
    /// <summary>
    /// Character transform captured before posing; Close writes it back.
    /// </summary>
    private Vector3 prevPos;
    private Vector3 prevRotate;
    /// <summary>
    /// Seconds since the last random idle pick; it returns to zero each time it passes 10.
    /// </summary>
    private float anim_play_time = 0;

    /// <summary>
    /// Set when an equip or unequip request goes out and cleared as soon as its response arrives,
    /// whatever the outcome; WearingCostume and PutOffCostume ignore input while it is set.
    /// </summary>
    bool isSendingPK = false;
    /// <summary>
    /// Item sequence of the last put-on request, read back in PutOnItemResponseFunc to find the
    /// item for the equip log; take-off does not change it.
    /// </summary>
    private long m_seq;

    public void InitCostumeManager()
    {
        // The list opens on the TOP kind, and ButtonGroup index 0 is selected to match.
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.TOP, true);

        ButtonGroup.SetButton(0);

        // Popup_MiniProfile
        UIPanel panel = PanelManager.GetPanel("Popup_MiniProfile");
        if (panel != null)
        {
            // The popup component is looked up and initialised only on the first call; later calls
            // reuse it.
            if (popup_MiniProfile == null)
            {
                popup_MiniProfile = panel.GetComponent<Popup_MiniProfile>();
                popup_MiniProfile.InitPopup();
            }
        }

        // If the character already exists it is posed now; otherwise loading starts with
        // InitCharacter as the completion callback, so posing waits until the model is ready.
        m_character = CharacterManager.GetCharacter();
        if (m_character != null)
        {
            prevPos = m_character.transform.localPosition;
            prevRotate = m_character.transform.eulerAngles;
            InitCharacter();
        }
        else
        {
            CharacterManager.LoadCharacter(InitCharacter);
        }
    }

    private void InitCharacter()
    {
        // Re-fetched here because this method also runs as the load callback, when m_character may
        // still be null.
        m_character = CharacterManager.GetCharacter();
        if (m_character != null)
        {
            // The transform is recorded again before it is overwritten, so Close restores the
            // earlier pose even when the character arrived through the load callback.
            prevPos = m_character.transform.localPosition;
            prevRotate = m_character.transform.eulerAngles;

            m_character.transform.localPosition = startPos;
            m_character.transform.eulerAngles = startRotate;
            
            // Skin and body index 0 are skipped, which leaves the model's current look; any other
            // index is looked up in the beauty table.
            if (CommonDataCenter.m_currentCharacterInstance.skin.index != 0)
            {
                m_character.SetSkinColor(TypeCast.Cast(Shared.Global_BeautyItemTable.GetSkinColor(CommonDataCenter.m_currentCharacterInstance.skin.index)));
                m_character.SetFactor(Shared.Global_BeautyItemTable.GetSkinFactor(CommonDataCenter.m_currentCharacterInstance.skin.index));
            }

            if (CommonDataCenter.m_currentCharacterInstance.body.index != 0)
            {
                m_character.SetBody(CommonDataCenter.m_currentCharacterInstance.character.index, CommonDataCenter.m_currentCharacterInstance.body.index);
            }

            // The offset is taken from the world position after the move to startPos.
            m_character.MainChar.SetOffsetPosition(m_character.transform.position);

            m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);

            ShadowReceiveBox.SetPosition(new Vector3(0.0f, -0.92f, 0.0f));

            // The club is hidden and the character shown; a loaded bag is hidden below and shown
            // again by Close.
            CharacterManager.SetActiveClub(false);
            CharacterManager.SetActiveCharacter(true);
        }

        if (CharacterManager.IsLoadedBag)
        {
            CharacterManager.SetActiveBag(false);
        }
    }

    private void Update()
    {
        PlayRandomCharacterAnim();
    }

    /// <summary>
    /// Once more than 10 seconds of frame time has accumulated, picks one of four idle animations
    /// with Random.Range(0, 4), whose upper bound is exclusive, so 0 to 3. Case 0 sets a normal
    /// face and the others a smile. It then restarts the coroutine that returns the model to IDLE_1
    /// after the chosen clip. Nothing happens while m_character is null.
    /// </summary>
    private void PlayRandomCharacterAnim()
    {
        if (m_character != null)
        {
            anim_play_time += Time.deltaTime;

            if (anim_play_time > 10.0f)
            {
                // Re-read from CharacterManager so the animation goes to the instance it holds
                // now, since the equip responses call LoadCharacter.
                m_character = CharacterManager.GetCharacter();
                anim_play_time = 0;
                int random = UnityEngine.Random.Range(0, 4);
                switch (random)
                {
                    case 0:
                        m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
                        if (m_character.face != null)
                        {
                            m_character.mkFace(FaceMaker.Face.NORMAL);
                        }
                        break;
                    case 1:
                        m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_2, false);
                        if (m_character.face != null)
                        {
                            m_character.mkFace(FaceMaker.Face.SMILE);
                        }
                        break;
                    case 2:
                        m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_3, false);
                        if (m_character.face != null)
                        {
                            m_character.mkFace(FaceMaker.Face.SMILE);
                        }
                        break;
                    case 3:
                        m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_4, false);
                        if (m_character.face != null)
                        {
                            m_character.mkFace(FaceMaker.Face.SMILE);
                        }
                        break;
                }
                // Stopping by name first leaves only one pending return-to-idle coroutine; the
                // string form of StopCoroutine only stops coroutines started by the same string.
                StopCoroutine("PlayIdleAnimaition");
                StartCoroutine("PlayIdleAnimaition");
            }
        }
    }

    /// <summary>
    /// Waits for the length of the current animation, then goes back to IDLE_1 with a normal face
    /// unless IDLE_1 is already playing.
    /// </summary>
    private System.Collections.IEnumerator PlayIdleAnimaition()
    {
        if (m_character != null)
        {
            yield return new WaitForSeconds(m_character.GetAnimationLength());

            if (m_character.GetCurrentAnimation() != Shared.eAnimation.CHARACTER_CREATE_IDLE_1)
            {
                m_character.PlayAnimation(Shared.eAnimation.CHARACTER_CREATE_IDLE_1, false);
                if (m_character.face != null)
                {
                    m_character.face.mkFace(FaceMaker.Face.NORMAL);
                }
            }
        }
        else
        {
            yield break;
        }
    }

    /// <summary>
    /// Sends a put-on request for the item's sequence unless a request is already pending; a click
    /// made while one is pending is dropped, not queued.
    /// </summary>
    public void WearingCostume(Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inven)
    {
        if (!isSendingPK)
        {
            SendPKPutOnItem(inven.instance.item_seq);
        }
    }

    public void PutOffCostume(Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inven)
    {
        if(!isSendingPK)
        {
            SendPKPutOffItem(inven.instance.item_seq);
        }
    }

    // 의상 입히기.
    public void SendPKPutOnItem(long item_seq)
    {
        // The flag is set before sending and cleared only in the response handler; m_seq is kept
        // for the equip log written there.
        isSendingPK = true;
        m_seq = item_seq;

        GARVEDEX.CS_PutOnItem cs = new GARVEDEX.CS_PutOnItem();
        cs.itemSeq = item_seq;

        // The request body is serialised with PacketManager's settings, and the response handler
        // reads the reply with the same settings.
        string json = LitJson.JsonMapper.ToPacketJson(cs, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/PutOnItem.aspx", json, PutOnItemResponseFunc, true, false);
    }

    /// <summary>
    /// Waits for the WWW to finish, then clears the pending flag first, so a failed or rejected
    /// request still allows another try. A transport error ends it there. A memcached error shows
    /// its popup and stops. Success stores the returned equipment, reloads the character, refreshes
    /// the locker room list and sends an equip log. Other error codes are ignored.
    /// </summary>
    private System.Collections.IEnumerator PutOnItemResponseFunc(WWW www)
    {
        yield return www;
        isSendingPK = false;

        if (www.error == null)
        {
            GARVEDEX.SC_PutOnItem spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_PutOnItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
            {

                CommonDataCenter.SetCharacterDetailInstance(spacket.char_equip_instance);
                // Reloaded with no callback, so the model is rebuilt from the new equipment but
                // not re-posed here.
                CharacterManager.LoadCharacter(null);


                UIPanel panel_main = PanelManager.GetPanel("Panel_MainLockerRoom");
                if (panel_main != null)
                {
                    Panel_MainCostume mainCostume = panel_main.GetComponentInChildren<Panel_MainCostume>();
                    if (mainCostume != null)
                    {
                        mainCostume.UpdateAllCostumeList();
                        }
                }

                // CUST_EQUIP
                BelmeLia.LOG_ITEM_EQUIP logbody = new BelmeLia.LOG_ITEM_EQUIP();
                // The item is looked up by m_seq from the matching put-on call; the log records
                // its costume type and item index.
                Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inven = CommonDataCenter.m_Inventory.GetClothesItem(m_seq);
                logbody.EquipCd = (int)Shared.IndexSystem.GetCostumeType(inven.info.item_index);
                logbody.ItemIDX = inven.info.item_index;
                BelmeLiaManager.Instance.SendLog_ITEM_EQUIP(logbody);

            }
        }
    }

    // 의상 해제
    public void SendPKPutOffItem(long item_seq)
    {
        // This is the same flag as put-on, so wearing and removing block each other; m_seq is left
        // unchanged.
        isSendingPK = true;

        GARVEDEX.CS_TakeOffItem cs = new GARVEDEX.CS_TakeOffItem();
        cs.itemSeq = item_seq;

        string json = LitJson.JsonMapper.ToPacketJson(cs, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/TakeOffItem.aspx", json, PutOffItemResponseFunc, true, false);
    }

    /// <summary>
    /// Same flow as PutOnItemResponseFunc, without the equip log.
    /// </summary>
    private System.Collections.IEnumerator PutOffItemResponseFunc(WWW www)
    {
        yield return www;
        isSendingPK = false;

        if (www.error == null)
        {
            GARVEDEX.SC_TakeOffItem spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_TakeOffItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
            {
                CommonDataCenter.SetCharacterDetailInstance(spacket.char_equip_instance);
                CharacterManager.LoadCharacter(null);

                UIPanel panel_main = PanelManager.GetPanel("Panel_MainLockerRoom");
                if (panel_main != null)
                {
                    Panel_MainCostume mainCostume = panel_main.GetComponentInChildren<Panel_MainCostume>();
                    if (mainCostume != null)
                    {
                        mainCostume.UpdateAllCostumeList();
                    }
                }
            }
        }
    }

    public void UpdateCostumeList()
    {
        // Redraws whichever clothes kind is currently selected.
        Wrap_CostumeManager.UpdateList(Wrap_CostumeManager.cur_clothes_type, true);
    }

    #region

    /// <summary>
    /// Each kind tab plays the click sound and reloads the list for one clothes kind, passing false
    /// where InitCostumeManager passes true.
    /// </summary>
    public void OnBtn_OnePiece()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.ONEPIECE, false);
    }

    public void OnBtn_Top()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.TOP, false);
    }

    public void OnBtn_Bottom()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.BOTTOM, false);
    }

    public void OnBtn_Gloves()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.HAND, false);
    }

    public void OnBtn_Shoes()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Wrap_CostumeManager.UpdateList((int)Shared.eGlobal_ClothesKindCode.FOOT, false);
    }

    // 강화
    public void OnBtn_Upgrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        UIPanel panel = PanelManager.GetPanel("Panel_CostumeEnchant");
        if (panel != null)
        {
            ShopCostume_Enchant script = panel.GetComponent<ShopCostume_Enchant>();
            // The enchant UI is initialised with 0 before the panel is shown; nothing happens if
            // the panel is not found.
            script.InitEnchantMainUI(0);
            PanelManager.ShowPanel("Panel_CostumeEnchant", true);
        }
    }

    // 닫기
    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        Close();
    }
    #endregion

    #region PublicMethod
    public bool isActive()
    {
        return gameObject.activeSelf;
    }
    /// <summary>
    /// The mini profile is shown only if InitCostumeManager found it.
    /// </summary>
    public void Show()
    {
        if (popup_MiniProfile != null)
        {
            popup_MiniProfile.Show();
        }

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the screen, puts the character back at the transform recorded before posing and shows
    /// again the bag hidden by InitCharacter. Club visibility is not restored here.
    /// </summary>
    private void Close()
    {
        if (popup_MiniProfile != null)
        {
            popup_MiniProfile.Hide();
        }

        gameObject.SetActive(false);

        if (m_character != null)
        {
            m_character.transform.localPosition = prevPos;
            m_character.transform.eulerAngles = prevRotate;
        }

        if (CharacterManager.IsLoadedBag)
        {
            CharacterManager.SetActiveBag(true);
        }
    }
    #endregion
}
