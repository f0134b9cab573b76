/*
 * Drives the gameplay camera as a state machine over eCameraState. Messages arrive through
 * OnMessage, usually via StaticSendMessage, and pick the next state. OnEnter then places the
 * camera and fills m_vectorList with that state's keyframe data. Each frame, OnUpdate handles
 * hotkeys first. Unless a debug or ball-placement cheat mode is on, it hands off to
 * OnUpdate_GameMode, which animates the camera from the stored data and can itself advance to a
 * follow-up state. One static instance, assigned in Start, backs every static accessor. Smooth
 * moves, look-at turns, rotations and FOV changes run as coroutines guarded by flags that an
 * instant call or a changed target can cancel or restart. Shot position, angle and drag offsets
 * come from static fields on GameManager_AI, CameraDrag_AI and CameraDirectionController.
 */
using System.Collections;
using System.Collections.Generic;
using Shared;
using UnityEngine;

/// <summary>
/// Overrides the base state machine's four hooks, OnEnter, OnUpdate, OnExit and OnMessage.
/// GetState, SetState, SendMessage and GetElapsedTimeInState are called here without a definition
/// in this class, so they come from the base. GetElapsedTimeInState is the timer behind every timed
/// animation below.
/// </summary>
public class CameraManager_AI : StateMachine<eCameraState, eCameraMessage> {
    /// <summary>
    /// Visible only during Shot_Fly_5: OnEnter for that state activates it and OnExit deactivates
    /// it, so leaving Shot_Fly_5 by any path hides it.
    /// </summary>
    public GameObject m_windline;
    /// <summary>
    /// Toggled only through the static Show_Birdie_Effect and Hide_Birdie_Effect, which reach it
    /// through instance.
    /// </summary>
    public GameObject birdie_effect;
    public static USSequencer introSequence = null;


    /// <summary>
    /// Copy of the current state, written at the start of each OnUpdate_GameMode frame. While debug
    /// or cheat mode runs it keeps its last value, and before the first game-mode frame it reads
    /// Intro whatever the real state is.
    /// </summary>
    public eCameraState g_state = eCameraState.Intro;
    /// <summary>
    /// Follow-up state chosen while a StartShot_* or NiceShot_5 state plays. None means nothing is
    /// chosen yet. Those update cases set it once, then switch to it on a later frame when their
    /// timer check passes.
    /// </summary>
    private eCameraState m_flyCam;

    /// <summary>
    /// Read only by OnUpdate_DebugMode to decide which mouse axes steer the free-fly camera.
    /// </summary>
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;

    /// <summary>
    /// Length of each player's slot in the PVP intro, set to PLAY_TIME divided by the player count.
    /// For example, 4 players give 1 s each and 2 players give 2 s.
    /// </summary>
    float seq_play_time = 0f;
    /// <summary>
    /// Time already spent on the current intro slot. It resets to 0 whenever the intro moves on to
    /// the next occupied slot.
    /// </summary>
    float cur_play_time = 0f;
    /// <summary>
    /// Number of PVP users, taken from CommonDataCenter.m_AIUserInfoList when Intro_PVP is entered.
    /// It is used only to split PLAY_TIME.
    /// </summary>
    int player_count = 0;
    /// <summary>
    /// Slot index (0..3) of the player the intro is currently showing, not a running counter. The
    /// update case advances it to the next slot marked in is_player_exist.
    /// </summary>
    int seq_count = 0;

    /// <summary>
    /// Fetched from the InGame_Black panel when Intro_PVP is entered, then used near the end of
    /// each player's slot to fade the screen out and back in.
    /// </summary>
    Panel_Black black_panel = null;

    /// <summary>
    /// Indexed by the map's skyBox value modulo 1000 in SetSkyboxColor, so it must hold at least
    /// that many entries plus one for every map in use.
    /// </summary>
    public Material[] skyboxMaterials = null;

    [System.Serializable]
    public class SkyboxCube
    {
        public Texture2D front;
        public Texture2D back;
        public Texture2D left;
        public Texture2D right;
        public Texture2D up;
        public Texture2D down;
    }

    [System.Serializable]
    public class SkyboxSetting
    {
        public int cubeIndex;
        public Color tintColor;
    }
    public SkyboxCube[] skyboxCubeMaps = null;
    public SkyboxSetting[] skyboxSetting = null;


    /// <summary>
    /// Factor applied to flySpeed (R multiplies, T divides) and to sensitivity (Y multiplies, U
    /// divides) on key release. For example, flySpeed 15 becomes 18 after R and returns to 15 after
    /// T.
    /// </summary>
    public float accelerationRatio = 1.2f;
    public float flySpeed = 15;

    public float rotationSpeedOnKeys = 50f;
    /// <summary>
    /// Mouse-look gain in degrees per second per unit of mouse axis. It is multiplied by
    /// Time.deltaTime, so turning speed does not depend on frame rate.
    /// </summary>
    public float sensitivity = 150;
    /// <summary>
    /// Accumulated debug-mode pitch, kept apart from the transform and clamped to
    /// minimumY..maximumY. Reading localEulerAngles.x back would give a wrapped 0..360 value that
    /// cannot be clamped directly.
    /// </summary>
    float rotationY = 0;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    /// <summary>
    /// Field of view saved when slow motion starts; -1 means nothing is saved. While it is
    /// positive, the slow-mo block at the end of OnUpdate_GameMode keeps running even after slow
    /// motion ends. A hole-in result is the only thing that sets it back to -1.
    /// </summary>
    public float fRestoreFOV_Slowmo = -1f;


    /// <summary>
    /// Converts CameraDirectionController.deltaVector into degrees subtracted from the local euler
    /// angles in most follow states. For example, deltaVector (50, 20) lowers pitch by 2 and raises
    /// yaw by 5 degrees.
    /// </summary>
    readonly float panningScale = 0.1f;
    public float readyToFlyDelay = 1.2f;

    /// <summary>
    /// Per-state scratch data with a different layout in every state. OnEnter clears and refills
    /// it, and the matching OnUpdate_GameMode case reads it by index. Any change to what an OnEnter
    /// case adds needs the same change in the update case, or the update will read the wrong entry
    /// or go out of range.
    /// </summary>
    private List<Vector3> m_vectorList = new List<Vector3>();
    /// <summary>
    /// Map-view pan offset, accumulated in the map's rotated frame. When the view hits the map
    /// boundary, it is recomputed so later drags start from the clamped position.
    /// </summary>
    public static Vector2 delta_exploring = Vector2.zero;
    /// <summary>
    /// Pan input for the map view. MapView adds it to delta_exploring and sets it back to zero on
    /// every frame, so each value is used only once.
    /// </summary>
    public static Vector2 delta = Vector2.zero;

    /// <summary>
    /// One flag per PVP slot, indexed by slotNum, so every slotNum must be in the range 0..3.
    /// </summary>
    private bool[] is_player_exist = new bool[4];

    /// <summary>
    /// Recorded at the start of every OnMessage call, before any transition. It therefore holds the
    /// state the camera was in when the latest message arrived, even if that message changed
    /// nothing.
    /// </summary>
    eCameraState prevCameraState = eCameraState.Intro;

    /// <summary>
    /// Total intro length in seconds, split evenly across the players present.
    /// </summary>
    readonly float PLAY_TIME = 4.0f;
    
    /// <summary>
    /// Checked by the ReadyToShot_Landing update, which skips the slider camera while it is true.
    /// Move_Internal sets it back to false whenever it finishes.
    /// </summary>
    public bool isViewCameraMoving = false;  // 카메라 드래그 처리해주기 위함

    /// <summary>
    /// Static and toggled with F1. When on, it takes priority over both cheat modes in OnUpdate's
    /// dispatch.
    /// </summary>
    public static bool bDebugMode = false;
    /// <summary>
    /// F4 and RightShift toggle it only while the top-view cheat is off, and F7 toggles the
    /// top-view flag only while this one is off, so the two cheat modes never run together.
    /// </summary>
    bool bShotPosCheatMode = false;
    bool bShotPosCheatMode_TopView = false;  // 탑뷰 치트모드
    /// <summary>
    /// Field of view for the top-view cheat. Scrolling down multiplies it by 1.2 and scrolling up
    /// divides by 1.2, so 3 becomes 3.6 after one notch down.
    /// </summary>
    protected float cheatFOV = 3f;

    /// <summary>
    /// Last camera animation played for NiceShot_New. MAX means none yet, which makes the next
    /// entry pick one of the three at random.
    /// </summary>
    public eCameraAnimation prev_niceshot_anim = eCameraAnimation.MAX;
    /// <summary>
    /// Last camera animation played for PerfectShot. MAX (or any other value) makes the next entry
    /// start the backward cycle at NICESHOT_3.
    /// </summary>
    public eCameraAnimation prev_perfect_shot_anim = eCameraAnimation.MAX;

    /// <summary>
    /// These static wrappers all dereference instance, so they throw if called before Start has run
    /// or after OnDestroy has cleared it.
    /// </summary>
    public static eCameraState GetCurrentState()
    {
        return instance.GetState();
    }
    public static eCameraState GetPrevState()
    {
        return instance.prevCameraState;
    }

    public static void SetState_Static(eCameraState state)
    {
        instance.SetState(state);
    }

    // 카메라 기준 세팅
    static float topviewPutSize = 35.0f;
    static float mapViewSize = 100.0f;
    /// <summary>
    /// Clamped to the range [1, 324] on every write. For example, 0.5 is stored as 1 and 400 as
    /// 324.
    /// </summary>
    public static float top_view_put_size
    {
        get { return topviewPutSize; }
        set { topviewPutSize = Mathf.Min(Mathf.Max(1.0f, value), 324.0f); }
    }
    public static float map_view_size// 맵 상태에서 보여줄 실제 거리는 width와 height가 다름 필히 주의 할 것
    {
        get { return mapViewSize; }
        // The lower bound depends on the game state: 1 during PUTT_STEP_1 and 5 otherwise. For
        // example, assigning 3 keeps 3 while putting and stores 5 at any other time. The upper
        // bound is 324 in both cases.
        set { 
            mapViewSize = Mathf.Min(Mathf.Max(GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1 ? 1.0f : 5.0f, value), 324.0f); 
        }
    }

    /// <summary>
    /// With no argument, moves to the next entry of CAMERA_STATE_TYPE and wraps around, so Wide
    /// (index 2) goes back to Normal. If the current state is not in the array, currentIndex stays
    /// 0 and the result is Side. A typeIndex outside 0..2 returns Intro and leaves the state
    /// unchanged.
    /// </summary>
    public static eCameraState ChangeReadyToShotCamera(int typeIndex = -1)
    {
        int currentIndex = 0;
        int nextIndex = 0;
        eCameraState nextState = eCameraState.Intro;
        for (int i = 0; i < CAMERA_STATE_TYPE.Length; i++)
        {
            if (GetCurrentState() == CAMERA_STATE_TYPE[i])
            {
                currentIndex = i;
                break;
            }
        }

        if (typeIndex == -1)
        {
            if (currentIndex == CAMERA_STATE_TYPE.Length - 1)
                nextIndex = 0;
            else
                nextIndex = currentIndex + 1;
        }
        else
        {
            if (typeIndex > CAMERA_STATE_TYPE.Length - 1 || typeIndex < 0)
                return nextState;

            nextState = CAMERA_STATE_TYPE[typeIndex];
            SetState_Static(nextState);
            return nextState;
        }

        nextState = CAMERA_STATE_TYPE[nextIndex];
        SetState_Static(nextState);
        return nextState;
    }

    /// <summary>
    /// Camera offset from the shot start before rotation about the Y axis by the shot angle. Most
    /// ReadyToShot, Swing and NiceShot placements build on it.
    /// </summary>
    public static readonly Vector3 CAM_OFFSET_DEFAULT = new Vector3(0.0f, 1.148497f, 3.22322f);
    public static readonly float CAM_FOV_NORMAL = 50.0f;
    public static readonly float CAM_FOV_ZOOM = 20.0f;
    /// <summary>
    /// Drag distance covered by each of the two phases in CalcPuttingCameraPosition. A total drag
    /// of 640 reaches the end of the second phase.
    /// </summary>
    public static readonly float CAM_PUTT_SENSITIVE = 320.0f;

    // 세컨샷, 드랍존 지정 등의 카메라 턴활성화를 체크하기 위한 변수
    static readonly eCameraState[] CAMERA_STATE_TYPE = new eCameraState[] { eCameraState.ReadyToShot_Normal, eCameraState.ReadyToShot_Side, eCameraState.ReadyToShot_Wide };

    /// <summary>
    /// Radians added to current_angle in ReadyToShot_Normal and Character_Result_View; 0.25 rad is
    /// about 14.3 degrees. Position and yaw use the same sum, so the camera still faces back along
    /// its offset.
    /// </summary>
    static float camAngleOffset = 0.25f;    // 카메라 기본 각도 회전을 위해선 이 값을 갖고 회전해야함
    /// <summary>
    /// Yaw of 180 degrees. Subtracting the shot angle, converted to degrees, turns the camera to
    /// match the rotated offset.
    /// </summary>
    static readonly Vector3 CAM_ROTATION_DEFAULT = new Vector3(0, 180, 0);

    /// <summary>
    /// Offset/rotation pairs for NiceShot_2 (set 1), NiceShot_3 (set 2), and both NiceShot_4 and
    /// NiceShot_5 (set 3). Each offset is rotated by the shot angle, and its yaw is reduced by the
    /// same angle.
    /// </summary>
    static readonly Vector3 CAM_OFFSET_NICESHOT_1 = new Vector3(-1.72f, 1.060f, 1.15f);
    static readonly Vector3 CAM_ROTATION_NICESHOT_1 = new Vector3(8.8671f, 126.3600f, -7.000f);
    static readonly Vector3 CAM_OFFSET_NICESHOT_2 = new Vector3(0.4554f, 1.122f, -2.8200f);
    static readonly Vector3 CAM_ROTATION_NICESHOT_2 = new Vector3(10.000f, 354.000f, 0.0f);
    static readonly Vector3 CAM_OFFSET_NICESHOT_3 = new Vector3(1.55f, 0.422f, 1.552f);
    static readonly Vector3 CAM_ROTATION_NICESHOT_3 = new Vector3(339f, 210.0f, 1.504f);
    
    static List<Vector3> PVP_SHOT_CAM_OFFSET = new List<Vector3>();
    static List<Vector3> PVP_LANDING_CAM_OFFSET = new List<Vector3>();
    static List<Vector3> PVP_PUTT_CAM_OFFSET = new List<Vector3>();

