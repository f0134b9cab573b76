/*
 * Places an on-screen marker at the predicted landing point of a shot and labels it with the
 * horizontal distance and the height difference from the ball. Update refreshes it every frame
 * while the camera is in one of the ready-to-shot states. LateUpdate refreshes it once whenever
 * readySetData has been set from outside. SetData moves the marker far to the side when the game
 * is not in a shot or putt step, or when the camera is in a putt view.
 */
using UnityEngine;

public class LandingPointIndicator : MonoBehaviour
{
    public UILabel Text_Distance;
    public UILabel Text_Height;

    public UISprite Sprite_Arrow;

    /// <summary>
    /// Set by other code to request one refresh in LateUpdate; it is cleared before that refresh
    /// runs.
    /// </summary>
    public bool readySetData = false;

    private bool is_init = false;

    private Vector3 LandingPoint = new Vector3();


    void Start()
    {
        readySetData = false;
    }


    void Update()
    {
        if (CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Normal ||
        CameraManager.GetCurrentState() == eCameraState.ReadyToShot_2           ||
        CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Side        ||
        CameraManager.GetCurrentState() == eCameraState.ReadyToShot_Landing)
            SetData();
    }

    void LateUpdate()
    {
        if (readySetData)
        {
            readySetData = false;
            SetData();
        }
    }

    /// <summary>
    /// Returns true when the marker should be hidden: outside the four shot and putt step states,
    /// or in any of the putt camera views.
    /// </summary>
    bool CheckDefualtState()
    {
        if (GameManager.GetCurrentState() != InGameState.SHOT_STEP_1 &&
          GameManager.GetCurrentState() != InGameState.PUTT_STEP_1 &&
          GameManager.GetCurrentState() != InGameState.SHOT_STEP_2 &&
          GameManager.GetCurrentState() != InGameState.PUTT_STEP_2)
            return true;

        if (CameraManager.GetCurrentState() == eCameraState.ReadyToPut ||
          CameraManager.GetCurrentState() == eCameraState.ReadyToPut_Extra ||
          CameraManager.GetCurrentState() == eCameraState.TopViewPutt)
            return true;

        return false;
    }

    public void SetData()
    {
        if (CheckDefualtState() == true)
        {
            Vector3 temp = transform.localPosition;
            // Hides the marker by moving it far past the 1136-unit width used below; the object
            // itself stays active.
            temp.x = 4000;
            transform.localPosition = temp;
            return;
        }

        LandingPoint = GameManager.shotPredictor.landingArea.transform.position;

        Vector3 screen_pos = CameraManager.WorldToScreen(LandingPoint);

        if (GameManager.IsInMapView() || GameManager.IsInTopViewPutt())
        {
            // Converts pixels to the 1136 by 640 UI layout. The position is taken as an offset
            // from the screen centre, scaled by the layout size over the camera size, then shifted
            // by 568 on x and -320 on y.
            screen_pos.x -= Screen.width / 2;
            screen_pos.x *= 1136f / CameraManager.GetCameraWidth();    //original, height 640
            screen_pos.x += 568f;
            screen_pos.y -= Screen.height / 2;
            screen_pos.y *= 640f / CameraManager.GetCameraHeight();    //original, height 640
            screen_pos.y -= 320f;
            screen_pos.z = 0f;
        }
        else
        {
            // Outside map and top views, x is mapped the same way but shifted by 640. y ignores
            // the screen and is set from the height difference instead: a height of 12 yards gives
            // -350 + 12 = -338.
            screen_pos.x -= Screen.width / 2;
            screen_pos.x *= 1136f / CameraManager.GetCameraWidth();    //original, height 640
            screen_pos.x += 640f;

            float height = NSUtils.GetHeight2D(LandingPoint, Ball.GetBallPos());
            int height_in_yard = (int)(height * Shared.constants.METER_TO_YARD);

            screen_pos.y = -350 + height_in_yard;
            screen_pos.z = 0f;
        }

        transform.localPosition = screen_pos;

        float value = NSUtils.GetDistance2D(LandingPoint, Ball.GetBallPos());
        int output = (int)(value * Shared.constants.METER_TO_YARD);

        // The distance is truncated to whole units after conversion, so anything under one unit
        // hides the text.
        Text_Distance.enabled = (output == 0) ? false : true;
        Text_Distance.text = string.Format("{0:##0}" + CommonDataCenter.DistanceUnit.ToString(), output);


        value = NSUtils.GetHeight2D(LandingPoint, Ball.GetBallPos());

        float heightOutput = (value * Shared.constants.METER_TO_YARD);

        // A positive height shows an up arrow and red text, and a negative height shows a down
        // arrow and light blue text. Exactly zero hides the arrow and leaves the text white.
        if (heightOutput > 0)
        {
            Sprite_Arrow.enabled = true;
            Sprite_Arrow.spriteName = "up_arrow";
        }
        else if (heightOutput < 0)
        {
            Sprite_Arrow.enabled = true;
            Sprite_Arrow.spriteName = "down_arrow";
        }
        else
            Sprite_Arrow.enabled = false;


        Text_Height.enabled = true;
        if (CommonDataCenter.DistanceUnit == eDistanceUnit.yd)
            Text_Height.text = string.Format("{0:#0.0}ft", heightOutput * 3.28084f);
        else
            Text_Height.text = string.Format("{0:#0.0}m", heightOutput);

        if (heightOutput < 0)
            Text_Height.color = new Color(135f / 255f, 206f / 255f, 250f / 255f);
        else if (heightOutput > 0)
            Text_Height.color = new Color(255f / 255f, 127f / 255f, 127f / 255f);
        else
            Text_Height.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
    }
}
