/*
 * Switches the costume shop between its random pick, mix and package views, and sets whether the
 * help button is shown in each. Each handler plays the button sound, opens one view and closes or
 * hides the others. The random pick, mix and package handlers return early when their view is
 * already open. The SetRadioButton methods route to these handlers, and the locker and shop
 * buttons ask the parent main panel, set by Loader_ShopGlobal, to open another store panel.
 */
using UnityEngine;

public class Panel_ShopCostume : MonoBehaviour
{
	public ShopGlobal_Main parent;

    public UIButton Button_Help;
    
    public ShopCostume_Package ShopCostume_Package;
    
    public ShopCostume_RoulettePick ShopCostume_RandomPick;

    public GameObject GameObject_Mix;

    public void SetRadioButton_Shop()
    {
        OnClick_RandomPick();
    }

    public void SetRadioButton_LockerRoom()
    {
        OnClick_Manager_LockerRoom();
    }

    public void SetRadioButton_Package()
    {
        OnClick_Package();
    }



    # region CostumeShop

    /// <summary>
    /// The active check comes first, so tapping the open tab plays no sound and changes nothing.
    /// </summary>
    public void OnClick_RandomPick()
    {
        if (ShopCostume_RandomPick.isActive())
        {
            return;
        }

        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        
        Button_Help.gameObject.SetActive(false);
        ShopCostume_RandomPick.Show();
        GameObject_Mix.SetActive(false);		
        ShopCostume_Package.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Has no already-open check, so every tap replays the sound and resets the views; of the shop
    /// views it leaves none open.
    /// </summary>
    public void OnClick_Upgrade()
    {		
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        Button_Help.gameObject.SetActive(true);
        ShopCostume_RandomPick.Close();
        GameObject_Mix.SetActive(false);
        ShopCostume_Package.gameObject.SetActive(false);
    }

    public void OnClick_Mix()
    {
        if (GameObject_Mix.activeSelf)
        {
            return;
        }

        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        Button_Help.gameObject.SetActive(true);
        ShopCostume_RandomPick.Close();
        GameObject_Mix.SetActive(true);
        ShopCostume_Package.gameObject.SetActive(false);
    }
		
	/// <summary>
	/// Unlike the other tab handlers, this one plays no button sound.
	/// </summary>
	public void OnClick_Package()
	{
		if (ShopCostume_Package.gameObject.activeSelf)
		{
			return;
		}
		
		Button_Help.gameObject.SetActive(false);
		ShopCostume_RandomPick.Close();
		GameObject_Mix.SetActive(false);
		ShopCostume_Package.gameObject.SetActive(true);
	}
		
    #endregion CostumeShop

    #region LockerRoom
    /// <summary>
    /// Closes the random pick and hides the mix view but leaves the package view as it is.
    /// </summary>
    public void OnClick_Manager_LockerRoom()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        Button_Help.gameObject.SetActive(false);
        ShopCostume_RandomPick.Close();
        GameObject_Mix.SetActive(false);
    }

    public void OnClick_Upgrade_LockerRoom()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        Button_Help.gameObject.SetActive(false);
        ShopCostume_RandomPick.Close();		
        GameObject_Mix.SetActive(false);
    }

    public void GotoUpgrade(long target_item_seq)
    {
    }
    
	public void OnClick_LockerRoomButton() {
		parent.OpenStorePanel (ShopGlobal_Main.eShopPanel.LOCKER_COSTUME);
	}
	
	public void OnClick_CostumeShopButton() {
		parent.OpenStorePanel (ShopGlobal_Main.eShopPanel.SHOP_COSTUME);
	}
	
    #endregion
    
    void OnDisable()
    {
    }
}
