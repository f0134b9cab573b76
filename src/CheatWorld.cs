/*
 * Debug panel whose labels feed a static table of override values that other code reads through
 * Get_Value, with is_cheat marking that they were applied.
 */
using UnityEngine;

public class CheatWorld : MonoBehaviour {

    public enum Cheat_Type
    {
        Distance,
        Landing_Area,
        NiceShot_Zone,
        Gauge_Speed,
        Panelty_Down,
        Putting_Guide,
        Auto_Putting,
        MAX
    }

    public UILabel[] labels;

    /// <summary>
    /// One slot per Cheat_Type before MAX, seven in all; -1 marks a slot with no override after
    /// Reset or OK, and labels needs at least as many entries.
    /// </summary>
    public static float[] values = new float[(int)Cheat_Type.MAX];

    public static bool is_cheat = false;

    public void Activate()
    {
        this.gameObject.SetActive(true);
    }

    public static float Get_Value(Cheat_Type t)
    {
        return values[(int)t];
    }

    public void OnBtn_Cancel()
    {
        this.gameObject.SetActive(false);
    }
    
    public void OnBtn_Reset()
    {
        for(int i = 0; i < values.Length; i++)
        {
            labels[i].text = "-";
            values[i] = -1.0f;
        }
        is_cheat = false;
    }

    public void OnBtn_OK()
    {
        for (int i = 0; i < values.Length; i++)
        {
            // A label of "-" means no override for that slot.
            if(labels[i].text.Equals("-") == true)
            {
                values[i] = -1.0f;
            }
            else if(float.TryParse(labels[i].text, out values[i]) == false)
            {
                // Stops at the first unparsable label with a popup naming its 1-based position;
                // slots before it are already overwritten and is_cheat keeps its old value.
                PopupManager.ViewPopup1((i + 1) + "번째 값이 이상합니다.", null, PopupColorType.Blue, false);
                return;
            }
        }

        // Only after every label parsed are the values switched on and the shot gauge and landing
        // area refreshed to use them.
        is_cheat = true;
        GameManager.GetInGameUI().ShotGauge.UpdateShotGaugeValue();
        GameManager.instance.ShotPredictor.SetLandingArea(0, false);
        this.gameObject.SetActive(false);
    }


}
