/*
 * Receives touch messages for a camera drag surface and routes them by game state and camera
 * state. Each drag adds to the shared static delta. In SHOT_STEP_1 a horizontal drag turns
 * shot_info.shot_angle. In the landing view a drag moves the selected landing area or the aim, and
 * a second finger becomes a pinch that changes the field of view through ZoomInOut. Taps move
 * between the ready-to-shot views, the landing view and the putting top view, or switch the flying
 * camera while the ball moves. After a pinch, every handler ignores input for DRAG_STOP_SEC.
 */
using System.Collections;
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
	public static Vector2 delta = Vector2.zero;

	/// <summary>
	/// This holds the view that was active before the landing view, so a later quick tap can return
	/// to it.
	/// </summary>
	private eCameraState prevCameraState;

	private bool topViewPuttFlag;

	/// <summary>
	/// While this is true every touch handler returns at once. It is set when a pinch ends and
	/// cleared by EnableAllTouchMethod.
	/// </summary>
	private bool DisableTouchMethod;

	public static bool isDraggingMultiPoint = false;

	private static readonly float DRAG_STOP_SEC = 0.35f;

	private float pressStartTime;

	/// <summary>
	/// This is the touch id of the finger that began the gesture; -100 means no finger is tracked.
	/// </summary>
	private int firstTouchID = -100;

	/// <summary>
	/// Makes the tutorial landing-drag completion run only once.
	/// </summary>
	private bool isStep2Check;

	private static readonly float CAM_FOV_SHOT_MIN = 5f;

	private static readonly float CAM_FOV_SHOT_MAX = 85f;

	private void OnClick()
	{
		if (this.DisableTouchMethod)
		{
			return;
		}
		switch (GameManager.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Normal || CameraManager.GetCurrentState() == eCameraState.MapView || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Top || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
				if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP1_USERPLAY)
				{
					return;
				}
				// With a putter selected, a tap goes to the top-down putting view and stores
				// CAM_PUTT_SENSITIVE in delta.y. PUTT_STEP_1 taps read that value as the top view
				// being on.
				if (InGameUI_ClubChanger.instance.GetSelectedClub().model_type == Shared.eClubModelType.PUTTER)
				{
					this.topViewPuttFlag = true;
					CameraDrag.delta.y = CameraManager.CAM_PUTT_SENSITIVE;
					CameraManager.StaticSendMessage(eCameraMessage.Transit_TopViewPut);
					return;
				}
				// A tap after more than 0.1 of accumulated upward drag only clears delta and keeps
				// the current view. Otherwise the view is remembered and the camera goes to the
				// landing view.
				if (CameraDrag.delta.y > 0.1f)
				{
					CameraDrag.delta = Vector2.zero;
				}
				else
				{
					this.prevCameraState = CameraManager.GetCurrentState();
					CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Landing);
				}
				GameManager.shotPredictor.UpdatePredictor();
				return;
			}
			else
			{
				// Only a tap within 0.3 s of the press leaves the landing view, so a press held
				// longer, as when dragging, does not.
				if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing && Time.time - this.pressStartTime < 0.3f)
				{
					if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_LANDING_DRAG)
					{
						return;
					}
					// If the view slider was moved, this tap resets the slider and the landing
					// camera but keeps the landing view, so a second quick tap is needed to leave
					// it.
					if (GameManager.GetInGameUI().ViewSlider.value != 0f)
					{
						CameraManager.instance.isViewCameraMoving = false;
						GameManager.instance.ShotPredictor.isSelectlandingArea = false;
						GameManager.GetInGameUI().ViewSlider.value = 0f;
						CameraManager.instance.SetLandingAreaCamera(false, true);
						GameManager.SetReadyToShotAngle();
					}
					else
					{
						// Falls back to the normal view when the saved state is none of the five
						// listed views.
						eCameraMessage message = eCameraMessage.Transit_ReadyToShot_Normal;
						if (this.prevCameraState == eCameraState.ReadyToShot_Normal)
						{
							message = eCameraMessage.Transit_ReadyToShot_Normal;
						}
						else if (this.prevCameraState == eCameraState.MapView)
						{
							message = eCameraMessage.Transit_MapView;
						}
						else if (this.prevCameraState == eCameraState.ReadyToShot_Side)
						{
							message = eCameraMessage.Transit_ReadyToShot_Side;
						}
						else if (this.prevCameraState == eCameraState.ReadyToShot_Top)
						{
							message = eCameraMessage.Transit_ReadyToShot_Top;
						}
						else if (this.prevCameraState == eCameraState.ReadyToShot_Wide)
						{
							message = eCameraMessage.Transit_ReadyToShot_Wide;
						}
						CameraManager.StaticSendMessage(message);
					}
					GameManager.is_rotbtn_pressed = false;
					return;
				}
				if (CameraManager.GetCurrentState() == eCameraState.TopViewPutt)
				{
					this.topViewPuttFlag = false;
					CameraDrag.delta.y = 0f;
					CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
					return;
				}
				return;
			}
		case InGameState.PUTT_STEP_1:
			// Here delta.y above zero stands for the top view, so either that value or the camera
			// state sends the camera back to ReadyToPut and clears it.
			if (CameraManager.GetCurrentState() == eCameraState.TopViewPutt || CameraDrag.delta.y > 0f)
			{
				this.topViewPuttFlag = false;
				CameraDrag.delta.y = 0f;
				CameraManager.StaticSendMessage(eCameraMessage.Transit_ReadyToPut);
				return;
			}
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToPut)
			{
				this.topViewPuttFlag = true;
				CameraDrag.delta.y = CameraManager.CAM_PUTT_SENSITIVE;
				CameraManager.StaticSendMessage(eCameraMessage.Transit_TopViewPut);
				return;
			}
			break;
		case InGameState.NICE_SHOT_FLYING:
		case InGameState.FLYING:
		case InGameState.PUTT_ROLLING:
			CameraManager.StaticSendMessage(eCameraMessage.Switch_Flying_Camera);
			return;
		default:
			return;
		}
	}

	private void Update()
	{
	}

	private void OnPress(bool pressed)
	{
		if (this.DisableTouchMethod)
		{
			return;
		}
		bool pinchEnded = false;
		// A press from a different id while a first finger is tracked marks a two-finger gesture.
		// Otherwise this press becomes the tracked finger.
		if (this.firstTouchID != -100 && UICamera.currentTouchID != this.firstTouchID)
		{
			CameraDrag.isDraggingMultiPoint = true;
		}
		else
		{
			this.firstTouchID = UICamera.currentTouchID;
		}
		if (pressed)
		{
			this.pressStartTime = Time.time;
		}
		else
		{
			// Any release ends tracking. A release that ends a two-finger gesture skips the
			// handling below, so lifting from a pinch is not treated as a landing-area release.
			if (CameraDrag.isDraggingMultiPoint)
			{
				pinchEnded = true;
			}
			this.firstTouchID = -100;
			CameraDrag.isDraggingMultiPoint = false;
		}
		if (pinchEnded)
		{
			return;
		}
		if (GameManager.GetCurrentState() == InGameState.SHOT_STEP_1)
		{
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				// On a release with a landing area selected, the selection is cleared. The camera
				// then either returns to the default landing camera (slider at zero) or starts the
				// slider camera once, guarded by isViewCameraMoving.
				GameManager.instance.ShotPredictor.SelectLandingArea(pressed);
				if (GameManager.instance.ShotPredictor.isSelectlandingArea && !pressed)
				{
					if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_LANDING_DRAG)
					{
						return;
					}
					GameManager.instance.ShotPredictor.isSelectlandingArea = false;
					if (GameManager.GetInGameUI().ViewSlider.value == 0f)
					{
						CameraManager.instance.SetLandingAreaCamera(false, false);
						GameManager.SetReadyToShotAngle();
						return;
					}
					if (!CameraManager.instance.isViewCameraMoving)
					{
						CameraManager.instance.isViewCameraMoving = true;
						CameraManager.instance.SetLandingAreaSliderCamera(false);
					}
				}
				return;
			}
		}
		else if (GameManager.GetCurrentState() == InGameState.PUTT_STEP_1 && !pressed)
		{
			GameManager.SetPuttingGuideCount();
		}
	}

	private void OnDrag(Vector2 m_delta)
	{
		if (this.DisableTouchMethod || CameraManager.bDebugMode)
		{
			return;
		}
		// delta accumulates across drags; the tap, drag-end and putting checks in this class read
		// its y value.
		CameraDrag.delta += m_delta;
		GameManager.is_rotbtn_pressed = true;
		if (CameraDrag.isDraggingMultiPoint)
		{
			// Only the second finger's movement zooms, and only in the landing view; first-finger
			// movement during a pinch is ignored.
			if (UICamera.currentTouchID != this.firstTouchID && CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				float cameraFOV = CameraManager.GetCameraFOV();
				float pinchSpread = 0f;
				Vector2 lastTouchPosition = UICamera.lastTouchPosition;
				// The pinch direction depends on the screen quadrant of the second finger, so
				// moving away from the centre gives positive pinchSpread and zooms in.
				if (lastTouchPosition.x >= Screen.width / 2)
				{
					if (lastTouchPosition.y >= Screen.height / 2)
					{
						pinchSpread = m_delta.x + m_delta.y;
					}
					else
					{
						pinchSpread = m_delta.x - m_delta.y;
					}
				}
				else if (lastTouchPosition.y >= Screen.height / 2)
				{
					pinchSpread = -m_delta.x + m_delta.y;
				}
				else
				{
					pinchSpread = -m_delta.x - m_delta.y;
				}
				// Each pixel of pinchSpread lowers the FOV by 0.12; a 50-pixel spread narrows it by 6
				// degrees.
				CameraDrag.ZoomInOut(cameraFOV - pinchSpread * 0.12f);
				GameManager.GetInGameUI().Tuto_Zoom.SetActive(false);
			}
			return;
		}
		switch (GameManager.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Normal || CameraManager.GetCurrentState() == eCameraState.MapView || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Top || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
				if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP1_USERPLAY)
				{
					return;
				}
				// The turn is scaled by the current field of view relative to CAM_FOV_NORMAL. A
				// 100-pixel drag changes the angle by 0.2 at normal FOV and by 0.1 at half that
				// FOV, so narrower views turn slower.
				GameManager.shot_info.shot_angle -= m_delta.x * 0.002f * (CameraManager.GetCameraFOV() / CameraManager.CAM_FOV_NORMAL);
				if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_USERPLAY)
				{
					// During this tutorial step the angle is held within a fixed range.
					if (GameManager.shot_info.shot_angle < -0.1282425f)
					{
						GameManager.shot_info.shot_angle = -0.1282425f;
					}
					if (GameManager.shot_info.shot_angle > 0.0957575f)
					{
						GameManager.shot_info.shot_angle = 0.0957575f;
					}
				}
				GameManager.SetReadyToShotAngle();
				break;
			}
			if (!CameraManager.instance.isViewCameraMoving && CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				if (Tutorial_Manager.Instance.is_tutorial && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP2_LANDING_DRAG)
				{
					// When the tutorial drag reaches its target, the drag is ended and the press
					// released by sending those messages to this object. The tutorial then
					// advances 0.5 s later through TutorialStep2Method.
					if (!this.isStep2Check && GameManager.instance.ShotPredictor.TutorialMoveLandingArea(m_delta, Tutorial_Processor.instance.landing_end_pos))
					{
						this.isStep2Check = true;
						m_delta = Vector2.zero;
						base.gameObject.SendMessage("OnDragEnd");
						base.StartCoroutine("TutorialStep2Method");
						base.gameObject.SendMessage("OnPress", false);
					}
					return;
				}
				eTutorialState_Global state = Tutorial_Processor.instance.GetState();
				// Outside the tutorial landing steps, a drag moves the selected landing area. With
				// no selection and the slider at zero, it turns the aim at half the ready-view
				// rate and adjusts the predictor line by vertical movement. With the slider moved,
				// the drag is ignored.
				if (state != eTutorialState_Global.INGAME_STEP2_LANDING_DRAG && state != eTutorialState_Global.INGAME_STEP2_LANDING_ENDDRAG)
				{
					if (GameManager.instance.ShotPredictor.isSelectlandingArea)
					{
						GameManager.instance.ShotPredictor.MoveSelectedLandingArea(m_delta);
					}
					else if (GameManager.GetInGameUI().ViewSlider.value == 0f)
					{
						GameManager.shot_info.shot_angle -= m_delta.x * 0.001f * (CameraManager.GetCameraFOV() / CameraManager.CAM_FOV_NORMAL);
						GameManager.SetReadyToShotAngle();
						GameManager.instance.ShotPredictor.DefaultPredictorLine(m_delta.y);
						CameraManager.instance.SetLandingAreaCamera(false, true);
					}
					else
					{
						return;
					}
				}
				else
				{
					CameraDrag.delta = Vector2.zero;
					return;
				}
			}
			break;
		case InGameState.PUTT_STEP_1:
			// Putting drags clear the flag set above and refresh the putting grid size.
			GameManager.is_rotbtn_pressed = false;
			GameManager.instance.PuttingGrid.PuttingGridSizeSetting();
			break;
		}
		// Every drag that did not return early reaches this line, so the predictor reflects the
		// new angle or landing area.
		GameManager.shotPredictor.UpdatePredictor();
	}

	private void OnDragStart()
	{
		if (this.DisableTouchMethod)
		{
			return;
		}
	}

	private void OnDragEnd()
	{
		if (this.DisableTouchMethod)
		{
			return;
		}
		GameManager.is_rotbtn_pressed = false;
		if (UICamera.currentTouchID == this.firstTouchID)
		{
			this.firstTouchID = -100;
		}
		if (CameraDrag.isDraggingMultiPoint)
		{
			CameraDrag.isDraggingMultiPoint = false;
			// After a pinch, all handlers stay off for DRAG_STOP_SEC (0.35 s), so the remaining
			// finger's lift is not handled as a drag or tap.
			this.DisableTouchMethod = true;
			base.StartCoroutine("EnableAllTouchMethod");
		}
		// A drag that ends in SHOT_STEP_1 in a ready view, with at most 0.2 of accumulated upward
		// drag, shows the change-camera button again. In any other case in the landing view, the
		// warning is hidden.
		if (GameManager.GetCurrentState() == InGameState.SHOT_STEP_1 && CameraDrag.delta.y <= 0.2f)
		{
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Normal || CameraManager.GetCurrentState() == eCameraState.MapView || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Top || CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Wide)
			{
				GameManager.GetInGameUI().SetActiveChangeCamButton(true);
				return;
			}
		}
		else if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
		{
			GameManager.instance.ShotPredictor.WarningSetActive(false);
		}
	}

	private IEnumerator EnableAllTouchMethod()
	{
		yield return new WaitForSeconds(CameraDrag.DRAG_STOP_SEC);
		this.DisableTouchMethod = false;
		yield break;
	}

	private IEnumerator TutorialStep2Method()
	{
		yield return new WaitForSeconds(0.5f);
		Tutorial_Processor.instance.Process_Step();
		yield break;
	}

	/// <summary>
	/// Does nothing during the tutorial. In the landing view the value is a field of view clamped
	/// to 5–85, so 90 becomes 85. In the putting views it is written straight into delta.y instead.
	/// </summary>
	public static void ZoomInOut(float value)
	{
		if (Tutorial_Manager.Instance.is_tutorial)
		{
			return;
		}
		switch (GameManager.GetCurrentState())
		{
		case InGameState.SHOT_STEP_1:
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
			{
				CameraManager.SetCameraFOV(Mathf.Clamp(value, CameraDrag.CAM_FOV_SHOT_MIN, CameraDrag.CAM_FOV_SHOT_MAX), true);
				return;
			}
			break;
		case InGameState.PUTT_STEP_1:
			if (CameraManager.GetCurrentState() == eCameraState.ReadyToPut || CameraManager.GetCurrentState() == eCameraState.TopViewPutt || CameraManager.GetCurrentState() == eCameraState.Before_Put_Rolling)
			{
				CameraDrag.delta.y = value;
				return;
			}
			break;
		default:
			return;
		}
	}
}
