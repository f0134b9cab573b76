/*
 * Defines data objects for rankings, room members, shot results, score entries and bot playback,
 * mostly as public-field classes. SC_UserShotResultNotify is the shared unit: RoomUserInfo,
 * MapPlayLog, GameBotUser and GameBotPlayData all keep lists of it. RoomUserInfo and
 * GameBotPlayData rebuild those lists shot by shot when copied. GameBotInfo keys GameBotPlayData
 * by an order number and returns fallbacks when a key is absent. UserScoreInfo adds two static
 * comparisons that order entries by rank_point or by the inherited best_record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


namespace Shared {
	public class Global_RankData {
        public int rank;
        public int countryCd = 410;
        public string countryCdNme = "kr";
        public string nickName = string.Empty;
        public int prizeGrade;
        public int rankValue;
        public int userCode;
        public string profileUrl = string.Empty;
        

		public Global_RankData(){}

		/// <summary>
		/// The _prize argument is stored in rankValue, not prizeGrade; prizeGrade, countryCd and
		/// countryCdNme keep their defaults.
		/// </summary>
		public Global_RankData(int _rnk, string _nme , int _prize, int _user, string _profile){
			rank = _rnk;
			nickName = _nme;
			rankValue = _prize;
			userCode = _user;
            profileUrl = _profile;
        }
	}

	public class Global_GameRecord{
		public string nickName;
		public byte myData;
		public byte gameRank;
		public byte playOrder;
		public byte holePar;
		public byte shotInHole;
		public int scoreInHole;
		public BattleResultType battleResult;
	}


    public class SC_UserShotResultNotify
    {
        public int uc;
        public int holenum;
        public int shotnum;
        public int shotcnt;
        public int sumscore;
        public int sumshotcnt;
        /// <summary>
        /// Both positions are allocated with the object, so Clone can fill the new instance's Vec3s
        /// through CopyFrom instead of allocating them.
        /// </summary>
        public Vec3 spos = new Vec3();
        public Vec3 epos = new Vec3();
        public eShotResultType groundbefore;
        public eShotResultType ground;
        public eShotType shottype;
        public int buff;
        public int skill;
        public int club;
        public int clubIndex;
        public int ballIndex;

        /// <summary>
        /// Starts at 1 rather than 0; both Clone and RoomUserInfo's shot copy carry it over.
        /// </summary>
        public byte skill_level = 1;

        public SC_UserShotResultNotify() { }
        /// <summary>
        /// Copies each field into a new instance; spos and epos go into the new instance's own Vec3
        /// objects through CopyFrom rather than being assigned by reference.
        /// </summary>
        public SC_UserShotResultNotify Clone()
        {
            SC_UserShotResultNotify instance = new SC_UserShotResultNotify();
            instance.uc = this.uc;
            instance.holenum = this.holenum;
            instance.shotnum = this.shotnum;
            instance.shotcnt = this.shotcnt;
            instance.sumscore = this.sumscore;
            instance.sumshotcnt = this.sumshotcnt;
            instance.spos.CopyFrom(this.spos);
            instance.epos.CopyFrom(this.epos);
            instance.groundbefore = this.groundbefore;
            instance.ground = this.ground;
            instance.groundbefore = this.groundbefore;
            instance.shottype = this.shottype;
            instance.buff = this.buff;
            instance.skill = this.skill;
            instance.skill_level = this.skill_level;
            instance.club = this.club;
            instance.clubIndex = this.clubIndex;
            instance.ballIndex = this.ballIndex;
            return instance;
        }
    }

    /// <summary>
    /// shotList starts null, unlike the other collections in these classes, so it must be assigned
    /// before shots are added.
    /// </summary>
    public class MapPlayLog
    {
        public int userCode = 0;
        public int mapIndex = 0;
        public byte shotCount = 0;
        public short playScore = 0;
        public eHoleResultType gameResult = eHoleResultType.NONE;
        public DateTime startTime;
        public DateTime endTime;
        public List<SC_UserShotResultNotify> shotList;

        // 구문 내용 : 각 홀별 점수
        public int[] scoreStatistics = new int[12];

        public MapPlayLog()
        {
            System.Array.Clear(scoreStatistics, 0, scoreStatistics.Length);
        }
    }

    /// <summary>
    /// Implements ICloneable through a private copy constructor that builds new collections rather
    /// than sharing the source's.
    /// </summary>
    public class RoomUserInfo : System.ICloneable
    {
        public bool self;
        public bool bot = false;
        public int ucode;
        public int exp;
        public string nick;
        public CharacterInstance equips = new CharacterInstance();
        public string profile;
        public int prizemoney;
        public ePVPRank prizegrade;
        public int slotnum;
        public bool ready;
        public bool onplay;
        public int sumscore;
        public int sumshotcount;
        public int usableSkillCount;
        /// <summary>
        /// The collections are created with the object, which the copy constructor relies on, since
        /// it reads them from the source without null checks.
        /// </summary>
        public List<int> clubs = new List<int>();
        public List<int> balls = new List<int>();
        public List<SC_UserShotResultNotify> shots = new List<SC_UserShotResultNotify>();
        public string countryCode = "kr";
        /// <summary>
        /// Four-slot array, duplicated with Array.Clone when the object is cloned, so a copy's
        /// edits do not reach the source.
        /// </summary>
        public int[] status = new int[4];

        public RoomUserInfo() { }

        /// <summary>
        /// Static projection used by the copy constructor to duplicate one shot; it builds new Vec3
        /// objects from x, y and z, so copied positions are separate objects.
        /// </summary>
        private static Func<SC_UserShotResultNotify, SC_UserShotResultNotify> acn = (shot) =>
        {
            return new SC_UserShotResultNotify()
            {
                uc = shot.uc,
                holenum = shot.holenum,
                shotnum = shot.shotnum,
                shotcnt = shot.shotcnt,
                sumscore = shot.sumscore,
                sumshotcnt = shot.sumshotcnt,
                spos = new Vec3() { x = shot.spos.x, y = shot.spos.y, z = shot.spos.z },
                epos = new Vec3() { x = shot.epos.x, y = shot.epos.y, z = shot.epos.z },
                groundbefore = shot.groundbefore,
                ground = shot.ground,
                shottype = shot.shottype,
                buff = shot.buff,
                skill = shot.skill,
                skill_level = shot.skill_level,
                club = shot.club,
                clubIndex = shot.clubIndex,
                ballIndex = shot.ballIndex
            };
        };

        /// <summary>
        /// Value fields are copied directly, and clubs and balls get new lists holding the same
        /// ints. Every shot is rebuilt through acn, and status becomes a new int array. A null
        /// clubs, balls, shots or status on the source throws here.
        /// </summary>
        private RoomUserInfo(RoomUserInfo original)
        {
            this.self = original.self;
            this.bot = original.bot;
            this.ucode = original.ucode;
            this.exp = original.exp;
            this.nick = original.nick;
            this.profile = original.profile;
            this.prizemoney = original.prizemoney;
            this.prizegrade = original.prizegrade;
            this.slotnum = original.slotnum;
            this.ready = original.ready;
            this.onplay = original.onplay;
            this.sumscore = original.sumscore;
            this.sumshotcount = original.sumshotcount;
            this.usableSkillCount = original.usableSkillCount;
            this.countryCode = original.countryCode;
            // equips is passed to CharacterInstance's copy constructor, so the clone holds a new
            // CharacterInstance rather than the source's.
            this.equips = new CharacterInstance(original.equips);
            this.clubs = new List<int>(original.clubs);
            this.balls = new List<int>(original.balls);
            this.shots = original.shots.Select(acn).ToList();
            this.status = original.status.Clone() as int[];
        }

        /// <summary>
        /// Returns object as ICloneable requires, so callers cast the result back to RoomUserInfo.
        /// </summary>
        public object Clone()
        {
            return new RoomUserInfo(this);
        }
    }

    /// <summary>
    /// Bot identity with a list of per-play records; PlayRecord has GameBotPlayData's fields except
    /// that it keeps a total playing time instead of a per-hole one.
    /// </summary>
    public class GameBotUser
    {
        public int m_UserCode;
        public int m_SlotNumber;
        public string m_UserNickname;

        public List<PlayRecord> m_records = new List<PlayRecord>();

        public class PlayRecord
        {
            public int m_ShotCount;
            public int m_GameScore;
            public List<SC_UserShotResultNotify> m_RecordedShotResultNotify = new List<SC_UserShotResultNotify>();
            public List<int> club_item_index = new List<int>();
            public List<int> ball_item_index = new List<int>();
            public int m_TotalPlayingTimeSecs;
        }
    }

    public class GameBotInfo
    {
        public int m_UserCode;
        public int m_SlotNumber;
        public string m_UserNickName;
        public int m_CareerPrizeMoney;
        public ePVPRank m_Grade;
        public int m_TotalPlayingTimeSecs;
        public byte m_Level;
        public string m_CountryCode = "kr";

        /// <summary>
        /// Play data keyed by order; AddPlayData and Clone both skip keys already present, so the
        /// first entry stored for a key stays.
        /// </summary>
        private Dictionary<int, GameBotPlayData> m_BotPlayList = new Dictionary<int, GameBotPlayData>();

        public GameBotInfo()
        {
        }

        /// <summary>
        /// Copies the scalar fields and every dictionary entry, but the GameBotPlayData objects are
        /// the same references in both instances. A change to one instance's play data therefore
        /// shows in the other, because GameBotPlayData.Clone is not called.
        /// </summary>
        public GameBotInfo Clone()
        {
            GameBotInfo instance = new GameBotInfo();
            instance.m_UserCode = this.m_UserCode;
            instance.m_SlotNumber = this.m_SlotNumber;
            instance.m_UserNickName = this.m_UserNickName;
            instance.m_CareerPrizeMoney = this.m_CareerPrizeMoney;
            instance.m_Grade = this.m_Grade;
            instance.m_Level = this.m_Level;
            instance.m_CountryCode = this.m_CountryCode;
            instance.m_TotalPlayingTimeSecs = this.m_TotalPlayingTimeSecs;
            foreach(KeyValuePair<int, GameBotPlayData> o in this.m_BotPlayList)
            {
                if(!instance.m_BotPlayList.ContainsKey(o.Key))
                {
                    instance.m_BotPlayList.Add(o.Key, o.Value);
                }
            }
            return instance;
        }

        /// <summary>
        /// A repeated order is ignored without error, and the earlier data stays in place.
        /// </summary>
        public void AddPlayData(int order, GameBotPlayData data)
        {
            if(!m_BotPlayList.ContainsKey(order))
            {
                m_BotPlayList.Add(order, data);
            }
        }

        /// <summary>
        /// Clears both lists and refills them in parallel, one entry per stored play, in the
        /// dictionary's enumeration order rather than sorted by order key; null lists would throw.
        /// </summary>
        public void GetHoleRecords(ref List<int> scores, ref List<int> shotcounts)
        {
            scores.Clear();
            shotcounts.Clear();
            foreach(GameBotPlayData o in m_BotPlayList.Values)
            {
                scores.Add(o.m_GameScore);
                shotcounts.Add(o.m_ShotCount);
            }
        }

        /// <summary>
        /// Preloads score 100 and shotcount 8, so when order is missing and false is returned the
        /// caller still receives those values.
        /// </summary>
        public bool GetHoleRecord(int order, ref int score, ref int shotcount)
        {
            score = 100;
            shotcount = 8;
            GameBotPlayData data = null;
            if (m_BotPlayList.TryGetValue(order, out data))
            {
                score = data.m_GameScore;
                shotcount = data.m_ShotCount;
                return true;
            }
            return false;
        }

        /// <summary>
        /// On a hit the stored list itself is returned, so a caller's edits change the bot's
        /// record; on a miss a fresh empty list comes back.
        /// </summary>
        public List<SC_UserShotResultNotify> GetPlayLog(int order)
        {
            List<SC_UserShotResultNotify> log = new List<SC_UserShotResultNotify>();

            GameBotPlayData data = null;
            if(m_BotPlayList.TryGetValue(order, out data))
            {
                log = data.m_RecordedShotResultNotify;
            }

            return log;
        }

        /// <summary>
        /// On a hit the stored index list itself is returned; on a miss a new empty list comes
        /// back.
        /// </summary>
        public List<int> GetClubIndices(int order)
        {
            GameBotPlayData data = null;
            if (m_BotPlayList.TryGetValue(order, out data))
            {
                return data.club_item_index;
            }
            return new List<int>();
        }

        public List<int> GetBallIndices(int order)
        {
            GameBotPlayData data = null;
            if (m_BotPlayList.TryGetValue(order, out data))
            {
                return data.ball_item_index;
            }
            return new List<int>();
        }
    }

    public class GameBotPlayData
    {
        public int m_ShotCount;
        public int m_GameScore;
        public List<SC_UserShotResultNotify> m_RecordedShotResultNotify = new List<SC_UserShotResultNotify>();
        public List<int> club_item_index = new List<int>();
        public List<int> ball_item_index = new List<int>();
        public int m_HolePlayTimeSecs;

        /// <summary>
        /// Deep copy: each recorded shot is cloned through SC_UserShotResultNotify.Clone, and both
        /// index lists are copied into new lists.
        /// </summary>
        public GameBotPlayData Clone()
        {
            GameBotPlayData _inst = new GameBotPlayData();
            _inst.m_ShotCount = this.m_ShotCount;
            _inst.m_GameScore = this.m_GameScore;
            _inst.m_RecordedShotResultNotify = new List<SC_UserShotResultNotify>();
            this.m_RecordedShotResultNotify.ForEach(x => _inst.m_RecordedShotResultNotify.Add(x.Clone()));
            _inst.club_item_index = new List<int>();
            _inst.club_item_index.AddRange(this.club_item_index);
            _inst.ball_item_index = new List<int>();
            _inst.ball_item_index.AddRange(this.ball_item_index);
            _inst.m_HolePlayTimeSecs = this.m_HolePlayTimeSecs;
            return _inst;
        }
    }
    /**
     * 샷에 사용한 공의 정보.
     * 사용한 공이 일회성공이면 itemIndex는 0이 된다.
     */
    public class UseBallInfo
    {
        public int itemIndex;
        public int useCount;

        public UseBallInfo()
        { }

        public UseBallInfo(int index, int count)
        {
            itemIndex = index;
            useCount = count;
        }
    };

    /// <summary>
    /// Score entry whose hole number, score and shot arrays each have three slots, plus ranking
    /// fields used by the comparisons below.
    /// </summary>
    public class UserScoreInfo : BaseScoreInfo
    {

        public int user_code;
        public string game_nick;
        public int exp;
        public string profile_img_url;
        public int[] course_HoleNum = new int[3];
        public int[] score = new int[3];
        public int[] shot = new int[3];
        public int rank_point;
        public int rank_change;
        public string message = string.Empty;
        public int worldRank;

        public int contest_Course_Index = 0;
        public int sum_star_count = 0;

        public UserScoreInfo() { }

        // 레이팅 랭킹 점수 비교.
        public static int CompareRankByRating(UserScoreInfo lhs, UserScoreInfo rhs)
        {
            // Usable as a Comparison for List.Sort. A null sorts before any non-null entry and two
            // nulls are equal; otherwise entries are ascending by rank_point, so the lowest rating
            // comes first.
            if (lhs == null)
            {
                if (rhs == null)
                    return 0;
                return -1;
            }

            if (rhs == null)
                return 1;

            if (lhs.rank_point > rhs.rank_point)
                return 1;
            else if (lhs.rank_point < rhs.rank_point)
                return -1;

            return 0;
        }
        // 상태 랭킹 점수 비교.
        public static int CompareRankScore(UserScoreInfo lhs, UserScoreInfo rhs)
        {
            // Same null handling, ordered ascending by best_record from BaseScoreInfo, so a higher
            // best_record compares greater.
            if (lhs == null)
            {
                if (rhs == null)
                    return 0;
                return -1;
            }

            if (rhs == null)
                return 1;

            if (lhs.best_record > rhs.best_record)
                return 1;
            else if (lhs.best_record < rhs.best_record)
                return -1;

            return 0;
        }
    }

    public class PVPUserScoreInfo : UserScoreInfo
    {
        public bool is_rewarded;
        public PVPUserScoreInfo() { }

    }


}
