/*
 * Request and response packets for challenge mode and tour play: play counts and their recharge,
 * betting, tour lists, ranks, the entry fee and tour start. CS_ types carry the client's request
 * fields, and SC_ types carry the server's reply, each holding an error_info the caller checks
 * before reading the rest. Replies have a constructor that stamps packet_sequence and a
 * parameterless one for the JSON mapper to build instances from text.
 */
using System;
using System.Collections.Generic;
using Shared;

namespace GARVEDEX
{
    //------------------------------------------------------------------------
    // 도전 모드 정보 : 남은 도전 횟수, 충전 비용, 열린 도전
    public class CS_GetChallengeInfo : CSPacket
    {
        public CS_GetChallengeInfo() { }
    }

    public class SC_GetChallengeInfo : SCPacket
    {
        /// <summary>
        /// Created up front so a reply always has an error_info object to read.
        /// </summary>
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Sent with endTime so the remaining period can be measured against the server's clock
        /// instead of the device's.
        /// </summary>
        public DateTime now;                    // 서버 시간
        public DateTime endTime;                // 이번 도전 기간 끝
        public int maxPlayCount;
        public int remainPlayCount;
        public int rechargeCount;
        public int costItemIndex;               // 충전 비용 아이템
        /// <summary>
        /// Amount of the cost item one recharge takes.
        /// </summary>
        public int costItemQty;
        /// <summary>
        /// Ints naming the challenge modes currently open.
        /// </summary>
        public List<int> availableChallengeMode = new List<int>();

        public SC_GetChallengeInfo(long _seq) { packet_sequence = _seq; }
        public SC_GetChallengeInfo() { }
    }

    public class CS_RequestBettingOnChallenge : CSPacket
    {
        public int bettingIndex;
        public CS_RequestBettingOnChallenge() { }
    }

    public class SC_RequestBettingOnChallenge : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public SC_RequestBettingOnChallenge(long _seq) { packet_sequence = _seq; }
        public SC_RequestBettingOnChallenge() { }
    }

    public class CS_RechargeChallengePlayCount : CSPacket
    {
        public CS_RechargeChallengePlayCount() { }
    }

    public class SC_RechargeChallengePlayCount : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Returns the counts and cost again after paying, together with the trophy, gold, teepeg
        /// and star balances, so the client can refresh them without another info request.
        /// </summary>
        public int maxPlayCount;
        public int remainPlayCount;
        public int rechargeCount;
        public int costItemIndex;
        public int costItemQty;
        public short trophy;
        public int gold;
        public short teepeg;
        public int star;

        public SC_RechargeChallengePlayCount(long _seq) { packet_sequence = _seq; }
        public SC_RechargeChallengePlayCount() { }
    }

    //------------------------------------------------------------------------
    // 투어 대회
    public class CS_GetTourList : CSPacket
    {
        public CS_GetTourList() { }
    }

    public class SC_GetTourList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public DateTime server_time;
        public List<TourLiveInfo> tour_list = new List<TourLiveInfo>();

        public SC_GetTourList(long _seq) { packet_sequence = _seq; }
        public SC_GetTourList() { }
    }

    public class CS_GetTourRank : CSPacket
    {
        /// <summary>
        /// Which ranking to read, for the tour given by tourIndex.
        /// </summary>
        public RankType rankType;
        public int tourIndex;
        public CS_GetTourRank() { }
    }

    public class SC_GetTourRank : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Global_TourRankData my_rank = new Global_TourRankData();
        public List<Global_TourRankData> rivals = new List<Global_TourRankData>();        // 도전할 상대
        public List<Global_TourRankData> revengers = new List<Global_TourRankData>();     // 나에게 도전한 상대

        public SC_GetTourRank(long _seq) { packet_sequence = _seq; }
        public SC_GetTourRank() { }
    }

    public class CS_GetTourRankRange : CSPacket
    {
        public RankType rankType;
        public int tourIndex;
        /// <summary>
        /// beginRank and endRank bound the slice of the ranking returned in ranks, with the
        /// caller's own entry in myRank.
        /// </summary>
        public int beginRank;
        public int endRank;
        public CS_GetTourRankRange() { }
    }

    public class SC_GetTourRankRange : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Global_TourRankData myRank = new Global_TourRankData();
        public List<Global_TourRankData> ranks = new List<Global_TourRankData>();

        public SC_GetTourRankRange(long _seq) { packet_sequence = _seq; }
        public SC_GetTourRankRange() { }
    }

    public class CS_PayTourGame : CSPacket
    {
        public int tour_index;
        public CS_PayTourGame() { }
    }

    public class SC_PayTourGame : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Player's gold after this request.
        /// </summary>
        public int after_gold;
        public int is_pay;                      // 0 보다 크면 참가비를 냈다

        public SC_PayTourGame(long _seq) { packet_sequence = _seq; }
        public SC_PayTourGame() { }
    }

    public class CS_StartTour : CSPacket
    {
        public int tourIndex;
        public eTourMode tourMode;
        public int target_code;                 // 상대 유저 코드 (-1: 없음)
        public CS_StartTour() { }
    }

    public class SC_StartTour : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int money;
        public short cash;
        public short token;
        public int star;
        public ePlayMode playMode;
        public long gameSeq;
        public int usableSkillCount;
        public GameEnvironment gameEnvironment = new GameEnvironment();
        /// <summary>
        /// Lists of RoomUserInfo for the bots in this game, grouped under string keys.
        /// </summary>
        public Dictionary<string, List<RoomUserInfo>> botDatas = new Dictionary<string, List<RoomUserInfo>>();
        public List<int> playerOrder = new List<int>();

        public SC_StartTour(long _seq) { packet_sequence = _seq; }
        public SC_StartTour() { }
    }
}
