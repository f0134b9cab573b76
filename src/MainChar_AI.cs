/*
 * Keeps a golf character's body customization and club display in step. It caches named skeleton
 * bones and per-region scale vectors, and reapplies those scales every LateUpdate so the
 * customized proportions hold over animation. It picks which club model in Dict_Tools to show and
 * scales it from body proportions and a per-body correction table. It also restores the putter
 * bone, shows club effects and trails by graphic quality and club level, and attaches props to
 * bones. Awake calls SetCustomizing when a Character_AI is present, and the customizingSetting
 * flag it sets gates LateUpdate and SetOffsetPosition.
 */
using Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;

public class MainChar_AI : MonoBehaviour
{
	public int clubLevel;
	private bool customizingSetting;
	/// <summary>
	/// Starts at -1 so the first selected club index Update sees differs from it and triggers
	/// ActiveTool.
	/// </summary>
	private int last_selected = -1;

	private GameObject clubEffectObject;
	private GameObject clubTrailObject;
	private GameObject clubTrailObject_Lv7;	//7레벨의 트레일 이펙트가 따로 설정되어있음.
	public GameObject selected_tool_obj;

	public int body_index;

	public Dictionary<eClubDetailType, GameObject> Dict_Tools = new Dictionary<eClubDetailType, GameObject>();
	private Dictionary<string, Transform> characterBones = new Dictionary<string, Transform>();
	private Dictionary<int, GameObject> attachObjects = new Dictionary<int, GameObject>();

	/// <summary>
	/// Slot layout filled by SetCustomizing: 0 root transform, 1 pelvis, 2 head, 3/4 left/right
	/// breast, 5/6 left/right upper arm, 7/8 left/right thigh, 9/10 left/right hand, 11 Spine2.
	/// LateUpdate and SetGraphicQuality read these fixed indices.
	/// </summary>
	private Transform[] characterTrans = new Transform[12];
	
	/// <summary>
	/// Each vector starts at one and is overwritten with the bone's initial localScale in
	/// SetCustomizing. The left-side bone supplies the single value later written to both sides.
	/// </summary>
	private Vector3 bipVector = Vector3.one;
	private Vector3 pelvisVector = Vector3.one;
	private Vector3 headVector = Vector3.one;
	private Vector3 brestVector = Vector3.one;
	private Vector3 shoulderVector = Vector3.one;
	private Vector3 armVector = Vector3.one;
	private Vector3 thighVector = Vector3.one;
	private Vector3 handVector = Vector3.one;

	[ExecuteInEditMode]
	public Transform putter_bone;	//풀샷 했을 때 클럽 위치 기준이 되는 putter Bone !

	/// <summary>
	/// These three values are captured from Bone_Putter_L in Awake, and RepositionClub writes them
	/// back after each club change.
	/// </summary>
	public Vector3 bone_putter_position = new Vector3(0, 0, 0);
	public Vector3 bone_putter_eulerAngle = new Vector3(0, 0, 0);
	public Vector3 bone_putter_scale = new Vector3(0, 0, 0);
		
	/// <summary>
	/// 1 by default; SetCustomizing switches it to 2 when it finds either breast bone. It decides
	/// whether Spine2 or the breast bones get scaled.
	/// </summary>
	private int sex = 1;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it holds whichever instance woke most recently.
	/// </summary>
	private static MainChar_AI instance = null;

	void Awake()
	{
		instance = this;

		var customizingState = gameObject.GetComponent<Character_AI>();
		if (customizingState != null)
		{
			SetCustomizing(customizingState);

			// Every child transform is scanned, so if several are named Bone_Putter_L, the last
			// one found is kept.
			var bones = GetComponentsInChildren<Transform>();
			for (int i = 0; i < bones.Length; i++)
			{
				if (bones[i].name == "Bone_Putter_L")
				{
					putter_bone = bones[i];
					bone_putter_position = bones[i].localPosition;
					bone_putter_eulerAngle = bones[i].localEulerAngles;
					bone_putter_scale = bones[i].localScale;
				}
			}
		}

		InitAttachObject();
	}

	void OnDestroy()
	{
		instance = null;
	}

	#region 전체 바디 로직 update
	void Update()
	{
		// Polls each frame, only in that scene and only for the character GameManager_AI treats as
		// main. ActiveTool runs once per change of the selected club index.
		if (Application.loadedLevelName == "Scene_InGameGlobal_AI" && GameManager_AI.mainChar == this && GameManager_AI.selected_club != null)
		{
			if (last_selected != GameManager_AI.selected_club.index)
			{
				last_selected = GameManager_AI.selected_club.index;
				ActiveTool();
			}
		}
	}

