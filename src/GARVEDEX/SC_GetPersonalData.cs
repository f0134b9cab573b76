/*
 * Reply describing one player: nickname, character code and instance, experience, level, friend
 * flag, stats, prize money, clubs, four clothing levels and gear score, plus an ErrorInfo. The
 * Int64 constructor echoes the request sequence.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    public class SC_GetPersonalData : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();

        public string nickName = string.Empty;
        public int characterCode = 0;
        public int experience = 0;
        public Byte level = 0;
        /// <summary>
        /// A byte flag, zero by default.
        /// </summary>
        public Byte isFriend = 0;
        public CharacterInstance characterInst = new CharacterInstance();
        /// <summary>
        /// Holds four zeros by default and keeps that length unless the whole array is replaced.
        /// </summary>
        public int[] playerStats = new int[4] { 0, 0, 0, 0 };
        public int prizeMoney = 0;
        public List<int> clubList = new List<int>();
        public int clothes_up_lv = 0;
        public int clothes_down_lv = 0;
        public int clothes_hand_lv = 0;
        public int clothes_foot_lv = 0;
        public int gear_score = 0;

        public SC_GetPersonalData(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetPersonalData()
        {
        }
    }
}
