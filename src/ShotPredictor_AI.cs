/*
 * Draws and steers the aiming aid for a shot: a curved LineRenderer arc from
 * GameManager_AI.shot_start_pos to a ground-snapped landing marker, plus a warning effect when the
 * aim passes the club's maximum distance. Input arrives by mouse drag (SelectLandingArea, then
 * MoveSelectedLandingArea), by joystick, or by tutorial steps, and each path ends in
 * SetPredictorLine, which places the marker and renders the arc. Aim state lives in static
 * GameManager_AI fields (recommended_dest, current_angle, shot_info.shot_angle), which these
 * methods both read and write. UpdatePredictor only raises a flag, so the redraw and the
 * shot-gauge refresh happen in the next Update.
 */
using UnityEngine;

public class ShotPredictor_AI : MonoBehaviour
{
	public LineRenderer lineRenderer;

	public bool debugMode;
	public float debugValue;

	public bool isSelectlandingArea;
	public GameObject landingArea;
	public float landingAreaValue;

	private Vector3 landingPos 			= Vector3.zero;

	private GameObject landingAreaChild;

	private GameObject warningEffect;
	private float warningSoundLength;
	private float soundDelta;

	private bool isWarningPlaying;
	private bool isNeedToUpdate;

	private Vector3 mouseOffset;

	private bool isRendererFadeIn;
	public bool isToolSelectMode;
	
	private float updateTime;

	private float lineAlpha;
	private readonly float ALPHA_MIN = 0.0f;
	private readonly float ALPHA_MAX = 1.0f;
	private readonly float TIME_SECOND_FADEINOUT = 2.0f;

	private bool isFirstCheck = false;

	void Start()
	{
		if(lineRenderer != null && landingArea != null) {
			// Putting the line one render-queue slot after the landing marker's material makes the
			// arc draw over the marker.
			lineRenderer.material.renderQueue = landingArea.renderer.material.renderQueue + 1;
			landingAreaChild = landingArea.transform.GetChild(0).gameObject;
			landingAreaChild.renderer.sharedMaterial.color = new Color(106/255.0f, 1.0f, 26/255.0f);
			landingAreaChild.GetComponent<TweenScale>().enabled = false;
		}
		
		// The clip's length becomes the timer in Update that hides the warning effect; with no
		// clip the length stays 0 and the warning is hidden on the first Update after it is shown.
		AudioClip warning_sound = SoundBundle.GetAudioClip(eEffectSound.STAGE_PUDDING);
		if(warning_sound != null) { 
			warningSoundLength = warning_sound.length;
		}
		soundDelta = 0.0f;
		isWarningPlaying = false;
	} 

	void OnEnable()
	{
		isSelectlandingArea = false;
	}	
	
	void OnDisable()
	{
		isWarningPlaying = false;
		WarningSetActive(false);
	}
	
	/// <summary>
	/// Alpha moves by deltaTime / TIME_SECOND_FADEINOUT per frame, so a full fade takes about two
	/// seconds, e.g. about 0.008 per frame at 60 fps.
	/// </summary>
	void FadeLineRenderer()
	{
		Color startColor = Color.red;
		Color endColor = Color.red;

		if(isRendererFadeIn) {
			if(lineAlpha < ALPHA_MAX) {
				lineAlpha = lineAlpha + Time.deltaTime/TIME_SECOND_FADEINOUT;	
			}
		}else {
			if(lineAlpha > ALPHA_MIN) {
				lineAlpha = lineAlpha - Time.deltaTime/TIME_SECOND_FADEINOUT;
			}
		}
		startColor.a = lineAlpha;
		endColor.a = lineAlpha;

		lineRenderer.SetColors(startColor, endColor);
	}
	
