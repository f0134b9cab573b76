/*
 * Switches the equipment shop between its club, ball and bag sections and shows a help popup for
 * whichever section is open. Start opens the club section by default. Each tab handler returns
 * early when its section is already active, and otherwise plays the button sound and shows only
 * its own section. The club category object is visible only together with the club section. The
 * help handler picks its title and text from fixed strings, marked up with colour tags, by
 * checking which section is active.
 */
using UnityEngine;

public class Panel_ShopEquipment : MonoBehaviour
{
	public ShopGlobal_Main parent;
	
    public UIButton Button_Help;

    public GameObject GameObject_Club;

    public GameObject GameObject_Ball;

    public GameObject GameObject_Bag;
    
    public GameObject GameObject_ClubCategory;
    
    /// <summary>
    /// Fixed help titles and texts, paired by section; the text strings carry colour markup such as
    /// [724611]…[-] for the popup.
    /// </summary>
    private readonly string FORMAT_TITLE_CLUB = "클럽";    
    private readonly string FORMAT_DESCRIPTION_CLUB = "[724611]다양한 종류의 클럽을 보유하고 있다면\n상황에 맞는 클럽을 사용하여\n더 좋은 성적을 기록할 수 있습니다.[-]\n\n[8F0000]비거리 : 클럽의 최대 비거리\n랜딩에리어 : 랜딩에리어의 범위\n페널티 : 러프나 벙커시 받는 페널티의 감소율\n게이지 속도 : 파워 게이지바의 속도[-]\n\n[724611]클럽을 구매 후 클럽백 관리에서 클럽백에\n장착해야 필드에서 사용 가능합니다.[-]";

    private readonly string FORMAT_TITLE_BALL = "볼";
    private readonly string FORMAT_DESCRIPTION_BALL = "[724611]상황에 따라 그에 맞는 옵션의 볼을 사용함으로써\n위기 상황을 극복할 수 있습니다.\n\n[-][8F0000]기본 볼이 아닌 볼을 사용하여 샷을 하면\n해당 볼의 내구도가 1씩 감소하며,\n내구도가 0이 되면 해당 볼은 자동으로 파기됩니다.\n\n[-][724611]볼은 구매 후 클럽백 메뉴를 통해 클럽백에\n장착해야 필드에서 사용 가능합니다.[-]";

    private readonly string FORMAT_TITLE_CLUB_BAG = "클럽백";
    private readonly string FORMAT_DESCRIPTION_CLUB_BAG = "[724611]아무리 좋은 장비가 많더라고 필드에 가지고\n나갈 수 있는 클럽과 볼은 한정되어 있습니다.\n더욱 많은 장비를 필드에서 사용하기 위해선\n크고 튼튼한 클럽백이 필요합니다.\n\n[-][8F0000]클럽백의 사이즈는 해당 클럽백에 장착할 수\n있는 장비(클럽+볼)의 최대 개수를 의미하며,\n클럽백 사이즈가 클수록 한번에 많은 장비를\n가지고 필드에 나갈 수 있습니다.\n\n[-]";

    private readonly string FORMAT_TITLE_CLUB_MATERIAL = "클럽 재료";
    private readonly string FORMAT_DESCRIPTION_CLUB_MATERIAL = "[724611]더 좋은 클럽재료를 클럽에 장착하여\n클럽의 능력치를 높일 수 있습니다.\n\n[-][724611]클럽재료에는 등급이 있으며,\n등급에 따라 보유 옵션 수가 결정됩니다.\n\n[-][8F0000]1성 : 무작위 옵션 1개\n2성 : 무작위 옵션 2개\n3성 : 무작위 옵션 3개\n\n[-][724611]옵션의 종류와 수치는 옵션 변경을 통해\n변경이 가능합니다.[-]";
    

    /// <summary>
    /// Sets the club section as the first view and shows the help button.
    /// </summary>
    void Start()
    {
        Button_Help.gameObject.SetActive(true);
        GameObject_Club.SetActive(true);
        GameObject_ClubCategory.SetActive(true);
        GameObject_Ball.SetActive(false);
        GameObject_Bag.SetActive(false);
    }

    public void OnClick_ClubButton()
    {
        if (GameObject_Club.activeSelf)
        {
            return;
        }
            
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        
        Button_Help.gameObject.SetActive(true);
        GameObject_Club.SetActive(true);
        GameObject_ClubCategory.SetActive(true);
        GameObject_Ball.SetActive(false);
        GameObject_Bag.SetActive(false);
    }

    public void OnClick_BallButton()
    {
        if (GameObject_Ball.activeSelf)
        {
            return;
        }
            
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
            
        Button_Help.gameObject.SetActive(true);
        GameObject_Club.SetActive(false);
        GameObject_ClubCategory.SetActive(false);
        GameObject_Ball.SetActive(true);
        GameObject_Bag.SetActive(false);
    }

    public void OnClick_BagButton()
    {
        if (GameObject_Bag.activeSelf)
        {
            return;
        }
        
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        Button_Help.gameObject.SetActive(true);
        GameObject_Club.SetActive(false);
        GameObject_ClubCategory.SetActive(false);
        GameObject_Ball.SetActive(false);
        GameObject_Bag.SetActive(true);
    }
    
	public void OnClick_ClubProduct()
    {
        // Shows a localized not-ready message popup and opens nothing.
        PopupManager.ViewPopup1(Localization.Get("ERR_CLUB_PRODUCT_NOT_READY"));
    }

	public void OnClick_LockerRoomButton() {		
		parent.OpenStorePanel (ShopGlobal_Main.eShopPanel.LOCKER_EQUIP);
	}
	
    public void OnClick_HelpButton()
    {
    	SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        string title = string.Empty;
        string description = string.Empty;
        // Checks club, ball and bag in that order; when none is active, the club material text is
        // used.
        if (GameObject_Club.activeSelf)
        {
            title = FORMAT_TITLE_CLUB;
            description = FORMAT_DESCRIPTION_CLUB;
        }
        else if (GameObject_Ball.activeSelf)
        {
            title = FORMAT_TITLE_BALL;
            description = FORMAT_DESCRIPTION_BALL;
        }
        else if (GameObject_Bag.activeSelf)
        {
            title = FORMAT_TITLE_CLUB_BAG;
            description = FORMAT_DESCRIPTION_CLUB_BAG;
        }
        else
        {
            title = FORMAT_TITLE_CLUB_MATERIAL;
            description = FORMAT_DESCRIPTION_CLUB_MATERIAL;
        }

        PopupManager.ViewPopupTextBox(title, description);
    }
}
