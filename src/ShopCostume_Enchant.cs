/*
 * Runs the costume enchant screen. The player picks one owned costume as the target and toggles up
 * to ten other costumes, none of them worn, as materials. A preview shows the experience and level
 * the materials would reach, and the request then goes to the game server. SelectCard sends each
 * click to target selection, cancel or material toggling, and every material toggle reruns
 * SetMaterialCostumeInfo. That method stores the before and predicted enchant rows, the experience
 * totals and the gold cost in shared fields. After a successful response, FixedUpdate steps
 * mAniState to pop material cards, fill the bar and advance currentEnchantinfo until it matches
 * targetEnchantinfo. A table-driven tutorial path with no server call runs instead until a
 * per-nickname flag is saved.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;

public class ShopCostume_Enchant : MonoBehaviour
{
    /// <summary>
    /// Card_Target is filled in three ways: from a real inventory instance, with (-1, 0) to show an
    /// empty card, and with a table index in the tutorial.
    /// </summary>
    public CostumeCard_BigNew Card_Target;
    public UISprite Sprite_EmptyCard;
    public GameObject Button_CardCancel;
    public Slot_EnchantExp EnchantExp;
    public Slot_EnchantGradeChange GradeChange;
    public Button_CostumeUpgrade Button_Upgrade;
    public UISprite Sprite_OrderByIcon;

    public Slot_EnchantMaterialList EnchantMaterialList;
    public UIWrapContent_EnchantCostume Wrap_EnchantCostume;

    public GameObject CardMix_EF;
    public GameObject CardRankUp_EF;
    public GameObject CardMaterial_EF;
    public GameObject Lv_XP_EF;
    public GameObject Lv_Bar_EF;

    private readonly string STRING_COSTUME_CLASSUP = "Popup_CostumeClassUp";
    private Popup_CostumeClassUp Popup_CostumeClassUp = null;

    /// <summary>
    /// Holds material item seqs in click order. SetEnchantMetarial toggles entries, so there are no
    /// duplicates and never more than ten. The list is sent as the request's material list.
    /// </summary>
    private List<Int64> material_costume_seq = new List<Int64>(); // 강화재료

    /// <summary>
    /// Zero means no target is chosen, and every caller tests for that value before acting on a
    /// target.
    /// </summary>
    private Int64 target_costume_seq = 0;

    /// <summary>
    /// Holds the seqs of the costumes the character is wearing, rebuilt by ResetEnchantList.
    /// SelectCard refuses these as materials but still lets one be picked as the target.
    /// </summary>
    private List<Int64> equip_costume_list = new List<Int64>();

    /// <summary>
    /// Sum of material_add_cost over the selected materials. OnBtn_Upgrade compares it against the
    /// player's gold before asking for confirmation.
    /// </summary>
    private Int32 enchantCost = 0;
    private Int32 GradeUp = 0;

    /// <summary>
    /// The enchant table row for the target's level before enchanting. During the animation this
    /// row is advanced one level at a time.
    /// </summary>
    private Shared.Global_ClothesItemEnchantInfo currentEnchantinfo = null;
    /// <summary>
    /// The predicted row after the materials are applied. The animation stops once
    /// currentEnchantinfo reaches the same grade and level as this row.
    /// </summary>
    private Shared.Global_ClothesItemEnchantInfo targetEnchantinfo = null;

    // 버튼 텍스쳐 정보
    private string strButtonActive = "bt_01";
    private string strButtonDeactive = "bt_02";
    private string strSpriteOrderByHigh = "ob_24";
    private string strSpriteOrderByLow = "ob_25";

    #region waring popup string resource
    /// <summary>
    /// These initializers run when the component is created, and OnLocalize reads the same keys
    /// again so the text follows the current language.
    /// </summary>
    private string strWaringSelectMax = Localization.Get("COSTUME_ENCHANT_TOO_MANY");
    private string strWaringEnchantMax = Localization.Get("COSTUME_ENCHANT_TOO_HIGH");
    private string strWaringSelectFirst = Localization.Get("COSTUME_ENCHANT_SELECT_FIRST");
    private string strWaringNotMaterial = Localization.Get("COSTUME_ENCHANT_SELECT_MATERIAL");
    private string strWaringNotEnoughGold = Localization.Get("POPUP1_13");
    #endregion

    #region strings
    private readonly string STR_HELP_TITLE_UPGRADE = "SHOP_COSTUME_MENU_2";
    private readonly string STR_HELP_DESC_UPGRADE = "SHOP_COSTUME_ENCHANT_HELP_DESC";

    #endregion

    #region values for ani    
    /// <summary>
    /// after_exp holds the total accumulated experience after the materials, and the animation
    /// reduces it by each completed level's need_exp. current_exp is the target's progress inside
    /// its level, and material_exp is the sum that the materials give.
    /// </summary>
    private int after_exp = 0;
    private int material_exp = 0;
    private int current_exp = 0;

    /// <summary>
    /// Both delays are in seconds. delay_cards spaces the popping of material cards, and
    /// delay_effect defers the mix effect after each pop.
    /// </summary>
    private float delay_cards = 0.6f;
    private float delay_effect = 0.7f;

    /// <summary>
    /// NONE means idle. SelectCard and OnBtn_CancelSelect ignore input in any other state, so the
    /// selection cannot change mid-animation.
    /// </summary>
    private eAniStateEnchant mAniState = eAniStateEnchant.NONE;
    #endregion


    #region FSM
    private void Start()
    {
        OnLocalize();
    }

    /// <summary>
    /// Called from Start and from InitEnchantMainUI. It also matches the message name that NGUI's
    /// Localization sends on a language change.
    /// </summary>
    public void OnLocalize()
    {
        strWaringSelectMax = Localization.Get("COSTUME_ENCHANT_TOO_MANY");
        strWaringEnchantMax = Localization.Get("COSTUME_ENCHANT_TOO_HIGH");
        strWaringSelectFirst = Localization.Get("COSTUME_ENCHANT_SELECT_FIRST");
        strWaringNotMaterial = Localization.Get("COSTUME_ENCHANT_SELECT_MATERIAL");
        strWaringNotEnoughGold = Localization.Get("POPUP1_13");
    }

    /// <summary>
    /// 강화 진행에 따른 애니메이션 처리를 위한 상태가 변경 되는 구조
    /// </summary>
    private void FixedUpdate()
    {
        // NONE and DELAY_EFFECT do nothing. DELAY_EFFECT is a waiting state that only the
        // DelayNextCard coroutine leaves. Because this runs on the fixed timestep, the bar fills
        // by one IncreaseCurrentExp step per physics tick.
        switch (mAniState)
        {
            case eAniStateEnchant.NONE:
                break;
            case eAniStateEnchant.START_ENCHANT:
                AniStartEnchant();
                break;
            case eAniStateEnchant.DELAY_EFFECT:
                break;
            case eAniStateEnchant.POP_NEXTCARD:
                AniPopNextCard();
                break;
            case eAniStateEnchant.EXP_RISE:
                if (Tutorial_Manager.Instance.is_tutorial)
                {
                    AniExpRise_Tuto();
                }
                else
                {
                    AniExpRise();
                }
                break;
            case eAniStateEnchant.LEVEL_UP:
                AniLevelUp();
                break;
            case eAniStateEnchant.GRADE_UP:
                if (Tutorial_Manager.Instance.is_tutorial)
                {
                    AniGradeUp_Tuto();
                }
                else
                {
                    AniGradeUp();
                }
                break;
        }
    }
    #endregion

    #region ani step

    /// <summary>
    /// 강화 시작시를 처리하기 위한 함수
    /// </summary>
    private void AniStartEnchant()
    {
        // The rank-up effect is switched off here so that the off-then-on toggle at the end of the
        // bar fill replays it.
        CardRankUp_EF.SetActive(false);
        mAniState = eAniStateEnchant.POP_NEXTCARD;
    }

    /// <summary>
    /// 강화 단계에 따른 사용되는 카드를 처리하기 위한 함수
    /// </summary>
    private void AniPopNextCard()
    {
        InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> material = null;

        // Each call takes one card from the list that SetMaterialCardcard filled, and it returns
        // null once all cards are used up.
        material = EnchantMaterialList.PopMaterialCard();
        if (material == null)
        {
            // 강화에 사용된 강화재료의 수가 0일 경우 해당 단계를 넘긴다. 
            mAniState = eAniStateEnchant.EXP_RISE;

            Lv_XP_EF.SetActive(true);
            return;
        }

        // The material effect plays now and the mix effect after delay_effect. The state waits in
        // DELAY_EFFECT until DelayNextCard returns it to POP_NEXTCARD, so cards are used one per
        // delay_cards interval.
        MakeEffect(CardMaterial_EF);
        StartCoroutine("DelayEffect", CardMix_EF);
        mAniState = eAniStateEnchant.DELAY_EFFECT;
        StartCoroutine("DelayNextCard");
    }

    private IEnumerator DelayNextCard()
    {
        // For example, with three materials the cards pop at 0, 0.6 and 1.2 seconds. The pop at
        // 1.8 seconds finds none and moves on to EXP_RISE.
        yield return new WaitForSeconds(delay_cards);
        mAniState = eAniStateEnchant.POP_NEXTCARD;
    }

    private IEnumerator DelayEffect(GameObject effect)
    {
        yield return new WaitForSeconds(delay_effect);
        // A null template is skipped silently, so an unassigned effect slot does not stop the
        // sequence.
        if (effect != null)
        {
            GameObject tmpEffect = UnityEngine.Object.Instantiate(effect) as GameObject;
            tmpEffect.transform.parent = effect.transform.parent;
            tmpEffect.transform.localPosition = effect.transform.localPosition;
            tmpEffect.transform.localScale = effect.transform.localScale;
            // Deactivating and then activating forces OnEnable on the clone, so its effect starts
            // from the beginning even though the template may have been active.
            tmpEffect.SetActive(false);
            tmpEffect.SetActive(true);

            // Each clone removes itself after one second, so repeated pops do not pile up effect
            // objects under the parent.
            UnityEngine.GameObject.Destroy(tmpEffect, 1f);
        }
    }

    /// <summary>
    /// Same cloning as DelayEffect but with no wait. The template object itself is never shown or
    /// changed.
    /// </summary>
    private void MakeEffect(GameObject effect)
    {
        if (effect != null)
        {
            GameObject tmpEffect = UnityEngine.Object.Instantiate(effect) as GameObject;
            tmpEffect.transform.parent = effect.transform.parent;
            tmpEffect.transform.localPosition = effect.transform.localPosition;
            tmpEffect.transform.localScale = effect.transform.localScale;
            tmpEffect.SetActive(false);
            tmpEffect.SetActive(true);
            UnityEngine.GameObject.Destroy(tmpEffect, 1f);
        }
    }

    /// <summary>
    /// 강화 카드의 경험치 게이지가 차오르는 것 처리한다.        
    /// </summary>
    private void AniExpRise()
    {
        // The current slider creeps up once per tick until it reaches the next slider. Only then
        // is a level boundary or the end of the fill handled.
        if (EnchantExp.Slider_CurrentExp.value < EnchantExp.Slider_NextExp.value)
        {
            EnchantExp.IncreaseCurrentExp();
        }
        else
        {
            // With no stored before or after row there is no level walk to do, so the animation
            // just finishes with the rank-up effect.
            if (currentEnchantinfo == null ||
                targetEnchantinfo == null)
            {
                mAniState = eAniStateEnchant.NONE;
                Lv_XP_EF.SetActive(false);
                CardRankUp_EF.SetActive(false);
                CardRankUp_EF.SetActive(true);

                return;
            }

            // The target level has been reached. SetTargetCostumeInfo reloads the card from the
            // inventory that the server response rebuilt, and it also clears the materials and
            // resets the bars.
            if (currentEnchantinfo.clothes_grade_cd == targetEnchantinfo.clothes_grade_cd &&
                currentEnchantinfo.enchant_level == targetEnchantinfo.enchant_level)
            {
                mAniState = eAniStateEnchant.NONE;
                SetTargetCostumeInfo(target_costume_seq);
                Lv_XP_EF.SetActive(false);
                CardRankUp_EF.SetActive(false);
                CardRankUp_EF.SetActive(true);
            }
            else
            {
                // The completed level's need_exp is removed from after_exp, and the bar restarts
                // at zero with the leftover as the next value.
                after_exp = after_exp - currentEnchantinfo.need_exp;

                current_exp = 0;

                EnchantExp.SetCurrentExp(current_exp, currentEnchantinfo.need_exp);
                EnchantExp.SetNextExp(after_exp, currentEnchantinfo.need_exp);
                EnchantExp.SetMaterialExp(material_exp);

                var before = currentEnchantinfo;
                // Moves currentEnchantinfo on by one level. If no next row exists the state is
                // left as EXP_RISE.
                currentEnchantinfo = NSUtils.GetNextEnchantInfo(
                    currentEnchantinfo.clothes_kind_cd,
                    currentEnchantinfo.clothes_grade_cd,
                    currentEnchantinfo.enchant_level);

                if (currentEnchantinfo != null)
                {
                    // A level inside the same grade replays only the bar effect. A change of grade
                    // code goes through GRADE_UP, which also redraws the card.
                    if (before.clothes_grade_cd == currentEnchantinfo.clothes_grade_cd)
                    {
                        mAniState = eAniStateEnchant.LEVEL_UP;
                    }
                    else
                    {
                        mAniState = eAniStateEnchant.GRADE_UP;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tutorial copy of AniExpRise. At the end it does not reload the target from the inventory,
    /// because the tutorial card is built from a table index and not from an owned item.
    /// </summary>
    private void AniExpRise_Tuto()
    {
        if (EnchantExp.Slider_CurrentExp.value < EnchantExp.Slider_NextExp.value)
        {
            EnchantExp.IncreaseCurrentExp();
        }
        else
        {
            if (currentEnchantinfo == null ||
                targetEnchantinfo == null)
            {
                mAniState = eAniStateEnchant.NONE;
                Lv_XP_EF.SetActive(false);
                CardRankUp_EF.SetActive(false);
                CardRankUp_EF.SetActive(true);

                return;
            }

            if (currentEnchantinfo.clothes_grade_cd == targetEnchantinfo.clothes_grade_cd &&
                currentEnchantinfo.enchant_level == targetEnchantinfo.enchant_level)
            {
                mAniState = eAniStateEnchant.NONE;
                Lv_XP_EF.SetActive(false);
                CardRankUp_EF.SetActive(false);
                CardRankUp_EF.SetActive(true);
            }
            else
            {
                after_exp = after_exp - currentEnchantinfo.need_exp;

                current_exp = 0;

                EnchantExp.SetCurrentExp(current_exp, currentEnchantinfo.need_exp);
                EnchantExp.SetNextExp(after_exp, currentEnchantinfo.need_exp);
                EnchantExp.SetMaterialExp(material_exp);

                var before = currentEnchantinfo;
                currentEnchantinfo = NSUtils.GetNextEnchantInfo(
                    currentEnchantinfo.clothes_kind_cd,
                    currentEnchantinfo.clothes_grade_cd,
                    currentEnchantinfo.enchant_level);

                if (currentEnchantinfo != null)
                {
                    if (before.clothes_grade_cd == currentEnchantinfo.clothes_grade_cd)
                    {
                        mAniState = eAniStateEnchant.LEVEL_UP;
                    }
                    else
                    {
                        mAniState = eAniStateEnchant.GRADE_UP;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 강화 카드의 레벨업을 나타낸다
    /// </summary>
    private void AniLevelUp()
    {
        // Switching the bar effect off and on replays it at each level step, and the state then
        // returns to filling the bar.
        Lv_Bar_EF.SetActive(false);
        Lv_Bar_EF.SetActive(true);

        mAniState = eAniStateEnchant.EXP_RISE;
    }

    /// <summary>
    /// 강화 카드의 등급이 오르는 걸 보여준다.
    /// </summary>
    private void AniGradeUp()
    {
        // Rebuilds the card from the refreshed inventory instance so that the card art shows the
        // new grade.
        SetTargetCard(target_costume_seq);
        Lv_Bar_EF.SetActive(false);
        Lv_Bar_EF.SetActive(true);

        mAniState = eAniStateEnchant.EXP_RISE;
    }

    /// <summary>
    /// The tutorial has no inventory item to redraw, so only the bar effect is replayed.
    /// </summary>
    private void AniGradeUp_Tuto()
    {
        Lv_Bar_EF.SetActive(false);
        Lv_Bar_EF.SetActive(true);
        mAniState = eAniStateEnchant.EXP_RISE;
    }

    #endregion

    #region enchant main popup system
    /// <summary>
    /// 처음 Get 키로 유지 강화 처음 오픈시 세팅 되는 UI
    /// </summary>
    public void InitEnchantMainUI(Int64 target_costume_seq = 0)
    {
        // The tutorial flag is stored per nickname. Until ResetEnchant_Tuto writes 1, each opening
        // goes through the tutorial and returns early.
        string nickname = CommonDataCenter.m_userInfo.gameNick;
        bool doneTutorial = DataManager.GetData_Byte("TUTO_ENCHNAT_" + nickname) == 1;
        if (!doneTutorial)  //튜토리얼 안했다면.
        {
            Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.TUTO_LOCKER_ENCHNAT_INTRO);
            InitEnchant_Tuto();
            return;
        }

        // The parameter has the same name as the field, so the call below uses the caller's value
        // even though ResetEnchantFlag has just zeroed the field. With the default 0,
        // SetTargetCostumeInfo goes through ResetSelectCard and opens an empty screen.
        OnLocalize();
        ResetEffect();
        ResetEnchantFlag();
        Button_Upgrade.SetPrice(this.enchantCost);
        ResetEnchantList();
        SetTargetCostumeInfo(target_costume_seq);

        ResetClassUpPopup();
        Show();
    }

    /// <summary>
    /// 이펙트 제거
    /// </summary>
    private void ResetEffect()
    {
        // Deactivating every effect means that each later off-then-on toggle starts from a known
        // state.
        CardRankUp_EF.SetActive(false);
        CardMix_EF.SetActive(false);
        Lv_Bar_EF.SetActive(false);
        Lv_XP_EF.SetActive(false);
        CardMaterial_EF.SetActive(false);
    }


    /// <summary>
    /// 강화 플래그 리셋하여 처음 상태로 만든다.
    /// </summary>
    private void ResetEnchantFlag()
    {
        // Returns all selection and animation fields to idle. This also stops any running state
        // machine, because FixedUpdate does nothing while mAniState is NONE.
        this.GradeUp = 0;
        this.mAniState = eAniStateEnchant.NONE;
        this.enchantCost = 0;
        this.after_exp = 0;
        this.material_exp = 0;
        this.current_exp = 0;
        this.target_costume_seq = 0;
        this.material_costume_seq.Clear();
        this.targetEnchantinfo = null;
        this.currentEnchantinfo = null;
    }

    private void ResetEnchantList()
    {
        bool material = this.target_costume_seq != 0;
        this.SetCategoryButton(material);

        // The target and materials are cleared before the list is redrawn, so no list cell stays
        // marked as selected.
        this.target_costume_seq = 0;
        this.material_costume_seq.Clear();
        Wrap_EnchantCostume.UpdateList(this.target_costume_seq, this.material_costume_seq, true);
        this.equip_costume_list.Clear();

        // The worn costumes are read from the character detail each time, so the exclusion follows
        // whatever is equipped when the screen is reset.
        List<Global_ClothesItemInstance> costume_inst_list = CommonDataCenter.GetCharacterDetail().costume_item_list;

        // 강화화면에서 선택 가능한 의상을 현재 착용중인 의상의 리스트에서 제외시킨다.
        for (int i = 0; i < costume_inst_list.Count; i++)
        {
            equip_costume_list.Add(costume_inst_list[i].item_seq);
        }
    }

    private void SetCategoryButton(bool isMaterial)
    {

    }

    private void ResetClassUpPopup()
    {
        // If the class-up popup panel exists it is handed this screen through InitPopup, and
        // otherwise the reference stays as it was.
        UIPanel panel = PanelManager.GetPanel(STRING_COSTUME_CLASSUP);
        if (panel != null)
        {
            this.Popup_CostumeClassUp = panel.GetComponent<Popup_CostumeClassUp>();
            if (this.Popup_CostumeClassUp != null)
            {
                this.Popup_CostumeClassUp.InitPopup(this);
            }
        }
    }

    /// <summary>
    /// 카드 슬롯을 클릭했을때 처리
    /// </summary>
    public void SelectCard(Int64 item_seq)
    {
        // Clicks are dropped while an enchant animation is running, and a zero seq stands for an
        // empty slot.
        if (this.mAniState != eAniStateEnchant.NONE) return;

        if (item_seq == 0)
        {
            // INFO : 존재하지 않는 카드 처리
            return;
        }

        // The first valid click sets the target. Clicking the target again cancels everything. Any
        // other card that is not worn toggles as a material. A worn card clicked while a target
        // exists does nothing.
        if (this.target_costume_seq <= 0)
        {
            // 강화적용할 타겟 코튬을 설정하는 것
            SetEnchantTarget(item_seq);
        }
        else if (this.target_costume_seq == item_seq)
        {
            // 카드취소
            ResetSelectCard();
        }
        else if (this.target_costume_seq != item_seq &&
            equip_costume_list.Contains(item_seq) == false)
        {
            // 강화재료로 사용될 코튬을 설정하는 것
            SetEnchantMetarial(item_seq);
        }

        // Upgrading needs both a target and at least one material. This recheck runs after every
        // branch, including the ones that changed nothing.
        if (this.target_costume_seq != 0 && this.material_costume_seq.Count > 0)
        {
            Button_Upgrade.SetEnable(true);
        }
        else
        {
            Button_Upgrade.SetEnable(false);
        }
    }
    #endregion
    #region set function

    /// <summary>
    /// 강화 적용할 캐릭을 설정한다.
    /// </summary>
    void SetEnchantTarget(Int64 item_seq)
    {
        // A seq that is not in the inventory is ignored and the selection stays unchanged.
        var inventoryItem = CommonDataCenter.m_Inventory.GetClothesItem(item_seq);

        if (inventoryItem == null)
        {
            return;
        }

        // The seq is stored before the checks below. On failure ResetSelectCard clears it again
        // along with the rest of the selection.
        target_costume_seq = item_seq;
        Global_ClothesItemEnchantInfo info = NSUtils.GetEnchantInfo(inventoryItem.info.clothes_type_cd, inventoryItem.info.grade_cd,
            inventoryItem.instance.enchant_level);

        Global_ClothesItemEnchantInfo targetInfo = NSUtils.GetNextEnchantInfo(
                    inventoryItem.info.clothes_type_cd,
                    inventoryItem.info.grade_cd,
                    inventoryItem.instance.enchant_level);

        // A missing next row, or a current row whose need_exp is 0, both mean the costume is
        // already at its maximum. The maximum-level warning is shown and the selection is dropped.
        if (targetInfo == null)
        {
            ResetSelectCard();
            PopupManager.ViewPopup1(strWaringEnchantMax, null, PopupColorType.Yellow);
            return;
        }

        if (info.need_exp == 0)
        {
            ResetSelectCard();
            PopupManager.ViewPopup1(strWaringEnchantMax, null, PopupColorType.Yellow);
            return;
        }

        SetTargetCostumeInfo(item_seq);

        this.SetCategoryButton(true);
    }

    /// <summary>
    /// 강화 재료로 사용될 코드를 설정하는 메서드
    /// </summary>
    void SetEnchantMetarial(Int64 item_seq)
    {
        var inventoryItem = CommonDataCenter.m_Inventory.GetClothesItem(item_seq);

        if (inventoryItem == null)
        {
            return;
        }

        Global_ClothesItemEnchantInfo info = NSUtils.GetEnchantInfo(
                                                inventoryItem.info.clothes_type_cd,
                                                inventoryItem.info.grade_cd,
                                                inventoryItem.instance.enchant_level);

        // A costume with no enchant row for its type, grade and level cannot give experience, so
        // it is refused as a material.
        if (info == null)
        {
            PopupManager.ViewPopup1("강화 재료로 사용할 수 없는 카드입니다.", null, PopupColorType.Yellow);
            return;
        }

        // Clicking a selected material removes it. Adding is refused once ten are selected, so an
        // eleventh click only shows the warning.
        if (material_costume_seq.Contains(item_seq) == false)
        {
            if (material_costume_seq.Count >= 10)
            {
                PopupManager.ViewPopup1(strWaringSelectMax, null, PopupColorType.Yellow);
            }
            else if (targetEnchantinfo != null && targetEnchantinfo.need_exp == 0)
            {
                PopupManager.ViewPopup1(strWaringEnchantMax, null, PopupColorType.Yellow);
            }
            else
            {
                material_costume_seq.Add(item_seq);
            }
        }
        else
        {
            material_costume_seq.Remove(item_seq);
        }

        // The preview and the list are refreshed even when an addition was refused, so the display
        // always matches material_costume_seq.
        SetMaterialCostumeInfo();

        Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, false);
    }

    /// <summary>
    /// Ui에 강화 적용할 코튬의 정도를 UI에 뿌려주는 역할
    /// </summary>
    /// <param name="item_seq">착용중인 코튬의 일련번호</param>
    void SetTargetCostumeInfo(Int64 item_seq)
    {
        // Rebuilds the screen for a new or refreshed target. This path is used both on selection
        // and at the end of the animation.
        this.GradeUp = 0;
        this.target_costume_seq = item_seq;

        // A zero seq clears the whole screen instead of drawing a card.
        if (item_seq == 0)
        {
            ResetSelectCard();
            return;
        }

        this.SetTargetCard(item_seq);
        // Choosing a target always drops the previously chosen materials.
        material_costume_seq.Clear();

        Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, true);
        Button_Upgrade.SetEnable(false);

        var inventoryItem = CommonDataCenter.m_Inventory.GetClothesItem(item_seq);
        Global_ClothesItemEnchantInfo info = NSUtils.GetEnchantInfo(
                                                inventoryItem.info.clothes_type_cd,
                                                inventoryItem.info.grade_cd,
                                                inventoryItem.instance.enchant_level);

        if (info != null)
        {
            Int64 accExp = inventoryItem.instance.current_exp + info.accumulate_exp;

            // With no materials the current and next values are the same progress, so both bars
            // start equal and the material amount is zero.
            this.after_exp = inventoryItem.instance.current_exp;
            this.current_exp = inventoryItem.instance.current_exp;
            this.material_exp = 0;

            this.EnchantExp.SetCurrentExp(inventoryItem.instance.current_exp, info.need_exp);
            this.EnchantExp.SetNextExp(inventoryItem.instance.current_exp, info.need_exp);
            // The same row is passed as both before and after, so the grade display shows no
            // change until materials are added.
            this.GradeChange.SetGrade(inventoryItem.info, info, info);

            this.EnchantMaterialList.Reset();
        }
    }
    private void SetTargetCard(Int64 item_seq)
    {
        // Draws the target card from its inventory instance and swaps the empty-card sprite for
        // the cancel button.
        InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> costumeInfo = CommonDataCenter.m_Inventory.GetClothesItem(item_seq);
        Card_Target.Init(costumeInfo.instance);
        Sprite_EmptyCard.enabled = false;
        Button_CardCancel.SetActive(true);
    }
    private void SetMaterialCostumeInfo()
    {
        // This method expects a target to be set. SelectCard only reaches it through
        // SetEnchantMetarial, which needs target_costume_seq to be nonzero.
        InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> targetInventoryItem =
            CommonDataCenter.m_Inventory.GetClothesItem(target_costume_seq);

        var targetEnchantInfo = NSUtils.GetEnchantInfo(
            targetInventoryItem.info.clothes_type_cd,
            targetInventoryItem.info.grade_cd,
            targetInventoryItem.instance.enchant_level);

        this.GradeUp = 0;
        Int64 materialExpSum = 0;
        int price = 0;

        // Each material gives the material_exp and material_add_cost of its own enchant row. For
        // example, materials giving 50 and 40 exp with costs 100 and 80 make materialExpSum 90 and
        // price 180.
        for (int i = 0; i < this.material_costume_seq.Count; i++)
        {
            Int64 material_seq = material_costume_seq[i];
            var materialInventoryItem = CommonDataCenter.m_Inventory.GetClothesItem(material_seq);

            // 강화화 재료로 사용될 카드들 각각의 EXP를 합쳐서 
            // 대상 카드의 EXP를 진전시킨다

            Global_ClothesItemEnchantInfo materialEnchantInfo = NSUtils.GetEnchantInfo(
                materialInventoryItem.info.clothes_type_cd,
                materialInventoryItem.info.grade_cd,
                materialInventoryItem.instance.enchant_level);

            materialExpSum += materialEnchantInfo.material_exp;
            price += materialEnchantInfo.material_add_cost;
        }

        // The price is set before the maximum-level check below, so the button shows the cost of
        // the current selection even when the preview fails.
        this.enchantCost = price;
        this.Button_Upgrade.SetPrice(this.enchantCost);

        // The preview works on total accumulated experience: experience to reach the current
        // level, plus progress in it, plus material experience. Example: accumulate_exp 300,
        // current_exp 40 and materials 90 give currentTotalExp 340 and afterTotalExp 430, and the level found for
        // 430 is the predicted result.
        Int64 levelStartExp = targetEnchantInfo.accumulate_exp;
        Int64 beforeExp = targetInventoryItem.instance.current_exp;
        Int64 currentTotalExp = levelStartExp + beforeExp;
        Int64 afterTotalExp = materialExpSum + currentTotalExp;

        // Unlike SetTargetCostumeInfo, this stores the total accumulated experience and not
        // progress inside a level. AniExpRise later reduces it level by level.
        this.after_exp = (int)afterTotalExp;

        this.material_exp = (int)materialExpSum;
        // Here the enchant row is looked up by total experience (an Int64 argument) and not by
        // enchant level.
        Global_ClothesItemEnchantInfo afterEnchantInfo = NSUtils.GetEnchantInfo(
            targetInventoryItem.info.clothes_type_cd, targetInventoryItem.info.grade_cd, afterTotalExp);

        // If no row covers the new total, the method returns before the bars, the material cards
        // and the two stored rows are updated.
        if (afterEnchantInfo == null)
        {
            PopupManager.ViewPopup1(strWaringEnchantMax, null, PopupColorType.Yellow);
            return;
        }

        GradeChange.SetGrade(targetInventoryItem.info, targetEnchantInfo, afterEnchantInfo);
        //필요 골다 표시
        this.enchantCost = price;
        this.Button_Upgrade.SetPrice(this.enchantCost);

        // If the level does not change, the bar shows the old and new progress inside the same
        // level. Example: level start 300 with currentTotalExp 340 and afterTotalExp 430 shows current 40 and next
        // 130.
        if (targetEnchantInfo.enchant_level == afterEnchantInfo.enchant_level)
        {
            this.EnchantExp.SetCurrentExp((int)(currentTotalExp - afterEnchantInfo.accumulate_exp), afterEnchantInfo.need_exp);
            this.EnchantExp.SetNextExp((int)(afterTotalExp - afterEnchantInfo.accumulate_exp), afterEnchantInfo.need_exp);
            this.EnchantExp.SetMaterialExp((int)materialExpSum);
        }
        else
        {
            // INFO : 2단계 이상 강화시 처리             
            this.EnchantExp.SetCurrentExp(0, afterEnchantInfo.need_exp);
            this.EnchantExp.SetNextExp((int)(afterTotalExp - afterEnchantInfo.accumulate_exp), afterEnchantInfo.need_exp);
            this.EnchantExp.SetMaterialExp((int)materialExpSum);
        }

        // The material cards placed here are the ones that AniPopNextCard uses up one by one after
        // a successful enchant.
        EnchantMaterialList.SetMaterialCard(this.material_costume_seq);

        // These two rows set where the animation starts and where it stops.
        this.currentEnchantinfo = targetEnchantInfo;
        this.targetEnchantinfo = afterEnchantInfo;
    }

    /// <summary>
    /// 카드 선택해제
    /// </summary>
    private void ResetSelectCard()
    {
        // Clears the card, the bars, the grade display and the material cards. It then resets all
        // flags and the list, so the target, materials and costs all return to zero.
        Card_Target.Init(-1, 0);
        Sprite_EmptyCard.enabled = true;
        Button_CardCancel.SetActive(false);
        EnchantExp.Reset();
        GradeChange.Reset();
        EnchantMaterialList.Reset();
        Button_Upgrade.SetEnable(false);
        ResetEnchantFlag();
        ResetEnchantList();
    }
    private void SetGradeIcon(UISprite sprite, int grade)
    {
        string strGrade = NSUtils.GetClothesGradeName(grade);
        // The sprite name is built from the lowercased grade name. For example, a name "X" gives
        // "card_x_box".
        sprite.spriteName = string.Format("card_{0}_box", strGrade.ToLower());
        sprite.MakePixelPerfect();
    }
    #endregion
    #region BUTTON CALLBACK FUNCTIONS
    public void OnBtn_Help()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        string title = Localization.Get(this.STR_HELP_TITLE_UPGRADE);
        string content = Localization.Get(this.STR_HELP_DESC_UPGRADE);

        // Opens the shared help panel on the costume category, only when that panel and its
        // component can be found.
        UIPanel panel_help = PanelManager.GetPanel("Panel_TotalHelp");

        if (panel_help != null)
        {
            Panel_TotalHelp help = panel_help.GetComponent<Panel_TotalHelp>();
            if (help != null)
            {
                help.Activate(PopupColorType.Yellow);
                help.SetCategory(Shared.eTotalHelpCategory.COSTUME, 1);
            }
        }
    }

    public void OnBtn_UpgradeCostumes()
    {
        // Redraws the list in the target view (flag true) only when a target exists, and keeps the
        // current selection.
        if (target_costume_seq != 0L)
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
            SetCategoryButton(false);

            Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, true);
        }
    }

    public void OnBtn_MaterialCostumes()
    {
        // The material view needs a target first. Without one it shows the select-first warning
        // and the list is not redrawn.
        if (target_costume_seq == 0)
        {
            PopupManager.ViewPopup1(strWaringSelectFirst, null, PopupColorType.Yellow);
        }
        else
        {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
            SetCategoryButton(true);

            Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, false);
        }
    }

    public void OnBtn_CancelSelect()
    {
        if (mAniState != eAniStateEnchant.NONE) return;

        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        // ResetSelectCard has already cleared the target and the materials. The lines after it
        // redraw the list in the target view.
        ResetSelectCard();

        target_costume_seq = 0;
        material_costume_seq.Clear();

        SetCategoryButton(false);
        Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, true);
    }

    public void OnBtn_OrderByGrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        // Any state other than HIGH_GRADE switches to HIGH_GRADE, so the first press always sorts
        // high to low and later presses alternate.
        if (Wrap_EnchantCostume.sortState != UIWrapContent_EnchantCostume.eSortState.HIGH_GRADE)
        {
            Sprite_OrderByIcon.spriteName = strSpriteOrderByHigh;
            Wrap_EnchantCostume.sortState = UIWrapContent_EnchantCostume.eSortState.HIGH_GRADE;
        }
        else
        {
            Sprite_OrderByIcon.spriteName = strSpriteOrderByLow;
            Wrap_EnchantCostume.sortState = UIWrapContent_EnchantCostume.eSortState.LOW_GRADE;
        }
    }

    /// <summary>
    /// 코스츔 강화창을 닫는다
    /// </summary>
    public void OnBtn_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);
        Close();
    }

    public void OnBtn_Upgrade()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0);

        // The checks run in order: target, then at least one material, then enough gold for
        // enchantCost. Only when all three pass does the confirm popup appear.
        if (target_costume_seq == 0L)
        {
            PopupManager.ViewPopup1(strWaringSelectFirst);
            return;
        }

        if (material_costume_seq.Count <= 0)
        {
            PopupManager.ViewPopup1(strWaringNotMaterial);
            return;
        }

        if (CommonDataCenter.GetGOLD() < enchantCost)
        {
            PopupManager.ViewPopup1(strWaringNotEnoughGold);
            return;
        }

        // The confirm popup's accept callback is what actually sends the enchant request.
        PopupManager.ViewPopup2(Localization.Get("COSTUME_ENCHANT_WARNING_UPGRADE"), SendPKEnchantClothesItem, null);
    }
    #endregion

    #region Packet
    /// <summary>
    /// True from sending until the response coroutine resumes. While it is set, repeat
    /// confirmations are dropped and Close does nothing.
    /// </summary>
    private bool isSendPK = false;

    public void SendPKEnchantClothesItem()
    {
        if (isSendPK)
        {
            return;
        }

        isSendPK = true;

        GARVEDEX.CS_EnchantClothesItem enchantClothesItem = new GARVEDEX.CS_EnchantClothesItem();

        enchantClothesItem.item_seq = target_costume_seq;
        // The request carries only the target seq and the material seqs. The server works out the
        // resulting experience and cost itself.
        enchantClothesItem.material_item = this.material_costume_seq;

        string json = LitJson.JsonMapper.ToPacketJson(enchantClothesItem, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        // The response is handled by EnchantClothesItemResponseFunc when the server replies.
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/EnchantClothesItem.aspx", json, EnchantClothesItemResponseFunc);
    }

    IEnumerator EnchantClothesItemResponseFunc(WWW www)
    {
        yield return www;

        isSendPK = false;
        if (www.error == null)
        {
            GARVEDEX.SC_EnchantClothesItem spacket = LitJson.JsonMapper.ToPacketObject<GARVEDEX.SC_EnchantClothesItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            // A memcached error shows its own popup and ends here without changing any local data.
            // Other failure codes fall through with no effect.
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCEED)
            {
                BelmeLia.LOG_ITEM_ITEMUPGRADE logbody = new BelmeLia.LOG_ITEM_ITEMUPGRADE();

                logbody.Level = CommonDataCenter.GetLevel();        // 레벨
                logbody.Grade = CommonDataCenter.m_userInfo.GetGrade(); // 등급
                logbody.UpgradeType = (int)BelmeLia.eUpgradeType.ENCHANT;                 // 강화항목: 1.  "AWAKE"   , 2.  "ENCHANT" 
                logbody.UpgradeItemIDX = String.Format("{0}", spacket.clothes_item_instance.item_index);    // 강화항목IDX (강화 하기이전  코튜 아이템 IDX)
                logbody.UpgradeItemSEQ = String.Format("{0}", spacket.clothes_item_instance.item_seq);    // 강화항목SEQ (강화 하기이전 코문 아이템 SEQ)
                logbody.UpgradeOption = 0;               // 강화옵션: 1. "NORMAL"  , 2. "HALF" , 3. "NOMATERIAL" (인첸트에만 해당)
                logbody.ItemLevelAfter = spacket.clothes_item_instance.enchant_level; //강화 후 코튜 강화 레벨
                // The before level is read here, before the inventory is rebuilt from clothes_list
                // below, so it is still the pre-enchant value.
                Shared.Global_ClothesItemInstance beforeInstance = CommonDataCenter.m_Inventory.GetClothesItem(spacket.clothes_item_instance.item_seq).instance;
                logbody.ItemLevelBefore = beforeInstance.enchant_level;
                // 강화 전코튬 강화 레벨
                logbody.UseGold = CommonDataCenter.GetGOLD() - spacket.game_money;          // 강화로 인한 소비골드
                logbody.UseCash = CommonDataCenter.GetCASH() - spacket.cash;           // 강화로 인한 소비캐쉬
                logbody.UseStoneLv1 = 0;      // 강화로 인해 소비된 강화불가루 아이템수
                logbody.MyGold = spacket.game_money;            // 강화후 보유골드
                logbody.MyCash = spacket.cash;             // 강화나 보유캐쉬
                logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();          // 강화후 보유 강화불가루 아이템수

                logbody.TopClear = CommonDataCenter.m_slog_TopClear;         // 완료 최상위  스테이지
                logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;       // 최근 플레이 스테이지
                logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;        // 최근 스테이지 결과   (승/패/무)
                logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;        // 총 플레이 횟수

                // 로그 전송
                BelmeLiaManager.Instance.SendLog_ITEM_ITEMUPGRADE(logbody);


                // Local currencies are replaced with the server's values and the top menu is
                // redrawn from them.
                CommonDataCenter.SetCASH(spacket.cash);
                CommonDataCenter.SetGOLD(spacket.game_money);

                CommonTopMenuGlobal.UpdateTopMenu();

                // INFO : 강화 결과 복구 처리
                if (spacket.clothes_list != null)
                {
                    CommonDataCenter.m_Inventory.ClearPlayerClothesItem();

                    for (int i = 0; i < spacket.clothes_list.Count; i++)
                    {
                        Global_ClothesItemInstance inst = spacket.clothes_list[i];

                        bool itemResult = CommonDataCenter.m_Inventory.AddClothesItemFromInstance(inst);
                        if (itemResult == false)
                        {
                            continue;
                        }
                    }
                }

                CharacterInstanceDetail characterDetail = CommonDataCenter.GetCharacterDetail();
                // The worn copy of the target is replaced with the rebuilt inventory instance, so
                // the equipped costume data also shows the new enchant level.
                for (int i = 0; i < characterDetail.costume_item_list.Count; i++)
                {
                    Global_ClothesItemInstance costume_inst = characterDetail.costume_item_list[i];
                    if (costume_inst.item_seq == target_costume_seq)
                    {
                        characterDetail.costume_item_list[i] = CommonDataCenter.m_Inventory.GetClothesItem(target_costume_seq).instance;
                        break;
                    }
                }
                CommonDataCenter.SetCharacterInstanceDetail(characterDetail);

                // 강화 애니매이션 화면을 구현하기 위한 추가 코드.
                target_costume_seq = spacket.clothes_item_instance.item_seq;
                material_costume_seq.Clear();

                Wrap_EnchantCostume.UpdateList(target_costume_seq, material_costume_seq, true);
                Button_Upgrade.SetEnable(false);

                Button_Upgrade.SetPrice(0);

                // Starting the state machine here is what makes FixedUpdate begin the card pop and
                // bar fill sequence.
                this.mAniState = eAniStateEnchant.START_ENCHANT;
                SoundManager.PlayEffectSound(eEffectSound.ENCHANT_COSTUME);

                // The main locker room's costume list is refreshed so that it no longer shows the
                // used materials.
                UIPanel panel_main = PanelManager.GetPanel("Panel_MainLockerRoom");
                if (panel_main != null)
                {
                    Panel_MainCostume mainCostume = panel_main.GetComponentInChildren<Panel_MainCostume>();
                    if (mainCostume != null)
                    {
                        mainCostume.UpdateAllCostumeList();
                    }
                }

                // 미션 보상 결과 처리
                AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
            }
        }
    }
    #endregion
    #region 팝업 On/Off 처리
    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Close()
    {
        // The window stays open while a request is outstanding, so the response always finds its
        // screen active.
        if (isSendPK)
        {
            return;
        }
        base.gameObject.SetActive(false);
    }
    #endregion


    #region TUTORIAL

    /// <summary>
    /// Does the same resets as the normal opening, but draws the list with the tutorial variant and
    /// zero as the target, so no real target is preselected.
    /// </summary>
    public void InitEnchant_Tuto()
    {
        this.OnLocalize();
        this.ResetEffect();
        this.ResetEnchantFlag();
        Button_Upgrade.SetPrice(this.enchantCost);
        this.ResetEnchantList();

        this.ResetSelectCard();
        this.material_costume_seq.Clear();

        Wrap_EnchantCostume.UpdateList_Tuto(0, this.material_costume_seq, false);
        Button_Upgrade.SetEnable(false);

        Show();
    }


    /// <summary>
    /// These are table indices of the tutorial target costume, and they are chosen by character
    /// code in SetTargetCostume_Tuto.
    /// </summary>
    int tuto_costume_index;
    private int tuto_costume_index_guy = 22008;
    private int tuto_costume_index_girl = 12017;
    public void SetTargetCostume_Tuto()
    {

        if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY)
        {
            tuto_costume_index = tuto_costume_index_guy;
        }
        else
        {
            tuto_costume_index = tuto_costume_index_girl;
        }

        // The card is drawn from a table index and not from an owned instance, so nothing in the
        // inventory is touched during the tutorial.
        Card_Target.Init(tuto_costume_index, 0);
        Sprite_EmptyCard.enabled = false;
        Button_CardCancel.SetActive(true);

        Global_ClothesItemInfo targetInfo = Global_ClothesItemTable.GetItemInfo(tuto_costume_index);

        // Both rows are looked up at level 1, so the starting grade display shows no change and
        // the bars start at that row's accumulate_exp.
        Global_ClothesItemEnchantInfo currentEnchantInfo = NSUtils.GetEnchantInfo(
            targetInfo.clothes_type_cd,
            targetInfo.grade_cd,
            1);

        Global_ClothesItemEnchantInfo nextEnchantInfo = NSUtils.GetEnchantInfo(
            targetInfo.clothes_type_cd,
            targetInfo.grade_cd,
            1);

        currentEnchantinfo = currentEnchantInfo;
        targetEnchantinfo = nextEnchantInfo;

        EnchantExp.SetCurrentExp((int)currentEnchantInfo.accumulate_exp, currentEnchantInfo.need_exp);
        EnchantExp.SetNextExp((int)currentEnchantInfo.accumulate_exp, currentEnchantInfo.need_exp);
        GradeChange.SetGrade(targetInfo, currentEnchantInfo, currentEnchantInfo);

        current_exp = 0;
        after_exp = 0;

        material_list_tuto.Clear();
        material_seq_tuto = 2;

        Wrap_EnchantCostume.UpdateList_Tuto(1, this.material_costume_seq, false);
    }

    private Int64 material_seq_tuto = 2;
    private List<Int64> material_list_tuto = new List<Int64>();

    private int tuto_material_start_index_guy = 22017;
    private int tuto_material_start_index_girl = 12019;

    public void SetMaterialCostume_Tuto()
    {
        int tuto_material_start_index;

        if (CommonDataCenter.m_characterCustomize.char_cd == CharacterCode.DEFAULT_GUY)
        {
            tuto_material_start_index = tuto_material_start_index_guy;
        }
        else
        {
            tuto_material_start_index = tuto_material_start_index_girl;
        }
        // Each call adds one more material. The loop below recomputes the total over every
        // material added so far.
        material_list_tuto.Add(material_seq_tuto++);
        EnchantMaterialList.SetMaterialCard_Tuto(material_list_tuto);

        after_exp = 0;
        int price = 0;

        // The k-th tutorial material uses the table item at the start index plus k. For example,
        // two materials with material_exp 50 each give after_exp 100.
        for (int i = 0; i < this.material_list_tuto.Count; i++)
        {
            Global_ClothesItemInfo info = Global_ClothesItemTable.GetItemInfo(tuto_material_start_index + i);
            // 강화화 재료로 사용될 카드들 각각의 EXP를 합쳐서 
            // 대상 카드의 EXP를 진전시킨다

            Global_ClothesItemEnchantInfo materialEnchantInfo = NSUtils.GetEnchantInfo(
                info.clothes_type_cd,
                info.grade_cd,
                1);

            after_exp += materialEnchantInfo.material_exp;
            price += materialEnchantInfo.material_add_cost;

        }

        Global_ClothesItemInfo tuto_info = Global_ClothesItemTable.GetItemInfo(tuto_costume_index);

        Global_ClothesItemEnchantInfo tuto_currentEnchantInfo = NSUtils.GetEnchantInfo(
            tuto_info.clothes_type_cd,
            tuto_info.grade_cd,
            1);

        // The predicted row is looked up by the tutorial experience total, in the same way
        // SetMaterialCostumeInfo looks up afterTotalExp.
        Global_ClothesItemEnchantInfo tuto_nextEnchantInfo = NSUtils.GetEnchantInfo(
            tuto_info.clothes_type_cd,
            tuto_info.grade_cd,
            (Int64)after_exp);

        currentEnchantinfo = tuto_currentEnchantInfo;
        targetEnchantinfo = tuto_nextEnchantInfo;

        // The bars use the level-1 row's need_exp, with current_exp, which SetTargetCostume_Tuto
        // set to zero, as the start value.
        EnchantExp.SetCurrentExp(current_exp, currentEnchantinfo.need_exp);
        EnchantExp.SetNextExp(after_exp, currentEnchantinfo.need_exp);
        EnchantExp.SetMaterialExp(after_exp);

        Global_ClothesItemInfo tuto_targetInfo = Global_ClothesItemTable.GetItemInfo(tuto_costume_index);
        GradeChange.SetGrade(tuto_targetInfo, tuto_currentEnchantInfo, tuto_nextEnchantInfo);

        Wrap_EnchantCostume.UpdateList_Tuto(1, this.material_list_tuto, false);
        Button_Upgrade.SetEnable(true);
        Button_Upgrade.SetPrice(price);
    }

    /// <summary>
    /// There is no request or gold check here. The animation starts at once with the rows that
    /// SetMaterialCostume_Tuto stored.
    /// </summary>
    public void OnBtn_Upgrade_Tuto()
    {
        SoundManager.PlayEffectSound(eEffectSound.ENCHANT_COSTUME, 0.0f);
        this.mAniState = eAniStateEnchant.START_ENCHANT;
        Button_Upgrade.SetEnable(false);

        Button_Upgrade.SetPrice(0);
        material_list_tuto.Clear();
        Wrap_EnchantCostume.UpdateList_Tuto(1, this.material_list_tuto, true);
    }

    public void ResetEnchant_Tuto()
    {
        string nickname = CommonDataCenter.m_userInfo.gameNick;
        // The key must match the one read in InitEnchantMainUI. After it is saved, the reopening
        // below takes the normal path.
        DataManager.PutData_Byte("TUTO_ENCHNAT_" + nickname, 1);    //튜토 완료.
        DataManager.Save();

        InitEnchantMainUI();
    }
    #endregion
}
