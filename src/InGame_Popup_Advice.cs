/*
 * Shows a sequence of advice pages one at a time. Activate shows the popup and resets it to the
 * first page. OnBtn_Next hides the current page and shows the next one. On reaching the third page
 * it saves the shot recommend pin's local position and moves the pin to x = 50. The saved position
 * is put back once the last page is passed and the popup closes.
 */
using UnityEngine;

public class InGame_Popup_Advice : MonoBehaviour
{
    public GameObject[] pages;
    private int page_index = 0;
    private Vector3 Zone_pos;

    // -----------------------------------------------
    // name : Activate
    // desc : Activate 합니다
    // date : 2014-06-23
    // -----------------------------------------------
    public void Activate()
    {
        gameObject.SetActive(true);
        Init();
    }    

    // -----------------------------------------------
    // name : Init
    // desc : 첫 페이지부터 보이도록 초기화
    // date : 2014-09-10
    // -----------------------------------------------
    private void Init()
    {
        InGameUIGlobal uiSets = GameManager.GetInGameUI();
        
        page_index = 0;
        for (int i = 0; i < pages.Length; ++i)
        {
            // Only page 0 stays visible, whichever page was shown when the popup last closed.
            pages[i].SetActive(i == 0);
        }
    }

    // -----------------------------------------------
    // name : OnBtn_Next
    // desc : 1p -> 2p -> 3p -> -1
    // date : 2014-09-10
    // -----------------------------------------------
    public void OnBtn_Next()
    {
        pages[page_index].SetActive(false);
        page_index++;

        // Passing the last page closes the popup instead of indexing past the array.
        if (page_index == pages.Length)
        {
            gameObject.SetActive(false);
            InGameUIGlobal.instance.ShotGauge.Shot_Recommend_Pin.transform.localPosition = Zone_pos;
        }
        else
        {
            pages[page_index].SetActive(true);
            // Index 2 is the third page, the only one that moves the pin.
            if(page_index == 2)
            {
                Vector3 UI_Pos = InGameUIGlobal.instance.ShotGauge.Shot_Recommend_Pin.transform.localPosition;
                Zone_pos = UI_Pos;
                // Only x changes; y and z keep their saved values.
                UI_Pos.x = 50;
                InGameUIGlobal.instance.ShotGauge.Shot_Recommend_Pin.transform.localPosition = UI_Pos;
            }
        }         
    }
}
