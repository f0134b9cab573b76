/*
 * Creates in-game effect objects from prefabs set in the inspector, and keeps every effect spawned
 * by the two Generate methods in one static queue so they can be destroyed together. The static
 * helpers reach the prefabs through the single instance stored in Start, so they depend on a live
 * EffectGenerator that has started. GetEffectObject maps an effect enum to a prefab,
 * GenerateEffectPrefab and GenerateTrailPrefab instantiate and queue it, and the two ByAnimation
 * methods pick a skill's club trail and main effect for a character. Club cosmetic effects come
 * from ClubEffectGenerator and are not queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectGenerator : MonoBehaviour {

    /// <summary>
    /// Prefab fields are assigned in the inspector and read only through GetEffectObject; an
    /// unassigned one yields no effect for its enum value.
    /// </summary>
    public GameObject NormalBallAir_prefab;
    public GameObject NormalBallAir_NiceShot_prefab;            // 니스샷시 이펙트
    public GameObject NormalBallGround_prefab;
    public GameObject Normal_prefab;
    public GameObject NormalShort_prefab;                       // 숏게임
    public GameObject NormalShort_Bunker_prefab;
    public GameObject NormalShort_Winter_prefab;               // 숏게임 겨울맵
    public GameObject NormalShort_candy_prefab;                 // 숏게임 캔디맵
    public GameObject NormalShort_candy_bunker_prefab;          // 숏게임 캔디 벙커맵
    public GameObject BoundBunker_prefab;
    public GameObject BoundGrass_prefab;
    public GameObject BoundNiceshot_prefab;
    public GameObject BoundWanter_prefab;
    public GameObject Holein_one_prefab;
    public GameObject Holein_albatross_prefab;
    public GameObject Holein_eagle_prefab;
    public GameObject Holein_birdie_prefab;
    public GameObject Holein_par_prefab;
    public GameObject Backspin_prefab;
    public GameObject Backspin_trail;
    public GameObject Backspin_Ball_Air_prefab;
    public GameObject Backspin_Ball_Holecup_prefab;
    public GameObject Backspin_Ball_Landing_prefab;
    public GameObject Backspin_Ball_Rolling_prefab;
    public GameObject Backspin_line_prefab;
    public GameObject Backspin_line_ext_prefab;
    public GameObject Snail_prefab;
    public GameObject Snail_trail;
    public GameObject Snail_Ball_Air_prefab;

    public GameObject Bomb_prefab;
    public GameObject Bomb_trail;
    public GameObject Bomb_Ball_Air_prefab;
    public GameObject Bomb_Ball_Landing_prefab;

    public GameObject Power_prefab;
    public GameObject Power_trail;
    public GameObject Power_Ball_Air_prefab;
    public GameObject Power_Ball_Landing_prefab;
    public GameObject Power_Ball_Rolling_prefab;

    public GameObject WindControl_prefab;
    public GameObject WindControl_trail;
    public GameObject WindControl_Ball_Air_prefab;
    public GameObject WindControl_Ball_Landing_prefab;
    public GameObject WindControl_Ball_Rolling_prefab;

    public GameObject Safety_prefab;
    public GameObject Safety_trail;
    public GameObject Safety_Ball_Air_prefab;
    public GameObject Safety_Ball_Landing_prefab;
    public GameObject Safety_Ball_Rolling_prefab;

    public GameObject Rcurve_prefab;
    public GameObject Rcurve_trail;
    public GameObject Rcurve_Ball_Air_prefab;
    public GameObject Rcurve_Ball_Landing_prefab;
    public GameObject Rcurve_Ball_Rolling_prefab;

    public GameObject Lcurve_prefab;
    public GameObject Lcurve_trail;
    public GameObject Lcurve_Ball_Air_prefab;
    public GameObject Lcurve_Ball_Landing_prefab;
    public GameObject Lcurve_Ball_Rolling_prefab;

    public GameObject Dpower_prefab;

    public GameObject Blackhole_prefab;
    public GameObject Blackhole_Ball_prefab;
    public GameObject Blackhole_Holecup_prefab;
    public GameObject BlackholeBallAir_prefab;
    public GameObject BlackholeBallGround_prefab;
    public GameObject BlackholeBallGround2_prefab;
    public GameObject Blackhole_ring_prefab;
    public GameObject Blackhole_ring_ext_prefab;

    public GameObject Digdug_prefab;
    public GameObject Digdug_trail;
    public GameObject Digdug_Ball_Holecup_prefab;
    public GameObject Digdug_Ball_Rolling_prefab;
    public GameObject Digdug_line_EF_prefab;

    public GameObject Drop_dust_prefab;
    public GameObject Drop_winter_prefab;
    public GameObject Drop_candy_prefab;

    public GameObject Niceshot_normal_prefab;
    public GameObject Niceshot_normal_trail_prefab;
    public GameObject Niceshot_winter_prefab;
    public GameObject Niceshot_winter_trail_prefab;



    public GameObject Event_stress_prefab;


    //버프아이템 이펙트 추가
    public GameObject Buff_Item_Power;
    public GameObject Buff_Item_Mental;
    public GameObject Buff_Item_Impact;
    public GameObject Buff_Item_Control;
    public GameObject Buff_Item_Power_Ball;
    public GameObject Buff_Item_Mental_Ball;
    public GameObject Buff_Item_Impact_Ball;
    public GameObject Buff_Item_Control_Ball;

    #region CLUB_EFFECT
    /// <summary>
    /// Supplies club and trail prefabs by club name for SetClubEffect and SetClubTrailEffect.
    /// </summary>
    public ClubEffectGenerator clubEffect;
    #endregion //CLUB_EFFECT
    
    //신공격 모션 추가
    public static GameObject club = null;
    
    /// <summary>
    /// Set in Start and cleared in OnDestroy; the static lookups dereference it, so calling them
    /// before Start or after destruction throws a NullReferenceException, unless GetEffectObject
    /// returns early on the quality check.
    /// </summary>
    static private EffectGenerator instance;

    /// <summary>
    /// Static, so it is shared by all instances and outlives any one scene object; it holds each
    /// object spawned by GenerateEffectPrefab and GenerateTrailPrefab until one of the DestroyAll
    /// methods drains it. Entries may already have been destroyed by other code, which is why the
    /// drains test for null.
    /// </summary>
    private static Queue<GameObject> PlayingEffectList = new Queue<GameObject>();


    private static GameObject GetEffectObject(eInGameEffect effect)
    {
        // When the quality level is above 2 every effect resolves to null, so both Generate
        // methods create nothing, and the ByAnimation methods return null with the character's
        // club trail left switched off.
        if (CommonDataCenter.graphicQualityLevel > 2)       // 덤프수정 이펙트없기
            return null;
        // Each enum value maps to one field; a value with no case falls through to the null
        // return, and an unassigned field also yields null, which the Generate methods pass back
        // as no effect.
        switch(effect)
        {
            case eInGameEffect.NORMAL_BALL_AIR                  : return instance.NormalBallAir_prefab;
            case eInGameEffect.NORMAL_BALL_AIR_NICESHOT         : return instance.NormalBallAir_NiceShot_prefab;
            case eInGameEffect.NORMAL_BALL_GROUND               : return instance.NormalBallGround_prefab;
            case eInGameEffect.NORMAL                           : return instance.Normal_prefab;
            case eInGameEffect.NORMAL_SHORT                     : return instance.NormalShort_prefab;
            case eInGameEffect.NORMAL_SHORT_BUNKER              : return instance.NormalShort_Bunker_prefab;
            case eInGameEffect.NORMAL_SHORT_WINTER              : return instance.NormalShort_Winter_prefab;
            case eInGameEffect.NORMAL_SHORT_CANDY               : return instance.NormalShort_candy_prefab;
            case eInGameEffect.NORMAL_SHORT_CANDY_BUNKER        : return instance.NormalShort_candy_bunker_prefab;
            case eInGameEffect.BOUND_BUNKER                     : return instance.BoundBunker_prefab;
            case eInGameEffect.BOUND_GRASS                      : return instance.BoundGrass_prefab;
            case eInGameEffect.BOUND_NICESHOT                   : return instance.BoundNiceshot_prefab;
            case eInGameEffect.BOUND_WATER                      : return instance.BoundWanter_prefab;
            case eInGameEffect.HOLEIN_ONE                       : return instance.Holein_one_prefab;
            case eInGameEffect.HOLEIN_ALBATROSS                 : return instance.Holein_albatross_prefab;
            case eInGameEffect.HOLEIN_EAGLE                     : return instance.Holein_eagle_prefab;
            case eInGameEffect.HOLEIN_BIRDIE                    : return instance.Holein_birdie_prefab;
            case eInGameEffect.HOLEIN_PAR                       : return instance.Holein_par_prefab;
            case eInGameEffect.BACKSPIN                         : return instance.Backspin_prefab;
            case eInGameEffect.BACKSPIN_TRAIL                   : return instance.Backspin_trail;
            case eInGameEffect.BACKSPIN_BALL_AIR                : return instance.Backspin_Ball_Air_prefab;
            case eInGameEffect.BACKSPIN_BALL_HOLECUP            : return instance.Backspin_Ball_Holecup_prefab;
            case eInGameEffect.BACKSPIN_BALL_LANDING            : return instance.Backspin_Ball_Landing_prefab;
            case eInGameEffect.BACKSPIN_BALL_ROLLING            : return instance.Backspin_Ball_Rolling_prefab;
            case eInGameEffect.BACKSPIN_LINE                    : return instance.Backspin_line_prefab;
            case eInGameEffect.BACKSPIN_LINE_EXT                : return instance.Backspin_line_ext_prefab;
            case eInGameEffect.SNAIL                            : return instance.Snail_prefab;
            case eInGameEffect.SNAIL_TRAIL                      : return instance.Snail_trail;
            case eInGameEffect.SNAIL_BALL_AIR                   : return instance.Snail_Ball_Air_prefab;
            case eInGameEffect.BOMB                             : return instance.Bomb_prefab;
            case eInGameEffect.BOMB_TRAIL                       : return instance.Bomb_trail;
            case eInGameEffect.BOMB_BALL_AIR                    : return instance.Bomb_Ball_Air_prefab;
            case eInGameEffect.BOMB_BALL_LANDING                : return instance.Bomb_Ball_Landing_prefab;
            case eInGameEffect.POWER                            : return instance.Power_prefab;
            case eInGameEffect.POWER_TRAIL                      : return instance.Power_trail;
            case eInGameEffect.POWER_BALL_AIR                   : return instance.Power_Ball_Air_prefab;
            case eInGameEffect.POWER_BALL_LANDING               : return instance.Power_Ball_Landing_prefab;
            case eInGameEffect.POWER_BALL_ROLLING               : return instance.Power_Ball_Rolling_prefab;
            case eInGameEffect.WINDCONTROL                      : return instance.WindControl_prefab;
            case eInGameEffect.WINDCONTROL_TRAIL                : return instance.WindControl_trail;
            case eInGameEffect.WINDCONTROL_BALL_AIR             : return instance.WindControl_Ball_Air_prefab;
            case eInGameEffect.WINDCONTROL_BALL_LANDING         : return instance.WindControl_Ball_Landing_prefab;
            case eInGameEffect.WINDCONTROL_BALL_ROLLING         : return instance.WindControl_Ball_Rolling_prefab;
            case eInGameEffect.SAFETY                           : return instance.Safety_prefab;
            case eInGameEffect.SAFETY_TRAIL                     : return instance.Safety_trail;
            case eInGameEffect.SAFETY_BALL_AIR                  : return instance.Safety_Ball_Air_prefab;
            case eInGameEffect.SAFETY_BALL_LANDING              : return instance.Safety_Ball_Landing_prefab;
            case eInGameEffect.SAFETY_BALL_ROLLING              : return instance.Safety_Ball_Rolling_prefab;
            case eInGameEffect.RCURVE                           : return instance.Rcurve_prefab;
            case eInGameEffect.RCURVE_TRAIL                     : return instance.Rcurve_trail;
            case eInGameEffect.RCURVE_BALL_AIR                  : return instance.Rcurve_Ball_Air_prefab;
            case eInGameEffect.RCURVE_BALL_LANDING              : return instance.Rcurve_Ball_Landing_prefab;
            case eInGameEffect.RCURVE_BALL_ROLLING              : return instance.Rcurve_Ball_Rolling_prefab;
            case eInGameEffect.LCURVE                           : return instance.Lcurve_prefab;
            case eInGameEffect.LCURVE_TRAIL                     : return instance.Lcurve_trail;
            case eInGameEffect.LCURVE_BALL_AIR                  : return instance.Lcurve_Ball_Air_prefab;
            case eInGameEffect.LCURVE_BALL_LANDING              : return instance.Lcurve_Ball_Landing_prefab;
            case eInGameEffect.LCURVE_BALL_ROLLING              : return instance.Lcurve_Ball_Rolling_prefab;
            case eInGameEffect.DPOWER                           : return instance.Dpower_prefab;
            case eInGameEffect.BLACKHOLE                        : return instance.Blackhole_prefab;
            case eInGameEffect.BLACKHOLE_BALL                   : return instance.Blackhole_Ball_prefab;
            case eInGameEffect.BLACKHOLE_HOLECUP                : return instance.Blackhole_Holecup_prefab;
            case eInGameEffect.BLACKHOLE_BALL_AIR               : return instance.BlackholeBallAir_prefab;
            case eInGameEffect.BLACKHOLE_BALL_GROUND            : return instance.BlackholeBallGround_prefab;
            case eInGameEffect.BLACKHOLE_BALL_GROUND2           : return instance.BlackholeBallGround2_prefab;
            case eInGameEffect.BLACKHOLE_RING                   : return instance.Blackhole_ring_prefab;
            case eInGameEffect.BLACKHOLE_RING_EXT               : return instance.Blackhole_ring_ext_prefab;
            case eInGameEffect.DIGDUG                           : return instance.Digdug_prefab;
            case eInGameEffect.DIGDUG_TRAIL                     : return instance.Digdug_trail;
            case eInGameEffect.DIGDUG_BALL_HOLECUP              : return instance.Digdug_Ball_Holecup_prefab;
            case eInGameEffect.DIGDUG_BALL_ROLLING              : return instance.Digdug_Ball_Rolling_prefab;
            case eInGameEffect.DIGDUG_LINE                      : return instance.Digdug_line_EF_prefab;
            case eInGameEffect.DROP_DUST                        : return instance.Drop_dust_prefab;
            case eInGameEffect.DROP_WINTER                      : return instance.Drop_winter_prefab;
            case eInGameEffect.DROP_CANDY                       : return instance.Drop_candy_prefab;
            case eInGameEffect.NICESHOT_NORMAL                  : return instance.Niceshot_normal_prefab;
            case eInGameEffect.NICESHOT_NORMAL_TRAIL            : return instance.Niceshot_normal_trail_prefab;
            case eInGameEffect.NICESHOT_WINTER                  : return instance.Niceshot_winter_prefab;
            case eInGameEffect.NICESHOT_WINTER_TRAIL            : return instance.Niceshot_winter_trail_prefab;

            case eInGameEffect.EVENT_STRESS: return instance.Event_stress_prefab;

            case eInGameEffect.BUFF_ITEM_POWER: return instance.Buff_Item_Power;
            case eInGameEffect.BUFF_ITEM_MENTAL: return instance.Buff_Item_Mental;
            case eInGameEffect.BUFF_ITEM_IMPACT: return instance.Buff_Item_Impact;
            case eInGameEffect.BUFF_ITEM_CONTROL : return instance.Buff_Item_Control;
            case eInGameEffect.BUFF_ITEM_POWER_BALL : return instance.Buff_Item_Power_Ball;
            case eInGameEffect.BUFF_ITEM_MENTAL_BALL : return instance.Buff_Item_Mental_Ball;
            case eInGameEffect.BUFF_ITEM_IMPACT_BALL : return instance.Buff_Item_Impact_Ball;
            case eInGameEffect.BUFF_ITEM_CONTROL_BALL : return instance.Buff_Item_Control_Ball;
        }

        return null;
    }

    // Use this for initialization
    void Start()
    {
        // Only the last EffectGenerator to run Start is reachable by the static methods.
        instance = this;
    }

    void OnDestroy()
    {
        // Static calls after this throw on the null instance, except the quality-level early
        // return; queued effects are not destroyed here.
        instance = null;
    }

    public static void DestroyAllEffect()
    {
        // Drains the whole queue, leaving it empty; entries destroyed elsewhere compare equal to
        // null under Unity's object equality and are just dropped, and Destroy itself takes effect
        // at the end of the frame.
        while (PlayingEffectList.Count > 0)
        {
            GameObject go = PlayingEffectList.Dequeue();
            if (go != null)
                Destroy(go);
        }
    }

    //캐디뒤로 넘어갔을때 남아잇는 라인들
    public static void DestroyAllEffectExceptCaddie()
    {
        // Builds a replacement queue holding only the kept entries, which becomes the live queue
        // at the end.
        Queue<GameObject> queueB = new Queue<GameObject>();
        
        while (PlayingEffectList.Count > 0)
        {
            GameObject go = PlayingEffectList.Dequeue();
            if (go != null)
            {
                GameObject temp_go = go;
                bool bHolecup = false;

                // Walks from the object up through its parents, so an effect is kept when it or
                // any ancestor carries one of the five listed names; the first match stops the
                // walk, and reaching the root without a match means destroy.
                while (temp_go != null)
                {
                    // These are exact names including the (Clone) suffix Unity appends on
                    // Instantiate, so renaming a prefab or the spawned object stops the match.
                    if (temp_go.name == "blackhole_ring_EF(Clone)" ||
                        temp_go.name == "blackhole_ring_EF_extended(Clone)" ||
                        temp_go.name == "backspin_line(Clone)" ||
                        temp_go.name == "backspin_line_extended(Clone)" ||
                        temp_go.name == "digdug_line(Clone)")
                    {
                        bHolecup = true;
                        break;
                    }

                    if (temp_go.transform.parent != null)
                        temp_go = temp_go.transform.parent.gameObject;
                    else
                        break;
                }

                // Kept entries go back in their original order; destroyed and null entries leave
                // the queue for good.
                if(bHolecup)
                {
                    queueB.Enqueue(go);
                }
                else
                    Destroy(go);
            }
        }
        PlayingEffectList = queueB;
    }
	
   public static GameObject GenerateEffectPrefab( eInGameEffect effect, Vector3 position , Vector3 angle, GameObject parent = null , bool doubleScale = false)
    {
        // A null prefab, from the quality check or an unmapped effect, returns null before
        // anything is instantiated or queued.
        GameObject prefab = GetEffectObject( effect);
        if( prefab == null )    return null;
        
        GameObject go = Instantiate( prefab ) as GameObject;
        // Parenting happens first and the world position and rotation are set afterwards, so the
        // effect lands at the given world pose whatever the parent's transform is.
        if( parent != null )
            go.transform.parent = parent.transform;
        go.transform.position = position;
        go.transform.eulerAngles = angle;

        // Sets local scale to exactly (2, 2, 2), replacing the prefab's own local scale; a prefab
        // scale of 0.5 becomes 2, not 1.
        if (doubleScale)
            go.transform.localScale = new Vector3(2f, 2f, 2f);

        // Queued so the DestroyAll methods can remove it; the caller also gets the reference and
        // may destroy it sooner.
        PlayingEffectList.Enqueue(go);

        return go;

    }
    
   public static GameObject GenerateTrailPrefab(eInGameEffect trail, Vector3 position, Vector3 angle, GameObject parent = null)
   {
       GameObject prefab = GetEffectObject( trail);
       if( prefab == null ) return null;
       
       // Unlike GenerateEffectPrefab, position and angle are local to the parent, so the
       // ByAnimation callers' Vector3.down puts the trail one unit along the club bone's local
       // down axis with no extra rotation; with no parent they act as world values.
       GameObject go = Instantiate( prefab ) as GameObject;
       if( parent != null )
           go.transform.parent = parent.transform;
       go.transform.localPosition = position;
       go.transform.localEulerAngles = angle;
       // Trails are queued like main effects; a trail under the club bone is kept by
       // DestroyAllEffectExceptCaddie only if a listed name is on its parent chain.
       PlayingEffectList.Enqueue(go);

       return go;
   }

   //스킬 캐릭터 AI용.
   public static GameObject GenerateEffectByAnimation_AI( Shared.eAnimation animation , Vector3 position, Vector3 angle, MainChar_AI character = null, bool is_nice_shot = false)
   {
       // Falls back to the AI game manager's main character; the search below needs a non-null
       // character either way.
       if (character == null)
           character = GameManager_AI.mainChar;

		// GetComponentsInChildren includes the character's own transform and, by default, only
		// active children, so an inactive bone is not found.
		Transform[] AllChilds = character.gameObject.transform.GetComponentsInChildren<Transform>();
		
		// Stores the first transform with the putter bone name in the static club field, which
		// both ByAnimation methods share.
		for( int i = 0; i < AllChilds.Length; i++ )
		{
			if( AllChilds[i].name == "Bone_Putter_L" )
			{
				club = AllChilds[ i ].gameObject;
				
				break;
			}
		}
		
		// club is static and not reset before the search, so if this character has no such bone
		// the bone from an earlier call is used; null is returned only when none has ever been
		// found.
		if( club == null )  return null;

        // The character's own club trail is switched off before any skill effect is made; every
        // matched case returns, so it is switched back on only when the animation has no case.
        character.ActiveClubTrailEffect(false);
		
		switch( animation )
		{
			// Most skills spawn a trail under the club bone plus a main effect at the given world
			// pose and return the main effect; the trail's reference is discarded, but the trail
			// is still queued.
			case Shared.eAnimation.SKILL_WINDCONTROL       : GenerateTrailPrefab( eInGameEffect.WINDCONTROL_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.WINDCONTROL, position, angle );
			case Shared.eAnimation.SKILL_SAFETY            : GenerateTrailPrefab( eInGameEffect.SAFETY_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.SAFETY, position, angle );
			case Shared.eAnimation.SKILL_POWER             : GenerateTrailPrefab( eInGameEffect.POWER_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.POWER, position, angle );
			case Shared.eAnimation.SKILL_BACKSPIN          : GenerateTrailPrefab( eInGameEffect.BACKSPIN_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.BACKSPIN, position, angle );
			case Shared.eAnimation.SKILL_BOMB              : GenerateTrailPrefab( eInGameEffect.BOMB_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.BOMB, position, angle );
			case Shared.eAnimation.SKILL_RIGHT_CURVE       : GenerateTrailPrefab( eInGameEffect.RCURVE_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.RCURVE, position, angle );
			case Shared.eAnimation.SKILL_LEFT_CURVE        : GenerateTrailPrefab( eInGameEffect.LCURVE_TRAIL, Vector3.down, Vector3.zero, club );
															return GenerateEffectPrefab( eInGameEffect.LCURVE, position, angle );
			// Blackhole makes only the main effect and Digdug only the trail, which is what gets
			// returned.
			case Shared.eAnimation.SKILL_BLACKHOLE         : return GenerateEffectPrefab( eInGameEffect.BLACKHOLE, position, angle );
			case Shared.eAnimation.SKILL_DIGDUG            : return GenerateTrailPrefab( eInGameEffect.DIGDUG_TRAIL, Vector3.down, Vector3.zero, club );
        }
        character.ActiveClubTrailEffect(true);
        return null;
   }

    //스킬
    public static GameObject GenerateEffectByAnimation(int active_skill, Vector3 position, Vector3 angle, MainChar character = null, bool is_nice_shot = false)
    {
        // Same flow as the AI version, but the fallback is the player's main character and the
        // skill arrives as a number.
        if (character == null)
            character = GameManager.mainChar;

        Transform[] AllChilds = character.gameObject.transform.GetComponentsInChildren<Transform>();

        for (int i = 0; i < AllChilds.Length; i++)
        {
            if (AllChilds[i].name == "Bone_Putter_L")
            {
                club = AllChilds[i].gameObject;

                break;
            }
        }

        // As in the AI version, the static club from an earlier call may be used here.
        if (club == null) return null;

        character.ActiveClubTrailEffect(false);

        // The integer is cast to eActiveSkill; a number with no case turns the club trail off and
        // back on and returns null. Skill and effect names differ: SHOTZONEINC uses the backspin
        // effects, SLOWGAUGE the snail, GUIDEINC only the digdug trail and AREADEC the bomb.
        switch ((Shared.eActiveSkill)active_skill)
        {
            case Shared.eActiveSkill.SAFETY: GenerateTrailPrefab(eInGameEffect.SAFETY_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.SAFETY, position, angle);
            case Shared.eActiveSkill.WIND: GenerateTrailPrefab(eInGameEffect.WINDCONTROL_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.WINDCONTROL, position, angle);
            case Shared.eActiveSkill.RCURVE: GenerateTrailPrefab(eInGameEffect.RCURVE_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.RCURVE, position, angle);
            case Shared.eActiveSkill.LCURVE: GenerateTrailPrefab(eInGameEffect.LCURVE_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.LCURVE, position, angle);
            case Shared.eActiveSkill.POWER: GenerateTrailPrefab(eInGameEffect.POWER_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.POWER, position, angle);
            case Shared.eActiveSkill.SHOTZONEINC: GenerateTrailPrefab(eInGameEffect.BACKSPIN_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.BACKSPIN, position, angle);
            case Shared.eActiveSkill.SLOWGAUGE: GenerateTrailPrefab(eInGameEffect.SNAIL_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.SNAIL, position, angle);
            case Shared.eActiveSkill.GUIDEINC: return GenerateTrailPrefab(eInGameEffect.DIGDUG_TRAIL, Vector3.down, Vector3.zero, club);
            case Shared.eActiveSkill.AREADEC: GenerateTrailPrefab(eInGameEffect.BOMB_TRAIL, Vector3.down, Vector3.zero, club);
                return GenerateEffectPrefab(eInGameEffect.BOMB, position, angle);
        }
        character.ActiveClubTrailEffect(true);
        return null;
    }


    #region CLUB_EFFECT
    /// <summary>
    /// 클럽 타입별 특별 이펙트 표시.
    /// 마녀 빗자루, 돋보기 등.
    /// </summary>
    public static GameObject SetClubEffect(string club_name, Transform parent, Transform character)
    {
        // Picks the first club effect prefab whose name appears in club_name; clubEffect must be
        // assigned on the instance.
        GameObject club_effect_prefab = instance.clubEffect.GetEffectObject(club_name);
        
        // No matching prefab or no parent returns null without creating anything; character is
        // read only after this check.
        if (club_effect_prefab == null || parent == null)
        {
            return null;
        }

        // The character's local position and rotation are used as the world pose at creation, and
        // assigning parent afterwards keeps that world pose, so these local values end up treated
        // as world coordinates.
        GameObject go = Instantiate(club_effect_prefab, character.localPosition, character.localRotation) as GameObject;

        go.transform.parent = parent;
        // The name is the prefab name followed by _lv7_Eff; this object is not added to the effect
        // queue, so the DestroyAll methods leave it alone.
        go.name = string.Format("{0}_lv7_Eff", club_effect_prefab.name);

        return go;
    }

    public static GameObject SetClubTrailEffect(string club_name, Transform parent, out GameObject childObj)
    {
        // Trail prefabs are matched by name with their last six characters removed, as in
        // ClubEffectGenerator.
        GameObject trail_effect_prefab = instance.clubEffect.GetTrailEffectObject(club_name);

        if (trail_effect_prefab == null || parent == null)
        {
            // The out parameter must be set on every path, so it is nulled on the early return.
            childObj = null;
            return null;
        }

        // Created at the prefab's own pose, then parented keeping its world pose; not queued, so
        // the DestroyAll methods do not remove it.
        GameObject go = Instantiate(trail_effect_prefab) as GameObject;
        go.transform.parent = parent;
        // Returns the instance and, through childObj, its first child; a prefab with no children
        // makes GetChild throw.
        childObj = go.transform.GetChild(0).gameObject;
        return go;
    }
    #endregion //CLUB_EFFECT
}
