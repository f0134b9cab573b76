/*
 * Loading screen that survives scene loads and shows a progress label and slider. SetSkillTip
 * places a randomly chosen skill image under Img_Tip, but it must be called explicitly because
 * Start does nothing.
 */
using UnityEngine;

public class LoadingUI_SkillTip : MonoBehaviour
{
    public UILabel percent;
    public GameObject Img_Tip;

    public UISlider progressbar;

    [Range(5, 100)]
    public int LoadingValue;

    [Range(0, 100)]
    public int LoadingTransparentValue = 0;

    private readonly string[] strSpirteNamesTip = { "skill_052", "skill_501", "skill_503", "skill_504", "skill_506", "skill_507", "skill_508", "skill_509" };

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {

    }

    public void SetSkillTip()
    {
        // The upper bound is exclusive, so any of the names can be picked.
        int index = UnityEngine.Random.Range(0, strSpirteNamesTip.Length);
        CDNImageDrawer.instance.MakeLoadingSkillObject(strSpirteNamesTip[index], Img_Tip);
    }

    public void SetPercent(float percentage)
    {
        // Without a slider the label is left unchanged as well.
        if (progressbar == null) return;

        if (percentage < 0)
            percentage = 0;
        else if (percentage >= 100)
            percentage = 100;

        percent.text = string.Format("{0:G}%", (int)percentage);
        progressbar.value = percentage / 100.0f;
    }
}
