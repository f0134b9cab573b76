/*
 * Replays one PVP player's shots on the minimap as arrows. SetPvpUserSlot runs on enable and
 * through Replay. It sorts that player's shot results into course and green lists, then grows a
 * pool of arrow sprites. SetPvpUserPos hides the four player markers and calls DrawArrowAnimation.
 * That method advances a timer, draws earlier shots at full length and the current shot growing,
 * and switches to whichever map holds the current shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameUI_MiniMapPvp : MiniMap
{
	public UIButton Button_Course;
	public UIButton Button_GreenMap;
	public GameObject Obj_Circle;
	public UISprite Sprite_Circle;
	public UILabel Text_CircleNum;

	/// <summary>
	/// The pool only grows. It is kept at least as long as the longer shot list, so any list index
	/// is a valid arrow index.
	/// </summary>
	private List<UISprite> arrows_minimap = new List<UISprite>();
	private List<Shared.SC_UserShotResultNotify>	list_course_shot = new List<Shared.SC_UserShotResultNotify>();	
	private List<Shared.SC_UserShotResultNotify>	list_green_shot = new List<Shared.SC_UserShotResultNotify>();
	bool isHoleEnd = false;
	int cur_pvp_slot_num = 0;
	/// <summary>
	/// Seconds of replay played so far. Each shot takes ani_Arrow seconds, so this one value fixes
	/// both the current shot and how far its arrow has grown.
	/// </summary>
	float AniPlayTime = 0;

	/// <summary>
	/// Scales map-info coordinates for this minimap. A tee x of 100 becomes pixel 140.
	/// </summary>
	float minimapRadio = 1.40f;
	float ani_Arrow = 0.8f;

	private int countCourseArrow = 0;
	private int countGreenArrow = 0;

	void OnEnable()
	{
		SetPvpUserSlot(cur_pvp_slot_num, isHoleEnd);
	}

	protected override void SetPixelBaseXY( Shared.GlobalMapInfo map_info )
	{
		pixel_base_x = (int)(map_info.teeshotX * minimapRadio);
		pixel_base_y = (int)(map_info.teeshotY * minimapRadio);
		pixel_dest_x = (int)(map_info.holeX* minimapRadio);
		pixel_dest_y = (int)(map_info.holeY* minimapRadio);
		
		pixel_dest_green_x = (int)(map_info.greenMapHoleX* minimapRadio);
		pixel_dest_green_y = (int)(map_info.greenMapHoleY* minimapRadio);
	}

	protected override void LoadCDNImage( Shared.GlobalMapInfo map_info )
	{
		MinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject( map_info.minimapImg, CDNImageDrawer.eMinimapImangeDrawerType.BIG, MinimapImgHolder, 2);		
		GreenMinimapImgObj = CDNImageDrawer.instance.MakeMinimapObject( map_info.greenMapImg, CDNImageDrawer.eMinimapImangeDrawerType.BIG, MinimapImgHolder, 2);		
	}

	public override void SetMinimapImg( bool isGreen)
	{
		base.SetMinimapImg(isGreen);

		// The button for the map being shown gets bt_01, and the other button gets bt_04.
		if(isGreen)
		{
			Button_Course.normalSprite = "bt_04";
			Button_GreenMap.normalSprite = "bt_01";
		}
		else
		{
			Button_Course.normalSprite = "bt_01";
			Button_GreenMap.normalSprite = "bt_04";
		}
	}

	public void SetPvpUserSlot( int pvp_user_slot, bool isHoleEnd)
	{
		cur_pvp_slot_num = pvp_user_slot;
		// Resetting the timer restarts the replay from the first shot whenever the slot changes,
		// Replay is called or the object is re-enabled.
		AniPlayTime = 0;
		this.isHoleEnd = isHoleEnd;

		MakeReplayList();
		MakeArrowSprite();
	}

	public void Replay(int slot)
	{
		SetPvpUserSlot(slot, isHoleEnd);
	}
	 
	void MakeReplayList()
	{
		list_course_shot.Clear();
		list_green_shot.Clear();
		countCourseArrow = 0;
		countGreenArrow = 0;

		int cur_shot_num = GameManager.shot_number;

		for(int i=0; i< CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
		{
			Shared.PVPUserInfoUI_Item userInfo = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
			if(userInfo.slotNum != cur_pvp_slot_num)
				continue;
			
			for(int j=0; j<userInfo.shotResultNotifyQueue.Count; j++)
			{
				// Before the hole ends, reading stops at the first result whose shot number
				// reaches GameManager.shot_number, so the shot in progress is not replayed. After
				// the hole ends, every queued result is taken. Results are split by the lie before
				// the shot: GREEN goes to the green list, anything else to the course list.
				if(!isHoleEnd && userInfo.shotResultNotifyQueue[j].shotnum >= cur_shot_num)
					break;

				Shared.SC_UserShotResultNotify shot_result = userInfo.shotResultNotifyQueue[j];
				Shared.eClubModelType clubModelType = NSUtils.GetClubModelTypeByDetailType( (Shared.eClubDetailType)shot_result.club );
				if( shot_result.groundbefore == Shared.eShotResultType.GREEN )
				{
					list_green_shot.Add(shot_result);
				}
				else
				{
					list_course_shot.Add(shot_result);
				}
			}
		}
	}

	void MakeArrowSprite()
	{
		int arrow_count = Mathf.Max(list_course_shot.Count, list_green_shot.Count);
		
		while( arrows_minimap.Count < arrow_count )
		{
			UISprite spr = (UISprite)Object.Instantiate (PVPUserPos [0]);
			
			spr.gameObject.transform.parent = this.transform;
			spr.gameObject.SetActive(true);
			spr.MakePixelPerfect();
			arrows_minimap.Add( spr );
		}
	}

	protected override void SetPvpUserPos()
	{
		for(int i=0; i<4; i++)
		{
			PVPUserPos[i].gameObject.SetActive(false);
		}

		DrawArrowAnimation();

		SetMarker(false);
	}

	public void DrawArrowAnimation()
	{
		// With ani_Arrow at 0.8 and AniPlayTime at 2.0, ret_ShotNum is 2 and radio is (2.0 - 1.6)
		// / 0.8 = 0.5. The shot numbered 3 is therefore drawn at half length.
		int ret_ShotNum = (int)(AniPlayTime / ani_Arrow);
		float ret_radio = (AniPlayTime - (ret_ShotNum*ani_Arrow)) / ani_Arrow;
		float radio = Mathf.Clamp01(ret_radio);

		int totalShotNum = list_course_shot.Count + list_green_shot.Count;
		// The timer advances one fixed step per call until the index passes the total shot count.
		// After that it stops, and radio is pinned at 1.
		if(ret_ShotNum <= totalShotNum)
		{
			AniPlayTime += Time.fixedDeltaTime;
		}
		else
		{
			radio = 1;
			ret_ShotNum = totalShotNum;
		}

		// Records the list index of the shot being animated and switches to its map. If nothing
		// matches, the previous index and map stay.
		for(int i=0; i<list_course_shot.Count; i++)
		{
			if(ret_ShotNum+1 == list_course_shot[i].shotnum)
			{
				countCourseArrow = i;
				SetMinimapImg(false);
				break;
			}
		}

		for(int i=0; i<list_green_shot.Count; i++)
		{
			if(ret_ShotNum+1 == list_green_shot[i].shotnum)
			{
				countGreenArrow = i;
				SetMinimapImg(true);
				break;
			}
		}

		DeactiveAllArrow();
		if(!is_green_minimap)
		{
			for(int i=0; i<list_course_shot.Count; i++)
			{
				Shared.SC_UserShotResultNotify shot = list_course_shot[i];
				if(shot.shotnum == ret_ShotNum+1)
				{
					// 현재 플레이 중인 샷 
					SetCurrentShotNum(shot.shotcnt, TypeCast.Cast(shot.spos), TypeCast.Cast(shot.epos), radio);
					SetArrow(i, shot, radio);
				}
				else if(i <= countCourseArrow)
				{
					// Shots up to the recorded index are drawn at full length, and later ones stay
					// hidden.
					SetArrow(i, shot);
				}
			}
		}
		else
		{
			for(int i=0; i<list_green_shot.Count; i++)
			{
				Shared.SC_UserShotResultNotify shot = list_green_shot[i];
				if(shot.shotnum == ret_ShotNum+1)
				{
					// 현재 플레이 중인 샷 
					SetCurrentShotNum(shot.shotcnt, TypeCast.Cast(shot.spos), TypeCast.Cast(shot.epos), radio);
					SetArrow(i, shot, radio);
				}
				else if(i <= countGreenArrow)
				{
					SetArrow(i, shot);
				}
			}
		}
	}

	void DeactiveAllArrow()
	{
		for(int i=0; i<arrows_minimap.Count; i++)
		{
			arrows_minimap[i].gameObject.SetActive(false);
		}
	}

	void SetArrow(int arrow_num, Shared.SC_UserShotResultNotify shotReplay, float radio=1.0f)
	{
		Vector3 spos, epos;
		
		if( !is_green_minimap ) 
		{
			spos = GetPositionInMiniMap( TypeCast.Cast(shotReplay.spos) );
			epos = GetPositionInMiniMap( TypeCast.Cast(shotReplay.epos) );
		}
		else
		{
			spos = GetPositionInGreenMap( TypeCast.Cast(shotReplay.spos) );
			epos = GetPositionInGreenMap( TypeCast.Cast(shotReplay.epos) );
		}

		// A shot 100 map units long at radio 0.5 gives an arrow height of 50. OB and water-hazard
		// results get the arrow_ob sprite instead of the player's colour.
		int dist = (int)((epos - spos).magnitude * radio);
		float angle = Mathf.Atan2( spos.y - epos.y, spos.x - epos.x) ;
		
		if( shotReplay.ground == Shared.eShotResultType.OB || shotReplay.ground == Shared.eShotResultType.WATER_HAZARD )
		{
			SetArrowSprite(arrow_num, spos, angle, dist, true);
		} 
		else
		{
			SetArrowSprite(arrow_num, spos, angle, dist);
		}
	}

	Vector3 GetPositionInMiniMap(Vector3 pos)
	{
		// Course positions are measured from the tee, and green positions from the hole cup. World
		// x and z become map x and y, with z fixed at -1, before the base-class matrix is applied.
		Vector3 recalc_pos = pos - Ground.TEE_POSITION;
		Vector3 input = new Vector3( recalc_pos.x, recalc_pos.z, -1);
		return transformMatrix.MultiplyPoint( input );
	}

	Vector3 GetPositionInGreenMap(Vector3 pos)
	{
		Vector3 recalc_pos = pos - Ground.HOLECUP_POSITION;
		Vector3 input = new Vector3( recalc_pos.x, recalc_pos.z, -1);
		return transformMatrix_green.MultiplyPoint( input );
	}

	void SetArrowSprite(int arrow_num, Vector3 StartPos, float angle, int dist, bool isOB= false)
	{
		UISprite arrow = arrows_minimap[ arrow_num ] ;
		
		arrow.gameObject.transform.parent = this.transform;
		arrow.gameObject.SetActive(true);
		
		if( isOB == false )
		{
			arrow.spriteName = PVPUserPos[cur_pvp_slot_num].spriteName;
		}
		else
		{
			arrow.spriteName = "arrow_ob";
		}
		
		arrow.MakePixelPerfect();
		
		arrow.transform.localPosition = StartPos;
		arrow.transform.localEulerAngles = new Vector3( 0f, 0f, angle * Mathf.Rad2Deg + 90f);
		arrow.width = 10;
		arrow.height = dist;
		arrow.depth = 4 + arrow_num;		// 높이 순으로 depth를 준다.
	}

	public void SetCurrentShotNum( int ShotNum, Vector3 spos, Vector3 epos, float radio)
	{
		Sprite_Circle.spriteName = GetCircleSpriteName();
		Text_CircleNum.text = ShotNum.ToString();
	
		Vector3 spos_minimap, epos_minimap;
		if( !is_green_minimap ) 
		{
			spos_minimap = GetPositionInMiniMap( spos );
			epos_minimap = GetPositionInMiniMap( epos );
		} 
		else
		{
			spos_minimap = GetPositionInGreenMap( spos );
			epos_minimap = GetPositionInGreenMap( epos );
		}

		// The number badge follows the tip of the growing arrow, shifted 12 units right.
		Vector3 lerpValue = Vector3.Lerp( spos_minimap, epos_minimap, radio);
		lerpValue.x += 12;
		
		Obj_Circle.transform.localPosition = lerpValue;
	}

	string GetCircleSpriteName()
	{
		// Slots 0 to 3 each get a badge colour, and any other slot falls back to slot 0's sprite.
		switch(cur_pvp_slot_num)
		{
		case 0:	return "num_r";
		case 1:	return "num_y";
		case 2:	return "num_g";
		case 3:	return "num_b";
		}
		return "num_r";
	}
}
