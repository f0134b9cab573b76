/*
 * Places a UI marker over the hole cup and fills in the distance and height from ball to hole.
 * SetData runs every frame while the camera is in an aiming or putting state. It also runs once in
 * LateUpdate when readySetData is set from outside. When is_new is set, only the distance text
 * changes. Otherwise the marker is either moved off screen or placed on a 1136 by 640 layout by
 * projecting the hole.
 */
using UnityEngine;

public class HoleCupIndicator_AI : MonoBehaviour
{
    public UILabel Text_Distance;

    public UILabel Text_Height;

    public UISprite Sprite_Arrow;

    public bool is_new = true;

    public bool readySetData;
	
    private bool is_init;
	
    private void Start()
    {
        this.readySetData = false;
    }
	
    private void Update()
    {
        if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToPut || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToPut_Extra || CameraManager_AI.GetCurrentState() == eCameraState.TopViewPutt || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Normal || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_2 || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            this.SetData();
        }
    }
	
    private void LateUpdate()
    {
        if (this.readySetData)
        {
            this.readySetData = false;
            this.SetData();
        }
    }
	
    private bool CheckDefualtState()
    {
        // Returns true when the marker should be hidden: outside the first two shot and putt
        // steps, when a 1-unit box at the hole is out of view, or in the side or landing camera.
        if (GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_1 && GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_1 && GameManager_AI.GetCurrentState() != InGameState.SHOT_STEP_2 && GameManager_AI.GetCurrentState() != InGameState.PUTT_STEP_2)
        {
            return true;
        }
        if (!CameraManager_AI.IsInViewFrustrum(new Bounds(Ground.HOLECUP_POSITION, Vector3.one)))
        {
            return true;
        }
        if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Side || CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            return true;
        }
        return false;
    }
	
    public void SetData()
    {
        if (this.is_new)
        {
            float distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, Ball_AI.GetBallPos());
            // Metres are converted to yards and truncated; "{0:##0}" prints the integer followed
            // by the distance unit.
            int distanceInYard = (int)(distance * Shared.constants.METER_TO_YARD);
            this.Text_Distance.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit.ToString(), distanceInYard);
            return;
        }
        if (this.CheckDefualtState())
        {
            Vector3 localPosition = base.transform.localPosition;
            // The marker is hidden by moving it far to the right rather than disabling it.
            localPosition.x = 4000f;
            base.transform.localPosition = localPosition;
            return;
        }
        Vector3 TargetPosition = CameraManager_AI.WorldToScreen(Ground.HOLECUP_POSITION);
        if (CameraManager_AI.GetCurrentState() == eCameraState.ReadyToShot_Landing)
        {
            TargetPosition.x -= Screen.width / 2;
            TargetPosition.x *= 1136f / CameraManager_AI.GetCameraWidth();
            TargetPosition.x += 568f;
            TargetPosition.y -= Screen.height / 2;
            TargetPosition.y *= 640f / CameraManager_AI.GetCameraHeight();
            TargetPosition.y -= 320f;
            TargetPosition.z = 0f;
        }
        else
        {
            // The screen x is centred, scaled from camera width to the 1136-wide layout and
            // shifted by half of that. On a 1920-wide screen and camera, x 1440 becomes (1440 -
            // 960) × 1136 / 1920 + 568 = 852.
            TargetPosition.x -= Screen.width / 2;
            TargetPosition.x *= 1136f / CameraManager_AI.GetCameraWidth();
            TargetPosition.x += 568f;
            // Outside the landing view the marker keeps a fixed height, and only x follows the
            // hole.
            TargetPosition.y = -80f;
            TargetPosition.z = 0f;
        }
        base.transform.localPosition = TargetPosition;
        // Labels show only when the marker lands between 150 and 1000 across the layout, such as
        // the 852 above; otherwise all of them are hidden.
        if (150f <= TargetPosition.x && TargetPosition.x <= 1000f)
        {
            float distance = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, Ball_AI.GetBallPos());
            int distanceInYard = (int)(distance * Shared.constants.METER_TO_YARD);
            // A distance that truncates to 0 yards hides the distance text.
            this.Text_Distance.enabled = ((distanceInYard == 0) ? false : true);
            this.Text_Distance.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit.ToString(), distanceInYard);
            float height = NSUtils.GetHeight2D(Ground.HOLECUP_POSITION, Ball_AI.GetBallPos());
            // Height uses the same factor and is printed with one decimal. Its sign picks the up
            // or down arrow, and exactly 0 shows no arrow.
            float shownHeight = height * Shared.constants.METER_TO_YARD;
            if (shownHeight > 0f)
            {
                this.Sprite_Arrow.enabled = true;
                this.Sprite_Arrow.spriteName = "up_arrow";
            }
            else if (shownHeight < 0f)
            {
                this.Sprite_Arrow.enabled = true;
                this.Sprite_Arrow.spriteName = "down_arrow";
            }
            else
            {
                this.Sprite_Arrow.enabled = false;
            }
            this.Text_Height.enabled = true;
            this.Text_Height.text = string.Format("{0:#0.0}" + CommonDataCenter.DistanceUnit.ToString(), shownHeight);
        }
        else
        {
            this.Sprite_Arrow.enabled = false;
            this.Text_Height.enabled = false;
            this.Text_Distance.enabled = false;
        }
    }
}
