/*
 * Lets the player spin a character model by dragging it, zoom the camera with a second finger, and
 * tap the face, body or legs for a reaction. Update raycasts from the UI camera each frame; a
 * press on the model or one of its three colliders starts tracking, and horizontal pointer motion
 * becomes a spin that fades out after release. OnPress, OnDrag and OnDragEnd share firstTouchID to
 * tell a second finger from the first. Each tap handler restarts one coroutine that later puts the
 * model back in its first lobby idle.
 */
using UnityEngine;
using System.Collections;

public class CharacterTouch : MonoBehaviour {

	/// <summary>
	/// Sum of every drag delta received; because it is static, all instances add to the same value,
	/// and nothing here resets it.
	/// </summary>
	static public Vector2 delta = Vector2.zero;

	public Character m_CharacterObject;
	public Camera_Zoom CameraRoot;
	public BoxCollider m_FaceCollider;
	public BoxCollider m_BodyCollider;
	public BoxCollider m_LegCollider;

	/// <summary>
	/// -100 means no touch is recorded; OnPress stores the first touch ID here, and a release or
	/// OnDragEnd restores -100.
	/// </summary>
	int firstTouchID = -100;
	public float MAX_ZOOM_IN = 1.8f;
	public float MAX_ZOOM_OUT = 0.2f;

	public bool isSetting = false;

	Vector3 vStartPos;
	bool isTouch = false;
	bool autoRotate = false;
	float rotateAmount = 0;

	/// <summary>
	/// isSetting becomes true only once m_CharacterObject is set, so Update keeps retrying until
	/// then; X stays 0 in scenes other than the two named ones.
	/// </summary>
	void TouchSetting()
	{
		if(isSetting == true) return;

		float X = 0;

		if(m_CharacterObject != null)
		{
			if(m_CharacterObject.name.Contains("Arang"))
			{
				if(Application.loadedLevelName == "Scene_MainGlobal")
				{
					X = -55f;
				}else if(Application.loadedLevelName == "Scene_Shop")
				{
					X = -126f;
				}

				m_FaceCollider.transform.localPosition = new Vector3(X, 135, 0);
				m_BodyCollider.transform.localPosition = new Vector3(X, 42.5f, 0);
				m_LegCollider.transform.localPosition = new Vector3(X, -122.5f, 0);

				m_FaceCollider.size = new Vector3(55, 60, 1);
				m_BodyCollider.size = new Vector3(95, 110, 1);
				m_LegCollider.size = new Vector3(105, 210, 1);
			}

			isSetting = true;
		}
	}
	
	void Update () {

		TouchSetting();

		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;
		Physics.Raycast(ray, out hit, Mathf.Infinity);
		
		if ( hit.collider != null )
		{
			if(hit.collider == gameObject.collider ||
			   hit.collider == m_FaceCollider ||
			   hit.collider == m_BodyCollider ||
			   hit.collider == m_LegCollider )
			{
				if (Input.GetMouseButtonDown(0))
				{
					isTouch = true;
					vStartPos = Input.mousePosition;
					vStartPos = UICamera.mainCamera.ScreenToViewportPoint(vStartPos);
					vStartPos = UICamera.mainCamera.ViewportToWorldPoint(vStartPos);
				}
			}
		}

		if (Input.GetMouseButton(0))
		{
			// A press that began off the model returns here, which also skips the spin, decay and
			// auto-rotate below for that frame; otherwise vStartPos advances so each frame
			// measures only new motion.
			if(isTouch == false) return;

			Vector3 v = Input.mousePosition;
			v = UICamera.mainCamera.ScreenToViewportPoint(v);
			v = UICamera.mainCamera.ViewportToWorldPoint(v);

			rotateAmount = (v - vStartPos).x;

			vStartPos = v;
		}
		
		if (Input.GetMouseButtonUp(0) )
		{
			isTouch = false;
		}

		// 회전
		if(m_CharacterObject != null) m_CharacterObject.gameObject.transform.Rotate(0, (-rotateAmount * 75.0f), 0);
		// The spin above turns -75 degrees per world unit of motion, and keeping 90% per frame
		// eases it out: 0.1 turns -7.5 degrees, then 0.09 turns -6.75 on the next frame.
		rotateAmount *= 0.9f;

		if(isTouch == false && autoRotate == true)
		{
			if(m_CharacterObject != null) m_CharacterObject.gameObject.transform.Rotate(0, -(25f * Time.deltaTime), 0);
		}
	}

