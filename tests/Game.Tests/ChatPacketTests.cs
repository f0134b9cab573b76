/*
 * Tests the chat layer in three parts: packets built and read back in memory, two ChatClients
 * joined across a socket pair, and the banned-word table fed through a fake script context. The
 * socket test depends on shared state that the client's sends read: the packet manager's key,
 * compression flag and access token. It therefore resets the engine and sets that state before
 * opening either connection. The word tests load into state that the static IsFound and
 * GetFilteredString read, so whichever load ran last, or a failed reload, decides what they see.
 */
using System.Collections.Generic;
using ChatServer;
using LitJson;
using NetLib;
using PVPNetwork;
using UnityEngine;
using Shared;
using Xunit;

// Chat packets (ChatServer.ChatPacket), ChatClient on the socket, and the chat word filter (ProhibitChatWordTable).
public class ChatPacketTests
{
    /// <summary>
    /// Builds one notify packet plain and one chat request sealed with a fresh key, then checks
    /// that each reads back through the matching JsonMapper call.
    /// </summary>
    [Fact]
    public void ChatPacketsCarryTheirSubAndBodyPlainOrSealed()
    {
        var notify = new CS_UserNotify { userName = "골퍼", notifyType = eNotifyType.ITEM_GAIN_PVP_REWARD, itemGrade = eEquipItemGrade.EVENT, winCount = 5 };
        NetLib.Packet plain = ChatPacket.BuildPacket((int)ChatPacket.SUB.CS_UserNotify, notify);
        // Pins the sub number the packet carries: 22 for CS_UserNotify.
        Assert.Equal(22, plain.m_SUB);
        Assert.Contains("\"notifyType\":2", plain.m_Message);   // enums go out as numbers, as the chat server reads them
        Assert.Equal(eEquipItemGrade.EVENT, JsonMapper.ToPacketObject<CS_UserNotify>(plain.m_Message).itemGrade);

        // The same key string and flag must be passed to ToPacketObject to read the sealed body
        // back.
        string key = PacketEncrypt.GetAESKey();
        // The Korean text and the embedded quotes check that escaping survives sealing.
        NetLib.Packet sealedChat = ChatPacket.BuildPacket((int)ChatPacket.SUB.CS_SendChatReq, new CS_SendChatReq { m_Message = "안녕 \"hi\"" }, key, true);
        // Once sealed, the field name no longer appears in the body text.
        Assert.DoesNotContain("m_Message", sealedChat.m_Message);
        Assert.Equal("안녕 \"hi\"", JsonMapper.ToPacketObject<CS_SendChatReq>(sealedChat.m_Message, key, true).m_Message);
    }

