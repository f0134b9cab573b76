/*
 * Scene loader for global character creation. On Awake it reuses an existing LoadingPanelManager
 * or creates one from the prefab, then creates the main creation panel and, when a stat popup
 * prefab is assigned, a stat panel that starts hidden.
 */
using UnityEngine;

public class Loader_CreateCharacterGlobal : Loader
{
    public GameObject pfMainPanel;
    public GameObject pfLoadingPanelManager;
    public GameObject pfCreate_Popup_Stat;      // 능력치 퍼센트 표시 패널

    private LoadingPanelManager manager;

    protected override void Awake()
    {
        base.Awake();

        manager = FindObjectOfType(typeof(LoadingPanelManager)) as LoadingPanelManager;
        // A prefab copy is made only when none is found, so repeated loads share one manager; the
        // copy is renamed to drop the "(Clone)" suffix.
        if (manager == null)
        {
            manager = ((GameObject)Instantiate(pfLoadingPanelManager)).GetComponent<LoadingPanelManager>();
            manager.name = "LoadingPanelManager";
        }
        PanelManager.CreatePanel(pfMainPanel, "CreateCharacter_Main", false, eCameraType.UI);        //캐릭터 생성창

		if(pfCreate_Popup_Stat != null)
		{
		    PanelManager.CreatePanel(pfCreate_Popup_Stat, "Panel_Stat", false, eCameraType.UI);          // 메인화면 팝업 창
		    PanelManager.ShowPanel("Panel_Stat", false);
		}

    }
}
