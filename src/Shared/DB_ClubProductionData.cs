namespace Shared
{
	/// <summary>
	/// 제작정보 테이블
	/// </summary>
	public class BaseClubProduction
	{
		/// <summary>
		/// 클럽인덱스 
		/// </summary>
		public int club_index;

		public string club_name;

		/// <summary>
		/// 제작비용 - 골드
		/// </summary>
		public int price_Club;

		/// <summary>
		/// 클럽 요구 레벨
		/// </summary>
		public int req_level;

		public ClubMaterial material_base = new ClubMaterial();

		/// <summary>
		/// The constructor allocates a fresh four-slot array; every slot stays null until filled,
		/// unlike material_base which starts as an instance.
		/// </summary>
		public ClubMaterial[] materials = new ClubMaterial[4];


		public BaseClubProduction()
		{
			materials = new ClubMaterial[4];
		}
	}

	/// <summary>
	/// 클럽 재료 정보. 어떤 타입의 재료인가..
	/// </summary>
	public class ClubMaterialItemInfo
	{
		/// <summary>
		/// 재료아이템번호
		/// </summary>
		public int item_index;

		// 클럽 재료 정보. 어떤 타입의 재료인가..
		public byte		club_material_kind_cd;		// 1:1~3:3; 어떤 클럽에 사용하는가. 1머리2샤프트3그립
		public byte		club_kind_cd;				// 1:1~4:4; 어떤 레어리티. 14C
		public byte		club_detail_kind_cd;		// 1:1~2:2; 일반, 종언

		/// <summary>
		/// All codes start at 0, outside each documented code range.
		/// </summary>
		public ClubMaterialItemInfo()
		{
			item_index = 0;
			club_material_kind_cd = 0;
			club_kind_cd = 0;
			club_detail_kind_cd = 0;
		}
	}
}
