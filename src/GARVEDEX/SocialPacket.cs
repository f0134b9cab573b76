/*
 * Request and reply packets for social features: finding and recommending users, friend requests
 * with accept, reject and delete, attendance, and friend or user info lookups. Each CS_ class is
 * sent by the client. Each SC_ reply holds an ErrorInfo plus its results and can take the
 * request's packet_sequence through its Int64 constructor. Only CS_SocialFindUser validates its
 * own contents.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    public class SC_SocialFindUser : SCPacket
    {
        /// <summary>
        /// These three fields have no initializer, so nickname is null and the two numbers are 0
        /// until filled.
        /// </summary>
        public string nickname;
        public int gameLevel;
        public int rankGrade;

        public ErrorInfo error_info = new ErrorInfo();

        public SC_SocialFindUser()
        {
        }

        /// <summary>
        /// Copies the request's sequence onto the reply so the two can be matched.
        /// </summary>
        public SC_SocialFindUser(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialFindUser : CSPacket
    {
        public string nickname = string.Empty;

        public CS_SocialFindUser()
        {
        }

        /// <summary>
        /// Returns false only for a null or empty nickname. Whitespace passes, so " " is accepted.
        /// </summary>
        public bool Verify()
        {
            if(string.IsNullOrEmpty(nickname))
            {
                return false;
            }

            return true;
        }
    }
    
    public class SC_SocialRecommendUser : SCPacket
    {
        /// <summary>
        /// Defaults to false. The two counts below have no initializer and start at 0.
        /// </summary>
        public bool reward_flag = false;
        public int to_reward_count;
        public int from_reward_count;

        public ErrorInfo error_info = new ErrorInfo();

        public SC_SocialRecommendUser()
        {
        }

        public SC_SocialRecommendUser(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

    }

    public class CS_SocialRecommendUser : CSPacket
    {
        public string deviceID = string.Empty;      // 추천인 ID
        public string nickname = string.Empty;      // 추천인 닉네임

        public CS_SocialRecommendUser()
        {
        }
    }
    
    public class SC_SocialGetInfo : SCPacket
    {
        public int to_reward_count;
        public int from_reward_count;

        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// All four lists start empty, so a category with no entries is sent as an empty list
        /// rather than null.
        /// </summary>
        public List<FriendInfoBase> m_recommendFriendList = new List<FriendInfoBase>();
        public List<FriendInfoAccepted> m_acceptedFriendList = new List<FriendInfoAccepted>();
        public List<FriendInfoWaiting> m_requestFriendList = new List<FriendInfoWaiting>();
        public List<FriendInfoWaiting> m_waitingFriendList = new List<FriendInfoWaiting>();

        public SC_SocialGetInfo()
        {
        }

        public SC_SocialGetInfo(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialGetInfo : CSPacket
    {
        /// <summary>
        /// Carries no fields of its own; only the CSPacket header is sent.
        /// </summary>
        public CS_SocialGetInfo()
        {
        }
    }
    
    public class SC_SocialRequestFriend : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public SC_SocialRequestFriend()
        {
        }

        public SC_SocialRequestFriend(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialRequestFriend : CSPacket
    {
        public string nickname = string.Empty;

        public CS_SocialRequestFriend()
        {
        }
    }
    
    public class SC_SocialAcceptFriend : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Created up front, so a fresh reply never has a null new_friend.
        /// </summary>
        public FriendInfoAccepted new_friend = new FriendInfoAccepted();

        public SC_SocialAcceptFriend()
        {
        }

        public SC_SocialAcceptFriend(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialAcceptFriend : CSPacket
    {
        public string nickname = string.Empty;

        public CS_SocialAcceptFriend()
        {
        }
    }
    
    public class SC_SocialRejectFriend : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Empty string until the rejected player's nickname is filled in.
        /// </summary>
        public string reject_nickname = string.Empty;

        public SC_SocialRejectFriend()
        {
        }

        public SC_SocialRejectFriend(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialRejectFriend : CSPacket
    {
        public string nickname = string.Empty;

        public CS_SocialRejectFriend()
        {
        }
    }
    
    public class SC_SocialDeleteFriend : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Empty string until the deleted friend's nickname is filled in.
        /// </summary>
        public string delete_nickname = string.Empty;

        public SC_SocialDeleteFriend()
        {
        }

        public SC_SocialDeleteFriend(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialDeleteFriend : CSPacket
    {
        public string nickname = string.Empty;


        public CS_SocialDeleteFriend()
        {
        }
    }
    

    public class SC_SocialAttendance : SCPacket
    {
        /// <summary>
        /// accruedCnt and finalAmount have no initializer and start at 0, while recommendFriendCnt
        /// is set to 0 explicitly.
        /// </summary>
        public byte accruedCnt;
        public int recommendFriendCnt = 0;
        public int finalAmount;
        public int continuousCnt = 1;       // 연속 출석 체크 카운트
        public byte userType = 255;         // 0이면 받을 수 없는 사용자, 255이면 출석횟수가 다 찬 사용자
        public int pickedRouletteSeq = -1; //0부터 시작하며 포함된 문자열이 색이 들어간 박스를 가리키고 출석하기전에 21이면 7일째 박스 출석이후에는 0..3..6까지 중에 하나.

        public ErrorInfo error_info = new ErrorInfo();

        public SC_SocialAttendance()
        {
        }

        public SC_SocialAttendance(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_SocialAttendance : CSPacket
    {
        public CS_SocialAttendance()
        {
        }
    }
    
    public class SC_GetSocialFriendInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Starts empty and is filled with the friends that were found.
        /// </summary>
        public List<FriendInfoAccepted> friends = new List<FriendInfoAccepted>();

        public SC_GetSocialFriendInfo(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetSocialFriendInfo()
        {
        }

    }

    public class CS_GetSocialFriendInfo : CSPacket
    {
        /// <summary>
        /// A single string with no initializer, so it is null until set.
        /// </summary>
        public string friendsIDs;

        public CS_GetSocialFriendInfo()
        {
        }
    }
    
    public class SC_GetSocialUserInfo : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Starts empty and is filled with one entry per user returned.
        /// </summary>
        public List<FriendInfoBase> userInfos = new List<FriendInfoBase>();

        public SC_GetSocialUserInfo()
        {
        }

        public SC_GetSocialUserInfo(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_GetSocialUserInfo : CSPacket
    {
        /// <summary>
        /// A single string with no initializer, so it is null until set.
        /// </summary>
        public string playerIDs;

        public CS_GetSocialUserInfo()
        {
        }
    }

    public class SC_GetGameFriendList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Starts empty, so a player with no friends gets an empty list.
        /// </summary>
        public List<PvpFriendStatusInfo> friends_status = new List<PvpFriendStatusInfo>();

        public SC_GetGameFriendList()
        {
        }

        public SC_GetGameFriendList(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }
    }

    public class CS_GetGameFriendList : CSPacket
    {
        public CS_GetGameFriendList()
        {
        }
    }
}
