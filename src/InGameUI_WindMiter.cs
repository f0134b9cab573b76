/*
 * Shows the current wind speed and direction in the HUD and animates an arrow and a rotating
 * background to match. Each frame, Update compares its cached wind_amount and wind_dir with
 * GameManager and calls Update_UI only when one differs; Update_UI swaps the speed band's
 * material, sprite and effect object. Update itself re-aims and spins the arrow and scrolls its
 * texture every frame. m_effect_on is set by Effect_Set_On and OnBtn_Blur, cleared by
 * Effect_Set_Off and during the tutorial, and decides whether Update_UI replays the position,
 * scale and alpha tweens. OnFinished_Effect restores those tweens' delays afterward, and m_play_t
 * times a replay while m_count_on is set.
 */
using UnityEngine;

public class InGameUI_WindMiter : MonoBehaviour
{
    public UILabel Label_Wind;
    public GameObject wind_arrow;
    public UISprite sprite_bg;

    public Material[] arrow_material;    
    public GameObject[] Wind_Effects;
    public GameObject    Effect_Blur;

    /// <summary>
    /// Fetched lazily inside Update_UI, but Update reads it every frame, so Update_UI must have run
    /// before Update reaches the texture scroll.
    /// </summary>
    private MeshRenderer renderer;

    /// <summary>
    /// Starting at 255 makes the first Update call Update_UI unless GameManager.wind_speed is also
    /// 255.
    /// </summary>
    private byte wind_amount = 255;
    private Shared.eWindDir wind_dir = Shared.eWindDir.LEFT;

    public float arrow_angle = 0.0f;
    /// <summary>
    /// A quarter turn in radians, subtracted in Update so the arrow's heading lines up with the
    /// wind's atan2 angle.
    /// </summary>
    private float angle_fix = (float)(System.Math.PI / 2.0);

    /// <summary>
    /// Seconds since Update_UI last replayed the effect tweens; it grows only while m_count_on is
    /// true and is compared with delay_time in OnBtn_Blur.
    /// </summary>
    private float m_play_t = 0.0f;
    /// <summary>
    /// Delay in seconds that OnFinished_Effect restores on the position, scale and alpha tweens.
    /// </summary>
    private float delay_time = 1.5f;
    private bool m_effect_on = false;

    private bool m_count_on = false;

    // -----------------------------------------------
    // name : effectOn
    // desc : Property
    // -----------------------------------------------
    public bool effectOn
    {
        get
        {
            return m_effect_on;
        }
    }

    // -----------------------------------------------
    // name : Update
    // desc : unity 에서 매 프레임 불리는 함수
    // date : 2014-06-20
    // -----------------------------------------------
    void Update()
    {
        if (wind_amount != GameManager.wind_speed || wind_dir != GameManager.wind_dir)
            Update_UI();

        if (m_count_on)
            m_play_t += Time.deltaTime;

        // Resetting the rotation every frame before the two Rotate calls keeps them from adding
        // up; without it the arrow would turn further each frame.
        wind_arrow.transform.localEulerAngles = new Vector3(arrow_angle, 0, 0);

        Vector3 nor_dir = NSUtils.GetRealWindDir(wind_dir);

        // atan2(z, x) gives the wind's heading in radians, then the camera angle and the quarter
        // turn are subtracted, and the result is converted to degrees. Example: with nor_dir (1,
        // 0, 0) and current_angle 0 this is (0 - 0 - 1.5708) * 57.2958 = -90 degrees.
        float wind_angle = ((float)System.Math.Atan2(nor_dir.z, nor_dir.x) - GameManager.current_angle - angle_fix) * 57.29577951308232f;

        wind_arrow.transform.Rotate(new Vector3(0, 0, 1), wind_angle, Space.Self);
        // The spin angle comes from total elapsed time rather than from a per-frame step, so the
        // arrow turns wind_amount radians per second about its own Y axis, and not at all at speed
        // 0.
        wind_arrow.transform.Rotate(new Vector3(0, 1, 0), Time.realtimeSinceStartup * 57.29577951308232f * wind_amount, Space.Self);
        
        // Wrapping the offset back to zero once y passes 1 keeps it from growing without bound.
        if (renderer.material.mainTextureOffset.y > 1)
            renderer.material.mainTextureOffset = Vector2.zero;

        // Scrolls at wind_amount / 5 texture units per second; at speed 5 that is 1 unit per
        // second, so it wraps about once a second.
        renderer.material.mainTextureOffset += new Vector2(0.0f, Time.deltaTime / 5.0f * wind_amount);
    }

