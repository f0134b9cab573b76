/*
 * Drives one skinned character: it keeps a copy of the base body mesh, queues costume loads,
 * rebuilds the body so covered polygons drop out and costume geometry is added, and builds and
 * plays the animation set. SetMeshRenderer must run before any rebuild, because it captures the
 * original mesh and its polygon table. Costume requests wait in m_putOnDic; Update moves one
 * finished request per frame into m_costumeDic, and once the queue is empty UpdateBody merges
 * everything into a new mesh and VisibleCheck may show the body. SetAnimation registers clips from
 * CharacterManager and maps eAnimation values to clip names, which every play method then looks
 * up. In PvP arrangement mode Update also picks random idle or social clips, turns toward the ball
 * and fades the character while the player drags.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;

/// <summary>
/// Shared state: m_costumeDic and m_putOnDic are both keyed by item index, and take-off, visibility
/// and rebuild code reads both or either, so an index belongs to at most one slot group at a time
/// by the rules in CostumeTakeOff(eEquipType).
/// </summary>
public class Character : MonoBehaviour {

    /// <summary>
    /// Awake overwrites this from the GameObject name, and SetCharacterAnimation uses it to choose
    /// the clip name prefix and the CharacterManager clip list.
    /// </summary>
    [ExecuteInEditMode]
    public CharacterCode character_code = CharacterCode.DEFAULT_GUY;

    /// <summary>
    /// Set by PvpArrangementCheck; in ArrangementAnimation only index 0 can trigger the paired
    /// reaction that also notifies GameManager.
    /// </summary>
    [ExecuteInEditMode]
    public int arrangementIndex = -1;

    /// <summary>
    /// One entry per triangle of the original body mesh, built in SetMeshRenderer; m_enablePoly is
    /// parallel to it and says which triangles survive the next UpdateBody.
    /// </summary>
    private Polygon[] m_polygon;
    private bool[] m_enablePoly;

    /// <summary>
    /// Raised when the load queue empties or a worn costume is removed; Update runs UpdateBody once
    /// and clears it, so several changes in one frame cost a single rebuild.
    /// </summary>
    public bool m_bNeedUpdateBody = false;
    private SkinnedMeshRenderer m_meshRenderer;
    /// <summary>
    /// Untouched copy of the body mesh; every UpdateBody starts from it, so removed polygons come
    /// back when the covering costume is taken off instead of staying lost in the last built mesh.
    /// </summary>
    private Mesh m_originiMesh;

    /// <summary>
    /// Costumes already built and attached, keyed by item index; m_putOnDic below holds requests
    /// whose asset bundle may still be loading.
    /// </summary>
    private Dictionary<int, Costume> m_costumeDic = new Dictionary<int, Costume>();
    private Dictionary<int, CostumeLoadingRequest> m_putOnDic = new Dictionary<int, CostumeLoadingRequest>();

    private Animation m_animation;
    private eAnimation m_initAnimation;
    /// <summary>
    /// Maps an eAnimation value to the clip name registered on the Animation component; filled in
    /// SetAnimation by enumeration position.
    /// </summary>
    private Dictionary<eAnimation, string> m_animations = new Dictionary<eAnimation, string>();

    /// <summary>
    /// Name of the clip last started through PlayAnimation or its variants; GetAnimationLength and
    /// GetCurrentAnimation read it.
    /// </summary>
    private string m_currentPlayingAnim = string.Empty;

    /// <summary>
    /// While true, InvisibleCheck and VisibleCheck may toggle the body renderer by clothing
    /// coverage; DisableVisibleCheck clears it for good.
    /// </summary>
    private bool m_bNeedVisibleCheck = true;
    /// <summary>
    /// Skill timing: Update adds frame time to m_fSkillDelta until it reaches the current clip
    /// length, then calls skillAction once and drops it.
    /// </summary>
    private bool m_bSkillAction = false;
    private float m_fSkillDelta = 0;

    /// <summary>
    /// Cached tint values; they are read back from the material after SetMeshRenderer and after
    /// each rebuild, and pushed to the face so it matches the body.
    /// </summary>
    private Color skinColor = new Color( 1f, 1f, 1f, 1f );
    private float factor = 0.84f;
    public bool in_lobby = false;

    /// <summary>
    /// Base item indices for body presets; SetCustom adds body_preset minus one, so a girl with
    /// body_preset 3 gets 9000 + 3 - 1 = 9002.
    /// </summary>
    private int g_Skin_startindex = 8000;
    private int g_Body_startindex = 9000;

    private int b_Skin_startindex = 8500;
    private int b_Body_startindex = 9500;

    public bool m_changeCostume = false; // 외형 관련 작업

    /// <summary>
    /// Kept in 0..1; ArrangementUpdate moves it by 5 per second, so a full fade out or in takes
    /// about 0.2 seconds.
    /// </summary>
    public float transparencyValue = 1.0f;

    private MainChar mainChar = null;
    /// <summary>
    /// Finds the MainChar component on this GameObject or adds one the first time it is read; code
    /// that reads the mainChar field directly sees null until this property, SetMainChar or SetBody
    /// has run.
    /// </summary>
    public MainChar MainChar
    {
        get
        {
            if ( mainChar == null )
            {
                if ( this.gameObject.GetComponent<MainChar>() == null )
                {
                    mainChar = this.gameObject.AddComponent<MainChar>();
                }
                else
                {
                    mainChar = this.gameObject.GetComponent<MainChar>();
                }
            }

            return mainChar;
        }
    }
	// Use this for initialization
	void Awake () {
        // Names containing "arang" in any letter case pick DEFAULT_GIRL; every other name picks
        // DEFAULT_GUY.
        isSetAnimation = false;
        m_changeCostume = false;
        if ( this.gameObject.name.ToLower().Contains("arang") )
        {
            character_code = CharacterCode.DEFAULT_GIRL;
        }
        else 
        {
            character_code = CharacterCode.DEFAULT_GUY;
        }
        // Removes any Animation component present in the scene so SetCharacterAnimation, which
        // refuses to run when one exists, can add a fresh one.
        if ( this.animation != null )
        {
            DestroyImmediate(this.animation);
        }
	}

    public FaceMaker face;

    /// <summary>
    /// Builds animations right away with club index 0 when CharacterManager allows it, then makes
    /// sure MainChar exists.
    /// </summary>
    public void Start()
    {
        if ( CharacterManager.Instance.isAnimationSetting )
        {
            SetAnimation(0);
        }
        SetMainChar();

        // The first child carrying FS_ShadowSimple is cached and hidden; VisibleCheck or the end
        // of an arrangement fade turns it back on.
        for ( int i = 0; i < transform.childCount; ++i )
        {
            Transform item = transform.GetChild(i);
            if ( item )
            {
                shadowScript = item.GetComponent<FS_ShadowSimple>();
                if ( shadowScript != null )
                {
                    shadowScript.enabled = false;
                    break;
                }
            }
        }
    }

    void Update()
    {
        // Finishes at most one completed request per frame: the key is removed inside the
        // enumeration, so the loop must break at once. A request whose LoadCostume fails is still
        // dropped from the queue.
        if( m_putOnDic.Count > 0 )
        {
            Dictionary<int, CostumeLoadingRequest>.Enumerator enu = m_putOnDic.GetEnumerator();
            while ( enu.MoveNext() )
            {
                if ( enu.Current.Value.abcr.isDone )
                {
                    LoadCostume(enu.Current.Key, enu.Current.Value);
                    m_putOnDic.Remove(enu.Current.Key);
                    // The rebuild is flagged only when the last pending request is handled, so a
                    // batch of costumes is merged into the body in one pass.
                    if(m_putOnDic.Count == 0)
                    {
                        m_bNeedUpdateBody = true;
                    }
                    break;
                }
            }
        }

        if( m_bNeedUpdateBody )
        {
            UpdateBody();
            m_bNeedUpdateBody = false;
        }

        if ( isArrangementCheck )
        {
            ArrangementUpdate();
        }

        // Compares against the length of whatever clip is current; when GetAnimationLength returns
        // 0 the callback fires on the next frame.
        if(m_bSkillAction)
        {
            m_fSkillDelta += Time.deltaTime;
            if(m_fSkillDelta >= GetAnimationLength())
            {
                m_fSkillDelta = 0;
                m_bSkillAction = false;
                if(skillAction != null)
                {
                    skillAction();
                    skillAction = null;
                }
            }
        }   
	}
    

    /// <summary>
    /// Same lookup as the MainChar property, but callable without reading a value; it does nothing
    /// once the field is set.
    /// </summary>
    public void SetMainChar()
    {
        if (mainChar != null)
        {
            return;
        }
        if (this.gameObject.GetComponent<MainChar>() == null)
        {
            this.mainChar = this.gameObject.AddComponent<MainChar>();
        }
        else
        {
            this.mainChar = this.gameObject.GetComponent<MainChar>();
        }
    }
    
    /// <summary>
    /// Activates the putter bone only when it is inactive and repositions the club at that moment;
    /// with no MainChar yet it does nothing.
    /// </summary>
    public void SetPutterBoneActive()
    {
        if ( mainChar != null )
        {
            if( !mainChar.putter_bone.gameObject.activeSelf )
            {
                mainChar.putter_bone.gameObject.SetActive(true);
                mainChar.RepositionClub();
            }
        }

    }

    /// <summary>
    /// Forces the body renderer on and stops InvisibleCheck and VisibleCheck from changing it
    /// again; needs SetMeshRenderer to have run first.
    /// </summary>
    public void DisableVisibleCheck()
    {
        m_meshRenderer.enabled = true;
        m_bNeedVisibleCheck = false;
    }

    /// <summary>
    /// Must run before any costume rebuild or visibility check, since those use m_meshRenderer,
    /// m_originiMesh and m_polygon. The material is instantiated so tint and transparency changes
    /// touch only this character, and the renderer stays off until VisibleCheck sees both halves
    /// covered.
    /// </summary>
    public void SetMeshRenderer(SkinnedMeshRenderer meshRenderer)
    {
        m_meshRenderer = meshRenderer;
        m_meshRenderer.sharedMaterial = (Material)Instantiate(meshRenderer.sharedMaterial);
        m_meshRenderer.enabled = false;
        Mesh tempMesh = meshRenderer.sharedMesh;

        // Copies each channel into a new Mesh so the base data survives later replacements of
        // sharedMesh by UpdateBody.
        m_originiMesh = new Mesh();
        m_originiMesh.vertices = tempMesh.vertices;
        m_originiMesh.triangles = tempMesh.triangles;
        m_originiMesh.uv = tempMesh.uv;
        m_originiMesh.colors = tempMesh.colors;
        m_originiMesh.normals = tempMesh.normals;
        m_originiMesh.tangents = tempMesh.tangents;
        m_originiMesh.boneWeights = tempMesh.boneWeights;
        m_originiMesh.bindposes = tempMesh.bindposes;

        skinColor = m_meshRenderer.sharedMaterial.GetColor("_TintColor");
        factor = m_meshRenderer.sharedMaterial.GetFloat("_TintFactor");

        if ( face != null )
        {
            face.SetColor( skinColor );
            face.SetFactor( factor );
        }

        // Triangle indices come in threes; with 300 indices there are 100 polygons, and polygon 5
        // takes indices 15, 16 and 17.
        int[] tirs = meshRenderer.sharedMesh.triangles;
        m_polygon = new Polygon[tirs.Length / 3];
        for (int i = 0; i < tirs.Length / 3; ++i )
        {
            m_polygon[i] = new Polygon(i, tirs[i * 3], tirs[i * 3 + 1], tirs[i * 3 + 2]);
        }

        m_enablePoly = new bool[m_polygon.Length];
    }

    /// <summary>
    /// Both bone getters read from m_meshRenderer, so they need SetMeshRenderer first.
    /// </summary>
    public Transform GetRootBone()
    {
        return m_meshRenderer.rootBone;
    }

    public Transform[] GetBones()
    {
        return m_meshRenderer.bones;
    }

    /// <summary>
    /// Queues raw costume data with no item table check and no take-off; Dictionary.Add throws if
    /// the index is already queued.
    /// </summary>
    public void PutOnCostume_Test(int index, byte[] costumeData)
    {
        m_putOnDic.Add(index, CostumeLoader.LoadCostumeRequest(costumeData));
    }

    /// <summary>
    /// Items of type CLUBSET are looked up in the beauty table and all others in the clothes table;
    /// an index missing from its table is ignored. The slot is cleared before queuing, including
    /// any pending request of the same slot.
    /// </summary>
    public void PutOnCostume(int index, byte[] costumeData)
    {
        if ( Shared.IndexSystem.GetType( index ) == Shared.IndexSystem.eIndexType.CLUBSET )
        {
            Shared.Global_BeautyItemInfo beauty = Shared.Global_BeautyItemTable.GetItemInfo( index );
            if ( beauty == null )
            {
                return;
            }
        }
        else
        {
            Shared.Global_ClothesItemInfo clothe = Shared.Global_ClothesItemTable.GetItemInfo( index );
            if ( clothe == null )
            {
                return;
            }
        }

        CostumeTakeOff( index );
        if ( !m_putOnDic.ContainsKey( index ) )
        {
            bool bload = false;
            // The loader gets true here only when this GameObject is inactive.
            if ( this.gameObject.activeSelf == false )
            {
                bload = true;
            }
            m_putOnDic.Add( index, CostumeLoader.LoadCostumeRequest_Compressed( costumeData, bload ) );
        }

    }

    /// <summary>
    /// Builds the costume at once from a ready request instead of queuing it. Nothing here raises
    /// m_bNeedUpdateBody, so the body is rebuilt only if take-off or some other call raises it.
    /// </summary>
    public void PutOnCostume(int index, CostumeLoadingRequest costumeReq)
    {
        if ( Shared.IndexSystem.GetType( index ) == Shared.IndexSystem.eIndexType.CLUBSET )
        {
            Shared.Global_BeautyItemInfo beauty = Shared.Global_BeautyItemTable.GetItemInfo( index );
            if ( beauty == null )
            {
                return;
            }
        }
        else
        {
            Shared.Global_ClothesItemInfo clothe = Shared.Global_ClothesItemTable.GetItemInfo( index );
            if ( clothe == null )
            {
                return;
            }
        }

        CostumeTakeOff( index );
        if ( !m_putOnDic.ContainsKey( index ) )
        {
            Costume tempCostume = CostumeLoader.LoadCostume( this, costumeReq );

            if ( tempCostume == null )
            {
                return;
            }

            // A costume carrying a FaceMaker becomes the face, and the current skin tint and
            // factor are applied to it right away.
            if ( tempCostume.gameObject.GetComponent<FaceMaker>() != null )
            {
                face = tempCostume.gameObject.GetComponent<FaceMaker>();
                if ( face != null )
                {
                    face.SetColor( skinColor );
                    face.SetFactor( factor );
                }
            }
            m_costumeDic.Add( index, tempCostume );
        }
    }

    /// <summary>
    /// Resolves the item index to its slot type and applies the slot rules of the overload below.
    /// </summary>
    public void CostumeTakeOff(int index)
    {
        eEquipType comp_index = IndexSystem.GetCostumeType(index);

        CostumeTakeOff(comp_index);
    }

    /// <summary>
    /// Rules: the same slot type is always removed; putting on a full outfit (CLOTH) also removes
    /// tops and bottoms, and putting on a top or bottom removes a full outfit. Example: with
    /// CLOTH_UP and CLOTH_DOWN worn, a CLOTH removes both; with CLOTH worn, a CLOTH_UP removes the
    /// CLOTH.
    /// </summary>
    public void CostumeTakeOff(eEquipType wantEquipType)
    {
        // 벗어야하는 놈이 list, 를 만들어야함
        List<int> removelist = new List<int>();
        

        // Costumes still loading are taken off by the same rules as the worn ones.
        List<int> keys = new List<int>(m_costumeDic.Keys);
        keys.AddRange(m_putOnDic.Keys);
        eEquipType eachType;
        foreach (int index in keys)
        {
            eachType = IndexSystem.GetCostumeType( index );

            if ( wantEquipType == eachType )
            {
                removelist.Add( index );
            }
            // 슈트는 모조건 캐릭터와 관계된것들
            else if(wantEquipType == eEquipType.CLOTH)
            {
                if (eachType == eEquipType.CLOTH || eachType == eEquipType.CLOTH_UP || eachType == eEquipType.CLOTH_DOWN)
                {
                    removelist.Add( index );
                }
            }
            // 상의거나 하의는 슈트라。
            else if ( wantEquipType == eEquipType.CLOTH_UP || wantEquipType == eEquipType.CLOTH_DOWN )
            {
                if ( eachType == eEquipType.CLOTH )
                {
                    removelist.Add( index );
                }
            }
        }

        // A pending request has its object destroyed, and its bundle is unloaded only if the load
        // finished. A worn costume has its added bones destroyed, then its object and bundle; then
        // a rebuild is flagged and the body may be hidden if tops and bottoms no longer cover it.
        for( int i = 0; i < removelist.Count; ++i )
        {
            int currentIndex = removelist[i];
            CostumeLoadingRequest req;
            if (m_putOnDic.TryGetValue(currentIndex, out req))
            {
                m_putOnDic.Remove(currentIndex);
                Destroy(req.costumeGameObject);
                if (req.abcr != null && req.abcr.isDone && req.abcr.assetBundle != null)
                {
                    req.abcr.assetBundle.Unload(true);
                }
            }

            Costume costTemp = null;
            if (m_costumeDic.TryGetValue(currentIndex, out costTemp))
            {
                m_costumeDic.Remove(currentIndex);
                AssetBundle assetBundle = costTemp.assetbundle;
                RemoveCostumeBones(costTemp);
                Destroy(costTemp.gameObject);
                if( assetBundle != null )
                {
                    assetBundle.Unload(true);
                }
                m_bNeedUpdateBody = true;
                InvisibleCheck();
            }
        }

    }

    /// <summary>
    /// Counts a costume as worn while its load is still pending, not only once built.
    /// </summary>
    public bool WearCostume(int index)
    {
        if(m_costumeDic.ContainsKey(index))
        {
            return true;
        }
        else if(m_putOnDic.ContainsKey(index))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Zero or less hides the body and every costume that has a "_transparency" property; any
    /// positive value shows them again, which also overrides what the visibility checks chose.
    /// Costumes whose material lacks the property are left as they are.
    /// </summary>
    public void SetTransparency(float value)
    {
        if(m_meshRenderer != null)
        {
            if( value <= 0 )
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
            Dictionary<int, Costume>.Enumerator enu = m_costumeDic.GetEnumerator();
            while(enu.MoveNext())
            {
                Costume costume = enu.Current.Value;
                if( costume == null )
                {
                    continue;
                }
                SkinnedMeshRenderer costumeMeshRender = costume.GetComponent<SkinnedMeshRenderer>();
                if(costumeMeshRender != null && costumeMeshRender.sharedMaterial.HasProperty( "_transparency" ))
                {
                    if( value <= 0 )
                    {
                        costumeMeshRender.enabled = false;
                    }
                    else 
                    {
                        costumeMeshRender.enabled = true;
                    }
                    costumeMeshRender.sharedMaterial.SetFloat("_transparency", value);
                }
            }
        }
    }

    /// <summary>
    /// Stores the tint and writes it to the body material and the face; SetMeshRenderer and
    /// UpdateBody later re-read the cached value from the material.
    /// </summary>
    public void SetSkinColor(Color color)
    {
        skinColor = color;
        if(m_meshRenderer != null)
        {
            m_meshRenderer.sharedMaterial.SetColor( "_TintColor", skinColor );
        }
        if ( face != null )
        {
            face.SetColor( skinColor );
        }
    }

    /// <summary>
    /// Same path as SetSkinColor for the tint factor.
    /// </summary>
    public void SetFactor( float _factor)
    {
        factor = _factor;
        if ( m_meshRenderer != null )
        {
            m_meshRenderer.sharedMaterial.SetFloat( "_TintFactor", factor );
        }
        if ( face != null )
        {
            face.SetFactor( factor );
        }
    }

    /// <summary>
    /// Called from Update when a queued bundle is done. A null request, a null bundle request or a
    /// null loader result leaves m_costumeDic as it is; only the first costume recorded for an
    /// index is kept.
    /// </summary>
    private void LoadCostume(int index, CostumeLoadingRequest request)
    {
        if(request == null || request.abcr == null)
        {
            return;
        }
        Costume tempCostume = CostumeLoader.LoadCostume(this, request);

        if( tempCostume == null )
        {
            return;
        }
        
        if (!m_costumeDic.ContainsKey(index))
        {
            if (tempCostume.gameObject.GetComponent<FaceMaker>() != null)
            {
                face = tempCostume.gameObject.GetComponent<FaceMaker>();

                if (face != null)
                {
                    face.SetColor(skinColor);
                    face.SetFactor(factor);
                }
            }
            m_costumeDic.Add(index, tempCostume);
        }
        
    }

    /// <summary>
    /// Rebuild in four steps: enable every base polygon, disable those listed in any worn costume's
    /// removePoly, copy the original vertex channels, then append each costume's vertices and
    /// triangles.
    /// </summary>
    private void UpdateBody()
    {
        for (int i = 0; i < m_enablePoly.Length; ++i)
        {
            m_enablePoly[i] = true;
        }

        Dictionary<int, Costume>.Enumerator enu = m_costumeDic.GetEnumerator();
        while (enu.MoveNext())
        {
            Costume costume = enu.Current.Value;
            if( costume == null )
            {
                return;
            }

            int[] remove_Poly = costume.removePoly;

            // Out-of-range polygon indices from a costume are skipped instead of indexing past the
            // array.
            for (int i = 0; i < remove_Poly.Length; ++i)
            {
                if (m_enablePoly.Length > remove_Poly[i])
                {
                    m_enablePoly[remove_Poly[i]] = false;
                }
            }
        }

        List<int> tris = new List<int>();

        for (int i = 0; i < m_enablePoly.Length; ++i)
        {
            if (m_polygon.Length > i)
            {
                Polygon poly = m_polygon[i];
                if (m_enablePoly[i])
                {
                    tris.Add(poly.index0);
                    tris.Add(poly.index1);
                    tris.Add(poly.index2);
                }
            }
        }

        // All channels start from the original body so the appended costume data stays parallel to
        // the vertex list; each costume's new arrays must have the same length as its newVertex.
        List<Vector3> finalVertex = new List<Vector3>(m_originiMesh.vertices);
        List<Vector2> finalUpdate = new List<Vector2>(m_originiMesh.uv);
        List<Vector4> finalTangent = new List<Vector4>(m_originiMesh.tangents);
        List<Vector3> finalNormal = new List<Vector3>(m_originiMesh.normals);
        List<Color> finalColor = new List<Color>(m_originiMesh.colors);
        List<BoneWeight> finalBoneWeight = new List<BoneWeight>(m_originiMesh.boneWeights);

        int originVertexCount = finalVertex.Count;
        enu = m_costumeDic.GetEnumerator();
        while (enu.MoveNext())
        {
            Costume costume = enu.Current.Value;
            if( costume == null )
            {
                continue;
            }
            if (costume.newVertex.Length <= 0)
            {
                continue;
            }
            // Costume triangle indices below originVertexCount point at body vertices and are
            // kept; higher ones point at the costume's own vertices and are shifted to where they
            // were appended. With a 1000-vertex body and a first costume adding 200, the second
            // costume starts at 1200, so its index 1005 becomes 1005 - 1000 + 1200 = 1205.
            int vertexCount = finalVertex.Count;

            finalVertex.AddRange(costume.newVertex);
            finalUpdate.AddRange(costume.newUV);
            finalTangent.AddRange(costume.newTangent);
            finalNormal.AddRange(costume.newNormal);
            finalColor.AddRange(costume.newColor);
            finalBoneWeight.AddRange(costume.newBoneWeight);

            for (int i = 0; i < costume.newTriangle.Length; ++i)
            {
                if (costume.newTriangle[i] < originVertexCount)
                {
                    tris.Add(costume.newTriangle[i]);
                }
                else
                {
                    tris.Add(costume.newTriangle[i] - originVertexCount + vertexCount);
                }
            }
        }
        
        Mesh finalMesh = new Mesh();
        finalMesh.vertices = finalVertex.ToArray();
        finalMesh.triangles = tris.ToArray();
        finalMesh.uv = finalUpdate.ToArray();
        finalMesh.tangents = finalTangent.ToArray();
        finalMesh.normals = finalNormal.ToArray();
        finalMesh.colors = finalColor.ToArray();
        finalMesh.boneWeights = finalBoneWeight.ToArray();
        // Bind poses come from the original mesh only, so costume bone weights must refer to the
        // body's bone list.
        finalMesh.bindposes = m_originiMesh.bindposes;

        m_meshRenderer.sharedMesh = finalMesh;

        // The tint is re-read from the material after the swap and pushed to the face, then
        // VisibleCheck may show the body.
        skinColor = m_meshRenderer.sharedMaterial.GetColor("_TintColor");
        factor = m_meshRenderer.sharedMaterial.GetFloat("_TintFactor");
        if (face != null)
        {
            face.SetColor(skinColor);
            face.SetFactor(factor);
        }

        VisibleCheck();
    }

    /// <summary>
    /// Becomes true only after SetCharacterAnimation succeeds; until then each SetAnimation call
    /// tries the build again.
    /// </summary>
    private bool isSetAnimation = false;

    // 캐릭마다 애니메이션 셋팅
    private bool SetCharacterAnimation(int index)
    {
        // Returns false without adding clips when CharacterManager has no clips for this character
        // or an Animation component already exists.
        if ( !CharacterManager.Instance.animation_dictionary.ContainsKey( character_code ) )
        {
            return false;
        }
        if(gameObject.GetComponent<Animation>())
        {
            return false;
        }

        Animation tempAnim = gameObject.AddComponent<Animation>();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        bool isAdded = false;

        // For each eAnimation value the wanted name is prefix, variant and enum name: "g_" for the
        // girl, "b_" for the guy, then a club-based variant for the three social clips and "01_"
        // for the rest. Example: guy, index 1, SOCIAL_WIN gives "b_03_SOCIAL_WIN".
        for (int i = 0; i < (int)eAnimation.MAX; ++i)
        {
            eAnimation ani = (eAnimation)i;

            string aniName = ani.ToString();

            foreach (AnimationState item in CharacterManager.Instance.animation_dictionary[character_code])
            {
                isAdded = false;
                builder.Length = 0;
                if( character_code == CharacterCode.DEFAULT_GIRL )
                {
                    builder.Append( "g_" );

                }else if( character_code == CharacterCode.DEFAULT_GUY )
                {
                    builder.Append( "b_" ); 
                }

                // 예외적인 부분： 0퍼팅 1드라이브 2아이언(5,6,7,8,9) 3어프로치(13,14,15,16) 4피칭(11) 5샌드(10)
                switch(ani)
                {
                    case eAnimation.SOCIAL_APPEARANCE:
                    case eAnimation.SOCIAL_LOSE:
                    case eAnimation.SOCIAL_WIN:
                        switch (index)
                        {
                            case 0://퍼터
                                builder.Append( "01_" );
                                break;
                            case 1://드라이버
                                builder.Append( "03_" );
                                break;
                            case 2://아이언
                                builder.Append( "02_" );
                                break;
                            case 4://피칭
                                builder.Append( "05_" );
                                break;
                            case 5://샌드
                                builder.Append( "06_" );
                                break;
                            case 6://어프로치
                                builder.Append( "02_" );
                                break;
                            case 7://어프로치
                                builder.Append( "03_" );
                                break;
                            default://기본
                                builder.Append( "01_" );
                                break;
                        }
                        break;
                    default:
                        builder.Append( "01_" );
                        break;
                }
                builder.Append( aniName );


                if (item.clip != null && item.name.Equals(builder.ToString()))
                {
                    tempAnim.AddClip(item.clip, item.name);
                    isAdded = true;
                    break;
                }
            }

            // Fallbacks: a missing social clip is replaced by an empty clip under the bare enum
            // name, and a guy missing any other clip borrows the girl's "g_01_" clip of the same
            // name.
            if (isAdded == false)
            {
                switch(ani)
                {
                    case eAnimation.SOCIAL_APPEARANCE:
                    case eAnimation.SOCIAL_LOSE:
                    case eAnimation.SOCIAL_WIN:
                        AnimationClip temp = new AnimationClip();
                        tempAnim.AddClip(temp, ani.ToString());
                        isAdded = true;
                        break;
                }
                if (isAdded == false && character_code == CharacterCode.DEFAULT_GUY)
                {
                    foreach (AnimationState item in CharacterManager.Instance.animation_dictionary[CharacterCode.DEFAULT_GIRL])
                    {
                        builder.Length = 0;
                        builder.Append( "g_01_" );
                        builder.Append( aniName );

                        if (item.clip != null && item.name.Equals(builder.ToString()))
                        {
                            tempAnim.AddClip(item.clip, item.name);
                            isAdded = true;
                            break;
                        }
                    }
                }
            }
        }

        return true;
    }

    public void SetAnimation(int character_index, eAnimation ani = eAnimation.MAX)
    {

        // The first call builds the clips and maps each state to the eAnimation value with the
        // same position, so a clip state at position i is taken as eAnimation value i; the mapping
        // lines up only when clips were added in enum order with none skipped.
        if (!isSetAnimation)
        {
            isSetAnimation = SetCharacterAnimation(character_index);
            m_animation = this.animation;

            m_animations = new Dictionary<eAnimation, string>();
            int i = 0;
            foreach (AnimationState item in m_animation)
            {
                m_animations.Add((eAnimation)i, item.name);
                i++;
            }

            // MAX means no explicit choice, so the animation requested before clips existed, kept
            // in m_initAnimation, is played.
            PlayAnimation(ani == eAnimation.MAX ? m_initAnimation : ani);

            // AlwaysAnimate keeps the clip advancing while the character is off screen.
            animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }
        else
        {
            PlayAnimation(ani == eAnimation.MAX ? m_initAnimation : ani);
        }


    }

    /// <summary>
    /// Before SetAnimation has built clips, the request is only remembered in m_initAnimation.
    /// Afterwards an unmapped value returns right after the club is repositioned; a mapped one
    /// rewinds and either starts the clip at once or crossfades into it.
    /// </summary>
    public void PlayAnimation(eAnimation ani, bool fade = false)
    {
        if (m_animation == null)
        {
            m_initAnimation = ani;
        }
        else
        {
            if (mainChar != null)
            {
                mainChar.RepositionClub();
            }

            if ( m_animations.Count > 0 && m_animations.ContainsKey(ani) )
            {
                m_currentPlayingAnim = m_animations[ani];
                m_animation.Rewind();
                if (!fade)
                {
                    m_animation.Play( m_animations[ani]);
                }
                else
                {
                    m_animation.CrossFade(m_animations[ani]);
                }
            }
            else
            {
                return;
            }
            // The guy hides the driver when playing SOCIAL_LOSE.
            if(character_code == CharacterCode.DEFAULT_GUY && ani == eAnimation.SOCIAL_LOSE && mainChar != null )
            {
                mainChar.ActiveTool( eClubDetailType.DRIVER, false);
            }
            // The listed idle and intro clips loop; every other clip uses ClampForever and holds
            // its last frame.
            switch ( ani )
            {
                case eAnimation.PVP_INTRO_1:
                case eAnimation.PVP_INTRO_2:
                case eAnimation.PVP_INTRO_3:
                case eAnimation.PVP_INTRO_4:
                case eAnimation.PVP_INTRO_5:
                case eAnimation.CEREMONY_RESULT_1:
                case eAnimation.SHOT_IDLE_DRIVE_1:
                case eAnimation.SHOT_IDLE_DRIVE_2:
                case eAnimation.SHOT_IDLE_PUTTING_1:
                case eAnimation.SOCIAL_REACTION:
                case eAnimation.SOCIAL_REACTION_2:
                case eAnimation.LOBBY_IDLE_1:
                case eAnimation.SHOT_TURN:
                case eAnimation.CHARACTER_CREATE_IDLE_1:
                case eAnimation.SOCIAL_IDLE_1:
                    m_animation.wrapMode = WrapMode.Loop;
                    break;
                default:
                    m_animation.wrapMode = WrapMode.ClampForever;
                    break;
            }

            if (face != null)
            {
                face.ani_time = m_animation[m_animations[ani]].clip.length;
            }
        }
    }

    /// <summary>
    /// Wedge clubs use approach clips and all other clubs use drive clips. SHOT_CANCEL plays the
    /// drive idle, and any state not listed leaves the value at MAX, so nothing starts.
    /// </summary>
    public void PlayShotAnimation(ShotState shot_state)
    {
        if (m_animation != null)
        {
            bool isApproach = false;
            if (GameManager.selected_club.model_type == eClubModelType.WEDGE)
            {
                isApproach = true;
            }
            else
            {
                isApproach = false;
            }

            eAnimation ani = eAnimation.MAX;

            if (shot_state == ShotState.SHOT_INCREASING || shot_state == ShotState.SHOT_DEINCREASING)
            {
                if (!isApproach)
                {
                    ani = eAnimation.SHOT_DRIVE_1;
                }
                else
                {
                    ani = eAnimation.SHOT_APPROACH_1;
                }
            }
            else if (shot_state == ShotState.SHOT_PLAY)
            {
                if (!isApproach)
                {
                    ani = eAnimation.SHOT_DRIVE_2;
                }
                else
                {
                    ani = eAnimation.SHOT_APPROACH_2;
                }
            }
            else if (shot_state == ShotState.SHOT_CANCEL)
            {
                ani = eAnimation.SHOT_IDLE_DRIVE_1;
            }

            if (m_animations.Count > 0 && m_animations.ContainsKey(ani) )
            {
                m_animation.Rewind();
                AnimationState tempState = m_animation[m_animations[ani]];

                // While the gauge rises the clip is stretched to the gauge time: a 2-second clip
                // with shot_time 1 gets speed 2. While it falls the speed is negative and playback
                // starts at the end, so the swing runs backward.
                if (shot_state == ShotState.SHOT_INCREASING)
                {
                    tempState.wrapMode = WrapMode.ClampForever;
                    tempState.speed = tempState.length / GameManager.GetInGameUI().ShotGauge.shot_time;
                    tempState.time = 0;

                }
                else if(shot_state == ShotState.SHOT_DEINCREASING)
                {
                    tempState.wrapMode = WrapMode.ClampForever;
                    tempState.speed = -(tempState.length / GameManager.GetInGameUI().ShotGauge.shot_time);
                    tempState.time = tempState.length;
                }
                else if (shot_state == ShotState.SHOT_PLAY)
                {
                    tempState.wrapMode = WrapMode.ClampForever;
                }
                
                m_animation.Play(m_animations[ani]);
            }

            if (face != null && m_animations.ContainsKey(ani))
            {
                face.ani_time = m_animation[m_animations[ani]].clip.length;
            }
        }
        else
        {
            // Without animations the idle request is stored through PlayAnimation and played once
            // SetAnimation runs.
            PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
        }
    }

    System.Action skillAction;

    /// <summary>
    /// Random.Range with ints excludes the top, so one of the three values SKILL_BOMB, SKILL_BOMB +
    /// 1 or SKILL_BOMB + 2 plays; Update calls onComplete after that clip's length has passed.
    /// </summary>
    public void PlaySkillAnimation(System.Action onComplete)
    {
        m_bSkillAction = true;
        int nRandom = UnityEngine.Random.Range(0, 3);
        PlayAnimation(eAnimation.SKILL_BOMB + nRandom);
        skillAction = onComplete;
    }

    /// <summary>
    /// Turning the check off resets the timer, so the next time it is turned on the first random
    /// clip waits a full clip length.
    /// </summary>
    public void PvpArrangementCheck(bool isCheck, int index = -1)
    {
        if (!isCheck)
        {
            fDelta = 0;
        }
        isArrangementCheck = isCheck;
        arrangementIndex = index;
    }
    private float fDelta = 0.0f;
    private bool isArrangementCheck = false;
    /// <summary>
    /// Each time the accumulated time passes the current clip length a new random clip is chosen.
    /// The character then faces the ball on its own height, or the current PvP player on a hole-in,
    /// or the shot start point when there is no live ball.
    /// </summary>
    private void ArrangementUpdate()
    {
        if(m_animation == null)
        {
            return;
        }
        fDelta += Time.deltaTime;
        if(fDelta > GetAnimationLength())
        {
            fDelta = 0;
            ArrangementAnimation();
        }
        if(BallManager.cur_ball != null && BallManager.cur_ball.gameObject.activeSelf && BallManager.cur_ball.GetState() != eBallState.Fake_Fly)
        {
            // 홀컵에 들어갔을 경우의 예외
            if ( GameManager.shot_result == eShotResultType.HOLE_IN )
            {
				InGameUserMeta userData = GameManager.GetUserData(GameManager.cur_pvp_user_order);
                if ( userData != null )
                {
                    Vector3 lookPos = userData.character.transform.localPosition;
                    lookPos.y = this.transform.localPosition.y;
                    transform.LookAt( lookPos );
                }
            }
            else
            {
                Vector3 lookPos = BallManager.cur_ball.transform.position;
                lookPos.y = this.transform.position.y;
                transform.LookAt( lookPos );
            }
        }
        else
        {
            transform.LookAt(GameManager.shot_start_pos);
        }

        // During the aim steps a drag fades the character out and hides the shadow; otherwise, and
        // in every other state, it fades back in.
        if(GameManager.instance.GetState() == InGameState.SHOT_STEP_1 || GameManager.instance.GetState() == InGameState.PUTT_STEP_1)
        {
            if(GameManager.instance.m_drag_pressed)
            {
                if(shadowScript != null)
                {
                    shadowScript.enabled = false;
                }

                isTransparency = true;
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
            if ( transparencyValue > 1 )
            {
                transparencyValue = 1;
            }
        }

        // Materials are only written while a fade is under way; once fully opaque the shadow
        // returns and the writes stop.
        if(isTransparency)
        {
            SetTransparency(transparencyValue);
            if(transparencyValue == 1)
            {
                if(shadowScript != null)
                {
                    shadowScript.enabled = true;
                }
                isTransparency = false;
            }
        }
    }

    FS_ShadowSimple shadowScript = null;
    bool isTransparency = false;
    /// <summary>
    /// Example with groupRoll = 70, firstPickRoll = 60 and arrangementIndex 0: a reaction is played and the game
    /// is told which one. For any other index the idle plays instead.
    /// </summary>
    private void ArrangementAnimation()
    {
        // Split on groupRoll: above 85 is a gesture, 60 to 85 is a reaction or idle, and 60 or
        // less is one of three idles. Example: groupRoll 90, firstPickRoll 20, secondPickRoll 40
        // gives SOCIAL_GESTURE_3.
        float groupRoll = UnityEngine.Random.Range( 0.0f, 100.0f );
        float firstPickRoll = UnityEngine.Random.Range( 0.0f, 100.0f );
        float secondPickRoll = UnityEngine.Random.Range( 0.0f, 100.0f );
        eAnimation ani = eAnimation.MAX;
        if (groupRoll > 60)
        {
            if (groupRoll > 85)
            {
                if (firstPickRoll > 30)
                {
                    ani = eAnimation.SOCIAL_GESTURE_1;
                }
                else if (secondPickRoll > 50)
                {
                    ani = eAnimation.SOCIAL_GESTURE_2;
                }
                else
                {
                    ani = eAnimation.SOCIAL_GESTURE_3;
                }
            }
            else
            {
                if (firstPickRoll > 50 && arrangementIndex == 0)
                {
                    int nRandom = 0;
                    if (secondPickRoll > 50)
                    {
                        nRandom = 0;
                    }
                    else
                    {
                        nRandom = 1;
                    }
                    // The reaction value is crossfaded here and the choice 0 or 1 is passed to
                    // GameManager, which is why this branch returns instead of reaching the shared
                    // PlayAnimation at the end.
                    PlayAnimation( eAnimation.SOCIAL_REACTION + nRandom,true);
                    GameManager.instance.PvpCharacterInteraction(nRandom);
                    return;
                }
                else
                {
                    ani = eAnimation.SOCIAL_IDLE_1;
                }
            }
        }
        else
        {
            if( firstPickRoll > 30)
            {
                ani = eAnimation.SOCIAL_IDLE_1;
            }
            else if( secondPickRoll > 50)
            {
                ani = eAnimation.SOCIAL_IDLE_2;
            }
            else
            {
                ani = eAnimation.SOCIAL_IDLE_3;
            }
        }
        PlayAnimation(ani, true);
    }

    /// <summary>
    /// Does nothing until a face has been set by the inspector or a costume.
    /// </summary>
    public void mkFace(FaceMaker.Face type)
    {
        if (face == null)
            return;

        face.mkFace(type);
    }

	//현재 재생되는 애니메이션의 Shared.eAnimation 번호를 찾아서 리턴
	//파악되지 않는 경우 eAnimation.MAX 리턴
	public Shared.eAnimation GetCurrentAnimation()
	{
		// Linear search over the name map; before any clip has started the empty name matches
		// nothing and MAX is returned.
		foreach (KeyValuePair<Shared.eAnimation, string> ani in m_animations) 
		{
			if (ani.Value == m_currentPlayingAnim) 
			{
				return ani.Key;
			}	
		}

		return Shared.eAnimation.MAX;
	}

	/// <summary>
	/// The three skill values are replaced by SHOT_DRIVE. The offset is set before Play so the clip
	/// starts partway through; the value must be in m_animations or the indexer throws.
	/// </summary>
	public void PlayAnimationWithOffset(Shared.eAnimation ani , float time_offset)
	{
		if( (ani == Shared.eAnimation.SKILL_BOMB || ani == Shared.eAnimation.SKILL_WINDCONTROL || ani == Shared.eAnimation.SKILL_SAFETY) )
		{
			ani = Shared.eAnimation.SHOT_DRIVE;
		}

		if (m_animation == null)
		{
			m_initAnimation = ani;
		}
		else 
		{
			m_currentPlayingAnim = m_animations[ani];

			m_animation[m_animations[ani]].time = time_offset;
			m_animation.Play(m_animations[ani]);
		}
	}
	
	/// <summary>
	/// Unlike PlayAnimation this neither rewinds nor changes wrap mode or the face timing, and it
	/// needs the value to be mapped.
	/// </summary>
	public void CrossFadeAnimation(Shared.eAnimation ani)
	{
		if (m_animation == null)
		{
			m_initAnimation = ani;
		}
		else 
		{
			m_currentPlayingAnim = m_animations[ani];
			m_animation.CrossFade(m_animations[ani]);
		}
	}

    /// <summary>
    /// 현재 재생 중인 애니메이션의 길이를 가져옵니다.
    /// </summary>
    /// <returns>애니메이션의 길이</returns>
    public float GetAnimationLength()
    {
        // Returns 0 when there is no Animation or no clip with the current name, for example
        // before anything has played.
        if(m_animation == null)
        {
            return 0;
        }

        AnimationClip clip = m_animation.GetClip(m_currentPlayingAnim);
        if(clip != null)
        {
            return clip.length;
        }
        return 0;
    }

    /// <summary>
    /// Destroys each bone object the costume added; runs before the costume object itself is
    /// destroyed.
    /// </summary>
    public void RemoveCostumeBones(Costume costume)
    {
        for(int i = 0; i < costume.newCostumeBones.Length; ++i)
        {
            Destroy(costume.newCostumeBones[i]);
        }
    }

    /// <summary>
    /// Hides a visible body unless worn costumes cover both halves; a CLOTH covers both. Example:
    /// with only CLOTH_UP worn the body is hidden. Pending costumes are not counted.
    /// </summary>
    public void InvisibleCheck()
    {
        if(!m_bNeedVisibleCheck)
        {
            return;
        }
        if(m_meshRenderer.enabled)
        {
            bool hasUpper = false;
            bool hasDown = false;
            foreach(int index in m_costumeDic.Keys)
            {
                eEquipType type = IndexSystem.GetCostumeType(index);
                if(type == eEquipType.CLOTH)
                {
                    hasUpper = true;
                    hasDown = true;
                    break;
                }
                else if(type == eEquipType.CLOTH_UP)
                {
                    hasUpper = true;
                    if(hasDown)
                    {
                        break;
                    }
                }
                else if(type == eEquipType.CLOTH_DOWN)
                {
                    hasDown = true;
                    if(hasUpper)
                    {
                        break;
                    }
                }
            }
            if(!hasUpper || !hasDown)
            {
                m_meshRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// The reverse of InvisibleCheck: shows the body once a CLOTH, or both a top and a bottom, are
    /// worn. It also restores the shadow, re-enables costume renderers once if m_changeCostume is
    /// set, and activates the putter bone; when checks are disabled all of these are skipped.
    /// </summary>
    public void VisibleCheck()
    {
        if (!m_bNeedVisibleCheck)
        {
            return;
        }
        if(!m_meshRenderer.enabled)
        {
            // 캐릭터의 상하의가 보이는지 유무 판단
            bool hasUpper = false;
            bool hasDown = false;
            foreach(int index in m_costumeDic.Keys)
            {
                eEquipType type = IndexSystem.GetCostumeType(index);
                if(type == eEquipType.CLOTH)
                {
                    hasUpper = true;
                    hasDown = true;
                    break;
                }
                else if(type == eEquipType.CLOTH_UP)
                {
                    hasUpper = true;
                    if(hasDown)
                    {
                        break;
                    }
                }
                else if(type == eEquipType.CLOTH_DOWN)
                {
                    hasDown = true;
                    if(hasUpper)
                    {
                        break;
                    }
                }
            }
            if(hasUpper && hasDown)
            {
                m_meshRenderer.enabled = true;
            }
        }
        
        if(shadowScript != null)
        {
            shadowScript.enabled = true;
        }
        
        if ( m_changeCostume )
        {
            m_changeCostume = false;
            if ( m_costumeDic != null )
            {
                Dictionary<int, Costume>.Enumerator ccEnu = m_costumeDic.GetEnumerator();
                while ( ccEnu.MoveNext() )
                {
                    Costume costume = ccEnu.Current.Value;
                    if ( costume == null )
                    {
                        continue;
                    }
                    SkinnedMeshRenderer costumeMeshRender = costume.GetComponent<SkinnedMeshRenderer>();
                    if ( costumeMeshRender != null )
                    {
                        costumeMeshRender.enabled = true;
                    }
                }
            }
        }

        SetPutterBoneActive();
    }

    /// <summary>
    /// Clears pending requests first and worn costumes second; each dictionary is cleared only
    /// after its loop ends, since changing it inside the foreach would break enumeration.
    /// </summary>
    public void ReleaseCostume()
    {
        // 1차 - 착용 예정 아이템들 
        Dictionary<int, CostumeLoadingRequest>.ValueCollection valueReq = m_putOnDic.Values;
        foreach(CostumeLoadingRequest req in valueReq)
        {
            Destroy( req.costumeGameObject );
            if(req.abcr != null && req.abcr.assetBundle != null)
            {
                req.abcr.assetBundle.Unload(true);
            }
        }
        m_putOnDic.Clear();

        // 2차 - 현재 착용하고 있는 아이템들
        Dictionary<int, Costume>.ValueCollection valueReq2 = m_costumeDic.Values;
        foreach ( Costume item in valueReq2 )
        {
            if ( item != null && item.assetbundle != null )
            {
                Destroy( item.gameObject );
                item.assetbundle.Unload( true );
            }
        }
        m_costumeDic.Clear();
    }

    //-----------------------------------------------------------------------------
    public void SetCustom(Shared.CharacterCustomize custom)
    {
        // The DEFAULT_GIRL code uses the girl bases and any other code uses the guy bases.
        Shared.CharacterCode characterCode = custom.char_cd;
        int skin_start_index;
        int body_start_index;
        if(characterCode == Shared.CharacterCode.DEFAULT_GIRL)
        {
            skin_start_index = g_Skin_startindex;
            body_start_index = g_Body_startindex;
        }
        else
        {
            skin_start_index = b_Skin_startindex;
            body_start_index = b_Body_startindex;
        }
        //--------------------------헤어--------------------
        Shared.ItemKey hairIndex = new Shared.ItemKey((int)custom.char_cd, custom.hair_preset, 6);
        Shared.Global_BeautyItemInfo hairItemInfo = Shared.Global_BeautyItemTable.GetItemInfo(hairIndex);
        if (hairItemInfo != null)
        {
			CharacterManager.PutOnCostume(hairItemInfo.item_index);
        }
        
        //--------------------------얼굴--------------------
        Shared.ItemKey faceIndex = new Shared.ItemKey((int)custom.char_cd, custom.face_preset, 7);
        Shared.Global_BeautyItemInfo faceItemInfo = Shared.Global_BeautyItemTable.GetItemInfo(faceIndex);
        if (faceItemInfo != null)
        {
			CharacterManager.PutOnCostume(faceItemInfo.item_index);
        }

        //---------------------피부(스킨)-------------------
        Shared.ItemKey skinIndex = new Shared.ItemKey((int)custom.char_cd, custom.skin_preset, 12);
        // Skin color and factor are read from the beauty table and applied to body and face by the
        // setters.
        Shared.Color4 skinColor = Shared.Global_BeautyItemTable.GetSkinColor( skinIndex );
        SetSkinColor(TypeCast.Cast(skinColor));
        float factor = Shared.Global_BeautyItemTable.GetSkinFactor(skinIndex);
        SetFactor( factor );

        ////--------------------몸--------------------
        SetBody((int)characterCode, (body_start_index + custom.body_preset - 1));
    }

    /// <summary>
    /// Makes sure MainChar exists, resets the root scale to one, then scales each body part from
    /// GetBodyScale slots 0 to 5; slot 2 is applied only when character_index is 3001. The index is
    /// stored on MainChar for later use.
    /// </summary>
    public void SetBody(int character_index, int body_index)
    {
        if(mainChar == null)
        {
            if(this.gameObject.GetComponent<MainChar>() == null)
            {
                mainChar = this.gameObject.AddComponent<MainChar>();
            }
            else
            {
                mainChar = this.gameObject.GetComponent<MainChar>();
            }
        }
        mainChar.SetScaleVector(CustomizingState.Root, new Vector3(1f,1f,1f));
        mainChar.SetScaleVector(CustomizingState.Pelvis, TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(body_index, 0)));
        mainChar.SetScaleVector(CustomizingState.Head, TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(body_index, 1)));
        if( character_index == 3001 )
        {
            mainChar.SetScaleVector( CustomizingState.Breast_L, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 2 ) ) );
        }
        mainChar.SetScaleVector(CustomizingState.Arm_L, TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(body_index, 3)));
        mainChar.SetScaleVector(CustomizingState.Leg_L, TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(body_index, 4)));
        mainChar.SetScaleVector(CustomizingState.Shoulder, TypeCast.Cast(Shared.Global_BeautyItemTable.GetBodyScale(body_index, 5)));
        mainChar.body_index = body_index;
    }

    /// <summary>
    /// Same scaling as the overload above, but through SetScaleVector_EX on the supplied MainChar,
    /// leaving this character's own mainChar untouched.
    /// </summary>
    public void SetBody( int character_index, int body_index, MainChar main )
    {
        main.SetScaleVector_EX( CustomizingState.Root, new Vector3( 1f, 1f, 1f ) );
        main.SetScaleVector_EX( CustomizingState.Pelvis, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 0 ) ) );
        main.SetScaleVector_EX( CustomizingState.Head, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 1 ) ) );
        if ( character_index == 3001 )
        {
            main.SetScaleVector_EX( CustomizingState.Breast_L, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 2 ) ) );
        }
        main.SetScaleVector_EX( CustomizingState.Arm_L, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 3 ) ) );
        main.SetScaleVector_EX( CustomizingState.Leg_L, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 4 ) ) );
        main.SetScaleVector_EX( CustomizingState.Shoulder, TypeCast.Cast( Shared.Global_BeautyItemTable.GetBodyScale( body_index, 5 ) ) );
        main.body_index = body_index;
    }


}
