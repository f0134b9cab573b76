/*
 * Draws a curved aim line from the shot start to a predicted landing point and places a
 * landing-area marker there, reading and writing shot state kept on GameManager (start position,
 * recommended destination, maximum distance, current angle). Touch drag, joystick and tutorial
 * input each compute a candidate point and pass it to SetPredictorLine, which checks the distance,
 * moves the marker, stores the destination and redraws the arc, or shows a warning effect beyond
 * the maximum. UpdatePredictor only raises a flag; Update then redraws through
 * DefaultPredictorLine and restarts the fade-in timer. SetLandingArea scales the marker from club,
 * stat and lie modifiers, and Start caches the marker's first two children, which later methods
 * use.
 */
using UnityEngine;

public class ShotPredictor : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public bool debugMode;
    public float debugValue;
    /// <summary>
    /// True while the player holds the marker by touch; set in SelectLandingArea and cleared in
    /// OnEnable. It gates drag movement and blocks the joystick and DefaultPredictorLine distance
    /// steps.
    /// </summary>
    public bool isSelectlandingArea = false;

    public GameObject landingArea;
    public float landingAreaValue;
    private GameObject landingAreaChild;
    private GameObject landingAreaArrow;

    /// <summary>
    /// Last computed landing point; MoveLandingAreaWithJoystick steps from it rather than from the
    /// marker transform.
    /// </summary>
    Vector3 landingPos = Vector3.zero;
    /// <summary>
    /// Created on the first out-of-range aim in SetPredictorLine and then reused.
    /// </summary>
    GameObject warningEffect;

    /// <summary>
    /// Index 0 is the idle tint and index 1 the selected tint, swapped in SelectLandingArea; the
    /// child array follows the same order.
    /// </summary>
    readonly Color[] landingAreaColor = { new Color(0.0f, 1.0f, 0.5411765f), Color.yellow };
    readonly Color[] landingAreaChildColor = { new Color(0.41568628f, 1.0f, 0.101960786f), new Color(0.8901961f, 1.0f, 0.16078432f) };

    // warning sound
    float warningSoundLength = 0f;
    /// <summary>
    /// Time since the warning started; Update hides the warning once this reaches
    /// warningSoundLength, which stays 0 if no clip was found.
    /// </summary>
    float soundDelta = 0f;
    bool isWarningPlaying = false;

    /// <summary>
    /// Set by UpdatePredictor and consumed once in the next Update.
    /// </summary>
    bool isNeedToUpdate = false;
    Vector3 mouseOffset;
    /// <summary>
    /// While true, updateTime counts up; Update clears it once updateTime passes
    /// TIME_SECOND_FADEINOUT.
    /// </summary>
    bool isRendererFadeIn = false;

    public bool isToolSelectMode = false;
    float updateTime= 0f;

    float lineAlpha = 0.5f;

    /// <summary>
    /// FadeLineRenderer moves the alpha by deltaTime / 2 each frame, so a full change between 0 and
    /// 1 takes about two seconds.
    /// </summary>
    readonly float ALPHA_MIN = 0f, ALPHA_MAX = 1f, TIME_SECOND_FADEINOUT = 2.0f;

    /// <summary>
    /// The first club change made through the UI pulls the destination in to 95% of its distance;
    /// later changes keep the distance as is.
    /// </summary>
    bool isFirstCheck = false;
    void Start()
    {
        // The line is queued one step after the marker's material so it draws after the marker.
        if(lineRenderer != null && landingArea != null) {
            lineRenderer.material.renderQueue = landingArea.renderer.material.renderQueue + 1;
            // Child 0 gets the idle child tint with its scale tween stopped, and child 1 is hidden
            // until ActivateLandingArrow(true).
            landingAreaChild = landingArea.transform.GetChild(0).gameObject;

            landingAreaChild.renderer.sharedMaterial.color = new Color(0.41568628f, 1.0f, 0.101960786f);
            landingAreaChild.GetComponent<TweenScale>().enabled = false;

            landingAreaArrow = landingArea.transform.GetChild(1).gameObject;
            if (null != landingAreaArrow)
            {
                landingAreaArrow.SetActive(false);
            }
        } 

        // The clip length decides how long the out-of-range warning stays visible before Update
        // hides it.
        AudioClip warningClip = SoundBundle.GetAudioClip(eEffectSound.STAGE_PUDDING);
        if(warningClip != null)
        {
            warningSoundLength = warningClip.length;
        }
        soundDelta = 0f;
        isWarningPlaying = false;
    }

	void OnEnable()
	{
		// Re-enabling drops any earlier touch selection so a stale grab cannot drag the marker.
		isSelectlandingArea = false;
	}

    void OnDisable()
    {
        isWarningPlaying = false;
        WarningSetActive(false);
    }


    /// <summary>
    /// Both ends share one alpha; since the bound is checked before each step, alpha can end
    /// slightly past 0 or 1, e.g. at 60 fps each step is about 0.0083.
    /// </summary>
    void FadeLineRenderer()
    {
        Color startColor = Color.red;
        Color endColor = Color.red;

        if (isRendererFadeIn)
        {
			if (lineAlpha < ALPHA_MAX) {
				lineAlpha += Time.deltaTime / TIME_SECOND_FADEINOUT;
			}
        }
        else
        {
			if (lineAlpha > ALPHA_MIN) {
				lineAlpha -= Time.deltaTime / TIME_SECOND_FADEINOUT;
			}
           
        }
        startColor.a = lineAlpha;
        endColor.a = lineAlpha;
        lineRenderer.SetColors(startColor, endColor);
    }

    void Update()
    {
        // The timer runs before the pending-redraw check, which then zeroes it, so each redraw
        // restarts the two-second fade-in window.
        if (isRendererFadeIn)
        {
            updateTime += Time.deltaTime;
        }

        if (isNeedToUpdate)
        {
            updateTime = 0f;
            isRendererFadeIn = true;
            DefaultPredictorLine();
            isNeedToUpdate = false;
            // The shot gauge is refreshed right after each deferred redraw.
            GameManager.instance.InGameUI.ShotGauge.UpdateShotGaugeValue();
        }

        if (isWarningPlaying)
        {
            soundDelta += Time.deltaTime;
            if (soundDelta >= warningSoundLength)
            {
                soundDelta = 0f;
                isWarningPlaying = false;
                WarningSetActive(false);
            }
        }

        if (updateTime > TIME_SECOND_FADEINOUT)
        {
            isRendererFadeIn = false;
        }

    }

    /// <summary>
    /// Builds the arc by slerping between the offsets of start and end from a control point lowered
    /// below the point 87% of the way along the segment, then adding the control point back; slerp
    /// turns both direction and length, so the points bow away from the straight segment.
    /// </summary>
    void RenderPredictorLine(Vector3 startPos, Vector3 endPos, float angle, int positionCount = 100)
    {
        float time = 0;
        
        //기울기, 절편에 대한 보정치
        Vector3 skewedMiddle = Vector3.Lerp(startPos, endPos, 0.87f);
        float distance = NSUtils.GetDistance(startPos, endPos);

        // In debugMode the drop comes from the inspector value; otherwise it is computed and
        // written back into debugValue.
        if (debugMode)
        {
            skewedMiddle.y -= debugValue;
        }
        else
        {
            //기존 저도로 인해 멀어질수록 타격선에서 멀어지는 센터점 보정을 위한 값 
            float adjustNumerator = 2.0f;
            //각도가 35도 이하인 일부 클럽은 보정치가 더 낮게 형성되게 function 조정
            if (angle <= 35.0f)
            {
                // Lower launch angles get a larger factor; angle 30 and distance 100 give 60 * 1.1
                // = 66, while angle 45 and distance 100 give 45 * 0.65 = 29.25 below.
                adjustNumerator = (90 - angle) *  (distance * 0.011f);
            }
            else
            {
                adjustNumerator = (90 - angle) * (distance * 0.0065f);
            }
            skewedMiddle.y -= adjustNumerator;

            debugValue = adjustNumerator;

        }

        Vector3 a = startPos - skewedMiddle;
        Vector3 b = endPos - skewedMiddle;
        Vector3 interpResult = Vector3.zero;
        Vector3 lineRenderPosition = Vector3.zero;

        lineRenderer.SetVertexCount(positionCount);

        for (int i = 0; i < positionCount; i++)
        {
            // The first vertex is pinned exactly to startPos instead of coming from the slerp.
            if (i == 0)
            {
                lineRenderPosition = startPos;
            }
            else
            {
                // time runs from 1/(n-1) to 1, so with 100 points the last vertex uses time 1,
                // which gives b + skewedMiddle, exactly endPos.
                time =  (i / (positionCount - 1.0f));
                interpResult = Vector3.Slerp(a, b, time);
                lineRenderPosition = interpResult + skewedMiddle;
            }

            lineRenderer.SetPosition(i, lineRenderPosition);
        }
    }

    /// <summary>
    /// Returns true only during the tutorial's INGAME_STEP2_USERPLAY state when the point lies
    /// outside x -30..20 or z -95..-50; callers then drop the update. Outside that state it always
    /// returns false.
    /// </summary>
    bool IsDistrictLandingArea(Vector3 position) 
    {
        //튜토리얼 인게임 무빙 일때
        if (Tutorial_Manager.Instance.is_tutorial &&
            Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_USERPLAY)
        {
            if ( position.x < -30f || position.x >20f || position.z< -95f ||position.z > -50f )
            {
                return true;
            }           
        }

        return false;
    }

    /// <summary>
    /// A nonzero deltaY, with no touch selection, first nudges the stored destination by deltaY *
    /// 0.05 along the current angle, kept only if it stays within the maximum distance. The line is
    /// then drawn at the destination's distance capped at the maximum, e.g. 250 with a maximum of
    /// 200 lands at 200.
    /// </summary>
    public void DefaultPredictorLine(float deltaY = 0.0f)
    {
        if (!isSelectlandingArea && deltaY != 0f)
        {
            Vector3 vecDistance = NSUtils.CalcLandingPosFromDistance(GameManager.recommended_dest, deltaY * 0.05f, GameManager.current_angle);
            float distance1 = NSUtils.GetDistance2D(vecDistance, GameManager.shot_start_pos);
            if (distance1 <= GameManager.shot_max_distance)
            {
                GameManager.recommended_dest = vecDistance;
            }
        }

        float minDistance = Mathf.Min(NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos),
            GameManager.shot_max_distance);
        // The point is rebuilt from distance and current angle, so only the destination's distance
        // carries over, not its direction.
        landingPos = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, minDistance, GameManager.current_angle);

        // The final point is taken from Ground.IntersectPoint at the same x and z.
        landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);
        
		// Inside the tutorial's blocked zone the line and marker stay where they were.
		if(IsDistrictLandingArea(landingPos))
			return;

        RenderPredictorLine(GameManager.shot_start_pos, landingPos, GameManager.selected_club.shot_vangle);
        landingArea.transform.localPosition = landingPos;

    }

    public void SetPredictorLine(Vector3 pos)
    {
        float maxDistance = GameManager.shot_max_distance;
        Vector3 shotStartPos = GameManager.shot_start_pos;
        float distance = NSUtils.GetDistance2D(shotStartPos, pos);

        // The aim angle is set from pos before the range check, so even a rejected point turns the
        // shot direction.
        GameManager.shot_info.shot_angle = Mathf.Atan2(pos.z - shotStartPos.z, pos.x - shotStartPos.x) + Mathf.PI / 2;

        // Three bands: 10 up to the maximum is accepted, beyond the maximum shows the warning, and
        // under 10 only hides the warning; with a maximum of 200, a distance of 5 leaves the
        // marker where it was.
        if (distance <= maxDistance && distance >= 10.0f)
        {
            // The accepted point is rebuilt from distance and GameManager.current_angle instead of
            // using pos directly.
            landingPos = NSUtils.CalcLandingPosFromDistance(shotStartPos, distance, GameManager.current_angle);

			if (IsDistrictLandingArea(landingPos))
				return;
            
			landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);

            landingArea.transform.localPosition = landingPos;

            // Storing the destination lets DefaultPredictorLine redraw to the same point on the
            // next deferred update.
            GameManager.recommended_dest = landingPos;

            RenderPredictorLine(shotStartPos, landingPos, GameManager.selected_club.shot_vangle);

            WarningSetActive(false);
        } 
        else if (distance > maxDistance) 
        {
            if(warningEffect == null) 
            {
                warningEffect = Instantiate(GameManager.instance.warnningEffect, Vector3.zero, Quaternion.identity) as GameObject;
				warningEffect.transform.parent = transform;
            }
            if(warningEffect) 
            {
                // The warning sits a quarter of the marker's x scale beyond the maximum and is
                // scaled to that size; a marker scale of 8 places it 2 units past the limit at 2
                // by 2.
                float scaleValue = landingArea.transform.localScale.x * 0.25f;

                Vector3 limitPos = NSUtils.CalcLandingPosFromDistance(shotStartPos, maxDistance + scaleValue, GameManager.current_angle);

                limitPos = Ground.IntersectPoint(limitPos.x, limitPos.z);

				warningEffect.transform.localPosition = limitPos;
                // The warning is turned to face the marker's current position.
                warningEffect.transform.LookAt(landingArea.transform.localPosition);
                warningEffect.transform.localScale = new Vector3(scaleValue, scaleValue, 1.0f);
            }

            // The sound and warning start once per warning period; after Update hides them at the
            // clip length, the next out-of-range call starts them again.
            if (!isWarningPlaying)
            {
                SoundManager.PlayEffectSound(eEffectSound.LIMIT_RANDING_AREA, 0f);
                isWarningPlaying = true;
                WarningSetActive(true);
            }
        }
        else 
        {
            WarningSetActive(false);
        }
    }
    

    /// <summary>
    /// Only raises a flag, so several calls in one frame lead to a single redraw in Update.
    /// </summary>
    public void UpdatePredictor()
    {
        isNeedToUpdate = true;
    }
    
    /// <summary>
    /// Selecting does nothing during a multi-point camera drag, and only takes effect when any
    /// raycast hit under the pointer is the marker itself. Deselecting restores the idle tints,
    /// stops the tween and puts the child back to unit scale.
    /// </summary>
    public void SelectLandingArea(bool bSelect)
    {
        if (bSelect)
        {
            if (!CameraDrag.isDraggingMultiPoint)
            {
                // ファーストタップ
                // camera.main.ScreenPointToRay 의 반환값은 Ray, 마우스 위치에서 시작해서 scrren space 위치를 가리킴
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // 히트된 모든 gameobject의 collide 정보를 반환
                // RayCas(광주선)을 통해 접촉된 collider가 타겟되었을 때, RaycastHit info
                RaycastHit[] hitsInfo = Physics.RaycastAll(ray);

                for (int i = 0; i < hitsInfo.Length; i++)
                {
                    if (hitsInfo[i].collider.gameObject == landingArea)
                    {
                        isSelectlandingArea = true;

                        SoundManager.PlayEffectSound(eEffectSound.TOUCH_RANDING_AREA, 0.0f);

                        // Changing sharedMaterial recolors every object using that material, not
                        // only this marker.
                        landingArea.renderer.sharedMaterial.color = landingAreaColor[1];
                        landingAreaChild.renderer.sharedMaterial.color = landingAreaChildColor[1];
                        landingAreaChild.GetComponent<TweenScale>().enabled = true;

                        mouseOffset = Camera.main.WorldToScreenPoint(landingArea.transform.position) - Input.mousePosition;
                        break;
                    }
                }
            }
        }
        else
        {
            landingArea.renderer.material.color = landingAreaColor[0];

            landingAreaChild.renderer.sharedMaterial.color = landingAreaChildColor[0];
            landingAreaChild.GetComponent<TweenScale>().enabled = false;

            // tweenFactor and scale are both reset so the child returns to its rest size rather
            // than freezing mid-tween.
            landingAreaChild.GetComponent<TweenScale>().tweenFactor = 0;
            landingAreaChild.transform.localScale = Vector3.one;
        }
    }


    
    /**
     * 선택된 landing area를 이동시키는 함수.
     */
    public void MoveSelectedLandingArea(Vector2 delta)
    {
        if (isSelectlandingArea)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hitInfo;
           
            // The mask 1 << 8 limits the raycast to colliders on layer 8.
            int ignoreLayer = 1 << 8;


            if ( Physics.Raycast(ray, out hitInfo, 2000.0f, ignoreLayer ) )
            {
                Vector3 newPosition = Ground.IntersectPoint(hitInfo.point.x, hitInfo.point.z);
				if(IsDistrictLandingArea(newPosition))
					return;

				SetPredictorLine(newPosition);
                // Only the hit path queues a deferred redraw; the fallback path below only calls
                // SetPredictorLine.
                GameManager.shotPredictor.UpdatePredictor();
            }
            else
            {
                // Near-horizontal rays are skipped, since the plane crossing would be very far
                // away or the division would blow up.
                if (Mathf.Abs(ray.direction.y) < 0.1f) return;

                // Crosses the plane y = 0; origin y 50 with direction y -0.5 gives origin + 100 *
                // direction, whose y is 0.
                Vector3 newPosition = ray.origin - (ray.origin.y / ray.direction.y) * ray.direction.normalized;
				newPosition = Ground.IntersectPoint(newPosition.x, newPosition.z);
				if(IsDistrictLandingArea(newPosition))
					return;

				SetPredictorLine(newPosition);
            }
        }
    }

    public void MoveLandingAreaWithJoystick(Vector2 delta)
    {
        if (!isSelectlandingArea)
        {
            // Horizontal input turns the aim by delta.x * 0.001 scaled by the field-of-view ratio,
            // so at normal field of view a delta.x of 100 lowers shot_angle by 0.1 radian, and a
            // narrower view turns it less.
            GameManager.shot_info.shot_angle -= delta.x * 0.001f * ((CameraManager.GetCameraFOV() / CameraManager.CAM_FOV_NORMAL));

            GameManager.SetReadyToShotAngle();

            // Vertical input steps delta.y * 0.05 from the last landing point; only the resulting
            // distance from the start is kept and rebuilt along the new angle.
            Vector3 vecDistance = NSUtils.CalcLandingPosFromDistance(landingPos, delta.y * 0.05f, GameManager.current_angle);
            float distance = NSUtils.GetDistance2D(vecDistance, GameManager.shot_start_pos);

            Vector3 newPosition = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, distance, GameManager.current_angle);
            newPosition = Ground.IntersectPoint(newPosition.x, newPosition.z);
            SetPredictorLine(newPosition);
            CameraManager.instance.SetLandingAreaCamera(false, true);
           
            GameManager.shotPredictor.UpdatePredictor();
        }
    }

    /////[튜토리얼에서만 사용된 메소드] : 유저의 조작을 받지 않고 목표 지점으로 정확하게 이동 : 리턴값은 목표 도달 or not
    public bool TutorialMoveLandingArea(Vector2 delta, Vector3 wantPos)
    {
        // The return value is true once the marker is within 0.1 of wantPos or a step would pass
        // it; otherwise false, including when nothing is selected.
        if (isSelectlandingArea)
        {
            //1. 이동방향을 목표랑 현재좌드로 파악
            Vector3 currPos = landingArea.transform.localPosition; 
            GameManager.shot_info.shot_angle = Mathf.Atan2(wantPos.z - currPos.z, wantPos.x - currPos.x) + Mathf.PI / 2;

            bool isNegative = false;
            Vector3 toTargetDir = (wantPos - currPos).normalized;
            Vector3 inputDir = (Vector3)delta.normalized;
            
            // isNegative is set when, on either axis, the input's sign is opposite the direction
            // to wantPos by more than 0.1; the marker only moves when it is set.
            if (toTargetDir.x > 0 && inputDir.x < -0.1f )
            {
                isNegative = true;
            }
            else if (toTargetDir.x < 0 && inputDir.x > 0.1f )
            {
                isNegative = true;
            }

            if (toTargetDir.z > 0 && inputDir.y < -0.1f)
            {
                isNegative = true;
            }
            else if (toTargetDir.z < 0 && inputDir.y > 0.1f)
            {
                isNegative = true;
            }

            //목표 아주 가까워지면 Cancel
            float distanceToDest = NSUtils.GetDistance2D(wantPos, currPos);
            if (distanceToDest < 0.1f)
            {
                return true;
            }

            if (isNegative)
            {
                // The step length is delta.magnitude * 0.1, and y is set to 10 so the downward ray
                // below starts from that height.
                currPos = NSUtils.CalcLandingPosFromDistance(currPos, delta.magnitude * 0.1f, GameManager.current_angle);
                currPos.y = 10f;


                //바깥으로 벗어나는 기준..이 기준이 없으면 가까워지면 목표 지점에서 다시 시작지점으로 넘어가 버림.
                float startToStep = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, currPos);
                float startToWant = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, wantPos);
                if ( startToStep > startToWant )
                {
                    SetPredictorLine(wantPos);
                    return true;
                }
              
                
                Ray ray = new Ray(currPos, Vector3.down);
                RaycastHit hitInfo;

                int ignoreLayer = 1 << 8;

                // Same layer 8 mask as in MoveSelectedLandingArea; with no hit, the marker stays
                // where it was for this step.
                if (Physics.Raycast(ray, out hitInfo, 2000.0f, ignoreLayer))
                {
                    Vector3 newPosition = Ground.IntersectPoint(hitInfo.point.x, hitInfo.point.z);
                    SetPredictorLine(newPosition);
                   
                }
            }
        }

        return false;
    }


    public void MoveLandingArea(Vector2 delta)
    {
        if (GameManager.GetInGameUI().ViewSlider.value == 0)
        {
        }
    }

    /**
    * 클럽 종류에 따라 Landing Area 크기 변경.
    */
    public void SetLandingArea(int index, bool isClubChangedByUI = false)
    {
        // The marker scale is the club's base factor minus flat bonuses, minus a control term that
        // levels off as control grows, plus an impact term. Control 600 with inc_value 0.01 gives
        // 600 * 0.01 * 600 / 1200 = 3.
        Shared.InGameStatVars statTable = Shared.Global_InGameStatVarsTable.GetVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);
        Shared.Global_BaseClubItemInfo globalClubInfo = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager.selected_club.item_index);

        landingAreaValue = globalClubInfo.landing_modify_factor                                                                                       // base
                         - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA) * 0.01f                                        // +bonus stat
                         - GameManager.myAbility(Shared.eAbility.CONTROL) * statTable.inc_value * 600.0f / (600.0f + GameManager.myAbility(Shared.eAbility.CONTROL))       // +control stat
                         + GameManager.myAbility(Shared.eAbility.IMPACT) * statTable.dec_value / 4.0f;                                             // +impact stat

        landingAreaValue -= CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);

        float fValue = CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);
        fValue += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL);

        if (GameManager.shot_land_type == Shared.eShotLandType.ROUGH)
        {
            fValue += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_ROUGH_PENALTY);
            // Lie penalties enlarge the area, softened by percentage bonuses; a penalty of 0.5
            // with fValue 20 multiplies by 1 + 0.5 * 0.8 = 1.4.
            landingAreaValue *= 1f + GameManager.selected_club.rough_panelty.landing_area * (1f - fValue * 0.01f);    // +rough penalty
        }
        else if (GameManager.shot_land_type == Shared.eShotLandType.BUNKER)
        {
            fValue += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_BUNKER_PENALTY);
            landingAreaValue *= 1f + GameManager.selected_club.bunker_panelty.landing_area * (1f - fValue * 0.01f);   // +bunker penalty
        }

        landingAreaValue *= 1f - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF) * 0.01f;                  // +format skill
        landingAreaValue *= 1f + CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_LANDING_AREA_THEME_PERCENTAGE) * 0.01f;                  // +theme
        landingAreaValue *= 1f - CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_PER_LANDING_AREA_SKILL) * 0.01f;                // +title skill

        // The final value sets both x and y scale; z stays 1.
        landingAreaValue *= 0.19999999f;

        landingArea.transform.localScale = new Vector3(landingAreaValue, landingAreaValue, 1f);

        // Only a club change made through the UI moves the marker and destination; other calls
        // just rescale it.
        if (isClubChangedByUI)
        {
            Vector3 newPos = Vector3.zero;
            float fDistance = 0f;

            if (!isFirstCheck)
            {
                isFirstCheck = true;
                fDistance = NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos) * 0.95f;
            }
            else
            {
                fDistance = NSUtils.GetDistance2D(GameManager.recommended_dest, GameManager.shot_start_pos);
            }

            // A nonzero used_buff_idx, or a distance beyond the new club's maximum, places the
            // marker at the maximum distance.
            if (GameManager.shot_max_distance >= fDistance && GameManager.used_buff_idx == 0)
            {
                newPos = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, fDistance, GameManager.current_angle);
            }
            else
            {
                newPos = NSUtils.CalcLandingPosFromDistance(GameManager.shot_start_pos, GameManager.shot_max_distance, GameManager.current_angle);
            }

            newPos = Ground.IntersectPoint(newPos.x, newPos.z);

            // The predictor is hidden when the selected club is a putter, though the marker is
            // still moved below.
            gameObject.SetActive(InGameUI_ClubChanger.instance.GetSelectedClub().model_type != Shared.eClubModelType.PUTTER);
            landingArea.transform.localPosition = newPos;

            GameManager.recommended_dest = newPos;

            RenderPredictorLine(GameManager.shot_start_pos, newPos, GameManager.selected_club.shot_vangle);
        }
    }

    /// <summary>
    /// Does nothing until the warning effect has been created.
    /// </summary>
    public void WarningSetActive(bool enable)
	{
		if(warningEffect != null) {
			warningEffect.SetActive(enable);
		}
	}

    /// <summary>
    /// Brings back the object, the line and the marker collider, redraws at the stored destination
    /// and shows the arrow.
    /// </summary>
    public void Activate()
    {
        gameObject.SetActive(true);

        lineRenderer.enabled = true;

        DefaultPredictorLine();

        On_Landing_Col();

        if (!isFirstCheck)
        {
            isFirstCheck = false;
        }
        ActivateLandingArrow(true);
    }

    /// <summary>
    /// In debugMode nothing is hidden except the arrow. With onlyLineDeactivate the object stays
    /// active, but the line and the marker collider are turned off, so the raycast in
    /// SelectLandingArea can no longer hit the marker.
    /// </summary>
    public void Deactivate(bool onlyLineDeactivate = false)
    {
        if (!debugMode)
        {
            if (!onlyLineDeactivate)
            {
                gameObject.SetActive(false);
            }
            else
            {
                lineRenderer.enabled = false;

                Off_Landing_Col();
            }
        }
        ActivateLandingArrow(false);
    }

    /// <summary>
    /// Outside debugMode this disables and re-enables the object, so OnDisable hides the warning
    /// and OnEnable clears the touch selection before the redraw.
    /// </summary>
    public void Reset()
    {
        Deactivate();
        Activate();
    }

    void On_Landing_Col()
    {
        landingArea.collider.enabled = true;
    }

    void Off_Landing_Col()
    {
        landingArea.collider.enabled = false;
    }

    public void ActivateLandingArrow(bool bEnable)
    {
        if(null != landingAreaArrow)
        {
            landingAreaArrow.SetActive(bEnable);
        }
    }
}