    // -----------------------------------------------
    // name : Update_UI
    // desc : 바람 세기와 방향에 따라 UI 갱신
    // date : 2014-07-03
    // -----------------------------------------------
    private void Update_UI()
    {
        // Caching the values here is what stops Update from calling this method again until
        // GameManager's wind changes.
        wind_amount = GameManager.wind_speed;
        wind_dir = GameManager.wind_dir;

        // Every effect object is turned off first, so at most the one for the current speed band
        // is turned back on below.
        for (int i = 0; i < Wind_Effects.Length; ++i)
            Wind_Effects[i].gameObject.SetActive(false);

        // The &= can only clear the flag, so during the tutorial no effect is shown even after
        // Effect_Set_On.
        m_effect_on &= !Tutorial_Manager.Instance.is_tutorial;

        if (renderer == null)
            renderer = wind_arrow.GetComponent<MeshRenderer>();

        if (renderer != null)
        {
            // Speeds map to bands: 1–3 uses index 0, 4–6 index 1 and 7–9 index 2 for both
            // arrow_material and Wind_Effects. Speed 0 changes only the background, and any speed
            // above 9 matches no case and keeps the previous material and sprite.
            switch (wind_amount)
            {
                case 0:
                    sprite_bg.spriteName = "wind_02";
                    break;
                case 1: case 2: case 3:
                    {
                        renderer.sharedMaterial = arrow_material[0];
                        sprite_bg.spriteName = "wind_04";

                        Wind_Effects[0].gameObject.SetActive(m_effect_on);
                    }
                    break;

                case 4: case 5: case 6:
                    {
                        renderer.sharedMaterial = arrow_material[1];
                        sprite_bg.spriteName = "wind_03";

                        Wind_Effects[1].gameObject.SetActive(m_effect_on);
                    }
                    break;

                case 7: case 8: case 9:
                    {
                        renderer.sharedMaterial = arrow_material[2];
                        sprite_bg.spriteName = "wind_05";

                        Wind_Effects[2].gameObject.SetActive(m_effect_on);
                    }
                    break;
            }
            sprite_bg.MakePixelPerfect();

            // 360 / 40 is integer division and gives exactly 9, so a full rotation tween at speed
            // 3 lasts 9 / 3 = 3 seconds.
            float one_cycle_second = 360 / 40; // 40 is wind speed per one cycle
            TweenRotation tween = sprite_bg.GetComponent<TweenRotation>();
            tween.enabled = wind_amount > 0;
            if (wind_amount > 0)
                tween.duration = one_cycle_second / wind_amount;
            else
            {
                // With no wind the background tween is disabled and the sprite is put back to zero
                // rotation, so it doesn't stay at whatever angle it had reached.
                sprite_bg.transform.localEulerAngles = Vector3.zero;
                tween.duration = 0.0f;
            }
        }

        // The arrow is hidden at speed 0, which also hides its scrolling material.
        wind_arrow.gameObject.SetActive(wind_amount != 0);
        
        // When the effect is on, the arrow and blur tweens restart from the beginning, using
        // whatever delay they carry, and m_play_t starts counting from 0 so OnBtn_Blur can tell
        // whether that delay has run out.
        if (m_effect_on)
        {
            UITweener tween;
            tween = wind_arrow.GetComponent<TweenPosition>();
            tween.ResetToBeginning();
            tween.PlayForward();
            tween = wind_arrow.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.PlayForward();
            
            Effect_Blur.gameObject.SetActive(wind_amount != 0);
            Effect_Blur.GetComponent<TweenAlpha>().ResetToBeginning();
            Effect_Blur.GetComponent<TweenAlpha>().PlayForward();

            m_play_t = 0;
            m_count_on = true;
        }

        // For example, a speed of 5 shows "5m/s".
        Label_Wind.text = wind_amount.ToString() + "m/s";
    }

