// Stand-in for the game server's web side: a small HTTP/1.1 server on 127.0.0.1 (one request per connection).
// It also takes requests in proxy form ("GET http://any.host/path"), so the client's fixed CDN hosts reach it
// when its HTTP proxy setting points here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
	public class HttpStandIn
	{
		readonly TcpListener listener;

		public HttpStandIn(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(_ => Serve(c));
				}
			}) { IsBackground = true }.Start();
		}

		static string ReadLine(Stream s)
		{
			var sb = new StringBuilder();
			int b;
			while ((b = s.ReadByte()) >= 0 && b != '\n')
				if (b != '\r') sb.Append((char)b);
			return b < 0 && sb.Length == 0 ? null : sb.ToString();
		}

		static byte[] ReadBody(Stream s, Dictionary<string, string> headers)
		{
			var ms = new MemoryStream();
			string v;
			if (headers.TryGetValue("content-length", out v))
				Copy(s, ms, int.Parse(v));
			return ms.ToArray();
		}

		static void Copy(Stream s, Stream to, int n)
		{
			byte[] buf = new byte[8192];
			while (n > 0)
			{
				int r = s.Read(buf, 0, Math.Min(n, buf.Length));
				if (r <= 0) throw new EndOfStreamException();
				to.Write(buf, 0, r);
				n -= r;
			}
		}

		void Serve(TcpClient c)
		{
			try
			{
				using (c)
				using (NetworkStream s = c.GetStream())
				{
					string[] line = (ReadLine(s) ?? string.Empty).Split(' ');
					if (line.Length < 2) return;
					var headers = new Dictionary<string, string>();
					string h;
					while (!string.IsNullOrEmpty(h = ReadLine(s)))
					{
						int i = h.IndexOf(':');
						if (i > 0) headers[h.Substring(0, i).Trim().ToLowerInvariant()] = h.Substring(i + 1).Trim();
					}
					byte[] body = ReadBody(s, headers);
					string target = line[1];
					if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
						target = new Uri(target).PathAndQuery;
					string path = Uri.UnescapeDataString(target.Split('?')[0]);

					int status = 200;
					string type = "application/octet-stream";
					byte[] answer = Route(line[0], path, body, ref status, ref type);
					string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
						status, status == 200 ? "OK" : "Not Found", type, answer.Length);
					byte[] hb = Encoding.ASCII.GetBytes(head);
					s.Write(hb, 0, hb.Length);
					s.Write(answer, 0, answer.Length);
				}
			}
			catch (Exception e)
			{
				Program.Log("http error: " + e.Message);
			}
		}

		static byte[] Route(string method, string path, byte[] body, ref int status, ref string type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (name.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
			{
				string[] parts = path.Trim('/').Split('/');
				string route = parts.Length >= 2 ? parts[parts.Length - 2] + "/" + name.Substring(0, name.Length - 5) : name;
				type = "text/plain; charset=utf-8";
				// the packet text as the client posts it: the plain body
				return Encoding.UTF8.GetBytes(Packets.Answer(route, Encoding.UTF8.GetString(body)));
			}

			byte[] data = null;
			if (name.Equals("serverinfo.json", StringComparison.OrdinalIgnoreCase))
				data = ServedFiles.ServerInfo();
			else if (name.Equals("table_bundle.bytes", StringComparison.OrdinalIgnoreCase))
				data = ServedFiles.TableBundle();
			else
				data = ServedFiles.Find(path);

			if (data == null)
			{
				status = 404;
				Program.Log(string.Format("{0} {1} -> 404 (no such file in files/)", method, path));
				return new byte[0];
			}
			Program.Log(string.Format("{0} {1} -> {2} bytes", method, path, data.Length));
			return data;
		}
	}
}
