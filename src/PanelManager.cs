/*
 * Keeps a static registry of NGUI panels by name, creating each under the scene camera for its
 * layer (or under the first UIAnchor found when that camera is missing) and restacking all of them
 * after every change. Rearrange places ordinary panels in creation order in steps of 10 for both z
 * offset and depth, then front panels above them, then moves loading panels to the very top.
 * Entries whose GameObject Unity has destroyed compare equal to null and are dropped when a lookup
 * meets them. SetCamera fills the camera slots that CreatePanel reads, and OnSceneChanging forgets
 * every panel without destroying any.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PanelManager
{
    #region field
    /// <summary>
    /// Slot spacing used both as the negative z step and as the depth step; e.g. stack slot 2 gets
    /// z -20 and depth 20.
    /// </summary>
    const float DEPTH_OF_PANEL = 10f;
    /// <summary>
    /// Every panel made by CreatePanel, in creation order; front panels are in this list too.
    /// </summary>
    static List<UIPanel> m_panelList = new List<UIPanel>();
    /// <summary>
    /// Panels stacked above all ordinary ones, in the order they were made front.
    /// </summary>
    static List<UIPanel> m_fronPanelList = new List<UIPanel>();
    /// <summary>
    /// Result of the last CreateBlindTopPanel call, null when that creation failed.
    /// </summary>
    static UIPanel m_BlindPanel;
    /// <summary>
    /// Name to panel; GetPanel and CreatePanel remove entries whose panel has been destroyed.
    /// </summary>
    static Dictionary<string, UIPanel> m_panelDic = new Dictionary<string, UIPanel>();
    static Dictionary<int, Camera> m_CameraDic = new Dictionary<int, Camera>();
    /// <summary>
    /// Running stack slots, reset by CleanupList and advanced by Rearrange; frontPanelIndex starts
    /// where panelIndex ended so front panels sit above.
    /// </summary>
    static int panelIndex = 0;
    static int frontPanelIndex = 0;
    static bool isRearrangeChild = true;
    #endregion
    #region methods

	/// <summary>
	/// One slot per eCameraType, indexed by the enum's integer value and filled by SetCamera.
	/// </summary>
	static Camera[] CurrentSceneCamera = new Camera[3];

    public static void SetCamera()
    {
		// Cleared first so cameras from a previous scene don't linger in the slots.
		for(int i=0;i<CurrentSceneCamera.Length;i++)
		{
			CurrentSceneCamera[i] = null;
		}

		// If several cameras share a tag, the last one in Camera.allCameras wins its slot.
		for (int i = 0; i < Camera.allCamerasCount; i++)
		{
			if (Camera.allCameras[i].CompareTag("CAMERA_BACKGROUND"))
				CurrentSceneCamera[(int)eCameraType.BACKGROUND] = Camera.allCameras[i];
			if (Camera.allCameras[i].CompareTag("CAMERA_UI"))
				CurrentSceneCamera[(int)eCameraType.UI] = Camera.allCameras[i];
            if (Camera.allCameras[i].CompareTag("CAMERA_POPUP"))
                CurrentSceneCamera[(int)eCameraType.POPUP] = Camera.allCameras[i];
		}

		// A missing camera borrows the one in the slot before it, so a chain of gaps all take the
		// nearest earlier camera; the first slot is never filled this way and stays null if
		// absent.
		for(int i=0;i<CurrentSceneCamera.Length-1;i++)
		{
			if(CurrentSceneCamera[i+1] == null)
			{
				CurrentSceneCamera[i+1] = CurrentSceneCamera[i];
			}
		}
    }
	#endregion

	#region property

    public static bool IsRearrangeChild
    {
        get { return isRearrangeChild; }
        set { isRearrangeChild = value; }
    }
	#endregion
	#region public method
    #region panel
    /// <summary>
    /// Returns false for unknown names; the panel stays in the ordinary list, and Rearrange's first
    /// pass skips anything in the front list.
    /// </summary>
    public static bool SetFrontPanel(string strPanelName)
    {
        bool result = false;
        if (m_panelDic.ContainsKey(strPanelName) == true)
        {
            result = true;
            UIPanel panel = m_panelDic[strPanelName];
            m_fronPanelList.Add(panel);
            Rearrange();
        }
        return result;
    }
    /// <summary>
    /// Returns null when the prefab has no UIPanel or a live panel already holds that name; a stale
    /// entry under the name is removed first so the name can be reused.
    /// </summary>
    public static UIPanel CreatePanel(GameObject pfPanel, string strPanelName, bool front = false, eCameraType cameraType = eCameraType.UI)
    {
        if (pfPanel == null || pfPanel.GetComponent<UIPanel>() == null)
        {
            return null;
        }
        if (m_panelDic.ContainsKey(strPanelName) == true)
        {
            UIPanel panel = null;
            m_panelDic.TryGetValue(strPanelName, out panel);
            if (panel == null)
            {
                m_panelDic.Remove(strPanelName);
                CleanupList();
            }
            else
            {
                return null;
            }
        }
        // With no camera for this type the panel goes under the first UIAnchor in the scene; on
        // this path POPUP panels are also made front and the panel's anchors are not given a
        // camera.
        if (CurrentSceneCamera[(int)cameraType] == null)
        {
            UIAnchor anchor = (UIAnchor)GameObject.FindObjectOfType(typeof(UIAnchor));
            if (anchor == null)
            {
                return null;
            }
            UIPanel panel = NGUITools.AddChild(anchor.gameObject, pfPanel).GetComponent<UIPanel>();
            m_panelList.Add(panel);
            if (front == true 
                || cameraType == eCameraType.POPUP)
            {
                m_fronPanelList.Add(panel);
            }
            m_panelDic.Add(strPanelName, panel);
            Rearrange();
            return panel;
        }
        UIPanel pl = NGUITools.AddChild(CurrentSceneCamera[(int)cameraType].gameObject, pfPanel).GetComponent<UIPanel>();
        m_panelList.Add(pl);
        if (front == true)
        {
            m_fronPanelList.Add(pl);
        }
        m_panelDic.Add(strPanelName, pl);
        // Points each anchor inside the new panel at the layer's camera so it lays out against
        // that camera.
        foreach (UIAnchor anchor in pl.GetComponentsInChildren<UIAnchor>())
        {
			anchor.uiCamera = CurrentSceneCamera[(int)cameraType];
        }
        Rearrange();
        return pl;
    }
    /// <summary>
    /// Destroys the GameObject and restacks; false when the name is unknown or its panel was
    /// already destroyed.
    /// </summary>
    public static bool RemovePanel(string strPanelName)
    {
        UIPanel panel = GetPanel(strPanelName);
        if (panel == null)
            return false;
        m_panelList.Remove(panel);
        m_fronPanelList.Remove(panel);
        m_panelDic.Remove(strPanelName);
        NGUITools.Destroy(panel.gameObject);
        Rearrange();
        return true;
    }

    /// <summary>
    /// Only forgets the panels; their GameObjects are left alone, and the stack indices reset at
    /// the next CleanupList.
    /// </summary>
    public static void OnSceneChanging()
    {
        m_panelList.Clear();
        m_fronPanelList.Clear();
        m_panelDic.Clear();
    }

    public static UIPanel GetPanel(string panelName)
    {
        UIPanel panel = null;
        // A destroyed panel's entry is removed here, and the null panel is what gets returned.
        if (m_panelDic.TryGetValue(panelName, out panel))
        {
            if (panel == null)
            {
                m_panelDic.Remove(panelName);
                CleanupList();
            }
            else if(panelName == "PopupExitGame")
            {
                // Applied on every lookup of this name, including through ShowPanel, PanelVisible
                // and RemovePanel, and it replaces the z offset Rearrange gave until the next
                // Rearrange.
                panel.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            }

            return panel;
        }
        return null;
    }
    /// <summary>
    /// Adds the panel to the dictionary only, not to the stacking lists, so Rearrange never moves
    /// it; a live entry with the same name is kept.
    /// </summary>
    public static void SetPanel(UIPanel panel, string panelName)
    {
        if (panel != null)
        {
            if (m_panelDic.ContainsKey(panelName) == false
                || m_panelDic[panelName] == null)
            {
                m_panelDic[panelName] = panel;
            }
        }
    }
    /// <summary>
    /// Does nothing for unknown or destroyed panels.
    /// </summary>
    public static void ShowPanel(string panelName, bool showing)
    {
        UIPanel panel = GetPanel(panelName);
        if (panel != null)
        {
            NGUITools.SetActive(panel.gameObject, showing);
        }
    }
    public static bool PanelVisible(string panelName)
    {
        UIPanel panel = GetPanel(panelName);
        if (panel != null)
        {
            return NGUITools.GetActive(panel.gameObject);
        }
        return false;
    }
    #endregion
    #endregion
    #region private method
    /// <summary>
    /// Also resets both stack indices, which is why Rearrange calls it before placing anything.
    /// </summary>
    static void CleanupList()
    {
        panelIndex = 0;
        frontPanelIndex = 0;
        m_panelList.RemoveAll(panel => panel == null);
        m_fronPanelList.RemoveAll(panel => panel == null);
    }
    /// <summary>
    /// Example with ordinary panels A, B and front panel F: A gets z 0 and depth 0, B z -10 and
    /// depth 10, F z -20 and depth 20.
    /// </summary>
    static void Rearrange()
    {
        CleanupList();

        m_panelList.ForEach(panel =>
        {
            if (m_fronPanelList.Contains(panel) == false)
            {
                panel.transform.localPosition = new Vector3(0f, 0f, -DEPTH_OF_PANEL * panelIndex);
                panel.depth = (int)DEPTH_OF_PANEL * panelIndex;
                if (IsRearrangeChild == true)
                {
                    // GetComponentsInChildren includes the panel itself at index 0, so it keeps
                    // its own depth and nested panels get depth + 1, + 2 and so on.
                    UIPanel[] panelsInChildren = panel.GetComponentsInChildren<UIPanel>(true);
                    for (int i = 0; i < panelsInChildren.Length; i++)
                    {
                        panelsInChildren[i].depth = panel.depth + i;
                    }
                }
                ++panelIndex;
            }
        });
        frontPanelIndex = panelIndex;
        m_fronPanelList.ForEach(panel =>
        {
            panel.transform.localPosition = new Vector3(0f, 0f, -DEPTH_OF_PANEL * frontPanelIndex);
            panel.depth = (int)DEPTH_OF_PANEL * frontPanelIndex;

            if (IsRearrangeChild == true)
            {
                UIPanel[] panelsInChildren = panel.GetComponentsInChildren<UIPanel>(true);
                for (int i = 0; i < panelsInChildren.Length; i++)
                {
                    panelsInChildren[i].depth = panel.depth + i;
                }
            }
            ++frontPanelIndex;
        });

        //로딩패널은 가장 마지막으로 올린다.
        LoadingPanelManager.GetPanelNameList().ForEach(name =>
        {
            // Searches only the front list by GameObject name, not by registry key, so a loading
            // panel that was not made front is left where it is.
            PanelDepthChangeLast(name, true);
        });
    }
    /// <summary>
    /// Gives the named panel the next slot past all others, leaving its earlier slot empty; its
    /// nested panels are not redepthed here.
    /// </summary>
    static void PanelDepthChangeLast(string panelName, bool front = false)
    {
        if (front == true)
        {
            UIPanel panel = m_fronPanelList.Find(x => x.name.Equals(panelName));

            if (panel != null)
            {
                panel.transform.localPosition = new Vector3(0f, 0f, -DEPTH_OF_PANEL * frontPanelIndex);
                panel.depth = (int)DEPTH_OF_PANEL * frontPanelIndex;
                ++frontPanelIndex;
            }
        }
        else
        {
            UIPanel panel = m_panelList.Find(x => x.name.Equals(panelName));

            if (panel != null)
            {
                panel.transform.localPosition = new Vector3(0f, 0f, -DEPTH_OF_PANEL * panelIndex);
                panel.depth = (int)DEPTH_OF_PANEL * panelIndex;
                ++panelIndex;
            }
        }
    }
    #endregion

    #region BlindPanel
    public static void CreateBlindTopPanel(bool is_ingame = false)
    {
		// The name is fixed, so while a blind panel exists a second call gets null from
		// CreatePanel and m_BlindPanel becomes null, leaving the existing panel untouched.
		m_BlindPanel = CreatePanel (PopupManager.GetCommonBlindPanel (), "CommonBlindTopPanel", false, eCameraType.UI);
		if(null != m_BlindPanel)
		{
			m_BlindPanel.GetComponent<Panel_CommonBlindTop>().Is_Show(is_ingame);
		}
    }
    #endregion
}
