/*
 * Sets up the login scene on Awake by making sure one LoadingPanelManager exists and then
 * registering each assigned login prefab with PanelManager under a fixed panel name.
 */
using UnityEngine;

public class Loader_Login : Loader {
	public GameObject pfLoginPanel;
	public GameObject pfLogoPanel;
	public GameObject pfAgreementPanel;
	public GameObject pfUpdateNoticePanel;
    public GameObject pfLoadingPanelManager;

    private LoadingPanelManager manager;

	override protected void Awake()
	{
		base.Awake();

        // An existing manager in the scene is reused, and a new one is instantiated from
        // pfLoadingPanelManager and renamed only when none is found.
        manager = FindObjectOfType(typeof(LoadingPanelManager)) as LoadingPanelManager;
        if (null == manager)
        {
            manager = ((GameObject)Instantiate(pfLoadingPanelManager)).GetComponent<LoadingPanelManager>();
            manager.name = "LoadingPanelManager";
        }

		// Each panel is created only if its prefab is assigned, so leaving a field empty skips
		// that panel.
		if(pfLoginPanel != null)
		{
			PanelManager.CreatePanel(pfLoginPanel, "Login_Login", false, eCameraType.UI);
		}

		if(pfLogoPanel != null)
		{
			PanelManager.CreatePanel(pfLogoPanel, "Login_StartLogo", false, eCameraType.UI);
		}
		
		if(pfAgreementPanel != null)
		{
			// Unlike the login and logo panels, the agreement and update notice panels get a
			// ShowPanel call with false right after they are created.
			PanelManager.CreatePanel(pfAgreementPanel, "Login_Agreement", false, eCameraType.UI);
			PanelManager.ShowPanel("Login_Agreement", false);
		}
		
		if(pfUpdateNoticePanel != null)
		{
			PanelManager.CreatePanel(pfUpdateNoticePanel, "Login_UpdateNotice", false, eCameraType.UI);
			PanelManager.ShowPanel("Login_UpdateNotice", false);
		}
	}
}
