/*
 * Fills and shows a popup describing one piece of equipment, either a base club or a ball.
 * ShowBuyItemInfo looks the item up in the player's inventory by sequence number, while
 * ShowItemInfo looks up static table data by item index. Both first reset the popup with InitUI,
 * then route to SetBaseClubInfo or SetBallInfo. Those set the shared name labels, rebuild the item
 * image and switch on the matching stat section. The popup is activated only after a lookup
 * succeeds; a missing item returns early and leaves the popup in its previous active state.
 */
using UnityEngine;

public class Popup_BuyItemInfo : MonoBehaviour {

	public UILabel Label_Title;                 // 타이틀

	public GameObject GameObject_ImageParent;   // 이미지 원래 오브젝트
	/// <summary>
	/// Image instance made by CDNImageDrawer under GameObject_ImageParent; this popup destroys it
	/// before making a replacement, so only one image exists at a time.
	/// </summary>
	private GameObject GameObject_Image;        // 이미지 오브젝트

	public UILabel[] Label_ProductNames;        // 아이템 이름

	public GameObject GameObject_ClubBag;       // Club Bag 외형 UI
	public UILabel Label_ClubBagSize;           // Club Bag 사이즈
	public UILabel Label_ClubBagOption;         // Club Bag 옵션 (스탯)

	public GameObject GameObject_Ball;          // Ball 외형 UI
	public UILabel Label_Durability;            // 내구도
	public UILabel Label_BallOption;            // Ball 옵션 (스탯)

	public GameObject GameObject_BaseClub;      // BaseClub 외형 UI
	public UILabel Label_ClubOption;            // BaseClub 옵션 (스탯)

	public UILabel Label_EquipDesc;             // 장비 설명 텍스트

	/// <summary>
	/// Local positions given to GameObject_ImageParent per item type in SetCDNImage, so each type's
	/// image sits in its own spot.
	/// </summary>
	private readonly Vector3 POS_IMAGE_BASE_CLUB = new Vector3(-100f, -23f, 0f);
	private readonly Vector3 POS_IMAGE_BALL		 = new Vector3(-130f, 44f, 0f);
	private readonly Vector3 POS_IMAGE_CLUB_BAG	 = new Vector3(-130f, 57f, 0f);
	
	void Start () {
	
	}

	// off 해야하는 오브젝트들 초기화 함수
	void InitUI() {
		// Destroys the previous item's image and hides all three stat sections, so a popup reused
		// for a different type shows only what the next Set call turns back on.
		if ( GameObject_Image != null ) {
			DestroyImmediate(GameObject_Image);
			GameObject_Image = null;
		}
		GameObject_ClubBag.SetActive(false);
		GameObject_Ball.SetActive(false);
		GameObject_BaseClub.SetActive(false);
	}

	// 아이템 이름 세팅
	void SetProductName(int itemIndex) {
		Shared.ItemInfo item = Shared.Global_ItemTable.GetItemInfo(itemIndex);
		// Every label in Label_ProductNames gets the same text; item_name is passed to
		// Localization.Get, so it is a localization key rather than display text.
		for ( int i = 0; i < Label_ProductNames.Length; ++i ) {
			Label_ProductNames[i].text = Localization.Get(item.item_name);
		}
	}

	// 이미지 (cdn Image) 세팅
	void SetCDNImage(int itemIndex, Shared.eGlobal_ItemType type) {
		// 위치 타입체크
		Vector3 imgPos = Vector3.zero;
		// Types other than the three listed keep position zero and the CLUB drawer type.
		CDNImageDrawer.eItemImageDrawerType imageDrawerType = CDNImageDrawer.eItemImageDrawerType.CLUB;
		switch ( type ) {
		case Shared.eGlobal_ItemType.BALL:
			imgPos = POS_IMAGE_BALL;
			imageDrawerType = CDNImageDrawer.eItemImageDrawerType.DETAIL_ITEM;
			break;
		case Shared.eGlobal_ItemType.BASE_CLUB:
			imgPos = POS_IMAGE_BASE_CLUB;
			imageDrawerType = CDNImageDrawer.eItemImageDrawerType.CLUB_LARGE;
			break;
		case Shared.eGlobal_ItemType.CLUB_BAG:
			imgPos = POS_IMAGE_CLUB_BAG;
			imageDrawerType = CDNImageDrawer.eItemImageDrawerType.CLUB_BAG;
			break;
		default:
			break;
		}

		// 이미지 기존 세팅되어 있던 오브젝트 파괴
		GameObject_ImageParent.transform.localPosition = imgPos;
		// The parent is moved before the new image is created under it; destroying here as well as
		// in InitUI covers direct calls to the public Set methods.
		if ( GameObject_Image != null ) {
			DestroyImmediate(GameObject_Image);
			GameObject_Image = null;
		}

		// The new image is parented under GameObject_ImageParent and kept so the next call or
		// InitUI can destroy it.
		GameObject_Image = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, imageDrawerType, GameObject_ImageParent, 7, -1);
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// 각 아이템 별 정보 셋
	////
	public void SetBaseClubInfo(Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> invItem) {
		// Base clubs show only table data, so the instance part of the inventory item is not used.
		SetBaseClubInfo(invItem.info);
	}
	public void SetBaseClubInfo(Shared.Global_BaseClubItemInfo info) {
		int iIndex = info.item_index;
		SetProductName(iIndex);
		SetCDNImage(iIndex, Shared.eGlobal_ItemType.BASE_CLUB);

		this.GameObject_BaseClub.SetActive(true);

		string strClubType = string.Empty;
		string strSubType  = string.Empty;
		// Only the club type string is shown; the sub type filled by the same call is discarded.
		NSUtils.ToStringClubDetailType((Shared.eClubDetailType)info.club_detail_kind_cd, ref strClubType, ref strSubType);
		this.Label_ClubOption.text = strClubType;

		this.Label_EquipDesc.text = Localization.Get("SHOP_EQUIP_BUY_DESC_BASECLUB");
	}

