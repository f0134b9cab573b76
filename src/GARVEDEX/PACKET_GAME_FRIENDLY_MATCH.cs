/*
 * Defines the request (CS_) and response (SC_) message classes for the friendly-match streak
 * screen, summed battle rewards, a previous-account lookup and two in-game items. Each pair is
 * plain data: the client fills a CS_ object, and the matching SC_ object comes back with an
 * ErrorInfo plus result fields. Every SC_ class has a constructor that only stamps packet_sequence
 * and a parameterless one that sets nothing. All reference fields start as new objects or empty
 * lists, so a fresh instance never holds null there.
 */
using System;
using System.Collections.Generic;
using Shared;

namespace GARVEDEX
{
    //------------------------------------------------------------------------
    // 친선전 연승 정보 / 복구 / 보상 / 랭킹
    public class CS_FriendlyMathInfo : CSPacket
    {
        /// <summary>
        /// Carries no fields of its own, so the request type alone asks for the friendly match
        /// info.
        /// </summary>
        public CS_FriendlyMathInfo() { }
    }

    public class SC_FriendlyMatchInfo : SCPacket
    {
        /// <summary>
        /// Created eagerly, as in every response here, so error_info can be read even on an
        /// instance built with the parameterless constructor.
        /// </summary>
        public ErrorInfo error_info = new ErrorInfo();
        public int seasonNum;
        public int prevWinGame;                 // 직전 연승
        public int curWinGame;                  // 지금 연승
        public int rewardItemIndex;
        public int rewardItemQty;
        public int nextRewardQty;
        public int recoverTrophyCount;          // 연승 복구에 드는 트로피
        public byte isFreeRecover;              // 1: 무료 복구
        public byte isBestRecord;               // 1: 최고 기록
        public int rankChangeType;
        public int curRank;
        public int bestTotalPlayGame;
        public int bestWinGame;
        public int bestRecordScore;
        /// <summary>
        /// Starts as an empty list, so a response with no records has Count 0 rather than being
        /// null.
        /// </summary>
        public List<FriendlyMatchRecord> friendlyMatchRecord = new List<FriendlyMatchRecord>();

        /// <summary>
        /// Stamps packet_sequence from the argument and nothing else, so every result field keeps
        /// its default until it is filled.
        /// </summary>
        public SC_FriendlyMatchInfo(long _seq) { packet_sequence = _seq; }
        public SC_FriendlyMatchInfo() { }
    }

    public class CS_FriendlyMatchRecover : CSPacket
    {
        public byte isFreeRecover;
        public CS_FriendlyMatchRecover() { }
    }

    public class SC_FriendlyMatchRecover : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int curWinGame;
        public int rewardItemIndex;
        public int rewardItemQty;
        public int nextRewardQty;
        public int recoverTrophyCount;
        public byte isFreeRecover;
        public int remainTrophy;

        public SC_FriendlyMatchRecover(long _seq) { packet_sequence = _seq; }
        public SC_FriendlyMatchRecover() { }
    }

    public class CS_GetFriendlyMatchReward : CSPacket
    {
        public CS_GetFriendlyMatchReward() { }
    }

    public class SC_GetFriendlyMatchReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int rewardItemQty;
        public int nextRewardQty;

        public SC_GetFriendlyMatchReward(long _seq) { packet_sequence = _seq; }
        public SC_GetFriendlyMatchReward() { }
    }

    public class CS_GetFriendlyMatchRank : CSPacket
    {
        public int seasonNum;
        public RankType rankType;
        public string friendsNicknames = string.Empty;
        public CS_GetFriendlyMatchRank() { }
    }

    public class SC_GetFriendlyMatchRank : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public Global_FriendlyMatchRankData myRank = new Global_FriendlyMatchRankData();
        public List<Global_FriendlyMatchRankData> ranks = new List<Global_FriendlyMatchRankData>();

        public SC_GetFriendlyMatchRank(long _seq) { packet_sequence = _seq; }
        public SC_GetFriendlyMatchRank() { }
    }

    //------------------------------------------------------------------------
    // 대전 보상 받기 : 게임마다의 상금을 합쳐 받는다
    public class CS_TakeBattleReward : CSPacket
    {
        public string seqGameIDs = string.Empty;
        public CS_TakeBattleReward() { }
    }

    public class SC_TakeBattleReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<int> prizeMoney = new List<int>();      // 게임마다의 상금
        public List<int> cleared_missions = new List<int>();

        /// <summary>
        /// Adds up prizeMoney in list order with a plain int loop: an empty list gives 0, and
        /// prizes of 100, 250 and 50 give 400.
        /// </summary>
        public int SumOfPrizeMoney()
        {
            int sum = 0;
            for (int i = 0; i < prizeMoney.Count; i++)
                sum += prizeMoney[i];
            return sum;
        }

        public SC_TakeBattleReward(long _seq) { packet_sequence = _seq; }
        public SC_TakeBattleReward() { }
    }

    //------------------------------------------------------------------------
    // 이전 계정 조회 (채널 연결 전)
    public class CS_QueryPreviousUserInfo : CSPacket
    {
        public string player_id = string.Empty;
        public CS_QueryPreviousUserInfo() { }
    }

    public class SC_QueryPreviousUserInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public string nickname = string.Empty;
        public int level;

        public SC_QueryPreviousUserInfo(long _seq) { packet_sequence = _seq; }
        public SC_QueryPreviousUserInfo() { }
    }

    //------------------------------------------------------------------------
    // 인게임 아이템 : 다시 치기, 랜덤 스킬
    public class CS_UseRetryItemGlobal : CSPacket
    {
        public byte current_game_state;     // 0: 샷 중, 1: 마지막 샷
        public CS_UseRetryItemGlobal() { }
    }

    public class SC_UseRetryItemGlobal : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public int[] assets = new int[4];       // eItemType TROPHY(10)..STAR_POINT(13) 순서

        /// <summary>
        /// Maps an item type onto the four-slot assets array by subtracting 10, so type 12 reads
        /// assets[2]. Type 9 gives idx -1 and type 14 gives idx 4; both fall outside the range, so
        /// the method returns 0 instead of throwing.
        /// </summary>
        public int GetAsset(eItemType itemType)
        {
            int idx = (int)itemType - 10;
            if (0 <= idx && idx < assets.Length)
                return assets[idx];
            return 0;
        }

        public SC_UseRetryItemGlobal(long _seq) { packet_sequence = _seq; }
        public SC_UseRetryItemGlobal() { }
    }

    public class CS_UseRandomSkillInShot : CSPacket
    {
        public float current_angle;
        /// <summary>
        /// Starts as a new float3, so the start position always has a value even if the sender
        /// never sets it.
        /// </summary>
        public float3 ball_start_position = new float3();
        public CS_UseRandomSkillInShot() { }
    }

    public class SC_UseRandomSkillInShot : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Uses the same ShotProgress type as SC_ShotResult.shot_info and is created with the
        /// response.
        /// </summary>
        public ShotProgress shot_info = new ShotProgress();

        public SC_UseRandomSkillInShot(long _seq) { packet_sequence = _seq; }
        public SC_UseRandomSkillInShot() { }
    }
}
