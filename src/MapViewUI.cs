/*
 * Draws the shot-guide overlay on the golf map view and handles its buttons and drag input. Each
 * LateUpdate in map view, UpdateDirectPoint projects the shot start and a point 95% of the maximum
 * distance along the aim angle to screen space. It then maps both into a 1136 by 640 UI space and
 * places the line, the aim point, the third markers and the digit meters from them. Dragging sets
 * isExploring, which Update turns into a visible reset button; OnBtn_ResetPosition clears it and
 * recomputes the camera size. Activate must run on each entry to reset that state.
 */
using UnityEngine;

public class MapViewUI : MonoBehaviour
{
    public UISprite DirectLine;
    public UISprite DirectPoint;
    public UISprite DirectPointEffect;
    public UISprite OneThirdPointLine;
    public UISprite TwoThirdPointLine;
    public UISprite StartPoint;

    public GameObject MaxPoint;
    public GameObject OneThirdDistMeter;
    public GameObject TwoThirdDistMeter;
    /// <summary>
    /// Digit sprites for the one-third meter, with index 2 as the ones digit, so the array needs at
    /// least three entries; the two-third array below works the same way.
    /// </summary>
    public UISprite[] Img_DistMeter_OneThird;
    public UISprite[] Img_DistMeter_TwoThird;

    public UIButton Btn_Return;
    public UIButton Btn_ResetPosition;
    /// <summary>
    /// Set by OnDrag and cleared by Activate and OnBtn_ResetPosition; Update shows the reset button
    /// only while it is true.
    /// </summary>
    bool isExploring = false;
    Vector2 deltaExploring = Vector2.zero;

    /// <summary>
    /// Captured once in Start so the wind scaling in UpdateDirectPoint always scales from the
    /// original size and never compounds.
    /// </summary>
    Vector3 effectNormalSize;
    
    // Use this for initialization
    void Start()
    {
        effectNormalSize = DirectPointEffect.transform.localScale;
    }
    public void Activate()
    {
        gameObject.SetActive(true);
        isExploring = false;
        deltaExploring = Vector2.zero;
        // Pushing the zeroed offset to CameraManager drops any pan left over from a previous visit
        // to the map.
        CameraManager.delta_exploring = deltaExploring;

        // On the green the aim point, its effect and the max marker are hidden; UpdateDirectPoint
        // hides the rest of the guide every frame there.
        if (GameManager.is_in_green)
        {
            this.DirectPoint.gameObject.SetActive(false);
            this.DirectPointEffect.gameObject.SetActive(false);
            this.MaxPoint.gameObject.SetActive(false);
        }
        else
        {
            this.DirectPoint.gameObject.SetActive(true);
            this.DirectPointEffect.gameObject.SetActive(true);
            this.MaxPoint.gameObject.SetActive(true);
        }
       
    }

    public bool IsExploringNow()
    {
        return isExploring;
    }

    void Update()
    {
        if (isExploring)
        {
            if (!this.Btn_ResetPosition.gameObject.activeSelf)
            {
                this.Btn_ResetPosition.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.Btn_ResetPosition.gameObject.activeSelf)
            {
                this.Btn_ResetPosition.gameObject.SetActive(false);
            }
        }
    }
    void LateUpdate()
    {
        // LateUpdate runs after every Update of the frame, so the projection below uses the camera
        // state those updates left.
        if (GameManager.IsInMapView() == false)
            return;
        
        UpdateDirectPoint();
    }

