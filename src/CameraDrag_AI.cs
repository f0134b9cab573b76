/*
 * Turns touch callbacks from UICamera (OnPress, OnClick, OnDrag, OnDragEnd) into camera
 * transitions, aim rotation, landing-area selection and zoom during the shot and putt phases. The
 * static delta accumulates drag movement, and its y value also serves as a marker that OnClick,
 * OnDragEnd and ZoomInOut read or overwrite. firstTouchID and isDraggingMultiPoint track a second
 * finger so that its drags zoom the landing view instead of aiming. OnPress records
 * pressStartTime, which OnClick uses to accept only short taps in the landing view. When a
 * multi-touch drag ends, every handler is ignored for DRAG_STOP_SEC until a coroutine clears
 * DisableTouchMethod.
 */
using UnityEngine;
using System.Collections;
using Shared;

public class CameraDrag_AI : MonoBehaviour {

	/// <summary>
	/// Saved only when a tap enters the landing view, so that a later short tap can return to the
	/// same ready-to-shot view.
	/// </summary>
	eCameraState prevCameraState;
	bool topViewPuttFlag = false;

	/// <summary>
	/// Running total of every OnDrag delta; OnClick resets it or sets y to CAM_PUTT_SENSITIVE, and
	/// in the putt states ZoomInOut writes its value into y.
	/// </summary>
	public static Vector2 delta = Vector2.zero;
	/// <summary>
	/// Becomes true when a press arrives with a touch ID other than firstTouchID; a release or the
	/// end of that drag clears it.
	/// </summary>
	public static bool isDraggingMultiPoint = false;

	/// <summary>
	/// After a multi-touch drag ends, all handlers ignore input for this many seconds.
	/// </summary>
	static readonly float DRAG_STOP_SEC = 0.35f;
	/// <summary>
	/// Landing-view zoom clamps the FOV to the range 5 to 85.
	/// </summary>
	static readonly float CAM_FOV_SHOT_MIN = 5f;
	static readonly float CAM_FOV_SHOT_MAX = 85f;

	private bool DisableTouchMethod = false;

