/*
 * Sets up a pro mode hole from the stored entry packet, then places the ball for the next shot.
 * ProcessHoleMetaInfo reports through PacketResult[0]: -1 when the packet failed or the hole info
 * is missing, and 1 after it has copied hole number, abilities and character details into
 * GameManager. GameSetting puts the ball on the tee for the first shot of a hole and on the
 * recorded last shot spot otherwise. It reports that choice in PacketResult[2].
 */
using GARVEDEX;
using Shared;

public class ProModeProcessor : ModeProcessor
{
	public override void ProcessHoleMetaInfo()
	{
		this.modeName = "ProMode";

		CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();

		SC_EnterProModeHoleCheck packet = CommonDataCenter.m_ProModeData;
		if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			GameManager.instance.PacketResult[0] = -1;
			return;
		}

		// For example, course index 2003 gives theme 3.
		GameManager.instance.m_ThemeSound = packet.Get_CurrCourseInfo().course_index % 1000;  // 사운드 테마 설정
		ProModeCourseHoleInfo hi = GameManager.instance.CourseInfo.GetHoleInfo(packet.Get_CurrCourseInfo().current_hole) as ProModeCourseHoleInfo;
		// The cast also gives null when hole info exists but is not the pro mode type.
		if (hi == null)
		{
			GameManager.instance.PacketResult[0] = -1;
			return;
		}

		GameManager.instance.HoleNumber = packet.Get_CurrCourseInfo().current_hole;
		GameManager.instance.HoleIndex = packet.Get_CurrCourseInfo().current_hole;

		// 해당 실력치가 없는 것을 서버에서 체크 안하므로 클라에서 체크해줘야 함.
		GameManager.instance.CurrentAbilities = new int[(int)eAbility.MAX];
		int[] stats = CommonDataCenter.GetUserStats();
		// The new array starts at zero, so a null or short stats array leaves the missing
		// abilities at zero.
		for (int i = 0; i < (int)eAbility.MAX; i++)
		{
			if (stats != null && stats.Length > i)
			{
				GameManager.instance.CurrentAbilities[i] = stats[i];
			}
		}
		GameManager.instance.characterInfo = CommonDataCenter.GetCharacterDetail();
		GameManager.instance.PacketResult[0] = 1;
	}

	public override byte GameSetting()
	{
		Flying_ItemManager.SetObtainedCoinList(CommonDataCenter.m_obtained_object_list.ToArray());

		int map_id = CommonDataCenter.m_GlobalStageModeData.map_id;
		if (CommonDataCenter.m_progressHoleScore.shot_count == 1)  // 해당 홀 Play 중 첫 샷일 때
		{
			// 공의 시작 위치를 티잉지로 설정
			GameManager.shot_start_pos.Set(Ground.TEE_POSITION.x, Ground.TEE_POSITION.y, Ground.TEE_POSITION.z);
			CommonDataCenter.m_LastShotInfo.Set(GameManager.shot_start_pos.x, GameManager.shot_start_pos.y, GameManager.shot_start_pos.z);
			if (GameManager.bRewindFlag == true)
				GameManager.instance.PacketResult[2] = 2;
			else
				GameManager.instance.PacketResult[2] = 1;	// 공 발사(플레이)

		}
		else
		{
			GameManager.shot_start_pos.Set(CommonDataCenter.m_LastShotInfo.last_shot_x, CommonDataCenter.m_LastShotInfo.last_shot_y, CommonDataCenter.m_LastShotInfo.last_shot_z);
			GameManager.instance.PacketResult[2] = 2;	// 공 위치 세팅만(플레이한 결과)
		}

		Ball.SetBallPos(GameManager.shot_start_pos);
		return CommonDataCenter.m_progressHoleScore.shot_count;
	}

	public override void SendCS_GetFriendInfoList()
	{
	}

	public override void ShotResult(SC_ShotResult packet)
	{
	}
}
