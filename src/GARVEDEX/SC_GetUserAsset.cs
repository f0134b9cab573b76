/*
 * Reply with the player's cash, game money, token and star amounts plus an ErrorInfo. Cash and
 * token are 16-bit, while the other two are 32-bit.
 */
using System;
using Shared;
using Shared_Global;

namespace GARVEDEX
{
    public class SC_GetUserAsset : SCPacket
    {
        public Int16 cash = 0;
        public Int32 game_money = 0;
        public Int16 token = 0;
        public Int32 star = 0;

        public ErrorInfo error_info = new ErrorInfo();
        
        public SC_GetUserAsset(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GetUserAsset()
        {
        }
    }
}