	void LateUpdate()
	{
		// LateUpdate runs after Update and animation, so writing the stored scales here overrides
		// whatever the animator set on those bones this frame.
		if (customizingSetting == false)
		{
			return;
		}

		// Only the pelvis slot is null-checked. The head, arm, thigh and hand slots, and Spine2
		// for sex 1, are used as if SetCustomizing found them.
		if (characterTrans[1] != null)
		{
			if (characterTrans[1].localScale != pelvisVector)
			{
				characterTrans[1].localScale = pelvisVector;
			}

			if (characterTrans[2].localScale != headVector)
			{
				characterTrans[2].localScale = headVector;
			}

			// Sex 1 scales Spine2. Sex 2 scales both breast bones, but only the left one is
			// null-checked and compared.
			if (sex == 1)
			{
				if (shoulderVector != characterTrans[11].localScale)
				{
					characterTrans[11].localScale = shoulderVector;
				}
			}
			else if (sex == 2)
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

			// Both hands are compared, while arms and thighs only compare the left bone before
			// writing both sides.
			if (handVector != characterTrans[9].localScale || handVector != characterTrans[10].localScale)
			{
				characterTrans[9].localScale = handVector;
				characterTrans[10].localScale = handVector;
			}
		}
	}
	#endregion 

	#region 캐릭터 스케일 조정 관련
	/// <summary>
	/// Registers each bone by name and maps known names to characterTrans slots with their starting
	/// scales. It then sets the flag that enables LateUpdate and applies the current graphic
	/// quality. SetGraphicQuality reads characterTrans[1], so a skeleton without "Bip001 Pelvis"
	/// reaches it with that slot empty.
	/// </summary>
	public void SetCustomizing(Character_AI character)
	{
		if (character == null)
		{
			return;
		}

		characterTrans[0] = transform;

		foreach (Transform item in character.GetBones())
		{
			// With repeated names, characterBones keeps the first bone, while the slot assignment
			// below keeps the last.
			if (!characterBones.ContainsKey(item.name))
			{
				characterBones.Add(item.name, item);
			}

			if (item.name.CompareTo("Bip001 Pelvis") == 0)
			{
				pelvisVector = item.localScale;
				characterTrans[1] = item;
			}
			else if (item.name.CompareTo("Bip001 Head") == 0)
			{
				headVector = item.localScale;
				characterTrans[2] = item;
			}
			else if (item.name.CompareTo("Bone_Breast_L") == 0)
			{
				// Either breast bone sets sex to 2; nothing here sets it back to 1.
				sex = 2;
				brestVector = item.localScale;
				characterTrans[3] = item;
			}
			else if (item.name.CompareTo("Bone_Breast_R") == 0)
			{
				sex = 2;
				characterTrans[4] = item;
			}
			else if (item.name.CompareTo("Bip001 L UpperArm") == 0)
			{
				armVector = item.localScale;
				characterTrans[5] = item;
			}
			else if (item.name.CompareTo("Bip001 R UpperArm") == 0)
			{
				characterTrans[6] = item;
			}
			else if (item.name.CompareTo("Bip001 L Thigh") == 0)
			{
				thighVector = item.localScale;
				characterTrans[7] = item;
			}
			else if (item.name.CompareTo("Bip001 R Thigh") == 0)
			{
				characterTrans[8] = item;
			}
			else if (item.name.CompareTo("Bip001 L Hand") == 0)
			{
				handVector = item.localScale;
				characterTrans[9] = item;
			}
			else if (item.name.CompareTo("Bip001 R Hand") == 0)
			{
				characterTrans[10] = item;
			}
			else if (item.name.CompareTo("Bip001 Spine2") == 0)
			{
				shoulderVector = item.localScale;
				characterTrans[11] = item;
			}
		}
		customizingSetting = true;
        // Placed after the flag is set because SetOffsetPosition does nothing while
        // customizingSetting is false.
        SetOffsetPosition(transform.localPosition);
		SetGraphicQuality(CommonDataCenter.graphicQualityLevel);
	}

