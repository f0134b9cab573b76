using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

// For the tests that need the game server: starts its stand-in (stubs/GameServer) in-process once, on free loopback
// ports, and sets up the game the way start/ does (Program.Setup: the proxy, GameServerInfo.BasePath, Resources and
// the scene builders). Use: IClassFixture<GameServerFixture>, or GameServerFixture.Url.
public class GameServerFixture
{
    static string url;

    public static string Url
    {
        get
        {
            lock (typeof(GameServerFixture))
                if (url == null)
                {
                    // the chat server's port names its block of channels (port % 32100): the first free one from 32101
                    GameServerStandIn.Program.Start(Free(0), Free(0), Enumerable.Range(32101, 99).First(p => Free(p) > 0));
                    url = "http://127.0.0.1:" + GameServerStandIn.Program.HttpPort + "/";
                    Program.Setup(url);
                }
            return url;
        }
    }

    public GameServerFixture() { _ = Url; }

    /// <summary>A fresh engine and save file and the game at the stand-in as the login leaves it: the session, and
    /// the scene changer that checks each answer's server status.</summary>
    public static void LoggedIn()
    {
        ScreenRig.Reset();
        ScreenRig.Server();
        NMSession.CreateSession();
        _ = SceneChanger.instance;
    }

    /// <summary>The game's next requests to these routes ("MAIL/TakeMailOne") get these answers, packed as the server
    /// packs them, from files in a folder standing in for the game server.</summary>
    public static void Answers(params (string route, object packet)[] answers)
    {
        string dir = Path.Combine(Path.GetTempPath(), "t2-answers-" + Guid.NewGuid().ToString("N"));
        foreach (var (route, packet) in answers)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, route)));
            File.WriteAllText(Path.Combine(dir, route + ".aspx"), LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD));
        }
        GameServerInfo.ServerAddress = new Uri(dir).AbsoluteUri + "/";
    }

    static int Free(int port)
    {
        var l = new TcpListener(IPAddress.Loopback, port);
        try { l.Start(); return ((IPEndPoint)l.LocalEndpoint).Port; }
        catch (SocketException) { return 0; }
        finally { l.Stop(); }
    }
}
