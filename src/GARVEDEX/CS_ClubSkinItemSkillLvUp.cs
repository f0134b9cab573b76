/*
 * Request packet identifying a club skin item by index and 64-bit sequence, plus the skill index
 * to raise.
 */
using System;
using Shared_Global;

namespace GARVEDEX
{
    public class CS_ClubSkinItemSkillLvUp : CSPacket
    {
        public Int32 item_index = 0;
        public Int64 item_seq = 0;
        /// <summary>
        /// 몇번 스킬을 업그레이드할 것인지 DataBase상의 인덱스
        /// </summary>
        public Int32 skill_index = 0;

        public CS_ClubSkinItemSkillLvUp()
        {
        }
    }
}
