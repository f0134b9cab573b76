/*
 * Club enchant popup that shows current and next stat values, star level and an animated arrow
 * row, and sends the enchant request to its parent by message name. The enchant button stays
 * disabled from a click until OnSCEnhanceClubItem re-enables it.
 */
using UnityEngine;


public class Popup_Item_Club3 : ItemPopup
{
    public UISprite[] Sprite_Arrow = new UISprite[5];

    public UILabel[] label_CurrentVals;
    public UILabel[] label_NextVals;
    public UISprite[] sprite_Stars;
    public UILabel label_Price;
    public UIButton btn_EnchantEnd;
    public UIButton btn_Enchant;
    public GameObject[] effect_Stars;
    public UILabel label_EnchantProb;

    public TweenScale Ani_Scale;
    private float aniTime = 0;
    private int curArrow = 0;
    /// <summary>
    /// Seconds between arrow frames.
    /// </summary>
    public float deleyArrow = 0.5f;

    private int enchantLevel;

    private string callback_Enchant;

    private string callback_PopupClose;

	// Use this for initialization
	void Start()
    {

	}

    // Update is called once per frame
    protected override void Update()
    {
        // Runs only the arrow animation; base.Update is not called here.
        Ani_Arrow();
    }
    public override void show()
    {
        // Hides the background blur and plays the scale tween in place of the base show.
        if (sprite_Background_Blur != null)
        {
            sprite_Background_Blur.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        Ani_Scale.enabled = true;
        Ani_Scale.PlayForward();
    }
	// 에니메이션
	void Ani_Arrow()
	{
		// Every deleyArrow seconds all arrows move to the next of three frames, "cps_box09_01",
		// "_02" and "_03", then back to the first.
		aniTime += Time.fixedDeltaTime;

		if (aniTime > deleyArrow)
		{
			for (int i = 0; i < Sprite_Arrow.Length; ++i)
			{
				Sprite_Arrow[i].spriteName = "cps_box09_0" + (curArrow + 1);
			}
			curArrow = (curArrow + 1) % 3;
			aniTime = 0;
		}
	}

	public void SetCallback(string func_enchant)
    {
        callback_Enchant = func_enchant;
    }

    public void SetCallback(string func_enchant, string func_PopupClose)
    {
        callback_Enchant = func_enchant;
        callback_PopupClose = func_PopupClose;
    }

    public void OnBtn_Enchant()
    {
		if ( parent != null )
		{
            // Disabled before the request so repeat clicks cannot send a second enchant before the
            // reply.
            btn_Enchant.isEnabled = false;
            parent.SendMessage(callback_Enchant, itemIdx);
        }
    }
    // 서버에서 강화 클럽 정보 받은후 불려 진다.  브로드 에서 받았을때 
    public void OnSCEnhanceClubItem()
    {
        btn_Enchant.isEnabled = true;
    }

    /// <summary>
    /// Shows the first level stars and hides the rest; level 3 shows stars 0 to 2.
    /// </summary>
    void SetEnchantAreaForLevel(int level)
    {
        for (int i = 0; i < sprite_Stars.Length; i++)
            sprite_Stars[i].gameObject.SetActive(i < level);
    }

    public void Initialize(Shared.ClubItemInstance item_info, bool show_Effect = false)
    {

    }

    public void SetEffectOff()
    {
        for (int i = 0; i < effect_Stars.Length; i++)
        {
            effect_Stars[i].gameObject.SetActive(false);
        }
    }

	public void ShowStarEffect( int level )
	{
		// level counts from 1, so level 1 turns on the first effect.
		effect_Stars[level - 1].gameObject.SetActive( true );
	}

    /// <summary>
    /// Each stat shows base plus bonus; base 10 with current 2 and next 4 shows "12" and "14".
    /// </summary>
    void SetPopupContents(int[] base_vals, int[] current_vals, int[] next_vals)
    {
        for (int i = 0; i < 4; i++)
        {
            label_CurrentVals[i].text = (base_vals[i] + current_vals[i]).ToString();
            label_NextVals[i].text = (base_vals[i] + next_vals[i]).ToString();
        }
    }

    void SetEnchantPrice(int item_idx, int level)
    {

    }

    protected override void OnBtn_Close()
    {
        // Sends the close message with no argument, unlike the enchant message, which carries the
        // item index.
        if ( parent != null )
            parent.SendMessage( callback_PopupClose );

        base.OnBtn_Close();
    }
}
