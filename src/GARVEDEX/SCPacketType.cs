/*
 * Declares message classes: each CS_ type derives from CSPacket and has a same-named SC_ partner
 * deriving from SCPacket. Every SCPacket-derived type here creates its error_info at construction,
 * so it starts non-null.
 */
#region GARVEDEX

namespace GARVEDEX
{
    public class SC_EventHoleCompleteGetInfo : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public System.Collections.Generic.List<Shared.EventHoleCompleteInfo> m_EventHoleCompleteInfoList = new System.Collections.Generic.List<Shared.EventHoleCompleteInfo>();
    }

    public class CS_EventHoleCompleteMark : CSPacket
    {
        public int m_EventHoleCompleteIndex;
        /// <summary>
        /// Defaults to StageModeGame when the sender leaves it unset.
        /// </summary>
        public Shared.eGameMode game_mode = Shared.eGameMode.StageModeGame;
    }

    public class SC_EventHoleCompleteMark : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
    }

    /*  토큰 검증  */
    public class CS_ValidateToken : CSPacket
    {
    }

    public class SC_ValidateToken : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
    }

    /*  레벨 업 보상 요청  */
    public class CS_TakeLevelupReward : CSPacket
    {
    }

    public class SC_TakeLevelupReward : SCPacket
    {
        public int playtoken_cnt;
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
    }


    public class CS_RemovePvpGame : CSPacket
    {
    }

    public class SC_RemovePvpGame : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
    }


    public class EnterModeCheck : SCPacket
    {
        public Shared.ErrorInfo error_info = new Shared.ErrorInfo();
    }

    public class UserItemInfo
    {
        public int user_code;
        public int user_exp;
        /// <summary>
        /// Unlike the packet fields, this starts null.
        /// </summary>
        public Shared.CharacterInstance character_info;
        /// <summary>
        /// A byte, so the count is limited to 0–255.
        /// </summary>
        public byte club_enhance_count;
    }

    public class UserItemInfoQuery
    {
        public int user_code;
    }

}
#endregion