    [Fact]
    public void ChatClientSignsInPlainChatsSealedQueuesAnswersAndDropsABadLine()
    {
        // Sets the packet manager's key, compression flag and access token before any send,
        // because the client's sends read them.
        Engine.Reset();
        PacketManager.Instance.asy = PacketEncrypt.GetAESKey();
        PacketManager.Instance.compressCD = true;
        PacketManager.Instance.accessToken = 77;
        // The game client owns one end of the pair, and a second ChatClient plays the server on
        // the other.
        var (near, far) = PVPPacketTests.Pair();
        var game = new ChatClient();
        var server = new ChatClient();
        bool dropped = false;
        game.m_DisconnectEvent = () => dropped = true;
        // Only the game side gets Disconnected as its drop handler, and m_DisconnectEvent flips
        // dropped, which the end of the test waits on.
        game.SetConnection(new Connection(near, game, null, game.Disconnected));
        server.SetConnection(new Connection(far, server, null, null));
        game.Listen();
        server.Listen();

        // Both sends go out before either is read, so the server must queue them in order, sign-in
        // first.
        game.SendCS_Authentification(3);
        game.SendCS_SendMainChat("안녕");
        Packet auth = PVPPacketTests.Next(server.GetPacketFromQueue);
        var signIn = JsonMapper.ToPacketObject<CS_AuthentificationReq>(auth.m_Message);   // plain: no key, no compression
        // 77 is the access token set above and 3 is the channel passed to SendCS_Authentification.
        Assert.Equal((77L, 3), (signIn.m_AccessToken, signIn.m_ChannelID));
        Packet said = PVPPacketTests.Next(server.GetPacketFromQueue);
        // Unlike the sign-in, the chat line reads back only with the key and flag, so it went out
        // sealed.
        Assert.Equal("안녕", JsonMapper.ToPacketObject<CS_SendChatReq>(said.m_Message, PacketManager.Instance.asy, true).m_Message);

        // The reply travels the other way: it is built sealed, written as raw bytes to the far
        // end, and must arrive in the game client's queue with its sub.
        var note = ChatPacket.BuildPacket((int)ChatPacket.SUB.SC_BroadcastChatNotiAll, new SC_BroadcastChatNotiAll { m_Nickname = "Kim", m_Message = "hi" }, PacketManager.Instance.asy, true);
        far.Send(note.ToBytes());
        Assert.Equal((int)ChatPacket.SUB.SC_BroadcastChatNotiAll, PVPPacketTests.Next(game.GetPacketFromQueue).m_SUB);

        far.Send(System.BitConverter.GetBytes(-1));   // a frame claiming a negative length
        // A further four-byte value follows, and the test then waits up to 5000 ms for the
        // disconnect event and expects IsAlive to be false.
        far.Send(System.BitConverter.GetBytes(20));
        Assert.True(System.Threading.SpinWait.SpinUntil(() => dropped, 5000));
        Assert.False(game.IsAlive);
        // The server end has no drop handler, so the test closes it by hand.
        server.Disconnect(false);
    }

    /// <summary>
    /// A fake script context: LoadFile hands the table Text as its only row, or fails with null
    /// rows when Text is null, so a test can make a reload fail by clearing Text.
    /// </summary>
    class Words : IScriptContext
    {
        public string Text;
        public string PhysicalPath => "";
        public bool LoadFile(string[] sourceName, out string[] rows) { rows = Text == null ? null : new[] { Text }; return Text != null; }
        public bool IsCompleted(out string[] failed) { failed = new string[0]; return true; }
        public void Regist(IScriptTable table) { }
        public void WriteLog(string msg) { }
    }

    /// <summary>
    /// Gives a new table a fresh context and asserts that the reload succeeds.
    /// </summary>
    static Words Load(string text)
    {
        var words = new Words { Text = text };
        var table = new ProhibitChatWordTable();
        table.SetContext(words);
        Assert.True(table.OnReload());
        return words;
    }

    [Fact]
    public void BannedWordsAreFoundAndMaskedInAnyCase()
    {
        // The text mixes CRLF, LF and an empty line, and "nice shot" not matching shows the empty
        // line adds no word.
        Load("BadWord\r\n\r\nfool\n");
        Assert.True(ProhibitChatWordTable.IsFound("you are a FOOL!"));
        Assert.False(ProhibitChatWordTable.IsFound("nice shot"));
        // Every match becomes two asterisks whatever its length or case: badword (7 letters) and
        // Fool (4) both turn into **, and the full stop stays.
        Assert.Equal("a ** and a **.", ProhibitChatWordTable.GetFilteredString("a badword and a Fool."));
    }

    [Fact]
    public void AFailedReloadKeepsTheLoadedWords()
    {
        // The first load succeeds, so badword is in place before the failing reload.
        Words words = Load("badword");
        words.Text = null;   // the word file can't be read this time
        var table = new ProhibitChatWordTable();
        table.SetContext(words);
        // The reload fails and records LastError, yet badword is still masked, so a failed load
        // keeps the earlier words.
        Assert.False(table.OnReload());
        Assert.NotNull(table.LastError);
        Assert.Equal("a ** b", ProhibitChatWordTable.GetFilteredString("a badword b"));
    }
}