	void Update()
	{
		if(isRendererFadeIn) {
			updateTime += Time.deltaTime;
		}
		
		// The redraw passes deltaY 0, so it only re-clamps and redraws around the current
		// recommended_dest without moving it.
		if(isNeedToUpdate)
		{
			updateTime = 0.0f;
			isRendererFadeIn = true;
			DefaultPredictorLine(0.0f);
			isNeedToUpdate = false;

			GameManager_AI.instance.InGameUI.ShotGauge.UpdateShotGaugeValue();
		}

		if(isWarningPlaying) {
			soundDelta += Time.deltaTime;
			if(soundDelta >= warningSoundLength) {
				soundDelta = 0.0f;
				isWarningPlaying = false;
				WarningSetActive(false);
			}
		}

		// updateTime grows only while fading in and is reset by each queued update, so the fade-in
		// flag drops two seconds after the most recent UpdatePredictor.
		if(updateTime > TIME_SECOND_FADEINOUT) {
			isRendererFadeIn = false;
		}
	}
	
	/// <summary>
	/// The arc is built around a pivot that sits 87% of the way from start to end and is lowered;
	/// slerping the vector start-pivot into end-pivot sweeps a curve from exactly startPos to
	/// exactly endPos that rises above the pivot.
	/// </summary>
	void RenderPredictorLine(Vector3 startPos, Vector3 endPos, float angle, int positionCount = 100)
	{	
		float t = 0.0f;

		Vector3 midPos = Vector3.Lerp(startPos, endPos, 0.87f);

		float sqrDist = NSUtils.GetDistance(startPos, endPos);

		if(debugMode) {
			midPos.y -= debugValue;
		}else {
			float delta = 2.0f;
			
			// Low launch angles get a steeper drop factor: at angle 30 and a distance value of 100
			// the drop is 60 * 1.1 = 66, while at angle 45 it is 45 * 0.65 = 29.25.
			if(angle <= 35.0f) {
				delta = ( 90.0f - angle) * (sqrDist * 0.0110f);
			}
			else {
				delta = ( 90.0f - angle) * (sqrDist * 0.00650f);
			}

			midPos.y -=delta;

			// Storing the computed drop in debugValue means switching on debugMode keeps the
			// current curve as a starting point.
			this.debugValue = delta;
		}
		
		Vector3 from_Vector3 = startPos - midPos;
		Vector3 to_Vector3 	 = endPos - midPos;
		
		Vector3 interpResult 	= Vector3.zero;
		Vector3 centerP = Vector3.zero;
		
		lineRenderer.SetVertexCount(positionCount);
		
		for(int i = 0; i < positionCount; ++i)
		{
			if(i == 0)
			{
				centerP = startPos;
			}
			else
			{
				// Dividing by positionCount - 1 makes the last vertex reach t = 1, so the line
				// ends on endPos.
				t = (i / (positionCount - 1.0f)); // [0, 1] // i / (pos_cnt - 1)
				interpResult = Vector3.Slerp(from_Vector3, to_Vector3, t); // Get Slerp result
				centerP = interpResult + midPos;
			}
			
			lineRenderer.SetPosition(i, centerP);
		}
	}

	public void DefaultPredictorLine(float deltaY = 0.0f)
	{
		// The nudge is skipped while the marker is being dragged, so a drag and a deltaY nudge do
		// not both move recommended_dest.
		if(!isSelectlandingArea) {
			if(deltaY != 0.0f) {
				// deltaY is scaled by 0.05, so deltaY 20 moves the destination 1 unit along
				// current_angle; a move that would pass shot_max_distance is dropped, not clamped.
				Vector3 new_pos = NSUtils.CalcLandingPosFromDistance(GameManager_AI.recommended_dest, deltaY * 0.05f, GameManager_AI.current_angle);

				float dist = NSUtils.GetDistance2D(new_pos, GameManager_AI.shot_start_pos);
				if(dist <= GameManager_AI.shot_max_distance) {
					GameManager_AI.recommended_dest = new_pos;
				}
			}
		}

		// Only the distance of recommended_dest is kept; the point is rebuilt along current_angle
		// from the start, so a changed angle swings the marker while keeping its range.
		float dest_dist = Mathf.Min(NSUtils.GetDistance2D(GameManager_AI.recommended_dest, GameManager_AI.shot_start_pos), GameManager_AI.shot_max_distance);
		landingPos 		= NSUtils.CalcLandingPosFromDistance(GameManager_AI.shot_start_pos, dest_dist, GameManager_AI.current_angle);
		
		landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);
		
