/*
 * Runs one customizable character model: it builds a legacy Animation component from clips held by
 * CharacterManager, tracks worn costumes and pending costume loads by item index, and rebuilds the
 * body's skinned mesh so that polygons covered by costumes are dropped and costume geometry is
 * merged in. SetMeshRenderer must run before anything touches the body renderer, because it stores
 * the renderer, an untouched mesh copy and the polygon table that UpdateBody rebuilds from. Update
 * finishes pending loads one per frame and rebuilds the mesh whenever m_bNeedUpdateBody is set.
 * Animation requests made before SetAnimation are stored and played once the component exists.
 * During PvP, ArrangementUpdate picks idle or social animations, turns the model toward the ball
 * and fades it out while the player drags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;

public class Character_AI : MonoBehaviour
{
	//PROPERTY
	public MainChar_AI MainChar_AI
	{
		get
		{
			if(mainChar == null)
			{
				if(this.gameObject.GetComponent<MainChar_AI>() == null)
				{
					mainChar = this.gameObject.AddComponent<MainChar_AI>();
				}
				else
				{
					mainChar = this.gameObject.GetComponent<MainChar_AI>();
				}
			}
			
			return mainChar;
		}
	}

	/// <summary>
	/// One entry per body triangle, built in SetMeshRenderer; m_enablePoly is a parallel array of
	/// the same length that UpdateBody uses to mark which triangles survive.
	/// </summary>
	private Polygon[] m_polygon;
	private bool[] m_enablePoly;
	
	/// <summary>
	/// Consumed by Update: when true the body mesh is rebuilt once and the flag is cleared.
	/// </summary>
	public bool m_bNeedUpdateBody;
	private SkinnedMeshRenderer m_meshRenderer;
	/// <summary>
	/// Copy of the body mesh as first assigned, so each rebuild starts from the full body rather
	/// than from an already trimmed mesh.
	/// </summary>
	private Mesh m_originiMesh;
	
	private Animation m_animation;
	
	/// <summary>
	/// Animation requested before the Animation component exists; SetAnimation plays it when no
	/// explicit animation is passed.
	/// </summary>
	private Shared.eAnimation m_initAnimation;
	
	/// <summary>
	/// Worn costumes keyed by item index; m_putOnDic holds loads still in progress under the same
	/// keys.
	/// </summary>
	private Dictionary<int, Costume> m_costumeDic = new Dictionary<int, Costume>();
	private Dictionary<int, CostumeLoadingRequest> m_putOnDic = new Dictionary<int, CostumeLoadingRequest>();
	
	/// <summary>
	/// Maps each eAnimation value to the clip name registered on the Animation component.
	/// </summary>
	private Dictionary<eAnimation, string> m_animations = new Dictionary<eAnimation, string>();
	/// <summary>
	/// Name of the clip last started through these methods; stays empty until something plays, so
	/// GetAnimationLength returns 0 before then.
	/// </summary>
	private string m_currentPlayingAnim = string.Empty;
	
	public bool in_lobby = false;
	
	[ExecuteInEditMode]
	public CharacterCode character_code = CharacterCode.DEFAULT_GUY;
	
	/// <summary>
	/// Cached tint and factor pushed to FaceMaker; UpdateBody and SetMeshRenderer refresh them from
	/// the body material.
	/// </summary>
	Color skinColor = new Color(1,1,1, 1);
	float factor = 0.84f;
	
	public FaceMaker face;
	
	/// <summary>
	/// Seconds since the last arrangement animation choice; reset when PvpArrangementCheck turns
	/// checking off.
	/// </summary>
	private float fDelta = 0.0f;
	private bool isArrangementCheck = false;
	
	/// <summary>
	/// Base item indexes per character; SetCustom adds body_preset - 1 to the body base to pick a
	/// body scale row.
	/// </summary>
	private int g_Skin_startindex = 8000;
	private int g_Body_startindex = 9000;
	private int b_Skin_startindex = 8500;
	private int b_Body_startindex = 9500;
	
	private bool m_bNeedVisibleCheck = true;
	
	/// <summary>
	/// Set when a drag starts fading the model out; while true, ArrangementUpdate pushes
	/// transparencyValue to the renderers each frame.
	/// </summary>
	private bool isTransparency = false;
	/// <summary>
	/// Kept in the range 0 to 1 by ArrangementUpdate.
	/// </summary>
	public float transparencyValue;
	
	MainChar_AI mainChar;
	
	private FS_ShadowSimple shadowScript;
	
	/// <summary>
	/// Guards SetAnimation so the clip table is built once; later calls only play an animation.
	/// </summary>
	private bool isSetAnimation = false;
	
	public bool m_changeCostume = false;
	
	// LIFE CYCLE
	void Awake()
	{
		isSetAnimation = false;
		
		m_changeCostume = false;
		
		// A GameObject whose name contains this string is set up with the girl clip set; every
		// other name gets the guy set.
		if(this.gameObject.name.Contains("Arang"))
		{
			character_code = CharacterCode.DEFAULT_GIRL;
		}
		else
		{
			character_code = CharacterCode.DEFAULT_GUY;
		}
		
		// Removes any Animation component already on the object immediately, because
		// SetCharacterAnimation returns without adding clips when one is present.
		if(this.animation != null)
		{
			DestroyImmediate(this.animation);
		}
	}

	public void Start()
	{
		// Builds animations right away only when the manager's setting flag is on; otherwise a
		// caller must call SetAnimation later.
		if(CharacterManager.Instance.isAnimationSetting == true)
		{
			SetAnimation(0);
		}
		
		SetMainChar_AI();
		
		// Only direct children are searched, and only the first FS_ShadowSimple found is kept; it
		// starts disabled and is turned on by VisibleCheck or when a fade-in completes.
		for(int i = 0; i < this.transform.childCount; i++)
		{
			Transform t = this.transform.GetChild(i);
			
			if(t)
			{
				shadowScript = t.GetComponent<FS_ShadowSimple>();
				if(shadowScript != null)
				{
					shadowScript.enabled = false;
					
					break;
				}
			}
		}
	}
	
	public void SetMainChar_AI()
	{
		if(mainChar != null)
		{
			return;
		}
		
		if(this.gameObject.GetComponent<MainChar_AI>() == null)
		{
			mainChar = this.gameObject.AddComponent<MainChar_AI>();
		}
		else
		{
			mainChar = this.gameObject.GetComponent<MainChar_AI>();
		}
	}
	
	/// <summary>
	/// An ani of MAX means "play m_initAnimation", which holds whatever PlayAnimation stored while
	/// no Animation component existed.
	/// </summary>
	public void SetAnimation(int character_index, eAnimation ani = eAnimation.MAX)
	{
		if(isSetAnimation == false)
		{
			isSetAnimation = true;
			
			SetCharacterAnimation(character_code, character_index);
			
			// Reads the legacy Animation component that SetCharacterAnimation just added.
			m_animation = this.animation;
			
			m_animations = new Dictionary<eAnimation, string>();
			
			int index = 0;
			// Uses each state's position in the enumeration as its eAnimation value, so the
			// mapping lines up only when SetCharacterAnimation added one clip per value in enum
			// order.
			foreach (AnimationState animInfo in m_animation)
			{
				m_animations.Add((eAnimation)index, animInfo.name);
				index++;
			}
			
			PlayAnimation(ani == eAnimation.MAX ? m_initAnimation : ani);
			
			// AlwaysAnimate keeps clips playing even when the renderer is off-screen or disabled,
			// as it is while the body waits for VisibleCheck.
			this.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}
		else
		{
			PlayAnimation(ani == eAnimation.MAX ? m_initAnimation : ani);
		}
	}
	
	public void SetPutterBoneActive()
	{
		// Acts only when the putter bone is inactive, and repositions the club after turning it
		// on.
		if(mainChar != null && !mainChar.putter_bone.gameObject.activeSelf)
		{
			mainChar.putter_bone.gameObject.SetActive(true);
			
			mainChar.RepositionClub();
		}
	}
	
	/// <summary>
	/// Adds one clip per eAnimation value to a new Animation component, in enum order, choosing the
	/// source clip by a name built from a character prefix, a variant number and the enum name.
	/// </summary>
	private void SetCharacterAnimation(CharacterCode characterCode, int index)
	{
		// Characters with no clip set in the manager, and objects that already have an Animation
		// component, are left unchanged.
		if(!CharacterManager.Instance.animation_dictionary.ContainsKey(characterCode)) return;
		
		if(this.gameObject.GetComponent<Animation>())
		{
			return;
		}
		
		Animation anim = this.gameObject.AddComponent<Animation>();
		
		StringBuilder character = new StringBuilder();
		bool add_clip = false;
		
		// character and add_clip are reset for every candidate, so the name tested is rebuilt per
		// state.
		for(int i = 0; i < (int)eAnimation.MAX; i++)
		{
			eAnimation anilist = (eAnimation)i;
			
			string ani = anilist.ToString();
			
			foreach (AnimationState animInfo in CharacterManager.Instance.animation_dictionary[characterCode])
			{
				add_clip = false;
				character.Length = 0;
			    
				if(characterCode == CharacterCode.DEFAULT_GIRL) character.Append("g_");
				else if(characterCode == CharacterCode.DEFAULT_GUY) character.Append("b_");
				
				switch(anilist)
				{
					case eAnimation.SOCIAL_WIN:
					case eAnimation.SOCIAL_LOSE:
					case eAnimation.SOCIAL_APPEARANCE:
						// Only the three social animations vary by character_index; for example, a
						// girl with index 1 looks for "g_03_SOCIAL_WIN", while index 3 falls to
						// the default and looks for "g_01_SOCIAL_WIN".
						switch(index)
						{
							case 0:
								character.Append("01_");
								break;
							case 1:
								character.Append("03_");
								break;
							case 2:
								character.Append("02_");
								break;
							case 4:
								character.Append("05_");
								break;
							case 5:
								character.Append("06_");
								break;
							case 6:
								character.Append("02_");
								break;
							case 7:
								character.Append("03_");
								break;
							default:
								character.Append("01_");
								break;
						}
						break;
					default:
						character.Append("01_");
						break;
				}
				
				character.Append(ani);
				// The first matching state with a clip wins, and the clip keeps the source state's
				// name, so m_animations later stores that prefixed name.
				if(animInfo.clip != null && animInfo.name.Equals(character.ToString()))
				{
					anim.AddClip(animInfo.clip, animInfo.name);
					add_clip = true;
					break;
				}
			}
			// When no clip matched, social animations get an empty clip named after the plain enum
			// value, which keeps one clip per value in order.
			if(add_clip == false)
			{
				switch(anilist)
				{
					case eAnimation.SOCIAL_WIN:
					case eAnimation.SOCIAL_LOSE:
					case eAnimation.SOCIAL_APPEARANCE:
						AnimationClip emptyclip = new AnimationClip();
						
						anim.AddClip(emptyclip, anilist.ToString());
						add_clip = true;
						break;
				}
				
				// When the character_code field is the guy, other animations missing from his set
				// are borrowed from the girl's "g_01_" clips; if that also fails, no clip is added
				// for that value.
				if(add_clip == false && character_code == CharacterCode.DEFAULT_GUY)
				{
					foreach (AnimationState animInfo in CharacterManager.Instance.animation_dictionary[CharacterCode.DEFAULT_GIRL])
					{
						character.Length = 0;
					    
						character.Append("g_01_");
						
						character.Append(ani);
						if(animInfo.clip != null && animInfo.name.Equals(character.ToString()))
						{
							anim.AddClip(animInfo.clip, animInfo.name);
							add_clip = true;
							break;
						}
					}
				}
			}
		}
	}

	public void DisableVisibleCheck()
	{
		// Forces the body visible and makes both InvisibleCheck and VisibleCheck return without
		// doing anything from now on.
		m_meshRenderer.enabled = true;

		m_bNeedVisibleCheck = false;
	}

	public void SetMeshRenderer(SkinnedMeshRenderer meshRenderer)
	{
		m_meshRenderer = meshRenderer;
		
		// The material is instantiated so tint, factor and transparency changes affect only this
		// character and not other renderers sharing the original material.
		m_meshRenderer.sharedMaterial = (Material)Instantiate(meshRenderer.sharedMaterial);
		
		// The body starts hidden; VisibleCheck shows it once costumes cover both upper and lower
		// body.
		m_meshRenderer.enabled = false;
		
		Mesh oldMesh = meshRenderer.sharedMesh;
		
		// Copies each mesh channel into a new Mesh so later rebuilds can read the full original
		// data.
		m_originiMesh = new Mesh();
		m_originiMesh.vertices = oldMesh.vertices;
		m_originiMesh.triangles = oldMesh.triangles;
		m_originiMesh.uv = oldMesh.uv;
		m_originiMesh.colors = oldMesh.colors;
		m_originiMesh.normals = oldMesh.normals;
		m_originiMesh.tangents = oldMesh.tangents;
		m_originiMesh.boneWeights = oldMesh.boneWeights;
		m_originiMesh.bindposes = oldMesh.bindposes;
		
		skinColor = m_meshRenderer.sharedMaterial.GetColor("_TintColor");
		factor = m_meshRenderer.sharedMaterial.GetFloat("_TintFactor");
			
		// Pushes the material's tint to an already assigned face so both match.
		if(face != null)
		{
			face.SetColor(skinColor);
			face.SetFactor(factor);
		}
		
		// Splits the flat index list into triangles: 300 indices give 100 polygons, polygon i
		// holding indices 3i, 3i+1 and 3i+2.
		int[] triangles = meshRenderer.sharedMesh.triangles;
		
		m_polygon = new Polygon[triangles.Length / 3];
		
		for(int i = 0; i < triangles.Length / 3; i++)
		{
			m_polygon[i] = new Polygon(i, triangles[i * 3 + 0], triangles[i * 3 + 1], triangles[i * 3 + 2]);
		}
		
		m_enablePoly = new bool[m_polygon.Length];
	}
	
	public Transform GetRootBone()
	{
		return m_meshRenderer.rootBone;
	}
	
	public Transform[] GetBones()
	{
		return m_meshRenderer.bones;
	}

	public void PutOnCostume_Test(int index, byte[] costumeData)
	{
		// Queues an uncompressed load without the item table check or the take-off step used by
		// PutOnCostume.
		m_putOnDic.Add(index, CostumeLoader.LoadCostumeRequest(costumeData, false));
	}

	public void PutOnCostume(int index, byte[] costumeData)
	{
        IndexSystem.eIndexType type = IndexSystem.GetType(index);

        // 클럽셋은 장비정보가없다.
		switch (type)
        {
            case IndexSystem.eIndexType.CLUBSET:
                Global_BeautyItemInfo beautyInfo = Global_BeautyItemTable.GetItemInfo(index);
                if (beautyInfo == null) return;
                break;
            default:
                Global_ClothesItemInfo clothesInfo = Global_ClothesItemTable.GetItemInfo(index);
                if (clothesInfo == null) return;
                break;
        }
		
		// Removes whatever the new item replaces, including the same index if already worn or
		// loading, before queuing the load.
		CostumeTakeOff(index);

		if(!m_putOnDic.ContainsKey(index))
		{
			// bInit is true when this GameObject is inactive and is passed through to the loader.
			bool bInit = !this.gameObject.activeSelf ? true : false;
			// The request finishes in Update, which moves it into m_costumeDic once its asset
			// bundle request is done.
			m_putOnDic.Add(index, CostumeLoader.LoadCostumeRequest_Compressed(costumeData, bInit));
		}
	}
	
	public void PutOnCostume(int index, CostumeLoadingRequest costumeReq)
	{
        IndexSystem.eIndexType type = IndexSystem.GetType(index);

        // 클럽셋은 장비정보가없다.
		switch (type)
        {
            case IndexSystem.eIndexType.CLUBSET:
                Global_BeautyItemInfo beautyInfo = Global_BeautyItemTable.GetItemInfo(index);
                if (beautyInfo == null) return;
                break;
            default:
                Global_ClothesItemInfo clothesInfo = Global_ClothesItemTable.GetItemInfo(index);
                if (clothesInfo == null) return;
                break;
        }

		CostumeTakeOff(index);
			
		if(!m_putOnDic.ContainsKey(index))
		{
			{
				// Unlike the byte[] overload, this one builds the costume at once from an existing
				// request instead of queuing it for Update.
				Costume costume = CostumeLoader.LoadCostume_AI(this, costumeReq);
				
				if(costume == null) return;
				
				// A costume that carries a FaceMaker becomes the face, which then receives the
				// current skin tint and factor.
				if(costume.gameObject.GetComponent<FaceMaker>() != null)
				{
					face = costume.gameObject.GetComponent<FaceMaker>();
					
					if(face != null)
					{
						face.SetColor(skinColor);
						face.SetFactor(factor);
					}
				}
				
				m_costumeDic.Add(index, costume);
			}
		}
	}
	
	/// <summary>
	/// Finds every worn or loading costume the new item conflicts with and removes it. Same-type
	/// items always conflict; a full CLOTH also removes CLOTH_UP and CLOTH_DOWN, and either half
	/// removes a full CLOTH. For example, putting on CLOTH_UP while wearing CLOTH removes the CLOTH
	/// but leaves an existing CLOTH_DOWN.
	/// </summary>
	public void CostumeTakeOff(int index)
	{
		eEquipType costumeType = IndexSystem.GetCostumeType(index);
			
		List<int> removeCostumeIndex = new List<int>();
		
		// Costumes still loading are taken off by the same rules as the worn ones.
		List<int> keys = new List<int>(m_costumeDic.Keys);
		keys.AddRange(m_putOnDic.Keys);
		foreach(int i in keys)
		{
			eEquipType character_costumeType = IndexSystem.GetCostumeType(i);
			if(costumeType == character_costumeType)
			{
				removeCostumeIndex.Add(i);
			}
			else
			{
				if(costumeType == eEquipType.CLOTH)
				{
					if( character_costumeType == eEquipType.CLOTH ||
						character_costumeType == eEquipType.CLOTH_UP ||
						character_costumeType == eEquipType.CLOTH_DOWN )
					{
						removeCostumeIndex.Add(i);
						
						continue;
					}
				}
				
				if(costumeType == eEquipType.CLOTH_UP ||
					costumeType == eEquipType.CLOTH_DOWN)
				{
					if(character_costumeType == eEquipType.CLOTH)
					{
						removeCostumeIndex.Add(i);
					}
				}
			}
		}
		
		for(int i = 0; i < removeCostumeIndex.Count; i++)
		{
			int costumeIndex = removeCostumeIndex[i];
			
			CostumeLoadingRequest request;
			// A pending load has its placeholder object destroyed, and its asset bundle is
			// unloaded only if the request already finished.
			if(m_putOnDic.TryGetValue(costumeIndex, out request))
			{
				m_putOnDic.Remove(costumeIndex);
				Destroy(request.costumeGameObject);
				if(request.abcr != null && request.abcr.isDone && request.abcr.assetBundle != null)
				{
					request.abcr.assetBundle.Unload(true);
				}
			}
			
			Costume costume = null;
			if(m_costumeDic.TryGetValue(costumeIndex, out costume))
			{
				m_costumeDic.Remove(costumeIndex);
				
				AssetBundle assetbundle = costume.assetbundle;
				
				// Costume bones are destroyed before the costume object; the bundle reference is
				// read first because the costume is destroyed before unloading.
				RemoveCostumeBones(costume);
				
				Destroy(costume.gameObject);
				
				if(assetbundle != null)
				{
					assetbundle.Unload(true);
				}
				
				// A removal triggers a body rebuild next Update, and InvisibleCheck hides the body
				// if upper and lower are no longer both covered.
				m_bNeedUpdateBody = true;
				
				InvisibleCheck();
			}
		}
	}
	
	/// <summary>
	/// Counts a costume as worn even while its load is still pending.
	/// </summary>
	public bool WearCostume(int index)
	{
		if (m_costumeDic.ContainsKey(index))
			return true;
		if (m_putOnDic.ContainsKey(index))
			return true;
		return false;
	}
	
	public void SetTransparency(float value)
	{
		if(m_meshRenderer != null)
		{
			// A value of 0 or below disables the renderers entirely instead of drawing them fully
			// transparent.
			if(value <= 0.0f)
			{
				m_meshRenderer.enabled = false;
			}
			else
			{
				m_meshRenderer.enabled = true;
			}
			
			m_meshRenderer.sharedMaterial.SetFloat("_transparency", value);
		}
		
		if(m_costumeDic != null)
		{
			foreach(Costume costume in m_costumeDic.Values)
			{
				if(costume == null) continue;
				
				SkinnedMeshRenderer skinnedMeshRenderer = costume.GetComponent<SkinnedMeshRenderer>();
				
				if(skinnedMeshRenderer != null)
				{
					// Costume renderers whose material lacks the transparency property are left as
					// they are, visible or not.
					if(skinnedMeshRenderer.sharedMaterial.HasProperty("_transparency"))
					{
						if(value <= 0.0f)
						{
							skinnedMeshRenderer.enabled = false;
						}
						else
						{
							skinnedMeshRenderer.enabled = true;
						}
						
						skinnedMeshRenderer.sharedMaterial.SetFloat("_transparency", value);
					}
				}
			}
		}
	}
	
	public void SetSkinColor(Color color)
	{	
		skinColor = color;
		
		if(m_meshRenderer != null)
		{
			// Writes into the per-character material copy, so UpdateBody reads this color back
			// after every rebuild.
			m_meshRenderer.sharedMaterial.SetColor("_TintColor", skinColor);
		}
		
		if(face != null)
		{
			face.SetColor(skinColor);
		}
	}
	
	public void SetFactor(float _factor)
	{	
		factor = _factor;
		
		if(m_meshRenderer != null)
		{
			m_meshRenderer.sharedMaterial.SetFloat("_TintFactor", factor);
		}
		
		if(face != null)
		{
			face.SetFactor(factor);
		}
	}
	
	void Update()
	{
		if(m_putOnDic.Count > 0)
		{
			// At most one finished load is handled per frame; the break is needed because removing
			// from a dictionary during foreach invalidates the enumerator.
			foreach(KeyValuePair<int, CostumeLoadingRequest> kvp in m_putOnDic)
			{
				CostumeLoadingRequest request = kvp.Value;
				
				if(request.abcr.isDone)
				{
					LoadCostume(kvp.Key, request);
					
					// The request is dropped even when LoadCostume returns without creating a
					// costume.
					m_putOnDic.Remove(kvp.Key);
					
					// The rebuild is requested only when no loads remain, so several costumes
					// loading together cause one mesh rebuild.
					if(m_putOnDic.Count == 0)
					{
						m_bNeedUpdateBody = true;
					}
					
					break;
				}
			}
		}
		

		if(m_bNeedUpdateBody)
		{
			UpdateBody();
			
			m_bNeedUpdateBody = false;
		}
		
		if(isArrangementCheck)
		{
			ArrangementUpdate();
		}
	}
	
	/// <summary>
	/// Per-frame PvP behavior: chooses an animation each time the current clip has run its length,
	/// turns toward the ball, and fades the model during a drag.
	/// </summary>
	void ArrangementUpdate()
	{		
		// The timer advances even before animations exist.
		fDelta += Time.deltaTime;
		
		if(m_animation == null)
		{
			return;
		}
		// With nothing playing, GetAnimationLength returns 0, so the first pass chooses an
		// animation at once.
		if(fDelta > GetAnimationLength())
		{
			fDelta = 0;
			
			// 30% chance of a random social animation: Random.Range with ints excludes the upper
			// bound, so anitype is 0, 1 or 2, offsetting from SOCIAL_APPEARANCE; otherwise
			// SOCIAL_IDLE_1, which PlayPvpAnimation ignores if it is already playing.
			float ran = Random.Range(0f, 100f);
			
			if(30 > ran)
			{
				int anitype = Random.Range(0, 3);
				
				PlayPvpAnimation(eAnimation.SOCIAL_APPEARANCE + anitype);
			}
			else
			{
				PlayPvpAnimation(eAnimation.SOCIAL_IDLE_1);
			}
		}
		
		if(BallManager_AI.cur_ball != null && BallManager_AI.cur_ball.gameObject.activeSelf && BallManager_AI.cur_ball.GetState() != eBallState.Fake_Fly)
		{
			// The target's height is set to the model's own so the model turns only around the
			// vertical axis.
			Vector3 targetPos = BallManager_AI.cur_ball.transform.position;
			targetPos.y = transform.position.y;
			transform.LookAt(targetPos);
		}
		else
		{
			transform.LookAt(GameManager_AI.shot_start_pos);
		}
		
		if(GameManager_AI.instance.GetState() == InGameState.SHOT_STEP_1 ||
				GameManager_AI.instance.GetState() == InGameState.PUTT_STEP_1)
		{
			if(GameManager_AI.instance.m_drag_pressed)
			{
				if(shadowScript)
					shadowScript.enabled = false;
				isTransparency = true;
				// Fades at 5 units per second, so a full fade from 1 to 0 takes 0.2 seconds.
				transparencyValue -= Time.deltaTime * 5f;
				
				if(transparencyValue < 0)
				{
					transparencyValue = 0;
				}
			}
			else
			{
				transparencyValue += Time.deltaTime * 5f;
				
				if(transparencyValue > 1)
				{
					transparencyValue = 1;
				}
			}
		}
		else
		{
			transparencyValue += Time.deltaTime * 5f;
			
			if(transparencyValue > 1)
			{
				transparencyValue = 1;
			}
		}
		
		// isTransparency only becomes true when a drag starts; once the fade-in reaches exactly 1
		// the shadow is restored and transparency stops being pushed each frame.
		if(isTransparency)
		{
			SetTransparency(transparencyValue);
			
			if(transparencyValue == 1f)
			{
				if(shadowScript != null)
					shadowScript.enabled = true;
				isTransparency = false;
			}
		}
	}
	
	/// <summary>
	/// Builds the costume from a finished request; a null request, a request with no asset bundle
	/// request, or a failed load adds nothing.
	/// </summary>
	void LoadCostume(int index, CostumeLoadingRequest request)
	{
		if(request == null || request.abcr == null)
		{
			return;
		}
		
		Costume costume = CostumeLoader.LoadCostume_AI(this, request);
		
		if(costume == null)
		{
			return;
		}
		
		// If the index is already worn, the newly loaded costume is not stored.
		if(m_costumeDic.ContainsKey(index) == false)
		{
			if(costume.gameObject.GetComponent<FaceMaker>() != null)
			{
				face = costume.gameObject.GetComponent<FaceMaker>();
				
				if(face != null)
				{
					face.SetColor(skinColor);
					face.SetFactor(factor);
				}
			}
			
			m_costumeDic.Add(index, costume);
		}
	}
	
	void UpdateBody()
	{
		// Starts with every body triangle enabled, then each worn costume disables the triangles
		// listed in its removePoly.
		for(int i = 0; i < m_enablePoly.Length; i++)
		{
			m_enablePoly[i] = true;
		}
		

		foreach(Costume costume in m_costumeDic.Values)
		{
			if(costume == null) return;

			int[] removePoly = costume.removePoly;
			
			for(int i = 0; i < removePoly.Length; i++)
			{
				// Out-of-range triangle numbers are skipped; with 400 polygons, an entry of 500 is
				// ignored.
				if(m_enablePoly.Length > removePoly[i])
				{
					m_enablePoly[removePoly[i]] = false;
				}
			}
		}
		
		List<int> triangleList = new List<int>();
		
		for(int i = 0; i < m_enablePoly.Length; i++)
		{
			if(m_polygon.Length > i)
			{
				Polygon p = m_polygon[i];
				
				if(m_enablePoly[i])
				{
					triangleList.Add(p.index0);
					triangleList.Add(p.index1);
					triangleList.Add(p.index2);
				}
			}
		}
		
		// The vertex channels start from the original mesh so body vertex indices stay valid for
		// the triangles kept above.
		List<Vector3> vertexList = new List<Vector3>(m_originiMesh.vertices);
		List<Vector2> uvList = new List<Vector2>(m_originiMesh.uv);
		List<Vector4> tangentList = new List<Vector4>(m_originiMesh.tangents);
		List<Vector3> normalList = new List<Vector3>(m_originiMesh.normals);
		List<Color> colorList = new List<Color>(m_originiMesh.colors);
		List<BoneWeight> boneWeightList = new List<BoneWeight>(m_originiMesh.boneWeights);
		
		int orgCount = vertexList.Count;
		
		foreach(Costume costume in m_costumeDic.Values)
		{
			if(costume == null) continue;
			
			if(costume.newVertex.Length == 0) continue;
			
			int newIdx = vertexList.Count;
			
			vertexList.AddRange(costume.newVertex);
			uvList.AddRange(costume.newUV);
			tangentList.AddRange(costume.newTangent);
			normalList.AddRange(costume.newNormal);
			colorList.AddRange(costume.newColor);
			boneWeightList.AddRange(costume.newBoneWeight);

			for(int i = 0; i < costume.newTriangle.Length; i++)
			{
				// Costume triangle indices below the body vertex count point at body vertices;
				// higher ones are rebased onto the costume's appended block. With orgCount 1000
				// and an earlier costume having added 200 vertices, newIdx is 1200 and index 1005
				// becomes 1205.
				if(costume.newTriangle[i] < orgCount)
				{
					triangleList.Add(costume.newTriangle[i]);
				}
				else
				{
					triangleList.Add(costume.newTriangle[i] - orgCount + newIdx);
				}
			}
		}
		
		Mesh mesh = new Mesh();
		// Vertices are assigned before triangles because Unity rejects triangle indices that point
		// past the current vertex count.
		mesh.vertices = vertexList.ToArray();
		mesh.triangles = triangleList.ToArray();
		mesh.uv = uvList.ToArray();
		mesh.tangents = tangentList.ToArray();
		mesh.normals = normalList.ToArray();
		mesh.colors = colorList.ToArray();
		mesh.boneWeights = boneWeightList.ToArray();
		// The original bind poses are reused, so bone indices in the appended bone weights must
		// refer to the body renderer's bone array.
		mesh.bindposes = m_originiMesh.bindposes;

		m_meshRenderer.sharedMesh = mesh;
		
		// The tint is read back from the material and pushed to the face again after the mesh
		// swap.
		skinColor = m_meshRenderer.sharedMaterial.GetColor("_TintColor");
		factor = m_meshRenderer.sharedMaterial.GetFloat("_TintFactor");
			
		if(face != null) {
			face.SetColor(skinColor);
			face.SetFactor(factor);
		}
		
		// After a rebuild the body may be shown again and the shadow, costume renderers and putter
		// bone restored.
		VisibleCheck();
	}
	
	// PUBLIC FUNC
	public void PlayAnimation(eAnimation ani)
	{
		// Without an Animation component the request is only stored, and SetAnimation plays it
		// later.
		if(m_animation == null)
		{
			m_initAnimation = ani;
		}
		else
		{
			if(mainChar != null)
			{
				mainChar.RepositionClub();
			}
		
			// Unregistered animations return here, leaving the wrap mode and face timing
			// unchanged.
			if(m_animations.Count > 0 && m_animations.ContainsKey(ani))
			{
				m_currentPlayingAnim = m_animations[ani];
				// Rewind plus Play restarts the clip from its first frame even when it is already
				// playing.
				m_animation.Rewind();
				m_animation.Play(m_animations[ani]);
			}
			else
			{
				return;
			}
			
			// Idle, intro, turn and result animations loop; every other animation is set to hold
			// its last frame.
			switch(ani)
			{
			case eAnimation.LOBBY_IDLE_1:
			case eAnimation.SOCIAL_IDLE_1:
			case eAnimation.CEREMONY_RESULT_1:
			case eAnimation.SHOT_IDLE_DRIVE_1:
			case eAnimation.SHOT_IDLE_DRIVE_2	:
			case eAnimation.SHOT_IDLE_PUTTING_1	:				
			case eAnimation.SHOT_TURN:
			case eAnimation.PVP_INTRO_1:
			case eAnimation.PVP_INTRO_2:
			case eAnimation.PVP_INTRO_3:
			case eAnimation.PVP_INTRO_4:
			case eAnimation.PVP_INTRO_5:
			case eAnimation.CHARACTER_CREATE_IDLE_1:
				
				m_animation.wrapMode = WrapMode.Loop;
				
				break;
			default:
				
				m_animation.wrapMode = WrapMode.ClampForever;
				
				break;
			}
			
			if(face != null)
			{
				// Gives the face the clip length so its timing follows the current animation.
				face.ani_time = m_animation[m_animations[ani]].clip.length;
			}
		}
	}

	/// <summary>
	/// 샷 애니메이션 재생 드라이브/어프로치
	/// </summary>
	public void PlayShotAnimation(ShotState shot_state)	
	{
		if(m_animation != null)
		{
			bool isApproachMode = false;
			// A wedge switches shot animations to the approach set; every other club model uses
			// the drive set.
			if(GameManager_AI.selected_club.model_type == eClubModelType.WEDGE)
			{
				isApproachMode = true;
			}
			else
			{
				isApproachMode = false;
			}
			
			eAnimation ani = eAnimation.MAX;
			
			// Shot states not listed below leave ani at MAX, which is never registered, so nothing
			// plays and the face is not updated.
			if(shot_state == ShotState.SHOT_MAX_POWER || shot_state == ShotState.SHOT_DEINCREASING)
			{
				if(!isApproachMode)
				{
					ani = eAnimation.SHOT_DRIVE_1;
				}
				else
				{
					ani = eAnimation.SHOT_APPROACH_1;
				}
			}
			else if(shot_state == ShotState.SHOT_PLAY)
			{
				if(!isApproachMode)
				{
					ani = eAnimation.SHOT_DRIVE_2;
				}
				else
				{
					ani = eAnimation.SHOT_APPROACH_2;
				}
			}
			else if(shot_state == ShotState.SHOT_CANCEL)
			{
				ani = eAnimation.SHOT_IDLE_DRIVE_1;
			}
			
			if(m_animations.Count > 0 && m_animations.ContainsKey(ani))
			{
				m_animation.Rewind();
				
				AnimationState state = m_animation[m_animations[ani]];
				
				if(shot_state == ShotState.SHOT_MAX_POWER)
				{
					state.wrapMode = WrapMode.ClampForever;
					// Scales playback so the whole clip spans the gauge time: a 2-second clip with
					// a shot_time of 0.5 plays at speed 4.
					state.speed = state.length / GameManager_AI.GetInGameUI().ShotGauge.shot_time;
					state.time = 0;
				}
				else if(shot_state == ShotState.SHOT_DEINCREASING)
				{
					state.wrapMode = WrapMode.ClampForever;
					// The same speed negated, starting from the clip's end, so the swing runs
					// backward while the gauge decreases.
					state.speed = -(state.length / GameManager_AI.GetInGameUI().ShotGauge.shot_time);
					state.time = state.length;
				}
				else if(shot_state == ShotState.SHOT_PLAY)
				{
					state.wrapMode = WrapMode.ClampForever;
				}
				
				m_animation.Play(m_animations[ani]);
			}
			
			if(face != null && m_animations.ContainsKey(ani))
			{
				face.ani_time = m_animation[m_animations[ani]].clip.length;
			}
		}
		else
		{
			// With no Animation component this stores SHOT_IDLE_DRIVE_1 as the animation
			// SetAnimation will play first.
			PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
		}
	}

	public void PvpArrangementCheck(bool isCheck)
	{
		if(isCheck == false)
		{
			// Turning checking off resets the timer, so the next time it is turned on an animation
			// is chosen on the first frame.
			fDelta = 0;
		}
		
		isArrangementCheck = isCheck;
	}

	public void PlayPvpAnimation(eAnimation ani)
	{
		if(m_animations.Count > 0 && m_animations.ContainsKey(ani))
		{
			// Requests for the clip already playing are ignored, so repeated idle choices do not
			// restart it.
			if(m_currentPlayingAnim.Equals(m_animations[ani])) return;
			
			m_currentPlayingAnim = m_animations[ani];
			m_animation.Rewind();
			// CrossFade blends from the current clip instead of cutting, unlike PlayAnimation.
			m_animation.CrossFade(m_animations[ani]);
		}
		else
		{
			return;
		}
		
		switch(ani)
		{
		case eAnimation.SOCIAL_IDLE_1:
			
			m_animation.wrapMode = WrapMode.Loop;
			
			break;
		default:
			
			m_animation.wrapMode = WrapMode.ClampForever;
			
			break;
		}
		
		if(face != null)
		{
			face.ani_time = m_animation[m_animations[ani]].clip.length;
		}
	}	
	
	public void mkFace(FaceMaker.Face type)
	{
		if(face == null)
		{
			return;
		}		
		face.mkFace(type);
	}
	
	/// <summary>
	/// Reverse lookup of the current clip name; returns MAX when nothing has been played through
	/// these methods.
	/// </summary>
	public eAnimation GetCurrentAnimation()
	{
		foreach(KeyValuePair<eAnimation, string> pair in m_animations)
		{
			if(pair.Value == m_currentPlayingAnim)
			{
				return pair.Key;
			}
		}

		return eAnimation.MAX;
	}

	public void PlayAnimationWithOffset(eAnimation ani, float time_offset)
	{
		// The three skill animations are played as the plain drive animation.
		if(ani == eAnimation.SKILL_BOMB || ani == eAnimation.SKILL_WINDCONTROL || ani == eAnimation.SKILL_SAFETY)
		{
			ani = eAnimation.SHOT_DRIVE;
		}

		if(m_animation == null)
		{
			m_initAnimation = ani;
		}
		else
		{
			// Expects ani to be registered in m_animations; the dictionary indexer throws
			// KeyNotFoundException otherwise.
			m_currentPlayingAnim = m_animations[ani];
			m_animation[m_animations[ani]].time = time_offset;
			m_animation.Play(m_animations[ani]);
		}
	}
	
	public void CrossFadeAnimation(eAnimation ani)
	{
		if(m_animation == null)
		{
			m_initAnimation = ani;
		}
		else
		{
			// Same rule as PlayAnimationWithOffset: ani must already be a key in m_animations.
			m_currentPlayingAnim = m_animations[ani];
			m_animation.CrossFade(m_animations[ani]);
		}
	}
	
	public float GetAnimationLength()
	{
		if(m_animation == null) return 0.0f;
		
		AnimationClip clip = m_animation.GetClip(m_currentPlayingAnim);
		if(clip != null)
		{
			return clip.length;
		}
		
		return 0.0f;
	}

	public void RemoveCostumeBones(Costume costume)
	{
		for(int i = 0; i < costume.newCostumeBones.Length; i++)
		{
			Destroy(costume.newCostumeBones[i]);
		}
	}
	
	/// <summary>
	/// Hides the body unless worn costumes cover it: a CLOTH covers both halves, otherwise both a
	/// CLOTH_UP and a CLOTH_DOWN are needed. Costumes still loading do not count.
	/// </summary>
	public void InvisibleCheck()
	{
		if(m_bNeedVisibleCheck == false) return;
		
		if(m_meshRenderer.enabled == true)
		{
			bool isUp = false;
			bool isDown = false;
			foreach(int costumeIndex in m_costumeDic.Keys)
			{
				eEquipType costumeType = IndexSystem.GetCostumeType(costumeIndex);
				
				if(costumeType == eEquipType.CLOTH)
				{
					isUp = true;
					isDown = true;
					break;
				}
				else if(costumeType == eEquipType.CLOTH_UP)
				{
					isUp = true;
					if(isDown) break;
				}
				else if(costumeType == eEquipType.CLOTH_DOWN)
				{
					isDown = true;
					if(isUp) break;
				}
			}
			
			if(!isUp || !isDown)
			{
				m_meshRenderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Shows the body when worn costumes cover both halves, using the same rule as InvisibleCheck;
	/// the shadow and putter bone are then restored whether or not the body became visible.
	/// </summary>
	public void VisibleCheck()
	{
		if(m_bNeedVisibleCheck == false) return;
		
		if(m_meshRenderer.enabled == false)
		{
			bool isUp = false;
			bool isDown = false;
			foreach(int costumeIndex in m_costumeDic.Keys)
			{
				eEquipType costumeType = IndexSystem.GetCostumeType(costumeIndex);
				
				if(costumeType == eEquipType.CLOTH)
				{
					isUp = true;
					isDown = true;
					break;
				}
				else if(costumeType == eEquipType.CLOTH_UP)
				{
					isUp = true;
					if(isDown) break;
				}
				else if(costumeType == eEquipType.CLOTH_DOWN)
				{
					isDown = true;
					if(isUp) break;
				}
			}
			
			if(isUp && isDown)
			{
				m_meshRenderer.enabled = true;
				
			}
		}
		
		if(shadowScript != null)
			shadowScript.enabled = true;
		
		// When m_changeCostume is set, every costume renderer is turned back on once and the flag
		// is cleared.
		if(m_changeCostume == true)
		{
			m_changeCostume = false;
			
			if(m_costumeDic != null)
			{
				foreach(Costume costume in m_costumeDic.Values)
				{
					if(costume == null) continue;
					
					SkinnedMeshRenderer skinnedMeshRenderer = costume.GetComponent<SkinnedMeshRenderer>();
					
					if(skinnedMeshRenderer != null)
					{
						skinnedMeshRenderer.enabled = true;
					}
				}
			}
		}
		
		SetPutterBoneActive();
	}
	
	// OnApplicationQuit시 반드시 호출
	public void ReleaseCostume()
	{
		// Pending loads are released first, then worn costumes; both dictionaries end empty.
		foreach(CostumeLoadingRequest request in m_putOnDic.Values)
		{
			Destroy(request.costumeGameObject);
			if(request.abcr != null &&
				request.abcr.assetBundle != null)
			{
				request.abcr.assetBundle.Unload(true);
			}
		}
		
		m_putOnDic.Clear();
		
		foreach(Costume costume in m_costumeDic.Values)
		{
			// Only costumes that carry an asset bundle are destroyed and unloaded here.
			if(costume != null && costume.assetbundle != null)
			{
				Destroy(costume.gameObject);
				costume.assetbundle.Unload(true);
			}
		}
		
		m_costumeDic.Clear();
	}
	
	public void SetCustom(CharacterCustomize custom)
	{
		CharacterCode cc = custom.char_cd;
		int skin_start_index;
		int body_start_index;
		if (cc == CharacterCode.DEFAULT_GIRL) {
			skin_start_index = g_Skin_startindex;
			body_start_index = g_Body_startindex;
		} else {
			skin_start_index = b_Skin_startindex;
			body_start_index = b_Body_startindex;
		}
		// Hair and face are resolved from the customization presets through the item table and
		// worn via CharacterManager; presets with no table entry are skipped.
		ItemKey hair_key = new ItemKey((int)custom.char_cd, custom.hair_preset, 6);
		Global_BeautyItemInfo hair_item = Global_BeautyItemTable.GetItemInfo (hair_key);
		if(hair_item != null)
		{
			CharacterManager.PutOnCostume(hair_item.item_index);
		}
		
		ItemKey face_key = new ItemKey((int)custom.char_cd, custom.face_preset, 7);
		Global_BeautyItemInfo face_item = Global_BeautyItemTable.GetItemInfo (face_key);
		if(face_item != null)
		{
			CharacterManager.PutOnCostume(face_item.item_index);
		}
		
		ItemKey skin_key = new ItemKey((int)custom.char_cd, custom.skin_preset, 12);
		Color4 color = Global_BeautyItemTable.GetSkinColor(skin_key);
		SetSkinColor(TypeCast.Cast(color));
		
		// Skin color and factor go through SetSkinColor and SetFactor so the material and the face
		// both update.
		float factor = Global_BeautyItemTable.GetSkinFactor(skin_key);
		SetFactor(factor);
		// For example, a girl with body_preset 1 uses body index 9000, and a guy with body_preset
		// 3 uses 9502.
		SetBody((int)cc, body_start_index + custom.body_preset - 1);
	}
	
	/// <summary>
	/// Applies the six body-part scales for a body index to this object's MainChar_AI, creating it
	/// if needed; the second argument of GetBodyScale selects the part named beside it.
	/// </summary>
	public void SetBody(int character_index, int body_index)
	{
		if(mainChar == null)
		{
			if(this.gameObject.GetComponent<MainChar_AI>() == null)
			{
				mainChar = this.gameObject.AddComponent<MainChar_AI>();
			}
			else
			{
				mainChar = this.gameObject.GetComponent<MainChar_AI>();
			}
		}
		mainChar.SetScaleVector(CustomizingState.Pelvis	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 0) ) );
		mainChar.SetScaleVector(CustomizingState.Head	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 1) ) );
		// The Breast_L scale is applied only when character_index equals 3001.
		if(character_index == 3001)
		{
			mainChar.SetScaleVector(CustomizingState.Breast_L	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 2) ) );
		}
		mainChar.SetScaleVector(CustomizingState.Arm_L 	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 3) ) );
		mainChar.SetScaleVector(CustomizingState.Leg_L	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 4) ) );
		mainChar.SetScaleVector(CustomizingState.Shoulder, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 5) ) );
		
		mainChar.body_index = body_index;
	}
	
	/// <summary>
	/// Same scale table applied through SetScaleVector_EX to a caller-supplied MainChar_AI, which
	/// must not be null since it is not created here.
	/// </summary>
	public void SetBody(int character_index, int body_index, MainChar_AI main)
	{
		main.SetScaleVector_EX(CustomizingState.Pelvis	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 0) ) );
		main.SetScaleVector_EX(CustomizingState.Head	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 1) ) );
		if(character_index == 3001)
		{
			main.SetScaleVector_EX(CustomizingState.Breast_L	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 2) ) );
		}
		main.SetScaleVector_EX(CustomizingState.Arm_L 	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 3) ) );
		main.SetScaleVector_EX(CustomizingState.Leg_L	, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 4) ) );
		main.SetScaleVector_EX(CustomizingState.Shoulder, TypeCast.Cast( Global_BeautyItemTable.GetBodyScale(body_index, 5) ) );
		
		main.body_index = body_index;
		
	}
}
