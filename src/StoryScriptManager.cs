/*
 * Entry point for playing story scripts. It looks up a script list by show type and index in the
 * global story table and hands it to a story panel that is found or created on first need. The
 * singleton instance is found in the scene or created on first access, and it survives scene
 * loads. START_GAME, BOSS_SKILL and HOLE_END stories are allowed only in solo mode; InitStory,
 * ShowStory and isStoryExist each repeat that check.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class StoryScriptManager : MonoBehaviour
{

    #region GameObject

    /// <summary>
    /// Panel prefab that GetStoryPanel instantiates when no story panel is registered yet.
    /// </summary>
    public GameObject pStoryScript;

    #endregion

    #region privateVariable
    
    protected static StoryScriptManager instance;

    #endregion

    #region public Variable

    public bool isFirstVisit;

    #endregion

    #region Unity Function
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    #endregion

    #region Functions
    /// <summary>
    /// Creates a new GameObject carrying this component if none is found in the scene. Awake does
    /// not set instance, so lookup always goes through this getter.
    /// </summary>
    public static StoryScriptManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (StoryScriptManager)FindObjectOfType(typeof(StoryScriptManager));
                if (instance == null)
                {
                    GameObject singleton = new GameObject("StoryScriptManager");
                    instance = singleton.AddComponent<StoryScriptManager>();
                }
            }
            return instance;
        }
    }
    #endregion

    #region private Variable

    /// <summary>
    /// Cached panel component, set only by GetStoryPanel.
    /// </summary>
    private Panel_StoryScript panel_story;

    #endregion
    
    #region public Function
    public bool IsStoryActive()
    {
        // False until a panel has been fetched; after that, the panel's own active flag.
        if (panel_story != null && panel_story.gameObject != null)
        {
            return panel_story.gameObject.activeSelf;
        }
        return false;
    }
    
    /// <summary>
    /// Returns true only when a script list was handed to the panel. If the mode check fails, it
    /// returns false without calling callback. If no script exists, it calls callback right away so
    /// the caller's flow continues, then returns false.
    /// </summary>
    public bool InitStory(eStoryScriptShowType showType, int Index, System.Action callback = null)
    {
        switch (showType)
        {
            case eStoryScriptShowType.START_GAME:
            case eStoryScriptShowType.BOSS_SKILL:
            case eStoryScriptShowType.HOLE_END:
                if (CommonDataCenter.GameModeGlobal != CommonDataCenter.eGameMode.SOLO)
                {
                    return false;
                }
                break;
        }

        List<StoryScript> list_script = GetStoryScriptList(showType, Index);

        if (list_script == null)
        {
            if (callback != null)
            {
                callback();
            }
            return false;
        }

        GetStoryPanel();

        panel_story.SetStoryScript(list_script, callback);

        return true;
    }
    

    public void ShowStory(eStoryScriptShowType showType, int Index)
    {
        switch (showType)
        {
            case eStoryScriptShowType.START_GAME:
            case eStoryScriptShowType.BOSS_SKILL:
            case eStoryScriptShowType.HOLE_END:
                if (CommonDataCenter.GameModeGlobal != CommonDataCenter.eGameMode.SOLO)
                {
                    return;
                }
                break;
        }

        List<StoryScript> list_script = GetStoryScriptList(showType, Index);

        if (list_script == null)
        {
            return;
        }

        GetStoryPanel();

        // The fetched list serves only as an existence check, so the panel is shown with whatever
        // script state it already holds.
        panel_story.Show();
    }

    public void HideStory()
    {
        if (panel_story != null)
        {
            panel_story.Hide();
        }
    }

    private List<StoryScript> GetStoryScriptList(eStoryScriptShowType showType, int Index)
    {
        List<StoryScript> list_script = Global_StoryScriptTable.GetStoryScript(new StoryScriptKey() { showType = showType, Index = Index });

        return list_script;
    }

    public bool isStoryExist(eStoryScriptShowType showType, int Index)
    {
        switch (showType)
        {
            case eStoryScriptShowType.START_GAME:
            case eStoryScriptShowType.BOSS_SKILL:
            case eStoryScriptShowType.HOLE_END:
                if (CommonDataCenter.GameModeGlobal != CommonDataCenter.eGameMode.SOLO)
                {
                    return false;
                }
                break;
        }

        // Same lookup as GetStoryScriptList; a null result means no story exists for the pair.
        List<StoryScript> list_script = Global_StoryScriptTable.GetStoryScript(new StoryScriptKey() { showType = showType, Index = Index });
        if (list_script != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the cached panel if there is one. Otherwise it finds the panel by name, or
    /// instantiates pStoryScript on the popup camera, and caches its Panel_StoryScript component.
    /// </summary>
    public Panel_StoryScript GetStoryPanel()
    {
        if (panel_story == null)
        {
            UIPanel panel = PanelManager.GetPanel("Panel_StoryScript");
            
            if (panel == null)
            {
                panel = PanelManager.CreatePanel(Instance.pStoryScript, "Panel_StoryScript",false,eCameraType.POPUP);
            }
            
            panel_story = panel.GetComponent<Panel_StoryScript>();
        }

        return panel_story;
    }


    public void ShowEditUI()
    {
        // The story panel opens on its edit screen alone; its Start fills the type and index pickers.
        GetStoryPanel().HideAll();
        panel_story.EditUI.gameObject.SetActive(true);
        panel_story.gameObject.SetActive(true);
    }
    #endregion
}