		RenderPredictorLine(GameManager_AI.shot_start_pos, landingPos, GameManager_AI.selected_club.shot_vangle, 100);
		
		landingArea.transform.localPosition = landingPos;
	}
	
	public void SetPredictorLine(Vector3 pos)
	{
		float shot_max_distance 	= GameManager_AI.shot_max_distance;
		Vector3 start_position 		= GameManager_AI.shot_start_pos;
		float sqrDist 				= NSUtils.GetDistance2D(start_position, pos);

		// The heading is set on every call, even when the point is rejected as too near or too
		// far.
		GameManager_AI.shot_info.shot_angle = Mathf.Atan2(pos.z - start_position.z, pos.x - start_position.x) + Mathf.PI / 2.0f ;
		
		// Three cases: between 10 and the maximum the marker, landingPos and recommended_dest
		// move; beyond the maximum only the warning is shown; nearer than 10 the warning is hidden
		// and nothing moves.
		if(sqrDist <= shot_max_distance && sqrDist >= 10) {
			
			landingPos 			= NSUtils.CalcLandingPosFromDistance(start_position, sqrDist, GameManager_AI.current_angle);
			landingPos = Ground.IntersectPoint(landingPos.x, landingPos.z);
			landingArea.transform.localPosition = landingPos;

			GameManager_AI.recommended_dest = landingPos;
			
			RenderPredictorLine(start_position, landingPos, GameManager_AI.selected_club.shot_vangle, 100);
			WarningSetActive(false);

		} else if(sqrDist > shot_max_distance) {
			// The warning effect is created on first need and kept as a child of this object, so
			// hiding this object also hides it.
			if(warningEffect == null) {
				warningEffect = Instantiate(GameManager_AI.instance.warnningEffect, Vector3.zero, Quaternion.identity) as GameObject;
				warningEffect.transform.parent = this.transform;
			}
			if(warningEffect) {
				// The warning sits just past the limit by a quarter of the marker's scale and is
				// scaled by the same amount, so a larger landing area pushes it further out.
				float _ratio = landingArea.transform.localScale.x * 0.25f;
				Vector3 warningPos = NSUtils.CalcLandingPosFromDistance(start_position, shot_max_distance + _ratio, GameManager_AI.current_angle);
				warningPos = Ground.IntersectPoint(warningPos.x, warningPos.z);
				warningEffect.transform.localPosition = warningPos;
				warningEffect.transform.LookAt(landingArea.transform.localPosition);
				warningEffect.transform.localScale = new Vector3(_ratio, _ratio, 1.0f);
			}
			// The sound plays once per warning cycle; Update clears isWarningPlaying after the
			// clip length, and a still-too-far aim then plays it again.
			if(!isWarningPlaying) {
				SoundManager.PlayEffectSound(eEffectSound.LIMIT_RANDING_AREA);
				isWarningPlaying = true;
				WarningSetActive(true);
			}
		}else 
		{
			WarningSetActive(false);
		}
	}

	public void UpdatePredictor()
	{
		isNeedToUpdate = true;
	}

	public void SelectLandingArea(bool bSelect)
	{
		// The else branch also runs when selection is requested during a multi-point camera drag,
		// restoring the unselected look.
		if(bSelect && !CameraDrag_AI.isDraggingMultiPoint) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit[] hits = Physics.RaycastAll( ray );
			
			for(int index = 0; index < hits.Length; index++) {
				if(hits[index].collider.gameObject == landingArea) {
					isSelectlandingArea = true;

					SoundManager.PlayEffectSound(eEffectSound.TOUCH_RANDING_AREA);

					landingArea.renderer.sharedMaterial.color 		= Color.yellow;

					landingAreaChild.renderer.sharedMaterial.color 	= new Color(227/255.0f, 1.0f, 41/255.0f);
					TweenScale ts = landingAreaChild.GetComponent<TweenScale>();
					ts.enabled 				= true;

					// Keeping the screen offset between the marker and the pointer lets
					// MoveSelectedLandingArea hold the grab point instead of snapping the marker's
					// centre to the pointer.
					mouseOffset 			= Camera.main.WorldToScreenPoint(landingArea.transform.position) - Input.mousePosition;
					break;
				}
			}
		}else
		{
			landingArea.renderer.material.color 			= new Color(0.0f, 1.0f, 138/255.0f);

			landingAreaChild.renderer.sharedMaterial.color 	= new Color(106/255.0f, 1.0f, 26/255.0f);
			TweenScale ts = landingAreaChild.GetComponent<TweenScale>();
			ts.enabled 				= false;
			ts.tweenFactor			= 0.0f;

			landingAreaChild.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}

	public void MoveSelectedLandingArea(Vector2 delta) {
		if(isSelectlandingArea)
		{
			Vector3 mousePos 	= new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100.0f) + 
									new Vector3(mouseOffset.x, mouseOffset.y, 0.0f);
						
			mousePos += new Vector3(delta.x, delta.y, 0.0f);
			
			Ray ray = Camera.main.ScreenPointToRay( mousePos );
			
			RaycastHit hitInfo;
			// Only colliders on layer 8 are hit, up to 2000 units away.
			int layerMask = (1 << 8) ;
			if (Physics.Raycast (ray, out hitInfo, 2000.0f, layerMask))  {
				Vector3 newPos = Ground.IntersectPoint(hitInfo.point.x, hitInfo.point.z);
				SetPredictorLine(newPos);
			}else {
				// Rays that are almost level are ignored; the others are cut at the plane y = 0,
				// e.g. origin y 50 and direction y -0.5 give origin + 100 * direction, whose y is
				// 0.
				if(Mathf.Abs(ray.direction.y) >= 0.1f ) {
					Vector3 ray_start_pos = (ray.origin - ((ray.origin.y / ((ray.direction.y == 0.0f)?(1.0f):(ray.direction.y)))) * (ray.direction.normalized));
					SetPredictorLine(ray_start_pos);	
				}
			}
		}
	}

	public void MoveLandingAreaWithJoystick(Vector2 delta)
	{
		if(!isSelectlandingArea)
		{
			// Turn speed scales with the camera's field of view against the normal one, so a
			// zoomed-in view turns more finely.
			GameManager_AI.shot_info.shot_angle -= delta.x * 0.001f * (CameraManager_AI.GetCameraFOV() / CameraManager_AI.CAM_FOV_NORMAL);
			GameManager_AI.SetReadyToShotAngle();

			// The step is taken from the current landingPos and only its distance to the start is
			// kept; the point is then rebuilt along the newly turned angle.
			Vector3 new_pos 	= NSUtils.CalcLandingPosFromDistance(landingPos, delta.y * 0.05f, GameManager_AI.current_angle);
			float dist 			= NSUtils.GetDistance2D(new_pos, GameManager_AI.shot_start_pos);
			Vector3 dest_pos 	= NSUtils.CalcLandingPosFromDistance(GameManager_AI.shot_start_pos, dist, GameManager_AI.current_angle);
			dest_pos = Ground.IntersectPoint(dest_pos.x, dest_pos.z);

			SetPredictorLine(dest_pos);
			GameManager_AI.shotPredictor.UpdatePredictor();
		}
	}

	//튜토리얼만 쓰자....
	public bool TutorialMoveLandingArea(Vector2 delta, Vector3 wantPos)
	{
		// Returns true once the marker is within 0.1 of wantPos or a step would pass it, otherwise
		// false, including when the marker is not selected.
		if(isSelectlandingArea)
		{
			Vector3 cur_pos = landingArea.transform.localPosition;
			GameManager_AI.shot_info.shot_angle = Mathf.Atan2(wantPos.z - cur_pos.z, wantPos.x - cur_pos.x) + Mathf.PI / 2.0f;

			bool isPossible = false;

			Vector3 want_dir = (wantPos - cur_pos).normalized;
			Vector3 input_dir = (Vector3)delta.normalized;

			// A step is allowed when the input on either axis points against the wanted direction
			// by more than 0.1, e.g. wanted x positive needs input x below -0.1.
			if(want_dir.x > 0.0f) {
				if(input_dir.x < -0.1f) {
					isPossible = true;
				}
			}else if(want_dir.x < 0.0f) {
				if(input_dir.x > 0.1f) {
					isPossible = true;
				}
			}
			if(want_dir.z > 0.0f) {
				if(input_dir.y < -0.1f) {
					isPossible = true;
				}
			}else if(want_dir.z < 0.0f) {
				if(input_dir.y > 0.1f) {
					isPossible = true;
				}
			}

			float originToWant = NSUtils.GetDistance2D(wantPos, cur_pos);

			if(originToWant < 0.1f) {
				return true;
			}

			if(isPossible) { //가능하면
				cur_pos = NSUtils.CalcLandingPosFromDistance(cur_pos, delta.magnitude * 0.1f, GameManager_AI.current_angle);

				// The step is lifted to y = 10 so the downward ray starts above the ground and
				// finds layer 8 below.
				cur_pos.y = 10.0f;	

				float startToStep = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, cur_pos);
				float startToWant = NSUtils.GetDistance2D(Tutorial_Processor.instance.landing_start_pos, wantPos);

				if(startToStep > startToWant) {
					SetPredictorLine(wantPos);
					return true;
				}
				
				Ray ray = new Ray(cur_pos, Vector3.down);
				RaycastHit hitInfo;
				
				int layerMask = (1 << 8) ;
				
				if (Physics.Raycast (ray, out hitInfo, 2000.0f, layerMask))  {
					Vector3 newPos = Ground.IntersectPoint(hitInfo.point.x, hitInfo.point.z);
					SetPredictorLine(newPos);
				}
			}
		}

		return false;
	}

	public void MoveLandingArea(Vector2 delta) 
	{
		if(GameManager_AI.GetInGameUI().ViewSlider.value == 0.0f) return;
	}
	
	public void SetLandingArea(int index, bool isClubChangedByUI = false) 
	{
		Shared.InGameStatVars statTable = Shared.Global_InGameStatVarsTable.GetVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE);

		Shared.Global_BaseClubItemInfo globalClubInfo = Shared.Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(GameManager_AI.selected_club.item_index);

		float	vDecLandingAreaBonus	= CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA);

		// CONTROL shrinks the area with diminishing returns through 600 / (600 + CONTROL): at
		// CONTROL 600 it counts as 300 * inc_value; IMPACT adds a quarter of itself times
		// dec_value.
		landingAreaValue = globalClubInfo.landing_modify_factor - vDecLandingAreaBonus * 0.01f - GameManager_AI.myAbility(Shared.eAbility.CONTROL) * statTable.inc_value * 600.0f / (600.0f + GameManager_AI.myAbility(Shared.eAbility.CONTROL))
			+ GameManager_AI.myAbility(Shared.eAbility.IMPACT) * statTable.dec_value / 4.0f;
		
		float nerfBonus = CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.NERF_BUNKER_ROUGH_PANELTY);
		//급소 체크 보완.
		if(GameManager_AI.shot_land_type == Shared.eShotLandType.ROUGH) {
			nerfBonus += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_ROUGH_PENALTY);

			// The lie penalty is softened by the nerf percentage: a landing_area penalty of 0.3
			// and nerf 20 give a factor of 1 - 0.3 * 0.8 = 0.76.
			landingAreaValue *= (1.0f - (GameManager_AI.selected_club.rough_panelty.landing_area * (1.0f - (nerfBonus * 0.01f))));
		}else if(GameManager_AI.shot_land_type == Shared.eShotLandType.BUNKER) {
		 	nerfBonus += CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_BUNKER_PENALTY);

			landingAreaValue *= (1.0f - (GameManager_AI.selected_club.bunker_panelty.landing_area * (1.0f - (nerfBonus * 0.01f))));
		}

		landingAreaValue *= (1.0f - ((CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_DEC_LANDING_AREA_PERCENTAGE_BUFF) * 0.01f)/1.0f)); // 253번 신전 액세서리
		landingAreaValue *= (1.0f + ((CommonDataCenter.GetBonusVars(Shared.eEnchantBonusType.GB_INC_LANDING_AREA_THEME_PERCENTAGE) * 0.01f)/1.0f)); // 218번 경도의 정복자 액세서리

		// The marker's x and y scale equal the final value, so every bonus and penalty above shows
		// directly in the marker's size.
		landingAreaValue *= 0.19999999f;
		
		landingArea.transform.localScale = new Vector3(landingAreaValue, landingAreaValue, 1.0f);
		
		// Select Club	
		if(isClubChangedByUI) {
			Vector3 dest_pos = Vector3.zero;

			float shot_distance = 0.0f;
			// The first club change after load aims at 95% of the previous distance; later changes
			// keep the distance, and both are capped at shot_max_distance.
			if(!isFirstCheck) {
				isFirstCheck = true;
				shot_distance = NSUtils.GetDistance2D(GameManager_AI.recommended_dest, GameManager_AI.shot_start_pos) * 0.95f;
			}else {
				shot_distance = NSUtils.GetDistance2D(GameManager_AI.recommended_dest, GameManager_AI.shot_start_pos);
			}

			if(GameManager_AI.shot_max_distance >= shot_distance) {
				dest_pos = NSUtils.CalcLandingPosFromDistance(GameManager_AI.shot_start_pos, shot_distance, GameManager_AI.current_angle);
			}else {
				dest_pos = NSUtils.CalcLandingPosFromDistance(GameManager_AI.shot_start_pos, GameManager_AI.shot_max_distance, GameManager_AI.current_angle);
			}

			dest_pos = Ground.IntersectPoint(dest_pos.x, dest_pos.z);

			// With a putter selected the whole predictor is hidden.
			this.gameObject.SetActive(InGameUI_ClubChanger_AI.instance.GetSelectedClub().model_type != Shared.eClubModelType.PUTTER);

			landingArea.transform.localPosition = dest_pos;
			GameManager_AI.recommended_dest = dest_pos;
			RenderPredictorLine(GameManager_AI.shot_start_pos, dest_pos, GameManager_AI.selected_club.shot_vangle, 100);
		}
	}
	
	public void WarningSetActive(bool enable)
	{
		// The null check covers the time before SetPredictorLine first creates the effect.
		if(warningEffect != null) {
			warningEffect.SetActive(enable);
		}
	}

	public void Activate()
	{
		gameObject.SetActive(true); // UI 때문에 넣어줌.
		lineRenderer.enabled = true;
		// The collider is switched back on so SelectLandingArea's raycast can hit the marker
		// again.
		DefaultPredictorLine(0.0f);
		
		On_Landing_Col();
		if(!isFirstCheck) {
			isFirstCheck = false;
		}
	}

	public void Deactivate(bool onlyLineDeactivate = false)
	{
		// In debugMode the predictor stays visible whatever is requested.
		if(debugMode) {
			return ;
		}

		// A full deactivate hides the object and so runs OnDisable, which hides the warning; the
		// line-only mode keeps the object but drops the line and the collider, so the marker can't
		// be picked.
		if(!onlyLineDeactivate) {
			gameObject.SetActive(false);
		}else {
			lineRenderer.enabled = false;
			Off_Landing_Col();
		}
	}
	
	public void Reset()
	{
		// In debugMode Deactivate does nothing, so this only refreshes the line and collider.
		Deactivate();
		Activate();
	}

	void On_Landing_Col()
	{
		landingArea.GetComponent<Collider>().enabled = true;
	}
	
	void Off_Landing_Col()
	{
		landingArea.GetComponent<Collider>().enabled = false;
	}
}
