// Stand-in for the game's CDN: the files the login flow downloads, from stubs/GameServer/files/.
// The server info is sent encrypted with the game's own ServerInfoCryptoGraphy, the table bundle is packed
// as TableLoader reads it and encrypted with the game's own TableCryptoGraphy, both at run time.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServerStandIn
{
	public static class ServedFiles
	{
		/// <summary>files/serverinfo.json with {ADDRESS}, {PVP} and {CHAT} set to this stand-in's own addresses.</summary>
		public static byte[] ServerInfo()
		{
			string json = File.ReadAllText(Path.Combine(Program.Files, "serverinfo.json"))
				.Replace("{ADDRESS}", string.Format("http://{0}:{1}/", Program.Host, Program.HttpPort))
				.Replace("{PVP}", string.Format("{0}:{1}", Program.Host, Program.PvpPort))
				.Replace("{CHAT}", string.Format("{0}:{1}", Program.Host, Program.ChatPort));
			return ServerInfoCryptoGraphy.Encrypt(Encoding.UTF8.GetBytes(json));
		}

		/// <summary>
		/// TableLoader's bundle: int length of the rest, then encrypted zlib data holding the table count and, per
		/// table, its file name (as the game's tables name their sources) and text (UTF-16, each after its byte length). Tables are the files/table/*.txt files.
		/// </summary>
		public static byte[] TableBundle()
		{
			var raw = new MemoryStream();
			var w = new BinaryWriter(raw);
			string dir = Path.Combine(Program.Files, "table");
			string[] tables = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.txt") : new string[0];
			w.Write(tables.Length);
			foreach (string f in tables)
			{
				foreach (string s in new[] { Path.GetFileName(f), File.ReadAllText(f) })
				{
					byte[] b = Encoding.Unicode.GetBytes(s);
					w.Write(b.Length);
					w.Write(b);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(raw.ToArray(), 0, (int)raw.Length);
			byte[] enc = TableCryptoGraphy.Encrypt(packed.ToArray());
			byte[] bundle = new byte[enc.Length + 4];
			BitConverter.GetBytes(enc.Length).CopyTo(bundle, 0);
			enc.CopyTo(bundle, 4);
			return bundle;
		}

		/// <summary>A file under files/ by its whole path, or else by its name alone; null when there is none.</summary>
		public static byte[] Find(string path)
		{
			string root = Path.GetFullPath(Program.Files);
			foreach (string rel in new[] { path.TrimStart('/'), Path.GetFileName(path) })
			{
				if (rel.Length == 0) continue;
				string full = Path.GetFullPath(Path.Combine(root, rel));
				if (full.StartsWith(root, StringComparison.Ordinal) && File.Exists(full))
					return File.ReadAllBytes(full);
			}
			return null;
		}
	}
}
