/*
 * Loading screen that survives scene loads and shows a progress label and slider, plus a sprite
 * picked at random from a fixed name list once at Start.
 */
using UnityEngine;

public class LoadingUI_ResultTip : MonoBehaviour
{
    public UILabel percent;
    public UISprite Sprites_Tip;

    public UISlider progressbar;

    [Range(5, 100)]
    public int LoadingValue;

    [Range(0, 100)]
    public int LoadingTransparentValue = 0;

    /// <summary>
    /// Sprite names looked up in the UISprite's atlas. Each index can be chosen by SetResultTip.
    /// </summary>
    private readonly string[] strSpirteNamesTip = { "holeinone", "eagle", "albatross", "birdie", "par",
                                                    "bogey", "double_bogey", "triple_bogey", "bunker", "rough",
                                                    "ob", "water_hazard", "green", "fairway"};
    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {
        SetResultTip();
    }

    public void SetResultTip()
    {
        // The int overload of Random.Range excludes the upper bound, so index stays within the
        // array.
        int index = UnityEngine.Random.Range(0, strSpirteNamesTip.Length);
        Sprites_Tip.spriteName = strSpirteNamesTip[index];
        // Resizes the sprite to its native pixel size, since the tip sprites can differ in size.
        Sprites_Tip.MakePixelPerfect();
    }

    public void SetPercent(float percentage)
    {
        if (progressbar == null) return;

        if (percentage < 0)
            percentage = 0;
        else if (percentage >= 100)
            percentage = 100;

        percent.text = string.Format("{0:G}%", (int)percentage);
        progressbar.value = percentage / 100.0f;
    }
}
