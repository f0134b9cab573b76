/*
 * Popup listing past PVP battle results. Callers add one PVP_ResultListItem per record under the
 * grid and toggle the empty message by record count. Captions are localized on enable when the
 * language has changed, and the close button hides the popup.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class PVP_Popup_ViewResult : PopupAnimation
{
    public PVP_ResultListItem pfResultItem;
    public PVP_MainGlobal pvpMain;

    public UIGrid grid;
    public UILabel label_Empty;
    public UILabel[] labelTexts;

    List<string> gameIdList = new List<string>();
    List<PVP_ResultListItem> resultItemList = new List<PVP_ResultListItem>();

    string currentLanguage = string.Empty;

    readonly string strSpriteDisable = "bt_04";

    void Awake()
    {
        resultItemList.Clear();
    }

    void OnEnable()
    {
        if (Localization.language.CompareTo(currentLanguage) != 0)
        {
            currentLanguage = Localization.language;

            // Exactly three captions are loaded, so labelTexts may hold no more than three labels.
            string[] pTag = new string[] { Localization.Get("PVP_RESULT_TITLE"), 
                Localization.Get("PVP_RESULT_REMAIN_TIME"), 
                Localization.Get("PVP_RESULT_CLOSE") };

            for (int i = 0; i < labelTexts.Length; i++)
            {
                labelTexts[i].text = pTag[i];
            }
        }
    }

	void OnDestroy ()
    {
        resultItemList.Clear();
        pvpMain = null;
	}

    void Update()
    {
    }

    public void SetResultItem(Global_BattleRecord record)
    {
        PVP_ResultListItem item = Instantiate(pfResultItem) as PVP_ResultListItem;
        // A nonzero battleResult is passed as the give-up flag, which blanks the score on the
        // item.
        item.SetData(record.order, record.seqGameID, record.gameType, record.holeCnt, record.gameRank, record.totalScore, record.totalShotCnt, record.takeEnable, record.finishDT, record.battleResult != 0 ? true : false );

        item.transform.parent = grid.transform;
        // Reparenting keeps the world scale, so local scale is reset to one to keep the prefab
        // size under the grid.
        item.transform.localScale = Vector3.one;
        // The item needs pvpMain to open the detailed result when clicked.
        item.pvpMain = pvpMain;

        resultItemList.Add(item);
    }

    public void Set_EmptyLabel(int n)
    {
        label_Empty.text = Localization.Get("PVP_RESULT_NOTING");
        // Shown only when n is zero.
        label_Empty.gameObject.SetActive(n == 0 ? true : false);
    }

    public void OnClick_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        hide();
    }
}
