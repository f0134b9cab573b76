/*
 * Game-wide limits and tuning values, kept as static fields that the rest of the program reads.
 */
namespace Shared
{
	/// <summary>
	/// These are static readonly rather than const, so they are read at run time. Other assemblies
	/// pick up a changed value without recompiling, but the values cannot be used where a
	/// compile-time constant is required, such as case labels or attribute arguments.
	/// </summary>
	public static class constants {
		/// <summary>
		/// A byte-typed limit cannot exceed 255, which MAX_HOLE_STAGE_GAME at 187 stays under.
		/// </summary>
		public static readonly byte MAX_ABILITY = 50;
		public static readonly byte MAX_HOLE_SINGLE_GAME = 9;
		public static readonly byte MAX_HOLE_STAGE_GAME = 187;
		public static readonly byte MAX_HOLE_PROMODE_GAME = 9;
		public static readonly int RANDOM_SKILL_BOX_PRODUCT_SEQ = 1121;
		public static readonly int RANDOM_SKILL_BOX_INDEX = 199;
		
		public static readonly int MIN_CADDIE_COUNT_IN_MIX = 2;
		public static readonly int MAX_CADDIE_COUNT_IN_MIX = 5;

		public static readonly byte AMAMODE_WIND_SPEED_MAX = 5;
		public static readonly byte PROMODE_WIND_SPEED_MAX = 9;

		public static readonly short SKILL_GAUGE_MAX_AMOUNT = 15000;

        public static readonly float NICESHOT_CRITERION = 0.99f;
        public static readonly float BACKSPIN_SHOT_INVOKE_DISTANCE = 6.0f;
        public static readonly float BLACKHOLE_SHOT_INVOKE_DISTANCE = 4.0f;
        public static readonly float DIGDUG_SHOT_INVOKE_DISTANCE = 1.5f;
        /// <summary>
        /// With a factor of 1, multiplying a distance by METER_TO_YARD leaves it unchanged.
        /// </summary>
        public static readonly float METER_TO_YARD = 1f;
        public static readonly int ID_PUSH_NICESHOT_GOLF = 1;

		/// <summary>
		/// These caps are uint, so they cannot hold negative values.
		/// </summary>
		public static readonly uint MAX_ASSET_GOLD = 9999999U;
		public static readonly uint MAX_ASSET_CASH = 9999U;
		public static readonly uint MAX_ASSET_TEEPEG = 999U;
		
		public static readonly int COIN_GOLD = 100;
		public static readonly int COIN_SILVER = 50;
		public static readonly int COIN_BRONZE = 10;

		public static readonly int COIN_SKILL_1 = 3;
		public static readonly int COIN_SKILL_2 = 10;
		public static readonly int COIN_SKILL_3 = 30;

		public static readonly int ENCHANT_STONE_MAX_DISPLAY_COUNT = 9999;
		
		public static readonly int MAX_HAVE_CLUB_MATERIAL = 200;
		public static readonly byte MIN_CLUB_MATERIAL_KIND_CD = 1;
		public static readonly byte MAX_CLUB_MATERIAL_KIND_CD = 3;
		
		public static readonly int MAX_HAVE_CLOTHES_ITEM = 200;
		public static readonly byte MIN_CLOTHES_TYPE_CD = 1;
		public static readonly byte MAX_CLOTHES_TYPE_CD = 5;
		
		public static readonly byte MIN_MATERIAL_CLOTHES_COUNT = 1;
		public static readonly byte MAX_MATERIAL_CLOTHES_COUNT = 10;
		
		public static readonly byte MIN_MIX_CLOTHES_COUNT = 2;
		public static readonly byte MAX_MIX_CLOTHES_COUNT = 5;
		
		public static readonly byte MIN_SET_CLOTHES_COUNT = 3;
		public static readonly byte MAX_SET_CLOTHES_COUNT = 4;
		
		public static readonly byte MIN_CLUB_BAG_SIZE = 3;
		public static readonly byte MAX_CLUB_BAG_SIZE = 15;
		
		public static readonly int MAX_CLOTHES_LV = 10;
		public static readonly int MAX_CLUB_ENCHANT_LV = 100;
		public static readonly int MAX_CLUB_SKIN_SKILL_ENCHANT_LV = 10;
	}
}
