/*
 * Each frame mirrors GameManager.skill_gauge_value as a bar fill and shows the effects once the
 * gauge reaches its maximum.
 */
using UnityEngine;
using Shared;

public class SkillGauge : MonoBehaviour {
    public UISprite GaugeBar;
    public GameObject Effects;

    void Update () {
        GaugeBar.fillAmount = GameManager.skill_gauge_value / (float) constants.SKILL_GAUGE_MAX_AMOUNT;
        bool enable = GameManager.skill_gauge_value >= constants.SKILL_GAUGE_MAX_AMOUNT;
        // SetActive is called only when the state changes.
        if (Effects.activeSelf != enable)
            Effects.SetActive(enable);
    }
}
