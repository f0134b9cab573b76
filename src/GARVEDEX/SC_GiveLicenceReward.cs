/*
 * Reply with an ErrorInfo, a reference time, a maximum reward amount and an owned licence count.
 */
using System;
using Shared;
using Shared_Global;
namespace GARVEDEX
{
    public class SC_GiveLicenceReward : SCPacket
    {
        public ErrorInfo error_info = new ErrorInfo();
        /// <summary>
        /// Set to the current UTC time when the packet object is constructed.
        /// </summary>
        public DateTime standardTime = DateTime.UtcNow;
        public Int32 licenceMaxReward = 0;
        /// <summary>
        /// Has no initializer, so it is 0 until assigned.
        /// </summary>
        public Byte ownedLicence;   //보유 라이센스

        public SC_GiveLicenceReward(Int64 _seq)
        {
            this.packet_sequence = _seq;
        }

        public SC_GiveLicenceReward()
        {
        }
    }
}
