/*
 * Shows the result of a costume draw and lets the player wear the costume or draw again. A
 * Show_BoxPopup_* call records the draw kind, shows its repeat price and spawns a short-lived box
 * effect in front of the main camera. After delay_card seconds it fades the card popup in through
 * Show. InitCard fills the card with the drawn costume, its stats, grade effect and sound. Wearing
 * sends a put-on request, and isSendingPK stays raised until the reply arrives.
 */
using UnityEngine;
using System.Collections;

using Shared;
using System.Collections.Generic;

using LitJson;

public class Popup_CostumeResult : MonoBehaviour 
{
	/// <summary>
	/// Item indexes of the three draw kinds, the same values ShopCostume_RandomPick counts and
	/// looks up in Global_BuyItemTable.
	/// </summary>
	const int itemIndex_AllDraw = 100;
	const int itemIndex_CostumeDraw = 101;
	const int itemIndex_AccDraw = 102;

	public GameObject Button_ReBuy;
	public GameObject Button_NotReBuy;

	public UILabel Text_Title;
	public UILabel Text_Desc;
	public UILabel Text_Desc2;

	public UIButton Button_Wear;
	public UIButton Button_Wear2;
	public UILabel Text_Price;
	/// <summary>
	/// Lifetime of the spawned box effect, set apart from delay_card: with the defaults 3 and 2,
	/// the box effect stays on screen one second after the card popup appears.
	/// </summary>
	public float delay_box = 3f;
	public float delay_card = 2f;

	public CostumeCard_BigNew Card_Costume;

	public GameObject Popup;
	public TweenAlpha TweenAlpha_Info;
	public GameObject Card_A_EF;
	public GameObject Card_S_EF;
	public GameObject Card_SS_EF;

	public GameObject CardBack_A_EF;
	public GameObject CardBack_B_EF;

	public GameObject Box_R_EF;
	public GameObject Box_V_EF;
	public GameObject Box_Y_EF;

	int m_costume_index;
	InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> m_costume;

	/// <summary>
	/// Draw kind of the last box shown; each Show_BoxPopup_* method sets it and OnBtn_Repurchase
	/// reads it for its price check and request.
	/// </summary>
	int m_drawItem_index = 100;

	/// <summary>
	/// Raised while a put-on request is open; while it is set, OnBtn_OK does not close and
	/// OnBtn_Wear does not send again.
	/// </summary>
	private bool isSendingPK = false;
	private int m_draw_index = 0;

	/// <summary>
	/// The popup is reused, and a successful wear leaves both wear buttons disabled on "bt_04", so
	/// they are restored to "bt_02" here. isCanRebuy picks exactly one of the two rebuy buttons to
	/// show.
	/// </summary>
	public void InitCard(InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> costume, bool isCanRebuy = true )
	{
		m_costume = costume;

		Text_Title.text = Localization.Get(costume.info.item_name);


		SetCostumeStat (costume);
		Button_Wear.enabled = true;
		Button_Wear.normalSprite = "bt_02";
		Button_Wear2.enabled = true;
		Button_Wear2.normalSprite = "bt_02";

		Card_Costume.Init (costume.instance);



		if (isCanRebuy) {
			Button_ReBuy.SetActive (true);
			Button_NotReBuy.SetActive (false);
		} else {
			Button_ReBuy.SetActive (false);
			Button_NotReBuy.SetActive (true);
		}


		SetCardEffect ((eClothesGrade)costume.info.grade_cd);
		PlayEffectSound((eClothesGrade)costume.info.grade_cd);
	}

	/// <summary>
	/// Each stat is the table base value plus the accumulated increase for the instance's enchant
	/// level, e.g. init_power 10 with acc_inc_power 5 shows 15. With no pattern row, the base
	/// values are shown unchanged.
	/// </summary>
	void SetCostumeStat(InventoryItem<Global_ClothesItemInfo, Global_ClothesItemInstance> costume)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		int[] statArray = {
			costume.info.init_power,
			costume.info.init_mental,
			costume.info.init_impact,
			costume.info.init_control
		};

		Global_ClothesItemEnchantPatternInfo enhant_pattern_info = Global_ClothesItemEnchantPatternTable.GetInfo(costume.info.enchant_pattern_index, costume.instance.enchant_level);

