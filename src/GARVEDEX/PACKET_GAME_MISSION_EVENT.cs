/*
 * Declares the message pairs for achievement-style progress missions, daily and weekly missions,
 * PVP missions, events and mail. Each mission flow is a list request answered by data lists,
 * followed by a reward request naming one mission, which is answered with a clearTime and the IDs
 * in cleared_missions. All response lists and dictionaries start empty and error_info is created
 * with the object, so a new instance can be iterated without null checks. The DateTime fields are
 * value types and read DateTime.MinValue until they are assigned.
 */
using System;
using System.Collections.Generic;
using Shared;

namespace GARVEDEX
{
    //------------------------------------------------------------------------
    // 업적(진행 미션), 일간/주간 미션, PVP 미션
    public class CS_ProgressMissionInfoGet : CSPacket
    {
        public CS_ProgressMissionInfoGet() { }
    }

    public class SC_ProgressMissionInfoGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<MissionProgressUserData> m_ProgressMissionList = new List<MissionProgressUserData>();

        public SC_ProgressMissionInfoGet(long _seq) { packet_sequence = _seq; }
        public SC_ProgressMissionInfoGet() { }
    }

    public class CS_ProgressMissionRewardGet : CSPacket
    {
        public int seqMissionID;
        public CS_ProgressMissionRewardGet() { }
    }

    public class SC_ProgressMissionRewardGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public DateTime clearTime;
        public List<int> cleared_missions = new List<int>();

        public SC_ProgressMissionRewardGet(long _seq) { packet_sequence = _seq; }
        public SC_ProgressMissionRewardGet() { }
    }

    public class CS_GameMissionInfoGet : CSPacket
    {
        public CS_GameMissionInfoGet() { }
    }

    public class SC_GameMissionInfoGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// The server time and both refresh times arrive in one response. The wait until
        /// dailyRefresh can therefore be measured on the server's clock: for example, 10:00 to
        /// 15:00 is five hours whatever the device clock says.
        /// </summary>
        public DateTime serverTime;
        public DateTime dailyRefresh;           // 일간 미션이 바뀌는 때
        public DateTime weeklyRefresh;
        /// <summary>
        /// Daily and weekly lists share the element type MissionDailyUserData, and only the list an
        /// entry sits in tells them apart.
        /// </summary>
        public List<MissionDailyUserData> daily = new List<MissionDailyUserData>();
        public List<MissionDailyUserData> weekly = new List<MissionDailyUserData>();

        public SC_GameMissionInfoGet(long _seq) { packet_sequence = _seq; }
        public SC_GameMissionInfoGet() { }
    }

    public class CS_GameMissionRewardGet : CSPacket
    {
        public int mission_key;
        /// <summary>
        /// The mission type travels narrowed to a byte, so its values must fit in 0 to 255.
        /// </summary>
        public byte mtype;                      // eMissionType
        public CS_GameMissionRewardGet() { }
    }

    public class SC_GameMissionRewardGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public DateTime clearTime;
        public List<int> cleared_missions = new List<int>();

        public SC_GameMissionRewardGet(long _seq) { packet_sequence = _seq; }
        public SC_GameMissionRewardGet() { }
    }

    public class CS_PVPMissionInfoGet : CSPacket
    {
        public CS_PVPMissionInfoGet() { }
    }

    public class SC_PVPMissionInfoGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// PVP missions reuse MissionDailyUserData and have a single refresh_datetime for the whole
        /// list.
        /// </summary>
        public List<MissionDailyUserData> missions = new List<MissionDailyUserData>();
        public DateTime refresh_datetime;

        public SC_PVPMissionInfoGet(long _seq) { packet_sequence = _seq; }
        public SC_PVPMissionInfoGet() { }
    }

    public class CS_PVPMissionRewardGet : CSPacket
    {
        public int seqMissionID;
        public CS_PVPMissionRewardGet() { }
    }

    public class SC_PVPMissionRewardGet : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public DateTime clearTime;
        public List<int> cleared_missions = new List<int>();

        public SC_PVPMissionRewardGet(long _seq) { packet_sequence = _seq; }
        public SC_PVPMissionRewardGet() { }
    }

    //------------------------------------------------------------------------
    // 이벤트
    public class CS_GetEventList : CSPacket
    {
        public CS_GetEventList() { }
    }

    public class SC_GetEventList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Events arrive split by kind. General, stage-clear and ticket-sale entries come as lists,
        /// charge-cash and package events come as dictionaries keyed by an int, and banners have a
        /// list of their own.
        /// </summary>
        public List<EventInfoBase> m_EventInfoList = new List<EventInfoBase>();
        public List<EventInfoStageClear> m_StageEvents = new List<EventInfoStageClear>();
        public List<EventInfoTicketSale> m_TicketSales = new List<EventInfoTicketSale>();
        public Dictionary<int, EventInfoChargeCash> m_ChargeCashEvents = new Dictionary<int, EventInfoChargeCash>();
        public Dictionary<int, EventInfoPackage> m_PackageEvents = new Dictionary<int, EventInfoPackage>();
        public List<EventBannerInfo> m_BannerInfoList = new List<EventBannerInfo>();

        public SC_GetEventList(long _seq) { packet_sequence = _seq; }
        public SC_GetEventList() { }
    }

    public class CS_EventCheckReward : CSPacket
    {
        public eEventGroupType eventGroupType;
        public eMarketCode marketCode;
        public CS_EventCheckReward() { }
    }

    public class SC_EventCheckReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Carries only error_info, so the outcome is read from that alone; the same holds for
        /// SC_EventAddCount and SC_Test_Mail_Add.
        /// </summary>
        public SC_EventCheckReward(long _seq) { packet_sequence = _seq; }
        public SC_EventCheckReward() { }
    }

    public class CS_EventAddCount : CSPacket
    {
        public eEventType event_type;
        /// <summary>
        /// Amount added to the counter of the event chosen by event_type.
        /// </summary>
        public int count;
        public CS_EventAddCount() { }
    }

    public class SC_EventAddCount : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public SC_EventAddCount(long _seq) { packet_sequence = _seq; }
        public SC_EventAddCount() { }
    }

    //------------------------------------------------------------------------
    // 우편
    public class SC_MailGetList : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public List<MailInfo> m_MailList = new List<MailInfo>();

        public SC_MailGetList(long _seq) { packet_sequence = _seq; }
        public SC_MailGetList() { }
    }

    public class CS_Test_Mail_Add : CSPacket
    {
        /// <summary>
        /// mailType is a short, while the item index and quantity are ints; together they describe
        /// one test mail and its item.
        /// </summary>
        public short mailType;
        public int itemIndex;
        public int itemQty;
        public CS_Test_Mail_Add() { }
    }

    public class SC_Test_Mail_Add : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        public SC_Test_Mail_Add(long _seq) { packet_sequence = _seq; }
        public SC_Test_Mail_Add() { }
    }
}
