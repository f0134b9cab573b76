/*
 * Drives a single golf-round camera as a state machine over eCameraState. Game code sends
 * messages, through OnMessage or the static wrappers that forward to the shared instance, and
 * those messages choose the next state. OnEnter places the camera and stores per-state keyframes
 * in m_vectorList, and OnUpdate_GameMode animates from those keyframes each frame. The update
 * often switches state itself on timers or on the ball's position and speed. Smooth moves,
 * look-ats, rotations and FOV changes run as coroutines that read shared target fields and stop
 * when their flag is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Shared;

/// <summary>
/// Takes its state bookkeeping from StateMachine, whose SetState, GetState and
/// GetElapsedTimeInState are read here. This class supplies the OnEnter, OnUpdate, OnExit and
/// OnMessage overrides. Start publishes the component in the static instance field that the static
/// wrappers dereference.
/// </summary>
public class CameraManager : StateMachine<eCameraState, eCameraMessage>
{
	/// <summary>
	/// Selects which mouse axes OnUpdate_DebugMode applies: both yaw and pitch, yaw only, or pitch
	/// only.
	/// </summary>
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

    /// <summary>
    /// Six face textures of a cube skybox, marked serializable so arrays of them can be filled in
    /// the Unity inspector.
    /// </summary>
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

    /// <summary>
    /// Pairs a cube-map index with a tint colour; serializable so skyboxSetting can be filled in
    /// the inspector.
    /// </summary>
    [System.Serializable]
    public class SkyboxSetting
    {
        public int cubeIndex = 0;
        public Color tintColor;
    }

    /// <summary>
    /// Mirrors GetState as read at the top of each OnUpdate_GameMode call; a state change made
    /// later in the same update shows here on the next frame.
    /// </summary>
    public eCameraState g_state = eCameraState.Intro;
    /// <summary>
    /// Set in Start and cleared in OnDestroy. The static wrappers below dereference it, so they may
    /// only be called while the component is alive.
    /// </summary>
    public static CameraManager instance = null;

    /// <summary>
    /// Enabled on entering Shot_Fly_5 and disabled again in OnExit for that state.
    /// </summary>
    public GameObject m_windline;
    public GameObject birdie_effect;

    public static USSequencer introSequence;

    /// <summary>
    /// Flying state picked during StartShot_1..4 and NiceShot_5, with eCameraState.None meaning no
    /// pick yet. Those states reset it to None on entry, choose a value after a delay, and pass it
    /// to SetState on a later frame.
    /// </summary>
    private eCameraState m_flyCam;
    /// <summary>
    /// Last nice-shot animation played. It starts at MAX, which is none of NICESHOT_1..3, so the
    /// first NiceShot_New entry picks one at random.
    /// </summary>
    public eCameraAnimation prev_niceshot_anim = eCameraAnimation.MAX;
    /// <summary>
    /// Last perfect-shot animation. PerfectShot steps it 3, then 2, then 1, then back to 3; the
    /// initial MAX falls into the default branch, so the first perfect shot plays NICESHOT_3.
    /// </summary>
    public eCameraAnimation prev_perfect_shot_anim = eCameraAnimation.MAX;

    /// <summary>
    /// Timing multiplier for putt rolling: Put_Rolling_1_0 uses 2 times it as its look-blend cap,
    /// and Put_Rolling_2_0 passes 0.8 and 1.0 times it to NSUtils.Slope.
    /// </summary>
    const float time_scale = 1.0f;
    /// <summary>
    /// Base camera offset from the ball before rotation. NSUtils.RotateVectorYAxis turns it by
    /// GameManager.current_angle, in radians, in many ready and shot states.
    /// </summary>
    public static readonly Vector3 CAM_OFFSET_DEFAULT = new Vector3(0, 1.148497f, 3.22322f);

    /// <summary>
    /// Factor for the R/T (fly speed) and Y/U (sensitivity) keys in the debug and cheat modes. Each
    /// press multiplies or divides by it, so two R presses take 15 to 15 * 1.2 * 1.2 = 21.6.
    /// </summary>
    public float accelerationRatio = 1.2f;
    public float flySpeed = 15;
    public float rotationSpeedOnKeys = 50;
    public RotationAxes axes = RotationAxes.MouseXAndY;
    /// <summary>
    /// Degrees per second per unit of mouse axis in debug mouse-look; the accumulated pitch is
    /// clamped to minimumY..maximumY, which is -60..60.
    /// </summary>
    public float sensitivity = 150;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;
    /// <summary>
    /// FOV saved when the slow-motion putt zoom begins; any value at or below zero means nothing is
    /// saved. OnUpdate_GameMode restores it and resets it to -1 once slow motion ends or the ball
    /// settles.
    /// </summary>
    public float fRestoreFOV_Slowmo = -1f;

    public static readonly float CAM_FOV_NORMAL = 50.0f;
    public static readonly float CAM_FOV_ZOOM = 20.0f;
    /// <summary>
    /// Drag distance spanned by each of the two segments in CalcPuttingCameraPosition. Drag 0..320
    /// moves the camera from behind the ball to overhead, and 320..640 moves it from overhead down
    /// toward the target end.
    /// </summary>
    public static readonly float CAM_PUTT_SENSITIVE = 320.0f;
    /// <summary>
    /// Compared against the squared horizontal ball-to-hole distance, so the slow-motion zoom
    /// covers a radius of about 0.99 units, the square root of 0.98.
    /// </summary>
    public static readonly float AUTOZOOM_DIST = 0.98f;

    /// <summary>
    /// Scales CameraDirectionController.deltaVector into pitch and yaw degrees. The flying, rolling
    /// and hole states subtract it after setting their pose, so the player can pan a computed view.
    /// </summary>
    float panningScale = 0.1f;
    /// <summary>
    /// PVP intro timing: seq_play_time is PLAY_TIME shared among the players, cur_play_time counts
    /// up within the current player's turn, and seq_count is the slot being shown.
    /// </summary>
    float seq_play_time = 0;
    float cur_play_time = 0;
    int player_count = 0;
    int seq_count = 0;
    /// <summary>
    /// Scratch keyframes shared by OnEnter and OnUpdate_GameMode. OnEnter cases clear and refill
    /// the list in a fixed order, and the matching update case reads it by index, so the two sides
    /// must agree on the layout.
    /// </summary>
    List<Vector3> m_vectorList = new List<Vector3>();
    /// <summary>
    /// Written at the top of every OnMessage before any transition. It holds the state that was
    /// active when the latest message arrived, even if that message changed nothing.
    /// </summary>
    eCameraState prevCameraState = eCameraState.Intro;
    /// <summary>
    /// Total seconds of the PVP intro, divided equally among the players; with 2 players each gets
    /// 2 seconds.
    /// </summary>
    readonly float PLAY_TIME = 4.0f;
    /// <summary>
    /// One flag per player slot 0..3, used by the PVP intro to skip empty slots.
    /// </summary>
    bool[] is_player_exist = new bool[4];
    /// <summary>
    /// Fade panel fetched on entering Intro_PVP; the Intro_PVP update calls it near the end of each
    /// player's turn.
    /// </summary>
    private Panel_Black black_panel;

    public Material[] skyboxMaterials;
    public SkyboxCube[] skyboxCubeMaps;
    public SkyboxSetting[] skyboxSetting;
	/// <summary>
	/// Accumulated mouse pitch for debug mouse-look. It is kept apart from the transform so it can
	/// be clamped before being written as the negated x angle.
	/// </summary>
	private float rotationY = 0f;
    /// <summary>
    /// Read by the landing-area update, which skips the slider camera while it is true;
    /// Move_Internal clears it when a smooth move ends.
    /// </summary>
    public bool isViewCameraMoving = false;
	/// <summary>
	/// Cycling indexes into the PVP offset lists, advanced by Init_PVP_User_Shot_Scene; each wraps
	/// to 0 after the last entry of the list it indexes.
	/// </summary>
	private int shot_camera_index = 0;
	private int putt_camera_index = 0;

    /// <summary>
    /// FOV used by the top-view ball-placement mode; the scroll wheel multiplies or divides it by
    /// 1.2.
    /// </summary>
    protected float cheatFOV = 3.0f;
    /// <summary>
    /// Ball-placement modes: F4 toggles the close view, and F7 or RightShift toggles the top view.
    /// OnUpdate refuses each toggle while the other mode is on.
    /// </summary>
    private bool bShotPosCheatMode = false;
    private bool bShotPosCheatMode_TopView = false;

    /// <summary>
    /// Offset-editor modes toggled by V and B. Turning one on turns the other off, and it sets
    /// bRefreshCam_Editor so the next editor update snaps to the selected offset.
    /// </summary>
    private bool bShotCamEditMode = false;
    private bool bPuttCamEditMode = false;
    private bool bRefreshCam_Editor = false;
    /// <summary>
    /// Index into the PVP offset list being edited; the editor updates clamp it to that list's
    /// range on every call.
    /// </summary>
    protected int iCamEditIdx = 0;

    /// <summary>
    /// Set together with the editor toggles when V or B is pressed.
    /// </summary>
    public static bool bDebugMode = false;

    #region TopViewPutt Variables
    /// <summary>
    /// Backing fields for the orthographic sizes of the top-view putt and the map view; writes go
    /// through the clamping properties below.
    /// </summary>
    static float topviewPutSize = 35f;
    static float mapViewSize = 100f;
    /// <summary>
    /// Top-view putt size, clamped to 1..324 on write. Setting 0.5 stores 1, and setting 400 stores
    /// 324.
    /// </summary>
    public static float top_view_put_size
    {
        get
        {
            return topviewPutSize;
        }
        set
        {
            topviewPutSize = Mathf.Min(Mathf.Max(1f, value), 324f);
        }
    }
    /// <summary>
    /// Map-view size, clamped on write to at most 324. The floor is 1 during
    /// InGameState.PUTT_STEP_1 and 5 otherwise, so writing 3 stores 3 while putting and 5
    /// elsewhere.
    /// </summary>
    public static float map_view_size
    {
        get
        {
            return mapViewSize;
        }
        set
        {
            mapViewSize = Mathf.Min(Mathf.Max(GameManager.GetCurrentState() == InGameState.PUTT_STEP_1 ? 1f : 5f, value), 324f);
        }
    }
    #endregion TopViewPutt Variables

    #region ViewCameraMove
    /// <summary>
    /// Duration in seconds of each smooth Move, LookAt, RotateAngle or ChangeFOV blend. The timer
    /// restarts whenever the blend's target changes.
    /// </summary>
    private readonly float LERPING_TIME = 1f;
    /// <summary>
    /// Each flag marks its coroutine as running and also serves as its cancel switch. The instant
    /// form of the method clears the flag, and the loop ends on its next frame; the landing view's
    /// OnExit also clears the move and look flags. The target fields are read every frame, so
    /// storing a new target retargets a running loop.
    /// </summary>
    private bool isMoving = false;
    private Vector3 moveTargetPos = new Vector3();
    private bool isChangingLook = false;
    private Vector3 lookAtTarget = new Vector3();
    private bool isChangingAngle = false;
    private Vector3 targetEuler = new Vector3();
    private bool isChangingFOV = false;
    private float TargetFOV = 0;
    #endregion ViewCameraMove
    /// <summary>
    /// Order used by ChangeReadyToShotCamera: index 0 is Normal, 1 is Side and 2 is Wide. Toggling
    /// steps forward through this order and wraps back to 0.
    /// </summary>
    private static readonly eCameraState[] CAMERA_STATE_TYPE = {	eCameraState.ReadyToShot_Normal,    // 카메라 관련 버튼 눌러서 보는 뷰 타입.
                                                                eCameraState.ReadyToShot_Side,
                                                                eCameraState.ReadyToShot_Wide};

    /// <summary>
    /// Camera position recorded when a smooth Move finishes. The slider camera uses its horizontal
    /// distance to the landing area as the orbit radius.
    /// </summary>
    public Vector3 wantPostion = Vector3.zero;

    /// <summary>
    /// Offset from the current PVP player's character, stored in that character's own frame and
    /// rotated by the character's yaw before use.
    /// </summary>
    private Vector3 user_shotscene_offset = new Vector3(0, 0, 0);
    /// <summary>
    /// Extra yaw in radians (0.25, about 14.3 degrees) added to the aim angle in ReadyToShot_Normal
    /// and Character_Result_View.
    /// </summary>
    static float camAngleOffset = 0.25f;

    
    /// <summary>
    /// Base euler angles, yaw 180, from which the aim angle is subtracted in degrees to face the
    /// camera along the shot.
    /// </summary>
    private static readonly Vector3 CAM_ROTATION_DEFAULT = new Vector3(0, 180, 0);

#region NiceShot_Camera
    /// <summary>
    /// Fixed position and rotation pairs for the scripted nice-shot views. Each position is rotated
    /// by current_angle and each rotation's yaw is reduced by the same angle in degrees, so the
    /// views follow the aim direction.
    /// </summary>
    private static readonly Vector3 CAM_OFFSET_NICESHOT_1 = new Vector3(-1.72f, 1.06f, 1.15f);
    private static readonly Vector3 CAM_ROTATION_NICESHOT_1 = new Vector3(8.8671f, 126.36f, -7.0f);

    private static readonly Vector3 CAM_OFFSET_NICESHOT_2 = new Vector3(0.4554f, 1.122f, -2.82f);
    private static readonly Vector3 CAM_ROTATION_NICESHOT_2 = new Vector3(10.0f, 354.0f, 0);

    private static readonly Vector3 CAM_OFFSET_NICESHOT_3 = new Vector3(1.55f, 0.422f, 1.552f);
    private static readonly Vector3 CAM_ROTATION_NICESHOT_3 = new Vector3(339.0f, 210.0f, 1.504f);
#endregion NiceShot_Camera 

#region PVP_Camera
    /// <summary>
    /// Static camera offsets for PVP shot and putt scenes. Initialize_CamOffset_PVP rebuilds them,
    /// and the V and B editor modes can overwrite entries at run time.
    /// </summary>
    private static List<Vector3> PVP_SHOT_CAM_OFFSET = new List<Vector3>();
    private static List<Vector3> PVP_PUTT_CAM_OFFSET = new List<Vector3>();
#endregion PVP_Camera

    /// <summary>
    /// Picks the skybox material from the map's skyBox value modulo 1000, so 2003 selects index 3,
    /// and copies that material's _Tint colour into the camera background. It does nothing without
    /// a Skybox component or map info, and the index must lie inside skyboxMaterials.
    /// </summary>
    public void SetSkyboxColor()
    {
        Shared.GlobalMapInfo info = CommonDataCenter.Provider.CurrentMapInfo();
        Skybox skybox = this.gameObject.GetComponent<Skybox>();
        if (skybox && info != null)
        {
            int skyboxKind = info.skyBox % 1000;
            skybox.material = skyboxMaterials[skyboxKind];
            camera.backgroundColor = skybox.material.GetColor("_Tint");
        }
    }

	/// <summary>
	/// Map-view panning. delta is the joystick input for the current frame, which the MapView
	/// update consumes and zeroes; delta_exploring is the running total in aim-relative axes.
	/// </summary>
	public static Vector2 delta_exploring = Vector2.zero;
	public static Vector2 delta = Vector2.zero;

    #region Static Methods For GameManager
    /// <summary>
    /// The static wrappers below forward to the live instance, so game code can drive the camera
    /// without holding a reference to it.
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

    /// <summary>
    /// Sets the next ready-to-shot view and returns it. With -1 it steps Normal to Side to Wide and
    /// back to Normal. A current state that is not in the list counts as index 0, so the step goes
    /// to Side. A valid typeIndex jumps straight to that view.
    /// </summary>
    public static eCameraState ChangeReadyToShotCamera(int typeIndex = -1)
    {
        int currentIndex = 0, nextIndex = 0;
        eCameraState destState = eCameraState.Intro;

        // 현재 상태의 index를 찾는다.
        for (int i = 0; i < CAMERA_STATE_TYPE.Length; i++)
        {
            var state = CAMERA_STATE_TYPE[i];
            if (GetCurrentState() == state)
            {
                currentIndex = i;
                break;
            }
        }

        // typeIndex 가 -1이면 Toggle (Wide, Normal, Side 순서대로)
        if (typeIndex == -1)
        {
            if (currentIndex == CAMERA_STATE_TYPE.Length - 1)
            {
                // 현재 index가 marginIndex면 최초 Index.
                nextIndex = 0;
            }
            else
            {
                nextIndex = currentIndex + 1;
            }
        }
        else
        {
            // index out of range.
            if (typeIndex > CAMERA_STATE_TYPE.Length - 1 || typeIndex < 0)
            {
                // Out-of-range index: no transition happens, and Intro is returned to the caller.
                return destState;
            }

            nextIndex = typeIndex;
        }
        destState = CAMERA_STATE_TYPE[nextIndex];
        // 상태를 전이
        SetState_Static(destState);

        // 전이될 상태를 반환.
        return destState;
    }

    /// <summary>
    /// Camera position projected onto the ground plane as (x, z).
    /// </summary>
    public static Vector2 Position2D
    {
        get { return new Vector2(instance.transform.position.x, instance.transform.position.z); }
    }

    public static float CameraOrthographicSize
    {
        get { return instance.camera.orthographicSize; }
    }

    public static void StaticSendMessage(eCameraMessage message)
    {
        instance.SendMessage(message);
    }

    public static Vector3 WorldToScreen(Vector3 worldPos)
    {
        return instance.camera.WorldToScreenPoint(worldPos);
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
        return instance.camera.fieldOfView;
    }

    public static float GetCameraWidth()
    {
        return instance.camera.pixelWidth;
    }

    public static float GetCameraHeight()
    {
        return instance.camera.pixelHeight;
    }

    public static void SetCameraFOV(float value, bool isInstant = true)
    {
        instance.ChangeFOV(value, isInstant);
    }

    /// <summary>
    /// Tests an axis-aligned box against the six frustum planes of the camera. It returns true when
    /// the box lies inside the frustum or crosses it.
    /// </summary>
    public static bool IsInViewFrustrum(Bounds bounds)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(instance.camera);
        return GeometryUtility.TestPlanesAABB(planes, bounds);
    }

    public static void Show_Birdie_Effect()
    {
        instance.birdie_effect.SetActive(true);
    }

    public static void Hide_Birdie_Effect()
    {
        instance.birdie_effect.SetActive(false);
    }

    #endregion 

    /// <summary>
    /// Publishes the singleton and starts the base state machine in None. It then fills the PVP
    /// offset lists that the PVP scene states and the editor modes index into.
    /// </summary>
    void Start() 
    {
        instance = this;
        Initialize(eCameraState.None, true);
        Initialize_CamOffset_PVP();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Places the camera and records keyframes when a state begins. Many cases reset the near clip
    /// plane to 0.5 and set the FOV, because earlier states such as Shot_ZoomIn or Shot_Fly_4 leave
    /// a very narrow FOV.
    /// </summary>
    protected override void OnEnter(eCameraState state)
    {
        switch (state)
        {
            case eCameraState.Intro:

                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                Flying_ItemManager.SetTransparentAllCoin(false);
                // Places the camera behind the guide cone along its camera direction, 50 + 300 /
                // (y + 10) units back and 5 units up. A cone at height 0 gives 80 units back, and
                // higher cones bring it closer to 50. When the cone is within 1 unit of the hole
                // cup, the position is kept and only the look direction changes.
                if (NSUtils.GetDistance(GameManager.GetGuideConePos(), Ground.HOLECUP_POSITION) > 1f)
                {
                    Vector3 dir = GameManager.GetGuideConeCamDir();
                    transform.position = GameManager.GetGuideConePos() - dir * (50 + 300f / (GameManager.GetGuideConePos().y + 10f)) + new Vector3(0, 5f, 0);
                }

                transform.LookAt(GameManager.GetGuideConePos());

                break;

            case eCameraState.Intro_PVP:

                // Intro_PVP runs only in PVP or versus mode; otherwise the state is entered but
                // nothing is set up.
                if (CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
                {
                    return;
                }

                GameManager.is_pvp_intro_end = false;

                // Marks the occupied slots from the PVP user list; each slotNum must be 0..3 to
                // fit the 4-element array.
                player_count = CommonDataCenter.m_PVPUserInfoUI_ItemList.Count;
                is_player_exist = new bool[4];

                for (int index = 0; index < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; index++)
                {
                    is_player_exist[CommonDataCenter.m_PVPUserInfoUI_ItemList[index].slotNum] = true;
                }

                seq_count = 0;
                // Splits PLAY_TIME across the players; for example, 3 players get 4 / 3 = 1.33
                // seconds each.
                seq_play_time = PLAY_TIME / player_count;
                cur_play_time = 0;
                InGameUserMeta.rand = 0;

                black_panel = PanelManager.GetPanel("InGame_Black").GetComponent<Panel_Black>();

                // Starts the sequence at the lowest occupied slot; if no slot is occupied,
                // seq_count stays 0.
                for (int index = 0; index < 4; index++)
                {
                    if (is_player_exist[index] == true)
                    {
                        seq_count = index;
                        break;
                    }
                }

                if (seq_count >= 0)
                {
                    // Poses the first player and takes that player's intro keyframes. Entry 0 is
                    // the camera offset and entry 1 the look offset, both relative to the
                    // character and rotated by current_angle in the update. Entry 2 carries the
                    // FOV in its x component.
                    var user = GameManager.GetUserData(seq_count);
                    user.SetReady(GameManager.shot_start_pos, user.mainChar.body_index);
                    var ptList = user.PlayPVPIntro();
                    GameManager.GetInGameUI().OnMsg_PlayPVPIntro_UserInfo(seq_count, true, false);

                    m_vectorList.Clear();
                    m_vectorList.Add(ptList[0]);
                    m_vectorList.Add(ptList[1]);
                    m_vectorList.Add(ptList[2]);
                    SoundManager.PlayEffectSound(eEffectSound.PVP_INTRO, 0);
                }
                break;

                
            case eCameraState.ReadyToShot_Normal:
                {
                    ChangeFOV(CAM_FOV_NORMAL);

                    camera.nearClipPlane = 0.5f;

                    // Turns the offset by the aim angle plus camAngleOffset. The yaw, in degrees,
                    // is reduced by the same angle so the camera faces along the shot.
                    Vector3 pos = (NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle + camAngleOffset));
                    transform.position = GameManager.shot_start_pos + pos;
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * ((GameManager.current_angle + camAngleOffset) * Mathf.Rad2Deg);

                    // Resets drag input so the update starts this view at its lowest height.
                    CameraDrag.delta = Vector2.zero;
                    GameManager.GetInGameUI().SetCurrentAngleInfo(state);
                }
                break;

            case eCameraState.ReadyToShot_Side:
                {
                    // Horizontal direction perpendicular to the shot. The camera sits 60 units to
                    // that side and 20 units up, and it watches a point between the ball and the
                    // landing area.
                    Vector3 dir = -Vector3.Cross(GameManager.shot_direction, Vector3.up);
                    Move(GameManager.shot_start_pos + CAM_OFFSET_DEFAULT + 60f * dir + 20f * Vector3.up);
                    // The look point lies clamp(3.5 / sqrt(d), 0.2, 1) of the way to the landing
                    // area: d = 100 gives 0.35, d = 400 hits the 0.2 floor, and any d under about
                    // 12.25 looks straight at it. The FOV is max(50, d / 8 + 22.5), so d = 300
                    // gives 60.
                    LookAt(Vector3.Lerp(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position, Mathf.Max(0.2f, Mathf.Min(1f, 3.5f / Mathf.Sqrt(NSUtils.GetDistance2D(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position))))));
                    ChangeFOV(Mathf.Max(CAM_FOV_NORMAL, NSUtils.GetDistance2D(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position) / 8 + 22.5f));

                    CameraDrag.delta = Vector2.zero;
                    GameManager.GetInGameUI().SetCurrentAngleInfo(state);
                }
                break;


#region ReadyToShot_Top
            case eCameraState.ReadyToShot_Top:
                ChangeFOV(CAM_FOV_NORMAL);

				camera.nearClipPlane = 0.5f;

                Move(GameManager.shot_start_pos + 15 * Vector3.up);
                // Top view: 15 units above the ball, yaw taken from the aim angle, and pitched
                // down 67 degrees.
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg + (Vector3.right * 67);

                CameraDrag.delta = Vector2.zero;
                GameManager.GetInGameUI().SetCurrentAngleInfo(state);
                break;
#endregion

            case eCameraState.ReadyToShot_Wide:
                ChangeFOV(CAM_FOV_NORMAL);

                camera.nearClipPlane = 0.5f;
                // Wide view: the default offset raised 1.5 units and pushed 3 units further back,
                // without camAngleOffset.
                Vector3 ca = CAM_OFFSET_DEFAULT + (new Vector3(0, 1.5f, 3f));
                Vector3 posA = NSUtils.RotateVectorYAxis(ca, GameManager.current_angle);

                transform.position = GameManager.shot_start_pos + posA;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg;

                CameraDrag.delta = Vector2.zero;
                GameManager.GetInGameUI().SetCurrentAngleInfo(state);
                break;

#region ReadyToShot_2
            case eCameraState.ReadyToShot_2:
                {
                    ChangeFOV(CAM_FOV_NORMAL);

				    camera.nearClipPlane = 0.5f;
				    // Same placement as the default offset without camAngleOffset.
				    // Transit_Before_Fly and Transit_StartShot each give this state its own
				    // follow-up state.
				    Vector3 pos2 = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + pos2;
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg;
                }
                break;
#endregion
            case eCameraState.ReadyToShot_Landing:
                // Moves smoothly to the landing-area overview with a FOV blend. The slider is
                // reset to 0, which keeps the per-frame slider camera idle until the player moves
                // it.
                SetLandingAreaCamera(true);
                GameManager.GetInGameUI().OnMsg_OnEnterLandingArea();
                GameManager.GetInGameUI().SetActiveChangeCamButton(false);

                GameManager.GetInGameUI().ViewSlider.value = 0;
                GameManager.GetInGameUI().ViewSlider.gameObject.SetActive(true);
                GameManager.GetInGameUI().ShotGauge.gameObject.SetActive(false);

                GameManager.instance.pvpUserEffectManager.Show();
                SoundManager.PlayEffectSound(eEffectSound.SHOW_RANDING_AREA,0);
                
                break;

            case eCameraState.Swing:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;

                    camera.nearClipPlane = 0.5f;
                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    // Stores three keyframes: entry 0 is the start angles, entry 1 those angles
                    // pitched up 10 degrees, and entry 2 the local position lowered 0.5. The
                    // update eases toward entry 2 while pitching up.
                    m_vectorList.Clear();
                    m_vectorList.Add(transform.eulerAngles);
                    m_vectorList.Add(new Vector3(camera.transform.eulerAngles.x - 10, camera.transform.eulerAngles.y, camera.transform.eulerAngles.z));
                    m_vectorList.Add(new Vector3(camera.transform.localPosition.x, camera.transform.localPosition.y - 0.5f, camera.transform.localPosition.z));
                }
                break;

#region NiceShot_1, 2, 3, 4, 5, Stop
            case eCameraState.NiceShot_1:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    // NiceShot_1..3 share one layout: entry 0 is the start position, entry 1 the
                    // position 0.2 units further forward in camera space, and entry 2 the euler
                    // angles. The Translate only computes entry 1; the update puts the camera back
                    // on entry 0 before moving.
                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);
                    transform.Translate(0, 0, 0.2f, Space.Self);
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;

            case eCameraState.NiceShot_2:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;
                    // NiceShot_2 uses the first nice-shot offset pair, and NiceShot_3 below uses
                    // the second.
                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_1, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset; ;
                    transform.eulerAngles = CAM_ROTATION_NICESHOT_1 - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);
                    transform.Translate(0, 0, 0.2f, Space.Self);
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;

            case eCameraState.NiceShot_3:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;
                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_2, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_NICESHOT_2 - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);
                    transform.Translate(0, 0, 0.2f, Space.Self);
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;

            case eCameraState.NiceShot_4:
                {
                    camera.fieldOfView = 70;
                    camera.nearClipPlane = 0.5f;

                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_3, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_NICESHOT_3 - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    // NiceShot_4 holds a fixed wide shot at FOV 70 with no keyframes. Its update
                    // leaves the camera still until Transit_StartShot switches to NiceShot_5 from
                    // the same pose.
                    m_vectorList.Clear();
                }
                break;

            case eCameraState.NiceShot_5:
                {
                    camera.fieldOfView = 70;
                    camera.nearClipPlane = 0.5f;

                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_NICESHOT_3, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_NICESHOT_3 - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);

                    // Same layout as NiceShot_1..3, but the push is 0.5 units. m_flyCam is reset
                    // so the update first shakes in and then chooses the flying camera.
                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);
                    transform.Translate(0, 0, 0.5f, Space.Self);
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                    m_flyCam = eCameraState.None;
                }
                break;
            case eCameraState.NiceShot_Stop:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;
                    Vector3 offset = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle);
                    transform.position = GameManager.shot_start_pos + offset;
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);


                    // Entries 0 and 1 are the same position here. The NiceShot_Stop update orbits
                    // the live ball instead of reading these entries.
                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;
#endregion

            case eCameraState.NiceShot_New:
                // Picks the next nice-shot animation. If the previous pick is not one of the
                // three, bunker starts draw from the first two and other shots draw from all
                // three. Otherwise the previous value is stepped using the enum's ordering. The
                // result is stored so the next nice shot continues from it.
                if (GameManager.is_start_bunker)
                {
                    if (prev_niceshot_anim != eCameraAnimation.NICESHOT_1 && prev_niceshot_anim != eCameraAnimation.NICESHOT_2 && prev_niceshot_anim != eCameraAnimation.NICESHOT_3)
                    {
                        int animNum = UnityEngine.Random.Range(0, 2);
                        if (animNum == 0) prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                        else if (animNum == 1) prev_niceshot_anim = eCameraAnimation.NICESHOT_2;
                    }
                    else if (prev_niceshot_anim >= eCameraAnimation.NICESHOT_1)
                    {
                        prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                    }
                    else
                    {
                        prev_niceshot_anim += 1;
                    }
                }
                else
                {
                    if (prev_niceshot_anim != eCameraAnimation.NICESHOT_1 && prev_niceshot_anim != eCameraAnimation.NICESHOT_2 && prev_niceshot_anim != eCameraAnimation.NICESHOT_3)
                    {
                        int animNum = UnityEngine.Random.Range(0, 3);
                        if (animNum == 0) prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                        else if (animNum == 1) prev_niceshot_anim = eCameraAnimation.NICESHOT_2;
                        else if (animNum == 2) prev_niceshot_anim = eCameraAnimation.NICESHOT_3;
                    }
                    else if (prev_niceshot_anim >= eCameraAnimation.NICESHOT_2)
                    {
                        prev_niceshot_anim = eCameraAnimation.NICESHOT_1;
                    }
                    else
                    {
                        prev_niceshot_anim += 1;
                    }
                }

                // Parents the camera to the character and plays the clip; the update detaches the
                // camera after 3.8 seconds.
                PlayCameraAnimation(prev_niceshot_anim);
                break;

            case eCameraState.PerfectShot:
                // Cycles NICESHOT_3, NICESHOT_2, NICESHOT_1 in that order. Any other previous
                // value, including the initial MAX, restarts at NICESHOT_3.
                switch (prev_perfect_shot_anim)
                {
                    case eCameraAnimation.NICESHOT_3:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_2;
                        break;
                    case eCameraAnimation.NICESHOT_2:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_1;
                        break;
                    case eCameraAnimation.NICESHOT_1:
                    default:
                        prev_perfect_shot_anim = eCameraAnimation.NICESHOT_3;
                        break;
                }
                PlayCameraAnimation(prev_perfect_shot_anim);
                break;
#region StartShot_1,2,3,4
            // StartShot states begin from wherever the previous state left the camera. Entry 0
            // keeps the entry angles as a pitch limit for the update, and setting m_flyCam to None
            // makes the update pick a flying camera later.
            case eCameraState.StartShot_1:
                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);

                m_flyCam = eCameraState.None;
                break;

            case eCameraState.StartShot_2:
                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);

                m_flyCam = eCameraState.None;
                break;

            case eCameraState.StartShot_3:
                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                // Entry 1 is the current position, and entry 2 is a point 2 units back along the
                // camera's own z axis and 0.5 lower in world y. The camera is returned to entry 1
                // so the update can ease from 1 to 2 over 0.7 seconds.
                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);
                m_vectorList.Add(transform.position);
                transform.Translate(0, 0, -2.0f, Space.Self);
                transform.Translate(0, -0.5f, 0, Space.World);
                m_vectorList.Add(transform.position);
                transform.position = m_vectorList[1];

                m_flyCam = eCameraState.None;
                break;

            case eCameraState.StartShot_4:
                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                m_vectorList.Clear();
                m_vectorList.Add(transform.eulerAngles);
                m_vectorList.Add(transform.position);

                m_flyCam = eCameraState.None;
                break;
#endregion

#region PutVelocityState ( Shot_Fly_NiceShot_1, Shot_Fly_NiceShot_2, Shot_Fly_1, Shot_Fly_2, Shot_Fly_3, Shot_Fly_4, Shot_Fly_5, Shot_Bounce_Rolling, Shot_Bounce_Rolling_NiceShot, Shot_Rotate_To_HoleCup, Shot_ZoomIn )
            case eCameraState.Shot_Fly_NiceShot_1:
                {
                    camera.fieldOfView = 60;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 vel = Ball.GetBallVel();
                    Vector3 velNormalized = vel.normalized;

                    // The offset direction is the normalized velocity plus 0.3 of a unit vector
                    // perpendicular to it, which puts the camera slightly beside the ball's path.
                    // Entry 1 keeps the launch velocity, whose y the update compares with the
                    // current vertical speed.
                    Vector3 camPosDir = vel.normalized;
                    camPosDir.y += 1.0f;
                    camPosDir = velNormalized + (Vector3.Cross(velNormalized, camPosDir).normalized * 0.3f);

                    m_vectorList.Add(camPosDir);
                    m_vectorList.Add(vel);
                }
                break;

            case eCameraState.Shot_Fly_NiceShot_2:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 ballPos = Ball.GetBallPos();
                    float time = 2.0f;
                    Vector3 vel = Ball.GetBallVel();
                    vel.y = 0;
                    // Predicts the ball 2 seconds ahead: horizontal travel is scaled by 1.3 and
                    // the height drops by 4.9 * 4 * 1.6 = 31.36 units, ignoring the current
                    // vertical speed. If that height falls below the hole-cup height over
                    // out-of-bounds ground, it is raised to it; elsewhere, below the ground, it is
                    // set to 10 above the ground.
                    Vector3 pos = ballPos + vel * time * 1.3f;
                    float height = ballPos.y - 4.9f * (time * time) * 1.6f;

                    Vector3 dest = Ground.IntersectPoint(pos.x, pos.z, out GameManager.hitCollisionName);
                    if (GameManager.hitCollisionName == "OB" && height < Ground.HOLECUP_POSITION.y) height = Ground.HOLECUP_POSITION.y;
                    else if (GameManager.hitCollisionName != "OB" && height < dest.y) height = dest.y + 10f;


                    pos.y = height;

                    m_vectorList.Add(pos);
                    m_vectorList.Add(ballPos);
                }
                break;

            case eCameraState.Shot_Fly_1:
                {
                    camera.fieldOfView = 60;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    var vel = Ball.GetBallVel();
                    // The heading angle of the horizontal velocity plus 90 degrees gives a vector
                    // perpendicular to the flight, scaled to 6 units. Entry 1 holds a random
                    // starting phase for the orbit, in radians.
                    float angle = Mathf.Atan(vel.z / vel.x);
                    angle += Mathf.PI / 2;
                    Vector3 cbd = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                    cbd = cbd.normalized * 6;
                    m_vectorList.Add(cbd);

                    Vector3 rot = new Vector3(Random.Range(0, Mathf.PI * 2.0f), 0, 0);
                    m_vectorList.Add(rot);
                }
                break;

            case eCameraState.Shot_Fly_2:
                {
                    camera.fieldOfView = 60;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 vel = Ball.GetBallVel();
                    Vector3 velNormalized = vel.normalized;

                    Vector3 camPosDir = vel.normalized;
                    camPosDir.y += 1.0f;
                    camPosDir = velNormalized + (Vector3.Cross(velNormalized, camPosDir).normalized * 0.3f);

                    m_vectorList.Add(camPosDir);
                    m_vectorList.Add(vel);
                }
                break;

            case eCameraState.Shot_Fly_3:
                {
                    camera.fieldOfView = 60;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 vel = Ball.GetBallVel();
                    Vector3 ballPos = Ball.GetBallPos();
                    // vy / 9.8 is the time to the top of the arc. The camera sits under that point
                    // horizontally, 10 units below the ball's current height but at least 1 unit
                    // above the ground, then shifts 10 units sideways. It stays fixed while the
                    // update tracks the ball.
                    float time = vel.y / 9.8f;
                    Vector3 vel2 = vel;
                    vel2.y = 0;
                    Vector3 pos = ballPos + vel2 * time;
                    pos.y -= 10;
                    Vector3 pos2 = Ground.IntersectPoint(pos.x, pos.z);

                    if (pos2.y + 1 > pos.y)
                    {
                        pos.y = pos2.y + 1.0f;
                    }

                    pos += Vector3.Cross(new Vector3(0, 1f, 0), vel2).normalized * 10.0f;
                    m_vectorList.Add(pos);
                }
                break;

            case eCameraState.Shot_Fly_4:
                {
                    camera.fieldOfView = 3.0f;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear(); 

                    Vector3 vel = Ball.GetBallVel();
                    Vector3 ballPos = Ball.GetBallPos();
                    // The camera sits at the predicted apex y0 + vy t - 4.9 t^2 with t = vy / 9.8,
                    // which adds vy^2 / 19.6. For vy = 19.6 that is 2 seconds and 19.6 units
                    // higher. With FOV 3 it looks back at the launch point kept in entry 1.
                    float time = vel.y / 9.8f;
                    Vector3 vel2 = vel;
                    vel2.y = 0;
                    Vector3 pos = ballPos + vel2 * time;
                    pos.y = ballPos.y + vel.y * time - 4.9f * (time * time);
                    m_vectorList.Add(pos);
                    m_vectorList.Add(ballPos);
                }
                break;

            case eCameraState.Shot_Fly_5:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    // Entries: 0 is the start position, 1 the start angles, 2 the ball position
                    // and 3 the launch velocity. The update uses entry 3's y to time its chase.
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                    m_vectorList.Add(Ball.GetBallPos());
                    m_vectorList.Add(Ball.GetBallVel());
                    m_windline.gameObject.SetActive(true);
                }
                break;
                
            case eCameraState.Shot_Bounce_Rolling:
                {
                    camera.fieldOfView = 60;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();

                    // Entry 0 is the start position that the rolling update eases away from over 5
                    // seconds.
                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;

            case eCameraState.Shot_Bounce_Rolling_NiceShot:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();

                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.eulerAngles);
                }
                break;

            case eCameraState.Shot_Rotate_To_HoleCup:
                {
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 ballPos = Ball.GetBallPos();
                    m_vectorList.Add(ballPos);

                    // Unsigned angle between the hole-to-ball direction and the ball-to-camera
                    // direction, both flattened to the ball's height. NSUtils.AngleDir supplies
                    // the sign of the turn.
                    float angle = Vector3.Angle((ballPos - Ground.HOLECUP_POSITION).normalized, new Vector3(transform.position.x, ballPos.y, transform.position.z) - ballPos);
                    float addAngle = NSUtils.AngleDir((ballPos - Ground.HOLECUP_POSITION).normalized, -(new Vector3(transform.position.x, ballPos.y, transform.position.z) - ballPos), new Vector3(0, 1f, 0)) * angle;

                    float targetDistance = (new Vector3(transform.position.x, ballPos.y, transform.position.z) - ballPos).magnitude - 3.5f;
                    // Entry 1 stores per-second rates of angle / 1.5 and (distance - 3.5) / 1.5.
                    // Over the 1.5-second update the camera turns the full angle around the ball
                    // and closes to about 3.5 units; a camera 13.5 units away closes at 6.67 units
                    // per second. Entry 2 is the hole at ball height.
                    m_vectorList.Add(new Vector3(addAngle / 1.5f, targetDistance / 1.5f, 0));
                    m_vectorList.Add(new Vector3(Ground.HOLECUP_POSITION.x, ballPos.y, Ground.HOLECUP_POSITION.z));
                }
                break;
            case eCameraState.Shot_ZoomIn:
                {
                    camera.fieldOfView = 10.0f;
                    camera.nearClipPlane = 0.5f;

                    Vector3 ballPos = Ball.GetBallPos();

                    m_vectorList.Clear();
                    m_vectorList.Add(transform.position);

                    Vector3 holePos = new Vector3(Ground.HOLECUP_POSITION.x, ballPos.y, Ground.HOLECUP_POSITION.z);
                    Vector3 toPos = ballPos - holePos;
                    Vector3 nToPos = toPos.normalized;
                    float targetDistance = 1.0f;

                    // The destination is 1 unit from the ball on the side away from the hole, 2.1
                    // units above the ground there. With FOV 10 the camera looks at a point 0.04
                    // above the ball.
                    Vector3 destPos = ballPos + nToPos * targetDistance;
                    Vector3 destPos2 = Ground.IntersectPoint(destPos.x, destPos.z);
                    destPos.y = destPos2.y + 2.1f;

                    Vector3 targetLookAt = ballPos + new Vector3(0, 0.04f, 0);

                    m_vectorList.Add(destPos);
                    m_vectorList.Add(targetLookAt);
                }
                break;
#endregion

			//---------------------------------------------------------------------------------------------
			// Map View
			//---------------------------------------------------------------------------------------------

            case eCameraState.MapView:
                
                // Switches to an orthographic top-down view. Its size is half the larger of 95% of
                // the maximum shot distance and the distance to the hole: a 200 maximum and 150 to
                // the hole give 190 / 2 = 95, then map_view_size clamps it.
                camera.orthographic = true;
                camera.nearClipPlane = 0.5f;

                float mapDistance = 0.0f;

                mapDistance = Mathf.Max(GameManager.shot_max_distance * 0.95f, NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION));

			    map_view_size = mapDistance / 2f;
			    camera.orthographicSize = map_view_size; 

                break;

            case eCameraState.TopViewPutt:
                 {
                    // Targets the hole when the ball is on the green, otherwise the far end of the
                    // putting grid. The pose comes from CalcPuttingCameraPosition with the current
                    // drag, and the up vector taken from the aim angle turns the view with the
                    // putt direction.
                    Vector3 destCamPos = Vector3.zero; 
                    if (GameManager.is_in_green)
                    {
                        destCamPos = Ground.HOLECUP_POSITION; 
                    }
                    else
                    {
                        destCamPos = GameManager.instance.PuttingGrid.EndGridPosition;
                    }
                    Vector3 targetCameraPosition = CalcPuttingCameraPosition(CameraDrag.delta.y, destCamPos, false);
                    Vector3 targetLookAt = CalcPuttingCameraPosition(CameraDrag.delta.y, destCamPos, true);

                    transform.position = targetCameraPosition;
                    transform.LookAt(targetLookAt, new Vector3(Mathf.Sin(GameManager.current_angle), 0, -Mathf.Cos(GameManager.current_angle)));
                    GameManager.instance.PuttingGrid.PuttingGridSizeSetting();
                }
                break;

            case eCameraState.ReadyToPut:
                {
                    camera.orthographic = false;
                    m_vectorList.Clear();
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    // Setting drag to 0 puts the putting camera at the behind-the-ball end of its
                    // range.
                    CameraDrag.delta.y = 0;

                    Vector3 ball = GameManager.shot_start_pos;
                    Vector3 hole = Ground.HOLECUP_POSITION;
                    Vector3 dir = ball - hole;
                    // Places the camera 3.862 units behind the ball, away from the hole. Closer
                    // than 5 units, the look point lies beyond the hole by 2 * (5 - d); farther,
                    // it moves from the hole toward the ball by 2 * (d - 5). So d = 3 looks 4
                    // units past the hole, and d = 10 looks at the ball. The ReadyToPut update
                    // then replaces this pose every frame.
                    Vector3 destPos = dir.normalized * 3.862f + ball;
                    
                    transform.position = destPos;
                    if(dir.magnitude < 5)
                        transform.LookAt(hole - 2 * dir.normalized * (5 - dir.magnitude), new Vector3(0, 1, 0));
                    else if (dir.magnitude >= 5)
                        transform.LookAt(hole + 2 * dir.normalized * (dir.magnitude - 5), new Vector3(0, 1, 0));
                    // Entries: 0 is the angles with the yaw zeroed, 1 the behind-the-ball offset,
                    // and 2 the ball-minus-hole vector.
                    Vector3 angle = transform.eulerAngles;
                    angle.y = 0;

                    m_vectorList.Add(angle);
                    m_vectorList.Add(dir.normalized * 3.862f);
                    m_vectorList.Add(dir);

                    GameManager.instance.PuttingGrid.PuttingGridSizeSetting();
                }
                break;
		    case eCameraState.Before_Put_Rolling:
			    {
					CameraDrag.delta.y = 0;

				    Vector3 c1 = Vector3.zero; 
				    if (GameManager.is_in_green)
				    {
					    c1 = Ground.HOLECUP_POSITION; 
				    }
				    else
				    {
					    c1 = GameManager.instance.PuttingGrid.EndGridPosition;
				    }
				    // One-time putting pose with zero drag. Before_Put_Rolling has no update case,
				    // so the camera holds this pose until the next message.
				    Vector3 dest = CalcPuttingCameraPosition(CameraDrag.delta.y, c1, false);
				    Vector3 lookAtDest = CalcPuttingCameraPosition(CameraDrag.delta.y, c1, true);

			        transform.position = dest;
			        transform.LookAt(lookAtDest, new Vector3(Mathf.Sin(GameManager.current_angle), 0, -Mathf.Cos(GameManager.current_angle)));
			    }
                break;
            case eCameraState.Put_Rolling_1_0:
                camera.fieldOfView = CAM_FOV_NORMAL;
                camera.nearClipPlane = 0.5f;

                m_vectorList.Clear();
				// Entry 0 is the camera's offset from the ball, kept constant so the camera
				// follows the ball. Entry 1 is the initial forward direction that the look blends
				// away from.
				m_vectorList.Add(transform.position - Ball.GetBallPos());
                m_vectorList.Add(transform.TransformDirection(new Vector3(0, 0, 1)));
                break;

            case eCameraState.Put_Rolling_2_0:
                {
                    camera.fieldOfView = CAM_FOV_NORMAL;
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    Vector3 dist = (transform.position - Ball.GetBallPos());
                    Vector3 dir = transform.forward;

                    m_vectorList.Add(dist);
                    m_vectorList.Add(dir);
                }
                break;

            case eCameraState.Put_Rolling_2_1:
                {
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();

                    // Jumps to 3 units ahead of the ball along the shot direction and 2 units up;
                    // the update only turns the camera to watch the ball.
                    transform.position = Ball.GetBallPos() + GameManager.shot_direction * 3f + Vector3.up * 2;
                }
                break;
            case eCameraState.Put_Rolling_3:
                {
                    camera.fieldOfView = 60;
                    m_vectorList.Clear();
                    Vector3 ball = GameManager.shot_start_pos;
                    Vector3 hole = Ground.HOLECUP_POSITION;
                    Vector3 dir = hole - ball;
                    // Stands 2.5 units beyond the hole on the line from the shot start, 1 unit up,
                    // and looks at the ball. It then steps 0.5 along the cross product of that
                    // line with up, applied in the camera's local axes.
                    Vector3 destPos = hole + (dir.normalized * 2.5f);
                    destPos.y += 1f;
                    transform.position = destPos;
                    transform.LookAt(Ball.GetBallPos());

                    Vector3 rot = Vector3.Cross(dir, new Vector3(0,1,0));
                    transform.Translate(rot.normalized * 0.5f);

                    m_vectorList.Add(destPos);
                    m_vectorList.Add(rot);
                }
                break;

            case eCameraState.Hole_In:
                {
                    camera.nearClipPlane = 0.5f;

                    m_vectorList.Clear();
                    // Entry 0 is the current position, and entry 1 is a point 6 units further from
                    // a spot 0.2 above the hole. The update pulls the camera back between them
                    // over 2 seconds.
                    Vector3 holePos = Ground.HOLECUP_POSITION + new Vector3(0, 0.2f, 0);
                    Vector3 relativePos = transform.position - holePos;
                    transform.LookAt(holePos);

                    m_vectorList.Add(transform.position);
                    m_vectorList.Add(transform.position + relativePos.normalized * 6f);
                }
                break;

            case eCameraState.Hole_Result:
                ChangeFOV(CAM_FOV_NORMAL);
                camera.nearClipPlane = 0.5f;

                // Rotates a fixed offset by the character's yaw, converted to negative radians,
                // and looks at the character. It then zeroes pitch and roll so only the yaw
                // remains, and shifts 0.55 units to the camera's right.
                Vector3 diff = new Vector3(1, 1.05f, 2.705f);
                Vector3 newDiff = NSUtils.RotateVectorYAxis(diff, -(GameManager.mainChar.GetCurrentCharacterRotation().y * Mathf.Deg2Rad));
                transform.position = GameManager.mainChar.GetCurrentCharacterPos() + newDiff;
                transform.LookAt(GameManager.mainChar.GetCurrentCharacterPos());
                Vector3 localEuler2 = transform.localEulerAngles;
                localEuler2.x = localEuler2.z = 0;
                transform.localEulerAngles = localEuler2;
                transform.Translate(new Vector3(0.55f, 0, 0), Space.Self);
                break;
#region PVP
            case eCameraState.PVP_User_Shot_Scene:
                // Picks the next PVP offset for the current club, then places the camera from it.
                // Transit_PVP_User_Shot_Scene repeats the same pair to cycle views without leaving
                // the state.
                Init_PVP_User_Shot_Scene();
                Set_PVP_User_Shot_Scene_Position();
                break;

            case eCameraState.PVP_Shot_End:
                {
                    // Adds a random sideways offset of -2..2, 1.5 units up and 4 units back to the
                    // default offset. The result is placed around the position in the current play
                    // notification, and the camera then turns to face the ball.
                    Vector3 offset = CAM_OFFSET_DEFAULT + new Vector3(UnityEngine.Random.Range(-2f, 2f), 1.5f, 4f);
                    Vector3 newOffset = NSUtils.RotateVectorYAxis(offset, GameManager.current_angle);
                    Vector3 charPos = new Vector3(GameManager._cur_playing_notify.epos.x, GameManager._cur_playing_notify.epos.y, GameManager._cur_playing_notify.epos.z);

                    transform.localPosition = charPos + newOffset;
                    transform.localEulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * (GameManager.current_angle * Mathf.Rad2Deg);
                    transform.LookAt(GameManager.ball.transform.position);
                }
                break;
#endregion PVP

#region Character_Result_View
            case eCameraState.Character_Result_View:
                ChangeFOV(40);
                camera.nearClipPlane = 0.5f;

                // Entry pose for the result view. The update rebuilds the pose every frame with a
                // y offset of -0.1 instead of -0.6 and zero pitch instead of -8.5, replacing this
                // pose.
                Vector3 cameraOffset = CAM_OFFSET_DEFAULT + new Vector3(0.4f, -0.6f, 0.5f);
                Vector3 cameraOffset2 = NSUtils.RotateVectorYAxis(cameraOffset, GameManager.current_angle + camAngleOffset);

                transform.localPosition = GameManager.hole_start_pos + cameraOffset2;
                transform.localEulerAngles = new Vector3(-8.5f, 207, 0) - (Vector3.up * (GameManager.current_angle + camAngleOffset) * Mathf.Rad2Deg);

                // Turns the current PVP player's character to face the camera, using the
                // character's own height so it rotates only around y.
                InGameUserMeta userMeta = GameManager.GetUserData(GameManager.cur_pvp_user_slot);
                if (userMeta != null)
                {
                    Vector3 lookPos = transform.localPosition;
                    lookPos.y = userMeta.character.transform.localPosition.y;
                    userMeta.character.transform.LookAt(lookPos);
                }
                break;
#endregion Character_Result_View

            case eCameraState.PVP_Podium:
                // Fixed pose relative to the hole cup, before the award animation reparents the
                // camera under a pivot on the podium.
                transform.localPosition = Ground.HOLECUP_POSITION + new Vector3(0, 2.08f, 4.98f);
                transform.localEulerAngles = new Vector3(-3, 180, 0);
                camera.fieldOfView = CAM_FOV_NORMAL;
                PlayCameraAnimation(eCameraAnimation.PVP_AWARD);
                break;
        }
    }
	
	/// <summary>
	/// Chooses a camera offset for the current PVP player's shot, treating a missing play
	/// notification as club 1. Putting clubs step shot_camera_index through PVP_PUTT_CAM_OFFSET,
	/// and other clubs step putt_camera_index through PVP_SHOT_CAM_OFFSET. Each index goes up by
	/// one and returns to 0 after the last entry.
	/// </summary>
	private void Init_PVP_User_Shot_Scene()
	{
		ChangeFOV(CAM_FOV_NORMAL);		// 이벤트처럼 보여져야 하므로 항상 FOV 초기화를 해줍니다.
		camera.nearClipPlane = 0.5f;
		
        int clubNum = (GameManager._cur_playing_notify != null ) ? GameManager._cur_playing_notify.club : 1;
        if (clubNum == (int)Shared.eClubDetailType.PUTT_LONG ||
            clubNum == (int)Shared.eClubDetailType.PUTT_SHORT)
        {
            shot_camera_index = (shot_camera_index >= PVP_PUTT_CAM_OFFSET.Count - 1) ? 0 : ++shot_camera_index;
            user_shotscene_offset = PVP_PUTT_CAM_OFFSET[shot_camera_index];
        }
        else
        {
            putt_camera_index = (putt_camera_index >= PVP_SHOT_CAM_OFFSET.Count - 1) ? 0 : ++putt_camera_index;
            user_shotscene_offset = PVP_SHOT_CAM_OFFSET[putt_camera_index];
        }
	}

	/// <summary>
	/// Places the camera at the chosen offset around the current PVP player's character. The offset
	/// is rotated by minus the character's yaw in radians. The camera is unparented first so
	/// localPosition acts as a world position, and it looks 0.7 above the player's ball when there
	/// is one.
	/// </summary>
	private void Set_PVP_User_Shot_Scene_Position()
	{
		if(GameManager.cur_pvp_user_slot >= 0)
		{
			InGameUserMeta data = GameManager.GetUserData(GameManager.cur_pvp_user_slot);
			if(data != null)
			{
				Vector3 offset = NSUtils.RotateVectorYAxis(user_shotscene_offset, -data.character.transform.eulerAngles.y * Mathf.Deg2Rad);
				if(this.transform.parent != null)
				{
					this.transform.parent = null;
				}
				this.transform.localPosition = data.character.transform.localPosition + offset;
				if(data.ball != null)
				{
					this.transform.LookAt(data.ball.transform.localPosition + new Vector3(0f, 0.7f, 0f));
				}
			}
		}
	}

    /// <summary>
    /// Polls the debug and cheat hotkeys, then runs the gameplay camera for the current state.
    /// </summary>
    protected override void OnUpdate()
    {
        if(Input.GetKeyUp(KeyCode.V))
        {
            // V toggles the shot-offset editor and B the putt-offset editor. Both keys also set
            // bDebugMode and request a refresh, and each one switches the other editor off.
            bRefreshCam_Editor = bDebugMode = bShotCamEditMode = !bShotCamEditMode;
            bPuttCamEditMode = false;
        }
        if(Input.GetKeyUp(KeyCode.B))
        {
            bRefreshCam_Editor = bDebugMode = bPuttCamEditMode = !bPuttCamEditMode;
            bShotCamEditMode = false;
        }
        // F4 toggles close-view ball placement. It is allowed only in the first step of a shot or
        // putt and only while top-view placement is off. Leaving the mode asks GameManager to
        // apply the new ball position; entering it makes the ball collider solid.
        if (Input.GetKeyUp(KeyCode.F4) && !bShotPosCheatMode_TopView)
        {
            if (GameManager.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode = !bShotPosCheatMode;
                Ball.bShotPosCheatMode = !Ball.bShotPosCheatMode;

                if (!bShotPosCheatMode)
                {
                    GameManager.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_POSITION);
                }
                else
                {
                    Ball.instance.collider.isTrigger = false;
                }
            }
        }
        // F7 does the same for top-view placement and is blocked while close-view placement is on.
        if (Input.GetKeyUp(KeyCode.F7) && !bShotPosCheatMode)
        {
            if (GameManager.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode_TopView = !bShotPosCheatMode_TopView;
                Ball.bShotPosCheatMode = !Ball.bShotPosCheatMode;

                if (!bShotPosCheatMode_TopView)
                {
                    GameManager.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_POSITION);
                }
                else
                {
                    Ball.instance.collider.isTrigger = false;
                }
            }
        }

        // RightShift also toggles top-view placement. On entry it records the ball position as the
        // shot start, and on exit it sends ON_CHEAT_SET_BALL_SHOT instead of the position message.
        if (Input.GetKeyUp(KeyCode.RightShift) && !bShotPosCheatMode)
        {
            if (GameManager.GetCurrentState() == InGameState.SHOT_STEP_1 || GameManager.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                bShotPosCheatMode_TopView = !bShotPosCheatMode_TopView;
                Ball.bShotPosCheatMode = !Ball.bShotPosCheatMode;

                if (!bShotPosCheatMode_TopView)
                {
                    GameManager.SendMessageStatic(InGameMessage.ON_CHEAT_SET_BALL_SHOT);
                }
                else
                {
                    GameManager.shot_start_pos = Ball.GetBallPos();
                    Ball.instance.collider.isTrigger = false;
                }
            }
        }

        OnUpdate_GameMode();
        
    }

    /// <summary>
    /// Editor for the PVP shot offsets: the camera free-flies with the debug controls, G and F
    /// select an entry, and LeftShift stores the camera's current offset. Capture rotates by +yaw,
    /// the inverse of the -yaw used when applying, so a stored offset reapplied lands on the same
    /// spot.
    /// </summary>
    protected void OnUpdate_ShotCamEditorMode()
    {
        OnUpdate_DebugMode();

        if (Input.GetKeyUp(KeyCode.G))
        {
            iCamEditIdx += 1;
            bRefreshCam_Editor = true;
        }
        if (Input.GetKeyUp(KeyCode.F))
        {
            iCamEditIdx -= 1;
            bRefreshCam_Editor = true;
        }
        // Keeps the index valid for the list; with 7 entries it stays in 0..6.
        iCamEditIdx = Mathf.Clamp(iCamEditIdx, 0, PVP_SHOT_CAM_OFFSET.Count - 1);

        Vector3 newValue = new Vector3(0,0,0);
        if(Input.GetKeyUp(KeyCode.LeftShift))
        {
            newValue = transform.position - GameManager.mainChar.transform.localPosition;
            newValue = NSUtils.RotateVectorYAxis(newValue, GameManager.mainChar.transform.eulerAngles.y * Mathf.Deg2Rad);
            PVP_SHOT_CAM_OFFSET[iCamEditIdx] = newValue;
            bRefreshCam_Editor = true;
        }

        // On refresh, jumps to the selected offset around the main character and looks 0.7 above
        // the ball, then clears the flag so free-fly resumes.
        if (bRefreshCam_Editor)
        {
            Vector3 rightTopOffset = PVP_SHOT_CAM_OFFSET[iCamEditIdx];
            Vector3 trueOffset = NSUtils.RotateVectorYAxis(rightTopOffset, -GameManager.mainChar.transform.eulerAngles.y * Mathf.Deg2Rad);
            transform.localPosition = GameManager.mainChar.transform.localPosition + trueOffset;
            transform.LookAt(GameManager.ball.transform.localPosition + new Vector3(0, 0.7f, 0));
            bRefreshCam_Editor = false;
        }
    }

    /// <summary>
    /// Same editor as OnUpdate_ShotCamEditorMode, working on PVP_PUTT_CAM_OFFSET.
    /// </summary>
    protected void OnUpdate_PuttCamEditorMode()
    {
        OnUpdate_DebugMode();

        if (Input.GetKeyUp(KeyCode.G))
        {
            iCamEditIdx += 1;
            bRefreshCam_Editor = true;
        }
        if (Input.GetKeyUp(KeyCode.F))
        {
            iCamEditIdx -= 1;
            bRefreshCam_Editor = true;
        }
        iCamEditIdx = Mathf.Clamp(iCamEditIdx, 0, PVP_PUTT_CAM_OFFSET.Count - 1);

        Vector3 newValue = new Vector3(0,0,0);
        if(Input.GetKeyUp(KeyCode.LeftShift))
        {
            newValue = transform.position - GameManager.mainChar.transform.localPosition;
            newValue = NSUtils.RotateVectorYAxis(newValue, GameManager.mainChar.transform.eulerAngles.y * Mathf.Deg2Rad);
            PVP_PUTT_CAM_OFFSET[iCamEditIdx] = newValue;
            bRefreshCam_Editor = true;
        }

        if (bRefreshCam_Editor)
        {   
            Vector3 rightTopOffset = PVP_PUTT_CAM_OFFSET[iCamEditIdx];
            Vector3 trueOffset = NSUtils.RotateVectorYAxis(rightTopOffset, -GameManager.mainChar.transform.eulerAngles.y * Mathf.Deg2Rad);
            transform.localPosition = GameManager.mainChar.transform.localPosition + trueOffset;
            transform.LookAt(GameManager.ball.transform.localPosition + new Vector3(0, 0.7f, 0));
            bRefreshCam_Editor = false;
        }
    }

    /// <summary>
    /// Free-fly controls: R/T scale the fly speed and Y/U the mouse sensitivity by
    /// accelerationRatio. The mouse rotates the camera according to the axes setting. The Vertical
    /// and Horizontal axes move the camera along its own forward and right, and E/Q raise or lower
    /// it at half speed.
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

        if (axes == RotationAxes.MouseXAndY)
        {
            // Yaw is read back from the transform and advanced each frame. Pitch comes from
            // rotationY, clamped to -60..60 and negated, so moving the mouse up tilts the camera
            // up.
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;

            rotationY += Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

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
        if (Input.GetKey(KeyCode.E))
        {
            transform.Translate(Vector3.up * flySpeed * Time.deltaTime * 0.5f);
        }
        else if (Input.GetKey(KeyCode.Q))
        {
            transform.Translate(Vector3.up * flySpeed * Time.deltaTime * 0.5f * -1);
        }
		// N formats every stored shot and putt offset as lines of three float literals into a
		// local string.
		if(Input.GetKeyUp(KeyCode.N))
		{
			string str = "Shot Camera Offset Log\r\n";
			for(int index = 0; index < PVP_SHOT_CAM_OFFSET.Count; index++)
			{
				str +=  string.Format("{0}f, {1}f, {2}f\r\n",PVP_SHOT_CAM_OFFSET[index].x,PVP_SHOT_CAM_OFFSET[index].y,PVP_SHOT_CAM_OFFSET[index].z);
			}
			
			str += "Putt Camera Offset Log\r\n";
			for(int index = 0; index < PVP_PUTT_CAM_OFFSET.Count; index++)
			{
				str +=  string.Format("{0}f, {1}f, {2}f\r\n",PVP_PUTT_CAM_OFFSET[index].x,PVP_PUTT_CAM_OFFSET[index].y,PVP_PUTT_CAM_OFFSET[index].z);
			}
		}
    }

    /// <summary>
    /// Close-view ball placement: the axes nudge the ball along world -z and -x at flySpeed units
    /// per second. The ball is snapped onto the ground with gravity off. The camera sits 3 units
    /// along +z and 2 units up, looking at a point 1 unit above the ball.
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

        Vector3 tempChange = Vector3.zero;
        if (Input.GetAxis("Vertical") != 0)
        {
            tempChange = -Vector3.forward * flySpeed * Time.deltaTime * Input.GetAxis("Vertical");
        }
        if (Input.GetAxis("Horizontal") != 0)
        {
            tempChange = -Vector3.right * flySpeed * Time.deltaTime * Input.GetAxis("Horizontal");
        }

        Vector3 changePos = Ball.GetBallPos();
        changePos = changePos + tempChange;
        changePos = Ground.IntersectPoint(changePos.x, changePos.z);
        Ball.SetBallPos(changePos);
        Ball.instance.rigidbody.useGravity = false;

        transform.position = changePos + 3 * Vector3.forward + 2 * Vector3.up;
        transform.LookAt(changePos + new Vector3(0, 1f, 0));
    }

    /// <summary>
    /// Top-view ball placement moves the ball the same way as the close view. Slash toggles the
    /// perfect-shot cheat, and the scroll wheel zooms cheatFOV by 1.2 per notch. The camera looks
    /// straight down from 100 units above with yaw 180.
    /// </summary>
    protected void OnUpdate_ShotPosCheatMode_TopView()
    {
        if (Input.GetKeyUp(KeyCode.Slash))
        {
            GameManager.instance.cheat_is_perfect = !GameManager.instance.cheat_is_perfect;
        }
        if (Input.GetKeyUp(KeyCode.R))
        {
            flySpeed *= accelerationRatio;
        }
        if (Input.GetKeyUp(KeyCode.T))
        {
            flySpeed /= accelerationRatio;
        }

        Vector3 tempChange = Vector3.zero;
        if (Input.GetAxis("Vertical") != 0)
        {
            tempChange = -Vector3.forward * flySpeed * Time.deltaTime * Input.GetAxis("Vertical");
        }
        if (Input.GetAxis("Horizontal") != 0)
        {
            tempChange = -Vector3.right * flySpeed * Time.deltaTime * Input.GetAxis("Horizontal");
        }

        if (Input.GetAxis("Mouse ScrollWheel") < 0)
            cheatFOV *= 1.2f;
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
            cheatFOV /= 1.2f;

        Vector3 changePos = Ball.GetBallPos();
        changePos = changePos + tempChange;
        changePos = Ground.IntersectPoint(changePos.x, changePos.z);
        Ball.SetBallPos(changePos);
        Ball.instance.rigidbody.useGravity = false;

        transform.position = changePos + 100 * Vector3.up;
        transform.localEulerAngles = new Vector3(90, 180, 0);
        camera.fieldOfView = cheatFOV;
    }

    /// <summary>
    /// Runs the per-frame camera behaviour for the current state, then the slow-motion putt zoom.
    /// Several cases call SetState themselves when a timer or ball condition is met; that is how
    /// the flight sequence advances without messages.
    /// </summary>
    protected void OnUpdate_GameMode()
    {
        eCameraState cs = GetState();
        g_state = cs;
        switch (cs)
        {
            // Repeats the Intro placement each frame so the camera follows the guide cone if it
            // moves.
            case eCameraState.Intro:
                if (NSUtils.GetDistance(GameManager.GetGuideConePos(), Ground.HOLECUP_POSITION) > 1f)
                {
                    Vector3 dir = GameManager.GetGuideConeCamDir();
                    transform.position = GameManager.GetGuideConePos() - dir * (50 + 300f / (GameManager.GetGuideConePos().y + 10f)) + new Vector3(0, 5f, 0);
                }

                transform.LookAt(GameManager.GetGuideConePos());
                break;

            case eCameraState.Intro_PVP:
                if (CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.PVP && !GameManager.instance.isVsMode)
                {
                    return;
                }

                // Shows the current player for seq_play_time seconds using the intro keyframes.
                // The fade starts once the remaining time falls within Panel_Black.fading_time.
                // Afterwards the character is hidden and the next occupied slot is searched. When
                // none remains, is_pvp_intro_end is raised and the camera stays where it is.
                if (GameManager.GetUserData(seq_count) != null)
                {
                    if (cur_play_time < seq_play_time)
                    {
                        Vector3 char_pos = GameManager.GetUserData(seq_count).mainChar.transform.position;
                        transform.position = char_pos + NSUtils.RotateVectorYAxis(m_vectorList[0], GameManager.current_angle);
                        transform.LookAt(char_pos + NSUtils.RotateVectorYAxis(m_vectorList[1], GameManager.current_angle));
                        camera.fieldOfView = m_vectorList[2].x;
                        cur_play_time += Time.deltaTime;

                        if (cur_play_time + Panel_Black.fading_time >= seq_play_time)
                        {
                            black_panel.FadeInAndOut();
                        }
                    }
                    else
                    {
                        GameManager.GetUserData(seq_count).character.gameObject.SetActive(false);
                        cur_play_time = 0;
                        seq_count++;
                        for (int index = seq_count; index < 4; index++)
                        {
                            if (index < 4 && is_player_exist[index] == true)
                            {
                                seq_count = index;
                                break;
                            }
                        }
                        // The seq_count >= 4 test comes first, so is_player_exist is not indexed
                        // past its 4 slots.
                        if (seq_count >= 4 || is_player_exist[seq_count] == false)
                        {
                            GameManager.is_pvp_intro_end = true;
                            return;
                        }

                        // Loads the next player's keyframes in the same layout OnEnter uses.
                        var user = GameManager.GetUserData(seq_count);
                        if (user != null)
                        {
                            SoundManager.PlayEffectSound(eEffectSound.PVP_INTRO, 0);
                            user.SetReady(GameManager.shot_start_pos, user.mainChar.body_index);
                            var ptList = user.PlayPVPIntro();
                            GameManager.GetInGameUI().OnMsg_PlayPVPIntro_UserInfo(seq_count, true, false);

                            m_vectorList.Clear();
                            m_vectorList.Add(ptList[0]);
                            m_vectorList.Add(ptList[1]);
                            m_vectorList.Add(ptList[2]);
                        }
                    }
                }
                break;

            case eCameraState.ReadyToShot_Normal:
                {
                    Vector3 pos = (NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle + camAngleOffset));
                    
                    // A drag below 15 snaps to 0, and the rest is capped at 750. Each unit raises
                    // the camera 0.02, so the top of the range is 15 units up and a drag of 500
                    // lifts it 10 units.
                    if (CameraDrag.delta.y - 15.0f < 0)
                        CameraDrag.delta.y = 0;

                    CameraDrag.delta.y = Mathf.Max(Mathf.Min(CameraDrag.delta.y, 750.0f), 0);
                    transform.position = GameManager.shot_start_pos + pos + (Vector3.up * CameraDrag.delta.y * 0.02f);
                    // The product with (0.04, 0, 0) changes only the x (pitch) angle, so direction
                    // input tilts the view up or down.
                    transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * ((GameManager.current_angle + camAngleOffset) * Mathf.Rad2Deg) - CameraDirectionController.delta * new Vector3(0.04f, 0, 0);
                }
                break;

            case eCameraState.ReadyToShot_Side:
                {
                    // The side view is recomputed every frame with the same formulas as its
                    // OnEnter, so it follows changes to the aim and the landing area.
                    Vector3 dir = -Vector3.Cross(GameManager.shot_direction, Vector3.up);
                    Move(GameManager.shot_start_pos + CAM_OFFSET_DEFAULT + 60f * dir + 20f * Vector3.up);
                    LookAt(Vector3.Lerp(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position, Mathf.Max(0.2f, Mathf.Min(1f, 3.5f / Mathf.Sqrt(NSUtils.GetDistance2D(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position))))));
                    ChangeFOV(Mathf.Max(CAM_FOV_NORMAL, NSUtils.GetDistance2D(GameManager.shot_start_pos, GameManager.shotPredictor.landingArea.transform.position) / 8 + 22.5f));
                }
                break;

#region ReadyToShot_Top
            case eCameraState.ReadyToShot_Top:
                Move(GameManager.shot_start_pos + 15 * Vector3.up);
                // The top view keeps its 15-unit height and adds the direction-controller pitch to
                // the fixed 67-degree tilt.
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg + (Vector3.right * 67) - CameraDirectionController.delta * new Vector3(0.04f, 0, 0);
                break;
#endregion
            // The wide view uses the same drag rules as ReadyToShot_Normal: below 15 snaps to 0,
            // the cap is 750, and each drag unit adds 0.02 units of height.
            case eCameraState.ReadyToShot_Wide:
                Vector3 ca = CAM_OFFSET_DEFAULT + (new Vector3(0, 1.5f, 3f));
                Vector3 posA = NSUtils.RotateVectorYAxis(ca, GameManager.current_angle);
                
                if (CameraDrag.delta.y - 15.0f < 0)
                    CameraDrag.delta.y = 0;

                CameraDrag.delta.y = Mathf.Max(Mathf.Min(CameraDrag.delta.y, 750.0f), 0);

                transform.position = GameManager.shot_start_pos + posA + (Vector3.up * CameraDrag.delta.y * 0.02f);
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg - CameraDirectionController.delta * new Vector3(0.04f, 0, 0);
                break;

#region ReadyToShot_2
            case eCameraState.ReadyToShot_2:             
				Vector3 posB = NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle);
				transform.position = GameManager.shot_start_pos + posB;
                transform.eulerAngles = CAM_ROTATION_DEFAULT - Vector3.up * GameManager.current_angle * Mathf.Rad2Deg;
                break;
#endregion
            case eCameraState.Swing:
                // For the first 0.733 seconds, eases the local position toward entry 2 and pitches
                // up 10 degrees per second. The blend uses the cubic ease with a 10-second span,
                // so its factor is about 0.20 at 0.733 seconds. It is reapplied from the current
                // position each frame, so the approach compounds.
                if (GetElapsedTimeInState() < 0.73333335f)
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 10;
                    transform.localPosition = Vector3.Lerp(transform.localPosition, m_vectorList[2], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                    transform.Rotate(new Vector3(-1, 0, 0), Time.deltaTime * 10, Space.Self);
                }
                break;
#region NiceShot_1,2,3,5,Stop
            case eCameraState.NiceShot_1:
                // NiceShot_1 holds its start pose for 1 second, then eases to entry 1. The factor
                // ((t - s)^3 + s^3) / s^3 with s = 0.3 goes from 0 at t = 0 to 1 at t = 0.3, and
                // is 0.875 at t = 0.15. Vector3.Lerp clamps larger values, so the camera then
                // rests at entry 1.
                if (GetElapsedTimeInState() > 1.0f)
                {
                    float time = GetElapsedTimeInState() - 1.0f;
                    float slowtime = 0.3f;

                    transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                    transform.eulerAngles = m_vectorList[2];
                }
                else
                {
                    transform.position = m_vectorList[0];
                    transform.eulerAngles = m_vectorList[2];
                }
                break;
            
            case eCameraState.NiceShot_2:
                // Same ease as NiceShot_1, after a 0.1-second hold.
                if (GetElapsedTimeInState() > 0.1f)
                {
                    float time = GetElapsedTimeInState() - 0.1f;
                    float slowtime = 0.3f;

                    transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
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
                    float time = GetElapsedTimeInState() - 0.1f;
                    float slowtime = 0.3f;

                    transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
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

            // While no flying camera is chosen, the first 0.2 seconds ease the push-in with a
            // random shake that shrinks from 0.2 units to 0. The -0.1 time offset keeps the factor
            // at or below 0 for the first 0.1 seconds, so Lerp clamps it to the start. After 3
            // seconds Shot_Fly_1 is chosen, and the next frame switches to it.
            case eCameraState.NiceShot_5:
					camera.fieldOfView = 70;
                    bool isSetState_FlyCam = false;

                    if (m_flyCam == eCameraState.None)
                    {
                        if (GetElapsedTimeInState() < 0.2f)
                        {
                            float time = GetElapsedTimeInState() - 0.1f;
                            float slowtime = 0.2f;
                            Vector3 poss = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                            poss += new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1), UnityEngine.Random.Range(-1f, 1)).normalized * (0.2f - GetElapsedTimeInState());
                            transform.position = poss;
                            transform.eulerAngles = m_vectorList[2];
                        }
                        if (GetElapsedTimeInState() > 3.0f)
                        {
                            m_flyCam = eCameraState.Shot_Fly_1;
                        }
                    }
                    else
                    {
                        if (GetElapsedTimeInState() > 1.0f)
                            isSetState_FlyCam = true;
                    }

                    if (isSetState_FlyCam == true)
                        SetState(m_flyCam);

                break;

            // Orbits the ball at 230 degrees per second for 1.6 seconds, about 368 degrees in all,
            // around a tilted axis derived from the aim angle, facing a point 0.8 above the ball.
            // Afterwards the camera rises 1 unit per second along its own up direction.
            case eCameraState.NiceShot_Stop:
                {
                    Vector3 ballp = Ball.GetBallPos();
                    float time = GetElapsedTimeInState();
                    float rotateSpeed = 0.0f;

                    if (time < 1.6f)
                    {
                        rotateSpeed = Time.deltaTime * 230.0f;
                    }
                    else
                    {
                        rotateSpeed = 0;
                    }

                    if (rotateSpeed != 0)
                    {
                        float dirAngle = -GameManager.current_angle - NSUtils.ToRadian(20.0f);
                        Vector3 axis = new Vector3(Mathf.Sin(90 - dirAngle) * Mathf.Cos(NSUtils.ToRadian(70)), Mathf.Sin(NSUtils.ToRadian(70)), Mathf.Cos(NSUtils.ToRadian(70)) * Mathf.Cos(dirAngle));

                        transform.RotateAround(ballp, axis, rotateSpeed);
                        transform.LookAt(ballp + (Vector3.up * 0.8f), Vector3.up);
                    }
                    else
                        transform.Translate(0, Time.deltaTime, 0, Space.Self);
                }
                break;
#endregion

            case eCameraState.NiceShot_New:
                // After 3.8 seconds of the nice-shot animation, stops it, detaches the camera from
                // the character and hands over to the orbiting flight camera.
                if (GetElapsedTimeInState() > 3.8f)
                {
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

#region StartShot_1,2,3,4
            // StartShot_1..3 share a two-phase pattern. After 1 second the flying camera is
            // chosen: a random one of Shot_Fly_1, 2 or 3 when the ball's vertical speed exceeds 15
            // in size, otherwise Shot_Fly_1. The break then leaves the switch for that frame. On
            // later frames, the switch happens once the state's timer passes the threshold for
            // that choice.
            case eCameraState.StartShot_1:
                    bool isSetState_FlyCam_StartShot1 = false;

                    if (m_flyCam == eCameraState.None)
                    {
                        if (GetElapsedTimeInState() > 1.0f)
                        {
                            if (Mathf.Abs(Ball.GetBallVel().y) > 15f)
                            {
                                int flyTypeNum = Random.Range(0, 3);
                                if (flyTypeNum == 0) m_flyCam = eCameraState.Shot_Fly_1;
                                else if (flyTypeNum == 1) m_flyCam = eCameraState.Shot_Fly_2;
                                else m_flyCam = eCameraState.Shot_Fly_3;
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
                        // Sand-skill shots keep this view until 3 seconds. Shot_Fly_3 needs 0.5
                        // seconds and the others 1 second; both have passed by the time a choice
                        // exists, so those switch on the next frame.
                        if (GameManager.used_skill_idx == (int)Shared.eSkillSubType.SAND_1_1 || GameManager.used_skill_idx == (int)Shared.eSkillSubType.SAND_2_1)
                        {
                            if (GetElapsedTimeInState() > 3.0f)
                                isSetState_FlyCam_StartShot1 = true;
                        }
                        else if (m_flyCam == eCameraState.Shot_Fly_3)
                        {
                            if (GetElapsedTimeInState() > 0.5f)
                                isSetState_FlyCam_StartShot1 = true;
                        }
                        else
                        {
                            if (GetElapsedTimeInState() > 1.0f)
                                isSetState_FlyCam_StartShot1 = true;
                        }
                    }

                    if (isSetState_FlyCam_StartShot1 == true)
                        SetState(m_flyCam);
                    else
                    {
                        // Until the switch, the camera pitches up at 100 degrees per second for
                        // the first 0.1 seconds.
                        if (GetElapsedTimeInState() < 0.1f)
                            transform.Rotate(new Vector3(-1, 0, 0), Time.deltaTime * 100, Space.Self);
                       
                        // Limits the pitch against the entry angles in entry 0; Euler x is
                        // reported in 0..360. When the stored pitch is above 180, the entry angles
                        // are restored once the current x grows past it. When it is 180 or less,
                        // the threshold is the stored value + 360.
                        if (m_vectorList[0].x > 180 ? m_vectorList[0].x < transform.eulerAngles.x : m_vectorList[0].x + 360 < transform.eulerAngles.x)
                            transform.eulerAngles = m_vectorList[0];
                    }

                break;

            case eCameraState.StartShot_2:
                    bool isSetState_FlyCam_StartShot2 = false;

                    if (m_flyCam == eCameraState.None)
                    {
                        // StartShot_2 pushes the camera along the ball's direction of travel at 10
                        // units per second for the first 0.3 seconds while looking at the ball. It
                        // has no sand-skill wait.
                        if (GetElapsedTimeInState() < 0.3f)
                        {
                            transform.localPosition += Ball.GetBallVel().normalized * Time.deltaTime * 10f;
                        }
                        else if (GetElapsedTimeInState() > 1.0f)
                        {
                            if (Mathf.Abs(Ball.GetBallVel().y) > 15f)
                            {
                                int flyTypeNum = Random.Range(0, 3);
                                if (flyTypeNum == 0) m_flyCam = eCameraState.Shot_Fly_1;
                                else if (flyTypeNum == 1) m_flyCam = eCameraState.Shot_Fly_2;
                                else m_flyCam = eCameraState.Shot_Fly_3;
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
                                isSetState_FlyCam_StartShot2 = true;
                        }
                        else
                        {
                            if (GetElapsedTimeInState() > 1.0f)
                                isSetState_FlyCam_StartShot2 = true;
                        }
                    }

                    if (isSetState_FlyCam_StartShot2 == true)
                        SetState(m_flyCam);
                    else
                    {
                        transform.LookAt(Ball.GetBallPos(), Vector3.up);

                        if (m_vectorList[0].x > 180 ? m_vectorList[0].x < transform.eulerAngles.x : m_vectorList[0].x + 360 < transform.eulerAngles.x)
                            transform.eulerAngles = m_vectorList[0];
                    }

                break;

            case eCameraState.StartShot_3:
                    bool isSetState_FlyCam_StartShot3 = false;

                    if (m_flyCam == eCameraState.None)
                    {
                        if (GetElapsedTimeInState() > 1.0f)
                        {
                            if (Mathf.Abs(Ball.GetBallVel().y) > 15f)
                            {
                                int flyTypeNum = Random.Range(0, 3);
                                if (flyTypeNum == 0) m_flyCam = eCameraState.Shot_Fly_1;
                                else if (flyTypeNum == 1) m_flyCam = eCameraState.Shot_Fly_2;
                                else m_flyCam = eCameraState.Shot_Fly_3;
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
                        // Sand-skill shots hold StartShot_3 until 2 seconds.
                        if (GameManager.used_skill_idx == (int)Shared.eSkillSubType.SAND_1_1 || GameManager.used_skill_idx == (int)Shared.eSkillSubType.SAND_2_1)
                        {
                            if (GetElapsedTimeInState() > 2.0f)
                                isSetState_FlyCam_StartShot3 = true;
                        }
                        else if (m_flyCam == eCameraState.Shot_Fly_3)
                        {
                            if (GetElapsedTimeInState() > 0.5f)
                                isSetState_FlyCam_StartShot3 = true;
                        }
                        else
                        {
                            if (GetElapsedTimeInState() > 1.0f)
                                isSetState_FlyCam_StartShot3 = true;
                        }
                    }

                    if (isSetState_FlyCam_StartShot3 == true)
                    {
                        SetState(m_flyCam);
                    }
                    else
                    {
                        // Eases from entry 1 to entry 2 over 0.7 seconds with the same cubic
                        // curve; here time holds the span and slowtime the elapsed time.
                        if (GetElapsedTimeInState() < 0.7f)
                        {
                            float time = 0.7f;
                            float slowtime = GetElapsedTimeInState();
                            transform.position = Vector3.Lerp(m_vectorList[1], m_vectorList[2], 1.0f / (time * time * time) * ((slowtime - time) * (slowtime - time) * (slowtime - time) + time * time * time));
                        }

                        transform.LookAt(Ball.GetBallPos(), Vector3.up);

                        if (m_vectorList[0].x > 180 ? m_vectorList[0].x < transform.eulerAngles.x : m_vectorList[0].x + 360 < transform.eulerAngles.x)
                            transform.eulerAngles = m_vectorList[0];
                    }

                break;

            case eCameraState.StartShot_4:
                    bool isSetState_FlyCam_StartShot4 = false;

                    if (m_flyCam == eCameraState.None)
                    {
                        // StartShot_4 chooses Shot_Fly_5 on the first frame with nonzero elapsed
                        // time and switches to it on the following frame.
                        if (GetElapsedTimeInState() > 0.0f)
                        {
                            m_flyCam = eCameraState.Shot_Fly_5;
                        }
                    }
                    else
                    {
                        isSetState_FlyCam_StartShot4 = true;
                    }

                    if (isSetState_FlyCam_StartShot4 == true)
                        SetState(m_flyCam);

                break;

#endregion

#region PutVelocityState ( Shot_Fly_NiceShot_1, Shot_Fly_NiceShot_2, Shot_Fly_1, Shot_Fly_2, Shot_Fly_3, Shot_Fly_4, Shot_Fly_5, Shot_Bounce_Rolling, Shot_Bounce_Rolling_NiceShot, Shot_Rotate_To_HoleCup, Shot_ZoomIn )
            case eCameraState.Shot_Fly_NiceShot_1:
                {
                    Vector3 g = Ball.GetBallPos();
					Vector3 BallVel = Ball.GetBallVel();
					// d grows as the ball loses vertical speed relative to 60% of its launch
					// value, and h = 2 - 0.1 d^2 shrinks from 2. Once d passes about 16.4 (h <
					// -25), the state moves to Shot_Fly_NiceShot_2. Between h -1 and -25 the
					// camera only turns to look ahead of the ball. Otherwise it rides at entry 0
					// times h, rolling by 20 t - 45 degrees. A launch vy of 40 hands over once vy
					// drops below about 7.6.
					float d = m_vectorList[1].y*0.6f - BallVel.y;
					float h = 0;
					if(d > 0)
					{
						h = -0.1f*d*d+2.0f;
					}
					else
					{
						h = 2.0f;
					}
					if(h < -25f)
                    {
						SetState(eCameraState.Shot_Fly_NiceShot_2);
					}
					else if(h < -1f)
                    {
						transform.LookAt(g-BallVel.normalized*2f);
					}
                    else
                    {
						Vector3 newOffset = (m_vectorList[0])*((d>0)?h:2.0f);
						// Horizontal direction input spins the offset around world up by 0.004
						// degrees per input unit.
						newOffset = Quaternion.AngleAxis(CameraDirectionController.deltaVector.x*0.004f, Vector3.up)*newOffset;
						newOffset = Quaternion.AngleAxis(CameraDirectionController.deltaVector.y*0.004f, newOffset) * newOffset;

						Vector3 pos = g + newOffset;
						pos.y -= 0.1f;
						
						transform.position = pos;
                        transform.LookAt(g-BallVel.normalized*2f);
                        transform.Rotate(new Vector3(0, 0, 1), 20 * GetElapsedTimeInState() - 45, Space.Self);
                    }
                }
                break;

            // A fixed camera at the position predicted on entry, turning to follow the ball.
            case eCameraState.Shot_Fly_NiceShot_2:
            {
                transform.position = m_vectorList[0];
				transform.LookAt(Ball.GetBallPos());
			}
			break;

            case eCameraState.Shot_Fly_1:
                {
                    Vector3 g = Ball.GetBallPos();
                    // The orbit phase advances 0.5 radians per second from the random start in
                    // entry 1, and entry 0 is rotated by it around y. The radius grows by a factor
                    // of 1 + sqrt(0.02 t), so after 50 seconds the 6-unit offset becomes 12. The
                    // camera stays 3 units above the ball with a roll of 10 cos(2d) degrees.
                    float d = GetElapsedTimeInState() / 2.0f + m_vectorList[1].x;
                    Vector3 ah = new Vector3(m_vectorList[0].x * Mathf.Cos(d) - m_vectorList[0].z * Mathf.Sin(d), 0.0f, m_vectorList[0].x * Mathf.Sin(d) + m_vectorList[0].z * Mathf.Cos(d));
                    // g + ah * time = pos
                    Vector3 pos = g + (ah * (1.0f + Mathf.Sqrt(GetElapsedTimeInState() * 0.02f)));
                    pos.y += 3.0f;
                    transform.position = pos;
                    transform.LookAt(g);
                    transform.Rotate(new Vector3(0, 0, 1), 10 * Mathf.Cos(d * 2.0f), Space.Self);
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Shot_Fly_2:
                {
                    Vector3 g = Ball.GetBallPos();
					Vector3 BallVel = Ball.GetBallVel();
					// Same riding camera as Shot_Fly_NiceShot_1 with gentler constants: h = 2 -
					// 0.02 d^2 with d = 0.4 * launch vy - vy. It returns to Shot_Fly_1 once h <
					// -0.5, that is, once d passes about 11.2.
					float d = m_vectorList[1].y*0.4f - BallVel.y;
					float h = 0;
					if(d > 0)
					{
						h = -0.02f*d*d+2.0f;
					}
					else
					{
						h = 2.0f;
					}
					if(h < -0.5f)
                    {
						SetState(eCameraState.Shot_Fly_1);
					}
                    else
                    {
						Vector3 pos = g + (m_vectorList[0])*((d>0)?h:2.0f);
						pos.y -= 0.1f;
                        transform.position = pos;
                        transform.LookAt(g-BallVel.normalized*2f);
                        transform.Rotate(new Vector3(0, 0, 1), 20 * GetElapsedTimeInState() - 45, Space.Self);
                    }

                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Shot_Fly_3:
                {
                    Vector3 g = Ball.GetBallPos();
                    Vector3 aak = Ball.GetBallVel();
					
                    transform.position = m_vectorList[0];
					transform.LookAt(g);

					// Returns to the orbit camera once the ball is below height 15 and descending.
					if(g.y < 15 && aak.y < 0)
					{
						SetState(eCameraState.Shot_Fly_1);
					}
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Shot_Fly_4:
                {
                    transform.position = m_vectorList[0];
					transform.LookAt(m_vectorList[1]);

					Vector3 aak = Ball.GetBallVel();
					// Leaves the apex shot for the orbit once the ball falls at 9.8 units per
					// second or faster.
					if(aak.y <= -9.8)
					{
						SetState(eCameraState.Shot_Fly_1);
					}

                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Shot_Fly_5:
                {
                    Vector3 ballp = Ball.GetBallPos();
                    Vector3 ballvel = Ball.GetBallVel();
                    float maxY = m_vectorList[3].y;
                    // The chase span is launch vy / 19.6, half the time to the apex. The camera
                    // slerps from its current position toward a point 5 units behind the ball
                    // along its velocity and 0.9 up, reaching full weight when the elapsed time
                    // equals the span. A launch vy of 19.6 gives a 1-second span.
                    float time = maxY / 19.6f;
                    float slowtime = GetElapsedTimeInState();

                    transform.position = Vector3.Slerp(transform.position, ballp + new Vector3(0, 0.9f, 0) - ballvel.normalized * 5f, 1.0f / (time * time * time) * ((slowtime - time) * (slowtime - time) * (slowtime - time) + time * time * time));
                    transform.LookAt(ballp);
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;
                
            case eCameraState.Shot_Bounce_Rolling:
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 5;
                    Vector3 ballp = Ball.GetBallPos();
                    Vector3 offset = new Vector3(4.8f, 2.5f, 4.8f);
                    // Eases over 5 seconds from the entry position toward a fixed world offset of
                    // (4.8, 2.5, 4.8) from the rolling ball.
                    transform.position = Vector3.Lerp(m_vectorList[0], ballp + offset, 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                    transform.LookAt(ballp, new Vector3(0, 1f, 0));

                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);

                    // Once the ball's speed is exactly zero, an out-of-bounds lie turns the camera
                    // toward the hole. Elsewhere Random.Range(0, 10) yields 0..9, so 8 in 10 stops
                    // rotate toward the hole and 2 in 10 zoom in.
                    if (Ball.GetBallVel().magnitude == 0)
                    {
                        string collisionName = "";
                         Ground.IntersectPoint(ballp.x, ballp.z, out collisionName);
                        
                        if (collisionName == "OB")
                        {
                            SetState(eCameraState.Shot_Rotate_To_HoleCup);
                        }
                        else
                        {
                            int r = Random.Range(0, 10);

                            if (r < 8)
                            {
                                SetState(eCameraState.Shot_Rotate_To_HoleCup);
                            }
                            else
                            {
                                SetState(eCameraState.Shot_ZoomIn);
                            }
                        }
                    }
                }
                break;

            case eCameraState.Shot_Bounce_Rolling_NiceShot:
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 5;
                    Vector3 ballp = Ball.GetBallPos();
                    Vector3 offset = new Vector3(4.8f, 2.5f, 4.8f);
                    transform.position = Vector3.Lerp(m_vectorList[0], ballp + offset, 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                    transform.LookAt(ballp, new Vector3(0, 1f, 0));

                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);

                    if (Ball.GetBallVel().magnitude == 0)
                    {
                        string collisionName = "";
                        Ground.IntersectPoint(ballp.x, ballp.z, out collisionName);
                        
                        // The nice-shot rolling view has no random choice: out of bounds rotates
                        // toward the hole, and otherwise it zooms in, except in stage mode step 1,
                        // where it stays in this state.
                        if (collisionName == "OB")
                        {
                            SetState(eCameraState.Shot_Rotate_To_HoleCup);
                        }
                        else if ((CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.STAGE) ||
                                    CommonDataCenter.m_GlobalStageModeData.step_idx != 1)     // 1스테이지 튜토리얼인 경우 영상 카메라를 건너 뛰기로 함.
                        {
                            SetState(eCameraState.Shot_ZoomIn);
                        }
                    }
                }
                break;

            case eCameraState.Shot_Rotate_To_HoleCup:
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 1.5f;

                    if (time <= slowtime)
                    {
                        // During the 1.5-second window, turns around the live ball position at the
                        // stored degrees per second. It also steps toward the ball position stored
                        // on entry at the stored units per second, and keeps looking at that
                        // stored position afterwards.
                        transform.RotateAround(Ball.GetBallPos(), new Vector3(0, 1f, 0), m_vectorList[1].x * Time.deltaTime);

                        Vector3 dir = (transform.position - m_vectorList[0]).normalized;
                        transform.position = transform.position - dir * m_vectorList[1].y * Time.deltaTime;
                    }
                    transform.LookAt(m_vectorList[0]);
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);                   
                }
                break;

            case eCameraState.Shot_ZoomIn:
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 0.5f;
                    transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], 1.0f / (slowtime * slowtime * slowtime) * ((time - slowtime) * (time - slowtime) * (time - slowtime) + slowtime * slowtime * slowtime));
                    transform.LookAt(m_vectorList[2]);
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;
#endregion

			//---------------------------------------------------------------------------------------------
			// Map View
			//---------------------------------------------------------------------------------------------

			case eCameraState.MapView:
				     
				// Re-applies the stored size each frame, so zoom messages that change
				// map_view_size take effect.
				camera.orthographicSize = map_view_size;
				float distance = 0.0f;

				distance = Mathf.Max(NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION), GameManager.shot_max_distance * 0.95f);

				// 캐릭터의 rotation값.
				float angle = GameManager.current_angle;

				// 조이스틱을 이용해 카메라 이동시킨 이력을 누적시킴.
				delta_exploring += delta;
				
				Vector2 a_g = new Vector2(GameManager.shot_start_pos.x, GameManager.shot_start_pos.z);
				Vector2 dis_map_g = a_g - GameManager.map_center;
				
				// The base framing shifts the view from the shot start back along the aim by 0.95
				// / 2 of the distance. delta_exploring is rotated into world axes by the aim angle
				// and added.
				Vector3 vv = NSUtils.RotateVectorYAxis(new Vector3(0f, 0f, -distance * 0.95f / 2f), angle);
				// camera.orthographicSize 는 카메라의 남북측 끝 길이임.
				Vector2 dis = new Vector2(vv.x, vv.z);
				Vector2 newCampos = GameManager.map_center + dis_map_g + dis + new Vector2(delta_exploring.x * Mathf.Cos(angle) - delta_exploring.y * Mathf.Sin(angle), delta_exploring.x * Mathf.Sin(angle) + delta_exploring.y * Mathf.Cos(angle));
				
				// Input is consumed once per frame; delta_exploring keeps the running total.
				delta.x = 0;
				delta.y = 0;
			
				// Keeps the view centre within map_size minus a quarter of the orthographic size
				// from the map centre. When it is clamped, delta_exploring is rebuilt with the
				// inverse rotation, so further panning does not build up past the edge.
				if ((newCampos - GameManager.map_center).magnitude >= GameManager.map_size - camera.orthographicSize / 4f)
				{
					newCampos = GameManager.map_center + (newCampos - GameManager.map_center).normalized * (GameManager.map_size - camera.orthographicSize / 4f);
					
					Vector2 new_deltavector = newCampos - GameManager.map_center - dis_map_g - dis;
				
					delta_exploring = new Vector2(new_deltavector.x * Mathf.Cos(angle) + new_deltavector.y * Mathf.Sin(angle), - new_deltavector.x * Mathf.Sin(angle) + new_deltavector.y * Mathf.Cos(angle));
				}
				
				// The camera hovers 700 units above the computed point and looks straight down.
				// The up vector is taken from the aim angle, so the map turns with the aim.
				Vector3 myPos = new Vector3(newCampos.x, 0 , newCampos.y);
				Vector3 myPos_focus = myPos;
				myPos_focus.y = 700;

				transform.position = myPos_focus;
				transform.LookAt(myPos, new Vector3(Mathf.Sin(angle), 0, -Mathf.Cos(angle)));
				
				break;

            case eCameraState.ReadyToShot_Landing:

                // The slider camera waits until a smooth move has finished, because
                // isViewCameraMoving is cleared only in Move_Internal.
                if (isViewCameraMoving == false)
                {
                    SetLandingAreaSliderCamera();
                }
                break;

            // Both putting views rebuild their pose every frame from the drag value, so the pose
            // set by the ReadyToPut OnEnter is replaced on the first update.
            case eCameraState.ReadyToPut:
            case eCameraState.TopViewPutt:
                 {
                    Vector3 destCamPos = Vector3.zero;
                    if (GameManager.is_in_green)
                    {
                        destCamPos = Ground.HOLECUP_POSITION; 
                    }
                    else
                    {
                        destCamPos = GameManager.instance.PuttingGrid.EndGridPosition;
                    }
				    Vector3 targetCameraPosition = CalcPuttingCameraPosition(CameraDrag.delta.y, destCamPos, false);
				    Vector3 targetLookAt = CalcPuttingCameraPosition(CameraDrag.delta.y, destCamPos, true);

				    transform.position = targetCameraPosition;
				    transform.LookAt(targetLookAt, new Vector3(Mathf.Sin(GameManager.current_angle), 0, -Mathf.Cos(GameManager.current_angle)));
                }
                break;

            case eCameraState.Put_Rolling_1_0:
                {
                    Vector3 ballp = Ball.GetBallPos();

					// The ball height is floored at 0.3 above the hole cup, so the camera stops
					// sinking as the ball drops into the cup.
					if(ballp.y < Ground.HOLECUP_POSITION.y + 0.3f) ballp.y = Ground.HOLECUP_POSITION.y + 0.3f;		// clamp min

				    transform.position = ballp + m_vectorList[0];
                    // The look target slerps from the entry forward direction to the ball. Slerp
                    // clamps its factor at 1, so the view is fully on the ball after 1 second.
                    transform.LookAt(Vector3.Slerp(transform.position + m_vectorList[1], ballp, Mathf.Min(time_scale * 2, GetElapsedTimeInState())));

                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Put_Rolling_2_0:
                {
				    float time = GetElapsedTimeInState();
				
				    // Height and horizontal distance from the ball shrink over time through
				    // NSUtils.Slope, starting from the entry offset in entry 0. The state hands
				    // over to Put_Rolling_2_1 once the ball slows below 3 units per second.
				    float height = m_vectorList[0].y - NSUtils.Slope( time, m_vectorList[0].y - 1.0f, time_scale * 0.8f );
				    
					Vector3 dir = new Vector3(m_vectorList[0].x, 0, m_vectorList[0].z);
					float land = dir.magnitude - NSUtils.Slope(time, dir.magnitude - 2.5f, time_scale * 1.0f);
					transform.position = Ball.GetBallPos() + height * Vector3.up + land * dir.normalized;
				    
                    transform.LookAt(Vector3.Lerp(Ball.GetBallPos() + m_vectorList[1], Ball.GetBallPos(), GetElapsedTimeInState() / 2));

				    if(Ball.GetBallVel().magnitude <3.0f)
				    {
					    SetState(eCameraState.Put_Rolling_2_1);
				    }
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
			    }
				break;

            case eCameraState.Put_Rolling_2_1:
				{
                    Vector3 ballp = Ball.GetBallPos();
                    // Floors the look target only when the ball is below cup height + 0.3 and
                    // within 5 units of the hole.
                    if (ballp.y < Ground.HOLECUP_POSITION.y + 0.3f && NSUtils.GetDistance(ballp, Ground.HOLECUP_POSITION) <= 5f ) ballp.y = Ground.HOLECUP_POSITION.y + 0.3f;		// clamp min
					transform.LookAt(ballp);
					transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
				}
				break;

            case eCameraState.Put_Rolling_3:
                {
                    transform.LookAt(Ball.GetBallPos());
                    transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                }
                break;

            case eCameraState.Hole_In:
                {
                    float time = GetElapsedTimeInState();
                    float slowtime = 2.0f;
                    if (time <= slowtime)
                    {
                        // Pulls back from entry 0 to entry 1 with factor sin(t / 2 - 0.5) + 0.5,
                        // in radians: about 0.02 at t = 0, 0.5 at t = 1 and 0.98 at t = 2. After
                        // that the camera stops moving.
                        transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], Mathf.Sin(time / slowtime - 0.5f) + 0.5f);
						transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                    }
                }
                break;

            case eCameraState.Hole_Result:
				transform.localEulerAngles -= new Vector3(CameraDirectionController.deltaVector.y * panningScale, -CameraDirectionController.deltaVector.x * panningScale, 0);
                break;

#region PVP
            case eCameraState.PVP_User_Shot_Scene:
                {
		             // Tracks a point 1 unit above the current PVP player's ball when that player
		             // and ball exist; the position was fixed by OnEnter.
		             if(GameManager.cur_pvp_user_slot >= 0 && 
			           GameManager.GetUserData(GameManager.cur_pvp_user_slot) != null &&
			           GameManager.GetUserData(GameManager.cur_pvp_user_slot).ball != null)
		             {
                         transform.LookAt(GameManager.GetUserData(GameManager.cur_pvp_user_slot).ball.transform.position + new Vector3(0,1f,0));
		             }
                }
                break;
            case eCameraState.PVP_Shot_End:
                {
					if(GameManager.cur_pvp_user_slot >= 0 && 
			           GameManager.GetUserData(GameManager.cur_pvp_user_slot) != null &&
			           GameManager.GetUserData(GameManager.cur_pvp_user_slot).ball != null)
		             {
		                transform.LookAt(GameManager.GetUserData(GameManager.cur_pvp_user_slot).ball.transform.position + new Vector3(0,1f,0));
		             }
                }
                break;
#endregion PVP

            case eCameraState.RobotHandMoving:
                {
                    float time = GetElapsedTimeInState();
                    // Moves from the position stored by OnEnter_RobotHandMoving to the given view
                    // point over 1 second, watching the ball.
                    transform.position = Vector3.Lerp(m_vectorList[0], m_vectorList[1], Mathf.Min(time, 1));
		            transform.LookAt(Ball.GetBallPos());
                }
                break;

#region Character_Result_View
            case eCameraState.Character_Result_View:
                Vector3 cameraOffset = CAM_OFFSET_DEFAULT + new Vector3(0.4f, -0.1f, 0.5f);
                Vector3 cameraOffset2 = NSUtils.RotateVectorYAxis(cameraOffset, GameManager.current_angle + camAngleOffset);

                transform.localPosition = GameManager.hole_start_pos + cameraOffset2;
                transform.localEulerAngles = new Vector3(-0, 207, 0) - (Vector3.up * (GameManager.current_angle + camAngleOffset) * Mathf.Rad2Deg);


                InGameUserMeta userMeta = GameManager.GetUserData(GameManager.cur_pvp_user_slot);
                if (userMeta != null)
                {
                    Vector3 lookPos = transform.localPosition;
                    lookPos.y = userMeta.character.transform.localPosition.y;
                    userMeta.character.transform.LookAt(lookPos);
                }
                break;
#endregion Character_Result_View
        }

        // Slow-motion putt zoom: while putting, and either in slow motion or holding a saved FOV,
        // the current FOV is saved once. The FOV then narrows toward 20 as the squared horizontal
        // ball-to-hole distance falls below 0.98. With a saved FOV of 50 and a squared distance of
        // 0.49, it is 20 + 30 * 0.5 = 35.
        if ((GameManager.instance.isSlowMo || fRestoreFOV_Slowmo > 0.0f) && GameManager.instance.GetState() == InGameState.PUTT_ROLLING)
        {
            fRestoreFOV_Slowmo = fRestoreFOV_Slowmo > 0.0f ? fRestoreFOV_Slowmo : camera.fieldOfView;
                 
            Vector3 dir = Ball.GetBallPos() - Ground.HOLECUP_POSITION;
            dir.y = 0f;
            float checkSqrDist = dir.sqrMagnitude;
            bool findHole = false;

            // findHole is set when the ball has holed out or is outside the zoom radius; in that
            // case the saved FOV is used instead of the zoom.
            if (GameManager.shot_result == eShotResultType.HOLE_IN || checkSqrDist >= AUTOZOOM_DIST)
            {
                findHole = true;
            }

            // Clamping keeps the lerp factor between 0.001 / 0.98 and 1.
            checkSqrDist = Mathf.Clamp(checkSqrDist, 0.001f, AUTOZOOM_DIST);
                
            if (Ball.GetBallVel().magnitude > 0.07)
            {
                camera.fieldOfView = (fRestoreFOV_Slowmo > 0.0f && !findHole) ? Mathf.Lerp(CAM_FOV_ZOOM, fRestoreFOV_Slowmo, checkSqrDist / AUTOZOOM_DIST) : fRestoreFOV_Slowmo;
            }
            else
            {
                // Once the ball has nearly stopped and findHole holds, the saved value is dropped
                // and the current FOV stays.
                if (findHole)
                {
                    camera.fieldOfView = camera.fieldOfView;
                    fRestoreFOV_Slowmo = -1f;
                }	
            }
        }
        else if (fRestoreFOV_Slowmo > 0.0f)
        {
            // Outside putt rolling, a pending saved FOV is restored once and then cleared.
            camera.fieldOfView = fRestoreFOV_Slowmo;
            fRestoreFOV_Slowmo = -1f;
        }
    }

    /// <summary>
    /// Undoes state-specific setup when leaving a state: the orthographic projection, the wind
    /// line, and the landing-area UI and blend flags.
    /// </summary>
    protected override void OnExit(eCameraState state)
    {
        switch (state)
        {
			#region MapView
			//---------------------------------------------------------------------------------------------
			// Map View
			//---------------------------------------------------------------------------------------------
			case eCameraState.MapView:
				camera.orthographic = false;
				break;
			#endregion
            case eCameraState.Shot_Fly_5:
                m_windline.gameObject.SetActive(false);
                break;
			#region TopViewPutt
			case eCameraState.TopViewPutt:
				camera.orthographic = false;
				GameManager.GetInGameUI().Tuto_Zoom.SetActive(false);
				break;
			#endregion TopViewPutt
            case eCameraState.ReadyToShot_Landing:
                // Clearing these flags stops any smooth move or look started by
                // SetLandingAreaCamera or the slider camera on its next frame.
                isMoving = false;
                isChangingLook = false;
                GameManager.shotPredictor.isToolSelectMode = false;

                Flying_ItemManager.SetTransparentAllCoin(false);
                GameManager.GetInGameUI().SetActiveChangeCamButton(true);

                GameManager.GetInGameUI().ViewSlider.gameObject.SetActive(false);
                GameManager.GetInGameUI().ShotGauge.gameObject.SetActive(true);
                // Club group 4 gets the putting gauge; any other group gets the shot gauge.
                if (GameManager.select_club_group == 4)
                    GameManager.GetInGameUI().ShotGauge.Init(ShotGauge_Type.PUTT);
                else
                    GameManager.GetInGameUI().ShotGauge.Init(ShotGauge_Type.SHOT);

                GameManager.instance.pvpUserEffectManager.Hide();
                
                GameManager.GetInGameUI().Tuto_Zoom.SetActive(false);
                SoundManager.PlayEffectSound(eEffectSound.RELEASE_RANDING_AREA,0);
                break;
        }
    }

    /// <summary>
    /// Maps incoming messages to state changes. Several transitions are guarded by the current
    /// state, so a message that arrives in another state is ignored.
    /// </summary>
    protected override void OnMessage(eCameraMessage message)
    {
        prevCameraState = GetCurrentState();
        switch (message)
        {
            case eCameraMessage.Transit_Intro:
                SetState(eCameraState.Intro);
                break;

            case eCameraMessage.Transit_Intro_PVP:
                // Calling OnEnter again restarts the intro sequence when the camera is already in
                // Intro_PVP.
                if(GetState() == eCameraState.Intro_PVP)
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
                // Swing is entered only from ReadyToShot_2.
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
                // NiceShot_4 continues as NiceShot_5, ReadyToShot_2 as StartShot_2, and GoodShot
                // as StartShot_4. Any other state becomes StartShot_1, except NiceShot_New and
                // PerfectShot, which are playing their own camera animations.
                eCameraState now = GetState();
                if (now == eCameraState.NiceShot_4)
                {
                    SetState(eCameraState.NiceShot_5);
                }
                else if (now == eCameraState.ReadyToShot_2)
                {
                    SetState(eCameraState.StartShot_2);
                }
                else if (now == eCameraState.GoodShot)
                {
                    SetState(eCameraState.StartShot_4);
                }
                else if(now != eCameraState.NiceShot_New && now != eCameraState.PerfectShot)
                {
                    SetState(eCameraState.StartShot_1);
                }
                break;

            case eCameraMessage.Transit_Shot_Bounce_Rolling:
                // The guard keeps a repeated bounce message from re-entering the state and
                // restarting its 5-second ease.
                if (GetState() != eCameraState.Shot_Bounce_Rolling)
                {
                    SetState(eCameraState.Shot_Bounce_Rolling);
                }
                break;

            case eCameraMessage.Transit_Shot_Bounce_Rolling_NiceShot:
                if (GetState() != eCameraState.Shot_Bounce_Rolling_NiceShot)
                {
                    SetState(eCameraState.Shot_Bounce_Rolling_NiceShot);
                }
                break;
			#region MapView
			//---------------------------------------------------------------------------------------------
			// Map View
			//---------------------------------------------------------------------------------------------
			case eCameraMessage.Transit_MapView:
                // The map view opens from Normal, landing or ReadyToPut. It closes back to
                // ReadyToPut on the green, or to ReadyToShot_Normal otherwise.
                if (GetState() == eCameraState.ReadyToShot_Normal || GetState() == eCameraState.ReadyToShot_Landing || GetState() == eCameraState.ReadyToPut)
                {
					SetState(eCameraState.MapView);
				}
				else if (GetState() == eCameraState.MapView)
				{
                    if (GameManager.is_in_green)
                    {
                        SetState(eCameraState.ReadyToPut);
                    }
                    else
                    {
					    SetState(eCameraState.ReadyToShot_Normal);
                    }
				}
				break;
			#endregion
            
            // A Shot message while the map is open returns to the normal ready view; in other
            // states it is ignored.
            case eCameraMessage.Shot:
                {
                    if (GetState() == eCameraState.MapView)
                    {
                        SetState(eCameraState.ReadyToShot_Normal);
                    }
                    break;
                }
			#region TopViewPutt 
			case eCameraMessage.Transit_ReadyToPut:
                SetState(eCameraState.ReadyToPut);
				break;
			case eCameraMessage.Transit_TopViewPut:
                // Only a putter opens the top-view putt; other clubs go to the landing-area view
                // instead.
                if (GameManager.selected_club.model_type == Shared.eClubModelType.PUTTER)
                {
                    SetState(eCameraState.TopViewPutt);
                }
                else
                {
                    SetState(eCameraState.ReadyToShot_Landing);
                }
				break;
			#endregion TopViewPutt
            case eCameraMessage.Transit_Before_Put_Rolling:
				SetState(eCameraState.Before_Put_Rolling);
				break;

            case eCameraMessage.Transit_Put_Rolling:
			{
				// Chooses the putt-rolling camera by distance. Within 5 units it uses
				// Put_Rolling_3 near the hole. Within 10 units, outside top-view putting, it uses
				// Put_Rolling_1_0, which follows the ball. Otherwise it uses Put_Rolling_2_0.
				float distanceToHole = (Ball.GetBallPos() - Ground.HOLECUP_POSITION).magnitude;
				if(distanceToHole <= 5f)
				{
					SetState(eCameraState.Put_Rolling_3);
				}
				else if(distanceToHole <= 10f && !GameManager.IsInTopViewPutt())
				{
					SetState(eCameraState.Put_Rolling_1_0);
				}
				else
				{
					SetState(eCameraState.Put_Rolling_2_0);
				}
			}
            break;

            case eCameraMessage.Transit_Hole_In:
                // From Put_Rolling_1_0, holing out shows the Hole_In pull-back. From the 2_x views
                // it re-enters Put_Rolling_2_1, and any other state also goes to Hole_In.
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

            #region MapView
            //---------------------------------------------------------------------------------------------
            // Map View
            //---------------------------------------------------------------------------------------------
            //줌인
            case eCameraMessage.Transit_Map_Zoom:
                // Zooming in divides the size by 1.4 only if the result stays at or above the
                // floor, which is 1 for the top-view putt and 5 for the map. So 35 becomes 25, and
                // 1.2 is left unchanged.
                if(GameManager.IsInTopViewPutt())
                {
                    if(top_view_put_size/ 1.4f >= 1f)
                    {
                        top_view_put_size /= 1.4f;
                    }
                }
                else if (map_view_size / 1.4f >= 5f)
                {
                    map_view_size /= 1.4f;
                }
                break;

            //줌아웃
            case eCameraMessage.Transit_Map_Reduction:
                // Zooming out multiplies by 1.4 only while the result stays within half the map
                // size.
                if (GameManager.IsInTopViewPutt())
                {
					if(top_view_put_size * 1.4f <= GameManager.map_size/2f)
                    {
                        top_view_put_size *= 1.4f;
                    }
                }
                else if (map_view_size * 1.4f <= GameManager.map_size/2f)
                {
                    map_view_size *= 1.4f;
                }
                break;
            #endregion
            case eCameraMessage.Transit_PVP_User_Shot_Scene:
                // Already in the scene: picks and applies the next offset in place.
                if (GetState() == eCameraState.PVP_User_Shot_Scene)
                {
                    Init_PVP_User_Shot_Scene();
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

        	// Player-triggered camera cycle during flight. Fly_1 goes to Fly_2. Fly_2 goes to
        	// Fly_3 only while the ball is rising or at least 15 high. Fly_3 goes to Fly_1 when
        	// the ball falls at 9.8 or faster, and to Fly_5 otherwise. Fly_4 goes to Fly_5, and
        	// Fly_5 back to Fly_1.
        	case eCameraMessage.Switch_Flying_Camera:
        		switch (GetState())
        		{
        			case eCameraState.Shot_Fly_1:
        				SetState(eCameraState.Shot_Fly_2);
        				break;

        			case eCameraState.Shot_Fly_2:
        				if (Ball.GetBallPos().y >= 15 || Ball.GetBallVel().y >= 0)
        				{
        					SetState(eCameraState.Shot_Fly_3);
        				}
        				break;

        			case eCameraState.Shot_Fly_3:
        				if (Ball.GetBallVel().y <= -9.8)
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
                // The landing-area view opens only from one of the four ready-to-shot views.
                if (GetState() == eCameraState.ReadyToShot_Normal || GetState() == eCameraState.ReadyToShot_Side || GetState() == eCameraState.ReadyToShot_Top || GetState() == eCameraState.ReadyToShot_Wide)
                {
                    SetState(eCameraState.ReadyToShot_Landing);
                }
                break;
            case eCameraMessage.Transit_ReadyToPut_Extra:
                if (GetState() == eCameraState.ReadyToPut_Extra)
                {
                    SetState(eCameraState.ReadyToPut_Extra);
                }
                break;
        }
    }

    #region Utility
    /// <summary>
    /// Builds the putting camera position (lookAtPos false) or look point (true) from the drag
    /// value. The target distance is capped at 35 and laid out along the aim, endPt sits 0.8 above
    /// the target height, and the overhead point is max(5, twice the 2D distance) above the
    /// midpoint. Drag 0..320 blends from behind the ball to that overhead point; 320..640 blends
    /// down to 1 above endPt. For a 10-unit putt the overhead point is 20 up.
    /// </summary>
    public static Vector3 CalcPuttingCameraPosition(float deltaY,Vector3 destPosition, bool lookAtPos)
    {
        Vector3 pos = Vector3.zero;
        // A unit vector opposite the aim on the ground, times 2, plus 1.3 up: the start pose
        // behind the ball.
        Vector3 vecOffset = new Vector3(-Mathf.Sin(GameManager.current_angle), 0, Mathf.Cos(GameManager.current_angle)) * 2;
        vecOffset.y += 1.3f;

		float maxDistance = 35.0f;

		Vector3 startPoint = GameManager.shot_start_pos;
		
		float distance = NSUtils.GetDistance2D(startPoint,destPosition);

		if (distance > maxDistance)
		{
			distance = maxDistance;
		}

		Vector3 endPt = NSUtils.CalcLandingPosFromDistance(startPoint,distance,GameManager.current_angle);
		
		endPt.y = destPosition.y + 0.8f;
	
		Vector3 gridMidPt = Vector3.Lerp(startPoint, endPt, 0.5f);
		
		Vector3 endTopPt = gridMidPt + Vector3.up * Mathf.Max(5.0f,NSUtils.GetDistance2D(GameManager.shot_start_pos,endPt) * 2.0f);

        if (deltaY <= CAM_PUTT_SENSITIVE)
        {
			if (lookAtPos)
			{
				// In the first segment the look point blends from 2.5 units ahead of the ball to
				// the midpoint. Its factor reads CameraDrag.delta.y directly, the same value the
				// shown callers pass as deltaY.
				pos = Vector3.Lerp(startPoint - 2.5f * new Vector3(-Mathf.Sin(GameManager.current_angle), 0, Mathf.Cos(GameManager.current_angle)).normalized, gridMidPt, CameraDrag.delta.y / CAM_PUTT_SENSITIVE);
			}
			else
			{
				pos = Vector3.Lerp(startPoint + vecOffset, endTopPt, deltaY / CAM_PUTT_SENSITIVE);
			}
        }
        else
        {
            if (lookAtPos)
            {
				// Above 320 the factor keeps rising, and Lerp clamps it at 1 once the drag reaches
				// 640.
				pos = Vector3.Lerp(gridMidPt, endPt, ((deltaY - CAM_PUTT_SENSITIVE) / CAM_PUTT_SENSITIVE));
            }
            else
            {
				pos = Vector3.Lerp(endTopPt, endPt + Vector3.up * 1f, ((deltaY - CAM_PUTT_SENSITIVE) / CAM_PUTT_SENSITIVE));
            }
        }
		
        return pos;
    }
    #endregion

    #region CameraAnimation
    /// <summary>
    /// Rewinds the camera's Animation component and parents the camera, so the clip's local curves
    /// play relative to the character or a podium pivot, then starts the matching clip. The caller
    /// must detach the camera afterwards, as the NiceShot_New and PerfectShot updates and
    /// StopCameraAnimation do.
    /// </summary>
    public void PlayCameraAnimation(eCameraAnimation anim)
    {
        animation.Rewind();
        switch (anim)
        {
            case eCameraAnimation.NICESHOT_1:
                transform.parent = GameManager.character.transform;
                animation.Play("Camera");
                break;

            case eCameraAnimation.NICESHOT_2:
                transform.parent = GameManager.character.transform;
                animation.Play("Camera2");
                break;

            case eCameraAnimation.NICESHOT_3:
                transform.parent = GameManager.character.transform;
                animation.Play("Camera3");
                break;

            case eCameraAnimation.PVP_AWARD:
                // Creates a new pivot 0.25 up and 1.25 forward in the podium's local space on
                // every call, and parents the camera to it.
                GameObject awardPivot = new GameObject();
                awardPivot.transform.parent = GameManager.instance.Podium.transform;
                awardPivot.transform.localPosition = new Vector3(0f, 0.25f, 1.25f);
                awardPivot.transform.localScale = Vector3.one;
                transform.parent = awardPivot.transform;
                animation.Play("PVP_award");
                break;
        }
    }

    /// <summary>
    /// Stops any playing clip and detaches the camera, so later states position it in world space.
    /// </summary>
    public void StopCameraAnimation()
    {
        if (animation.isPlaying)
        {
            animation.Stop();
        }
        if (transform.parent != null)
        {
            transform.parent = null;
        }
    }
    #endregion CameraAnimation

    #region PVP_Camera
    /// <summary>
    /// Rebuilds both static offset lists with 7 entries each; clearing first keeps a second Start
    /// from appending duplicates. The offsets are in the character's frame and are rotated by its
    /// yaw when used.
    /// </summary>
    private void Initialize_CamOffset_PVP()
    {
        PVP_SHOT_CAM_OFFSET.Clear();
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-1.14221f, 0.4729366f, 5.361659f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-8.253051f, 2.9378f, -2.75471f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(-1.872789f, 1.51166f, -4.494193f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(2.263934f, 1.965679f, 3.742704f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(5.751043f, 3.231645f, 1.398618f));
        PVP_SHOT_CAM_OFFSET.Add(new Vector3(1.977698f, 0.534914f, 2.303816f));
		PVP_SHOT_CAM_OFFSET.Add(new Vector3(-2f,1f,5f));

        PVP_PUTT_CAM_OFFSET.Clear();
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-6.253232f, 0.3821101f, -0.8818353f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(3.899899f, 2.485434f, 2.4129f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2.45185f, 2.483258f, -6.226213f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(4.872952f, 4.265428f, 0.2101834f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(1.717703f, 3.082117f, 0.4466974f));
        PVP_PUTT_CAM_OFFSET.Add(new Vector3(-2f,1f,5f));
		PVP_PUTT_CAM_OFFSET.Add(new Vector3(-1.275254f,4.502262f,5.023705f));
    }
    #endregion PVP_Camera

    #region Landing Area 
    /// <summary>
    /// Orbit camera for the landing-area slider. It does nothing while the landing area is being
    /// chosen, while a smooth move runs, or while the slider is at 0. It circles the landing centre
    /// at its horizontal distance from wantPostion, at height 20 + d / 30, rotated by slider * 360
    /// degrees; a slider of 0.25 gives 90 degrees, and d = 300 puts it 30 units up.
    /// </summary>
    public void SetLandingAreaSliderCamera(bool instant = true)
    {
		if(!GameManager.instance.ShotPredictor.isSelectlandingArea && !isMoving && GameManager.GetInGameUI().ViewSlider.value > 0)
		{
			Vector3 ldgAreaCenter = GameManager.shotPredictor.landingArea.transform.position;

            // ldgAreaCenter 의 높이를 무시하고 shot_start_pos 로부터의 거리를 구한 다음 구한 값이 나오는 라인 위의 ldgAreaCenter 값을 구한다.
            Vector3 ldgAreaCenterWithoutHeight = ldgAreaCenter;
            // Scales the start-to-centre vector to the horizontal distance between them.
            float distanceFromOrigin = NSUtils.GetDistance2D(ldgAreaCenterWithoutHeight, GameManager.shot_start_pos);

            ldgAreaCenterWithoutHeight -= GameManager.shot_start_pos;
            ldgAreaCenterWithoutHeight = ldgAreaCenterWithoutHeight.normalized * distanceFromOrigin;
            ldgAreaCenterWithoutHeight += GameManager.shot_start_pos;

            // Reference direction: the start-to-landing vector plus the default offset rotated by
            // the aim angle minus 1.5 radians, normalized.
            Vector3 ldgAreaDirection = ((ldgAreaCenterWithoutHeight - GameManager.shot_start_pos) + NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle - 1.5f)).normalized;
			float ldgDistance = (ldgAreaCenterWithoutHeight - GameManager.shot_start_pos).magnitude;
			
			float camDistance = NSUtils.GetDistance2D(ldgAreaCenter, wantPostion);
			
			Quaternion rot = Quaternion.Euler(0, GameManager.GetInGameUI().ViewSlider.value * 360, 0);
			Move(ldgAreaCenter + (20 + ldgDistance / 30) * Vector3.up - (rot * ldgAreaDirection) * (camDistance), instant);
            LookAt(ldgAreaCenter, instant);
		}
    }

	/// <summary>
	/// Overview of the landing area. It resets drag, then moves back from the landing centre by
	/// half the start-to-landing distance d and raises the camera 20 + d / 30. With isChangeFOV,
	/// the FOV eases to 70 - 0.2 d, so d = 150 gives FOV 40, 25 units up and 75 units back. It then
	/// enables tool selection and makes coins transparent; OnExit of ReadyToShot_Landing reverses
	/// both.
	/// </summary>
	public void SetLandingAreaCamera(bool isChangeFOV, bool instant = false) 
	{
		CameraDrag.delta = Vector2.zero;

        Vector3 ldgAreaCenter = GameManager.shotPredictor.landingArea.transform.position;
        // The direction runs from a point beside the player, the default offset rotated by aim +
        // 1.5 radians, to the landing centre.
        Vector3 ldgAreaDirection = (ldgAreaCenter - (GameManager.shot_start_pos + NSUtils.RotateVectorYAxis(CAM_OFFSET_DEFAULT, GameManager.current_angle + 1.5f))).normalized; // 카메라 Direction은 여기서 시작.
		float ldgDistance = (ldgAreaCenter - GameManager.shot_start_pos).magnitude;

        Move(ldgAreaCenter - ldgDistance / 2 * ldgAreaDirection + (20 + ldgDistance / 30) * Vector3.up, instant);
        LookAt(ldgAreaCenter, instant);

		if(isChangeFOV)
		{
			float FOV = 70 - 0.2f * ldgDistance;
			ChangeFOV(FOV, false);
		}

        GameManager.shotPredictor.isToolSelectMode = true;
        Flying_ItemManager.SetTransparentAllCoin(true);
	}
    #endregion
    #region ViewCameraMove
    /// <summary>
    /// Sets the position at once, cancelling a running smooth move, or stores the target and starts
    /// Move_Internal. A call while one is running starts a further coroutine. A target change of
    /// more than 0.1 units resets the running loop's timer.
    /// </summary>
    public void Move(Vector3 targetPos, bool isInstant = true)
    {
        if(isInstant)
        {
            isMoving = false;
            transform.position = targetPos;
        }
        else
        {
            moveTargetPos = targetPos;
            StartCoroutine("Move_Internal");
        }
    }

    /// <summary>
    /// Moves with a quadratic ease-out: position = target - direction * distance * r^2 / L^2, where
    /// r is the remaining time. With L = 1, r = 0.5 is already 75% of the way. If the target moves
    /// more than 0.1 units, the timer and base restart from the current position. On finishing, it
    /// clears both moving flags and records the reached position in wantPostion.
    /// </summary>
    private IEnumerator Move_Internal()
    {
        float remainTime = LERPING_TIME;
        Vector3 basePos = transform.position;
        float distance = (moveTargetPos - basePos).magnitude;
        Vector3 movingDir = (moveTargetPos - basePos).normalized;
        Vector3 currentTarget = moveTargetPos;
        
        isMoving = true;
        while(remainTime > 0 && isMoving)
        {
            if((currentTarget - moveTargetPos).magnitude > 0.1f)
            {
                // 타겟이 변경됨.
                remainTime = LERPING_TIME;
                currentTarget = moveTargetPos;
                basePos = transform.position;
                distance = (moveTargetPos - basePos).magnitude;
                movingDir = (moveTargetPos - basePos).normalized;
            }

            transform.position = moveTargetPos - movingDir * distance * remainTime * remainTime / (LERPING_TIME * LERPING_TIME);
            remainTime -= Time.deltaTime;
            yield return null;
        }

        isMoving = false;
        isViewCameraMoving = false;

        wantPostion = transform.position;
    }

    /// <summary>
    /// Looks at the target at once, cancelling a running look blend, or blends the look point over
    /// LERPING_TIME through LookAt_Internal.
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

    /// <summary>
    /// Starts from a point 100 units ahead of the camera and lerps the look point to the target
    /// with factor 1 - r^2 / L^2, the same ease-out as Move_Internal. Retargeting by more than 0.1
    /// units restarts the blend from the current forward point.
    /// </summary>
    private IEnumerator LookAt_Internal()
    {
        float remainTime = LERPING_TIME;
        Vector3 baseLookAt = transform.TransformPoint(0, 0, 100);
        Vector3 currentTarget = lookAtTarget;

        isChangingLook = true;
        while (remainTime > 0 && isChangingLook)
        {
            if ((currentTarget - lookAtTarget).magnitude > 0.1f)
            {
                // 타겟이 변경됨.
                remainTime = LERPING_TIME;
                currentTarget = lookAtTarget;
                baseLookAt = transform.TransformPoint(0, 0, 100);
            }

            transform.LookAt(Vector3.Lerp(baseLookAt, lookAtTarget,( 1- remainTime * remainTime / (LERPING_TIME * LERPING_TIME))));
            remainTime -= Time.deltaTime;
            yield return null;
        }

        isChangingLook = false;
    }

    /// <summary>
    /// Sets the euler angles at once, or blends them in RotateAngle_Internal. The blend lerps each
    /// euler component separately, following the numeric difference between the angles.
    /// </summary>
    public void RotateAngle(Vector3 targetEulerAngle, bool isInstant = true)
    {
        if(isInstant)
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
    private IEnumerator RotateAngle_Internal()
    {
        float remainTime = LERPING_TIME;
        Vector3 baseEulerAngle = transform.eulerAngles;
        Vector3 currentTarget = targetEuler;

        isChangingAngle = true;
        while (remainTime > 0 && isChangingAngle)
        {
            if ((currentTarget - targetEuler).magnitude > 0.1f)
            {
                // 타겟이 변경됨.
                remainTime = LERPING_TIME;
                currentTarget = targetEuler;
                baseEulerAngle = transform.eulerAngles;
            }

            transform.eulerAngles = Vector3.Lerp(baseEulerAngle, targetEuler, 1 - remainTime * remainTime / (LERPING_TIME * LERPING_TIME));
            remainTime -= Time.deltaTime; 
            yield return null;
        }

        isChangingAngle = false;
    }


    /// <summary>
    /// Sets the FOV at once, cancelling any running FOV blend, or eases to it over LERPING_TIME.
    /// </summary>
    public void ChangeFOV(float targetFOV, bool isInstant = true)
    {
        if (isInstant)
        {
            isChangingFOV = false;
            camera.fieldOfView = targetFOV;
        }
        else
        {
            TargetFOV = targetFOV;
            StartCoroutine(ChangeFOV_Internal());
        }

    }

    /// <summary>
    /// Applies the same ease-out and retarget rule as the other blends to camera.fieldOfView. A
    /// change of more than 0.1 degrees in TargetFOV restarts the blend from the current value.
    /// </summary>
    private IEnumerator ChangeFOV_Internal()
    {
        float remainTime = LERPING_TIME;
        float baseFOV = camera.fieldOfView;
        float currentTarget = TargetFOV;

        isChangingFOV = true;
        while(remainTime > 0 && isChangingFOV)
        {
            if(Mathf.Abs(currentTarget - TargetFOV) > 0.1f)
            {
                // 타겟이 변경된다면
                remainTime = LERPING_TIME;
                currentTarget = TargetFOV;
                baseFOV = camera.fieldOfView;
            }

            camera.fieldOfView = Mathf.Lerp(baseFOV, TargetFOV, 1 - remainTime * remainTime / (LERPING_TIME * LERPING_TIME));
            remainTime -= Time.deltaTime;
            yield return null;
        }

        isChangingFOV = false;
    }
    #endregion
    /// <summary>
    /// Enters RobotHandMoving and then stores its keyframes. The state's update lerps from entry 0
    /// to entry 1, so both must be filled before the next update runs.
    /// </summary>
    public static void Transit_RobotHandMoving(Vector3 viewPoint)
    {
        instance.SetState(eCameraState.RobotHandMoving);
		instance.OnEnter_RobotHandMoving(viewPoint);
    }
	
	/// <summary>
	/// Entry 0 is the current camera position, and entry 1 is the view point to travel to.
	/// </summary>
	public void OnEnter_RobotHandMoving(Vector3 viewPoint)
	{
		m_vectorList.Clear();
		m_vectorList.Add(transform.position);
		m_vectorList.Add(viewPoint);
	}
}
