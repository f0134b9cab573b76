/*
 * Shows every sidebar object when is_ingame is true and hides all of them otherwise;
 * PanelManager.CreateBlindTopPanel calls Is_Show right after creating this panel.
 */
using UnityEngine;

public class Panel_CommonBlindTop : MonoBehaviour {

    public GameObject[] sidebar;

    void Awake()
    {
    }
    public void Is_Show(bool is_ingame)
    {
        if(is_ingame)
        {
            for(int i=0;i<sidebar.Length;++i)
            {
                sidebar[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < sidebar.Length; ++i)
            {
                sidebar[i].SetActive(false);
            }
        }
        
    }
}
