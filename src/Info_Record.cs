/*
 * Shows a player's game, win and loss counts and feeds the record entries to a wrap-content list.
 * Slot captions are localized in OnEnable, cached per language, and can be swapped by
 * SetUserRocordTitleName. The help button opens a separate record help panel.
 */
using System.Collections.Generic;
using Shared;
using UnityEngine;

public class Info_Record : Animation_InGamePopup
{
    public UILabel Text_GameNum;
    public UILabel Text_WinNum;
    public UILabel Text_LoseNum;

    public UIWrapContent_MyRecord Wrap_Record;

    public UILabel[] labelTexts;

    List<Transform> recordList = new List<Transform>();

    private readonly string FORMAT_TITLE_RECORD = "기록";
    private string description_record = string.Empty;

    string currentLanguage = string.Empty;
    List<string> descTextList = new List<string>();

    void OnEnable()
    {
        // The three caption strings are reloaded only when the language has changed since the last
        // enable. Otherwise the cached list is reused.
        if (Localization.language.CompareTo(currentLanguage) != 0)
        {
            currentLanguage = Localization.language;

            descTextList.Clear();
            descTextList.Add(Localization.Get("PROFILE_INFO_RECORD_SLOT_NAME_1"));
            descTextList.Add(Localization.Get("PROFILE_INFO_RECORD_SLOT_NAME_2"));
            descTextList.Add(Localization.Get("PROFILE_INFO_RECORD_SLOT_NAME_3"));
        }

        // Rewrites every caption on each enable, which also undoes any override from
        // SetUserRocordTitleName. labelTexts may hold at most three labels.
        for (int i = 0; i < labelTexts.Length; i++)
        {
            labelTexts[i].text = descTextList[i];
        }
    }

    void Start()
    {
        // Runs once before the first frame update and leaves the counters blank until SetData
        // writes them.
        Text_GameNum.text = string.Empty;
        Text_WinNum.text = string.Empty;
        Text_LoseNum.text = string.Empty;
    }

    void Update()
    {
        base.Update();
    }

    public void SetUserRocordTitleName()
    {
        labelTexts[1].text = Localization.Get("PROFILE_INFO_RECORD_SLOT_NAME_2_1");
        labelTexts[2].text = Localization.Get("PROFILE_INFO_RECORD_SLOT_NAME_2");
    }

    public void SetData(int[] playCount, PlayerRecordStatistics[] datas, bool isMe)
    {
        // playCount is read as games, wins and losses at indexes 0, 1 and 2.
        Text_GameNum.text = playCount[0].ToString();
        Text_WinNum.text = playCount[1].ToString();
        Text_LoseNum.text = playCount[2].ToString();

        Wrap_Record.UpdateList(datas, isMe);
        recordList.Clear();
        // recordList now holds the wrap's children as rebuilt by UpdateList.
        recordList = Wrap_Record.GetChildren();
    }

    public void OnClick_Help()
    {
        UIPanel _panel = PanelManager.GetPanel("Popup_RecordHelp");
        if (_panel != null)
        {
            Popup_RecoreHelp popupRecordHelp = _panel.GetComponent<Popup_RecoreHelp>();
            if (popupRecordHelp != null)
            {
                popupRecordHelp.Activate();
            }
        }
    }
}
