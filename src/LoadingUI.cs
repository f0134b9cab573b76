/*
 * Loading screen that survives scene loads and shows a progress percentage and a random loading
 * tip. ChangeTipMsg picks the tip. SetTip localises its text and swaps in the loading image of the
 * current map's theme, rebuilding the image only when the theme path changes.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    public UILabel percent;
    public UILabel TipText;
    public GameObject Img_Parent;

    private GameObject Img_Obj;

    #region TIP

    private readonly int pvpTip = 147;
    private readonly int pvpTip2 = 149;

    private readonly string strDefaultTip = "INGAME_LOADING_TIP_DEFAULT";

    #endregion

    private string m_preImg = string.Empty;

    private void Awake()
    {
        DontDestroyOnLoad(this);

    }

    public void ChangeTipMsg()
    {
        Shared.GameTip tip = null;

        // Random.Range with int bounds excludes the maximum, so any index from 0 to count-1 can be
        // picked.
        tip = Shared.Global_GameTipTable.GetLoadingTip(Random.Range(0, Shared.Global_GameTipTable.GetLoadingTipMaxCount()));
        SetTip(tip);
    }

    private void SetTip(Shared.GameTip tip)
    {
        TipText.text = Localization.Get(tip.strDescKey);

        Shared.GlobalMapInfo selectMap = CommonDataCenter.Provider.CurrentMapInfo();
        Shared.StageThemeInfo stageThemeInfo = Shared.Global_StageTable.Instance.GetThemeInfo(selectMap.themeCode);
        string imgPath = stageThemeInfo.themeLoadingImg;

        // m_preImg remembers the last path, so repeated tips on the same theme keep the existing
        // image. A new path destroys the old object before creating the new one.
        if(m_preImg != imgPath)
        {
            m_preImg = imgPath;
            if(Img_Obj != null)
                Destroy(Img_Obj);
            Img_Obj = CDNImageDrawer.instance.MakeLoadingImage(imgPath, Img_Parent);
        }
    }

    public void SetPercent(float percentage)
    {
        if (percentage < 0)
            percentage = 0;
        else if (percentage >= 100)
            percentage = 100;

        // The value is clamped to 0..100 and then truncated, so 99.9 is shown as "99%".
        percent.text = string.Format("{0:G}%", (int)percentage);
    }
}
