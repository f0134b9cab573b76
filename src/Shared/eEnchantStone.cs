namespace Shared
{
	// 강화석 종류
	public enum eEnchantStone
	{
		NORMAL = 400,
		/// <summary>
		/// Defined relative to NORMAL, so it stays one past the only stone kind even if NORMAL is
		/// renumbered.
		/// </summary>
		MAX = NORMAL+1,
	};
}
