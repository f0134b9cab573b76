/*
 * Draws the in-game minimap: a course image loaded for the current map, markers for the ball, the
 * shot start, the predicted landing spot and the aim line, icons for the map's flying objects, and
 * per-slot ball markers in PVP or VS play. InitMinimapImg loads the images and pixel anchors and
 * must run before SetCoordinate, which builds two matrices from the tee-to-hole world vector and
 * the image's tee and hole pixels. Update calls UpdateMiniMap each frame. It applies queued
 * removals first, then places markers for the current game state, using the course matrix from the
 * tee or the green matrix from the hole.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class MiniMap_AI : MonoBehaviour {
    public UISprite BallPosition;
    public UISprite LandingPosition;
    public UISprite LandingLine;
    public UISprite StartPosition;
    public GameObject MinimapImgHolder;

    /// <summary>
    /// Indexed by PVP slot number; SetPvpUserPos reads and toggles indices 0 to 3, so it needs at
    /// least four entries.
    /// </summary>
    public UISprite[] PVPUserPos;

    public GameObject TargetPoint;
    public GameObject PuddingPoint;
    public GameObject WarpInPoint;
    public GameObject WarpOutPoint;
    public GameObject RobotHandPoint;
  
    /// <summary>
    /// Built by LoadCDNImage; SetMinimapImg shows exactly one of the course and green images and
    /// dereferences both once is_img_initialized is true.
    /// </summary>
    protected GameObject MinimapImgObj;
    protected GameObject GreenMinimapImgObj;

    bool is_img_initialized = false;

    protected bool is_green_minimap = false;

    bool m_is_cutscene = false;
    /// <summary>
    /// Setting false reactivates the four shot markers that SetCoordinate or SetPVPShotScene hid;
    /// setting true only records the flag.
    /// </summary>
    bool is_cutscene {
        get
        {
            return m_is_cutscene;
        }
        set
        {
            m_is_cutscene = value;
            if (!m_is_cutscene)
            {
                if (!BallPosition.gameObject.activeSelf) BallPosition.gameObject.SetActive(true);
                if (!LandingPosition.gameObject.activeSelf) LandingPosition.gameObject.SetActive(true);
                if (!LandingLine.gameObject.activeSelf) LandingLine.gameObject.SetActive(true);
                if (!StartPosition.gameObject.activeSelf) StartPosition.gameObject.SetActive(true);
            }
        }
    }

    Vector3 base_vector;

    /// <summary>
    /// A is the tee-to-hole world vector on the ground plane (x, z), and B is the same span in
    /// image pixels with y negated, because image rows count downward while local y points up;
    /// their length ratio and angle difference give the course transform.
    /// </summary>
    Vector3 A = Vector3.zero;
    Vector3 B_base = Vector3.zero;
    Vector3 B_dest = Vector3.zero;
    Vector3 B = Vector3.zero;
    Vector3 H_base = Vector3.zero;

    float scale_ratio;
    float a_angle;
    float b_angle;

    /// <summary>
    /// The course transform maps a tee-relative (x, z) world offset to minimap local coordinates,
    /// and the green transform maps a hole-relative offset onto the green image. Both stay all
    /// zeros until SetCoordinate runs.
    /// </summary>
    protected Matrix4x4 transformMatrix;
    protected Matrix4x4 transformMatrix_green;

    /// <summary>
    /// Cleared by InitMinimapImg so the matrices are rebuilt from the newly loaded map's anchors.
    /// </summary>
    bool is_coordinate_set = false;

    /// <summary>
    /// Fallback anchors that SetPixelBaseXY overwrites from map info: base is the tee pixel and
    /// dest the hole pixel on the course image, and dest_green is the hole pixel on the green
    /// image.
    /// </summary>
    protected int pixel_base_x = 70;
    protected int pixel_base_y = 189;
    protected int pixel_dest_x = 54;
    protected int pixel_dest_y = 51;
    protected int pixel_dest_green_x = 54;
    protected int pixel_dest_green_y = 51;

    /// <summary>
    /// Each entry pairs a map flying object with its minimap marker and with the object's world
    /// position as stored in the flying-object table.
    /// </summary>
    List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>> ObjectList_minimap = new List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>>();
    /// <summary>
    /// Both queues are applied at the start of UpdateMiniMap, so ObjectList_minimap is never
    /// changed while a foreach over it is running.
    /// </summary>
    List<GameObject> List_Destroy = new List<GameObject>(); // 삭제하고자 하는 오브젝트들만 리스트에 넣습니다
    List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>> List_Remove = new List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>>(); // 삭제하고자 하는 오브젝트들만 리스트에 넣습니다

    /// <summary>
    /// Does its work once per successful load. It returns early when it has already run, when there
    /// is no map info, or when all four tee and hole pixel values are zero; in those cases the flag
    /// stays false, so a later call can try again.
    /// </summary>
    public void InitMinimapImg()
    {

        if (is_img_initialized) return;        
        Shared.GlobalMapInfo map_info = CommonDataCenter.Provider.CurrentMapInfo();


        if (map_info == null) return;
        if (map_info.teeshotX == 0 && map_info.teeshotY == 0 && map_info.holeX == 0 && map_info.holeY == 0) return;

        // SetCoordinate reads these anchors later.
        SetPixelBaseXY(map_info);

        LoadCDNImage(map_info);

        // Tints the minimap on press: the course image drops to 70 percent alpha while pressed and
        // returns to full white on hover, over 0.08 seconds.
        UIButtonColor btn_color = gameObject.AddComponent<UIButtonColor>();
        
        if (btn_color != null) {
            btn_color.tweenTarget = MinimapImgObj;
            btn_color.hover = new Color(1f, 1f, 1f, 1f);
            btn_color.pressed = new Color(1f, 1f, 1f, 0.7f);
            btn_color.duration = 0.08f;
        }

        is_img_initialized = true;

        // Higher depth draws on top, so the start marker covers the ball, the ball covers the
        // landing circle, and the landing circle covers the aim line.
        BallPosition.depth = 7;
        LandingPosition.depth = 6;
        LandingLine.depth = 5;
        StartPosition.depth = 8;        

        // Rebuilds the flying-object markers for the current map and destroys any left from a
        // previous map.
        InitGameObejct_Minimap();

        // Re-enables the four markers in case a cutscene left them hidden.
        is_cutscene = false;

        // Forces SetCoordinate to rebuild the matrices from the new anchors; until it does,
        // UpdateMiniMap moves no shot markers.
        is_coordinate_set = false;
    }

    protected virtual void SetPixelBaseXY(GlobalMapInfo map_info)
    {

        pixel_base_x = map_info.teeshotX;
        pixel_base_y = map_info.teeshotY;
        pixel_dest_x = map_info.holeX;
        pixel_dest_y = map_info.holeY;
        pixel_dest_green_x = map_info.greenMapHoleX;
        pixel_dest_green_y = map_info.greenMapHoleY;
    }

    protected virtual void LoadCDNImage(GlobalMapInfo map_info)
    {

        MinimapImgObj       = CDNImageDrawer.instance.MakeMinimapObject(map_info.minimapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2);
        GreenMinimapImgObj  = CDNImageDrawer.instance.MakeMinimapObject(map_info.greenMapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2);
    }

    /// <summary>
    /// Only the first call after InitMinimapImg does any work. It hides the shot markers, and
    /// UpdateMiniMap reactivates them in the states that show them.
    /// </summary>
    public virtual void SetCoordinate()
    {

        if (!is_coordinate_set)
        {

            BallPosition.gameObject.SetActive(false);
            LandingPosition.gameObject.SetActive(false);
            LandingLine.gameObject.SetActive(false);
            StartPosition.gameObject.SetActive(false);

            base_vector = Ground.HOLECUP_POSITION - Ground.TEE_POSITION;

            A = new Vector3(   base_vector.x,   base_vector.z,    0f);
            B_base = new Vector3(        pixel_base_x,   -pixel_base_y,    0f);
            B_dest = new Vector3(pixel_dest_x, -pixel_dest_y, 0f);
            B = B_dest - B_base;

            // Worked example with the default anchors: B_base is (70, -189) and B_dest is (54,
            // -51), so B = (-16, 138) and |B| ≈ 138.9. If the hole lies 200 units along +z, then A
            // = (0, 200), the scale is about 0.695, a_angle is 90° and b_angle is about 96.6°, so
            // the world turns about 6.6°.
            scale_ratio = B.magnitude / A.magnitude;
            a_angle = Mathf.Atan2(A.y, A.x);
            b_angle = Mathf.Atan2(B.y, B.x);

            H_base = new Vector3(pixel_dest_green_x, -pixel_dest_green_y, 0f);

            // TRS scales, then rotates, then translates, so the tee offset (0, 0) lands on B_base
            // and the full tee-to-hole vector lands on B_dest.
            transformMatrix = Matrix4x4.TRS(B_base, Quaternion.AngleAxis((b_angle - a_angle) * Mathf.Rad2Deg, new Vector3(0,0,1)), new Vector3(scale_ratio, scale_ratio, 1));
            // The green map uses the same rotation but six times the scale, and its origin is the
            // hole pixel on the green image, so callers must pass hole-relative offsets.
            transformMatrix_green = Matrix4x4.TRS(H_base, Quaternion.AngleAxis((b_angle - a_angle) * Mathf.Rad2Deg, new Vector3(0, 0, 1)), new Vector3(scale_ratio * 6f, scale_ratio * 6f, 1));

            is_coordinate_set = true;
        }
    }

    /// <summary>
    /// Explicit choice of image. is_green_minimap later decides whether PUTT_ROLLING draws the ball
    /// on the green image or on the course image.
    /// </summary>
    public virtual void SetMinimapImg(bool isGreen)
    {
        
        if (is_img_initialized)
        {            
            if (isGreen)
            {
                is_green_minimap = true;
                GreenMinimapImgObj.gameObject.SetActive(true);                
                MinimapImgObj.gameObject.SetActive(false);
            }
            else
            {
                is_green_minimap = false;
                MinimapImgObj.gameObject.SetActive(true);
                GreenMinimapImgObj.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Chooses the green image only in PUTT_STEP_1 and the course image in every other state.
    /// </summary>
    public void SetMinimapImg()
    {

        if (is_img_initialized)
        {
            if (GameManager_AI.GetCurrentState() == InGameState.PUTT_STEP_1)
            {
                is_green_minimap = true;
                GreenMinimapImgObj.gameObject.SetActive(true);                
                MinimapImgObj.gameObject.SetActive(false);
            }
            else
            {
                is_green_minimap = false;
                MinimapImgObj.gameObject.SetActive(true);
                GreenMinimapImgObj.gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        UpdateMiniMap();
    }

    public void UpdateMiniMap() {
        // Queued removals from RemoveGameObejct_Minimap are applied here, before the list is
        // enumerated below.
        if (List_Destroy.Count != 0)
        {
            for (int i = 0; i < List_Destroy.Count; i++) DestroyImmediate(List_Destroy[i]); // 리스트에 들어온 오브젝트들 삭제
            List_Destroy.Clear(); // 삭제준비 완료
        }

        if (List_Remove.Count != 0)
        {
            foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> obj_data in List_Remove) ObjectList_minimap.Remove(obj_data);
            List_Remove.Clear();
        }

        // No shot marker moves until both the images and the transforms exist; PVP markers are
        // still updated at the end.
        if (is_img_initialized && is_coordinate_set)
        {
            InGameState current_state = GameManager_AI.GetCurrentState();
            
            // In the aiming states, the ball and start markers sit at the shot start, and a
            // landing marker and aim line show where the shot is predicted to land.
            if (
                current_state == InGameState.SHOT_STEP_1 ||
                current_state == InGameState.BEFORE_FLYING ||
                current_state == InGameState.NICE_SHOT
            )
            {
                Vector3 ball_real_pos = GameManager_AI.shot_start_pos - Ground.TEE_POSITION;
                Vector3 ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0f);
                Vector3 after_pos = transformMatrix.MultiplyPoint(ball_pos);

                BallPosition.gameObject.SetActive(true);
                BallPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);
                StartPosition.gameObject.SetActive(true);
                StartPosition.transform.localPosition = BallPosition.transform.localPosition;


                // Landing offset: the ground distance from the ball to the landing area, shrunk to
                // 95 percent and pointing along -z, is rotated around Y by the aim angle and added
                // to the tee-relative start.
                Vector3 land_distance = -Vector3.forward * NSUtils.GetDistance2D(GameManager_AI.shotPredictor.landingArea.transform.position, Ball_AI.GetBallPos()) * 0.95f;

                ball_real_pos = ball_real_pos + NSUtils.RotateVectorYAxis(land_distance, GameManager_AI.current_angle); 

                ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0);
                after_pos = transformMatrix.MultiplyPoint(ball_pos);

                LandingPosition.gameObject.SetActive(true);
                LandingPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);

                float landing_area = GameManager_AI.instance.ShotPredictor.landingAreaValue;
                // The landing circle's size in minimap pixels follows the predictor's landing area
                // value, rounded; for example, 23.6 gives a 24 by 24 sprite.
                int picture_size = Mathf.RoundToInt(landing_area);

                LandingPosition.width = picture_size;
                LandingPosition.height = picture_size;

                // The line length is the pixel distance from the ball marker to the landing
                // marker, truncated to an int.
                int line_length = (int)(BallPosition.transform.localPosition - LandingPosition.transform.localPosition).magnitude;

                float angle = Mathf.Atan2(BallPosition.transform.localPosition.y - LandingPosition.transform.localPosition.y, BallPosition.transform.localPosition.x - LandingPosition.transform.localPosition.x);

                LandingLine.gameObject.SetActive(true);
                LandingLine.transform.localPosition = BallPosition.transform.localPosition;
                // angle is the direction from the landing marker to the ball. Adding 90° turns the
                // sprite so that its height runs along that line, and the start marker takes the
                // same rotation.
                LandingLine.transform.localEulerAngles = new Vector3(0f, 0f, angle * Mathf.Rad2Deg + 90f);
                LandingLine.width = 3;
                LandingLine.height = line_length;
                StartPosition.transform.localEulerAngles = LandingLine.transform.localEulerAngles;

                // The line is white when the selected club can be used for the current lie (USABLE
                // or USABLE_NORECOMMEND) and red otherwise.
                if (GameManager_AI.selected_club.usable_type[(int)GameManager_AI.shot_land_type] == Shared.eClubUsableType.USABLE || GameManager_AI.selected_club.usable_type[(int)GameManager_AI.shot_land_type] == Shared.eClubUsableType.USABLE_NORECOMMEND)
                {
                    LandingLine.color = new Color(1f, 1f, 1f);
                }
                else
                {
                    LandingLine.color = new Color(1f, 0f, 0f);
                }

                foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in ObjectList_minimap)
                {
                    // Flying_Item 에서 실제로 작동하는 플라잉 오브젝트 들만 미니맵에 보여줍니다
                    if (Flying_ItemManager.isActive(target_kv.Key.index))
                    {
                        target_kv.Value.Key.SetActive(true);

                        // The offset from the tee is shrunk to 95 percent before the course
                        // transform, with the same factor used for the landing distance above.
                        Vector3 target_pos = (target_kv.Value.Value - Ground.TEE_POSITION) * 0.95f;

                        // 미니화 할 좌표 수식 적용
                        Vector3 target_vector = transformMatrix.MultiplyPoint(new Vector3(target_pos.x, target_pos.z, 0));

                        target_kv.Value.Key.transform.localPosition = target_vector;
                    }
                    else
                    {                        
                        target_kv.Value.Key.SetActive(false);
                    }
                }
            }

            else if (
                current_state == InGameState.FLYING ||
                current_state == InGameState.NICE_SHOT_FLYING ||
                (current_state == InGameState.PUTT_ROLLING && !is_green_minimap)
            )
            {
                // While the ball is in the air, or rolling on the course image, only the ball
                // marker follows the ball's live position.
                Vector3 ball_real_pos = Ball_AI.GetBallPos() - Ground.TEE_POSITION;
                Vector3 ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0f);
                Vector3 after_pos = transformMatrix.MultiplyPoint(ball_pos);

                BallPosition.gameObject.SetActive(true);
                BallPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);
            }

            else if (current_state == InGameState.PUTT_STEP_1)
            {
                // Putting setup uses hole-relative offsets and the green transform, so the hole
                // sits at the green image's hole pixel.
                Vector3 ball_real_pos = Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION;
                Vector3 ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0f);
                Vector3 after_pos = transformMatrix_green.MultiplyPoint(ball_pos);

                BallPosition.gameObject.SetActive(true);
                BallPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);
                StartPosition.gameObject.SetActive(true);
                StartPosition.transform.localPosition = BallPosition.transform.localPosition;


                // The putt aim length is 85 percent of the maximum shot distance divided by
                // METER_TO_YARD, pointing along -z before it is rotated by the aim angle.
                Vector3 land_pos = -Vector3.forward * GameManager_AI.shot_max_distance * 0.85f / Shared.constants.METER_TO_YARD;

                ball_real_pos = ball_real_pos + NSUtils.RotateVectorYAxis(land_pos, GameManager_AI.current_angle); 

                ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0);
                after_pos = transformMatrix_green.MultiplyPoint(ball_pos);

                LandingPosition.gameObject.SetActive(true);
                LandingPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);
                // Resets the landing sprite to its native pixel size instead of the landing-area
                // size used while aiming.
                LandingPosition.MakePixelPerfect();

                int line_length = (int)(BallPosition.transform.localPosition - LandingPosition.transform.localPosition).magnitude;
                float angle = Mathf.Atan2(BallPosition.transform.localPosition.y - LandingPosition.transform.localPosition.y, BallPosition.transform.localPosition.x - LandingPosition.transform.localPosition.x);

                LandingLine.gameObject.SetActive(true);
                LandingLine.transform.localPosition = BallPosition.transform.localPosition;
                LandingLine.transform.localEulerAngles = new Vector3(0f, 0f, angle * Mathf.Rad2Deg + 90f);
                LandingLine.width = 3;
                LandingLine.height = line_length;
                StartPosition.transform.localEulerAngles = LandingLine.transform.localEulerAngles;
                LandingLine.color = new Color(1f, 1f, 1f);

                // Flying-object icons are hidden while putting on the green.
                foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in ObjectList_minimap)
                {
                    target_kv.Value.Key.SetActive(false);
                }                
            }

            else if (current_state == InGameState.PUTT_ROLLING && is_green_minimap)
            {
                // While a putt rolls on the green image, only the ball marker moves, in
                // hole-relative coordinates.
                Vector3 ball_real_pos = Ball_AI.GetBallPos() - Ground.HOLECUP_POSITION;
                Vector3 ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, 0f);
                Vector3 after_pos = transformMatrix_green.MultiplyPoint(ball_pos);

                BallPosition.gameObject.SetActive(true);
                BallPosition.transform.localPosition = new Vector3(after_pos.x, after_pos.y, 0f);
            }            
        }

        // Runs every frame, even before the minimap is initialized.
        SetPvpUserPos();
    }

    /// <summary>
    /// In PVP or VS mode, only the slot whose turn it is gets a visible marker, and every other
    /// slot is hidden each frame. Outside those modes, all four are hidden.
    /// </summary>
    protected virtual void SetPvpUserPos()
    {

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || CommonDataCenter.m_GlobalStageModeData.isVSMode)
        {
            bool[] is_active_arg = { false, false, false, false };

            for (int j = 0; j < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; j++)
            {
                PVPUserInfoUI_Item _PVPUserInfoUI_Item = CommonDataCenter.m_PVPUserInfoUI_ItemList[j];

                if (GameManager_AI.cur_pvp_user_slot == _PVPUserInfoUI_Item.slotNum)
                {
                    Ball_AI user_ball = GameManager_AI.GetUserData(_PVPUserInfoUI_Item.slotNum, false).ball;

                    if (user_ball != null)
                    {
                        Vector3 ball_real_pos = new Vector3();
                        Vector3 ball_pos = new Vector3();
                        Vector3 after_pos = new Vector3();

                        // Putter users are drawn with the green transform from the hole and all
                        // others with the course transform from the tee; z is -1 in both cases.
                        if (GameManager_AI.GetUserData(_PVPUserInfoUI_Item.slotNum, false).club_model_type == Shared.eClubModelType.PUTTER)
                        {
                            ball_real_pos = user_ball.transform.localPosition - Ground.HOLECUP_POSITION;
                            ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, -1.0f);
                            after_pos = transformMatrix_green.MultiplyPoint(ball_pos);
                        }
                        else
                        {
                            ball_real_pos = user_ball.transform.localPosition - Ground.TEE_POSITION;
                            ball_pos = new Vector3(ball_real_pos.x, ball_real_pos.z, -1.0f);
                            after_pos = transformMatrix.MultiplyPoint(ball_pos);
                        }

                        is_active_arg[_PVPUserInfoUI_Item.slotNum] = true;
                        // A matrix that is still all zeros before SetCoordinate makes
                        // MultiplyPoint divide by zero and return NaN. The marker then keeps its
                        // last position but is still shown.
                        if (!float.IsNaN(after_pos.x))
                        {
                            PVPUserPos[_PVPUserInfoUI_Item.slotNum].transform.localPosition = after_pos;
                        }
                    }
                }
            }

            for (int j = 0; j < 4; j++)
            {
                PVPUserPos[j].gameObject.SetActive(is_active_arg[j]);
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                PVPUserPos[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys the existing markers, then creates one per flying object of the current map, chosen
    /// by type. Warp-in and pipe-in share one prefab, while warp-out, half warp-out and pipe-out
    /// share another. Any other type gets no marker and is not listed.
    /// </summary>
    public void InitGameObejct_Minimap()
    {
        foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in ObjectList_minimap)
        {
            DestroyImmediate(target_kv.Value.Key);
        }

        ObjectList_minimap.Clear();

        int mapID = CommonDataCenter.Provider.CurrentMapID();

        Dictionary<int, Shared.FlyingObj> obj_dic = FlyingObjTable.GetObjectDic(CommonDataCenter.Provider.CurrentMapID());
        foreach (KeyValuePair<int, Shared.FlyingObj> obj_kv in obj_dic)
        {
            GameObject _target = null;
            switch (obj_kv.Value.object_type)
            {
                case eFlying_ObjectType.TARGET:
                    _target = (GameObject)Instantiate(TargetPoint);
                    break;
                case eFlying_ObjectType.PUDDING:
                    _target = (GameObject)Instantiate(PuddingPoint);
                    break;
                case eFlying_ObjectType.WARP_IN:
                case eFlying_ObjectType.WARP_IN_STOP:
                case eFlying_ObjectType.PIPE_IN:
                    _target = (GameObject)Instantiate(WarpInPoint);
                    break;
                case eFlying_ObjectType.WARP_OUT:
                case eFlying_ObjectType.WARP_OUT_HALF:
                case eFlying_ObjectType.PIPE_OUT:
                    _target = (GameObject)Instantiate(WarpOutPoint);
                    break;
                case eFlying_ObjectType.ROBOT_HAND:
                    _target = (GameObject)Instantiate(RobotHandPoint);
                    break;
            }

            if (_target != null)
            {
                Vector3 target_vector = new Vector3(obj_kv.Value.x, obj_kv.Value.y, obj_kv.Value.z);
                // Setting the parent keeps world scale, so the local scale is reset to 1
                // afterward.
                _target.transform.parent = transform;
                _target.transform.localScale = new Vector3(1f, 1f, 1f);
                // The stored position is the table's raw world coordinates; UpdateMiniMap converts
                // it to tee-relative minimap space each frame.
                ObjectList_minimap.Add(new KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>(obj_kv.Value, new KeyValuePair<GameObject, Vector3>(_target, target_vector)));
            }
        }
    }

    /// <summary>
    /// Queues every entry equal to obj by == instead of removing it, because removing from
    /// ObjectList_minimap inside this foreach would throw. The marker disappears on the next
    /// UpdateMiniMap.
    /// </summary>
    public void RemoveGameObejct_Minimap(FlyingObj obj)
    {
        foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in ObjectList_minimap)
        {
            if (target_kv.Key == obj)
            {
                List_Destroy.Add(target_kv.Value.Key);
                List_Remove.Add(target_kv);
            }
        }
    }

    public void RemoveGameObejctAll_Minimap()
    {
        // Destroys the markers at once, and copies the entries to a separate list so that
        // ObjectList_minimap is not changed while it is being enumerated.
        List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>> removeList = new List<KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>>>();
        foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in ObjectList_minimap)
        {
            DestroyImmediate(target_kv.Value.Key);
            removeList.Add(target_kv);
        }

        foreach (KeyValuePair<FlyingObj, KeyValuePair<GameObject, Vector3>> target_kv in removeList)
        {
            ObjectList_minimap.Remove(target_kv);
        }
    }

    /// <summary>
    /// Clears the minimap for a PVP shot cut: it chooses the image for the state, hides the shot
    /// markers and removes every flying-object icon. The markers return when UpdateMiniMap's state
    /// branches activate them or when is_cutscene is set false.
    /// </summary>
    public void SetPVPShotScene()
    {
        SetMinimapImg();

        BallPosition.gameObject.SetActive(false);
        LandingPosition.gameObject.SetActive(false);
        LandingLine.gameObject.SetActive(false);
        StartPosition.gameObject.SetActive(false);
        is_cutscene = true;

        RemoveGameObejctAll_Minimap();
    }
}
