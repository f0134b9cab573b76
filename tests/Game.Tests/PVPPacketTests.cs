/*
 * Tests the PVP packet layer over real loopback TCP sockets. Pair gives two connected sockets,
 * each wrapped in a NetLib Connection owned by a PVPClient, and Next polls a client's receive
 * queue for up to five seconds. Payloads are sealed with a fresh AES key through JsonMapper and
 * PVPPacket.BuildPacket, and read back with the same key. The resend test relies on static state
 * in PacketManager.Instance and PVPClient's resend fields, so it resets the engine and clears the
 * flag before it starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LitJson;
using NetLib;
using PVPNetwork;
using PVPServer;
using Shared;
using UnityEngine;
using Xunit;

// PVP packets (PVPServer.PVPPacket) and PVPClient over the NetLib socket framing, which chat shares.
public class PVPPacketTests : IClassFixture<GameServerFixture>
{
    /// <summary>Two connected loopback sockets: the game's end and the server's end.</summary>
    internal static (Socket, Socket) Pair()
    {
        // Port 0 lets the system pick a free port. The listener is stopped once its one connection
        // is accepted, which leaves both sockets open.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var near = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        near.Connect((IPEndPoint)listener.LocalEndpoint);
        Socket far = listener.AcceptSocket();
        listener.Stop();
        return (near, far);
    }

    internal static Packet Next(Func<Packet> queue)
    {
        Packet p = null;
        // The assignment inside the lambda keeps the packet that was dequeued, since calling
        // queue() again would take the next one. The test fails if no packet arrives within 5000
        // ms.
        Assert.True(SpinWait.SpinUntil(() => (p = queue()) != null, 5000));
        return p;
    }

    [Fact]
    public void ShotResultGoesOutSealedAndAnUnwritableBodyGoesOutEmpty()
    {
        string key = PacketEncrypt.GetAESKey();
        var shot = new SC_UserShotResultNotify { uc = 1001, holenum = 3, ground = eShotResultType.BUNKER, shottype = eShotType.NICESHOT };
        shot.epos.x = -12.5f;
        Packet p = PVPPacket.BuildPacket((int)PVPPacket.SUB.SC_UserShotResultNotiAll, shot, key, true);
        // 43 is the wire value the SUB enum gives SC_UserShotResultNotiAll, so the enum's
        // numbering is part of the protocol.
        Assert.Equal(43, p.m_SUB);
        SC_UserShotResultNotify back = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(p.m_Message, key, true);
        // skill_level was never set, yet it reads back as 1: the packet's own default survives the
        // round trip.
        Assert.Equal((1001, 3, eShotResultType.BUNKER, eShotType.NICESHOT, -12.5f, (byte)1), (back.uc, back.holenum, back.ground, back.shottype, back.epos.x, back.skill_level));

        var loop = new List<object>();
        loop.Add(loop);   // too deep to write
        Packet bad = PVPPacket.BuildPacket((int)PVPPacket.SUB.CS_KickUserReq, loop, key, true);
        // BuildPacket returns a packet rather than throwing: it keeps the SUB, 60 for
        // CS_KickUserReq, with an empty message.
        Assert.Equal((60, ""), (bad.m_SUB, bad.m_Message));
    }

    [Fact]
    public void AMessageThatFailedToGoOutIsResentSealedOnTheNewLine()
    {
        Engine.Reset();
        PacketManager.Instance.asy = PacketEncrypt.GetAESKey();
        PacketManager.Instance.compressCD = true;
        PVPClient.isResendNeed = false;
        var (near, far) = Pair();
        var game = new PVPClient();
        var server = new PVPClient();
        game.SetConnection(new Connection(near, game, null, game.Disconnected));
        server.SetConnection(new Connection(far, server, null, null));
        server.Listen();

        Assert.True(game.SendPacket(PVPPacket.SUB.CS_SendRoomChatReq, new CS_SendRoomChatReq { m_Seq = 5, m_Message = "나이스 샷" }));
        Packet got = Next(server.GetPacketFromQueue);
        var chat = JsonMapper.ToPacketObject<CS_SendRoomChatReq>(got.m_Message, PacketManager.Instance.asy, true);
        Assert.Equal((47, 5L, "나이스 샷"), (got.m_SUB, chat.m_Seq, chat.m_Message));

        game.Disconnect(false);   // the line is down: these sends fail
        game.SendPacket(PVPPacket.SUB.CS_ReadyGameReq, new CS_SendRoomChatReq { m_Seq = 6 });
        game.SendPacket(PVPPacket.SUB.CS_KeepAliveReq, new CS_SendRoomChatReq { m_Seq = 7 });
        // Both sends go out on a closed connection, so each fails, and a failure sets the static
        // resend flag.
        Assert.True(PVPClient.isResendNeed);
        Assert.Equal(PVPPacket.SUB.CS_ReadyGameReq, PVPClient.resendSUB);   // the first failed request, not the keep-alive

        // Reconnecting needs a new socket pair and new Connections on both clients, and
        // server.Listen must be called again to read from the new socket.
        var (near2, far2) = Pair();
        game.SetConnection(new Connection(near2, game, null, game.Disconnected));
        server.SetConnection(new Connection(far2, server, null, null));
        server.Listen();
        game.ResendPacket();
        got = Next(server.GetPacketFromQueue);
        // The resent packet keeps its original SUB and m_Seq 6, sealed with the same key held in
        // PacketManager.Instance.asy.
        Assert.Equal(((int)PVPPacket.SUB.CS_ReadyGameReq, 6L), (got.m_SUB, JsonMapper.ToPacketObject<CS_SendRoomChatReq>(got.m_Message, PacketManager.Instance.asy, true).m_Seq));
        // A successful resend clears the static flag.
        Assert.False(PVPClient.isResendNeed);
        game.Disconnect(false);
        server.Disconnect(false);
    }
}
