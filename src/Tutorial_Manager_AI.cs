/*
 * Decides whether the global tutorial or a stage script should start and starts it on a shared
 * tutorial panel. The Instance property finds or creates the single object, which Awake keeps
 * across scene loads. ProgressCheck_Tutorial resumes a running tutorial, or, for players with no
 * acquired stars whose per-nickname byte 0 is not 1, picks a start state from the loaded scene. In
 * the in-game scene it starts the stage tutorial or the stage's script. Start_Tutorial and
 * Start_Script reuse or create the "Global_Tutorial_AI" panel, mark the tutorial as running and
 * activate its Tutorial_Processor_AI at a given state.
 */
using UnityEngine;

public class Tutorial_Manager_AI : MonoBehaviour {

    protected static Tutorial_Manager_AI instance;
    /// <summary>
    /// Looks for an existing component first and creates a new GameObject holding one only when
    /// none is found.
    /// </summary>
    public static Tutorial_Manager_AI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Tutorial_Manager_AI)FindObjectOfType(typeof(Tutorial_Manager_AI));
                if (instance == null)
                {
                    GameObject container = new GameObject(typeof(Tutorial_Manager_AI).ToString());
                    instance = container.AddComponent<Tutorial_Manager_AI>();
                }
            }
            return instance;
        }
    }

    public GameObject obTutorial;
    public bool is_tutorial = false; // 진행되고 있는 튜토리얼입니다.
    Tutorial_Processor_AI proc;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// True while a tutorial runs, or when the player has no acquired stars and the stored byte 0
    /// for their nickname is not 1, the same test ProgressCheck_Tutorial uses.
    /// </summary>
    public bool TutorialCheck()
    {
        if (is_tutorial)
            return true;
        if (CommonDataCenter.m_GlobalStageModeData.aquired_star == 0)
        {
            string nick = CommonDataCenter.m_userInfo.gameNick;
            bool flag_tutorial = DataManager.GetData_Byte(nick, 0) == 1;
            if (flag_tutorial == false)
                return true;
            return false;
        }
        return false;
    }

    public void ProgressCheck_Tutorial()
    {
        if (is_tutorial)
        {
            // Resumes a running tutorial at the state after the one stored in Tutorial_Processor_AI.
            eTutorialState_Global next_state = Tutorial_Processor_AI.instance.GetState();
            Start_Tutorial(next_state + 1);
            return;
        }
        else
        {
            if (CommonDataCenter.m_GlobalStageModeData.aquired_star == 0)
            {
                string nick = CommonDataCenter.m_userInfo.gameNick;
                bool flag_tutorial = DataManager.GetData_Byte(nick, 0) == 1;
                if (flag_tutorial == false)
                {
                    // The main scene starts at NONE and the game-choice scene at INTRO_THEME; any
                    // other scene only marks the tutorial as running and falls through to the
                    // in-game check.
                    if (Application.loadedLevelName == "Scene_MainGlobal")
                    {
                        Instance.Start_Tutorial(eTutorialState_Global.NONE);
                        return;
                    }
                    else if (Application.loadedLevelName == "Scene_GameChoice")
                    {
                        Instance.Start_Tutorial(eTutorialState_Global.INTRO_THEME);
                        return;
                    }
                    else
                        Instance.is_tutorial = true;
                }
            }
        }
        // In the in-game scene, the stage's tutorial flag starts the tutorial from NONE; otherwise
        // a script list for the game index starts the opening script.
        if (Application.loadedLevelName.Equals("Scene_InGameGlobal"))
        {
            if (CommonDataCenter.m_GlobalStageModeData.isToturial)
            {
                Instance.Start_Tutorial(eTutorialState_Global.NONE);
                return;
            }
            var script_tutorial = Shared.Global_StageScriptTable.GetScriptList(CommonDataCenter.m_GlobalStageModeData.game_idx);
            if (script_tutorial != null)
            {
                instance.Start_Script();
            }
        }
    }

    /// <summary>
    /// is_tutorial is set before Activate, so checks made during activation already see the
    /// tutorial as running.
    /// </summary>
    public void Start_Tutorial(eTutorialState_Global start_state = eTutorialState_Global.NONE)
    {
        UIPanel panel = PanelManager.GetPanel("Global_Tutorial_AI");
        if (panel == null)
            panel = PanelManager.CreatePanel(Instance.obTutorial, "Global_Tutorial_AI", true, eCameraType.POPUP);
        Instance.is_tutorial = true;
        proc = panel.GetComponent<Tutorial_Processor_AI>();
        proc.Activate(start_state);
    }
    /// <summary>
    /// 시작 대사 출력
    /// </summary>
    public void Start_Script()
    {
        UIPanel panel = PanelManager.GetPanel("Global_Tutorial_AI");
        if (panel == null)
            panel = PanelManager.CreatePanel(Instance.obTutorial, "Global_Tutorial_AI", true, eCameraType.POPUP);
        Instance.is_tutorial = true;
        proc = panel.GetComponent<Tutorial_Processor_AI>();
        proc.Activate(eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING);
    }
}