	/// <summary>
	/// Handles a tap by switching on the game state first and then on the camera state.
	/// </summary>
	void OnClick()
	{
		if (DisableTouchMethod == true) { return; }

		switch (GameManager_AI.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if(CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Normal ||    
				CameraManager_AI.GetCurrentState() == eCameraState.MapView ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Top ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
				// With the putter selected, a tap switches to the top-down putt view and sets
				// delta.y to the putt sensitivity.
				if(InGameUI_ClubChanger_AI.instance.GetSelectedClub().model_type == eClubModelType.PUTTER)
				{
					topViewPuttFlag = true;
					delta.y = CameraManager_AI.CAM_PUTT_SENSITIVE;
					CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_TopViewPut);
				}
				else
				{
					// Accumulated vertical drag above 0.1 means the gesture was a drag, so the tap
					// only clears delta; otherwise the current view is saved and the camera moves
					// to the landing view.
					if(delta.y > 0.1f)
					{
						delta = Vector2.zero;
					}
					else
					{
						prevCameraState = CameraManager_AI.GetCurrentState();
						CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Landing);
					}
					GameManager_AI.shotPredictor.UpdatePredictor();
				}
			}
			else if(CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				// pressStartTime comes from OnPress, so presses of 0.3 s or longer in the landing
				// view do nothing here.
				if(Time.time - pressStartTime < 0.3f)
				{
					if (Tutorial_Manager.Instance.is_tutorial == true)
					{
						if (Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_LANDING_DRAG)
						{
							return;
						}
					}

					// If the view slider has moved, the tap resets the slider and the landing
					// camera but stays in the landing view.
					if (GameManager_AI.GetInGameUI().ViewSlider.value != 0)
					{
                        CameraManager_AI.instance.isViewCameraMoving = false;
                        GameManager_AI.instance.ShotPredictor.isSelectlandingArea = false;
                        GameManager_AI.GetInGameUI().ViewSlider.value = 0;
                        CameraManager_AI.instance.SetLandingAreaCamera(false, true);
                        GameManager_AI.SetReadyToShotAngle();
					}
					else
					{
						// Maps the saved view back to its transition; any other saved state falls
						// back to Normal.
						eCameraMessage message = eCameraMessage.Transit_ReadyToShot_Normal;
						if(prevCameraState == eCameraState.ReadyToShot_Normal)
						{
							message = eCameraMessage.Transit_ReadyToShot_Normal;
						}
						else if(prevCameraState == eCameraState.MapView)
						{
							message = eCameraMessage.Transit_MapView;
                        }
						else if (prevCameraState == eCameraState.ReadyToShot_Side)
						{
							message = eCameraMessage.Transit_ReadyToShot_Side;
						}
						else if (prevCameraState == eCameraState.ReadyToShot_Top)
						{
							message = eCameraMessage.Transit_ReadyToShot_Top;
						}
						else if (prevCameraState == eCameraState.ReadyToShot_Wide)
						{
							message = eCameraMessage.Transit_ReadyToShot_Wide;
						}
						CameraManager_AI.StaticSendMessage(message);
					}
                    GameManager_AI.is_rotbtn_pressed = false;
                }

			}
			else if(CameraManager_AI.GetCurrentState() == eCameraState.TopViewPutt)
			{
				topViewPuttFlag = false;
				delta.y = 0;
				CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
			}
			break;
		case InGameState.PUTT_STEP_1:
			// A tap toggles between ReadyToPut and TopViewPutt, and any positive delta.y also
			// counts as the top view.
			if(CameraManager_AI.GetCurrentState() == eCameraState.TopViewPutt  || delta.y > 0)
			{
				topViewPuttFlag = false;
				delta.y = 0;
				CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_ReadyToPut);
			}
			else if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToPut)
			{
				topViewPuttFlag = true;
				delta.y = CameraManager_AI.CAM_PUTT_SENSITIVE;
				CameraManager_AI.StaticSendMessage(eCameraMessage.Transit_TopViewPut);
			}
			break;
		case InGameState.NICE_SHOT_FLYING:
		case InGameState.FLYING:
		case InGameState.PUTT_ROLLING:
			CameraManager_AI.StaticSendMessage(eCameraMessage.Switch_Flying_Camera);
			break;
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// -100 means that no finger is being tracked.
	/// </summary>
	private int firstTouchID = -100;
    float pressStartTime;
	void OnPress(bool pressed)
	{
		if (DisableTouchMethod == true) { return; }

		bool isMultiTouchEnding = false;            

		// A second touch ID marks a multi-touch gesture but does not replace the tracked first ID.
		if (firstTouchID != -100 && UICamera.currentTouchID != firstTouchID)
		{
			isDraggingMultiPoint = true;            
		}
		else
		{
			firstTouchID = UICamera.currentTouchID;            
		}

		if (pressed)
		{
            pressStartTime = Time.time;
		}
		else
		{
			// Any release clears the tracking, and a release that ends a multi-touch gesture stops
			// here, so it selects no landing area and updates no putt guide.
			if (isDraggingMultiPoint)
			{
				isMultiTouchEnding = true;
			}

			firstTouchID = -100;
			isDraggingMultiPoint = false;
		}

		if (isMultiTouchEnding)
		{
			return;
		}

		if (GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1)
		{
			if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				GameManager_AI.instance.ShotPredictor.SelectLandingArea(pressed);
				if (GameManager_AI.instance.ShotPredictor.isSelectlandingArea == true &&
					pressed == false)
				{
					// During the tutorial drag step, the selection flag is left set and the camera
					// is not reset.
					if (Tutorial_Manager.Instance.is_tutorial == true)
					{
						if (Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_LANDING_DRAG)
						{
							return;
						}
					}

					GameManager_AI.instance.ShotPredictor.isSelectlandingArea = false;
					if (GameManager_AI.GetInGameUI().ViewSlider.value == 0)
					{
						CameraManager_AI.instance.SetLandingAreaCamera(false, false);
						GameManager_AI.SetReadyToShotAngle();
					}
					else
					{
						// The isViewCameraMoving guard starts the slider camera only once per
						// movement.
						if (!CameraManager_AI.instance.isViewCameraMoving)
						{
							CameraManager_AI.instance.isViewCameraMoving = true;
							CameraManager_AI.instance.SetLandingAreaSliderCamera(false);
						}
					}
				}
			}
		}
		else if (GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1)
		{
			if (pressed == false)
			{
				GameManager_AI.SetPuttingGuideCount();
			}
		}
	}

	void OnDrag(Vector2 m_delta)
	{
		if (DisableTouchMethod == true) { return; }

		// Drags during multi-touch are added as well, so delta can hold zoom motion.
		delta += m_delta;

		GameManager_AI.is_rotbtn_pressed = true;

		if (isDraggingMultiPoint)
		{
			// Only the second finger zooms, and every multi-touch drag returns before the aiming
			// code.
			if (UICamera.currentTouchID != firstTouchID)
			{
				if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
				{
					// ZoomInOut예제에 있던 벡터 계산을 응용하여 사용..
					float deltaMag = CameraManager_AI.GetCameraFOV();
					float prevDiag = 0f;
					Vector2 lastPositionVector = UICamera.lastTouchPosition;
					// The quadrant of the touch picks the signs so that outward movement from the
					// screen centre is positive. For example, (+4,+6) in the upper-right quadrant
					// or (-4,-6) in the lower-left gives 10, which lowers the FOV by 1.2 and zooms
					// in.
					if (lastPositionVector.x >= Screen.width / 2)
					{
						if (lastPositionVector.y >= Screen.height / 2)
						{
							prevDiag = m_delta.x + m_delta.y;
						}
						else
						{
							prevDiag = m_delta.x - m_delta.y;
						}
					}
					else
					{
						if (lastPositionVector.y >= Screen.height / 2)
						{
							prevDiag = -m_delta.x + m_delta.y;
						}
						else
						{
							prevDiag = -m_delta.x - m_delta.y;
						}
					}

					ZoomInOut(deltaMag - prevDiag * 0.12f);

					GameManager_AI.GetInGameUI().Tuto_Zoom.SetActive(false);
				}
			}
			return;
		}

		switch (GameManager_AI.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Normal ||
				CameraManager_AI.GetCurrentState() == eCameraState.MapView ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Top ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
                // Horizontal drag rotates the aim and is scaled by the FOV relative to the normal
                // FOV: dx 100 turns the angle by 0.2 at the normal FOV and by 0.1 at half of it.
                // The landing view uses half this rate.
                GameManager_AI.shot_info.shot_angle -= m_delta.x * 0.002f * 
                    (CameraManager_AI.GetCameraFOV() / CameraManager_AI.CAM_FOV_NORMAL);
				GameManager_AI.SetReadyToShotAngle();
			}
			else if (CameraManager_AI.instance.isViewCameraMoving == false
			&& CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				if (GameManager_AI.instance.ShotPredictor.isSelectlandingArea)
				{
					GameManager_AI.instance.ShotPredictor.MoveSelectedLandingArea(m_delta);
				}
				else
				{
					if (GameManager_AI.GetInGameUI().ViewSlider.value == 0)
					{
                        GameManager_AI.shot_info.shot_angle -= m_delta.x * 0.001f *
                            (CameraManager_AI.GetCameraFOV() / CameraManager_AI.CAM_FOV_NORMAL);
						GameManager_AI.SetReadyToShotAngle();

						// Vertical drag adjusts the predicted line, and the landing camera then
						// follows it.
						GameManager_AI.instance.ShotPredictor.DefaultPredictorLine(m_delta.y);
						CameraManager_AI.instance.SetLandingAreaCamera(false, true);
					}
					else
					{
						// When the slider view is active, the drag is ignored, including the
						// predictor update below.
						return;
					}
				}
			}
			break;
		case InGameState.PUTT_STEP_1:
			// A drag while putting does not keep is_rotbtn_pressed set.
			GameManager_AI.is_rotbtn_pressed = false;
			GameManager_AI.instance.PuttingGrid.PuttingGridSizeSetting();
			break;
		}

		GameManager_AI.shotPredictor.UpdatePredictor();
	}

	void OnDragStart()
	{
		if (DisableTouchMethod == true) { return; }
	}

	void OnDragEnd()
	{
		if (DisableTouchMethod == true) { return; }

		GameManager_AI.is_rotbtn_pressed = false;

		// Only the tracked finger's drag end clears the tracked ID.
		if (UICamera.currentTouchID == firstTouchID)
		{
			firstTouchID = -100;
		}

		if (isDraggingMultiPoint)
		{
			isDraggingMultiPoint = false;
			DisableTouchMethod = true;
			// The coroutine is started by name, so the string must match the method name.
			StartCoroutine("EnableAllTouchMethod");
		}

		// In the shot step, a landing-view drag with delta.y at most 0.2 enters this branch and
		// fails its inner check, so the warning is hidden only when delta.y is above 0.2.
		if (GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1 && delta.y <= 0.2f)
		{
			if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Normal ||
				CameraManager_AI.GetCurrentState() == eCameraState.MapView ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Top ||
				CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
				GameManager_AI.GetInGameUI().SetActiveChangeCamButton(true);
			}
		}
		else if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
		{
			GameManager_AI.instance.ShotPredictor.WarningSetActive(false);
		}
	}

	IEnumerator EnableAllTouchMethod()
	{
		yield return new WaitForSeconds(DRAG_STOP_SEC);
		DisableTouchMethod = false;
	}

	/// <summary>
	/// Waits half a second and then advances the tutorial.
	/// </summary>
	IEnumerator TutorialStep2Method()
	{
		yield return new WaitForSeconds(0.5f);
		Tutorial_Processor.instance.Process_Step();
	}

	/// <summary>
	/// Does nothing during the tutorial. In the landing view the value is clamped to the FOV range
	/// (100 becomes 85). In the putt views it is written to delta.y instead, which OnClick then
	/// treats as the top view when it is positive.
	/// </summary>
	public static void ZoomInOut(float value)
	{
		if (Tutorial_Manager.Instance.is_tutorial == true)
		{
			return;
		}

		switch (GameManager_AI.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				CameraManager_AI.SetCameraFOV(Mathf.Clamp(value, CAM_FOV_SHOT_MIN, CAM_FOV_SHOT_MAX), true);
			}
			break;
		case InGameState.PUTT_STEP_1:
			if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToPut ||
				CameraManager_AI.GetCurrentState() == eCameraState.TopViewPutt ||
				CameraManager_AI.GetCurrentState() == eCameraState.Before_Put_Rolling)
			{
				delta.y = value;
			}
			break;
		}
	}
}
