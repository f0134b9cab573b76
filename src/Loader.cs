/*
 * Opens and closes named UI panels from prefabs assigned in the inspector. Each Load method
 * creates its prefab through PanelManager under a fixed name, shows it, and returns the UIPanel,
 * or null when the prefab is unassigned. The matching Unload method removes the panel by the same
 * name string, so a name changed on one side must be changed on the other. Awake sets fullscreen
 * and the panel camera before any panel is loaded.
 */
using UnityEngine;

public class Loader : MonoBehaviour 
{
	/// <summary>
	/// A prefab left null makes its Load method return null without creating anything.
	/// </summary>
	public GameObject pfBackground = null;

	public GameObject pfSocialGoldPopup = null;
	public GameObject pfRankingRewardPopup = null;
	public GameObject pfMessagePopup = null;
	public GameObject pfTakeGiftPopup = null;
	public GameObject pfGiftConfirmPopup = null;
	public GameObject pfFriendsPopup = null;
	public GameObject pfFriendCharacterInfoPopup = null;
	public GameObject pfFriendshipPointLottoPopup = null;
	public GameObject pfFriendsRandomInvitePopup = null;
    public GameObject pfCashShopPopup = null;

	protected virtual void Awake()
    {
		// Keeps the current width and height and switches to fullscreen.
		Screen.SetResolution(Screen.width, Screen.height, true);

		PanelManager.SetCamera();
	}

	/// <summary>
	/// Unlike the popups, the background is created but ShowPanel is not called for it.
	/// </summary>
	public UIPanel LoadBackground()
	{
		if (pfBackground != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfBackground, "Background", false, eCameraType.UI);
			return popup;
		}

		return null;
	}
	
	/// <summary>
	/// "SocialGoldPopup" is the key that UnloadSocialGoldPopup also uses.
	/// </summary>
	public UIPanel LoadSocialGoldPopup()
	{
		if (pfSocialGoldPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfSocialGoldPopup, "SocialGoldPopup", false, eCameraType.UI);
			PanelManager.ShowPanel("SocialGoldPopup", false);
			return popup;
		}

		return null;
	}

	/// <summary>
	/// Removes by name only, whether or not the panel was ever loaded.
	/// </summary>
	public void UnloadSocialGoldPopup()
	{
		PanelManager.RemovePanel("SocialGoldPopup");			
	}

	public UIPanel LoadFriendsPopup()
	{
		if (pfFriendsPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfFriendsPopup, "PopupFriends", false, eCameraType.UI);
			PanelManager.ShowPanel("PopupFriends", false);
			return popup;
		}
		
		return null;
	}

	public void UnloadFriendsPopup()
	{
		PanelManager.RemovePanel("PopupFriends");		
	}

    public UIPanel LoadFriendsRandomInvitePopup()
    {
        if (pfFriendsRandomInvitePopup != null)
        {
            UIPanel popup = PanelManager.CreatePanel(pfFriendsRandomInvitePopup, "PopupFriendsRandomInvite", false, eCameraType.UI);
            PanelManager.ShowPanel("PopupFriendsRandomInvite", false);
            return popup;
        }

        return null;
    }

    public void UnloadFriendsRandomInvitePopup()
    {
        PanelManager.RemovePanel("PopupFriendsRandomInvite");
    }

	public UIPanel LoadMessagePopup()
	{
		if (pfMessagePopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel( pfMessagePopup, "PopupMessage", false, eCameraType.UI );
			PanelManager.ShowPanel( "PopupMessage", false );
			return popup;
		}
		
		return null;
	}
	
	public void UnloadMessagePopup()
	{
		PanelManager.RemovePanel( "PopupMessage" );		
	}
    
	public UIPanel LoadTakeGiftPopup()
	{
		if (pfTakeGiftPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel( pfTakeGiftPopup, "TakeGiftPopup", false, eCameraType.UI );
			PanelManager.ShowPanel( "TakeGiftPopup", false );
			return popup;
		}
		
		return null;
	}	
	
	public void UnloadTakeGiftPopup()
	{
		PanelManager.RemovePanel ( "TakeGiftPopup" );		
	}

	public UIPanel LoadConfirmGiftPopup()
	{
		if (pfGiftConfirmPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfGiftConfirmPopup, "ConfirmGiftPopup", false, eCameraType.UI);
			PanelManager.ShowPanel( "ConfirmGiftPopup", false );
			return popup;
		}
		
		return null;
	}	
	
	public void UnloadConfirmGiftPopup()
	{
		PanelManager.RemovePanel("ConfirmGiftPopup");		
	}
    
	public UIPanel LoadFriendshipPointLottoPopup()
	{
		if (pfFriendshipPointLottoPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfFriendshipPointLottoPopup, "FriendshipPointLotto", false, eCameraType.UI);
			PanelManager.ShowPanel("FriendshipPointLotto", false);
			return popup;
		}

		return null;
	}

	public void UnloadFriendshipPointLottoPopup()
	{
		PanelManager.RemovePanel("FriendshipPointLotto");
	}

	public UIPanel LoadFriendCharacterInfoPopup()
	{
		if(pfFriendCharacterInfoPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfFriendCharacterInfoPopup, "FriendCharacterInfoPopup", false, eCameraType.UI);
			PanelManager.ShowPanel("FriendCharacterInfoPopup", false);
			return popup;
		}

		return null;
	}

	public void UnloadFriendCharacterInfoPopup()
	{
		PanelManager.RemovePanel("FriendCharacterInfoPopup");
	}

	public UIPanel LoadRankingRewardPopup()
	{
		if (pfRankingRewardPopup != null)
		{
			UIPanel popup = PanelManager.CreatePanel(pfRankingRewardPopup, "RankingRewardPopup", false, eCameraType.UI);
			PanelManager.ShowPanel("RankingRewardPopup", false);
			return popup;
		}

		return null;
	}
	
	public void UnloadRankingRewardPopup()
	{
		PanelManager.RemovePanel("RankingRewardPopup");		
	}

    public UIPanel LoadCashShopPopup()
    {
        if (pfCashShopPopup != null)
        {
            // Unlike the other popups, this passes true as the third argument and uses the POPUP
            // camera type instead of UI.
            UIPanel popup = PanelManager.CreatePanel(pfCashShopPopup, "CashShopPopup", true, eCameraType.POPUP);
            PanelManager.ShowPanel("CashShopPopup", false);
            return popup;
        }

        return null;
    }

    public void UnloadCashShopPopup()
    {
        PanelManager.RemovePanel("CashShopPopup");
    }
}