	/// <summary>
	/// 빠른 보간 스케일링 설정 인터페이스
	/// </summary>
	public void SetScaleVector(CustomizingState region, Vector3 scale)
	{
		// Only stores vectors, and LateUpdate applies them on its next run. Left and right cases
		// share one vector. Breast input is kept only when sex is 2 and shoulder input only when
		// sex is 1; otherwise it is dropped.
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

	/// <summary>
	/// 빠른 보간 스케일링 설정 인터페이스 EX
	/// </summary>
	public void SetScaleVector_EX(CustomizingState region, Vector3 scale)
	{
		// Uses the same region mapping and the same sex gating as SetScaleVector.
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
	#endregion

	#region 클럽 이펙트, 트레일 관련
	public void ActiveClubEffect(bool check)
	{
		// Uses the first key of Dict_Tools for the effect's name, so the dictionary needs at least
		// one entry.
		var toolKeys = System.Linq.Enumerable.ToList(Dict_Tools.Keys);
		if(Dict_Tools[toolKeys[0]] == null)
			return;

		//퍼포먼스 설정. 낮은 퍼포먼스에서는 aniEvent로 생기는 club effect을 꺼버림.
        if (CommonDataCenter.graphicQualityLevel > 2)
		{
			return;
		}
		
		// Only club level 7 gets this effect. It is created once on first use and afterwards only
		// toggled.
		if (clubLevel == 7) //클럽 이펙트처리. Custom_DBMgr_AI에서 쓰여지는 클럽 레벨 정보 데이터랑 연관설정 되어있음.
		{
			if (clubEffectObject == null)
			{
				clubEffectObject = EffectGenerator.SetClubEffect(Dict_Tools[toolKeys[0]].name, characterTrans[0], transform);
				if (clubEffectObject != null)
				{
					clubEffectObject.SetActive(check);
				}
			}
			else
			{				
				clubEffectObject.SetActive(check);
			}
		}
	}

	/// <summary>
	/// For club level 4 and up, creates the trail once under the given parent. Later calls move
	/// that same object to the new parent, such as the newly chosen club's "dummy", and reset its
	/// local pose. The trail always ends hidden until ActiveClubTrailEffect shows it.
	/// </summary>
	public void SetClubTrailEffect(Transform parent)
	{
		//퍼포먼스 설정. 낮은 퍼포먼스에서는 애니바이어 夷 club effect 이펙트 제거!
        if (CommonDataCenter.graphicQualityLevel > 2)
		{
			return;
		}
		
		if (this.clubLevel >= 4)
		{
			if (clubTrailObject == null)
			{
				var toolKeys = System.Linq.Enumerable.ToList(Dict_Tools.Keys);
				GameObject trailLv7;
				clubTrailObject = EffectGenerator.SetClubTrailEffect(Dict_Tools[toolKeys[0]].name, parent, out trailLv7);
				if (clubTrailObject != null)
				{
					clubTrailObject.transform.localPosition = Vector3.zero;
					clubTrailObject.transform.localRotation = Quaternion.identity;
					clubTrailObject.SetActive(false);
					
					if(trailLv7 != null)
						trailLv7.SetActive(false);
					
					// The extra level-7 trail is kept only at club level 7; at other levels it is
					// hidden and not tracked.
					if(clubLevel == 7)
						clubTrailObject_Lv7 = trailLv7;
				}
			}else{
				clubTrailObject.transform.parent = parent;
				clubTrailObject.transform.localPosition = Vector3.zero;
				clubTrailObject.transform.localRotation = Quaternion.identity;	
			
				clubTrailObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The level-7 trail is toggled together with the main trail and only when the main trail
	/// exists.
	/// </summary>
	public void ActiveClubTrailEffect(bool check)
	{
		//퍼포먼스 설정. 낮은 퍼포먼스에서는 애니바이어 夷 club effect 이펙트 제거!
        if (CommonDataCenter.graphicQualityLevel > 2)
		{
			return;
		}

		if (this.clubTrailObject != null)
		{
			this.clubTrailObject.SetActive(check);
			
			if(clubTrailObject_Lv7 != null)
				clubTrailObject_Lv7.SetActive(check);
		}
	}
	#endregion
	
	//멀티에서 무브에서 날라오는 유저 어태치 타입이랑 같은
	private void AttachObject(string arg)
	{
		// Expects exactly three comma-separated fields, "index,boneName,active". For example
		// "2,Bip001 R Hand,1" puts prop 2 under the right hand and shows it. int.Parse throws on a
		// non-numeric field, and the bone must already be registered by SetCustomizing.
		string[] attach_situation = arg.Split(',');
		
		if (attach_situation.Length < 3 || attach_situation.Length > 3)
		{
			return;
		}
		
		int objIndex = int.Parse(attach_situation[0]);
		string parentBone = attach_situation[1];
		int is_active = int.Parse(attach_situation[2]);
		
		if (characterBones.ContainsKey(parentBone))
		{
			// The first request instantiates the prop at the bone's origin. Later requests
			// reparent it to the new bone's origin and toggle it.
			if (!attachObjects.ContainsKey(objIndex))
			{
				// The prop is created only if the index is inside ResourceManager.attach_objects
				// and that entry is set; otherwise the request is ignored.
				if(ResourceManager.attach_objects.Length > objIndex && ResourceManager.attach_objects[objIndex] != null)
				{
					GameObject item = GameObject.Instantiate(ResourceManager.attach_objects[objIndex], Vector3.zero, Quaternion.identity) as GameObject;
					attachObjects.Add(objIndex, item);
					
					attachObjects[objIndex].transform.parent = characterBones[parentBone];
					attachObjects[objIndex].transform.localPosition = Vector3.zero;
					attachObjects[objIndex].transform.localRotation = Quaternion.identity;
					
					attachObjects[objIndex].SetActive(is_active == 1 ? true : false);										
				}
			}
			else
			{
	 			attachObjects[objIndex].transform.parent = characterBones[parentBone];
				attachObjects[objIndex].transform.localPosition = Vector3.zero;
				attachObjects[objIndex].transform.localRotation = Quaternion.identity;
				attachObjects[objIndex].SetActive(is_active == 1 ? true : false);
			}
		}
	}
	
	public void SetGraphicQuality(int quality)
	{
		// DynamicBone components and the shadow on the pelvis's parent are enabled only at quality
		// 1 and disabled at every other level.
		DynamicBone[] comps = gameObject.transform.GetComponents<DynamicBone>();
		
		if(comps != null)
		{
			for(int i=0; i<comps.Length; i++)
			{
				if (quality == 1)
				{
					comps[i].enabled = true;
				}
				else
				{
					comps[i].enabled = false;
				}
			}
		}

		FS_ShadowSimple fs = this.characterTrans[1].parent.GetComponent<FS_ShadowSimple>();

		if (fs != null)
		{
            if (quality == 1)
			{
				fs.enabled = true;
			}
			else
			{
				fs.enabled = false;
			}
		}
	}
	
	public void InitAttachObject()
	{
		// Hides every stored prop but keeps it in the dictionary, so a later AttachObject reuses
		// it instead of instantiating again.
		this.attachObjects.Values.ToList().ForEach(go => 
		                                           { 
			if(go != null)
			{
				go.gameObject.SetActive(false);
			}
		} );											
	}
	
	#region CLUB_MODEL
	/// <summary>
	/// Maps the selected club's short name to a detail type. With no selected club, it falls back
	/// to the last key in Dict_Tools' enumeration order.
	/// </summary>
	public void ActiveTool(bool isIntro = false)
	{
		var clubInven = GameManager_AI.selected_club;
        
		if (clubInven != null)
		{
			ActiveTool(NSUtils.GetClubDetailTypeByShortName(clubInven.short_name), isIntro);
		}
		else if (Dict_Tools.Count > 0)
		{
		    List<eClubDetailType> detailTypes = Dict_Tools.Keys.ToList();
			ActiveTool(detailTypes[detailTypes.Count - 1], isIntro);
		}
	}

	/// <summary>
	/// In intro mode it takes the first key whose numeric value is 3 or less and does not hide the
	/// other tools. Otherwise it hides every tool, tries an exact detail-type match, then any tool
	/// of the same model type.
	/// </summary>
	public void ActiveTool(eClubDetailType detailType, bool isIntro = false) {
        selected_tool_obj = null;
		Dictionary<eClubDetailType, GameObject>.Enumerator iter = Dict_Tools.GetEnumerator();

		if (isIntro) {
			while (iter.MoveNext()) {
				var detail_type = iter.Current.Key;

				if ((int)detail_type <= 3) {
					selected_tool_obj = Dict_Tools[detail_type];
					break;
				}
			}
		}
		else {
			this.DeactiveTool();

			while (iter.MoveNext()) {
				var detail_type = iter.Current.Key;

				if (detail_type == detailType) {
					selected_tool_obj = Dict_Tools[detail_type];
					break;
				}
			}

            if (selected_tool_obj == null)
            {
                iter = Dict_Tools.GetEnumerator();

                while (iter.MoveNext())
                {
                    var detail_type = iter.Current.Key;
                    if (NSUtils.GetClubModelTypeByDetailType(detail_type)
                        == NSUtils.GetClubModelTypeByDetailType(detailType))
                    {
                        selected_tool_obj = Dict_Tools[detail_type];
                        break;
                    }
                }
            }
		}

		if (selected_tool_obj != null) {
			// The model type comes from the requested detailType, not from the key actually
			// chosen, which can differ in intro mode or after the fallback.
			eClubModelType model_type = NSUtils.GetClubModelTypeByDetailType(detailType);

			Vector3 scaleOffset = GetPutterBoneScaleOffset(model_type);
			selected_tool_obj.transform.localScale = scaleOffset;

			selected_tool_obj.SetActive(true);

			// A "dummy" child marks where the club trail attaches.
			Transform dummyTransform = selected_tool_obj.transform.FindChild("dummy");
			if (dummyTransform != null)
			{
				this.SetClubTrailEffect(dummyTransform);
			}

			Vector3 adjClubSize = new Vector3(1f, 1f, 1f);
			// Name substrings are checked in this order and the first match wins, scaling only Y
			// from CorrectionValueDict for body_index. For example, a name containing "wd_" takes
			// fClubScale_WD even if it also contains "i_".
			if (selected_tool_obj.name.Contains("wd_"))
			{
				adjClubSize.y = GameManager_AI.CorrectionValueDict[body_index].fClubScale_WD;
			}
			else if (selected_tool_obj.name.Contains("we_"))
			{
				adjClubSize.y = GameManager_AI.CorrectionValueDict[body_index].fClubScale_WE;
			}
			else if (selected_tool_obj.name.Contains("i_"))
			{
				adjClubSize.y = GameManager_AI.CorrectionValueDict[body_index].fClubScale_I;
			}
			else if (selected_tool_obj.name.Contains("p_"))
			{
                adjClubSize.y = GameManager_AI.CorrectionValueDict[body_index].fClubScale_P;
			}
			selected_tool_obj.transform.localScale = adjClubSize;

			// Restores the putter bone pose captured in Awake after the club swap.
			RepositionClub();
		}
	}

	public void DeactiveTool() {
		Dictionary<eClubDetailType, GameObject>.Enumerator iterator = Dict_Tools.GetEnumerator();
		while (iterator.MoveNext()) {
			// Hides every tool in Dict_Tools, whatever its type.
			iterator.Current.Value.SetActive(false);
		}
	}
	#endregion

	#region 캐릭터 정보 인터페이스
	public Vector3 GetCurrentCharacterPos() {
		return transform.position;
	}

	public Vector3 GetCurrentCharacterRotation() {
		return transform.eulerAngles;
		
	}

	/// <summary>
	/// Does nothing until SetCustomizing has run, then writes the root transform's local position.
	/// </summary>
	public void SetOffsetPosition(Vector3 v) {
		if (!customizingSetting)
			return;

		if (characterTrans == null || characterTrans[0] == null)
			return;

		//pelvis의 index를 변경해 줄 경우 offset 위치 수정 해줘야 함(Customizing.cs)
		characterTrans[0].localPosition = v;
	}

	/// <summary>
	/// Y grows as pelvis and arm shrink below 1, then gets a per-type offset. For example, pelvis y
	/// 0.8 and arm y 0.8 give ratios 0.2 and 0.2, average 0.2, so a wedge gets 1 + 0.2 + 0.05 =
	/// 1.25. Pelvis 0.9 and arm 1.1 cancel out, so a wood gets 0.9.
	/// </summary>
	public Vector3 GetPutterBoneScaleOffset(eClubModelType type) {
		
		//Leg bone의 축이 0,0,0으로 유지되지 않기때문에 일정 비율만큼 offset 값을 수정해줘야 합니다.

		float pelvisRatio = 0;
		pelvisRatio = 1 - pelvisVector.y;

		float armRatio = 0;
		armRatio = 1 - armVector.y;

		float offsetScale = 0;

		switch (type) {
			case eClubModelType.WOOD:		offsetScale = -0.1f;	break;
			case eClubModelType.IRON:		offsetScale = 0;		break;
			case eClubModelType.WEDGE:		offsetScale = 0.05f;	break;
			case eClubModelType.PUTTER:		offsetScale = 0;		break;
		}

		return new Vector3(1f, 1 + ((armRatio + pelvisRatio) / 2) + offsetScale, 1f);
	}

	/// <summary>
	/// When putter_bone was not found in Awake, it writes the stored pose to every child named
	/// Bone_Putter_L. In that case those values keep their field defaults unless set in the
	/// inspector.
	/// </summary>
	public void RepositionClub()
	{
		if (putter_bone != null)
		{
			putter_bone.localPosition = bone_putter_position;
			putter_bone.localEulerAngles = bone_putter_eulerAngle;
			putter_bone.localScale = bone_putter_scale;
		}
		else
		{
			var bones = GetComponentsInChildren<Transform>();
			for (int i = 0; i < bones.Length; i++)
			{
				if (bones[i].name == "Bone_Putter_L")
				{
					bones[i].localPosition = bone_putter_position;
					bones[i].localEulerAngles = bone_putter_eulerAngle;
					bones[i].localScale = bone_putter_scale;
				}

			}
		}
	}
	#endregion
}
