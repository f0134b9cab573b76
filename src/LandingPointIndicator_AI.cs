/*
 * Places the landing-point marker over the predicted landing area and fills in its distance and
 * height readouts. Update refreshes it every frame in the four ready-to-shot camera states, and
 * LateUpdate refreshes once when readySetData is set. SetData either parks the marker far to the
 * side or maps the projected point into a 1136 by 640 UI layout.
 */
using Shared;
using UnityEngine;

public class LandingPointIndicator_AI : MonoBehaviour
{
	public UILabel		Text_Distance;
	public UILabel		Text_Height;
	public UISprite		Sprite_Arrow;
	public bool readySetData;
    bool is_init = false;
	Vector3 LandingPoint;
	
	// Use this for initialization
	void Start ()
	{
		readySetData = false;

	}
	
	void Update ()
	{
		if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Normal || 
			CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_2 || 
		    CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side || 
		    CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing )
		{
			SetData();
		}
	}

	void LateUpdate ()
	{
		if( readySetData )
		{
			readySetData = false;
			SetData();
		}
	}

	bool CheckDefualtState()
	{
		// && binds tighter than ||, so this is true when the game state is none of the four shot
		// or putt steps, or whenever the camera is in a putt view.
		if (GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_1 && 
		    GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_1 &&
		    GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_2 &&
		    GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_2 ||
		    (CameraManager_AI.GetCurrentState( ) == eCameraState.ReadyToPut ||
            CameraManager_AI.GetCurrentState( ) == eCameraState.ReadyToPut_Extra ||
		     CameraManager_AI.GetCurrentState( ) == eCameraState.TopViewPutt ))
		{
			return true;
		}
		
		return false;
	}
	
	public void SetData()
	{

		if (CheckDefualtState() == true)
		{
			Vector3 tempVec = transform.localPosition;
			tempVec.x = 4000;
			transform.localPosition = tempVec;
			return;
		}
		
		// Reads the current landing area position, then projects it to the screen.
        LandingPoint = GameManager_AI.shotPredictor.landingArea.transform.position;
		Vector3 point = CameraManager_AI.WorldToScreen(LandingPoint);
		
		if( GameManager_AI.IsInMapView( ) || GameManager_AI.IsInTopViewPutt( ) )
		{
			// Screen pixels are centred and scaled into 1136 by 640 UI space: a point at the
			// screen's horizontal centre ends at x = 568, and y is shifted down by 320.
			point.x -= Screen.width / 2;
			point.x *= 1136.0f / CameraManager_AI.GetCameraWidth();
			point.x += 1136.0f / 2.0f;
			
			point.y -= Screen.height / 2;
			point.y *= 640.0f / CameraManager_AI.GetCameraHeight();
			point.y -= 640.0f / 2.0f;
			
			point.z = 0;
		}else{
			
			point.x -= Screen.width / 2;
			point.x *= 1136.0f / CameraManager_AI.GetCameraWidth();
			// Here only x follows the projection; y is fixed at -250 plus the landing height in
			// whole yards, so a landing 10 yards above the ball sits at -240.
			point.x += 640;
               
            
			float landingHeight = NSUtils.GetHeight2D(LandingPoint, Ball_AI.GetBallPos());
			int landing_height_yard = (int)( landingHeight * constants.METER_TO_YARD );

			point.y = -250 + landing_height_yard;
			point.z = 0;
		}
		transform.localPosition = point;
		
		// get landing distance

		float distance = NSUtils.GetDistance2D(LandingPoint, Ball_AI.GetBallPos());
		int distance_yard = (int)( distance * constants.METER_TO_YARD );
		
		// A distance that truncates to 0 yards hides the label, though its text is still set.
		if (distance_yard == 0)
		{
			Text_Distance.enabled = false;
		}
		else
		{
			Text_Distance.enabled = true;
		}
		
		Text_Distance.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit.ToString(), distance_yard);
		
		float height = NSUtils.GetHeight2D(LandingPoint, Ball_AI.GetBallPos());
		float height_yard = height * constants.METER_TO_YARD;
		if (height_yard > 0) 
		{
			Sprite_Arrow.enabled = true;
			Sprite_Arrow.spriteName = "up_arrow";
		} 
		else if (height_yard < 0) 
		{
			Sprite_Arrow.enabled = true;
			Sprite_Arrow.spriteName = "down_arrow";
		} 
		else 
		{
			Sprite_Arrow.enabled = false;
		}
		
		Text_Height.enabled = true;
		// Both branches start from the yard-converted height: the yd setting multiplies it by
		// 3.28084 and adds ft, the other shows it as is with m.
		if (CommonDataCenter.DistanceUnit == eDistanceUnit.yd)
			Text_Height.text = string.Format("{0:#0.0}ft", height_yard * 3.28084f);
		else
			Text_Height.text = string.Format("{0:#0.0}m", height_yard );

	}
}
