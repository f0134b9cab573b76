namespace Shared
{
    /// <summary>
    /// The seq of a body style row and the parts argument of GetBodyScale: scales 0-5 (Character),
    /// camera limits 6-9 (Camera_Zoom).
    /// </summary>
    public enum BodyStylePartsList
    {
        Body = 0,
        Head = 1,
        Breast = 2,
        Arm = 3,
        Leg = 4,
        Shoulder = 5,
        Cam_move_min = 6,
        Cam_move_max = 7,
        Cam_rotation_min = 8,
        Cam_rotation_max = 9,
    }
}
