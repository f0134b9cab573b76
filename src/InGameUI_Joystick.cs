/*
 * Connects a virtual joystick to moving the predicted landing area. Start registers the move and
 * release callbacks. While the joystick moves outside the tutorial, the camera is sent to top-view
 * put unless it is already in landing-ready state. The scaled drag moves the landing area, and the
 * shared GameManager.is_rotbtn_pressed flag stays set until release.
 */
using UnityEngine;

public class InGameUI_Joystick : MonoBehaviour
{
    public VirtualJoystick VJ_Joystick;
    public float m_moveSpeed = 1.0f;

    // Use this for initialization
    void Start()
    {
        VJ_Joystick.SetMoveJoystickAction(OnMoveJoystick);
        VJ_Joystick.SetReleaseJoystickAction(OnReleaseJoystick);
    }

    public void OnMoveJoystick(Vector2 delta)
    {
        // if Game Tutorial, don't operate virtual joystick
        if (Tutorial_Manager.Instance.is_tutorial)
        {
            return;
        }

        if (CameraManager.instance.GetState() != eCameraState.ReadyToShot_Landing)
        {
            CameraManager.StaticSendMessage(eCameraMessage.Transit_TopViewPut);
        }

        float moveSpeed = m_moveSpeed;
        // In landing-ready state the drag moves at a quarter speed; the default 1.0 becomes 0.25.
        if (CameraManager.instance.GetState() == eCameraState.ReadyToShot_Landing)
        {
            moveSpeed *= 0.25f;     // a quarter of move speed
        }

        Vector2 dir = delta * moveSpeed;
        GameManager.shotPredictor.MoveLandingAreaWithJoystick(dir);
        // The flag is shared through GameManager and cleared only by OnReleaseJoystick.
        GameManager.is_rotbtn_pressed = true;
    }

    public void OnReleaseJoystick()
    {
        GameManager.is_rotbtn_pressed = false;
    }
}
