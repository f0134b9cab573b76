/*
 * Shows the ball's distance and height difference to the hole cup on a UI label group placed over
 * the cup on screen. Update refreshes it every frame while the camera is in a putting or
 * shot-ready view, and LateUpdate runs one refresh when readySetData is set. With is_new true,
 * SetData only updates the distance text; otherwise it hides the group off screen, or projects the
 * cup into a 1136x640 layout and shows the labels only inside a horizontal band.
 */
using UnityEngine;

public class HoleCupIndicator : MonoBehaviour 
{
	#region 변수
	
	public UILabel 		Text_Distance;
	public UILabel 		Text_Height;	
	public UISprite 	Sprite_Arrow;
    /// <summary>
    /// While true, SetData takes the distance-only path and never moves or hides the indicator.
    /// </summary>
    public bool         is_new = true;
    /// <summary>
    /// One-shot refresh request, consumed in LateUpdate.
    /// </summary>
    public bool         readySetData;
    private bool        is_init;
	#endregion
	#region 기본 함수

	// Use this for initialization
	void Start ()
	{
        // No refresh is pending when the object starts.
        readySetData = false;
    }
	
	// Update is called once per frame
	void Update ()
	{
        // In any other camera state Update does nothing, so the labels keep their last values.
        if (CameraManager.GetCurrentState() == eCameraState.ReadyToPut ||
            CameraManager.GetCurrentState() == eCameraState.ReadyToPut_Extra ||
            CameraManager.GetCurrentState() == eCameraState.TopViewPutt ||

            CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Normal ||

            CameraManager.GetCurrentState() == eCameraState.ReadyToShot_2 ||
            CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side ||
            CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            SetData();
        }
	}

	void LateUpdate()
    {
        if ( readySetData )
        {
            // The flag is cleared before SetData, so one request gives exactly one refresh.
            readySetData = false;
            SetData();
        }
    }

    #endregion
    #region 데이터 변경


    /// <summary>
    /// Returns true when the indicator should be hidden: the game is outside shot and putt steps 1
    /// and 2, the cup's 1-unit bounds are outside the camera frustum, or the camera is in the side
    /// or landing view.
    /// </summary>
    bool CheckDefualtState()
    {
        if ( GameManager.GetCurrentState() != InGameState.SHOT_STEP_1 &&
            GameManager.GetCurrentState() != InGameState.PUTT_STEP_1 && 
            GameManager.GetCurrentState() != InGameState.SHOT_STEP_2 && 
            GameManager.GetCurrentState() != InGameState.PUTT_STEP_2 )
        {
            return true;
        }   	

        if ( CameraManager.IsInViewFrustrum(new Bounds(Ground.HOLECUP_POSITION, Vector3.one)) == false )
        {
            return true;
        }

        if(CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side )
        {
            return true;
        }

        if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            return true;
        }

        return false;
    }


	/// <summary>
	/// 홀컵 인디케이터 데이터 세팅.
	/// </summary>
	public void SetData()
    {

        if ( is_new)
        {
            var distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, Ball.GetBallPos());
            // The scaled distance is truncated, e.g. 10.9 becomes 10.
            var distanceInYard = (int)(distance * Shared.constants.METER_TO_YARD);
            
            // In yd units during putt step 1 the value is shown with an ft suffix after
            // multiplying by 3.28084; the "##0" format always shows at least one digit.
            if (CommonDataCenter.DistanceUnit == eDistanceUnit.yd && GameManager.instance.GetState() == InGameState.PUTT_STEP_1)
            {
                Text_Distance.text = string.Format("{0:##0}ft", distanceInYard * 3.28084f);
            }
            else
            {
                // Adding the enum to the string appends its name, e.g. "150yd".
                Text_Distance.text = string.Format("{0:##0}"+CommonDataCenter.DistanceUnit, distanceInYard);
            }

            return;
        }


		if ( CheckDefualtState() == true )
		{
            // Hiding keeps y and z and pushes x to 4000, far outside the layout range used below.
            Vector3 _defulat_missing_pos = transform.localPosition;
			_defulat_missing_pos.x = 4000f;
            transform.localPosition = _defulat_missing_pos;
			return;
		}
		
		Vector3 TargetPosition = CameraManager.WorldToScreen(Ground.HOLECUP_POSITION);
        if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            // Screen.width / 2 is integer division; centring, scaling by 1136 over the camera
            // width and adding 568 maps the screen centre to 568, e.g. x 960 on a 1920-wide camera
            // gives 568.
            TargetPosition.x -= Screen.width / 2;
            TargetPosition.x *= 1136f / CameraManager.GetCameraWidth();
            TargetPosition.x += 568;

            TargetPosition.y -= Screen.height / 2;
            TargetPosition.y *= 640f / CameraManager.GetCameraHeight();
            // In the landing view y is mapped the same way, so the screen centre lands at -320.
            TargetPosition.y -= 320;

            TargetPosition.z = 0;
        }
        else
        {
            TargetPosition.x -= Screen.width / 2;
            TargetPosition.x *= 1136f / CameraManager.GetCameraWidth();
            TargetPosition.x += 568;

            // Outside the landing view the indicator stays at a fixed height of -80 and only
            // follows the cup horizontally.
            TargetPosition.y = -80;
            TargetPosition.z = 0;
        }
		
		transform.localPosition = TargetPosition;

        // Only within 150 to 1000 on x are the labels shown; outside it all three elements are
        // disabled while the position is still updated.
        if (150 <= TargetPosition.x && TargetPosition.x <= 1000)
        {
            var distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, Ball.GetBallPos());
            var distanceInYard = (int)(distance * Shared.constants.METER_TO_YARD);

            
            // A truncated distance of 0 hides the distance label.
            Text_Distance.enabled = distanceInYard != 0 ? true : false;
					

            if (CommonDataCenter.DistanceUnit == eDistanceUnit.yd && GameManager.instance.GetState() == InGameState.PUTT_STEP_1)
            {
                Text_Distance.text = string.Format("{0:##0}ft", distanceInYard * 3.28084f);
            }
            else
            {
                Text_Distance.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit, distanceInYard);
            }

            var height = NSUtils.GetHeight2D(Ground.HOLECUP_POSITION, Ball.GetBallPos());
            var heightInYard = (height * Shared.constants.METER_TO_YARD);

            // The arrow direction follows the sign of the height difference, and a difference of
            // exactly 0 hides the arrow.
            if (heightInYard > 0)
            {
                Sprite_Arrow.enabled = true;
                Sprite_Arrow.spriteName = "up_arrow";
            }
            else if (heightInYard < 0)
            {
                Sprite_Arrow.enabled = true;
                Sprite_Arrow.spriteName = "down_arrow";
            }
            else
            {
                Sprite_Arrow.enabled = false;
            }


            Text_Height.enabled = true;
            // The height text stays visible even at 0, shown with one decimal, e.g. "0.0[h]".
            Text_Height.text = string.Format("{0:#0.0}[h]", heightInYard * 3.28084f);
        }
        else
        {
            Sprite_Arrow.enabled = false;
            Text_Height.enabled = false;
			Text_Distance.enabled = false;
        }
	}
	#endregion	
}
