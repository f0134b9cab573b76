using System;

namespace PVPNetwork
{
    //클라이언트에서 SEQ를 붙일때 사용
    public interface PacketSeqAllocator
    {
        Int64 GetPacketSeq();
    }
}