    // -----------------------------------------------
    // name : OnBtn_Wind
    // desc : InGame_Popup_Wind 호출
    // date : 2014-07-04
    // -----------------------------------------------
    public void OnBtn_Wind()
    {
        // Does nothing if the panel or its InGame_Popup_Wind component can't be found.
        UIPanel panel = PanelManager.GetPanel("InGame_Popup_Wind");
        if (panel != null)
        {
            InGame_Popup_Wind windPopup = panel.GetComponent<InGame_Popup_Wind>();
            if (windPopup != null)
                windPopup.Activate();
        }        
    }

    // -----------------------------------------------
    // name : OnBtn_Blur
    // desc : 바람속도 크기에 따른 변화
    // date : 2014-08-07
    // -----------------------------------------------
    public void OnBtn_Blur()
    {
        // Turns the effect on for later Update_UI calls even when the early return below skips the
        // immediate replay.
        Effect_Blur.transform.parent.gameObject.SetActive(true);
        m_effect_on = true;

        UITweener tween = wind_arrow.GetComponent<TweenPosition>();

        // Skips the replay if the delay is already 0 or more than delay_time (1.5 s) has passed
        // since Update_UI restarted the tweens. Only inside that window are the delays zeroed and
        // the tweens restarted at once, so the waiting part is cut short.
        if (tween.delay == 0 || m_play_t > delay_time)
            return;

        tween.delay = 0;
        tween.ResetToBeginning();
        tween.PlayForward();
        tween = wind_arrow.GetComponent<TweenScale>();
        tween.delay = 0;
        tween.ResetToBeginning();
        tween.PlayForward();

        Effect_Blur.gameObject.SetActive(wind_amount != 0);
        Effect_Blur.GetComponent<TweenAlpha>().delay = 0;
        Effect_Blur.GetComponent<TweenAlpha>().ResetToBeginning();
        Effect_Blur.GetComponent<TweenAlpha>().PlayForward();

        // Stops the timer so a second press within the same window returns at the delay check
        // above.
        m_count_on = false;
    }

    // -----------------------------------------------
    // name : OnFinished_Effect
    // desc : 바람 Blur 효과 종료 callback
    // date : 2014-08-07
    // -----------------------------------------------
    public void OnFinished_Effect()
    {
        // Hides every effect object and puts delay_time back on all three tweens, so the next
        // replay from Update_UI waits again.
        for (int i=0; i < Wind_Effects.Length; ++i)
            Wind_Effects[i].gameObject.SetActive(false);

        UITweener tween = wind_arrow.GetComponent<TweenPosition>();
        tween.delay = delay_time;
        tween = wind_arrow.GetComponent<TweenScale>();
        tween.delay = delay_time;

        Effect_Blur.gameObject.SetActive(false);
        Effect_Blur.GetComponent<TweenAlpha>().delay = delay_time;

        m_count_on = false;
    }

    // -----------------------------------------------
    // name : Effect_Set_Off
    // desc : 바람 Blur 효과를 끕니다
    // date : 2014-08-08
    // -----------------------------------------------
    public void Effect_Set_Off()
    {
        // Only the flag and the blur's parent change here; an effect object already shown stays on
        // until the next Update_UI or OnFinished_Effect.
        Effect_Blur.transform.parent.gameObject.SetActive(false);
        m_effect_on = false;
    }

    // -----------------------------------------------
    // name : Effect_Set_On
    // desc : 바람 Blur 효과를 켭니다
    // date : 2014-08-08
    // -----------------------------------------------
    public void Effect_Set_On()
    {
        
        Effect_Blur.transform.parent.gameObject.SetActive(true);
        m_effect_on = true;

        // Calls Update_UI directly so the effect replays for the current wind even though the wind
        // has not changed.
        Update_UI();
    }
}
