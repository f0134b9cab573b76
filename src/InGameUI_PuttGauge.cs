/*
 * Drives the putting power gauge. While active, Update moves the gauge value back and forth
 * between 0 and 1 on a real-time clock, and the GaugeValue setter maps that value to the bar fill
 * and the arrow and effect positions. Init resets the gauge and places a recommended-power marker
 * from the distance to the hole. Activate starts the sweep, and Deactivate freezes it and prints
 * the percentage. Rising and falling sweep sounds are swapped through playGaugeSoundState, and a
 * sweep that falls back almost to zero cancels the shot.
 */
using UnityEngine;

public class InGameUI_PuttGauge : MonoBehaviour
{
    public UISprite Gauge_Bar;
    public GameObject Power_Arrow;
    public GameObject Recommending_Pos;
    public GameObject HoleCup_Pin;
    public UILabel Power_Percent;

    public Transform Putting_Gauge_Effect;
    public Transform Putting_Select_Effect;

    /// <summary>
    /// Arrow x beyond which a falling sweep cancels the shot; x 245 corresponds to a gauge value of
    /// about 0.011, from (251 - 245) / 564.
    /// </summary>
    private readonly float gauge_right_end = 245.0f;

    private bool isActivated = false;
    /// <summary>
    /// The sweep is timed from real time since startup, so the gauge does not depend on
    /// Time.timeScale.
    /// </summary>
    private float activatedTime = 0.0f;

    private Vector3 Power_Arrow_Position;
    private Vector3 Putting_Effect_Position;

    /// <summary>
    /// 0 means no sweep sound, 1 means the rising sound is playing, and 2 means the falling sound
    /// is playing.
    /// </summary>
    private int playGaugeSoundState = 0;

    private float _value;
    public float GaugeValue
    {
        get { return _value; }
        set {
            // The input is clamped to 0..1 before it is used.
            _value = Mathf.Clamp01(value);

            // Value 0 puts the arrow at x 251 and value 1 at x -313; 0.5 gives 251 - 282 = -31.
            float xPosOfArrow = 251f - 564f * _value;
            
            Gauge_Bar.fillAmount = _value;
            Power_Arrow_Position.x = xPosOfArrow;
            Putting_Effect_Position.x = xPosOfArrow;

            Power_Arrow.transform.localPosition = Power_Arrow_Position;
            Putting_Gauge_Effect.localPosition = Putting_Effect_Position;

            // The select effect follows the gauge only at quality levels 2 and below, the same
            // condition under which Deactivate shows it.
            if(CommonDataCenter.graphicQualityLevel <= 2)
            {
                Putting_Select_Effect.localPosition = Putting_Effect_Position;
            }
        }
    }

    private void Start()
    {
        // The cached vectors keep y and z from the scene; the setter rewrites only x.
        Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
        Putting_Effect_Position = Putting_Gauge_Effect.localPosition;
        GaugeValue = 0;
        isActivated = false;
    }

    private void Update()
    {
        if (isActivated)
        {
            // Elapsed time is split into whole gauge traversals and a fraction: with
            // gauge_full_time 2 and 3 s elapsed, fullCount is 1 and remainTime is 0.5.
            float deltaTime = (Time.realtimeSinceStartup - activatedTime);

            int fullCount = (int)(deltaTime / GameManager.gauge_full_time);
            float remainTime = (deltaTime / GameManager.gauge_full_time) - fullCount;

            // Even traversals rise and odd ones fall, so the example above gives a falling value
            // of 0.5.
            if(fullCount % 2 == 0)
                GaugeValue = remainTime;
            else
                GaugeValue = 1f - remainTime;

            if (fullCount % 2 != 0)
            {
                // On the first frame of a falling half, the rising sound is swapped for the
                // falling one.
                if (playGaugeSoundState == 1)
                {
                    InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
                    playGaugeSoundState = 2;
                }

                // This is reached when a falling sweep comes back almost to zero, so an untouched
                // gauge cancels after one full rise and fall.
                if (Power_Arrow.transform.localPosition.x > gauge_right_end)
                {
                    Cancel_Shot();
                }
            }
            else
            {
                // State 0 marks the first rising frame after activation; state 2 marks the first
                // rising frame after a fall.
                if (playGaugeSoundState == 0)
                {
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                    playGaugeSoundState = 1;
                }
                else if(playGaugeSoundState == 2)
                {
                    InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                    playGaugeSoundState = 1;
                }
            }
        }
    }

    public void Init()
    {
        GaugeValue = 0f;
        isActivated = false;
		
		Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
        Power_Arrow.SetActive(false);

        Putting_Effect_Position = Putting_Gauge_Effect.localPosition;
        Putting_Gauge_Effect.gameObject.SetActive(false);

        Putting_Select_Effect.gameObject.SetActive(false);

        Power_Percent.text = "0%";

        // Recommended power is the 2D distance from the shot start to the hole as a share of
        // shot_max_distance, clamped to 1.
        float distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos);
        float percent = Mathf.Clamp01(distance / GameManager.shot_max_distance);

        Vector3 localPos = Recommending_Pos.transform.localPosition;

        //- gauge 왼쪽 끝은 -312, 오른쪽 끝은 252
        float xPos = 251f - 564f * percent + 10f;
        // The marker uses the arrow mapping plus 10, so a percent of 0.5 gives -31 + 10 = -21.
        localPos.x = xPos > 610 ? 610 : xPos;
        Recommending_Pos.transform.localPosition = localPos;
        // The marker is hidden when the hole is at or beyond shot_max_distance.
        Recommending_Pos.SetActive(distance < GameManager.shot_max_distance);
    }

    public void Activate()
    {
        isActivated = true;
        // This uses the same real-time clock as Update, so the sweep restarts at zero and rising.
        activatedTime = Time.realtimeSinceStartup;

        Power_Arrow.SetActive(true);

        Putting_Select_Effect.gameObject.SetActive(false);

        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
    }

    public void Deactivate()
    {
        isActivated = false;

        Putting_Gauge_Effect.gameObject.SetActive(false);
        // The cast truncates toward zero, so 0.678 prints as 67%.
        Power_Percent.text = ((int)(GaugeValue * 100)).ToString() + "%";

        if(CommonDataCenter.graphicQualityLevel <= 2)
        {
            Putting_Select_Effect.gameObject.SetActive(true);     
        }
        
        // Stops whichever sweep sound is playing and resets the state, so the next activation
        // starts the rising sound again.
        if(playGaugeSoundState == 1)
        {
            InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
            playGaugeSoundState = 0;
        }
        else if(playGaugeSoundState == 2)
        {
            InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
            playGaugeSoundState = 0;
        }

        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
    }

    /// <summary>
    /// The rotate buttons only forward press and release messages to GameManager.
    /// </summary>
    public void OnPress_Btn_RotateLeft()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_LEFT);
    }

    public void OnRelease_Btn_RotateLeft()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT);
    }

    public void OnPress_Btn_RotateRight()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
    }

    public void OnRelease_Btn_RotateRight()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
    }

    private void Cancel_Shot()
    {
        // Init afterwards returns the gauge to its idle look and hides the arrow.
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_SHOT_CANCEL);
        // The falling sound is paused so it does not keep running after the cancel.
        InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
        playGaugeSoundState = 0;
        Init();
    }
}
