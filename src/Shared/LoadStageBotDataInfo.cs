namespace Shared
{
	/// <summary>
	/// 스테이지에 봇을 로드할 때 사용하는 정보
	/// </summary>
	public class LoadStageBotDataInfo
	{
		/// <summary>
		/// Plain holder; all three fields start at 0.
		/// </summary>
		public int mapIndex;	// 맵의 인덱스
		public int order;		// 유저의 순서(플레이 순서)
		public int seq;			// 유저 슬롯 번호
	}
}