    void Initialize_CamOffset_PVP()
    {
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));

        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_LANDING_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));

        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f, 1f, 5f));
    }

    /// <summary>
    /// instance is assigned before Initialize, so the static helpers already resolve to this object
    /// during start-up.
    /// </summary>
    void Start()
    {
        instance = this;
        Initialize(eCameraState.None, true);
    }

    /// <summary>
    /// Clearing the static reference makes every later static call fail with a
    /// NullReferenceException instead of touching a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// One-time setup for each state. Most cases set FOV and near clip plane, place the camera from
    /// shot_start_pos and current_angle, and store in m_vectorList whatever the matching
    /// OnUpdate_GameMode case will interpolate. States with no case here keep the previous pose.
    /// </summary>
    protected override void OnEnter(eCameraState state)
    {
        switch (state)
        {
            case eCameraState.Intro:

                // The camera backs away from the guide cone along GetGuideConeCamDir by 50 + 300 /
                // (cone height + 10), then rises 5 units. For example, a cone at height 20 gives
                // 60 units back. When the cone is within 1 unit of the hole, the position is left
                // unchanged and only the look direction is set.
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Flying_ItemManager.SetTransparentAllCoin(false);
                if (NSUtils.GetDistance(GameManager_AI.GetGuideConePos(), Ground.HOLECUP_POSITION) > 1.0f)
                {
                    Vector3 camDir = GameManager_AI.GetGuideConeCamDir();
                    transform.position = GameManager_AI.GetGuideConePos() - camDir * (50.0f + 300.0f / (GameManager_AI.GetGuideConePos().y + 10.0f)) + new Vector3(0.0f, 5.0f, 0.0f);
                }

                transform.LookAt(GameManager_AI.GetGuideConePos());
                break;
            case eCameraState.Intro_PVP:

                GameManager_AI.is_pvp_intro_end = false;// 캐릭터 3D 컷씬 종료를 알리기 위한 flag

                // Used only to divide PLAY_TIME. It must not be zero when this state is entered,
                // or seq_play_time becomes infinite.
                player_count = CommonDataCenter.m_AIUserInfoList.Count;      // PVP 사용자수
                
                // Recreated on each entry, so slots marked by an earlier intro do not carry over.
                is_player_exist = new bool[4] { false, false, false, false };
                for (int index = 0; index < CommonDataCenter.m_AIUserInfoList.Count; ++index) {
                    is_player_exist[CommonDataCenter.m_AIUserInfoList[index].slotNum] = true;
                }

                seq_count = 0;
                // Example: 3 players give each slot 4 / 3 ≈ 1.33 s.
                seq_play_time = PLAY_TIME / player_count;
                cur_play_time = 0;

                InGameUserMeta.rand = 0;

                black_panel = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();

                // Starts the intro on the lowest occupied slot. If no slot is marked, seq_count
                // stays at 0.
                for (int i = 0; i < 4; i++)
                {
                    if (is_player_exist[i])
                    {
                        seq_count = i;
                        break;
                    }
                }

                if (seq_count >= 0)
                {
                    // Readies the first player at the shot start and starts their intro.
                    // PlayPVPIntro must return at least three vectors: a camera offset, a
                    // look-target offset, and a vector whose x is the FOV, read in that order by
                    // the update case.
                    InGameUserMeta_AI temp = GameManager_AI.GetUserData(seq_count);

                    temp.SetReady(GameManager_AI.shot_start_pos, temp.mainChar.body_index);
                    List<Vector3> list = temp.PlayPVPIntro();

                    GameManager_AI.GetInGameUI().OnMsg_PlayPVPIntro_UserInfo(seq_count, true);

                    m_vectorList.Clear();
                    m_vectorList.Add(list[0]);
                    m_vectorList.Add(list[1]);
                    m_vectorList.Add(list[2]);
                    SoundManager.PlayEffectSound(eEffectSound.PVP_INTRO);
                }
                break;
            // Both the offset and the yaw include camAngleOffset. Resetting CameraDrag_AI.delta
            // starts the drag-to-raise height from zero each time this view is entered.
            case eCameraState.ReadyToShot_Normal:
                ChangeFOV(CAM_FOV_NORMAL, true);
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset2 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle + camAngleOffset);
                transform.position = GameManager_AI.shot_start_pos + offset2;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * ((GameManager_AI.current_angle + camAngleOffset) * Mathf.Rad2Deg);
                CameraDrag_AI.delta = Vector2.zero;
                GameManager_AI.GetInGameUI().SetCurrentAngleInfo(state);
                break;
            case eCameraState.ReadyToShot_Side:
                // sideDir is horizontal and perpendicular to the shot direction. The camera sits
                // 60 units out to that side and 20 units up, seeing the flight path from the side.
                Vector3 sideDir = -Vector3.Cross(GameManager_AI.shot_direction, Vector3.up);
                Move(GameManager_AI.shot_start_pos + CAM_OFFSET_DEFAULT + sideDir * 60 + Vector3.up * 20, true);

                // The look target sits a fraction t = clamp(3.5 / sqrt(d), 0.2, 1) of the way from
                // ball to landing area, where d is their horizontal distance. Examples: d = 100
                // gives 0.35, d = 400 gives 0.175 clamped to 0.2, and any d up to 12.25 looks at
                // the landing area itself.
                LookAt(Vector3.Lerp(GameManager_AI.shot_start_pos,
                    GameManager_AI.shotPredictor.landingArea.transform.position,
                    Mathf.Max(0.2f, Mathf.Min(1.0f, 3.5f / Mathf.Sqrt(NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, GameManager_AI.shotPredictor.landingArea.transform.position))))), true);

                // FOV is max(50, d / 8 + 22.5). For example, d = 300 gives 60, and d = 200 gives
                // 47.5, which is raised to 50.
                ChangeFOV(Mathf.Max(CAM_FOV_NORMAL, NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, GameManager_AI.shotPredictor.landingArea.transform.position) / 8 + 22.5f), true);
                CameraDrag_AI.delta = Vector2.zero;
                GameManager_AI.GetInGameUI().SetCurrentAngleInfo(state);
                break;
            // Sits 15 units above the ball, pitched 67 degrees down and turned with the shot
            // angle. Unlike Normal, no camAngleOffset is added.
            case eCameraState.ReadyToShot_Top:
                ChangeFOV(CAM_FOV_NORMAL, true);
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Move(GameManager_AI.shot_start_pos + 15.0f * Vector3.up, true);
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg) + Vector3.right * 67.0f;
                CameraDrag_AI.delta = Vector2.zero;
                GameManager_AI.GetInGameUI().SetCurrentAngleInfo(state);
                break;
            // Adding (0, 1.5, 3) to the default offset gives (0, 2.65, 6.22) before rotation: a
            // higher, farther view than Normal.
            case eCameraState.ReadyToShot_Wide:
                ChangeFOV(CAM_FOV_NORMAL, true);
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_default = CAM_OFFSET_DEFAULT + new Vector3(0.0f, 1.5f, 3.0f);
                Vector3 relativeOffset = NSUtils.RotateVectorYAxis(offset_default, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + relativeOffset;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                CameraDrag_AI.delta = Vector2.zero;
                GameManager_AI.GetInGameUI().SetCurrentAngleInfo(state);
                break;
            // SetCameraFOV goes through the static instance with its default instant flag, so this
            // matches ChangeFOV(..., true).
            case eCameraState.ReadyToShot_2:
                SetCameraFOV(CAM_FOV_NORMAL);
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset3 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset3;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                break;
            // SetLandingAreaCamera is called with instant left false, so position, look and FOV
            // all ease over LERPING_TIME. The UI changes made here are undone in OnExit for this
            // state.
            case eCameraState.ReadyToShot_Landing:
                SetLandingAreaCamera(true);
                GameManager_AI.GetInGameUI().OnMsg_OnEnterLandingArea();
                GameManager_AI.GetInGameUI().SetActiveChangeCamButton(false);
                GameManager_AI.GetInGameUI().ViewSlider.value = 0.0f;
                GameManager_AI.GetInGameUI().ViewSlider.gameObject.SetActive(true);
                GameManager_AI.GetInGameUI().ShotGauge.gameObject.SetActive(false);
                GameManager_AI.GetInGameUI().PuttGauge.gameObject.SetActive(false);
                GameManager_AI.instance.pvpUserEffectManager.Show();
                SoundManager.PlayEffectSound(eEffectSound.SHOW_RANDING_AREA);
                break;
            // Stores start angles, angles 10 degrees further down, and a position 0.5 lower. The
            // Swing update reads only the third entry, the lowered position, as its easing target.
            case eCameraState.Swing:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                
                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);
                Vector3 swingEuler = transform.eulerAngles;
                m_vectorList.Add(new Vector3(swingEuler.x - 10.0f, swingEuler.y, swingEuler.z));
                
                Vector3 swingLocalPos = transform.localPosition;
                m_vectorList.Add(new Vector3(swingLocalPos.x, swingLocalPos.y - 0.5f, swingLocalPos.z));
                break;
            // NiceShot_1 to NiceShot_3 share one layout: start position, a point 0.2 ahead along
            // the camera's forward axis, and the euler angles. The Translate moves the camera, but
            // the update puts it back at the first entry until its delay passes.
            case eCameraState.NiceShot_1:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 vector3_up = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + vector3_up;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                
                m_vectorList.Clear();
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0.0f, 0.2f, Space.Self);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            case eCameraState.NiceShot_2:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_niceShot_1 = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_1, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset_niceShot_1;
                transform.eulerAngles = CAM_ROTATION_NICESHOT_1 - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                
                m_vectorList.Clear();
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0.0f, 0.2f, Space.Self);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            case eCameraState.NiceShot_3:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_niceShot_2 = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_2, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset_niceShot_2;
                transform.eulerAngles = CAM_ROTATION_NICESHOT_2 - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                
                m_vectorList.Clear();
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0.0f, 0.2f, Space.Self);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            // Clears the list and sets a fixed pose. The update does nothing in this state, so the
            // pose holds until Transit_StartShot moves on to NiceShot_5.
            case eCameraState.NiceShot_4:
                GetComponent<Camera>().fieldOfView = 70;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_niceShot_3 = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_3, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset_niceShot_3;
                transform.eulerAngles = CAM_ROTATION_NICESHOT_3 - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);

                m_vectorList.Clear();
                break;
            // Same pose as NiceShot_4, but the eased move target is 0.5 ahead, and m_flyCam is
            // reset so the update picks the follow-up camera itself.
            case eCameraState.NiceShot_5:
                GetComponent<Camera>().fieldOfView = 70;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_niceShot_4 = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_3, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset_niceShot_4;
                transform.eulerAngles = CAM_ROTATION_NICESHOT_3 - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);

                m_vectorList.Clear();
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0.0f, 0.5f, Space.Self);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                m_flyCam = eCameraState.None;
                break;
            // The two identical position entries make any ease between them a no-op. The
            // NiceShot_Stop update orbits the ball and does not read the list.
            case eCameraState.NiceShot_Stop:

                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 offset_default2 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset_default2;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                
                m_vectorList.Clear();
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            case eCameraState.NiceShot_New:

                // Outside the three-clip cycle (for example MAX on first use), one of the three
                // clips is picked at random. Otherwise they cycle 1 → 2 → 3 → 1, which relies on
                // the three enum values being consecutive.
                if (prev_niceshot_anim != eCameraAnimation.NICESHOT_1 && prev_niceshot_anim != eCameraAnimation.NICESHOT_2 && prev_niceshot_anim != eCameraAnimation.NICESHOT_3)
                {
                    int rand = Random.Range(0, 3);
                    if (rand == 0)
                        prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                    else if (rand == 1)
                        prev_niceshot_anim = eCameraAnimation.NICESHOT_2;
                    else if (rand == 2)
                        prev_niceshot_anim = eCameraAnimation.NICESHOT_3;
                }
                else if (prev_niceshot_anim >= eCameraAnimation.NICESHOT_3)
                    prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                else
                    prev_niceshot_anim = prev_niceshot_anim + 1;

                PlayCameraAnimation(prev_niceshot_anim);
                break;
            case eCameraState.PerfectShot:

                // Cycles backward: 3 → 2 → 1, and anything else, including the initial MAX, goes
                // to 3.
                switch (prev_perfect_shot_anim)
                {
                    case eCameraAnimation.NICESHOT_3:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_2;
                        break;
                    case eCameraAnimation.NICESHOT_2:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_1;
                        break;
                    default:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_3;
                        break;
                }

                PlayCameraAnimation(prev_perfect_shot_anim);
                break;
            // StartShot_1 and StartShot_2 keep the pose inherited from the previous state and
            // record its euler angles as the pitch reference the update compares against.
            case eCameraState.StartShot_1:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                m_vectorList.Clear();

                m_vectorList.Add(transform.eulerAngles);
                m_flyCam = eCameraState.None;
                break;
            case eCameraState.StartShot_2:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                m_vectorList.Clear();

                m_vectorList.Add(transform.eulerAngles);
                m_flyCam = eCameraState.None;
                break;
            // Records angles and current position, then finds a point 2 units back along the
            // camera's own forward axis and 0.5 units lower in world space. The camera is put back
            // at the recorded position, so the update can ease from the first position to the
            // second.
            case eCameraState.StartShot_3:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                m_vectorList.Clear();

                m_vectorList.Add(transform.eulerAngles);
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0, -2, Space.Self);
                transform.Translate(0, -0.5f, 0.0f, Space.World);
                m_vectorList.Add(transform.position);
                transform.position = m_vectorList[1];
                m_flyCam = eCameraState.None;
                break;
            // The update chooses Shot_Fly_5 on the first frame with positive elapsed time and
            // switches on the following frame.
            case eCameraState.StartShot_4:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);
                m_vectorList.Add(transform.position);
                m_flyCam = eCameraState.None;
                break;
            // The offset is the flight direction plus 0.3 of a unit vector perpendicular to both
            // that direction and the direction raised by one unit, giving a slight sideways step.
            // The launch velocity is kept so the update can compare current vertical speed against
            // it.
            case eCameraState.Shot_Fly_NiceShot_1:
                GetComponent<Camera>().fieldOfView = 60;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_vel0 = Ball_AI.GetBallVel();
                Vector3 moving_dir0 = ball_vel0.normalized;
                Vector3 normal_vec0 = ball_vel0.normalized;
                normal_vec0.y++;
                m_vectorList.Add(moving_dir0 + Vector3.Cross(moving_dir0, normal_vec0).normalized * 0.3f);
                m_vectorList.Add(ball_vel0);

                break;
            case eCameraState.Shot_Fly_NiceShot_2:
                
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                // Places a fixed camera ahead of the ball: horizontal velocity × 2 × 1.3, i.e.
                // where the ball will be about 2.6 s later horizontally.
                Vector3 ball_pos1 = Ball_AI.GetBallPos();
                float ball_amp1 = 2.0f;
                Vector3 position1 = Ball_AI.GetBallVel();
                position1.y = 0.0f;
                Vector3 cam_pos1 = ball_pos1 + position1 * ball_amp1 * 1.3f;
                // Height is the ball's height minus 0.5 × 9.8 × 2² × 1.6 = 31.36. For example, a
                // ball at 40 gives 8.64 before the ground checks below.
                float cam_height1 = ball_pos1.y - 0.5f * 9.8f * ball_amp1 * ball_amp1 * 1.6f;
                string close_str1;
                Vector3 ground_pos1 = Ground.IntersectPoint(cam_pos1.x, cam_pos1.z, out close_str1);

                // Over out-of-bounds ground the camera is kept no lower than the hole cup. Over
                // other ground, a camera below the surface is lifted to 10 units above it.
                if (close_str1 == "OB" && cam_height1 < Ground.HOLECUP_POSITION.y)
                    cam_height1 = Ground.HOLECUP_POSITION.y;
                else if (close_str1 != "OB" && cam_height1 < ground_pos1.y)
                    cam_height1 = ground_pos1.y + 10.0f;

                cam_pos1.y = cam_height1;
                 
                m_vectorList.Add(cam_pos1);
                m_vectorList.Add(ball_pos1);
                break;
            // Sets up an orbit around the ball for the update. The first entry is a horizontal
            // vector of length 6, perpendicular to the ball's horizontal heading. The second
            // entry's x is a random start angle in radians.
            case eCameraState.Shot_Fly_1:
                GetComponent<Camera>().fieldOfView = 60;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_vel = Ball_AI.GetBallVel();
                // Atan folds every heading into (-π/2, π/2), so opposite headings give the same
                // perpendicular. The random start angle means the orbit's starting side varies
                // anyway.
                float theta = Mathf.Atan(ball_vel.z/ball_vel.x) + Mathf.PI/2.0f;
                Vector3 n = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta));
                n = n.normalized*6;
                m_vectorList.Add(n);
                Vector3 m = new Vector3(Random.Range(0,6.283185f),0,0);
                m_vectorList.Add(m);
                break;
            case eCameraState.Shot_Fly_2:
                GetComponent<Camera>().fieldOfView = 60;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_vel2 = Ball_AI.GetBallVel();
                Vector3 moving_dir = ball_vel2.normalized;
                Vector3 normal_vec = moving_dir.normalized;
                normal_vec.y++;
                m_vectorList.Add(moving_dir + Vector3.Cross(moving_dir, normal_vec).normalized * 0.3f);
                m_vectorList.Add(ball_vel2);
                break;
            // Time to apex is vy / 9.8; for example, vy = 29.4 gives 3 s. The camera goes where
            // the ball will be horizontally at its apex, 10 units below the ball's current height.
            case eCameraState.Shot_Fly_3:
                GetComponent<Camera>().fieldOfView = 60;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_vel3 = Ball_AI.GetBallVel();
                Vector3 ball_pos = Ball_AI.GetBallPos();
                float time_height3 = ball_vel3.y / 9.8f;
                Vector3 position = ball_vel3;
                position.y = 0.0f;
                Vector3 cam_mid = ball_pos + position * time_height3;
                cam_mid.y -= 10.0f;

                // Keeps the camera at least 1 unit above the ground under that point.
                Vector3 ground_vector = Ground.IntersectPoint(cam_mid.x, cam_mid.z);
                if (ground_vector.y + 1.0f > cam_mid.y)
                    cam_mid.y = ground_vector.y + 1.0f;

                // Then shifts the camera 10 units sideways, perpendicular to the horizontal
                // velocity, so the apex is seen from the side.
                cam_mid = cam_mid + Vector3.Cross(Vector3.up, position).normalized * 10;


                m_vectorList.Add(cam_mid);
                break;
            // A 3-degree FOV gives a strong telephoto view from the predicted apex back toward the
            // launch point stored as the second entry.
            case eCameraState.Shot_Fly_4:
                GetComponent<Camera>().fieldOfView = 3;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_vel4 = Ball_AI.GetBallVel();
                Vector3 ball_pos4 = Ball_AI.GetBallPos();
                float time_height4 = ball_vel4.y / 9.8f;
                Vector3 position4 = ball_vel4;
                position4.y = 0.0f;
                Vector3 cam_pos4 = ball_pos4 + position4 * time_height4;
                // Height at apex is y0 + vy·t − 4.9t², which equals y0 + vy² / 19.6. For example,
                // vy = 19.6 gives t = 2 s and a rise of 19.6.
                cam_pos4.y = ball_pos4.y + ball_vel4.y * time_height4 - 0.5f * 9.8f * (time_height4 * time_height4);

                m_vectorList.Add(cam_pos4);
                m_vectorList.Add(ball_pos4);
                break;
            // Stores position, angles, ball position and ball velocity. The update reads only the
            // launch vertical speed in the fourth entry.
            case eCameraState.Shot_Fly_5:

                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                m_vectorList.Add(Ball_AI.GetBallPos());
                m_vectorList.Add(Ball_AI.GetBallVel());
                m_windline.gameObject.SetActive(true);
                break;
            // The start position is kept so the update can ease from it toward a point above and
            // beside the rolling ball.
            case eCameraState.Shot_Bounce_Rolling:
                GetComponent<Camera>().fieldOfView = 60;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                m_vectorList.Clear();

                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            case eCameraState.Shot_Bounce_Rolling_NiceShot:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.eulerAngles);
                break;
            // Sets up a 1.5 s orbit that swings the camera behind the ball on the line from the
            // hole and closes to about 3.5 units. The camera position is flattened to the ball's
            // height so the angle is measured in the horizontal plane.
            case eCameraState.Shot_Rotate_To_HoleCup:
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 ball_pos7 = Ball_AI.GetBallPos();
                m_vectorList.Add(ball_pos7);
                Vector3 cur_camera_pos7 = new Vector3(transform.position.x, ball_pos7.y, transform.position.z);

                // Points from the hole toward the ball. The camera should end up on this side,
                // looking past the ball toward the hole.
                Vector3 move_direction7 = (ball_pos7 - Ground.HOLECUP_POSITION).normalized;
                Vector3 diff_normalized7 = (cur_camera_pos7 - ball_pos7).normalized;
                float rotate_degree7 = Vector3.Angle(move_direction7, diff_normalized7);

                // NSUtils.AngleDir supplies the sign, so the unsigned angle from Vector3.Angle
                // turns into a signed orbit direction about world up.
                rotate_degree7 = NSUtils.AngleDir(move_direction7, -(cur_camera_pos7 - ball_pos7), new Vector3(0, 1, 0)) * rotate_degree7;
                float dist_to_rot_cen7 = (ball_pos7 - cur_camera_pos7).magnitude - 3.5f;

                // Both values are divided by the 1.5 s the update orbits for, turning them into
                // per-second rates. For example, 90 degrees and 9.5 units apart give 60 degrees/s
                // and 4 units/s.
                m_vectorList.Add(new Vector3(rotate_degree7 / 1.5f, dist_to_rot_cen7/1.5f/*공전속력*/, 0));

                Vector3 target_pos7 = new Vector3(Ground.HOLECUP_POSITION.x, ball_pos7.y, Ground.HOLECUP_POSITION.z);
                m_vectorList.Add(target_pos7);
                break;
            // Uses a narrow 10-degree FOV. The end point is 1 unit from the ball on the side away
            // from the hole and 2.1 units above the ground there, looking at a point 0.04 above
            // the ball.
            case eCameraState.Shot_ZoomIn:

                GetComponent<Camera>().fieldOfView = 10;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                Vector3 ball_pos5 = Ball_AI.GetBallPos();

                m_vectorList.Clear();

                m_vectorList.Add(transform.position);
                // The hole is flattened to the ball's height so the back-off direction stays
                // horizontal.
                Vector3 target_pos_xz5 = new Vector3(Ground.HOLECUP_POSITION.x, ball_pos5.y, Ground.HOLECUP_POSITION.z);
                Vector3 moving_dir5 = (ball_pos5 - target_pos_xz5).normalized;
                float cam_dist_from_ball5 = 1.0f;
                Vector3 cam_pos5 = ball_pos5 + moving_dir5 * cam_dist_from_ball5;
                Vector3 ground_vector5 = Ground.IntersectPoint(cam_pos5.x, cam_pos5.z);
                cam_pos5.y = ground_vector5.y + 2.1f;
                Vector3 look_at_pos5 = ball_pos5 + new Vector3(0.0f, 0.04f, 0.0f);
                m_vectorList.Add(cam_pos5);
                m_vectorList.Add(look_at_pos5);
                break;
            // Switches to orthographic. Half of max(0.95 × max shot distance, distance to hole)
            // becomes the view size. For example, 250 and 180 give 237.5, then 118.75, which the
            // setter keeps within its bounds.
            case eCameraState.MapView:
                GetComponent<Camera>().orthographic = true;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                float dist = 0.0f;
                dist = Mathf.Max((GameManager_AI.shot_max_distance * 0.95f), NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, Ground.HOLECUP_POSITION));
                map_view_size = dist / 2.0f;
                GetComponent<Camera>().orthographicSize = map_view_size;

                break;
            // Looks toward the hole when the ball is on the green, otherwise toward the putting
            // grid's end position. The drag amount picks the point along
            // CalcPuttingCameraPosition's path.
            case eCameraState.TopViewPutt:
                Vector3 destPostion = Vector3.zero;
                if (GameManager_AI.is_in_green)
                    destPostion = Ground.HOLECUP_POSITION;
                else
                    destPostion = GameManager_AI.instance.PuttingGrid.EndGridPosition;

                // Called once for the camera position and once for the look target, with the same
                // drag value, so the two stay paired.
                Vector3 cameraPos1 = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion, false);
                Vector3 cameraLookAt1 = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion, true);
                transform.position = cameraPos1;
                // The up hint (sin a, 0, −cos a) fixes the camera's roll relative to the shot
                // angle, so the top-down view does not spin freely.
                transform.LookAt(cameraLookAt1, new Vector3(Mathf.Sin(GameManager_AI.current_angle), 0.0f, -Mathf.Cos(GameManager_AI.current_angle)));
                GameManager_AI.instance.PuttingGrid.PuttingGridSizeSetting();
                break;
            // Leaves orthographic mode and resets the drag. The first OnUpdate_GameMode frame then
            // positions the camera through CalcPuttingCameraPosition, like TopViewPutt, so the
            // placement below is what shows until then.
            case eCameraState.ReadyToPut:
                GetComponent<Camera>().orthographic = false;

                m_vectorList.Clear();
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                CameraDrag_AI.delta.y = 0.0f;

                Vector3 ball_pos6 = GameManager_AI.shot_start_pos;
                Vector3 target_pos6 = Ground.HOLECUP_POSITION;

                Vector3 dist_vector6 = ball_pos6 - target_pos6;

                // Puts the camera 3.862 units behind the ball, on the line from the hole through
                // the ball.
                Vector3 cur_cam_pos6 = dist_vector6.normalized * 3.862f + ball_pos6;
                transform.position = cur_cam_pos6;

                // The direction vector points from the hole toward the ball. Under 5 units, the
                // look target moves past the hole by 2 × (5 − d); d = 3 looks 4 units beyond it.
                // From 5 up, it moves back toward the ball by 2 × (d − 5); d = 10 looks at the
                // midpoint.
                if (dist_vector6.magnitude < 5)
                    transform.LookAt(target_pos6 - 2 * dist_vector6.normalized * (5 - dist_vector6.magnitude), new Vector3(0.0f, 1.0f, 0.0f));
                else if (dist_vector6.magnitude >= 5)
                    transform.LookAt(target_pos6 + 2 * dist_vector6.normalized * (dist_vector6.magnitude - 5), new Vector3(0.0f, 1.0f, 0.0f));

                // Yaw is dropped from the stored angles. The pitch and roll entry, the camera
                // offset and the ball-to-hole vector follow.
                Vector3 start_camera_angle = transform.eulerAngles;
                start_camera_angle.y = 0;

                m_vectorList.Add(start_camera_angle);
                m_vectorList.Add(dist_vector6.normalized * 3.862f);
                m_vectorList.Add(dist_vector6);

                GameManager_AI.instance.PuttingGrid.PuttingGridSizeSetting();
                break;
            // Resets the drag so the putting camera starts from its lowest point. No update case
            // exists for this state, so the pose holds until the next transition.
            case eCameraState.Before_Put_Rolling:

                CameraDrag_AI.delta.y = 0.0f;
                Vector3 destPostion1 = Vector3.zero;
                if (GameManager_AI.is_in_green) {
                    destPostion1 = Ground.HOLECUP_POSITION;
                }
                else {
                    destPostion1 = GameManager_AI.instance.PuttingGrid.EndGridPosition;
                }
                Vector3 cameraPos = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion1, false);
                Vector3 cameraLookAt = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion1, true);
                transform.position = cameraPos;
                transform.LookAt(cameraLookAt, new Vector3(Mathf.Sin(GameManager_AI.current_angle), 0.0f, -Mathf.Cos(GameManager_AI.current_angle)));
                break;
            // Keeps the current camera-to-ball offset, so the update can follow the ball at a
            // fixed offset, and the current forward direction as the first look target.
            case eCameraState.Put_Rolling_1_0:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                m_vectorList.Add(transform.position - Ball_AI.GetBallPos());
                m_vectorList.Add(transform.TransformDirection(new Vector3(0,0,1)));


                break;

            // Same layout as Put_Rolling_1_0: camera-to-ball offset, then forward direction. The
            // update shrinks the offset over time.
            case eCameraState.Put_Rolling_2_0:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                Vector3 to_ct = transform.position - Ball_AI.GetBallPos();
                Vector3 to_fw = transform.forward;
                m_vectorList.Add(to_ct);
                m_vectorList.Add(to_fw);
                break;
            // Puts the camera 3 units ahead along the shot direction and 2 up. The update then
            // only turns it to watch the ball come in.
            case eCameraState.Put_Rolling_2_1:
                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();

                transform.position = Ball_AI.GetBallPos() + GameManager_AI.shot_direction * 3.0f + Vector3.up * 2.0f;
                break;
            // Puts the camera 2.5 units past the hole on the line from the shot start and 1 unit
            // up, looking back at the ball. It is then nudged 0.5 units sideways with Translate in
            // the camera's own space.
            case eCameraState.Put_Rolling_3:
                GetComponent<Camera>().fieldOfView = 60;
                m_vectorList.Clear();
                Vector3 th = GameManager_AI.shot_start_pos;
                Vector3 bh = Ground.HOLECUP_POSITION;
                Vector3 vhb = bh - th;
                Vector3 camerapos = bh + (vhb).normalized * (2.5f);
                camerapos.y++;
                transform.position = camerapos;
                transform.LookAt(Ball_AI.GetBallPos());
                Vector3 dir = Vector3.Cross(vhb, new Vector3(0, 1, 0));
                transform.Translate(dir.normalized * 0.5f);
                m_vectorList.Add(camerapos);
                m_vectorList.Add(dir);
                break;
            // Stores the current position and a point 6 units farther from the hole along the same
            // line. The update pulls back between them while looking at a point 0.2 above the cup.
            case eCameraState.Hole_In:

                GetComponent<Camera>().nearClipPlane = 0.5f;
                m_vectorList.Clear();
                Vector3 hole_pos = Ground.HOLECUP_POSITION + new Vector3(0.0f, 0.2f, 0.0f);
                Vector3 myPos = transform.position;
                Vector3 dist_from_hole = (myPos - hole_pos);
                transform.LookAt(hole_pos);
                m_vectorList.Add(transform.position);
                m_vectorList.Add(transform.position + dist_from_hole.normalized * 6.0f);
                break;
            // Frames the main character after the hole. The offset is rotated by the character's
            // yaw, converted to radians and negated to match RotateVectorYAxis.
            case eCameraState.Hole_Result:
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;
                GetComponent<Camera>().nearClipPlane = 0.5f;

                Vector3 offset5 = new Vector3(1.0f, 1.05f, 2.705f);
                // The rotated offset keeps the camera in the same place relative to the character,
                // whichever way the character faces.
                Vector3 camera_move_offset = NSUtils.RotateVectorYAxis(offset5, -GameManager_AI.mainChar.GetCurrentCharacterRotation().y * Mathf.Deg2Rad);
                Vector3 mainCharacterPos = GameManager_AI.mainChar.GetCurrentCharacterPos() + camera_move_offset;

                transform.position = mainCharacterPos;
                transform.LookAt(GameManager_AI.mainChar.GetCurrentCharacterPos());
                Vector3 rotation = transform.localEulerAngles;
                // Pitch and roll are cleared after LookAt, leaving the camera level and turned
                // only toward the character before the 0.55 sideways step.
                rotation.x = rotation.z = 0;
                transform.localEulerAngles = rotation;
                transform.Translate(0.55f, 0, 0, Space.Self);

                break;
            case eCameraState.PVP_User_Shot_Scene:
                ChangeFOV(CAM_FOV_NORMAL, true);
                GetComponent<Camera>().nearClipPlane = 0.5f;
                
                Set_PVP_User_Shot_Scene_Position();
                
                break;
            // Places the camera near the end position of the current play notification, with a
            // random sideways offset of up to ±2 plus 1.5 up and 4 back. The final LookAt replaces
            // the rotation set just before it.
            case eCameraState.PVP_Shot_End:

                // Random.Range on floats returns values in [-2, 2], so each entry frames the shot
                // end slightly differently.
                Vector3 offset_pvp2 = CAM_OFFSET_DEFAULT + new Vector3(Random.Range(-2f, 2f), 1.5f, 4.0f);
                Vector3 relativeOffset_pvp2 = NSUtils.RotateVectorYAxis(offset_pvp2, GameManager_AI.current_angle);

                Vector3 position_pvp2 = new Vector3(GameManager_AI._cur_playing_notify.epos.x, GameManager_AI._cur_playing_notify.epos.y, GameManager_AI._cur_playing_notify.epos.z);
                transform.localPosition = position_pvp2 + relativeOffset_pvp2;
                transform.localEulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);
                // Only the LookAt result counts for rotation; the euler assignment above serves
                // only as a starting orientation.
                transform.LookAt(GameManager_AI.ball.transform.position);
                break;
            // Yaw starts from 207 rather than the default 180, with the same camAngleOffset as
            // ReadyToShot_Normal, and the view is based on hole_start_pos.
            case eCameraState.Character_Result_View:
                ChangeFOV(CAM_FOV_NORMAL, true);
                GetComponent<Camera>().nearClipPlane = 0.5f;

                Vector3 result_offset = CAM_OFFSET_DEFAULT;
                result_offset.z += 0.5f;
                Vector3 result_relativeOffset = NSUtils.RotateVectorYAxis(result_offset, GameManager_AI.current_angle + camAngleOffset);
                transform.localPosition = GameManager_AI.hole_start_pos + result_relativeOffset;
                transform.localEulerAngles = new Vector3(0, 207, 0) - Vector3.up * ((GameManager_AI.current_angle + camAngleOffset) * Mathf.Rad2Deg);

                // Turns the user's character toward the camera. The look point is kept at the
                // character's own height, so the character turns only horizontally.
                InGameUserMeta_AI resultUser = GameManager_AI.GetUserData(GameManager_AI.cur_pvp_user_slot);
                if (resultUser != null)
                {
                    Vector3 characterLookPos = transform.localPosition;
                    characterLookPos.y = resultUser.character.transform.localPosition.y;
                    resultUser.character.transform.LookAt(characterLookPos);
                }
                break;
            // Places the camera at a fixed offset from the hole cup, then hands control to the
            // PVP_AWARD clip, which parents the camera under the podium.
            case eCameraState.PVP_Podium:
                transform.localPosition = Ground.HOLECUP_POSITION + new Vector3(0, 2.08f, 4.98f);
                transform.localEulerAngles = new Vector3(-3, 180, 0);
                GetComponent<Camera>().fieldOfView = CAM_FOV_NORMAL;

                PlayCameraAnimation(eCameraAnimation.PVP_AWARD);
                break;
        }
    }

    /// <summary>
    /// Does nothing for a negative slot or a missing user. Otherwise it takes the camera off any
    /// parent so localPosition means world position, then places it 5 units behind, 2 to the side
    /// and 1 up relative to the character's facing.
    /// </summary>
    void Set_PVP_User_Shot_Scene_Position()
    {
        if (GameManager_AI.cur_pvp_user_slot >= 0)
        {
            InGameUserMeta_AI orderData = GameManager_AI.GetUserData(GameManager_AI.cur_pvp_user_slot);
            if (orderData != null)
            {
                Vector3 offset_side = new Vector3(-2, 1, 5);
                // The character's yaw is negated and converted to radians to match the convention
                // of RotateVectorYAxis.
                Vector3 offset_side_rotate = NSUtils.RotateVectorYAxis(offset_side, -orderData.character.transform.eulerAngles.y * Mathf.Deg2Rad);

                // Undoes any parent left by a camera animation. Otherwise the localPosition set
                // next would be relative to that parent.
                if (transform.parent != null)
                    transform.parent = null;
                transform.localPosition = orderData.character.transform.localPosition + offset_side_rotate;

                
                if (orderData.ball != null)
                    transform.LookAt(orderData.ball.transform.localPosition);
            }
        }
    }

    /// <param name="lookAtPos">true : look at pos false : cam pos</param>
    public static Vector3 CalcPuttingCameraPosition(float deltaY, Vector3 destPosition, bool lookAtPos)
    {
        // Returns a camera position (lookAtPos false) or a look target (true) along a two-phase
        // path driven by deltaY. Phase one, 0..320, rises from just behind the ball to high above
        // the midpoint. Phase two, 320..640, descends to 1 unit above the ground point.
        // Vector3.Lerp clamps, so values below 0 or above 640 stay at the ends.
        Vector3 camPos = Vector3.zero;

        // Starting offset of 2 units behind the ball along the shot angle and 1.3 up. This is
        // where the camera sits with zero drag.
        Vector3 camIntroOffset = new Vector3(-Mathf.Sin(GameManager_AI.current_angle), 0.0f, Mathf.Cos(GameManager_AI.current_angle)) * 2.0f;
        camIntroOffset.y = 1.3f;
        float MAX_DIST = 35.0f;

        Vector3 startPos = GameManager_AI.shot_start_pos;
        // 목적지 위치와 시작 위치 사이의 거리
        float distance = NSUtils.GetDistance2D(startPos, destPosition);
        // Caps the path at 35 units. Farther destinations still get a camera sweep that ends 35
        // units out along the shot angle.
        if (distance > MAX_DIST)
            distance = MAX_DIST;
        // 방향 벡터로 [거리] 값까지 할당 시
        // 지점 확인 -> 목표 지점의 높이로 설정
        Vector3 groundPos = NSUtils.CalcLandingPosFromDistance(startPos, distance, GameManager_AI.current_angle);
        // Height comes from the destination plus 0.8, not from the ground under the computed
        // point. For example, a hole at height 12 gives a ground point at 12.8.
        groundPos.y = destPosition.y + 0.8f;
        // 시작 지점과 목적지의 중앙으로 확인
        Vector3 mid_point = Vector3.Lerp(startPos, groundPos, 0.5f);
        // 카메라 위치와 룩앳의 위치를 확인
        Vector3 camPosition = mid_point + Vector3.up * Mathf.Max(5.0f, NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, groundPos) * 2.0f);
        // y 값이 특정 방향으로 움직이는 것 처리
        if (deltaY <= CAM_PUTT_SENSITIVE)
        {
            // Phase one: the look target moves from 2.5 units behind the ball to the midpoint,
            // while the camera rises toward a height of max(5, 2 × distance) above the midpoint.
            // For example, distance 20 and drag 160 put the camera halfway to 40 units above the
            // midpoint.
            if (lookAtPos)
                camPos = Vector3.Lerp(startPos - 2.5f * new Vector3(-Mathf.Sin(GameManager_AI.current_angle), 0.0f, Mathf.Cos(GameManager_AI.current_angle)).normalized, mid_point, CameraDrag_AI.delta.y / CAM_PUTT_SENSITIVE);
            else
                camPos = Vector3.Lerp(startPos + camIntroOffset, camPosition, deltaY / CAM_PUTT_SENSITIVE);
        }
        else
        {
            // Phase two: both the look target and the camera slide toward the ground point, the
            // camera ending 1 unit above it. For example, a drag of 480 is halfway through this
            // phase.
            if (lookAtPos)
                camPos = Vector3.Lerp(mid_point, groundPos, (deltaY - CAM_PUTT_SENSITIVE) / CAM_PUTT_SENSITIVE);
            else
                camPos = Vector3.Lerp(camPosition, groundPos + Vector3.up * 1.0f, (deltaY - CAM_PUTT_SENSITIVE) / CAM_PUTT_SENSITIVE);
        }

        return camPos;
    }


    /// <summary>
    /// Handles hotkeys first, then runs exactly one mode: debug, ball-placement cheat, top-view
    /// cheat, or normal game camera. The cheat keys only respond during SHOT_STEP_1 or PUTT_STEP_1.
    /// </summary>
    protected override void OnUpdate()
    {

        // F1 toggles debug mode at any time. While it is on, the game camera stops updating and
        // the free-fly controls take over.
        if (Input.GetKeyUp(KeyCode.F1))
        {
            bDebugMode = !bDebugMode;
        }


        // F4 flips both the local flag and Ball_AI's flag. The two stay in step only as long as
        // every toggle goes through here.
        if (Input.GetKeyUp(KeyCode.F4) && !bShotPosCheatMode_TopView)
        {
            if (GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode = !bShotPosCheatMode;

                Ball_AI.bShotPosCheatMode = !Ball_AI.bShotPosCheatMode;

                // Leaving cheat mode asks GameManager_AI to apply the new ball position. Entering
                // it turns the ball collider from a trigger into a solid collider.
                if (!bShotPosCheatMode)
                {
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_POSITION);
                }
                else
                {
                    Ball_AI.instance.collider.isTrigger = false;
                }

            }

        }
        // F7 runs the same toggle for the top-view variant and is refused while the normal cheat
        // mode is active.
        if (Input.GetKeyUp(KeyCode.F7) && !bShotPosCheatMode)
        {
            if (GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode_TopView = !bShotPosCheatMode_TopView;
                Ball_AI.bShotPosCheatMode = !Ball_AI.bShotPosCheatMode;

                if (!bShotPosCheatMode_TopView)
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_POSITION);
                else
                    Ball_AI.instance.collider.isTrigger = false;

            }
        }

        // RightShift toggles the same flag as F4, but on exit it sends ON_CHEAT_SET_BALL_SHOT
        // instead of ON_CHEAT_SET_BALL_POSITION.
        if (Input.GetKeyUp(KeyCode.RightShift) && !bShotPosCheatMode_TopView)
        {
            if (GameManager_AI.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode = !bShotPosCheatMode;

                Ball_AI.bShotPosCheatMode = !Ball_AI.bShotPosCheatMode;

                if (!bShotPosCheatMode)
                    GameManager_AI.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_SHOT);
                else
                    Ball_AI.instance.collider.isTrigger = false;
               
            }

        }

        // Priority order: debug, then the cheat modes, then game mode. While any of the first
        // three is on, state updates, follow-up transitions and the slow-mo FOV block are all
        // skipped.
        if (bDebugMode)
        {
            OnUpdate_DebugMode();
        }
        else if (bShotPosCheatMode)
        {
            OnUpdate_ShotPosCheatMode();
        }
        else if (bShotPosCheatMode_TopView)
        {
            OnUpdate_ShotPosCheatMode_TopView();
        }
        else
        {
            OnUpdate_GameMode();
        }


    }
    /// <summary>
    /// Free-fly camera: R/T scale flySpeed and Y/U scale sensitivity. Mouse look and movement on
    /// the Vertical and Horizontal axes work only while the left mouse button is held. E and Q move
    /// vertically at half speed at any time.
    /// </summary>
    protected void OnUpdate_DebugMode()
    {

        if (Input.GetKeyUp(KeyCode.R))
        {
            flySpeed *= accelerationRatio;
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            flySpeed /= accelerationRatio;
        }

        if (Input.GetKeyUp(KeyCode.Y))
        {
            sensitivity *= accelerationRatio;
        }

        if (Input.GetKeyUp(KeyCode.U))
        {
            sensitivity /= accelerationRatio;
        }

        // With MouseXAndY, yaw comes from the current transform and pitch from the clamped
        // rotationY. MouseX only yaws, and any other setting only pitches.
        if (Input.GetMouseButton(0))
        {
            if (axes == RotationAxes.MouseXAndY)
            {
                // Read the mouse input axis
                float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;
                rotationY += Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                // Pitch is negated because a positive euler x tilts the camera down in Unity,
                // while moving the mouse up should tilt it up.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime, 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }

            if (Input.GetAxis("Vertical") != 0)
            {
                transform.Translate(Vector3.forward * flySpeed * Time.deltaTime * Input.GetAxis("Vertical"));
            }
            if (Input.GetAxis("Horizontal") != 0)
            {
                transform.Translate(Vector3.right * flySpeed * Time.deltaTime * Input.GetAxis("Horizontal"));
            }
        }
        // E takes precedence over Q when both are held, because of the else branch.
        if (Input.GetKey(KeyCode.E))
        {
            transform.Translate(Vector3.up * flySpeed * Time.deltaTime * 0.5f);
        }
        else if (Input.GetKey(KeyCode.Q))
        {
            transform.Translate(Vector3.up * flySpeed * Time.deltaTime * 0.5f * -1);
        }
    }

    /// <summary>
    /// Moves the ball itself. Axis input shifts it along negated world axes scaled by flySpeed, the
    /// result is projected back onto the ground, and gravity is switched off so it stays there. The
    /// camera then sits 3 units along world +z and 2 up, looking 1 unit above the ball.
    /// </summary>
    protected void OnUpdate_ShotPosCheatMode()
    {
        if (Input.GetKeyUp(KeyCode.R))
        {
            flySpeed *= accelerationRatio;
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            flySpeed /= accelerationRatio;
        }

        Vector3 moving_vec = Vector3.zero;

        if (Input.GetAxis("Vertical") != 0)
        {
            moving_vec = -Vector3.forward * flySpeed * Time.deltaTime * Input.GetAxis("Vertical");
        }
        
        if (Input.GetAxis("Horizontal") != 0)
        {
            moving_vec = -Vector3.right * flySpeed * Time.deltaTime * Input.GetAxis("Horizontal");
        }

        // Ground.IntersectPoint replaces the height, so the ball always lands on the terrain
        // surface under its new x/z.
        Vector3 toBall = Ball_AI.GetBallPos();
        toBall = toBall + moving_vec;
        toBall = Ground.IntersectPoint(toBall.x, toBall.z);
        Ball_AI.SetBallPos(toBall);
        Ball_AI.instance.rigidbody.useGravity = false;
        // A fixed world offset that ignores the shot angle, so controls and view keep the same
        // orientation wherever the ball is.
        transform.position = toBall + 3.0f * Vector3.forward + 2.0f * Vector3.up;
        transform.LookAt(toBall + new Vector3(0, 1, 0));
    }

    /// <summary>
    /// Same ball placement as the normal cheat, but viewed straight down from 100 units above, with
    /// a mouse-wheel-controlled FOV for zoom.
    /// </summary>
    protected void OnUpdate_ShotPosCheatMode_TopView()
    {
        if (Input.GetKeyUp(KeyCode.R))
        {
            flySpeed *= accelerationRatio;
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            flySpeed /= accelerationRatio;
        }

        Vector3 moving_vec = Vector3.zero;

        if (Input.GetAxis("Vertical") != 0)
        {
            moving_vec = -Vector3.forward * flySpeed * Time.deltaTime * Input.GetAxis("Vertical");
        }

        if (Input.GetAxis("Horizontal") != 0)
        {
            moving_vec = -Vector3.right * flySpeed * Time.deltaTime * Input.GetAxis("Horizontal");
        }

        // Scrolling down (negative) widens the view and scrolling up narrows it. The value has no
        // bounds here.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            cheatFOV *= 1.2f;
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            cheatFOV /= 1.2f;
        }

        Vector3 toBall = Ball_AI.GetBallPos();
        toBall = toBall + moving_vec;
        toBall = Ground.IntersectPoint(toBall.x, toBall.z);
        Ball_AI.SetBallPos(toBall);
        Ball_AI.instance.rigidbody.useGravity = false;
        // Pitch 90 looks straight down, and yaw 180 fixes which way is up on screen.
        transform.position = toBall + 100.0f * Vector3.up;
        transform.localEulerAngles = new Vector3(90.0f, 180.0f, 0.0f);
        GetComponent<Camera>().fieldOfView = cheatFOV;
    }



    /// <summary>
    /// Camera position recorded when a Move_Internal ease finishes. SetLandingAreaSliderCamera uses
    /// it as the orbit radius reference.
    /// </summary>
    public Vector3 wantPostion = Vector3.zero;

    /// <summary>
    /// Per-frame animation for the current state. Most cases read the keyframes their OnEnter
    /// stored, and many add the player's pan from CameraDirectionController. A block after the
    /// switch then adjusts FOV during slow motion.
    /// </summary>
    protected void OnUpdate_GameMode()
    {
        eCameraState state = GetState();
        // Kept in a public field so the state can be inspected, for example from the Inspector.
        g_state = state;
        switch (state)
        {
            case eCameraState.Intro:
                
                // Same placement as on entry, repeated every frame so the camera keeps tracking
                // the guide cone if it moves.
                if (NSUtils.GetDistance(GameManager_AI.GetGuideConePos(), Ground.HOLECUP_POSITION) > 1.0f)
                {
                    Vector3 camDir = GameManager_AI.GetGuideConeCamDir();
                    transform.position = GameManager_AI.GetGuideConePos() - camDir * (50.0f + 300.0f / (GameManager_AI.GetGuideConePos().y + 10.0f)) + new Vector3(0.0f, 5.0f, 0.0f);
                }

                transform.LookAt(GameManager_AI.GetGuideConePos());
                break;
            case eCameraState.Intro_PVP:

                // Shows the current slot's character with the offsets and FOV from PlayPVPIntro,
                // rotated by the shot angle. It triggers the black fade on every frame within
                // Panel_Black.fading_time of the slot's end.
                if (GameManager_AI.GetUserData(seq_count) != null)
                {
                    if (cur_play_time < seq_play_time)
                    {
                        Vector3 char_pos = GameManager_AI.GetUserData(seq_count).mainChar.transform.position;
                        // Both offsets are stored unrotated and rotated here by current_angle,
                        // relative to the character's position.
                        transform.position = char_pos + NSUtils.RotateVectorYAxis(m_vectorList[0], GameManager_AI.current_angle);
                        transform.LookAt(char_pos + NSUtils.RotateVectorYAxis(m_vectorList[1], GameManager_AI.current_angle));
                        GetComponent<Camera>().fieldOfView = m_vectorList[2].x;
                        cur_play_time += Time.deltaTime;

                        // Starts the fade early enough for the screen to be dark when the slot
                        // changes. With 1.33 s slots, it fires from 1.33 s minus the fading time
                        // onward.
                        if (cur_play_time + Panel_Black.fading_time >= seq_play_time)
                        {
                            black_panel.FadeInAndOut();
                        }

                    }
                    else
                    {
                        // Hides the finished player's character before moving on, so only the next
                        // player stays visible.
                        GameManager_AI.GetUserData(seq_count).character.gameObject.SetActive(false);

                        cur_play_time = 0;
                        seq_count++;

                        // Advances to the next marked slot. The i < 4 test repeats the loop bound.
                        for (int i = seq_count; i < 4; i++)
                        {
                            if (i < 4 && is_player_exist[i])
                            {
                                seq_count = i;
                                break;
                            }
                        }

                        // Short-circuit order matters: seq_count of 4 is caught first, so
                        // is_player_exist is never read past its end. For example, with slots 0
                        // and 2 in use, finishing slot 2 makes seq_count 3, which is unmarked, so
                        // the intro ends. The return also skips the slow-mo block.
                        if (seq_count >= 4 || !is_player_exist[seq_count])
                        {
                            GameManager_AI.is_pvp_intro_end = true;
                            return;
                        }

                        SoundManager.PlayEffectSound(eEffectSound.PVP_INTRO);

                        InGameUserMeta_AI temp = GameManager_AI.GetUserData(seq_count);
                        temp.SetReady(GameManager_AI.shot_start_pos, temp.mainChar.body_index);
                        List<Vector3> list = temp.PlayPVPIntro();
                        GameManager_AI.GetInGameUI().OnMsg_PlayPVPIntro_UserInfo(seq_count, true);

                        m_vectorList.Clear();
                        m_vectorList.Add(list[0]);
                        m_vectorList.Add(list[1]);
                        m_vectorList.Add(list[2]);
                    }
                }

                break;
            // Drag raises the camera. Values under 15 snap to 0 as a dead zone, values are capped
            // at 750, and each unit adds 0.02 height. For example, 400 lifts the camera 8 units
            // and 750 lifts it 15.
            case eCameraState.ReadyToShot_Normal:
                Vector3 offset2 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle + camAngleOffset);

                // The snap changes the stored CameraDrag_AI.delta itself, not just a local copy,
                // so small drags are erased.
                if (CameraDrag_AI.delta.y - 15.0f < 0)
                {
                    CameraDrag_AI.delta.y = 0;
                }

                // Clamps the stored drag to 0..750.
                CameraDrag_AI.delta.y = Mathf.Max(Mathf.Min(CameraDrag_AI.delta.y, 750.0f), 0.0f);
                transform.position = GameManager_AI.shot_start_pos + offset2 + Vector3.up * CameraDrag_AI.delta.y * 0.02f;
                // CameraDirectionController.delta.x tilts pitch by 0.04 degrees per unit. For
                // example, 100 raises the view by 4 degrees.
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * ((GameManager_AI.current_angle + camAngleOffset) * Mathf.Rad2Deg) - CameraDirectionController.delta * new Vector3(0.04f, 0.0f, 0.0f);
                break;
            case eCameraState.ReadyToShot_Side:
                // Repeats the entry placement every frame, so changes to the landing area or shot
                // direction show at once.
                Vector3 sideDir = -Vector3.Cross(GameManager_AI.shot_direction, Vector3.up);
                Move(GameManager_AI.shot_start_pos + CAM_OFFSET_DEFAULT + sideDir * 60 + Vector3.up * 20, true);

                LookAt(Vector3.Lerp(GameManager_AI.shot_start_pos,
                    GameManager_AI.shotPredictor.landingArea.transform.position,
                    Mathf.Max(0.2f, Mathf.Min(1.0f, 3.5f / Mathf.Sqrt(NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, GameManager_AI.shotPredictor.landingArea.transform.position))))), true);
                ChangeFOV(Mathf.Max(CAM_FOV_NORMAL, NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, GameManager_AI.shotPredictor.landingArea.transform.position) / 8 + 22.5f), true);
                break;
            case eCameraState.ReadyToShot_Top:
                // Follows the ball 15 units above it. The pitch of 67 degrees is adjusted by 0.04
                // degrees per unit of CameraDirectionController.delta.x.
                Move(GameManager_AI.shot_start_pos + 15.0f * Vector3.up, true);
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg) + Vector3.right * 67.0f - CameraDirectionController.delta * new Vector3(0.04f, 0.0f, 0.0f);
                break;
            case eCameraState.ReadyToShot_Wide:
                // Same drag handling as Normal: 15-unit dead zone, cap at 750 and 0.02 height per
                // unit, applied to the wider offset.
                Vector3 offset_default = CAM_OFFSET_DEFAULT + new Vector3(0.0f, 1.5f, 3.0f);
                Vector3 relativeOffset = NSUtils.RotateVectorYAxis(offset_default, GameManager_AI.current_angle);

                if (CameraDrag_AI.delta.y - 15.0f < 0)
                {
                    CameraDrag_AI.delta.y = 0;
                }

                CameraDrag_AI.delta.y = Mathf.Max(Mathf.Min(CameraDrag_AI.delta.y, 750.0f), 0.0f);
                transform.position = GameManager_AI.shot_start_pos + relativeOffset + Vector3.up * CameraDrag_AI.delta.y * 0.02f;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg) - CameraDirectionController.delta * new Vector3(0.04f, 0.0f, 0.0f);
                break;
            case eCameraState.ReadyToShot_2:
                Vector3 offset3 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle);
                transform.position = GameManager_AI.shot_start_pos + offset3;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager_AI.current_angle * Mathf.Rad2Deg);

                break;
            // For about 0.73 s, the camera eases toward the position 0.5 lower and pitches up at
            // 10 degrees per second, about 7.3 degrees in total.
            case eCameraState.Swing:
                if (GetElapsedTimeInState() < 0.73333333333f)
                {
                    float t = GetElapsedTimeInState();
                    float b = 10.0f;
                    // Ease-out cubic 1 + ((t − b) / b)³ with b = 10. At t = 0.5 this gives 1 −
                    // 0.857 ≈ 0.143. Because the lerp starts from the current position each frame,
                    // the steps compound.
                    Vector3 swingMove = Vector3.Lerp(transform.localPosition, m_vectorList[2], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                    transform.localPosition = swingMove;
                    transform.Rotate(new Vector3(-1, 0, 0), Time.deltaTime * 10, Space.Self);

                }
                break;
            // Holds the first entry for 1 s, then eases to the second over 0.3 s with the same
            // cubic. For example, 0.15 s into the ease gives 1 + (−0.5)³ = 0.875, and Vector3.Lerp
            // clamps values beyond 1.
            case eCameraState.NiceShot_1:
                if (GetElapsedTimeInState() > 1.0f)
                {
					float t = GetElapsedTimeInState() - 1.0f;
					float b = 0.3f;
                    // After t passes b, the cubic term is positive and the factor goes above 1, so
                    // the clamp leaves the camera on the second entry.
                    Vector3 change = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                    transform.position = change;
                    transform.eulerAngles = m_vectorList[2];
                }
                else
                {
                    transform.position = m_vectorList[0];
                    transform.eulerAngles = m_vectorList[2];
                }
                break;
            // NiceShot_2 and NiceShot_3 match NiceShot_1, except the hold is only 0.1 s.
            case eCameraState.NiceShot_2:
                if (GetElapsedTimeInState() > 0.1f)
                {
					float t = GetElapsedTimeInState() - 0.1f;
					float b = 0.3f;
                    Vector3 change = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                    transform.position = change;
                    transform.eulerAngles = m_vectorList[2];
                }
                else
                {
                    transform.position = m_vectorList[0];
                    transform.eulerAngles = m_vectorList[2];
                }
                break;
            case eCameraState.NiceShot_3:
                if (GetElapsedTimeInState() > 0.1f)
                {
					float t = GetElapsedTimeInState() - 0.1f;
					float b = 0.3f;
                    Vector3 change = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                    transform.position = change;
                    transform.eulerAngles = m_vectorList[2];
                }
                else
                {
                    transform.position = m_vectorList[0];
                    transform.eulerAngles = m_vectorList[2];
                }
                break;
            case eCameraState.NiceShot_4:
                break;
            // For the first 0.2 s the camera eases forward with a random shake. After 3 s it
            // selects Shot_Fly_1. Elapsed time already exceeds 1 s by then, so the switch happens
            // on the next frame.
            case eCameraState.NiceShot_5:
                GetComponent<Camera>().fieldOfView = 70;
                bool to_next_state = false;
                if (m_flyCam == eCameraState.None)
                {
                    if (GetElapsedTimeInState() < 0.2f)
                    {
                        float t = GetElapsedTimeInState() - 0.1f;
						float b = 0.2f;
                        // t starts 0.1 s behind, so the factor starts negative and clamps to 0.
                        // For example, at 0.15 s the factor is 1 + (−0.75)³ ≈ 0.58.
                        Vector3 change = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                        // A random unit direction scaled by (0.2 − elapsed), so the shake fades to
                        // zero at 0.2 s.
                        Vector3 move = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * (0.2f - GetElapsedTimeInState());
                        change = change + move;
                        transform.position = change;
                        transform.eulerAngles = m_vectorList[2];
                    }
                    // Chooses Shot_Fly_1 as the follow-up once 3 s have passed.
                    if (GetElapsedTimeInState() > 3.0f)
                        m_flyCam = eCameraState.Shot_Fly_1;
                }
                else
                {
                    if (GetElapsedTimeInState() > 1.0f)
                    {
                        to_next_state = true;
                    }
                }

                if (to_next_state)
                {
                    SetState(m_flyCam);
                }
                break;
            // Orbits the ball for 1.6 s at 230 degrees per second, about 368 degrees or just over
            // one turn, keeping the look point 0.8 above the ball. After that the camera drifts
            // upward along its own up axis at 1 unit per second.
            case eCameraState.NiceShot_Stop:
                Vector3 ball_pos_stop = Ball_AI.GetBallPos();

                float niceShotStopElapsed = GetElapsedTimeInState();

                float degreeForRotateAround = 0.0f;
                // Rotation is measured per frame from Time.deltaTime, so the orbit angle stays
                // consistent at different frame rates.
                if (niceShotStopElapsed < 1.6f)
                    degreeForRotateAround = Time.deltaTime * 230;
                else
                    degreeForRotateAround = 0.0f;

                if (degreeForRotateAround != 0.0f)
                {             
                    // The orbit axis is tilted away from vertical, with its y part fixed at sin 70
                    // degrees and its horizontal part set from the shot angle.
                    float x_axis = -GameManager_AI.current_angle - 20.0f*Mathf.Deg2Rad;
                    Vector3 y_axis_degree = new Vector3(Mathf.Sin(90.0f - x_axis) * Mathf.Cos(70.0f * Mathf.Deg2Rad), Mathf.Sin(70.0f * Mathf.Deg2Rad), Mathf.Cos(70.0f * Mathf.Deg2Rad) * Mathf.Cos(x_axis));

                    transform.RotateAround(ball_pos_stop, y_axis_degree, degreeForRotateAround);
                    transform.LookAt(ball_pos_stop + Vector3.up * 0.8f, Vector3.up);
                }
                else
                {
                    // Translate in Space.Self lifts the camera along its local up after the orbit
                    // stops.
                    transform.Translate(0, Time.deltaTime, 0, Space.Self);
                }
                break;
            // The animated clip lasts 3.8 s. After that the camera is detached from the character
            // it was parented to and handed to the standard flight camera.
            case eCameraState.NiceShot_New:
                if (GetElapsedTimeInState() > 3.8f)
                {
                    // Stopping the clip and clearing the parent must both happen before Shot_Fly_1
                    // takes over. Otherwise the animation or the parent transform would keep
                    // moving the camera.
                    animation.Stop();
                    transform.parent = null;
                    SetState(eCameraState.Shot_Fly_1);
                }
                break;
            case eCameraState.PerfectShot:

                if (GetElapsedTimeInState() > 3.8f)
                {
                    animation.Stop();
                    transform.parent = null;
                    SetState(eCameraState.Shot_Fly_1);
                }
                break;
            // After 1 s the follow-up is chosen: with a vertical launch speed above 15,
            // Shot_Fly_1, 2 or 3 at equal odds; otherwise Shot_Fly_1. The switch then happens on a
            // later frame, subject to the timing rules below.
            case eCameraState.StartShot_1:

                bool to_next_state2 = false;
                if (m_flyCam == eCameraState.None)
                {
                    if (GetElapsedTimeInState() > 1.0f)
                    {
                        // Random.Range with integer bounds excludes the upper one, so rand_state
                        // is 0, 1 or 2.
                        if (Mathf.Abs(Ball_AI.GetBallVel().y) > 15.0f)
                        {
                            int rand_state = Random.Range(0, 3);
                            if (rand_state == 0)
                                m_flyCam = eCameraState.Shot_Fly_1;
                            else if (rand_state == 1)
                                m_flyCam = eCameraState.Shot_Fly_2;
                            else
                            {
                                m_flyCam = eCameraState.Shot_Fly_3;
                            }
                        }
                        else
                        {
                            m_flyCam = eCameraState.Shot_Fly_1;
                        }
                        // This break leaves the whole switch for the frame, skipping the pitch
                        // adjustments below on the frame the choice is made.
                        break;
                    }
                }
                else
                {
                    // When used_skill_idx is 507 or 508, the switch waits until 3 s after entry.
                    // Otherwise Shot_Fly_3 needs 0.5 s and the others 1 s, and both are already
                    // exceeded when the choice is made.
                    if (GameManager_AI.used_skill_idx == 507 || GameManager_AI.used_skill_idx == 508)
                    {
                        if (GetElapsedTimeInState() > 3f) {
                            to_next_state2 = true;
                        }
                    }
                    else if (m_flyCam == eCameraState.Shot_Fly_3)
                    {
                        if (GetElapsedTimeInState() > 0.5f)
                        {
                            to_next_state2 = true;
                        }
                    }
                    else
                    {
                        if (GetElapsedTimeInState() > 1.0f)
                        {
                            to_next_state2 = true;
                        }
                    }
                }

                if (to_next_state2)
                {
                    SetState(m_flyCam);
                }
                else
                {
                    // For the first 0.1 s the camera pitches up at 100 degrees per second, about
                    // 10 degrees, as a quick kick when the ball leaves.
                    if (GetElapsedTimeInState() < 0.1f)
                    {
                        transform.Rotate(new Vector3(-1, 0, 0), Time.deltaTime * 100, Space.Self);
                    }

                    if (m_vectorList[0][0] > 180 ? m_vectorList[0][0] < transform.eulerAngles.x : m_vectorList[0][0] + 360 < transform.eulerAngles.x)
                    {
                        transform.eulerAngles = m_vectorList[0];
                    }
                }
                break;
            case eCameraState.StartShot_2:

                // For 0.3 s the camera moves 10 units per second along the ball's flight
                // direction, while turning every frame to keep the ball centred. The follow-up
                // choice matches StartShot_1 without the skill-based wait.
                bool to_next_state3 = false;
                if (m_flyCam == eCameraState.None)
                {
                    if (GetElapsedTimeInState() < 0.3f)
                    {
                        // Uses the direction of the ball's current velocity, so the camera leans
                        // after the ball, about 3 units in total.
                        Vector3 first_look_toward = Ball_AI.GetBallVel().normalized;
                        transform.localPosition += first_look_toward * Time.deltaTime * 10;
                    }
                    else if (GetElapsedTimeInState() > 1.0f)
                    {
                        if (Mathf.Abs(Ball_AI.GetBallVel().y) > 15.0f)
                        {
                            int rand_state = Random.Range(0, 3);
                            if (rand_state == 0)
                                m_flyCam = eCameraState.Shot_Fly_1;
                            else if (rand_state == 1)
                                m_flyCam = eCameraState.Shot_Fly_2;
                            else
                            {
                                m_flyCam = eCameraState.Shot_Fly_3;
                            }
                        }
                        else
                        {
                            m_flyCam = eCameraState.Shot_Fly_1;
                        }
                        break;
                    }
                }
                else
                {
                    if (m_flyCam == eCameraState.Shot_Fly_3)
                    {
                        if (GetElapsedTimeInState() > 0.5f)
                        {
                            to_next_state3 = true;
                        }
                    }
                    else if (GetElapsedTimeInState() > 1.0f)
                    {
                        to_next_state3 = true;
                    }
                }

                if (to_next_state3)
                {
                    SetState(m_flyCam);
                }
                else
                {
                    Vector3 ball_pos_start2 = Ball_AI.GetBallPos();
                    transform.LookAt(ball_pos_start2, Vector3.up);

                    if (m_vectorList[0][0] > 180 ? m_vectorList[0][0] < transform.eulerAngles.x : m_vectorList[0][0] + 360 < transform.eulerAngles.x)
                    {
                        transform.eulerAngles = m_vectorList[0];
                    }
                }

                break;
            // Same follow-up rules as StartShot_1, but used_skill_idx 507 or 508 waits 2 s instead
            // of 3. Meanwhile the camera eases back and down between the two stored positions over
            // 0.7 s, looking at the ball.
            case eCameraState.StartShot_3:

                bool to_next_state4 = false;
                if (m_flyCam == eCameraState.None)
                {
                    if (GetElapsedTimeInState() > 1.0f)
                    {
                        if (Mathf.Abs(Ball_AI.GetBallVel().y) > 15.0f)
                        {
                            int rand_state = Random.Range(0, 3);
                            if (rand_state == 0)
                                m_flyCam = eCameraState.Shot_Fly_1;
                            else if (rand_state == 1)
                                m_flyCam = eCameraState.Shot_Fly_2;
                            else
                            {
                                m_flyCam = eCameraState.Shot_Fly_3;
                            }
                        }
                        else
                        {
                            m_flyCam = eCameraState.Shot_Fly_1;
                        }
                        break;
                    }
                }
                else
                {

                    // The skill check comes first, so with those skills Shot_Fly_3 also waits the
                    // full 2 s.
                    if (GameManager_AI.used_skill_idx == 507 || GameManager_AI.used_skill_idx == 508)
                    {
                        if (GetElapsedTimeInState() > 2f)
                        {
                            to_next_state4 = true;
                        }
                    }
                    else if (m_flyCam == eCameraState.Shot_Fly_3)
                    {
                        if (GetElapsedTimeInState() > 0.5f)
                        {
                            to_next_state4 = true;
                        }
                    }
                    else
                    {
                        if (GetElapsedTimeInState() > 1.0f)
                        {
                            to_next_state4 = true;
                        }
                    }

                }

                if (to_next_state4)
                {
                    SetState(m_flyCam);
                }
                else
                {
                    if (GetElapsedTimeInState() < 0.7f)
                    {
                        float t = GetElapsedTimeInState();
                        float b = 0.7f;
                        // Same cubic ease with b = 0.7. For example, at 0.35 s the factor is 1 +
                        // (−0.5)³ = 0.875, so most of the pull-back happens early.
                        Vector3 change = Vector3.Lerp(m_vectorList[1], m_vectorList[2], 1 / (b * b * b) * ((t - b) * (t - b) * (t - b) + b * b * b));
                        transform.position =change;
    
                    }

                    Vector3 ball_pos_start3 = Ball_AI.GetBallPos();
                    transform.LookAt(ball_pos_start3, Vector3.up);

                    if (m_vectorList[0][0] > 180 ? m_vectorList[0][0] < transform.eulerAngles.x : m_vectorList[0][0] + 360 < transform.eulerAngles.x)
                    {
                        transform.eulerAngles = m_vectorList[0];
                    }                    
                }

                break;
            // No animation. The first frame with positive elapsed time sets Shot_Fly_5 as the
            // follow-up, and the next frame switches to it.
            case eCameraState.StartShot_4:

                bool to_next_state5 = false;
                if (m_flyCam == eCameraState.None)
                {
                    if (GetElapsedTimeInState() > 0.0f)
                    {
                        m_flyCam = eCameraState.Shot_Fly_5;
                    }
                }
                else
                {
                    to_next_state5 = true;
                }

                if (to_next_state5)
                {
                    SetState(m_flyCam);
                }
                break;
            // Follows beside the ball, with the offset multiplier shrinking as the ball's vertical
            // speed drops against 0.6 × launch speed. The camera then stops moving and only looks
            // at the ball, and finally hands off to Shot_Fly_NiceShot_2.
            case eCameraState.Shot_Fly_NiceShot_1:
                Vector3 ball_pos10 = Ball_AI.GetBallPos();
				Vector3 ball_vel10 = Ball_AI.GetBallVel();
                // value1 grows as the ball slows. For example, with a launch vertical speed of 30,
                // value1 = 18 − vy.
                float value1 = m_vectorList[1].y * 0.6f - ball_vel10.y;
				// Multiplier 2 − 0.1·value1², held at 2 while value1 ≤ 0. It passes −1 when value1
				// > about 5.48 and −25 when value1 > about 16.43.
				float value_rem1 = (value1 > 0) ? -0.1f * value1 * value1 + 2 : 2;
                // With launch speed 30, the camera follows until vy drops below about 12.5, then
                // only turns, and switches when vy drops below about 1.6.
                if (value_rem1 < -25.0f)
                    SetState(eCameraState.Shot_Fly_NiceShot_2);
                else if(value_rem1 < -1.0f)
					transform.LookAt(ball_pos10 - ball_vel10.normalized * 2);
				else
                {
                    // A multiplier between −1 and 2 means the side offset can shrink through zero
                    // and move to the other side of the ball before the camera stops following.
                    Vector3 tr1 = (value1 > 0) ? m_vectorList[0] * value_rem1 : m_vectorList[0] * 2;
                    tr1 = Quaternion.AngleAxis(CameraDirectionController.deltaVector.x * 0.004f, Vector3.up) * tr1;
                    tr1 = Quaternion.AngleAxis(CameraDirectionController.deltaVector.y * 0.004f, tr1) * tr1;

                    Vector3 cameraPosition10 = ball_pos10 + tr1;
					cameraPosition10.y -= 0.1f;

					transform.position = cameraPosition10;
					transform.LookAt(ball_pos10 - ball_vel10.normalized * 2);
					// Roll of 20 × elapsed − 45 degrees about the view axis: −45 at entry, level
					// at 2.25 s, tilting the other way after that.
					transform.Rotate(new Vector3(0, 0, 1), 20 * GetElapsedTimeInState() - 45, Space.Self);
			    }
                break;
            case eCameraState.Shot_Fly_NiceShot_2:
                transform.position = m_vectorList[0];
                transform.LookAt(Ball_AI.GetBallPos());
                break;
            // Orbits the ball 3 units above it, at half a radian per second from the random start
            // angle, so one full circle takes about 12.6 s. The radius grows slowly over time.
            case eCameraState.Shot_Fly_1:
                Vector3 ball_pos = Ball_AI.GetBallPos();
                // Time in radians plus the random phase stored on entry. Different flights start
                // the orbit at different sides.
                float regularDegree = GetElapsedTimeInState() / 2 + m_vectorList[1].x;

                Vector3 angle2 = new Vector3(m_vectorList[0].x*Mathf.Cos(regularDegree) - m_vectorList[0].z*Mathf.Sin(regularDegree), 
                    0, m_vectorList[0].x*Mathf.Sin(regularDegree) + m_vectorList[0].z * Mathf.Cos(regularDegree));
                // Radius grows as 6 × (1 + sqrt(0.02 t)). For example, t = 50 s doubles it to 12.
                Vector3 cameraPosition = ball_pos + (angle2 * (1.0f+Mathf.Sqrt(GetElapsedTimeInState()*0.02f)));
                cameraPosition.y += 3;
                transform.position = cameraPosition;
                transform.LookAt(ball_pos);
                // Adds a gentle roll of ±10 degrees that completes a cycle twice per orbit.
                transform.Rotate(new Vector3(0, 0, 1), 10 * Mathf.Cos(regularDegree * 2), Space.Self);
                // The player's pan is applied after LookAt, so it offsets the framing without
                // moving the orbit.
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale,-CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Rides beside the ball like Shot_Fly_NiceShot_1, but compares against 0.4 × launch
            // vertical speed and returns to Shot_Fly_1 once the multiplier drops below −0.5.
            case eCameraState.Shot_Fly_2:
                Vector3 ball_pos2 = Ball_AI.GetBallPos();
                Vector3 ball_vel2 = Ball_AI.GetBallVel();
                
                // For example, with a launch vertical speed of 30, value = 12 − vy.
                float value = m_vectorList[1].y * 0.4f - ball_vel2.y;
                float value_rem = (value > 0) ? -0.02f * value * value + 2 : 2;

                // 2 − 0.02·value² < −0.5 when value > about 11.18. With launch speed 30, that
                // happens once vy falls below about 0.82, near the apex.
                if (value_rem < -0.5f)
                    SetState(eCameraState.Shot_Fly_1);
                else
                {
                    Vector3 cameraPosition1 = ball_pos2 + m_vectorList[0] * ((value > 0) ? value_rem : 2);
                    cameraPosition1.y -= 0.1f;

                    transform.position = cameraPosition1;
                    transform.LookAt(ball_pos2 - ball_vel2.normalized * 2);
                    transform.Rotate(new Vector3(0, 0, 1), 20 * GetElapsedTimeInState() - 45, Space.Self);
                }

                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // The camera stays at the stored point below the apex and watches the ball. Once the
            // ball is below height 15 and falling, it returns to Shot_Fly_1.
            case eCameraState.Shot_Fly_3:
                Vector3 ball_pos4 = Ball_AI.GetBallPos();
                Vector3 ball_vel4 = Ball_AI.GetBallVel();
                transform.position = m_vectorList[0];
                transform.LookAt(ball_pos4);

                // Shot_Fly_2 only switches to Shot_Fly_3 when this exit condition is false, so the
                // two do not bounce back and forth on the same frame.
                if (ball_pos4.y < 15f && ball_vel4.y < 0f)
                {
                    SetState(eCameraState.Shot_Fly_1);
                }
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Fixed telephoto view from the predicted apex, toward the launch point, handing back
            // to Shot_Fly_1 once the ball falls fast enough.
            case eCameraState.Shot_Fly_4:
                transform.position = m_vectorList[0];
                transform.LookAt(m_vectorList[1]);
                Vector3 ball_vel3 = Ball_AI.GetBallVel();
                // With the 9.8 gravity used when this state was set up, a vertical speed of −9.8
                // is reached one second after the apex.
                if (ball_vel3.y <= -9.8)
                {
                    SetState(eCameraState.Shot_Fly_1);
                }
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Chases a point 5 units behind the ball along its velocity and 0.9 above it, with an
            // ease timed from the launch vertical speed.
            case eCameraState.Shot_Fly_5:

                Vector3 ball_pos3 = Ball_AI.GetBallPos();
                Vector3 ball_vel5 = Ball_AI.GetBallVel();

                float value5 = m_vectorList[3].y;
                // Launch vertical speed / 19.6 is half the time to apex. For example, 19.6 gives 1
                // s, and at 0.5 s the cubic factor is 1 + (−0.5)³ = 0.875.
                float regulation = value5 / 19.6f;
                float elapsedTime = GetElapsedTimeInState();

                // Vector3.Slerp works from the current position each frame, so the chase
                // compounds. Once the cubic factor reaches 1, the camera snaps to the chase point
                // every frame.
                Vector3 followingVector = Vector3.Slerp(transform.position, ball_pos3 + new Vector3(0.0f, 0.9f, 0.0f) - ball_vel5.normalized * 5,
                                                        (1 / (regulation * regulation * regulation)) * ((elapsedTime - regulation) * (elapsedTime - regulation) * (elapsedTime - regulation) + regulation * regulation * regulation));
                transform.position = followingVector;

                transform.LookAt(ball_pos3);
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Over 5 s the camera eases from its entry position toward a point offset (4.8, 2.5,
            // 4.8) in world axes from the rolling ball. Once the ball has fully stopped, the next
            // view is chosen.
            case eCameraState.Shot_Bounce_Rolling:
				float t0 = GetElapsedTimeInState();
				float b0 = 5.0f;
                Vector3 bounce_ball_pos = Ball_AI.GetBallPos();
				Vector3 top = bounce_ball_pos + new Vector3(4.8f, 2.5f, 4.8f);
				// With b = 5, the factor at 2.5 s is 1 + (−0.5)³ = 0.875, so most of the move
				// happens early.
				Vector3 ch = Vector3.Lerp(m_vectorList[0], top, 1 / (b0 * b0 * b0) * ((t0 - b0) * (t0 - b0) * (t0 - b0) + b0 * b0 * b0));
				transform.position = ch;
                transform.LookAt(bounce_ball_pos, new Vector3(0,1,0));

                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);

                // Exactly zero speed is required. A ball still creeping keeps this state running.
                if (Ball_AI.GetBallVel().magnitude == 0)
                {
                    string closest_str;
                    Ground.IntersectPoint(bounce_ball_pos.x, bounce_ball_pos.z, out closest_str);
                    if (closest_str == "OB")
                        SetState(eCameraState.Shot_Rotate_To_HoleCup);
                    else
                    {
                        // Random.Range(0, 10) gives 0..9, so values under 8 mean an 80% chance of
                        // the hole-cup orbit and 20% of the zoom.
                        int randint = Random.Range(0, 10);
                        if (randint < 8)
                            SetState(eCameraState.Shot_Rotate_To_HoleCup);
                        else
                            SetState(eCameraState.Shot_ZoomIn);
                    }
                }
                break;
            // Same easing as Shot_Bounce_Rolling, but with no random choice. Inside the course the
            // zoom always follows, except in tutorial step 1, where the camera stays in this
            // state.
            case eCameraState.Shot_Bounce_Rolling_NiceShot:
				float t1 = GetElapsedTimeInState();
				float b1 = 5.0f;
                Vector3 bounce_ball_pos1 = Ball_AI.GetBallPos();
				Vector3 top1 = bounce_ball_pos1 + new Vector3(4.8f, 2.5f, 4.8f);
				Vector3 ch1 = Vector3.Lerp(m_vectorList[0], top1, 1 / (b1 * b1 * b1) * ((t1 - b1) * (t1 - b1) * (t1 - b1) + b1 * b1 * b1));
				transform.position = ch1;
                transform.LookAt(bounce_ball_pos1, new Vector3(0, 1, 0));

                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);

                if (Ball_AI.GetBallVel().magnitude == 0)
                {
                    string closest_str;
                    Ground.IntersectPoint(bounce_ball_pos1.x, bounce_ball_pos1.z, out closest_str);
                    if(closest_str == "OB")
                        SetState(eCameraState.Shot_Rotate_To_HoleCup);
                    else
                    {
                        // In the first step of a tutorial round the camera stays here instead of
                        // zooming in.
                        if ((CommonDataCenter.m_GlobalStageModeData.isToturial && CommonDataCenter.m_GlobalStageModeData.step_idx == 1) == false)
                        {
                            SetState(eCameraState.Shot_ZoomIn);
                        }
                            
                    }
                }
                break;
            // For 1.5 s the camera orbits the ball at the stored angular rate and moves toward it
            // at the stored closing rate, ending roughly 3.5 units away. After that it only keeps
            // looking at the ball and applies pan.
            case eCameraState.Shot_Rotate_To_HoleCup:
                    float t2 = GetElapsedTimeInState();
                    float b2 = 1.5f;
                    if(t2<=b2)
                        {
                        // Rates are per second and multiplied by Time.deltaTime, so the totals
                        // over 1.5 s match the angle and distance measured on entry.
                        transform.RotateAround(Ball_AI.GetBallPos(), new Vector3(0, 1, 0), m_vectorList[1].x * Time.deltaTime);
                        Vector3 move_dir = (transform.position - m_vectorList[0]).normalized;
                        transform.position = transform.position - move_dir * m_vectorList[1].y * Time.deltaTime;
                    }

                transform.LookAt(m_vectorList[0]);
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Eases from the entry position to the close point over 0.5 s. For example, 0.25 s
            // gives 1 + (−0.5)³ = 0.875. The look stays on the point just above the ball.
            case eCameraState.Shot_ZoomIn:

				float t3 = GetElapsedTimeInState();
				float b3 = 0.5f;

				Vector3 ch3 = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1 / (b3 * b3 * b3) * ((t3 - b3) * (t3 - b3) * (t3 - b3) + b3 * b3 * b3));
				transform.position = ch3;
                
                transform.LookAt(m_vectorList[2]);
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Positions the orthographic camera 700 units above a point ahead of the shot start,
            // adds the player's accumulated pan rotated by the shot angle, and keeps the view
            // inside a circle around the map centre.
            case eCameraState.MapView:
                // Read from map_view_size every frame, so zoom messages take effect here without
                // re-entering the state.
                GetComponent<Camera>().orthographicSize = map_view_size;
                float dist = 0.0f;

                dist = Mathf.Max(NSUtils.GetDistance2D(GameManager_AI.shot_start_pos, Ground.HOLECUP_POSITION), (GameManager_AI.shot_max_distance * 0.95f));
                float mapAngle = GameManager_AI.current_angle;
                delta_exploring += delta;

                Vector2 startPos2D = new Vector2(GameManager_AI.shot_start_pos.x, GameManager_AI.shot_start_pos.z);
                Vector2 startOffset = startPos2D - GameManager_AI.map_center;
                // Shifts the view centre from the shot start by half of 0.95 × dist along the shot
                // angle, so start and target both stay in frame.
                Vector3 viewOffset3D = NSUtils.RotateVectorYAxis(new Vector3(0.0f, 0.0f, -dist * 0.95f / 2.0f), mapAngle);
                Vector2 viewOffset = new Vector2(viewOffset3D.x, viewOffset3D.z);
                // map_center and startOffset cancel out, leaving shot start + view offset +
                // exploration rotated into world axes by the shot angle.
                Vector2 mapCamPos = GameManager_AI.map_center + startOffset + viewOffset + new Vector2(delta_exploring.x * Mathf.Cos(mapAngle) - delta_exploring.y * Mathf.Sin(mapAngle), delta_exploring.x * Mathf.Sin(mapAngle) + delta_exploring.y * Mathf.Cos(mapAngle));
                delta.x = 0.0f;
                delta.y = 0.0f;

                // 맵 범위를 벗어나지 않도록 제한
                if ((mapCamPos - GameManager_AI.map_center).magnitude >= GameManager_AI.map_size - GetComponent<Camera>().orthographicSize / 4.0f)
                {
                    // Pulls the point back onto a circle of radius map_size − orthographicSize / 4
                    // around the centre. A larger view size thus allows less panning.
                    mapCamPos = GameManager_AI.map_center + (mapCamPos - GameManager_AI.map_center).normalized * (GameManager_AI.map_size - GetComponent<Camera>().orthographicSize / 4.0f);
                    Vector2 exploreOffset = mapCamPos - GameManager_AI.map_center - startOffset - viewOffset;
                    // Applies the inverse rotation to write the clamped offset back into
                    // delta_exploring, so dragging away from the edge responds at once.
                    delta_exploring = new Vector2(exploreOffset.x * Mathf.Cos(mapAngle) + exploreOffset.y * Mathf.Sin(mapAngle), -exploreOffset.x * Mathf.Sin(mapAngle) + exploreOffset.y * Mathf.Cos(mapAngle));
                }

                Vector3 mapLookAt = new Vector3(mapCamPos.x, 0.0f, mapCamPos.y);
                Vector3 mapCamPosition = mapLookAt;
                // The height is fixed at 700. In orthographic mode, height does not change how
                // large things look.
                mapCamPosition.y = 700.0f;
                transform.position = mapCamPosition;
                // The up hint rotates the map with the shot angle, so the shot direction points
                // the same way on screen.
                transform.LookAt(mapLookAt, new Vector3(Mathf.Sin(mapAngle), 0.0f, -Mathf.Cos(mapAngle)));

                break;
            // Orbits with the view slider only while no drag of the view camera is in progress.
            case eCameraState.ReadyToShot_Landing:
                if (isViewCameraMoving == false)
                    SetLandingAreaSliderCamera();

                break;
            // Both states recompute the camera every frame from the current drag, along
            // CalcPuttingCameraPosition's two-phase path.
            case eCameraState.ReadyToPut:
            case eCameraState.TopViewPutt:
                Vector3 destPostion = Vector3.zero;
                if (GameManager_AI.is_in_green)
                    destPostion = Ground.HOLECUP_POSITION;
                else
                    destPostion = GameManager_AI.instance.PuttingGrid.EndGridPosition;

                Vector3 cameraPos = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion, false);
                Vector3 cameraLookAt = CalcPuttingCameraPosition(CameraDrag_AI.delta.y, destPostion, true);
                transform.position = cameraPos;
                transform.LookAt(cameraLookAt, new Vector3(Mathf.Sin(GameManager_AI.current_angle), 0.0f, -Mathf.Cos(GameManager_AI.current_angle)));
                break;
            // Follows the ball at the offset captured on entry, while the look target turns from
            // the original forward point onto the ball.
            case eCameraState.Put_Rolling_1_0:
                Vector3 ball_pos9 = Ball_AI.GetBallPos();
                // The height used is kept at least 0.3 above the hole cup, so the camera does not
                // drop with the ball into the cup.
                if (ball_pos9.y < Ground.HOLECUP_POSITION.y + 0.3f)
                {
                    ball_pos9.y = Ground.HOLECUP_POSITION.y + 0.3f;
                }
                transform.position = ball_pos9 + m_vectorList[0];
                // Vector3.Slerp clamps its factor, so min(2, elapsed) makes the look reach the
                // ball after 1 s and stay there.
                transform.LookAt(Vector3.Slerp(transform.position + m_vectorList[1], ball_pos9, Mathf.Min(2.0f, GetElapsedTimeInState())));
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Shrinks the vertical and horizontal parts of the entry offset over time using
            // NSUtils.Slope. The look target moves from the old forward point onto the ball over 2
            // s. Below 3 units per second, control passes to Put_Rolling_2_1.
            case eCameraState.Put_Rolling_2_0:
                float elapselTime = GetElapsedTimeInState();
                float temp_y = (m_vectorList[0].y - (NSUtils.Slope(elapselTime, m_vectorList[0].y - 1.0f, 0.8f)));
                Vector3 toward = new Vector3(m_vectorList[0].x, 0, m_vectorList[0].z);
                float temp_xz = (toward.magnitude - (NSUtils.Slope(elapselTime, toward.magnitude - 2.5f, 1.0f)));
                transform.position = Ball_AI.GetBallPos() + temp_y * Vector3.up + temp_xz * toward.normalized;
                // Elapsed / 2 is clamped by Vector3.Lerp, so after 2 s the camera looks straight
                // at the ball.
                transform.LookAt(Vector3.Lerp(Ball_AI.GetBallPos() + m_vectorList[1], Ball_AI.GetBallPos(), GetElapsedTimeInState() / (2.0f)));

                // Pan is applied after the state change in the same frame, so the first frame of
                // Put_Rolling_2_1 keeps this framing.
                if (Ball_AI.GetBallVel().magnitude < 3.0f)
                {
                    SetState(eCameraState.Put_Rolling_2_1);
                }
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Static camera that only turns to follow the ball. The height floor applies only
            // within 5 units of the hole, so the view does not sink into the cup.
            case eCameraState.Put_Rolling_2_1:
                Vector3 ball_pos8 = Ball_AI.GetBallPos();
                if(ball_pos8.y < Ground.HOLECUP_POSITION.y + 0.3f && NSUtils.GetDistance(ball_pos8,Ground.HOLECUP_POSITION) <= 5f)
                {
                    ball_pos8.y = Ground.HOLECUP_POSITION.y + 0.3f;
                }
                transform.LookAt(ball_pos8);
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;

            // Static camera set up beyond the hole on entry, tracking the ball with LookAt plus
            // the player's pan.
            case eCameraState.Put_Rolling_3:
                transform.LookAt(Ball_AI.GetBallPos());
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Pulls the camera back along the line away from the hole for 2 s, then stops moving
            // it.
            case eCameraState.Hole_In:

				float t11 = GetElapsedTimeInState();
				float b11 = 2.0f;
                if (t11 <= b11)
                {
                    // The factor is sin(t / 2 − 0.5) + 0.5 in radians: about 0.02 at 0 s, 0.5 at 1
                    // s and 0.98 at 2 s. The camera therefore covers almost, but not exactly, the
                    // full 6 units.
                    Vector3 ch11 = Vector3.Lerp(m_vectorList[0], m_vectorList[1], Mathf.Sin(t11 / b11 - 0.5f) + 0.5f);
                    transform.position = ch11;
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }

                break;
            case eCameraState.Hole_Result:
                transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;
            // Keeps looking 1 unit above the current PVP user's ball. Each level of null check
            // guards a different missing link.
            case eCameraState.PVP_User_Shot_Scene:
            case eCameraState.PVP_Shot_End:

                if (GameManager_AI.cur_pvp_user_slot >= 0)
                {
                    if (GameManager_AI.GetUserData(GameManager_AI.cur_pvp_user_slot) != null)
                    {
                        if (GameManager_AI.GetUserData(GameManager_AI.cur_pvp_user_slot).ball != null)
                            transform.LookAt(GameManager_AI.GetUserData(GameManager_AI.cur_pvp_user_slot).ball.transform.position + new Vector3(0, 1, 0));
                    }
                }
                break;
            // Moves linearly from the position stored by OnEnter_RobotHandMoving to the view point
            // over 1 s, while looking at the ball.
            case eCameraState.RobotHandMoving:
                float robotHandElapsed = GetElapsedTimeInState();
                transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], Mathf.Min(robotHandElapsed, 1.0f));
                transform.LookAt(Ball_AI.GetBallPos());
                break;
            // Repeats the entry placement every frame, without turning the character again.
            case eCameraState.Character_Result_View:
                Vector3 offset5 = CAM_OFFSET_DEFAULT;
                offset5.z += 0.5f;
                Vector3 relativeOffset5 = NSUtils.RotateVectorYAxis(offset5, GameManager_AI.current_angle + camAngleOffset);
                transform.localPosition = GameManager_AI.hole_start_pos + relativeOffset5;
                transform.localEulerAngles = new Vector3(0, 207, 0) - Vector3.up * ((GameManager_AI.current_angle + camAngleOffset) * Mathf.Rad2Deg);
                break;
        }



        // Narrows the FOV as the ball closes on the hole. The FOV in use is saved once, when slow
        // motion starts. The result is Lerp(20, saved, d / 0.95), with d the distance to the hole
        // clamped to 0.001..0.95.
        if (GameManager_AI.instance.isSlowMo || fRestoreFOV_Slowmo > 0.0f)
        {
            // Only the first slow-mo frame saves the FOV. Later frames keep that value, so the
            // per-state FOV set above is overridden for as long as a value is saved.
            fRestoreFOV_Slowmo = fRestoreFOV_Slowmo > 0.0f ? fRestoreFOV_Slowmo : GetComponent<Camera>().fieldOfView;
            float distanceRatio = Vector3.Distance(Ground.HOLECUP_POSITION, Ball_AI.GetBallPos());
            // Distances of 0.95 or more give the full saved FOV. For example, a saved FOV of 50 at
            // 0.475 from the hole gives 35.
            distanceRatio = Mathf.Clamp(distanceRatio, 0.001f, 0.95f);

            bool isHoleIn = false;
            if (GameManager_AI.shot_result == eShotResultType.HOLE_IN)
            {
                isHoleIn = true;
            }

            // On a hole-in, the saved FOV is restored instead of the zoomed value.
            GetComponent<Camera>().fieldOfView = (fRestoreFOV_Slowmo > 0.0f && !isHoleIn) ? Mathf.Lerp(CAM_FOV_ZOOM, fRestoreFOV_Slowmo, distanceRatio / 0.95f) : fRestoreFOV_Slowmo;
            // A hole-in is the only case that clears the saved FOV. Otherwise it stays positive
            // and this block keeps running every frame.
            fRestoreFOV_Slowmo = (isHoleIn == true) ? -1f : fRestoreFOV_Slowmo;
        }

    }

    /// <summary>
    /// Undoes what particular states set up: orthographic projection, the wind line, and the
    /// landing-view UI and tool mode.
    /// </summary>
    protected override void OnExit(eCameraState state)
    {
        switch (state)
        {
            case eCameraState.MapView:
                GetComponent<Camera>().orthographic = false;
                break;
            case eCameraState.Shot_Fly_5:
                m_windline.gameObject.SetActive(false);
                break;
            case eCameraState.TopViewPutt:
                GetComponent<Camera>().orthographic = false;
                GameManager_AI.GetInGameUI().Tuto_Zoom.SetActive(false);
                break;
            case eCameraState.ReadyToShot_Landing:
                // Clearing these flags makes any running Move_Internal or LookAt_Internal loop
                // exit on its next iteration, so an easing move cannot keep pulling the camera
                // after the landing view closes.
                isMoving = false;
                isChangingLook = false;
                GameManager_AI.shotPredictor.isToolSelectMode = false;
                Flying_ItemManager.SetTransparentAllCoin(false);
                GameManager_AI.GetInGameUI().SetActiveChangeCamButton(true);
                GameManager_AI.GetInGameUI().ViewSlider.gameObject.SetActive(false);
                GameManager_AI.GetInGameUI().ShotGauge.gameObject.SetActive(true);
                GameManager_AI.GetInGameUI().ShotGauge.Init(ShotGauge_Type.SHOT);
                GameManager_AI.instance.pvpUserEffectManager.Hide();
                GameManager_AI.GetInGameUI().Tuto_Zoom.SetActive(false);
                SoundManager.PlayEffectSound(eEffectSound.RELEASE_RANDING_AREA);
                break;
        }
    }
    /// <summary>
    /// Turns a message into a transition. Many cases check the current state first and ignore
    /// messages that do not apply.
    /// </summary>
    protected override void OnMessage(eCameraMessage message)
    {
        // Recorded before the switch, so GetPrevState reports the state at the moment of the
        // message, even when the message is ignored.
        prevCameraState = GetCurrentState();
        switch(message)
        {
            case eCameraMessage.Transit_Intro:
                SetState(eCameraState.Intro);
                break;
            case eCameraMessage.Transit_Intro_PVP:
                // When the intro is already running, calling OnEnter directly restarts it from the
                // first player without an exit/enter cycle.
                if (GetState() == eCameraState.Intro_PVP)
                {
                    OnEnter(eCameraState.Intro_PVP);
                }
                else
                {
                    SetState(eCameraState.Intro_PVP);
                }
                break;
            case eCameraMessage.Transit_ReadyToShot_Normal:
                SetState(eCameraState.ReadyToShot_Normal);
                break;
            case eCameraMessage.Transit_ReadyToShot_Side:
                SetState(eCameraState.ReadyToShot_Side);
                break;
            case eCameraMessage.Transit_ReadyToShot_Top:
                SetState(eCameraState.ReadyToShot_Top);
                break;
            case eCameraMessage.Transit_ReadyToShot_Wide:
                SetState(eCameraState.ReadyToShot_Wide);
                break;
            case eCameraMessage.Transit_ReadyToShot_2:
                SetState(eCameraState.ReadyToShot_2);
                break;
            case eCameraMessage.Transit_Before_Fly:
                // Only ReadyToShot_2 moves on to Swing. In every other state this message is
                // ignored.
                if (GetState() == eCameraState.ReadyToShot_2)
                {
                    SetState(eCameraState.Swing);
                }
                break;
            case eCameraMessage.Transit_GoodShot:
                SetState(eCameraState.GoodShot);
                break;
            case eCameraMessage.Transit_NiceShot:
                SetState(eCameraState.NiceShot_New);
                break;
            case eCameraMessage.Transit_NiceShot_Stop:
                SetState(eCameraState.NiceShot_Stop);
                break;
            case eCameraMessage.Transit_PerfectShot:
                SetState(eCameraState.PerfectShot);
                break;
            case eCameraMessage.Transit_StartShot:
                // Routing for the shot start: NiceShot_4 goes to NiceShot_5, ReadyToShot_2 to
                // StartShot_2, GoodShot to StartShot_4, and anything else to StartShot_1.
                // NiceShot_New and PerfectShot are left alone, because their clips leave on their
                // own after 3.8 s.
                eCameraState state = GetState();
                if(state == eCameraState.NiceShot_4)
                {
                    SetState(eCameraState.NiceShot_5);
                }
                else if(state == eCameraState.ReadyToShot_2)
                {
                    SetState(eCameraState.StartShot_2);
                }
                else if (state == eCameraState.GoodShot)
                {
                    SetState(eCameraState.StartShot_4);
                }
                    
                else if(state != eCameraState.NiceShot_New && state != eCameraState.PerfectShot)
                {
                    SetState(eCameraState.StartShot_1);
                }                
                break;
            case eCameraMessage.Transit_Shot_Bounce_Rolling:
                // Re-entering would reset the elapsed time and m_vectorList and restart the ease,
                // so repeated messages are ignored.
                if (GetState() != eCameraState.Shot_Bounce_Rolling)
                    SetState(eCameraState.Shot_Bounce_Rolling);
                break;
            case eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot:
                if (GetState() != eCameraState.Shot_Bounce_Rolling_NiceShot)
                    SetState(eCameraState.Shot_Bounce_Rolling_NiceShot);
                break;
            case eCameraMessage.Transit_MapView:
                // Toggles the map. It opens only from Normal, Landing or ReadyToPut, and closing
                // returns to ReadyToPut on the green, otherwise to Normal. Other states ignore the
                // message.
                if (GetState() == eCameraState.ReadyToShot_Normal || GetState() == eCameraState.ReadyToShot_Landing ||
                    GetState() == eCameraState.ReadyToPut)
                {
                    SetState(eCameraState.MapView);
                }
                else if (GetState() == eCameraState.MapView)
                {
                    if (GameManager_AI.is_in_green)
                    {
                        SetState(eCameraState.ReadyToPut);
                    }
                    else
                    {
                        SetState(eCameraState.ReadyToShot_Normal);
                    }
                }
                break;
            case eCameraMessage.Shot:
                // A shot taken while the map is open returns to the Normal view. Otherwise the
                // message changes nothing here.
                if (GetState() == eCameraState.MapView)
                {
                    SetState(eCameraState.ReadyToShot_Normal);
                }
                break;
            case eCameraMessage.Transit_ReadyToPut:
                SetState(eCameraState.ReadyToPut);
                break;
            case eCameraMessage.Transit_TopViewPut:
                // With a putter the camera goes to the top-down putting view. Any other club opens
                // the landing-area view instead.
                if (GameManager_AI.selected_club.model_type == eClubModelType.PUTTER)
                    SetState(eCameraState.TopViewPutt);
                else
                    SetState(eCameraState.ReadyToShot_Landing);
                break;
            case eCameraMessage.Transit_Before_Put_Rolling:
                SetState(eCameraState.Before_Put_Rolling);
                break;
            case eCameraMessage.Transit_Put_Rolling:
                // Picks the rolling camera by distance to the hole: up to 5 gives Put_Rolling_3,
                // up to 10 outside top view gives Put_Rolling_1_0, and anything else gives
                // Put_Rolling_2_0. For example, 7 units in top view gives Put_Rolling_2_0.
                float dist_debug = (Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION).magnitude;
                if (dist_debug <= 5.0f)
                {
                    SetState(eCameraState.Put_Rolling_3);
                }
                else if (dist_debug <= 10.0f && GameManager_AI.IsInTopViewPutt() == false)
                {
                    SetState(eCameraState.Put_Rolling_1_0);
                }
                else
                {
                    SetState(eCameraState.Put_Rolling_2_0);
                }
                break;
            case eCameraMessage.Transit_Hole_In:
                // The Put_Rolling_2_* cameras stay in (or move to) Put_Rolling_2_1 on a hole-in.
                // All other states switch to the Hole_In pull-back.
                if (GetState() == eCameraState.Put_Rolling_1_0)
                {
                    SetState(eCameraState.Hole_In);
                }
                else if (GetState() == eCameraState.Put_Rolling_2_0 || GetState() == eCameraState.Put_Rolling_2_1)
                {
                    SetState(eCameraState.Put_Rolling_2_1);
                }
                else
                {
                    SetState(eCameraState.Hole_In);
                }


                break;
            case eCameraMessage.Transit_Hole_Result:
                SetState(eCameraState.Hole_Result);
                break;
            case eCameraMessage.Transit_Map_Zoom:
                // Zoom divides the view size by 1.4, but only if the result stays at or above the
                // floor: 1 in top-view putting, 5 for the map. For example, a map size of 6 would
                // become 4.29 and is refused.
                if (GameManager_AI.IsInTopViewPutt())
                {
                    // This check and the property setter both enforce the lower bound. The check
                    // also stops a step that the setter would otherwise clamp.
                    if (top_view_put_size / 1.4f >= 1.0f)
                        top_view_put_size = top_view_put_size / 1.4f;
                }
                else
                {
                    if ((map_view_size / 1.4f) >= 5.0f)
                        map_view_size = map_view_size / 1.4f;
                }
                break;
            case eCameraMessage.Transit_Map_Reduction:
                if (GameManager_AI.IsInTopViewPutt())
                {
                    // Zooming out multiplies by 1.4 only while the result stays within half of
                    // GameManager_AI.map_size. The setter also caps it at 324.
                    if (top_view_put_size * 1.4f <= GameManager_AI.map_size / 2f)
                        top_view_put_size = top_view_put_size * 1.4f;
                }
                else
                {
                    if ((map_view_size*1.4f ) <= GameManager_AI.map_size / 2f)
                        map_view_size = map_view_size * 1.4f;
                }
                break;
            case eCameraMessage.Transit_PVP_User_Shot_Scene:

                // When already in this state, only the position is recomputed, for the new slot,
                // without re-running OnEnter.
                if (GetState() == eCameraState.PVP_User_Shot_Scene)
                {
                    Set_PVP_User_Shot_Scene_Position();
                }
                else
                {
                    SetState(eCameraState.PVP_User_Shot_Scene);
                }
                break;
            case eCameraMessage.Transit_PVP_Shot_End:
                SetState(eCameraState.PVP_Shot_End);
                break;
            case eCameraMessage.Transit_Character_Result_View:
                SetState(eCameraState.Character_Result_View);
                break;
            case eCameraMessage.Transit_PVP_Podium:
                SetState(eCameraState.PVP_Podium);
                break;
            case eCameraMessage.Switch_Flying_Camera:
                // Manual cycling between flight cameras: 1 → 2, 2 → 3 (only if the ball is at or
                // above 15 or still rising), 3 → 1 or 5 depending on vertical speed, 4 → 5, 5 → 1.
                // Any other state ignores the message.
                switch (GetState())
                {
                    case eCameraState.Shot_Fly_1:
                        SetState(eCameraState.Shot_Fly_2);
                        break;
                    case eCameraState.Shot_Fly_2:
                        // Mirrors Shot_Fly_3's own exit test, so the switch does not land in a
                        // state that would leave again on its first frame.
                        if (Ball_AI.GetBallPos().y >= 15.0f || Ball_AI.GetBallVel().y >= 0.0f)
                            SetState(eCameraState.Shot_Fly_3);
                        break;
                    case eCameraState.Shot_Fly_3:
                        // Below −9.8, the ball is already falling fast, so the orbit replaces the
                        // chase camera.
                        if (Ball_AI.GetBallVel().y <= -9.8)
                        {
                            SetState(eCameraState.Shot_Fly_1);
                        }
                        else
                        {
                            SetState(eCameraState.Shot_Fly_5);
                        }

                        break;
                    case eCameraState.Shot_Fly_4:
                        SetState(eCameraState.Shot_Fly_5);
                        break;
                    case eCameraState.Shot_Fly_5:
                        SetState(eCameraState.Shot_Fly_1);
                        break;
                }
                break;
            case eCameraMessage.Transit_ReadyToShot_Landing:
                // The landing view opens only from one of the four ReadyToShot views, which OnExit
                // for the landing view then leaves with the UI restored.
                if (GetState() == eCameraState.ReadyToShot_Normal ||
                    GetState() == eCameraState.ReadyToShot_Side ||
                    GetState() == eCameraState.ReadyToShot_Top ||
                    GetState() == eCameraState.ReadyToShot_Wide)
                {
                    SetState(eCameraState.ReadyToShot_Landing);
                }
                break;
            case eCameraMessage.Transit_ReadyToPut_Extra:
                if (GetState() == eCameraState.ReadyToPut_Extra)
                    SetState(eCameraState.ReadyToPut_Extra);
                break;
        }
    }



    /// <summary>
    /// Static entry point for other components. It goes through the base SendMessage, which leads
    /// to OnMessage above.
    /// </summary>
    public static void StaticSendMessage(eCameraMessage message)
    {
        instance.SendMessage(message);
    }

    public static Vector3 WorldToScreen(Vector3 worldPos)
    {
        return instance.GetComponent<Camera>().WorldToScreenPoint(worldPos);
    }
    public static Vector3 GetCameraEularAngles()
    {
        return instance.transform.localEulerAngles;
    }
    public static Vector3 GetCameraPosition()
    {
        return instance.transform.position;
    }
    public static float GetCameraFOV()
    {
        return instance.GetComponent<Camera>().fieldOfView;
    }
    public static float GetCameraWidth()
    {
        return instance.GetComponent<Camera>().pixelWidth;
    }
    public static float GetCameraHeight()
    {
        return instance.GetComponent<Camera>().pixelHeight;
    }
    /// <summary>
    /// Defaults to instant. Passing false starts ChangeFOV_Internal on the instance.
    /// </summary>
    public static void SetCameraFOV(float value, bool isInstant = true)
    {
        instance.ChangeFOV(value, isInstant);
    }

    /// <summary>
    /// Tests an axis-aligned box against the six frustum planes of the current camera. Anything
    /// partly inside counts as visible.
    /// </summary>
    public static bool IsInViewFrustrum(Bounds bounds)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(instance.GetComponent<Camera>());
        return GeometryUtility.TestPlanesAABB(planes, bounds);
    }

    //설정에 따른 접근
    public static CameraManager_AI instance = null;
    /// <summary>
    /// Camera position projected onto the ground plane as (x, z).
    /// </summary>
    public static Vector2 Position2D { get { return new Vector2(instance.transform.position.x, instance.transform.position.z); } }
    public static float CameraOrthographicSize { get { return instance.GetComponent<Camera>().orthographicSize; } }

    public static void Show_Birdie_Effect()
    {
        instance.birdie_effect.SetActive(true);
    }

    public static void Hide_Birdie_Effect()
    {
        instance.birdie_effect.SetActive(false);
    }

    /// <summary>
    /// Picks the skybox material by the map's skyBox value modulo 1000; for example, 1002 selects
    /// index 2. It also copies the material's _Tint colour into the camera background. Without a
    /// Skybox component or map info it does nothing.
    /// </summary>
    public void SetSkyboxColor()
    {
        Shared.GlobalMapInfo mapInfo = CommonDataCenter.Provider.CurrentMapInfo();
        Skybox skybox = gameObject.GetComponent<Skybox>();

        if (skybox && mapInfo != null)
        {
            int skyboxCubeIndex = mapInfo.skyBox % 1000;


            skybox.material = skyboxMaterials[skyboxCubeIndex];
            // Matching the background colour keeps any area the skybox does not cover close to the
            // sky colour.
            GetComponent<Camera>().backgroundColor = skybox.material.GetColor("_Tint");
        }
    }

    /// <summary>
    /// Plays a camera clip with the camera parented, so the clip's local keyframes play relative to
    /// the character or the podium. Enum values not listed only rewind.
    /// </summary>
    public void PlayCameraAnimation(eCameraAnimation anim)
    {
        // Rewinding first makes a repeated clip start from its first frame instead of continuing.
        animation.Rewind();
        switch (anim)
        {
            case eCameraAnimation.NICESHOT_1:
                // The clip moves the camera in the character's local space, so the same clip
                // frames the shot wherever the character stands.
                transform.parent = GameManager_AI.character.transform;
                animation.Play("Camera");
                break;

            case eCameraAnimation.NICESHOT_2:
                transform.parent = GameManager_AI.character.transform;
                animation.Play("Camera2");
                break;

            case eCameraAnimation.NICESHOT_3:
                transform.parent = GameManager_AI.character.transform;
                animation.Play("Camera3");
                break;
            case eCameraAnimation.PVP_AWARD:

                // 파괴 시점이 언제일지 모르므로, 부모용 오브젝트를 생성하여, 파해처리 시, 부모용만 삭제해줄 수 있게해준다. >> 그게아니라 파괴될일이 없으니 부모오브젝트에 붙여줘보자
                GameObject temp_parent = new GameObject();
                // A new empty parent is made on each call and attached to the podium at (0, 0.25,
                // 1.25). The award clip then plays relative to that point.
                temp_parent.transform.parent = GameManager_AI.instance.Podium.transform;
                temp_parent.transform.localPosition = new Vector3(0, 0.25f, 1.25f);
                temp_parent.transform.localScale = Vector3.one;
                transform.parent = temp_parent.transform;
                animation.Play("PVP_award");

                break;
        }
    }

    /// <summary>
    /// Undoes PlayCameraAnimation: stops any playing clip and detaches the camera, so scripted
    /// placement works in world space again.
    /// </summary>
    public void StopCameraAnimation()
    {
        if (animation.isPlaying)
            animation.Stop();

        if (transform.parent != null)
            transform.parent = null;
    }

    #region GameMode Functions

    /// <summary>
    /// The state is set first and m_vectorList filled after. OnEnter has no case for
    /// RobotHandMoving, so this call is the only place its start position and view point are
    /// stored.
    /// </summary>
    public static void Transit_RobotHandMoving(Vector3 viewPoint)
    {
        instance.SetState(eCameraState.RobotHandMoving);
        instance.OnEnter_RobotHandMoving(viewPoint);
    }

    /// <summary>
    /// Stores the current position as the start and the view point as the end, matching the
    /// RobotHandMoving update.
    /// </summary>
    public void OnEnter_RobotHandMoving(Vector3 viewPoint)
    {
        m_vectorList.Clear();
        m_vectorList.Add(transform.position);
        m_vectorList.Add(viewPoint);
    }

    #region TransitionCamera

    bool isMoving = false;
    Vector3 moveTargetPos;
    /// <summary>
    /// Instant moves place the camera at once and clear isMoving, which ends any easing
    /// Move_Internal on its next loop. Non-instant moves store the target and start the ease.
    /// </summary>
    public void Move(Vector3 targetPos, bool isInstant = true)
    {
        if (isInstant)
        {
            isMoving = false;
            transform.position = targetPos;
        }
        else
        {
            moveTargetPos = targetPos;
            // While a Move_Internal loop is running, a new target more than 0.1 away from its
            // current one makes that loop restart its timing from the current position.
            StartCoroutine("Move_Internal");
        }
    }



    [SerializeField] readonly float LERPING_TIME = 1.0f;

    /// <summary>
    /// Ease-out over LERPING_TIME: the remaining distance is the full distance times (remainTime /
    /// T)². For example, halfway through the time only 25% of the distance is left.
    /// </summary>
    IEnumerator Move_Internal()
    {
        float remainTime = LERPING_TIME;
        Vector3 basePos = transform.position;
        float distance = (moveTargetPos - basePos).magnitude;
        Vector3 movingDir = (moveTargetPos - basePos).normalized;
        Vector3 currentTarget = moveTargetPos;
        isMoving = true;
        while (remainTime > 0 && isMoving)
        {
            // A target that moves more than 0.1 units restarts the full duration from where the
            // camera is now, so the move never jumps.
            if ((currentTarget - moveTargetPos).magnitude > 0.1f)
            {
                remainTime = LERPING_TIME;
                currentTarget = moveTargetPos;
                basePos = transform.position;
                distance = (moveTargetPos - basePos).magnitude;
                movingDir = (moveTargetPos - basePos).normalized;
            }
            // The final step happens at a small positive remainTime, so the camera stops within a
            // tiny fraction of the distance from the target rather than exactly on it.
            transform.position = moveTargetPos - movingDir * distance * remainTime * remainTime / (LERPING_TIME * LERPING_TIME);
            remainTime -= Time.deltaTime;
            yield return null;
        }
        // Both flags are cleared whether the ease completed or was cancelled.
        isMoving = false;
        isViewCameraMoving = false;
        // The last camera position becomes the reference for SetLandingAreaSliderCamera's orbit
        // radius.
        wantPostion = transform.position;
    }


    bool isChangingLook = false;
    Vector3 lookAtTarget;
    /// <summary>
    /// Same instant/eased pattern as Move. The eased version blends the look point rather than the
    /// rotation.
    /// </summary>
    public void LookAt(Vector3 targetLookAt, bool isInstant = true)
    {
        if (isInstant)
        {
            isChangingLook = false;
            transform.LookAt(targetLookAt);
        }
        else
        {
            lookAtTarget = targetLookAt;
            StartCoroutine(LookAt_Internal());
        }
    }


    IEnumerator LookAt_Internal()
    {
        float remainTime = LERPING_TIME;
        // The starting look point is 100 units ahead on the current forward axis, so the blend
        // turns smoothly from the current view to the target.
        Vector3 baseLookAt = transform.TransformPoint(0, 0, 100);
        Vector3 currentTarget = lookAtTarget;
        isChangingLook = true;
        while (remainTime > 0 && isChangingLook)
        {
            if ((currentTarget - lookAtTarget).magnitude > 0.1f)
            {
                remainTime = LERPING_TIME;
                currentTarget = lookAtTarget;
                baseLookAt = transform.TransformPoint(0, 0, 100);
            }
            // Blend factor 1 − (remainTime / T)² eases out. For example, halfway through the time
            // the look point has covered 75% of the way.
            transform.LookAt(Vector3.Lerp(baseLookAt, lookAtTarget, 1 - remainTime * remainTime / (LERPING_TIME * LERPING_TIME)));
            remainTime -= Time.deltaTime;
            yield return null;
        }
        isChangingLook = false;
    }


    bool isChangingAngle = false;
    Vector3 targetEuler;
    /// <summary>
    /// Same instant/eased pattern, blending euler angles directly with Vector3.Lerp.
    /// </summary>
    public void RotateAngle(Vector3 targetEulerAngle, bool isInstant = true)
    {
        if (isInstant)
        {
            isChangingAngle = false;
            transform.eulerAngles = targetEulerAngle;
        }
        else
        {
            targetEuler = targetEulerAngle;
            StartCoroutine(RotateAngle_Internal());
        }
    }


    IEnumerator RotateAngle_Internal()
    {
        float remainTime = LERPING_TIME;
        Vector3 baseEulerAngle = transform.eulerAngles;
        Vector3 currentTarget = targetEuler;
        isChangingAngle = true;
        while (remainTime > 0 && isChangingAngle)
        {
            if ((currentTarget - targetEuler).magnitude > 0.1f)
            {
                remainTime = LERPING_TIME;
                currentTarget = targetEuler;
                baseEulerAngle = transform.TransformPoint(0, 0, 100);
            }
            transform.eulerAngles = Vector3.Lerp(baseEulerAngle, targetEuler, 1 - remainTime * remainTime / (LERPING_TIME * LERPING_TIME));
            remainTime -= Time.deltaTime;
            yield return null;
        }
        isChangingAngle = false;
    }

    bool isChangingFOV = false;
    float TargetFOV;
    /// <summary>
    /// Same instant/eased pattern for field of view, using the same quadratic ease-out as the other
    /// coroutines.
    /// </summary>
    public void ChangeFOV(float targetFOV, bool isInstant = true)
    {
        if (isInstant)
        {
            isChangingFOV = false;
            GetComponent<Camera>().fieldOfView = targetFOV;
        }
        else
        {
            TargetFOV = targetFOV;
            StartCoroutine(ChangeFOV_Internal());
        }
    }


    IEnumerator ChangeFOV_Internal()
    {
        float remainTime = LERPING_TIME;
        float baseFOV = GetComponent<Camera>().fieldOfView;
        float currentTarget = TargetFOV;
        isChangingFOV = true;
        while (remainTime > 0 && isChangingFOV)
        {
            if (currentTarget - TargetFOV > 0.1f)
            {
                remainTime = LERPING_TIME;
                currentTarget = TargetFOV;
                baseFOV = GetComponent<Camera>().fieldOfView;
            }
            GetComponent<Camera>().fieldOfView = Mathf.Lerp(baseFOV, TargetFOV, 1 - remainTime * remainTime / (LERPING_TIME * LERPING_TIME));
            remainTime -= Time.deltaTime;
            yield return null;
        }
        isChangingFOV = false;
    }

    #endregion // End of TransitionCamera

    #region LandingArea

    /// <summary>
    /// Places the camera above and behind the predicted landing area, looking at it, and by default
    /// eases into place. It also switches the shot predictor to tool-select mode and makes coins
    /// transparent; OnExit for the landing view undoes both.
    /// </summary>
    public void SetLandingAreaCamera(bool isChangeFOV, bool instant = false)
    {
        CameraDrag_AI.delta = Vector2.zero;
        Vector3 ballPosition = GameManager_AI.shotPredictor.landingArea.transform.position;

        // The reference camera position is the default offset rotated by the shot angle plus 1.5
        // rad. The viewing direction toward the landing area comes from there.
        Vector3 mainCamPos = GameManager_AI.shot_start_pos + NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle + 1.5f);
        Vector3 dirTarget = (ballPosition - mainCamPos).normalized;
        float targetDist = (ballPosition - GameManager_AI.shot_start_pos).magnitude;
        // Steps back half the shot distance along that direction and rises 20 + distance / 30. For
        // example, a 150-unit shot gives 75 back and 25 up.
        Move(ballPosition - targetDist / 2 * dirTarget + (20 + targetDist / 30) * Vector3.up, instant);

        LookAt(ballPosition, instant);

        if (isChangeFOV)
        {
            // FOV is 70 − 0.2 × distance, always eased. For example, 150 gives 40 and 50 gives 60.
            float fov = 70.0f - 0.2f * targetDist;
            ChangeFOV(fov, false);
        }

        // These two settings stay in effect until the landing view's OnExit switches them back.
        GameManager_AI.shotPredictor.isToolSelectMode = true;
        Flying_ItemManager.SetTransparentAllCoin(true);
    }

    /// <summary>
    /// Orbits the camera around the landing area by the view slider's angle. It acts only while the
    /// landing area is not being picked, no eased Move is running and the slider is above 0.
    /// </summary>
    public void SetLandingAreaSliderCamera(bool instant = true)
    {
        // A slider value of 0 leaves the camera where SetLandingAreaCamera put it. Any positive
        // value switches to the orbit.
        if (GameManager_AI.instance.ShotPredictor.isSelectlandingArea == false && isMoving == false && GameManager_AI.GetInGameUI().ViewSlider.value > 0.0f)
        {
            Vector3 tempLandingPos = GameManager_AI.shotPredictor.landingArea.transform.position;
            Vector3 ball_pos11 = tempLandingPos;
            float dist = NSUtils.GetDistance2D(ball_pos11, GameManager_AI.shot_start_pos);
            ball_pos11 -= GameManager_AI.shot_start_pos;
            // Keeps the direction from the shot start but uses the horizontal distance as the
            // length.
            ball_pos11 = ball_pos11.normalized * dist;
            ball_pos11 += GameManager_AI.shot_start_pos;

            Vector3 direction = (ball_pos11 - GameManager_AI.shot_start_pos + NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager_AI.current_angle - 1.5f)).normalized;
            float targetDist = (ball_pos11 - GameManager_AI.shot_start_pos ).magnitude;

            // Orbit radius is the horizontal distance from the landing area to the position where
            // the last eased Move ended.
            float realDist = NSUtils.GetDistance2D(tempLandingPos, wantPostion);
            // The slider maps 0..1 to 0..360 degrees about world up. For example, 0.25 orbits a
            // quarter turn.
            Quaternion Q = Quaternion.Euler(0, GameManager_AI.GetInGameUI().ViewSlider.value * 360, 0);

            // Height above the landing area is 20 + distance / 30, the same rise
            // SetLandingAreaCamera uses. The instant default keeps the orbit locked to the slider.
            Move(tempLandingPos + (20 + targetDist / 30) * Vector3.up - Q * direction * realDist, instant);

            LookAt(tempLandingPos, instant);
        }
    }
    #endregion // End of LandingArea

    #endregion // End of GameModeFunctions
}
