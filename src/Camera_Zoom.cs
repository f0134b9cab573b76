/*
 * Drives a zoom on this object's z position between two limits as a state machine, and maps that z
 * onto the child camera by blending table-loaded position and rotation ranges. SetCameraSetting
 * loads the ranges for a character and resets to full zoom-in. The ZOOMIN and ZOOMOUT states then
 * call SetZoom once per update until a limit is reached, then switch to IDLE. Every zoom change
 * ends in SetCameraTrans, so the camera tracks z.
 */
using UnityEngine;

public class Camera_Zoom : StateMachine< eCameraZoomState, eCameraZoomMessage > 
{
    readonly float MAX_ZOOM_IN = 2.0f;
    readonly float MAX_ZOOM_OUT;
    public Camera camera;
    public float ZOOM_AMOUNT = 0.03f;

    Vector3 CameraPosition_Min = new Vector3();
    Vector3 CameraPosition_Max = new Vector3();
    Vector3 CameraRotate_Min = new Vector3();
    Vector3 CameraRotate_Max = new Vector3();
	
    
    protected override void OnEnter(eCameraZoomState state)
    {
        SetCameraTrans();
    }

    protected override void OnUpdate()
    {
        eCameraZoomState State = GetState();
        switch (State)
        {
            case eCameraZoomState.ZOOMIN:
                {
                    // Steps toward MAX_ZOOM_IN each update and returns to IDLE once z gets there.
                    if (this.transform.position.z < MAX_ZOOM_IN) SetZoom(ZOOM_AMOUNT);
                    else SetState(eCameraZoomState.IDLE);
                }
                break;

            case eCameraZoomState.ZOOMOUT:
                {
                    if (MAX_ZOOM_OUT < this.transform.position.z) SetZoom(-ZOOM_AMOUNT);
                    else SetState(eCameraZoomState.IDLE);
                }
                break;
        }
    }    

    protected override void OnExit(eCameraZoomState state)
    {

    }

    protected override void OnMessage(eCameraZoomMessage message)
    {

    }

    public void SetState(eCameraZoomState state)
    {
        base.SetState(state);
    }

    public void SetZoom(float zoomAmount)
    {
        if ((MAX_ZOOM_OUT < this.transform.position.z && zoomAmount < 0) ||
            (this.transform.position.z < MAX_ZOOM_IN && 0 < zoomAmount))
        {
            // Moves y by a quarter of the z step and forces x to 0. With 0.03, z rises 0.03 and y
            // rises 0.0075.
            this.transform.position = new Vector3(0.0f, this.transform.position.y + (zoomAmount * 0.25f), this.transform.position.z + zoomAmount);
        }

        // Snaps any overshoot back to the nearer limit, with y set to a quarter of z there.
        if (MAX_ZOOM_OUT > this.transform.position.z) this.transform.position = new Vector3(0.0f, (MAX_ZOOM_OUT * 0.25f), MAX_ZOOM_OUT);
        else if (this.transform.position.z > MAX_ZOOM_IN) this.transform.position = new Vector3(0.0f, (MAX_ZOOM_IN * 0.25f), MAX_ZOOM_IN);

        SetCameraTrans();
    }

    void SetCameraTrans()
    {
        // The blend factor is z/2, so z=2 (MAX_ZOOM_IN) gives the Max values and z=1 the midpoint.
        // The factor is not clamped.
        camera.transform.localPosition = CameraPosition_Min + ((CameraPosition_Max - CameraPosition_Min) * (this.transform.position.z * 0.5f));
        camera.transform.eulerAngles = CameraRotate_Min + ((CameraRotate_Max - CameraRotate_Min) * (this.transform.position.z * 0.5f));
    }

    public void SetCameraSetting(Shared.CharacterCustomize custom)
    {
        // The base row is 9500 for DEFAULT_GUY and 9000 otherwise, plus the 1-based preset. So
        // preset 3 on another character reads row 9002.
        int index = custom.char_cd == Shared.CharacterCode.DEFAULT_GUY ? 9500 : 9000;
        index += custom.body_preset - 1;

        CameraPosition_Min = TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(index, 6));
        CameraPosition_Max = TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(index, 7));

        CameraRotate_Min = TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(index, 8));
        CameraRotate_Max = TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(index, 9));

        // Starts fully zoomed in, which puts the camera at the Max position and rotation.
        this.transform.position = new Vector3(0.0f, MAX_ZOOM_IN * 0.25f, MAX_ZOOM_IN);
        SetCameraTrans();
    }
}
