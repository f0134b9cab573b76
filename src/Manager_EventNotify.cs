/*
 * Queues event notifications by type and shows them one at a time in the event popup. Check_Event
 * marks a type pending and filters out achievement ids already seen. Show_Noti opens the popup for
 * the first pending type. OnMsg_Close drops that type and then shows the next one or hides the
 * panel. OnMsg_OK clears the type and routes to the matching screen, and all of this state
 * persists across scene loads.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class Manager_EventNotify : MonoBehaviour
{
    /// <summary>
    /// Types waiting to be shown; while a type is in here, further Check_Event calls for it are
    /// ignored until it is removed.
    /// </summary>
    private HashSet<eEventNoti_Type> Event_On = new HashSet<eEventNoti_Type>();
    /// <summary>
    /// Per type, every achievement id already queued once; ids are only ever added, so the same id
    /// cannot raise a second popup.
    /// </summary>
    private Dictionary<eEventNoti_Type, HashSet<int>> Already_Show = new Dictionary<eEventNoti_Type, HashSet<int>>();

    #region Singleton
    protected static Manager_EventNotify instance = null;
    public static Manager_EventNotify Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Manager_EventNotify)FindObjectOfType(typeof(Manager_EventNotify));

                if (instance == null)
                {
                    GameObject gameObj = new GameObject(typeof(Manager_EventNotify).ToString());
                    instance = gameObj.AddComponent<Manager_EventNotify>();
                }
            }
            return instance;
        }
    }
    #endregion

	/// <summary>
	/// Id handed to the popup for each type, indexed by the enum value; Check_Event uses 0 to mean
	/// no new achievement id was found.
	/// </summary>
	private int[] achieve_idx = new int[(int)eEventNoti_Type.MAX];

    void Awake()
    {
        DontDestroyOnLoad(this);

        // Creates a seen-id set for every value from Achieve_PVP through MAX inclusive, so
        // Check_Event can index Already_Show directly.
        for (eEventNoti_Type type = eEventNoti_Type.Achieve_PVP; type <= eEventNoti_Type.MAX; type++)
        {
            Already_Show.Add(type, new HashSet<int>());
        }
    }

    public void Check_Event(eEventNoti_Type type, List<int> achieve_list = null)
    {
        // Works on the cached singleton's set, not necessarily this object's, and drops the call,
        // list included, while the type is already pending.
        if (instance.Event_On.Contains(type))   return;

        else
        {
            instance.Event_On.Add(type);
        }

        switch (type)
        {
            case eEventNoti_Type.Achieve_PVP:
            case eEventNoti_Type.Achieve_Daily:
            case eEventNoti_Type.Achieve_Weekly:
            case eEventNoti_Type.Achieve_Progress:
                // With a null or empty list the type stays pending and keeps whatever id it held
                // before.
                if (achieve_list != null && achieve_list.Count > 0)
				{
					achieve_idx[(int)type] = 0;
					for (int i = 0; i < achieve_list.Count; i++ )
					{
						// Zero ids and ids seen before are skipped, and the last new id wins; e.g.
						// list [0, 5, 7] with 5 already seen marks 7 as seen and stores 7.
						if (achieve_list[i] != 0 && !Already_Show[type].Contains(achieve_list[i]))
						{
						    Already_Show[type].Add(achieve_list[i]);
							achieve_idx[(int)type] = achieve_list[i];
						}
                    }

					// No new id was found, so the type is withdrawn and Show_Noti will not show
					// it.
					if (achieve_idx[(int)type] == 0)
						instance.Event_On.Remove(type);
                }
                break;

            case eEventNoti_Type.Levelup:
            case eEventNoti_Type.Gradeup:
                break;

            case eEventNoti_Type.Stage_AllClear:
                // Requires a non-null list with at least one element; its first value becomes the
                // popup id.
                achieve_idx[(int)type] = achieve_list[0];
                break;
        }
    }

    public bool Show_Noti()
    {
        eEventNoti_Type type;
        // Scans in enum order from Levelup up to but not including MAX and opens at most one popup
        // per call.
        for (type = eEventNoti_Type.Levelup; type < eEventNoti_Type.MAX; type++)
        {
            if (Event_On.Contains(type))
            {
                var panel = PanelManager.GetPanel("Panel_EventNoti");
                if (panel != null)
                {
                    var popup = panel.GetComponent<Popup_EventNotify>();
                    if (popup != null)
                        popup.Activate(type, achieve_idx[(int)type]);
                }
                // Returns true once a pending type is found, even if the panel or popup component
                // is missing and nothing was activated.
                return true;
            }
        }
        return false;
    }

    public void OnMsg_Close(eEventNoti_Type type)
    {
        Event_On.Remove(type);
        // Shows the next pending type if one exists; the panel is hidden only when none is left.
        if (!instance.Show_Noti())
        {
            var panel = PanelManager.GetPanel("Panel_EventNoti");
            if (panel != null)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    public void OnMsg_OK(eEventNoti_Type type)
    {
        var obj = PanelManager.GetPanel("InGameUI_StageResult");
        if (obj != null)
        {
            var panel = obj.GetComponent<InGameUI_StageResult>();
            if (panel != null && panel.gameObject.activeSelf)
            {
                panel.resultLevel.CalcExp();
            }

        }
        obj = PanelManager.GetPanel("InGameUI_PVPResult");
        if (obj != null)
        {
            var panel = obj.GetComponent<InGameUI_PVPResult>();
            if (panel != null && panel.gameObject.activeSelf)
            {
                panel.resultLevel.CalcExp();
            }
        }

		string sceneToGo = string.Empty;
        switch (type)
        {
            case eEventNoti_Type.Achieve_PVP:
                // Each branch clears its types before navigating. From the in-game scene it exits
                // the game to the target scene, and from any other scene it loads the target. On
                // the target scene itself it opens the view directly. The CommonDataCenter flag is
                // set in the two branches that change scene.
                Event_On.Remove(eEventNoti_Type.Achieve_PVP);
				sceneToGo = "Scene_PVPMainGlobal";
                if (Application.loadedLevelName == "Scene_InGameGlobal")
                {
                    CommonDataCenter.IsNeedToShowPVPAchievement = true;
					GameManager.instance.ExitGame(sceneToGo);
                }
				else if (Application.loadedLevelName != sceneToGo)
                {
                    CommonDataCenter.IsNeedToShowPVPAchievement = true;
					SceneChanger.instance.LoadLevel(sceneToGo);
                }
                else
                {
                    PVP_MainGlobal.instance.OnClick_ViewMission();
                }
                break;

            case eEventNoti_Type.Achieve_Daily:
            case eEventNoti_Type.Achieve_Weekly:
            case eEventNoti_Type.Achieve_Progress:
                Event_On.Remove(eEventNoti_Type.Achieve_Daily);
                Event_On.Remove(eEventNoti_Type.Achieve_Weekly);
                Event_On.Remove(eEventNoti_Type.Achieve_Progress);
                sceneToGo = "Scene_MainGlobal";
                if (Application.loadedLevelName == "Scene_InGameGlobal")
                {
                    CommonDataCenter.IsNeedToShowAchievement = true;
                    GameManager.instance.ExitGame(sceneToGo);
                }
                else if (Application.loadedLevelName != sceneToGo)
                {
                    CommonDataCenter.IsNeedToShowAchievement = true;
                    SceneChanger.instance.LoadLevel(sceneToGo);
                }
                else
                {
                    Panel_MainGlobal.instance.OnBtn_Mission();
                }
                break;

            case eEventNoti_Type.Levelup:
            case eEventNoti_Type.Gradeup:
                Event_On.Remove(eEventNoti_Type.Levelup);
                Event_On.Remove(eEventNoti_Type.Gradeup);
                sceneToGo = "Scene_MainGlobal";
                // Unlike the other branches, the mailbox flag is set before the scene check, so it
                // is set even when already on Scene_MainGlobal.
                CommonDataCenter.IsNeedToShowMailbox = true;
                if (Application.loadedLevelName == "Scene_InGameGlobal")
                {
                    CommonDataCenter.IsNeedToShowMailbox = true;
                    GameManager.instance.ExitGame(sceneToGo);
                }
                else if (Application.loadedLevelName != sceneToGo)
                {
                    CommonDataCenter.IsNeedToShowMailbox = true;
                    SceneChanger.instance.LoadLevel(sceneToGo);
                }
                else
                {
                    Panel_MainGlobal.instance.OnBtn_Mail();
                }
                break;

            case eEventNoti_Type.Stage_AllClear:
                // OnMsg_OK neither calls Show_Noti nor hides the panel, so other pending types
                // wait for a later Show_Noti call.
                Event_On.Remove(eEventNoti_Type.Stage_AllClear);
                StageGlobal_Main.instance.Callback_ClearReward();
                break;
        }
    }
}
