/*
 * Holds one prefab per course object kind and builds, tracks and removes a map's objects through
 * static calls on a single instance. Start must run first, because every static member reads
 * instance. CreateRemainingCoins walks the current map's object table, skips indices in the
 * obtained list, clones the matching prefab and keeps the clone in the created list. Eat looks a
 * clone up by idx, spawns its effect, destroys it after a delay and appends the idx to the eaten
 * list. Chained targets are shown one at a time from a queue, and coin totals are summed from
 * either list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Shared;



/// <summary>
/// 오브젝트 매니저 (싱글톤)
/// </summary>
public class Flying_ItemManager : MonoBehaviour 
{
	// singleton
	public static Flying_ItemManager instance = null;

	// Controller - Object
	public Flying_Object gold_coin;
	public Flying_Object silver_coin;
	public Flying_Object bronze_coin;
	public Flying_Object Skill_box;
	public Flying_Object Item_box;
	public Flying_Object Ball_Positive;
	public Flying_Object Ball_Negative;
	public Flying_Object Target_Horizon;
	public Flying_Object Target_Vertical;
	public Flying_Object Target_StopOn;
	public Flying_Object Check_Point;
	public Flying_Object Check_Point_Box_Horizon;
	public Flying_Object Check_Point_Box_Vertical;
	public Flying_Object Check_Point_Box_Vertical_90;
	public Flying_Object Mark_Question;
	public Flying_Object ballon;
	public Flying_Object gift_box;

	/// <summary>
	/// These references are typed to Pudding, WarpIn, WarpOut, PipeIn, PipeOut and Fan, yet they
	/// are cloned through the same Flying_Object path as the rest.
	/// </summary>
	public Pudding Pudding;
	public WarpIn Warpin_Object;
	public WarpIn Warpin_Stop_Object;
	public WarpOut WarpOut_Object;
	public WarpOut WarpOut_Half_Object;
	public PipeIn PipeIn_Object;
	public PipeOut PipeOut_Object;
	public Fan fan_Object;
	public Fan fan_Two_Object;
	public Fan fan_Two_Effect_Object;
	public Flying_Object robotHand_Object;
	public Flying_Object Sp30_Object;
	public Flying_Object Sp10_Object;
	public Flying_Object Sp3_Object;
	public GameObject sp_effect;

	// Controller - Effect
	public GameObject gold_effect;
	public GameObject silver_effect;
	public GameObject bronze_effect;
	public GameObject Skill_effect;
	public GameObject Item_effect;
	public GameObject Ball_Positive_effect;
	public GameObject Ball_Negative_effect;

	/// <summary>
	/// list
	/// - 남은 오브젝트 리스트
	/// - 이펙트 리스트
	/// - 먹은 코인 리스트  (플레이 기록에서 추가됨)
	/// - 먹은 오브젝트 리스트 (플레이 중 추가됨)
	/// - 범위 코인 리스트
	/// </summary>
	private List<GameObject> created_coin_obj_list	= new List<GameObject>();
	/// <summary>
	/// Spawned pickup effects; they are destroyed only by Clear or EffectClear.
	/// </summary>
	private List<GameObject> activating_effect_list	= new List<GameObject>();
	/// <summary>
	/// Object indices taken from a play record; CreateRemainingCoins leaves out every index listed
	/// here.
	/// </summary>
	private List<byte> obtained_coin_list			= new List<byte>();
	/// <summary>
	/// Indices eaten during play. Warp-ins are never removed, so eating one again adds its index
	/// again.
	/// </summary>
	private List<byte> eaten_list					= new List<byte>();
	/// <summary>
	/// Queue of chained targets; only the head is meant to be active.
	/// </summary>
	private List<GameObject> continue_target_obj_list = new List<GameObject>();

	/// <summary>
	/// 초기화
	/// - 싱글톤 초기화
	/// </summary>
	void Start () 
	{
		// Sets the singleton in Start, not Awake, so other scripts' Start calls that reach the
		// static members may run before it is set.
		instance = this;
	}

	/// <summary>
	/// 리소스 제거
	/// - 싱글톤 제거
	/// </summary>
	void OnDestroy()
	{		
		instance.created_coin_obj_list.Clear();
		instance.activating_effect_list.Clear();
		instance.continue_target_obj_list.Clear();
		instance = null;
	}

	/// <summary>
	/// 모든 오브젝트 리소스 제거
	/// </summary>
	public static void Clear()
	{
		// 오브젝트 리스트 리소스 제거
		for (int i=0; i<instance.created_coin_obj_list.Count; ++i)
		{
			// Entries can already be destroyed by Eat or elsewhere, so null slots are skipped.
			if (instance.created_coin_obj_list[i] == null)
				continue;

			Destroy(instance.created_coin_obj_list[i]);
		}

		instance.created_coin_obj_list.Clear();
		
		// 이펙트 리스트 리소스 제거 
		for (int i=0; i<instance.activating_effect_list.Count; ++i)
		{
			if (instance.activating_effect_list[i] == null)
				continue;

			Destroy(instance.activating_effect_list[i]);
		}
		
		instance.activating_effect_list.Clear();

		// 타깃 리스트 리소스 제거
		for (int i=0; i<instance.continue_target_obj_list.Count; ++i)
		{
			if(instance.continue_target_obj_list[i] == null)
				continue;

			Destroy(instance.continue_target_obj_list [i]);
		}

		instance.continue_target_obj_list.Clear ();

		// 코인 & 이펙트 리스트 데이터 초기화
		instance.obtained_coin_list.Clear();
		// Both index lists are emptied as well, so the next CreateRemainingCoins spawns the full
		// map unless SetObtainedCoinList is called again first.
		instance.eaten_list.Clear();
	}

	/// <summary>
	/// 먹은 오브젝트 리스트 초기화
	/// </summary>
	public static void ClearEatList()
	{
		// Resets only the eaten indices; spawned objects and effects are left alone.
		instance.eaten_list.Clear();
	}

	/// <summary>
	/// 이펙트 리소스 제거
	/// </summary>
	public static void EffectClear()
	{
		for (int i=0; i<instance.activating_effect_list.Count; ++i)
		{
			if (instance.activating_effect_list[i] == null)
				continue;
			
			Destroy(instance.activating_effect_list[i]);
		}
		
		instance.activating_effect_list.Clear();
	}
	
	/// <summary>
	/// 획득 코인 리스트에 추가
	/// </summary>
	/// <param name="obtained_list">Obtained_list.</param>
	public static void SetObtainedCoinList(byte[] obtained_list)
	{
		// Replaces rather than merges: a null array leaves the list empty.
		instance.obtained_coin_list.Clear();

		if (obtained_list == null)
			return;

		for (int i=0; i<obtained_list.Length; ++i)
		{
			instance.obtained_coin_list.Add(obtained_list[i]);
		}
	}

	/// <summary>
	/// 획득 오브젝트 리스트에 추가
	/// </summary>
	/// <param name="object_id">Object_id.</param>
	public static void SetObtainedObject(byte object_id)
	{
		if (object_id < 0)
			return;

		// Appends without a duplicate check.
		instance.obtained_coin_list.Add(object_id);
	}
	

	/// <summary>
	/// 획득 코인 계산
	/// - 각 코인별 점수에 따라 획득 코인 점수 계산
	/// </summary>
	/// <returns>The obtain coin.</returns>
	public static int CalcObtainCoin()
	{
		int nCoin = 0;
		
		for (int i=0; i<instance.obtained_coin_list.Count; ++i)
		{
			// The table is keyed by map, so the lookup uses the current map, as CreateRemainingCoins
			// does.
			Shared.FlyingObj fo = FlyingObjTable.GetFlyingObject(CommonDataCenter.Provider.CurrentMapID(), instance.obtained_coin_list[i]);
			
			if (fo != null && fo.object_type == eFlying_ObjectType.COIN_OBJECT)
			{
				// For example, gold, silver and bronze entries give 100 + 50 + 10 = 160. Sub types
				// outside these three add nothing.
				switch ((eFlyingObject_CoinType)fo.sub_type)
				{
				case eFlyingObject_CoinType.GOLD:
					nCoin += 100;
					break;
				case eFlyingObject_CoinType.SILVER:
					nCoin += 50;
					break;
				case eFlyingObject_CoinType.BRONZE:		
					nCoin += 10;
					break;
				}
			}
			
		}

		// Publishing the list is a side effect of this call.
		CommonDataCenter.m_obtained_object_list = instance.obtained_coin_list;

		return nCoin;
	}

	/// <summary>
	/// 남은 오브젝트 생성
	/// </summary>
	public static void CreateRemainingCoins()
	{
		// Every entry in the current map's table is a spawn candidate; its index is compared with
		// the obtained list.
		Dictionary<int, FlyingObj> dic_obj = FlyingObjTable.GetObjectDic(CommonDataCenter.Provider.CurrentMapID());
		
		foreach(KeyValuePair<int,FlyingObj> kvp in dic_obj)
		{
			bool except = false;
					
			// A linear scan per table entry; one match is enough to skip spawning.
			for (int i=0; i<instance.obtained_coin_list.Count; ++i)
			{
				if (instance.obtained_coin_list[i] == kvp.Value.index)
				{
					except = true;
					break;
				}
			}
			
			if (except == true)
				continue;

			Flying_Object obj = null;
			// Picks the prefab from the type and, for several types, the sub type. Any pair with
			// no case leaves obj null.
			switch (kvp.Value.object_type)
			{
			case eFlying_ObjectType.COIN_OBJECT:
			{
				switch ((eFlyingObject_CoinType)kvp.Value.sub_type)
				{
				case eFlyingObject_CoinType.GOLD:
					obj = instance.gold_coin;
					break;
				case eFlyingObject_CoinType.SILVER:		
					obj = instance.silver_coin;
					break;
				case eFlyingObject_CoinType.BRONZE:
					obj = instance.bronze_coin;
					break;
				}
			}
				break;
			case eFlying_ObjectType.SKILL_BOX:
			{
				obj = instance.Skill_box;
			}
				break;
			case eFlying_ObjectType.TRESURE_BOX:
			{
				obj = instance.Item_box;
			}
				break;
			case eFlying_ObjectType.BALL_OBJECT:
			{
				switch ((eFlyingObject_BallType)kvp.Value.sub_type)
				{
				case eFlyingObject_BallType.POSITIVE:
					obj = instance.Ball_Positive;
					break;
				case eFlyingObject_BallType.NEGATIVE:
					obj = instance.Ball_Negative;
					break;
				}
			}
				break;
			case eFlying_ObjectType.TARGET:
			{
				switch ((eFlyingObject_TargetType)kvp.Value.sub_type)
				{
				case eFlyingObject_TargetType.HORIZON:
					obj = instance.Target_Horizon;
					break;
				case eFlyingObject_TargetType.VERTICAL:
					obj = instance.Target_Vertical;
					break;
				case eFlyingObject_TargetType.STOPON:
					obj = instance.Target_StopOn;
					break;
				// Both chained target kinds reuse the horizontal target prefab; their behaviour
				// differs only in Eat and in the queue below.
				case eFlyingObject_TargetType.CONTINUE:
					obj = instance.Target_Horizon;
					break;
				case eFlyingObject_TargetType.CONTINUE_ENDHOLE:
					obj = instance.Target_Horizon;
					break;
				}
			}
				break;
			case eFlying_ObjectType.CHECK_POINT:
			{
				switch ((eFlyingObject_CheckPointType)kvp.Value.sub_type)
				{
				case eFlyingObject_CheckPointType.BALL:
					obj = instance.Check_Point;
					break;
				case eFlyingObject_CheckPointType.HORIZON:
					obj = instance.Check_Point_Box_Horizon;
					break;
				case eFlyingObject_CheckPointType.VERTICAL:
					obj = instance.Check_Point_Box_Vertical;
					break;
				case eFlyingObject_CheckPointType.VERTICAL_90:
					obj = instance.Check_Point_Box_Vertical_90;
					break;
				}
			}
				break;
			case eFlying_ObjectType.MARK:
			{
				obj = instance.Mark_Question;
			}
				break;
			case eFlying_ObjectType.OBSTRUCTION_BALLON:
			{
				obj = instance.ballon;
			}
				break;
			case eFlying_ObjectType.PUDDING:
			{
				obj = instance.Pudding;
			}
				break;
			case eFlying_ObjectType.WARP_IN:
			{
				obj = instance.Warpin_Object;
			}
				break;
			case eFlying_ObjectType.WARP_IN_STOP:
			{
				obj = instance.Warpin_Stop_Object;
			}
				break;
			case eFlying_ObjectType.WARP_OUT:
			{
				obj = instance.WarpOut_Object;
			}
				break;
			case eFlying_ObjectType.WARP_OUT_HALF:
			{
				obj = instance.WarpOut_Half_Object;
			}
				break;
			case eFlying_ObjectType.PIPE_IN:
			{
				obj = instance.PipeIn_Object;
			}
				break;
			case eFlying_ObjectType.PIPE_OUT:
			{
				obj = instance.PipeOut_Object;
			}
				break;
			case eFlying_ObjectType.FAN:
			{
				obj = instance.fan_Object;
			}
				break;
			case eFlying_ObjectType.FAN_TWO:
			{
				obj = instance.fan_Two_Object;
			}
				break;
			case eFlying_ObjectType.FAN_TWO_EFFECT:
			{
				obj = instance.fan_Two_Effect_Object;
			}
				break;
			case eFlying_ObjectType.ROBOT_HAND:
			{
				obj = instance.robotHand_Object;
			}
				break;
			case eFlying_ObjectType.SETTI_SKILL_BOX:
			{				
				obj = instance.gift_box;
			}
				break;
			}

			// Unmapped types, unmatched sub types and unassigned prefab fields spawn nothing.
			if (obj == null)
				continue;

			GameObject new_obj = Instantiate(obj.gameObject) as GameObject;

			// Clones are parented to this manager, so table coordinates set by set_info are local
			// to it.
			new_obj.transform.parent = instance.gameObject.transform;
			// set_info runs after parenting, so position, rotation and scale are applied in the
			// manager's local space.
			new_obj.GetComponent<Flying_Object>().set_info(kvp.Value);
			new_obj.SetActive(true);
			
			instance.created_coin_obj_list.Add(new_obj);


			// Target 오브젝트는 필요할 때 Active 하도록 설정
			if(new_obj.GetComponent<Flying_Object>().object_type == eFlying_ObjectType.TARGET)
			{
				// Numeric sub types 4 and 5 join the chain in table order.
				if(new_obj.GetComponent<Flying_Object>().sub_type == 4 || new_obj.GetComponent<Flying_Object>().sub_type == 5)
				{
					instance.continue_target_obj_list.Add(new_obj);
					
					// Only the first chained target stays visible; the rest wait hidden for
					// Active_NextTarget.
					if(instance.continue_target_obj_list.Count > 1)
					{
						new_obj.SetActive(false);
					}
				}
			}

		}
	}

	/// <summary>
	/// 오브젝트 삭제
	/// - 정해진 idx 에 맞춰 오브젝트 삭제
	/// </summary>
	/// <param name="destroyDelay">Destroy delay.</param>
	public static void Eat(byte idx, float destroyDelay = 0.0f)
	{
		Flying_Object delete_obj = null;
		NSUtils.LOOOG("Eat Coin Index : " + idx);
		
		// The first clone whose idx matches is the one eaten.
		for (int i=0; i<instance.created_coin_obj_list.Count; ++i)
		{
			if (instance.created_coin_obj_list[i] == null)
				continue;

			if (instance.created_coin_obj_list[i].GetComponent<Flying_Object>().idx == idx)
			{
				delete_obj = instance.created_coin_obj_list[i].GetComponent<Flying_Object>();
				break;
			}
		}

		// An unknown or already removed idx does nothing and is not recorded in the eaten list.
		if (delete_obj == null)
			return;
		
		GameObject delete_effect = null;
		switch (delete_obj.object_type)
		{
		case eFlying_ObjectType.COIN_OBJECT:
		{
			switch ((eFlyingObject_CoinType)delete_obj.sub_type)
			{
			case eFlyingObject_CoinType.GOLD:
				delete_effect = instance.gold_effect;
				break;
			case eFlyingObject_CoinType.SILVER:		
				delete_effect = instance.silver_effect;
				break;
			case eFlyingObject_CoinType.BRONZE:
				delete_effect = instance.bronze_effect;
				break;
			}
		}
			break;
		case eFlying_ObjectType.SKILL_BOX:
		{
			delete_effect = instance.Skill_effect;
		}
			break;
		case eFlying_ObjectType.TRESURE_BOX:
		{
			delete_effect = instance.Item_effect;
		}
			break;
		case eFlying_ObjectType.BALL_OBJECT:
		{
			switch ((eFlyingObject_BallType)delete_obj.sub_type)
			{
			case eFlyingObject_BallType.POSITIVE:
				delete_effect = instance.Ball_Positive_effect;
				break;
			case eFlyingObject_BallType.NEGATIVE:
				delete_effect = instance.Ball_Negative_effect;
				break;
			}
		}
			break;
		case eFlying_ObjectType.TARGET:
		{
			// Every target pops with the gold coin effect.
			delete_effect = instance.gold_effect;
			
			switch ((eFlyingObject_TargetType)delete_obj.sub_type)
			{
			case eFlyingObject_TargetType.CONTINUE:
			{
				// The eaten target is removed before activating, so the new head of the queue, the
				// next target, is the one shown.
				instance.continue_target_obj_list.Remove(delete_obj.gameObject);
				Active_NextTarget();		
			}
				break;
			case eFlyingObject_TargetType.CONTINUE_ENDHOLE:
				{
				// An end-of-chain target leaves the queue without showing another.
				instance.continue_target_obj_list.Remove(delete_obj.gameObject);
				}
				break;
			}
		}
			break;
		}
		
		if (delete_obj.object_type != eFlying_ObjectType.CHECK_POINT)
		{
			if (delete_effect != null)
			{
				GameObject create_eff = Instantiate(delete_effect) as GameObject;
				
				create_eff.transform.parent = instance.gameObject.transform;
				// The effect shares the manager as parent, so copying the local position places it
				// exactly where the object was.
				create_eff.transform.localPosition = delete_obj.transform.localPosition;
				
				instance.activating_effect_list.Add(create_eff);
			}
		}
		
		// Warp-ins are neither destroyed nor dropped from the created list, so they keep working
		// after being eaten.
		if (delete_obj.object_type != eFlying_ObjectType.WARP_IN &&
		    delete_obj.object_type != eFlying_ObjectType.WARP_IN_STOP)
		{
			instance.created_coin_obj_list.Remove(delete_obj.gameObject);
			
			Destroy(delete_obj.gameObject, destroyDelay);
		}

		// The idx is recorded for every object found, including warp-ins and checkpoints.
		instance.eaten_list.Add(idx);
	}

	/// <summary>
	/// Continue 타입 타겟 오브젝트 제어
	/// - 연결된 타겟 오브젝트 순차적으로 Active 활성화
	/// </summary>
	public static void Active_NextTarget()
	{
		if (instance.continue_target_obj_list.Count > 0)
		{
			// Shows the current head; calling it again with the same head has no further effect.
			instance.continue_target_obj_list[0].SetActive(true);
		}
	}

	/// <summary>
	/// 획득 한 체크 포인트 결정 
	/// </summary>
	public static void CheckTargetPoint_All()
	{
		for (int i=0; i<instance.created_coin_obj_list.Count; ++i)
		{
			// Only objects carrying a Target_Object component are asked to check their checkpoint.
			Target_Object t_obj = instance.created_coin_obj_list[i].GetComponent<Target_Object>();
			if (t_obj != null)
			{
				t_obj.CheckPoint();
			}
		}
	}

	/// <summary>
	/// 먹은 오브젝트 리스트 반환
	/// </summary>
	/// <returns>The eat list.</returns>
	public static List<byte> GetEatList()
	{
		// Returns the live list, so callers see later additions and any changes they make affect
		// the manager.
		return instance.eaten_list;
	}

	/// <summary>
	/// 획득 코인 계산 
	/// - 플레이 중 먹은 오브젝트 기준
	/// </summary>
	/// <returns>The eat coin.</returns>
	public static int CalcEatCoin()
	{
		int nCoin = 0;
		
		for (int i=0; i<instance.eaten_list.Count; ++i)
		{
			Shared.FlyingObj fo = FlyingObjTable.GetFlyingObject(CommonDataCenter.Provider.CurrentMapID(), instance.eaten_list[i]);
			
			if (fo != null && fo.object_type == eFlying_ObjectType.COIN_OBJECT)
			{
				// Bronze here is worth 10, as in CalcObtainCoin; for example 1 gold
				// and 1 bronze give 110.
				switch ((eFlyingObject_CoinType)fo.sub_type)
				{
				case eFlyingObject_CoinType.GOLD:
					nCoin = nCoin + 100;
					break;
				case eFlyingObject_CoinType.SILVER:
					nCoin = nCoin + 50;
					break;						
				case eFlyingObject_CoinType.BRONZE:		
					nCoin = nCoin + 10;
					break;
				}
			}
			
		}
		
		return nCoin;
	}

	/// <summary>
	/// 오브젝트 Active 활성화 여부 체크
	/// </summary>
	/// <returns><c>true</c>, if active was ised, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public static bool isActive(int index)
	{
		// Returns false when no clone has this index.
		for(int i = 0; i < instance.created_coin_obj_list.Count; i++)
		{
			Flying_Object element = instance.created_coin_obj_list[i].GetComponent<Flying_Object>();

			if(element.idx == index)
			{
				return element.gameObject.activeSelf;
			}
		}
			
		return false;
	}

	/// <summary>
	/// 코인 투명처리
	/// - 코인 확인용
	/// </summary>
	/// <param name="isTransparent">If set to <c>true</c> is transparent.</param>
	public static void SetTransparentAllCoin(bool isTransparent)
	{
		float alpha = 0;

		if(isTransparent)
		{
			// 0.2 makes coins faint; 1.0 restores full opacity.
			alpha = 0.2f;
		}
		else
		{
			alpha = 1.0f;
		}
		
		for (int i=0; i<instance.created_coin_obj_list.Count; ++i)
		{
			GameObject obj = instance.created_coin_obj_list[i];
			
			if (obj != null)
			{
				Flying_Object f_object = obj.GetComponent<Flying_Object>();
				
				if ( f_object != null && f_object.object_type == Shared.eFlying_ObjectType.COIN_OBJECT)
				{
					// Keeps each coin's RGB and replaces only alpha, on the renderer's own
					// material.
					obj.renderer.material.SetColor ("_Color", new Color(obj.renderer.material.color.r, obj.renderer.material.color.g, obj.renderer.material.color.b, alpha));
				}
			}
		}
	}

	/// <summary>
	/// 오브젝트 리스트 반환
	/// </summary>
	/// <returns>The object list.</returns>
	public static List<GameObject> GetObjectList()
	{
		return instance.created_coin_obj_list;
	}

	/// <summary>
	/// 오브젝트 타입 카운팅
	/// </summary>
	/// <returns>The type count.</returns>
	/// <param name="type">Type.</param>
	public static int GetTypeCount(eFlying_ObjectType type)
	{
		int res = 0;

		// Guards against calls before Start or after OnDestroy, returning 0 instead.
		if (instance == null)
			return 0;

		for (int i=0; i<instance.created_coin_obj_list.Count; ++i)
		{
			Flying_Object fObj = instance.created_coin_obj_list[i].GetComponent<Flying_Object>();

			if (fObj.object_type == type)
				++res;
		}

		return res;
	}

	/// <summary>
	/// 오브젝트 활성화 
	/// </summary>
	/// <param name="idx">Index.</param>
	public void Obj_SetActive(byte idx) 
	{
		// Instance method; it shows the first clone with this idx, for example a hidden chained
		// target.
		for (int i = 0; i < created_coin_obj_list.Count; ++i) {
			if(created_coin_obj_list[i].GetComponent<Flying_Object>().idx == idx) 
			{
				created_coin_obj_list[i].gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// 코스 내 기프트박스 획득 여부 반환 (세티 스페셜)
	/// </summary>
	/// <returns><c>true</c>, if get gift box was ised, <c>false</c> otherwise.</returns>
	public bool isGetGiftBox()
	{
		// Outside stage mode the gift box never counts.
		if(CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.STAGE)
			return false;

		// Like the coin counts, this lookup uses the current map's index.
		int course_idx = CommonDataCenter.Provider.CurrentMapInfo().index;

		// True as soon as any obtained index maps to a SETTI_SKILL_BOX entry for the current
		// course.
		for (int i = 0; i < obtained_coin_list.Count; ++i)
		{
			FlyingObj fg_obj = FlyingObjTable.GetFlyingObject(course_idx, instance.obtained_coin_list[i]);

			if(fg_obj != null && fg_obj.object_type == eFlying_ObjectType.SETTI_SKILL_BOX)
			{
				return true;
			}
		}

		return false;
	}
}
