/*
 * Builds NGUI UITexture widgets, plus one material texture, from images fetched by
 * ResourceManager.RequestResource_Image, through one MonoBehaviour singleton reached by instance.
 * Each Make method at once creates an empty GameObject, parents it and returns it. It picks an
 * image name from its arguments or from the item tables and passes a callback with the request.
 * That callback drops the first four bytes of the response, decodes the rest into a Texture2D,
 * then adds and sets up a UITexture on the object. Size tables, indexed by a drawer enum or a
 * code, give the uvRect crop or the final widget size, so the object gets its UITexture only when
 * the callback runs and only if it still exists.
 */
using System;
using UnityEngine;
using NetLib;

using Shared;

/// <summary>
/// Awake keeps this object across scene loads. Its only state is the readonly size tables and the
/// static _instance, so the callbacks share nothing beyond those tables.
/// </summary>
public class CDNImageDrawer : MonoBehaviour
{
	/// <summary>
	/// Each value indexes the four HOLE_* tables, so a new value needs a matching entry at the same
	/// position in each of them.
	/// </summary>
	public enum eHoleImageDrawerType
	{
		WHOLE = 0,
		GREEN,
		BACKGROUND,
		LIST,
	}

	public enum eStageImageDrawerType
	{
		BACKGROUND = 0,
		HOLE_IMAGE,
	}

	/// <summary>
	/// Indexes the ITEM_* tables. The 15 values line up with the 15 entries of each table, so
	/// reordering the values changes the sizes that every item method uses.
	/// </summary>
	public enum eItemImageDrawerType
	{
		SLOT = 0,
		LIST_ITEM,
		DETAIL_ITEM,
		TIP_ITEM,
		CLUB_SMALL,
		CLUB_DETAIL,
		CLUB,
		CLUB_W,
		CLUB_MATERIAL,
		CLUB_MATERIAL_SMALL,
		CLUB_BAG,
		CLUB_BAG_SMALL,
		CLUB_LARGE,
		BALL,
		CLUB_MEDIUM
	}

	public enum eCaddieImageDrawerType
	{
		SMALL = 0,
		MEDIUM,
		BIG,
	}

	public enum eMinimapImangeDrawerType
	{
		SMALL = 0,
		BIG,
	}

	public enum eEventImageDrawerType
	{
		BANNER = 0,
		EVENT_MAIN,
	}

	/// <summary>
	/// Indexes the REWARD_* tables, and MakeRewardObject also picks the image name from it.
	/// </summary>
	public enum eRewardImageDrawerType
	{
		BASIC_AMA = 0,
		BASIC_PRO,
		RANKING_AMA_FRIEND,
		RANKING_PRO_FRIEND,
		RANKING_PRO_GLOBAL,
		RANKING_PVP_FRIEND,
		RANKING_PVP_GLOBAL,
	}

	/// <summary>
	/// Its four values line up with the four entries of each COURSE_* table.
	/// </summary>
	public enum eCourseImangeDrawerType
	{
		SMALL = 0,
		BIG,
		PVP_SMALL,
		PVP_BIG,
	}
	public enum eCharacterImageDrawerType
	{
		LIST = 0,
		DETAIL,
	}

	/// <summary>
	/// Indexes the INTRO_STORY_* tables used by MakeIntroStoryImageObject.
	/// </summary>
	public enum eIntroStoryImageDrawerType
	{
		BOOK = 0,
		EFFECT,
		CHARACTER,
	}



	/// <summary>
	/// Each image kind has four parallel tables: *_TEXTURE_* give the texture size and *_IMAGE_*
	/// give the drawn region or the widget size. Where a method crops, uvRect = (0,
	/// (texH-imgH)/texH, imgW/texW, imgH/texH), which keeps the top-left imgW by imgH pixels
	/// because UV origin is the bottom left. For WHOLE that gives (0, 38/256≈0.148, 380/512≈0.742,
	/// 218/256≈0.852).
	/// </summary>
	private readonly int[] HOLE_TEXTURE_WIDTHS = { 512, 128, 1024, 256 };
	private readonly int[] HOLE_TEXTURE_HEIGHTS = { 256, 128, 512, 256 };
	private readonly int[] HOLE_IMAGE_WIDTHS = { 380, 127, 800, 242 };
	private readonly int[] HOLE_IMAGE_HEIGHTS = { 218, 107, 480, 154 };

	private readonly int[] STAGE_TEXTURE_WIDTHS = { 1024, 353 };
	private readonly int[] STAGE_TEXTURE_HEIGHTS = { 1024, 182 };
	private readonly int[] STAGE_IMAGE_WIDTHS = { 1138, 353 };
	private readonly int[] STAGE_IMAGE_HEIGHTS = { 853, 182 };

	/// <summary>
	/// Item sizes are used two ways. MakeClubMaterialImageObject and MakeItemImageObject crop with
	/// them, while the Global_ club skin and item loaders keep the full UV and force the widget to
	/// the IMAGE size, so CLUB_LARGE shows a 256 by 512 widget.
	/// </summary>
	private readonly int[] ITEM_TEXTURE_WIDTHS = { 128, 64, 128, 128, 64, 128, 150, 150, 128, 256, 128, 256, 256, 256, 256 };
	private readonly int[] ITEM_TEXTURE_HEIGHTS = { 128, 64, 128, 128, 64, 128, 350, 350, 128, 512, 128, 512, 512, 512, 512 };
	private readonly int[] ITEM_IMAGE_WIDTHS = { 64, 64, 128, 94, 64, 128, 123, 143, 118, 256, 128, 218, 256, 108, 108 };
	private readonly int[] ITEM_IMAGE_HEIGHTS = { 64, 64, 128, 94, 64, 128, 267, 287, 118, 512, 128, 435, 512, 215, 215 };

	private readonly int[] CHARGE_ITEM_TEXTURE_WIDTHS = { 128 };
	private readonly int[] CHARGE_ITEM_TEXTURE_HEIGHTS = { 256 };
	private readonly int[] CHARGE_ITEM_IMAGE_WIDTHS = { 114 };
	private readonly int[] CHARGE_ITEM_IMAGE_HEIGHTS = { 164 };

	private readonly int[] MINIMAP_TEXTURE_WIDTHS = { 256, 256 };
	private readonly int[] MINIMAP_TEXTURE_HEIGHTS = { 256, 256 };
	private readonly int[] MINIMAP_IMAGE_WIDTHS = { 256, 348 };
	private readonly int[] MINIMAP_IMAGE_HEIGHTS = { 256, 348 };

	private readonly int[] EVENT_TEXTURE_WIDTHS = { 512, 1024 };
	private readonly int[] EVENT_TEXTURE_HEIGHTS = { 512, 512 };
	private readonly int[] EVENT_IMAGE_WIDTHS = { 323, 526 };
	private readonly int[] EVENT_IMAGE_HEIGHTS = { 101, 293 };

	private readonly int[] LOADING_TEXTURE_WIDTHS = { 512 };
	private readonly int[] LOADING_TEXTURE_HEIGHTS = { 512 };
	private readonly int[] LOADING_IMAGE_WIDTHS = { 512 };
	private readonly int[] LOADING_IMAGE_HEIGHTS = { 512 };