    void UpdateDirectPoint()
    {
        if (GameManager.is_in_green)
        {
            // Each SetActive is guarded by activeSelf so the call is only made when the state
            // actually changes.
            if (this.DirectLine.gameObject.activeSelf)
                this.DirectLine.gameObject.SetActive(false);
            if (this.OneThirdPointLine.gameObject.activeSelf)
                this.OneThirdPointLine.gameObject.SetActive(false);
            if (this.TwoThirdPointLine.gameObject.activeSelf)
                this.TwoThirdPointLine.gameObject.SetActive(false);
            if (this.StartPoint.gameObject.activeSelf)
                this.StartPoint.gameObject.SetActive(false);
            if (this.OneThirdDistMeter.gameObject.activeSelf)
                this.OneThirdDistMeter.gameObject.SetActive(false);
            if (this.TwoThirdDistMeter.gameObject.activeSelf)
                this.TwoThirdDistMeter.gameObject.SetActive(false);
        }
        else
        {
            if (this.DirectLine.gameObject.activeSelf == false)
                this.DirectLine.gameObject.SetActive(true);
            if (this.OneThirdPointLine.gameObject.activeSelf == false)
                this.OneThirdPointLine.gameObject.SetActive(true);
            if (this.TwoThirdPointLine.gameObject.activeSelf == false)
                this.TwoThirdPointLine.gameObject.SetActive(true);
            if (this.StartPoint.gameObject.activeSelf == false)
                this.StartPoint.gameObject.SetActive(true);
            if (this.OneThirdDistMeter.gameObject.activeSelf == false)
                this.OneThirdDistMeter.gameObject.SetActive(true);
            if (this.TwoThirdDistMeter.gameObject.activeSelf == false)
                this.TwoThirdDistMeter.gameObject.SetActive(true);
            
            Vector3 startPos = GameManager.shot_start_pos;
            Vector3 endPos = startPos;
            // With angle 0, sin is 0 and cos is 1, so only z moves: shot_max_distance 200 gives
            // 200*0.95 = 190 yards, divided by METER_TO_YARD and subtracted from z.
            endPos.x += (GameManager.shot_max_distance * 0.95f / Shared.constants.METER_TO_YARD) * Mathf.Sin(GameManager.current_angle);
            endPos.z += -(GameManager.shot_max_distance * 0.95f / Shared.constants.METER_TO_YARD) * Mathf.Cos(GameManager.current_angle);

            Vector3 spos = CameraManager.WorldToScreen(startPos);
            spos.z = 0;
            Vector3 epos = CameraManager.WorldToScreen(endPos);
            epos.z = 0;

            // Recentres on the screen middle, rescales to 1136 units of width, then shifts by 586.
            // With Screen.width 1136 and camera width 1136, x 600 becomes 32 and then 618;
            // Screen.width / 2 is integer division.
            spos.x -= Screen.width / 2;
            spos.x *= 1136f / CameraManager.GetCameraWidth();
            spos.x += 1136f / 2 + 18;
            spos.y -= Screen.height / 2;
            spos.y *= 640f / CameraManager.GetCameraHeight();
            // y is scaled to 640 units of height and then shifted down by 320, so a point at
            // screen centre lands at -320.
            spos.y -= 640f / 2;

            epos.x -= Screen.width / 2;
            epos.x *= 1136f / CameraManager.GetCameraWidth();
            epos.x += 1136f / 2 + 18;
            epos.y -= Screen.height / 2;
            epos.y *= 640f / CameraManager.GetCameraHeight();
            epos.y -= 640f / 2;

            Vector3 direct_line_center = (spos + epos) * 0.5f;


            this.DirectLine.transform.localPosition = direct_line_center;
            // The line sprite is centred between the ends and stretched to their distance minus 5,
            // truncated to int.
            this.DirectLine.height = (int)((epos - spos).magnitude - 5);

            float cdist = Mathf.Min(NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos), GameManager.shot_max_distance);
            // Fraction of the full range covered by the recommended carry. Recommended 150, max
            // 200 and full 250 give c = 0.6, putting the point 60% of the way from spos.y to
            // epos.y.
            float c = Mathf.Clamp01(cdist / GameManager.shot_max_distance_full);

            float ty = spos.y + (epos.y - spos.y) * c;


            // The point keeps the line centre's x and only its y follows c.
            Vector3 point_pos = new Vector3(direct_line_center.x, ty, 0);

            this.DirectPoint.transform.localPosition = point_pos;
            this.DirectPointEffect.transform.localPosition = point_pos;
            this.StartPoint.transform.localPosition = spos;

            this.OneThirdPointLine.transform.localPosition = (2 * spos + 1 * epos) / 3;
            this.TwoThirdPointLine.transform.localPosition = (1 * spos + 2 * epos) / 3;

            // Meters sit 8 units right of their marker. The position is set again every frame, so
            // the 10-unit shifts applied later for missing digits do not build up.
            this.OneThirdDistMeter.transform.localPosition = this.OneThirdPointLine.transform.localPosition + new Vector3(8, 0, 0);
            this.TwoThirdDistMeter.transform.localPosition = this.TwoThirdPointLine.transform.localPosition + new Vector3(8, 0, 0);
            this.MaxPoint.transform.localPosition = epos + new Vector3(0, 0, 0);

            // 홀컵
            Vector3 holePos = CameraManager.WorldToScreen(Ground.HOLECUP_POSITION);

            if (GameManager.IsInMapView() || GameManager.IsInTopViewPutt())
            {
                holePos.x -= Screen.width / 2;
                holePos.x *= 1136f / CameraManager.GetCameraWidth();
                holePos.x += 1136f / 2 + 18;
                holePos.y -= Screen.height / 2;
                holePos.y *= 640f / CameraManager.GetCameraHeight();
                holePos.y -= 640f / 2;
                holePos.z = 0;
            }
            else
            {
                holePos.x -= Screen.width / 2;
                holePos.x *= 1136f / CameraManager.GetCameraWidth();
                holePos.x += 1136f / 2 + 18;
                holePos.y = -80;
                holePos.z = 0;
            }
            // 홀컵과 겹치게 생겼으면 밑으로 내려간다 
            Vector3 pos = this.OneThirdDistMeter.transform.localPosition;
            // Overlap box around the hole: x between hole.x-27.5 and hole.x+77.5 and y between
            // hole.y-16 and hole.y+17. A meter inside it is moved to hole.y-16, just below the
            // box.
            if (pos.x < holePos.x + 77.5f && pos.x > holePos.x - 27.5f && pos.y < holePos.y + 17f && pos.y > holePos.y - 16)
            {
                this.OneThirdDistMeter.transform.localPosition = new Vector3(pos.x, holePos.y - 16, pos.z);
            }
            
            pos = this.TwoThirdDistMeter.transform.localPosition;
            if (pos.x < holePos.x + 77.5f && pos.x > holePos.x - 27.5f && pos.y < holePos.y + 17f && pos.y > holePos.y - 16)
            {
                this.TwoThirdDistMeter.transform.localPosition = new Vector3(pos.x, holePos.y - 16, pos.z);
            }
            
            if (OneThirdDistMeter.activeSelf)
            {
                // 200/3 truncates to 66. i=2 shows 6, i=1 shows 6, i=0 finds 0, hides that digit
                // and shifts the meter 10 units left. Only the lowest three digits are shown.
                int oneThird = (int)(GameManager.shot_max_distance / 3);
                for (int i = 2; i >= 0; --i)
                {
                    if (oneThird > 0)
                    {
                        this.Img_DistMeter_OneThird[i].gameObject.SetActive(true);
                        this.Img_DistMeter_OneThird[i].spriteName = "gn_0" + (oneThird % 10).ToString();
                        this.Img_DistMeter_OneThird[i].MakePixelPerfect();
                    }
                    else
                    {
                        this.Img_DistMeter_OneThird[i].gameObject.SetActive(false);
                        this.OneThirdDistMeter.transform.localPosition -= new Vector3(10, 0, 0);
                    }
                    oneThird = oneThird / 10;
                }
            }
            if (TwoThirdDistMeter.activeSelf)
            {
                // The product is taken before the int cast, so 200 gives 133, not 2*66.
                int twoThird = (int)(GameManager.shot_max_distance * 2 / 3);
                for (int i = 2; i >= 0; --i)
                {
                    if (twoThird > 0)
                    {
                        this.Img_DistMeter_TwoThird[i].gameObject.SetActive(true);
                        this.Img_DistMeter_TwoThird[i].spriteName = "gn_0" + (twoThird % 10).ToString();
                        this.Img_DistMeter_TwoThird[i].MakePixelPerfect();
                    }
                    else
                    {
                        this.Img_DistMeter_TwoThird[i].gameObject.SetActive(false);
                        this.TwoThirdDistMeter.transform.localPosition -= new Vector3(10, 0, 0);
                    }
                    twoThird = twoThird / 10;
                }
            }
            // At wind speed 4 or more the aim-point effect is drawn at twice its original scale.
            if (GameManager.wind_speed >= 4)
            {
                this.DirectPointEffect.transform.localScale = effectNormalSize * 2f;
            }
            else
            {
                this.DirectPointEffect.transform.localScale = effectNormalSize;
            }

        }
    }

    public void OnBtn_MapZoom()
    {
        // The click sound plays even when the state check below rejects the press.
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        
        // Zoom is forwarded only in SHOT_STEP_1 or PUTT_STEP_1; other states ignore it.
        if (GameManager.GetCurrentState() != InGameState.SHOT_STEP_1
            && GameManager.GetCurrentState() != InGameState.PUTT_STEP_1)
        {
            return;
        }
       
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_MAP_ZOOM);
    }
    public void OnBtn_MapReduction()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        if (GameManager.GetCurrentState() != InGameState.SHOT_STEP_1
            && GameManager.GetCurrentState() != InGameState.PUTT_STEP_1)
        {
            return;
        }

        GameManager.SendMessageStatic(InGameMessage.ON_BTN_MAP_REDUCTION);
    }
    public void OnBtn_Return()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_MAP);
    }

    public void OnBtn_ResetPosition()
    {
        isExploring = false;
        deltaExploring = Vector2.zero;
        CameraManager.delta_exploring = deltaExploring;

        if (GameManager.IsInMapView())
        {
            float size = 0;
            // The map view half-size covers the longer of the 95% shot range and the distance to
            // the hole. Max 200 with the hole at 250 gives 250/2 = 125.
            size = Mathf.Max(GameManager.shot_max_distance * 0.95f, NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION));
            CameraManager.map_view_size = size / 2;
        }

        if (GameManager.IsInTopViewPutt())
        {
            float size = 0;
            if (GameManager.is_in_green)
            {
                size = NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION);
            }
            else
            {
                size = GameManager.shot_max_distance;
            }

            // Size times 1.4, halved, capped at 4.5. A distance of 5 gives 3.5, and 10 gives 7,
            // which the cap cuts to 4.5.
            CameraManager.top_view_put_size = Mathf.Min(4.5f, size * 1.4f / 2);
        }
        
        
    }
    void OnDrag(Vector2 delta)
    {
        if (enabled == false) return;
        if (GameManager.IsRotating() == true) return;

        isExploring = true;
        // Pixel drag is converted to world units on a 640-unit height. 64 pixels with orthographic
        // size 50 gives 64/640*100 = 10.
        delta = delta / 640f * CameraManager.CameraOrthographicSize * 2;

        // Drags are ignored while disabled or rotating. Otherwise the drag marks the view as
        // explored, so the next Update shows the reset button.
        CameraManager.delta = delta;
    }

    /// <summary>
    /// The aim point, its effect and MaxPoint are left alone. While in map view and off the green,
    /// UpdateDirectPoint switches the toggled guide objects back on every LateUpdate.
    /// </summary>
    public void TopViewSetting(bool toggle)
    {
        Btn_Return.gameObject.SetActive(toggle);
        DirectLine.gameObject.SetActive(toggle);
        OneThirdDistMeter.gameObject.SetActive(toggle);
        OneThirdPointLine.gameObject.SetActive(toggle);
        TwoThirdDistMeter.gameObject.SetActive(toggle);
        TwoThirdPointLine.gameObject.SetActive(toggle);
        StartPoint.gameObject.SetActive(toggle);
    }
}