		if (enhant_pattern_info != null)
		{
			statArray[0] += enhant_pattern_info.acc_inc_power;
			statArray[1] += enhant_pattern_info.acc_inc_mental;
			statArray[2] += enhant_pattern_info.acc_inc_impact;
			statArray[3] += enhant_pattern_info.acc_inc_control;
		}

		sb.AppendFormat("{0} : [FFF300]{1}[-]\n", Localization.Get("STAT_POWER"), statArray[0]);
		sb.AppendFormat("{0} : [FFF300]{1}[-]\n", Localization.Get("STAT_MENTAL"), statArray[1]);
		sb.AppendFormat("{0} : [A3EFFF]{1}[-]\n", Localization.Get("STAT_IMPACT"), statArray[2]);
		sb.AppendFormat("{0} : [A3EFFF]{1}[-]", Localization.Get("STAT_CONTROL"), statArray[3]);

		Text_Desc.text = sb.ToString();
		Text_Desc2.text = string.Empty;
	}

	/// <summary>
	/// Grade A lights the A front and A back effects, and grade B lights only the B back effect.
	/// Any other grade, S included, falls to default, which turns all five effect objects off.
	/// </summary>
	void SetCardEffect(eClothesGrade grade)
	{
		switch (grade) {
		case eClothesGrade.A_GRADE:
			Card_A_EF.SetActive (true);
			Card_S_EF.SetActive (false);
			Card_SS_EF.SetActive (false);
			CardBack_A_EF.SetActive (true);
			CardBack_B_EF.SetActive (false);
			break;
		case eClothesGrade.B_GRADE:
			Card_A_EF.SetActive (false);
			Card_S_EF.SetActive (false);
			Card_SS_EF.SetActive (false);
			CardBack_A_EF.SetActive (false);
			CardBack_B_EF.SetActive (true);
			break;
		default:
    			Card_A_EF.SetActive (false);
			Card_S_EF.SetActive (false);
			Card_SS_EF.SetActive (false);
			CardBack_A_EF.SetActive (false);
			CardBack_B_EF.SetActive (false);
			break;
		}
	}

	void PlayEffectSound(eClothesGrade grade)
	{
		switch (grade) {
		case eClothesGrade.S_GRADE:
			SoundManager.PlayEffectSound (eEffectSound.BUY_COSTUME_RANK_S, 0f);
			break;
		case eClothesGrade.A_GRADE:
			SoundManager.PlayEffectSound (eEffectSound.BUY_COSTUME_RANK_A, 0f);
			break;
		case eClothesGrade.B_GRADE:
			SoundManager.PlayEffectSound (eEffectSound.BUY_COSTUME_RANK_B, 0f);
			break;
		}
	}


	public void Show_BoxPopup_AllRandom(){

		m_drawItem_index = itemIndex_AllDraw;

		// The label shows continue_buy_price, the repeat price OnBtn_Repurchase checks; a missing
		// table row would make this dereference throw. The effect sits 1000 units along the main
		// camera's local z and is destroyed after delay_box.
		int costumePrice = Global_BuyItemTable.GetInfoByItemIndex(m_drawItem_index).continue_buy_price;
		Text_Price.text = costumePrice.ToString();

		GameObject tempEffect = (GameObject)Instantiate (Box_R_EF);
		tempEffect.transform.parent = Camera.mainCamera.transform;
		tempEffect.transform.localPosition = new Vector3 (0f, 0f, 1000f);
		tempEffect.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy (tempEffect, delay_box);

		// The card content stays hidden until BoxEffect calls Show. The object must be active
		// first, because Unity cannot start a coroutine on an inactive object.
		Popup.SetActive (false);
		this.gameObject.SetActive (true);

		StartCoroutine(BoxEffect ());
	}

	public void Show_BoxPopup_CostumeRandom(){
		
		m_drawItem_index = itemIndex_CostumeDraw;

		int costumePrice = Global_BuyItemTable.GetInfoByItemIndex(m_drawItem_index).continue_buy_price;
		Text_Price.text = costumePrice.ToString();

		GameObject tempEffect = (GameObject)Instantiate (Box_V_EF);
		tempEffect.transform.parent = Camera.mainCamera.transform;
		tempEffect.transform.localPosition = new Vector3 (0f, 0f, 1000f);
		tempEffect.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy (tempEffect, delay_box);

		Popup.SetActive (false);
		this.gameObject.SetActive (true);

		StartCoroutine(BoxEffect ());
	}

	public void Show_BoxPopup_AccRandom(){
		m_drawItem_index = itemIndex_AccDraw;

		int costumePrice = Global_BuyItemTable.GetInfoByItemIndex(m_drawItem_index).continue_buy_price;
		Text_Price.text = costumePrice.ToString();

		GameObject tempEffect = (GameObject)Instantiate (Box_Y_EF);
		tempEffect.transform.parent = Camera.mainCamera.transform;
		tempEffect.transform.localPosition = new Vector3 (0f, 0f, 1000f);
		tempEffect.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy (tempEffect, delay_box);

		Popup.SetActive (false);
		this.gameObject.SetActive (true);

		StartCoroutine(BoxEffect ());
	}




	IEnumerator BoxEffect () {
		yield return new WaitForSeconds (delay_card);
		Show ();
	}

	public void Show ()
	{
		Popup.SetActive (true);
		TweenAlpha_Info.enabled = true;
		// Resetting before PlayForward restarts the info fade from its first value on every show.
		TweenAlpha_Info.ResetToBeginning ();
		TweenAlpha_Info.PlayForward ();
		this.gameObject.SetActive (true);
	}

	public void Close ()
	{
		this.gameObject.SetActive (false);
	}

	public void OnBtn_OK()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0f);

		// Closing is refused while a put-on request is open; the click sound plays either way.
		if (!isSendingPK) {
			Close ();
		}
	}

    public void OnBtn_Repurchase()
    {
        SoundManager.PlayEffectSound(eEffectSound.BUY_COSTUME_BUTTON, 0f);

        // When cash is below the repeat price, a two-button popup offers
        // Panel_CashShop.BuyCashPopup and no request is sent.
        if (CommonDataCenter.GetCASH() < Global_BuyItemTable.GetBuyItemInfo(m_drawItem_index).continue_buy_price)
        {
            PopupManager.ViewPopup2(Localization.Get("POPUP_CONFIRM_BUY_CASH"),
                new System.Action(Panel_CashShop.BuyCashPopup),
                null, PopupColorType.Yellow);
            return;
        }

        SendPKRandomPickAll(m_drawItem_index);
    }

	public void OnBtn_Wear()
	{
		SoundManager.PlayEffectSound (eEffectSound.BASIC_BUTTON, 0f);

		if (!isSendingPK) {
			SendPKPutOnItem (m_costume.instance.item_seq);
		}
	}

	void SendPKPutOnItem(long item_seq)
	{
		// Raised before sending, so a second Wear or an OK press during the round trip is ignored.
		isSendingPK = true;

		GARVEDEX.CS_PutOnItem packet = new GARVEDEX.CS_PutOnItem();
		packet.itemSeq = item_seq;

		string sendMsg = JsonMapper.ToPacketJson (packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/PutOnItem.aspx", sendMsg, PutOnItemResponseFunc, true, false);
	}


	IEnumerator PutOnItemResponseFunc(WWW www)
	{
		yield return www;

		// Cleared before any check, so a network error or a failure code still unlocks OK and
		// Wear.
		isSendingPK = false;

		if (www.error == null)
		{
			GARVEDEX.SC_PutOnItem spacket = JsonMapper.ToPacketObject<GARVEDEX.SC_PutOnItem> (www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

			// Error codes other than the memcached error and success get no message.
			if (spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup ();

				yield break;
			}

			if (spacket.error_info.error_code == eErrorCode.ERR_SUCCEED)
			{
				CommonDataCenter.SetCharacterDetailInstance(spacket.char_equip_instance);

				Button_Wear.enabled = false;
				Button_Wear.normalSprite = "bt_04";
				Button_Wear2.enabled = false;
				Button_Wear2.normalSprite = "bt_04";

				//9. 캐릭터 로딩
				Character character = CharacterManager.GetCharacter();

				if (character != null && character.gameObject.activeSelf)
				{
					CharacterManager.LoadCharacter (null);
				}

				PopupManager.ViewPopup1 (Localization.Get ("POPUP_SUCCESS_EQUIP"), null, PopupColorType.Yellow, false);
			}
		}	
	}

	public void SendPKRandomPickAll(int draw_index)
	{
	}

	IEnumerator RandomPickAllResponseFunc(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
		}
	}
}