	public void SetBallInfo(Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> invItem) {
		SetBallInfo(invItem.info);
		// Runs after SetBallInfo(info), overwriting its max durability with the owned ball's
		// current durability; swapping the two lines would show the maximum instead.
		this.Label_Durability.text = invItem.instance.current_durability.ToString();
	}
	public void SetBallInfo(Shared.Global_BallItemInfo info) {
		int iIndex = info.item_index;
		SetProductName(iIndex);
		SetCDNImage(iIndex, Shared.eGlobal_ItemType.BALL);

		this.GameObject_Ball.SetActive(true);

		this.Label_Durability.text = info.max_durability.ToString();
		string strBallType = NSUtils.eEnchantBonusTypeToString((Shared.eEnchantBonusType)info.ball_option_cd);
		this.Label_BallOption.text = strBallType;

		this.Label_EquipDesc.text = Localization.Get("SHOP_EQUIP_BUY_DESC_BALL");
	}

	////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	// 우편함 장비 뽑기 결과
	public void ShowBuyItemInfo(long seq, Shared.eGlobal_ItemType type) {
		InitUI();

		switch ( type ) {
		case Shared.eGlobal_ItemType.CLUB_BAG:
			break;
		case Shared.eGlobal_ItemType.BASE_CLUB:
			Shared.InventoryItem<Shared.Global_BaseClubItemInfo, Shared.Global_BaseClubItemInstance> baseClubItem
				= CommonDataCenter.m_Inventory.GetBaseClub(seq);
			// A sequence not found in the inventory returns before activation, so nothing new is
			// shown.
			if ( baseClubItem == null ) {
				return;
			}
			SetBaseClubInfo(baseClubItem);
			break;
		case Shared.eGlobal_ItemType.BALL:
			Shared.InventoryItem<Shared.Global_BallItemInfo, Shared.Global_BallItemInstance> ballItem
				= CommonDataCenter.m_Inventory.GetBall(seq);
			if ( ballItem == null ) {
				return;
			}
			SetBallInfo(ballItem);
			break;
		default :
			break;
		}

		gameObject.SetActive(true);
	}

	// 샵 구입 이벤트
	public void ShowItemInfo(int index, Shared.eGlobal_ItemType type) {
		InitUI();

		switch ( type ) {
		case Shared.eGlobal_ItemType.BASE_CLUB:
			// Looks up static table data by item index, so an item the player doesn't own can be
			// shown; a ball's durability then shows the table maximum.
			Shared.Global_BaseClubItemInfo baseClubInfo = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(index);
			if ( baseClubInfo == null ) {
				return;
			}
			SetBaseClubInfo(baseClubInfo);
			break;
		case Shared.eGlobal_ItemType.BALL:
			Shared.Global_BallItemInfo ballInfo = Shared.Global_BallItemTable.GetItemInfo(index);
			if ( ballInfo == null ) {
				return;
			}
			SetBallInfo(ballInfo);
			break;
		default :
			break;
		}

		gameObject.SetActive(true);
	}

	public void OnClick_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}

	public void OnClick_Manage()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// Equip manage mode is set on the locker room panel before the scene load is requested.
		Panel_MainLockerRoom.SetEquipManageMode();
		SceneChanger.instance.LoadLevel("Scene_LockerRoom");
	}
}