	/// <summary>
	/// All seven reward textures are 512 square with a region 467 wide; only the region height
	/// differs by type.
	/// </summary>
	private readonly int[] REWARD_TEXTURE_WIDTHS = { 512, 512, 512, 512, 512, 512, 512 };
	private readonly int[] REWARD_TEXTURE_HEIGHTS = { 512, 512, 512, 512, 512, 512, 512 };
	private readonly int[] REWARD_IMAGE_WIDTHS = { 467, 467, 467, 467, 467, 467, 467 };
	private readonly int[] REWARD_IMAGE_HEIGHTS = { 440, 440, 308, 308, 308, 440, 440 };

	private readonly int[] COURSE_TEXTURE_WIDTHS = { 256, 256, 128, 256 };
	private readonly int[] COURSE_TEXTURE_HEIGHTS = { 64, 128, 64, 128 };
	private readonly int[] COURSE_IMAGE_WIDTHS = { 256, 177, 87, 138 };
	private readonly int[] COURSE_IMAGE_HEIGHTS = { 35, 101, 45, 117 };

	/// <summary>
	/// Indexed directly by bg_index in MakeStageBgImageObject, so only indexes 0 to 3 are in range.
	/// </summary>
	private readonly int[] STAGEBG_TEXTURE_WIDTHS = { 1024, 1024, 1024, 1024 };
	private readonly int[] STAGEBG_TEXTURE_HEIGHTS = { 512, 512, 512, 512 };
	private readonly int[] STAGEBG_IMAGE_WIDTHS = { 850, 850, 850, 850 };
	private readonly int[] STAGEBG_IMAGE_HEIGHTS = { 480, 480, 480, 480 };

	/// <summary>
	/// Indexed by narrator_code. Entry 0 is zeros and is never reached, because
	/// MakeStoryImageObject returns null for code 0, which leaves codes 1 to 12.
	/// MakeStoryBackgroundObject also takes its initial texture size from these tables.
	/// </summary>
	private readonly int[] STORY_TEXTURE_WIDTHS = { 0, 256, 256, 256, 256, 256, 256, 512, 512, 512, 512, 512, 512 };
	private readonly int[] STORY_TEXTURE_HEIGHTS = { 0, 256, 256, 256, 256, 256, 256, 512, 512, 512, 512, 512, 512 };
	private readonly int[] STORY_IMAGE_WIDTHS = { 0, 256, 256, 256, 256, 256, 256, 512, 512, 512, 512, 512, 512 };
	private readonly int[] STORY_IMAGE_HEIGHTS = { 0, 256, 256, 256, 256, 256, 256, 512, 512, 512, 512, 512, 512 };

	/// <summary>
	/// Indexed by the background code for the uvRect in MakeStoryBackgroundObject. Entry 0 is zeros
	/// and is skipped by that method's early return, which leaves codes 1 to 3.
	/// </summary>
	private readonly int[] STORY_BG_TEXTURE_WIDTHS = { 0, 1024, 1024, 1024 };
	private readonly int[] STORY_BG_TEXTURE_HEIGHTS = { 0, 512, 512, 512 };
	private readonly int[] STORY_BG_IMAGE_WIDTHS = { 0, 1024, 1024, 1024 };
	private readonly int[] STORY_BG_IMAGE_HEIGHTS = { 0, 512, 512, 512 };

	/// <summary>
	/// Indexed by eCharacterImageDrawerType. For example, LIST crops 133 by 259 out of a 256 by 512
	/// texture.
	/// </summary>
	private readonly int[] CHARACTER_TEXTURE_WIDTHS = { 256, 512 };
	private readonly int[] CHARACTER_TEXTURE_HEIGHTS = { 512, 512 };
	private readonly int[] CHARACTER_IMAGE_WIDTHS = { 133, 260 };
    private readonly int[] CHARACTER_IMAGE_HEIGHTS = { 259, 325 };

	private readonly int[] INVITE_GIFT_TEXTURE_WIDTHS = { 256 };
	private readonly int[] INVITE_GIFT_TEXTURE_HEIGHTS = { 64 };
	private readonly int[] INVITE_GIFT_IMAGE_WIDTHS = { 214 };
    private readonly int[] INVITE_GIFT_IMAGE_HEIGHTS = { 60 };

	private readonly int[] PREMIUM_TITLE_TEXTURE_WIDTHS = { 256 };
	private readonly int[] PREMIUM_TITLE_TEXTURE_HEIGHTS = { 32 };
	private readonly int[] PREMIUM_TITLE_IMAGE_WIDTHS = { 256 };
	private readonly int[] PREMIUM_TITLE_IMAGE_HEIGHTS = { 32 };

	private readonly int[] LOADING_SKILL_TEXTURE_WIDTHS = { 512 };
	private readonly int[] LOADING_SKILL_TEXTURE_HEIGHTS = { 256 };
	private readonly int[] LOADING_SKILL_IMAGE_WIDTHS = { 487 };
    private readonly int[] LOADING_SKILL_IMAGE_HEIGHTS = { 253 };


	private readonly int[] STAT_DESCRIPTION_TEXTURE_WIDTHS = { 1024 };
	private readonly int[] STAT_DESCRIPTION_TEXTURE_HEIGHTS = { 512 };
	private readonly int[] STAT_DESCRIPTION_IMAGE_WIDTHS = { 589 };
	private readonly int[] STAT_DESCRIPTION_IMAGE_HEIGHTS = { 285 };
	
	private readonly int[] STAT_FEEDBACK_TEXTURE_WIDTHS = { 512 };
	private readonly int[] STAT_FEEDBACK_TEXTURE_HEIGHTS = { 256 };
	private readonly int[] STAT_FEEDBACK_IMAGE_WIDTHS = { 482 };
	private readonly int[] STAT_FEEDBACK_IMAGE_HEIGHTS = { 236 };

	/// <summary>
	/// Texture and image sizes are equal here, and MakeIntroStoryImageObject reads only the IMAGE
	/// sizes, both for the texture and for the widget.
	/// </summary>
	private readonly int[] INTRO_STORY_TEXTURE_WIDTHS = { 512, 64, 512 };
	private readonly int[] INTRO_STORY_TEXTURE_HEIGHTS = { 256, 64, 512 };
	private readonly int[] INTRO_STORY_IMAGE_WIDTHS = { 512, 64, 512 };
	private readonly int[] INTRO_STORY_IMAGE_HEIGHTS = { 256, 64, 512 };

	private readonly int[] SHOP_PRODUCT_TEXTURE_WIDTHS = { 1024 };
	private readonly int[] SHOP_PRODUCT_TEXTURE_HEIGHTS = { 512 };
	private readonly int[] SHOP_PRODUCT_IMAGE_WIDTHS = { 1024 };
	private readonly int[] SHOP_PRODUCT_IMAGE_HEIGHTS = { 512 };

