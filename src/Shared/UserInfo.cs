/*
 * Holds one player's profile, score, ranking and tournament state as public fields, and derives
 * values from them on demand. Level comes from exp through PlayerLevelTable. Level bonus stats are
 * fed to the ability system through IAbilitySource. Grade comes from the tournament prize money.
 * Nothing derived is cached, so each call recomputes from the current field values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared;
using AbilityHelper;

namespace Shared
{
	public class UserInfo : IAbilitySource
	{
		// Public properties.
		public byte	caddieCode;
		public int		exp;
		public int		gold;
		public short	trophy;
		public int		star;
		public string	gameNick				= string.Empty;
		public string	publisherNick			= string.Empty;

		public int		active_character_index;
		public short	teepeg;
		public DateTime		ball_last_charged;
		public int		time_left_to_charge;
		public DateTime		last_login_date;
		public byte		allow_battle_message;
		public byte		allow_friendpoint_message;
		public byte		allow_profileimg_show;
		public byte		complete_tutorial;

		//스테이지 관리 권한을 가지고 있나
		public bool		isStageManager;

		//서버에서 360도중 하나를 선정해서 뿌림(아이템박스)
		public int		picked_random_box;		//0 ~ 360

		// 친선 게임 점수
		public int		friendpoint;

		/* 게임화면 주요 데이터 정리 */
		//계급
		public Dictionary<string, BaseScoreInfo>	curr_ama_score_info		= new	Dictionary<string, BaseScoreInfo>();
		public Dictionary<string, BaseScoreInfo>	prev_pro_score_info		= new	Dictionary<string, BaseScoreInfo>();
		public Dictionary<string, BaseScoreInfo>	curr_pro_score_info		= new	Dictionary<string, BaseScoreInfo>();

		//pvp 스코어 정보
		public BaseScoreInfo	prev_pvp_score_info		= new	BaseScoreInfo();
		public BaseScoreInfo	curr_pvp_score_info		= new	BaseScoreInfo();
		
		//플레이수
		public int		totalPlayCnt;

		//스테이지 클리어수
		public int		topStageClear;

		//최근 게임정보
		public int		resentlyStageIndex;

		public bool		resentlyStageResult;

		public int		prev_ama_ranking_in_friend	= 0;
		public int		prev_pro_ranking_in_friend	= 0;
		public int		prev_pro_ranking_in_global	= 0;
		public int		prev_pvp_ranking_in_friend	= 0;
		public int		prev_pvp_ranking_in_global	= 0;
		public int		curr_pro_ranking_in_global	= 0;
		public int		curr_pvp_ranking_in_global	= 0;

		//pvp 랭크 포인트
		public int		rankPoint	= 1200;

		// 골프의 전당
		public GolfTournament	golfTournament	= new GolfTournament();


		public static int GetLevelByExp( int _exp )
		{
			return PlayerLevelTable.CalcLevel( _exp );
		}

		/// <summary>
		/// Looks up the exp threshold of the level after the current one. For example, if _exp
		/// falls at level 7, this returns the requirement for level 8.
		/// </summary>
		public static int GetNextLevelExpByExp( int _exp )
		{
			return PlayerLevelTable.GetNeedExp_ByLevel( PlayerLevelTable.CalcLevel( _exp ) + 1 );
		}

		/// <summary>
		/// Returns the threshold of the level _exp is already at, which is the lower bound paired
		/// with GetNextLevelExpByExp.
		/// </summary>
		public static int GetPrevLevelExpByExp( int _exp )
		{
			return PlayerLevelTable.GetNeedExp_ByLevel( PlayerLevelTable.CalcLevel( _exp ) );
		}

		public static int[] GetLevelBonusStatByLevel( int _level )
		{
			// GetAbilities reads the slots back by index in this order: POWER, MENTAL, IMPACT,
			// CONTROL.
			int[] stat = new int[ 4 ];
			
			// Clamps the level to 1..50 before the table lookup, so 0 becomes 1 and 63 becomes 50.
			int level = Math.Min( Math.Max( _level, 1 ), 50 );
			
			stat[ 0 ] = PlayerLevelTable.GetTotalStat_ByLevel( level, eAbility.POWER );
			stat[ 1 ] = PlayerLevelTable.GetTotalStat_ByLevel( level, eAbility.MENTAL );
			stat[ 2 ] = PlayerLevelTable.GetTotalStat_ByLevel( level, eAbility.IMPACT );
			stat[ 3 ] = PlayerLevelTable.GetTotalStat_ByLevel( level, eAbility.CONTROL );

			return stat;
		}
		#region IAbilitySource
		/// <summary>
		/// Turns the current level's bonus stats into four AbilityStat entries, in the same order
		/// that GetLevelBonusStatByLevel fills its array.
		/// </summary>
		public List<AbilityValue>	GetAbilities( IAbilityConfig settings )
		{
			List<AbilityValue>	abilities	= new List<AbilityValue>();

			int[]	lvBonus	= UserInfo.GetLevelBonusStatByLevel( GetLevel() );
			if ( lvBonus != null )
			{
				abilities.Add( new AbilityStat( eAbility.POWER,		lvBonus[0] ) );
				abilities.Add( new AbilityStat( eAbility.MENTAL,	lvBonus[1] ) );
				abilities.Add( new AbilityStat( eAbility.IMPACT,	lvBonus[2] ) );
				abilities.Add( new AbilityStat( eAbility.CONTROL,	lvBonus[3] ) );
			}

			return abilities;
		}
		#endregion

		public int GetLevel()
		{
			return PlayerLevelTable.CalcLevel( exp );
		}
		
		/// <summary>
		/// Maps golfTournament.prizeMoney to a grade range's Key, and returns 0 when the range
		/// lookup gives null.
		/// </summary>
		public int GetGrade()
		{
			GradeRangeItem item	= Shared.BattleGradeRange.GetGradeByPrizeMoney( golfTournament.prizeMoney );
			if ( item != null )
			{
				return item.Key;
			}
			
			return 0;
		}
	}
}
