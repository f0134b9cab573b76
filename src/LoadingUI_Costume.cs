/*
 * Loading screen that survives scene loads and shows progress as a truncated percentage label and
 * a 0..1 slider.
 */
using UnityEngine;

public class LoadingUI_Costume : MonoBehaviour
{
    public UILabel percent;
    public UnityEngine.GameObject m_CostumeParent;

    public UISlider progressbar;

    [Range(5, 100)]
    public int LoadingValue;

    [Range(0, 100)]
    public int LoadingTransparentValue = 0;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {
    }

    public void SetCostume()
    {
    }

    public void SetPercent(float percentage)
    {
        // Without a slider the label is not updated either.
        if (progressbar == null) return;

        if (percentage < 0)
            percentage = 0;
        else if (percentage >= 100)
            percentage = 100;

        percent.text = string.Format("{0:G}%", (int)percentage);
        // For example, 42.7 shows "42%" and sets the slider to 0.427.
        progressbar.value = percentage / 100.0f;
    }
}
