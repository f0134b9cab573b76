/*
 * Builds the theme record buttons from the global stage table and shows the selected theme's
 * localized name as the title.
 */
using Shared;

public class Info_Theme : Animation_InGamePopup
{
    public Btn_ThemeRecord[] Button_ThemeRecords;

    public UILabel Text_Title;

    void Start()
    {
        InitButtonGroup();
    }

    void Update()
    {
        base.Update();
    }

    private void InitButtonGroup()
    {
        var iter = Global_StageTable.Instance.GetWholeInfo();
        int index = 0;
        // The first theme sets the initial title. Themes beyond the button count get no button and
        // are skipped. Each button receives this popup so it can call SetThemeRecord.
        foreach (StageThemeInfo value in iter.Values)
        {        
            if(index == 0)
                SetThemeRecord(value);

            if (index < Button_ThemeRecords.Length)
            {              
                Button_ThemeRecords[index].SetButton(value, this);
                ++index;
            }
        }
    }

    public void SetThemeRecord(StageThemeInfo theme_info)
    {
        Text_Title.text = Localization.Get(theme_info.name_key);
    }
}