	/// <summary>
	/// 싱글톤 객체를 리턴한다.
	/// </summary>
	/// <value>The instance.</value>
	static CDNImageDrawer _instance = null;
	/// <summary>
	/// Returns the one drawer. It reuses the cached object, or else searches the loaded scene for
	/// an existing CDNImageDrawer, or else creates a GameObject named CDNImageDrawer that carries a
	/// new one. Unity's overloaded == treats a destroyed instance as null, so a destroyed drawer is
	/// replaced on the next access.
	/// </summary>
	public static CDNImageDrawer instance
	{
		get
		{
			// 인스턴스가 없으면 검색해본다. 
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof(CDNImageDrawer ) ) as CDNImageDrawer;
			}

			if ( _instance == null )
			{
				// The new drawer's Awake then marks its GameObject to survive scene loads.
				GameObject container = new GameObject( "CDNImageDrawer" );
				_instance = container.AddComponent( typeof( CDNImageDrawer ) ) as CDNImageDrawer;
			}

			return _instance;
		}
	}

	/// <summary>
	/// DontDestroyOnLoad keeps the drawer's GameObject across scene loads, so instance keeps
	/// finding the same object.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad( this );
	}

	/// <summary>
	/// Loads a hole image and crops it to the HOLE_IMAGE region of its HOLE_TEXTURE size. The
	/// object is named HoleImage for WHOLE and MapBackground for every other type.
	/// </summary>
	public GameObject MakeHoleImageObject( string strImageName, eHoleImageDrawerType drawerType, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( drawerType == eHoleImageDrawerType.WHOLE ? "HoleImage" : "MapBackground" );
		// A null parent leaves the object at the scene root, and it is still returned.
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		Action<ResourceResponse> func = (res) => {
			// BACKGROUND starts as RGB24 without alpha and the other types start as ARGB32.
			// Texture2D.LoadImage replaces the size and format with those of the decoded image, so
			// these constructor values stay only when decoding fails.
			Texture2D texture = new Texture2D( HOLE_TEXTURE_WIDTHS[ (int)drawerType ], HOLE_TEXTURE_HEIGHTS[ (int)drawerType ], drawerType == eHoleImageDrawerType.BACKGROUND ? TextureFormat.RGB24 : TextureFormat.ARGB32, false );
			int dataLen = res.data.Length;
			// A response shorter than four bytes ends the callback with no UITexture, so the
			// returned object stays empty; every loader below does the same.
			if( dataLen < 4 ) { return ; }

			// The first four bytes are dropped and only the rest goes to LoadImage, in every
			// loader of this class.
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );

			// When LoadImage fails, the texture is still assigned below, only without the filter
			// and wrap settings.
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;

			// The UITexture is added only here, so a caller cannot read a widget size from the
			// returned object until this callback has run.
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			// For WHOLE this rect keeps 380 by 218 of 512 by 256. MakePixelPerfect then sizes the
			// widget from the texture and this rect, which gives about 380 by 218.
			t.uvRect = new Rect( 0, ( HOLE_TEXTURE_HEIGHTS[ (int)drawerType ] - HOLE_IMAGE_HEIGHTS[ (int)drawerType ] ) / (float)HOLE_TEXTURE_HEIGHTS[ (int)drawerType ], HOLE_IMAGE_WIDTHS[ (int)drawerType ] / (float)HOLE_TEXTURE_WIDTHS[ (int)drawerType ], HOLE_IMAGE_HEIGHTS[ (int)drawerType ] / (float)HOLE_TEXTURE_HEIGHTS[ (int)drawerType ] );
			t.MakePixelPerfect();
			t.depth = depth;
			
			// Local z of -1. The other loaders use -1, -0.5, 0 or 0.5 depending on the kind of
			// image.
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		// The callback captures drawerType, depth and imageObject; until it runs, the returned
		// object has only a Transform.
		ResourceManager.RequestResource_Image( strImageName, func );

		return imageObject;
	}
	
	/// <summary>
	/// Loads a stage image with full UV, then forces the widget to the STAGE_IMAGE size, so
	/// BACKGROUND stretches to 1138 by 853 and HOLE_IMAGE shows 353 by 182. The color tint is
	/// applied last.
	/// </summary>
	public GameObject MakeStageImageObject( string strImageName, eStageImageDrawerType drawerType, GameObject parent, Color color, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "MapBackground" );
		
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( STAGE_TEXTURE_WIDTHS[ (int)drawerType ], STAGE_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.MakePixelPerfect();
			// Set after MakePixelPerfect so these fixed sizes replace the size taken from the
			// texture.
			t.width = STAGE_IMAGE_WIDTHS[ (int)drawerType ];
			t.height = STAGE_IMAGE_HEIGHTS[ (int)drawerType ];
			t.depth = depth;
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
			
			t.color = color;
		};
		
		ResourceManager.RequestResource_Image( strImageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Builds the image name from the option count, model and part, and crops using the drawerType
	/// entry of the ITEM tables. For example, optionCount 2, IRON and GRIP give club2_i_g.
	/// </summary>
	public GameObject MakeClubMaterialImageObject( eClubModelType modelType, eClubMaterialType materialType, int optionCount, eItemImageDrawerType drawerType, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "itemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, ( ITEM_TEXTURE_HEIGHTS[ (int)drawerType ] - ITEM_IMAGE_HEIGHTS[ (int)drawerType ] ) / (float)ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], ITEM_IMAGE_WIDTHS[ (int)drawerType ] / (float)ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_IMAGE_HEIGHTS[ (int)drawerType ] / (float)ITEM_TEXTURE_HEIGHTS[ (int)drawerType ] );
			t.MakePixelPerfect();
			t.depth = depth;
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};

		// A model or material type that matches no case leaves its part of the name empty. For
		// example, an unmatched model with GRIP gives club2__g.
		string imageName = string.Empty;
		string modelName = string.Empty;
		string partsName = string.Empty;

		// 이미지 이름 설정
		switch( modelType )
		{
		case eClubModelType.IRON: modelName = "i"; break;	// 아이언
		case eClubModelType.WEDGE: modelName = "we"; break;	// 웨지
		case eClubModelType.WOOD: modelName = "wd"; break;	// 우드
		case eClubModelType.PUTTER: modelName = "p"; break;	// 퍼터
		default: break;
		}

		// 이미지 부품 설정
		switch( materialType )
		{
		case eClubMaterialType.GRIP: partsName = "g"; break;	// 그립
		case eClubMaterialType.HEAD: partsName = "h"; break;	// 헤드
		case eClubMaterialType.SHAFT: partsName = "s"; break;	// 샤프트
		default: break;
		}

		// optionCount is written in decimal without padding, so 12 gives a name starting club12_.
		imageName = string.Format( "club{0}_{1}_{2}", optionCount.ToString(), modelName, partsName );
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// Picks the image name from the index type: the ball table image for BALL, ball1 for every
	/// BASECLUB index, and the clothes table file for EQUIP. Any other index type leaves the name
	/// empty, and the request is still made.
	/// </summary>
	public GameObject MakeItemImageObject( int item_index, eItemImageDrawerType drawerType, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "itemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			

			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;

			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, ( ITEM_TEXTURE_HEIGHTS[ (int)drawerType ] - ITEM_IMAGE_HEIGHTS[ (int)drawerType ] ) / (float)ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], ITEM_IMAGE_WIDTHS[ (int)drawerType ] / (float)ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_IMAGE_HEIGHTS[ (int)drawerType ] / (float)ITEM_TEXTURE_HEIGHTS[ (int)drawerType ] );
			t.MakePixelPerfect();
			t.depth = depth;
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		string imageName = string.Empty;
		switch( IndexSystem.GetType( item_index ) )
		{
		// The table result is used without a null check, so an index missing from the ball table
		// must not reach this line.
		case IndexSystem.eIndexType.BALL: imageName = Global_BallItemTable.GetItemInfo( item_index ).item_img; break;
		case IndexSystem.eIndexType.BASECLUB: imageName = "ball1"; break;
		case IndexSystem.eIndexType.EQUIP: imageName = Global_ClothesItemTable.GetItemInfo( item_index ).img_file_name; break;
		}
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// id 기반 클럽 스킨 이미지 불러옴
	/// </summary>
	/// <returns>The s image object.</returns>
	/// <param name="skinIndex">Skin index.</param>
	/// <param name="drawerType">Drawer type.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	public GameObject Global_MakeClubSkinImageObject( int skinIndex, eItemImageDrawerType drawerType, GameObject parent, int depth = 0, eClubModelType modelType = eClubModelType.MAX )
	{
		// Shows a club skin with full UV, sized to the ITEM_IMAGE entry of drawerType after
		// MakePixelPerfect. modelType defaults to MAX, which matches no case and leaves the model
		// part of the name empty.
		GameObject imageObject = new GameObject( "itemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		// 이미 관련 이미지가 부착되어 있을 경우 제거
		UITexture[] components = parent != null ? parent.GetComponentsInChildren< UITexture >() : new UITexture[0];
		for( int i = 0; i < components.Length; i++ )
		{
			GameObject component = components[i].gameObject;
			GameObject.Destroy( component );
		}

		Global_ClubSkinItemInfo SkinInfo = Global_ClubSkinItemTable.GetInfo( skinIndex );
		// An unknown skin index returns null, so callers must handle a null result. The removal
		// above has already happened by then.
		if( SkinInfo == null ) return null;

		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.MakePixelPerfect();
			t.depth = depth;
			t.width = ITEM_IMAGE_WIDTHS[ (int)drawerType ];
			t.height = ITEM_IMAGE_HEIGHTS[ (int)drawerType ];
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};

		string modelTypeStr = string.Empty;
		
		switch( modelType ) 
		{
		case eClubModelType.WOOD: modelTypeStr = "wd"; break;
		case eClubModelType.IRON: modelTypeStr = "i"; break;
		case eClubModelType.WEDGE: modelTypeStr = "we"; break;
		case eClubModelType.PUTTER: modelTypeStr = "p"; break;
		};
		
		string imageName = string.Empty;
		// CLUB and CLUB_LARGE remove every "bag" from the skin file name and append _model,
		// CLUB_MATERIAL appends _model_small, CLUB_BAG_SMALL appends _small to the unchanged name,
		// and any other type uses the name as it is. For a file name skin5bag and WOOD, CLUB gives
		// skin5_wd.
		switch( drawerType )
		{
		case eItemImageDrawerType.CLUB:
		case eItemImageDrawerType.CLUB_LARGE:
			imageName = string.Format( "{0}_{1}", SkinInfo.image_file_name.Replace( "bag", string.Empty ), modelTypeStr );
			break;
		case eItemImageDrawerType.CLUB_MATERIAL:
			imageName = string.Format( "{0}_{1}_small", SkinInfo.image_file_name.Replace( "bag", string.Empty ), modelTypeStr );
			break;
		default:
			if( drawerType == eItemImageDrawerType.CLUB_BAG_SMALL )
			{
				imageName = string.Format( "{0}_small", SkinInfo.image_file_name);
			}
			else
			{
				imageName = SkinInfo.image_file_name;
			}
			
			break;
		}
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// id 기반 서버 이미지 불러옴
	/// </summary>
	/// <returns>The s item image object.</returns>
	/// <param name="item_index">Item index.</param>
	/// <param name="drawerType">Drawer type.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	/// <param name="item_seq">Item seq.</param>
	public GameObject Global_MakeItemImageObject( int item_index, eItemImageDrawerType drawerType, GameObject parent, int depth = 0, long item_seq = -1 )
	{
		// Works like the club skin loader, with the same removal of existing UITextures and the
		// same full-UV, fixed-size widget. Here the image name comes from the item type that
		// NSUtils.GetItemTypeFromIndex returns for item_index.
		GameObject imageObject = new GameObject( "itemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		// 이미 관련 이미지가 부착되어 있을 경우 제거
		UITexture[] components = parent != null ? parent.GetComponentsInChildren< UITexture >() : new UITexture[0];
		for( int i = 0; i < components.Length; i++ )
		{
			GameObject component = components[i].gameObject;
			GameObject.Destroy( component );
		}
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.MakePixelPerfect();
			t.depth = depth;			
			t.width = ITEM_IMAGE_WIDTHS[ (int)drawerType ];
			t.height = ITEM_IMAGE_HEIGHTS[ (int)drawerType ];
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );

		};
		
		string imageName = string.Empty;
		// BALL appends _large to the table image, BASE_CLUB uses the model file name, CLUB_SKIN
		// follows the skin rules with _small only for CLUB_BAG_SMALL, and CLOTHES uses the clothes
		// file name. CLUB_BAG, an unknown skin and any unmatched type leave the name empty before
		// the request.
		switch( NSUtils.GetItemTypeFromIndex( item_index ) )
		{
		case eGlobal_ItemType.BALL: 
			imageName = Global_BallItemTable.GetItemInfo( item_index ).item_img; 
			imageName += "_large";
			break;

		case eGlobal_ItemType.BASE_CLUB: 
			imageName = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo( item_index ).model_file_name; 
			break;

		case eGlobal_ItemType.CLUB_BAG: 
			break;

		case eGlobal_ItemType.CLUB_SKIN:
		{
			Global_ClubSkinItemInfo SkinInfo = Global_ClubSkinItemTable.GetInfo( item_index );
			if( SkinInfo != null )
			{
				string str = SkinInfo.image_file_name;
					
				if( drawerType == eItemImageDrawerType.CLUB_BAG_SMALL)
				{
					imageName = string.Format( "{0}_small", str );
				}
				else
				{
					imageName = str;
				}
			}
			
			break;				
		}
		case eGlobal_ItemType.CLOTHES: imageName = Global_ClothesItemTable.GetItemInfo( item_index ).img_file_name; break;
		}

		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Original data를 이용해서 이미지를 불러옴
	/// </summary>
	/// <returns>The s original item image object.</returns>
	/// <param name="item_index">Item index.</param>
	/// <param name="drawerType">Drawer type.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	/// <param name="item_seq">Item seq.</param>
	public GameObject Global_MakeOriginalItemImageObject( int item_index, eItemImageDrawerType drawerType, GameObject parent, int depth = 0, long item_seq = -1 )
	{
		// Like Global_MakeItemImageObject, but it classifies with IndexSystem.GetType and never
		// sets width or height, so the widget keeps the size that MakePixelPerfect takes from the
		// decoded texture.
		GameObject imageObject = new GameObject( "itemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		// 이미 관련 이미지가 부착되어 있을 경우 제거
		UITexture[] components = parent != null ? parent.GetComponentsInChildren< UITexture >() : new UITexture[0];
		for( int i = 0; i < components.Length; i++ )
		{
			GameObject component = components[i].gameObject;
			GameObject.Destroy( component );
		}
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.MakePixelPerfect();
			t.depth = depth;			
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
			
		};
		
		string imageName = string.Empty;
		IndexSystem.eIndexType itemType = IndexSystem.GetType( item_index );
		switch( itemType )
		{
		case IndexSystem.eIndexType.BALL: 
			imageName = Global_BallItemTable.GetItemInfo( item_index ).item_img; 
			imageName += "_large";
			break;
		case IndexSystem.eIndexType.BASECLUB: 
			imageName = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo( item_index ).model_file_name; 
			break;
		case IndexSystem.eIndexType.CLUBBAG: 
			break;
		// Grip, head and shaft always load the option-2 iron images, the same names
		// MakeClubMaterialImageObject builds for optionCount 2 and IRON.
		case IndexSystem.eIndexType.GRIP :
			imageName = "club2_i_g";
			break;
		case IndexSystem.eIndexType.HEAD :
			imageName = "club2_i_h";
			break;
		case IndexSystem.eIndexType.SHAFT:
			imageName = "club2_i_s";
			break;
		case IndexSystem.eIndexType.EQUIP: imageName = Global_ClothesItemTable.GetItemInfo( item_index ).img_file_name; break;
		}
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}	

	/// <summary>
	/// Decodes an item image straight into material.mainTexture instead of building a widget, so
	/// there is no GameObject and no existence check. BASECLUB uses image_file_name here, not
	/// model_file_name, and material is touched only when the callback runs.
	/// </summary>
	public void MakeItemImageMaterial( int item_index, eItemImageDrawerType drawerType, Material material )
	{		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( ITEM_TEXTURE_WIDTHS[ (int)drawerType ], ITEM_TEXTURE_HEIGHTS[ (int)drawerType ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			

			material.mainTexture = texture;	
		};
		
		string imageName = string.Empty;
		switch( IndexSystem.GetType( item_index ) )
		{
		case IndexSystem.eIndexType.BALL: 
			imageName = Global_BallItemTable.GetItemInfo( item_index ).item_img; 
			break;
		case IndexSystem.eIndexType.BASECLUB: 
			imageName = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo( item_index ).image_file_name; 
			break;
		case IndexSystem.eIndexType.EQUIP: imageName = Global_ClothesItemTable.GetItemInfo( item_index ).img_file_name; break;
		}
		
		ResourceManager.RequestResource_Image( imageName, func );
	}

	/// <summary>
	/// Loads a charge item image from the single CHARGE_ITEM entry, at a fixed depth of 6 and a z
	/// of 0. It takes no depth argument.
	/// </summary>
	public GameObject MakeChargeItemImageObject(string imageName, GameObject parent )
	{
		GameObject imageObject = new GameObject( "ChargeItemImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( CHARGE_ITEM_TEXTURE_WIDTHS[ 0 ], CHARGE_ITEM_TEXTURE_HEIGHTS[ 0 ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			// Crops 114 by 164 out of 128 by 256: y = 92/256 ≈ 0.359, width ≈ 0.891, height ≈
			// 0.641.
			t.uvRect = new Rect( 0, ( CHARGE_ITEM_TEXTURE_HEIGHTS[ 0 ] - CHARGE_ITEM_IMAGE_HEIGHTS[ 0 ] ) / (float)CHARGE_ITEM_TEXTURE_HEIGHTS[ 0 ], CHARGE_ITEM_IMAGE_WIDTHS[ 0 ] / (float)CHARGE_ITEM_TEXTURE_WIDTHS[ 0 ], CHARGE_ITEM_IMAGE_HEIGHTS[ 0 ] / (float)CHARGE_ITEM_TEXTURE_HEIGHTS[ 0 ] );
			t.MakePixelPerfect();
			t.depth = 6;
			
			imageObject.transform.localPosition = new Vector3( 0, 0, 0 );
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// Minimap images use full UV, then the widget is forced to the MINIMAP_IMAGE size. BIG
	/// therefore stretches a 256 square texture to 348 square, while SMALL stays at 256.
	/// </summary>
	public GameObject MakeMinimapObject( string minimap_img_name, eMinimapImangeDrawerType type, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "Minimap_Img" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( MINIMAP_TEXTURE_WIDTHS[ (int)type ], MINIMAP_TEXTURE_HEIGHTS[ (int)type ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.depth = depth;
			// The TopLeft pivot is set before MakePixelPerfect and the explicit size, so the image
			// grows right and down from the object's origin.
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			t.width = MINIMAP_IMAGE_WIDTHS[ (int)type ];
			t.height = MINIMAP_IMAGE_HEIGHTS[ (int)type ];

			imageObject.transform.localPosition = new Vector3( 0, 0, 0.5f );
		};

		string strIamgeName = minimap_img_name;
		ResourceManager.RequestResource_Image( strIamgeName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// Names the image banner_ or banner_big_ plus img_name. It requests the image only when
	/// ResourceVersionTable lists that file in the Image group; otherwise the empty object is
	/// returned and neither the widget nor CallbackAction ever appears.
	/// </summary>
	public GameObject MakeEventObject( eEventImageDrawerType drawerType, string img_name, GameObject parent, Action CallbackAction = null, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "Event_Img" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( EVENT_IMAGE_WIDTHS[ 0 ], EVENT_IMAGE_HEIGHTS[ 0 ], TextureFormat.ARGB32, false );

			// CallbackAction runs first, before the length check and the existence check, so it
			// fires for every response even when no widget is built afterwards.
			if (CallbackAction != null)
				CallbackAction();

			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = depth;
			t.uvRect = new Rect( 0, 0, 1, 1 );
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			// Widget size comes from the drawerType entry, 323 by 101 for BANNER and 526 by 293
			// for EVENT_MAIN, anchored TopLeft.
			t.width = EVENT_IMAGE_WIDTHS[ (int)drawerType ];
			t.height = EVENT_IMAGE_HEIGHTS[ (int)drawerType ];
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -0.5f );
		};
		
		string imageName = string.Empty;
		switch( drawerType )
		{			
		case eEventImageDrawerType.BANNER : imageName = string.Format( "banner_{0}", img_name );break;
		case eEventImageDrawerType.EVENT_MAIN : imageName = string.Format( "banner_big_{0}", img_name );break;
		}
		
		// The check uses the final name, after the banner prefix has been added.
		if( ResourceVersionTable.isExistFile( eResourceGroup.Image, imageName ) )
		{
			ResourceManager.RequestResource_Image( imageName, func );
		}
		
		return imageObject;
	}

	/// <summary>
	/// The texture and region are both 512, so the crop is (0, 0, 1, 1), and the widget is centered
	/// on the object.
	/// </summary>
	public GameObject MakeLoadingImage( string img_name, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "LoadingCostume" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( LOADING_IMAGE_WIDTHS[ 0 ], LOADING_IMAGE_HEIGHTS[ 0 ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = depth;
			t.uvRect = new Rect( 0, ( LOADING_TEXTURE_HEIGHTS[ 0 ] - LOADING_IMAGE_HEIGHTS[ 0 ] ) / (float)LOADING_TEXTURE_HEIGHTS[ 0 ], LOADING_IMAGE_WIDTHS[ 0 ] / (float)LOADING_TEXTURE_WIDTHS[ 0 ], LOADING_IMAGE_HEIGHTS[ 0 ] / (float)LOADING_TEXTURE_HEIGHTS[ 0 ] );
			t.pivot = UIWidget.Pivot.Center;
			t.MakePixelPerfect();
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		string imageName = img_name;
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads a skill image cropped to 487 by 253 of a 512 by 256 texture (y = 3/256 ≈ 0.012, width
	/// ≈ 0.951, height ≈ 0.988), at depth 0 with a TopLeft pivot.
	/// </summary>
	public GameObject MakeLoadingSkillObject( string img_name, GameObject parent )
	{
		GameObject imageObject = new GameObject( "LoadingSkill" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( LOADING_SKILL_IMAGE_WIDTHS[ 0 ], LOADING_SKILL_IMAGE_HEIGHTS[ 0 ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = 0;
			t.uvRect = new Rect( 0, ( LOADING_SKILL_TEXTURE_HEIGHTS[ 0 ] - LOADING_SKILL_IMAGE_HEIGHTS[ 0 ] ) / (float)LOADING_SKILL_TEXTURE_HEIGHTS[ 0 ], LOADING_SKILL_IMAGE_WIDTHS[ 0 ] / (float)LOADING_SKILL_TEXTURE_WIDTHS[ 0 ], LOADING_SKILL_IMAGE_HEIGHTS[ 0 ] / (float)LOADING_SKILL_TEXTURE_HEIGHTS[ 0 ] );
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		string imageName = img_name;
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}


	/// <summary>
	/// Loads a premium title image at depth 0 with a TopLeft pivot. Texture and image sizes are
	/// both 256 by 32, so the crop covers the whole texture. The object is named InviteGift.
	/// </summary>
	public GameObject MakePremiumTitleObject( string img_name, GameObject parent )
	{
		GameObject imageObject = new GameObject( "InviteGift" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( PREMIUM_TITLE_IMAGE_WIDTHS[ 0 ], PREMIUM_TITLE_IMAGE_HEIGHTS[ 0 ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = 0;
			t.uvRect = new Rect( 0, ( PREMIUM_TITLE_TEXTURE_HEIGHTS[ 0 ] - PREMIUM_TITLE_IMAGE_HEIGHTS[ 0 ] ) / (float)PREMIUM_TITLE_TEXTURE_HEIGHTS[ 0 ], PREMIUM_TITLE_IMAGE_WIDTHS[ 0 ] / (float)PREMIUM_TITLE_TEXTURE_WIDTHS[ 0 ], PREMIUM_TITLE_IMAGE_HEIGHTS[ 0 ] / (float)PREMIUM_TITLE_TEXTURE_HEIGHTS[ 0 ] );
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		string imageName = img_name;
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	
	/// <summary>
	/// Loads an invite gift image cropped to 214 by 60 of 256 by 64: y = 4/64 = 0.0625, width ≈
	/// 0.836, height 0.9375.
	/// </summary>
	public GameObject MakeInviteGiftObject( string img_name, GameObject parent )
	{
		GameObject imageObject = new GameObject( "InviteGift" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( INVITE_GIFT_IMAGE_WIDTHS[ 0 ], INVITE_GIFT_IMAGE_HEIGHTS[ 0 ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = 0;
			t.uvRect = new Rect( 0, ( INVITE_GIFT_TEXTURE_HEIGHTS[ 0 ] - INVITE_GIFT_IMAGE_HEIGHTS[ 0 ] ) / (float)INVITE_GIFT_TEXTURE_HEIGHTS[ 0 ], INVITE_GIFT_IMAGE_WIDTHS[ 0 ] / (float)INVITE_GIFT_TEXTURE_WIDTHS[ 0 ], INVITE_GIFT_IMAGE_HEIGHTS[ 0 ] / (float)INVITE_GIFT_TEXTURE_HEIGHTS[ 0 ] );
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			// This second depth assignment replaces the 0 set above, so the widget ends at depth
			// 5.
			t.depth = 5;
			
			imageObject.transform.localPosition = new Vector3( 0, 0, 0 );
		};
		
		string imageName = img_name;
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
	/// <summary>
	/// Builds a reward image that can be dragged inside a scroll view. Only BASIC_AMA, BASIC_PRO,
	/// RANKING_AMA_FRIEND, RANKING_PRO_FRIEND and RANKING_PRO_GLOBAL have their own case. The
	/// object name appends the enum name, for example Reward_ImgBASIC_PRO.
	/// </summary>
	public GameObject MakeRewardObject( eRewardImageDrawerType type, GameObject parent )
	{
		GameObject imageObject = new GameObject( "Reward_Img"+type );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( REWARD_TEXTURE_WIDTHS[ (int)type ], REWARD_TEXTURE_HEIGHTS[ (int)type ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = 0;
			// The AMA and PRO basic rewards, and the PVP ranking rewards that load the basic AMA
			// image, use 440 of 512 rows. The other ranking rewards use 308.
			// For example, y = (512-308)/512 ≈ 0.398.
			t.uvRect = new Rect( 0, ( REWARD_TEXTURE_HEIGHTS[ (int)type ] - REWARD_IMAGE_HEIGHTS[ (int)type ] ) / (float)REWARD_TEXTURE_HEIGHTS[ (int)type ], REWARD_IMAGE_WIDTHS[ (int)type ] / (float)REWARD_TEXTURE_WIDTHS[ (int)type ], REWARD_IMAGE_HEIGHTS[ (int)type ] / (float)REWARD_TEXTURE_HEIGHTS[ (int)type ] );
			t.pivot = UIWidget.Pivot.TopLeft;
			t.MakePixelPerfect();
			
			imageObject.transform.localPosition = new Vector3( 0, 0, 0 );
			// With a TopLeft pivot the widget spans right and down from the origin, so the
			// collider is centered at (w/2, -h/2) and sized w by h with zero depth to cover it.
			// For BASIC_AMA, after MakePixelPerfect that is about 467 by 440.
			imageObject.AddComponent<BoxCollider>();
			imageObject.GetComponent<BoxCollider>().center = new Vector3(t.width/2,-(t.height/2),0);
			imageObject.GetComponent<BoxCollider>().size = new Vector3(t.width,t.height,0);
			// UIDragScrollView passes drags on this collider to the parent's UIScrollView, so
			// parent must be non-null when the callback runs, unlike the other loaders where
			// parent is optional.
			imageObject.AddComponent<UIDragScrollView>();
			imageObject.GetComponent<UIDragScrollView>().scrollView = parent.GetComponent<UIScrollView>();
		};
		
		string imageName = "np_box43_01";
		switch( type )
		{
		case eRewardImageDrawerType.BASIC_AMA: 			imageName = "np_box43_01"; break;
		case eRewardImageDrawerType.BASIC_PRO: 			imageName = "np_box43_02"; break;
		case eRewardImageDrawerType.RANKING_AMA_FRIEND: imageName = "np_box06_02"; break;
		case eRewardImageDrawerType.RANKING_PRO_FRIEND: imageName = "np_box06_02"; break;
		case eRewardImageDrawerType.RANKING_PRO_GLOBAL: imageName = "np_box06_01"; break;
		}
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads stage_mapNN, where NN is bg_index + 1 in two digits (bg_index 0 gives stage_map01),
	/// and crops it to 850 by 480 of 1024 by 512. Callback_Func runs after the widget is set up.
	/// </summary>
	public GameObject MakeStageBgImageObject( int bg_index, GameObject parent, Action Callback_Func = null )
	{
		GameObject imageObject = new GameObject( "Backround" + (bg_index+1) );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		string imageName = string.Format("stage_map{0:00}",(bg_index+1));

		Action<ResourceResponse> func = (res) => {
			// bg_index indexes the four-entry STAGEBG tables inside the callback, so a value above
			// 3 throws there rather than at the call.
			Texture2D texture = new Texture2D( STAGEBG_TEXTURE_WIDTHS[ bg_index ], STAGEBG_TEXTURE_HEIGHTS[ bg_index ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				// Point filtering here, where most loaders use bilinear.
				texture.filterMode = FilterMode.Point;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			// y = 32/512 = 0.0625, width 850/1024 ≈ 0.830, height 480/512 = 0.9375.
			t.uvRect = new Rect( 0, ( STAGEBG_TEXTURE_HEIGHTS[ bg_index ] - STAGEBG_IMAGE_HEIGHTS[ bg_index ] ) / (float)STAGEBG_TEXTURE_HEIGHTS[ bg_index ], STAGEBG_IMAGE_WIDTHS[ bg_index ] / (float)STAGEBG_TEXTURE_WIDTHS[ bg_index ], STAGEBG_IMAGE_HEIGHTS[ bg_index ] / (float)STAGEBG_TEXTURE_HEIGHTS[ bg_index ] );
			t.MakePixelPerfect();
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;

			// Skipped when the response is shorter than four bytes or the object is gone, so a
			// caller waiting on it is not called back in those cases.
			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );

		return imageObject;
	}
	
	/// <summary>
	/// Code 0 returns null before any object is created. Codes 1 to 12 load character_NN, so 7
	/// gives character_07.
	/// </summary>
	public GameObject MakeStoryImageObject( byte narrator_code, GameObject parent, Action Callback_Func = null )
	{
		if( narrator_code == 0 ) { return null; }

		GameObject imageObject = new GameObject( "character_" + string.Format("{0:00}",narrator_code) );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		string imageName = "character_" + string.Format("{0:00}",narrator_code);
		
		Action<ResourceResponse> func = (res) => {
			// The byte code indexes the 13-entry story tables directly. Texture and image sizes
			// are equal there, so the crop covers the full texture.
			Texture2D texture = new Texture2D( STORY_TEXTURE_WIDTHS[ narrator_code ], STORY_TEXTURE_HEIGHTS[ narrator_code ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, ( STORY_TEXTURE_HEIGHTS[ narrator_code ] - STORY_IMAGE_HEIGHTS[ narrator_code ] ) / (float)STORY_TEXTURE_HEIGHTS[ narrator_code ], STORY_IMAGE_WIDTHS[ narrator_code ] / (float)STORY_TEXTURE_WIDTHS[ narrator_code ], STORY_IMAGE_HEIGHTS[ narrator_code ] / (float)STORY_TEXTURE_HEIGHTS[ narrator_code ] );
			t.MakePixelPerfect();
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;
			
			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Code 0 returns null. Otherwise it loads stage_backNN as ARGB32, with the initial size from
	/// the story tables and the crop from the STORY_BG tables. Those sizes are equal, so the UV
	/// covers the full texture.
	/// </summary>
	public GameObject MakeStoryBackgroundObject( byte backround_code, GameObject parent, Action Callback_Func = null )
	{
		if( backround_code == 0 ) { return null; }
		
		GameObject imageObject = new GameObject( "stage_back" + string.Format("{0:00}",backround_code) );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }

		string imageName = "stage_back" + string.Format("{0:00}",backround_code);

		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( STORY_TEXTURE_WIDTHS[ backround_code ], STORY_TEXTURE_HEIGHTS[ backround_code ], TextureFormat.ARGB32, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.uvRect = new Rect( 0, ( STORY_BG_TEXTURE_HEIGHTS[ backround_code ] - STORY_BG_IMAGE_HEIGHTS[ backround_code ] ) / (float)STORY_BG_TEXTURE_HEIGHTS[ backround_code ], STORY_BG_IMAGE_WIDTHS[ backround_code ] / (float)STORY_BG_TEXTURE_WIDTHS[ backround_code ], STORY_BG_IMAGE_HEIGHTS[ backround_code ] / (float)STORY_BG_TEXTURE_HEIGHTS[ backround_code ] );
			t.MakePixelPerfect();
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;
			
			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}	
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads a character image with a TopLeft pivot, cropped per type. For example, DETAIL takes
	/// 260 by 325 of 512 by 512 (y = 187/512 ≈ 0.365, width ≈ 0.508, height ≈ 0.635).
	/// </summary>
	public GameObject MakeCharacterImageObject( string img_name, eCharacterImageDrawerType type, GameObject parent, int depth = 0 )
	{
		GameObject imageObject = new GameObject( "CharacterImage" );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( CHARACTER_IMAGE_WIDTHS[ (int)type ], CHARACTER_IMAGE_HEIGHTS[ (int)type ], TextureFormat.DXT5, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}			
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.depth = 0;
			t.uvRect = new Rect( 0, ( CHARACTER_TEXTURE_HEIGHTS[ (int)type ] - CHARACTER_IMAGE_HEIGHTS[ (int)type ] ) / (float)CHARACTER_TEXTURE_HEIGHTS[ (int)type ], CHARACTER_IMAGE_WIDTHS[ (int)type ] / (float)CHARACTER_TEXTURE_WIDTHS[ (int)type ], CHARACTER_IMAGE_HEIGHTS[ (int)type ] / (float)CHARACTER_TEXTURE_HEIGHTS[ (int)type ] );
			t.pivot = UIWidget.Pivot.TopLeft;
			// Replaces the depth 0 set above with the caller's value.
			t.depth = depth;
			t.MakePixelPerfect();
			
			imageObject.transform.localPosition = new Vector3( 0, 0, -1 );
		};
		
		string imageName = img_name;
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads a stat description image as ARGB4444 with point filtering and a TopLeft pivot, cropped
	/// to 589 by 285 of 1024 by 512. Callback_Func runs last.
	/// </summary>
	public GameObject MakeStatDescriptionImageObject( string imgName, GameObject parent,  Action Callback_Func = null, int depth = 0)
	{
		GameObject imageObject = new GameObject( "Img_" + imgName );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		string imageName = imgName;
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( STAT_DESCRIPTION_TEXTURE_WIDTHS[ 0 ], STAT_DESCRIPTION_TEXTURE_HEIGHTS[ 0 ], TextureFormat.ARGB4444, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Point;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;

			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.MakePixelPerfect();
			t.pivot = UIWidget.Pivot.TopLeft;
			t.depth = depth;
			// y = 227/512 ≈ 0.443, width 589/1024 ≈ 0.575, height 285/512 ≈ 0.557.
			// MakePixelPerfect ran before this crop, so the width and height lines below set the
			// final size of 589 by 285.
			t.uvRect = new Rect( 0, ( STAT_DESCRIPTION_TEXTURE_HEIGHTS[ 0 ] - STAT_DESCRIPTION_IMAGE_HEIGHTS[ 0 ] ) / (float)STAT_DESCRIPTION_TEXTURE_HEIGHTS[ 0 ], STAT_DESCRIPTION_IMAGE_WIDTHS[ 0 ] / (float)STAT_DESCRIPTION_TEXTURE_WIDTHS[ 0 ], STAT_DESCRIPTION_IMAGE_HEIGHTS[ 0 ] / (float)STAT_DESCRIPTION_TEXTURE_HEIGHTS[ 0 ] );
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;
			t.width = STAT_DESCRIPTION_IMAGE_WIDTHS[ 0 ];
			t.height = STAT_DESCRIPTION_IMAGE_HEIGHTS[ 0 ];

			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Follows the stat description loader with the STAT_FEEDBACK sizes: 482 by 236 out of 512 by
	/// 256 (y = 20/256 ≈ 0.078, width ≈ 0.941, height ≈ 0.922), again sized explicitly after the
	/// crop.
	/// </summary>
	public GameObject MakeFeedbackImageObject( string imgName, GameObject parent,  Action Callback_Func = null, int depth = 0)
	{
		GameObject imageObject = new GameObject( "Img_" + imgName );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		string imageName = imgName;
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( STAT_FEEDBACK_TEXTURE_WIDTHS[ 0 ], STAT_FEEDBACK_TEXTURE_HEIGHTS[ 0 ], TextureFormat.ARGB4444, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Point;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.MakePixelPerfect();
			t.pivot = UIWidget.Pivot.TopLeft;
			t.depth = depth;
			t.uvRect = new Rect( 0, ( STAT_FEEDBACK_TEXTURE_HEIGHTS[ 0 ] - STAT_FEEDBACK_IMAGE_HEIGHTS[ 0 ] ) / (float)STAT_FEEDBACK_TEXTURE_HEIGHTS[ 0 ], STAT_FEEDBACK_IMAGE_WIDTHS[ 0 ] / (float)STAT_FEEDBACK_TEXTURE_WIDTHS[ 0 ], STAT_FEEDBACK_IMAGE_HEIGHTS[ 0 ] / (float)STAT_FEEDBACK_TEXTURE_HEIGHTS[ 0 ] );
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;
			t.width = STAT_FEEDBACK_IMAGE_WIDTHS[ 0 ];
			t.height = STAT_FEEDBACK_IMAGE_HEIGHTS[ 0 ];
			
			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads a centered intro story image and never sets uvRect, so the widget keeps the
	/// UITexture's own rect. The size comes from INTRO_STORY_IMAGE: 512 by 256 for BOOK, 64 by 64
	/// for EFFECT and 512 by 512 for CHARACTER.
	/// </summary>
	public GameObject MakeIntroStoryImageObject( string imgName, eIntroStoryImageDrawerType type, GameObject parent,  Action Callback_Func = null, int depth = 0)
	{
		GameObject imageObject = new GameObject( "Img_" + imgName );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		string imageName = imgName;
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( INTRO_STORY_IMAGE_WIDTHS[ (int)type ], INTRO_STORY_IMAGE_HEIGHTS[ (int)type ], TextureFormat.ARGB4444, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.MakePixelPerfect();
			t.pivot = UIWidget.Pivot.Center;
			t.depth = depth;
			t.width = INTRO_STORY_IMAGE_WIDTHS[ (int)type ];
			t.height = INTRO_STORY_IMAGE_HEIGHTS[ (int)type ];
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;

			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}

	/// <summary>
	/// Loads a shop product image at a default depth of 1 with a TopLeft pivot. Texture and image
	/// are both 1024 by 512, so the crop is full and the widget ends at 1024 by 512 after the
	/// explicit size lines.
	/// </summary>
	public GameObject MakeShopProductImageObject( string imgName, GameObject parent,  Action Callback_Func = null, int depth = 1)
	{
		GameObject imageObject = new GameObject( "Img_" + imgName );
		if( parent != null ) { imageObject.transform.parent = parent.transform; }
		
		string imageName = imgName;
		
		Action<ResourceResponse> func = (res) => {
			Texture2D texture = new Texture2D( SHOP_PRODUCT_TEXTURE_WIDTHS[ 0 ], SHOP_PRODUCT_TEXTURE_HEIGHTS[ 0 ], TextureFormat.ARGB4444, false );
			int dataLen = res.data.Length;
			if( dataLen < 4 ) { return ; }
			
			byte[] data = new byte[res.data.Length - 4];
			Buffer.BlockCopy( res.data, 4, data, 0, dataLen - 4 );
			
			if( texture.LoadImage( data ) )
			{
				texture.filterMode = FilterMode.Bilinear;
				texture.wrapMode = TextureWrapMode.Clamp;
			}
			
			//예외처리 이미지가 완전히 로드되기 전에 씬이 바뀔 경우 
			if( imageObject == null)
				return;
			
			UITexture t = imageObject.AddComponent< UITexture >();
			
			t.shader = Shader.Find( "Unlit/Transparent Colored" );
			t.mainTexture = texture;	
			t.MakePixelPerfect();
			t.pivot = UIWidget.Pivot.TopLeft;
			t.depth = depth;
			t.uvRect = new Rect( 0, ( SHOP_PRODUCT_TEXTURE_HEIGHTS[ 0 ] - SHOP_PRODUCT_IMAGE_HEIGHTS[ 0 ] ) / (float)SHOP_PRODUCT_TEXTURE_HEIGHTS[ 0 ], SHOP_PRODUCT_IMAGE_WIDTHS[ 0 ] / (float)SHOP_PRODUCT_TEXTURE_WIDTHS[ 0 ], SHOP_PRODUCT_IMAGE_HEIGHTS[ 0 ] / (float)SHOP_PRODUCT_TEXTURE_HEIGHTS[ 0 ] );
			imageObject.transform.localPosition = UnityEngine.Vector3.zero;
			t.MakePixelPerfect();
			t.width = SHOP_PRODUCT_IMAGE_WIDTHS[ 0 ];
			t.height = SHOP_PRODUCT_IMAGE_HEIGHTS[ 0 ];
			
			if( Callback_Func != null )
			{
				Callback_Func.Invoke();
			}
		};
		
		ResourceManager.RequestResource_Image( imageName, func );
		
		return imageObject;
	}
}
