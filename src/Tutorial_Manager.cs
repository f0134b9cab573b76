/*
 * Decides when the global tutorial or a stage script runs and opens the "Global_Tutorial" panel to
 * drive it. A lazily found or created singleton survives scene loads, and is_tutorial records
 * whether a tutorial is in progress. ProgressCheck_Tutorial picks a start state from the player's
 * stars, a stored per-nickname byte and the loaded scene. Start_Tutorial, Start_Script and
 * Stop_Tutorial reuse or create the panel and hand a state to its Tutorial_Processor.
 */
using System;
using UnityEngine;

public class Tutorial_Manager : MonoBehaviour
{
	public static Tutorial_Manager Instance
	{
		get
		{
			// Uses an existing manager in the scene if one is found, otherwise creates a new
			// GameObject carrying one.
			if (Tutorial_Manager.instance == null)
			{
				Tutorial_Manager.instance = (Tutorial_Manager)UnityEngine.Object.FindObjectOfType(typeof(Tutorial_Manager));
				if (Tutorial_Manager.instance == null)
				{
					GameObject gameObject = new GameObject(typeof(Tutorial_Manager).ToString());
					Tutorial_Manager.instance = gameObject.AddComponent<Tutorial_Manager>();
				}
			}
			return Tutorial_Manager.instance;
		}
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public bool TutorialCheck()
	{
		if (this.is_tutorial)
		{
			return true;
		}
		// A player with no stars needs the tutorial unless the byte stored under their nickname at
		// index 0 is 1.
		if (CommonDataCenter.m_GlobalStageModeData.aquired_star == 0)
		{
			string gameNick = CommonDataCenter.m_userInfo.gameNick;
			bool flag = DataManager.GetData_Byte(gameNick, 0) == 1;
			if (!flag)
			{
				return true;
			}
		}
		return false;
	}

	public void ProgressCheck_Tutorial()
	{
		if (this.is_tutorial)
		{
			eTutorialState_Global state = Tutorial_Processor.instance.GetState();
			// While a tutorial is running, each check advances it to the state after the
			// processor's current one.
			this.Start_Tutorial(state + 1);
			return;
		}
		if (CommonDataCenter.m_GlobalStageModeData.aquired_star == 0)
		{
			string gameNick = CommonDataCenter.m_userInfo.gameNick;
			bool flag = DataManager.GetData_Byte(gameNick, 0) == 1;
			if (!flag)
			{
				if (Application.loadedLevelName == "Scene_MainGlobal")
				{
					Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.NONE);
					return;
				}
				if (Application.loadedLevelName == "Scene_GameChoice")
				{
					Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.INTRO_THEME);
					return;
				}
				// In any other scene the tutorial is only marked active, and the in-game check
				// below still runs.
				Tutorial_Manager.Instance.is_tutorial = true;
			}
		}
		if (Application.loadedLevelName.Equals("Scene_InGameGlobal"))
		{
			if (CommonDataCenter.m_GlobalStageModeData.isToturial)
			{
				Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.NONE);
			}
			else if (Shared.Global_StageScriptTable.GetScriptList(CommonDataCenter.m_GlobalStageModeData.game_idx) != null)
			{
				Tutorial_Manager.instance.Start_Script();
			}
		}
	}

	public void Start_Tutorial(eTutorialState_Global start_state = eTutorialState_Global.NONE)
	{
		UIPanel uipanel = PanelManager.GetPanel("Global_Tutorial");
		// The panel is created once from obTutorial; later calls only bring it to the front.
		if (uipanel == null)
		{
			uipanel = PanelManager.CreatePanel(Tutorial_Manager.Instance.obTutorial, "Global_Tutorial", true, eCameraType.POPUP);
		}
		else
		{
			PanelManager.SetFrontPanel("Global_Tutorial");
		}
		Tutorial_Manager.Instance.is_tutorial = true;
		this.proc = uipanel.GetComponent<Tutorial_Processor>();
		this.proc.Activate(start_state);
	}

	public void Start_Script()
	{
		UIPanel uipanel = PanelManager.GetPanel("Global_Tutorial");
		if (uipanel == null)
		{
			uipanel = PanelManager.CreatePanel(Tutorial_Manager.Instance.obTutorial, "Global_Tutorial", true, eCameraType.POPUP);
		}
		else
		{
			PanelManager.SetFrontPanel("Global_Tutorial");
		}
		Tutorial_Manager.Instance.is_tutorial = true;
		this.proc = uipanel.GetComponent<Tutorial_Processor>();
		this.proc.Activate(eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING);
	}

	public void Stop_Tutorial()
	{
		UIPanel panel = PanelManager.GetPanel("Global_Tutorial");
		if (panel != null)
		{
			Tutorial_Manager.Instance.is_tutorial = false;
			this.proc = panel.GetComponent<Tutorial_Processor>();
			// MAX is handed to the processor to end it; with no panel open, is_tutorial is left as
			// it was.
			this.proc.Activate(eTutorialState_Global.MAX);
		}
	}

	protected static Tutorial_Manager instance;

	public GameObject obTutorial;

	public bool is_tutorial;

	private Tutorial_Processor proc;
}
