using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using NetLib;
using PVPServer;
using Shared;
using Xunit;

// Job 15: PVP packets (PVPServer.PVPPacket) and the socket framing they travel in (NetLib), which chat (job 8) shares.
public class PVPPacketTests
{
    [Fact]
    public void ShotResultGoesOutSealedAndAnUnwritableBodyGoesOutEmpty()
    {
        string key = PacketEncrypt.GetAESKey();
        var shot = new SC_UserShotResultNotify { uc = 1001, holenum = 3, ground = eShotResultType.BUNKER, shottype = eShotType.NICESHOT };
        shot.epos.x = -12.5f;
        Packet p = PVPPacket.BuildPacket((int)PVPPacket.SUB.SC_UserShotResultNotiAll, shot, key, true);
        Assert.Equal(43, p.m_SUB);
        SC_UserShotResultNotify back = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(p.m_Message, key, true);
        Assert.Equal((1001, 3, eShotResultType.BUNKER, eShotType.NICESHOT, -12.5f, (byte)1), (back.uc, back.holenum, back.ground, back.shottype, back.epos.x, back.skill_level));

        var loop = new List<object>();
        loop.Add(loop);   // too deep to write
        Packet bad = PVPPacket.BuildPacket((int)PVPPacket.SUB.CS_KickUserReq, loop, key, true);
        Assert.Equal((60, ""), (bad.m_SUB, bad.m_Message));
    }

    class Receiver : Client
    {
        public readonly BlockingCollection<Packet> Got = new BlockingCollection<Packet>();
        protected override void ProcessPacket(Packet packet) => Got.Add(packet);
    }

    [Fact]
    public void PacketsCrossTheSocketInOrderAndABadLengthDropsTheLine()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var near = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        near.Connect((IPEndPoint)listener.LocalEndpoint);
        Socket far = listener.AcceptSocket();
        listener.Stop();

        var receiver = new Receiver();
        var closed = new ManualResetEventSlim();
        receiver.SetConnection(new Connection(far, receiver, null, closed.Set));
        receiver.Listen();
        var sender = new Connection(near, new Client(), null, null);
        Assert.True(sender.Send(PVPPacket.BuildPacket((int)PVPPacket.SUB.CS_MatchEntranceReq, new Vec3())));
        Assert.True(sender.Send(new Packet((int)PVPPacket.SUB.CS_SendRoomChatReq) { m_Message = "골프" }));
        Assert.True(receiver.Got.TryTake(out Packet first, 5000));
        Assert.True(receiver.Got.TryTake(out Packet second, 5000));
        Assert.Equal((11, 47, "골프"), (first.m_SUB, second.m_SUB, second.m_Message));

        near.Send(BitConverter.GetBytes(-1));
        near.Send(BitConverter.GetBytes(11));
        Assert.True(closed.Wait(5000));
        near.Close();
    }
}
