/*
 * Projects the ball, its predicted landing spot, an aim line, flying-object markers and PVP player
 * dots from world space onto a 2D minimap sprite layer. InitMinimapImg reads the current map's tee
 * and hole pixel coordinates, loads the course and green images and builds the markers.
 * SetCoordinate then derives two TRS matrices that map the world tee-to-hole vector onto its pixel
 * counterpart. Each frame, Update runs UpdateMiniMap, which first flushes queued marker removals
 * and then places sprites through the course or green matrix according to the game state. It
 * finishes by positioning the PVP player dots, and it moves markers only once both the image and
 * coordinate flags are set.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class MiniMap : MonoBehaviour {
	public UISprite BallPosition;
	public UISprite LandingPosition;
	public UISprite LandingLine;
	public UISprite StartPosition;
	public GameObject MinimapImgHolder;
	/// <summary>
	/// Indexed by PVP slot number; SetPvpUserPos reads indices 0 to 3, so the array needs at least
	/// four entries.
	/// </summary>
	public UISprite[] PVPUserPos;


	/// <summary>
	/// Marker prefabs that InitGameObejct_Minimap clones, chosen by each flying object's type.
	/// </summary>
	[HideInInspector] public GameObject TargetPoint;
	[HideInInspector] public GameObject PuddingPoint;
	[HideInInspector] public GameObject WarpInPoint;
	[HideInInspector] public GameObject WarpOutPoint;
	[HideInInspector] public GameObject RobotHandPoint;

	/// <summary>
	/// Course and green images created by LoadCDNImage under MinimapImgHolder; both SetMinimapImg
	/// overloads show one and hide the other.
	/// </summary>
	protected GameObject MinimapImgObj;
	protected GameObject GreenMinimapImgObj;
	private bool is_img_initialized;
	/// <summary>
	/// True while the green image is shown; UpdateMiniMap uses it to pick the green or the course
	/// layout during PUTT_ROLLING.
	/// </summary>
	protected bool is_green_minimap;
	
	private bool m_is_cutscene;
	/// <summary>
	/// Setting false re-enables any of the four marker sprites that are hidden; setting true only
	/// stores the value.
	/// </summary>
	private bool is_cutscene{
		get{
			return m_is_cutscene;
		}
		set{
			m_is_cutscene = value;
			if( m_is_cutscene == false ){
				
				if( !BallPosition.gameObject.activeSelf )
					BallPosition.gameObject.SetActive( true );
				
				if( !LandingPosition.gameObject.activeSelf )
					LandingPosition.gameObject.SetActive( true );
				
				if( !LandingLine.gameObject.activeSelf )
					LandingLine.gameObject.SetActive( true );

				if( !StartPosition.gameObject.activeSelf )
					StartPosition.gameObject.SetActive( true );
				
			}
		}
	}
	/// <summary>
	/// Pixel positions of the tee (base), the hole on the course image (dest) and the hole on the
	/// green image. SetPixelBaseXY overwrites them, and SetCoordinate negates the y values.
	/// </summary>
	protected int pixel_base_x = 70;
	protected int pixel_base_y = 189;
	
	protected int pixel_dest_x = 54;
	protected int pixel_dest_y = 51;
	
	protected int pixel_dest_green_x = 54;
	protected int pixel_dest_green_y = 51;
	
	Vector3 base_vector;

	/// <summary>
	/// A is the world tee-to-hole vector flattened to (x, z); B is the same span in minimap pixels;
	/// H_base is the green hole pixel anchor.
	/// </summary>
	Vector3 A;
	Vector3 B_base;
	Vector3 B_dest;
	Vector3 B;
	Vector3 H_base;

	private float scale_ratio;
	private float a_angle;
	private float b_angle;
	/// <summary>
	/// These take a world offset with x in x and z in y, measured from the tee for the course
	/// matrix or from the hole cup for the green one, and return a minimap local position.
	/// </summary>
	protected Matrix4x4 transformMatrix;
	protected Matrix4x4 transformMatrix_green;

	/// <summary>
	/// InitMinimapImg resets this to false so that the next SetCoordinate call rebuilds the
	/// matrices.
	/// </summary>
	private bool is_coordinate_set = false;

	/// <summary>
	/// Each entry pairs a flying object with its minimap marker and the object's world position.
	/// </summary>
	private List<KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>>> ObjectList_minimap =  new List<KeyValuePair<Shared.FlyingObj, KeyValuePair<GameObject,Vector3>>>();

	/// <summary>
	/// Removal queues filled by RemoveGameObejct_Minimap and emptied at the start of UpdateMiniMap,
	/// so a removal never changes ObjectList_minimap while one of its foreach loops is running.
	/// </summary>
	private List<GameObject> List_Destroy =  new List<GameObject>();
	private List<KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>>> List_Remove =  new List<KeyValuePair<Shared.FlyingObj, KeyValuePair<GameObject,Vector3>>>();

	/// <summary>
	/// Returns early with nothing done if already initialized, if there is no map info, or if all
	/// four tee and hole pixel values are zero; in those cases a later call can try again.
	/// </summary>
	public void InitMinimapImg(){
		if( is_img_initialized == true ){
			return;
		}

		GlobalMapInfo map_info = CommonDataCenter.Provider.CurrentMapInfo();
		if( map_info == null ){
			return;
		}

		if( map_info.teeshotX == 0 && map_info.teeshotY == 0 && map_info.holeX == 0 && map_info.holeY == 0 ){
			return;
		}

		SetPixelBaseXY( map_info );

		LoadCDNImage( map_info );

		// The course image fades to 178/255 alpha over 0.08 s while pressed.
		UIButtonColor btn_color  = gameObject.AddComponent<UIButtonColor>();
		if(btn_color != null) {
			btn_color.tweenTarget = MinimapImgObj;
			btn_color.hover = new Color(255f/255f, 255f/255f,255f/255f,255f/255f);
			btn_color.pressed = new Color(255f/255f, 255f/255f,255f/255f,178f/255f);
			btn_color.duration = 0.08f;
		}

		is_img_initialized = true;

		// Higher depth draws on top: start marker, then ball, then landing spot, then the line.
		BallPosition.depth  = 7;
		LandingPosition.depth  = 6;
		LandingLine.depth  = 5;
		StartPosition.depth  = 8;

		// Rebuilds the flying-object markers, clears the cutscene flag so the marker sprites are
		// re-enabled, and forces SetCoordinate to recompute.
		InitGameObejct_Minimap();
		is_cutscene = false;
		is_coordinate_set = false;
	}

	/// <summary>
	/// Copies the map's pixel positions into the fields that SetCoordinate reads, so it has to run
	/// before SetCoordinate.
	/// </summary>
	protected virtual void SetPixelBaseXY( GlobalMapInfo map_info ){
		pixel_base_x = map_info.teeshotX;
		pixel_base_y = map_info.teeshotY;

		pixel_dest_x = map_info.holeX;
		pixel_dest_y = map_info.holeY;
		
		pixel_dest_green_x = map_info.greenMapHoleX;
		pixel_dest_green_y = map_info.greenMapHoleY;
	}

	/// <summary>
	/// Both images are parented to MinimapImgHolder; MinimapImgObj also becomes the tween target of
	/// the press color.
	/// </summary>
	protected virtual void LoadCDNImage( GlobalMapInfo map_info ){
		MinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject( map_info.minimapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2 );
		GreenMinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject( map_info.greenMapImg, CDNImageDrawer.eMinimapImangeDrawerType.SMALL, MinimapImgHolder, 2 );
	}

	/// <summary>
	/// Builds the matrices once per initialization from the Ground tee and hole positions, and
	/// hides the markers until UpdateMiniMap places them.
	/// </summary>
	public virtual void SetCoordinate(){
		
		if( is_coordinate_set == false ){

			BallPosition.gameObject.SetActive( false );
			LandingPosition.gameObject.SetActive( false );
			LandingLine.gameObject.SetActive( false );
			StartPosition.gameObject.SetActive( false );
			
			base_vector = Ground.HOLECUP_POSITION - Ground.TEE_POSITION;
			
			// The course is laid out on the world x-z plane, so world z becomes the 2D y
			// component.
			A = new Vector3( base_vector.x, base_vector.z );
			// Pixel y is negated so that image rows growing downward turn into local y growing
			// upward.
			B_base  = new Vector3( pixel_base_x, -(float)pixel_base_y );
			B_dest  = new Vector3( pixel_dest_x , -(float)pixel_dest_y );


			
			B = B_dest - B_base;
			
			// Example: a tee-to-hole distance of 200 world units over 100 pixels gives 0.5, so a
			// point 40 units from the tee lands 20 pixels from B_base.
			scale_ratio = B.magnitude / A.magnitude;
			
			// The rotation is b_angle minus a_angle, turning the world direction onto the pixel
			// direction. Example: A along +y (90°) and B along +x (0°) give a -90° rotation.
			a_angle = Mathf.Atan2( A.y , A.x );
			b_angle = Mathf.Atan2( B.y , B.x );

			H_base  = new Vector3( pixel_dest_green_x, -(float)pixel_dest_green_y );

			
			// Translating by B_base makes a zero offset from the tee map exactly onto the tee
			// pixel.
			transformMatrix = Matrix4x4.TRS( 
			                                B_base, 
			                                Quaternion.AngleAxis( (b_angle - a_angle)*Mathf.Rad2Deg, new Vector3(0f,0f,1f)), 
			                                new Vector3( scale_ratio, scale_ratio, 1f ) );
			// Anchored at the green hole pixel, with the same rotation and six times the course
			// scale; its inputs are offsets from the hole cup.
			transformMatrix_green = Matrix4x4.TRS( 
			                                H_base, 
			                                Quaternion.AngleAxis( (b_angle - a_angle)*Mathf.Rad2Deg, new Vector3(0f,0f,1f)), 
			                                new Vector3( scale_ratio*6, scale_ratio*6, 1f ) );
			
			is_coordinate_set = true;
		}
	}

	/// <summary>
	/// Does nothing until InitMinimapImg has succeeded.
	/// </summary>
	public virtual void SetMinimapImg( bool isGreen ){
		if( is_img_initialized ){
			if( isGreen ){
				is_green_minimap = true;
				GreenMinimapImgObj.gameObject.SetActive( true );
				MinimapImgObj.gameObject.SetActive( false );			
			}else{
				is_green_minimap = false;
				MinimapImgObj.gameObject.SetActive( true );
				GreenMinimapImgObj.gameObject.SetActive( false );		
			}
		}
	}

	/// <summary>
	/// Shows the green image only in PUTT_STEP_1, and the course image in every other state.
	/// </summary>
	public void SetMinimapImg(){
		if( is_img_initialized ){
			if( GameManager.GetCurrentState() == InGameState.PUTT_STEP_1  ){
				is_green_minimap = true;
				GreenMinimapImgObj.gameObject.SetActive( true );
				MinimapImgObj.gameObject.SetActive( false );			
			}else{
				is_green_minimap = false;
				MinimapImgObj.gameObject.SetActive( true );
				GreenMinimapImgObj.gameObject.SetActive( false );		
			}

		}
	}

	void Update(){
		UpdateMiniMap();
	}


	/// <summary>
	/// Queued markers are destroyed and their entries dropped before ObjectList_minimap is iterated
	/// further down.
	/// </summary>
	public void UpdateMiniMap(){
		if(List_Destroy.Count != 0){
			for( int i =0 ; i < List_Destroy.Count; ++i){
				GameObject.DestroyImmediate(List_Destroy[i]);
			}
			List_Destroy.Clear();
		}

		if(List_Remove.Count != 0){
			foreach (KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in List_Remove){
				ObjectList_minimap.Remove(item);
			}
			
			List_Remove.Clear();
		}

		if( is_img_initialized && is_coordinate_set ){

			InGameState current_state = GameManager.GetCurrentState();

			// Aiming states: ball and start sit at the shot start, the landing spot lies along the
			// current aim, a line joins them, and flying-object markers are shown.
			if( current_state == InGameState.SHOT_STEP_1 || current_state == InGameState.BEFORE_FLYING || current_state == InGameState.NICE_SHOT )
			{

				Vector3 ball_to_tee = GameManager.shot_start_pos - Ground.TEE_POSITION;
				
				Vector3 transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, 0f);
				
				Vector3 trans_ball_target = transformMatrix.MultiplyPoint( transform_targeted_pos);
				
				BallPosition.gameObject.SetActive( true );
				BallPosition.transform.localPosition = new Vector3( trans_ball_target.x, trans_ball_target.y, 0);

				StartPosition.gameObject.SetActive( true );
				StartPosition.transform.localPosition = BallPosition.transform.localPosition;


				// The predicted carry is 0.95 times the 2D distance from the ball to the
				// predictor's landing area. It is laid along -z, rotated about Y by the current
				// aim angle, and added to the start offset.
				Vector3 landingArea_direction = - Vector3.forward  *  NSUtils.GetDistance2D( GameManager.shotPredictor.landingArea.transform.position , Ball.GetBallPos()  ) * 0.95f;
				
				Vector3 landingArea_direction_final = ball_to_tee + NSUtils.RotateVectorYAxis( landingArea_direction , GameManager.current_angle );
								
				Vector3 landingArea_transformed = new Vector3( landingArea_direction_final.x , landingArea_direction_final.z , 0);
				
				Vector3 trans_landing = transformMatrix.MultiplyPoint( landingArea_transformed);

				LandingPosition.gameObject.SetActive( true );
				LandingPosition.transform.localPosition = new Vector3( trans_landing.x, trans_landing.y, 0);

				float ball_landing_area = GameManager.instance.ShotPredictor.landingAreaValue;
				// The landing marker is a square whose side is the rounded landing area value; for
				// example, 23.6 becomes 24 pixels.
				int landing_size = Mathf.RoundToInt( ball_landing_area );
				LandingPosition.width = landing_size;
				LandingPosition.height = landing_size;

				// Line length is the pixel distance between the ball and landing sprites,
				// truncated to an int.
				int line_height = (int)( 
			                                        ( 
				                                        BallPosition.transform.localPosition - LandingPosition.transform.localPosition ).magnitude );

				// Atan2 gives the direction from the landing spot to the ball, and adding 90°
				// turns the sprite's height axis along it. The start marker copies this rotation.
				float line_angle = Mathf.Atan2( BallPosition.transform.localPosition.y - LandingPosition.transform.localPosition.y, BallPosition.transform.localPosition.x - LandingPosition.transform.localPosition.x );


				LandingLine.gameObject.SetActive( true );
				LandingLine.transform.localPosition = BallPosition.transform.localPosition;
				LandingLine.transform.localEulerAngles = new Vector3( 0, 0, line_angle * Mathf.Rad2Deg + 90 );

				LandingLine.width = 3;
				LandingLine.height = line_height;


				StartPosition.transform.localEulerAngles = LandingLine.transform.localEulerAngles;

				

				// White when the selected club is usable or usable but not recommended from the
				// current lie, red otherwise; usable_type is indexed by the lie type.
				if( GameManager.selected_club.usable_type[(int)GameManager.shot_land_type] == eClubUsableType.USABLE || GameManager.selected_club.usable_type[(int)GameManager.shot_land_type] == eClubUsableType.USABLE_NORECOMMEND)
				{
					LandingLine.color = new Color( 255f/255f, 255f/255f, 255f/255f );
				}
				else
				{
					LandingLine.color = new Color( 255f/255f, 0f/255f, 0f/255f );
				}

				
				// Markers for inactive flying objects are hidden. Active ones are placed with
				// their tee offset scaled by 0.95, the same factor the landing carry uses.
				foreach (KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in ObjectList_minimap){
					if(Flying_ItemManager.isActive(item.Key.index) == true)
					{
						item.Value.Key.SetActive( true );
						Vector3 tee_offset = (item.Value.Value - Ground.TEE_POSITION) * 0.95f;

						Vector3 trans_pos = transformMatrix.MultiplyPoint( new Vector3( tee_offset.x, tee_offset.z, 0f));

						item.Value.Key.transform.localPosition = trans_pos;
					}
					else
					{
						item.Value.Key.SetActive( false );
					}
				}
			

			}
			else if( current_state == InGameState.FLYING || current_state == InGameState.NICE_SHOT_FLYING || (current_state == InGameState.PUTT_ROLLING && !is_green_minimap ) )
			{
				Vector3 ball_to_tee = Ball.GetBallPos() - Ground.TEE_POSITION;
				
				Vector3 transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, 0f);
				
				Vector3 trans_ball_target = transformMatrix.MultiplyPoint( transform_targeted_pos);
				
				BallPosition.gameObject.SetActive( true );
				BallPosition.transform.localPosition = new Vector3( trans_ball_target.x, trans_ball_target.y, 0);
			}
			else if( current_state == InGameState.PUTT_STEP_1 )
			{
				
				// On the green, offsets are taken from the hole cup and mapped through the green
				// matrix.
				Vector3 ball_to_tee = Ball.GetBallPos() - Ground.HOLECUP_POSITION;
				
				Vector3 transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, 0f);
				
				Vector3 trans_ball_target = transformMatrix_green.MultiplyPoint( transform_targeted_pos);
				
				BallPosition.gameObject.SetActive( true );
				BallPosition.transform.localPosition = new Vector3( trans_ball_target.x, trans_ball_target.y, 0);


				StartPosition.gameObject.SetActive( true );
				StartPosition.transform.localPosition = BallPosition.transform.localPosition;




				// The putt preview length comes from the maximum shot distance times 0.85 divided
				// by METER_TO_YARD, not from the shot predictor.
				Vector3 landingArea_direction = - Vector3.forward * GameManager.shot_max_distance * 0.85f / constants.METER_TO_YARD;

				Vector3 landingArea_direction_final = ball_to_tee + NSUtils.RotateVectorYAxis(  landingArea_direction, GameManager.current_angle );
				
	
				Vector3 landingArea_transformed = new Vector3( landingArea_direction_final.x , landingArea_direction_final.z , 0);
				
				Vector3 trans_landing = transformMatrix_green.MultiplyPoint( landingArea_transformed);
				
				LandingPosition.gameObject.SetActive( true );
				LandingPosition.transform.localPosition = new Vector3( trans_landing.x, trans_landing.y, 0);
				LandingPosition.MakePixelPerfect();
				
				int line_height = (int)( 
				                       ( 
				                        BallPosition.transform.localPosition - LandingPosition.transform.localPosition ).magnitude );
				
				float line_angle = Mathf.Atan2( BallPosition.transform.localPosition.y - LandingPosition.transform.localPosition.y, BallPosition.transform.localPosition.x - LandingPosition.transform.localPosition.x );

				
				LandingLine.gameObject.SetActive( true );
				LandingLine.transform.localPosition = BallPosition.transform.localPosition;
				LandingLine.transform.localEulerAngles = new Vector3( 0, 0, line_angle * Mathf.Rad2Deg + 90 );

				LandingLine.width = 3;
				LandingLine.height = line_height;
				
				
				StartPosition.transform.localEulerAngles = LandingLine.transform.localEulerAngles;
				
				// In this state the line stays white whatever the club.
				LandingLine.color = new Color( 255f/255f, 255f/255f, 255f/255f );

				// Flying-object markers are hidden while lining up a putt.
				foreach ( KeyValuePair<Shared.FlyingObj, KeyValuePair< GameObject, Vector3 > > item in ObjectList_minimap )
				{
					item.Value.Key.SetActive( false );
				}

			}else if( current_state == InGameState.PUTT_ROLLING && is_green_minimap )
			{
				Vector3 ball_to_tee = Ball.GetBallPos() - Ground.HOLECUP_POSITION;
				
				Vector3 transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, 0f);
				
				Vector3 trans_ball_target = transformMatrix_green.MultiplyPoint( transform_targeted_pos);
				
				BallPosition.gameObject.SetActive( true );
				BallPosition.transform.localPosition = new Vector3( trans_ball_target.x, trans_ball_target.y, 0);
			}
		}

		// Called every frame, whether or not the image and coordinates are set.
		SetPvpUserPos();
	}
	
	/// <summary>
	/// Only in PVP or VS mode. Only items whose slot matches the current turn's slot get a dot, so
	/// the other dots are hidden; z is -1 in the mapped point.
	/// </summary>
	protected virtual void SetPvpUserPos(){
		if( CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || CommonDataCenter.m_GlobalStageModeData.isVSMode ){ 
			
			bool[] is_user_on = new bool[4];
			for( int i = 0; i < 4; ++i){
				is_user_on[i] = false;
			}

			for( int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count;++i){
				PVPUserInfoUI_Item pvpUser = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

				if( GameManager.cur_pvp_user_slot == pvpUser.slotNum ){
					InGameUserMeta userData = GameManager.GetUserData( pvpUser.slotNum, false );
					Ball userBall = userData.ball;
					if( userBall != null ){
						Vector3 ball_to_tee = Vector3.zero;
						Vector3 transform_targeted_pos = Vector3.zero;
						Vector3 trans_ball_target = Vector3.zero;

						// Uses the green matrix when the current playing notification reports the
						// ball was on the green, and otherwise the course matrix from the tee.
						if( GameManager._cur_playing_notify != null && GameManager._cur_playing_notify.groundbefore == eShotResultType.GREEN ){
							ball_to_tee = userBall.transform.localPosition - Ground.HOLECUP_POSITION;
							transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, -1f );
							trans_ball_target = transformMatrix_green.MultiplyPoint( transform_targeted_pos );
						}else{
							ball_to_tee = userBall.transform.localPosition - Ground.TEE_POSITION;
							transform_targeted_pos = new Vector3( ball_to_tee.x, ball_to_tee.z, -1f );
							trans_ball_target = transformMatrix.MultiplyPoint( transform_targeted_pos );
						}


						// The dot is enabled even when the mapped x is NaN; in that case it keeps
						// its previous position.
						is_user_on[pvpUser.slotNum] = true;
						if( ! float.IsNaN( trans_ball_target.x ) ){
							PVPUserPos[ pvpUser.slotNum ].transform.localPosition = trans_ball_target;
						}
					}
				}
				
			}

			for( int i = 0; i < 4; ++i){
				PVPUserPos[i].gameObject.SetActive( is_user_on[i] );
			}

		}else{
			for( int i = 0; i < 4; ++i){
				PVPUserPos[i].gameObject.SetActive( false );
			}
		}
	}
	
	
	/// <summary>
	/// Destroys the existing markers, then creates one marker per flying object of a listed type on
	/// the current map. Objects of other types get neither a marker nor a list entry.
	/// </summary>
	public void InitGameObejct_Minimap()
	{
		foreach (KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in ObjectList_minimap)
		{
			GameObject.DestroyImmediate(item.Value.Key);
		}
		ObjectList_minimap.Clear ();
		
		int mapIndex = CommonDataCenter.Provider.CurrentMapID();
		Dictionary<int, FlyingObj> flying_objs = FlyingObjTable.GetObjectDic(CommonDataCenter.Provider.CurrentMapID());
		foreach ( KeyValuePair<int, FlyingObj> flying_obj in flying_objs )
		{
			//Set FlyingObj
			GameObject marker = null;
			switch (flying_obj.Value.object_type) {
			case eFlying_ObjectType.TARGET:
				marker = (GameObject)Instantiate( TargetPoint);
				break;
			case eFlying_ObjectType.PUDDING:
				marker = (GameObject)Instantiate( PuddingPoint);
				break;
			case eFlying_ObjectType.WARP_IN:
			case eFlying_ObjectType.WARP_IN_STOP:
			case eFlying_ObjectType.PIPE_IN:
				marker = (GameObject)Instantiate( WarpInPoint);
				break;
			case eFlying_ObjectType.WARP_OUT:
			case eFlying_ObjectType.WARP_OUT_HALF:
			case eFlying_ObjectType.PIPE_OUT:
				marker = (GameObject)Instantiate( WarpOutPoint);
				break;
			case eFlying_ObjectType.ROBOT_HAND:
				marker = (GameObject)Instantiate( RobotHandPoint);
				break;
			default:
				break;
			}

			if( marker != null ){
				
				Vector3 object_pos = new Vector3( flying_obj.Value.x, flying_obj.Value.y, flying_obj.Value.z);
				
				// Parented to this object so that the local positions UpdateMiniMap assigns are in
				// minimap space; scale is reset to 1.
				marker.transform.parent = transform;
				marker.transform.localScale = new Vector3( 1f, 1f, 1f);


				ObjectList_minimap.Add( new KeyValuePair<Shared.FlyingObj, KeyValuePair<GameObject,Vector3>>(flying_obj.Value, new KeyValuePair<GameObject,Vector3>(marker,object_pos)) );
			}
			
		}
	}

	/// <summary>
	/// Only queues the matching entries; the next UpdateMiniMap destroys their markers and removes
	/// them from the list.
	/// </summary>
	public void RemoveGameObejct_Minimap( Shared.FlyingObj obj )
	{
		foreach (KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in ObjectList_minimap)
		{
			if( item.Key == obj)
			{
				List_Destroy.Add(item.Value.Key);
				List_Remove.Add(item);
			}
		}
	}
	
	/// <summary>
	/// Destroys markers immediately, unlike RemoveGameObejct_Minimap. Entries are collected first
	/// and removed afterwards, because the list cannot change inside its own foreach.
	/// </summary>
	public void RemoveGameObejctAll_Minimap()
	{
		List< KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> > deletingList = new List< KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> >() ;

		foreach( KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in ObjectList_minimap){
			GameObject.DestroyImmediate(item.Value.Key);
			deletingList.Add( item );
		}

		foreach( KeyValuePair<Shared.FlyingObj,KeyValuePair<GameObject,Vector3>> item in deletingList){
			ObjectList_minimap.Remove( item );
		}


	}

	/// <summary>
	/// Shows the image for the current state, hides the markers, sets the cutscene flag (which only
	/// stores the value), and destroys all flying-object markers.
	/// </summary>
	public void SetPVPShotScene(){
		SetMinimapImg();
		SetMarker( false );
		is_cutscene = true;
		RemoveGameObejctAll_Minimap();
	}

	public void SetMarker( bool isActive ){
		BallPosition.gameObject.SetActive( isActive );
		LandingPosition.gameObject.SetActive( isActive );
		LandingLine.gameObject.SetActive( isActive );
		StartPosition.gameObject.SetActive( isActive );
	}

	public void OnBtn_EditUI(){
	}
}
