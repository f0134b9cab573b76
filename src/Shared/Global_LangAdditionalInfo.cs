//////////////////////////////////////////////////////////////////////////
// 파일출처: Global_LangAdditional.txt
//////////////////////////////////////////////////////////////////////////

namespace Shared
{
	public class Global_LangAdditionalInfo
	{
		public string key;
		public string korean;
		public string english;

		/// <summary>
		/// Starts every string as empty rather than null, so an unfilled entry can be read without
		/// a null check.
		/// </summary>
		public Global_LangAdditionalInfo()
		{
			key = string.Empty;
			korean = string.Empty;
			english = string.Empty;
		}
	}
}
