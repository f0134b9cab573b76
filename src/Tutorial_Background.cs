/*
 * Points the tutorial background texture at one region of the screen for each tutorial step, or
 * hides it. Set_Background first maps the step to an index into tutorialRects and an anchor side,
 * then picks one of three outcomes: hide the object, re-aim the texture's uvRect at that rect, or
 * restore a default uvRect. The rect is given as an offset from an edge or corner and is turned
 * into a centre-relative position before it is made into UV values. The object is switched on at
 * the end of every call that does not hide it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial_Background : MonoBehaviour
{
	public UITexture background;
	/// <summary>
	/// Per-index rect data: x and y are an offset from the anchor side picked for the step, and
	/// width and height are the region's size in the background's pixel units. The list must be
	/// long enough for every index the first switch can choose.
	/// </summary>
	public List<Rect> tutorialRects = new List<Rect>();
	public eTutorialState_Global tState = eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK;
	public int m_width = 1136;
	public int m_height = 640;

	Camera uiCamera;
	Rect wantRect;
	/// <summary>
	/// Applied for any step that neither switch group lists.
	/// </summary>
	readonly Rect defaultRect = new Rect(-1, 0f, 1, 1);

	void Start() 
	{
		// Finds the NGUI camera that draws this object's layer, only when no camera is held yet.
		if(uiCamera == null)
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}
	void Update() 
	{
	}
	public void Set_Background(eTutorialState_Global state)
	{
		if( background != null )
		{
			// Stays -1 for steps with no rect; the second switch then leaves uvRect as it was.
			int rectNum = -1;

			// Center keeps rect.x and rect.y as plain offsets from the background's centre. Steps
			// that set no anchor use this value.
			UIAnchor.Side anchor = UIAnchor.Side.Center;

			switch(state)
			{
				case eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK:
					// Steps from here to rectNum 9 use eBackgroundState values as indexes; later
					// steps use literal indexes starting at 10. The two sets must not overlap
					// within tutorialRects.
					rectNum = (int)eBackgroundState.MAIN_STARTBTNCLICK;
					anchor = UIAnchor.Side.BottomRight;
					break;
				case eTutorialState_Global.INTRO_THEME_THEMEBTNCLICK:
					rectNum = (int)eBackgroundState.THEME_THEMEBTNCLICK;
					anchor = UIAnchor.Side.Top;
					break;
				case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
					rectNum = (int)eBackgroundState.STEP_GOBTNCLICK;
					break;
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
				case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS:
				case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
					rectNum = (int)eBackgroundState.STEP1_SHOT_CLICK;
					anchor = UIAnchor.Side.BottomRight;
					break;
				case eTutorialState_Global.INGAME_STEP2_LANDING_TOPVIEWBTN:
					rectNum = (int)eBackgroundState.STEP2_LANDING_TOPVIEWBTN;
					break;
				case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
					rectNum = (int)eBackgroundState.STEP3_BUNKER_EQUIPBTN;
					anchor = UIAnchor.Side.BottomRight;
					break;
				case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
					rectNum = (int)eBackgroundState.STEP3_BUNKER_SELECTBTN;
					anchor = UIAnchor.Side.BottomRight;
					break;
				case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
					rectNum = (int)eBackgroundState.STEP3_BUNKER_SHOTBTN;
					anchor = UIAnchor.Side.Bottom;
					break;

				case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
					rectNum = (int)eBackgroundState.STEP4_PUTTING_CLICK;
					anchor = UIAnchor.Side.Bottom;
					break;
				case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
					rectNum = 10;
					anchor = UIAnchor.Side.TopRight;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_UPGRADE_POPUP:
					rectNum = 11;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_1:
					rectNum = 12;
					break;
				case eTutorialState_Global.LOCKER_CLUB_INFO_INCREASE_VALUE:
					rectNum = 13;
					break;
				case eTutorialState_Global.LOCKER_CLUB_INFO_DECREASE_VALUE:
					rectNum = 14;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE:
					rectNum = 15;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE_CONFIRM_YES:
					rectNum = 16;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_CLUB_PASSIVE_POPUP:
					rectNum = 17;
					break;
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT:
					rectNum = 18;
					break;
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_CARD:
					rectNum = 19;
					break;
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_PROPERTIES:
					rectNum = 20;
					break;
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_STAT:
					rectNum = 21;
					break;
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP:
					rectNum = 22;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_TARGET:
					rectNum = 23;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_01:
					rectNum = 24;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_02:
					rectNum = 25;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_03:
					rectNum = 26;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_04:
					rectNum = 27;
					break;
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_UPGRADE:
					rectNum = 34;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_2:
					rectNum = 35;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_3:
					rectNum = 36;
					break;
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_4:
					rectNum = 37;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_01:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_02:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_03:
					rectNum = 38;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_01:
					rectNum = 39;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_02:
					rectNum = 40;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_02_RIGHT:
					rectNum = 46;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_03_RIGHT:
					rectNum = 47;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_02_RIGHT:
					rectNum = 41;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_03_RIGHT:
					rectNum = 42;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_MORE_INFO:
					rectNum = 43;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_SPOT_SKILL:
					rectNum = 44;
					break;
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_04:
					rectNum = 45;
					break;
			}

			// The second switch decides visibility. Its first group hides the object and returns
			// before the final SetActive(true). INGAME_STEP2_LANDING_TOPVIEWBTN is in that group,
			// so its rect from the first switch is never applied.
			switch(state)
			{
				case eTutorialState_Global.INTRO_SCENE_CHANGE:
				case eTutorialState_Global.INGAME_STEP1_SHOT_LOADING:
				case eTutorialState_Global.INGAME_STEP1_SHOT_FLY:
				case eTutorialState_Global.INGAME_STEP1_USERPLAY_INTRO:
				case eTutorialState_Global.INGAME_STEP1_USERPLAY:
				case eTutorialState_Global.INGAME_STEP1_USERPLAY_FLY:
				case eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING:
				case eTutorialState_Global.INGAME_STEP2_LANDING_TOPVIEWBTN:
				case eTutorialState_Global.INGAME_STEP2_LANDING_DRAG:
				case eTutorialState_Global.INGAME_STEP2_USERPLAY:
				case eTutorialState_Global.INGAME_STEP2_USERPLAY_FLY:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_USERPLAY_FLY:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLATSHOT:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING:
				case eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_LAST:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_LAST:
					gameObject.SetActive(false);
					return;

				// Steps that get an overlay aimed at their rect.
				case eTutorialState_Global.INTRO_MAIN_STARTBTNCLICK:
				case eTutorialState_Global.INTRO_THEME_THEMEBTNCLICK:
				case eTutorialState_Global.INTRO_STEP_STEP1GOBTNCLICK:
				case eTutorialState_Global.INGAME_STEP1_SHOT_BTN_PRESS:
				case eTutorialState_Global.INGAME_STEP1_SHOT_GAUGEUP:
				case eTutorialState_Global.INGAME_STEP1_SHOT_STOP:
				case eTutorialState_Global.INGAME_STEP2_WIND_INTRO:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_GAUGECOMPARE:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_CLUB_BTN:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_SELECTBTN:
				case eTutorialState_Global.INGAME_STEP3_BUNKER_SHOTGAUGE:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_GAUGE_STOP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_GAUGE_STOP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_PRESS:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_UP:
				case eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_GAUGE_STOP:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_UPGRADE_POPUP:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_1:
				case eTutorialState_Global.LOCKER_CLUB_INFO_INCREASE_VALUE:
				case eTutorialState_Global.LOCKER_CLUB_INFO_DECREASE_VALUE:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_2:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_3:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_BUTTON_PLUS_4:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_UPGRADE_CONFIRM_YES:
				case eTutorialState_Global.LOCKER_CLUB_CLICK_SHOW_CLUB_PASSIVE_POPUP:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_SELECT:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_CARD:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_PROPERTIES:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_STAT:
				case eTutorialState_Global.TUTO_LOCKER_COSTUME_INFO_EQUIP:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_TARGET:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_01:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_02:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_03:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_MATERIAL_04:
				case eTutorialState_Global.TUTO_LOCKER_ENCHNAT_UPGRADE:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_01:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_02:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_RIGHT_ARROW_03:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_01:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SELECTED_SKIN_POPUP_02:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_02_RIGHT:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_STAGE_STAR_POPUP_03_RIGHT:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_02_RIGHT:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_REQUIRED_GEAR_SCORE_POPUP_03_RIGHT:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_CLICK_MORE_INFO:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_SPOT_SKILL:
				case eTutorialState_Global.CLUB_SKIN_CHANGE_INFO_SKILL_UPGRADE_POPUP_04:

					if(rectNum == -1)
						break;

					// The index must be below tutorialRects.Count, or the List indexer throws
					// ArgumentOutOfRangeException.
					Rect rect = tutorialRects[rectNum];

					Vector3 pos = new Vector3(rect.x, rect.y, 0);

					// Converts the edge-relative offset into one measured from the background's
					// centre. For example, with a 1136x640 background, BottomRight and rect (-100,
					// 60) give pos (568 - 100, -320 + 60) = (468, -260). background.width/2 is
					// integer division, so odd sizes drop half a pixel. Sides that name only one
					// edge change only that axis.
					switch(anchor)
					{
						case UIAnchor.Side.BottomLeft:
							pos.x = -background.width/2 + rect.x;
							pos.y = -background.height/2 + rect.y;
							break;
						case UIAnchor.Side.Left:
							pos.x = -background.width/2 + rect.x;
							break;
						case UIAnchor.Side.TopLeft:
							pos.x = -background.width/2 + rect.x;
							pos.y = background.height/2 + rect.y;
							break;
						case UIAnchor.Side.Top:
							pos.y = background.height/2 + rect.y;
							break;
						case UIAnchor.Side.TopRight:
							pos.x = background.width/2 + rect.x;
							pos.y = background.height/2 + rect.y;
							break;
						case UIAnchor.Side.Right:
							pos.x = background.width/2 + rect.x;
							break;
						case UIAnchor.Side.BottomRight:
							pos.x = background.width/2 + rect.x;
							pos.y = -background.height/2 + rect.y;
							break;
						case UIAnchor.Side.Bottom:
							pos.y = -background.height/2 + rect.y;
							break;
					}

					rect.x = pos.x;
					rect.y = pos.y;

					// overlayRect is a value copy of the converted rect.
					Rect overlayRect; overlayRect = new Rect(); overlayRect = rect;
					float w = background.width;
					float h = background.height;
					float w_h = w / 2f;
					float h_h = h / 2f;
					// UV size is the background-to-rect ratio minus one. For example, 1136 / 142 -
					// 1 = 7, so the texture spans seven units across the background.
					float maxWidthScale = (w / overlayRect.width) - 1;
					float maxHeightScale = (h / overlayRect.height) - 1;
					// Both branches work out to w/2 + x, which moves the origin from the centre to
					// the left edge. For example, x = -100 gives 568 - 100 = 468.
					float localRectCenterX = Mathf.Abs(overlayRect.x);
					if(overlayRect.x >= 0)
						localRectCenterX += w_h;
					else
						localRectCenterX = w_h - localRectCenterX;
					
					// The same shift on Y, from the centre to the bottom edge.
					float localRectCenterY = Mathf.Abs(overlayRect.y);
					
					if(overlayRect.y >= 0)
						localRectCenterY += h_h;
					else
						localRectCenterY = h_h - localRectCenterY;
					
					// The edge-origin position, clamped to 0..1 of the background, is lerped from
					// -0.5 up to scale - 0.5 and negated to give the UV offset. For example, 468 /
					// 1136 ≈ 0.412 with scale 7 gives -0.5 + 7 × 0.412 ≈ 2.38, so usedX ≈ -2.38.
					// For Y, with h = 640, height 80 (scale 7) and y = -200: (320 - 200) / 640 =
					// 0.1875, which gives usedY = -(−0.5 + 1.3125) = -0.8125.
					float usedX = (0 - Mathf.Lerp(-0.5f, maxWidthScale - 0.5f, Mathf.Clamp01(localRectCenterX / w)));
					float usedY = (0 - Mathf.Lerp(-0.5f, maxHeightScale - 0.5f, Mathf.Clamp01(localRectCenterY / h)));
					
					// The rect is kept in wantRect as well as assigned to the texture.
					wantRect = new Rect(usedX, usedY, maxWidthScale, maxHeightScale);

					background.uvRect = wantRect;

				break;

				// Steps listed in neither group fall back to the fixed default UV rect instead of
				// keeping the last overlay.
				default:
					background.uvRect = defaultRect;				
					break;
			}
		}

		// Also reached when background is null, and after a listed step whose rectNum is -1. In
		// those cases the object turns on with its uvRect unchanged.
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Underlying values 0 to 9 are the first tutorialRects indexes. THEME_GOBTNCLICK is not chosen
	/// by any step in Set_Background.
	/// </summary>
	enum eBackgroundState
	{
		MAIN_STARTBTNCLICK,

		THEME_THEMEBTNCLICK,
		THEME_GOBTNCLICK,

		STEP_GOBTNCLICK,
		STEP1_SHOT_CLICK,

		STEP2_LANDING_TOPVIEWBTN,
		
		STEP3_BUNKER_EQUIPBTN,
		STEP3_BUNKER_SELECTBTN,
		STEP3_BUNKER_SHOTBTN,
		
		STEP4_PUTTING_CLICK,

		MAX
	}
}
