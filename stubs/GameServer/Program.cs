// Stand-in for the game server and its PVP and chat servers: a plain local program listening on 127.0.0.1 only.
// It serves the files the login flow downloads (server info, language file, table bundle) and answers the .aspx
// routes and the PVP/chat sockets with the game's own packet classes and encoding (LitJson.JsonMapper, NetLib), from
// the one player it keeps for its run (files/player.json). Nothing is sold: billing answers unpaid. Every request and
// answer is logged to the console.
// Run: dotnet run --project stubs/GameServer -- [httpPort=8580] [pvpPort=8581] [chatPort=32101]
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int HttpPort, PvpPort, ChatPort;
		public static string Files;
		public static string Host = "127.0.0.1";

		public static void Log(string msg)
		{
			lock (typeof(Program)) Console.WriteLine("[{0:HH:mm:ss.fff}] {1}", DateTime.Now, msg);
		}

		static int Arg(string[] args, int i, int def)
		{
			int v;
			return args.Length > i && int.TryParse(args[i], out v) ? v : def;
		}

		public static int Main(string[] args)
		{
			// The client picks a chat server by its port: port % 32100 gives the block of 333 channels it serves.
			Start(Arg(args, 0, 8580), Arg(args, 1, 8581), Arg(args, 2, 32101));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		/// <summary>Starts the three servers; returns once they listen.</summary>
		public static void Start(int httpPort, int pvpPort, int chatPort)
		{
			HttpPort = httpPort;
			PvpPort = pvpPort;
			ChatPort = chatPort;
			Files = Path.Combine(AppContext.BaseDirectory, "files");
			Packets.LoadRoutes(Path.Combine(Files, "routes.txt"));
			Player.LoadTables();
			Player.Load();

			new HttpStandIn(HttpPort).Start();
			new SocketStandIn("PVP", PvpPort).Start();
			new SocketStandIn("CHAT", ChatPort).Start();
			Log(string.Format("game server stand-in: http://{0}:{1}/  pvp {0}:{2}  chat {0}:{3}  files {4}", Host, HttpPort, PvpPort, ChatPort, Files));
			Log(string.Format("server info: http://{0}:{1}/serverinfo/<ClientType>/serverinfo.json", Host, HttpPort));
		}
	}
}
