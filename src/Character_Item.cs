/*
 * One cell of a character list: it shows the character's CDN image, lock, applied and Use states,
 * and reports clicks to a parent object through SendMessage. A static field keeps at most one cell
 * selected across all instances.
 */
using UnityEngine;

public class Character_Item : MonoBehaviour {
	public static Character_Item selected_Item;
	
	public GameObject				m_Character;
	public UISprite					sprite_Character;
	public UISprite					sprite_Selected;
	public UISprite					sprite_Applied;
	public UIButton					btn_Use;
	public UISprite					sprite_Lock;

	private int 					characterIdx;
	public GameObject 				parent;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnDestroy()
	{
		NSUtils.DestroyCDNImageObjInParent(m_Character);
	}
	
	/// <summary>
	/// Destroys the previous image before building a new one, so a reused cell shows only one. A
	/// character counts as opened only when its first sales entry has sales_flag 1. A locked cell
	/// hides both Applied and Use, and an open cell shows Use only for an owned character that is
	/// not yet applied.
	/// </summary>
	public void SetData(int character_index, bool is_applied, bool is_owned)
	{
		characterIdx = character_index;

		Shared.BaseCharacterInfo item_info = Shared.CharacterTable.Get(characterIdx);

		NSUtils.DestroyCDNImageObjInParent(m_Character);
		CDNImageDrawer.instance.MakeCharacterImageObject(item_info.list_image, CDNImageDrawer.eCharacterImageDrawerType.LIST,  m_Character, 0);

		if(is_applied == true)
		{
			OnBtn_Select();
		}
		
		bool opened = false;
		//opened flag
		var salesList = Shared.ShopProductTable.GetSalesInfo(characterIdx);
		if (salesList != null && salesList.Count > 0)
		{
			var itemCoin = Shared.ShopProductTable.GetInfo(salesList[0]);
			if (itemCoin != null)
			{
				opened = itemCoin.sales_flag == 1;
			}
		}
		
		sprite_Lock.gameObject.SetActive(!opened);
		
		if (opened)
		{
			sprite_Applied.gameObject.SetActive(is_applied);
			btn_Use.gameObject.SetActive(!is_applied && is_owned);
		}
		else
		{
			sprite_Applied.gameObject.SetActive(false);
			btn_Use.gameObject.SetActive(false);
		}
		
		// Switching the object off and on makes Unity run OnDisable and then OnEnable again on it
		// and its components, after the state changes above.
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	void OnBtn_Buy()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);



		// Index 3002 opens no purchase confirmation, and the same index also opens no info popup
		// in OnBtn_ShowInfo.
		if(characterIdx == 3002)
			return;

		PopupManager.ViewPopup2(Localization.Get("POPUP2_01"), () => BuyCharacter(), null);
	}

	void BuyCharacter()
	{
	}

	void OnBtn_UseCharacter()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		parent.SendMessage("OnBtn_UseCharacter", characterIdx);
	}

	void OnBtn_ShowInfo()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if(characterIdx == 3002)
			return;

		UIPanel p = PanelManager.GetPanel("CharacterChangeInfoPopup");
		if(p != null)
		{
			var popup = p.GetComponent<Popup_ChangeCharacterInfo>();
			popup.Show(characterIdx);
		}
	}

	void OnBtn_Select()
	{
		// Deselects the previous cell before taking the static slot. When parent is set, this
		// object must carry a ProductPayment component, because its Product is read without a null
		// check.
		if(selected_Item != null && selected_Item != this)
			selected_Item.Deselect();

		selected_Item = this;

		sprite_Selected.gameObject.SetActive(true);

		if(parent != null)
		{
			var product = this.GetComponent<ProductPayment>().Product;

			parent.SendMessage("OnBtn_Select", product);
		}
	}

	public void Deselect()
	{
		sprite_Selected.gameObject.SetActive(false);
		
		selected_Item = null;
	}
}
