/*
 * One card slot in the card-pack result popup. Init shows a closed pack sprite chosen by pack
 * grade over the costume card, with a hover effect for the card's own grade. Tapping the pack
 * opens it once the current animation has finished. Opening swaps in the open animation controller
 * and shows the open effect. After 2.5 seconds it shows the attribute pattern, marks the slot open
 * and asks the parent popup to check whether every slot is open.
 */
using System.Collections;
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class Slot_CardPack : MonoBehaviour
{
    public CostumeCard_BigNew Card;
    public UIButton Button_CardPack;

    public Slot_CardPackEffect Effect;

    public Popup_CardPackResult m_parent;

    public Animator m_animator;
    public RuntimeAnimatorController[] Controller_CardPack;

    bool isOpen;

    Global_ClothesItemInstance m_instance;
    Global_ClothesItemInfo m_info;
    int m_cardpackGrade;

    public void Init( Global_ClothesItemInstance instance, int cardpackGrade )
    {
        isOpen = false;

        m_instance = instance;
        Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(instance.item_index);

        // If the item table has no entry, only isOpen and the instance are updated; the effects,
        // pack sprite and card keep their previous state.
        if (info == null)
            return;

        m_info = info;
        m_cardpackGrade = cardpackGrade;
        
        Effect.ResetEffect();
        Effect.SetCardBackEffect(m_info.grade_cd);

        SetCardPack(cardpackGrade);

        Card.Init(instance);
        Card.gameObject.SetActive(true);
    }

    private void SetCardPack(int grade)
    {
        Button_CardPack.gameObject.SetActive(true);
        Button_CardPack.GetComponent<UISprite>().enabled = true;

        switch (grade)
        {
            // -1 and any value outside 0 to 3 use the normal pack; 0 to 3 map to the c, b, a and s
            // packs.
            case -1:
                Button_CardPack.normalSprite = "card_pack_normal"; break;
            case 0:
                Button_CardPack.normalSprite = "card_pack_c"; break;
            case 1:
                Button_CardPack.normalSprite = "card_pack_b"; break;
            case 2:
                Button_CardPack.normalSprite = "card_pack_a"; break;
            case 3:
                Button_CardPack.normalSprite = "card_pack_s"; break;
            default:
                Button_CardPack.normalSprite = "card_pack_normal"; break;
        }
    }

    public void OnPress_CardPack()
    {
        Effect.SetCardBackEffect(m_info.grade_cd);
    }

    public void OnBtn_CardPack()
    {
        // The sound plays even when the tap is then ignored.
        SoundManager.PlayEffectSound(eEffectSound.CHANGE_CLUB_OPTION);

        // normalizedTime below 1 means the current state on layer 0 has not finished one full
        // play, so taps during it do nothing.
        if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            return;

        Effect.ResetEffect();
        // The open effect index is the pack grade plus one, so pack grade -1 uses entry 0;
        // SetCardOpenEffect clamps the rest.
        Effect.SetCardOpenEffect(m_cardpackGrade + 1);
        Button_CardPack.gameObject.SetActive(false);

        PlayCardAnimation(eStateCardPackAnimation.OPEN);

        StartCoroutine("EffectCardOpenEnd");
    }

    private void PlaySound_CardGrade( int grade )
    {
        eClothesGrade g = (eClothesGrade)grade;

        switch (g)
        {
            // Each grade plays the sound named one rank higher, and A and S share the S sound.
            case eClothesGrade.C_GRADE: SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_RANK_B); break;
            case eClothesGrade.B_GRADE: SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_RANK_A); break;
            case eClothesGrade.A_GRADE: SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_RANK_S); break;
            case eClothesGrade.S_GRADE: SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_RANK_S); break;
        }
    }

    IEnumerator EffectCardOpenEnd()
    {
        yield return new WaitForSeconds(2.5f);

        Effect.ResetEffect();
        Effect.SetPatternEffect(m_info.attribute);

        isOpen = true;

        if (m_parent != null)
            m_parent.CheckAllCardOpen();
    }

    public void PlayCardAnimation(eStateCardPackAnimation state)
    {
        // The enum's integer value indexes Controller_CardPack directly, so the array order must
        // match eStateCardPackAnimation.
        int index = (int)state;
        
        m_animator.runtimeAnimatorController = Controller_CardPack[index];
    }

    public bool GetOpenState()
    {
        return isOpen;
    }

    public void OnBtn_CostumeCard()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel popup = PanelManager.GetPanel("Popup_CostumeInfo");

        if (popup != null)
        {
            Popup_CostumeInfo scr_costume_info = popup.GetComponent<Popup_CostumeInfo>();

            if (scr_costume_info != null)
            {
                scr_costume_info.ShowPopup(m_instance.item_seq);
                scr_costume_info.Obj_TryOnButton.SetActive(false);
                scr_costume_info.Obj_WearButtons.SetActive(false);
            }
        }
    }
}
