/*
 * Applies customized bone scales to a rigged character and picks which club or putter model it
 * holds. When a Character component is present, Awake calls SetCustomizing, which maps named bones
 * into characterTrans and records their starting scales. SetScaleVector changes the stored target
 * scales, and LateUpdate writes them back to the bones after animation each frame. Update watches
 * GameManager.selected_club and calls ActiveTool when its index changes. ActiveTool shows one
 * entry of Dict_Tools, hooks the trail effect to it and ends with RepositionClub, which restores
 * the transform Awake recorded for the putter bone.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;
using System.Linq;
using System;


public class MainChar : MonoBehaviour
 {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it holds whichever instance ran Awake last.
	/// </summary>
	private static MainChar instance = null;

	public int clubLevel;
	/// <summary>
	/// Becomes true only once SetCustomizing has run with a non-null Character; until then
	/// LateUpdate and SetOffsetPosition do nothing.
	/// </summary>
	bool customizingSetting = false;
	GameObject clubEffectObject;
	GameObject clubTrailObject;
	GameObject clubTrailObject_Lv7;
	/// <summary>
	/// ActiveClubEffect and SetClubTrailEffect use the first key the dictionary enumerates, and
	/// ActiveTool() without a selected club falls back to the last one.
	/// </summary>
	public Dictionary<eClubDetailType, GameObject> Dict_Tools = new Dictionary<eClubDetailType, GameObject>(); // 클럽,퍼터
	public GameObject selected_tool_obj; // 선택된 클럽 [ 클럽 or 퍼터 ]
	public int body_index = 0; // 현재 캐릭터 idx

	/// <summary>
	/// Starts at -1 so that the first selected club whose index is not -1 triggers ActiveTool.
	/// </summary>
	private int last_selected = -1;
	/// <summary>
	/// Filled by SetCustomizing with the first bone seen under each name; AttachObject looks up
	/// bones here.
	/// </summary>
	Dictionary<string, Transform> characterBones = new Dictionary<string, Transform>();
	/// <summary>
	/// One instance per attach index: AttachObject creates it the first time and only reparents it
	/// after that.
	/// </summary>
	Dictionary<int, GameObject> attachObjects = new Dictionary<int, GameObject>();
	/// <summary>
	/// Slot 11 holds "Bip001 Spine2", the shoulder bone. Pairs are L in the lower slot and R in the
	/// next one, and slot 0 is this object's own transform.
	/// </summary>
	Transform[] characterTrans = new Transform[12];//{ bip, pelvis, head, breasl_L, Breast_R, Arm_L, Arm_R, Thigh_L, Thigh_R, Hand_L, Hand_R,,, };
	/// <summary>
	/// Target scales, one per region, with each left/right pair sharing one vector. SetCustomizing
	/// overwrites all but bipVector with the bone's current scale, taking the left bone for pairs;
	/// bipVector stays at one until SetScaleVector sets Root.
	/// </summary>
	Vector3 bipVector = Vector3.one;
	Vector3 pelvisVector = Vector3.one;
	Vector3 headVector = Vector3.one;
	Vector3 brestVector = Vector3.one;
	Vector3 shoulderVector = Vector3.one;
	Vector3 armVector = Vector3.one;
	Vector3 thighVector = Vector3.one;
	Vector3 handVector = Vector3.one;

	[ExecuteInEditMode]
	public Transform putter_bone;
	public Vector3 bone_putter_position = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 bone_putter_eulerAngle = new Vector3(0.0f, 0.0f, 0.0f);
	public Vector3 bone_putter_scale = new Vector3(0.0f, 0.0f, 0.0f);

	/// <summary>
	/// 1 by default and set to 2 once a breast bone is found; LateUpdate and SetScaleVector use it
	/// to choose between shoulder scaling (1) and breast scaling (2).
	/// </summary>
	int sex = 1;

	void Awake()
	{
		instance = this;

		Character customizing = gameObject.GetComponent<Character>();
		if(customizing != null)
		{
			// Runs before the putter-bone search, so the bone map and scale targets exist before
			// anything else uses them.
			SetCustomizing(customizing);
			Transform[] trans = GetComponentsInChildren<Transform>();
			for(int i = 0; i < trans.Length; i++)
			{
				if(trans[i].name == "Bone_Putter_L")
				{
					putter_bone = trans[i];
					bone_putter_position = trans[i].localPosition;
					bone_putter_eulerAngle = trans[i].localEulerAngles;
					bone_putter_scale = trans[i].localScale;
				}
			}
		}

		InitAttachObject();
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Update()
	{
		// Club tracking only runs in the in-game scene and only for the character GameManager
		// treats as the main one.
		if (Application.loadedLevelName == "Scene_InGameGlobal")
		{
			if (GameManager.mainChar != this)
				return;

			if (GameManager.selected_club != null)
			{
				// Comparing the index makes ActiveTool run once per change, not every frame; for
				// example, selecting index 3 runs it once, and later frames skip until the index
				// differs.
				if (last_selected != GameManager.selected_club.index)
				{
					last_selected = GameManager.selected_club.index;
					ActiveTool();
				}
			}
		}
	}


	/// <summary>
	/// Runs after animation has been applied, so the stored scales override any scale the animation
	/// set. Each write is skipped when the bone already has the target value.
	/// </summary>
	void LateUpdate()
	{
		if(customizingSetting == false)
			return;

		// Only the pelvis slot is checked; the other slots used below are expected to have been
		// filled by SetCustomizing.
		if (characterTrans[1] != null)
		{
			if (characterTrans[0].localScale != bipVector)
				characterTrans[0].localScale = bipVector;

			if (characterTrans[1].localScale != pelvisVector)
				characterTrans[1].localScale = pelvisVector;

			if (characterTrans[2].localScale != headVector)
				characterTrans[2].localScale = headVector;

			if (sex == 1) // man
			{
				if (shoulderVector != characterTrans[11].localScale)
					characterTrans[11].localScale = shoulderVector;
			}
			else if (sex == 2) // woman
			{
				if (characterTrans[3] != null)
				{
					if (characterTrans[3].localScale != brestVector)
					{
						characterTrans[3].localScale = brestVector;
						characterTrans[4].localScale = brestVector;
					}
				}
			}

			// For arms and thighs only the left bone is compared, and the right one is written
			// with it; hands compare both sides.
			if (characterTrans[5].localScale != armVector)
			{
				characterTrans[5].localScale = armVector;
				characterTrans[6].localScale = armVector;
			}

			if (characterTrans[7].localScale != thighVector)
			{
				characterTrans[7].localScale = thighVector;
				characterTrans[8].localScale = thighVector;
			}

			if (handVector != characterTrans[9].localScale || handVector != characterTrans[10].localScale)
			{
				characterTrans[9].localScale = handVector;
				characterTrans[10].localScale = handVector;
			}
		}
	}

	public void SetCustomizing(Character character)
	{
		if (character == null)
			return;

		// Slot 0 is this transform itself, so Root scaling and SetOffsetPosition act on the whole
		// character.
		characterTrans[0] = transform;
		Transform [] trans = character.GetBones();
		foreach(Transform bone in trans)
		{

            if(!characterBones.ContainsKey(bone.name))
                characterBones.Add(bone.name, bone);

			// Names must match exactly; for a pair, only the left bone's scale is kept as the
			// shared target.
			if(bone.name.CompareTo("Bip001 Pelvis")==0)
			{
				pelvisVector = bone.localScale;
				characterTrans[1] = bone;
			}
			else if(bone.name.CompareTo("Bip001 Head") == 0)
			{
				headVector = bone.localScale;
				characterTrans[2] = bone;
			}
			else if(bone.name.CompareTo("Bone_Breast_L") == 0)
			{
				sex = 2;
				brestVector = bone.localScale;
				characterTrans[3] = bone;
			}
			else if(bone.name.CompareTo("Bone_Breast_R") == 0)
			{
				sex = 2;
				characterTrans[4] = bone;
			}
			else if(bone.name.CompareTo("Bip001 L UpperArm") == 0)
			{
				armVector = bone.localScale;
				characterTrans[5] = bone;
			}
			else if(bone.name.CompareTo("Bip001 R UpperArm") == 0)
			{
				characterTrans[6] = bone;
			}
			else if(bone.name.CompareTo("Bip001 L Thigh") == 0)
			{
				thighVector = bone.localScale;
				characterTrans[7] = bone;
			}
			else if(bone.name.CompareTo("Bip001 R Thigh") == 0)
			{
				characterTrans[8] = bone;
			}
			else if(bone.name.CompareTo("Bip001 L Hand") == 0)
			{
				handVector = bone.localScale;
				characterTrans[9] = bone;
			}
			else if(bone.name.CompareTo("Bip001 R Hand") == 0)
			{
				characterTrans[10] = bone;
			}
			else if(bone.name.CompareTo("Bip001 Spine2") == 0)
			{
				shoulderVector = bone.localScale;
				characterTrans[11] = bone;
			}
		}
		// This flag enables LateUpdate. SetGraphicQuality must run after the loop because it reads
		// the pelvis slot's parent.
		customizingSetting = true;

		//캐릭터에서 설정한 Offset설정
		SetOffsetPosition(transform.localPosition);
		SetGraphicQuality(CommonDataCenter.graphicQualityLevel);
	}

	/// <summary>
	/// Only stores the target; the bone changes on the next LateUpdate. Either side of a pair sets
	/// the shared vector, breast is ignored unless sex is 2, and shoulder is ignored unless sex is
	/// 1.
	/// </summary>
	public void SetScaleVector(CustomizingState region, Vector3 scale)
	{
		switch(region)
		{
		case CustomizingState.Root:
			bipVector = scale;
			break;
		case CustomizingState.Pelvis:
			pelvisVector = scale;
			break;
		case CustomizingState.Head:
			headVector = scale;
			break;
		
		case CustomizingState.Breast_L:
		case CustomizingState.Breast_R:
			if(sex == 2)
			{
                brestVector = scale;
            }
			break;

		case CustomizingState.Arm_L:
		case CustomizingState.Arm_R:
			armVector = scale;
			break;
		
		case CustomizingState.Leg_L:
		case CustomizingState.Leg_R:
			thighVector = scale;
			break;
		
		case CustomizingState.Hand_L:
		case CustomizingState.Hand_R:
			handVector = scale;
			break;

		case CustomizingState.Shoulder:
			if (sex == 1)
			{
                shoulderVector = scale;
            }
			break;
		}
	}

	/// <summary>
	/// Maps regions to target vectors the same way SetScaleVector does.
	/// </summary>
	public void SetScaleVector_EX(CustomizingState region, Vector3 scale)
	{
		switch (region)
		{
			case CustomizingState.Root:
				bipVector = scale;
				break;
			case CustomizingState.Pelvis:
				pelvisVector = scale;
				break;
			case CustomizingState.Head:
				headVector = scale;
				break;

			case CustomizingState.Breast_L:
			case CustomizingState.Breast_R:
				if (sex == 2)
				{
					brestVector = scale;
				}
				break;

			case CustomizingState.Arm_L:
			case CustomizingState.Arm_R:
				armVector = scale;
				break;

			case CustomizingState.Leg_L:
			case CustomizingState.Leg_R:
				thighVector = scale;
				break;

			case CustomizingState.Hand_L:
			case CustomizingState.Hand_R:
				handVector = scale;
				break;

			case CustomizingState.Shoulder:
				if (sex == 1)
				{
					shoulderVector = scale;
				}
				break;
		}
	}
	#region MODE_SELECT

	public void ActiveClubEffect(bool check)
	{
		// Throws if Dict_Tools is empty, because keys are indexed at 0.
		eClubDetailType first_detail_type = Dict_Tools.Keys.ToList()[0];
		if (Dict_Tools[first_detail_type] == null)
			return;

		// Quality levels above 2 get no club effects at all.
		if (CommonDataCenter.graphicQualityLevel > 2)
			return;

        // Only a level 7 club has this effect. It is created on the first call and only toggled on
        // later calls.
        if (clubLevel == 7)
		{
			if(clubEffectObject == null)
			{
				clubEffectObject = EffectGenerator.SetClubEffect(Dict_Tools[first_detail_type].name, characterTrans[0], transform);
				if(clubEffectObject != null)
					clubEffectObject.SetActive(check);
			}	
			else
			{
				clubEffectObject.SetActive(check);
			}
		}
	}

	public void SetClubTrailEffect(Transform parent)
	{
		if (CommonDataCenter.graphicQualityLevel > 2)
			return;

		// Trails start at club level 4. The first call creates the trail under parent; later calls
		// move the same trail to the new parent, such as another tool's "dummy" child.
		if (clubLevel >= 4)
		{
			if(clubTrailObject == null)
			{
				eClubDetailType first_detail_type = Dict_Tools.Keys.ToList()[0];
				GameObject trail7;
				clubTrailObject = EffectGenerator.SetClubTrailEffect(Dict_Tools[first_detail_type].name, parent, out trail7);
				if(clubTrailObject != null)
				{
					clubTrailObject.transform.localPosition = Vector3.zero;
					clubTrailObject.transform.localRotation = Quaternion.identity;
					// The trail starts hidden and ActiveClubTrailEffect turns it on; the extra
					// level 7 trail is kept only when clubLevel is exactly 7.
					clubTrailObject.SetActive(false);
					if (trail7 != null)
						trail7.SetActive(false);

					if (clubLevel == 7)
						clubTrailObject_Lv7 = trail7;
				}
			}
			else
			{
				clubTrailObject.transform.parent = parent;
				clubTrailObject.transform.localPosition = Vector3.zero;
				clubTrailObject.transform.localRotation = Quaternion.identity;
				clubTrailObject.SetActive(false);
			}
		}
	}

	public void ActiveClubTrailEffect(bool check)
	{
		if (CommonDataCenter.graphicQualityLevel > 2)
			return;

		if(clubTrailObject != null)
		{
			clubTrailObject.SetActive(check);

			if(clubTrailObject_Lv7 != null)
				clubTrailObject_Lv7.SetActive(check);
		}
	}
	#endregion

	/// <summary>
	/// arg has the form "attachIndex,boneName,activeFlag"; for example "2,Bip001 Head,1" puts a
	/// copy of ResourceManager.attach_objects[2] on the head bone and shows it. A string without
	/// exactly three parts is ignored, a non-numeric index throws from int.Parse, and an unknown
	/// bone name does nothing.
	/// </summary>
	void AttachObject(string arg)
	{
		string[] split = arg.Split(',');

		if(split.Length != 3)
			return;

		int attachIndex = int.Parse(split[0]);
		string attachBoneName = split[1];
		int activeIndex = int.Parse(split[2]);

		if(characterBones.ContainsKey(attachBoneName) == true)
		{
			if(attachObjects.ContainsKey(attachIndex) == false)
			{
				if (ResourceManager.attach_objects.Length > attachIndex)
				{
					if (ResourceManager.attach_objects[attachIndex] != null)
					{
						GameObject go = Instantiate(ResourceManager.attach_objects[attachIndex], Vector3.zero, Quaternion.identity) as GameObject;
						attachObjects.Add(attachIndex, go);
						attachObjects[attachIndex].transform.parent = characterBones[attachBoneName];
						attachObjects[attachIndex].transform.localPosition = Vector3.zero;
						attachObjects[attachIndex].transform.localRotation = Quaternion.identity;
						// Only an activeFlag of 1 shows the object; any other number hides it.
						attachObjects[attachIndex].SetActive((activeIndex == 1) ? true : false);
					}
				}
			}
			else
			{
				attachObjects[attachIndex].transform.parent = characterBones[attachBoneName];
				attachObjects[attachIndex].transform.localPosition = Vector3.zero;
				attachObjects[attachIndex].transform.localRotation = Quaternion.identity;
				attachObjects[attachIndex].SetActive((activeIndex == 1) ? true : false);
			}
		}
	}

	public void SetGraphicQuality(int quality)
	{
		// Quality 1 enables the DynamicBone components and the pelvis parent's shadow; any other
		// value disables both.
		DynamicBone[] dbs = transform.GetComponents<DynamicBone>();
		if(dbs != null)
		{
			for(int i = 0; i < dbs.Length; i++)
			{
				if(quality == 1)
				{
					dbs[i].enabled = true;
				}
				else
				{
					dbs[i].enabled = false;
				}
			}
		}

		// Needs characterTrans[1], so this only works after SetCustomizing has found the pelvis.
		FS_ShadowSimple fss = characterTrans[1].parent.GetComponent<FS_ShadowSimple>();
		if(fss != null)
		{
			if(quality == 1)
			{
				fss.enabled = true;
			}
			else
			{
				fss.enabled = false;
			}
		}
	}

	public void InitAttachObject()
	{
		// Hides every attached object but keeps it in the dictionary, so a later AttachObject
		// reuses it.
		attachObjects.Values.ToList().ForEach(go =>
		{
			if (go != null)
				go.gameObject.SetActive(false);
		});
	}
	/// <summary>
	/// Turns the selected club's short name into a detail type. With no club selected, it uses the
	/// last key of Dict_Tools and does nothing if the dictionary is empty.
	/// </summary>
	public void ActiveTool(bool isIntro = false)
	{
		Club club = GameManager.selected_club;
		if (club != null)
			ActiveTool(NSUtils.GetClubDetailTypeByShortName(club.short_name), isIntro);
		else
		{
			if(Dict_Tools.Count > 0)
			{
				var keys = Dict_Tools.Keys.ToList();
				ActiveTool(keys[Dict_Tools.Count - 1], isIntro);
			}
		}
	}

    public void ActiveTool(eClubDetailType detailType, bool isIntro = false) // 연출 or 선택된 클럽 타입 활성화
    {
		selected_tool_obj = null;

		var ie = Dict_Tools.GetEnumerator();

        // 인트로 연출 > 스틸 (퍼팅은 불필요한 연출이여서 배제)
		if (isIntro == true && Tutorial_Manager.Instance.is_tutorial == false)
		{
			while(ie.MoveNext())
			{
				eClubDetailType cdt = ie.Current.Key;
				if (cdt <= eClubDetailType.IRON_7)
				{
					selected_tool_obj = Dict_Tools[cdt];
					break;
				}
			}
		}
        else // 선택된 클럽 활성화
        {
            DeactiveTool();

			while(ie.MoveNext())
			{
				eClubDetailType cdt = ie.Current.Key;
				if(cdt == detailType)
				{
					selected_tool_obj = Dict_Tools[cdt];
					break;
				}
			}

			// When no tool has the exact type, it falls back to the first tool of the same model
			// type, such as another iron.
			if(selected_tool_obj == null)
			{
				ie = Dict_Tools.GetEnumerator();
				while(ie.MoveNext())
				{
					eClubDetailType cdt = ie.Current.Key;
					if(NSUtils.GetClubModelTypeByDetailType(cdt) == NSUtils.GetClubModelTypeByDetailType(detailType))
					{
						selected_tool_obj = Dict_Tools[cdt];
						break;
					}
				}
			}
        }

        if(selected_tool_obj != null)
        {
			eClubModelType modelType = NSUtils.GetClubModelTypeByDetailType(detailType);
			Vector3 scaleOffset = GetPutterBoneScaleOffset(modelType);
            selected_tool_obj.transform.localScale = scaleOffset;
			selected_tool_obj.SetActive(true);

			// 트레일 Effect RootBone에 연결
			Transform parent = selected_tool_obj.transform.FindChild("dummy");
			if(parent != null)
			{
				SetClubTrailEffect(parent);
			}

			Vector3 fixCorrectionValue = new Vector3(1, 1, 1);

			// Substrings are tested in the order wd_, we_, i_, p_ and the first match wins, so a
			// name containing both "wd_" and "i_" takes the WD value. With no match, y stays 1.
			// body_index must be a key of CorrectionValueDict.
			if (selected_tool_obj.name.Contains("wd_"))
				fixCorrectionValue.y = GameManager.CorrectionValueDict[body_index].fClubScale_WD;

			else if (selected_tool_obj.name.Contains("we_"))
				fixCorrectionValue.y = GameManager.CorrectionValueDict[body_index].fClubScale_WE;

			else if (selected_tool_obj.name.Contains("i_"))
				fixCorrectionValue.y = GameManager.CorrectionValueDict[body_index].fClubScale_I;
			
			else if (selected_tool_obj.name.Contains("p_"))
                fixCorrectionValue.y = GameManager.CorrectionValueDict[body_index].fClubScale_P;

			selected_tool_obj.transform.localScale = fixCorrectionValue;

			// Restores the putter bone to the transform recorded in Awake after the model swap.
			RepositionClub();
        }
    }
	/// <summary>
	/// Hides every tool, including the one that will be shown next, so only one stays visible
	/// afterwards.
	/// </summary>
	public void DeactiveTool()
    {
		var ie = Dict_Tools.GetEnumerator();
		while(ie.MoveNext())
        {
			ie.Current.Value.SetActive(false);
		}
    }
	#region Setter/Getter

	public Vector3 GetCurrentCharacterPos()
	{
		return transform.position;
	}

	public Vector3 GetCurrentCharacterRotation()
	{
		return transform.eulerAngles;
	}

	public void SetOffsetPosition(Vector3 v)
	{
		if(customizingSetting == false)
			return;

		if(characterTrans == null || characterTrans[0] == null)
			return;

		characterTrans[0].localPosition = v;
	}
	#endregion

	/// <summary>
	/// y = 1 + ((1 - arm.y) + (1 - pelvis.y)) / 2 + offsetY. For example, arm 0.8, pelvis 0.9 and
	/// WEDGE give 1 + 0.15 + 0.05 = 1.2, while arm 0.9, pelvis 1.1 and WOOD give 1 + 0 - 0.1 = 0.9.
	/// </summary>
	public Vector3 GetPutterBoneScaleOffset(eClubModelType type)
	{
		float pelvis_scale_offset = 0;
		pelvis_scale_offset = 1 - pelvisVector.y;

		float arm_scale_offset = 0;
		arm_scale_offset = 1 - armVector.y;
        
		float offsetY = 0f; //일련번호에 따른 offset 차이를 보정
		switch ( type )
		{
			case eClubModelType.WOOD:
				offsetY = -0.1f;
			break;

			case eClubModelType.IRON:
				offsetY = 0.0f;
			break;
            
			case eClubModelType.WEDGE:
				offsetY = 0.05f;
			break;
            
			case eClubModelType.PUTTER:
				offsetY = 0.0f;
			break;
                
			default:
			break;
		}
            
		return new Vector3(1, 1 + (arm_scale_offset + pelvis_scale_offset) / 2 + offsetY, 1);
	}

	public void RepositionClub()
	{
		if(putter_bone != null)
		{
			putter_bone.localPosition = bone_putter_position;
			putter_bone.localEulerAngles = bone_putter_eulerAngle;
			putter_bone.localScale = bone_putter_scale;
		}
		else
		{
			// Without a cached bone, it restores the first child named "Bone_Putter_L".
			Transform [] trans = GetComponentsInChildren<Transform>();
			for(int i = 0; i < trans.Length; i++)
			{
				if(trans[i].name == "Bone_Putter_L")
				{
					trans[i].localPosition = bone_putter_position;
					trans[i].localEulerAngles = bone_putter_eulerAngle;
					trans[i].localScale = bone_putter_scale;
					break;
				}
			}
		}
	}
}
