/*
 * Help window that sorts all game tips into six category lists and shows, for the chosen category,
 * subcategory tabs with a localized title, description and a matching preloaded image. A separate
 * feedback category is shown as a swipeable list of items with round page markers, one of them
 * picked at random. Activate sets the colour theme, rebuilds the tip lists, creates image objects
 * once per image name, selects GAMEPLAY and shows the panel. Closing plays the scale and alpha
 * tweens in reverse, and FinishTweenScale deactivates the object only while isExit is set by
 * OnBtn_Close.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Panel_TotalHelp : MonoBehaviour {
    /// <summary>
    /// Points at one of the category lists, not a copy; set by SetCategory and read by
    /// SetDescription and SetDescImg.
    /// </summary>
    List<GameTip> tipCurrent;

    public RadioButton Buttons_Category;
    public RadioButton Buttons_SubCategory; 
    /// <summary>
    /// Tab labels; when the current list is shorter than this array, the remaining labels keep
    /// their earlier text.
    /// </summary>
    public UILabel[] Text_SubCategory;

    public GameObject Img_Parent;

    public UILabel Text_SubTitle;
    public UILabel Text_Desc;
    public UIScrollView Scroll_Desc;

	public UISprite Sprite_Head;
	public UIButton Button_Close;
	public UISprite Sprite_BoxBG;
	public UISprite[] Sprite_MainBG;
	public UISprite[] Sprite_SubBG;

    public Feedback_Item item;

    public UIGrid item_grid;
    public UIScrollView drag_panel;
    public UIScrollBar item_scrollbar;
    public UIGrid round_grid;
    public UISprite sprite_round;
    List<GameTip> tipGamePlay = new List<GameTip>();
    List<GameTip> tipStat = new List<GameTip>();
    List<GameTip> tipCostume = new List<GameTip>();
    List<GameTip> tipClub = new List<GameTip>();
    List<GameTip> tipTerm = new List<GameTip>();
    List<GameTip> tipEtc = new List<GameTip>();
    /// <summary>
    /// Image objects keyed by image name, created once and reused; tips that share an image name
    /// share one object.
    /// </summary>
    Dictionary<string, GameObject> dic_DescImg = new Dictionary<string, GameObject>();

    /// <summary>
    /// Filled on the first FEEDBACK selection and never cleared afterwards.
    /// </summary>
    List<GameTip> tipFeedback = new List<GameTip>();

    /// <summary>
    /// One marker per feedback item in the same order; round_idx is the index of the highlighted
    /// marker.
    /// </summary>
    List<UISprite> rounds = new List<UISprite>();
    int round_idx;
	PopupColorType m_ColorType = PopupColorType.Blue;
    /// <summary>
    /// Set only by the close button, so a tween finish with this false leaves the panel open.
    /// </summary>
    bool isExit = false;

	/// <summary>
	/// Sprite names per colour theme; only Blue and Yellow entries are added, so the panel's theme
	/// must be one of these two.
	/// </summary>
	Dictionary<PopupColorType, string> Dict_HeadSpriteNames = new Dictionary<PopupColorType, string>();
	Dictionary<PopupColorType, string> Dict_ButtonSpriteNames = new Dictionary<PopupColorType, string>();
	Dictionary<PopupColorType, string> Dict_BoxSpriteName = new Dictionary<PopupColorType, string>();
	Dictionary<PopupColorType, string> Dict_MainBGSpriteNames = new Dictionary<PopupColorType, string>();
	Dictionary<PopupColorType, string> Dict_SubBGSpriteNames = new Dictionary<PopupColorType, string>();

	void Awake() {
		Dict_HeadSpriteNames.Add(PopupColorType.Blue, "popup_head_04");
		Dict_HeadSpriteNames.Add(PopupColorType.Yellow, "popup_head_01");

		Dict_ButtonSpriteNames.Add(PopupColorType.Blue, "bt_18");
		Dict_ButtonSpriteNames.Add(PopupColorType.Yellow, "bt_01");

		Dict_BoxSpriteName.Add(PopupColorType.Blue, "popup_box_04");
		Dict_BoxSpriteName.Add(PopupColorType.Yellow, "popup_box_01");

		Dict_MainBGSpriteNames.Add(PopupColorType.Blue, "box_28");
		Dict_MainBGSpriteNames.Add(PopupColorType.Yellow, "box_08");

		Dict_SubBGSpriteNames.Add(PopupColorType.Blue, "box_29");
		Dict_SubBGSpriteNames.Add(PopupColorType.Yellow, "box_17");
	}

    void OnEnable() {
        isExit = false;
        // Restarts the opening scale and alpha tweens from their first frame each time the object
        // becomes active.
        this.gameObject.GetComponent<TweenScale>().PlayForward();
        this.gameObject.GetComponent<TweenAlpha>().PlayForward();
        this.gameObject.GetComponent<TweenScale>().enabled = true;
        this.gameObject.GetComponent<TweenAlpha>().enabled = true;
        this.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        this.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
    }
    void OnDisable() {
        // Cleared again so that a later opening does not start in the closing state.
        isExit = false;
    }

	/// <summary>
	/// Null entries in the background arrays are skipped.
	/// </summary>
	public void SetPopupSpriteColor ()
	{
		Sprite_Head.spriteName = Dict_HeadSpriteNames[m_ColorType];
		Button_Close.normalSprite = Dict_ButtonSpriteNames[m_ColorType];
		Sprite_BoxBG.spriteName = Dict_BoxSpriteName[m_ColorType];
		for(int i = 0; i < Sprite_MainBG.Length; i++)
		{
			var sprite = Sprite_MainBG[i];
			if(sprite != null)
				sprite.spriteName = Dict_MainBGSpriteNames[m_ColorType];
		}
		for(int i = 0; i < Sprite_SubBG.Length; i++)
		{
			var sprite = Sprite_SubBG[i];
			if(sprite != null)
				sprite.spriteName = Dict_SubBGSpriteNames[m_ColorType];
		}
	}

    public void Activate(PopupColorType colorType = PopupColorType.Blue) {
        m_ColorType = colorType;
		SetPopupSpriteColor();
        // Lists are rebuilt from the tip table on every Activate; image objects are only ever
        // added, never removed.
        InitTipList();
        InitTipImg();
        // Every opening starts on GAMEPLAY with the first tab selected.
        SetCategory(eTotalHelpCategory.GAMEPLAY);
        this.gameObject.SetActive(true);
    }
    public void OnBtn_Close() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        // Only raises the flag and reverses the tweens; the object stays active until
        // FinishTweenScale runs with the flag set.
        isExit = true;
        this.gameObject.GetComponent<TweenScale>().PlayReverse();
        this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
    }
    public void FinishTweenScale() {
        if (isExit) {
            this.gameObject.SetActive(false);
            isExit = false;
        }
    }
    private void InitTipList() {
        // Cleared first so that a repeated Activate does not add the same tips twice.
        ClearGameTipList();

        List<GameTip> tips = Global_GameTipTable.GetAllTip();
        for (int i = 0; i < tips.Count; i++) {
            GameTip tip = tips[i];
            switch (tip.category) {
                case eTotalHelpCategory.GAMEPLAY:   tipGamePlay.Add(tip); break;
                case eTotalHelpCategory.STAT:       tipStat.Add(tip); break;
                case eTotalHelpCategory.COSTUME:    tipCostume.Add(tip); break;
                case eTotalHelpCategory.CLUB:       tipClub.Add(tip); break;
                case eTotalHelpCategory.TERM:       tipTerm.Add(tip); break;
                case eTotalHelpCategory.ETC:        tipEtc.Add(tip); break;

                // Tips of FEEDBACK or any other category are ignored here; feedback tips come from
                // a separate table call.
                default: break;
            }
        }
    }

    private void ClearGameTipList() {
        tipGamePlay.Clear();
        tipStat.Clear();
        tipCostume.Clear();
        tipClub.Clear();
        tipTerm.Clear();
        tipEtc.Clear();
    }

    private void InitTipImg() {
        List<GameTip> tips = Global_GameTipTable.GetAllTip();
        for (int i = 0; i < tips.Count; ++i) {
            GameTip tip = tips[i];
            if (string.IsNullOrEmpty(tip.imgName)) continue;
            // Skips names already created, so each image name makes exactly one object.
            if (dic_DescImg.ContainsKey(tip.imgName)) continue;
            GameObject go = CDNImageDrawer.instance.MakeStatDescriptionImageObject(tip.imgName, Img_Parent);
            dic_DescImg.Add(tip.imgName, go);
            // Created hidden; SetDescImg turns on the one that matches the selected tip.
            go.SetActive(false);
        }
    }

    public void OnBtn_Category1() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.GAMEPLAY);
    }
    public void OnBtn_Category2() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.STAT);
    }
    public void OnBtn_Category3() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.COSTUME);
    }
    public void OnBtn_Category4() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.CLUB);
    }
    public void OnBtn_Category5() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.TERM);
    }
    public void OnBtn_Category6() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetCategory(eTotalHelpCategory.ETC);
    }
    public void SetCategory(eTotalHelpCategory category, int subCategory_index = 0) {
        switch (category) {
            case eTotalHelpCategory.GAMEPLAY: tipCurrent = tipGamePlay; break;
            case eTotalHelpCategory.STAT: tipCurrent = tipStat; break;
            case eTotalHelpCategory.COSTUME: tipCurrent = tipCostume; break;
            case eTotalHelpCategory.CLUB: tipCurrent = tipClub; break;
            case eTotalHelpCategory.TERM: tipCurrent = tipTerm; break;
            case eTotalHelpCategory.ETC: tipCurrent = tipEtc; break;
            case eTotalHelpCategory.FEEDBACK: 
                tipCurrent = tipFeedback; 
                // Picks a random feedback page; this branch returns early and skips the
                // subcategory buttons. The feedback list is built once, on its first showing.
                if (tipFeedback.Count == 0) Init_FeedBack_List();
                SetFeedback(UnityEngine.Random.Range(0, tipFeedback.Count));
                return;
        }
        // Only the first Text_SubCategory.Length tips get a tab label; with six labels and four
        // tips, labels 4 and 5 are left unchanged.
        for (int i = 0; i < Text_SubCategory.Length; i++)
        {
        	if (i < tipCurrent.Count)
                Text_SubCategory[i].text = Localization.Get(tipCurrent[i].strSubCategoryKey);
        }
        // The tab group is given the tip count of the selected category.
        Buttons_SubCategory.ActiveButton(tipCurrent.Count);
        SetDescription(subCategory_index);
        // The enum value minus one is the button index, e.g. a category with value 1 selects
        // button 0.
        Buttons_Category.SetButton((int)category - 1);
        Buttons_SubCategory.SetButton(subCategory_index);
    }
    
    public void OnBtn_SubCategory1() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetDescription(0);
    }
    public void OnBtn_SubCategory2() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetDescription(1);
    }
    public void OnBtn_SubCategory3() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetDescription(2);
    }
    public void OnBtn_SubCategory4() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetDescription(3);
    }
    public void OnBtn_SubCategory5() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        SetDescription(4);
    }

    private void SetDescription(int index) {
        // Out-of-range indexes leave the previous text and image in place; the fifth tab on a
        // category with three tips does nothing.
        if (index < 0 || tipCurrent.Count <= index) return;

        Text_SubTitle.text = Localization.Get(tipCurrent[index].strSubTitleKey);
        Text_Desc.text = Localization.Get(tipCurrent[index].strDescKey);

        // The collider is fitted to the new text and the scroll view reset, so the new description
        // is shown from its start.
        Text_Desc.ResizeCollider();
        Scroll_Desc.ResetPosition();

        SetDescImg(index);
    }

    private void SetDescImg(int index) {
        var enumerator = dic_DescImg.GetEnumerator();
        while (enumerator.MoveNext()) {
            var item = enumerator.Current;
            // Only the image whose name equals the tip's imgName is shown; a tip with no image
            // hides all of them.
            if (item.Key.CompareTo(tipCurrent[index].imgName) == 0)
                item.Value.SetActive(true);
            else
                item.Value.SetActive(false);
        }
    }

    private void Init_FeedBack_List() {
        List<GameTip> tips = Global_GameTipTable.GetAllFeedBack();
        for (int i = 0; i < tips.Count; ++i) {
            GameTip tip = tips[i];
            tipFeedback.Add(tip);
            // Each feedback tip gets an item and a round marker cloned from templates, both
            // parented to their grids at unit scale; the item is given its index i.
            var item = Instantiate(this.item) as Feedback_Item;
            item.transform.parent = item_grid.transform;
            item.transform.localScale = UnityEngine.Vector3.one;
            item.Init_Item(tip, i);

            var round = Instantiate(sprite_round) as UISprite;
            round.transform.parent = round_grid.transform;
            round.transform.localScale = UnityEngine.Vector3.one;
            rounds.Add(round);
        }
        // The template marker is hidden after cloning, so only the clones are visible.
        sprite_round.gameObject.SetActive(false);

        // One scrollbar step per feedback item.
        item_scrollbar.numberOfSteps = tips.Count;
        item_grid.Reposition();
        round_grid.Reposition();
    }

    private void SetFeedback(int index) {
        // Unhighlights the old marker before moving; rounds must already hold the markers that
        // Init_FeedBack_List creates.
        rounds[round_idx].spriteName = "ob_58";
        round_idx = index;

        // Scroll position comes from the index; with 5 tips, index 2 gives 2/4=0.5. A single tip
        // stays at the start.
        float value = tipFeedback.Count > 1 ? round_idx / (tipFeedback.Count - 1f) : 0f;
        item_scrollbar.value = value;
        // Highlights the marker of the newly selected item.
        rounds[round_idx].spriteName = "ob_57";
    }

    public void OnChange_value() {
        // Reads the item that the grid's centering component has centered; nothing happens while
        // none is centered or when it is already the highlighted one.
        GameObject centerObj = item_grid.GetComponent<UICenterOnChild>().centeredObject;
        if (centerObj == null) return;
        int idx = centerObj.GetComponent<Feedback_Item>().Get_Order();
        if(idx == round_idx) return;
        SetFeedback(idx);
    }
}