	private bool isDraggingMultiPoint;
	private float pressStartTime;
	private void OnPress(bool pressed)
	{
		// A press from another touch ID while one is recorded marks a multi-finger gesture; any
		// release clears both the record and the flag.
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
			firstTouchID = -100;
			isDraggingMultiPoint = false;
		}
	}

	private void OnDrag(Vector2 m_delta)
	{
		delta += m_delta;

		if (isDraggingMultiPoint)
		{
			if (UICamera.currentTouchID != firstTouchID)
			{
				float zoomAmount = 0;
				Vector2 lastTouchPos = UICamera.lastTouchPosition;

				// Only the second finger zooms, and its screen quadrant sets the signs so motion
				// away from the centre is positive; for example, (-10, -5) in the lower left gives
				// 10 + 5 = 15.
				if (lastTouchPos.x >= Screen.width / 2)
				{
					if (lastTouchPos.y >= Screen.height / 2)
					{
						zoomAmount = m_delta.x + m_delta.y;
					}
					else
					{
						zoomAmount = m_delta.x - m_delta.y;
					}
				}
				else
				{
					if (lastTouchPos.y >= Screen.height / 2)
					{
						zoomAmount = -m_delta.x + m_delta.y;
					}
					else
					{
						zoomAmount = -m_delta.x - m_delta.y;
					}
				}

				ZoomInOut(zoomAmount);
			}
		}
	}

	private void OnDragStart()
	{
	}

	private void OnDragEnd()
	{
		if (UICamera.currentTouchID == firstTouchID)
		{
			firstTouchID = -100;
		}

		isDraggingMultiPoint = false;
	}

	private void ZoomInOut(float zoomAmount)
	{
		// Scales the pixel amount by 0.01, so 15 becomes 0.15, and first switches the camera to
		// IDLE when the amount is nonzero and the camera is in another state.
		zoomAmount = zoomAmount * 0.01f;

		if (CameraRoot != null)
		{
			if ( zoomAmount != 0.0f && CameraRoot.GetState() != eCameraZoomState.IDLE )
			{
				CameraRoot.SetState(eCameraZoomState.IDLE);
			}

			CameraRoot.SetZoom(zoomAmount);
		}
	}

	public void OnButton_Face()
	{
		if(m_CharacterObject != null)
		{
		
			m_CharacterObject.PlayAnimation(Shared.eAnimation.LOBBY_IDLE_2, false);
		
			if(m_CharacterObject.face != null) m_CharacterObject.face.mkFace(FaceMaker.Face.SMILE);
			SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.MAIN, 0);

			// Stopping the coroutine by name before starting it leaves a single pending return to
			// idle; the body and leg handlers do the same after idle 3 and idle 4.
			StopCoroutine("PlayIdleAnimaition");
			StartCoroutine("PlayIdleAnimaition");
		}
	}

	public void OnButton_Body()
	{
		if(m_CharacterObject != null)
		{
			m_CharacterObject.PlayAnimation(Shared.eAnimation.LOBBY_IDLE_3, false);

			SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.MAIN, 0);
			if(m_CharacterObject.face != null) m_CharacterObject.face.mkFace(FaceMaker.Face.SMILE);

			StopCoroutine("PlayIdleAnimaition");
			StartCoroutine("PlayIdleAnimaition");
		}
	}

	public void OnButton_Leg()
	{
		if(m_CharacterObject != null)
		{
			m_CharacterObject.PlayAnimation(Shared.eAnimation.LOBBY_IDLE_4, false);

			SoundManager.PlayCharacterVoiceSoundNoDup(eCharacterVoiceSound.MAIN, 0);
			if(m_CharacterObject.face != null) m_CharacterObject.face.mkFace(FaceMaker.Face.SMILE);

			StopCoroutine("PlayIdleAnimaition");
			StartCoroutine("PlayIdleAnimaition");
		}
	}

	IEnumerator PlayIdleAnimaition()
	{
		// Waits for the animation length read when the coroutine starts, then restores
		// LOBBY_IDLE_1 and a normal face unless the model is already in that idle or has moved to
		// SHOT_DRIVE.
		if(m_CharacterObject != null)
		{
			yield return new WaitForSeconds(m_CharacterObject.GetAnimationLength());
			if(m_CharacterObject.GetCurrentAnimation() != Shared.eAnimation.LOBBY_IDLE_1 &&
				m_CharacterObject.GetCurrentAnimation() != Shared.eAnimation.SHOT_DRIVE)
			{
				m_CharacterObject.PlayAnimation(Shared.eAnimation.LOBBY_IDLE_1, false);
				if(m_CharacterObject.face != null) m_CharacterObject.face.mkFace(FaceMaker.Face.NORMAL);
			}
		}
		else{
			yield break;
		}
	}

	public void StartAutoRotate()
	{
		autoRotate = true;
	}
}
